/*
 * Holds one dialog entry: its availability conditions as knowledge-name lists, child dialog names,
 * display flags and the script groups it can play. Clone makes an independent copy, with fresh
 * string lists and freshly cloned script groups, so editing the copy leaves the source untouched.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class actorDialog
{
    public string dialogName;

    public ScriptDialogFile parentDialogFile; 

    public bool isTopic;
    public List<string> availableKnowledgeList = new List<string>();
    public List<string> unavailableKnowledgeList = new List<string>();


    public int interruptedTotal;
    public bool removeCurrentDialog;
    public bool neverAvailable;
    public bool neverGreyedOut;
    public bool dontGoToParent;

    public List<string> childrenDialogNames = new List<string>();

    public ScriptGroup activeScriptGroup;
    public ScriptGroup defaultScriptGroup;
    public List<ScriptGroup> actorKnowledgeScriptGroups = new List<ScriptGroup>();

    public actorDialog() { }

    /// <summary>
    /// Copies every field from the source; string lists are duplicated rather than shared.
    /// </summary>
    public void Clone(actorDialog selectedDialog)
    {
        dialogName = selectedDialog.dialogName;
        parentDialogFile = selectedDialog.parentDialogFile; 
        isTopic = selectedDialog.isTopic;
        interruptedTotal = selectedDialog.interruptedTotal;
        removeCurrentDialog = selectedDialog.removeCurrentDialog; 
        neverAvailable = selectedDialog.neverAvailable;
        neverGreyedOut = selectedDialog.neverGreyedOut;
        dontGoToParent = selectedDialog.dontGoToParent;
        availableKnowledgeList = new List<string>(selectedDialog.availableKnowledgeList);
        unavailableKnowledgeList = new List<string>(selectedDialog.unavailableKnowledgeList); 
        childrenDialogNames = new List<string>(selectedDialog.childrenDialogNames); 
        
        defaultScriptGroup = new ScriptGroup();
        defaultScriptGroup.Clone(selectedDialog.defaultScriptGroup);
        // The clone always starts with its own new default group active, whichever group the
        // source had active.
        activeScriptGroup = defaultScriptGroup;

        actorKnowledgeScriptGroups = new List<ScriptGroup>();

        // Each knowledge script group is cloned one by one, so the copy's groups can be changed
        // independently.
        foreach (ScriptGroup item in selectedDialog.actorKnowledgeScriptGroups)
        {
            ScriptGroup newScriptGroup = new ScriptGroup();
            newScriptGroup.Clone(item);
            actorKnowledgeScriptGroups.Add(newScriptGroup);
        }
    }
}
