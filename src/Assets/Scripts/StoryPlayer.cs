/*
 * Runs the player's side of a looping-day story. It holds the player's knowledge flags, per-loop
 * properties and story nodes, and checks the world every frame to raise or clear those flags. It
 * also runs the player's story tasks one step per call and ends and restarts the day.
 * InitializeScript caches the manager and player components and rebuilds the custom properties;
 * BuildActorKnowledge and BuildActorTrophyList create knowledge entries in a list the caller
 * supplies and sort it by name. Update calls ActorKnowledgeManager each frame while the player
 * content is active, and that method, DoAttackedResult and several task steps call EndDayResult
 * when a loop ends. EndDayResult settles the final ending, sets isRestarting and starts
 * EndDayCoroutine, which waits for the camera and ragdoll; then RestartDay records the result and
 * saves, and DefineNewSceneAndSequence chooses the next scene and timeline sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Story_Player : MonoBehaviour
{
    //Get specific Components
    Manager manager;
    /// <summary>
    /// These references are cached only by InitializeScript during a MainMenuToCutscene load; every
    /// other method here uses them without a null check, except Update, which tests
    /// playerProperties first.
    /// </summary>
    Player_Navigation playerNavigation;
    Player_Interactions playerInteractions;
    Player_Properties playerProperties;
  

    #region Custom Variables

    /// <summary>
    /// Per-loop flags for the player. GenerateCustomProperties replaces all eleven of them with new
    /// ActorProperty instances, so whatever they held before InitializeScript is discarded.
    /// </summary>
    [Header("MISC")]
    public ActorProperty onThePhone;
    public ActorProperty onThePhoneWithCarla;
    public ActorProperty gettingUpHandcuffed;
    public ActorProperty noMoreFastTravel;
    /// <summary>
    /// State means the player stands in the closet with its door closed, recomputed each Apartment
    /// frame. The total is reused as a timer in world-delta units that counts how long the player
    /// has stayed hidden and still; reaching 5 or 10 sets willWaitInCloset.
    /// </summary>
    public ActorProperty hiddenInCloset;
    public ActorProperty isSleeping;
    /// <summary>
    /// Both restart timers are recreated by GenerateCustomProperties and then given a total of 10
    /// in InitializeScript. When either state is true, EndDayResult turns an exit, out-of-time or
    /// self-shot ending into the betray or lie ending, and betray wins if both are set.
    /// </summary>
    public ActorProperty restartLieWifeTimer;
    public ActorProperty restartBetrayWifeTimer;
    /// <summary>
    /// Set once world time reaches 595 so the loop-end music sting plays a single time;
    /// EndDayResult stops that sting for every ending except running out of time.
    /// </summary>
    public ActorProperty startEndDayResultSting;
    /// <summary>
    /// Set by EndDayResult. The end-of-day triggers in ActorKnowledgeManager check it so a loop
    /// that is already ending is not ended a second time, and while it is true the player is kept
    /// busy.
    /// </summary>
    public ActorProperty isRestarting;
    public ActorProperty tutorial_FoundKeys;

    /// <summary>
    /// One restart entry per way a loop can end. RestartDay sets the chosen one's state and adds
    /// one to its total, and restartDay itself is counted on each restart, so each total counts how
    /// often that ending has been reached.
    /// </summary>
    [Header("Restart Variables")]
    public ActorKnowledge restartDay;
    public ActorKnowledge restartDrugged;
    public ActorKnowledge restartExitApartment;
    public ActorKnowledge restartExitApartmentAlone;
    public ActorKnowledge restartElectrocuted;
    public ActorKnowledge restartOutOfTime;
    public ActorKnowledge restartBeatUp;
    public ActorKnowledge restartSuffocated;
    public ActorKnowledge restartHeadButted;
    public ActorKnowledge restartShotHimself;
    public ActorKnowledge restartShotByWife;
    public ActorKnowledge restartShotByCop;
    public ActorKnowledge restartForgetEverything;
    public ActorKnowledge restartRedeemedAll;
    public ActorKnowledge restartFlashbackOffice;
    public ActorKnowledge restartExitOffice;
    public ActorKnowledge restartBeAlone;
    public ActorKnowledge restartBackToReality;
    public ActorKnowledge restartIdleMoment;
    public ActorKnowledge restartBetrayWife;
    public ActorKnowledge restartConfessWife;
    public ActorKnowledge restartLieWife;

    /// <summary>
    /// Story knowledge for the player. BuildActorKnowledge creates these entries in the list it is
    /// given and sorts that list by name; many are read here to pick guide hints, reactions and
    /// prove-restart dialogs.
    /// </summary>
    [Header("KNOWLEDGE:")]
    [Header("STORY")]
    public ActorKnowledge triedLockedFrontDoor;
    public ActorKnowledge knowsAboutRestart;
    public ActorKnowledge knowsAboutCop;
    public ActorKnowledge knowsAboutPast;
    public ActorKnowledge knowsAboutDinner;
    public ActorKnowledge knowsRestartExitApartment;

    /// <summary>
    /// RestartDay copies the three ring states into storedOuterRingState, storedMiddleRingState and
    /// storedInnerRingState before a full progress reset clears them.
    /// </summary>
    [Header("Rings")]
    public ActorKnowledge setInnerRing;
    public ActorKnowledge setMiddleRing;
    public ActorKnowledge setOuterRing;

    /// <summary>
    /// Each guide's total is a per-restart counter kept in DoGetHome. It rises on every restart
    /// whose conditions match, the guide dialog is queued when it reaches its trigger count, and
    /// ResetValues is called at a later count.
    /// </summary>
    [Header("Guides")]
    public ActorKnowledge guideInsistAboutTheWatch;
    public ActorKnowledge guideInterrogateCop;
    public ActorKnowledge guideCopVersionEvents;
    public ActorKnowledge guideLearnAboutCarla;
    public ActorKnowledge guideProveSarahInnocence;
    public ActorKnowledge guideCallCarla;
    public ActorKnowledge guideNanny;

    [Header("Watch")]
    public ActorKnowledge knowsAboutWatch;
    public ActorKnowledge knowsAboutSellingWatch;
    public ActorKnowledge aaronKeepsInsistingAboutWatch;
    public ActorKnowledge foundTheWatch;
    public ActorKnowledge lookedAtPocketWatch;
    public ActorKnowledge knowsAndFoundAboutTheWatch;

    [Header("Pregnancy")]
    public ActorKnowledge knowsAboutPregnancy;

    [Header("Polaroid")]
    public ActorKnowledge playerHasPolaroid;
    public ActorKnowledge sawPolaroidDate;

    [Header("Present")]
    public ActorKnowledge knowsAboutBabyClothes;

    [Header("Tara - Mother")]
    public ActorKnowledge observedBabyClothes;
    public ActorKnowledge knowsMotherName;
    public ActorKnowledge heardAboutNannyName;

    [Header("Actions")]
    [Header("Actions - Wife")]
    public ActorKnowledge madeLoveWithSarah;
    public ActorKnowledge sawSarahDie;
    public ActorKnowledge sawSarahBeingHandcuffed;
    public ActorKnowledge warningAboutStabbingWife;
    public ActorKnowledge triedToStabSarah;
    public ActorKnowledge stabbedSarah;
    public ActorKnowledge kissedBySarah;
    public ActorKnowledge druggedWife;
    public ActorKnowledge druggedWifeWithDinner;
    public ActorKnowledge provedSarahInnocenceOnce;
    public ActorKnowledge explainedCopMotivationsOnce;
    public ActorKnowledge explainedAboutCopAndSarahFatherOnce;
    [Header("Actions - Cop")]
    public ActorKnowledge sawCopBreakingIn;
    public ActorKnowledge handcuffedByCop;
    public ActorKnowledge shotCop;
    public ActorKnowledge stabbedCop;
    public ActorKnowledge killedAllActors;
    public ActorKnowledge stabbedSelf;
    public ActorKnowledge shotSelf;
    public ActorKnowledge knifeAttackFail;

    [Header("Actions - Abraham")]
    public ActorKnowledge stabbedAbraham;
    [Header("Actions - Player")]
    public ActorKnowledge commitedSuicide;
    public ActorKnowledge wentToSleep;
    public ActorKnowledge usedRadioOnce;
    public ActorKnowledge usedPillsOnMugOnce;
    public ActorKnowledge redeemedAll;
    [Header("Actions - Electrocuted")]
    public ActorKnowledge usedSwitchOnce;
    public ActorKnowledge sawWifeUseSwitchOnce;
    public ActorKnowledge electrocutedWife;
    public ActorKnowledge electrocutedHimself;
    public ActorKnowledge electrocutedCop;
    public ActorKnowledge survivedElectrocution;

    [Header("SARAH STORY")]
    public ActorKnowledge heardConfession;
    public ActorKnowledge canProveSarahInnocence;
    public ActorKnowledge knowsAboutCopAndSarahFather;
    public ActorKnowledge knowsSarahWantToDance;
    public ActorKnowledge knowsAboutBookOnMeditations;
    public ActorKnowledge learnedAboutBookQuote;

    [Header("AARON STORY")]
    public ActorKnowledge livedOfficeFlashback;
    public ActorKnowledge knowsAboutNannyAffair;
    public ActorKnowledge knowsAboutBrother;
    public ActorKnowledge knowsAboutMonster;
    public ActorKnowledge knowsSarahBrotherIsKiller;
    public ActorKnowledge knowsAaronIsKiller;
    public ActorKnowledge confessedMurderToWife;
    public ActorKnowledge confessedMurderToCop;

    [Header("ABRAHAM STORY")]
    public ActorKnowledge metAbraham;
    public ActorKnowledge killedAbraham;

    [Header("COP STORY")]
    public ActorKnowledge knowsCopMurderVersion;
    public ActorKnowledge knowsCopMotivations;

    [Header("CARLA STORY")]
    public ActorKnowledge knowsAboutCarla;
    public ActorKnowledge knowsAboutCancer;
    public ActorKnowledge gotCarlaToHelp;
    public ActorKnowledge carlaHasHelped;

    /// <summary>
    /// Trophy entries created by BuildActorTrophyList. This file grants some of them through
    /// GetKnowledge from RestartDay, EndDayResult and TriggerTrophyPaintingKnowledge.
    /// </summary>
    [Header("ACHIEVEMENTS")]
    public ActorKnowledge trophyPaintingBedroom_01;
    public ActorKnowledge trophyPaintingBedroom_02;
    public ActorKnowledge trophyPaintingBedroom_03;
    public ActorKnowledge trophyPaintingLivingRoom_01;
    public ActorKnowledge trophyPaintingLivingRoom_02;
    public ActorKnowledge trophyPaintingLivingRoom_03;
    public ActorKnowledge trophyPaintingLivingRoom_04;
    public ActorKnowledge trophyPaintingKitchen_01;
    public ActorKnowledge trophyPaintingKitchen_02;
    public ActorKnowledge trophyPaintingKitchen_03;
    public ActorKnowledge trophyForgetEverything;
    public ActorKnowledge trophyBackToReality;
    public ActorKnowledge trophyBeAlone;
    public ActorKnowledge trophyLoopEndConfessWife;
    public ActorKnowledge trophyLoopEndBetrayWife;
    public ActorKnowledge trophyLoopEndMakeLove;
    public ActorKnowledge trophyPaintingBedroom;
    public ActorKnowledge trophyPaintingLivingRoom;
    public ActorKnowledge trophyPaintingKitchen;
    public ActorKnowledge trophyWaterPlant;
    public ActorKnowledge trophyIdleMoment;
    public ActorKnowledge trophyGrowAllFlowers;

    [Header("RESTART")]
    public ActorKnowledge knowsAboutStorm;
    public ActorKnowledge provedRestart;
    public ActorKnowledge provedRestartPresent;
    public ActorKnowledge provedRestartWeather;
    public ActorKnowledge provedRestartWatch;

    /// <summary>
    /// Granted alongside the matching restart entry: lie, confess and betray in EndDayResult,
    /// be-alone in DoBeAlone.
    /// </summary>
    [Header("ENDINGS")]
    public ActorKnowledge endBeAlone;
    public ActorKnowledge endBetrayWife;
    public ActorKnowledge endConfessWife;
    public ActorKnowledge endLieWife;

    [Header("MISC")]
    public ActorKnowledge reactToBoltLock;
    public ActorKnowledge apartmentAloneCreditsComplete;

    /// <summary>
    /// Story flags that ActorKnowledgeManager and the task steps raise and clear. Several come in
    /// pairs where one method raises the flag and the task it leads to clears it again, such as
    /// wantsToWakeUp with DoWakeUp and stopWaitingForCop with DoStopWaitingForCop.
    /// GenerateCustomProperties does not recreate these.
    /// </summary>
    [Header("PLAYER Story ActorProperty")]
    public ActorProperty aaronCloseEnoughToDance;
    public ActorProperty dancingWasInterrupted;
    public ActorProperty interruptedWaitingForThunder;
    public ActorProperty killedCopAndSarahIsDead;
    public ActorProperty playerIsDruggedOut;
    public ActorProperty recoveredFromElectrocution;
    public ActorProperty sawSarahBeingElectrocuted;
    public ActorProperty sawSarahMurderedByCop;
    public ActorProperty startElevatorStory;
    public ActorProperty startElevatorAloneStory;
    public ActorProperty startExitApartmentAloneStory;
    public ActorProperty startFinalDialogWithCop;
    public ActorProperty startFirstDayInsideStory;
    public ActorProperty startFirstDayInsideAloneStory;
    public ActorProperty startFirstDayAloneStory;
    public ActorProperty startFirstDayStory;
    public ActorProperty startGetHomeStory;
    public ActorProperty startForgetEverythingStory;
    public ActorProperty wantsToWakeUp;
    public ActorProperty stopWaitingForCop;
    public ActorProperty willWaitInCloset;
    public ActorProperty wontFallAsleep;
    public ActorProperty showBabyClothesCopRedeemed;
    public ActorProperty showBabyClothesToCopWasInterrupted;
    public ActorProperty idleMoment_Interrupt;
    public ActorProperty idleMoment_PrepareToLeaveHouse;
    public ActorProperty knifeAttackWife;
    public ActorProperty knifeAttackWifeWasInterrupted;
    public ActorProperty knifeAttackWifeGiveUp;
    public ActorProperty inStress;

    /// <summary>
    /// Story nodes the player can run. ActorKnowledgeManager compares them with the player's
    /// currentStory and reads their isStarted flags to decide interruptions, end-of-day exemptions
    /// and input handling.
    /// </summary>
    [Header("PLAYER STORY Nodes")]
    public Story ShowBabyClothesCopRedeemedStory;
    public Story AaronFindsHeIsTheKillerStory;
    public Story ElevatorAloneStartStory;
    public Story ElevatorStartStory;
    public Story ExitApartmentAloneStory;
    public Story BeAloneStory;
    public Story DanceWithSarahStory;
    public Story WaitForCopStory;
    public Story FallAsleepStory;
    public Story FinalDialogWithCopStory;
    public Story FindAboutRestartStory;
    public Story FirstDayInsideStory;
    public Story FirstDayInsideAloneStory;
    public Story FirstDayAloneStory;
    public Story FirstDayStory;
    public Story ForgetEverythingStory;
    public Story GetHomeStory;
    public Story IdleStory;
    public Story SetupKnifeAttackStory;
    public Story KnifeAttackWifeStory;
    public Story CancelKnifeAttackWifeStory;
    public Story GiveUpKnifeAttackWifeStory;
    public Story NotFallAsleepStory;
    public Story PanicAtSarahElectrocutedStory;
    public Story PanicAtSarahMurderedStory;
    public Story ReactAtDeadCopStory;
    public Story RecoverFromElectrocutionStory;
    public Story WaitInClosetStory;
    public Story WakeUpStory;
    public Story PlayerGetDruggedOutStory;
    public Story IdleMomentsReactStory;
    public Story IdleMomentsLeaveHouseStory;
    public Story IdleMomentsInterruptStory;


    #endregion

    #region Misc -> Variables

    /// <summary>
    /// The object last chosen in ProveRestart. Items in proveRestartItemsList select the repeat
    /// variant of the fallback dialog there; ResetCustomVariables clears both.
    /// </summary>
    public Transform currentProveRestartItem;
    public List<Transform> proveRestartItemsList = new List<Transform>();

    public string informerInputID;
    /// <summary>
    /// ExecuteSelectedContactListNumber dials from the Phone_Interactions reached through this
    /// object's Obj_Properties_Class, so it must be set before a contact is chosen. contactList is
    /// emptied by both ResetCustomVariables and ResetAllProgress.
    /// </summary>
    public Transform displayContactListPhone;
    public List<Phone_Manager.Contact> contactList;
    /// <summary>
    /// Must be set before DoAttackedResult handles IsShot, because its shooter picks the ending;
    /// ResetCustomVariables sets it back to null.
    /// </summary>
    public Manager.GunShot gunShot;
    public Transform closestBedTarget;
    /// <summary>
    /// Chosen in DoSetupKnifeAttack and read by DoKnifeAttackWife to find the spot the wife has to
    /// reach.
    /// </summary>
    public Floor_Reference targetKnifeAttackWaypoint;
    /// <summary>
    /// The ending EndDayResult settled on, after the betray and lie timer overrides have been
    /// applied.
    /// </summary>
    public ActorKnowledge restartSelectedKnowledge;

    #endregion

    #region Misc -> Bools

    /// <summary>
    /// Set by FirstDayWorldSetup and cleared by InitializeScript. While it is true,
    /// ActorKnowledgeManager starts the first-day-inside story as soon as the key-door intro
    /// animation is no longer the player's active animation.
    /// </summary>
    public bool introUsingKeyLockOnDoor;
    /// <summary>
    /// Copies of the ring knowledge taken by RestartDay just before ResetAllProgress, so the ring
    /// settings outlive a full progress wipe.
    /// </summary>
    public bool storedOuterRingState;
    public bool storedMiddleRingState;
    public bool storedInnerRingState;
    /// <summary>
    /// Set in DoElevatorStart unless the last restart was forget-everything. While it is true,
    /// Update keeps the tutorial display refreshed and shows its canvas outside cutscenes and the
    /// main menu.
    /// </summary>
    public bool inTutorialMode;
    /// <summary>
    /// While true, ActorKnowledgeManager waits for the elevator door of the current apartment scene
    /// to close, then turns the shadow plane's actor off and clears this flag.
    /// </summary>
    public bool introClosingElevatorDoors;

    #endregion

    /// <summary>
    /// Empties the per-loop lists and drops references to objects found during the last loop.
    /// contactList is cleared in place, so it has to exist already.
    /// </summary>
    public void ResetCustomVariables()
    {
        //List
        proveRestartItemsList.Clear();
        contactList.Clear();

        //Generic
        gunShot = null;
        closestBedTarget = null;
        currentProveRestartItem = null;
        targetKnifeAttackWaypoint = null;
    }

    /// <summary>
    /// The component lookups run only for a MainMenuToCutscene load; other load types reuse the
    /// references cached then. The first call must therefore be of that type, or playerProperties
    /// is still null when GenerateCustomProperties uses it.
    /// </summary>
    public void InitializeScript(SceneLoadType sceneLoadType)
    {
        if (sceneLoadType == SceneLoadType.MainMenuToCutscene)
        {
            manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
            GameObject player = GameObject.Find("ACTOR_PLAYER");
            playerNavigation = player.GetComponent<Player_Navigation>();
            playerInteractions = player.GetComponent<Player_Interactions>();
            playerProperties = player.GetComponent<Player_Properties>();
        }

        // GenerateCustomProperties replaces the two timer objects, so their totals must be set
        // after it; set before it, they would land on the discarded instances.
        GenerateCustomProperties();
        ResetCustomVariables();

        restartLieWifeTimer.total = 10f;
        restartBetrayWifeTimer.total = 10f;

        introUsingKeyLockOnDoor = false;
    }

    /// <summary>
    /// Clears the player's customProperties list and builds eleven fresh ActorProperty objects
    /// against it, so each call throws away the previous values of these flags.
    /// </summary>
    public void GenerateCustomProperties()
    {
        playerProperties.customProperties.Clear();

        onThePhone = new ActorProperty("onThePhone", playerProperties.customProperties);
        onThePhoneWithCarla = new ActorProperty("onThePhoneWithCarla", playerProperties.customProperties);
        gettingUpHandcuffed = new ActorProperty("gettingUpHandcuffed", playerProperties.customProperties);
        noMoreFastTravel = new ActorProperty("noMoreFastTravel", playerProperties.customProperties);
        hiddenInCloset = new ActorProperty("hiddenInCloset", playerProperties.customProperties);
        isSleeping = new ActorProperty("isSleeping", playerProperties.customProperties);
        restartLieWifeTimer = new ActorProperty("restartLieWifeTimer", playerProperties.customProperties);
        restartBetrayWifeTimer = new ActorProperty("restartBetrayWifeTimer", playerProperties.customProperties);
        startEndDayResultSting = new ActorProperty("startEndDayResultSting", playerProperties.customProperties);
        isRestarting = new ActorProperty("isRestarting", playerProperties.customProperties);
        tutorial_FoundKeys = new ActorProperty("tutorial_FoundKeys", playerProperties.customProperties);
    }
    /// <summary>
    /// Appends the trophy entries to the given list and then sorts the whole list by name,
    /// including entries already in it. string.Compare with two strings is culture-aware, so the
    /// order follows the current culture's alphabet rather than raw character codes.
    /// </summary>
    public void BuildActorTrophyList(List<ActorKnowledge> knowledgeList)
    {
        //PAINTING
        trophyPaintingBedroom_01 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingBedroom_01", 0, knowledgeList);
        trophyPaintingBedroom_02 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingBedroom_02", 0, knowledgeList);
        trophyPaintingBedroom_03 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingBedroom_03", 0, knowledgeList);
        trophyPaintingLivingRoom_01 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingLivingRoom_01", 0, knowledgeList);
        trophyPaintingLivingRoom_02 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingLivingRoom_02", 0, knowledgeList);
        trophyPaintingLivingRoom_03 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingLivingRoom_03", 0, knowledgeList);
        trophyPaintingLivingRoom_04 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingLivingRoom_04", 0, knowledgeList);
        trophyPaintingKitchen_01 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingKitchen_01", 0, knowledgeList);
        trophyPaintingKitchen_02 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingKitchen_02", 0, knowledgeList);
        trophyPaintingKitchen_03 = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingKitchen_03", 0, knowledgeList);

        trophyForgetEverything = new ActorKnowledge(KnowledgeType.Trophy, "trophyForgetEverything", 80, knowledgeList);
        trophyBackToReality = new ActorKnowledge(KnowledgeType.Trophy, "trophyBackToReality", 80, knowledgeList);
        trophyBeAlone = new ActorKnowledge(KnowledgeType.Trophy, "trophyBeAlone", 80, knowledgeList);
        trophyLoopEndConfessWife = new ActorKnowledge(KnowledgeType.Trophy, "trophyLoopEndConfessWife", 80, knowledgeList);
        trophyLoopEndBetrayWife = new ActorKnowledge(KnowledgeType.Trophy, "trophyLoopEndBetrayWife", 80, knowledgeList);
        trophyLoopEndMakeLove = new ActorKnowledge(KnowledgeType.Trophy, "trophyLoopEndMakeLove", 80, knowledgeList);
        trophyPaintingBedroom = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingBedroom", 80, knowledgeList);
        trophyPaintingLivingRoom = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingLivingRoom", 80, knowledgeList);
        trophyPaintingKitchen = new ActorKnowledge(KnowledgeType.Trophy, "trophyPaintingKitchen", 80, knowledgeList);
        trophyWaterPlant = new ActorKnowledge(KnowledgeType.Trophy, "trophyWaterPlant", 80, knowledgeList);
        trophyIdleMoment = new ActorKnowledge(KnowledgeType.Trophy, "trophyIdleMoment", 100, knowledgeList);
        trophyGrowAllFlowers = new ActorKnowledge(KnowledgeType.Trophy, "trophyGrowAllFlowers", 100, knowledgeList);

        knowledgeList.Sort((x, y) => string.Compare(x.name, y.name));
    }
    /// <summary>
    /// Fills the given list with the player's story knowledge, then with the restart entries, and
    /// finally sorts the list by name. The restart entries are built from a KnowledgeType instead
    /// of a name string, so the sort and the restart logs rely on whatever name ActorKnowledge
    /// gives them.
    /// </summary>
    public void BuildActorKnowledge(List<ActorKnowledge> knowledgeList)
    {
        #region STORY

        triedLockedFrontDoor = new ActorKnowledge("triedLockedFrontDoor", knowledgeList);
        knowsAboutCop = new ActorKnowledge("knowsAboutCop", knowledgeList);
        knowsAboutRestart = new ActorKnowledge("knowsAboutRestart", knowledgeList);
        knowsAboutPast = new ActorKnowledge("knowsAboutPast", knowledgeList);
        knowsAboutWatch = new ActorKnowledge("knowsAboutWatch", knowledgeList);
        knowsAboutSellingWatch = new ActorKnowledge("knowsAboutSellingWatch", knowledgeList);
        aaronKeepsInsistingAboutWatch = new ActorKnowledge("aaronKeepsInsistingAboutWatch", knowledgeList);
        heardConfession = new ActorKnowledge("heardConfession", knowledgeList);
        foundTheWatch = new ActorKnowledge("foundTheWatch", knowledgeList);
        knowsAndFoundAboutTheWatch = new ActorKnowledge("knowsAndFoundAboutTheWatch", knowledgeList);
        canProveSarahInnocence = new ActorKnowledge("canProveSarahInnocence", knowledgeList);
        knowsAboutCopAndSarahFather = new ActorKnowledge("knowsAboutCopAndSarahFather", knowledgeList);
        knowsCopMurderVersion = new ActorKnowledge("knowsCopMurderVersion", knowledgeList);
        knowsAboutPregnancy = new ActorKnowledge("knowsAboutPregnancy", knowledgeList);
        knowsMotherName = new ActorKnowledge("knowsMotherName", knowledgeList);
        madeLoveWithSarah = new ActorKnowledge("madeLoveWithSarah", knowledgeList);
        commitedSuicide = new ActorKnowledge("commitedSuicide", knowledgeList);
        confessedMurderToWife = new ActorKnowledge("confessedMurderToWife", knowledgeList);
        confessedMurderToCop = new ActorKnowledge("confessedMurderToCop", knowledgeList);
        knowsCopMotivations = new ActorKnowledge("knowsCopMotivations", knowledgeList);
        knowsAboutCarla = new ActorKnowledge("knowsAboutCarla", knowledgeList);
        knowsAboutCancer = new ActorKnowledge("knowsAboutCancer", knowledgeList);
        usedSwitchOnce = new ActorKnowledge("usedSwitchOnce", knowledgeList);
        sawWifeUseSwitchOnce = new ActorKnowledge("sawWifeUseSwitchOnce", knowledgeList);
        electrocutedWife = new ActorKnowledge("electrocutedWife", knowledgeList, true);
        electrocutedHimself = new ActorKnowledge("electrocutedHimself", knowledgeList, true);
        electrocutedCop = new ActorKnowledge("electrocutedCop", knowledgeList, true);
        survivedElectrocution = new ActorKnowledge("survivedElectrocution", knowledgeList);
        wentToSleep = new ActorKnowledge("wentToSleep", knowledgeList);
        usedRadioOnce = new ActorKnowledge("usedRadioOnce", knowledgeList);
        usedPillsOnMugOnce = new ActorKnowledge("usedPillsOnMugOnce", knowledgeList);
        knowsAboutBabyClothes = new ActorKnowledge("knowsAboutBabyClothes", knowledgeList);
        observedBabyClothes = new ActorKnowledge("observedBabyClothes", knowledgeList);
        heardAboutNannyName = new ActorKnowledge("heardAboutNannyName", knowledgeList);
        knowsAboutStorm = new ActorKnowledge("knowsAboutStorm", knowledgeList);
        playerHasPolaroid = new ActorKnowledge("playerHasPolaroid", knowledgeList);
        sawPolaroidDate = new ActorKnowledge("sawPolaroidDate", knowledgeList);
        lookedAtPocketWatch = new ActorKnowledge("lookedAtPocketWatch", knowledgeList);
        sawCopBreakingIn = new ActorKnowledge("sawCopBreakingIn", knowledgeList);
        handcuffedByCop = new ActorKnowledge("handcuffedByCop", knowledgeList);
        shotCop = new ActorKnowledge("shotCop", knowledgeList, true);
        shotSelf = new ActorKnowledge("shotSelf", knowledgeList, true);
        knifeAttackFail = new ActorKnowledge("knifeAttackFail", knowledgeList, true);
        stabbedSelf = new ActorKnowledge("stabbedSelf", knowledgeList, true);
        stabbedCop = new ActorKnowledge("stabbedCop", knowledgeList, true);
        killedAllActors = new ActorKnowledge("killedAllActors", knowledgeList, true);
        triedToStabSarah = new ActorKnowledge("triedToStabSarah", knowledgeList);
        stabbedSarah = new ActorKnowledge("stabbedSarah", knowledgeList, true);
        stabbedAbraham = new ActorKnowledge("stabbedAbraham", knowledgeList, true);
        sawSarahDie = new ActorKnowledge("sawSarahDie", knowledgeList, true);
        sawSarahBeingHandcuffed = new ActorKnowledge("sawSarahBeingHandcuffed", knowledgeList);
        warningAboutStabbingWife = new ActorKnowledge("warningAboutStabbingWife", knowledgeList);
        kissedBySarah = new ActorKnowledge("kissedBySarah", knowledgeList, true);
        carlaHasHelped = new ActorKnowledge("carlaHasHelped", knowledgeList);
        knowsAaronIsKiller = new ActorKnowledge("knowsAaronIsKiller", knowledgeList);
        provedRestart = new ActorKnowledge("provedRestart", knowledgeList);
        provedRestartPresent = new ActorKnowledge("provedRestartPresent", knowledgeList, true);
        provedRestartWeather = new ActorKnowledge("provedRestartWeather", knowledgeList, true);
        provedRestartWatch = new ActorKnowledge("provedRestartWatch", knowledgeList, true);
        knowsRestartExitApartment = new ActorKnowledge("knowsRestartExitApartment", knowledgeList);
        guideInsistAboutTheWatch = new ActorKnowledge("guideInsistAboutTheWatch", knowledgeList);
        guideInterrogateCop = new ActorKnowledge("guideInterrogateCop", knowledgeList);
        guideCopVersionEvents = new ActorKnowledge("guideCopVersionEvents", knowledgeList);
        guideLearnAboutCarla = new ActorKnowledge("guideLearnAboutCarla", knowledgeList);
        guideProveSarahInnocence = new ActorKnowledge("guideProveSarahInnocence", knowledgeList);
        guideCallCarla = new ActorKnowledge("guideCallCarla", knowledgeList);
        guideNanny = new ActorKnowledge("guideNanny", knowledgeList);
        redeemedAll = new ActorKnowledge("redeemedAll", knowledgeList);
        knowsAboutDinner = new ActorKnowledge("knowsAboutDinner", knowledgeList);
        druggedWife = new ActorKnowledge("druggedWife", knowledgeList, true);
        druggedWifeWithDinner = new ActorKnowledge("druggedWifeWithDinner", knowledgeList, true);
        gotCarlaToHelp = new ActorKnowledge("gotCarlaToHelp", knowledgeList);
        setInnerRing = new ActorKnowledge("setInnerRing", knowledgeList);
        setMiddleRing = new ActorKnowledge("setMiddleRing", knowledgeList);
        setOuterRing = new ActorKnowledge("setOuterRing", knowledgeList);
        knowsAboutNannyAffair = new ActorKnowledge("knowsAboutNannyAffair", knowledgeList);
        knowsAboutBrother = new ActorKnowledge("knowsAboutBrother", knowledgeList);
        knowsAboutMonster = new ActorKnowledge("knowsAboutMonster", knowledgeList);
        knowsSarahBrotherIsKiller = new ActorKnowledge("knowsSarahBrotherIsKiller", knowledgeList);
        provedSarahInnocenceOnce = new ActorKnowledge("provedSarahInnocenceOnce", knowledgeList);
        explainedCopMotivationsOnce = new ActorKnowledge("explainedCopMotivationsOnce", knowledgeList);
        explainedAboutCopAndSarahFatherOnce = new ActorKnowledge("explainedAboutCopAndSarahFatherOnce", knowledgeList);        
        knowsSarahWantToDance = new ActorKnowledge("knowsSarahWantToDance", knowledgeList);
        knowsAboutBookOnMeditations = new ActorKnowledge("knowsAboutBookOnMeditations", knowledgeList);
        learnedAboutBookQuote = new ActorKnowledge("learnedAboutBookQuote", knowledgeList);
        livedOfficeFlashback = new ActorKnowledge("livedOfficeFlashback", knowledgeList);
        metAbraham = new ActorKnowledge("metAbraham", knowledgeList);
        killedAbraham = new ActorKnowledge("killedAbraham", knowledgeList);
        endBeAlone = new ActorKnowledge("endBeAlone", knowledgeList);
        endBetrayWife = new ActorKnowledge("endBetrayWife", knowledgeList);
        endConfessWife = new ActorKnowledge("endConfessWife", knowledgeList);
        endLieWife = new ActorKnowledge("endLieWife", knowledgeList);
        apartmentAloneCreditsComplete = new ActorKnowledge("apartmentAloneCreditsComplete", knowledgeList);
        reactToBoltLock = new ActorKnowledge("reactToBoltLock", knowledgeList);

        #endregion

        restartDay = new ActorKnowledge(KnowledgeType.RestartDay, knowledgeList);
        restartDrugged = new ActorKnowledge(KnowledgeType.RestartDrugged, knowledgeList);
        restartExitApartment = new ActorKnowledge(KnowledgeType.RestartExitApartment, knowledgeList);
        restartExitApartmentAlone = new ActorKnowledge(KnowledgeType.RestartExitApartmentAlone, knowledgeList);
        restartElectrocuted = new ActorKnowledge(KnowledgeType.RestartElectrocuted, knowledgeList);
        restartBeatUp = new ActorKnowledge(KnowledgeType.RestartBeatUp, knowledgeList);
        restartSuffocated = new ActorKnowledge(KnowledgeType.RestartSuffocated, knowledgeList);
        restartHeadButted = new ActorKnowledge(KnowledgeType.RestartHeadButted, knowledgeList);
        restartShotHimself = new ActorKnowledge(KnowledgeType.RestartShotHimself, knowledgeList);
        restartShotByWife = new ActorKnowledge(KnowledgeType.RestartShotByWife, knowledgeList);
        restartShotByCop = new ActorKnowledge(KnowledgeType.RestartShotByCop, knowledgeList);
        restartForgetEverything = new ActorKnowledge(KnowledgeType.RestartForgetEverything, knowledgeList);
        restartOutOfTime = new ActorKnowledge(KnowledgeType.RestartOutOfTime, knowledgeList);
        restartRedeemedAll = new ActorKnowledge(KnowledgeType.RestartRedeemedAll, knowledgeList);
        restartFlashbackOffice = new ActorKnowledge(KnowledgeType.RestartFlashbackOffice, knowledgeList);
        restartExitOffice = new ActorKnowledge(KnowledgeType.RestartExitOffice, knowledgeList);
        restartBackToReality = new ActorKnowledge(KnowledgeType.RestartBackToReality, knowledgeList);
        restartIdleMoment = new ActorKnowledge(KnowledgeType.RestartIdleMoment, knowledgeList);
        restartBetrayWife = new ActorKnowledge(KnowledgeType.RestartBetrayWife, knowledgeList);
        restartConfessWife = new ActorKnowledge(KnowledgeType.RestartConfessWife, knowledgeList);
        restartLieWife = new ActorKnowledge(KnowledgeType.RestartLieWife, knowledgeList);
        restartBeAlone = new ActorKnowledge(KnowledgeType.RestartBeAlone, knowledgeList);

        knowledgeList.Sort((x, y) => string.Compare(x.name, y.name));
    }

    /// <summary>
    /// Does nothing until InitializeScript has cached playerProperties and the player content is
    /// active. The elevator doors are handled in every scene; the tutorial canvas is handled only
    /// in the Apartment scene.
    /// </summary>
    public void Update()
    {
        if (playerProperties != null && playerProperties.currentActorContent.isActive)
        {
            manager.AutomaticallyCloseOpenElevatorDoors();
            if (ToolsScenes.activeSceneType == SceneType.Apartment)
            {
                if (inTutorialMode)
                {
                    manager.apartmentManager.ManageTutorialDisplayUpdate();
                    // While tutorial mode lasts, the canvas is hidden during cutscenes and the
                    // main menu and shown otherwise, re-evaluated every frame.
                    if (manager.timelineManager.inCutscene || manager.worldInteractions.showingMainMenu)
                    {
                        manager.apartmentManager.canvasTutorial.enabled = false;
                    }
                    else
                    {
                        manager.apartmentManager.canvasTutorial.enabled = true;
                    }
                }
                else
                {
                    // Outside tutorial mode the canvas is switched off once; the check keeps
                    // enabled from being written every frame.
                    if (manager.apartmentManager.canvasTutorial.enabled)
                    {
                        manager.apartmentManager.canvasTutorial.enabled = false;
                    }
                }
            }

            ActorKnowledgeManager();
        }
    }
    /// <summary>
    /// Turns the current world state into player flags and knowledge once per active frame. Most
    /// checks are guarded one-shots. inStress is reset every frame, and isBusy, hiddenInCloset,
    /// noMoreFastTravel and onThePhone are recomputed every Apartment frame, so a value set
    /// elsewhere lasts only until the next frame. Several branches call EndDayResult; those that
    /// check isRestarting stop a loop from being ended twice.
    /// </summary>
    void ActorKnowledgeManager()
    {
        //INTERRUPT DANCING
        if (playerProperties.currentActorContent.currentStory == DanceWithSarahStory && !dancingWasInterrupted.state)
        {
            // The dance counts as interrupted when the wife has begun preparing to dance but her
            // current story is no longer either dance story. The guard on dancingWasInterrupted
            // makes this a one-time flag.
            if (manager.storyWife.PrepareToDanceWithAaronStory.isStarted && manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.PrepareToDanceWithAaronStory && manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.DanceWithAaronStory)
            {
                dancingWasInterrupted.state = true;
            }
        }

        //OTHERS
        if (playerProperties.currentActorContent.currentStory == ShowBabyClothesCopRedeemedStory && !showBabyClothesToCopWasInterrupted.state)
        {
            // Once the cop's GetInElevatorStory has started, showing him the baby clothes is
            // marked as interrupted.
            if (manager.storyCop.GetInElevatorStory.isStarted)
            {
                showBabyClothesToCopWasInterrupted.state = true;
            }
        }

        if (introClosingElevatorDoors)
        {
            // && binds tighter than ||, so this reads as either the Apartment elevator door or the
            // ApartmentAlone elevator door being closed, each checked only in its own scene.
            if (ToolsScenes.activeSceneType == SceneType.Apartment && manager.apartmentManager.doorElevator.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed ||
                ToolsScenes.activeSceneType == SceneType.ApartmentAlone && manager.apartmentAloneManager.doorElevator.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
            {
                manager.shadowPlane.actorIsActive = false;
                introClosingElevatorDoors = false;
            }
        }

        if (introUsingKeyLockOnDoor)
        {
            // The guard on startFirstDayInsideStory requests the story only once; the request
            // waits until UseKeyDoorIntro is no longer the player's active animation.
            if (!startFirstDayInsideStory.state)
            {
                if (manager.actorPlayerInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.UseKeyDoorIntro)
                {
                    startFirstDayInsideStory.state = true;
                }
            }
        }

        // Cleared first and raised again only when the scene is the Apartment, wife and cop are
        // both active and any listed condition holds, so stress does not carry over from an
        // earlier frame.
        inStress.state = false;
        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            if (manager.actorWifeProperties != null && manager.actorWifeProperties.currentActorContent.isActive && manager.actorCopProperties != null && manager.actorCopProperties.currentActorContent.isActive)
            {
                // Stress comes from the wife's story ending, the cop panicking or ending, the
                // player reacting, or the cop being in his kill, torture or busy-door stories.
                // These reads need currentStory to be non-null on all three actors.
                if (manager.actorWifeProperties.currentActorContent.currentStory.parentState == StoryState.End ||
                    manager.actorCopProperties.currentActorContent.currentStory.parentState == StoryState.Panic ||
                    manager.actorCopProperties.currentActorContent.currentStory.parentState == StoryState.End ||
                    playerProperties.currentActorContent.currentStory.parentState == StoryState.Reaction ||
                    manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.KillAaronStory ||
                    manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.TortureAaronStory ||
                    manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.ReactToBusyDoorStory)
                {
                    inStress.state = true;
                }
            }
        }

        // Betrayal ending: the cop made a deal with Aaron, started saying goodbye and came back
        // home. The betray timer is raised and the day ends with restartBetrayWife; isRestarting,
        // set inside EndDayResult, keeps the following frames from repeating it.
        if (manager.storyCop.madeDealWithAaron.state && manager.storyCop.SayGoodByeToAaronStory.isStarted && manager.storyCop.copReturnedHome.state)
        {
            if (!isRestarting.state)
            {
                restartBetrayWifeTimer.state = true;
                EndDayResult(restartBetrayWife);
            }
        }

        // hitLockedDoor is consumed every frame whatever the scene, so a locked-door bump counts
        // only on the frame it was reported.
        if (playerProperties.hitLockedDoor != null)
        {
            if (ToolsScenes.activeSceneType == SceneType.Apartment)
            {
                if (!manager.storyWife.aaronSaidHeIsHome.state)
                {
                    // Trying the living-room door while the wife is also in the living room and
                    // still in her wait-in-bathroom story tells her Aaron is home; the outer check
                    // keeps this to a single grant.
                    if (playerProperties.hitLockedDoor.doorProperties.location == Manager.currentLocation.LivingRoom && manager.actorWifeProperties.currentHotspot.location == Manager.currentLocation.LivingRoom)
                    {
                        if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.WaitInBathroomStory)
                        {
                            manager.knowledgeInteractions.GetKnowledge(manager.storyWife.aaronSaidHeIsHome);
                        }
                    }
                }
            }
            playerProperties.hitLockedDoor = null;
        }

        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            // With no extra brackets this is four alternatives. First, the player is in the setup
            // story, the wife is not yet attacked, something blocks actions and no interruption is
            // recorded. Second, the wife's KnifeAttackedStory started but is not her current
            // story. Third, the cop rang the doorbell; fourth, he is inside. The last two hold
            // whatever the knife state, so this block runs again on every such frame.
            if (!knifeAttackWifeWasInterrupted.state && playerProperties.currentActorContent.currentStory == SetupKnifeAttackStory && !manager.storyWife.isKnifeAttacked.state && playerInteractions.currentBlockActionsBlocker != null || manager.storyWife.KnifeAttackedStory.isStarted && manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.KnifeAttackedStory || manager.storyCop.copRangDoorbell.state || manager.actorCopProperties.isInsideApartment.state)
            {
                knifeAttackWifeWasInterrupted.state = true;
                // A wife who was already attacked has her KnifeAttackedStory marked as not
                // started; if the player was still setting up, skipClearActionQueue is set
                // instead.
                if (manager.storyWife.isKnifeAttacked.state)
                {
                    manager.storyWife.KnifeAttackedStory.isStarted = false;
                }
                else if (playerProperties.currentActorContent.currentStory == SetupKnifeAttackStory)
                {
                    playerProperties.skipClearActionQueue = true;
                }
            }
        }

        //END DAY
        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            // World time 595 plays the loop-end sting once, five units before the 600 cutoff
            // below, and EndDayResult lets that sting keep playing only for the out-of-time
            // ending.
            if (Story_World.worldTime >= 595f && !startEndDayResultSting.state)
            {
                startEndDayResultSting.state = true;
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_Loop_End);
            }

            // Past 600 the day ends as out of time unless one of the listed scenes is running.
            // These are a baby-clothes dialog with the cop, love-making, finding he is the killer,
            // the redeemed baby-clothes story, the cop asking for a 911 call, or the wife giving
            // the watch to the cop or in her final dialog with him. While one of them lasts the
            // check repeats every frame, and the day ends on the first frame none of them holds.
            if (Story_World.worldTime > 600f && !isRestarting.state)
            {
                bool inBabyClothesDialogWithCop = false;
                if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog && playerInteractions.currentConversation != null)
                {
                    if (playerInteractions.currentConversation.dialogActors.Contains(manager.actorCop))
                    {
                        // Read as (cop threatened and the plain baby-clothes dialog) or the
                        // redeemed baby-clothes dialog, so the redeemed dialog counts even without
                        // a threat.
                        if (manager.storyCop.isThreatened.state && playerInteractions.currentConversation.selectedDialog == manager.dialogManager.showBabyClothesToCop || playerInteractions.currentConversation.selectedDialog == manager.dialogManager.showBabyClothesToCop_endRedeemed)
                        {
                            inBabyClothesDialogWithCop = true;
                        }
                    }
                }

                if (!inBabyClothesDialogWithCop && !manager.storyWife.MakeLoveWithAaronStory.isStarted && !AaronFindsHeIsTheKillerStory.isStarted && !ShowBabyClothesCopRedeemedStory.isStarted && !manager.storyCop.AskAaronToCall911Story.isStarted && manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.GiveWatchToCopStory && manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.WifeFinalDialogWithCopStory)
                {
                    EndDayResult(restartOutOfTime);
                }
            }
        }

        //AWAKE STORY
        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {

            bool startAwakeInputDetection = false;
            bool checkStoryWaitForCopInputDetection = false;

            // Wake-up input is listened for only while the player lies down in FallAsleepStory and
            // is not in the middle of the sitting-down action.
            if (playerProperties.currentActorContent.currentStory == FallAsleepStory && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.SittingDown && playerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown)
            {
                startAwakeInputDetection = true;
            }

            if(manager.actorPlayerProperties.currentActorContent.currentStory == manager.storyPlayer.WaitForCopStory)
            {
                checkStoryWaitForCopInputDetection = true;
            }

            if(startAwakeInputDetection || checkStoryWaitForCopInputDetection)
            {
                // Either a fresh action press while the game is neither paused nor in the main
                // menu, or noMoreFastTravel being true, ends the wait. The second needs no input
                // at all, so anything that sets noMoreFastTravel also wakes or stops waiting on
                // its own.
                if (Input_Manager.inputPlayerAction.triggerDown && !manager.worldInteractions.worldIsPaused && !manager.worldInteractions.showingMainMenu || noMoreFastTravel.state)
                {
                    if (startAwakeInputDetection)
                    {
                        // Only one flag is raised, and sleeping takes priority over waiting for
                        // the cop. DoWakeUp and DoStopWaitingForCop clear their flag again.
                        manager.storyPlayer.wantsToWakeUp.state = true;
                    }
                    else if (checkStoryWaitForCopInputDetection)
                    {
                        manager.storyPlayer.stopWaitingForCop.state = true;
                    }
                }
            }

            // The player is busy while waking, being drugged out or restarting, or while lying on
            // either side in the SittingDown state. && binds tighter than ||, so the laying-down
            // details count only together with SittingDown.
            if (manager.actorPlayerProperties.currentActorContent.currentStory == WakeUpStory || manager.actorPlayerProperties.currentActorContent.currentStory == PlayerGetDruggedOutStory || playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownLeft || playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownRight) || isRestarting.state)
            {
                playerProperties.isBusy.state = true;
            }
            else
            {
                playerProperties.isBusy.state = false;
            }

            if (manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Closet && manager.apartmentManager.doorCloset.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
            {
                hiddenInCloset.state = true;
            }
            else
            {
                hiddenInCloset.state = false;
            }

            // gettingUpHandcuffed goes up while a handcuffed get-up animation plays. It comes down
            // once the stand-up action is over and the player is in the OnTheFloor state.
            if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)
            {
                if (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed || playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed_Slow)
                {
                    gettingUpHandcuffed.state = true;
                }
            }

            if (gettingUpHandcuffed.state)
            {
                if (playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.StandingUp)
                {
                    if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
                    {
                        gettingUpHandcuffed.state = false;
                    }
                }
            }

            // The player is close enough when within 1 unit of the wife's dance start waypoint
            // while she wants to dance, Aaron has not refused, the dance is not complete and she
            // has not heard the doorbell. This flag is not cleared here.
            if (!DanceWithSarahStory.isStarted && manager.storyWife.wantsToDanceWithAaron.state && !manager.storyWife.aaronRefusedDancing.state && !manager.storyWife.danceWithAaronComplete.state && !manager.storyWife.heardCopRingDoorbell.state)
            {
                if (Vector3.Distance(manager.actorPlayer.position, manager.apartmentManager.waypointWifeDanceStart.position) < 1f)
                {
                    aaronCloseEnoughToDance.state = true;
                }
            }

            // The combined watch knowledge is granted once, the first frame both of its parts are
            // known.
            if (knowsAboutWatch.state && foundTheWatch.state)
            {
                if (!knowsAndFoundAboutTheWatch.state)
                {
                    manager.knowledgeInteractions.GetKnowledge(knowsAndFoundAboutTheWatch);
                }
            }

            //noMoreFastTravel
            if (manager.storyCop.copRangDoorbell.state || manager.actorCopProperties.isInsideApartment.state || manager.storyCop.copInsideApartment.state || manager.storyCop.CopSearchHouseStory.isStarted || manager.storyCop.AnswerPhoneStory.isStarted || playerProperties.isHandcuffed.state ||
                manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.ReasonWithCopStory ||
                manager.storyWife.WaitingToMakeLoveStory.isStarted)
            {

                // Fast travel is off while the cop rings, is inside, searches the house or answers
                // the phone, while the player is handcuffed, while the wife reasons with the cop,
                // or while she waits to make love. The sleep, cop-wait and closet checks in this
                // method treat the flag as an automatic stop.
                noMoreFastTravel.state = true;
            }
            else
            {
                noMoreFastTravel.state = false;
            }

            //onThePhone
            if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
            {
                // dialogActors[1] is read directly, so any conversation reaching this point needs
                // a non-null currentConversation with at least two actors. onThePhone means the
                // second actor is actorCopWife and a phone call is active.
                if (playerInteractions.currentConversation.dialogActors[1] == manager.actorCopWife && playerInteractions.activePhonecallPhone != null)
                {
                    onThePhone.state = true;
                }
                else
                {
                    onThePhone.state = false;
                }
            }
            else
            {
                onThePhone.state = false;
            }

            // While the player is unconscious in the sleep, closet or cop-waiting story, the time
            // scale is set back to default and the main camera enabled.
            if (playerProperties.isUnconscious.state)
            {
                if (playerProperties.currentActorContent.currentStory == FallAsleepStory || playerProperties.currentActorContent.currentStory == WaitInClosetStory || playerProperties.currentActorContent.currentStory == WaitForCopStory)
                {
                    manager.worldInteractions.SetTimescale(World_Interactions.TimeScale.Default);
                    manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
                }
            }
            else
            {
                // A conscious, living player whose isElectrocuted total is 0 counts as recovered.
                // The flag is set on every such frame and is not cleared here.
                if (playerProperties.isElectrocuted.total == 0 && !playerProperties.isDead.state)
                {
                    recoveredFromElectrocution.state = true;
                }

                //DISCOVERS THE COP STORY
                if (!knowsAboutCop.state)
                {
                    // Any sign of the cop makes the player learn about him: someone handcuffed,
                    // the cop telling about the murder or interrogating, or the player being
                    // beaten.
                    if (playerProperties.isHandcuffed.state || manager.actorWifeProperties.isHandcuffed.state || manager.storyCop.toldAaronAboutMurder.state || manager.storyCop.isInterrogatingAaron.state || playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingBeatUp)
                    {
                        manager.knowledgeInteractions.GetKnowledge(knowsAboutCop);
                    }
                }

                //DETECT IF PLAYER IS IN PARENT, IF SO DONT END.
                if (playerProperties.currentPlayerStateDetail != Player_Properties.PlayerStateDetails.Parented)
                {
                    // Being outside ends the day only if one of the three arrival stories has
                    // started, or in debug mode, and none of them is the current story.
                    if (playerProperties.currentHotspot.location == Manager.currentLocation.Outside && playerProperties.currentActorContent.currentStory != FirstDayStory && playerProperties.currentActorContent.currentStory != FirstDayInsideStory && playerProperties.currentActorContent.currentStory != GetHomeStory)
                    {
                        if (FirstDayStory.isStarted || FirstDayInsideStory.isStarted || GetHomeStory.isStarted || manager.debugMode)
                        {
                            if (!isRestarting.state)
                            {
                                // A confession followed by the wife forcing Aaron out gives the
                                // confess ending; otherwise leaving gives the exit-apartment
                                // ending, unless IdleMomentsLeaveHouseStory has started.
                                if (manager.storyWife.aaronConfessedToWife.state && manager.storyWife.forceAaronOutOfApartment.state)
                                {
                                    EndDayResult(restartConfessWife);
                                }
                                else if (!IdleMomentsLeaveHouseStory.isStarted)
                                {
                                    EndDayResult(restartExitApartment);
                                }
                            }
                        }
                    }
                }
                //sawSarahBeingElectrocuted
                if (manager.storyWife.sarahFallOnFloorFromElectrocution.state && playerProperties.actorsInSight.Contains(manager.actorWife) && !playerProperties.actorsInSight.Contains(manager.actorCop) && electrocutedWife.total == 1)
                {
                    // Raised only when the player sees the wife fall but not the cop, and only
                    // while electrocutedWife.total is exactly 1, so her later electrocutions do
                    // not raise it.
                    sawSarahBeingElectrocuted.state = true;
                }

                //sawSarahMurderedByCop
                if (manager.storyWife.isKilledByCop.state && playerProperties.actorsInSight.Contains(manager.actorWife) && !playerProperties.actorsInSight.Contains(manager.actorCop) && sawSarahDie.total == 1)
                {
                    // Same rule for the cop killing her: the wife in sight, the cop out of sight,
                    // and sawSarahDie.total exactly 1.
                    sawSarahMurderedByCop.state = true;
                }

                // The hiding timer runs only when the player knows about the cop, the wife is not
                // looking for him, the cop has not begun leaving the elevator, fast travel is
                // allowed and the player is hidden. Any other frame resets it to 0.
                if (knowsAboutCop.state && manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.LookForAaronStory && !manager.storyCop.ExitElevatorStory.isStarted && !noMoreFastTravel.state && hiddenInCloset.state)
                {
                    // A repeat wait needs 5 units and a first one needs 10. The threshold is
                    // checked before this frame's time is added. With a 0.5 step the total reaches
                    // 10 after 20 frames; the 21st sees it, resets to 0 and sets willWaitInCloset,
                    // then adds 0.5 again below.
                    if (WaitInClosetStory.isStarted)
                    {
                        if (hiddenInCloset.total >= 5f)
                        {
                            hiddenInCloset.total = 0f;
                            willWaitInCloset.state = true;
                        }
                    }
                    else
                    {
                        if (hiddenInCloset.total >= 10f)
                        {
                            hiddenInCloset.total = 0f;
                            willWaitInCloset.state = true;
                        }
                    }

                    // Read as (secondary camera active on the closet view) or (main camera active,
                    // no idle and no action). Any action or other camera restarts the count from
                    // 0.
                    if (manager.cameraController.currentActiveCam == manager.cameraController.secondaryCam && manager.cameraController.activeSecondaryCamRef == manager.apartmentManager.cameraCloset || manager.cameraController.currentActiveCam == manager.cameraController.mainCam && playerInteractions.currentPlayerIdle == PlayerActionIdles.None && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.None)
                    {
                        hiddenInCloset.total += World_Interactions.worldDeltaTime;
                    }
                    else
                    {
                        hiddenInCloset.total = 0f;
                    }
                }
                else
                {
                    hiddenInCloset.total = 0f;
                }

                //WILL STOP WAITING INSIDE CLOSET
                if (playerProperties.currentActorContent.currentStory == WaitInClosetStory && Input_Manager.inputPlayerAction.triggerDown && !manager.worldInteractions.worldIsPaused && !manager.worldInteractions.showingMainMenu && manager.cameraController.currentActiveCam == manager.cameraController.secondaryCam || noMoreFastTravel.state)
                {
                    // Read as (in WaitInClosetStory with a fresh press, not paused, no menu, on
                    // the secondary camera) or noMoreFastTravel. While fast travel is off the wait
                    // is cancelled every frame without any input.
                    willWaitInCloset.state = false;
                }
            }
        }
        //ALONE SCENES
        else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
        {
            // Leaving the alone apartment after its inside story has started, or in debug mode,
            // sets startExitApartmentAloneStory instead of calling EndDayResult here;
            // DoExitApartmentAlone is the step that ends that day.
            if (playerProperties.currentHotspot.location == Manager.currentLocation.Outside && playerProperties.currentActorContent.currentStory != FirstDayInsideAloneStory && (FirstDayInsideAloneStory.isStarted || manager.debugMode))
            {
                if (!isRestarting.state)
                {
                    startExitApartmentAloneStory.state = true;
                }
            }

        }
    }

    #region Start Story -> Private Taskss (These only run once)

    /// <summary>
    /// Maps an attack to a loop ending. A shot ends the day at once; head-butts, beatings and
    /// suffocation end it only once playerProperties.damage has reached 3; a stabbing ends it with
    /// the self-shot result; other damage types change nothing.
    /// </summary>
    public void DoAttackedResult(Player_Properties.DamageType typeOfAttack)
    {
        switch (typeOfAttack)
        {
            case Player_Properties.DamageType.IsShot:

                // The default is the self-shot ending, so a shooter that is none of the three
                // actors still ends the day that way. A shot from the player also records
                // commitedSuicide.
                ActorKnowledge resultType = restartShotHimself;
                if (gunShot.shooter == manager.actorPlayer)
                {
                    manager.knowledgeInteractions.GetKnowledge(commitedSuicide);
                    resultType = restartShotHimself;
                }
                else if (gunShot.shooter == manager.actorCop)
                {
                    resultType = restartShotByCop;
                }
                else if (gunShot.shooter == manager.actorWife)
                {
                    resultType = restartShotByWife;
                }

                EndDayResult(resultType);
                break;
            case Player_Properties.DamageType.IsHeadButted:
                if (playerProperties.damage >= 3f)
                {
                    EndDayResult(restartHeadButted);
                }

                break;
            case Player_Properties.DamageType.IsBeatUp:
                if (playerProperties.damage >= 3f)
                {
                    EndDayResult(restartBeatUp);
                }
                break;
            case Player_Properties.DamageType.IsSuffocated:
                if (playerProperties.damage >= 3f)
                {
                    EndDayResult(restartSuffocated);
                }

                break;
            case Player_Properties.DamageType.IsStabbed:
                // Stabbing reuses restartShotHimself, which EndDayResult turns into the betray or
                // lie ending when their timers are set.
                EndDayResult(restartShotHimself);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Grants the wife's endIdleMoment knowledge. If she is in one of her idle-moment stories that
    /// has already begun, idleMoment_Interrupt is raised once; the log lines run either way.
    /// </summary>
    public void InterruptIdleMoment()
    {
        manager.knowledgeInteractions.GetKnowledge(manager.storyWife.endIdleMoment);

        if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.IdleMomentsStory || manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.IdleMomentsCouchStory)
        {
            if (manager.storyWife.idleMomentStart.state && !idleMoment_Interrupt.state)
            {
                idleMoment_Interrupt.state = true;
            }
        }


        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "InterruptIdleMoment() Player ended Idle Moment.");
        Debug.Log("PLAYER ENDED IDLE MOMENT!");
    }

    #endregion

    #region Actor Story -> Individual Tasks (These run over multiple frames, and are run by the currentTask.step).

    public void DoIdleTask()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {

        }
    }

    /// <summary>
    /// Step 1 plays the tutorial-area sting, starts the neighbour TV ambience and turns tutorial
    /// mode on unless the last restart was forget-everything. Step 2, on the next call, completes
    /// the task.
    /// </summary>
    public void DoElevatorStart()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_Apartment_TutorialArea);
                manager.SetAudioAmbientInstance(AudioEventInstanceID.NeighbourTV, true);

                if (manager.knowledgeManager.lastRestartKnowledge != manager.storyPlayer.restartForgetEverything)
                {
                    inTutorialMode = true;
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Prepares a day that starts with the player arriving home: world time starts, the elevator
    /// doors are forced shut, the front door unlocks remotely, the ambience starts and the get-home
    /// story is requested. In debug mode the wife's story is not started.
    /// </summary>
    public void OnGoingDayWorldSetup()
    {
        ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "OnGoingDayWorldSetup()");

        manager.storyWorld.worldTimeStarted.state = true;

        manager.SetElevatorDoors(Obj_Properties_Class.DoorState.ForceClosed);
        manager.apartmentManager.doorFront.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
        manager.apartmentManager.StartApartmentAmbientAudio();
        startGetHomeStory.state = true;

        if (!manager.debugMode)
        {
            manager.storyWife.startWifeStory.state = true;
        }
    }

    /// <summary>
    /// Opens the apartment blocker, closes the corridor blocker and arms introUsingKeyLockOnDoor,
    /// which ActorKnowledgeManager uses to start the inside story once the key animation ends.
    /// </summary>
    public void FirstDayWorldSetup()
    {
        manager.apartmentManager.blockerApartment.gameObject.SetActive(false);
        manager.apartmentManager.blockerCorridor.gameObject.SetActive(true);

        introUsingKeyLockOnDoor = true;

        manager.shadowPlane.actorIsActive = false;
        manager.apartmentManager.StartApartmentAmbientAudio();
        manager.apartmentManager.objRadio.audioProperties.StartRadioMusic();
    }

    public void FirstDayAloneInsideWorldSetup()
    {
        manager.apartmentAloneManager.blockerApartment.gameObject.SetActive(false);
        manager.apartmentAloneManager.blockerCorridor.gameObject.SetActive(true);
        startFirstDayInsideAloneStory.state = true;
    }

    /// <summary>
    /// Queues the key action on the front door and moves to step 2, which has no case, so the task
    /// stays there. The next story is requested by the introUsingKeyLockOnDoor check in
    /// ActorKnowledgeManager.
    /// </summary>
    public void DoFirstDay()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseKeyLockAction, manager.apartmentManager.doorFront.transform);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Step 1 marks the save as having got inside and writes it to disk before anything else, then
    /// starts the wife's story and queues a line to her. The next call grants aaronSaidHeIsHome and
    /// completes the task.
    /// </summary>
    public void DoFirstDayInside()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                Manager.currentSaveGame.gotInsideApartment = true;
                manager.worldInteractions.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);
                manager.storyWife.startWifeStory.state = true;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.firstDayInside);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.knowledgeInteractions.GetKnowledge(manager.storyWife.aaronSaidHeIsHome);
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Maps the previous loop's ending to its wake-up reaction. Endings not listed, such as
    /// restartDay, shot by wife, forget-everything, be-alone, idle moment, back-to-reality,
    /// flashback office or exit-alone, log an error and return None. DoGetHome then queues no
    /// reaction.
    /// </summary>
    PlayerActionAnims GetRestartReactionAnim(ActorKnowledge lastRestartKnowledge)
    {
        PlayerActionAnims selectedAnim = PlayerActionAnims.None;

        if (lastRestartKnowledge == restartDrugged)
        {
            selectedAnim = PlayerActionAnims.Restart_Drugged;
        }
        else if (lastRestartKnowledge == restartExitApartment)
        {
            selectedAnim = PlayerActionAnims.Restart_ExitApartment;
        }
        else if (lastRestartKnowledge == restartElectrocuted)
        {
            selectedAnim = PlayerActionAnims.Restart_Electrocuted;
        }
        else if (lastRestartKnowledge == restartOutOfTime)
        {
            selectedAnim = PlayerActionAnims.Restart_OutOfTime;
        }
        else if (lastRestartKnowledge == restartConfessWife)
        {
            selectedAnim = PlayerActionAnims.Restart_ConfessWife;
        }
        else if (lastRestartKnowledge == restartLieWife)
        {
            selectedAnim = PlayerActionAnims.Restart_LieWife;
        }
        else if (lastRestartKnowledge == restartBetrayWife)
        {
            selectedAnim = PlayerActionAnims.Restart_BetrayWife;
        }
        else if (lastRestartKnowledge == restartBeatUp)
        {
            selectedAnim = PlayerActionAnims.Restart_BeatUp;
        }
        else if (lastRestartKnowledge == restartShotByCop)
        {
            selectedAnim = PlayerActionAnims.Restart_ShotByCop;
        }
        else if (lastRestartKnowledge == restartSuffocated)
        {
            selectedAnim = PlayerActionAnims.Restart_Suffocated;
        }
        else if (lastRestartKnowledge == restartHeadButted)
        {
            selectedAnim = PlayerActionAnims.Restart_HeadBut;
        }
        else if (lastRestartKnowledge == restartShotHimself)
        {
            selectedAnim = PlayerActionAnims.Restart_Suicide;
        }
        else if (lastRestartKnowledge == restartExitOffice)
        {
            selectedAnim = PlayerActionAnims.Restart_ExitOffice;
        }
        else if (lastRestartKnowledge == restartRedeemedAll)
        {
            selectedAnim = PlayerActionAnims.Restart_RedeemAll;
        }

        if (selectedAnim == PlayerActionAnims.None)
        {
            Utilities.LogError("GetRestartReactionAnim(" + lastRestartKnowledge.name + "): ERROR, There is no animation to play for this type of restart!");
        }

        return selectedAnim;
    }

    /// <summary>
    /// Step 1 does its work only on the first get-home after a restart, because RestartDay sets
    /// restartDay.state and this clears it. It saves, queues the reaction to the last ending, then
    /// checks the guide hints in a fixed priority order, so at most one guide counter moves per
    /// restart. Step 2 completes on the next call.
    /// </summary>
    public void DoGetHome()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                if (restartDay.state)
                {
                    restartDay.state = false;
                    manager.worldInteractions.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);

                    // The first exit-office ending gets the dream reaction and starts the wife's
                    // long sequence instead of the usual reaction; later ones go through
                    // GetRestartReactionAnim.
                    if (manager.knowledgeManager.lastRestartKnowledge == restartExitOffice && restartExitOffice.total == 1)
                    {
                        manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Player_Restart_ExitOffice_Dream);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.apartmentManager.waypointHouseEntry, PlayerActionAnims.Restart_ExitOfficeDream_Player);
                        manager.storyWife.startLongSequence.state = true;
                    }
                    else
                    {
                        PlayerActionAnims reactionAnimation = PlayerActionAnims.None;
                        reactionAnimation = GetRestartReactionAnim(manager.knowledgeManager.lastRestartKnowledge);

                        if (reactionAnimation != PlayerActionAnims.None)
                        {
                            // The ending's own total is passed along with the reaction animation,
                            // and no reaction is queued when the lookup returned None.
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, reactionAnimation, manager.knowledgeManager.lastRestartKnowledge.total);
                        }

                        //first restart reaction anim
                        if (restartDay.total == 1)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, ActorLineID.restartFirstTime);
                        }
                    }

                    // Each restart adds one while Aaron keeps insisting on the watch and it has
                    // not been found. On the third, the guide knowledge is granted and the guide
                    // dialog queued with actorCopWife; at 6 the values are reset. While this
                    // branch applies, none of the guides below can move on that restart.
                    if (aaronKeepsInsistingAboutWatch.state && !foundTheWatch.state && !guideInsistAboutTheWatch.state)
                    {
                        guideInsistAboutTheWatch.total++;
                        if (guideInsistAboutTheWatch.total == 3)
                        {
                            manager.knowledgeInteractions.GetKnowledge(guideInsistAboutTheWatch);
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.guide_Watch);
                        }
                        else if (guideInsistAboutTheWatch.total == 6)
                        {
                            guideInsistAboutTheWatch.ResetValues();
                        }
                    }
                    //copRedeemed / guide interrogate cop
                    else
                    {
                        // Interrogate-cop guide. It needs more than two failed knife attacks, a
                        // last ending of a failed knife attack or a beating, and a cop not yet
                        // electrocuted. It fires on the first qualifying restart and resets at 3.
                        if (knifeAttackFail.total > 2 && (manager.knowledgeManager.lastRestartKnowledge == knifeAttackFail || manager.knowledgeManager.lastRestartKnowledge == restartBeatUp) && !electrocutedCop.state && !guideInterrogateCop.state)
                        {
                            guideInterrogateCop.total++;
                            if (guideInterrogateCop.total == 1)
                            {
                                manager.knowledgeInteractions.GetKnowledge(guideInterrogateCop);
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.guide_interrogateCop);
                            }
                            else if (guideInterrogateCop.total == 3)
                            {
                                guideInterrogateCop.ResetValues();
                            }
                        }
                        else if (heardConfession.state && electrocutedCop.state && !knowsCopMurderVersion.state && !guideCopVersionEvents.state)
                        {
                            // The remaining guides fire on the second qualifying restart and reset
                            // at 4, except the nanny guide, which fires on the first. Example:
                            // with the confession heard and the cop electrocuted but his version
                            // unknown, the first restart sets the count to 1 and does nothing; the
                            // second queues guide_CopVersionEvents.
                            guideCopVersionEvents.total++;
                            if (guideCopVersionEvents.total == 2)
                            {
                                manager.knowledgeInteractions.GetKnowledge(guideCopVersionEvents);
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.guide_CopVersionEvents);
                            }
                            else if (guideCopVersionEvents.total == 4)
                            {
                                guideCopVersionEvents.ResetValues();
                            }
                        }
                        else if (electrocutedCop.state && knowsCopMurderVersion.state && !knowsAboutCarla.state && !guideLearnAboutCarla.state)
                        {
                            // Learn-about-Carla guide: the cop has been electrocuted and his
                            // version is known, but Carla is still unknown.
                            guideLearnAboutCarla.total++;
                            if (guideLearnAboutCarla.total == 2)
                            {
                                manager.knowledgeInteractions.GetKnowledge(guideLearnAboutCarla);
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.guide_LearnAboutCarla);
                            }
                            else if (guideLearnAboutCarla.total == 4)
                            {
                                guideLearnAboutCarla.ResetValues();
                            }
                        }
                        else if (heardConfession.state && knowsCopMurderVersion.state && !sawPolaroidDate.state && !guideProveSarahInnocence.state)
                        {
                            // Prove-innocence guide: the confession is heard and the cop's version
                            // known, but the polaroid date has not been seen.
                            guideProveSarahInnocence.total++;
                            if (guideProveSarahInnocence.total == 2)
                            {
                                manager.knowledgeInteractions.GetKnowledge(guideProveSarahInnocence);
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.guide_ProveSarahInnocence);
                            }
                            else if (guideProveSarahInnocence.total == 4)
                            {
                                guideProveSarahInnocence.ResetValues();
                            }
                        }
                        else if (heardConfession.state && canProveSarahInnocence.state && knowsAboutCarla.state && !knowsCopMotivations.state && !guideCallCarla.state)
                        {
                            // Call-Carla guide: innocence can be proved and Carla is known, while
                            // the cop's motivations are not.
                            guideCallCarla.total++;
                            if (guideCallCarla.total == 2)
                            {
                                manager.knowledgeInteractions.GetKnowledge(guideCallCarla);
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.guide_CallCarla);
                            }
                            else if (guideCallCarla.total == 4)
                            {
                                guideCallCarla.ResetValues();
                            }
                        }
                        else if (!guideNanny.state && heardAboutNannyName.state)
                        {
                            // Nanny guide: the nanny's name has been heard; the dialog queued for
                            // it is guide_Flower.
                            guideNanny.total++;
                            if (guideNanny.total == 1)
                            {
                                manager.knowledgeInteractions.GetKnowledge(guideNanny);
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.guide_Flower);
                            }
                            else if (guideNanny.total == 4)
                            {
                                guideNanny.ResetValues();
                            }
                        }
                    }
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Plays the alone-scene tutorial sting and completes in a single call; the step counter is
    /// advanced after TaskComplete.
    /// </summary>
    public void DoElevatorAloneStart()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_ApartmentAlone_TutorialArea);
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Same as DoFirstDay for the alone apartment's front door; step 2 has no case, so the task
    /// stays there.
    /// </summary>
    public void DoFirstDayAlone()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseKeyLockAction, manager.apartmentAloneManager.doorFront.transform);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Turns off the shadow plane's actor, starts the alone ambience and completes in one call.
    /// </summary>
    public void DoFirstDayInsideAlone()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                manager.shadowPlane.actorIsActive = false;
                manager.apartmentAloneManager.StartApartmentAloneAmbientAudio();
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Walks the player to the start waypoint, then ends the day with the exit-alone result. Step 3
    /// has no case, so the task waits while the restart runs.
    /// </summary>
    public void DoExitApartmentAlone()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentAloneManager.waypointPlayerStart);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                EndDayResult(restartExitApartmentAlone);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The same-day discovery reaction plays only after the very first restart, when
    /// restartDay.total is 1; otherwise the task just completes on the next call.
    /// </summary>
    public void DoFindAboutRestart()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                if(restartDay.total == 1)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_PlayerFindSameDay);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Queues a time speed-up and moves to step 2, which has no case. ActorKnowledgeManager raises
    /// stopWaitingForCop on an action press or as soon as fast travel is no longer allowed.
    /// </summary>
    public void DoWaitForCop()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SpeedUpTimeAction);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Clears stopWaitingForCop so it can be raised afresh on a later wait, then completes.
    /// </summary>
    public void DoStopWaitingForCop()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                stopWaitingForCop.state = false;
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Clears wontFallAsleep, stands the player up and queues a thought at the bed, picking the
    /// cop-specific line while the cop is inside.
    /// </summary>
    public void DoNotFallAsleep()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                wontFallAsleep.state = false;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                if (manager.storyCop.copInsideApartment.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, manager.apartmentManager.objBed.transform, ActorLineID.notFallAsleepCop);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, manager.apartmentManager.objBed.transform, ActorLineID.notFallAsleep);
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Sits on the bed unless already lying down, then speeds up time and marks isSleeping. Step 3
    /// has no case, so sleep lasts until ActorKnowledgeManager raises wantsToWakeUp, which it
    /// checks only while the player is in the LayingDown state.
    /// </summary>
    public void DoFallAsleep()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                if (playerProperties.currentPlayerState != Player_Properties.PlayerStates.LayingDown)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objBed.transform);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SpeedUpTimeAction);
                isSleeping.state = true;
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

        }
    }

    /// <summary>
    /// Clears wantsToWakeUp and isSleeping, records wentToSleep, and queues a stand-up only if the
    /// player is still seated on something.
    /// </summary>
    public void DoWakeUp()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                wantsToWakeUp.state = false;
                manager.knowledgeInteractions.GetKnowledge(wentToSleep);
                isSleeping.state = false;
                if (playerInteractions.currentSitObject != null)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }

    }

    /// <summary>
    /// Queues the pass-out action and moves to a step with no case; while this is the current
    /// story, ActorKnowledgeManager keeps the player busy.
    /// </summary>
    public void DoPlayerGetDruggedOut()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PassOutAction);
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Picks one thought by how many times the task has run, read from currentTask.total: 1 gives
    /// the first line, 2 the second and anything above 2 the third. The first if stands apart from
    /// the if/else that follows, but a count of 1 fails both later tests, so exactly one line is
    /// queued for any count from 1 up. Step 2 then speeds up time.
    /// </summary>
    public void DoWaitInCloset()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                if (playerProperties.currentActorContent.currentTask.total == 1)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.waitInCloset01);
                }

                if (playerProperties.currentActorContent.currentTask.total == 2)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.waitInCloset02);
                }
                else if (playerProperties.currentActorContent.currentTask.total > 2)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.waitInCloset03);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SpeedUpTimeAction);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Switches the closet camera on and waits 0.1, then sets skipClearActionQueue before
    /// completing.
    /// </summary>
    public void DoStopWaitingInCloset()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                manager.apartmentManager.SetClosetCameraState(true);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 0.1f);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                playerProperties.skipClearActionQueue = true;
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Handles the player choosing an object to prove the time loop to the wife. It stops the
    /// current actions first. While she waits for thunder, the answer depends on the time left
    /// before it; otherwise a fixed chain of object checks runs and the first match picks the
    /// dialog. Anything unmatched falls back to a generic dialog whose line is rewritten for that
    /// object.
    /// </summary>
    public void ProveRestart()
    {
        currentProveRestartItem = playerNavigation.selectedObject;
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Trying to prove restart with " + ToolsObject.GetObjectName(currentProveRestartItem, ToolsObject.NameType.LogLine) + ".");
        playerNavigation.CheckIfStopCurrentPlayerActions(true);
        if (ToolsTasks.IsStoryInProgress(manager.storyWife.WaitForThunderStory, manager.actorWifeProperties.currentActorContent))
        {
            // Read as (tagged Object and a Window) or the wife herself. The tag test comes first,
            // so GetComponent is called only on objects tagged Object.
            if (currentProveRestartItem.tag == "Object" && currentProveRestartItem.GetComponent<Obj_Properties_Class>().baseDescription.objectID == ObjectID.Window || currentProveRestartItem == manager.actorWife)
            {
                // Time left until thunder at world time 100, divided by 60. Examples: world time
                // 40 gives 1.0 and the default line; 60 gives 0.67, the under-a-minute line; 70
                // gives 0.5, the under-half line; 90 gives 0.17, the any-second line. At 100 or
                // later the value is 0 or below and nothing is queued.
                float timeToThunder = (100f - Story_World.worldTime) / 60f;

                if (timeToThunder > 0f)
                {
                    if (timeToThunder >= 1f)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.proveRestartThunder_Default);
                    }
                    else if (timeToThunder < 1f && timeToThunder >= 0.55f)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.proveRestartThunder_LessMinute);
                    }
                    else if (timeToThunder < 0.55f && timeToThunder > 0.2f)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.proveRestartThunder_LessHalfMinute);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.proveRestartThunder_AnySecond);
                    }
                }
            }
            else
            {
                // Any other object during the thunder wait only gets a wait-for-it thought.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.proveRestartThunder_WaitForIt);
            }
        }
        else
        {
            // Outside the thunder wait the first matching check wins, so the order matters: wife,
            // bathroom vent, dinner items, mugs, clipping, pocket watch, peephole, bedroom switch,
            // window, present and radio.
            if (currentProveRestartItem == manager.actorWife)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Continue);
            }
            else if (currentProveRestartItem == manager.apartmentManager.objVent_Bathroom.transform && knowsAboutPast.state && knowsAboutWatch.state && foundTheWatch.state)
            {
                // The vent counts only once the past and the watch are known and the watch has
                // been found; if the wife already believes because of the watch, a thought says it
                // was used.
                if (manager.storyWife.believesInRestartWatch.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.proveRestart_alreadyUsedWatch);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Ventilation);
                }
            }
            else if (knowsAboutDinner.state && (currentProveRestartItem == manager.apartmentManager.objSpoonAaron.transform ||
                      currentProveRestartItem == manager.apartmentManager.objSpoonSarah.transform || currentProveRestartItem == manager.apartmentManager.objBowlAaron.transform ||
                      currentProveRestartItem == manager.apartmentManager.objBowlSarah.transform))
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Dessert);
            }
            else if (currentProveRestartItem == manager.apartmentManager.objMugAaron.transform || currentProveRestartItem == manager.apartmentManager.objMugSarah.transform)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Mug);
            }
            else if (currentProveRestartItem == manager.apartmentManager.objPaperClipping.transform)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Newspaper);
            }
            else if (currentProveRestartItem == manager.apartmentManager.objPocketWatch.transform)
            {
                // The pocket watch is combined with the wife directly instead of opening a dialog.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CombineObjectWithActorAction, currentProveRestartItem, manager.actorWife);
            }
            else if (currentProveRestartItem == manager.apartmentManager.doorFront.doorProperties.peepholeObject.transform)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Cop);
            }
            else if (currentProveRestartItem == manager.apartmentManager.switchBedroom.transform && (manager.storyPlayer.usedSwitchOnce.state || manager.storyPlayer.sawWifeUseSwitchOnce.state || electrocutedCop.total > 0 || electrocutedHimself.total > 0 || electrocutedWife.total > 0))
            {
                // Any electrocution count picks the electrocuted switch dialog; having only used
                // or seen the switch gives the plain one.
                if (electrocutedCop.total > 0 || electrocutedHimself.total > 0 || electrocutedWife.total > 0)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Switch_Electrocuted);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Switch);
                }
            }
            else if (currentProveRestartItem.tag == "Object" && currentProveRestartItem.GetComponent<Obj_Properties_Class>().baseDescription.objectID == ObjectID.Window && knowsAboutStorm.state)
            {
                if (manager.storyWife.believesInRestartWeather.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.proveRestart_alreadyUsedStorm);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Weather);
                }
            }
            else if (currentProveRestartItem == manager.apartmentManager.objPresent.transform)
            {
                // A present whose object ID has turned into BabyClothes uses its own dialog.
                // Otherwise it is picked up first if the player is not carrying it, then
                // believesInRestartPresent decides between the already-used thought and the intro
                // dialog.
                if (manager.apartmentManager.objPresent.baseDescription.objectID == ObjectID.BabyClothes)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_BabyClothes);
                }
                else
                {
                    if (!playerProperties.currentInventory.Contains(manager.apartmentManager.objPresent))
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPresent.transform);
                    }

                    if (manager.storyWife.believesInRestartPresent.state)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.proveRestart_alreadyUsedPresent);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_PresentIntro);
                    }
                }
            }
            else if (currentProveRestartItem == manager.apartmentManager.objRadio.transform && usedRadioOnce.state)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.proveRestart_Radio);
            }
            else
            {
                //TalkToAction Null
                actorDialog selectedDialogActor;
                DialogLine selectedDialogLine = null;

                // Objects already in proveRestartItemsList get the repeat variant of the fallback
                // dialog.
                if (proveRestartItemsList.Contains(currentProveRestartItem))
                {
                    selectedDialogActor = manager.dialogManager.proveRestart_NullRepeat;
                }
                else
                {
                    selectedDialogActor = manager.dialogManager.proveRestart_Null;
                }

                if (currentProveRestartItem == manager.apartmentManager.objPhoneWife.transform)
                {
                    selectedDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.proveRestart_wifePhone);
                }
                else
                {
                    // The fallback line is looked up by an ID built from the object's ObjectID
                    // name; a Window, for example, gives proveRestartNull_Window. The object must
                    // carry Obj_Properties_Class.
                    selectedDialogLine = ToolsDialog.GetDialogLineFromID("proveRestartNull_" + currentProveRestartItem.GetComponent<Obj_Properties_Class>().baseDescription.objectID.ToString(), manager.clonedAllSequencesScriptList);
                }

                // The chosen line is written into scriptStepsList[1] of the active script found in
                // manager.clonedAllScriptsList. The change stays on that script until the next
                // fallback call overwrites it.
                ToolsDialog.GetDialogActiveScript(selectedDialogActor, manager.clonedAllScriptsList).scriptStepsList[1].dialogLine = selectedDialogLine;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, selectedDialogActor);
            }
        }
    }

    /// <summary>
    /// A handcuffed player stays down; otherwise the wife learns he is up and a stand-up is queued.
    /// Step 2 completes.
    /// </summary>
    public void DoRecoverFromElectrocution()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                if (!playerProperties.isHandcuffed.state)
                {
                    manager.storyWife.aaronUpFromElectrocution.state = true;
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Grants killedAllActors, queues the reaction toward the cop and completes on the next call.
    /// </summary>
    public void DoReactAtDeadCop()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                manager.knowledgeInteractions.GetKnowledge(killedAllActors);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorCop, PlayerActionAnims.Reaction_KilledAllActors);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Queues the wife-surprised reaction, then a panic reaction whose variant depends on what the
    /// player has been through: survivedElectrocution wins over knowsAboutRestart, and with neither
    /// the plain panic plays.
    /// </summary>
    public void DoPanicAtSarahElectrocuted()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorWife, PlayerActionAnims.Reaction_WifeSurprisedSet);
                PlayerActionAnims selectedAnim = PlayerActionAnims.Reaction_PanicAtSarahElectrocuted;
                if (survivedElectrocution.state)
                {
                    selectedAnim = PlayerActionAnims.Reaction_PanicAtSarahElectrocuted_survivedElectrocution;
                }
                else if (knowsAboutRestart.state)
                {
                    selectedAnim = PlayerActionAnims.Reaction_PanicAtSarahElectrocuted_knowsAboutRestart;
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorWife, selectedAnim);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

        }
    }

    /// <summary>
    /// Builds the player's action sequence from panicAtDeadSarahSequence, aimed at the wife, then
    /// completes.
    /// </summary>
    public void DoPanicAtSarahMurdered()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.panicAtDeadSarahSequence, manager.actorWife);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Walks to the player's dance start, then polls at step 2 on each call until the wife is
    /// within 0.01 of her own start. It then turns to face her and sets readyToStartDancing. Step 2
    /// has no time limit here.
    /// </summary>
    public void DoDanceWithSarah()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointPlayerDanceStart);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                if (Vector3.Distance(manager.actorWife.position, manager.apartmentManager.waypointWifeDanceStart.position) < 0.01f)
                {
                    playerProperties.currentActorContent.currentTask.step += 1;
                }
                break;

            case 3:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.actorWife); /// TURN TO HER
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 4:
                manager.storyWife.readyToStartDancing.state = true;
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Step 1 picks where to stand. It clears knifeAttackWife, starts the intro torso animation and
    /// gets the closest valid knife-attack floor references. Any within 0.6 of the wife's pivot are
    /// dropped, and the player walks, aligned, to the closest one left. Step 2 calls her over and
    /// step 3 marks her as knife-attacked.
    /// </summary>
    public void DoSetupKnifeAttack()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                knifeAttackWife.state = false;
                playerInteractions.animController.StartTorsoUniqueAnimation(PlayerTorsoIntroActionAnims.Intro_KnifeAttackWife_Player);

                List<Transform> allReferences = manager.apartmentManager.floorReferenceManager.GetClosestValidFloorReferenceByType(Floor_Reference.FloorRefType.KnifeAttack, manager.actorPlayer, manager.allActiveSceneActors);
                // Walking the list backwards lets RemoveAt run inside the loop without skipping
                // the element that slides into the removed slot.
                for (int i = allReferences.Count - 1; i >= 0;i--)
                {
                    if(Vector3.Distance(allReferences[i].position, manager.actorWifeProperties.actorNavMeshPivotPosRef.position) <= 0.6f)
                    {
                        allReferences.RemoveAt(i);
                    }
                }

                // The chosen transform must carry a Floor_Reference; DoKnifeAttackWife later reads
                // it through targetKnifeAttackWaypoint.
                targetKnifeAttackWaypoint = ToolsObject.GetClosestAlignedTransform(manager.actorPlayer, allReferences).GetComponent<Floor_Reference>();
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, PlayerActionParameter.AlignToWaypoint, targetKnifeAttackWaypoint.transform);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, ActorLineID.callWifeToStab);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3:
                manager.storyWife.isKnifeAttacked.state = true;
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Waits at step 1 until the wife stands within 0.01 of the point 0.5 in front of the waypoint.
    /// It then ends the torso animation and queues the knife attack with objKnife on her.
    /// </summary>
    public void DoKnifeAttackWife()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                Vector3 forwardDistOffset = targetKnifeAttackWaypoint.transform.position + (targetKnifeAttackWaypoint.transform.forward * 0.5f);
                if (Vector3.Distance(manager.actorWife.position, forwardDistOffset) < 0.01f)
                {
                    playerProperties.currentActorContent.currentTask.step += 1;
                }
                break;

            case 2:
                playerInteractions.animController.EndTorsoUniqueAnimation();
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.KnifeAttackAction, manager.apartmentManager.objKnife.transform, manager.actorWife);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Clears knifeAttackWifeWasInterrupted, which ActorKnowledgeManager raised, ends the torso
    /// animation and puts anything in the player's hands into the inventory at once.
    /// </summary>
    public void DoCancelKnifeAttackWife()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                knifeAttackWifeWasInterrupted.state = false;
                playerInteractions.animController.EndTorsoUniqueAnimation();
                ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Clears the give-up flag, ends the torso animation, stows the held item and opens the cancel
    /// dialog. On the next call the wife's knife story is marked as not started and as cancelled.
    /// </summary>
    public void DoGiveUpKnifeAttackWife()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                knifeAttackWifeGiveUp.state = false;
                playerInteractions.animController.EndTorsoUniqueAnimation();
                playerProperties.PlaceItemInInventory();
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.cancelStabWife);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.storyWife.KnifeAttackedStory.isStarted = false;
                manager.storyWife.isKnifeAttackedCancelled.state = true;
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Walks to the cop; step 2 has no case, so the task stays there.
    /// </summary>
    public void DoFinalDialogWithCop()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorCop);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Stands up, walks to the standing waypoint and reacts toward the cop. Next it sets the cop's
    /// seeBabyClothesCopRedeemed and the wife's aaronSaysHeIsTheKiller, then stops at step 3
    /// without completing.
    /// </summary>
    public void DoShowBabyClothesCopRedeemed()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointFindHeIsTheKillerStanding_Player);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorCop, PlayerActionAnims.Reaction_ActorBusy);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                manager.storyCop.seeBabyClothesCopRedeemed.state = true;
                manager.storyWife.aaronSaysHeIsTheKiller.state = true;
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

        }
    }

    /// <summary>
    /// Stands up, then sets the cop's learnsAaronIsTheKiller and plays the finding reaction with
    /// its music sting. The standing variant is used when showBabyClothesCopRedeemed is set. Step 3
    /// only moves on to 4.
    /// </summary>
    public void DoAaronFindsHeIsTheKiller()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                manager.storyCop.learnsAaronIsTheKiller.state = true;
                PlayerActionAnims reactionAnim = PlayerActionAnims.Reaction_FindsHeIsTheKiller_Player;
                if (showBabyClothesCopRedeemed.state)
                {
                    reactionAnim = PlayerActionAnims.Reaction_FindsHeIsTheKiller_Standing_Player;
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, reactionAnim);
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Player_FindsHeIsTheKiller);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3:
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Step 1 only advances, which delays the ending by one call; step 2 grants endBeAlone and ends
    /// the day with the be-alone result.
    /// </summary>
    public void DoBeAlone()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                manager.knowledgeInteractions.GetKnowledge(endBeAlone);
                EndDayResult(restartBeAlone);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Closes the reply display, queues the speech reaction and ends the day in the same call.
    /// DefineNewSceneAndSequence maps this ending to Office_ForgetEverything and loads no new scene
    /// for it.
    /// </summary>
    public void DoForgetEverything()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                manager.actorPlayer.GetComponent<Dialog_Interactions>().EndDisplayReplies();
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.FatherSpeech_ForgetEverything_Player);
                EndDayResult(restartForgetEverything);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sits on the couch and opens the responsibility dialog with the wife, completing on the next
    /// call.
    /// </summary>
    public void DoIdleMomentsReact()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.idleMoment_Responsibility);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Walks to the bathroom door's exit trigger, sets the wife's idleMoment_LeaveHouse, reacts at
    /// the front door, then completes.
    /// </summary>
    public void DoIdleMomentsLeaveHouse()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorBathroom.doorProperties.triggerExit);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                manager.storyWife.idleMoment_LeaveHouse.state = true;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.apartmentManager.doorFront.transform, PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Player);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sets the wife's idleMoment_End and says the busy line first if she is in the living room. It
    /// then stands up, opens the interrupt dialog and completes.
    /// </summary>
    public void DoIdleMomentsInterrupt()
    {
        int currentTaskStep = playerProperties.currentActorContent.currentTask.step;
        switch (currentTaskStep)
        {
            case 1:
                manager.storyWife.idleMoment_End.state = true;
                if (manager.actorWifeProperties.currentHotspot.location == Manager.currentLocation.LivingRoom)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.startDialogWife_Busy);
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.idleMoment_Interrupt);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

            default:
                break;
        }
    }

    #endregion

    #region Self Defined Tasks

    /// <summary>
    /// Single entry point for ending a loop. It stops the loop-end sting unless time ran out, lets
    /// the timers override some endings, and grants ending knowledge and trophies. It then marks
    /// isRestarting, ends any dialog line, resets the time scale and starts EndDayCoroutine. It
    /// does not check isRestarting itself; only the callers that check it before calling avoid a
    /// repeat.
    /// </summary>
    public void EndDayResult(ActorKnowledge selectedKnowledge)
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "LOOP END: " + selectedKnowledge.name + " [" + selectedKnowledge.total + "].");

        if (selectedKnowledge != restartOutOfTime)
        {
            if (startEndDayResultSting.state)
            {
                manager.musicInteractions.StopOneShotMusicEventSting(MusicStingEvent.World_Loop_End);
            }
        }

        //Force
        if (selectedKnowledge == restartExitApartment || selectedKnowledge == restartOutOfTime || selectedKnowledge == restartShotHimself)
        {
            // Betray wins when both timers are set. Example: with restartBetrayWifeTimer on,
            // walking out of the apartment becomes restartBetrayWife rather than
            // restartExitApartment.
            if (restartBetrayWifeTimer.state || restartLieWifeTimer.state)
            {
                if (restartBetrayWifeTimer.state)
                {
                    selectedKnowledge = restartBetrayWife;
                }
                else if (restartLieWifeTimer.state)
                {
                    selectedKnowledge = restartLieWife;
                }
            }
        }

        if (selectedKnowledge == restartLieWife)
        {
            // The lie ending grants trophyLoopEndMakeLove together with endLieWife.
            manager.knowledgeInteractions.GetKnowledge(endLieWife);
            manager.knowledgeInteractions.GetKnowledge(trophyLoopEndMakeLove);
        }
        else if (selectedKnowledge == restartConfessWife)
        {
            manager.knowledgeInteractions.GetKnowledge(endConfessWife);
            manager.knowledgeInteractions.GetKnowledge(trophyLoopEndConfessWife);
        }
        else if (selectedKnowledge == restartBetrayWife)
        {
            manager.knowledgeInteractions.GetKnowledge(endBetrayWife);
            manager.knowledgeInteractions.GetKnowledge(trophyLoopEndBetrayWife);
        }

        restartSelectedKnowledge = selectedKnowledge;

        // Raised before the coroutine starts, so the guarded triggers in ActorKnowledgeManager
        // stop on the very next frame.
        isRestarting.state = true;

        if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
        {
            playerInteractions.currentConversation.currentDialogInteractions.EndSkipDialogLine();
        }

        // The time scale goes back to default before the coroutine, so a sped-up sleep or wait
        // does not run on into the restart.
        manager.worldInteractions.SetTimescale(World_Interactions.TimeScale.Default);
        StartCoroutine(EndDayCoroutine(selectedKnowledge));
    }

    /// <summary>
    /// Unless the ending is a flashback to an already lived office scene or back-to-reality, any
    /// idle action is cancelled at once and the main camera requested. It then waits for any camera
    /// switch to finish, and for an active ragdoll to pass 1 on its timer, before restarting.
    /// </summary>
    public IEnumerator EndDayCoroutine(ActorKnowledge selectedKnowledge)
    {
        if (!((selectedKnowledge == restartFlashbackOffice && livedOfficeFlashback.state) || selectedKnowledge == restartBackToReality))
        {
            playerInteractions.CancelActivePlayerActionIdle(IdleTaskCancelType.Immediate);
            manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
        }

        while (manager.cameraController.currentCameraBeingEnabled != null)
        {
            yield return null;
        }

        // A ragdoll that switched on this frame holds the restart until its timer passes 1; an
        // inactive ragdoll skips this wait.
        while (playerProperties.ragdoll.isActive && playerProperties.ragdoll.ragdollActiveTimer < 1f)
        {
            yield return null;
        }

        RestartDay(selectedKnowledge);
    }

    /// <summary>
    /// Records the ending, saves and moves on to scene selection. restartDay and the chosen ending
    /// are counted first, so the restartDay.total test here and the restartExitOffice.total test in
    /// DefineNewSceneAndSequence see the new counts.
    /// </summary>
    void RestartDay(ActorKnowledge selectedKnowledge)
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "RESTARTING DAY of loop: " + selectedKnowledge.name + " [" + selectedKnowledge.total + "].");

        restartDay.state = true;
        restartDay.total++;

        // Unless the last restart was the office flashback, the back-to-reality and
        // alone-apartment save flags are cleared, except that an exit-alone ending keeps
        // loadingApartmentAlone.
        if (manager.knowledgeManager.lastRestartKnowledge != restartFlashbackOffice)
        {
            Manager.currentSaveGame.backToReality = false;

            if (selectedKnowledge != restartExitApartmentAlone)
            {
                Manager.currentSaveGame.loadingApartmentAlone = false;
            }
        }
        // The first restart of all also grants knowsAboutRestart.
        if (restartDay.total == 1)
        {
            manager.knowledgeInteractions.GetKnowledge(knowsAboutRestart);
        }

        if (selectedKnowledge == restartExitApartment)
        {
            manager.knowledgeInteractions.GetKnowledge(knowsRestartExitApartment);
        }

        selectedKnowledge.state = true;
        selectedKnowledge.total++;

        ToolsLogs.WriteLogHeading(selectedKnowledge.name, ToolsLogs.WriteLogType.EndDayResult);

        // Forget-everything and idle-moment endings wipe progress. The ring states are copied out
        // first, and ResetAllProgress runs after the increments above, so any of those entries in
        // the player's knowledge list lose them again.
        if (selectedKnowledge == restartForgetEverything || selectedKnowledge == restartIdleMoment)
        {
            if (selectedKnowledge == restartForgetEverything)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyForgetEverything);
            }
            else if (selectedKnowledge == restartIdleMoment)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyIdleMoment);
            }

            //STORE TO KEEP ON RESTART
            storedOuterRingState = setOuterRing.state;
            storedMiddleRingState = setMiddleRing.state;
            storedInnerRingState = setInnerRing.state;
            ResetAllProgress();
            Manager.currentSaveGame.gotInsideApartment = false;
        }
        else if (selectedKnowledge == restartBeAlone)
        {
            manager.knowledgeInteractions.GetKnowledge(trophyBeAlone);
            Manager.currentSaveGame.loadingApartmentAlone = true;
        }
        else if (selectedKnowledge == restartBackToReality)
        {
            manager.knowledgeInteractions.GetKnowledge(trophyBackToReality);
            Manager.currentSaveGame.backToReality = true;
        }

        manager.worldInteractions.SetTimescale(World_Interactions.TimeScale.Default);

        //CHANGE CURRENT FLOWER?
        if (manager.currentFlower != null)
        {
            // A flower with a water level of 0 adds one to its dry-loop count, and any water
            // resets it to 0. Example: two dry loops then a watered one give 1, 2, then 0.
            if (manager.currentFlower.flowerVariables.waterLevel == 0)
            {
                manager.currentFlower.flowerVariables.loopsWithoutWater++;
            }
            else
            {
                manager.currentFlower.flowerVariables.loopsWithoutWater = 0;
            }
        }

        // The save is written to disk before the next scene and sequence are set up.
        manager.worldInteractions.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);

        DefineNewSceneAndSequence(selectedKnowledge);
    }

    /// <summary>
    /// Chooses the next scene from the ending: Office for flashback and back-to-reality,
    /// ApartmentAlone for be-alone and exit-alone, and Apartment otherwise. A timeline sequence is
    /// then picked from the ending and the current scene. On a scene change the sequence is stored
    /// to start after loading; if the scene stays the same it starts now.
    /// </summary>
    void DefineNewSceneAndSequence(ActorKnowledge selectedKnowledge)
    {
        SceneType selectedScene = SceneType.Apartment;
        TimelineSequences selectedSequence = TimelineSequences.None;

        if (selectedKnowledge == restartFlashbackOffice || selectedKnowledge == restartBackToReality)
        {
            selectedScene = SceneType.Office;
        }
        else if (selectedKnowledge == restartBeAlone || selectedKnowledge == restartExitApartmentAlone)
        {
            selectedScene = SceneType.ApartmentAlone;
        }

        // In the Apartment, the idle-moment, forget-everything, exit-office and out-of-time
        // endings have their own sequences; every other ending restarts the loop normally.
        if (selectedScene == SceneType.Apartment)
        {
            //IDLE
            if (selectedKnowledge == restartIdleMoment)
            {
                selectedSequence = TimelineSequences.Apartment_IdleMoment;
            }
            //INSIDE SCENE
            else if (selectedKnowledge == restartForgetEverything)
            {
                selectedSequence = TimelineSequences.Office_ForgetEverything;
            }
            else if (selectedKnowledge == restartExitOffice && restartExitOffice.total != 2)
            {
                // RestartDay has already raised restartExitOffice.total, so the second exit-office
                // ending falls through to the regular loop start, and every other count plays
                // Office_Ending.
                selectedSequence = TimelineSequences.Office_Ending;
            }
            else if (selectedKnowledge == restartOutOfTime)
            {
                selectedSequence = TimelineSequences.Apartment_End;
            }
            //REGULAR LOOP
            else
            {
                selectedSequence = TimelineSequences.RestartLoopStart;
            }
        }
        else if (selectedScene == SceneType.Office)
        {
            // Going to the Office from the alone apartment plays Apartment_Office whichever of the
            // two endings led there.
            if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
            {
                selectedSequence = TimelineSequences.Apartment_Office;
            }
            else
            {
                if (selectedKnowledge == restartBackToReality)
                {
                    selectedSequence = TimelineSequences.Office_RestartBackToReality;
                }
                //enter apartment
                else
                {
                    // The first office entry, with livedOfficeFlashback.total at 0, plays the
                    // dream version.
                    if (livedOfficeFlashback.total == 0)
                    {
                        selectedSequence = TimelineSequences.Apartment_OfficeDream;
                    }
                    else
                    {
                        selectedSequence = TimelineSequences.Apartment_Office;
                    }
                }
            }
        }
        else if (selectedScene == SceneType.ApartmentAlone)
        {
            // Coming from the Office, the credits version plays until
            // apartmentAloneCreditsComplete is set; from any other scene the exit sequence plays.
            if (ToolsScenes.activeSceneType == SceneType.Office)
            {
                if (manager.storyPlayer.apartmentAloneCreditsComplete.state)
                {
                    selectedSequence = TimelineSequences.Office_ApartmentAlone;
                }
                else
                {
                    selectedSequence = TimelineSequences.Office_ApartmentAloneCredits;
                }
            }
            else
            {
                selectedSequence = TimelineSequences.ApartmentAlone_Exit;
            }
        }

        ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "DefineNewSceneAndSequence(" + selectedKnowledge.name + ") SEQUENCE: " + selectedSequence.ToString() + " ACTIVE SCENE: " + ToolsScenes.activeSceneType.ToString() + " SCENE TO LOAD: " + selectedScene.ToString());
        // Example: restartFlashbackOffice from the Apartment with no lived flashback selects
        // Office and Apartment_OfficeDream. The scenes differ, so the sequence is stored for after
        // the load and its rings, camera and fades are set up here. Office_ForgetEverything starts
        // directly even though its scene is Apartment.
        if (selectedScene != ToolsScenes.activeSceneType && !(selectedSequence == TimelineSequences.Office_ForgetEverything))
        {
            manager.timelineManager.sequenceToStartAfterLoad = selectedSequence;

            // Only these five sequences get their rings, camera and fades set before a load.
            if (selectedSequence == TimelineSequences.Apartment_OfficeDream || selectedSequence == TimelineSequences.Apartment_Office ||
               selectedSequence == TimelineSequences.Office_Ending || selectedSequence == TimelineSequences.Office_ApartmentAloneCredits || selectedSequence == TimelineSequences.Office_ApartmentAlone)
            {
                manager.timelineManager.SetSequenceRingsProperties(selectedSequence, true);
                manager.timelineManager.SetSequenceCameraAndFades(selectedSequence, true);
            }
            else
            {
                Debug.LogError("DefineNewSceneAndSequence(" + selectedSequence.ToString() + ") ERROR: Did not take this variation into account!");
            }
        }
        else
        {
            manager.worldInteractions.waitingForCutscene = selectedSequence;
            manager.timelineManager.StartSequence(selectedSequence);
        }

        // Forget-everything and back-to-reality start their sequence without loading a scene here.
        if (!(selectedSequence == TimelineSequences.Office_ForgetEverything || selectedSequence == TimelineSequences.Office_RestartBackToReality))
        {
            manager.StartSelectedScene(selectedScene);
        }
    }

    /// <summary>
    /// Clears the state and total of every knowledge entry the player holds, zeroes every dialog's
    /// script-group counters and makes every dialog available again. It also empties the contact
    /// list. Values meant to survive, such as the ring states, have to be copied out before calling
    /// it.
    /// </summary>
    public void ResetAllProgress()
    {
        foreach (ActorKnowledge knowledge in manager.actorPlayerProperties.currentActorContent.actorKnowledgeList)
        {
            knowledge.state = false;
            knowledge.total = 0;
        }

        foreach (actorDialog actorDialog in manager.clonedAllDialogList)
        {
            actorDialog.defaultScriptGroup.total = 0;

            foreach (ScriptGroup scriptGroup in actorDialog.actorKnowledgeScriptGroups)
            {
                scriptGroup.total = 0;
            }

            actorDialog.neverAvailable = false;
        }

        contactList.Clear();
    }

    /// <summary>
    /// Records sawSarahBeingHandcuffed on the first call whether or not a reaction follows. A
    /// reaction needs no queued global actions, no hiding, no handcuffs, the None player state, and
    /// a wife who does not know she is innocent. If any condition fails on that call, this method
    /// does not offer the reaction again.
    /// </summary>
    public void ReactToWifeBeingHandcuffed()
    {
        if (!sawSarahBeingHandcuffed.state)
        {
            manager.knowledgeInteractions.GetKnowledge(sawSarahBeingHandcuffed);

            if (playerInteractions.globalActions.Count == 0)
            {
                if (!hiddenInCloset.state)
                {
                    if (!playerProperties.isHandcuffed.state)
                    {
                        if (!manager.storyWife.knowsSheIsInnocent.state)
                        {
                            if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.None)
                            {
                                // The action queue is cleared before the breathing state and the
                                // reaction toward the cop are added, so nothing queued earlier
                                // runs ahead of them.
                                playerInteractions.ClearActionQueue();
                                playerProperties.StartActorEmotionalState(EmotionalState.Breathing, true, playerProperties.isHandcuffed);
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorCop, PlayerActionAnims.Reaction_PlayerSeeWifeBeingHandcuffed);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts the contact's number into the phone's input field and dials it; displayContactListPhone
    /// must carry Obj_Properties_Class with phone variables.
    /// </summary>
    public void ExecuteSelectedContactListNumber(Phone_Manager.Contact selectedContact)
    {
        Phone_Interactions destinationPhone = displayContactListPhone.GetComponent<Obj_Properties_Class>().phoneVariables.phoneInteractions;
        destinationPhone.inputNumber.text = selectedContact.phoneNumber;
        destinationPhone.DialNumber();
    }
    /// <summary>
    /// Grants the trophy for whichever variant of the given painting is showing: the landscape maps
    /// to the living room, the egg to the kitchen and the poster to the bedroom. Variants are
    /// tested from 01 upward, so if several are active only the lowest counts, and an object that
    /// is none of the three grants nothing.
    /// </summary>
    public void TriggerTrophyPaintingKnowledge(Obj_Properties_Class selectedObjProperties)
    {
        if (selectedObjProperties == manager.apartmentManager.paintingLandscape)
        {
            if (selectedObjProperties.paintingVariables.painting01.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingLivingRoom_01);
            }
            else if (selectedObjProperties.paintingVariables.painting02.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingLivingRoom_02);
            }
            else if (selectedObjProperties.paintingVariables.painting03.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingLivingRoom_03);
            }
            else if (selectedObjProperties.paintingVariables.painting04.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingLivingRoom_04);
            }
        }
        else if (selectedObjProperties == manager.apartmentManager.paintingEgg)
        {
            if (selectedObjProperties.paintingVariables.painting01.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingKitchen_01);
            }
            else if (selectedObjProperties.paintingVariables.painting02.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingKitchen_02);
            }
            else if (selectedObjProperties.paintingVariables.painting03.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingKitchen_03);
            }
        }
        else if (selectedObjProperties == manager.apartmentManager.paintingPoster)
        {
            if (selectedObjProperties.paintingVariables.painting01.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingBedroom_01);
            }
            else if (selectedObjProperties.paintingVariables.painting02.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingBedroom_02);
            }
            else if (selectedObjProperties.paintingVariables.painting03.gameObject.activeSelf)
            {
                manager.knowledgeInteractions.GetKnowledge(trophyPaintingBedroom_03);
            }
        }
    }

    #endregion
}
