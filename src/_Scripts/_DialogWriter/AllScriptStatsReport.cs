/*
 * Builds a voice-over progress report from a list of per-script stats, all inside the constructor.
 * Each entry is either a single line or a full script. A first pass adds it to the line and script
 * counts. A second pass adds its lines to one per-file seven-slot list and to one actor bucket,
 * chosen by which actors it has: one, a listed pair, or three or more. After the loop the buckets
 * are folded into per-actor totals, and everything is written into statsReport as Markdown text,
 * with a session estimate from GetSessionAverage beside most counts. The counts are filled only by
 * the constructor.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AllScriptStatsReport
{
    /// <summary>
    /// Counts of non-single-line entries, split by whether their audio is fully recorded, fully
    /// missing, or in between; the last three add up to totalScriptsCount.
    /// </summary>
    public int totalScriptsCount = 0;
    public int totalRecordedScripts = 0;
    public int totalIncompleteScripts = 0;
    public int totalMissingScripts = 0;

    /// <summary>
    /// Audio lines inside scripts. The total is recorded plus missing steps, but missing lines are
    /// only added for scripts that are not fully recorded.
    /// </summary>
    public int totalScriptLinesCount = 0;
    public int totalMissingScriptLines = 0;
    public int totalRecordedScriptLines = 0;

    /// <summary>
    /// Single-line entries, each counted once as recorded or missing by its singleLineRecorded
    /// flag.
    /// </summary>
    public int totalSingleLinesCount = 0;
    public int totalRecordedSingleLines = 0;
    public int totalMissingSingleLines = 0;

    /// <summary>
    /// Line buckets keyed by the set of actors present. Each entry's lines land in at most one of
    /// them, and in none when its actors match no rule. Father is counted with Cop throughout.
    /// </summary>
    public int totalWifeLines = 0;
    public int totalPlayerLines = 0;
    public int totalCopLines = 0;
    public int totalPhoneLines = 0;
    public int totalWifePlayerLines = 0;
    public int totalWifeCopLines = 0;
    public int totalPlayerCopLines = 0;
    public int totalPlayerPhoneLines = 0;
    public int totalCopPhoneLines = 0;
    /// <summary>
    /// Entries with three or more actors, whichever actors they are.
    /// </summary>
    public int totalAllActorLines = 0;

    /// <summary>
    /// One list per dialog file, each with seven slots from GenerateIntList: [0] scripts, [1] fully
    /// recorded, [2] incomplete, [3] fully missing, [4] total lines, [5] recorded lines, [6]
    /// missing lines. Only slot 4 reaches the report.
    /// </summary>
    public List<int> totalDialogCop = new List<int>();
    public List<int> totalDialogCopSequences = new List<int>();
    public List<int> totalDialogFather = new List<int>();
    public List<int> totalDialogFatherSequences = new List<int>();
    public List<int> totalDialogPhoneCalls = new List<int>();
    public List<int> totalDialogPlayer = new List<int>();
    public List<int> totalDialogPlayerCop = new List<int>();
    public List<int> totalDialogPlayerSequences = new List<int>();
    public List<int> totalDialogPlayerWife = new List<int>();
    public List<int> totalDialogWife = new List<int>();
    public List<int> totalDialogWifeSequences = new List<int>();

    /// <summary>
    /// Lines each actor must be present for: its solo bucket, plus every pair bucket that includes
    /// it, plus the three-or-more bucket. Phone leaves out the last.
    /// </summary>
    public int wifeGlobalTotals = 0;
    public int playerGlobalTotal = 0;
    public int copGlobalTotals = 0;
    public int phoneGlobalTotals = 0;

    /// <summary>
    /// Markdown text, rebuilt at the end of the constructor.
    /// </summary>
    public string statsReport = "";
    /// <summary>
    /// Adds one script to a per-file list using the slot layout above. Exactly one of slots 1 to 3
    /// grows: fully recorded wins over fully missing, and anything else counts as incomplete. A
    /// list with fewer than seven slots throws on indexing.
    /// </summary>
    private void SetPerScriptStatListValues(ScriptDialogStats selectedScriptFileStats, List<int> selectedFileList)
    {
        selectedFileList[0] = selectedFileList[0] + 1;
        if (selectedScriptFileStats.allAudioLinesRecorded)
        {
            selectedFileList[1] = selectedFileList[1] + 1;
        }
        else if (selectedScriptFileStats.allAudioLinesMissing)
        {
            selectedFileList[3] = selectedFileList[3] + 1;
        }
        else
        {
            selectedFileList[2] = selectedFileList[2] + 1;
        }

        // Example: 4 recorded and 2 missing steps add 6 to slot 4, 4 to slot 5 and 2 to slot 6.
        int totalLinesFromSelectedDir = selectedScriptFileStats.recordedAudioLinesSteps.Count + selectedScriptFileStats.missingAudioLinesSteps.Count;
        selectedFileList[4] = selectedFileList[4] + totalLinesFromSelectedDir;
        selectedFileList[5] = selectedFileList[5] + selectedScriptFileStats.recordedAudioLinesSteps.Count;
        selectedFileList[6] = selectedFileList[6] + selectedScriptFileStats.missingAudioLinesSteps.Count;
    }

    /// <summary>
    /// Seven zeros, matching the slots SetPerScriptStatListValues writes to; the count must not
    /// shrink.
    /// </summary>
    private List<int> GenerateIntList()
    {
        List<int> selectedList = new List<int>();

        selectedList.Add(0);
        selectedList.Add(0);
        selectedList.Add(0);
        selectedList.Add(0);
        selectedList.Add(0);
        selectedList.Add(0);
        selectedList.Add(0);
        return selectedList;
    }

    /// <summary>
    /// Turns a line count into a session estimate string with one decimal. The steps work out to
    /// totalLines / 550 * 240 / 60 / 4, and since 240 / 60 / 4 is 1, the result equals totalLines /
    /// 550: 1100 lines give "2.0", 275 give "0.5" and 0 gives "0.0". The format uses the current
    /// culture, so the decimal mark can differ.
    /// </summary>
    private string GetSessionAverage(int totalLines)
    {

        float averagePerLine = 240.0f;
        int averageRecordSessionSize = 550;

        float curLines = (float)((float)totalLines / averageRecordSessionSize);
        float sessionRecordMin = curLines * averagePerLine;
        float sessionRecordTime = sessionRecordMin / 60;
        float sessionRecordHour = sessionRecordTime / 4;
        return sessionRecordHour.ToString("0.0");

    }

    /// <summary>
    /// Does all the work: allocates the per-file lists, places every entry in one loop, then
    /// derives the totals and writes statsReport. An empty list yields a report of zeros, and a
    /// null list throws at the foreach.
    /// </summary>
    public AllScriptStatsReport(List<ScriptDialogStats> allScriptsStats)
    {
        // Replaces the empty lists from the field initializers, since SetPerScriptStatListValues
        // indexes slots 0 to 6 directly.
        totalDialogCop = GenerateIntList();
        totalDialogCopSequences = GenerateIntList();
        totalDialogFather = GenerateIntList();
        totalDialogFatherSequences = GenerateIntList();
        totalDialogPhoneCalls = GenerateIntList();
        totalDialogPlayer = GenerateIntList();
        totalDialogPlayerCop = GenerateIntList();
        totalDialogPlayerSequences = GenerateIntList();
        totalDialogPlayerWife = GenerateIntList();
        totalDialogWife = GenerateIntList();
        totalDialogWifeSequences = GenerateIntList();

        foreach (ScriptDialogStats selectedScript in allScriptsStats)
        {

            // First pass: progress counts. Single lines and scripts are tallied in separate field
            // groups.
            if(selectedScript.parentType == ScriptDialogStatParent.SingleLine)
            {
                //single line handling 
                if(selectedScript.singleLineRecorded)
                {
                    totalRecordedSingleLines++;
                }
                else
                {
                    totalMissingSingleLines++;
                }
                totalSingleLinesCount++;
            }
            else
            {
                //then we're handling a regular script 
                //so do the basic counts first
                //add for script stats
                totalScriptsCount++;
                // Recorded and missing steps together make the script's line count, so a script
                // with 3 recorded and 5 missing steps adds 8 here and 3 to the recorded total.
                totalScriptLinesCount = totalScriptLinesCount + (selectedScript.recordedAudioLinesSteps.Count + selectedScript.missingAudioLinesSteps.Count);
                totalRecordedScriptLines = totalRecordedScriptLines + (selectedScript.recordedAudioLinesSteps.Count);
                if (selectedScript.allAudioLinesRecorded)
                {
                    totalRecordedScripts++;
                }

                else
                {
                    if (selectedScript.allAudioLinesMissing)
                    {
                        totalMissingScripts++;
                    }
                    else
                    {
                        totalIncompleteScripts++;
                    }
                    // Only reached for scripts that are not fully recorded.
                    totalMissingScriptLines = totalMissingScriptLines + selectedScript.missingAudioLinesSteps.Count;
                }
            }



            // Second pass: place the entry's lines in an actor bucket. A single line counts as one
            // line for its first actor, so it must have at least one actor or the index throws. An
            // actor outside the four checks adds nothing and logs nothing.
            if (selectedScript.parentType == ScriptDialogStatParent.SingleLine)
            {
                Manager.Actors curActor = selectedScript.activeActors[0];
                if (curActor == Manager.Actors.Player)
                {
                    totalPlayerLines++;
                }
                else if (curActor == Manager.Actors.Wife)
                {
                    totalWifeLines++;
                }
                else if (curActor == Manager.Actors.Cop || curActor == Manager.Actors.Father)
                {
                    totalCopLines++;
                }
                else if (curActor == Manager.Actors.Phone)
                {
                    totalPhoneLines++;
                }
                //dont need to set missing/recorded lines for individual lines. 
            }
            else
            {
                //set per file stats node
                //prepare variables
                int totalLines = selectedScript.recordedAudioLinesSteps.Count + selectedScript.missingAudioLinesSteps.Count;
                // Routes the script to the matching per-file list; a file value not listed here
                // updates none of them.
                if (selectedScript.parentScriptFile == ScriptDialogFile.DialogCop)
                {
                    SetPerScriptStatListValues(selectedScript,totalDialogCop);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogCopSequences)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogCopSequences);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogFather)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogFather);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogFatherSequences)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogFatherSequences);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogPhoneCalls)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogPhoneCalls);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogPlayer)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogPlayer);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogPlayerCop)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogPlayerCop);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogPlayerSequences)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogPlayerSequences);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogPlayerWife)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogPlayerWife);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogWife)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogWife);
                }
                else if (selectedScript.parentScriptFile == ScriptDialogFile.DialogWifeSequences)
                {
                    SetPerScriptStatListValues(selectedScript, totalDialogWifeSequences);
                }


                //Next, count the actors, and set the total based on each actor's  membership
                if (selectedScript.activeActors.Count == 0)
                {
                    Debug.LogWarning("Script " + selectedScript.scriptTitle + " has " + selectedScript.activeActors.Count + " active actors!");
                }
                else if (selectedScript.activeActors.Count == 1)
                {

                    Manager.Actors curActor = selectedScript.activeActors[0];
                    if (curActor == Manager.Actors.Player)
                    {
                        totalPlayerLines = totalPlayerLines + totalLines;
                    }
                    else if (curActor == Manager.Actors.Wife)
                    {
                        totalWifeLines = totalWifeLines + totalLines;
                    }
                    else if (curActor == Manager.Actors.Cop || curActor == Manager.Actors.Father)
                    {
                        totalCopLines = totalCopLines + totalLines;
                    }
                    else if (curActor == Manager.Actors.Phone)
                    {
                        totalPhoneLines = totalPhoneLines + totalLines;
                    }
                    else
                    {
                        Debug.LogError("Single Owner: No owner line: " + selectedScript.scriptTitle);
                    }

                }
                else if (selectedScript.activeActors.Count == 2)
                {
                    //then we have just two actors in the scene

                    if (selectedScript.activeActors.Contains(Manager.Actors.Wife) && selectedScript.activeActors.Contains(Manager.Actors.Player))
                    {
                        totalWifePlayerLines = totalWifePlayerLines + totalLines;
                    }
                    else if (selectedScript.activeActors.Contains(Manager.Actors.Wife) && selectedScript.activeActors.Contains(Manager.Actors.Cop))
                    {
                        totalWifeCopLines = totalWifeCopLines + totalLines;
                    }
                    else if (selectedScript.activeActors.Contains(Manager.Actors.Player) && (selectedScript.activeActors.Contains(Manager.Actors.Cop) || selectedScript.activeActors.Contains(Manager.Actors.Father)))
                    {
                        totalPlayerCopLines = totalPlayerCopLines + totalLines;
                    }
                    else if (selectedScript.activeActors.Contains(Manager.Actors.Player) && selectedScript.activeActors.Contains(Manager.Actors.Phone))
                    {
                        totalPlayerPhoneLines = totalPlayerPhoneLines + totalLines;
                    }
                    else if (selectedScript.activeActors.Contains(Manager.Actors.Cop) && selectedScript.activeActors.Contains(Manager.Actors.Phone))
                    {
                        totalCopPhoneLines = totalCopPhoneLines + totalLines;
                    }
                    else
                    {
                        Debug.LogError("Two Owners: No owner line: " + selectedScript.scriptTitle);
                    }
                }
                else
                {
                    // Three or more actors are not told apart, so any such mix adds here.
                    totalAllActorLines = totalAllActorLines + totalLines;
                }

            }




        }




        // Folds the buckets into per-actor presence totals. A pair or group line counts once for
        // each actor it includes, so these totals can sum to more than the line count.
        wifeGlobalTotals = totalWifeLines + totalWifeCopLines + totalWifePlayerLines + totalAllActorLines;
        playerGlobalTotal = totalPlayerLines + totalWifePlayerLines + totalPlayerCopLines + totalPlayerPhoneLines + totalAllActorLines;
        copGlobalTotals = totalCopLines + totalWifeCopLines + totalPlayerCopLines + totalCopPhoneLines + totalAllActorLines;
        phoneGlobalTotals = totalPhoneLines + totalPlayerPhoneLines + totalCopPhoneLines;

        statsReport = "";

        statsReport += "# VO STATS\n";
        statsReport += "## Overview\n";
        // Overall lines combine script and single lines; the session estimate uses that whole
        // total, recorded or not.
        statsReport += "**LINES:** " + (totalScriptLinesCount + totalSingleLinesCount) + ", Recorded: " + (totalRecordedScriptLines + totalRecordedSingleLines) + ", Missing: " + (totalMissingScriptLines + totalMissingSingleLines) + " (" + GetSessionAverage(totalScriptLinesCount + totalSingleLinesCount) + " sessions)\n";
        statsReport += "**SCRIPTS:** " + (totalScriptsCount) + ", Recorded: " + (totalRecordedScripts) + ", Missing: " + (totalMissingScripts) + ", Incomplete: " + (totalIncompleteScripts) + "\n";
        statsReport += "**SCRIPTS Lines:** " + (totalScriptLinesCount) + ", Recorded: " + (totalRecordedScriptLines) + ", Missing: " + (totalMissingScriptLines) + "\n";
        statsReport += "**SINGLE Lines:** " + (totalSingleLinesCount) + ", Recorded: " + (totalRecordedSingleLines) + ", Missing: " + (totalMissingSingleLines) + "\n";
        statsReport += "\n";
        statsReport += "## Per ACTOR SESSION Totals \n";
        statsReport += "*(total number of lines that the actor has to be present for)* \n";

        statsReport += "   * **Wife:** " + wifeGlobalTotals + " (" + GetSessionAverage(wifeGlobalTotals) + " sessions)\n";
        statsReport += "   * **Player:** " + playerGlobalTotal + " (" + GetSessionAverage(playerGlobalTotal) + " sessions)\n";
        statsReport += "   * **Cop/Father:** " + copGlobalTotals + " (" + GetSessionAverage(copGlobalTotals) + " sessions)\n";
        statsReport += "   * **Phone:** " + phoneGlobalTotals + " (" + GetSessionAverage(phoneGlobalTotals) + " sessions)\n";


        statsReport += "## SOLO Actor Sequences Lines: \n";

        statsReport += "   * **Wife:** " + totalWifeLines + " (" + GetSessionAverage(totalWifeLines) + " sessions)\n";
        statsReport += "   * **Player:** " + totalPlayerLines + " (" + GetSessionAverage(totalPlayerLines) + " sessions)\n";
        statsReport += "   * **Cop/Father:** " + totalCopLines + " (" + GetSessionAverage(totalCopLines) + " sessions)\n";
        statsReport += "   Phone: " + totalPhoneLines + " (" + GetSessionAverage(totalPhoneLines) + " sessions)\n";

        statsReport += "## TWO Actor Sequences Lines: \n";

        statsReport += "   * **(Wife + Cop):** " + totalWifeCopLines + " (" + GetSessionAverage(totalWifeCopLines) + " sessions)\n";
        statsReport += "   * **(Wife + Player):** " + totalWifePlayerLines + " (" + GetSessionAverage(totalWifePlayerLines) + " sessions)\n";
        statsReport += "   * **(Player + Cop/Father):** " + totalPlayerCopLines + " (" + GetSessionAverage(totalPlayerCopLines) + " sessions)\n";
        statsReport += "   * **(Player + Phone):** " + totalPlayerPhoneLines + " (" + GetSessionAverage(totalPlayerPhoneLines) + " sessions)\n";
        statsReport += "   * **(Cop + Phone):** " + totalCopPhoneLines + " (" + GetSessionAverage(totalCopPhoneLines) + " sessions)\n";
        statsReport += "## THREE Actor Sequences Lines: \n";
        statsReport += "   **(Cop + Wife + Player)**: " + totalAllActorLines + " (" + GetSessionAverage(totalAllActorLines) + " sessions)\n";


        // Sum of every actor bucket. Entries with no actors or with unmatched actors are left out,
        // so this can be smaller than the LINES figure at the top.
        int audioGrandTotal = 0;
        audioGrandTotal = totalWifeLines + totalPlayerLines + totalCopLines + totalPhoneLines + totalWifeCopLines + totalWifePlayerLines + totalPlayerCopLines + totalPlayerPhoneLines + totalCopPhoneLines + totalAllActorLines;

        statsReport += "## TOTALS FOR CHECK:\n";


        // Slot 4 of each per-file list: all lines of the scripts from that file, with single lines
        // excluded.
        statsReport += "* Dialog_Cop: " + totalDialogCop[4] + "\n";
        statsReport += "* Dialog_Cop_Sequences: " + totalDialogCopSequences[4] + "\n";
        statsReport += "* Dialog_Father_Sequences: " + totalDialogFatherSequences[4] + "\n";
        statsReport += "* Dialog_Father: " + totalDialogFather[4] + "\n";
        statsReport += "* Dialog_PhoneCalls: " + totalDialogPhoneCalls[4] + "\n";
        statsReport += "* Dialog_Player: " + totalDialogPlayer[4] + "\n";
        statsReport += "* Dialog_Player_Cop: " + totalDialogPlayerCop[4] + "\n";
        statsReport += "* Dialog_Player_Sequences: " + totalDialogPlayerSequences[4] + "\n";
        statsReport += "* Dialog_Player_Wife: " + totalDialogPlayerWife[4] + "\n";
        statsReport += "* Dialog_Wife: " + totalDialogWife[4] + "\n";
        statsReport += "* Dialog_Wife_Sequences: " + totalDialogWifeSequences[4] + "\n";


        statsReport += "**GRAND TOTAL: " + audioGrandTotal + "**\n";

    }


}
