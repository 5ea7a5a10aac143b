using System.Collections.Generic;
using RenmeVia;
using UnityEngine;

public class ToolsKnowledge
{
    /// <summary>
    /// Counts how many of the three endings have their state set, so the result is always between 0
    /// and 3.
    /// </summary>
    public static int GetTotalCompletedEndings(Story_Player storyPlayer)
    {
        int endingsCompleted = 0;

        if (storyPlayer.endLieWife.state.Equals(true))
        {
            endingsCompleted++;
        }
        if (storyPlayer.endBetrayWife.state.Equals(true))
        {
            endingsCompleted++;
        }
        if (storyPlayer.endConfessWife.state.Equals(true))
        {
            endingsCompleted++;
        }
        return endingsCompleted;
    }

    #region Dialogs

    /// <summary>
    /// For every dialog, applies each script group whose parentKnowledge matches selectedKnowledge,
    /// unless an earlier group in the same list has a lower priority number and its knowledge is
    /// set. A dialog that is being spoken gets the group queued instead of applied. Several
    /// matching groups in one dialog are handled in list order, so a later one overwrites an
    /// earlier one applied in this same pass.
    /// </summary>
    public static void UpdateDialogScriptGroupFromKnowledge(ActorKnowledge selectedKnowledge, List<actorDialog> allDialogList, List<Transform> allCharacters, List<Script> allScriptLists, List<ActorKnowledge> allActorKnowledge)
    {
        foreach (actorDialog dialog in allDialogList)
        {
            for (int i = 0; i < dialog.actorKnowledgeScriptGroups.Count; i++)
            {
                ScriptGroup scriptGroup = dialog.actorKnowledgeScriptGroups[i];

                //found an actorKnowledgeScriptGroup with the selectedKnowledge, now check which should be activated based on priority and their state
                if (scriptGroup.parentKnowledge == selectedKnowledge.name)
                {
                    bool dialogActive = false;
                    bool scriptGroupAlreadyUpdated = false;
                    //By default, last list item's script should always be active, unless a higher priority present item is also Active

                    for (int j = i - 1; j >= 0; j--)
                    {
                        ScriptGroup previousGroup = dialog.actorKnowledgeScriptGroups[j];
                        ActorKnowledge prevKnowledge = ToolsKnowledge.GetActorKnowledgeByString(previousGroup.parentKnowledge, allActorKnowledge);

                        // GetActorKnowledgeByString looks up by name, so parentKnowledge must name
                        // an existing knowledge.
                        if (previousGroup.priority < scriptGroup.priority && prevKnowledge.state == true)
                        {//if a previous item has higher priority than current and its state is true, skip this dialog
                            string skipLogLine = "UpdateDialogsFromKnowledge(" + selectedKnowledge.name + "): SKIPPED updating '"
                                + dialog.dialogName + "' activeScriptGroup with '"
                                + scriptGroup.scriptGroupName
                                + "[priority: " + scriptGroup.priority + "]"
                                + ", because previousListItem: " + previousGroup.scriptGroupName
                                + "[priority: " + previousGroup.priority + "] has higher priority and it's knowledge: " + prevKnowledge.name + " is activated.";

                            ToolsLogs.GenericWriteLogHeading(LogLineType.Knowledge, skipLogLine);
                            scriptGroupAlreadyUpdated = true;
                            break;
                        }
                    }

                    //Update The ScriptGroup
                    if (scriptGroupAlreadyUpdated == false)
                    {//Only update the NEW scriptGroup if we didn't skip it the previous skip check above.
                        foreach (Transform character in allCharacters)
                        {
                            Player_Interactions pi = character.GetComponent<Player_Interactions>();

                            if (pi.activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
                            { //Check to see if the dialog is currently active and being spoken
                                if (pi.activeAction.selectedDialog == dialog)
                                {//found the same dialog as selected and it's currently being spoken!
                                    dialogActive = true;

                                    // The first step's text line of the group's first script is
                                    // used as the title of the script to store. Both lists must be
                                    // non-empty.
                                    string newScriptTitle = ToolsDialog.GetScriptFromTitle(scriptGroup.scriptNamesList[0], allScriptLists).scriptStepsList[0].textLine;

                                    //Since the dialog is currently being spoken, we need to update it at the end of the active script, and the ScriptGroup AFTER the current script is done.
                                    //So we save this newData for use in Player_Interactions.CheckDialogActiveState() when the dialogScript is finished.
                                    pi.currentConversation.currentDialogInteractions.storedActorDialogUpdate = dialog;
                                    pi.currentConversation.currentDialogInteractions.storedScriptUpdate = ToolsDialog.GetScriptFromTitle(newScriptTitle, allScriptLists);

                                    string currentScriptName = "null";//Logging purposes only
                                    if (pi.currentConversation.currentDialogInteractions.currentScript != null)
                                    {//Logging purposes only
                                        currentScriptName = pi.currentConversation.currentDialogInteractions.currentScript.scriptTitle;
                                    }

                                    string delayedUpdateLogLine = "UpdateDialogsFromKnowledge(" + selectedKnowledge.name + "): DELAYED!  dialog '"
                                        + dialog.dialogName + "' is currently being spoken, so the update to the new ScriptGroup '"
                                        + scriptGroup.scriptGroupName + "' will happen at the END of the Script '" + currentScriptName + "'.";

                                    ToolsLogs.GenericWriteLogHeading(LogLineType.Knowledge, delayedUpdateLogLine);
                                    // Only the first character found speaking this dialog receives
                                    // the stored update.
                                    break;
                                }
                            }
                        }
                    }

                    //If you didn't skip the update (dialogActive == false) and the scriptGroup hasn't been updated
                    if (dialogActive == false && scriptGroupAlreadyUpdated == false)
                    {
                        string logLine = "UpdateDialogsFromKnowledge(" + selectedKnowledge.name + "): UPDATED dialog '" + dialog.dialogName
                            + " 'activeScriptGroup with : " + scriptGroup.scriptGroupName + "[priority: "
                            + scriptGroup.priority + "]";

                        ToolsLogs.GenericWriteLogHeading(LogLineType.Knowledge, logLine);

                        dialog.activeScriptGroup = scriptGroup;

                        // Cleared whenever a group is applied immediately.
                        dialog.removeCurrentDialog = false;
                    }
                }
            }
        }
    }

    #endregion

    #region Knowledge

    public static void CheckForDuplicateKnowledgeNames(List<ActorKnowledge> allKnowledgeList)
    {
        List<string> allKnowledgeNames = new List<string>();

        foreach (ActorKnowledge knowledge in allKnowledgeList)
        {
            allKnowledgeNames.Add(knowledge.name);
        }

        // Every name that occurs more than once is collected, so all duplicates appear in one
        // error.
        List<string> duplicates = Utilities.GetDuplicatesFromStringList(allKnowledgeNames);

        string duplicateList = "";
        foreach (string dup in duplicates)
        {
            duplicateList += dup + "\n";
        }

        Debug.LogError("Duplicate knowledge: \n" + duplicateList);

    }

    /// <summary>
    /// Returns the first entry with a matching name, so with duplicate names the later ones are
    /// never found. Logs an error and returns null when there is no match.
    /// </summary>
    public static ActorKnowledge GetActorKnowledgeByString(string selectedKnowledgeName, List<ActorKnowledge> allKnowledgeList)
    {
        foreach (ActorKnowledge knowledge in allKnowledgeList)
        {
            if (knowledge.name == selectedKnowledgeName)
            {
                return knowledge;
            }
        }

        ToolsImporter.LogError("Actor Knowledge '" + selectedKnowledgeName + "' does not exist!");
        return null;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Same lookup rule as GetActorKnowledgeByString: first name match wins, and null is returned
    /// when nothing matches.
    /// </summary>
    public static ActorProperty GetActorPropertyByString(string selectedPropertyName, List<ActorProperty> actorPropertyList)
    {
        foreach (ActorProperty property in actorPropertyList)
        {
            if (property.name == selectedPropertyName)
            {
                return property;
            }
        }

        ToolsImporter.LogError("ActorProperty '" + selectedPropertyName + "' does not exist!");

        return null;
    }

    #endregion
}
