/*
 * Two serializable records: actorDialogStatus pairs a dialog name with a never-available flag and
 * script group totals, and actorScriptStatus holds only a script name.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class actorDialogStatus
{
    public string dialogName;
    public bool neverAvailable;
    public int defaultScriptGroupTotal;
    public List<int> actorKnowledgeScriptGroupsTotals;
    
    public actorDialogStatus(string dialogName, bool neverAvailable)
    {
        // The constructor leaves defaultScriptGroupTotal at 0 and actorKnowledgeScriptGroupsTotals
        // null.
        this.dialogName = dialogName;
        this.neverAvailable = neverAvailable;
    }
}

[System.Serializable]
public class actorScriptStatus
{
    public string scriptName;

    public actorScriptStatus(string scriptName)
    {
        this.scriptName = scriptName;
    }
}
