/*
 * A named group of script names tied to a parent knowledge, with a total and a priority; it can be
 * built from one script or copied field by field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ScriptGroup
{
    public string scriptGroupName;
    public string parentKnowledge;
    public int total;
    public int priority;
    public List<string> scriptNamesList = new List<string>();

    public ScriptGroup() { }

    /// <summary>
    /// The group takes the script's title both as its name and as the single entry in its list.
    /// </summary>
    public ScriptGroup(Script selectedScript)
    {
        scriptGroupName = selectedScript.scriptTitle;
        scriptNamesList.Add(selectedScript.scriptTitle);
    }

    public void Clone(ScriptGroup scriptGroup)
    {
        scriptGroupName = scriptGroup.scriptGroupName;
        // The name list is copied, not shared with the source group.
        scriptNamesList = new List<string>(scriptGroup.scriptNamesList);
        parentKnowledge = scriptGroup.parentKnowledge;
        total = scriptGroup.total;
        priority = scriptGroup.priority;
    }
}
