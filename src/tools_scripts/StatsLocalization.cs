/*
 * Collects localization statistics. WordCountStats adds up words of text steps across scripts,
 * both in total and per dialog file. ScriptDialogStats summarizes one script or single line: audio
 * recording status per dialog step, the step indices that are recorded or missing, and which
 * actors speak.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WordCountStats
{
    public int dialogPlayerWordCount;

    public int dialogCopCount;
    public int dialogCopSequencesCount;
    public int dialogFatherCount;
    public int dialogFatherSequencesCount;
    public int dialogPhoneCallsCount;
    public int dialogPlayerCount;
    public int dialogPlayerCopCount;
    public int dialogPlayerSequencesCount;
    public int dialogPlayerWifeCount;
    public int dialogWifeCount;
    public int dialogWifeSequencesCount;
    public int totalWordCount;
    public int totalDialogWordCount;
    public int totalScriptCount;
    public int totalCustomLineCount;

    /// <summary>
    /// Counters are added to and never reset here, so running this twice over the same scripts
    /// doubles every count. Only TextLine and DialogTitle steps count; a 7-word TextLine in a
    /// DialogWife script adds 7 to both dialogWifeCount and totalWordCount.
    /// </summary>
    public void BuildTotalWordCount(List<Script> scriptList)
    {
        foreach (Script script in scriptList)
        {
            foreach (ScriptStep item in script.scriptStepsList)
            {
                if (item.stepType == StepType.TextLine || item.stepType == StepType.DialogTitle)
                {
                    int stepWordCount = ToolsDialog.GetWordCountFromString(item.textLine);
                    AddTotalToDocumentCount(script.parentDialogFile, stepWordCount);
                    totalWordCount += stepWordCount;
                }
            }
        }
    }

    /// <summary>
    /// A dialog file not listed below adds to no per-file counter, though its words still reach
    /// totalWordCount.
    /// </summary>
    private void AddTotalToDocumentCount(ScriptDialogFile parentDialogFile, int stepWordCount)
    {
        if (parentDialogFile == ScriptDialogFile.DialogCop)
        {
            dialogCopCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogCopSequences)
        {
            dialogCopSequencesCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogFather)
        {
            dialogFatherCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogFatherSequences)
        {
            dialogFatherSequencesCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogPhoneCalls)
        {
            dialogPhoneCallsCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogPlayer)
        {
            dialogPlayerCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogPlayerCop)
        {
            dialogPlayerCopCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogPlayerSequences)
        {
            dialogPlayerSequencesCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogPlayerWife)
        {
            dialogPlayerWifeCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogWife)
        {
            dialogWifeCount += stepWordCount;
        }
        else if (parentDialogFile == ScriptDialogFile.DialogWifeSequences)
        {
            dialogWifeSequencesCount += stepWordCount;
        }
    }
}

[Serializable]
public class ScriptDialogStats
{
    public string scriptTitle;

    public ScriptDialogStatParent parentType;
    public ScriptDialogFile parentScriptFile;

    public FileAudioState fileRecordedState;

    public bool singleLineRecorded;

    public bool hasInvalidAudioFiles; 

    public bool hasDialogLines;
    public bool allAudioLinesRecorded; 
    public bool allAudioLinesMissing;
    public List<int> missingAudioLinesSteps = new List<int>();
    public List<int> recordedAudioLinesSteps = new List<int>();

    public List<Manager.Actors> activeActors = new List<Manager.Actors>();

    public ScriptDialogStats(DialogLine newSingleLine, ScriptDialogStatParent selectedParentType)
    {
        // The "ActorSingleLines/" prefix is removed from the audio key to form the title, so
        // "ActorSingleLines/Hello01" becomes "Hello01".
        scriptTitle = newSingleLine.audioKeyName.Replace("ActorSingleLines/", "");
        parentType = selectedParentType;
        fileRecordedState = FileAudioState.Recorded;

        // Assumed recorded until the audio key check below fails.
        singleLineRecorded = true;
        activeActors.Add(newSingleLine.parentActor);

        if (ToolsAudio.IsAudioKeyValid(newSingleLine) == false)
        {
            singleLineRecorded = false;
        }
    }

    /// <summary>
    /// Only TextLine and TextLineEmotion steps are checked; a script with neither keeps both
    /// all-recorded and all-missing true, so hasDialogLines is what tells that case apart. The
    /// stored indices are positions in the full step list: with a recorded TextLine at 0, another
    /// step at 1 and a TextLine with an invalid key at 2, recorded holds 0 and missing holds 2.
    /// </summary>
    public ScriptDialogStats(Script parentScript, List<DialogLineLength> allDialogAudioLength, ScriptDialogStatParent selectedParentType)
    {
        scriptTitle = parentScript.scriptTitle;
        parentType = selectedParentType;
        parentScriptFile = parentScript.parentDialogFile;

        // Set to Recorded whatever the per-step results turn out to be.
        fileRecordedState = FileAudioState.Recorded;

        allAudioLinesRecorded = true;
        allAudioLinesMissing = true; 
        hasDialogLines = false;
        
        for (int i = 0; i < parentScript.scriptStepsList.Count; i++)
        {
            ScriptStep selectedStep = parentScript.scriptStepsList[i];     

            if (parentScript.scriptStepsList[i].stepType == StepType.TextLine || selectedStep.stepType == StepType.TextLineEmotion)
            {
                hasDialogLines = true;

                if (ToolsAudio.IsAudioKeyValid(selectedStep.dialogLine) == true)
                {
                    // audio key valid but length is zero
                    if(ToolsAudio.GetAudioDialogLineLength(selectedStep.dialogLine.audioKeyName, allDialogAudioLength) == 0)
                    {
                        allAudioLinesRecorded = false;
                        missingAudioLinesSteps.Add(i);

                        // The step index is padded to two digits in the warning, so step 3 prints
                        // as "03".
                        Debug.LogWarning("ScriptDialogStats(" + parentScript.scriptTitle + "[" + parentScript.parentDialogFile.ToString() + "]):  STEP " + i.ToString("00") + " has a validAudioKey[" + selectedStep.dialogLine.en_US + "] but the length is ZERO!");
                    }
                    else
                    {
                        recordedAudioLinesSteps.Add(i);
                        allAudioLinesMissing = false;
                    }     
                }
                else
                {
                    allAudioLinesRecorded = false;
                    missingAudioLinesSteps.Add(i);
                }


                // Each speaking actor is listed once, in order of first appearance.
                if (activeActors.Contains(selectedStep.stepActor) == false)
                {
                    activeActors.Add(selectedStep.stepActor);
                }
            }
        }
    }
}
