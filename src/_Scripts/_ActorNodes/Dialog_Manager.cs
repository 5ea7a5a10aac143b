// The dialog library of the Content_Manager prefab: the preset dialogs, scripts and sequences that the importers
// fill, the audio lengths of the voiced lines, and one named field for each dialog, sequence and exit script that
// the game reads, bound by name to the per-level clones (Manager.BuildClonedDialogs).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the imported preset content and one public field per named dialog, sequence and exit
/// script. Awake puts an empty instance in every field still null, and the Build*Variables methods
/// then overwrite fields with the per-level clones whose names match. The AddStep overloads build
/// script step lists for the importers. Each overload appends one ScriptStep to a list the caller
/// owns, and some also give it a voiced DialogLine.
/// </summary>
public class Dialog_Manager : MonoBehaviour
{
    #region Preset Content (filled by GraphImporter / XMLParsing)

    [Header("Preset Content")]
    public List<actorDialog> presetAllDialogList = new List<actorDialog>();
    public List<Script> presetAllScriptsList = new List<Script>();
    public List<actorDialog> presetAllSequencesList = new List<actorDialog>();
    public List<Script> presetAllSequencesScriptList = new List<Script>();
    public List<DialogLineLength> allDialogAudioLength = new List<DialogLineLength>();

    #endregion

    #region Named Dialogs

    /// <summary>
    /// Binding looks a field up by its exact, case-sensitive name, using the clone's dialogName. A
    /// field with no matching clone keeps the empty actorDialog that Awake gave it, so renaming
    /// either side makes no error. The game just reads an empty dialog.
    /// </summary>
    [Header("Dialogs")]
    public actorDialog aaronDoesNotDance, analyseNewspaper, analysePocketWatch, analysePocketWatchStopped;
    public actorDialog askAaronToDance, askAboutElizabethDream, askAboutElizabethIntro, askAboutElizabethReal;
    public actorDialog askAboutMissingPresent, askAboutVase, askForPhone, askForTheWatch;
    public actorDialog askIfAaronIsHome_knowsSheIsInnocent, askIfAaronIsOk, askIfSheCanHelp, askWhatHappenToAaron;
    public actorDialog believesInRestartPresent, believesInRestartWeather, call911Start, call911Valid;
    public actorDialog call911_AskForHelp, call911_ExplainAboutDayRestart, call911_hasTopics, call911_SarahIsKiller;
    public actorDialog callInvalidNumber, callInvalidNumber_AddisonDeBolt, callInvalidNumber_AgostinoSimonetta, callInvalidNumber_AshleyLambert;
    public actorDialog callInvalidNumber_BrianBarbosa, callInvalidNumber_ChrisCharla, callInvalidNumber_CJ, callInvalidNumber_ClioThisdele;
    public actorDialog callInvalidNumber_CoreyJones, callInvalidNumber_DanaHall, callInvalidNumber_DaveyWreden, callInvalidNumber_DavidWatts;
    public actorDialog callInvalidNumber_DiogoVasconcelos, callInvalidNumber_FredericoSousa, callInvalidNumber_JasonGriffith, callInvalidNumber_JeffLegaspi;
    public actorDialog callInvalidNumber_JonMcElroy, callInvalidNumber_KaiDeVilliers, callInvalidNumber_KellyWallick, callInvalidNumber_KelseyHansen;
    public actorDialog callInvalidNumber_KennedyDelToro, callInvalidNumber_LucasPope, callInvalidNumber_LunaAntonio, callInvalidNumber_MarcStraight;
    public actorDialog callInvalidNumber_MariaArlete, callInvalidNumber_MatthewKean, callInvalidNumber_MaxKaufmann, callInvalidNumber_MichaelFelker;
    public actorDialog callInvalidNumber_MiguelVicente, callInvalidNumber_MyleneFortier, callInvalidNumber_Nascone, callInvalidNumber_NathanGary;
    public actorDialog callInvalidNumber_NealeHemrajani, callInvalidNumber_OrsiSpanyol, callInvalidNumber_PabloForsolloza, callInvalidNumber_RichardCambier;
    public actorDialog callInvalidNumber_RonCarmel, callInvalidNumber_SeanGoncalves, callInvalidNumber_SidGanji, callInvalidNumber_StephenBell;
    public actorDialog callInvalidNumber_SteveGreen, callInvalidNumber_StevenLerner, callInvalidNumber_SunderRaj, cancelDinnerAaronMovedItemsAgain;
    public actorDialog cancelStabWife, carlaCallsCop, carlaIsUnavailable_HarrisPhone, carlaIsUnavailable_WifePhone;
    public actorDialog carlaNoLongerAvailable, changeYourMind, checkedBookWife, closeDoor_Random;
    public actorDialog complaintAboutDinner, complaintAboutPills, complaintAboutPresent, complaintAboutSeat;
    public actorDialog complaintAboutWaiting, confessPastToAaronConversation, confessPastToAaronConversation_01, confessPastToAaronConversation_02;
    public actorDialog confessWatchLocationToCop, copDemandsWatch, copIntBoth, copIntBoth_confessedHerPast;
    public actorDialog copIntBoth_knowsAboutCopAndFather, copIntBoth_knowsSheIsInnocent, copInterrogatesAaron, copInterrogatesAaron_AboutCarla;
    public actorDialog copInterrogatesSarah, copIsStabbed01_Random, copIsStabbed02_Random, copIsStabbed03_Random;
    public actorDialog copIsThreatened_Random, copMakesWifeDeathAccidentalConversation, copMakesWifeDeathAccidentalConversation_NoWatch, copReactToLightswitch;
    public actorDialog copReactToLightswitchIntro, cutMyHandcuffs, dancingConversation, dancingConversation_AaronStarts;
    public actorDialog defaultExitDialog, endOfPregnancyTalk, explainAaronIsKiller, explainCopMotivations;
    public actorDialog explainSituation_Arrest, finalDialogWithCop, findsHeIsTheKillerConversation, foodIsReady;
    public actorDialog forgetEverythingSpeech, genericVoiceMail, giveObjectCop_fail, giveObjectCop_success;
    public actorDialog giveObjectToWife_isConfessingHerPast, giveObjectWife_fail, giveObjectWife_success, givePresentToAaron;
    public actorDialog giveUpDinner, giveUpWaitingForCop, giveWaterWifeThirsty, giveWaterWifeThirsty_grabGlassWater;
    public actorDialog goodbyeAaron, grabBookWife, guide_CallCarla, guide_CopVersionEvents;
    public actorDialog guide_Flower, guide_interrogateCop, guide_LearnAboutCarla, guide_ProveSarahInnocence;
    public actorDialog guide_Watch, haveLittleNap, idleMoment_ExitApartment, idleMoment_Interrupt;
    public actorDialog idleMoment_Keys, idleMoment_Responsibility, idleMoment_Secrets, introductionToAaron;
    public actorDialog introductionToSarah, introductionToSarah_Outside, justOpenThePresentConversation, knifeAttack_Wife_01;
    public actorDialog knifeAttack_Wife_02, knifeAttack_Wife_03, knifeAttack_Wife_04, knifeAttack_Wife_05;
    public actorDialog leaveApartment_Random, leaveApartment_Random_ConfessedHerPast, leaveApartment_Random_FoundPastItem, leaveApartment_Random_WaitForCopArrival;
    public actorDialog leaveDoorAlone_Random, leavingApartment, letsMakeLove_Random, makeLoveConversation;
    public actorDialog neighbourBaby, neighbourEmpty, neverTakeMyStuff, notSureIfAaronIsHome;
    public actorDialog notTheRightTime, observeBabyClothes, observeKeys, panicAtSarahElectrocutedConversation;
    public actorDialog panicAtSarahElectrocutedConversation_knowsAboutRestart, panicAtSarahElectrocutedConversation_survivedElectrocution, passOutFromWoundConversation, policeStationUnavailable;
    public actorDialog praiseTableFull, proveRestart_BabyClothes, proveRestart_Continue, proveRestart_Cop;
    public actorDialog proveRestart_Dessert, proveRestart_Mug, proveRestart_Newspaper, proveRestart_Null;
    public actorDialog proveRestart_NullRepeat, proveRestart_PresentIntro, proveRestart_Radio, proveRestart_Switch;
    public actorDialog proveRestart_Switch_Electrocuted, proveRestart_Ventilation, proveRestart_Weather, proveSarahInnocence;
    public actorDialog randomReactions_aaronMentionedHerPast, randomReactions_heardAboutCop, randomReactions_knowsSheIsAccusedOfMurder, randomReactions_livingSameDay;
    public actorDialog reactionAaronLockedConversationIntro, reactionCopThankYouForTheWatchConversation, reactionKilledAllActorsConversation, reactionLockedConversationIntro;
    public actorDialog reactSwitchSparksIntroConversation, reactToAaronUsingPhone_Random, reactToPresent, reactToSameDayConversation;
    public actorDialog relaxedWifeRandom, restartExitOfficeDream, returnDinnerItems, sarahConfession;
    public actorDialog sarahConfessionAfter, sarahInterruptAaron, sarahLongConfession, sarahMissedDancing;
    public actorDialog sarahRedeemsHarris, showBabyClothesToCop, showBabyClothesToCop_endRedeemed, showBabyClothesWife;
    public actorDialog showBabyClothesWife_heardAboutNannyName, showBowlWife, showBowlWifeEmpty, showNewspaperToCop;
    public actorDialog showNewspaperToCop_duringInterrogation, showNewspaperWife, showPhoneToCop, showPresentToCop;
    public actorDialog showPresentWife, showWatchCop, showWatchCop_afterRedeem, showWatchCop_afterRedeem_wifeWaiting;
    public actorDialog showWatchCop_Handcuffed, showWatchCop_waitingForAaronToGiveHimWatch, showWatchWife, showWifePhoneToCop;
    public actorDialog startDialogCop, startDialogCopReply_isThreatened, startDialogCopWife, startDialogCopWife_carlaWontTalkWithPlayer;
    public actorDialog startDialogCop_ConfessToCop, startDialogCop_Interrogation, startDialogCop_Options, startDialogCop_playerHasPhone;
    public actorDialog startDialogCop_waitingForPhone, startDialogCop_waitingForWatch, startDialogFather_Random, startDialogWife;
    public actorDialog startDialogWife_cryInBathroom, startDialogWife_Interrogation, startDialogWife_joinSarahToDance, startDialogWife_joinSarahToDance_tooFar;
    public actorDialog startDialogWife_joinSarahToDance_tooFar_LivingRoom, startDialogWife_joinSarahToMakeLove, startDialogWife_Reasoning, startDialogWife_waitForCopArrival;
    public actorDialog startReplyToAbraham, stopMovingDinnerItems, stopUsingVent_Random, talkAboutBook_learnedAboutBookQuote;
    public actorDialog talkAboutBook_Random, tellAaronToCall911, tellAboutDinner, tellAboutDinner_knowsAboutRestart;
    public actorDialog tellAboutDinner_sarahStressedOut, tutorial_OpenDoor, tutorial_OpenDoor_HasKey, tutorial_OpenDoor_knowsAboutKeys;
    public actorDialog tutorial_OpenDoor_TriedLockedDoor, useBathroom_Random, useRevolverConversation_Dream, useRevolverConversation_Real;
    public actorDialog waitConfession_Random, waitForReply_Book, waitForReply_Dream, waitForReply_Real;
    public actorDialog waitForRestartProofRandom, waitForThunderRandom, whatDoWeDoNow, whereYouGoingAtTableRandom;
    public actorDialog whereYouGoingRandom, wifeAlone_CopSearchBathroomDoorConversation, wifeAlone_CopSearchBathroomToBedroomConversation, wifeAlone_CopSearchLivingRoomConversation;
    public actorDialog wifeAlone_CopSearchLivingRoomToBathroomConversation, wifeKissAaron, wifeReactPhone_askForHelp, wifeReactPhone_DialogCopWife;
    public actorDialog wifeReactPhone_ExplainAboutDayRestart, wifeReactPhone_SarahIsKiller, wifeReactToLightswitch, wifeReactToLightswitchIntro;
    public actorDialog youHaveChanged;

    /// <summary>
    /// These headers only group the fields in the inspector. BindVariables searches every public
    /// actorDialog field, so a sequence and a dialog that share a name would both bind to the same
    /// field, and the one bound last wins.
    /// </summary>
    [Header("Sequences")]
    public actorDialog aaronTorturedConfessWatchSequence, aaronTorturedGiveWatchSequence, askAaronForHelpSequence, askAaronForWatchSequence;
    public actorDialog askForWatchSequence, believeInRestartSitDownSequence, closeFrontDoorSequence, complaintAboutChairBedroomSequence;
    public actorDialog complaintAboutReading01Sequence, complaintAboutReading02Sequence, complaintAboutWaitingSequence, exitApartmentSequence;
    public actorDialog finalEndingSequence, forceAaronOutOfApartmentSequence, giveUpGiveWatchSequence, interrogateWifeDemandWatchSequence01;
    public actorDialog knockAtFrontDoorAgainSequence, knockAtFrontDoorEndSequence, knockAtFrontDoorSequence, knowsSheIsInnocentEndSequence;
    public actorDialog knowsSheIsInnocentSequence, knowsSheIsInnocentSequence_knowsAboutCop, knowsWatchLocationSequence, leaveBathroomForCopSequence;
    public actorDialog panicAtAaronDeadSequence, panicAtAaronElectrocutedHandcuffedSequence, panicAtAaronElectrocutedSequence, panicAtAaronFindHeIsTheKillerSequence;
    public actorDialog panicAtBeingHandcuffedSequence, panicAtBeingMurderedSequence_00, panicAtBeingMurderedSequence_01, panicAtDeadSarahSequence;
    public actorDialog pissedAtAaronSequence, reactAaronUnconsciousSequence, reactSarahStabbedSequence, reactToAaronDruggedSequence;
    public actorDialog reactToAaronGivingWatchSequence, reactToBusyDoorAnswerDoorSequence, reactToBusyDoorSequence, reactToBusyObjectSequence;
    public actorDialog reactToBusyStaticObjectSequence, reactToCopInsideSequence, reactToCopOutsideSequence, reactToOpenVentBathroomSequence;
    public actorDialog reactToOpenVentSequence, recoverFromElectrocutionHandcuffedSequence, refuseAnswerDoorFearSequence, refuseAnswerDoorSequence;
    public actorDialog searchBathroomPlayerSequence, searchBathroomSequence, searchBathroomWifeHandcuffedSequence, searchBathroomWifeSequence;
    public actorDialog waitAaronLeaveLocationSequence, waitForAaronBeforeEscapeSequence, waitForAaronToBringPhoneSequence, waitForAaronToConfessSequence;
    public actorDialog waitForAaronToUntieCopSequence, waitForPresentSequence, waitForReply_BeWithHerSequence, waitingToDanceSequence;
    public actorDialog whyLeavingApartmentSequence, wifeAskAaronToOpenDoorSequence;

    /// <summary>
    /// Bound by the clone's scriptTitle rather than a dialogName, through BuildExitScriptVariables.
    /// </summary>
    [Header("Exit Scripts")]
    public Script aaronInterruptSarah_exitDialog;

    #endregion

    #region Bind Named Variables

    /// <summary>
    /// GetFields() with no flags returns the public fields. The preset lists are skipped because
    /// their FieldType is List&lt;&gt;, not actorDialog or Script. Fields that are already set, for
    /// example by binding before this runs, are left as they are.
    /// </summary>
    private void Awake()
    {
        //Serialized fields are never null in the editor: give every unbound dialog an empty instance
        foreach (FieldInfo field in GetType().GetFields())
        {
            // The test is exact type equality, so a field declared as a subclass of actorDialog or
            // Script would not get a default instance.
            if (field.FieldType == typeof(actorDialog) && field.GetValue(this) == null)
                field.SetValue(this, new actorDialog());
            else if (field.FieldType == typeof(Script) && field.GetValue(this) == null)
                field.SetValue(this, new Script());
        }
    }

    /// <summary>
    /// Called with the cloned dialog list. Each clone replaces the empty or earlier value in the
    /// field of the same name.
    /// </summary>
    public void BuildDialogVariables(List<actorDialog> clonedAllDialogList)
    {
        BindVariables(clonedAllDialogList, typeof(actorDialog), x => ((actorDialog)x).dialogName);
    }

    /// <summary>
    /// Same binding as BuildDialogVariables, over the cloned sequences list. Both kinds of list are
    /// keyed by dialogName.
    /// </summary>
    public void BuildSequenceVariables(List<actorDialog> clonedAllSequencesList)
    {
        BindVariables(clonedAllSequencesList, typeof(actorDialog), x => ((actorDialog)x).dialogName);
    }

    /// <summary>
    /// Exit scripts are matched on scriptTitle. Only Script-typed fields can receive them.
    /// </summary>
    public void BuildExitScriptVariables(List<Script> clonedAllScriptsList)
    {
        BindVariables(clonedAllScriptsList, typeof(Script), x => ((Script)x).scriptTitle);
    }

    /// <summary>
    /// getName takes object, so one lambda shape works for both item types. fieldType keeps a name
    /// that collides with a field of another type from being assigned. If two items in one list
    /// share a name, the later one overwrites the earlier.
    /// </summary>
    void BindVariables<T>(List<T> selectedList, System.Type fieldType, System.Func<object, string> getName)
    {
        foreach (T item in selectedList)
        {
            string itemName = getName(item);
            // A null name would make GetField throw ArgumentNullException. Empty names are skipped
            // too, so unnamed items simply stay unbound.
            if (string.IsNullOrEmpty(itemName))
                continue;

            // GetField(string) finds only public fields, matched case-sensitively. A dialogName of
            // "AskForPhone" would not reach askForPhone.
            FieldInfo field = GetType().GetField(itemName);
            // Without the type check, a Script whose title matched an actorDialog field would make
            // SetValue throw ArgumentException.
            if (field != null && field.FieldType == fieldType)
                field.SetValue(this, item);
        }
    }

    #endregion

    #region Script Step Builders

    //SCRIPT TITLE: starts a new Script in the selected list; the following steps are added to selectedScriptStepList
    public void AddStep(List<ScriptStep> selectedScriptStepList, string scriptTitle, float stepDuration, List<Script> selectedScriptList)
    {
        // This title step must be the first step in the list. SetStepDialogLine takes the script
        // title from element 0's textLine, so later voiced steps build their audio keys from it.
        ScriptStep titleStep = NewStep(selectedScriptStepList, StepType.ScriptTitle);
        titleStep.textLine = scriptTitle;
        titleStep.stepDuration = stepDuration;

        // The Script is built after the title step is appended, so the list it receives already
        // starts with that title step.
        Script newScript = new Script(scriptTitle, stepDuration, selectedScriptStepList);
        selectedScriptList.Add(newScript);
    }

    //DIALOG TITLE, GO TO DIALOG, UPDATE SCRIPT, EXIT SCRIPT, EXECUTE SCRIPT, PLAYER ACTION
    public void AddStep(List<ScriptStep> selectedScriptStepList, StepType selectedStepType, string textLine)
    {
        // For these step types, textLine carries the target's name or the action text.
        ScriptStep newStep = NewStep(selectedScriptStepList, selectedStepType);
        newStep.textLine = textLine;

        if (selectedStepType == StepType.DialogTitle)
        {
            // A dialog title is voiced as a Player line. Its key uses its own index, e.g. the step
            // at index 4 gets suffix "_04".
            SetStepDialogLine(selectedScriptStepList, newStep, Manager.Actors.Player, textLine);
        }
    }

    //END OF DIALOG, REMOVE CURRENT DIALOG, NEVER AVAILABLE
    public void AddStep(List<ScriptStep> selectedScriptStepList, StepType selectedStepType)
    {
        // These steps carry only their type, with the actor None and a null textLine from
        // NewStep's defaults.
        NewStep(selectedScriptStepList, selectedStepType);
    }

    //TEXT LINES: the node priority holds the actor's talk state
    public void AddStep(List<ScriptStep> selectedScriptStepList, StepType selectedStepType, Manager.Actors selectedActor, string textLine, int talkState)
    {
        // NewStep already stores the actor and text, and SetStepDialogLine then adds the voiced
        // line with its audio key.
        ScriptStep newStep = NewStep(selectedScriptStepList, selectedStepType, selectedActor, textLine);
        SetStepDialogLine(selectedScriptStepList, newStep, selectedActor, textLine);

        // The int comes from the node priority. A value that TalkState does not define, such as
        // 99, is ignored, and actorTalkState keeps whatever the new DialogLine starts with.
        if (System.Enum.IsDefined(typeof(TalkState), talkState))
            newStep.dialogLine.actorTalkState = (TalkState)talkState;
    }

    //AUDIO, ACTOR STORY, KNOWLEDGE CHANGES
    public void AddStep(List<ScriptStep> selectedScriptStepList, StepType selectedStepType, Manager.Actors selectedActor, string textLine)
    {
        // This overload is shared with audio, story and knowledge steps. Only text-line types get
        // a DialogLine, and the others keep only actor and textLine.
        ScriptStep newStep = NewStep(selectedScriptStepList, selectedStepType, selectedActor, textLine);

        // A TextLine or TextLineEmotion step added here gets the voiced line but no talk state.
        // The talkState overload is the one that sets it.
        if (selectedStepType == StepType.TextLine || selectedStepType == StepType.TextLineEmotion)
            SetStepDialogLine(selectedScriptStepList, newStep, selectedActor, textLine);
    }

    //RESUME STORED TASK
    public void AddStep(List<ScriptStep> selectedScriptStepList, StepType selectedStepType, Manager.Actors selectedActor)
    {
        // The null textLine is passed explicitly because the actor parameter comes before it in
        // NewStep's optional parameters.
        NewStep(selectedScriptStepList, selectedStepType, selectedActor, null);
    }

    //ANIMATION WITH OBJECT (e.g. give object)
    public void AddStep(List<ScriptStep> selectedScriptStepList, StepType selectedStepType, PlayerActionAnims selectedAnim, ObjectID selectedObject)
    {
        // These steps set the anim and object fields, while actor and textLine keep NewStep's
        // defaults.
        ScriptStep newStep = NewStep(selectedScriptStepList, selectedStepType);
        newStep.stepSelectedAnim = selectedAnim;
        newStep.stepSelectedObject = selectedObject;
    }

    //ANIMATION
    public void AddStep(List<ScriptStep> selectedScriptStepList, StepType selectedStepType, PlayerActionAnims selectedAnim)
    {
        ScriptStep newStep = NewStep(selectedScriptStepList, selectedStepType);
        newStep.stepSelectedAnim = selectedAnim;
    }

    //WAIT
    public void AddStep(List<ScriptStep> selectedScriptStepList, StepType selectedStepType, float stepDuration)
    {
        // Reuses the stepDuration field that a title step uses for its script duration.
        ScriptStep newStep = NewStep(selectedScriptStepList, selectedStepType);
        newStep.stepDuration = stepDuration;
    }

    //EXECUTE SCRIPT ACTOR KNOWLEDGE: one step per outcome; when the knowledge equals stepResult, run targetScriptTitle
    public void AddStep(List<ScriptStep> selectedScriptStepList, Manager.Actors selectedActor, string actorKnowledgeName, bool stepResult, string targetScriptTitle)
    {
        // The knowledge name rides in textLine and the actor in stepActor, so the step needs no
        // extra field for either.
        ScriptStep newStep = NewStep(selectedScriptStepList, StepType.ExecuteScriptActorKnowledge, selectedActor, actorKnowledgeName);
        newStep.stepResult = stepResult;
        // The target is stored by title, not as a Script, so the target script can be added to the
        // list after this step.
        newStep.extraTextLine = targetScriptTitle;
    }

    /// <summary>
    /// Every overload goes through here. The step is appended at the end, so its index in the list
    /// equals Count - 1 at the time it is added.
    /// </summary>
    ScriptStep NewStep(List<ScriptStep> selectedScriptStepList, StepType selectedStepType, Manager.Actors selectedActor = Manager.Actors.None, string textLine = null)
    {
        ScriptStep newStep = new ScriptStep();
        newStep.stepType = selectedStepType;
        newStep.stepActor = selectedActor;
        newStep.textLine = textLine;
        // Appending here, before SetStepDialogLine runs, is what lets IndexOf find the step and
        // give it the right number.
        selectedScriptStepList.Add(newStep);
        return newStep;
    }

    //Lines are voiced by key "Scripts/<scriptTitle>_<step number>"
    void SetStepDialogLine(List<ScriptStep> selectedScriptStepList, ScriptStep selectedStep, Manager.Actors selectedActor, string textLine)
    {
        // The list always holds at least the step just added, so the "" fallback applies only to
        // an empty list. If element 0 is not a ScriptTitle step, its textLine is used as the title
        // anyway.
        string scriptTitle = selectedScriptStepList.Count > 0 ? selectedScriptStepList[0].textLine : "";
        // IndexOf compares by reference here unless ScriptStep overrides Equals. The step was just
        // appended, so the result is its position, e.g. title at 0, first text line at 1.
        int stepNumber = selectedScriptStepList.IndexOf(selectedStep);

        // Each voiced step gets a new DialogLine, so calling this again replaces the step's
        // earlier line.
        selectedStep.dialogLine = new DialogLine();
        selectedStep.dialogLine.lineType = DialogLineType.Script;
        selectedStep.dialogLine.parentScriptTitle = scriptTitle;
        selectedStep.dialogLine.parentActor = selectedActor;
        // The "00" format pads to two digits, so step 3 gives scriptFolderPath + title + "_03". A
        // step at index 100 or more gives three digits, e.g. "_100".
        selectedStep.dialogLine.audioKeyName = ToolsDialog.scriptFolderPath + scriptTitle + "_" + stepNumber.ToString("00");
        // The en_US text is stored exactly as the importer passed it, and the same string also
        // stays in the step's textLine.
        selectedStep.dialogLine.en_US = textLine;
    }

    #endregion
}
