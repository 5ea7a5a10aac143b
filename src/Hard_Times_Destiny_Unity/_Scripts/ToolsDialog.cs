/*
 * Static helpers for the branching dialogue that find dialogs, scripts and lines by name or enum
 * ID, searching lists passed in or taken from components on scene objects tagged
 * "PlayerInputReader" and "ContentManager". The code relies on one script layout: step 0's
 * textLine is the lookup title and step 1 holds the first line. GoToDialog steps, and
 * ExecuteScriptActorKnowledge steps gated on a knowledge state, are followed recursively to decide
 * whether a dialog animates, what its title is and whether it was used. Availability comes from
 * knowledge lists, talk animation IDs are drawn without repeats, and the only shared state is a
 * static TextLineID cache plus the folder path strings.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using static Manager;

/// <summary>
/// Holds no instance data; every field and method at this level is static, so all callers share the
/// cache and path strings below.
/// </summary>
public class ToolsDialog
{
    // Dictionary for quick lookup of the DialogLine corresponding to an ID. This will save
    // having to go through availableTextLines every time you want to display a piece of text.
    private static Dictionary<TextLineID, DialogLine> textLineIDLookUp = new Dictionary<TextLineID, DialogLine>();

    #region Strings Path Variables

    public static string scriptFolderPath = "Scripts/";
    /// <summary>
    /// GetTextLineFromID strips this prefix from each audioKeyName before parsing the rest as a
    /// TextLineID, so a key "ActorSingleLines/X" maps to TextLineID.X; changing this public field
    /// changes which keys parse.
    /// </summary>
    public static string singleLineFolderPath = "ActorSingleLines/";

    public static string objectListFolderPath = "ObjectList/";

    #endregion

    #region Actor Dialog Getters

    /// <summary>
    /// Linear search by dialogName that returns the first match. On a miss it writes to both the
    /// Unity console and the importer log and returns null, which reaches the caller as is.
    /// </summary>
    public static actorDialog GetActorDialogFromString(string selectedDialogName, List<actorDialog> allDialogsList)
    {
        actorDialog returnedActorDialog = null;

        foreach (actorDialog selectedDialog in allDialogsList)
        {
            if (selectedDialog.dialogName == selectedDialogName)
            {
                returnedActorDialog = selectedDialog;
                break;
            }
        }

        if (returnedActorDialog == null)
        {
            Debug.LogError($"GetDialogFromString({selectedDialogName}): ERROR: Could not find selected dialogue in selected dialogList");
            ToolsImporter.LogError($"MISSING DIALOG: Could not find '{selectedDialogName}' in all the compiled (graphml) dialogue list.");
        }

        return returnedActorDialog;
    }

    #region Script Processing

    /// <summary>
    /// Resolves the dialog's active script, with the index clamped as in GetDialogActiveScript, and
    /// scans it, so the answer depends on the dialog's current activeScriptGroup.total and on
    /// current knowledge states.
    /// </summary>
    public static bool DoesDialogHaveOwnerAnimation(actorDialog selectedDialog, List<Script> allScriptsList, List<actorDialog> allDialogsList, 
        List<ActorKnowledge> allActorKnowledge)
    {
        Script activeScript = GetDialogActiveScript(selectedDialog, allScriptsList);

        return DoesScriptHaveOwnerAnimation(activeScript, allScriptsList, allDialogsList, allActorKnowledge);
    }

    /// <summary>
    /// Scans steps in order and stops at the first decisive one. A PlayAnimOwner step gives true. A
    /// GoToDialog step returns whatever the named dialog yields, and later steps are ignored. An
    /// ExecuteScriptActorKnowledge step redirects only when the knowledge state equals stepResult;
    /// otherwise scanning continues. With no decisive step the result is false. Example: [title,
    /// TextLine, knowledge gate whose state differs, PlayAnimOwner] returns true because the gate
    /// is passed over.
    /// </summary>
    static bool DoesScriptHaveOwnerAnimation(Script selectedScript, List<Script> allScriptsList, List<actorDialog> allDialogsList, List<ActorKnowledge> allActorKnowledge)
    {
        foreach (ScriptStep selectedStep in selectedScript.scriptStepsList)
        {
            if(selectedStep.stepType == StepType.PlayAnimOwner)
            {
                return true;
            }
            else if(selectedStep.stepType == StepType.GoToDialog)
            {
                actorDialog selectedDialog = GetActorDialogFromString(selectedStep.textLine, allDialogsList);

                return DoesDialogHaveOwnerAnimation(selectedDialog, allScriptsList, allDialogsList, allActorKnowledge);
            }
            else if(selectedStep.stepType == StepType.ExecuteScriptActorKnowledge)
            {
                // In this step type textLine names the knowledge fact and extraTextLine the script
                // to jump to; GetDialogTitle and IsSelectedScriptUsed read the same layout.
                ActorKnowledge selectedKnowledge = ToolsKnowledge.GetActorKnowledgeByString(selectedStep.textLine, allActorKnowledge);
                bool currentState = selectedKnowledge.state;
                bool targetState = selectedStep.stepResult;

                if(currentState == targetState)
                {
                    Script targetScript = GetScriptFromTitle(selectedStep.extraTextLine, allScriptsList);

                    return DoesScriptHaveOwnerAnimation(targetScript, allScriptsList, allDialogsList, allActorKnowledge);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Collapses AvailableActors variants onto the four Actors that have prefixes: both player
    /// variants become Player and both father variants become Father. Any other value stays
    /// Actors.None, which the overload below turns into an empty prefix.
    /// </summary>
    public static string GetSharedPlayerEmotion(AvailableActors selectedAvailableActor, string selectedLine) 
    {
        Actors selectedActor = Actors.None;

        if(selectedAvailableActor== AvailableActors.Player ||
            selectedAvailableActor == AvailableActors.Player_Young)
        {
            selectedActor = Actors.Player;
        }
        else if(selectedAvailableActor == AvailableActors.Wife)
        {
            selectedActor = Actors.Wife;
        }
        else if(selectedAvailableActor == AvailableActors.Cop)
        {
            selectedActor = Actors.Cop;
        }
        else if(selectedAvailableActor == AvailableActors.Father_Dream || 
            selectedAvailableActor == AvailableActors.Father_Real)
        {
            selectedActor = Actors.Father;
        }

        return GetSharedPlayerEmotion(selectedActor, selectedLine);
    }

    /// <summary>
    /// Replaces every "Shared_" occurrence with the actor's name prefix, turning a shared key into
    /// that actor's own key. Example: for Actors.None the prefix is empty, so "Emotion_Shared_X"
    /// becomes "Emotion_X". A string without "Shared_" comes back unchanged.
    /// </summary>
    public static string GetSharedPlayerEmotion(Actors selectedActor, string selectedLine)
    {
        string activeActorWord = "";

        if (selectedActor == Actors.Player )
        {
            activeActorWord = "Aaron_";
        }
        else if(selectedActor == Actors.Wife)
        {
            activeActorWord = "Sarah_";
        }
        else if(selectedActor == Actors.Cop)
        {
            activeActorWord = "Cop_";
        }
        else if(selectedActor == Actors.Father)
        {
            activeActorWord = "Father_";
        }

        return selectedLine.Replace("Shared_", activeActorWord);
    }

    /// <summary>
    /// Has two paths. Shared IDs are rewritten for the actor and then parsed. Other IDs are parsed
    /// as given, except that, unless forValidCheckOnly is set, an ID carrying another actor's
    /// emotion prefix yields None without parsing. Parse failures also yield None through
    /// GetActorLineIDFromString, which logs them.
    /// </summary>
    public static ActorLineID  GetSharedActorLineIDFromString( Actors selectedActor, string selectedActorLineID, bool forValidCheckOnly = false)
    {
        ActorLineID selectedEmotion = ActorLineID.None;

        if (selectedActorLineID.Contains("Emotion_Shared_") )
        {
            string selectedActiveEmotion = GetSharedPlayerEmotion(selectedActor, selectedActorLineID);

            selectedEmotion = GetActorLineIDFromString(selectedActiveEmotion);
        }
        else
        {
            bool forceEmptyResult = false;

            if(!forValidCheckOnly)
            {
                // This one sip emotion is exempt from the ownership filter, so it is parsed for
                // any actor.
                if (selectedActorLineID != ActorLineID.Emotion_Aaron_Sip.ToString())
                {
                    // Each clause pairs an emotion prefix with the only actor allowed to use it.
                    // Example: a Wife-prefixed ID requested for Actors.Cop sets forceEmptyResult
                    // and returns None.
                    if (
                        (selectedActorLineID.Contains("Emotion_Aaron_") && selectedActor != Actors.Player) ||
                        (selectedActorLineID.Contains("Emotion_Sarah_") && selectedActor != Actors.Wife) ||
                        (selectedActorLineID.Contains("Emotion_Cop_") && selectedActor != Actors.Cop) ||
                        (selectedActorLineID.Contains("Emotion_Father_") && selectedActor != Actors.Father)
                        )
                    {
                        forceEmptyResult = true;
                    }
                }
            }

            if (forceEmptyResult)
            {
                selectedEmotion = ActorLineID.None;
            }
            else
            {
                selectedEmotion = GetActorLineIDFromString(selectedActorLineID);

            }

        }

        return selectedEmotion;
    }

    /// <summary>
    /// Uses Enum.Parse, which is case-sensitive and throws on unknown or null names. The catch
    /// turns any failure into ActorLineID.None and logs it unless skipLogError is set.
    /// </summary>
    public static ActorLineID GetActorLineIDFromString(string selectedActorLineID, bool skipLogError = false)
    {
        ActorLineID result = ActorLineID.None;

        try
        {
            result = (ActorLineID)Enum.Parse(typeof(ActorLineID), selectedActorLineID);
        }
        catch (Exception e)
        {
            if (!skipLogError)
            {
                Utilities.LogError($"GetActorLineIDFromString({selectedActorLineID}) ActorLineID does not exist in library! ERROR:{e}");
            }

        }

        return result;

    }

    /// <summary>
    /// Always draws from the first entry of activeScriptGroup.scriptNamesList, whatever
    /// activeScriptGroup.total holds.
    /// </summary>
    public static DialogLine GetRandomLineFromDialog(actorDialog selectedDialog)
    {
        return GetRandomLineFromSelectedDialogScript(selectedDialog, 0);
    }

    /// <summary>
    /// Looks up the Manager through the "PlayerInputReader" tag on each call and searches its
    /// clonedAllScriptsList. The position must be a valid index into scriptNamesList, or the
    /// indexer throws.
    /// </summary>
    public static DialogLine GetRandomLineFromSelectedDialogScript(actorDialog selectedDialog, int selectedScriptNamesListPosition)
    {
        Manager manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();

        Script selectedScript = GetScriptFromTitle(selectedDialog.activeScriptGroup.scriptNamesList[selectedScriptNamesListPosition], manager.clonedAllScriptsList);

        return GetRandomLineFromCustomScript(selectedScript);
    }

    /// <summary>
    /// UnityEngine.Random.Range with int arguments excludes its upper bound, so the index falls
    /// between 1 and Count-1 and step 0, the title step, is never picked. Example: five steps give
    /// indices 1 to 4. The chosen step's dialogLine gets its parent script set, is logged and is
    /// returned.
    /// </summary>
    public static DialogLine GetRandomLineFromCustomScript(Script selectedScript)
    {
        ScriptStep targetStep = selectedScript.scriptStepsList[UnityEngine.Random.Range(1, selectedScript.scriptStepsList.Count)];
        DialogLine targetLine = targetStep.dialogLine;

        targetLine.SetParentScript(selectedScript);

        ToolsLogs.GenericWriteLogHeading(LogLineType.Detail, $"GetRandomLine({selectedScript.scriptTitle}) TEXT: {targetLine.audioKeyName}");

        return targetLine;
    }

    /// <summary>
    /// Splits on spaces, carriage returns and line feeds and drops empty pieces, so runs of
    /// whitespace count once. Example: "Hi  there\r\n" gives 2 and an empty string gives 0. Tabs
    /// are not delimiters, so "a\tb" counts as 1.
    /// </summary>
    public static int GetWordCountFromString(string selectedString)
    {
        char[] delimiters = new[] { ' ', '\r', '\n' };

        return selectedString.Split(delimiters, StringSplitOptions.RemoveEmptyEntries).Length;
    }

    /// <summary>
    /// Keeps the order of childrenDialogNames. A name with no match is skipped without logging,
    /// unlike GetActorDialogFromString, and a name that matches several dialogs adds each of them.
    /// </summary>
    public static List<actorDialog> GetChildActorDialogFromSelectedDialog(actorDialog selectedParentDialog, List<actorDialog> allDialogsList)
    {
        List<actorDialog> childrenList = new List<actorDialog>();

        foreach (string childName in selectedParentDialog.childrenDialogNames)
        {
            foreach (actorDialog dialog in allDialogsList)
            {

                if (dialog.dialogName == childName)
                {
                    childrenList.Add(dialog);
                }
            }
        }


        return childrenList;
    }

    /// <summary>
    /// Mutually recursive with IsDialogAvailable. Each child is tested for availability, and a
    /// child that is itself a topic checks its own children in turn, so one call walks the whole
    /// subtree below a topic.
    /// </summary>
    public static List<actorDialog> GetAvailableRepliesList(actorDialog selectedDialog, List<ActorKnowledge> allActorKnowledge, List<actorDialog> clonedAllDialogList)
    {
        //Create list of IDs and loop through them to build the final list   
        List<actorDialog> childrenDialogNames = GetChildActorDialogFromSelectedDialog(selectedDialog, clonedAllDialogList);

        List<actorDialog> availableRepliesDialogList = new List<actorDialog>();

        foreach (actorDialog selectedChildDialog in childrenDialogNames)
        {
            if (IsDialogAvailable(allActorKnowledge, clonedAllDialogList, selectedChildDialog))
            {
                availableRepliesDialogList.Add(selectedChildDialog);

            }
        }

        return availableRepliesDialogList;
    }

    /// <summary>
    /// Matches on the textLine of step 0, not on the scriptTitle field, and returns the first hit.
    /// When nothing matches it logs and returns null.
    /// </summary>
    public static Script GetScriptFromTitle(string scriptTitle, List<Script> selectedScriptList)
    {
        Script selectedScript = null;

        foreach (Script script in selectedScriptList)
        {
            if (script.scriptStepsList[0].textLine == scriptTitle)
            {
                selectedScript = script;
                return script;
            }
        }

        Utilities.LogError($"GetScriptFromTitle ({scriptTitle}) ERROR: Script not found!");

        return selectedScript;
    }

    /// <summary>
    /// Swaps the dialog's activeScriptGroup for a new ScriptGroup built from the given script. The
    /// old group and its total no longer belong to the dialog.
    /// </summary>
    public static void UpdateDialogScript(actorDialog selectedDialog, Script selectedScript)
    {
        ScriptGroup newScripGroup = new ScriptGroup(selectedScript);

        selectedDialog.activeScriptGroup = newScripGroup;
    }


    /// <summary>
    /// Has the same effect as UpdateDialogScript: activeScriptGroup becomes a new ScriptGroup made
    /// from selectedScript.
    /// </summary>
    public static void UpdateDialogActiveScript(actorDialog selectedDialog, Script selectedScript)
    {
        ScriptGroup scriptGroup = new ScriptGroup(selectedScript);

        selectedDialog.activeScriptGroup = scriptGroup;
    }

    /// <summary>
    /// Uses activeScriptGroup.total as an index into scriptNamesList and clamps it to the last
    /// entry once it runs past the end. Example: with three names, totals 0 to 2 pick that entry
    /// and a total of 5 picks index 2.
    /// </summary>
    public static Script GetDialogActiveScript(actorDialog selectedDialog, List<Script> allScriptsList)
    {
        Script targetScript;

        if (selectedDialog.activeScriptGroup.total <= selectedDialog.activeScriptGroup.scriptNamesList.Count - 1)
        {
            targetScript = GetScriptFromTitle(selectedDialog.activeScriptGroup.scriptNamesList[selectedDialog.activeScriptGroup.total], allScriptsList);

        }else
        {
            //If not, open the LAST script available instead, which should always be the default
            targetScript = GetScriptFromTitle(selectedDialog.activeScriptGroup.scriptNamesList[selectedDialog.activeScriptGroup.scriptNamesList.Count - 1], allScriptsList);
        }

        return targetScript;
    }

    /// <summary>
    /// Finds a display title in three stages: first the active script's own DialogTitle step, then
    /// a redirect it can follow, then an error log. If all fail, the text "MISSING TITLE" itself is
    /// returned rather than null.
    /// </summary>
    public static string GetDialogTitle(actorDialog selectedDialog, List<Script> clonedAllScriptsList, List<actorDialog> clonedAllDialogList, List<ActorKnowledge> allActorKnowledge)
    {
        Script activeScript = ToolsDialog.GetDialogActiveScript(selectedDialog, clonedAllScriptsList);

        string selectedScriptTitle = "MISSING TITLE";

        foreach (ScriptStep selectedScriptStep in activeScript.scriptStepsList)
        {
            // There is no break, so when a script has several DialogTitle steps the last one wins.
            if (selectedScriptStep.stepType == StepType.DialogTitle)
            {
                selectedScriptTitle = selectedScriptStep.dialogLine.GetActiveLanguageLineFromGamePrefs();
            }
        }

        // Fallback for scripts without a usable title. A GoToDialog step runs the full title
        // search on the target dialog and ends the loop. A satisfied knowledge gate takes the
        // first DialogTitle of its target script but does not end the loop, so a later satisfied
        // gate or a GoToDialog step can still overwrite that title.
        if (string.IsNullOrEmpty(selectedScriptTitle) || selectedScriptTitle == "MISSING TITLE")
        {
            foreach (ScriptStep selectedScriptStep in activeScript.scriptStepsList)
            {
                if (selectedScriptStep.stepType == StepType.GoToDialog)
                {
                    actorDialog targetDialog = GetActorDialogFromString(selectedScriptStep.textLine, clonedAllDialogList);

                    selectedScriptTitle = GetDialogTitle(targetDialog, clonedAllScriptsList, clonedAllDialogList, allActorKnowledge);

                    break;
                }
                else if(selectedScriptStep.stepType == StepType.ExecuteScriptActorKnowledge)
                {
                    ActorKnowledge selectedActorKnowledge = ToolsKnowledge.GetActorKnowledgeByString(selectedScriptStep.textLine, allActorKnowledge);

                    if(selectedActorKnowledge.state == selectedScriptStep.stepResult)
                    {
                        Script targetScript = GetScriptFromTitle(selectedScriptStep.extraTextLine, clonedAllScriptsList);

                        foreach (ScriptStep scriptTitleCheck in targetScript.scriptStepsList)
                        {
                            if (scriptTitleCheck.stepType == StepType.DialogTitle)
                            {
                                selectedScriptTitle = scriptTitleCheck.dialogLine.GetActiveLanguageLineFromGamePrefs();
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Only logs. The empty or placeholder title is still returned.
        if (string.IsNullOrEmpty(selectedScriptTitle) || selectedScriptTitle == "MISSING TITLE")
        {
            Utilities.LogError($"GetScriptTitle({ activeScript.scriptTitle}) Found a ScriptTitle but its empty!");
        }

        return selectedScriptTitle;

    }
    #endregion

    #region ActorLines



    /// <summary>
    /// Finds the script whose step 0 textLine equals scriptName and returns its step 1 dialogLine,
    /// the first line after the title, once that line has been pointed at its parent script. A
    /// missing script logs and returns null.
    /// </summary>
    public static DialogLine GetDialogLineFromID(string scriptName, List<Script> clonedAllSequencesScriptList)
    {
        Script targetScript = GetScriptFromTitle(scriptName, clonedAllSequencesScriptList);

        if (targetScript != null)
        {
            targetScript.scriptStepsList[1].dialogLine.SetParentScript(targetScript);
            return targetScript.scriptStepsList[1].dialogLine;
        }
        else
        {
            Utilities.LogError($"GetDialogLineFromID({scriptName}): ERROR: Script was not found!");
            return null;
        }
    }

    /// <summary>
    /// Uses the enum member's name as the lookup title, so each ActorLineID name must equal the
    /// step 0 textLine of a sequence script.
    /// </summary>
    public static DialogLine GetDialogLineFromID(ActorLineID selectedID, List<Script> clonedAllSequencesScriptList)
    {
        return GetDialogLineFromID(selectedID.ToString(), clonedAllSequencesScriptList);
    }

    /// <summary>
    /// Fetches the sequence script list from the Manager on the "PlayerInputReader" object on every
    /// call.
    /// </summary>
    public static DialogLine GetDialogLineFromID(ActorLineID selectedID)
    {
        List<Script> clonedAllSequencesScriptList = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>().clonedAllSequencesScriptList;

        return GetDialogLineFromID(selectedID, clonedAllSequencesScriptList);
    }

    /// <summary>
    /// Writes a detail log heading when the line is first resolved; the bool overload can turn this
    /// off.
    /// </summary>
    public static DialogLine GetTextLineFromID(TextLineID selectedID)
    {
        return GetTextLineFromID(selectedID, false);
    }

    public static DialogLine GetTextLineFromID(TextLineID selectedID, List<DialogLine> availableTextLines)
    {
        return GetTextLineFromID(selectedID, availableTextLines, false);
    }

    /// <summary>
    /// Reads availableTextLines from the Object_Manager on the "ContentManager" object. The null
    /// check covers that list, and a null list logs and returns null.
    /// </summary>
    public static DialogLine GetTextLineFromID (TextLineID selectedID, bool skipLogHeading)
    {
        List<DialogLine> availableTextLines = GameObject.FindWithTag("ContentManager").GetComponent<Object_Manager>().availableTextLines;

        if (availableTextLines != null)
        {
            return GetTextLineFromID(selectedID, availableTextLines, skipLogHeading);
        }
        else
        {
            Debug.LogError($"GetTextLineFromID({selectedID.ToString()}) Could not find ContentManager!");
            return null;
        }
    }

    /// <summary>
    /// Checks the cache first, then scans linearly. Each non-empty audioKeyName, minus
    /// singleLineFolderPath, is parsed into a TextLineID and compared to the request. Keys that
    /// fail to parse are logged and the scan goes on. A hit is cached and returned. A miss logs and
    /// returns a new line whose en_US reads "Missing DialogLine: " plus the ID, and nothing is
    /// cached.
    /// </summary>
    private static DialogLine GetTextLineFromID(TextLineID selectedID, List<DialogLine> availableTextLines, bool skipLogHeading)
    {
        // Check if this conversion has already been done before:
        if (textLineIDLookUp.TryGetValue(selectedID, out DialogLine targetLineFromDict))
        {
            return targetLineFromDict;
        }

        // This conversion hasn't been done yet. So let's actually do it.
        foreach (DialogLine selectedAvailableLine in availableTextLines)
        {
            if (!string.IsNullOrEmpty(selectedAvailableLine.audioKeyName))
            {
                TextLineID targetLine = TextLineID.None;

                string parsed = selectedAvailableLine.audioKeyName.Replace(ToolsDialog.singleLineFolderPath, "");

                try
                {
                    targetLine = (TextLineID)Enum.Parse(typeof(TextLineID), parsed);
                }
                catch(Exception e)
                {
                    Debug.LogError($"ERROR: ActorLineID ({parsed}) doesn't exist. Did you 'Build CSV files' first?\n{e}");
                }

                // TextLineID.None also marks a failed parse, so a key that parses to None is never
                // matched.
                if (targetLine != TextLineID.None)
                {

                    if (targetLine == selectedID)
                    {
                        if (!skipLogHeading)
                        {
                            ToolsLogs.GenericWriteLogHeading(LogLineType.Detail, $"GetTextLineFromID({selectedID.ToString()}): TEXT ({parsed}): {selectedAvailableLine.en_US}");
                        }
                        // On a single thread Add cannot hit an existing key, because a cached ID
                        // already returned at the top of the method.
                        textLineIDLookUp.Add(selectedID, selectedAvailableLine);
                        return selectedAvailableLine;

                    }
                }
            }
        }

        //If nothing was found
        Utilities.LogError($"GetTextLineFromID({selectedID}) Line does not exists in library!");

        return new DialogLine() { en_US = string.Format("Missing DialogLine: {0}", selectedID) };
    }

    /// <summary>
    /// DropSurface objects get no name line. Every other ObjectID needs a TextLineID member named
    /// "Obj" plus the ID's name; for example, ObjectID.Mug needs TextLineID.ObjMug, and Enum.Parse
    /// throws here when that member is missing. The name lookup passes skipLogHeading as true, so
    /// it is not logged.
    /// </summary>
    public static ObjBaseDescription GenerateObjectBasicDescription(Obj_Properties_Class.objectClassList objectClass, ObjectID objectID)
    {
        ObjBaseDescription baseDescription = new ObjBaseDescription(objectID);

        if (objectClass != Obj_Properties_Class.objectClassList.DropSurface)
        {
            string targetID = $"Obj{objectID.ToString()}";

            TextLineID selectedID = (TextLineID)Enum.Parse(typeof(TextLineID), targetID);

            baseDescription.objName = GetTextLineFromID(selectedID, true);
        }

        return baseDescription;

    }

    /// <summary>
    /// Maps an object's runtime condition to the ObjectStates value that combinations are keyed by.
    /// Mug and Bowl convert their own state enum by member name, so each of those states needs a
    /// same-named ObjectStates member. Handcuffs and VentilationGrid each yield a state in one
    /// condition only. Everything else gives None.
    /// </summary>
    static ObjectStates GetObjectState(Obj_Properties_Class selectedObject)
    {
        ObjectStates targetState = ObjectStates.None;

        if(selectedObject.baseDescription.objectID == ObjectID.Mug)
        {
            targetState = (ObjectStates)Enum.Parse(typeof(ObjectStates), selectedObject.mugVariables.currentState.ToString());

        }
        else if(selectedObject.baseDescription.objectID == ObjectID.Bowl)
        {
            targetState = (ObjectStates)Enum.Parse(typeof(ObjectStates), selectedObject.plateVariables.currentState.ToString());
        }
        else if (selectedObject.baseDescription.objectID == ObjectID.Handcuffs)
        {
            if(selectedObject.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorBody)
            {
                targetState = ObjectStates.ActorBody;
            }
        }
        else if (selectedObject.baseDescription.objectID == ObjectID.VentilationGrid)
        {
            if(selectedObject.containerProperties.isLocked == true)
            {
                targetState = ObjectStates.Locked;
            }
        }

        return targetState;
    }

    /// <summary>
    /// Matches on two levels against the Object_Manager's availableObjectCombinations. An entry
    /// must match the first object's ID and state, then one of its combinationLines must match the
    /// second object's ID and state. The break leaves only the inner loop, so when several entries
    /// match, the last matching one wins. With no match, the newly built ObjectIDLine is returned.
    /// </summary>
    public static ObjectIDLine GetObjectIDLineFromCombine(Obj_Properties_Class firstObject, Obj_Properties_Class secondObject)
    {
        Object_Manager contentManager = GameObject.FindWithTag("ContentManager").GetComponent<Object_Manager>();

        List<ObjectIDCombinations> selectedObjectCombinationsList = contentManager.availableObjectCombinations;

        ObjectIDLine targetLine = new ObjectIDLine();

        ObjectStates firstObjectState = GetObjectState(firstObject);
        ObjectStates secondObjectState = GetObjectState(secondObject);

        foreach (ObjectIDCombinations selectedObjectCombination in selectedObjectCombinationsList)
        {
            if (firstObject.baseDescription.objectID == selectedObjectCombination.selectedObject && firstObjectState == selectedObjectCombination.objectState)
            {


                foreach (ObjectIDLine combinationLine in selectedObjectCombination.combinationLines)
                {

                    if (combinationLine.selectedObject == secondObject.baseDescription.objectID && secondObjectState == combinationLine.objectState)
                    {
                        targetLine =  combinationLine;
                        break;
                    }

                }

            }

        }

        // A None or Action result is logged as an error but still returned.
        if(targetLine.combinationType == CombinationType.None || targetLine.combinationType == CombinationType.Action)
        {
            Debug.LogError($"GetLineFromCombine({firstObject.baseDescription.objectID.ToString()} with {secondObject.baseDescription.objectID.ToString()})ERROR:  Line is {targetLine.combinationType.ToString()} !");
        }

        return targetLine;
    }

    /// <summary>
    /// A Random-type line logs and returns an empty new DialogLine. Any other type returns the line
    /// stored in the ObjectIDLine.
    /// </summary>
    public static DialogLine GetDialogLineFromObjectIDLine(ObjectIDLine selectedIDLine)
    {
        DialogLine selectedLine = new DialogLine();

        if(selectedIDLine.combinationType == CombinationType.Random)
        {
            Debug.LogError($"Looking for a randomReply but we no longer do those!");
        }
        else
        {
            selectedLine = selectedIDLine.selectedLine;
        }

        return selectedLine;
    }



    #endregion
    #endregion

    #region Dailog Line Detection
    /// <summary>
    /// A dialog is available when it is flagged neither neverAvailable nor removeCurrentDialog,
    /// every availableKnowledgeList fact is met, and no unavailableKnowledgeList fact holds. A
    /// topic must also have at least one available reply. That check runs first and recurses into
    /// the topic's children.
    /// </summary>
    public static bool IsDialogAvailable(List<ActorKnowledge> allActorKnowledge, List<actorDialog> clonedAllDialogList, actorDialog selectedDialog)
    {
        if (selectedDialog.isTopic)
        {
            //Check if it has any available REPLIES, to filter out empty topics
            if (GetAvailableRepliesList(selectedDialog, allActorKnowledge, clonedAllDialogList).Count > 0)
            {
                if (!selectedDialog.neverAvailable && !selectedDialog.removeCurrentDialog)
                {
                    if (CheckKnowledgeListAvailability(allActorKnowledge, selectedDialog))
                    {
                        if (!CheckKnowledgeListUnavailability(allActorKnowledge, selectedDialog))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }


        if (!selectedDialog.neverAvailable && !selectedDialog.removeCurrentDialog)
        {
            if(CheckKnowledgeListAvailability(allActorKnowledge, selectedDialog))
            {
                if (!CheckKnowledgeListUnavailability(allActorKnowledge, selectedDialog))
                {
                    return true;
                }
            }
        }

        return false;

    }

    /// <summary>
    /// Returns true only when the list is empty or every listed fact is met. A fact is unmet when
    /// it is a non-reset fact whose state is false, or a reset fact whose total is 0, and one unmet
    /// fact is enough for false. Example: fact A with state true and fact B with resetState true
    /// and total 0 give false because of B.
    /// </summary>
    public static bool CheckKnowledgeListAvailability(List<ActorKnowledge> allActorKnowledge, actorDialog selectedDialog)
    {
        if (selectedDialog.availableKnowledgeList.Count > 0)
        {
            int desiredFactsMetCount = 0;

            foreach (string selectedFact in selectedDialog.availableKnowledgeList)
            {
                ActorKnowledge identifiedFact = ToolsKnowledge.GetActorKnowledgeByString(selectedFact, allActorKnowledge);

                if ((identifiedFact.resetState == false && identifiedFact.state == false) || (identifiedFact.resetState == true && identifiedFact.total == 0))
                {
                    desiredFactsMetCount++;
                }

            }

            if (desiredFactsMetCount > 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }
        else
        {
            //No conditions in availableKnowledgeList
            return true;

        }
    }

    /// <summary>
    /// Returns true as soon as the literal entry "DialogNotAvailable" is reached. Otherwise it
    /// returns true when at least one listed fact holds, meaning its state is true or it is a reset
    /// fact with total above 0. An empty list gives false.
    /// </summary>
    public static bool CheckKnowledgeListUnavailability(List<ActorKnowledge> allActorKnowledge, actorDialog selectedDialog)
    {
        if (selectedDialog.unavailableKnowledgeList.Count > 0)
        {
            int foundUnavailableFacts = 0;

            foreach (string selectedFact in selectedDialog.unavailableKnowledgeList)
            {
                if (selectedFact == "DialogNotAvailable")
                {
                    return true;
                }
                else
                {
                    ActorKnowledge identifiedFact = ToolsKnowledge.GetActorKnowledgeByString(selectedFact, allActorKnowledge);

                    if (identifiedFact.state == true || (identifiedFact.resetState == true && identifiedFact.total > 0))
                    {
                        foundUnavailableFacts++;
                    }
                }
            }

            if (foundUnavailableFacts > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            //No conditions in unavailableKnowledgeList
            return false;
        }
    }

    /// <summary>
    /// Only TextLine and TextLineEmotion steps count. A script made only of titles, animations or
    /// redirects gives false.
    /// </summary>
    public static bool DoesScriptHaveDialogLines(Script selectedScript)
    {
        foreach (ScriptStep scriptStep in selectedScript.scriptStepsList)
        {
            if(scriptStep.stepType == StepType.TextLine || scriptStep.stepType == StepType.TextLineEmotion)
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    #region Is Dialog Used Checkers

    /// <summary>
    /// A dialog with children counts as used only when every child is used, checked recursively,
    /// and the first unused child returns false. Every child name is resolved, and a missing one
    /// logged, before any child is checked. A dialog without children is judged by its active
    /// script.
    /// </summary>
    public static bool IsDialogUsed(List<ActorKnowledge> allActorKnowledge, List<actorDialog> clonedAllDialogList, List<Script> clonedAllScriptsList, actorDialog selectedDialog)
    {
        bool dialogHasBeenUsed = false;

        if(selectedDialog.childrenDialogNames.Count>0)
        {
            List<actorDialog> childrenDialogList = new List<actorDialog>();

            foreach(string selectedChild in selectedDialog.childrenDialogNames)
            {
                childrenDialogList.Add(GetActorDialogFromString(selectedChild, clonedAllDialogList));
            }

            foreach(actorDialog selectedChild in childrenDialogList)
            {
                if(!IsDialogUsed(allActorKnowledge, clonedAllDialogList, clonedAllScriptsList, selectedChild))
                {
                    return dialogHasBeenUsed;
                }
            }

            dialogHasBeenUsed = true;
        }
        else
        {
            Script activeScript = GetDialogActiveScript(selectedDialog, clonedAllScriptsList);

            dialogHasBeenUsed = IsSelectedScriptUsed(allActorKnowledge, clonedAllScriptsList, activeScript);

        }

        return dialogHasBeenUsed;
    }

    /// <summary>
    /// Follows a trailing redirect to the script that would actually run. If the last step is a
    /// knowledge gate whose state equals stepResult, its extraTextLine script is checked. If the
    /// state differs, the extraTextLine of the step before last is checked instead. Otherwise the
    /// script's own isUsed flag decides. The script needs at least two steps for this indexing.
    /// </summary>
    public static bool IsSelectedScriptUsed(List<ActorKnowledge> allActorKnowledge, List<Script> clonedAllScriptsList, Script selectedScript)
    {
        bool returnResult;

        ScriptStep lastStep = selectedScript.scriptStepsList[selectedScript.scriptStepsList.Count- 1];
        ScriptStep stepBeforeLast = selectedScript.scriptStepsList[selectedScript.scriptStepsList.Count - 2];

        if(lastStep.stepType == StepType.ExecuteScriptActorKnowledge)
        {
            ActorKnowledge selectedActorKnowledge = ToolsKnowledge.GetActorKnowledgeByString(lastStep.textLine, allActorKnowledge);

            if(selectedActorKnowledge.state == lastStep.stepResult)
            {
                Script targetScript = GetScriptFromTitle(lastStep.extraTextLine, clonedAllScriptsList);

                returnResult = IsSelectedScriptUsed(allActorKnowledge, clonedAllScriptsList, targetScript);
            }
            else
            {
                Script targetScript = GetScriptFromTitle(stepBeforeLast.extraTextLine, clonedAllScriptsList);

                returnResult = IsSelectedScriptUsed(allActorKnowledge, clonedAllScriptsList, targetScript);
            }

        }
        else
        {
            returnResult = selectedScript.isUsed;
        }

        return returnResult;
    }
    #endregion

    #region Write Scripts Stats CSV
    /// <summary>
    /// Collects stats for the preset script and sequence lists held by the Manager's dialogManager.
    /// Scripts come first and sequences are appended after, each tagged with its parent type.
    /// Returns null when the Manager component is missing.
    /// </summary>
    public static List<ScriptDialogStats> BuildAllScripListsStats()
    {

        Manager manager = GameObject.FindGameObjectWithTag("PlayerInputReader").GetComponent<Manager>();

        if (manager == null)
        {
            Debug.LogError($"BuildAllScripListsStats(): Missing MANAGER! Aborting process");

            return null;
        }

        List<ScriptDialogStats> allScriptsStats = new List<ScriptDialogStats>();

        allScriptsStats = GetScriptListStats(manager.dialogManager.presetAllScriptsList, manager.dialogManager.allDialogAudioLength, allScriptsStats, ScriptDialogStatParent.Script);

        allScriptsStats = GetScriptListStats(manager.dialogManager.presetAllSequencesScriptList, manager.dialogManager.allDialogAudioLength, allScriptsStats, ScriptDialogStatParent.Sequence);

        return allScriptsStats;
    }

    /// <summary>
    /// Adds to the allScriptsStats list it receives and returns that same list. Scripts whose stats
    /// report no dialog lines are left out.
    /// </summary>
    public static List<ScriptDialogStats> GetScriptListStats(List<Script> selectedScriptList, List<DialogLineLength> allDialogAudioLength, List<ScriptDialogStats> allScriptsStats, ScriptDialogStatParent selectedParentType)
    {
        foreach (Script selectedScript in selectedScriptList)
        {
            ScriptDialogStats selectedScriptStats = new ScriptDialogStats(selectedScript, allDialogAudioLength, selectedParentType);

            if(selectedScriptStats.hasDialogLines)
            {
                allScriptsStats.Add(selectedScriptStats);
            }
        }

        return allScriptsStats;
    }
    #endregion

    #region Actor Talk to Each Other Detection
    /// <summary>
    /// Walks forward from currentScript.scriptPosition to the first TextLine, TextLineEmotion or
    /// EndOfDialog step and returns the step's actor only for the two line types. EndOfDialog,
    /// running past the last step, a script of two steps or fewer, or a null script all give
    /// Actors.None; currentActor is used only in the log. Example: from position 3 in [title, line,
    /// line, animation, line] the animation is skipped and step 4's actor is returned.
    /// </summary>
    public static Actors GetNextTalkingActorInScript(Actors currentActor, Script currentScript)
    {
        if(currentScript !=null)
        {
            if (currentScript.scriptStepsList.Count > 2)
            {
                bool availableStatus = false;
                int selectedScriptPosition = currentScript.scriptPosition;

                ScriptStep targetStep = currentScript.scriptStepsList[selectedScriptPosition];
                StepType selectedStepType = targetStep.stepType;

                while (!availableStatus)
                {
                    if (selectedStepType == StepType.TextLine || selectedStepType == StepType.TextLineEmotion || selectedStepType == StepType.EndOfDialog)
                    {
                        availableStatus = true;
                    }
                    else
                    {
                        //next step if no status is matching
                        selectedScriptPosition++;
                    }

                    // When a match is found the position is not advanced, so this reads the same
                    // step again and the loop ends on its flag. Running past the end leaves the
                    // last non-matching type in selectedStepType, which then falls through to
                    // None.
                    if (selectedScriptPosition <= currentScript.scriptStepsList.Count - 1)
                    {
                        targetStep = currentScript.scriptStepsList[selectedScriptPosition];
                        selectedStepType = targetStep.stepType;
                    }
                    else
                    {
                        //Break while loop to avoid any possibility any getting out of list loops
                        break;
                    }
                }

                if (selectedStepType == StepType.TextLine || selectedStepType == StepType.TextLineEmotion)
                {
                    return targetStep.stepActor;
                }
            }
        }
        else
        {
            Debug.LogError($"GetNextTalkingActorInScript({currentActor.ToString()}) Does not have a VALID currentScript!");
        }

        return Actors.None;
    }
    #endregion

    /// <summary>
    /// Sets targetID to 0 and then fires the base-layer trigger with ReturnToIdleStates.None. The
    /// transform must carry a Player_Interactions component.
    /// </summary>
    public static void SetListenAnimationTrigger(Transform parentActor)
    {
        Player_Interactions inter = parentActor.GetComponent<Player_Interactions>();

        inter.animController.anim.SetInteger("targetID", 0);
        //Listen
        inter.animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
}
    #region ActorTalk - Actors
    /// <summary>
    /// The objects created here are not kept in locals; each one receives selectedActorSet as its
    /// last argument, and that list is what gets returned. Every call builds new sets, so range
    /// removals in GetTalkID affect only the list the caller holds.
    /// </summary>
    public static List<TalkIDSet> GenerateTalkToSetList()
    {
        List<TalkIDSet> selectedActorSet = new List<TalkIDSet>();

        new TalkIDSet(PlayerActionAnims.TalkTo_Standing, 20, 20, 8, selectedActorSet);
        new TalkIDSet(PlayerActionAnims.TalkTo_OnKnees, 8, 0, 8, selectedActorSet);
        new TalkIDSet(PlayerActionAnims.TalkTo_OnFloor, 8, 8, 8, selectedActorSet);
        new TalkIDSet(PlayerActionAnims.TalkTo_Chair, 8, 8, 8, selectedActorSet);

        new TalkIDSet(PlayerActionAnims.TalkTo_CouchStanding, 31, 31, 8, selectedActorSet);
        new TalkIDSet(PlayerActionAnims.TalkTo_CouchLeft_RightSitting, 8, 8, 8, selectedActorSet);
        new TalkIDSet(PlayerActionAnims.TalkTo_CouchRight_LeftSitting, 8, 8, 8, selectedActorSet);
        new TalkIDSet(PlayerActionAnims.TalkTo_CouchStressed, 14, 0, 0, selectedActorSet);

        new TalkIDSet(PlayerActionAnims.TalkTo_Table_LeftStanding, 8, 8, 8, selectedActorSet);
        new TalkIDSet(PlayerActionAnims.TalkTo_Table_RightStanding, 8, 8, 8, selectedActorSet);

        new TalkIDSet(PlayerActionAnims.TalkTo_Table_Front, 8, 8, 8, selectedActorSet);

        new TalkIDSet(PlayerActionAnims.TalkTo_LayingDown, 8, 8, 8, selectedActorSet);

        new TalkIDSet(PlayerActionAnims.TalkToSelf_Standing, 8, 0, 0, selectedActorSet);


        return selectedActorSet;
    }

    /// <summary>
    /// Takes the last set whose parentTalkState equals selectedAnim, then draws a random entry from
    /// the range for the emotional state. Draws do not repeat: the chosen entry is removed unless
    /// it is the only one left, in which case ResetRange is called for that state. Example: range
    /// [3, 5] draws 5 and leaves [3]; the next call returns 3 and resets. An unknown animation logs
    /// and returns 0.
    /// </summary>
    public static int GetTalkID(List<TalkIDSet> selectedActorSet, TalkState actorEmotionalState, PlayerActionAnims selectedAnim)
    {
        TalkIDSet selectedTalkState = null;

        foreach (TalkIDSet talkStateSelection in selectedActorSet)
        {
            if (talkStateSelection.parentTalkState == selectedAnim)
            {
                selectedTalkState = talkStateSelection;
            }
        }

        if (selectedTalkState != null)
        {
            List<int> selectedRange = null;

            if (actorEmotionalState == TalkState.Neutral)
            {
                selectedRange = selectedTalkState.neutralRange;
            }
            else if (actorEmotionalState == TalkState.Stressed)
            {
                selectedRange = selectedTalkState.stressedRange;
            }
            else if (actorEmotionalState == TalkState.Angry)
            {
                selectedRange = selectedTalkState.angryRange;
            }
            else
            {
                Debug.LogError($"GetTalkID() for DialogLine, but TalkState is NONE!");
            }

            System.Random talkID = new System.Random();
            int selectedPosition = talkID.Next(selectedRange.Count);

            int selectedID = selectedRange[selectedPosition];

            if (selectedRange.Count == 1)
            {
                selectedTalkState.ResetRange(actorEmotionalState);
                return selectedID;
            }
            else
            {
                selectedRange.RemoveAt(selectedPosition);
            }

            return selectedID;
        }
        else
        {
            Debug.LogError($"GetTalkID: Invalid animation ({selectedAnim.ToString()}), could not find set!");
            return 0;
        }

    }
    #endregion

    #region Animated Dialog Lines

    /// <summary>
    /// Maps each animated script to the animation every participating actor plays. The two-actor
    /// form lists both actors and the one-actor form lists one. A new list is built on every call,
    /// including each GetAnimatedDialogueActorAnim lookup.
    /// </summary>
    public static List<AnimatedDialogPair> BuildAnimatedDialogPairs()
    {
        List<AnimatedDialogPair> allAnimations = new List<AnimatedDialogPair>();

        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.carlaCallsCop, Actors.Cop, PlayerActionAnims.CarlaCallsCop_Listen));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.carlaCallsCop_carlaWillStopCop, Actors.Cop, PlayerActionAnims.CarlaCallsCop_StopCop));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.copIntBoth_knowsAboutCopAndFather_false, Actors.Cop, PlayerActionAnims.CopIntBoth_knowsAboutCopAndFather_false_Cop, Actors.Wife, PlayerActionAnims.CopIntBoth_knowsAboutCopAndFather_false_Wife));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.copIntBoth_ReleaseBoth, Actors.Cop, PlayerActionAnims.CopIntBoth_ReleaseBoth_Cop, Actors.Wife, PlayerActionAnims.CopIntBoth_ReleaseBoth_Wife));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.copIntBoth_understandsCopMotivations_false, Actors.Cop, PlayerActionAnims.CopIntBoth_understandsCopMotivations_false_Cop, Actors.Wife, PlayerActionAnims.CopIntBoth_understandsCopMotivations_false_Wife));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.copIntBoth_understandsCopMotivations_true, Actors.Cop, PlayerActionAnims.CopIntBoth_understandsCopMotivations_true_Cop, Actors.Wife, PlayerActionAnims.CopIntBoth_understandsCopMotivations_true_Wife));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.finalDialogWithCop_heardBrotherIsKiller_false, Actors.Wife, PlayerActionAnims.FinalDialogWithCop_heardBrotherIsKiller_false_Wife, Actors.Cop, PlayerActionAnims.FinalDialogWithCop_heardBrotherIsKiller_false_Cop));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.copInterrogatesSarah, Actors.Cop, PlayerActionAnims.CopInterrogatesSarah_Cop, Actors.Wife, PlayerActionAnims.CopInterrogatesSarah_Wife));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.sarahLongConfession_heardAboutNewspaperInnocence_true, Actors.Wife, PlayerActionAnims.WifeConfessionLong_learnsSheIsInnocent_Wife, Actors.Player, PlayerActionAnims.WifeConfessionLong_learnsSheIsInnocent_Player));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.sarahLongConfession_heardAboutNewspaperInnocence_false, Actors.Wife, PlayerActionAnims.WifeConfessionLong_Wife, Actors.Player, PlayerActionAnims.WifeConfessionLong_Player));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.whatDoWeDoNow_00, Actors.Wife, PlayerActionAnims.WifeSequence_WhatDoWeDoNow_Wife, Actors.Player, PlayerActionAnims.WifeSequence_WhatDoWeDoNow_Player));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.askAboutElizabethIntro, Actors.Father, PlayerActionAnims.OfficeEndSequence_AskAboutElizabethIntro_Father, Actors.Player, PlayerActionAnims.OfficeEndSequence_AskAboutElizabethIntro_Player));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.askAboutElizabethIntro_livedOfficeFlashback, Actors.Father, PlayerActionAnims.OfficeEndSequence_AskAboutElizabethIntro_livedOfficeFlashback_Father, Actors.Player, PlayerActionAnims.OfficeEndSequence_AskAboutElizabethIntro_livedOfficeFlashback_Player));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.askAboutElizabethReal_BeAlone, Actors.Father, PlayerActionAnims.OfficeEndSequence_AaronBeAlone_01_Father, Actors.Player, PlayerActionAnims.OfficeEndSequence_AaronBeAlone_01_Player));
        allAnimations.Add(new AnimatedDialogPair(AnimatedScripts.askAboutElizabethReal_endBeAlone, Actors.Father, PlayerActionAnims.OfficeEndSequence_AaronBeAlone_02_Father, Actors.Player, PlayerActionAnims.OfficeEndSequence_AaronBeAlone_02_Player));

        return allAnimations;
    }

    /// <summary>
    /// Serializable, so Unity can store it in serialized fields. It pairs one actor with the
    /// animation that actor plays.
    /// </summary>
    [Serializable]
    public class AnimatedDialogContainer
    {
        public Actors parentActor;

        public PlayerActionAnims dialogAnimation;

        public AnimatedDialogContainer(Actors selectedActor, PlayerActionAnims selectedDialogAnimation)
        {
            parentActor = selectedActor;
            dialogAnimation = selectedDialogAnimation;
        }
    }

    /// <summary>
    /// One instance per animated script. dialogPairs holds one or two actor containers, depending
    /// on which constructor was used.
    /// </summary>
    [Serializable]
    public class AnimatedDialogPair
    {
        public AnimatedScripts parentScript;

        public List<AnimatedDialogContainer> dialogPairs;

        public AnimatedDialogPair(AnimatedScripts selectedScript, Actors firstActor, PlayerActionAnims firstAnim, Actors secondActor, PlayerActionAnims secondAnim)
        {
            parentScript = selectedScript;

            dialogPairs = new List<AnimatedDialogContainer>();

            dialogPairs.Add(new AnimatedDialogContainer(firstActor, firstAnim));
            dialogPairs.Add(new AnimatedDialogContainer(secondActor, secondAnim));
        }

        public AnimatedDialogPair(AnimatedScripts selectedScript, Actors selectedActor, PlayerActionAnims selectedAnim)
        {
            parentScript = selectedScript;

            dialogPairs = new List<AnimatedDialogContainer>();

            dialogPairs.Add(new AnimatedDialogContainer(selectedActor, selectedAnim));
        }
    }

    /// <summary>
    /// Compares each AnimatedScripts member name with currentDialogName, so the dialog name must
    /// equal the enum name exactly. The search stops at the first pair with that name even when the
    /// actor is not in it, and then PlayerActionAnims.None is returned.
    /// </summary>
    public static PlayerActionAnims GetAnimatedDialogueActorAnim(Actors selectedActor, string currentDialogName)
    {
        PlayerActionAnims selectedAnim = PlayerActionAnims.None;
        List<AnimatedDialogPair> allAnimatedDialogues = BuildAnimatedDialogPairs();

        foreach (AnimatedDialogPair dialogPair in allAnimatedDialogues)
        {
            if (dialogPair.parentScript.ToString() == currentDialogName)
            {
                foreach (AnimatedDialogContainer container in dialogPair.dialogPairs)
                {
                    if(container.parentActor == selectedActor)
                    {
                        selectedAnim = container.dialogAnimation;
                        break;
                    }
                }

                break;
            }
        }

        return selectedAnim;
    }



    #endregion

    #region Dialog Talk Animations
    /// <summary>
    /// Decides whether a TextLine step triggers a talk animation. Only TextLine steps count as
    /// dialog; TextLineEmotion steps are neither gathered nor accepted. A line directly followed by
    /// PlayAnimJoiner or PlayAnimOwner never animates. Otherwise it animates in two cases. The
    /// first is when its actor has not spoken earlier, the next line is another actor's, it is not
    /// the final line and its length exceeds 1. The second is when the previous line is another
    /// actor's and either the next line is its own actor's or it is a final line longer than 2.
    /// </summary>
    public static bool IsScriptStepValidForTalkAnimation(Script currentScript, int scriptPosition, List<DialogLineLength> allDialogAudioLength)
    {
        bool canPlayAnimation = false;

        ScriptStep selectedStep = currentScript.scriptStepsList[scriptPosition];

        if (selectedStep.stepType != StepType.TextLine)
        {
            Debug.LogError($"IsDialogSwappingSpeakActor({currentScript.scriptTitle}): ERROR: selected step ({scriptPosition}) is NOT a TextLine but a {selectedStep.stepType.ToString()} !");
        }
        else
        {
            bool previousActorsAreDifferent = true;
            bool nextActorsAreSame = false;
            bool previousActorsAreSame = false;
            bool isFinalLine = false;
            bool partOfAnimationSequence = false;

            List<ScriptStep> allDialogSteps = new List<ScriptStep>();
            int selectedStepListID = 0;

            // One pass collects every TextLine step and records the selected step's index among
            // them. The step right after the selected position is checked for animation steps only
            // when it is not a TextLine itself.
            for (int i = 0; i < currentScript.scriptStepsList.Count; i++)
            {
                ScriptStep checkedScript = currentScript.scriptStepsList[i];

                if (checkedScript.stepType == StepType.TextLine)
                {
                    allDialogSteps.Add(checkedScript);

                    if (i == scriptPosition)
                    {
                        selectedStepListID = allDialogSteps.Count - 1;
                    }
                }
                else if(i == scriptPosition + 1)
                {
                    if(checkedScript.stepType == StepType.PlayAnimJoiner || checkedScript.stepType == StepType.PlayAnimOwner)
                    {
                        partOfAnimationSequence = true;
                    }
                }
            }

            if (allDialogSteps.Count -1 == selectedStepListID)
            {
                isFinalLine = true;
            }

            for (int i = 0; i < allDialogSteps.Count; i++)
            {
                ScriptStep checkScriptStep = allDialogSteps[i];

                // previousActorsAreDifferent stays true only if no earlier TextLine in the whole
                // script belongs to the same actor, not just the line immediately before.
                if (i < selectedStepListID)
                {
                    if (checkScriptStep.stepActor == selectedStep.stepActor)
                    {
                        previousActorsAreDifferent = false;
                    }
                }
            }

            if (selectedStepListID - 1 >= 0 && selectedStepListID - 1 < allDialogSteps.Count)
            {
                ScriptStep previousCheckScriptStep = allDialogSteps[selectedStepListID - 1];

                if (previousCheckScriptStep.stepActor == selectedStep.stepActor)
                {
                    previousActorsAreSame = true;
                }
            }

            if (selectedStepListID + 1 < allDialogSteps.Count)
            {
                ScriptStep nextCheckScriptStep = allDialogSteps[selectedStepListID + 1];

                if (nextCheckScriptStep.stepActor == selectedStep.stepActor)
                {
                    nextActorsAreSame = true;
                }
            }

            // The length comes from ToolsAudio by the line's audioKeyName, and the thresholds of 1
            // and 2 below compare against it.
            float selectedLineLength = ToolsAudio.GetAudioDialogLineLength(selectedStep.dialogLine.audioKeyName, allDialogAudioLength);

            // Example: with lines by actors A, B, A, A and the third selected, A spoke before, so
            // the first rule fails. The previous line is B's and the next is A's, so the second
            // rule gives true. The fourth line fails both rules, because its previous line is also
            // A's.
            if (!partOfAnimationSequence)
            {
                if (previousActorsAreDifferent &&
                !nextActorsAreSame &&
                !isFinalLine
                && selectedLineLength > 1f)
                {
                    canPlayAnimation = true;
                }
                else
                {
                    if ((!previousActorsAreSame && nextActorsAreSame) ||
                        (!previousActorsAreSame && isFinalLine && selectedLineLength > 2f))
                    {
                        canPlayAnimation = true;
                    }
                }
            }
        }

        return canPlayAnimation;
    }
    #endregion

    #region Check Asian Language Use
    /// <summary>
    /// Reads the static Manager.currentGamePrefs on each call. It is true for both Chinese
    /// variants, Japanese and Korean.
    /// </summary>
    public static bool IsUsingAsianLanguage()
    {
        return Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Chinese_Simplified ||
            Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Chinese_Traditional ||
            Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Japanese ||
            Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Korean;
    }

    /// <summary>
    /// True for Russian, Turkish and Polish, and for every language IsUsingAsianLanguage accepts.
    /// </summary>
    public static bool IsUsingNonLatinLanguage()
    {
        return Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Russian ||
            Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Turkish ||
            Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Polish ||
            IsUsingAsianLanguage();
    }
    #endregion
}
