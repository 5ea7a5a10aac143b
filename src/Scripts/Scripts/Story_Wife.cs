/*
 * Holds the wife character's script state: the knowledge flags, state properties, story nodes and
 * scratch references that her story logic reads and writes. InitializeScript binds the manager and
 * the ACTOR_WIFE components on a new-location load, then rebuilds the custom property set and
 * clears the per-run scratch state, including the random reaction-line pools.
 * GetAvailableScriptFromWifeRandomLines draws lines from those pools without repeating one until
 * the next reset. DoAttackedResult turns damage events into state flags and knowledge. Update runs
 * the property and knowledge managers each frame while the actor is active and the world is not
 * paused.
 */
using System;
using UnityEngine;

public partial class Story_Wife : MonoBehaviour
{
    /// <summary>
    /// Assigned in InitializeScript only when the load type is NewLocation. Other load types reuse
    /// the references bound earlier, so a NewLocation load must come first or later calls
    /// dereference null.
    /// </summary>
    private Manager manager;
    /// <summary>
    /// This and playerProperties are fetched from the same ACTOR_WIFE object. playerProperties is
    /// the one Update null-checks, and its customProperties collection is what
    /// GenerateCustomProperties rebuilds.
    /// </summary>
    private Player_Interactions playerInteractions;
    private Player_Properties playerProperties;

    /// <summary>
    /// Knowledge flags are handed to manager.knowledgeInteractions.GetKnowledge to grant them, as
    /// DoAttackedResult does with isKilledByCop.
    /// </summary>
    [Header("Actor Knowledge")]
    public ActorKnowledge spokeWithAaron;
    public ActorKnowledge toldAaronAboutDinner;
    public ActorKnowledge willStartDinner;
    public ActorKnowledge aaronInterruptedSarah;
    public ActorKnowledge missingDinnerItems;
    public ActorKnowledge dinnerReadyForAaron;
    public ActorKnowledge startedDinnerWithAaron;
    public ActorKnowledge complainedAboutWaiting;
    public ActorKnowledge complainedAboutDinner;
    public ActorKnowledge sarahStressedOut;
    public ActorKnowledge sawAaronPutPillsInMug;
    public ActorKnowledge complainedAboutPills;
    public ActorKnowledge complainedAboutDinnerItems;
    public ActorKnowledge complainedAboutDinnerItemsAgain;
    public ActorKnowledge complainedAboutPresent;
    public ActorKnowledge complainedAboutChair;
    public ActorKnowledge gaveUpDinner;
    public ActorKnowledge heardAboutDayRestart;
    public ActorKnowledge believesInRestart;
    public ActorKnowledge believesInRestartWeather;
    public ActorKnowledge believesInRestartPresent;
    public ActorKnowledge believesInRestartWatch;
    public ActorKnowledge believesInRestartOnce;
    public ActorKnowledge proveRestartMode;
    public ActorKnowledge heardFirstThunder;
    public ActorKnowledge waitingForThunder;
    public ActorKnowledge aaronMentionedHerPast;
    public ActorKnowledge knowsSheIsAccusedOfMurder;
    public ActorKnowledge heardAboutNewspaperInnocence;
    public ActorKnowledge confrontedAboutHerPast;
    public ActorKnowledge startConfessHerPast;
    public ActorKnowledge confessedHerPast;
    public ActorKnowledge confessedInBed;
    public ActorKnowledge isConfessingHerPast;
    public ActorKnowledge sarahLongConfession;
    public ActorKnowledge knowsSheIsInnocent;
    public ActorKnowledge heardAboutCop;
    public ActorKnowledge understandsCopMotivations;
    public ActorKnowledge knowsAboutCopAndFather;
    public ActorKnowledge wontAnswerDoor;
    public ActorKnowledge wantsToGiveWatchToCop;
    public ActorKnowledge seeAaronGiveWatchToCop;
    public ActorKnowledge aaronConfessedToWife;
    public ActorKnowledge aaronRefusedDancing;
    public ActorKnowledge wantsToDanceWithAaron;
    public ActorKnowledge danceWithAaronComplete;
    public ActorKnowledge aaronRefusedLove;
    public ActorKnowledge sawAaronHidingInCloset;
    public ActorKnowledge sawAaronOpenBathroomVent;
    public ActorKnowledge wifeGotInsideElevator;
    public ActorKnowledge wifeAskAaronForWatch;
    public ActorKnowledge startDanceWithAaron;
    public ActorKnowledge startLoveWithAaron;
    public ActorKnowledge wasAskedToDance;
    public ActorKnowledge aaronStartedTheDancing;
    public ActorKnowledge wifeIsUnconscious;
    public ActorKnowledge isKilledByCop;
    public ActorKnowledge isStabbedByAaron;
    public ActorKnowledge sarahIsElectrocuted;
    public ActorKnowledge sarahFallOnFloorFromElectrocution;
    public ActorKnowledge sarahIsDead;
    public ActorKnowledge lookedForPresent;
    public ActorKnowledge knowsAaronTookPresent;
    public ActorKnowledge mentionedBabyClothes;
    public ActorKnowledge gavePresentDuringDinner;
    public ActorKnowledge sawPresentToProveRestart;
    public ActorKnowledge toldAaronAboutPregnancy;
    public ActorKnowledge toldAaronAboutBrother;
    public ActorKnowledge sadAboutPregnancy;
    public ActorKnowledge happyAboutPregnancy;
    public ActorKnowledge afraidToBeBadFather;
    public ActorKnowledge afraidToHaveLessTime;
    public ActorKnowledge afraidAboutMoney;
    public ActorKnowledge wifeKnowsAaronIsHome;
    public ActorKnowledge aaronSaidHeIsHome;
    public ActorKnowledge drankGlassOfWater;
    public ActorKnowledge wantsToSleep;
    public ActorKnowledge knowsCopIsHome;
    public ActorKnowledge wifeIsRedeemed;
    public ActorKnowledge wifeHasPolaroid;
    public ActorKnowledge wifeHasPresent;
    public ActorKnowledge wifeHasWatch;
    public ActorKnowledge playerHasWatch;
    public ActorKnowledge worldHasWatch;
    public ActorKnowledge hasSelectedGlassOfWater;
    public ActorKnowledge knowsBrotherIsKiller;
    public ActorKnowledge knowsYouAreHerBrother;
    public ActorKnowledge knowsYouKilledAbraham;
    public ActorKnowledge isScaredAboutPast;
    public ActorKnowledge isStressedInCouch;
    public ActorKnowledge complainedAboutLivingRoomMoreThanOnce;
    public ActorKnowledge askedAaronToGiveWatchToCop;
    public ActorKnowledge askedWifeAboutBook;
    public ActorKnowledge sawEmptyDinnerPlate;
    public ActorKnowledge sawAaronElectrocuted;
    public ActorKnowledge idleMomentStart;
    public ActorKnowledge forceAaronOutOfApartment;
    public ActorKnowledge startFinalDialogWithCop;
    public ActorKnowledge confessPastToAaronConversation_part01;
    public ActorKnowledge confessPastToAaronConversation_part02;
    public ActorKnowledge idleMomentMentionedPast;
    public ActorKnowledge endIdleMoment;

    /// <summary>
    /// The properties in this group that GenerateCustomProperties creates are replaced with fresh
    /// instances on every InitializeScript, so any values set on them before initialization do not
    /// survive it.
    /// </summary>
    [Header("Actor Properties")]
    public ActorProperty aaronPreparedPlates;
    public ActorProperty aaronPreparedWater;
    public ActorProperty waitingForAaronInBed;
    public ActorProperty isHavingDinner;
    public ActorProperty isMakingLove;
    public ActorProperty askForSeat;
    public ActorProperty waitingForAaron;
    public ActorProperty waitForAaronToLeaveToiletTotal;
    public ActorProperty waitingToDance;
    public ActorProperty waitingToMakeLove;
    public ActorProperty seeAaronHideAndStayInClosetCoolDown;
    public ActorProperty isSpecialSongPlaying;
    public ActorProperty wifeIsTryingToRead;
    public ActorProperty isConfessingToAaron;

    /// <summary>
    /// GenerateCustomProperties does not recreate these properties. DoAttackedResult sets the state
    /// of isShot, isBeingBeatUp and isBeingStabbed, and InitializeScript rewrites
    /// tiredOfWaitingForCopArrival.total on every load.
    /// </summary>
    [Header("WIFE Story ActorProperty")]
    public ActorProperty aaronAskedForDinner;
    public ActorProperty waitingForBusyDoor;
    public ActorProperty waitingForActorInPath;
    public ActorProperty aaronInsideToilet;
    public ActorProperty aaronMentionedPregnancyBefore;
    public ActorProperty aaronOpenedPresent;
    public ActorProperty aaronSittingDownAtDinnerTable;
    public ActorProperty gotUpWhileWaitingToMakeLove;
    public ActorProperty aaronStartsEatingDinnerAlone;
    public ActorProperty aaronStoppedUsingVent;
    public ActorProperty aaronTorturedConfessWatch;
    public ActorProperty aaronTorturedGiveWatch;
    public ActorProperty aaronUpFromElectrocution;
    public ActorProperty aaronUsesSarahSeat;
    public ActorProperty bedroomChairTaken;
    public ActorProperty bedroomLightIsOn;
    public ActorProperty escortedWifeToApartment;
    public ActorProperty wantsToHideInBathroom;
    public ActorProperty copKnocksAtBathroomDoor;
    public ActorProperty foundTheWatchInTheWorld;
    public ActorProperty frontDoorOpenBeforeCop;
    public ActorProperty frontDoorOpenAfterCop;
    public ActorProperty heardCopRingDoorbell;
    public ActorProperty heardThunder;
    public ActorProperty hearVentBeingOpen;
    public ActorProperty hitBathroomLockedDoor;
    public ActorProperty idleMoment_End;
    public ActorProperty idleMoment_LeaveHouse;
    public ActorProperty isBeingBeatUp;
    public ActorProperty isBeingHandcuffed;
    public ActorProperty isAboutToBeMurdered;
    public ActorProperty isBeingStabbed;
    public ActorProperty isKnifeAttacked;
    public ActorProperty isKnifeAttackedCancelled;
    public ActorProperty isShot;
    public ActorProperty livingRoomLightIsOn;
    public ActorProperty playerStopWifeReadingLivingRoom;
    public ActorProperty playerStopWifeReadingBedroom;
    public ActorProperty makeLoveTimerEnd;
    public ActorProperty objectIsBusy;
    public ActorProperty readyToReasonWithCop;
    public ActorProperty readyToStartDancing;
    public ActorProperty realizeSpecialSongPlaying;
    public ActorProperty realizesPresentIsMissing;
    public ActorProperty seePresentOutsideDrawer;
    public ActorProperty seeAaronBeingHandcuffed;
    public ActorProperty aaronSuddenlyGivesWatchToCop;
    public ActorProperty seeAaronDying;
    public ActorProperty seeAaronHideAndStayInCloset;
    public ActorProperty seeAaronLeaveApartment;
    public ActorProperty aaronSaysHeIsTheKiller;
    public ActorProperty seeAaronPassOut;
    public ActorProperty seesAaronBeingElectrocuted;
    public ActorProperty seesAaronStabSelf;
    public ActorProperty seeBrokenFlower;
    public ActorProperty hearAaronUsingPhone;
    public ActorProperty startLongSequence;
    public ActorProperty startWifeStory;
    public ActorProperty startConclusionWithAaron;
    public ActorProperty suspectsAaronIsHome;
    public ActorProperty talkingWhileCopRangDoorbell;
    public ActorProperty tiredOfWaitingForCopArrival;
    public ActorProperty useBedroomLightSwitchSparks;
    public ActorProperty ventIsUnlocked;
    public ActorProperty waitingForThunderHeardThunder;
    public ActorProperty wasElectrocuted;
    public ActorProperty wantsToGetWater;
    public ActorProperty wantsToWelcomeAaron;
    public ActorProperty wifeDecidesToCancelDinner;
    public ActorProperty wifeLeaveHouseAfterCop;
    public ActorProperty wifeHasAaronInSight;
    public ActorProperty wifeIsDruggedOut;
    public ActorProperty wifeSeesAaronPutPillsOnFood;
    public ActorProperty wifeSeesCopInsideApartment;

    [Header("WIFE STORY Nodes")]
    public Story AaronElectrocutedStory;
    public Story AaronTorturedConfessWatchStory;
    public Story AaronTorturedGiveWatchStory;
    public Story PanicAtAaronStabSelfStory;
    public Story AnswerDoorStory;
    public Story AskAaronToLeaveBathroomStory;
    public Story AskAaronForWatchStory;
    public Story AskCopToWaitStory;
    public Story BelieveInRestartPresentStory;
    public Story BelieveInRestartSitDownStory;
    public Story BelieveInRestartThunderStory;
    public Story CallAaronForDinnerStory;
    public Story CancelDialogStory;
    public Story CancelHaveDinnerStory;
    public Story CloseFrontDoorStory;
    public Story ComplaintAboutDinnerStory;
    public Story ComplaintAboutPillsStory;
    public Story ComplaintChairBedroomStory;
    public Story ComplaintLightBedroomStory;
    public Story ComplaintLightLivingRoomStory;
    public Story ConclusionWithAaronStory;
    public Story ConfessedHerPastStory;
    public Story CryInBathroomStory;
    public Story LeaveHouseAfterCryStory;
    public Story DanceWithAaronStory;
    public Story DebugStory;
    public Story DinnerWithAaronStory;
    public Story DrinkGlassWaterStory;
    public Story EscapeApartmentStory;
    public Story FoundPastItemStory;
    public Story GetDruggedOutStory;
    public Story GetPresentStory;
    public Story GetInElevatorStory;
    public Story GivePresentToAaronStory;
    public Story GiveUpDancingStory;
    public Story GiveWatchToCopStory;
    public Story WifeFinalDialogWithCopStory;
    public Story GoToSleepStory;
    public Story GrabGlassWaterStory;
    public Story HappyWithPregnancyStory;
    public Story IdleStory;
    public Story IdleMomentsStory;
    public Story IdleMomentsCouchStory;
    public Story IdleMomentsEndStory;
    public Story IgnoreVentOpeningStory;
    public Story IsShotStory;
    public Story IsStabbedStory;
    public Story IsElectrocutedStory;
    public Story KnowsSheIsInnocentStory;
    public Story LeaveBathroomForCopStory;
    public Story LeaveTheHouseStory;
    public Story LeaveTheHouseAfterCopStory;
    public Story LookForAaronStory;
    public Story MakeLoveWithAaronStory;
    public Story MissingPresentDrawerStory;
    public Story MissingPresentTalkAaronStory;
    public Story MissingPresentWorldStory;
    public Story PanicAtAaronDeadStory;
    public Story PanicAtAaronHandcuffedStory;
    public Story ReactToAaronGivingCopTheWatchStory;
    public Story PanicAtBeingHandcuffedStory;
    public Story PanicAtBeingMurderedStory;
    public Story PassOutFromWoundsStory;
    public Story PrepareDinnerStory;
    public Story PrepareToDanceWithAaronStory;
    public Story ReactToAaronDruggedOutStory;
    public Story ReactToAaronInBathroomStory;
    public Story ReactToAaronInClosetStory;
    public Story ReactToBrokenFlowerStory;
    public Story ReactToAaronUsingPhoneStory;
    public Story ReactToCopInsideStory;
    public Story ReactToCopOutsideStory;
    public Story ReactToDoorbellStory;
    public Story ReactToLightSwitchStory;
    public Story ReactToMusicStory;
    public Story ReactToOpeningVentStory;
    public Story ReactToThunderStory;
    public Story ReactToBusyDoorStory;
    public Story ReactToActorInPathStory;
    public Story ReadInBedroomStory;
    public Story ReadInLivingRoomStory;
    public Story ReasonWithCopStory;
    public Story RelaxInLivingRoomStory;
    public Story ReturnToApartmentStory;
    public Story ForceAaronOutStory;
    public Story WatchAaronConfessStory;
    public Story WaitAaronLeaveToiletStory;
    public Story WaitForAaronToGetUpStory;
    public Story WaitForCopArrivalStory;
    public Story WaitForObjectStory;
    public Story WaitForThunderStory;
    public Story WaitInBathroomStory;
    public Story WaitingForRestartProofStory;
    public Story WaitingToMakeLoveStory;
    public Story WelcomeAaronStory;
    public Story WhereYouGoingStory;
    public Story WhyLeavingApartmentStory;
    public Story ReactToAaronFindingHeIsTheKillerStory;
    public Story LongSequenceStory;
    public Story KnifeAttackedStory;

    /// <summary>
    /// ResetCustomScriptVariables clears these references and the two float totals on each
    /// initialization.
    /// </summary>
    [Header("Custom Properties")]
    public Transform objectWithPills;
    public Transform currrentWaitObject;
    public Transform currentBusyDoorTrigger;
    public Obj_Properties_Class currentBusyDoorProperties;
    public Obj_Properties_Class selectedGlassWaterObj;
    public Obj_Properties_Class currentVentBeingOpen;
    /// <summary>
    /// ResetCustomScriptVariables does not touch this value, so it keeps its value across
    /// initializations.
    /// </summary>
    public int wifeReact_RelaxedSigh_SetTotals;
    public float eatMealWaitingTotal;

    /// <summary>
    /// Set back to 0 on each initialization.
    /// </summary>
    private int selectedWaitForThunderLineIndex;
    /// <summary>
    /// Cleared to null on each initialization, together with the other scratch references.
    /// </summary>
    private actorDialog reactToAaronUsingPhoneDialog;
    /// <summary>
    /// Zeroed on each initialization, together with eatMealWaitingTotal.
    /// </summary>
    public float readWaitingTotal;

    /// <summary>
    /// Rebuilds the five reaction-line pools that GetAvailableScriptFromWifeRandomLines draws from.
    /// Each pool is wrapped from one of the dialog manager's dialogs, so lines removed during a run
    /// are restored here.
    /// </summary>
    private void ResetWifeRandomLines()
    {
        // The list is cleared first so repeated resets do not stack extra pools. The lookup stops
        // at the first pool with a matching name, so a duplicate pool would never be drawn from.
        allAvailableReactionDialogues.Clear();
        allAvailableReactionDialogues.Add(new WifeRandomReactionDialog(manager.dialogManager.relaxedWifeRandom, manager));
        allAvailableReactionDialogues.Add(new WifeRandomReactionDialog(manager.dialogManager.randomReactions_livingSameDay, manager));
        allAvailableReactionDialogues.Add(new WifeRandomReactionDialog(manager.dialogManager.randomReactions_heardAboutCop, manager));
        allAvailableReactionDialogues.Add(new WifeRandomReactionDialog(manager.dialogManager.randomReactions_knowsSheIsAccusedOfMurder, manager));
        allAvailableReactionDialogues.Add(new WifeRandomReactionDialog(manager.dialogManager.randomReactions_aaronMentionedHerPast, manager));
        // The pools are matched by dialog name, the same key the draw method uses.
        foreach (WifeRandomReactionDialog wifeRandomReactionDialog in this.allAvailableReactionDialogues)
        {
            if (wifeRandomReactionDialog.selectedDialogName == manager.dialogManager.relaxedWifeRandom.dialogName)
            {
                // The relaxed pool starts without its fourth entry, so that line is never returned
                // by a random draw. This requires that pool to hold at least four lines, or
                // RemoveAt throws.
                wifeRandomReactionDialog.availableLines.RemoveAt(3);
            }
        }
    }

    /// <summary>
    /// Returns a line from the pool whose name matches selectedDialog and removes it, so the same
    /// line is not drawn again until ResetWifeRandomLines runs. For example, a pool holding [4, 7,
    /// 9] that draws index 1 returns 7 and leaves [4, 9].
    /// </summary>
    public int GetAvailableScriptFromWifeRandomLines(actorDialog selectedDialog)
    {
        // 999 is the result when no line can be given: either the pool is exhausted or no pool
        // matches the name.
        int result = 999;
        // Records whether a pool with a matching name was found, so a missing dialog can be told
        // apart from an empty pool.
        bool flag = false;
        foreach (WifeRandomReactionDialog wifeRandomReactionDialog in this.allAvailableReactionDialogues)
        {
            if (wifeRandomReactionDialog.selectedDialogName == selectedDialog.dialogName)
            {
                if (wifeRandomReactionDialog.availableLines.Count > 0)
                {
                    // The index comes from UnityEngine.Random's integer Range with Count - 1 as
                    // the upper bound. With a single line left this is Range(0, 0), which yields
                    // 0.
                    int index = UnityEngine.Random.Range(0, wifeRandomReactionDialog.availableLines.Count - 1);
                    result = wifeRandomReactionDialog.availableLines[index];
                    // Removing the drawn entry is what keeps the draws free of repeats, and it
                    // also shrinks the pool toward the empty case that returns 999.
                    wifeRandomReactionDialog.availableLines.RemoveAt(index);
                }
                // The name matched, so an empty pool returns 999 without logging an error; only an
                // unknown dialog name is logged.
                flag = true;
                break;
            }
        }
        // Only an unknown dialog name logs an error. The caller still receives 999 in that case.
        if (!flag)
        {
            Debug.LogError("GetAvailableScriptFromWifeRandomLines(" + selectedDialog.dialogName + ") ERROR: Dialog was not found!");
        }
        return result;
    }

    /// <summary>
    /// Clears the per-run scratch state: the held objects, the dinner object tracking, both timers,
    /// the thunder line index and the reaction-line pools. InitializeScript calls it after
    /// GenerateCustomProperties.
    /// </summary>
    private void ResetCustomScriptVariables()
    {
        this.objectWithPills = null;
        this.currrentWaitObject = null;
        // dinnerObjectsManagement is reset in place rather than set to null, so it must already
        // exist when this runs.
        this.dinnerObjectsManagement.Reset();
        this.selectedGlassWaterObj = null;
        this.currentVentBeingOpen = null;
        this.currentBusyDoorTrigger = null;
        this.currentBusyDoorProperties = null;
        this.reactToAaronUsingPhoneDialog = null;
        this.readWaitingTotal = 0f;
        this.eatMealWaitingTotal = 0f;
        // The random-line pools are refilled here, which makes every line drawable again.
        this.ResetWifeRandomLines();
        this.selectedWaitForThunderLineIndex = 0;
    }

    /// <summary>
    /// Clears the wife's custom property collection, then creates a fresh ActorProperty for each
    /// named property, passing that collection to each constructor. Clearing first means repeated
    /// calls start from an empty collection.
    /// </summary>
    public void GenerateCustomProperties()
    {
        // This must run before any of the properties below are created, so the new instances are
        // not cleared away afterwards.
        this.playerProperties.customProperties.Clear();
        this.aaronPreparedPlates = new ActorProperty("aaronPreparedPlates", this.playerProperties.customProperties);
        this.aaronPreparedWater = new ActorProperty("aaronPreparedWater", this.playerProperties.customProperties);
        this.waitingForAaronInBed = new ActorProperty("waitingForAaronInBed", this.playerProperties.customProperties);
        this.isHavingDinner = new ActorProperty("isHavingDinner", this.playerProperties.customProperties);
        this.askForSeat = new ActorProperty("askForSeat", this.playerProperties.customProperties);
        this.waitingForAaron = new ActorProperty("waitingForAaron", this.playerProperties.customProperties);
        this.waitForAaronToLeaveToiletTotal = new ActorProperty("waitForAaronToLeaveToiletTotal", this.playerProperties.customProperties);
        this.waitingToDance = new ActorProperty("waitingToDance", this.playerProperties.customProperties);
        this.waitingToMakeLove = new ActorProperty("waitingToMakeLove", this.playerProperties.customProperties);
        this.seeAaronHideAndStayInClosetCoolDown = new ActorProperty("seeAaronHideAndStayInClosetCoolDown", this.playerProperties.customProperties);
        this.isSpecialSongPlaying = new ActorProperty("isSpecialSongPlaying", this.playerProperties.customProperties);
        this.wifeIsTryingToRead = new ActorProperty("wifeIsTryingToRead", this.playerProperties.customProperties);
    }

    /// <summary>
    /// Entry point on a scene load. It binds references on a NewLocation load, then on every load
    /// type rebuilds the custom properties, clears scratch state and sets the cop-arrival
    /// threshold.
    /// </summary>
    public void InitializeScript(SceneLoadType sceneLoadType)
    {
        // Other load types skip these lookups and keep the references from the last NewLocation
        // load.
        if (sceneLoadType == SceneLoadType.NewLocation)
        {
            // The manager is found through the object tagged PlayerInputReader, and both wife
            // components through the object named ACTOR_WIFE.
            this.manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
            this.playerInteractions = GameObject.Find("ACTOR_WIFE").GetComponent<Player_Interactions>();
            this.playerProperties = GameObject.Find("ACTOR_WIFE").GetComponent<Player_Properties>();
        }
        // Runs before ResetCustomScriptVariables, so the properties exist before the scratch state
        // is reset.
        this.GenerateCustomProperties();
        this.ResetCustomScriptVariables();
        // tiredOfWaitingForCopArrival is not among the properties recreated above, so this object
        // must already exist. Its total is rewritten to 30 on every initialization.
        this.tiredOfWaitingForCopArrival.total = 30f;
    }

    /// <summary>
    /// Maps a damage type to the wife's reaction. A shot or a beating of at least 3 damage grants
    /// isKilledByCop and sets a state flag. A stab only sets isBeingStabbed. Suffocation only logs
    /// an error, and any other type does nothing.
    /// </summary>
    public void DoAttackedResult(Player_Properties.DamageType typeOfAttack)
    {
        switch (typeOfAttack)
        {
            case Player_Properties.DamageType.IsShot:
                // The emotion line and the breathing state are stopped before the animation check,
                // so they stop even in the handcuffed case that sets nothing else.
                this.playerProperties.StopActorEmotionLine();
                this.playerProperties.StopActorEmotionalState(EmotionalState.Breathing);
                // While the handcuffed accidental-death reaction animation is active, a shot
                // neither sets isShot nor grants isKilledByCop.
                if (this.playerInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.Reaction_MakeWifeDeathAccidental_Handcuffed_Wife)
                {
                    this.isShot.state = true;
                    this.manager.knowledgeInteractions.GetKnowledge(this.isKilledByCop);
                    return;
                }
                // This break is reached only in the handcuffed case above.
                break;
            case Player_Properties.DamageType.IsBeatUp:
                // The threshold is inclusive: for example, damage 2.5 leaves everything unchanged,
                // while damage 3 stops the current emotional state, grants isKilledByCop and sets
                // isBeingBeatUp.
                if (this.playerProperties.damage >= 3f)
                {
                    this.playerProperties.StopActorEmotionalState(this.playerProperties.activeActorEmotionalState.emotionalState);
                    this.manager.knowledgeInteractions.GetKnowledge(this.isKilledByCop);
                    this.isBeingBeatUp.state = true;
                    return;
                }
                break;
            case Player_Properties.DamageType.IsStabbed:
                // A stab sets only the state flag; unlike the shot and beat-up cases, it grants no
                // knowledge and stops no emotional state.
                this.isBeingStabbed.state = true;
                return;
            case Player_Properties.DamageType.IsSuffocated:
                // Suffocation is logged as an error and otherwise ignored.
                Utilities.LogError("WIFE IsSuffocated! This should never happen!");
                break;
        }
    }

    /// <summary>
    /// Unity calls this every frame.
    /// </summary>
    public void Update()
    {
        // A null playerProperties means no NewLocation initialization has run yet. manager is
        // bound in the same step, so it is set whenever this check passes. Paused worlds and an
        // inactive actor skip all per-frame logic.
        if (this.playerProperties != null && this.playerProperties.currentActorContent.isActive && !this.manager.worldInteractions.worldIsPaused)
        {
            // Property processing runs before knowledge processing within each frame.
            this.ActorPropertyManager();
            this.ActorKnowledgeManager();
        }
    }
}
