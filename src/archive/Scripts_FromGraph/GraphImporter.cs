/*
 * Imports dialog graphs saved as GraphML into the sibling Dialog_Manager's lists of actor dialogs,
 * sequences and scripts, then checks the result and reports problems. ImportAllDialogFromGraphML
 * drives the whole import. It builds the en_US data first and can also parse every localized copy
 * of each file, folding that text into the en_US scripts. It then runs the cross-reference,
 * duplicate and exit checks over the finished lists. For each file, nodes and edges are sorted
 * into the buckets of a MasterGraphNodeDataHolder; building scripts and dialogs removes the nodes
 * it uses, so whatever stays behind is reported as unused.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using UnityEngine;
using Rewired;
using System.IO;

using System.Reflection;
using System.Diagnostics;


using System.Collections.Concurrent;
using Debug = UnityEngine.Debug;

/// <summary>
/// Holds the two manager references and the name lists that persist across one import call.
/// ImportAllDialogFromGraphML is the entry point and is what fills dialogManager and
/// contentManager, so the private helpers below assume it has already run.
/// </summary>
public class GraphImporter : MonoBehaviour
{
    // INIT imports
    Dialog_Manager dialogManager;
    /// <summary>
    /// Passed to Graphml.Load for every file that is read; it is fetched again from the same
    /// GameObject at the start of each import.
    /// </summary>
    Content_Manager contentManager;

    // -------------------- Private -------------------- //    
    List<string> duplicateScriptTitleNames = new List<string>();
    /// <summary>
    /// Every actor dialog name met in en_US files during one import, repeats included, so a name
    /// defined in two different files is caught as well as one repeated inside a file.
    /// </summary>
    List<string> duplicateDialogNames = new List<string>();


    // -------------------- * -------------------- //
    private void DefineEdgeExecuteScriptActorKnowledgeData(Edge originalEdgeData, graphEdgeData selectedEdge, Dictionary<string, graphProperties> graphPropertiesIDs)
    {
        // Reads the label of a knowledge-branch edge: it walks the edge's raw data entries,
        // translates each key through the property map and, for the edge graphics entry, turns the
        // label text into the edge's boolean state.
        foreach (Data currentData in originalEdgeData.Data)
        {
            // Data keys that are missing from the property map are skipped silently.
            if (graphPropertiesIDs.TryGetValue(currentData.Key, out graphProperties selectedKey))
            {
                if (selectedKey == graphProperties.edgegraphics)
                {
                    if (currentData.PolyLineEdge.EdgeLabel != null)
                    {
                        // With several labelled graphics entries the last one wins; with no label
                        // the state keeps whatever value it already held.
                        selectedEdge.state = ToolsImporter.GetBoolFromDataString(currentData.PolyLineEdge.EdgeLabel.Text);  
                    }
                }
            }         
        }
    }

    // -------------------- * -------------------- //
    // --- GraphML file and import tools --- //
    // -------------------- * -------------------- //
    public void ImportAllDialogFromGraphML(bool buildAllLanguages)
    {
        // Both managers must sit on this same GameObject; every later step reads or writes
        // dialogManager's lists.
        dialogManager = GetComponent<Dialog_Manager>();
        contentManager = GetComponent<Content_Manager>();
        // Clearing here keeps names from an earlier import out of this run, where they would
        // otherwise be counted again and reported as duplicates.
        duplicateScriptTitleNames.Clear();
        duplicateDialogNames.Clear();
        // Building must finish before the checks below, because they look names up across the
        // combined lists of every file and language.
        BuildAllDialogueData(buildAllLanguages);
        CheckForActorDialogInScripts(dialogManager.presetAllDialogList,dialogManager.presetAllScriptsList);
        ConfirmAllActorDialogChildrenAreValid();
        CheckForCrossReferencedScripts(dialogManager.presetAllScriptsList);
        CheckForDuplicateDialogAndScriptTitles();
        CheckForExitDialogErrors(dialogManager.presetAllScriptsList);
        // The final lists are ordered by dialog name with string.Compare, which compares by the
        // current culture.
        dialogManager.presetAllDialogList.Sort((x, y) => string.Compare(x.dialogName, y.dialogName) );
        dialogManager.presetAllSequencesList.Sort((x, y) => string.Compare(x.dialogName, y.dialogName));
        // The flag lives in ToolsImporter; when it is set, the error log is opened with the
        // system's default handler, the flag is reset for the next run and the application is
        // asked to quit.
        if (ToolsImporter.foundErrors)
        {
            Process.Start(ToolsImporter.errorLogFile);
            ToolsImporter.foundErrors = false;
            UnityEngine.Application.Quit();
            // Log Error and open LOG
        }
        else
        {
            Debug.Log("Import Actor DIALOG: No errors found!");
        }
    }

    /// <summary>
    /// Reports each name that occurs more than once in the en_US-only name lists, once for dialogs
    /// and once for script titles.
    /// </summary>
    private void CheckForDuplicateDialogAndScriptTitles()
    {
        List<string> duplicatedDialogs = Utilities.GetDuplicatesFromStringList(duplicateDialogNames);
        foreach (string duplicates in duplicatedDialogs)
        {
            ToolsImporter.LogError("DUPLICATE: Actor dialog " + duplicates + " is used more than once!");
        }

        List<string> duplicateScripts = Utilities.GetDuplicatesFromStringList(duplicateScriptTitleNames);
        foreach (string duplicates in duplicateScripts)
        {
            ToolsImporter.LogError("DUPLICATE: Script " + duplicates + " is used more than once!");
        }
    }

    /// <summary>
    /// Applies to scripts whose title contains exitDialog, an ordinal, case-sensitive substring
    /// match. If the last step branches on actor knowledge, the script named by that step's
    /// extraTextLine must end or redirect the dialog; otherwise the exit script itself must.
    /// Example: an exitDialog script whose steps include GoToDialog passes, and one holding only
    /// text lines is logged.
    /// </summary>
    private void CheckForExitDialogErrors(List<Script> presetAllScriptsList)
    {
        foreach (Script currentScript in presetAllScriptsList)
        {
            if (currentScript.scriptTitle.Contains("exitDialog"))
            {
                // Only the final step is examined; when a knowledge branch added two steps, this
                // is the one added for the second connected edge.
                ScriptStep selectedLastStep = currentScript.scriptStepsList[currentScript.scriptStepsList.Count - 1];
                if ( selectedLastStep.stepType == StepType.ExecuteScriptActorKnowledge )
                {
                    Script scriptA = ToolsDialog.GetScriptFromTitle(selectedLastStep.extraTextLine, dialogManager.presetAllScriptsList);
                    if ( !IsExitNodeValid(scriptA) )
                        ToolsImporter.LogError("Script(" + scriptA.scriptTitle + "): CHILD from EXIT DIALOG (" + currentScript.scriptTitle +") but doesn't have an 'EndOfDialog' OR 'GoToDialog' assigned!");          
                }
                else
                {
                    if ( !IsExitNodeValid(currentScript) )
                        ToolsImporter.LogError("Script(" + currentScript.scriptTitle + "): is a EXIT DIALOG but doesn't have an 'EndOfDialog' OR 'GoToDialog' assigned!");
                }
            }
        }
    }

    /// <summary>
    /// True if any step is EndOfDialog or GoToDialog, wherever it sits in the script; the loop does
    /// not stop early, and an empty step list gives false.
    /// </summary>
    private bool IsExitNodeValid(Script selectedScript)
    {
        bool exitNodeIsValid = false;
        foreach (ScriptStep currentStep in selectedScript.scriptStepsList)
        {
            if ( currentStep.stepType == StepType.EndOfDialog || currentStep.stepType == StepType.GoToDialog)
                exitNodeIsValid = true;
        }
        return exitNodeIsValid;
    }

    /// <summary>
    /// Checks that every step calling another script by name (exit script, execute script, update
    /// current dialog script) names a title present in the combined script list, logging one error
    /// per unknown name.
    /// </summary>
    private void CheckForCrossReferencedScripts(List<Script> presetAllScriptsList)
    {
        // Titles are gathered in a first pass so a step may call a script that appears later in
        // the list or comes from another file.
        List<string> allValidScripts = new List<string>();
        foreach (Script currentScript in presetAllScriptsList)
        {
            allValidScripts.Add(currentScript.scriptTitle);
        }
        foreach (Script currentScript in presetAllScriptsList)
        {
            foreach (ScriptStep currentStep in currentScript.scriptStepsList)
            {
                if( currentStep.stepType == StepType.DialogExitScript ||
                    currentStep.stepType == StepType.ExecuteScript ||
                    currentStep.stepType == StepType.UpdateCurrentDialogScript)
                {
                    bool foundScript = false;
                    if (allValidScripts.Contains(currentStep.textLine))
                    {
                        foundScript = true;
                    }
                    if(foundScript == false)
                    {
                        ToolsImporter.LogError("ScriptStep("+ currentStep.stepType + "): from script: " + currentScript.scriptTitle + " is calling for non-existing script " + currentStep.textLine + ".");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks every child dialog name against all dialogs built in this import, so a child may live
    /// in a different file than its parent; unknown names are logged with both dialog names.
    /// </summary>
    private void ConfirmAllActorDialogChildrenAreValid()
    {
        List<string> allValidActorDialogs = new List<string>();
        foreach (actorDialog currentDialog in dialogManager.presetAllDialogList)
        {
            allValidActorDialogs.Add(currentDialog.dialogName);
        }

        foreach (actorDialog currentDialog in dialogManager.presetAllDialogList)
        {
            if ( currentDialog.childrenDialogNames.Count > 0 )
            {
                foreach (string currentChildName in currentDialog.childrenDialogNames)
                {
                    if (FindStringInStringList(currentChildName, allValidActorDialogs) == false)
                    {
                        ToolsImporter.LogError("Child dialogue '"+ currentChildName + "' of actorDialog '" + currentDialog.dialogName + "' does not exist.");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear, exact, case-sensitive search that returns true on the first equal entry and false
    /// for an empty list.
    /// </summary>
    private bool FindStringInStringList(string dialogName, List<string> allDialogNames)
    {
        foreach (string currentDialogName in allDialogNames)
        {
            if(dialogName == currentDialogName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks GoToDialog steps against actor dialog names, and ExecuteScript or
    /// UpdateCurrentDialogScript steps against script titles, logging each target that is not found
    /// together with the calling script and its file.
    /// </summary>
    private void CheckForActorDialogInScripts(List<actorDialog> presetAllDialogList, List<Script> presetAllScriptsList)
    {
        List<actorDialog> allDialogList = new List<actorDialog>();
        // Works on a copy of the dialog list, so the manager's own list is only read.
        allDialogList.AddRange(presetAllDialogList);

        foreach (Script currentScript in presetAllScriptsList)
        {
            foreach (ScriptStep currentScriptStep in currentScript.scriptStepsList)
            {
                if (currentScriptStep.stepType == StepType.GoToDialog)
                {
                    bool foundMatchingDialog = false;
                    foreach (actorDialog currentDialog in allDialogList)
                    {
                        if (currentDialog.dialogName == currentScriptStep.textLine)
                        {
                            foundMatchingDialog = true;
                            break;
                        }
                    }
                    if (foundMatchingDialog == false)
                    {
                        foreach (actorDialog currentDialog in allDialogList)
                        {
                            if (currentDialog.dialogName == currentScriptStep.textLine)
                            {
                                foundMatchingDialog = true;
                                break;
                            }
                        }
                    }
                    if (foundMatchingDialog == false)
                    {
                        ToolsImporter.LogError("Script " + currentScript.scriptTitle + "[" + currentScript.parentDialogFile + "], Step " + currentScriptStep.stepType + " is calling for MISSING actorDialog: " + currentScriptStep.textLine + "!");
                    }
                }
                    
                if (currentScriptStep.stepType == StepType.UpdateCurrentDialogScript || currentScriptStep.stepType == StepType.ExecuteScript)
                {          
                    bool foundMatchingScript = false;
                    foreach (Script existingScript in presetAllScriptsList)
                    {
                        if (existingScript.scriptTitle == currentScriptStep.textLine)
                        {
                            foundMatchingScript = true;
                            break;
                        }
                    }
                    if(foundMatchingScript == false)
                    {
                        foreach (Script existingScript in presetAllScriptsList)
                        {
                            if (existingScript.scriptTitle == currentScriptStep.textLine)
                            {
                                foundMatchingScript = true;
                                break;
                            }
                        }
                    }
                    if (foundMatchingScript == false)
                    {
                        ToolsImporter.LogError("MISSING SCRIPT: Could not find Script '" + currentScriptStep.textLine + "' that is being called by  Script '" + currentScript.scriptTitle + "' in ScriptStep of type '"+ currentScriptStep.stepType + "' !");
                    }
                }
            }
        }
    }

   
    // -------------------- * -------------------- //

    // GraphML Data for language selection setup  ///
    private void BuildAllDialogueData(bool buildAllLanguages)
    {
        // Empties the four manager lists, builds en_US and, on request, every other language, then
        // copies translated text into the en_US scripts and prints one grouped report of the
        // translation errors.
        Debug.Log("BuildAllDialogueData(START)");
        List<ScriptSet> allAvailableScriptsSets = new List<ScriptSet>();

        // Clearing is needed because en_US dialogs are appended straight into these lists, and a
        // second import would otherwise hold every dialog twice.
        dialogManager.presetAllDialogList.Clear();
        dialogManager.presetAllSequencesList.Clear();
        dialogManager.presetAllScriptsList.Clear();
        dialogManager.presetAllSequencesScriptList.Clear();

        // Build all the dialogs and scripts from all available languages
        foreach (AvailableLanguagesAbbreviation currentLanguage in Enum.GetValues(typeof(AvailableLanguagesAbbreviation)))
        {
            // && binds tighter than ||, so this reads buildAllLanguages OR (NOT buildAllLanguages
            // AND en_US): without the flag only en_US is parsed.
            if ( buildAllLanguages || buildAllLanguages==false && currentLanguage == AvailableLanguagesAbbreviation.en_US  )
            {
                // Each call appends exactly one ScriptSet, in enum order, to
                // allAvailableScriptsSets.
                BuildLanguageSpecificData(currentLanguage, allAvailableScriptsSets);
                Debug.Log("FinishedBuidingLanguage: " + currentLanguage.ToString());
            }
        }

        if (buildAllLanguages)
        {
            List<LanguageErrorLog> errorLog = new List<LanguageErrorLog>();
            // The manager's script lists are the en_US set's own lists, so each master script is
            // updated in place with every other language's text; targetSet 0 picks normal scripts
            // and 1 picks sequence scripts.
            foreach (Script currentMasterScript in ( dialogManager.presetAllScriptsList) )
            {
                UpdateSelectedScriptWithAllLanguages(currentMasterScript, allAvailableScriptsSets, errorLog,0);
            }

            foreach (Script currentMasterScript in (dialogManager.presetAllSequencesScriptList))
            {
                UpdateSelectedScriptWithAllLanguages(currentMasterScript, allAvailableScriptsSets, errorLog,1);
            }
            if ( errorLog.Count > 0 )
            {
                string showErrorLog ="Found " + errorLog.Count + " ERRORS! Details below:\n";
                // Ordered by language, then by file, so the report can write a heading only when
                // one of them changes.
                errorLog = errorLog.OrderBy(o => o.selectedLanguage).ThenBy(m => m.parentDialogFile).ToList();
                // Starting values for the two heading trackers; a heading is written whenever the
                // current error differs from the tracked value.
                AvailableLanguages selectedLanguage = AvailableLanguages.English;
                ScriptDialogFile selectedDialogFileErrorLog = ScriptDialogFile.None;
                foreach (LanguageErrorLog currentError in errorLog)
                {
                    if (selectedLanguage != currentError.selectedLanguage)
                    {
                        selectedLanguage = currentError.selectedLanguage;
                        // Resetting the file tracker makes the file heading repeat under each new
                        // language. Example: errors (French, A), (French, B), (German, A) print #
                        // French, ## A, ## B, # German, ## A, each heading followed by its error
                        // lines.
                        selectedDialogFileErrorLog = ScriptDialogFile.None;
                        showErrorLog += "# " + currentError.selectedLanguage.ToString() + "\n";
                    }
                    if (selectedDialogFileErrorLog != currentError.parentDialogFile)
                    {
                        selectedDialogFileErrorLog = currentError.parentDialogFile;
                        showErrorLog += "## " + currentError.parentDialogFile.ToString() + "\n";
                    }
                    showErrorLog += currentError.errorType.ToString() + ": " + currentError.errorMessage + "\n";
                    
                }
                Debug.LogError(showErrorLog);
            }
        }
        Debug.Log("BuildAllDialogueData(END)");
    }



    /// <summary>
    /// Compares one language's script titles against the master list and returns true when any
    /// master title has no match. It logs one summary line and then one line per missing script,
    /// with its file and title.
    /// </summary>
    private bool CheckScriptsTotalsForErrors(string masterTitle, List<Script> masterScriptList, AvailableLanguages selectedLanguage, List<Script> selectedLanguageScript)
    {
        bool foundError = false;
        List<Script> missingScriptsList = new List<Script>();
        foreach (Script currentScript in masterScriptList)
        {
            bool foundMatch = false;
            foreach (Script selectedLanguageSclip in selectedLanguageScript)
            {
                if (selectedLanguageSclip.scriptTitle == currentScript.scriptTitle)
                {
                    foundMatch = true;
                    break;
                }
            }
            if (foundMatch == false)
            {
                foundError = true;
                missingScriptsList.Add(currentScript);
            }
        }
        // Computed from the two counts alone, for example 120 master scripts and 118 translated
        // ones give 2, independently of the title matching above.
        float missingScriptTotal = masterScriptList.Count - selectedLanguageScript.Count;
        Debug.LogError("CheckScriptsTotalsForErrors(): ERROR: Missing " + missingScriptTotal + " scripts! | " + selectedLanguage.ToString().ToUpper() + " total:" + selectedLanguageScript.Count + " MASTER total:" + masterScriptList.Count);

        foreach (Script currentMissingScript in missingScriptsList)
        {
            Debug.LogError("CheckScriptsTotalsForErrors(" + selectedLanguage.ToString().ToUpper() + "): " + currentMissingScript.parentDialogFile.ToString() + " - " + currentMissingScript.scriptTitle);
        }
        return foundError;
    }

    /// <summary>
    /// Fills every translated field of one master step from sets 1 to 14, reading each set's en_US
    /// field at the same script index and step index: set 1 feeds fr_FR, set 2 it_IT, and so on up
    /// to set 14 for tr. It needs the sets in that fixed order and every set's script list aligned
    /// index for index with the master; steps of other types are left unchanged.
    /// </summary>
    private void CopyLanguageSetToSelectedScriptList(List<ScriptSet> presetAllAvailableScriptsSets, Script selectedScript, int presetAllScriptSetsIndex, int selectedScriptIndex)
    {
        ScriptStep selectedInnerScriptStep = selectedScript.scriptStepsList[selectedScriptIndex];

        if (selectedInnerScriptStep.stepType == StepType.DialogTitle || selectedInnerScriptStep.stepType == StepType.TextLine)
        {
            // Update master (which is en_US by default)
            selectedInnerScriptStep.dialogLine.fr_FR = presetAllAvailableScriptsSets[1].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.it_IT = presetAllAvailableScriptsSets[2].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.de_DE = presetAllAvailableScriptsSets[3].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.es_ES = presetAllAvailableScriptsSets[4].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.es_MX = presetAllAvailableScriptsSets[5].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.ru = presetAllAvailableScriptsSets[6].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.pl = presetAllAvailableScriptsSets[7].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.pt_PT = presetAllAvailableScriptsSets[8].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.pt_BR = presetAllAvailableScriptsSets[9].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.ja = presetAllAvailableScriptsSets[10].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.ko = presetAllAvailableScriptsSets[11].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.zn_CN = presetAllAvailableScriptsSets[12].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.zn_TW = presetAllAvailableScriptsSets[13].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
            selectedInnerScriptStep.dialogLine.tr = presetAllAvailableScriptsSets[14].presetAllScriptsList[presetAllScriptSetsIndex].scriptStepsList[selectedScriptIndex].dialogLine.en_US;
        }
    }

    /// <summary>
    /// Looks for the translated script with the same title. When it is found, IsEqual decides
    /// whether its text may be copied and records any mismatch in errorLogList; when no title
    /// matches, a MissingScript entry is added. Only the first match is used.
    /// </summary>
    private void UpdateScriptSelectionSetWithLanguage(Script masterScript, List<Script> selectedLanguageScriptList, AvailableLanguages selectedLanguage, List<LanguageErrorLog> errorLogList)
    {
        bool foundMatch = false;
        for (int i = 0 ; i < selectedLanguageScriptList.Count; i++)
        {
            Script selectedLanguageScript = selectedLanguageScriptList[i];
            if (masterScript.scriptTitle == selectedLanguageScript.scriptTitle)
            {
                foundMatch = true;
                // A false result stops here without copying, so a mismatched translation leaves
                // the master's field for that language as it was.
                if (masterScript.IsEqual(selectedLanguageScript, selectedLanguage, errorLogList) == false)
                {
                    break;
                }
                UpdateScriptWithSelectedLanguage(masterScript, selectedLanguageScript, selectedLanguage);
                break;
            }
        }
        if (foundMatch == false)
        {
            errorLogList.Add(new LanguageErrorLog(selectedLanguage, LanguageErrorType.MissingScript, masterScript.parentDialogFile, masterScript.scriptTitle));
        }
    }

    /// <summary>
    /// Pairs steps by index, so referenceScript needs at least as many steps as masterScript;
    /// callers reach this only after IsEqual returned true. For each DialogTitle or TextLine step,
    /// the reference step's en_US text is stored in the master's field for targetLanguage; English
    /// and any unlisted language change nothing.
    /// </summary>
    private void UpdateScriptWithSelectedLanguage(Script masterScript, Script referenceScript, AvailableLanguages targetLanguage)
    {
        for (int scriptStepListCounter = 0; scriptStepListCounter < masterScript.scriptStepsList.Count; scriptStepListCounter++)
        {
            ScriptStep selectedInnerScriptStep = masterScript.scriptStepsList[scriptStepListCounter];
            ScriptStep referenceScriptStep = referenceScript.scriptStepsList[scriptStepListCounter];

            if (selectedInnerScriptStep.stepType == StepType.DialogTitle || selectedInnerScriptStep.stepType == StepType.TextLine)
            {
                // Update only matching languages
                if(targetLanguage == AvailableLanguages.French)
                {
                    selectedInnerScriptStep.dialogLine.fr_FR = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Italian)
                {
                    selectedInnerScriptStep.dialogLine.it_IT = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.German)
                {
                    selectedInnerScriptStep.dialogLine.de_DE = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Spanish_ES)
                {
                    selectedInnerScriptStep.dialogLine.es_ES = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Spanish_MX)
                {
                    selectedInnerScriptStep.dialogLine.es_MX = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Russian)
                {
                    selectedInnerScriptStep.dialogLine.ru = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Polish)
                {
                    selectedInnerScriptStep.dialogLine.pl = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Portuguese_PT)
                {
                    selectedInnerScriptStep.dialogLine.pt_PT = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Portuguese_BR)
                {
                    selectedInnerScriptStep.dialogLine.pt_BR = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Japanese)
                {
                    selectedInnerScriptStep.dialogLine.ja = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Korean)
                {
                    selectedInnerScriptStep.dialogLine.ko = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Chinese_Traditional)
                {
                    selectedInnerScriptStep.dialogLine.zn_CN = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Chinese_Simplified)
                {
                    selectedInnerScriptStep.dialogLine.zn_TW = referenceScriptStep.dialogLine.en_US;
                }
                else if (targetLanguage == AvailableLanguages.Turkish)
                {
                    selectedInnerScriptStep.dialogLine.tr = referenceScriptStep.dialogLine.en_US;
                }
            }
        }
    }

    /// <summary>
    /// Walks every built set except the English one and merges the master script with that set's
    /// list of the same kind.
    /// </summary>
    private void UpdateSelectedScriptWithAllLanguages(Script masterScript, List<ScriptSet> presetAllAvailableScriptsSets, List<LanguageErrorLog> errorLogList, int targetSet)
    {
        for (int languageCounter = 0; languageCounter < presetAllAvailableScriptsSets.Count; languageCounter++)
        {
            ScriptSet selectedSetToUpdate = presetAllAvailableScriptsSets[languageCounter];
            if (selectedSetToUpdate.language!= AvailableLanguages.English )
            {
                // Values of targetSet other than 0 and 1 make this loop do nothing.
                if (targetSet == 0)
                    UpdateScriptSelectionSetWithLanguage(masterScript, selectedSetToUpdate.presetAllScriptsList, selectedSetToUpdate.language, errorLogList);
                else
                if (targetSet == 1)
                    UpdateScriptSelectionSetWithLanguage(masterScript, selectedSetToUpdate.presetAllSequencesScriptList, selectedSetToUpdate.language, errorLogList);
            }
        }
    }

    /// <summary>
    /// Parses every dialog file for one language into a new ScriptSet and appends the set to
    /// finalScriptSet. For en_US the dialogs go straight into the manager's lists. For other
    /// languages they go into local lists that are dropped when the method returns, so only the
    /// scripts of a translation are kept.
    /// </summary>
    private void BuildLanguageSpecificData(AvailableLanguagesAbbreviation selectedLanguage, List<ScriptSet> finalScriptSet)
    {
        List<actorDialog> selectedDialogList = new List<actorDialog>();
        List<actorDialog> selectedSequenceList = new List<actorDialog>();

        if (selectedLanguage == AvailableLanguagesAbbreviation.en_US)
        {
            selectedDialogList = dialogManager.presetAllDialogList;
            selectedSequenceList = dialogManager.presetAllSequencesList;
        }

        var scriptSet = new ScriptSet();
        scriptSet.scriptSetTitle = "ScriptSet_" + selectedLanguage.ToString();
        // The cast relies on AvailableLanguagesAbbreviation and AvailableLanguages sharing numeric
        // values, so that en_US becomes English and the merge step can skip it.
        scriptSet.language = (AvailableLanguages)selectedLanguage;
        scriptSet.presetAllScriptsList = new List<Script>();
        scriptSet.presetAllSequencesScriptList = new List<Script>();

        foreach (string currentDialogFileNameOriginal in ToolsImporter.GenerateDialogFileNameList())
        {
            // Select proper Action List
            List<actorDialog> selectedDialogFileList;
            List<Script> selectedScriptSetList;

            // These four file names hold sequences, so their dialogs and scripts go to the
            // sequence lists; every other file goes to the normal lists.
            if (currentDialogFileNameOriginal == "Dialog_Wife_Sequences.graphml" ||
                currentDialogFileNameOriginal == "Dialog_Cop_Sequences.graphml"  ||
                currentDialogFileNameOriginal == "Dialog_Father_Sequences.graphml"  ||
                currentDialogFileNameOriginal == "Dialog_Player_Sequences.graphml")
            {
                selectedDialogFileList = selectedSequenceList;
                selectedScriptSetList = scriptSet.presetAllSequencesScriptList;
            }
            else
            {
                selectedDialogFileList = selectedDialogList;
                selectedScriptSetList = scriptSet.presetAllScriptsList;
            }

            // Mapped from the bare file name before any folder prefix is added, so every language
            // gets the same parent file value.
            ScriptDialogFile newDialogFileName = DefineCurrentParentFile(currentDialogFileNameOriginal);
            string newDialogFileNameOriginalNames = currentDialogFileNameOriginal;

            if (selectedLanguage != AvailableLanguagesAbbreviation.en_US)
            {
                // Translations are read from Localization/, then the enum name of the language,
                // then the same file name.
                newDialogFileNameOriginalNames = "Localization/" + selectedLanguage.ToString() + "/" + currentDialogFileNameOriginal;
            }

            CreateAllDialogueFromGraphMLFile(newDialogFileName, selectedLanguage, newDialogFileNameOriginalNames, selectedDialogFileList, selectedScriptSetList);
            // Both lists are sorted again by title after every file, so the set stays ordered as
            // files are added.
            scriptSet.presetAllScriptsList.Sort((x, y) => string.Compare(x.scriptTitle, y.scriptTitle));
            scriptSet.presetAllSequencesScriptList.Sort((x, y) => string.Compare(x.scriptTitle, y.scriptTitle));
            // Update Master List Title List
            if (selectedLanguage == AvailableLanguagesAbbreviation.en_US)
            {
                // Gives the set's own list objects to the manager, so the master lists and the
                // en_US set share storage; repeating this for each file assigns the same objects
                // again.
                dialogManager.presetAllScriptsList = scriptSet.presetAllScriptsList;
                dialogManager.presetAllSequencesScriptList = scriptSet.presetAllSequencesScriptList;
            }
        }
        finalScriptSet.Add(scriptSet);
    }

    /// <summary>
    /// Inserts the suffix between the name and the extension, e.g. Dir/Chat.graphml with _x gives
    /// Dir/Chat_x.graphml, with the two parts joined by the platform's path separator.
    /// </summary>
    private string AddSuffix(string filename, string suffix)
    {
        string pathWithoutFileName = Path.GetDirectoryName(filename);
        string fileNameOnly = Path.GetFileNameWithoutExtension(filename);
        string extension = Path.GetExtension(filename);
        return Path.Combine(pathWithoutFileName, fileNameOnly + suffix + extension);
    }

    /// <summary>
    /// Maps a dialog file name to its ScriptDialogFile value by exact match; an unknown name is
    /// logged and yields None, and the import of that file still goes ahead.
    /// </summary>
    private ScriptDialogFile DefineCurrentParentFile(string selectedDialogFileName)
    {
        ScriptDialogFile newParentDialogFile = ScriptDialogFile.None;
        if (selectedDialogFileName == "Dialog_Wife_Sequences.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogWifeSequences;
        }
        else if (selectedDialogFileName == "Dialog_Cop_Sequences.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogCopSequences;
        }
        else if (selectedDialogFileName == "Dialog_Father_Sequences.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogFatherSequences;
        }
        else if (selectedDialogFileName == "Dialog_Player_Sequences.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogPlayerSequences;
        }
        else if (selectedDialogFileName == "Dialog_Player.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogPlayer;
        }
        else if (selectedDialogFileName == "Dialog_Player_Wife.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogPlayerWife;
        }
        else if (selectedDialogFileName == "Dialog_Player_Cop.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogPlayerCop;
        }
        else if (selectedDialogFileName == "Dialog_Wife.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogWife;
        }
        else if (selectedDialogFileName == "Dialog_Cop.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogCop;
        }
        else if (selectedDialogFileName == "Dialog_Father.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogFather;
        }
        else if (selectedDialogFileName == "Dialog_PhoneCalls.graphml")
        {
            newParentDialogFile = ScriptDialogFile.DialogPhoneCalls;
        }
        else
        {
            Debug.LogError("ERROR: DefineCurrentParentFile for " + selectedDialogFileName + " does NOT exist!");
        }
       return newParentDialogFile;
    }

    // -------------------- * -------------------- //
    // - Graphml to parent/child data building code - //
    // -------------------- * -------------------- //
    public class MasterGraphNodeDataHolder
    {
        /// <summary>
        /// Per-file worklists: node lists lose each node that building uses, so entries left at the
        /// end are reported as unused; this list holds the script title nodes.
        /// </summary>
        public List<graphNodeData> scriptStepScriptTitleNodes = new List<graphNodeData>();
        /// <summary>
        /// Script steps other than titles, which are the node pool searched when following edges
        /// from one step to the next.
        /// </summary>
        public List<graphNodeData> scriptStepNodes = new List<graphNodeData>();
        /// <summary>
        /// Actor dialog nodes, still needed after each dialog is built because parent dialogs
        /// resolve their child dialogs through this list.
        /// </summary>
        public List<graphNodeData> actorDialogNodes = new List<graphNodeData>();
        /// <summary>
        /// Reference nodes pointing at dialogs; a parent dialog removes each one it takes as a
        /// child.
        /// </summary>
        public List<graphNodeData> actorDialogReferenceNodes = new List<graphNodeData>();
        public List<graphNodeData> actorKnowledgeNodes = new List<graphNodeData>();

        /// <summary>
        /// Edges are split by the type of their child node; this list holds edges whose child is a
        /// ScriptStep, and lookups resolve them against the script title nodes.
        /// </summary>
        public List<graphEdgeData> edgesToScriptStepTitle = new List<graphEdgeData>();
        public List<graphEdgeData> edgesToActorDialog = new List<graphEdgeData>();
        public List<graphEdgeData> edgesToActorDialogReference = new List<graphEdgeData>();
        public List<graphEdgeData> edgesToActorKnowledge = new List<graphEdgeData>();
        /// <summary>
        /// Edges whose child type is None; they link one script step to the next and are resolved
        /// against scriptStepNodes.
        /// </summary>
        public List<graphEdgeData> edgesToNone = new List<graphEdgeData>();

        /// <summary>
        /// Branch edges whose child is an ExecuteScriptActorKnowledge node, each given a boolean
        /// state read from its label.
        /// </summary>
        public List<graphEdgeData> executeScriptActorKnowledgeEdges = new List<graphEdgeData>();

        /// <summary>
        /// Every non-debug node of the file, whatever its type; edge data is resolved against it,
        /// and so are lookups that go through allAvailableEdges.
        /// </summary>
        public List<graphNodeData> allAvailableNodes = new List<graphNodeData>();
        public List<graphEdgeData> allAvailableEdges = new List<graphEdgeData>();

    }

    /// <summary>
    /// Parses one GraphML file and builds its scripts and actor dialogs into the given lists. Nodes
    /// are sorted first, then edges, then scripts and dialogs are built, and finally any leftovers
    /// are reported. A failed load skips all of this, and only the end marker is logged.
    /// </summary>
    private void CreateAllDialogueFromGraphMLFile(ScriptDialogFile parentFileType, AvailableLanguagesAbbreviation selectedLanguage, string languagefileNamePath, List<actorDialog> parentDialogList, List<Script> parentScriptList)
    {
        var newGraphNodeDataHolder = new MasterGraphNodeDataHolder();
        Graphml graphmlData = Graphml.Load(languagefileNamePath, contentManager);
        string missingStepsMessage;
        if (graphmlData != null)
        {
            ToolsImporter.LogMessage("---------------------- GRAPH START [" + languagefileNamePath + "] ----------------------------\n");
            // Extract All Available Data from whole graph
            Dictionary<string, graphProperties> graphPropertyIDs = ToolsImporter.DefineGraphKeys(graphmlData.Key);
            List<Node> graphNodesList = graphmlData.Graph.Node;
            List<Edge> graphEdgesList = graphmlData.Graph.Edge;

            foreach (Node currentNode in graphNodesList)
            {
                graphNodeData selectedNodeData = ToolsImporter.DefineSelectedNodeData(currentNode, graphPropertyIDs, parentFileType, selectedLanguage);
                // Null results and nodes flagged isDebug are kept out of every bucket, including
                // the full node list.
                if (selectedNodeData != null)
                {
                    if (selectedNodeData.isDebug == false)    
                    {
                        if (selectedNodeData.nodeType == NodeType.ScriptStep)
                        {   
                            if (selectedNodeData.stepType == StepType.ScriptTitle)
                            {
                                newGraphNodeDataHolder.scriptStepScriptTitleNodes.Add(selectedNodeData);
                                // Only en_US names feed the duplicate check, so the same title
                                // appearing in each localized copy is not flagged.
                                if (selectedLanguage == AvailableLanguagesAbbreviation.en_US)
                                {
                                    // Debug and compare dialog names
                                    duplicateScriptTitleNames.Add(selectedNodeData.nodeText);
                                }
                            }
                            else
                            {
                                newGraphNodeDataHolder.scriptStepNodes.Add(selectedNodeData);
                            }
                        }
                        else
                        {
                            if (selectedNodeData.nodeType == NodeType.actorDialog)
                            {
                                newGraphNodeDataHolder.actorDialogNodes.Add(selectedNodeData);
                                if (selectedLanguage == AvailableLanguagesAbbreviation.en_US)
                                {
                                    // Debug and compare dialog names
                                    duplicateDialogNames.Add(selectedNodeData.nodeText);
                                }
                            }
                            else if (selectedNodeData.nodeType == NodeType.actorDialogReference)
                            {
                                newGraphNodeDataHolder.actorDialogReferenceNodes.Add(selectedNodeData);
                            }
                            else if (selectedNodeData.nodeType == NodeType.actorKnowledge)
                            {
                                newGraphNodeDataHolder.actorKnowledgeNodes.Add(selectedNodeData);
                            }
                        }  
                        // Every kept node also goes into the full list, so edge resolution can
                        // find it whatever its type.
                        newGraphNodeDataHolder.allAvailableNodes.Add(selectedNodeData);
                    }
                }
            }

            foreach (Edge currentEdge in graphEdgesList)
            {
                // Edge data is resolved against the nodes kept above, which is why every node is
                // sorted before any edge.
                graphEdgeData selectedEdgeData = ToolsImporter.DefineSelectedEdgeData(currentEdge, newGraphNodeDataHolder.allAvailableNodes, graphPropertyIDs);
                // Edges whose child is a debug node are dropped completely and reach no list.
                if (selectedEdgeData.childType != NodeType.Debug)  
                {
                    if (selectedEdgeData.childType == NodeType.ScriptStep)
                    {
                        newGraphNodeDataHolder.edgesToScriptStepTitle.Add(selectedEdgeData);
                    }
                    else if (selectedEdgeData.childType == NodeType.actorDialog)
                    {
                        newGraphNodeDataHolder.edgesToActorDialog.Add(selectedEdgeData);
                    }
                    else if (selectedEdgeData.childType == NodeType.actorDialogReference)
                    {
                        newGraphNodeDataHolder.edgesToActorDialogReference.Add(selectedEdgeData);
                    }
                    else if (selectedEdgeData.childType == NodeType.actorKnowledge)
                    {
                        newGraphNodeDataHolder.edgesToActorKnowledge.Add(selectedEdgeData);
                    }
                    else if (selectedEdgeData.childType == NodeType.ExecuteScriptActorKnowledge)
                    {
                        // Branch edges get their true or false state from the label before any
                        // script step reads it.
                        DefineEdgeExecuteScriptActorKnowledgeData(currentEdge, selectedEdgeData, graphPropertyIDs);
                        newGraphNodeDataHolder.executeScriptActorKnowledgeEdges.Add(selectedEdgeData);
                    }
                    else if (selectedEdgeData.childType == NodeType.None)
                    {
                        newGraphNodeDataHolder.edgesToNone.Add(selectedEdgeData);
                    }
                    newGraphNodeDataHolder.allAvailableEdges.Add(selectedEdgeData);
                }
            }

            // A script title may sit only under an actor dialog, an actor knowledge node or an
            // untyped parent; any other parent is logged by name and type.
            foreach (graphEdgeData scriptStepTitleEdge in newGraphNodeDataHolder.edgesToScriptStepTitle)
            {
                if (scriptStepTitleEdge.parentType != NodeType.actorDialog && scriptStepTitleEdge.parentType != NodeType.actorKnowledge && scriptStepTitleEdge.parentType != NodeType.None )
                {
                    ToolsImporter.LogError("ScriptStepTitle node '" + scriptStepTitleEdge.childNodeName + "' has unaccepted parent Node: '" + scriptStepTitleEdge.parentNodeName + "' of type : " + scriptStepTitleEdge.parentType + "!");
                }
            }

                // Building removes the nodes it uses from the buckets, so the checks after it see
                // only leftovers.
                BuildAllData(parentDialogList, parentScriptList, parentFileType, newGraphNodeDataHolder);

            // Knowledge nodes that no actor dialog took are still here and are reported as
            // unparented.
            if (newGraphNodeDataHolder.actorKnowledgeNodes.Count > 0)
            {
                foreach (graphNodeData actorKnowledgeNode in newGraphNodeDataHolder.actorKnowledgeNodes)
                {
                    ToolsImporter.LogError("actorKnowledge "+ actorKnowledgeNode.nodeText + "["+ actorKnowledgeNode.actorKnowledgeType+ "] is not parented to anything!" );
                }
            }
             
            // Runs only when at least one edge survived sorting; it then reports every edge still
            // held in the actor dialog and dialog reference edge lists.
            if ((
                newGraphNodeDataHolder.edgesToScriptStepTitle.Concat(
                    newGraphNodeDataHolder.edgesToActorDialog).Concat(
                    newGraphNodeDataHolder.edgesToActorDialogReference).Concat(
                    newGraphNodeDataHolder.edgesToActorKnowledge).Concat(
                    newGraphNodeDataHolder.executeScriptActorKnowledgeEdges).Concat(
                    newGraphNodeDataHolder.edgesToNone
                )).ToList().Count() > 0)
            {
                FindEdgeListConnectingNodes(newGraphNodeDataHolder.edgesToActorDialog, newGraphNodeDataHolder.allAvailableNodes);
                FindEdgeListConnectingNodes(newGraphNodeDataHolder.edgesToActorDialogReference, newGraphNodeDataHolder.allAvailableNodes);
            }

            // Names each node bucket that still holds entries after building, e.g.
            // actorDialogNodes (2) when two dialogs failed their checks, and logs them together as
            // one warning.
            missingStepsMessage = "";
            if (newGraphNodeDataHolder.scriptStepScriptTitleNodes.Count > 0)
            {
                missingStepsMessage += "scriptStepScriptTitleNodes(" + newGraphNodeDataHolder.scriptStepScriptTitleNodes.Count + ") ";
            }

            if (newGraphNodeDataHolder.actorDialogNodes.Count > 0)
            {
                missingStepsMessage += "actorDialogNodes (" + newGraphNodeDataHolder.actorDialogNodes.Count + ") ";
            }

            if (newGraphNodeDataHolder.actorDialogReferenceNodes.Count > 0)
            {
                missingStepsMessage += "actorDialogReferenceNodes (" + newGraphNodeDataHolder.actorDialogReferenceNodes.Count + ") ";
            }

            if (newGraphNodeDataHolder.actorKnowledgeNodes.Count > 0)
            {
                missingStepsMessage += "actorKnowledgeNodes (" + newGraphNodeDataHolder.actorKnowledgeNodes.Count + ") ";
            }

            if (!string.IsNullOrEmpty(missingStepsMessage))
            {
                ToolsImporter.LogError("WARNING: Unused Nodes: "+ missingStepsMessage);
            }
        }

        // Written even when the file failed to load, closing the file's section in the message
        // log.
        ToolsImporter.LogMessage("\n---------------------- GRAPH END ----------------------------\n");
    }


    /// <summary>
    /// For each edge, finds its source and target among all nodes by id and logs the pair as a
    /// wrong parenting. A node whose id matches the source is not also tested against the target.
    /// </summary>
    private void  FindEdgeListConnectingNodes( List<graphEdgeData>  selectedEdgeList, List<graphNodeData> allAvailableNodes )
    {
        foreach (graphEdgeData currentEdge in selectedEdgeList )
        {
            graphNodeData sourceNode = null;
            graphNodeData targetNode = null;
            foreach (graphNodeData currentNode in allAvailableNodes)
            {
                if (currentNode.id == currentEdge.source)
                {
                    sourceNode = currentNode;
                }
                else if(currentNode.id == currentEdge.target)
                {
                    targetNode = currentNode;
                }
            }
            ToolsImporter.LogError("Node " + sourceNode.nodeText + "["+ sourceNode.nodeType + "] is WRONGLY parented to " + targetNode.nodeText + "[" + targetNode.nodeType + "]");
        }
    }

    /// <summary>
    /// Counts repeats as total minus distinct: priorities 1, 2, 2, 3, 3 give 5 - 3 = 2, and zero
    /// means every priority is unique.
    /// </summary>
    private int GetNumberofDuplicatePrioritiesInNodeList(List<graphNodeData> nodeList)
    {
        List<int> numberPriorityList = new List<int>();
        foreach (graphNodeData currentNode in nodeList)
        {
            numberPriorityList.Add(currentNode.priority);
        }
        List<int> distinctList = numberPriorityList.Distinct().ToList();
        return (numberPriorityList.Count - distinctList.Count);
    }

    /// <summary>
    /// Same count as above, taken over script groups instead of nodes.
    /// </summary>
    private int GetNumberofDuplicatePrioritiesInScriptGroupList(List<ScriptGroup> scriptGroupList)
    {
        List<int> numberPriorityList = new List<int>();
        foreach (ScriptGroup selectedGroup in scriptGroupList)
        {
            numberPriorityList.Add(selectedGroup.priority);
        }
        List<int> distinctList = numberPriorityList.Distinct().ToList();
        return (numberPriorityList.Count - distinctList.Count);
    }

    /// <summary>
    /// Builds all scripts of the file first, then the actor dialogs. Their script groups look
    /// titles up in parentScriptList, so those scripts must already exist.
    /// </summary>
    private void BuildAllData(List<actorDialog> parentDialogList, List<Script> parentScriptList, ScriptDialogFile parentFileType, MasterGraphNodeDataHolder newMasterGraphNodeDataHolder)
    {
        // Removal from the buckets waits until both loops are done: the loops index these lists,
        // and dialog building still finds title and child dialog nodes through them.
        List<graphNodeData> tempGraphNodeList = new List<graphNodeData>();
        List<graphNodeData> tempDialogNodeList = new List<graphNodeData>();

        for (int i = 0; i < newMasterGraphNodeDataHolder.scriptStepScriptTitleNodes.Count; i++)
        {
            graphNodeData selectedScriptTitleNode = newMasterGraphNodeDataHolder.scriptStepScriptTitleNodes[i];
            BuildScriptFromScriptTitleNode(selectedScriptTitleNode, parentScriptList, parentFileType, newMasterGraphNodeDataHolder);
            // Every title node is marked as used, even when its script was logged as incomplete.
            tempGraphNodeList.Add(newMasterGraphNodeDataHolder.scriptStepScriptTitleNodes[i]);
        }

        for (int i = 0; i < newMasterGraphNodeDataHolder.actorDialogNodes.Count; i++)
        {
            graphNodeData selectedActorDialogNode = newMasterGraphNodeDataHolder.actorDialogNodes[i];
            actorDialog selectedActorDialog = BuildActorDialogNode(selectedActorDialogNode, parentScriptList, parentFileType, newMasterGraphNodeDataHolder);
            // The dialog is added to the list even when the checks below log it as incomplete.
            parentDialogList.Add(selectedActorDialog);

            // The default group is only set when script title edges leave this dialog and their
            // priorities are unique.
            if (selectedActorDialog.defaultScriptGroup == null)
            {
                ToolsImporter.LogError("ActorDialog " + selectedActorDialog.dialogName +" is incomplete. (The actorDialog is missing a script OR it has a ScriptStep marked as isDebug OR duplicate actorDialog in scripts OR was added to wrong allDialogList)");
                // Skipping leaves the node in actorDialogNodes, so it also shows up in the
                // unused-node warning.
                continue;
            }

            // An empty group means the connected titles matched no built script.
            if (selectedActorDialog.defaultScriptGroup.scriptNamesList.Count == 0)
            {
                if (selectedActorDialog.childrenDialogNames.Count == 0)
                {
                    ToolsImporter.LogError("ActorDialog " + selectedActorDialog.dialogName + " doesn't have children scripts nor children actorDialogs!");
                }
                else
                {
                    ToolsImporter.LogError("ActorDialog " + selectedActorDialog.dialogName + " MUST have children scripts.");
                }    
                // Either way the dialog is not marked as used and stays in the leftover report.
                continue;
            }
            tempDialogNodeList.Add(selectedActorDialogNode);
        }

        foreach (graphNodeData currentScripTitleNode in tempGraphNodeList)
        {
            // Removed by reference after both loops; nodes of rejected dialogs stay behind for the
            // unused-node report.
            newMasterGraphNodeDataHolder.scriptStepScriptTitleNodes.Remove(currentScripTitleNode);
        }

        foreach (graphNodeData currentDialogNode in tempDialogNodeList)
        {
            newMasterGraphNodeDataHolder.actorDialogNodes.Remove(currentDialogNode);
        }
    }

    /// <summary>
    /// Creates the script from its title node, then follows the single outgoing step edge from node
    /// to node, adding steps for each, until the chain ends or branches. Example: Title, TextLine,
    /// ScriptEnd gives a title step plus one TextLine step and passes the end check.
    /// </summary>
    private void BuildScriptFromScriptTitleNode(graphNodeData selectedScriptTitleNode, List<Script> selectedScriptList, ScriptDialogFile parentFileType, MasterGraphNodeDataHolder newMasterGraphNodeDataHolder)
    {
        graphNodeData previousNode = selectedScriptTitleNode;

        List<ScriptStep> tempScriptList = new List<ScriptStep>();
        // This AddStep overload, given a title and the script list, is taken to create the script;
        // the last entry of the list is then read as that new script and tagged with its file.
        dialogManager.AddStep(tempScriptList, selectedScriptTitleNode.nodeText, selectedScriptTitleNode.stepDuration, selectedScriptList);
        selectedScriptList[selectedScriptList.Count - 1].parentDialogFile = parentFileType;

        List<graphNodeData> filteredConnectedNodeList = GetAllEdgeConnectedNodes(selectedScriptTitleNode, newMasterGraphNodeDataHolder.edgesToNone, newMasterGraphNodeDataHolder);
        // Continues only while exactly one next node is found; zero or several stop the walk,
        // leaving previousNode as the last node reached.
        while (filteredConnectedNodeList != null && filteredConnectedNodeList.Count == 1)
        {
            // The visited node leaves the step bucket, so it is not reported as unused.
            newMasterGraphNodeDataHolder.scriptStepNodes.Remove(filteredConnectedNodeList[0]);
            graphNodeData selectedNode = filteredConnectedNodeList[0];
            previousNode = selectedNode;
            BuildScriptStep(tempScriptList, selectedNode, newMasterGraphNodeDataHolder);
            // Stopping when no untyped edges remain avoids calling GetAllEdgeConnectedNodes, which
            // logs an error and returns null for an empty list.
            if (newMasterGraphNodeDataHolder.edgesToNone.Count == 0)
            {
                break;
            }
            filteredConnectedNodeList= GetAllEdgeConnectedNodes(selectedNode, newMasterGraphNodeDataHolder.edgesToNone, newMasterGraphNodeDataHolder);
        }
        // Adding a check for incomplete dialog.
        if ( previousNode.stepType != StepType.ScriptEnd && previousNode.stepType != StepType.ExecuteScriptActorKnowledge )
        {
            // A script must end on ScriptEnd, or on a knowledge branch whose two targets carry on;
            // otherwise the last node reached is named in the error along with the step count.
            ToolsImporter.LogError("Incomplete Script! " + selectedScriptTitleNode.nodeText + " [" + tempScriptList.Count + "] is missing END node! Last found node is '"+ previousNode.nodeText + "' [" + previousNode.nodeType + "] (Maybe the next node in set as isDebug?)");
        }
    }

    /// <summary>
    /// Creates an actorDialog from its node and fills it from the edges leaving that node. Child
    /// dialogs and references become ordered child names, script titles become the default script
    /// group, and knowledge nodes add unlock, remove and update data. Each edge list is read only
    /// when it is non-empty, since GetAllEdgeConnectedNodes logs an error for an empty list.
    /// </summary>
    private actorDialog BuildActorDialogNode(graphNodeData selectedActorDialogNode, List<Script> parentScriptList, ScriptDialogFile parentFileType, MasterGraphNodeDataHolder newMasterGraphNodeDataHolder)
    {
        actorDialog newDialogData = new actorDialog();
        newDialogData.dialogName = selectedActorDialogNode.nodeText;
        newDialogData.parentDialogFile = parentFileType;
        newDialogData.isTopic = selectedActorDialogNode.isTopic;
        newDialogData.dontGoToParent = selectedActorDialogNode.dontGoToParent;

        // The node's step type also serves as the flag for dialogs that are never greyed out.
        if (selectedActorDialogNode.stepType == StepType.DoesNotGreyOut)
        {
            newDialogData.neverGreyedOut = true;
        }

        // Maps child name to priority; the key also guards against the same child being linked
        // twice, whether directly or through a reference.
        Dictionary<string, int> childDialogsNameswithPriority = new Dictionary<string, int>();
        if (newMasterGraphNodeDataHolder.edgesToActorDialog.Count != 0)
        {
            List<graphNodeData> filteredConnectedNodeList = GetAllEdgeConnectedNodes(selectedActorDialogNode, newMasterGraphNodeDataHolder.edgesToActorDialog, newMasterGraphNodeDataHolder);
            if (filteredConnectedNodeList != null)
            {
                foreach (graphNodeData currentNode in filteredConnectedNodeList)
                {
                    if (childDialogsNameswithPriority.ContainsKey(currentNode.nodeText))
                    {
                        ToolsImporter.LogError("ActorDialog " + selectedActorDialogNode.nodeText + " already has a child actorDialog with the name " + currentNode.nodeText + ".");
                    }
                    else
                    {
                        childDialogsNameswithPriority.Add(currentNode.nodeText, currentNode.priority);
                    }
                }
            }
        }

        if (newMasterGraphNodeDataHolder.edgesToActorDialogReference.Count != 0)
        {
            List<graphNodeData> filteredConnectedNodeList = GetAllEdgeConnectedNodes(selectedActorDialogNode, newMasterGraphNodeDataHolder.edgesToActorDialogReference, newMasterGraphNodeDataHolder);
            if (filteredConnectedNodeList != null)
            {
                foreach (graphNodeData currentNode in filteredConnectedNodeList)
                {
                    if (childDialogsNameswithPriority.ContainsKey(currentNode.nodeText))
                    {
                        ToolsImporter.LogError("ActorDialog " + selectedActorDialogNode.nodeText + " already has a child actorDialog with the name " + currentNode.nodeText + ".");
                    }
                    else
                    {
                        childDialogsNameswithPriority.Add(currentNode.nodeText, currentNode.priority);
                        // Only reference nodes are removed here; direct child dialogs stay in
                        // actorDialogNodes because they are built as dialogs in their own right.
                        newMasterGraphNodeDataHolder.actorDialogReferenceNodes.Remove(currentNode);
                    }
                }
            }
        }

        if (childDialogsNameswithPriority.Count > 0)
        {
            // Groups child names by priority and keeps the groups holding more than one name, that
            // is, the clashing priorities.
            var selectedDialogs = from kvp in childDialogsNameswithPriority
                         group kvp.Key by kvp.Value into lookup
               where lookup.Count() > 1
                         select lookup;

            // On any clash, childrenDialogNames is left as it was and only the error is logged;
            // the count is the number of shared priority values, not of names.
            if (selectedDialogs.Count() != 0)
            {
                ToolsImporter.LogError("There are " + selectedDialogs.Count() + " equal priority values in the child actorDialogs of " + selectedActorDialogNode.nodeText +".");
            }
            else
            {
                // Ascending priority gives the child order, e.g. B:2, A:1, C:3 yields A, B, C.
                var sortedDictionary = childDialogsNameswithPriority.OrderBy(pair => pair.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
                newDialogData.childrenDialogNames = sortedDictionary.Keys.ToList();
            }       
        }

        if (newMasterGraphNodeDataHolder.edgesToScriptStepTitle.Count != 0)
        {
            List<graphNodeData> filteredConnectedNodeList = GetAllEdgeConnectedNodes(selectedActorDialogNode, newMasterGraphNodeDataHolder.edgesToScriptStepTitle, newMasterGraphNodeDataHolder);
            if (filteredConnectedNodeList != null && filteredConnectedNodeList.Count > 0)
            {
                ScriptGroup defaultScriptGroup = BuildScriptGroupFromGraphNodeList(filteredConnectedNodeList, newDialogData, parentScriptList);
                if (defaultScriptGroup != null)
                {
                    // Named after the dialog with a _default suffix.
                    defaultScriptGroup.scriptGroupName = newDialogData.dialogName + "_default";
                }
                newDialogData.defaultScriptGroup = defaultScriptGroup;
            }
        }

        if (newMasterGraphNodeDataHolder.edgesToActorKnowledge.Count != 0)
        {
            List<graphNodeData> filteredAvailableKnowledgeNodeList = GetAllEdgeConnectedNodes(selectedActorDialogNode, newMasterGraphNodeDataHolder.edgesToActorKnowledge, newMasterGraphNodeDataHolder);
            if (filteredAvailableKnowledgeNodeList != null)
            {
                foreach (graphNodeData knowledgeNode in filteredAvailableKnowledgeNodeList)
                {
                    // Unlock and Remove knowledge nodes must be leaves; any node reached from them
                    // through any edge is logged, with one line per connected node.
                    if (knowledgeNode.actorKnowledgeType == actorKnowledgeNodeType.Unlock)
                    {
                        newDialogData.availableKnowledgeList.Add(knowledgeNode.selectedActorKnowledge);
                        List<graphNodeData> actorKnowledgeNodeConnectedGraphNodes = GetAllEdgeConnectedNodes(knowledgeNode, newMasterGraphNodeDataHolder.allAvailableEdges, newMasterGraphNodeDataHolder);
                        if (actorKnowledgeNodeConnectedGraphNodes != null)
                        {
                            if (actorKnowledgeNodeConnectedGraphNodes.Count != 0)
                            {
                                ToolsImporter.LogError("ActorKnowledge UNLOCK Node '" + knowledgeNode.nodeText + "' has " + actorKnowledgeNodeConnectedGraphNodes.Count + " edge connection(s) and should have 0! (child of '" + selectedActorDialogNode.nodeText + "' node)");
                                foreach (graphNodeData missingActorNodekNode in actorKnowledgeNodeConnectedGraphNodes)
                                {
                                    ToolsImporter.LogError("---------> Edge connected Node: '" + missingActorNodekNode.nodeText + " nodeType: '" +  missingActorNodekNode.nodeType + "'.");
                                }
                            }  
                        }  
                    }
                    else if (knowledgeNode.actorKnowledgeType == actorKnowledgeNodeType.Remove)
                    {
                        newDialogData.unavailableKnowledgeList.Add(knowledgeNode.selectedActorKnowledge);
                        List<graphNodeData> actorKnowledgeNodeConnectedGraphNodes = GetAllEdgeConnectedNodes(knowledgeNode, newMasterGraphNodeDataHolder.allAvailableEdges, newMasterGraphNodeDataHolder);
                        if (actorKnowledgeNodeConnectedGraphNodes != null)
                        {
                            if (actorKnowledgeNodeConnectedGraphNodes.Count != 0)
                            {
                                ToolsImporter.LogError("ActorKnowledge REMOVE Node '" + knowledgeNode.nodeText + "' has " + actorKnowledgeNodeConnectedGraphNodes.Count + " edge connection(s) and should have 0! (child of '" + selectedActorDialogNode.nodeText + "' node)");
                                foreach (graphNodeData missingActorNodekNode in actorKnowledgeNodeConnectedGraphNodes)
                                {
                                    ToolsImporter.LogError("---------> Edge connected Node: '" + missingActorNodekNode.nodeText + " nodeType: '" +  missingActorNodekNode.nodeType + "'.");
                                }
                            }
                        }
                    }
                    else if (knowledgeNode.actorKnowledgeType == actorKnowledgeNodeType.Update)
                    {
                        // An Update node must lead to one or more script titles, each reached
                        // through exactly one edge; those titles become an extra script group tied
                        // to that knowledge.
                        List<graphNodeData> actorKnowledgeNodeConnectedGraphNodes = GetAllEdgeConnectedNodes(knowledgeNode, newMasterGraphNodeDataHolder.edgesToScriptStepTitle, newMasterGraphNodeDataHolder);
                        if (actorKnowledgeNodeConnectedGraphNodes != null && actorKnowledgeNodeConnectedGraphNodes.Count > 0)
                        {
                            List<string> duplicatedScriptsConnectedNodeName = ToolsImporter.CheckForNodeListNameDuplicates(actorKnowledgeNodeConnectedGraphNodes);
                            if (duplicatedScriptsConnectedNodeName.Count > 0)
                            {
                                foreach (string duplicates in duplicatedScriptsConnectedNodeName)
                                {
                                    ToolsImporter.LogError("The Script " + duplicates + " (child of actorKnowledge UPDATE Node " + knowledgeNode.nodeText + " ) has more than one edge connected to it!");
                                }
                            }
                            else
                            {
                                ScriptGroup updateOnActorKnowledge = BuildScriptGroupFromGraphNodeList(actorKnowledgeNodeConnectedGraphNodes, newDialogData, parentScriptList);
                                if (updateOnActorKnowledge != null)
                                {
                                    // Named dialog_knowledgeText and given the knowledge node's
                                    // priority, which orders the groups below.
                                    updateOnActorKnowledge.scriptGroupName = newDialogData.dialogName + "_" + knowledgeNode.nodeText;
                                    updateOnActorKnowledge.priority = knowledgeNode.priority;
                                    updateOnActorKnowledge.parentKnowledge = knowledgeNode.selectedActorKnowledge;
                                    newDialogData.actorKnowledgeScriptGroups.Add(updateOnActorKnowledge);
                                }
                            } 
                        } 
                        else
                        {
                            ToolsImporter.LogError("Building ActorDialogNode: "+ selectedActorDialogNode.nodeText + " -  actorKnowledge.UPDATE Node [" + knowledgeNode.nodeText + "] has no connected scriptStep Titles! (it needs at least 1)");
                        }
                    }
                }
            }
            if (newDialogData.actorKnowledgeScriptGroups.Count > 0)
            {
                // Ascending priority, so the group with the lowest value comes first.
                newDialogData.actorKnowledgeScriptGroups.Sort((x, y) => x.priority.CompareTo(y.priority));
            }

            if (filteredAvailableKnowledgeNodeList != null)
            {
                foreach (graphNodeData knowledgenode in filteredAvailableKnowledgeNodeList)
                {
                    // Every knowledge node reached from this dialog counts as used, including
                    // Update nodes that logged errors.
                    newMasterGraphNodeDataHolder.actorKnowledgeNodes.Remove(knowledgenode);
                }
            }   
        }

        if (newMasterGraphNodeDataHolder.edgesToNone.Count != 0)
        {
            // An untyped edge leaving a dialog leads to something other than a script title, so
            // each such node is logged with the dialog's flags added for context.
            List<graphNodeData> filteredConnectedNodeList = GetAllEdgeConnectedNodes(selectedActorDialogNode, newMasterGraphNodeDataHolder.edgesToNone, newMasterGraphNodeDataHolder);
            if (filteredConnectedNodeList != null)
            {
                if (filteredConnectedNodeList.Count != 0)
                {
                    foreach (graphNodeData missingActorNodekNode in filteredConnectedNodeList)
                    {
                        string selectedDialogName = selectedActorDialogNode.nodeText;
                        if (selectedActorDialogNode.dontGoToParent)
                        {
                            selectedDialogName += " [NO PARENT]";
                        }
                        if (selectedActorDialogNode.isTopic)
                        {
                            selectedDialogName += " [IS TOPIC]";
                        }
                        ToolsImporter.LogError("ActorDialog Node " + selectedDialogName + " has an invalid/missing edge connected node " + missingActorNodekNode.nodeText +" [" + missingActorNodekNode.stepType + "] (NOT ScriptTitle? Set as Debug?)");
                    }
                }
            }    
        }

        return newDialogData;
    }

    /// <summary>
    /// Returns null and logs an error when priorities repeat. Otherwise it sorts the caller's node
    /// list in place by ascending priority and adds the title of every built script whose title
    /// equals a node's text. A node matching no script adds nothing, and a title present twice in
    /// the script list is added twice.
    /// </summary>
    private ScriptGroup BuildScriptGroupFromGraphNodeList(List<graphNodeData> scriptStepTitleNodes, actorDialog parentActoDialog, List<Script> selectedScriptList)
    {
        int numberOfDuplicatePriorities = GetNumberofDuplicatePrioritiesInNodeList(scriptStepTitleNodes);
        if (numberOfDuplicatePriorities == 0)
        {
            scriptStepTitleNodes.Sort((x, y) => x.priority.CompareTo(y.priority));
            ScriptGroup selectedGroup = new ScriptGroup();
            foreach (graphNodeData currentScript in scriptStepTitleNodes)
            {
                foreach (Script selectedScript in selectedScriptList)
                {
                    if (selectedScript.scriptTitle == currentScript.nodeText)
                    {
                        selectedGroup.scriptNamesList.Add(selectedScript.scriptTitle);
                    }
                }
            }
            return selectedGroup;
        }
        // The count is total minus distinct, so it can be lower than the number of nodes involved
        // in the clashes.
        ToolsImporter.LogError("There are " + numberOfDuplicatePriorities + " or more equal priority Scripts on the Script Group " + parentActoDialog.dialogName + ".");
        return null;
    }

    /// <summary>
    /// Turns one graph node into zero or more steps appended to the script, choosing the AddStep
    /// overload by step type and checking references along the way. A reference that fails these
    /// checks is logged and adds no step.
    /// </summary>
    private void BuildScriptStep(List<ScriptStep> selectedScriptStepList, graphNodeData selectedNode, MasterGraphNodeDataHolder newMasterGraphNodeDataHolder)
    {
        StepType selectedStepType = selectedNode.stepType;
        switch (selectedStepType)
        {
            // Player actions, dialog jumps and script calls store only the node text; their
            // targets are checked once the whole import is built.
            case StepType.PlayerAction:
                dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedNode.nodeText);
                break;
            case StepType.DialogTitle:
            case StepType.GoToDialog:
            case StepType.UpdateCurrentDialogScript:
            case StepType.DialogExitScript:
                dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedNode.nodeText);
                break;
            case StepType.EndOfDialog:
            case StepType.RemoveCurrentDialog:
            case StepType.DialogNeverAvailable:
                // These types carry no data beyond the type itself.
                dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType);
                break;

            case StepType.TextLine:
            case StepType.TextLineEmotion:
                // Text lines keep actor, text and priority.
                dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedNode.selectedActor, selectedNode.nodeText, selectedNode.priority);
                break;

            case StepType.PlayAudio:
            case StepType.PlayAudioOverlap:
                // Records which lookup was running, so the catch can say what kind of reference
                // failed; it stays null if something throws before the first assignment.
                string selectedType = null; 
                try
                {
                    // Phone audio must name a TrackID member and every other actor a one-shot
                    // event; the parsed values serve only as a check and are discarded.
                    if (selectedNode.selectedActor == Manager.Actors.Phone)
                    {
                        selectedType = "TrackID";
                        // Enum.Parse throws for a name that is not a member, jumping to the catch
                        // before AddStep runs; a numeric string parses without error.
                        TrackID selectedTrackID = (TrackID)System.Enum.Parse(typeof(TrackID), selectedNode.nodeText);
                    }
                    else
                    {
                        selectedType = "OneShotEvent";
                        OneShotEvent selectedTrackID = ToolsAudio.GetOneShotEventFromString(selectedNode.nodeText);
                    }
                    dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedNode.selectedActor, selectedNode.nodeText);
                }
                catch (Exception)
                {
                    // Index 0 of the step list is the title step, so its text names the script in
                    // the message.
                    ToolsImporter.LogError("Script Step [" + selectedNode.stepType.ToString() + "] of Script " + selectedScriptStepList[0].textLine + " has invalid " + selectedType  + " reference: " + selectedNode.nodeText + ".");
                }
                break;

            case StepType.ActorStory:
                dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedNode.selectedActor, selectedNode.nodeText);
                break;

            case StepType.ResumeStoredTask:
                // Only a non-Player actor whose node text is exactly ResumeStoredTask produces a
                // step.
                if(selectedNode.selectedActor == Manager.Actors.Player)
                {
                    ToolsImporter.LogError("Script Step [ResumeStoreTask] of Script " + selectedScriptStepList[0].textLine + " has Player selected. Player doesn't need to ResumeStoreTask,  did you mean another actor? ");
                }
                else if(selectedNode.nodeText != "ResumeStoredTask")
				{
                    ToolsImporter.LogError("Script Step [ResumeStoreTask] of Script '" + selectedScriptStepList[0].textLine + "' has the task '" + selectedNode.nodeText + "' rather than 'ResumeStoredTask'! (Did you meant using a ActorTask Node instead?)");
                }
                else
                {
                    dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedNode.selectedActor);
                }
                break;
            case StepType.ActorKnowledgeChange:
            case StepType.ActorKnowledgeChangeImmediately:
                dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedNode.selectedActor, selectedNode.nodeText);
                break;


            case StepType.PlayAnimOwner:
            case StepType.PlayAnimJoiner:
                // Splits on carriage return and on line feed separately: the first part is the
                // animation and the second an ObjectID name. Example: an animation name, a line
                // feed and an object name give two parts and one step holding both; any parts
                // after the second are ignored.
                string[] selectedString = selectedNode.nodeText.Split(new char[] { '\r', '\n' });
                if (selectedString.Length > 1)
                {
                    string anim = selectedString[0];
                    string pickUpString = selectedString[1];
                    PlayerActionAnims selectedAnim = GetPlayerActionAnimFromString(anim);
                    // Enum.IsDefined with a string needs an exact, case-sensitive member name, so
                    // Enum.Parse below cannot fail.
                    if (Enum.IsDefined(typeof(ObjectID),  pickUpString))
                    {
                        ObjectID selectedObjectID = (ObjectID)Enum.Parse(typeof(ObjectID), pickUpString);
                        dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedAnim, selectedObjectID);
                    }
                    else
                    {
                        ToolsImporter.LogError("BuildScriptStep(" + selectedNode.stepType.ToString() + " - " + anim  + ") [" + pickUpString + "]: PickUp object name is invalid!");
                    }
                }
                else
                {
                    // Single line: animation only; an unknown name is logged by the lookup, and
                    // None is stored in the step.
                    PlayerActionAnims selectedAnim = GetPlayerActionAnimFromString(selectedNode.nodeText);
                    dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedAnim);
                }
                break;
            case StepType.Wait:
                // Invariant culture means 1.5 reads as 1.5 whatever the machine's locale; text
                // that is not a number throws FormatException out of this method.
                dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, float.Parse(selectedNode.nodeText, System.Globalization.CultureInfo.InvariantCulture));
                break;

            case StepType.ExecuteScriptActorKnowledge:
                // A knowledge branch needs exactly two edges; each one adds a step holding the
                // edge's state and the title of the script it leads to.
                List<graphEdgeData> connectedEdgeList = ToolsImporter.GetAllConnectedEdges(selectedNode, newMasterGraphNodeDataHolder.executeScriptActorKnowledgeEdges, true);
                if (connectedEdgeList.Count != 2)
                {
                    ToolsImporter.LogError("BuildScriptStep(ExecuteScriptActorKnowledge)[" + selectedNode.nodeText + "]: Could not find 2 nodes (found " +connectedEdgeList.Count + ")!");
                    break;
                }
                foreach (graphEdgeData currentGraph in connectedEdgeList)
                {
                    // Targets are looked up among the title nodes, which BuildAllData keeps until
                    // every dialog has been built.
                    string selectedEdgeConnectedScriptTitle = ToolsImporter.GetNodeByID(currentGraph.target, newMasterGraphNodeDataHolder.scriptStepScriptTitleNodes).nodeText;
                    dialogManager.AddStep(selectedScriptStepList, selectedNode.selectedActor, selectedNode.nodeText, currentGraph.state, selectedEdgeConnectedScriptTitle);
                }
                break;
            case StepType.ExecuteScript:
                dialogManager.AddStep(selectedScriptStepList, selectedNode.stepType, selectedNode.nodeText);
                break;
            // Title steps are created by BuildScriptFromScriptTitleNode and ScriptEnd only marks
            // the end, so neither adds a step here; unknown types are ignored too.
            case StepType.ScriptTitle:
            case StepType.ScriptEnd:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Linear scan of PlayerActionAnims by name; a string that matches nothing logs an error and
    /// returns None.
    /// </summary>
    PlayerActionAnims GetPlayerActionAnimFromString(string selectedString)
    {
        PlayerActionAnims selectedAnim = PlayerActionAnims.None;
        foreach (PlayerActionAnims currentAnim in Enum.GetValues(typeof(PlayerActionAnims)))
        {
            if (currentAnim.ToString() == selectedString)
            {
                selectedAnim = currentAnim;
                break;
            }
        }
        if (selectedAnim == PlayerActionAnims.None)
        {
            ToolsImporter.LogError("GetPlayerActionAnimFromString: " + selectedString + " is not a valid PlayerActionAnims!");
        }
        return (selectedAnim);
    }

    /// <summary>
    /// Returns the child nodes of parentNode reached through selectedEdgeList, searched in the node
    /// bucket that matches the list's edge type. An empty list logs an error and returns null,
    /// which callers test for.
    /// </summary>
    private List<graphNodeData> GetAllEdgeConnectedNodes(graphNodeData parentNode, List<graphEdgeData> selectedEdgeList, MasterGraphNodeDataHolder newGraphNodeDataHolder)
    {
        if (selectedEdgeList.Count == 0)
        {
            ToolsImporter.LogError("GetAllEdgeConnectedNodes(" + parentNode.nodeText + ")ERROR: selectedEdgeList is empty!");
            return (null);
        }
        return (ToolsImporter.GetAllEdgeChildNodes(parentNode, selectedEdgeList, GetTargetNodeListForSelectedEdgeType(selectedEdgeList, newGraphNodeDataHolder), true));
    }

    /// <summary>
    /// Picks the node pool for an edge list: the full node list when the list is allAvailableEdges
    /// itself, compared by reference, and otherwise the bucket for the first edge's child type.
    /// Edge buckets hold one child type each, so the first edge stands for all of them;
    /// GetAllEdgeConnectedNodes has already turned away empty lists.
    /// </summary>
    private List<graphNodeData> GetTargetNodeListForSelectedEdgeType(List<graphEdgeData> selectedEdgeList, MasterGraphNodeDataHolder newGraphNodeDataHolder)
    {
        List<graphNodeData> selectedTargetList;
        // If complete list, use it. 
        if (selectedEdgeList == newGraphNodeDataHolder.allAvailableEdges)
        {
            selectedTargetList = newGraphNodeDataHolder.allAvailableNodes;
        }
        else
        {
            // In all else case, define based on edge child settings.
            NodeType selectedNodeType = selectedEdgeList[0].childType;
            if (selectedNodeType == NodeType.actorDialog)
            {
                selectedTargetList = newGraphNodeDataHolder.actorDialogNodes;
            }
            else if (selectedNodeType == NodeType.actorDialogReference)
            {
                selectedTargetList = newGraphNodeDataHolder.actorDialogReferenceNodes;
            }
            else if (selectedNodeType == NodeType.ScriptStep || selectedNodeType == NodeType.ExecuteScriptActorKnowledge)
            {
                // ExecuteScriptActorKnowledge edges also end at script titles, so both types
                // search the title bucket.
                selectedTargetList = newGraphNodeDataHolder.scriptStepScriptTitleNodes;
            }
            else if (selectedNodeType == NodeType.actorKnowledge)
            {
                selectedTargetList = newGraphNodeDataHolder.actorKnowledgeNodes;
            }
            else
            {
                // Untyped edges, and any other child type, resolve to ordinary script steps.
                selectedTargetList = newGraphNodeDataHolder.scriptStepNodes;
            }
        }
        return (selectedTargetList);
    }
}
