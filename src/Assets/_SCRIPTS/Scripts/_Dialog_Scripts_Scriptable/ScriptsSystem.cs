/*
 * Defines the data of a dialog script: filters on step type, single script steps and whole
 * scripts. Clone on a step or script makes a deep copy, cloning each step and its DialogLine.
 * IsEqual checks a localized script against its master version and records the first structural
 * difference in an error log list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StepTypeFilter
{
    public bool state;
    public StepType selectedStep;

    /// <summary>
    /// A filter made without a step type starts switched off.
    /// </summary>
    public StepTypeFilter()
    {
        this.state = false;
    }

    public StepTypeFilter(StepType selectedStepType)
    {
        this.state= true;
        this.selectedStep = selectedStepType;
    }
}

[Serializable]
public class ScriptStep
{
    public StepType stepType;
    public string selectedAudioName;
    public PlayerActionAnims stepSelectedAnim;
    public bool stepResult;
    public float stepDuration;
    public Manager.Actors stepActor;
    public DialogLine dialogLine = new DialogLine();
    public string textLine;
    public ObjectID stepSelectedObject;
    public string extraTextLine;

    /// <summary>
    /// Makes a copy of the entire ScriptStep
    /// </summary>
    public void Clone(ScriptStep selectedScriptStep)
    {
        stepType = selectedScriptStep.stepType;
        selectedAudioName = selectedScriptStep.selectedAudioName;
        stepSelectedAnim = selectedScriptStep.stepSelectedAnim;
        stepResult = selectedScriptStep.stepResult;
        stepDuration = selectedScriptStep.stepDuration;
        stepActor = selectedScriptStep.stepActor;
        // A fresh DialogLine is cloned so the copied step does not share the source's line object.
        dialogLine = new DialogLine();
        dialogLine.Clone(selectedScriptStep.dialogLine);
        textLine = selectedScriptStep.textLine;
        stepSelectedObject = selectedScriptStep.stepSelectedObject;
        extraTextLine = selectedScriptStep.extraTextLine;
    }
}

[Serializable]
public class Script
{
    public string scriptTitle;

    public ScriptDialogFile parentDialogFile;
    public FileAudioState scriptAudioState;
    public int scriptPosition;

    public bool isUsed;

    public List<ScriptStep> scriptStepsList;

    /// <summary>
    /// The parameterless constructor ensures scriptStepsList is never null for scripts made this
    /// way.
    /// </summary>
    public Script() { scriptStepsList = new List<ScriptStep>(); }

    public Script(string selectedScriptTitle, float audioState, List<ScriptStep> scriptList)
    {
        scriptTitle = selectedScriptTitle;
        // The caller's list is stored as is, not copied, so later edits through either reference
        // are seen by both.
        scriptStepsList = scriptList;
    }

    /// <summary>
    /// Makes a copy of the entire Script with all of its steps
    /// </summary>
    public void Clone(Script selectedScript)
    {
        scriptTitle = selectedScript.scriptTitle;
        parentDialogFile = selectedScript.parentDialogFile;
        scriptAudioState = selectedScript.scriptAudioState;
        scriptPosition = selectedScript.scriptPosition;

        isUsed = selectedScript.isUsed; 
        
        
        // Steps are rebuilt one by one with ScriptStep.Clone, giving the copy its own steps and
        // dialog lines.
        scriptStepsList = new List<ScriptStep>();

        foreach (ScriptStep item in selectedScript.scriptStepsList)
        {
            ScriptStep newScriptStep = new ScriptStep();
            newScriptStep.Clone(item);
            scriptStepsList.Add(newScriptStep);
        }
    }

    /// <summary>
    /// Checks if both the steps in both loc and master language are the same
    /// </summary>
    public bool IsEqual(Script masterScript, AvailableLanguages selectedLanguage, List<LanguageErrorLog> errorLogList)
    {
        bool isEqual = true;

        if (scriptStepsList.Count != masterScript.scriptStepsList.Count)
        {
            isEqual = false; 
            errorLogList.Add(new LanguageErrorLog(selectedLanguage, LanguageErrorType.ScriptCount, masterScript.parentDialogFile, masterScript.scriptTitle + ": (" + masterScript.scriptStepsList.Count + "/" + scriptStepsList.Count  +")"));
        }
        else
        {
            for (int i = 0; i < masterScript.scriptStepsList.Count; i++)
            {
                if (scriptStepsList[i].stepType != masterScript.scriptStepsList[i].stepType)
                {
                    isEqual = false;
                    errorLogList.Add(new LanguageErrorLog(selectedLanguage, LanguageErrorType.ScriptSteps, masterScript.parentDialogFile, masterScript.scriptTitle + ": StepID: " + i + " MASTER: " + masterScript.scriptStepsList[i].stepType.ToString() + ", LOC: " + scriptStepsList[i].stepType.ToString()));
                    break;
                }
            }
        }

        return isEqual;
    }
}
