/*
 * Runs one actor's per-frame action state machine in a Unity scene. InitializePlayerInteractions
 * caches the sibling components on the first load and clears all per-action state on a scene
 * reset. Each frame, Update runs the actor-avoidance check and then, unless a forced crossfade to
 * idle is still pending, UpdatePlayerActions picks the per-action update that matches
 * activeActionInteraction.activePlayerAction. When the actor is free, ActionUpdate looks at the
 * head of globalActions: it discards invalid entries, inserts stop actions for reading, eating or
 * observing idles, and otherwise evaluates the head. With an empty queue it invokes the current
 * task's callback instead. SetActiveAction moves the head into activeAction and removes it from
 * the queue, so it must be given the current head.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using FMODUnity;
using FMOD.Studio;
using static Player_Properties;
using static Utilities;

public partial class Player_Interactions : MonoBehaviour
{
    /// <summary>
    /// Found by tag during GameInitialization. It is the shared hub for actor transforms, story
    /// objects and the animation manager that every method here reads.
    /// </summary>
    [Header("BASE VARIABLES")]
    public Manager manager;
    /// <summary>
    /// These component references are filled only on GameInitialization. Update does nothing while
    /// playerProperties is still null.
    /// </summary>
    Use_Interactions useInteractions;
    Player_Properties playerProperties;
    Player_Navigation playerNavigation;
    public Dialog_Interactions dialogInteractions;
    public AnimController animController;

    [Header("GO TO VARIABLES")]
    public bool hasTargetActorFinalPos;

    /// <summary>
    /// This is the NavMesh path length from the actor's pivot to goToMarker's transform. It is
    /// recomputed every frame while GoingTo and copied into the animator's "remainingDistance"
    /// float.
    /// </summary>
    public float remainingPathDistanceToGoToTransform;
    NavMeshPath currentPath;
    public GoToProperties goToMarker;
    public Player_Properties.PlayerStates currentGoToActorPlayerState;

    [Header("PER ACTION VARIABLES.")]
    public Transform currentSitObject;
    public bool activeSitDownCouchStressed;

    public Transform currentOnKneesActor;
    public Transform currentAttackObject;
    public Transform currentDropObject;
    public Transform currentSayLineActor;
    public Transform activePhonecallPhone;
    public ActorConversation currentConversation;
    public ActorConversation interruptedConversation;
    /// <summary>
    /// If either lock field is non-null, IsAvailableToDodgeActor returns false.
    /// </summary>
    public Transform currentLockedActor;
    public Transform currentLockParent;
    bool isLockedInterrupted;
    Transform currentDodgedActor;
    /// <summary>
    /// Holds the uniqueActionID of the last queue head that ActionUpdate evaluated. Meeting the
    /// same ID again on a later call logs an error instead of updating the field.
    /// </summary>
    int lastEvaluatedActionID;

    /// <summary>
    /// The action currently executing. SetActiveAction fills it, and initialization and reset clear
    /// it.
    /// </summary>
    public PlayerAction activeAction;
    /// <summary>
    /// Recomputed at the start of every UpdatePlayerActions. While GoingTo, a false value sends the
    /// actor back through ActionUpdate so a newly queued action can take over the walk.
    /// </summary>
    public bool validGoToActionParent;
    public int activeGoToActionParentID;

    /// <summary>
    /// Its activePlayerAction selects the branch in UpdatePlayerActions. Its anim and go-to step
    /// are also read by the dodge checks.
    /// </summary>
    public PlayerInteraction activeActionInteraction;
    public PlayerActions currentPlayerActionAtPausedState;

    /// <summary>
    /// The current idle activity and its object. Update uses them to stop searching and to advance
    /// eating, and ActionUpdate uses them to insert the matching stop action before any other
    /// queued action.
    /// </summary>
    public PlayerActionIdles currentPlayerIdle;
    public Transform currentPlayerIdleObject;

    public Transform currentDoorBeingDodged;

    public bool addToUseObjectActionsList;

    [Header("IsBeatUpAction()")]
    Player_Properties.PlayerStates actorModeBeforeHit;

    [Header("TurnOnSpot()")]
    float targetTurn;

    public Quaternion targetRotation;
    Vector3 originalLookAtPosition;
    /// <summary>
    /// When set during LookingAtTarget or AligningToTarget, UpdatePlayerActions calls
    /// TurnOnSpotEnd.
    /// </summary>
    public bool turnOnSpotEnd;

    [Header("FaceEachOtherAction()")]
    public bool faceEachOtherComplete;

    [Header("DoDialog()")]
    public Transform currentDialogPartner;

    [Header("KnifeAttackAction()")]

    [Header("AlignToTargetAction()")]
    public Vector3 finalAlignToTarget;

    [Header("BlockActorAction()")]
    public Transform currentBlockActionsActor;

    public Transform currentBlockActionsBlocker;

    public Transform selectedDropSlot;
    public bool cancelPlaceInActorInventoryAfter;

    /// <summary>
    /// Set on scene reset after the crossfade to idle is started. While true, UpdatePlayerActions
    /// is skipped.
    /// </summary>
    public bool inForcedCrossFadeToIdle;
    public bool forcePlayerAnimations;

    float interruptedDialogLineTimer;
    public bool generatingActionsFromSequence;

    #region Initialization
    /// <summary>
    /// The SceneReset branch uses manager and animController cached by the GameInitialization
    /// branch, so GameInitialization must run first. Other load types run only the shared tail at
    /// the end.
    /// </summary>
    public void InitializePlayerInteractions(SceneLoadType sceneLoadType)
    {
        if (sceneLoadType == SceneLoadType.GameInitialization)
        {
            // Throws if no object carries the PlayerInputReader tag or it has no Manager, because
            // GetComponent is called on the FindWithTag result directly.
            manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
            dialogInteractions = GetComponent<Dialog_Interactions>();
            playerProperties = GetComponent<Player_Properties>();
            playerNavigation = GetComponent<Player_Navigation>();
            useInteractions = GetComponent<Use_Interactions>();
            animController = GetComponent<AnimController>();
            animController.InitializeAnimController();
        }
        else if (sceneLoadType == SceneLoadType.SceneReset)
        {
            // Queues and stand-up triggers are cleared before the field reset and the animator
            // reset, so no leftover action runs against the fresh animator state.
            ClearActionQueue();
            ClearStandUpTriggers();
            ResetPlayerInteractions();
            animController.ResetAnimController();
            // Crossfades layer 0 to the idle state over a fixed 0.1 s, starting the target at
            // normalized time 0.
            animController.anim.CrossFadeInFixedTime(manager.animationManager.idleState, 0.1f, 0, 0f);
            // Holds back UpdatePlayerActions until Update sees the crossfade finish, so no action
            // update is driven from the reset pose.
            inForcedCrossFadeToIdle = true;
            dialogInteractions.ResetVariables();
        }

        // Every load type, including those matching neither branch, ends with reactions, the
        // active action and its interaction cleared, and no conversation.
        currentActorReactions.Reset();
        activeAction.Clear();
        activeActionInteraction.Clear();

        currentConversation = null;
        interruptedDialogLineTimer = 0f;
    }

    /// <summary>
    /// Returns every per-action field and the global, blocked and queued action lists to their
    /// defaults. The cached manager and component references are left in place, so this can be
    /// called between scenes without running initialization again.
    /// </summary>
    public void ResetPlayerInteractions()
    {
        hasTargetActorFinalPos = false;
        remainingPathDistanceToGoToTransform = 0f;
        currentPath = null;
        currentGoToActorPlayerState = PlayerStates.Standing;
        currentSitObject = null;
        currentOnKneesActor = null;
        currentGunTarget = null;
        currentAttackObject = null;
        currentDropObject = null;
        currentSayLineActor = null;
        activePhonecallPhone = null;
        currentConversation = null;
        interruptedConversation = null;
        currentLockedActor = null;
        currentLockParent = null;
        isLockedInterrupted = false;
        lastEvaluatedActionID = 0;
        activeAction.Clear();
        validGoToActionParent = false;
        activeGoToActionParentID = 0;
        activeActionInteraction.Clear();
        currentPlayerActionAtPausedState = PlayerActions.Idle;
        currentPlayerIdle = PlayerActionIdles.Idle;
        currentPlayerIdleObject = null;
        currentDoorBeingDodged = null;
        globalActions.Clear();
        blockedGlobalActions.Clear();
        addToUseObjectActionsList = false;
        queuedActionsList.Clear();
        playAudioActionEventInstance = null;
        actorModeBeforeHit = PlayerStates.Standing;
        targetTurn = 0f;
        targetRotation = Quaternion.identity;
        originalLookAtPosition = Vector3.zero;
        turnOnSpotEnd = false;
        faceEachOtherComplete = false;
        currentDialogPartner = null;
        finalAlignToTarget = Vector3.zero;
        currentBlockActionsActor = null;
        currentBlockActionsBlocker = null;
        selectedDropSlot = null;
        inForcedCrossFadeToIdle = false;
        forcePlayerAnimations = false;
        activeSitDownCouchStressed = false;
    }
    #endregion

    #region BaseInteractions
    /// <summary>
    /// Returns true only when all nested conditions hold. Time is not sped up, the actor is
    /// standing in StandardIdle control, and it is doing an idle-like action. It has no lock or
    /// block, its action can be interrupted, and it is not about to move. It must also be inside
    /// the apartment and not in one of the listed story beats for its actor.
    /// </summary>
    public bool IsAvailableToDodgeActor()
    {
        bool dodgeFinalBool = false;

        // Any time scale above 1, such as fast-forwarded time, stops every actor from dodging.
        if (Time.timeScale <= 1f
            && playerProperties.currentPlayerState == PlayerStates.Standing
            && animController.currentControlMode == AnimController.ControlMode.StandardIdle)
        {
            // Because && binds tighter than ||, the anim check applies only to GenericAction.
            // Idle, Waiting and WaitForActor qualify with any anim.
            if (activeActionInteraction.activePlayerAction == PlayerActions.Idle
                || activeActionInteraction.activePlayerAction == PlayerActions.Waiting
                || activeActionInteraction.activePlayerAction == PlayerActions.WaitForActor
                || activeActionInteraction.activePlayerAction == PlayerActions.GenericAction
                && activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_PlayerSeeWifeBeingHandcuffed) 
            {
                if (currentLockParent == null
                    && currentLockedActor == null
                    && currentBlockActionsActor == null
                    && currentBlockActionsBlocker == null
                    && ToolsActors.CanActionBeInterrupted(playerProperties, this))
                {
                    // With && binding tighter, this passes on an empty queue or when the head is
                    // none of the four movement actions. For example, a head of GoToWaypointAction
                    // fails, so an actor heading for an exit keeps going.
                    if (globalActions.Count == 0 || globalActions.Count > 0 // This is to avoid an actor STOPPING when he is about to enter a pathExit
                    && globalActions[0].actionName != ActionID.DodgeActorAction
                    && globalActions[0].actionName != ActionID.DodgeDoorAction
                    && globalActions[0].actionName != ActionID.GoToWaypointAction
                    && globalActions[0].actionName != ActionID.GoToAction)
                    {
                        // Outside the apartment this always stays false.
                        if (playerProperties.isInsideApartment.state == true)
                        {
                            // Each actor-specific check restricts only its own actor. For the
                            // wife, any of the five listed stories blocks dodging; every other
                            // actor passes this test.
                            if (this.transform != manager.actorWife
                                || (playerProperties.currentActorContent.currentStory != manager.storyWife.PrepareToDanceWithAaronStory
                                    && playerProperties.currentActorContent.currentStory != manager.storyWife.DanceWithAaronStory
                                    && playerProperties.currentActorContent.currentStory != manager.storyWife.GetInElevatorStory
                                    && playerProperties.currentActorContent.currentStory != manager.storyWife.ReturnToApartmentStory
                                    && playerProperties.currentActorContent.currentStory != manager.storyWife.ReasonWithCopStory))
                            {
                                // For the cop, two listed stories block dodging. Other actors
                                // pass.
                                if (this.transform != manager.actorCop
                                    || (playerProperties.currentActorContent.currentStory != manager.storyCop.CatchSarahInCorridorStory
                                        && playerProperties.currentActorContent.currentStory != manager.storyCop.ReactToAaronShowingBabyClothesStory
                                        ))
                                {
                                    // For the player, two listed stories block dodging. Other
                                    // actors pass.
                                    if (this.transform != manager.actorPlayer
                                        || (playerProperties.currentActorContent.currentStory != manager.storyPlayer.KnifeAttackWifeStory
                                            && playerProperties.currentActorContent.currentStory != manager.storyPlayer.ShowBabyClothesCopRedeemedStory
                                            ))
                                    {
                                        dodgeFinalBool = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return dodgeFinalBool;
    }

    /// <summary>
    /// Works in two modes. A moving actor on a plain GoTo queues a dodge on each nearby available
    /// actor except the cop. A static, available, non-cop actor instead finds one nearby motionless
    /// actor that cannot dodge and queues its own dodge around it.
    /// </summary>
    void MakeActorsDodge()
    {
        //-------------------------
        // Check for dodge collision
        //-------------------------

        List<Transform> dodgedActorList = new List<Transform>();
        // Computed before branching, but only the static branch reads it.
        bool playerIsAvailableToDodgeActor = IsAvailableToDodgeActor();

        // A GoTo whose parent is a DodgeActorAction is excluded, so an actor walking out of its
        // own dodge does not push others aside. The control-mode test admits root motion and
        // target matching, and admits the NavMesh agent only when it is stuck on an actor.
        if (activeAction.actionName == ActionID.GoToAction
            && activeAction.goToParentAction.actionName != ActionID.DodgeActorAction
            && playerProperties.currentPlayerState == PlayerStates.Moving
            && activeAction.selectedObject != this.transform
            && activeActionInteraction.activeGoToActionStep != GoToActionSteps.StoppingAgent
            && activeActionInteraction.activeGoToActionStep != GoToActionSteps.EndGoTo
            && (animController.currentControlMode == AnimController.ControlMode.RootMotion
                    || animController.currentControlMode == AnimController.ControlMode.TargetMatching
                    || (animController.currentControlMode == AnimController.ControlMode.NavMeshAgent &&
                    animController.agentIsStuckOnActorWhileMoving)))
        {
            // Step 1: Check if any close actor is too close, if so we need to avoid the collision
            foreach (Transform actor in manager.allActiveSceneActors)
            {
                if (actor != this.transform)
                {
                    Player_Properties otherActorPlayerProperties = actor.GetComponent<Player_Properties>();
                    Player_Interactions otherActorPlayerInteractions = actor.GetComponent<Player_Interactions>();
                    // Distance is measured between NavMesh pivot references. Only actors closer
                    // than minimumAllowedActorDistance that are themselves available to dodge are
                    // collected.
                    if (Vector3.Distance(otherActorPlayerProperties.actorNavMeshPivotPosRef.position, playerProperties.actorNavMeshPivotPosRef.position) < minimumAllowedActorDistance
                        && otherActorPlayerInteractions.IsAvailableToDodgeActor())
                    {
                        dodgedActorList.Add(actor);
                    }
                }
            }

            if (dodgedActorList.Count > 0)
            {
                // Step 2: Make those actors dodge, if they are available
                foreach (Transform dodgedActor in dodgedActorList)
                {
                    // The cop can be collected but is never told to dodge.
                    if (dodgedActor != manager.actorCop)
                    {
                        Player_Properties dodgedActorPlayerProperties = dodgedActor.GetComponent<Player_Properties>();
                        // The wife's busy-door reaction task is reset before her dodge is queued.
                        if (dodgedActorPlayerProperties.actor == Manager.Actors.Wife)
                            manager.storyWife.ResetReactToBusyDoorTask();
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "MakeActorsDodge() I'm currently MOVING and  Actor '" + dodgedActor.name + "' is too close and IDLE, so I'll make him dodge me!");
                        // The dodge is queued on the other actor with this actor as its target,
                        // using QueueCurrentActive.
                        ToolsActions.AddAction(dodgedActorPlayerProperties.currentActorContent, ActionID.DodgeActorAction, this.transform, ActionAddType.QueueCurrentActive);
                    }
                }
                // Step 3: Check if I'm stopped just because an actor is STUCK on me, if so I need to recover NavMesh Agent control from that STUCK current
                if (animController.currentControlMode == AnimController.ControlMode.NavMeshAgent
                    && animController.agentIsStuckOnActorWhileMoving)
                {
                    if (this.transform == manager.actorWife)
                        manager.storyWife.ResetReactToBusyDoorTask();
                    ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "MakeActorsDodge() And I'm also STUCK on Actor '" + playerProperties.currentHitActor.name + "' so I'll stop before moving again!");
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.QueueCurrentActive);
                }
            }
        }
        else
        {
            //-------------------------
            // If the actor is NOT moving, check if he has space to relocate
            //-------------------------

            if (playerIsAvailableToDodgeActor
                && this.transform != manager.actorCop)
            {
                // The first matching actor wins, because of the break below.
                Transform dodgedActorTransform = null;
                foreach (Transform actor in manager.allActiveSceneActors)
                {
                    if (actor != this.transform)
                    {
                        Player_Properties otherActorPlayerProperties = actor.GetComponent<Player_Properties>();
                        Player_Interactions otherActorPlayerInteractions = actor.GetComponent<Player_Interactions>();
                        // The obstacle must be close and standing, have an animController velocity
                        // of exactly zero, and be unable to dodge itself. Two available actors
                        // standing together therefore do not trigger each other here.
                        if (Vector3.Distance(otherActorPlayerProperties.actorNavMeshPivotPosRef.position, playerProperties.actorNavMeshPivotPosRef.position) < minimumAllowedActorDistance
                            && otherActorPlayerProperties.currentPlayerState == PlayerStates.Standing
                            && otherActorPlayerInteractions.animController.velocity.magnitude == 0f  // If actor is not moving
                            && otherActorPlayerInteractions.IsAvailableToDodgeActor() == false)
                        {
                            dodgedActorTransform = actor;
                            break;
                        }
                    }
                }

                // Step -1: If the wife is standing up close to the player and is about to move, the player dodges her
                if (this.transform == manager.actorPlayer
                    && dodgedActorTransform != manager.actorWife
                    && ToolsScenes.activeSceneType == SceneType.Apartment
                    && manager.actorWifeInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)
                {
                    if (manager.actorWifeInteractions.currentSitObject != null)
                    {
                        Obj_Properties_Class chairProperties = manager.actorWifeInteractions.currentSitObject.GetComponent<Obj_Properties_Class>();

                        // Check if wife is going to move
                        float distanceBetweenActors = Vector3.Distance(manager.actorWifeProperties.actorNavMeshPivotPosRef.position, playerProperties.actorNavMeshPivotPosRef.position);
                        bool isGoingToMove = false;
                        // isGoingToMove becomes true if any queued wife action is
                        // GoToWaypointAction, GoToAction or ReactionAction. Later entries cannot
                        // reset it.
                        if (manager.actorWifeInteractions.globalActions.Count > 0)
                        {
                            foreach (PlayerAction itemAction in manager.actorWifeInteractions.globalActions)
                            {
                                if (itemAction.actionName == ActionID.GoToWaypointAction
                                    || itemAction.actionName == ActionID.GoToAction
                                    || itemAction.actionName == ActionID.ReactionAction)
                                {
                                    isGoingToMove = true;
                                }
                            }
                        }

                        // Example: at 0.4 m from a couch with a GoToAction queued, the wife is
                        // chosen. At 0.6 m, or with only non-moving actions queued, the earlier
                        // match stands.
                        if (distanceBetweenActors <= 0.5f
                            && (chairProperties.sitProperties.type == Obj_Properties_Class.SitType.Chair
                                || chairProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch)
                            && isGoingToMove)
                        {
                            dodgedActorTransform = manager.actorWife;
                        }
                    }
                }

                // Step 1: Make an available actor dodge the IDLE actor who cannot dodge
                if (dodgedActorTransform != null)
                {
                    if (this.transform == manager.actorWife)
                        manager.storyWife.ResetReactToBusyDoorTask();
                    ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "MakeActorsDodge() I'm STATIC and available to dodge and too close to Actor '" + dodgedActorTransform.name + "' (who is also  STATIC but CANNOT dodge) so I'm dodging him right now!");
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DodgeActorAction, dodgedActorTransform, ActionAddType.QueueCurrentActive);
                }
            }
        }
    }

    /// <summary>
    /// Runs only for actors whose content is active. The order is: clear the crossfade flag, check
    /// rotation, dodge, update actions, then the searching and eating idles.
    /// </summary>
    void Update()
    {
        if (playerProperties != null && playerProperties.currentActorContent.isActive)
        {
            if (inForcedCrossFadeToIdle)
            {
                // The flag clears once layer 0 is not in a transition or is already on the idle
                // state. This is checked before UpdatePlayerActions, so action updates resume in
                // the same frame.
                if (!animController.anim.IsInTransition(0) ||
                    animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == manager.animationManager.idleState)
                {
                    inForcedCrossFadeToIdle = false;
                }
            }

            // This should never happen
            if (playerProperties.actorAgent.enabled && Math.Round(this.transform.rotation.z, 2) != 0)
            {
                LogError(this.transform.name + " Z rotation is NOT zero!");
            }

            //// MAKE ACTORS DODGE
            if ((this.transform != manager.actorPlayer && this.transform != manager.actorWife) || manager.actorPlayerProperties.currentActorContent.currentStory != manager.storyPlayer.DanceWithSarahStory)
                MakeActorsDodge();

            //// INTERACTIONS UPDATE
            if (inForcedCrossFadeToIdle == false)
                UpdatePlayerActions();

            //// STOP SEARCHING IF THE SEARCHED ACTOR IS CONSCIOUS
            if (currentPlayerIdle == PlayerActionIdles.SearchingActor && activeActionInteraction.activePlayerAction == PlayerActions.Idle)
            {
                if (!currentPlayerIdleObject.GetComponent<Player_Properties>().isUnconscious.state)
                {
                    CancelActivePlayerActionIdle(IdleTaskCancelType.LineUp);
                    return;
                }
            }

            // Eating time grows only while the plate is Full and the actor is not already
            // stopping. Only the player's plate turns Dirty here. Example: with totalEatTime 10
            // and worldDeltaTime 0.5, the plate goes Dirty on the 20th frame and its timer is
            // zeroed.
            if (currentPlayerIdle == PlayerActionIdles.Eating)
            {
                if (activeActionInteraction.activePlayerAction != PlayerActions.StopEating)
                {
                    Obj_Properties_Class plateProperties = currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();

                    if (plateProperties.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Full)
                        plateProperties.plateVariables.currentEatTime += World_Interactions.worldDeltaTime;

                    if (this.transform == manager.actorPlayer)
                    {
                        if (plateProperties.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Full)
                        {
                            if (plateProperties.plateVariables.currentEatTime >= plateProperties.plateVariables.totalEatTime)
                            {
                                plateProperties.UpdatePlateState(Obj_Properties_Class.plateClass.plateStates.Dirty);
                                plateProperties.plateVariables.currentEatTime = 0;
                            }
                        }
                        else if (plateProperties.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Dirty)
                        {
                            // On frames after the plate turns Dirty, StopEatMealAction is queued
                            // with CancelCurrentActive.
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopEatMealAction, currentPlayerIdleObject, ActionAddType.CancelCurrentActive);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears only the idle activity and its object. Any stop animation or queued stop action is
    /// left alone.
    /// </summary>
    public void ResetPlayerActionIdle()
    {
        currentPlayerIdleObject = null;
        currentPlayerIdle = PlayerActionIdles.Idle;
    }
    #endregion

    #region PlayerActions
    /// <summary>
    /// This runs only when no forced crossfade is pending. It either hands control to ActionUpdate
    /// or runs exactly one per-action update for the current activePlayerAction.
    /// </summary>
    void UpdatePlayerActions()
    {
        validGoToActionParent = false;
        // Example: if the head's uniqueActionID is 42 and activeGoToActionParentID is 42, the walk
        // still belongs to the head. If another action is inserted ahead, the IDs differ and the
        // walking actor re-enters ActionUpdate. The player in its idle task with an empty queue
        // keeps walking.
        if ((globalActions.Count > 0 && globalActions[0].uniqueActionID == activeGoToActionParentID) ||
            (this.transform == manager.actorPlayer && globalActions.Count == 0 && activeActionInteraction.activePlayerAction == PlayerActions.GoingTo && playerProperties.currentActorContent.currentTask == playerProperties.currentActorContent.IdleTask))
            validGoToActionParent = true;

        // A dead actor never picks up new actions, but its per-action updates below still run.
        if (playerProperties.isDead.state == false)
        {
            if (activeActionInteraction.activePlayerAction == PlayerActions.Idle
                || (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo && validGoToActionParent == false))
            {
                // If the current playerAction list is empty, it means we have to decide what to do right now (we are free to do anything)
                // !validGoToActionParent is the case when an action has been added while actor is going to interact with something
                ActionUpdate();
                // On frames where ActionUpdate runs, no per-action update runs.
                return;
            }
        }

        switch (activeActionInteraction.activePlayerAction)
        {
            case PlayerActions.GoingTo:
                {
                    // The animator receives the fresh distance before GoToUpdate runs.
                    remainingPathDistanceToGoToTransform = ToolsActors.GetNavMeshPathDistanceBetweenPos(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position);
                    animController.anim.SetFloat("remainingDistance", remainingPathDistanceToGoToTransform);
                    GoToUpdate();
                    break;
                }

            case PlayerActions.StoppingGoTo:
                {
                    StopGoToActionUpdate();
                    break;
                }

            // The turn itself is driven elsewhere. This only finishes it once turnOnSpotEnd is
            // set.
            case PlayerActions.LookingAtTarget:
            case PlayerActions.AligningToTarget:
                {
                    if (turnOnSpotEnd)
                        TurnOnSpotEnd();
                    break;
                }

            case PlayerActions.FacingEachOther:
                {
                    FaceEachOtherUpdate();
                    break;
                }

            case PlayerActions.StandingUp:
                {
                    StandUpUpdate();
                    break;
                }

            case PlayerActions.GettingOnKnees:
                {
                    GetOnKneesUpdate();
                    break;
                }
            case PlayerActions.ForcingActorBackOnFloor:
            case PlayerActions.IsForcedBackOnFloor:
                {
                    ForceBackOnFloorUpdate();
                    break;
                }

            case PlayerActions.IsBeingElectrocuted:
                {
                    IsElectrocutedUpdate();
                    break;
                }

            case PlayerActions.GettingShot:
                {
                    IsShotUpdate();
                    break;
                }

            case PlayerActions.Handcuffing:
                {
                    HandcuffUpdate();
                    break;
                }

            case PlayerActions.IsBeingHandcuffed:
                {
                    IsHandcuffedUpdate();
                    break;
                }

            // This is only a consistency check. dialogActors[0] is treated as the owner and [1] as
            // the joiner, and both must also be InDialog. Animation conversations and those
            // involving actorCopWife are exempt.
            case PlayerActions.InDialog:
                {
                    if (currentConversation == null)
                    {
                        LogError("UpdatePlayerActions(" + this.transform.name + ") InDialog but currentConversation is NULL!");
                    }
                    else
                    {
                        if (!currentConversation.isAnimationConversation
                            && !currentConversation.dialogActors.Contains(manager.actorCopWife))
                        {
                            PlayerActions activePlayerActionOwner = currentConversation.dialogActors[0].GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction;
                            PlayerActions activePlayerActionJoiner = currentConversation.dialogActors[1].GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction;
                            if (activePlayerActionOwner != PlayerActions.InDialog)
                                LogError("UpdatePlayerActions(" + this.transform.name + ") InDialog but dialogOwner " + currentConversation.dialogActors[0] + " is NOT InDialog!");
                            if (activePlayerActionJoiner != PlayerActions.InDialog)
                                LogError("UpdatePlayerActions(" + this.transform.name + ")InDialog but dialogJoiner " + currentConversation.dialogActors[1] + " is NOT InDialog!");
                        }
                    }
                    break;
                }
            // A knife attack playing the cop's failure anim is advanced with the victim-side
            // update.
            case PlayerActions.KnifeAttack:
                {
                    if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_01_Cop)
                        IsKnifeAttackedUpdate();
                    else
                        KnifeAttackUpdate();
                    break;
                }

            case PlayerActions.IsBeingStabbed:
            case PlayerActions.IsBeingStabbedWife:
                {
                    IsKnifeAttackedUpdate();
                    break;
                }

            case PlayerActions.Waiting:
                {
                    WaitUpdate();
                    break;
                }

            case PlayerActions.SayingLine:
                {
                    SayLineUpdate();
                    break;
                }

            case PlayerActions.SayingSingleThought:
                {
                    SaySingleThoughtUpdate();
                    break;
                }

            case PlayerActions.IsLockingActor:
                {
                    IsLockingActorUpdate();
                    break;
                }
            case PlayerActions.IsBeingLocked:
                {
                    IsLockedUpdate();
                    break;
                }

            case PlayerActions.SpeedingUpTime:
                {
                    SpeedUpTimeUpdate();
                    break;
                }

            case PlayerActions.DroppingObject:
                {
                    DropObjectUpdate();
                    break;
                }

            case PlayerActions.FireGun:
            case PlayerActions.StopUseGun:
            case PlayerActions.FireGunSelf:
                {
                    FireGunUpdate();
                    break;
                }

            case PlayerActions.DancingStartPartner:
            case PlayerActions.DancingStart:
                {
                    DanceUpdate();
                    break;
                }
            case PlayerActions.IsBeingBeatUp:
                {
                    IsBeatUpUpdate();
                    break;
                }
            case PlayerActions.BeatingUpActor:
                {
                    BeatUpUpdate();
                    break;
                }

            case PlayerActions.HandcuffReleasing:
            case PlayerActions.IsBeingHandcuffReleased:
                {
                    HandcuffReleaseUpdate();
                    break;
                }

            case PlayerActions.StopReading:
                {
                    StopReadingUpdate();
                    break;
                }

            case PlayerActions.StopEating:
                {
                    StopEatMealUpdate();
                    break;
                }
            case PlayerActions.StartObservePickUpObject:
                {
                    ObservePickUpObjectUpdate();
                    break;
                }

            case PlayerActions.StopObservePickUpObject:
                {
                    StopObservePickUpObjectUpdate();
                    break;
                }

            case PlayerActions.WaitForActor:
                {
                    WaitForActorUpdate();
                    break;
                }

            case PlayerActions.WaitForDoor:
                {
                    WaitForDoorUpdate();
                    break;
                }

            case PlayerActions.WaitForDoorToMove:
                {
                    WaitForDoorToMoveUpdate();
                    break;
                }

            case PlayerActions.PlayingAudio:
                {
                    PlayAudioUpdate();
                    break;
                }

            case PlayerActions.SuffocateActor:
                {
                    SuffocateActorUpdate();
                    break;
                }

            case PlayerActions.PickingObject:
                {
                    PickUpObjectUpdate();
                    break;
                }

            case PlayerActions.UnlockContainer:
            case PlayerActions.CancelUnlockContainer:
                {
                    UnlockContainerUpdate();
                    break;
                }
            case PlayerActions.UsingDoor:
                {
                    UseDoorActionUpdate();
                    break;
                }

            // These actions all advance through the shared generic update.
            case PlayerActions.GoingToLocked:
            case PlayerActions.SittingDown:
            case PlayerActions.PassingOut:
            case PlayerActions.OpeningContainer:
            case PlayerActions.ClosingContainer:
            case PlayerActions.UsingSwitch:
            case PlayerActions.UsingBoltLock:
            case PlayerActions.StartReading:
            case PlayerActions.StartEating:
            case PlayerActions.GenericAction:
            case PlayerActions.UsingKeyLock:
            case PlayerActions.MakeLove:
                {
                    GenericActionUpdate();
                    break;
                }

            // Any action not listed here has no per-frame work.
            default:
                break;
        }
    }

    /// <summary>
    /// Evaluates at most one queue head per call. An invalid head is only removed, and the next
    /// head is looked at on the following call.
    /// </summary>
    public void ActionUpdate()
    {
        if (globalActions.Count > 0)
        {
            // A head evaluated in an earlier call should have left the queue. Seeing its ID again
            // logs an error but still continues with the evaluation.
            if (lastEvaluatedActionID == globalActions[0].uniqueActionID)
            {
                LogError("ActionUpdate(" + this.transform.name + "): Repeating the same action! " + globalActions[0].actionName);
            }
            else
            {
                lastEvaluatedActionID = globalActions[0].uniqueActionID;
            }

            // Check if the current action at the head of the list is still valid, if not discard and get the next action
            if (ToolsActions.IsActionStillValid(playerProperties, globalActions[0]) == false)
            {
                Debug.Log("ActionUpdate(" + this.transform.name + ") Removed invalid action " + globalActions[0].actionName);
                RemoveFirstActionFromQueue();
            }
            else
            {
                // Example: a GoToAction arriving while the actor is reading makes the actor add
                // StopReadingAction with ActionAddType.Start, and the GoToAction is not evaluated
                // on this call. Eating works the same way with StopEatMealAction.
                if (currentPlayerIdle == PlayerActionIdles.Reading && globalActions[0].actionName != ActionID.StopReadingAction)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopReadingAction, currentPlayerIdleObject, ActionAddType.Start);
                }
                else if (currentPlayerIdle == PlayerActionIdles.Eating && globalActions[0].actionName != ActionID.StopEatMealAction)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopEatMealAction, currentPlayerIdleObject, ActionAddType.Start);
                }
                else if (this.transform == manager.actorPlayer
                         && currentPlayerIdle == PlayerActionIdles.ObservePickUpObject
                         && globalActions[0].actionName != ActionID.StopObservePickUpObjectAction
                         && globalActions[0].actionName != ActionID.WaitAction
                         && globalActions[0].actionName != ActionID.DescribePickUpObjectAction
                         && globalActions[0].actionName != ActionID.UsePickUpObjectAction)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopObservePickUpObjectAction, currentPlayerIdleObject, ActionAddType.Start);
                }
                else
                {
                    EvaluateSelectedAction(globalActions[0]);
                }
            }
        }
        else // If we haven't found any new action alert main player state machine if he is still in ExecuteTaskAction state
        {
            // With nothing queued and no blocker, a non-idle task's callback is invoked on every
            // such call, giving the task a chance to queue its next action.
            if (globalActions.Count == 0 && currentBlockActionsBlocker == null && playerProperties.currentActorContent.currentTask != playerProperties.currentActorContent.IdleTask)
            {
                playerProperties.currentActorContent.currentTask.taskAction.Invoke();
            }
        }
    }

    /// <summary>
    /// RemoveFirstActionFromQueue always drops index 0, so newAction must be the current head or a
    /// different queued action is lost.
    /// </summary>
    void SetActiveAction(PlayerAction newAction)
    {
        activeAction = newAction;
        activeAction.isActive = true;

        RemoveFirstActionFromQueue();

        // The player's idle moment can be interrupted only in the Apartment scene after the save
        // records getting inside. The player must not be blocked, and the action must not be a
        // dodge or a GoTo spawned by a dodge.
        if (ToolsScenes.activeSceneType == SceneType.Apartment
            && this.transform == manager.actorPlayer // Player Interrupt is ineffective for other actors
            && Manager.currentSaveGame.gotInsideApartment
            && currentBlockActionsBlocker == null
            && newAction.actionName != ActionID.DodgeActorAction)
        {
            if (newAction.actionName != ActionID.GoToAction || newAction.goToParentAction.actionName != ActionID.DodgeActorAction)
            {
                // While restartDay.total is 0 or less, any action passes. Otherwise, a
                // ReactionAction with one of the listed Restart anims is excluded. Example: with
                // total 1, a ReactionAction with Restart_Suicide skips the interrupt; with total 0
                // it interrupts.
                if (manager.storyPlayer.restartDay.total <= 0
                    || newAction.actionName != ActionID.ReactionAction
                    || (newAction.selectedActionAnim != PlayerActionAnims.Restart_ExitOfficeDream_Player
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_ExitOfficeDream_Wife
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_RedeemAll
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_BeatUp
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_Drugged
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_Electrocuted
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_ExitApartment
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_HeadBut
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_OutOfTime
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_ConfessWife
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_LieWife
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_BetrayWife
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_ShotByCop
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_Suffocated
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_Suicide
                    && newAction.selectedActionAnim != PlayerActionAnims.Restart_ExitOffice))
                {
                    // The interrupt also needs player input enabled, the interrupt story not yet
                    // started and the wife's end-idle-moment flag false.
                    if (manager.actorPlayerNavigation.playerInputEnabled
                        && manager.storyPlayer.IdleMomentsInterruptStory.isStarted == false
                        && manager.storyWife.endIdleMoment.state == false)
                        manager.storyPlayer.InterruptIdleMoment();
                }
            }
        }
    }

    /// <summary>
    /// Does nothing on an empty queue.
    /// </summary>
    public void RemoveFirstActionFromQueue()
    {
        if (globalActions.Count > 0)
        {
            globalActions.RemoveAt(0);
        }
    }
    #endregion
}
