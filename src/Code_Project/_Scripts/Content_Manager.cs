/*
 * Runs an offline content build for the game. It stamps a build description, imports dialogue XML,
 * CSV lines and object combinations, then builds text messages, actor knowledge, dialogue graphs
 * and animation states, and finally cross-checks the built data. Every step uses components on the
 * GameObject tagged ContentManager, so those components must be present there. The checks never
 * stop the build: each reference that cannot be resolved is written through ToolsImporter.LogError
 * into the error log that the build clears at its start. The static paths are built from one
 * another in declaration order, so editing the projectPath initializer moves every path derived
 * from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Manager;
using UnityEngine.SceneManagement;

public class Content_Manager : MonoBehaviour
{
    //FOLDER PATHS
    public static string projectPath = "g:/Conundrum/";
    /// <summary>
    /// Output root and per-platform folder names for exported content.
    /// </summary>
    public static string buildExportPath = "G:/SteamBUILDS/content/";
    public static string buildPathWindows = "windows_content";
    public static string buildPathMac = "mac_content";
    public static string fmodPath = projectPath + "fmodPROJECT/SoundDesign/";
    public static string audioFolderPath = fmodPath + "Metadata/AudioFile/";
    public static string voiceActingAudioFilePath = fmodPath + "Assets/VoiceActing/";
    public static string flowchartsFolderPath = projectPath + "Flowcharts/";

    /// <summary>
    /// CSV exports read by the importers, all resolved under the ExportedCSV folder inside
    /// flowchartsFolderPath.
    /// </summary>
    public static string objectBaseDescriptionCSV = flowchartsFolderPath + "ExportedCSV/Lines_ObjectList.csv";
    public static string actorSingleLinesCSV = flowchartsFolderPath + "ExportedCSV/Lines_ActorSingleLines.csv";
    public static string objectCombinationListCSV = flowchartsFolderPath + "ExportedCSV/Lines_PickUpCombinations.csv";

    //CONTENT BUILD DESCRIPTION
    [Header("BUILD")]
    public string buildDescription;

    /// <summary>
    /// Step order matters. The error log is cleared first, so it holds only this run's errors.
    /// CheckForErrors runs last because it reads the lists filled by the earlier imports.
    /// buildAllLanguages only affects the graph dialogue import.
    /// </summary>
    public void BuildAllGameStaticContent(bool buildAllLanguages)
    {
        //==COMPLETE RE-BUILD GAME (WHENEVER CHANGES HAPPEN TO OBJECTS/COMBINATIONS)
        //CLEAR PUZZLE OBJECT ERROR LOG
        ToolsImporter.CreateNewErrorLogFile();

        GameObject contentManager = GameObject.FindWithTag("ContentManager");
        SetBuildDescription();

        // Hands the Dialog_Manager's audio length collection to the XML step, which receives it
        // before any dialogue is imported.
        XMLParsing.CreateDialogueXMLDic(contentManager.GetComponent<Dialog_Manager>().allDialogAudioLength);

        //IMPORT LINE IDS
        {
            Object_Manager objectManager = contentManager.GetComponent<Object_Manager>();
            CSVImporter csvImporter = contentManager.GetComponent<CSVImporter>();
            //IMPORT STORY LINES
            csvImporter.ImportSingleLinesFromCSV(objectManager.availableTextLines);

            //IMPORT ALL OBJECT COMBINATION CONTENT
            csvImporter.ImportCombineDataFromCSV(objectManager.availableObjectCombinations);
        }

        BuildNonImportedContent(contentManager);

        //IMPORT ACTOR KNOWLEDGE CONTENT
        contentManager.GetComponent<Knowledge_Manager>().BuildAllActorStaticContent();

        //BUILD DIALOGUE OBJECTS
        contentManager.GetComponent<GraphImporter>().ImportAllDialogFromGraphML(buildAllLanguages);

        //BUILD ACTOR ANIMATION HASHID DATA
        contentManager.GetComponent<Animation_Manager>().DefineAnimationStates();

        //CHECK IF THERE ARE ANY CONTENT ERRORS!
        CheckForErrors();
    }

    /// <summary>
    /// Each check logs its own errors and does not depend on the others' results.
    /// </summary>
    public void CheckForErrors()
    {
        CheckIfReferenceActorKnowledgeExists();
        CheckIfReferenceStoryNodesExist();
        CheckIfAllActorLineIDsExist();
    }

    public void BuildNonImportedContent(GameObject contentManager)
    {
        //BUILD TEXT MESSAGES
        contentManager.GetComponent<Phone_Manager>().BuildTextMessages();
    }

    /// <summary>
    /// Validates story references in two ways. Script steps of type ActorStory must match a story
    /// by both title and actor. Actor StoryReference steps only need a matching title.
    /// </summary>
    public void CheckIfReferenceStoryNodesExist() {
        //CHECK IF REFERENCED STORIES EXIST
        List<ActorContent> allActorsContent = GetComponent<Knowledge_Manager>().allActorsContent;
        List<Script> presetAllScripts = GetComponent<Dialog_Manager>().presetAllScriptsList;
        // Stories are wrapped in ScriptStep objects so their title and owning actor can be
        // compared field by field with script steps.
        List<ScriptStep> allActorStories = new List<ScriptStep>();

        //Build list of all actor stories
        foreach (ActorContent actor in allActorsContent) {
            foreach (Story item in actor.storyList) {
                ScriptStep tmpCombinationData = new ScriptStep();
                tmpCombinationData.textLine = item.title;
                tmpCombinationData.stepActor = actor.actor;
                allActorStories.Add(tmpCombinationData);
            }
        }

        foreach (Script item in presetAllScripts)
        {
            foreach (ScriptStep subItem in item.scriptStepsList) {
                if (subItem.stepType == StepType.ActorStory) {
                    bool storyFound = false;
                    // Linear scan that keeps going after a match. For example, an ActorStory step
                    // "Intro" for Wife passes only if Wife's storyList has a story titled "Intro";
                    // the same title under Cop alone still logs an error.
                    foreach (ScriptStep actorStory in allActorStories)
                    {
                        if (actorStory.textLine == subItem.textLine && actorStory.stepActor == subItem.stepActor)
                            storyFound = true;
                    }
                    if (!storyFound)
                        ToolsImporter.LogError("ScriptStep(ActoryStory): " + subItem.textLine + " [" + subItem.stepActor +  "] from script: " + item.scriptTitle + " is invalid! (does not exists in Story_" + subItem.stepActor + " script)");
                }
            }
        }

        foreach (ActorContent actor in allActorsContent)
        {
            foreach (StoryStep item in actor.storyStepList) {
                if (item.content == StoryStepContent.StoryReference) {
                    bool storyFound = false;
                    foreach (ScriptStep actorStory in allActorStories)
                    {
                        // Only the title is compared here, so a story with that title under any
                        // actor satisfies the reference.
                        if (actorStory.textLine == item.contentName)
                            storyFound = true;
                    }
                    if(!storyFound)
                        ToolsImporter.LogError("Actor " + actor.actor.ToString() + " Story StoryReference " + item.contentName + " does not exist!");
                }
            }
        }
    }

    /// <summary>
    /// Collects the known ActorKnowledge for each actor in allActorsContent. It then checks every
    /// knowledge name used by dialogs, scripts and story split nodes against that collected list.
    /// </summary>
    public void CheckIfReferenceActorKnowledgeExists()
    {
        // Starts empty and is filled only by the switch below. Actors outside the five handled
        // cases add nothing, so names that only they define will fail the lookups.
        List<ActorKnowledge> actorKnowledgeList = new List<ActorKnowledge>();
        GameObject contentManager = GameObject.FindWithTag("ContentManager");
        List<ActorContent> allActorsContent = contentManager.GetComponent<Knowledge_Manager>().allActorsContent;

        foreach (ActorContent actor in allActorsContent)
        {
            switch (actor.actor)
            {
                case Actors.Player:
                    contentManager.GetComponent<Story_Player>().BuildActorKnowledge(actorKnowledgeList);
                    break;
                case Actors.Wife:
                    // The Story_* components are fetched with GetComponent on this object, not on
                    // contentManager, so they must sit on the same GameObject as this
                    // Content_Manager.
                    contentManager.GetComponent<Knowledge_Manager>().PairActorKnowledgeVariables(actorKnowledgeList, typeof(Story_Wife), GetComponent<Story_Wife>());
                    break;
                case Actors.Cop:
                    contentManager.GetComponent<Knowledge_Manager>().PairActorKnowledgeVariables(actorKnowledgeList, typeof(Story_Cop), GetComponent<Story_Cop>());
                    break;
                case Actors.Father:
                    contentManager.GetComponent<Knowledge_Manager>().PairActorKnowledgeVariables(actorKnowledgeList, typeof(Story_Father), GetComponent<Story_Father>());
                    break;
                case Actors.World:
                    contentManager.GetComponent<Knowledge_Manager>().PairActorKnowledgeVariables(actorKnowledgeList, typeof(Story_World), GetComponent<Story_World>());
                    break;
                default:
                    break;
            }
        }

        //if actordialog.available/unavaliable knowledge or actordialog.actorknowledge.knowledge has non-existing knowledge log an error
        foreach (actorDialog item in contentManager.GetComponent<Dialog_Manager>().presetAllDialogList)
        {
            // A dialog is checked on three lists: names that make it available, names that make it
            // unavailable, and the parent knowledge of each script group.
            foreach (string actorKnowledgeAvailable in item.availableKnowledgeList)
            {
                if (!CheckIfSelectedKnowledgeExists(actorKnowledgeAvailable, actorKnowledgeList))
                    ToolsImporter.LogError("ActorDialog " + item.dialogName + " AvailableKnowledgeList has non-existing ActorKnowledge: " + actorKnowledgeAvailable);
            }
            foreach (string actorKnowledgeUnavailable in item.unavailableKnowledgeList)
            {
                if (!CheckIfSelectedKnowledgeExists(actorKnowledgeUnavailable, actorKnowledgeList))
                    ToolsImporter.LogError("ActorDialog " + item.dialogName + " UnavailableKnowledgeList has non-existing ActorKnowledge: " + actorKnowledgeUnavailable);
            }
            foreach (ScriptGroup scriptGroup in item.actorKnowledgeScriptGroups)
            {
                if (!CheckIfSelectedKnowledgeExists(scriptGroup.parentKnowledge, actorKnowledgeList))
                    ToolsImporter.LogError("ActorDialog " + item.dialogName + " scriptGroup[" + scriptGroup.scriptGroupName + "] has non-existing ActorKnowledge: " + scriptGroup.parentKnowledge);
            }
        }

        foreach (Script script in contentManager.GetComponent<Dialog_Manager>().presetAllScriptsList)
        {
            foreach (ScriptStep step in script.scriptStepsList)
            {
                // Only these three step types store a knowledge name in textLine; other step types
                // use textLine for different data and are skipped.
                if (step.stepType == StepType.ExecuteScriptActorKnowledge ||
                    step.stepType == StepType.ActorKnowledgeChange ||
                    step.stepType == StepType.ActorKnowledgeChangeImmediately)
                {
                    if (!CheckIfSelectedKnowledgeExists(step.textLine, actorKnowledgeList))
                        ToolsImporter.LogError("Script " + script.scriptTitle + " Step Node: " + step.textLine + " has invalid ActorKnowledge: " + step.textLine);
                }
            }
        }

        foreach (ActorContent actor in allActorsContent)
        {
            foreach (StoryStep subStep in actor.storyStepList)
            {
                // Property split nodes are checked only when flagged as knowledge; other property
                // splits name actor properties that are not in the knowledge list.
                if (subStep.content == StoryStepContent.ActorPropertySplit && subStep.isActorKnowledge)
                {
                    if (!CheckIfSelectedKnowledgeExists(subStep.actorPropertyName, actorKnowledgeList))
                        ToolsImporter.LogError(actor.actor.ToString() + " ActorPropertySplit(ActorKnowledge) Node: " + subStep.contentName + " has invalid ActorKnowledge: " + subStep.actorPropertyName);
                }
            }
        }
    }

    /// <summary>
    /// Exact, case-sensitive string comparison that returns on the first match. An empty list
    /// always returns false.
    /// </summary>
    bool CheckIfSelectedKnowledgeExists(string actorKnowledgeName, List<ActorKnowledge> allActorKnowledgeList)
    {
        foreach (ActorKnowledge item in allActorKnowledgeList)
        {
            if (actorKnowledgeName == item.name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Every ActorLineID value except three must resolve to a line in the sequence scripts. Missing
    /// IDs are gathered into one newline-separated error.
    /// </summary>
    public void CheckIfAllActorLineIDsExist()
    {
        List<Script> presetAllSequencesScriptList = GetComponent<Dialog_Manager>().presetAllSequencesScriptList;
        string missingActorLineIDList = "";
        foreach (ActorLineID actorLineID in Enum.GetValues(typeof(ActorLineID)))
        {
            switch (actorLineID)
            {
                // None and the two Set values are exempt and need no matching script line.
                case ActorLineID.None:
                    break;
                case ActorLineID.WifeReact_Laughing_Set:
                    break;
                case ActorLineID.WifeReact_RelaxedSigh_Set:
                    break;
                default:
                    if (ToolsDialog.GetDialogLineFromID(actorLineID, presetAllSequencesScriptList) == null)
                        missingActorLineIDList += actorLineID.ToString() + "\n";
                    break;
            }
        }
        // Logs once per run rather than once per missing ID.
        if (!string.IsNullOrEmpty(missingActorLineIDList)) {
            ToolsImporter.LogError("Missing ActorLineID from Scripts: \n" + missingActorLineIDList);
        }
    }

    /// <summary>
    /// Assigns "revision.timestamp" to buildDescription. A failed revision lookup is logged but
    /// does not abort: the description is still set, and the missing revision leaves it starting
    /// with the dot.
    /// </summary>
    public void SetBuildDescription() {
        // Local time formatted as year, month and day, then hours and minutes, separated by dots.
        var date = System.DateTime.Now.ToString("yyyyMMdd.HH.mm");
        string debugBuildHasChanges = "";
        string versionControlResult = VersionControl.GetSVNRepoVersion();
        if (string.IsNullOrEmpty(versionControlResult)) {
            Debug.LogError("SetBuildDescription() ERROR: Could not GET REPRO version.");
        }
        else {
            Debug.Log("SetBuildDescription(): " + versionControlResult);
        }

        buildDescription = versionControlResult + "." + date + debugBuildHasChanges;
    }
}
