/*
 * Runs the cop actor's side of the story. Each frame, while the actor's content is active and the
 * world is not paused, Update calls ActorPropertyManager, then ActorKnowledgeManager, then
 * ManageBusyState. Those read other actors, doors, inventories and story nodes through the shared
 * Manager and set this actor's ActorProperty and ActorKnowledge flags. The Do* methods are step
 * handlers: each call reads currentTask.step, queues actions or dialog for that step and then
 * advances the step or completes the task. InitializeScript must run first so that manager and
 * playerProperties are set; it rebuilds the four custom properties on every load.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All story state sits in public flag and story fields. Other scripts can reach them through
/// manager.storyCop, as DoInterrogateAaron_Cooperates does with ReactToSarahInnocenceStory.
/// </summary>
public class Story_Cop : MonoBehaviour
{
    /// <summary>
    /// Shared hub for every other actor, door, object, dialog and story used here. It is found by
    /// tag in InitializeScript and assigned only on a new game.
    /// </summary>
    Manager manager;

    /// <summary>
    /// The Player_Interactions on the ACTOR_COP object; it supplies the cop's active action,
    /// conversation, blockers and dialog-sequence generation.
    /// </summary>
    Player_Interactions playerInteractions;
    /// <summary>
    /// The Player_Properties on ACTOR_COP; flags, damage, inventory, sight lists, current story and
    /// current task step are all read and written through this object.
    /// </summary>
    Player_Properties playerProperties;

    //STATE
    public ActorKnowledge copKnowsAaronIsSomewhereHome, copKnowsAaronIsHome, copKnowsSarahIsHome, copSpokeWithAaron, sawSarahUnconscious, knowsSarahIsUnconscious, hasHandcuffedAaron, hasHandcuffedSarah, brokeFrontDoor, believesAaronIsNotHome, knowsWatchLocation, foundWatchOnFloor, aaronTriedToStabCop, playerStayedHandcuffedTheWholeTime;

    /// <summary>
    /// Some of these knowledge flags are acquired through
    /// manager.knowledgeInteractions.GetKnowledge, usually guarded by their own state, and others
    /// are written through .state directly; each call site below shows which route it uses.
    /// </summary>
    [Header("Actor Knowledge")]
    public ActorKnowledge copLeftElevator;
    /// <summary>
    /// Events in the cop's own progress. copReturnedHome also serves as a counter through its
    /// total, so that ActorPropertyManager snaps the cop to his start waypoint at most once.
    /// </summary>
    public ActorKnowledge copRangDoorbell, copSaidHello, caughtSarahOutside, copInsideApartment, copIsDead, warnedAaronToShutUp, copHasWatch, copHasSarahPhone, copIsHandcuffed, copHandcuffedWife, copHandcuffedAaron, copHasLeftApartment, copReturnedHome;
    /// <summary>
    /// Flags about the contact reached through objPhoneCop. carlaWillHelp or carlaWillStopCop start
    /// the ring after worldTime 272, and carlaIsUnavailable is granted by MakeCarlaUnavailable
    /// after that same time.
    /// </summary>
    public ActorKnowledge carlaKnowsSituation, carlaWontTalkWithPlayer, carlaIsUnavailable, carlaWillHelp, carlaWillStopCop, carlaIsSaved;
    /// <summary>
    /// Knowledge gathered in talks and interrogations. isThreatened, knowsAaronKilledAbraham,
    /// knowsAaronMarriedSister and copIsRedeemed gate several of the reactions that are recomputed
    /// each frame.
    /// </summary>
    public ActorKnowledge isCompassionate, copIsRedeemed, isThreatened, toldAaronAboutMurder, toldAaronAboutWatch, toldAaronAboutMonster, toldAaronAboutNannyName, heardAboutSarahInnocence, heardAboutCopAndFather, heardAboutCopMotivations, rememberedAboutTheNanny, heardAboutTheBrother, heardBrotherIsKiller, knowsAaronMarriedSister, knowsAaronKilledAbraham, aaronMentionedWatch, willTakeAaronToJail, madeDealWithAaron; 
    /// <summary>
    /// waitingForPhone is recomputed every frame from the current story. waitingForAaronToConfess,
    /// waitingForWatch, waitingForAaronToCutHandcuffs and waitingForAaronToCall911 are granted by
    /// the task methods that start each wait.
    /// </summary>
    public ActorKnowledge waitingForAaronToCutHandcuffs, waitingForAaronToConfess, waitingForWatch, waitingForPhone, waitingForAaronToCall911, aaronFinished911Call, startKillAaronStory;
    /// <summary>
    /// playerHasPhone mirrors the player actor's inventory every frame. justCheckingTheCloset and
    /// sawNewspaperInFridge are granted during the closet search and the fridge check.
    /// </summary>
    public ActorKnowledge copInterrogatesAaron, playerHasPhone, listeningToSarahInnocenceAaronNotHome, wifeSaysSheIsInnocent, sawNewspaperInFridge, justCheckingTheCloset;

    /// <summary>
    /// These four are created in code by GenerateCustomProperties, which replaces whatever objects
    /// the fields held before.
    /// </summary>
    [Header("Custom Properties")]
    //CUSTOM PROPERTIES
    public ActorProperty isInterrogatingAaron;
    /// <summary>
    /// Latch that makes objPhoneCop start ringing only once after worldTime 272, however many
    /// frames pass.
    /// </summary>
    public ActorProperty carlaStartsToCallCop;
    /// <summary>
    /// Only its total is read here. In DoIsThreatenedByAaron, a total of zero is what lets the
    /// threatened lines be queued.
    /// </summary>
    public ActorProperty waitForAaronToBeFarTimer;
    public ActorProperty warnedAaronToStop;

    /// <summary>
    /// Reaction triggers. Some are recalculated every frame (aaronInSight, actorsUnderControl,
    /// readyToSearchApartment). Others are only raised here and are cleared by the task that
    /// handles them, such as shotByAaron, stabbedByAaron, hitLockedFrontDoor and
    /// hitBathroomLockedDoor.
    /// </summary>
    [Header("COP Story ActorProperty")]
    //ACTOR PROPERTIES
    public ActorProperty aaronGettingUpHandcuffed, aaronGettingUpWhileIntroSarah, aaronInSight, aaronIsFarAway, aaronAtDesiredLocation, actorsUnderControl;
    /// <summary>
    /// searchedLivingRoom, searchedBathroom and searchedBedroom are only set through
    /// SetLocationAsSearched and are cleared together by ResetAllSearchedLocations.
    /// </summary>
    public ActorProperty copDecidesToLeaveHouse, tiredOfWaitingForWatch, copIsHandcuffedByAaron, reactToWatchOnFloor, learnsAaronIsTheKiller, seeBabyClothesCopRedeemed, foundActorLockedInBathroom, hitBathroomLockedDoor, hitLockedFrontDoor, isPassingOutFromWounds, knowsAaronPassedOutWithoutCopInvolvement, reactToPhoneRinging, recoveredFromElectrocution, searchedLivingRoom, searchedBathroom, searchedBedroom;
    /// <summary>
    /// timeToEnterHouse is never cleared in this class once it is set. wantsToIntroduceToAaron and
    /// wantsToIntroduceToWife are recomputed each frame in ActorKnowledgeManager.
    /// </summary>
    public ActorProperty wifeSaidAaronIsHome, readyToSearchApartment, seesAaaronAndBelievesHeIsNotHome, seesAaronLeavingApartment, seeSarahBeingStabbed, seeAaronStabSelf, seeSarahInCorridor, seeSarahUnconscious, shotByAaron, stabbedByAaron, timeToEnterHouse, tooMuchDamage, torturedByAaron, useLightSwitch, wantsToIntroduceToAaron, wantsToIntroduceToWife, wantsToStopAaron, wasElectrocuted, wifeLeftElevator, wifeReturnedToApartment;
    /// <summary>
    /// aaronDoesNotBringPhone is raised while WaitForAaronToBringPhoneStory is current.
    /// reactToCopsArrival is raised when copsHaveArrived is set and aaronFinished911Call is not.
    /// </summary>
    public ActorProperty aaronDoesNotBringPhone, reactToCopsArrival;
    /// <summary>
    /// True while currentBusyDoorTrigger is set and the actor lookup at its position still finds
    /// someone; see the start of ActorPropertyManager.
    /// </summary>
    public ActorProperty waitingForBusyDoor;

    //STORIES
    [Header("COP STORY Nodes")]
    public Story DebugStory;
    /// <summary>
    /// Story node references. The per-frame managers compare them by reference with
    /// currentActorContent.currentStory and also read their isStarted flags.
    /// </summary>
    public Story ReactToCopsArrivalStory, AnswerPhoneStory, ArrestBothImmediatelyStory, BreakInFrontDoorStory, CatchSarahInCorridorStory, CopEntersApartmentStory, CopSearchHouseStory, CopWantsToLeaveHouseStory, ExitElevatorStory, FindWatchOnFloorStory, GetOutRoomStory, GetInElevatorStory;
    /// <summary>
    /// The checks below treat "is the current story" and isStarted as separate conditions. Many of
    /// them test both for the same node.
    /// </summary>
    public Story IdleStory, InterrogateAaronAboutCarlaStory, InterrogateAaronCooperatesStory, InterrogateAaronStory, InterrogateAaronToDeathStory, InterrogateBothStory, InterrogateBothForcedStory, InterrogateWifeAloneStory, InterrogateWifeGetWatchStory, IntroductionToAaronStory, IntroductionToSarahStory, IsDeadStory, IsThreatenedByAaronStory, IsElectrocutedStory;
    public Story KillAaronStory, KillAaronWhileHandcuffedStory, KillSarahStory, LeaveTheHouseCopStory;
    public Story MakeDealWithAaronStory, MakeWifeDeathAccidentalStory, PassOutFromWoundsStory, PissedAtAaronStory, PrepareApartmentStory;
    public Story ReactToAaronBeingKillerStory, ReactToAaronShowingBabyClothesStory, PrepareRoomWithWifeStory;
    public Story ReactToAaronLeavingApartmentStory, ReactToAaronUnconsciousStory, ReactToBeingShotStory, ReactToBusyDoorStory, ReactToKnifeAttackFailStory, ReactToKnifeAttackStory, ReactToLightSwitchStory, ReactToSarahBeingStabbedStory, ReactToAaronStabbingSelfStory, ReactToSarahInnocenceStory, CheckPhotoInFridgeStory, BelieveSarahInnocenceStory;
    public Story ReactToSarahUnconsciousStory, CheckSarahUnconsciousStory;
    public Story WakeUpFromElectrocutionStory, RecoverFromElectrocutionStory, ReleaseBothStory, SearchHouseBathroomStory;
    public Story StopAaronFromGettingUpStory, StopAaronDuringSarahIntroStory, TortureAaronStory, WarnAaronToStopStory, WaitForAaronToConfessStory, AskAaronToCall911Story, WaitForAaronToBringPhoneStory, SayGoodByeToAaronStory;

    //TRANSFORMS
    public Transform currentBusyDoorTrigger;
    /// <summary>
    /// Target for PrepareRoomWithWifeStory. True asks for the player actor to be in the Bedroom,
    /// false asks for any other location; aaronAtDesiredLocation reports whether the target holds.
    /// </summary>
    public bool playerStayInBedroom = false;

    /// <summary>
    /// Needs to run before Update can do any work. On NewGame it fetches Manager by the
    /// PlayerInputReader tag and the cop components from ACTOR_COP. For other load types those
    /// references are not reassigned here, so they must already hold values from an earlier call.
    /// </summary>
    public void InitializeScript(SceneLoadType sceneLoadType)
    {
        if (sceneLoadType == SceneLoadType.NewGame)
        {
            manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();

            playerInteractions = GameObject.Find("ACTOR_COP").GetComponent<Player_Interactions>();
            playerProperties = GameObject.Find("ACTOR_COP").GetComponent<Player_Properties>();

            // A new game starts the cop at the Elevator hotspot, which DoExitElevator then leaves.
            playerProperties.currentHotspot.location = Manager.currentLocation.Elevator;
        }

        // Generate comes before reset because ResetCustomScriptVariables calls ResetValues on the
        // objects that GenerateCustomProperties creates; reversing the order would reset the old
        // objects.
        GenerateCustomProperties();
        ResetCustomScriptVariables();
    }

    /// <summary>
    /// Empties the actor's customProperties list, then constructs four fresh ActorProperty objects,
    /// passing that list to each constructor. Any reference to an earlier object held elsewhere
    /// keeps pointing at the discarded instance.
    /// </summary>
    public void GenerateCustomProperties()
    {
        playerProperties.customProperties.Clear();
        isInterrogatingAaron = new ActorProperty("isInterrogatingAaron", playerProperties.customProperties);
        carlaStartsToCallCop = new ActorProperty("carlaStartsToCallCop", playerProperties.customProperties);
        waitForAaronToBeFarTimer = new ActorProperty("waitForAaronToBeFarTimer", playerProperties.customProperties);
        warnedAaronToStop = new ActorProperty("warnedAaronToStop", playerProperties.customProperties);
    }

    /// <summary>
    /// Returns the custom properties to their reset values and forgets any door the cop was waiting
    /// at.
    /// </summary>
    void ResetCustomScriptVariables()
    {
        isInterrogatingAaron.ResetValues();
        carlaStartsToCallCop.ResetValues();
        waitForAaronToBeFarTimer.ResetValues();
        warnedAaronToStop.ResetValues();

        // With no trigger set, ActorPropertyManager sets waitingForBusyDoor to false on the next
        // frame.
        currentBusyDoorTrigger = null;
    }

    /// <summary>
    /// Turns a hit into reaction flags. Damage of 3 or more only raises tooMuchDamage. Otherwise
    /// the first hit with damage of at least 1 grants isThreatened. While the cop is conscious,
    /// being threatened and handcuffed without knowsAaronKilledAbraham or knowsAaronMarriedSister
    /// counts as torture. Otherwise a stab or shot taken while unthreatened and on the floor raises
    /// stabbedByAaron or shotByAaron. Beating, suffocation and headbutts are only logged.
    /// </summary>
    public void DoAttackedResult(Player_Properties.DamageType typeOfAttack)
    {
        // Example: damage 3 sets tooMuchDamage and returns, skipping the threat grant, the torture
        // count and the electrocution clamp.
        if (playerProperties.damage >= 3)
        {
            tooMuchDamage.state = true;
            return;
        }
        else if (playerProperties.damage >= 1 && !isThreatened.state)
        {
            // The !isThreatened guard makes this a one-time grant. The stab and shot checks below
            // also require !isThreatened, so whether they can fire on this same call depends on
            // GetKnowledge having already set the state.
            manager.knowledgeInteractions.GetKnowledge(isThreatened);

            Debug.Log("Cop isThreatened = true! Attacked by " + typeOfAttack + " - total Damage of: " + playerProperties.damage);
        }

        //TORTURED BY AARON

        if (!playerProperties.isUnconscious.state)
        {
            // Torture takes priority over the stab and shot flags. The early return also skips the
            // electrocution clamp at the end.
            if (isThreatened.state && playerProperties.isHandcuffed.state && !knowsAaronKilledAbraham.state && !knowsAaronMarriedSister.state)
            {
                // The total counts torture events. DoIsThreatenedByAaron starts its reply dialog
                // only when this total is exactly 1 and the state is still set.
                torturedByAaron.total++;
                torturedByAaron.state = true;
                return;
            }

            if (typeOfAttack == Player_Properties.DamageType.IsStabbed)
            {
                // Only an unthreatened cop lying on the floor gets stabbedByAaron.
                // DoReactToKnifeAttack clears it again.
                if (!isThreatened.state && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
                {
                    stabbedByAaron.state = true;
                }
            }
            else if (typeOfAttack == Player_Properties.DamageType.IsShot)
            {
                // Same rule as the stab case. DoReactToBeingShot clears shotByAaron.
                if (!isThreatened.state && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
                {
                    shotByAaron.state = true;
                }
            }
            else if (typeOfAttack == Player_Properties.DamageType.IsBeatUp || typeOfAttack == Player_Properties.DamageType.IsSuffocated || typeOfAttack == Player_Properties.DamageType.IsHeadButted)
            {
                // These attack types are only reported through Debug.LogError; no flag is set for
                // them.
                Debug.LogError("DoAttackedResult(): ERROR Cop is being " + typeOfAttack + ", but that should be impossible!");
            }
        }

        // While the cop is unconscious, electrocuted and handcuffed all at once, the electrocution
        // count is capped.
        if (playerProperties.isUnconscious.state && playerProperties.isElectrocuted.state && playerProperties.isHandcuffed.state)
        {
            // Example: a total of 5 becomes 3, while 2 or 3 are left as they are.
            if (playerProperties.isElectrocuted.total > 3)
            {
                playerProperties.isElectrocuted.total = 3;
            }
        }
    }

    /// <summary>
    /// Does nothing until InitializeScript has provided playerProperties, while the actor's content
    /// is inactive, or while the world is paused. ManageBusyState runs last because it reads
    /// isInterrogatingAaron, which ActorKnowledgeManager sets on the same frame.
    /// </summary>
    void Update()
    {
        if(playerProperties != null && playerProperties.currentActorContent.isActive && !manager.worldInteractions.worldIsPaused)
        {
            ActorPropertyManager();
            ActorKnowledgeManager();
            ManageBusyState();
        }
    }

    /// <summary>
    /// First per-frame pass, over ActorProperty flags. A few are recalculated on every call
    /// (waitingForBusyDoor, waitingForPhone, foundActorLockedInBathroom, copIsHandcuffedByAaron,
    /// readyToSearchApartment, playerStayedHandcuffedTheWholeTime). Many others are only raised
    /// here and must be cleared by the task that handles them, or are never cleared in this class.
    /// The statement order matters where one flag feeds a later check, as with
    /// playerStayedHandcuffedTheWholeTime and the stealth block.
    /// </summary>
    void ActorPropertyManager()
    {
        if (currentBusyDoorTrigger != null)
        {
            // currentBusyDoorTrigger is only cleared in this class. It is dropped as soon as the
            // lookup at its position returns null, which also lowers waitingForBusyDoor.
            if (ToolsActors.FindActorsAtSelectedPos(manager.actorCop, manager.allActiveSceneActors, currentBusyDoorTrigger.position) == null)
            {
                waitingForBusyDoor.state = false;
                currentBusyDoorTrigger = null;
            }
            else
            {
                waitingForBusyDoor.state = true;
            }
        }
        else
        {
            waitingForBusyDoor.state = false;
        }

        // Requires a total of exactly 1 and then raises it to 2, so the snap to waypointCopStart
        // runs at most once. It also waits until the elevator door reports Closed.
        if (copReturnedHome.state && copReturnedHome.total == 1 && manager.objElevatorDoor.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
        {
            ToolsActors.SnapActorToPoint(manager.actorCop, manager.apartmentManager.waypointCopStart.position, true);
            copReturnedHome.total++;
        }
        // While the cop waits for the phone, the player actor holding an active call or being
        // outside the apartment counts as not bringing it.
        if (playerProperties.currentActorContent.currentStory == WaitForAaronToBringPhoneStory)
        {
            if ((manager.actorPlayerInteractions.activePhonecallPhone != null) || (!manager.actorPlayerProperties.isInsideApartment.state))
            {
                aaronDoesNotBringPhone.state = true;
            }
        }
        // Reset on every frame, so foundActorLockedInBathroom is true only on frames where the
        // checks below pass.
        foundActorLockedInBathroom.state = false;
        if (playerProperties.currentActorContent.currentStory == SearchHouseBathroomStory)
        {
            // Because && binds before ||, this reads as: the recorded locked-in actor is in the
            // cop's sight, or no actor is recorded and the bathroom bolt lock is broken.
            if (manager.apartmentManager.actorLockedInBathroom != null && playerProperties.actorsInSight.Contains(manager.apartmentManager.actorLockedInBathroom)
            || manager.apartmentManager.actorLockedInBathroom == null && manager.apartmentManager.doorBathroom.doorProperties.doorLockObject.boltLockProperties.isBroken)
            {
                // An actor still in the middle of a UsingDoor action is not yet counted as found.
                if(manager.apartmentManager.actorLockedInBathroom == null || manager.apartmentManager.actorLockedInBathroom.GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction != PlayerActions.UsingDoor)
                {
                    foundActorLockedInBathroom.state = true;
                    // Clearing the record means the sight clause cannot fire again until someone
                    // assigns a new actor; the broken-lock clause can still fire.
                    manager.apartmentManager.actorLockedInBathroom = null;
                }
            }
        }

        // Set once the cop, already knowing the player actor is home, is in a dialog that includes
        // him. It is never cleared here and later picks the pissedAtAaronSequence branch.
        if (!copSpokeWithAaron.state && copKnowsAaronIsHome.state && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog && playerInteractions.currentConversation.dialogActors.Contains(manager.actorPlayer))
        {
            copSpokeWithAaron.state = true;
        }

        // Mirrors whether the phone-wait story is current. ManageBusyState also frees the cop
        // during that story.
        if(playerProperties.currentActorContent.currentStory == WaitForAaronToBringPhoneStory)
        {
            waitingForPhone.state = true;
        }
        else
        {
            waitingForPhone.state = false;
        }

        // During either introduction, the wife actor becomes readyToReasonWithCop if she knows she
        // is innocent, or has both heardAboutCop and knowsYouKilledAbraham, and the cop's first
        // global action is a HandcuffAction.
        if (IntroductionToAaronStory.isStarted || IntroductionToSarahStory.isStarted)
        {
            if (manager.storyWife.knowsSheIsInnocent.state || (manager.storyWife.heardAboutCop.state && manager.storyWife.knowsYouKilledAbraham.state))
            {
                if (!manager.storyWife.readyToReasonWithCop.state)
                {
                    // Count is checked first so that globalActions[0] is never read from an empty
                    // list.
                    if (playerInteractions.globalActions.Count > 0 && playerInteractions.globalActions[0].actionName == ActionID.HandcuffAction)
                    {
                        manager.storyWife.readyToReasonWithCop.state = true;
                    }
                }
            }
        }

        // Example: playerStayInBedroom true with the player actor in the Bedroom gives true, and
        // false with him in the Kitchen also gives true; either mismatch gives false. Outside this
        // story the flag keeps its last value.
        if (PrepareRoomWithWifeStory.isStarted)
        {
            if ((manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Bedroom && playerStayInBedroom) || (manager.actorPlayerProperties.currentHotspot.location != Manager.currentLocation.Bedroom && !playerStayInBedroom))
            {
                aaronAtDesiredLocation.state = true;
            }
            else
            {
                aaronAtDesiredLocation.state = false;
            }
        }

        // A plain per-frame mirror of the cop's own isHandcuffed state.
        if (playerProperties.isHandcuffed.state)
        {
            copIsHandcuffedByAaron.state = true;
        }
        else
        {
            copIsHandcuffedByAaron.state = false;
        }

        // readyToSearchApartment is true only while the entry is under way
        // (CopEntersApartmentStory started, or the corridor catch together with the wife
        // introduction), none of the listed stories is running or current, the cop counts as
        // inside, and he does not yet know both actors are home. Every other path writes false, so
        // the flag drops as soon as any condition fails.
        if (CopEntersApartmentStory.isStarted || (CatchSarahInCorridorStory.isStarted && IntroductionToSarahStory.isStarted))
        {
            if (!PrepareApartmentStory.isStarted && !IsElectrocutedStory.isStarted && !ReactToSarahInnocenceStory.isStarted && playerProperties.currentActorContent.currentStory != IntroductionToAaronStory && playerProperties.currentActorContent.currentStory != IntroductionToSarahStory && playerProperties.currentActorContent.currentStory != CatchSarahInCorridorStory && playerProperties.currentActorContent.currentStory != ReactToSarahUnconsciousStory && playerProperties.currentActorContent.currentStory != CheckSarahUnconsciousStory && playerProperties.currentActorContent.currentStory != InterrogateAaronCooperatesStory)
            {
                // Standing at an open front door counts as inside. Example: 0.5 from the door with
                // the door Open qualifies, while 0.7 does not, and neither does any distance with
                // the door closed.
                if (copInsideApartment.state || (copInsideApartment.state == false && manager.apartmentManager.doorFront.doorProperties.doorState == Obj_Properties_Class.DoorState.Open && Vector3.Distance(manager.actorCop.position, manager.apartmentManager.doorFront.transform.position) < 0.6f))
                {
                    if (copKnowsAaronIsHome.state && copKnowsSarahIsHome.state)
                    {
                        readyToSearchApartment.state = false;
                    }
                    else
                    {
                        readyToSearchApartment.state = true;
                    }
                }
                else
                {
                    readyToSearchApartment.state = false;
                }
            }
            else
            {
                readyToSearchApartment.state = false;
            }
        }
        else
        {
            readyToSearchApartment.state = false;
        }

        // Once the wife actor's story reports she got into the elevator, caughtSarahOutside is
        // granted once.
        if (manager.storyWife.wifeGotInsideElevator.state && !caughtSarahOutside.state)
        {
            manager.knowledgeInteractions.GetKnowledge(caughtSarahOutside);
        }

        // Latches after worldTime passes 270, or earlier if the wife actor got into the elevator.
        if (Story_World.worldTime > 270 || manager.storyWife.wifeGotInsideElevator.state)
        {
            timeToEnterHouse.state = true;
        }
        // A bump into a Bathroom door raises hitBathroomLockedDoor unless the bathroom search is
        // already current. A bump into a door located in the Kitchen raises hitLockedFrontDoor
        // unless CopEntersApartmentStory is current. DoSearchHouseBathroom and DoBreakInFrontDoor
        // clear these flags again.
        if (playerProperties.hitLockedDoor != null)
        {
            if(playerProperties.hitLockedDoor.doorProperties.location == Manager.currentLocation.Bathroom)
            {
                if (playerProperties.currentActorContent.currentStory != SearchHouseBathroomStory)
                {
                    hitBathroomLockedDoor.state = true;
                }
            }
            else if(playerProperties.hitLockedDoor.doorProperties.location == Manager.currentLocation.Kitchen)
            {
                if (playerProperties.currentActorContent.currentStory != CopEntersApartmentStory)
                {
                    hitLockedFrontDoor.state = true;
                }
            }
            // The bump is consumed after it has been read, so each hit is handled on one frame
            // only.
            playerProperties.hitLockedDoor = null;
        }


        // During a restart that picked restartExitApartment, seeing the player actor while the cop
        // is not handcuffed raises seesAaronLeavingApartment.
        if(manager.storyPlayer.isRestarting.state && manager.storyPlayer.restartSelectedKnowledge == manager.storyPlayer.restartExitApartment && playerProperties.actorsInSight.Contains(manager.actorPlayer) && !playerProperties.isHandcuffed.state)
        {
            seesAaronLeavingApartment.state = true;
        }

        // Recomputed every frame. It is true only while the cop has never been electrocuted (total
        // 0), has handcuffed the player actor, that actor is still cuffed and on the floor, and
        // the cop has no damage. The stealth check below reads it on this same frame, so this
        // block has to stay above it.
        playerStayedHandcuffedTheWholeTime.state = false;
        if(playerProperties.isElectrocuted.total == 0 && hasHandcuffedAaron.state && manager.actorPlayerProperties.isHandcuffed.state && manager.actorPlayerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && playerProperties.damage == 0)
        {
            playerStayedHandcuffedTheWholeTime.state = true;
        }

        // PLAYER STEALTHING OUT OF APARTMENT
        if(!playerProperties.isDead.state && !playerProperties.isUnconscious.state && playerInteractions.currentBlockActionsBlocker == null && playerProperties.actorsInSight.Contains(manager.actorPlayer) && !copIsRedeemed.state && !MakeDealWithAaronStory.isStarted && !playerProperties.isHandcuffed.state && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingHandcuffReleased && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingHandcuffed && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingStabbed)
        {
            // Reached only when the cop is alive, conscious, unblocked, sees the player actor, is
            // not redeemed, has not started the deal, is not cuffed, and is not in the middle of
            // being released, cuffed or stabbed; the wake-up story is excluded too.
            if (playerProperties.currentActorContent.currentStory != WakeUpFromElectrocutionStory)
            {
                // Each clause on its own is enough: the cop believed the player actor was absent
                // but now knows he is home; he passed out without the cop and is now conscious and
                // not in the drugged-out story; he or the wife actor was cuffed by the cop and is
                // no longer cuffed; or the cop knows he is home, was never electrocuted, and the
                // handcuffed-the-whole-time case does not hold.
                if (believesAaronIsNotHome.state && copKnowsAaronIsHome.state || knowsAaronPassedOutWithoutCopInvolvement.state && !manager.actorPlayerProperties.isUnconscious.state && !manager.storyPlayer.PlayerGetDruggedOutStory.isStarted || hasHandcuffedAaron.state && !manager.actorPlayerProperties.isHandcuffed.state || hasHandcuffedSarah.state && !manager.actorWifeProperties.isHandcuffed.state || copKnowsAaronIsHome.state && playerProperties.isElectrocuted.total == 0 && !playerStayedHandcuffedTheWholeTime.state)
                {
                    // A threatened cop with damage 2 or more passes out instead; with damage 1, or
                    // when unthreatened, he wants to stop the player actor.
                    if (isThreatened.state && playerProperties.damage >= 2)
                    {
                        isPassingOutFromWounds.state = true;
                    }
                    else
                    {
                        wantsToStopAaron.state = true;
                    }
                }
            }
        }

        // Seeing the pocket watch once is enough: knowsWatchLocation stays true here even after
        // the watch moves.
        if (playerProperties.LineOfSight(manager.apartmentManager.objPocketWatch.transform) && !knowsWatchLocation.state)
        {
            knowsWatchLocation.state = true;
        }

        // Under control means both actors are neutralised (player actor cuffed or passed out, and
        // wife actor cuffed or known unconscious), or the wife actor is cuffed while the player
        // actor is believed absent. The flag is forced false during the watch reaction and during
        // electrocution.
        if (!reactToWatchOnFloor.state && !IsElectrocutedStory.isStarted)
        {
            if (((hasHandcuffedAaron.state || knowsAaronPassedOutWithoutCopInvolvement.state) && (hasHandcuffedSarah.state || knowsSarahIsUnconscious.state)) || (hasHandcuffedSarah.state && believesAaronIsNotHome.state))
            {
                actorsUnderControl.state = true;
            }
            else
            {
                actorsUnderControl.state = false;
            }
        }
        else
        {
            actorsUnderControl.state = false;
        }

        // The watch reaction fires once the cop has seen the watch, does not hold it, has the wife
        // actor handled and the player actor handled or believed absent, is not redeemed, and is
        // not already getting the watch through InterrogateWifeGetWatchStory or
        // InterrogateAaronCooperatesStory. Once set, it keeps actorsUnderControl false on later
        // frames.
        if (knowsWatchLocation.state && !copHasWatch.state && (hasHandcuffedAaron.state || knowsAaronPassedOutWithoutCopInvolvement.state || believesAaronIsNotHome.state) && (hasHandcuffedSarah.state || knowsSarahIsUnconscious.state) && !copIsRedeemed.state && playerProperties.currentActorContent.currentStory != InterrogateWifeGetWatchStory && playerProperties.currentActorContent.currentStory != InterrogateAaronCooperatesStory)
        {
            reactToWatchOnFloor.state = true;
        }

        // Only raised here; the flag is not cleared while the 911 call has not finished.
        if (manager.storyWorld.copsHaveArrived.state && !aaronFinished911Call.state)
        {
            reactToCopsArrival.state = true;
        }

        // Only while the cop sees the player actor, has cuffed him, and he is still cuffed. His
        // gettingUpHandcuffed flag picks the reaction: during the wife introduction, or a bathroom
        // search started within it, aaronGettingUpWhileIntroSarah is raised; otherwise
        // aaronGettingUpHandcuffed is raised, unless the introduction variant is already set.
        // Kill, release and recovery stories clear the flag instead.
        if (hasHandcuffedAaron.state && playerProperties.actorsInSight.Contains(manager.actorPlayer) && manager.actorPlayerProperties.isHandcuffed.state)
        {
            if (manager.storyPlayer.gettingUpHandcuffed.state && !InterrogateAaronToDeathStory.isStarted && !ReleaseBothStory.isStarted && !RecoverFromElectrocutionStory.isStarted && playerProperties.currentActorContent.currentStory != KillAaronStory && playerProperties.currentActorContent.currentStory != WakeUpFromElectrocutionStory)
            {
                if (playerProperties.currentActorContent.currentStory == IntroductionToSarahStory || (playerProperties.currentActorContent.currentStory == SearchHouseBathroomStory && IntroductionToSarahStory.isStarted))
                {
                    aaronGettingUpWhileIntroSarah.state = true;
                }
                else if (!aaronGettingUpWhileIntroSarah.state)
                {
                    aaronGettingUpHandcuffed.state = true;
                }
            }
            else
            {
                aaronGettingUpHandcuffed.state = false;
            }
        }
        else
        {
            aaronGettingUpHandcuffed.state = false;
        }

        // Never electrocuted, alive, unblocked, and with no action or only an idle action counts
        // as recovered. Because the test is on total being 0, the flag can rise before any
        // electrocution has happened, and nothing here clears it.
        if (playerProperties.isElectrocuted.total == 0 && !playerProperties.isDead.state && playerInteractions.currentBlockActionsBlocker == null)
        {
            if ((playerInteractions.activeAction == null) || playerInteractions.activeAction != null && playerInteractions.activeAction.actionName == ActionID.IdleAction)
            {
                recoveredFromElectrocution.state = true;
            }
        }

        // Knowing the player actor is somewhere at home (granted in DoWhereIsYourHusband,
        // DoRecoverFromElectrocution or on sighting) while copKnowsAaronIsHome is false raises
        // wifeSaidAaronIsHome.
        if (copKnowsAaronIsSomewhereHome.state && copKnowsAaronIsHome.state == false)
        {
            wifeSaidAaronIsHome.state = true;
        }
    }

    /// <summary>
    /// Second per-frame pass. It sets interrogation and stress state from the current story,
    /// mirrors the watch and phones from the inventories, and records handcuffing. It also decides
    /// whom the cop wants to confront next, notes what he has seen happen to the other two actors,
    /// and runs the timed incoming call. One-time knowledge goes through GetKnowledge guarded by
    /// its own state, while mirrors are written directly on every call.
    /// </summary>
    void ActorKnowledgeManager()
    {
        // isInterrogatingAaron is true while any of these stories is current. ManageBusyState
        // reads it later on the same frame as one of the cases that clear isBusy.
        if (playerProperties.currentActorContent.currentStory == IntroductionToAaronStory || playerProperties.currentActorContent.currentStory == IntroductionToSarahStory || playerProperties.currentActorContent.currentStory == PrepareApartmentStory || playerProperties.currentActorContent.currentStory == InterrogateAaronStory || playerProperties.currentActorContent.currentStory == InterrogateBothStory || playerProperties.currentActorContent.currentStory == TortureAaronStory || playerProperties.currentActorContent.currentStory == ArrestBothImmediatelyStory || playerProperties.currentActorContent.currentStory == ReactToSarahInnocenceStory || playerProperties.currentActorContent.currentStory == CheckPhotoInFridgeStory || playerProperties.currentActorContent.currentStory == BelieveSarahInnocenceStory || playerProperties.currentActorContent.currentStory == WaitForAaronToConfessStory)
        {
            isInterrogatingAaron.state = true;
        }
        else
        {
            isInterrogatingAaron.state = false;
        }

        // Being electrocuted and back to an idle action raises wasElectrocuted; it is not cleared
        // here.
        if(playerProperties.isElectrocuted.state && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IdleAction)
        {
            wasElectrocuted.state = true;
        }

        // Only the target's isHandcuffed state is tested, so the knowledge is granted whoever
        // applied the cuffs.
        if (manager.actorWifeProperties.isHandcuffed.state && !copHandcuffedWife.state)
        {
            manager.knowledgeInteractions.GetKnowledge(copHandcuffedWife);
        }
        if (manager.actorPlayerProperties.isHandcuffed.state && !copHandcuffedAaron.state)
        {
            manager.knowledgeInteractions.GetKnowledge(copHandcuffedAaron);
        }

        //HAS WATCH
        if (playerProperties.currentInventory.Contains(manager.apartmentManager.objPocketWatch))
        {
            // copHasWatch mirrors the cop's inventory on every frame, so handing over or dropping
            // the watch clears it on the next frame.
            copHasWatch.state = true;
        }
        else
        {
            copHasWatch.state = false;
        }

        // Both phone flags concern objPhoneWife: playerHasPhone reads the player actor's inventory
        // and copHasSarahPhone reads the cop's.
        if (manager.actorPlayerProperties.currentInventory.Contains(manager.apartmentManager.objPhoneWife))
        {
            playerHasPhone.state = true;
        }
        else
        {
            playerHasPhone.state = false;
        }

        if (playerProperties.currentInventory.Contains(manager.apartmentManager.objPhoneWife))
        {
            copHasSarahPhone.state = true;
        }
        else
        {
            copHasSarahPhone.state = false;
        }

        // Reset first, then set while the cop is cuffed or while the release action is still
        // playing. The flag therefore stays up until that action ends.
        copIsHandcuffed.state = false;
        //IS HANDCUFFED
        if(playerProperties.isHandcuffed.state || playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingHandcuffReleased)
        {
            copIsHandcuffed.state = true;
        }

        //WANTS TO INTRODUCE TO AARON
        if (copKnowsAaronIsHome.state && !copKnowsSarahIsHome.state || (copKnowsAaronIsHome.state && copKnowsSarahIsHome.state && (playerProperties.closestActorInSight == manager.actorPlayer || (playerProperties.closestActorInSight != manager.actorPlayer && playerProperties.actorsInSight.Contains(manager.actorPlayer) && manager.actorWifeProperties.isUnconscious.state)) && !CatchSarahInCorridorStory.isStarted) || (copKnowsAaronIsHome.state && (manager.actorWifeProperties.isHandcuffed.state || knowsSarahIsUnconscious.state)))
        {
            // The outer test picks the player actor as the target when he is the only actor known
            // home; or when both are known home and he is the closest in sight (or in sight while
            // the wife actor is unconscious) outside the corridor catch; or when the wife actor is
            // already cuffed or known unconscious. This inner test then blocks the introduction
            // while he is passed out or cuffed, during stories that already deal with either
            // actor, while waiting for a confession, during electrocution or killing, and once the
            // cop is redeemed.
            if (!knowsAaronPassedOutWithoutCopInvolvement.state && !manager.actorPlayerProperties.isHandcuffed.state && (playerProperties.currentActorContent.currentStory != IntroductionToSarahStory) && playerProperties.currentActorContent.currentStory != ReactToSarahInnocenceStory && playerProperties.currentActorContent.currentStory != CheckPhotoInFridgeStory && playerProperties.currentActorContent.currentStory != BelieveSarahInnocenceStory && playerProperties.currentActorContent.currentStory != InterrogateAaronCooperatesStory && playerProperties.currentActorContent.currentStory != ArrestBothImmediatelyStory && playerProperties.currentActorContent.currentStory != ExitElevatorStory && waitingForAaronToConfess.state == false && !IsElectrocutedStory.isStarted && !KillAaronStory.isStarted && !copIsRedeemed.state)
            {
                // While the player actor is using a door, the flag keeps its previous value
                // instead of being set or cleared.
                if(manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.UsingDoor)
                {
                    //TO PREVENT A PING-PONG-EFFECT WHEN OPENING A DOOR
                }
                else
                {
                    wantsToIntroduceToAaron.state = true;
                }
            }
            else
            {
                wantsToIntroduceToAaron.state = false;
            }
        }
        else
        {
            wantsToIntroduceToAaron.state = false;
        }

        //WANTS TO INTRODUCE TO WIFE
        if (manager.actorWifeProperties.isInsideApartment.state && (playerProperties.isInsideApartment.state || playerProperties.isInsideApartment.state == false && CatchSarahInCorridorStory.isStarted || playerProperties.isInsideApartment.state == false && (Vector3.Distance(manager.actorCop.position, manager.apartmentManager.doorFront.transform.position) < 0.6f)))
        {
            // The outer test requires the wife actor to be inside, and the cop to be inside, in
            // the corridor catch, or within 0.6 of the front door. Then, mirroring the
            // introduction check above, she is the target if she is the only actor known home, the
            // closest in sight when both are known, or the player actor is already cuffed or
            // passed out.
            if (copKnowsSarahIsHome.state && !copKnowsAaronIsHome.state || (copKnowsSarahIsHome.state && copKnowsAaronIsHome.state && playerProperties.closestActorInSight == manager.actorWife) || (copKnowsSarahIsHome.state && (manager.actorPlayerProperties.isHandcuffed.state || knowsAaronPassedOutWithoutCopInvolvement.state)))
            {
                // Blocked once she is cuffed or has been seen unconscious, and during stories that
                // already deal with her or with the player actor.
                if (!manager.actorWifeProperties.isHandcuffed.state && !sawSarahUnconscious.state && playerProperties.currentActorContent.currentStory != IntroductionToAaronStory && playerProperties.currentActorContent.currentStory != CatchSarahInCorridorStory && playerProperties.currentActorContent.currentStory != ArrestBothImmediatelyStory && !ReactToSarahInnocenceStory.isStarted && !ReactToSarahUnconsciousStory.isStarted && !IsElectrocutedStory.isStarted)
                {
                    // As with the player actor, the flag keeps its value while she is using a
                    // door.
                    if(manager.actorWifeInteractions.activeActionInteraction.activePlayerAction == PlayerActions.UsingDoor)
                    {
                        //TO PREVENT A PING-PONG-EFFECT WHEN OPENING THE BATHROOM DOOR
                    }
                    else
                    {
                        wantsToIntroduceToWife.state = true;
                    }
                }
                else
                {
                    wantsToIntroduceToWife.state = false;
                }
            }
            else
            {
                wantsToIntroduceToWife.state = false;
            }
        }
        else
        {
            wantsToIntroduceToWife.state = false;
        }

        // True only while both the cop and the wife actor are outside the apartment, she is
        // conscious and in sight, and neither the house search nor her introduction has started;
        // it is recomputed every frame.
        if (playerProperties.actorsInSight.Contains(manager.actorWife) && !manager.actorWifeProperties.isInsideApartment.state && playerProperties.isInsideApartment.state == false && !manager.actorWifeProperties.isUnconscious.state && CopSearchHouseStory.isStarted == false && !IntroductionToSarahStory.isStarted)
        {
            seeSarahInCorridor.state = true;
        }
        else
        {
            seeSarahInCorridor.state = false;
        }

        // Latches once the cop knows she is home, is inside or within 6 of her, and she is
        // drugged, electrocuted or stabbed. It is skipped while she is lying down during a started
        // introduction to an uncuffed player actor, and while that introduction is the current
        // story.
        if (copKnowsSarahIsHome.state)
        {
            if (Vector3.Distance(manager.actorCop.position, manager.actorWife.position) < 6 || playerProperties.isInsideApartment.state)
            {
                if (manager.actorWifeProperties.isDruggedOut.state || manager.actorWifeProperties.isElectrocuted.state || manager.storyWife.isStabbedByAaron.state)
                {
                    if (!(manager.actorWifeProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown && IntroductionToAaronStory.isStarted && !manager.actorPlayerProperties.isHandcuffed.state))
                    {
                        if (playerProperties.currentActorContent.currentStory != IntroductionToAaronStory)
                        {
                            seeSarahUnconscious.state = true;
                        }
                    }
                }
            }
        }

        //SEES AARON STABBING SARAH
        if (!playerProperties.isUnconscious.state && playerProperties.actorsInSight.Contains(manager.actorPlayer))
        {
            // Witnessing needs the player actor in sight and the wife actor's current action to be
            // IsBeingStabbedWife. The flag is only raised here.
            if (manager.actorWifeInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingStabbedWife)
            {
                seeSarahBeingStabbed.state = true;
            }
        }

        //SEES AARON STABBING HIMSELF
        if(!playerProperties.isUnconscious.state && manager.actorWifeProperties.isUnconscious.state && playerProperties.actorsInSight.Contains(manager.actorPlayer) && manager.actorPlayerProperties.isUnconscious.state && manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.KnifeAttack)
        {
            // Only the KnifeAttack_Self_02, _03 and _04 animations count, and only while the other
            // two actors are unconscious and the player actor is in view.
            if (manager.actorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_02 || manager.actorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_03 || manager.actorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_04)
            {
                seeAaronStabSelf.state = true;
            }
        }


        //PLAYER GOT HANDCUFFED
        if (playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.Handcuffing)
        {
            // Records are written only while the cop is not in the middle of Handcuffing, so they
            // appear after that action ends. Unlike the isHandcuffed state they copy, they are
            // never cleared here.
            if (manager.actorPlayerProperties.isHandcuffed.state && !hasHandcuffedAaron.state)
            {
                hasHandcuffedAaron.state = true;
            }
            if (manager.actorWifeProperties.isHandcuffed.state && !hasHandcuffedSarah.state)
            {
                hasHandcuffedSarah.state = true;
            }
        }

        //PLAYER GOT FULLY INSIDE APARTMENT
        if (playerProperties.currentHotspot.location == Manager.currentLocation.Kitchen && !copInsideApartment.state)
        {
            // Reaching the Kitchen hotspot is what counts as being fully inside.
            manager.knowledgeInteractions.GetKnowledge(copInsideApartment);
        }
        //PLAYER DIES / gets in DEAD state
        if (playerProperties.isDead.state && !copIsDead.state)
        {
            // Granted once, on the first frame isDead is true.
            manager.knowledgeInteractions.GetKnowledge(copIsDead);
        }

        // isStressed is driven entirely by the current story. Any value written elsewhere is
        // overwritten here on the next frame.
        if (playerProperties.currentActorContent.currentStory == IntroductionToAaronStory || playerProperties.currentActorContent.currentStory == InterrogateAaronStory || playerProperties.currentActorContent.currentStory == InterrogateAaronCooperatesStory || playerProperties.currentActorContent.currentStory == InterrogateAaronAboutCarlaStory || playerProperties.currentActorContent.currentStory == InterrogateAaronToDeathStory || playerProperties.currentActorContent.currentStory == IntroductionToSarahStory || playerProperties.currentActorContent.currentStory == IntroductionToAaronStory || playerProperties.currentActorContent.currentStory == IntroductionToAaronStory || playerProperties.currentActorContent.currentStory == IntroductionToAaronStory || playerProperties.currentActorContent.currentStory == TortureAaronStory || playerProperties.currentActorContent.currentStory == PissedAtAaronStory || playerProperties.currentActorContent.currentStory == IsElectrocutedStory || playerProperties.currentActorContent.currentStory == KillAaronWhileHandcuffedStory || playerProperties.currentActorContent.currentStory == ReactToSarahBeingStabbedStory || playerProperties.currentActorContent.currentStory == ReactToAaronStabbingSelfStory || playerProperties.currentActorContent.currentStory == SearchHouseBathroomStory || playerProperties.currentActorContent.currentStory == ReactToCopsArrivalStory)
        {
            playerProperties.isStressed.state = true;
        }
        else
        {
            playerProperties.isStressed.state = false;
        }

        //INTRODUCTION TO AARON
        if (playerProperties.actorsInSight.Contains(manager.actorPlayer))
        {
            // A plain per-frame mirror of whether the player actor is in the sight list.
            aaronInSight.state = true;

            // The first sighting grants both the loose and the exact home knowledge.
            // DoIsElectrocuted sets copKnowsAaronIsHome back to false, so a later sighting calls
            // both grants again.
            if (!copKnowsAaronIsHome.state)
            {
                manager.knowledgeInteractions.GetKnowledge(copKnowsAaronIsSomewhereHome);
                manager.knowledgeInteractions.GetKnowledge(copKnowsAaronIsHome);
            }

            // Seeing him drugged, electrocuted, or in the drugged-out story latches that he passed
            // out without the cop. It does not during the wife introduction or the joint
            // interrogation, nor when all four hold together: he is on the floor, he is cuffed,
            // the cop is in dialog, and the cop's dialog partner is the wife actor.
            if ((manager.actorPlayerProperties.isDruggedOut.state || manager.actorPlayerProperties.isElectrocuted.state || manager.storyPlayer.PlayerGetDruggedOutStory.isStarted) && !knowsAaronPassedOutWithoutCopInvolvement.state && playerProperties.currentActorContent.currentStory != IntroductionToSarahStory && playerProperties.currentActorContent.currentStory != InterrogateBothStory && (manager.actorPlayerProperties.currentPlayerState != Player_Properties.PlayerStates.OnTheFloor || !manager.actorPlayerProperties.isHandcuffed.state || playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.InDialog || !(playerInteractions.currentDialogPartner == manager.actorWife)))
            {
                knowsAaronPassedOutWithoutCopInvolvement.state = true;
            }
        }
        else
        {
            aaronInSight.state = false;
        }

        //INTRODUCTION TO WIFE
        if (playerProperties.actorsInSight.Contains(manager.actorWife) || (playerProperties.isInsideApartment.state && manager.actorWifeProperties.activeActorEmotionalState.emotionalState == (EmotionalState.Crying)))
        {
            // She becomes known home once seen, or once the cop is inside while her emotional
            // state is Crying, so crying out of view is enough.
            if (!copKnowsSarahIsHome.state)
            {
                manager.knowledgeInteractions.GetKnowledge(copKnowsSarahIsHome);
            }
        }

        //PLAYER IS INTERRUPTED WHILE WATCHING PHONE MESSAGE
        if (playerProperties.currentInventory.Contains(manager.apartmentManager.objPhoneCop) && manager.apartmentManager.objPhoneCop.phoneVariables.isRinging && playerProperties.currentActorContent.currentStory != ExitElevatorStory && Story_World.worldTime > 273f)
        {
            // Requires the cop to carry objPhoneCop while it rings, after worldTime 273, and
            // outside ExitElevatorStory; the flag is only raised here.
            reactToPhoneRinging.state = true;
        }

        //Carla knows what the Cop is up to...
        if (Story_World.worldTime > 272f)
        {
            // After worldTime 272, a contact who will help or will stop the cop starts the ring a
            // single time, with the carlaStartsToCallCop latch preventing a restart on later
            // frames.
            if (carlaWillHelp.state || carlaWillStopCop.state)
            {
                if (!carlaStartsToCallCop.state)
                {
                    ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Trigger, "Carla calling cop: " + Story_World.worldTime);

                    carlaStartsToCallCop.state = true;

                    // The ring uses the contactCopWife text and the carlaCallsCop dialog, which
                    // DoAnswerPhone later plays with actorCopWife if the call is taken.
                    manager.apartmentManager.objPhoneCop.phoneVariables.StartPhoneRing(30, TextLineID.contactCopWife, manager.dialogManager.carlaCallsCop, manager.sfxInteractions);
                }
            }

            // Independently of the call, the contact becomes unavailable after 272. The guard
            // keeps MakeCarlaUnavailable from running again once carlaIsUnavailable is set.
            if (!carlaIsUnavailable.state)
            {
               MakeCarlaUnavailable();
            }
        }
    }

    /// <summary>
    /// Sets isBusy to true on every frame and clears it only in the listed cases: in
    /// MakeDealWithAaronStory while waitingForWatch; in WaitForAaronToBringPhoneStory; in
    /// CopWantsToLeaveHouseStory until tiredOfWaitingForWatch; and in KillAaronWhileHandcuffedStory
    /// while neither moving nor idle. It is also cleared while waking or recovering from
    /// electrocution, interrogating, unconscious, or cuffed with a floor pelvis reference, with the
    /// exceptions noted inside. Standing up from the floor after taking damage always keeps the cop
    /// busy.
    /// </summary>
    public void ManageBusyState()
    {
        playerProperties.isBusy.state = true;
        // Example: damage 1, state OnTheFloor and action StandingUp skip this whole block, so
        // isBusy stays true whatever the story.
        if (!(playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && playerProperties.damage > 0))
        {
            if(playerProperties.currentActorContent.currentStory == MakeDealWithAaronStory)
            {
                // Even during the deal, standing up from the floor keeps the cop busy, with or
                // without damage.
                if (!(playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) && waitingForWatch.state)
                {
                    playerProperties.isBusy.state = false;
                }
            }
            else if(playerProperties.currentActorContent.currentStory == WaitForAaronToBringPhoneStory)
            {
                // No condition: the cop is never busy while waiting for the phone.
                playerProperties.isBusy.state = false;
            }
            else if (playerProperties.currentActorContent.currentStory == CopWantsToLeaveHouseStory)
            {
                if(tiredOfWaitingForWatch.state == false)
                {
                    playerProperties.isBusy.state = false;
                }
            }
            else if (playerProperties.currentActorContent.currentStory == KillAaronWhileHandcuffedStory)
            {
                // Busy while Moving or Idle; any other state, such as OnTheFloor, frees him.
                if (playerProperties.currentPlayerState != Player_Properties.PlayerStates.Moving && playerProperties.currentPlayerState != Player_Properties.PlayerStates.Idle)
                {
                    playerProperties.isBusy.state = false;
                }
            }
            else if (playerProperties.currentActorContent.currentStory == WakeUpFromElectrocutionStory || playerProperties.currentActorContent.currentStory == RecoverFromElectrocutionStory || isInterrogatingAaron.state || playerProperties.isUnconscious.state || (playerProperties.isHandcuffed.state && playerProperties.activeActorFloorRef != null && playerProperties.activeActorFloorRef.refPelvis != null))
            {
                // Even in these cases the cop stays busy while the wife actor is his block-actions
                // actor, and while he is handcuffing, locking an actor or releasing cuffs.
                if (!(playerInteractions.currentBlockActionsActor == manager.actorWife) && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.Handcuffing && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsLockingActor && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.HandcuffReleasing)
                {
                    playerProperties.isBusy.state = false;
                }
            }
        }
    }

    /// <summary>
    /// Grants carlaIsUnavailable. If the player actor is on the phone with that contact at that
    /// moment, it starts carlaNoLongerAvailable in his current conversation as a new dialog.
    /// </summary>
    public void MakeCarlaUnavailable()
    {
        manager.knowledgeInteractions.GetKnowledge(carlaIsUnavailable);

        if (manager.storyPlayer.onThePhone.state && manager.storyPlayer.onThePhoneWithCarla.state)
        {
            manager.actorPlayerInteractions.currentConversation.currentDialogInteractions.DoDialog(manager.dialogManager.carlaNoLongerAvailable, DialogMode.StartNewDialog);
        }
    }

    /// <summary>
    /// Test task: step 1 queues a stay-right-there reaction at the player actor and moves to step
    /// 2. Later calls hit default, so the task never completes here.
    /// </summary>
    public void DoDebugTask()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_CopStayRightThere_01);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            default:
                break;
        }
    }

    //TASKS:    
    public void DoAnswerPhone()
    {
        // Step 1 says the answer line toward the front door. Step 2 takes the call only if the cop
        // is not stressed, is not inside, knows neither actor is home and has not started the
        // search; either way the ring stops. Step 3 completes.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorFront.transform, ActorLineID.answerPhoneReaction);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                //Phone Accepted
                if (!playerProperties.isStressed.state && !copInsideApartment.state && !copKnowsAaronIsHome.state && !copKnowsSarahIsHome.state && !CopSearchHouseStory.isStarted)
                {
                    // Accepting means walking to waypointPhonecall and talking to actorCopWife
                    // with the same carlaCallsCop dialog that started the ring.
                    manager.apartmentManager.objPhoneCop.phoneVariables.phoneInteractions.StopPhoneRing();

                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointPhonecall);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.carlaCallsCop);
                }
                //Phone Rejected
                else
                {
                    manager.apartmentManager.objPhoneCop.phoneVariables.phoneInteractions.StopPhoneRing();
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    public void DoInterruptAnswerPhone()
    {
        // Step 1: if the phone has already stopped, the cop says the interruption line toward the
        // front door; if it still rings, he only plays the answer emotion line. Step 2 silences a
        // phone that is still ringing and completes.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (!manager.apartmentManager.objPhoneCop.phoneVariables.isRinging)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorFront.transform, ActorLineID.interruptAnswerPhone);
                }
                else
                {
                    playerProperties.PlayActorEmotionLine(ActorLineID.answerPhoneReaction);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if (manager.apartmentManager.objPhoneCop.phoneVariables.isRinging)
                {
                    manager.apartmentManager.objPhoneCop.phoneVariables.phoneInteractions.StopPhoneRing();
                }
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Idle has no steps: every call falls to default and the task is never completed here.
    /// </summary>
    public void DoIdleTask()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            default:
                break;
        }
    }

    /// <summary>
    /// Step 1 grants caughtSarahOutside and starts the outdoor introduction. Step 2 opens the
    /// elevator doors if the cop is at the Elevator hotspot and waits 0.1. Step 3 sets
    /// escortedWifeToApartment on the wife actor's story and waits 1. Step 4 walks to
    /// waypointPlayerStart. Later calls hit default, so this task does not complete itself.
    /// </summary>
    public void DoCatchSarahInCorridor()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.knowledgeInteractions.GetKnowledge(caughtSarahOutside);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.introductionToSarah_Outside);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if (playerProperties.currentHotspot.location == Manager.currentLocation.Elevator)
                {
                    manager.SetElevatorDoors(Obj_Properties_Class.DoorState.Open);
                }

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 0.1f);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                // The escort flag is written only after the short wait from step 2 has been
                // queued.
                manager.storyWife.escortedWifeToApartment.state = true;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointPlayerStart);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Step 1 marks the story as not resuming after interruption, snaps the cop to
    /// waypointElevatorStartCop and waits 0.5. Step 2 grants copLeftElevator, opens the doors if he
    /// is still at the Elevator hotspot, and walks out to waypointElevatorOutside_Rotated. Step 3
    /// closes the doors and completes.
    /// </summary>
    public void DoExitElevator()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ExitElevatorStory.doesNotResumeIfInterrupted = true;
                // The final argument true is passed to SnapActorToPoint as in the return-home snap
                // in ActorPropertyManager.
                ToolsActors.SnapActorToPoint(manager.actorCop, manager.apartmentManager.waypointElevatorStartCop.position, true);

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 0.5f);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.knowledgeInteractions.GetKnowledge(copLeftElevator);
                if (playerProperties.currentHotspot.location == Manager.currentLocation.Elevator)
                {
                    manager.SetElevatorDoors(Obj_Properties_Class.DoorState.Open);
                }

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointElevatorOutside_Rotated);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.SetElevatorDoors(Obj_Properties_Class.DoorState.Closed);
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Walks to the front door's triggerExit, then completes on the next call.
    /// </summary>
    public void DoWalkToFrontDoor()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorFront.doorProperties.triggerExit);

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
    /// Step 1 plays the arrival sting and the doorbell reaction. Step 2 grants copRangDoorbell,
    /// queues the knock dialog sequence and an attempt to open the front door. Step 3 queues the
    /// knock-again sequence, a second open, the end sequence, the break intro and a Break door
    /// action. Step 4 grants brokeFrontDoor and completes.
    /// </summary>
    public void DoKnockAtFrontDoor()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Cop_Arrival_Intro_Set);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_CopRingDoorbell);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.knowledgeInteractions.GetKnowledge(copRangDoorbell);
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.knockAtFrontDoorSequence, manager.apartmentManager.doorFront.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorFront.transform);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.knockAtFrontDoorAgainSequence, manager.apartmentManager.doorFront.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorFront.transform);
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.knockAtFrontDoorEndSequence, manager.apartmentManager.doorFront.transform);
                // The interaction uses this.transform with the front door as target to play
                // DoorBreakIntro before the Break door action that follows.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, this.transform, manager.apartmentManager.doorFront.transform, PlayerActionAnims.DoorBreakIntro);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Break, manager.apartmentManager.doorFront.transform);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                // brokeFrontDoor later suppresses the introduction dialogs in
                // DoIntroductionToAaron and DoIntroductionToSarah.
                manager.knowledgeInteractions.GetKnowledge(brokeFrontDoor);

                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Step 1 clears hitLockedFrontDoor, which ActorPropertyManager raises when the cop bumps a
    /// locked door located in the Kitchen, then plays the break intro and breaks the door. Step 2
    /// completes.
    /// </summary>
    public void DoBreakInFrontDoor()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                hitLockedFrontDoor.state = false;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, this.transform, manager.apartmentManager.doorFront.transform, PlayerActionAnims.DoorBreakIntro);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Break, manager.apartmentManager.doorFront.transform);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Step 1 closes the front door when hasHandcuffedAaron is set, aligns to
    /// waypointFrontDoor_Out_Rotated, and plays the living-room switch search. Step 2 grants
    /// copSaidHello and copRangDoorbell and plays the front-door-to-living-room search. Step 3
    /// marks the Kitchen searched, which sets searchedLivingRoom, and completes.
    /// </summary>
    public void DoSearchHouse_LivingRoom()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if(hasHandcuffedAaron.state || hasHandcuffedAaron.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, manager.apartmentManager.doorFront.transform);
                }

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, PlayerActionParameter.AlignToWaypoint, manager.apartmentManager.waypointFrontDoor_Out_Rotated);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_LivingRoomSwitch);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.knowledgeInteractions.GetKnowledge(copSaidHello);
                // Granted here as well, so copRangDoorbell ends up set on this path whether or not
                // DoKnockAtFrontDoor ran.
                manager.knowledgeInteractions.GetKnowledge(copRangDoorbell);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_FrontDoor_LivingRoom);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                SetLocationAsSearched(Manager.currentLocation.Kitchen);

                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays the living-room-to-bathroom walk, then the bathroom search, then sets searchedBathroom
    /// and completes.
    /// </summary>
    public void DoSearchHouse_Bathroom()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_LivingRoom_Bathroom);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_Bathroom);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                SetLocationAsSearched(Manager.currentLocation.Bathroom);

                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Step 2 turns on the bedroom switch first if it is off and plays the matching switch-search
    /// animation; otherwise it plays the lit bedroom search. Step 3 sets searchedBedroom and
    /// completes.
    /// </summary>
    public void DoSearchHouse_Bedroom()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_Bathroom_Bedroom);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if (!manager.apartmentManager.switchBedroom.switchProperties.switchActive)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchBedroom.transform);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_BedroomSwitch_Empty);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_Bedroom_Empty);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                SetLocationAsSearched(Manager.currentLocation.Bedroom);

                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Closes the search round. If the wife actor was seen unconscious and the closet is not open,
    /// the cop grants justCheckingTheCloset, walks to the closet and opens it. Otherwise, if he
    /// still does not know the player actor is home, he concludes believesAaronIsNotHome. Step 2
    /// logs an error when the search ends without that belief, then completes.
    /// </summary>
    public void DoSearchHouse_Closet()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_Bedroom_LivingRoom);

                if(sawSarahUnconscious.state == true && manager.apartmentManager.doorCloset.doorProperties.doorState != Obj_Properties_Class.DoorState.Open)
                {
                    manager.knowledgeInteractions.GetKnowledge(justCheckingTheCloset);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_LivingRoom_Closet);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorCloset.transform);
                }
                else if (copKnowsAaronIsHome.state == false)
                {
                    // This belief feeds two later checks: a sighting then triggers the stealth
                    // reaction in ActorPropertyManager, and a cuffed wife actor alone then counts
                    // as actorsUnderControl.
                    believesAaronIsNotHome.state = true;
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                if(believesAaronIsNotHome.state == false)
                {
                    Utilities.LogError("SearchHouse_Closet(): ERROR: Cop ENDED Apartment search, he thinks Aaron is home but didn't find him!");
                }

                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Opens the closet only when the player actor is hidden there or stands at the Kitchen or
    /// Closet hotspot. Otherwise step 1 queues nothing and step 2 completes straight away.
    /// </summary>
    public void DoSearchHouse_WifeCloset()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (manager.storyPlayer.hiddenInCloset.state || manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Kitchen || manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Closet)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CopSearchAction, PlayerActionAnims.CopSearch_Bathroom_Closet);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorCloset.transform);
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Forces the locked bathroom. Step 1 clears hitBathroomLockedDoor and walks to the door. Step
    /// 2 picks what to say through the door, waits 5 and tries to open it. Step 3 steps back to the
    /// trigger and says the enough line. Step 4 breaks the door and walks in, and step 5 completes.
    /// </summary>
    public void DoSearchHouseBathroom()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                hitBathroomLockedDoor.state = false;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorBathroom.doorProperties.triggerExit);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                // With a task total above 1, only searchBathroom01 is said. Otherwise, while the
                // cop is waiting on the player actor, trying to stop him, or killing him while
                // cuffed, searchBathroom02 is said; if the player actor is not in the Bathroom,
                // wantsToStopAaron is raised first.
                if (playerProperties.currentActorContent.currentTask.total > 1)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorBathroom.transform, ActorLineID.searchBathroom01);
                }
                else if (waitingForAaronToConfess.state || waitingForWatch.state || waitingForAaronToCutHandcuffs.state || wantsToStopAaron.state || KillAaronWhileHandcuffedStory.isStarted)
                {
                    if (manager.actorPlayerProperties.currentHotspot.location != Manager.currentLocation.Bathroom)
                    {
                        wantsToStopAaron.state = true;
                    }

                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorBathroom.transform, ActorLineID.searchBathroom02);
                }
                else if(sawSarahUnconscious.state)
                {
                    // Lower priorities: a wife actor seen unconscious uses the player-directed
                    // sequence, and a cuffed wife actor uses the handcuffed-wife sequence.
                    playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.searchBathroomPlayerSequence, manager.apartmentManager.doorBathroom.transform);
                }
                else if (manager.actorWifeProperties.isHandcuffed.state)
                {
                    playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.searchBathroomWifeHandcuffedSequence, manager.apartmentManager.doorBathroom.transform);
                }
                else
                {
                    // Only when the wife actor is crying in a locked bathroom does the cop address
                    // her. Her story then gets copKnocksAtBathroomDoor unless she already wants to
                    // hide there.
                    if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.CryInBathroomStory && manager.apartmentManager.doorBathroom.doorProperties.isLocked && manager.actorWifeProperties.currentHotspot.location == Manager.currentLocation.Bathroom)
                    {
                        playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.searchBathroomWifeSequence, manager.apartmentManager.doorBathroom.transform);

                        if (!manager.storyWife.wantsToHideInBathroom.state)
                        {
                            manager.storyWife.copKnocksAtBathroomDoor.state = true;
                        }
                    }
                    else
                    {
                        playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.searchBathroomSequence, manager.apartmentManager.doorBathroom.transform);
                    }
                }
                // The same 5 wait and open attempt follow every branch above.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 5f);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorBathroom.transform);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorBathroom.doorProperties.triggerExit);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorBathroom.transform, ActorLineID.searchBathroomEnough);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Break, manager.apartmentManager.doorBathroom.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointBathroom);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 5:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits 2, plays reactAaronUnconsciousSequence toward the player actor, waits 3 more, then
    /// completes.
    /// </summary>
    public void DoReactToAaronUnconscious()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f);
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.reactAaronUnconsciousSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 3f);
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
    /// Step 1 picks a reaction. After seeing the wife actor unconscious, the cop looks at the
    /// player actor and uses the find-in-closet reaction only if he is at the Closet hotspot and
    /// justCheckingTheCloset is set, otherwise a stop reaction. With the wife actor cuffed or known
    /// unconscious, he uses a stop reaction unless the player actor is in the Kitchen. Steps 2 to 4
    /// talk, cuff him and complete.
    /// </summary>
    public void DoIntroductionToAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (sawSarahUnconscious.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.actorPlayer);

                    if (manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Closet && justCheckingTheCloset.state)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_CopFindAaronInCloset);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_CopStopRightThere_01);
                    }
                }
                else if (hasHandcuffedSarah.state || knowsSarahIsUnconscious.state)
                {
                    if (manager.actorPlayerProperties.currentHotspot.location != Manager.currentLocation.Kitchen)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_CopStopRightThere_01);
                    }
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                // Written before the dialog is queued, so the wife actor's story sees
                // suspectsAaronIsHome from this step on.
                manager.storyWife.suspectsAaronIsHome.state = true;

                // After a broken front door the talk is skipped and step 3 goes straight to the
                // cuffs.
                if (!brokeFrontDoor.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.introductionToAaron);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                // During the introductions, ActorPropertyManager looks for a HandcuffAction at
                // globalActions[0] to decide readyToReasonWithCop.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffAction, manager.apartmentManager.SelectAvailableHandcuffs(manager.actorCop), manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Step 1 approaches the wife actor only if she is free, conscious and the front door was not
    /// broken. With the player actor already cuffed, the cop walks over if she is at another
    /// hotspot and says one line, unless she is crying locked in the bathroom. Otherwise he runs
    /// the full introduction dialog. Step 2 cuffs her, and step 3 completes.
    /// </summary>
    public void DoIntroductionToSarah()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (!manager.actorWifeProperties.isHandcuffed.state && !manager.actorWifeProperties.isUnconscious.state && !brokeFrontDoor.state)
                {
                    if (manager.actorPlayerProperties.isHandcuffed.state)
                    {
                        if (manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.CryInBathroomStory || !manager.apartmentManager.doorBathroom.doorProperties.isLocked || manager.actorWifeProperties.currentHotspot.location != Manager.currentLocation.Bathroom)
                        {
                            if (playerProperties.currentHotspot.location != manager.actorWifeProperties.currentHotspot.location)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorWife);
                            }
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.introductionToWife);
                        }
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.introductionToSarah);
                    }
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                // The player actor's story is notified before the HandcuffAction on her is queued.
                manager.storyPlayer.ReactToWifeBeingHandcuffed();

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffAction, manager.apartmentManager.SelectAvailableHandcuffs(manager.actorCop), manager.actorWife);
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
    /// Closes the front door if the wife actor is inside. Says the just-us line if she is cuffed
    /// and the player actor is hidden in the closet. Then switches on a hotspot light: the player
    /// actor's if she is unconscious, otherwise hers.
    /// </summary>
    public void DoPrepareApartment()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (manager.actorWifeProperties.isInsideApartment.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, manager.apartmentManager.doorFront.transform);
                }

                if (manager.actorWifeProperties.isHandcuffed.state && manager.storyPlayer.hiddenInCloset.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.searchApartment_JustUs);
                }

                if (manager.actorWifeProperties.isUnconscious.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.actorPlayerProperties.currentHotspot.lightSwitch.transform);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.actorWifeProperties.currentHotspot.lightSwitch.transform);
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Grants copInterrogatesAaron and starts that dialog with the player actor. Calls after step 1
    /// fall to default, so the task is not completed here.
    /// </summary>
    public void DoInterrogateAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.knowledgeInteractions.GetKnowledge(copInterrogatesAaron);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.copInterrogatesAaron);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Starts the interrogation about the contact with the player actor. As in DoInterrogateAaron,
    /// later calls do nothing.
    /// </summary>
    public void DoInterrogateAaron_AboutCarla()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.copInterrogatesAaron_AboutCarla);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the line a speaker uses to say where the pocket watch is, chosen by the watch's
    /// parent: the player actor, the wife actor, a VentilationGrid container (chosen by room),
    /// removed from the world, or any other container, whose line ID is built from its class and
    /// English name. The result is an empty DialogLine when the watch has no parent or when no case
    /// matches, such as a vent outside Bedroom, Bathroom and Kitchen or a speaker other than Player
    /// and Wife.
    /// </summary>
    public DialogLine ConfessWatchLocationDialogLine(Manager.Actors speakingActor)
    {
        Obj_Properties_Class currentWatch = manager.apartmentManager.objPocketWatch;
        DialogLine waitDialogLine = new DialogLine();

        // Every case below needs a parent. A watch with no parent container returns the empty line
        // created above.
        if (currentWatch.pickUpProperties.objParentContainer != null)
        {
            if (currentWatch.pickUpProperties.objParentContainer == manager.actorPlayer)
            {
                if (speakingActor == Manager.Actors.Player)
                {
                    waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocationToCop_onActor_Husband);
                }
                else if (speakingActor == Manager.Actors.Wife)
                {
                    waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocationToCop_onPlayer);
                }
            }
            else if (currentWatch.pickUpProperties.objParentContainer == manager.actorWife)
            {
                if (speakingActor == Manager.Actors.Player)
                {
                    waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocationToCop_onWife);
                }
                else if (speakingActor == Manager.Actors.Wife)
                {
                    waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocationToCop_onActor_Wife);
                }
            }
            else if (currentWatch.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container && currentWatch.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().baseDescription.objectID == ObjectID.VentilationGrid)
            {
                // The vent line depends on the watch's own hotspot location.
                Manager.currentLocation selectedLocation = currentWatch.basicProperties.currentHotspot.location;

                if (speakingActor == Manager.Actors.Player)
                {
                    if (selectedLocation == Manager.currentLocation.Bedroom)
                    {
                        waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocation_Vent_Bedroom_Player);
                    }
                    else if (selectedLocation == Manager.currentLocation.Bathroom)
                    {
                        waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocation_Vent_Bathroom_Player);
                    }
                    else if (selectedLocation == Manager.currentLocation.Kitchen)
                    {
                        waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocation_Vent_Kitchen_Player);
                    }
                }
                else if (speakingActor == Manager.Actors.Wife)
                {
                    if (selectedLocation == Manager.currentLocation.Bedroom)
                    {
                        waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocation_Vent_Bedroom_Wife);
                    }
                    else if (selectedLocation == Manager.currentLocation.Bathroom)
                    {
                        waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocation_Vent_Bathroom_Wife);
                    }
                    else if (selectedLocation == Manager.currentLocation.Kitchen)
                    {
                        waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocation_Vent_Kitchen_Wife);
                    }
                }
            }
            else if (currentWatch.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.RemovedFromWorld)
            {
                // The same flushed line is returned for every speaker.
                waitDialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.confessWatchLocationToCop_flushed_Wife);
            }
            else
            {
                // Example: a container with objectClass X and English name Y, spoken by Player,
                // looks up the ID "watchLocation_X_Y_Player".
                waitDialogLine = ToolsDialog.GetDialogLineFromID(ToolsDialog.GetActorLineIDFromString("watchLocation_" + (currentWatch.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>()).objectClass.ToString() + "_" + (currentWatch.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>()).baseDescription.objName.en_US + "_" + speakingActor.ToString(), false));
            }
        }

        return waitDialogLine;
    }

    /// <summary>
    /// Edits the cloned script named first in confessWatchLocationToCop's active group before that
    /// dialog is queued. Step index 1 receives the player actor's confession line. If he holds the
    /// watch, index 3 is removed and either a pocket animation or a give start/success pair is
    /// appended, depending on whether he lies on the floor. An EndOfDialog step is always appended
    /// last. The script needs at least two steps, and at least four when the watch is on him.
    /// </summary>
    void UpdateWatchLocationConfessionDialog()
    {
        //ADD WHERE THE WATCH WAS CONFESSED TO THE COP (BY NAME)
        Script waitingScript =  ToolsDialog.GetScriptFromTitle(manager.dialogManager.confessWatchLocationToCop.activeScriptGroup.scriptNamesList[0], manager.clonedAllScriptsList);
        waitingScript.scriptStepsList[1].dialogLine = ConfessWatchLocationDialogLine(Manager.Actors.Player);
 
        if (manager.apartmentManager.objPocketWatch.pickUpProperties.objParentContainer == manager.actorPlayer)
        {
            // Removing index 3 shifts the later steps down; the new animation steps go after
            // whatever remains.
            waitingScript.scriptStepsList.RemoveAt(3);
            if (manager.actorPlayerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
            {
                manager.dialogManager.AddStep(waitingScript.scriptStepsList, StepType.PlayAnimOwner, PlayerActionAnims.GetObjectPocket, manager.apartmentManager.objPocketWatch.baseDescription.objectID);
            }
            else
            {
                manager.dialogManager.AddStep(waitingScript.scriptStepsList, StepType.PlayAnimJoiner, PlayerActionAnims.GiveObjectStart, manager.apartmentManager.objPocketWatch.baseDescription.objectID);
                manager.dialogManager.AddStep(waitingScript.scriptStepsList, StepType.PlayAnimJoiner, PlayerActionAnims.GiveObjectSuccess, manager.apartmentManager.objPocketWatch.baseDescription.objectID);
            }
        }
        // Appended on every path, so the dialog ends after the added steps.
        manager.dialogManager.AddStep(waitingScript.scriptStepsList, StepType.EndOfDialog);
    }

    /// <summary>
    /// Step 1 rewrites the confession script, then starts it. Step 2 retrieves the watch unless the
    /// player actor holds it, cutting a vent open with the cop's knife first when needed. Step 3
    /// calls PlaceInActorInventoryImmediately for the watch and thanks him unless the innocence
    /// reaction has started. Step 4 completes.
    /// </summary>
    public void DoInterrogateAaron_Cooperates()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // Has to run before the TalkToAction below, so the queued dialog uses the edited
                // script.
                UpdateWatchLocationConfessionDialog();

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.confessWatchLocationToCop);

                // An idle, uncuffed wife actor during a started innocence reaction gets
                // aaronSuddenlyGivesWatchToCop on her story.
                if (manager.actorWifeProperties.currentPlayerState == Player_Properties.PlayerStates.Idle && !manager.actorWifeProperties.isHandcuffed.state && manager.storyCop.ReactToSarahInnocenceStory.isStarted)
                {
                    manager.storyWife.aaronSuddenlyGivesWatchToCop.state = true;
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                // When the player actor holds the watch, his dialog steps added in
                // UpdateWatchLocationConfessionDialog cover the handover, so nothing is queued
                // here.
                if (manager.apartmentManager.objPocketWatch.pickUpProperties.objParentContainer != manager.actorPlayer)
                {
                    if(manager.apartmentManager.objPocketWatch.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container && manager.apartmentManager.objPocketWatch.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().baseDescription.objectID == ObjectID.VentilationGrid)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CombineObjectsAction, manager.apartmentManager.objKnifeCop.transform, manager.apartmentManager.objPocketWatch.pickUpProperties.objParentContainer.transform);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPocketWatch.transform);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPocketWatch.transform);
                    }
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                // Runs whatever happened to the queued pick-up, so after this step the watch is
                // placed with the cop in either case.
                ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objPocketWatch.transform, manager.actorCop);

                if (!ReactToSarahInnocenceStory.isStarted)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.apartmentManager.objPocketWatch.transform , manager.actorPlayer, PlayerActionAnims.Reaction_ThankYouForTheWatch);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
	            break;
            case 4:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Says interrogateNoMorePatience unless knowsAaronKilledAbraham is set, then suffocates the
    /// player actor. The step then moves to 2, which no case handles, so the task does not complete
    /// here.
    /// </summary>
    public void DoInterrogateAaron_ToDeath()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (!knowsAaronKilledAbraham.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.interrogateNoMorePatience);
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SuffocateActorAction, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Plays the interrogation sting and starts the joint interrogation with the wife actor, using
    /// the copIntBoth_confessedHerPast variant when her story has confessedHerPast.
    /// </summary>
    public void DoInterrogateBoth()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Cop_Interrogates_Set);

                if (manager.storyWife.confessedHerPast.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.copIntBoth_confessedHerPast);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.copIntBoth);
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Says arrestBothImmediately01 to the player actor if the warning story has started, otherwise
    /// arrestBothImmediately02 to whoever is closest in sight. It then cuffs the wife actor and the
    /// player actor in that order, skipping anyone already cuffed. No step completes the task.
    /// </summary>
    public void DoInterrogateBoth_ArrestBothImmediately()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (WarnAaronToStopStory.isStarted)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.arrestBothImmediately01);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, playerProperties.closestActorInSight, ActorLineID.arrestBothImmediately02);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if (!manager.actorWifeProperties.isHandcuffed.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffAction, manager.apartmentManager.SelectAvailableHandcuffs(manager.actorCop), manager.actorWife);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                if (!manager.actorPlayerProperties.isHandcuffed.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffAction, manager.apartmentManager.SelectAvailableHandcuffs(manager.actorCop), manager.actorPlayer);
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Starts copDemandsWatch with the wife actor. Later calls do nothing, so completion is left to
    /// other code.
    /// </summary>
    public void DoInterrogateBothForced()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.copDemandsWatch);
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Walks to the player actor, then suffocates him. The wife actor's story is told
    /// aaronTorturedGiveWatch if she has the watch, otherwise aaronTorturedConfessWatch.
    /// </summary>
    public void DoInterrogateBoth_TortureAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorPlayer);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SuffocateActorAction, manager.actorPlayer);
                if (manager.storyWife.wifeHasWatch.state)
                {
                    manager.storyWife.aaronTorturedGiveWatch.state = true;
                }
                else
                {
                    manager.storyWife.aaronTorturedConfessWatch.state = true;
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Acts only when the wife actor is reachable (not in the bathroom, or with the bathroom door
    /// unlocked) and uncuffed: a stop reaction, a beating, then the stopAaronAfterSarah line at the
    /// player actor. Step 2 completes.
    /// </summary>
    public void DoStopSarahImmediately()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (manager.actorWifeProperties.currentHotspot.location != Manager.currentLocation.Bathroom || manager.apartmentManager.doorBathroom.doorProperties.isLocked == false)
                {
                    if (!manager.actorWifeProperties.isHandcuffed.state)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorWife, PlayerActionAnims.Reaction_CopStopRightThere_01);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, manager.actorWife);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.stopAaronAfterSarah);                     
                    }
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Beats the player actor up, then suffocates him. Step 3 has no case, so the task is not
    /// completed here.
    /// </summary>
    public void DoStopAaronAfterSarah()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SuffocateActorAction, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Suffocates the player actor, then waits 2 facing him; no step completes the task.
    /// </summary>
    public void DoKillAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SuffocateActorAction, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f, manager.actorPlayer);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Picks one warning. If warnedAaronToShutUp is set, the cop says stopAaronFromGettingUp. If he
    /// is idle and more than 2 away, he uses a stop-right-there reaction from where he stands.
    /// Otherwise he stands up and says holdRightThere. Step 2 completes.
    /// </summary>
    public void DoStopAaronFromGettingUp()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (warnedAaronToShutUp.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.stopAaronFromGettingUp);
                }
                else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle && Vector3.Distance(manager.actorCop.position, manager.actorPlayer.position) > 2)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_CopStopRightThere_01);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.holdRightThere);
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Beats the player actor up, then grants warnedAaronToShutUp, so the next
    /// DoStopAaronFromGettingUp uses the spoken warning.
    /// </summary>
    public void DoForceAaronBackOnFloor()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, manager.actorPlayer);

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.knowledgeInteractions.GetKnowledge(warnedAaronToShutUp);

                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// After a 0.1 wait, cuts the cuffs of each actor still cuffed using the cop's knife, player
    /// actor first, then the wife actor.
    /// </summary>
    public void DoInterrogateBoth_ReleaseBoth()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 0.1f);
                if (manager.actorPlayerProperties.isHandcuffed.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffReleaseAction, manager.apartmentManager.objKnifeCop.transform, manager.actorPlayer);
                }
                if (manager.actorWifeProperties.isHandcuffed.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffReleaseAction, manager.apartmentManager.objKnifeCop.transform, manager.actorWife);
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Waits for the length of the wifeIsInnocent audio line, looked up in allDialogAudioLength,
    /// and then says reactSarahInnocence to the wife actor.
    /// </summary>
    public void DoReactToSarahInnocence()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction,  ToolsAudio.GetAudioDialogLineLength(ToolsDialog.GetDialogLineFromID(ActorLineID.wifeIsInnocent).audioKeyName, manager.dialogManager.allDialogAudioLength), manager.actorWife);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.reactSarahInnocence);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Plays the innocence sting only when the cop is compassionate, the wife actor's story
    /// understands his motivations and the player actor's story does not yet know them. It then
    /// starts copIntBoth_knowsSheIsInnocent.
    /// </summary>
    public void DoListenToSarahInnocence()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (isCompassionate.state && manager.storyWife.understandsCopMotivations.state && !manager.storyPlayer.knowsCopMotivations.state)
                {
                    manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_CopInterrogatesBoth_Innocence);
                }

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.copIntBoth_knowsSheIsInnocent);
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Starts copIntBoth_knowsAboutCopAndFather with the wife actor; later calls do nothing.
    /// </summary>
    public void DoBelieveSarahInnocence()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.copIntBoth_knowsAboutCopAndFather);
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Step 1 walks to the fridge while the wife actor looks at it. Step 2 checks the fridge's
    /// children for objPaperClipping: if it is there, the cop says seePhotoInFridge and grants
    /// sawNewspaperInFridge; otherwise he says noPhotoInFridge. Step 3 completes.
    /// </summary>
    public void DoCheckPhotoInFridge()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.objFridge.transform);
                // This look action is queued into the wife actor's content, not the cop's.
                ToolsActions.AddAction(manager.actorWifeProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.apartmentManager.objFridge.transform);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if (manager.apartmentManager.objFridge.containerProperties.currentChildren.Contains(manager.apartmentManager.objPaperClipping.transform))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objFridge.transform, ActorLineID.seePhotoInFridge);
                    manager.knowledgeInteractions.GetKnowledge(sawNewspaperInFridge);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objFridge.transform, ActorLineID.noPhotoInFridge);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Asks the wife actor whether the player actor is home, then grants
    /// copKnowsAaronIsSomewhereHome. While he is not found, that knowledge raises
    /// wifeSaidAaronIsHome in ActorPropertyManager.
    /// </summary>
    public void DoWhereIsYourHusband()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.askIfAaronIsHome_knowsSheIsInnocent);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.knowledgeInteractions.GetKnowledge(copKnowsAaronIsSomewhereHome);
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Cuffs the wife actor with whatever SelectAvailableHandcuffs returns, then completes.
    /// </summary>
    public void DoQuicklyArrestSarah()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffAction, manager.apartmentManager.SelectAvailableHandcuffs(manager.actorCop), manager.actorWife);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Step 1 grants waitingForAaronToConfess, which blocks wantsToIntroduceToAaron, asks the
    /// player actor's navigation to stop his current actions, looks at the wife actor and speaks to
    /// the player actor. Step 2 makes the wife actor look at him and plays the wait sequence. Step
    /// 3 completes.
    /// </summary>
    public void DoWaitForAaronToConfess()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.knowledgeInteractions.GetKnowledge(waitingForAaronToConfess);
                manager.actorPlayerNavigation.CheckIfStopCurrentPlayerActions(true);

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.actorWife);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.waitAaronConfess);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                ToolsActions.AddAction(manager.actorWifeProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.actorPlayer);
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.waitForAaronToConfessSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Says startLeaveHouse01 to the wife actor, then grants her story's wantsToGiveWatchToCop,
    /// which DoLeaveTheHouse reads. No step completes the task.
    /// </summary>
    public void DoApologizeBoth_StartLeaveHouse()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.startLeaveHouse01);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.knowledgeInteractions.GetKnowledge(manager.storyWife.wantsToGiveWatchToCop);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Queues the whole timed exchange at once: look at the wife actor, wait 30, two lines, wait
    /// 10, a final line. Step 2 completes. ManageBusyState frees the cop during this story until
    /// tiredOfWaitingForWatch is set.
    /// </summary>
    public void DoCopWantsToLeaveHouse()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.actorWife);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 30f, manager.actorWife);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.copWantsLeaveHouse01);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, manager.actorCop, ActorLineID.copWantsLeaveWifeWait);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 10f, manager.actorWife);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.copWantsLeaveHouse02);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Waits 2, says startLeaveHouse02 to the wife actor, then completes.
    /// </summary>
    public void DoCopStartsToLeaveHouse()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f, manager.actorWife);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorWife, ActorLineID.startLeaveHouse02);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Step 1 opens the front door, and walks out through its trigger only while
    /// MakeWifeDeathAccidentalStory has started. Step 2 may set wifeLeaveHouseAfterCop. Step 3
    /// grants copHasLeftApartment and completes.
    /// </summary>
    public void DoLeaveTheHouse()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorFront.transform);

                if(MakeWifeDeathAccidentalStory.isStarted)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorFront.doorProperties.triggerExit);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                // She follows only if her story wanted to give the watch, the cop still lacks it,
                // and her LeaveTheHouseAfterCopStory has not started.
                if (manager.storyWife.wantsToGiveWatchToCop.state && !copHasWatch.state && !manager.storyWife.LeaveTheHouseAfterCopStory.isStarted)
                {
                    manager.storyWife.wifeLeaveHouseAfterCop.state = true;
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.knowledgeInteractions.GetKnowledge(copHasLeftApartment);
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Walks to the elevator, opens the doors, steps in and faces out, then queues a 3 wait while
    /// closing the doors on the same step. Step 4 grants copReturnedHome without advancing the step
    /// or completing the task.
    /// </summary>
    public void DoGetInElevator()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointElevatorOutside);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                manager.SetElevatorDoors(Obj_Properties_Class.DoorState.Open);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointElevatorStart);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.apartmentManager.waypointElevatorOutside);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 3f);
                // The doors are closed when this step runs, not after the queued wait.
                manager.SetElevatorDoors(Obj_Properties_Class.DoorState.Closed);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                // ActorPropertyManager's check on copReturnedHome.total equal to 1 limits the snap
                // to waypointCopStart to one run.
                manager.knowledgeInteractions.GetKnowledge(copReturnedHome);

                break;
        }
    }

    /// <summary>
    /// Grants foundWatchOnFloor. If the player actor holds the watch, the cop plays
    /// knowsWatchLocationSequence at him; otherwise he walks to the watch and picks it up. Step 2
    /// completes.
    /// </summary>
    public void DoKnowsWatchLocation()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.knowledgeInteractions.GetKnowledge(foundWatchOnFloor);
                if (manager.apartmentManager.objPocketWatch.pickUpProperties.objParentContainer == manager.actorPlayer)
                {
                    playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.knowsWatchLocationSequence, manager.actorPlayer);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.objPocketWatch.transform);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPocketWatch.transform);
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Step 1 closes the front door and switches on the cop's hotspot light. Step 2 asks what
    /// happened to the player actor if he passed out without the cop. Step 3 starts the
    /// interrogation, after first putting the hidden player actor into a Breathing state when that
    /// applies. Step 4 completes.
    /// </summary>
    public void DoInterrogateSarah()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, manager.apartmentManager.doorFront.transform);

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, playerProperties.currentHotspot.lightSwitch.transform);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if (knowsAaronPassedOutWithoutCopInvolvement.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.askWhatHappenToAaron);
                }


                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                // Example: hiddenInCloset set with sawSarahDie.total 3 starts Breathing, while a
                // total of 4 does not.
                if (manager.storyPlayer.hiddenInCloset.state && manager.storyPlayer.sawSarahDie.total <= 3)
                {
                    manager.actorPlayerProperties.StartActorEmotionalState(EmotionalState.Breathing, true, manager.storyPlayer.hiddenInCloset);
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.copInterrogatesSarah);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Sets isAboutToBeMurdered on the wife actor's story and opens the bathroom vent with the
    /// cop's knife. The watch is picked up only if that vent is its parent. Step 2 completes.
    /// </summary>
    public void DoInterrogateWifeGetWatch()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.storyWife.isAboutToBeMurdered.state = true;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UnlockContainerAction, manager.apartmentManager.objVent_Bathroom.transform, manager.apartmentManager.objKnifeCop.transform);
                if (manager.apartmentManager.objPocketWatch.pickUpProperties.objParentContainer == manager.apartmentManager.objVent_Bathroom.transform)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPocketWatch.transform);     
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// If the wife actor is in PanicAtBeingMurderedStory, her task is forced to step 3 and her
    /// action queue is cleared; the demand sequence then plays toward her.
    /// </summary>
    public void DoInterrogateWifeDemandWatch()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.PanicAtBeingMurderedStory)
                {
                    //Sarah gets interrupted and goes to step 3
                    manager.actorWifeProperties.currentActorContent.currentTask.step = 3;

                    // Clearing her queue drops the actions her earlier steps queued, so her step 3
                    // starts with an empty queue.
                    manager.actorWifeInteractions.ClearActionQueue();
                }
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.interrogateWifeDemandWatchSequence01, manager.actorWife);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Step 1 beats the wife actor only if she is off the floor, conscious, uncuffed and not locked
    /// in the bathroom. Step 2 turns to the player actor. If he is in the Closet, the cop just
    /// stands up. If the cop was never electrocuted, he stands up and either grunts or, after
    /// copSpokeWithAaron, plays pissedAtAaronSequence. If he was electrocuted, he reacts from afar
    /// when idle and more than 2 away, and grunts otherwise.
    /// </summary>
    public void DoPissedAtAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (manager.actorWifeProperties.currentPlayerState != Player_Properties.PlayerStates.OnTheFloor && !manager.actorWifeProperties.isUnconscious.state && !manager.actorWifeProperties.isHandcuffed.state && (manager.actorWifeProperties.currentHotspot.location != Manager.currentLocation.Bathroom || !manager.apartmentManager.doorBathroom.doorProperties.isLocked))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, manager.actorWife);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if (manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Closet)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                }
                else if (playerProperties.isElectrocuted.total == 0)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                    if (!copSpokeWithAaron.state)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.actorMaleHeyGrunt);
                    }
                    else
                    {
                        playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.pissedAtAaronSequence, manager.actorPlayer);
                    }
                }
                else
                {
                    if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle && Vector3.Distance(manager.actorCop.position, manager.actorPlayer.position) > 2)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_CopStopRightThere_01);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.actorMaleHeyGrunt);
                    }
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Talks with actorCopWife using copReactToLightswitch, then completes.
    /// </summary>
    public void DoReactToLightSwitch()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.copReactToLightswitch);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Plays the electrocution sting and writes copKnowsAaronIsHome false directly, so the next
    /// sighting in ActorKnowledgeManager grants the home knowledge again. No step completes the
    /// task.
    /// </summary>
    public void DoIsElectrocuted()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Cop_Electrocuted_Set);
                copKnowsAaronIsHome.state = false;
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Step 1 clears every searched room and promotes sawSarahUnconscious to
    /// knowsSarahIsUnconscious. A cuffed cop is forced into the handcuffed floor idle, and an
    /// uncuffed one stands up. The player actor's actions are stopped if he is on the phone in the
    /// Bedroom. Step 2 completes.
    /// </summary>
    public void DoWakeUpFromElectrocution()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ResetAllSearchedLocations();

                if (sawSarahUnconscious.state)
                {
                    manager.knowledgeInteractions.GetKnowledge(knowsSarahIsUnconscious);
                }

                if (playerProperties.isHandcuffed.state)
                {
                    // The animator is set directly rather than through a queued action, since a
                    // cuffed cop stays on the floor.
                    playerInteractions.animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.OnTheFloor_Handcuffed_Idle);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                }

                if (manager.storyPlayer.onThePhone.state && manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Bedroom)
                {
                    manager.actorPlayerInteractions.StopAllActions();
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// When handcuffed, the cop grants copKnowsAaronIsSomewhereHome and picks lines. Threatened, he
    /// reports his wound: bleeding for a stab, or a shot line plus an arm or leg detail, always
    /// ending with reactBeingShotDamage after a 2 wait. Unthreatened, he plays the handcuffed
    /// recovery sequence. The Bedroom is marked searched whether or not he is cuffed.
    /// </summary>
    public void DoRecoverFromElectrocution()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (playerProperties.isHandcuffed.state)
                {
                    manager.knowledgeInteractions.GetKnowledge(copKnowsAaronIsSomewhereHome);

                    if (isThreatened.state)
                    {
                        if (playerProperties.isStabbed.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.copElectrocutedGetUp_Bleeding);
                        }
                        else if (playerProperties.isShot.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBeingShot);
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f, manager.actorPlayer);

                            if (playerProperties.isShotArm.state)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBeingShotArm);
                            }
                            else if (playerProperties.isShotLeg.state)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBeingShotLeg);
                            }
                        }

                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f, manager.actorPlayer);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBeingShotDamage);
                    }
                    else
                    {
                        playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.recoverFromElectrocutionHandcuffedSequence, manager.actorPlayer);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f, manager.actorPlayer);
                    }
                }

                // Marks the Bedroom on every path.
                SetLocationAsSearched(Manager.currentLocation.Bedroom);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Clears shotByAaron, then says reactBeingShot below damage 2 or reactBeingShotDamage from 2
    /// upward. Step 2 completes.
    /// </summary>
    public void DoReactToBeingShot()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                shotByAaron.state = false;
                if (playerProperties.damage < 2)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBeingShot);
                }
                else if (playerProperties.damage >= 2)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBeingShotDamage);
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Clears stabbedByAaron and picks a random line by damage: up to 1 from copIsStabbed01_Random,
    /// above 1 up to 2 from _02, and above 2 from _03. Example: damage 2 uses the _02 set. The
    /// second argument passed to the picker is 0, 1 or 2 to match.
    /// </summary>
    public void DoReactToKnifeAttack()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                stabbedByAaron.state = false;
                if (playerProperties.damage <= 1)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromSelectedDialogScript(manager.dialogManager.copIsStabbed01_Random,0));
                }
                else if (playerProperties.damage > 1 && playerProperties.damage <= 2)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromSelectedDialogScript(manager.dialogManager.copIsStabbed02_Random,1));
                }
                else if (playerProperties.damage > 2)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromSelectedDialogScript(manager.dialogManager.copIsStabbed03_Random,2));
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Says reactKnifeAttackFail. Then, if the wife actor is known home, uncuffed and conscious,
    /// says holdRightThere and cuffs her. Step 3 has no case, so the task is not completed here.
    /// </summary>
    public void DoReactToKnifeAttackFail()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactKnifeAttackFail);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if(copKnowsSarahIsHome.state && !manager.actorWifeProperties.isHandcuffed.state && !manager.actorWifeProperties.isUnconscious.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.holdRightThere);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffAction, manager.apartmentManager.SelectAvailableHandcuffs(manager.actorCop), manager.actorWife);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Clears aaronIsFarAway. With the knife, the cop cuts his own cuffs and beats the player actor
    /// once. Without it, he stands up and beats him three times, saying killAaronHandcuffed01
    /// between the first two beatings unless the player actor is unconscious and not stunned. Step
    /// 2 only advances; the task is not completed here.
    /// </summary>
    public void DoKillAaronWhileHandcuffed()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                aaronIsFarAway.state = false;
                if (playerProperties.currentInventory.Contains(manager.apartmentManager.objKnifeCop) == true)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffReleaseAction, manager.apartmentManager.objKnifeCop.transform, manager.actorCop);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, manager.actorPlayer);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, manager.actorPlayer);
                    if (!manager.actorPlayerProperties.isUnconscious.state || (manager.actorPlayerProperties.isUnconscious.state && manager.actorPlayerProperties.isStunned.state))
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.killAaronHandcuffed01);
                    }
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, manager.actorPlayer);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, manager.actorPlayer);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Step 1 stands up. Step 2, if the cop is still cuffed, cuts the cuffs with the knife when he
    /// carries it; otherwise he asks the player actor to cut them and grants
    /// waitingForAaronToCutHandcuffs. Step 3 completes.
    /// </summary>
    public void DoStandUpFromFloor()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if (playerProperties.isHandcuffed.state)
                {
                    if (playerProperties.currentInventory.Contains(manager.apartmentManager.objKnifeCop) == true)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffReleaseAction, manager.apartmentManager.objKnifeCop.transform, manager.actorCop);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.cutMyHandcuffs);
                        manager.knowledgeInteractions.GetKnowledge(waitingForAaronToCutHandcuffs);
                    }
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Plays waitForAaronToUntieCopSequence toward the player actor, then completes.
    /// </summary>
    public void DoWaitForAaronToUntieCop()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.waitForAaronToUntieCopSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }         
    }

    /// <summary>
    /// Stands up and, if the cop was waiting to have his cuffs cut, says askForWatch. Only with the
    /// knife, the revolver and objPhoneCop all in his inventory does he start askForTheWatch and
    /// grant waitingForWatch; missing any one of them starts neverTakeMyStuff instead. Step 2 plays
    /// askForWatchSequence, and step 3 completes.
    /// </summary>
    public void DoAskForWatch()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                
                if (waitingForAaronToCutHandcuffs.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.askForWatch);
                }

                if(playerProperties.currentInventory.Contains(manager.apartmentManager.objKnifeCop) && playerProperties.currentInventory.Contains(manager.apartmentManager.objRevolver) && playerProperties.currentInventory.Contains(manager.apartmentManager.objPhoneCop))
                { 
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.askForTheWatch);
                    manager.knowledgeInteractions.GetKnowledge(waitingForWatch);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.neverTakeMyStuff);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.askForWatchSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// When the task total is exactly 2, the waitAaronToLeaveLocation line comes before the wait
    /// sequence; at any other total only the sequence plays.
    /// </summary>
    public void DoWaitForAaronToLeaveLocation()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if(playerProperties.currentActorContent.currentTask.total == 2)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.waitAaronToLeaveLocation);
                }

                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.waitAaronLeaveLocationSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Only when the task total is 1 does the cop wait 1 and say prepareRoomWife. Step 2 plays the
    /// cooperation sting, walks to the bedroom door trigger nearer the wife actor, closes the
    /// bedroom door and goes to her. Step 3 completes. Meanwhile ActorPropertyManager compares the
    /// player actor's location with playerStayInBedroom.
    /// </summary>
    public void DoPrepareRoomWithWife()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (playerProperties.currentActorContent.currentTask.total == 1)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, manager.actorPlayer);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.prepareRoomWife);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Player_CooperatesWithCop);

                List<Transform> doorTriggers = new List<Transform>();
                doorTriggers.Add(manager.apartmentManager.doorBedroom.doorProperties.triggerExit);
                doorTriggers.Add(manager.apartmentManager.doorBedroom.doorProperties.triggerEntry);
                // GetClosestTransform measures from her navmesh pivot to the bedroom door's exit
                // and entry triggers and returns the nearer one.
                Transform bestDestination = ToolsObject.GetClosestTransform(manager.actorWifeProperties.actorNavMeshPivotPosRef.position, doorTriggers);

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, bestDestination);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, manager.apartmentManager.doorBedroom.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorWife);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Plays Reaction_MakeWifeDeathAccidentalSet with the revolver toward the wife actor, then
    /// completes.
    /// </summary>
    public void DoMakeWifeDeathAccidental()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.apartmentManager.objRevolver.transform, manager.actorWife, PlayerActionAnims.Reaction_MakeWifeDeathAccidentalSet);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Starts askForPhone with the player actor, then completes.
    /// </summary>
    public void DoAskForPhone()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.askForPhone);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Plays waitForAaronToBringPhoneSequence. While this story is current, ActorPropertyManager
    /// watches for aaronDoesNotBringPhone and ManageBusyState keeps the cop free.
    /// </summary>
    public void DoWaitForAaronToBringPhone()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.waitForAaronToBringPhoneSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Step 1 starts tellAaronToCall911. Step 2 grants waitingForAaronToCall911, snaps objPhoneWife
    /// into the player actor's hand, fills its number field and dials. The task is not completed
    /// here.
    /// </summary>
    public void DoAskAaronToCall911()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.tellAaronToCall911);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                manager.knowledgeInteractions.GetKnowledge(waitingForAaronToCall911);

                ToolsActors.SnapItemToHand(manager.apartmentManager.objPhoneWife.transform,0, manager.actorPlayer);
                Phone_Interactions phoneInteractions = manager.apartmentManager.objPhoneWife.phoneVariables.phoneInteractions;
                // The number comes from the contactEmergency text line in the active game
                // language, so it follows the player's language setting.
                phoneInteractions.inputNumber.text = ToolsDialog.GetTextLineFromID(TextLineID.contactEmergency, true).GetActiveLanguageLineFromGamePrefs();
                phoneInteractions.DialNumber();
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Starts goodbyeAaron with the player actor, then completes.
    /// </summary>
    public void DoSayGoodByeToAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.goodbyeAaron);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Grants sawSarahUnconscious and completes in the same step. The Kitchen is marked searched
    /// only if that is where the cop stands.
    /// </summary>
    public void DoFindSarahUnconscious()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.knowledgeInteractions.GetKnowledge(sawSarahUnconscious);
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                if (playerProperties.currentHotspot.location == Manager.currentLocation.Kitchen)
                {
                    SetLocationAsSearched(playerProperties.currentHotspot.location);
                }
                break;
        }
    }

    /// <summary>
    /// Step 1 reacts to her if she is in sight, and tells the player actor to stay if his
    /// introduction has started and he is uncuffed. Step 2 switches on her hotspot light if it is
    /// off. Step 3 plays the check reaction. Step 4 marks the cop's location searched, grants
    /// knowsSarahIsUnconscious and completes.
    /// </summary>
    public void DoCheckSarahUnconscious()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (playerProperties.actorsInSight.Contains(manager.actorWife))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorWife, PlayerActionAnims.Reaction_CopSeesDeadWife);
                }

                if (IntroductionToAaronStory.isStarted && !manager.actorPlayerProperties.isHandcuffed.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_CopStayRightThere_01);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:

                if (!manager.actorWifeProperties.currentHotspot.lightSwitch.switchProperties.switchActive)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.actorWifeProperties.currentHotspot.lightSwitch.transform);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorWife, PlayerActionAnims.Reaction_CheckDeadWifeSet);


                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                // Only Bathroom, Kitchen and Bedroom set a flag; any other location is only
                // logged.
                SetLocationAsSearched(playerProperties.currentHotspot.location);
                manager.knowledgeInteractions.GetKnowledge(knowsSarahIsUnconscious);
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Maps a location to its searched flag, with Kitchen counting as the living room. Any other
    /// location, such as Closet, sets nothing but is still written to the actor log.
    /// </summary>
    void SetLocationAsSearched(Manager.currentLocation selectedLocation)
    {
        if (selectedLocation == Manager.currentLocation.Bathroom)
        {
            searchedBathroom.state = true;
        }
        else if (selectedLocation == Manager.currentLocation.Kitchen)
        {
            searchedLivingRoom.state = true;
        }
        else if (selectedLocation == Manager.currentLocation.Bedroom)
        {
            searchedBedroom.state = true;
        }
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "SetLocationAsSearched(" + selectedLocation.ToString()+")");
    }

    /// <summary>
    /// Clears all three searched flags at once and logs it; DoWakeUpFromElectrocution calls it.
    /// </summary>
    void ResetAllSearchedLocations()
    {
        searchedBathroom.state = false;
        searchedLivingRoom.state = false;
        searchedBedroom.state = false;
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "ResetAllSearchedLocations()");
    }

    /// <summary>
    /// Enters through waypointHouseEntry if the cop is outside, shouts stop at the player actor and
    /// fires the revolver at him. Step 2 plays reactSarahStabbedSequence toward the wife actor. No
    /// step completes the task.
    /// </summary>
    public void DoReactToSarahBeingStabbed()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (!playerProperties.isInsideApartment.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointHouseEntry);
                }

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_CopStopRightThere_01);

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.FireGunAction, manager.apartmentManager.objRevolver.transform, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.reactSarahStabbedSequence, manager.actorWife);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }

    /// <summary>
    /// Loops: step 1 queues lines and step 2 raises the task total and returns to step 1. Lines are
    /// queued only while waitForAaronToBeFarTimer.total is 0. With torturedByAaron set and its
    /// total at 1, the threatened reply dialog starts; otherwise the cop waits 2, says a random
    /// line from one of three sets, and waits 8.
    /// </summary>
    public void DoIsThreatenedByAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (waitForAaronToBeFarTimer.total == 0f)
                {
                    if (torturedByAaron.state && torturedByAaron.total == 1)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.startDialogCopReply_isThreatened);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f);
                        List<actorDialog> threatenedLines = new List<actorDialog>();
                        threatenedLines.Add(manager.dialogManager.copIsStabbed02_Random);
                        threatenedLines.Add(manager.dialogManager.copIsStabbed03_Random);
                        threatenedLines.Add(manager.dialogManager.copIsThreatened_Random);

                        // With int arguments Random.Range excludes the upper bound, so randomNr is
                        // 0, 1 or 2 for these three sets.
                        int randomNr = Random.Range(0, threatenedLines.Count);

                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromDialog(threatenedLines[randomNr]));
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 8f);
                    }
                }

                // Cleared on every pass, so the dialog branch needs a fresh torture from
                // DoAttackedResult; since that total keeps rising, it can match 1 only once.
                torturedByAaron.state = false;
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                // Counting passes here without completing means the task repeats for as long as
                // the story keeps running it.
                playerProperties.currentActorContent.currentTask.total++;
                playerProperties.currentActorContent.currentTask.step = 1;
                break;
        }
    }

    /// <summary>
    /// Says the surprised line, waits 1, then plays reactSarahStabbedSequence toward the player
    /// actor, the same sequence DoReactToSarahBeingStabbed plays toward the wife actor.
    /// </summary>
    public void DoReactToAaronStabbingSelf()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.copSurprisedReaction);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f);
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.reactSarahStabbedSequence, manager.actorPlayer);

                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Calls out, walks to the front door's entry trigger, calls again, then goes after the player
    /// actor; no step completes the task.
    /// </summary>
    public void DoReactToAaronLeavingApartment()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactAaronLeaving01);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorFront.doorProperties.triggerEntry);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactAaronLeaving02);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Queues PassOutAction, then sets damage to 3.
    /// </summary>
    public void DoPassOutFromWounds()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PassOutAction);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                // With damage at 3, any later DoAttackedResult call only raises tooMuchDamage.
                playerProperties.damage = 3;
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Has no body, so the dead state queues no actions.
    /// </summary>
    public void DoIsDead()
    {
       
    }

    /// <summary>
    /// Walks to waypointFindHeIsTheKillerStanding_Cop and starts showBabyClothesToCop_endRedeemed
    /// with the player actor.
    /// </summary>
    public void DoReactToAaronShowingBabyClothes()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointFindHeIsTheKillerStanding_Cop);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.showBabyClothesToCop_endRedeemed);
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Uses the standing variant of the killer reaction when the player actor's story has
    /// showBabyClothesCopRedeemed, otherwise the default variant.
    /// </summary>
    public void DoReactToAaronBeingKiller()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                PlayerActionAnims actionAnim = PlayerActionAnims.Reaction_FindsHeIsTheKiller_Cop;

                if (manager.storyPlayer.showBabyClothesCopRedeemed.state)
                {
                    actionAnim = PlayerActionAnims.Reaction_FindsHeIsTheKiller_Standing_Cop;
                }

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, actionAnim);
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Says reactAaronLeaving01 toward the kitchen window, then reactCopsArriving to the player
    /// actor. Step 2 completes.
    /// </summary>
    public void DoReactToCopsArrival()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objWindowKitchen.transform, ActorLineID.reactAaronLeaving01);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactCopsArriving);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Says reactToBusyDoorCop at the player actor. A cop who is not redeemed beats him up on the
    /// first pass. Step 2 only advances the step.
    /// </summary>
    public void DoReactToBusyDoor()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactToBusyDoorCop);
                // A redeemed cop waits 10 and reruns step 1 while the task total is at most 2.
                // Example: if the total starts at 1, passes at totals 1 and 2 wait, and the third
                // pass, at total 3, beats the player actor up.
                if (copIsRedeemed.state && playerProperties.currentActorContent.currentTask.total <= 2)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 10f, manager.actorPlayer);
                    playerProperties.currentActorContent.currentTask.total++;
                    playerProperties.currentActorContent.currentTask.step = 1;
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, manager.actorPlayer);

                    playerProperties.currentActorContent.currentTask.step += 1;
                }
                break;
            case 2:
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }
}
