/*
 * Runs an actor's queued actions: waiting, pausing, speaking lines and thoughts, combining objects
 * and observing held objects. Each public *Action method either starts its action, by calling
 * SetActiveAction and setting activeActionInteraction.activePlayerAction, or adds a prerequisite
 * action (look at, stop walking, go to, stand up, align) with ActionAddType.Start and returns
 * without removing the current action. Actions that give up or hand off call
 * RemoveFirstActionFromQueue first. The matching *Update methods poll the animator, a timer or a
 * dialog display line and call EndActiveAction when done. The methods share activeAction,
 * activeActionInteraction, currentPlayerIdle and currentPlayerIdleObject, currentSayLineActor and
 * activeSitDownCouchStressed.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Player_Interactions : MonoBehaviour
{
    //HELPERS !!!!
    private void GenericActionUpdate()
    {
        // Does nothing until the animator reports the end-action idle state. Then at most one
        // branch of the else-if chain below applies a story or state change for the animation that
        // just finished. After that the secondary-object cleanup always runs, and the action ends.
        // The chain is ordered, so a present-opening animation never reaches the later branches
        // even if another condition would match.
        if (animController.IsEndActionAnimIdleState())
        {
            //UPDATE SPECIFIC ACTIONS
            if (activeActionInteraction.activeActionAnim == PlayerActionAnims.OpenPresent_Standing || activeActionInteraction.activeActionAnim == PlayerActionAnims.OpenPresent_SitTable || activeActionInteraction.activeActionAnim == PlayerActionAnims.OpenPresent_SitTable_Grab)
                activeAction.selectedObject.GetComponent<Obj_Properties_Class>().EndPresentAnimation(this.transform);
            else if (this.transform == manager.actorPlayer && activeActionInteraction.activePlayerAction == PlayerActions.SittingDown && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Bed)
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UpdatePlayerStoryAction, this.transform, manager.storyPlayer.FallAsleepStory.title);


            //GENERIC UPDATE ACTIONS
            else if(activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidental_Handcuffed_Wife)
            {
                // The handcuffed-wife accidental-death reaction marks the wife as shot and grants
                // the knowledge that the cop killed her.
                manager.storyWife.isShot.state = true;
                manager.knowledgeInteractions.GetKnowledge(manager.storyWife.isKilledByCop);
            }
            //Player actions Only
            else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.FillMug_Drink_DropOnSurface || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_DropSideTable ||
             activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_PickDropSideTable || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitTable_DropSurface ||
             activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitTable_Inventory)
                selectedDropSlot = null;
            else if (ToolsScenes.activeSceneType == SceneType.Apartment && activeAction.selectedObject == manager.apartmentManager.switchLivingRoom.transform && !manager.storyWife.wifeKnowsAaronIsHome.state && !manager.storyWife.suspectsAaronIsHome.state &&
            this.transform == manager.actorPlayer && manager.actorWifeProperties.currentHotspot.location == Manager.currentLocation.Bedroom &&
            manager.apartmentManager.doorBedroom.doorProperties.doorState == Obj_Properties_Class.DoorState.Open && activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchOn)
            {
                // Only reached when every part of the condition holds. The scene is the apartment,
                // and the main player turned the living-room switch on. The wife is in the bedroom
                // with its door open, and she neither knows nor suspects that he is home. Any
                // other light use leaves her suspicion unchanged.
                manager.storyWife.suspectsAaronIsHome.state = true;
            }
            else if(activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Cop)
                manager.storyCop.useLightSwitch.state = true;
            else if(activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Wife)
                manager.storyWife.useBedroomLightSwitchSparks.state = true;
            else if(activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Player01 || activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Player02 || activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Player03)
            {
                // The spark reaction line is spoken only on the first switch use
                // (usedSwitchOnce.total equal to 1) and only if nobody has been electrocuted yet.
                // For example, a second use, or a first use after the cop was electrocuted, stays
                // silent.
                if(manager.storyPlayer.usedSwitchOnce.total == 1 && manager.storyPlayer.electrocutedHimself.total == 0 && manager.storyPlayer.electrocutedCop.total == 0 && manager.storyPlayer.electrocutedWife.total == 0)
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, ActorLineID.reactSwitchSparks);
            }
            //SITTING DOWWN Reactions
            else if ((activeActionInteraction.activePlayerAction == PlayerActions.SittingDown && activeActionInteraction.activeActionAnim == PlayerActionAnims.SitDownCouchStressed) ||
                activeActionInteraction.activePlayerAction == PlayerActions.GenericAction && (activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetStressed_CouchLeft || activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetStressed_CouchRight))
            {
                // Marks the actor as stressed on the couch, whether reached by sitting down
                // stressed or through a left or right GetStressed reaction. ExecuteWaitAction
                // reads this flag for the wife.
                activeSitDownCouchStressed = true;
            }
            else if (activeActionInteraction.activePlayerAction == PlayerActions.GenericAction && (activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_EndStressed_CouchLeft || activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_EndStressed_CouchRight))
            {
                // The EndStressed reactions on either couch side clear the flag, so later waits
                // can play their idle animation again.
                activeSitDownCouchStressed = false;
            }
            else if (activeActionInteraction.activePlayerAction == PlayerActions.GenericAction && activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetUp_Electrocuted_WifeHelp_Wife)
            {
                // After the get-up-with-help animation, the actor is snapped to the player's
                // standing trigger so the next action starts from that pose.
                Debug.LogWarning("SNAPPED BIATCH!");
                // The trigger comes from manager.actorPlayerProperties, not from this actor's own
                // properties, even when this script belongs to another actor.
                ToolsActors.SnapActorToTransform(this.transform, manager.actorPlayerProperties.triggerStanding, true);
            }


            // Independent of the chain above. When a generic action ends that used a pick-up
            // object as its secondary target, the object's pickUpActionUser is released. The null
            // check comes first so that actions without a secondary object skip the tag and
            // component lookups.
            if (activeActionInteraction.activePlayerAction == PlayerActions.GenericAction && activeAction.secondaryObject != null && activeAction.secondaryObject.tag == "Object" && activeAction.secondaryObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.PickUp)
            {
                activeAction.secondaryObject.GetComponent<Obj_Properties_Class>().pickUpProperties.pickUpActionUser = null;
            }

            // Ends the action only after all follow-ups above, so they still see the finished
            // action's data.
            EndActiveAction();
        }
    }
    /// <summary>
    /// a is the flat (horizontal) angle from this actor to the position. Because &amp;&amp; binds
    /// tighter than ||, the result is true in two cases. The first is that the actor is Moving or
    /// Idle and a lies strictly between maxRightAngle (lower bound) and maxLeftAngle (upper bound).
    /// The second is that the actor is in any other state, where facing is not checked at all. With
    /// limits 45 and -45: a=30 while Idle gives true, a=50 while Idle gives false, and a=50 while
    /// SittingDown gives true.
    /// </summary>
    private bool IsFacingTarget(Vector3 lookAtPos, float maxLeftAngle, float maxRightAngle)
    {
        float a = ToolsObject.GetFlatFacingAngle(this.transform, lookAtPos);
       
        if ((playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving || playerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle) && (a < maxLeftAngle && a > maxRightAngle) || (playerProperties.currentPlayerState != Player_Properties.PlayerStates.Moving  && playerProperties.currentPlayerState != Player_Properties.PlayerStates.Idle))
            return true;
        else
            return false;

    }
    /// <summary>
    /// Overload for a transform target. Anything whose root is this actor (for example, an item in
    /// its hand) counts as faced. Otherwise the check uses the static look-at position that
    /// ToolsObject computes for the target.
    /// </summary>
    private bool IsFacingTarget(Transform selectedTarget, float maxLeftAngle, float maxRightAngle)
    {
        if (selectedTarget.root == this.transform)
            return true;

        Vector3 targetPos = ToolsObject.GetLookAtTargetStaticPos(this.transform, selectedTarget);

        return IsFacingTarget(targetPos, maxLeftAngle, maxRightAngle);
    }

#region ACTIONS ---------------------------------
    //BASIC GAME______________________________________/ Wait
    public void WaitAction(PlayerAction newAction)
    {
        // A wait with a target first needs the target within ±45°. Otherwise a LookAtTarget action
        // is put at the front of the queue and this wait is left in place.
        if (newAction.selectedObject != null)
        {
            if (IsFacingTarget(newAction.selectedObject, 45f, -45f))
                ExecuteWaitAction(newAction);
            else
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.selectedObject, ActionAddType.Start);
        }
        else
            ExecuteWaitAction(newAction);
    }
    /// <summary>
    /// Starts the timed wait. The log shows the duration with two decimals, for example 3.5 is
    /// logged as "3.50".
    /// </summary>
    private void ExecuteWaitAction(PlayerAction newAction)
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Started to wait for " + newAction.selectedTime.ToString("f2") + " secs.");
        SetActiveAction(newAction);
        activeActionInteraction.activePlayerAction = PlayerActions.Waiting;
        // The idle animation is chosen by GetWaitAnimation. It is only applied when the checks
        // below pass; otherwise the actor waits in its current pose.
        PlayerActionAnims waitAnim = GetWaitAnimation(newAction);

        // For the wife only, no wait animation plays while she watches Aaron confess, while she
        // waits to make love, or while she is stressed on the couch. Every other actor passes this
        // check.
        if (this.transform != manager.actorWife || (playerProperties.currentActorContent.currentStory != manager.storyWife.WatchAaronConfessStory && playerProperties.currentActorContent.currentStory != manager.storyWife.WaitingToMakeLoveStory && !activeSitDownCouchStressed))
        {
            // The animation also requires that the actor is not handcuffed, not in an idle
            // activity, and that the wait lasts more than 3 seconds. For example, a 2.5 s wait
            // keeps the current pose, while a 4 s wait plays waitAnim.
            if (!playerProperties.isHandcuffed.state && currentPlayerIdle == PlayerActionIdles.None && waitAnim != PlayerActionAnims.None && activeAction.selectedTime > 3f)
            {
                activeActionInteraction.activeActionAnim = waitAnim;
                // Setting activeActionAnim before the trigger lets the animator controller pick up
                // which animation to play on the base layer.
                animController.SetAnimatorTrigger(AnimLayer.BaseLayer);
            }
        }
    }
    /// <summary>
    /// Counts the remaining time down by the world delta time and ends the wait once it reaches
    /// zero or less. For example, 1.0 s with steps of 0.4 goes to 0.6, then 0.2, then -0.2, and
    /// ends on the third update.
    /// </summary>
    private void WaitUpdate()
    {
        activeAction.selectedTime -= World_Interactions.worldDeltaTime;

        if (activeAction.selectedTime <= 0f)
            EndActiveAction();
    }
    //_____________________________________________/ Pause ACTOR
    public void PauseActor(PauseType pauseType)
    {
        // During dialog the actor's action stays InDialog and nothing is stored or stopped. The
        // animator and cloth below are still frozen.
        if (activeActionInteraction.activePlayerAction != PlayerActions.InDialog)
        {
            // Stored so that UnPauseActor can restore the interrupted action.
            currentPlayerActionAtPausedState = activeActionInteraction.activePlayerAction;

            if (playerProperties.actorAgent.enabled)
            {
                // Zeroing the velocity stops sliding at once. isStopped is only touched on the
                // NavMesh, because Unity reports an error when it is set on an agent that is not
                // placed on one.
                playerProperties.actorAgent.velocity = Vector3.zero;

                if (playerProperties.actorAgent.isOnNavMesh)
                    playerProperties.actorAgent.isStopped = true;
            }

            activeActionInteraction.activePlayerAction = PlayerActions.Paused;
        }

        // Animator speed 0 freezes every layer in its current frame, and speed 1 in UnPauseActor
        // resumes it.
        animController.anim.speed = 0f;

        playerProperties.SetActorClothPausedState(true);

        // Only a pause requested by the manager ends any dialog-line skip in progress.
        if (pauseType == PauseType.ManagerPause) //Called by manager
            dialogInteractions.EndSkipDialogLine();
    }
    /// <summary>
    /// Restarts the agent only if it is enabled and on the NavMesh, for the same reason as in
    /// PauseActor. An actor that is InDialog on resume keeps that state, and the stored action is
    /// dropped. The stored value is then reset to Idle, so a later resume cannot restore a stale
    /// action.
    /// </summary>
    public void UnPauseActor()
    {
        if (playerProperties.actorAgent.enabled && playerProperties.actorAgent.isOnNavMesh)
            playerProperties.actorAgent.isStopped = false;

        animController.anim.speed = 1f;
        
        playerProperties.SetActorClothPausedState(false);

        if (activeActionInteraction.activePlayerAction != PlayerActions.InDialog)
            activeActionInteraction.activePlayerAction = currentPlayerActionAtPausedState;

        currentPlayerActionAtPausedState = PlayerActions.Idle;
    }
    //_____________________________________________/ Say LINE
    public void SayLineAction(PlayerAction newAction)
    {
        // Branches in order. A line aimed at the actor itself is logged as an error. A line that
        // arrives during dialog is discarded. With a secondaryObject the line is mirrored to
        // another actor. Otherwise the actor speaks it after facing the target.
        if(newAction.selectedObject == this.transform)
            Utilities.LogError("SayLineAction(" + transform.name + ") Trying to say a line to self!");
        else if (activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
            RemoveFirstActionFromQueue();
        else if (newAction.secondaryObject != null)
        {
            // Walking must stop first: StopGoTo is queued in front and this action is retried
            // afterwards. The same pattern is used in the next branch.
            if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
            else
            {
                //Same action to the other actor
                ToolsActions.AddAction(newAction.selectedObject.GetComponent<Player_Properties>().currentActorContent, ActionID.SayLineAction, newAction.secondaryObject, newAction.dialogLine, ActionAddType.QueueCurrentActive);
                ///NORMAL ACTION
                SetActiveAction(newAction);
                // Paired line. The selected actor receives its own SayLineAction aimed at
                // secondaryObject, queued behind its current active action, and actually speaks.
                // This actor only records who speaks and waits in SayLineUpdate until that actor
                // finishes.
                currentSayLineActor = newAction.selectedObject;
                activeActionInteraction.activePlayerAction = PlayerActions.SayingLine;
            }
        }
        else if (newAction.selectedObject == null || IsFacingTarget(newAction.selectedObject, 45f, -45f))
        {
            if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
            else
            {
                ///NORMAL ACTION
                if (newAction.dialogLine == null)
                    Utilities.LogError("SayLineAction() ERROR: newAction.dialogLine is NULL!! Skipping the action");
                else
                {
                    // The log includes the audio key only when there is a target.
                    if (newAction.selectedObject == null)
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Saying line (no object selected): " + newAction.dialogLine.GetActiveLanguageLineFromGamePrefs());
                    else
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Saying to " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ": [" + newAction.dialogLine.audioKeyName + "] " + newAction.dialogLine.GetActiveLanguageLineFromGamePrefs());

                    SetActiveAction(newAction);
                    activeActionInteraction.activePlayerAction = PlayerActions.SayingLine;
                   
                    bool dialogShouldAppear = true;
                    // The speech bubble is hidden while the actor is using a container or when the
                    // audio lasts under 2 seconds. For example, a 1.5 s line still gets a display
                    // line, created with dialogShouldAppear set to false.
                    float dialogLength = ToolsAudio.GetAudioDialogLineLength(newAction.dialogLine.audioKeyName, manager.dialogManager.allDialogAudioLength);

                    if (currentPlayerIdle == PlayerActionIdles.UsingContainer || dialogLength < 2f)
                        dialogShouldAppear = false;

                    // Records the line on the debug GUI's dialog timeline.
                    manager.guiDebug.AddDialogLineToDialogTimeline(newAction.dialogLine);
                    // SayLineUpdate polls this display line and ends the action once it is null or
                    // disabled.
                    dialogInteractions.activeDisplayDialogLine = manager.dialogDisplay.CreateDisplayDialogLine(newAction.dialogLine, TextDisplayType.SingleLine, playerProperties.boneHead, dialogShouldAppear);

                    //During busy dialog we counter players knowledge
                    if (this.transform == manager.actorPlayer && ToolsScenes.activeSceneType == SceneType.Apartment && (newAction.dialogLine.parentScriptTitle.ToString() == ActorLineID.startDialogWife_Busy.ToString() || newAction.dialogLine.parentScriptTitle.ToString() == ActorLineID.startDialogCop_Busy.ToString()))
                    {
                        // Only the main player speaking a busy-dialog start line in the apartment
                        // gives the cop both levels of "Aaron is home" knowledge, and only if the
                        // cop is inside and does not know yet.
                        if (!manager.storyCop.copKnowsAaronIsHome.state && manager.actorCopProperties.isInsideApartment.state)
                        {
                            manager.knowledgeInteractions.GetKnowledge(manager.storyCop.copKnowsAaronIsSomewhereHome);
                            manager.knowledgeInteractions.GetKnowledge(manager.storyCop.copKnowsAaronIsHome);
                        }
                        // The wife gets the same knowledge under the matching conditions.
                        if (!manager.storyWife.wifeKnowsAaronIsHome.state && manager.actorWifeProperties.isInsideApartment.state)
                            manager.knowledgeInteractions.GetKnowledge(manager.storyWife.wifeKnowsAaronIsHome);
                    }
                }
            }
        }
        else ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.selectedObject, ActionAddType.Start);
    }
    /// <summary>
    /// Runs while SayingLine. The speaking side ends when its display line is gone or disabled, and
    /// the waiting side ends based on the other actor.
    /// </summary>
    public void SayLineUpdate()
    {
        if (currentSayLineActor == null) //I AM THE ACTOR WHO IS TALKING
        {
            if (dialogInteractions.activeDisplayDialogLine == null || (dialogInteractions.activeDisplayDialogLine != null && !dialogInteractions.activeDisplayDialogLine.isEnabled))
                SayLineActionEnd();
        }
        else //I AM THE SLAVE SAY LINE COPY AND WAIT FOR OTHER ACTOR TO END TALKING
        {
            // The other actor's queue, globalActions, shows whether the mirrored line is still
            // pending there.
            Player_Interactions otherPlayerInteract = currentSayLineActor.GetComponent<Player_Interactions>();

            bool otherActorRepeatsAction = false;

            // Scans the whole queue. Any entry with the same dialogLine keeps this actor waiting,
            // even if it is not the first entry.
            foreach (PlayerAction actionProperties in otherPlayerInteract.globalActions)
                if (actionProperties.dialogLine == activeAction.dialogLine)
                    otherActorRepeatsAction = true;

            // Once no copy is pending, this actor ends only after the other actor is Idle or
            // InDialog. Any other state, such as still SayingLine, keeps it polling.
            if (!otherActorRepeatsAction) //WE NEED TO CHECK IF THE OTHER ACTORS LINE WAS THE SAME. IF IT WAS, WE DONT END..... JUST WAIT FOR THE NEXT ONE TO END ITS OWN ONE.
                if (otherPlayerInteract.activeActionInteraction.activePlayerAction == PlayerActions.Idle || otherPlayerInteract.activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
                    SayLineActionEnd();
        }
    }
    /// <summary>
    /// Clears the pairing link before ending. The animator is forced to idle only when the queue is
    /// empty or does not start with another SayLineAction, so back-to-back lines do not reset the
    /// pose between them.
    /// </summary>
    private void SayLineActionEnd()
    {
        currentSayLineActor = null;

        if (globalActions.Count == 0 || (globalActions.Count > 0 && globalActions[0].actionName != ActionID.SayLineAction))
            animController.SetAnimatorToForcedTargetIdleState();

        EndActiveAction();
    }
    /// <summary>
    /// The waiting side only drops its link. Its next SayLineUpdate then takes the speaking branch
    /// and ends once its own activeDisplayDialogLine is null or disabled. The speaking side ends
    /// its display line directly.
    /// </summary>
    public void StopSayLineAction()
    {
        if (currentSayLineActor != null) //SLAVE SAY LINE. WAIT FOR THE OTHER ACTOR TO END THE ACTION
            currentSayLineActor = null;
        else //KILL THE ACTORS DIALOG LINE!!
            manager.dialogDisplay.EndDisplayDialogLine(dialogInteractions.activeDisplayDialogLine);
    }
    //_____________________________________________/ Say THOUGHT
    public void SaySingleThoughtAction(PlayerAction newAction)
    {
        // Thoughts belong only to the main player. For any other actor the action is removed from
        // the queue without effect.
        if (this.transform == manager.actorPlayer)
        {
            // Thoughts use a narrower ±30° facing window than spoken lines (±45°).
            if (newAction.selectedObject == null || IsFacingTarget(newAction.selectedObject, 30f, -30f))
            {
                if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
                else
                {
                    // Unlike SayLineAction, dialogLine is used here with no null check.
                    ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Saying thought: [" + newAction.dialogLine.audioKeyName + "]" + newAction.dialogLine.GetActiveLanguageLineFromGamePrefs());

                    SetActiveAction(newAction);
                    activeActionInteraction.activePlayerAction = PlayerActions.SayingSingleThought;

                    manager.guiDebug.AddDialogLineToDialogTimeline(newAction.dialogLine);
                    // Shown as a thought attached to the head bone, with the bubble flag set to
                    // false.
                    dialogInteractions.activeDisplayDialogLine = manager.dialogDisplay.CreateDisplayDialogLine(newAction.dialogLine, TextDisplayType.Thought, playerProperties.boneHead, false);
                }
            }
            else ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.selectedObject, ActionAddType.Start);
        }
        else RemoveFirstActionFromQueue();
    }
    /// <summary>
    /// Ends when the thought's display line is disabled. It expects that line to exist, since
    /// SaySingleThoughtAction sets it before switching to SayingSingleThought.
    /// </summary>
    private void SaySingleThoughtUpdate()
    {
        if (!dialogInteractions.activeDisplayDialogLine.isEnabled)
            EndActiveAction();
    }
    public void StopSaySingleThought()
    {
        manager.dialogDisplay.EndDisplayDialogLine(dialogInteractions.activeDisplayDialogLine);
    }
    /// <summary>
    /// A thought can be skipped only while its line is shown and after it has been displayed for
    /// more than 0.5 seconds. A skip at 0.3 s is ignored.
    /// </summary>
    public void SkipSaySingleThought()
    {
        if (dialogInteractions.activeDisplayDialogLine != null && dialogInteractions.activeDisplayDialogLine.isEnabled && dialogInteractions.activeDisplayDialogLine.currentDisplayDuration > 0.5f)
        {
            StopSaySingleThought();
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Manager, "SkipSaySingleThought [" + activeAction.selectedText + "].");
        }
    }
    //___________________________/ CombineObjectWithActor
    public void CombineObjectWithActorAction(PlayerAction newAction)
    {
        // Removes itself from the queue before handing the object and the target actor to
        // useInteractions, which does the actual combination.
        RemoveFirstActionFromQueue();
        useInteractions.CombineObjectWithActor(newAction.selectedObject, newAction.secondaryObject);
    }
    //_____________________________________________/ COMBINE OBJECTS gets here
    public void CombineObjectsAction(PlayerAction newAction)
    {
        // Combines the selected object with a secondary target. If this actor holds the selected
        // object, it moves to the target and picks the follow-up by the target's object class.
        // Otherwise it first gets the selected object, by going to it or picking it up.
        Obj_Properties_Class selectedScript = newAction.selectedObject.GetComponent<Obj_Properties_Class>();
        Obj_Properties_Class secondaryTargetScript = newAction.secondaryObject.GetComponent<Obj_Properties_Class>();

        //Drop selected object in hand if its on table
        if (selectedScript.pickUpProperties.objParentContainer == this.transform)
        {
            // Sets goToMarker toward the secondary target. The checks below read
            // goToMarker.atDestination and its transform.
            SetGoToMarkerForSelectedTarget(newAction, newAction.secondaryObject);

            //Crossing pickobjects
            if (secondaryTargetScript.objectClass == Obj_Properties_Class.objectClassList.PickUp && secondaryTargetScript.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI && secondaryTargetScript.pickUpProperties.objParentContainer != this.transform && !secondaryTargetScript.pickUpProperties.objParentContainer.GetComponent<Player_Properties>().isUnconscious.state)
                RemoveFirstActionFromQueue();
            else if (goToMarker.atDestination || (secondaryTargetScript.objectClass == Obj_Properties_Class.objectClassList.PickUp && (secondaryTargetScript.pickUpProperties.objParentContainer == this.transform || selectedScript.pickUpProperties.objParentContainer == secondaryTargetScript.pickUpProperties.objParentContainer) ||
                (newAction.secondaryObject == playerProperties.currentHandcuffs || (currentPlayerIdle == PlayerActionIdles.UsingContainer && newAction.secondaryObject == currentPlayerIdleObject))))
            {
                // Reached when the actor is at the marker, or when no walk is needed. That is the
                // case when the target pick-up is held by this actor or shares the selected
                // object's container, when the target is the actor's own handcuffs, or when it is
                // the container the actor is using. A pick-up held in another conscious actor's UI
                // was already handled above by dropping the action.
                if (secondaryTargetScript.objectClass == Obj_Properties_Class.objectClassList.DropSurface)
                {
                    RemoveFirstActionFromQueue();
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DropObjectAction, newAction.selectedObject, newAction.secondaryObject, ActionAddType.Start);
                }
                else if (secondaryTargetScript.objectClass == Obj_Properties_Class.objectClassList.Container)
                {
                    // Locked openable containers do not take a drop. The pair goes to the
                    // combination sorter instead, which ends in UsePickUpObject with
                    // CombineObject.
                    if (secondaryTargetScript.containerProperties.isOpenable && secondaryTargetScript.containerProperties.isLocked)
                    {
                        RemoveFirstActionFromQueue();
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SortObjectCombinationAction, newAction.selectedObject, newAction.secondaryObject, ActionAddType.Start);
                    }
                    else
                    {
                        RemoveFirstActionFromQueue();
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DropObjectAction, newAction.selectedObject, newAction.secondaryObject, ActionAddType.Start);
                    }
                }
                else if (secondaryTargetScript.objectClass == Obj_Properties_Class.objectClassList.Static || secondaryTargetScript.objectClass == Obj_Properties_Class.objectClassList.Sit)
                {
                    // Static and sit targets need the actor aligned with the marker within ±5°
                    // (strictly). For example, 3° proceeds to the combination, while 7° queues
                    // AlignToTarget and leaves this action in the queue.
                    float goToAlign = ToolsObject.GetFlatAlignAngle(this.transform, goToMarker.goToTransform);

                    if (goToAlign < 5f && goToAlign > -5f)
                    {
                        RemoveFirstActionFromQueue();
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SortObjectCombinationAction, newAction.selectedObject, newAction.secondaryObject, ActionAddType.Start);
                    }
                    else
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform);
                }
                else // SELECTED PICK UP
                {
                    // Any other class, such as a pick-up target, goes straight to the combination
                    // sorter.
                    RemoveFirstActionFromQueue();
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SortObjectCombinationAction, newAction.selectedObject, newAction.secondaryObject, ActionAddType.Start);
                }
            }
            else ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.secondaryObject, ActionAddType.Start);
        }
        else //CHECK IF SELECTED TARGET IS ON TABLE AND SELECTED OBJECT IS IN HAND... PICKUP AND COMBINE THEN
        {
            // When the selected object is not held, the actor goes to it if it shares a container
            // with the target or if the target is held by this actor. In every other case the
            // actor picks it up, including when the target has no parent container.
            if (secondaryTargetScript.pickUpProperties.objParentContainer != null)
            {
                if (secondaryTargetScript.pickUpProperties.objParentContainer == selectedScript.pickUpProperties.objParentContainer || secondaryTargetScript.pickUpProperties.objParentContainer == this.transform)
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject);
                else
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, newAction.selectedObject);
            }
            else
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, newAction.selectedObject);
        }
    }
    /// <summary>
    /// Removes itself and then routes the pair. Targets tagged "Character" get a
    /// CombineObjectWithActorAction in front of the queue; everything else is combined directly
    /// through useInteractions.
    /// </summary>
    public void SortObjectCombinationAction(PlayerAction newAction)
    {
        RemoveFirstActionFromQueue();

        if (newAction.secondaryObject.tag == "Character")
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CombineObjectWithActorAction, newAction.selectedObject, newAction.secondaryObject, ActionAddType.Start);
        else
            useInteractions.UsePickUpObject(Use_Interactions.InteractionTypes.CombineObject, newAction.selectedObject, newAction.secondaryObject);
    }
    //_____________________________________________/ GROUP ACTIONS
    public void GroupSelectedActions()
    {
    }
    //_____________________________________________/ Attach object to actor root
    public void SnapSelectedObjectToActorRoot(Transform selectedObject)
    {
        // Parents the object to the actor with worldPositionStays set to false, so its local
        // position and rotation are now read relative to the actor. The shared goToMarker
        // transform is moved to the actor's pose and used as the pick-up parent, which overwrites
        // any marker target set earlier.
        Obj_Properties_Class selectedObjectProperties = selectedObject.GetComponent<Obj_Properties_Class>();

        selectedObject.SetParent(this.transform, false);
        goToMarker.goToTransform.position = this.transform.position;
        goToMarker.goToTransform.rotation = this.transform.rotation;
        selectedObjectProperties.UpdatePickUpParent(goToMarker.goToTransform);
    }
    ///_____________________________________________/ OBSERVE PICKUP OJBECT
    public void ObservePickUpObjectAction(PlayerAction newAction)
    {
        // Checks prerequisites in order. A handcuffed actor drops the action and plays a
        // can't-do-it reaction. A walking actor stops first, and a kneeling actor stands up first.
        // In the last two cases this action stays queued behind the new one.
        if (playerProperties.isHandcuffed.state)
        {
            RemoveFirstActionFromQueue();
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_CantDoItRightNowSet, ActionAddType.Start);
        }
        else if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
        else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees)
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, ActionAddType.Start);
        else
        {
            // Observing starts when the standing trigger's position is on the NavMesh and no other
            // actor stands there, or when the actor is sitting, or for the player hidden in the
            // closet. Because && binds tighter than ||, the first two checks form one case.
            if (ToolsActors.IsPosInsideNavMesh(playerProperties.triggerStanding.position) && ToolsActors.FindActorsAtSelectedPos(this.transform, manager.allActiveSceneActors, playerProperties.triggerStanding.position) == null || currentSitObject != null || (this.transform == manager.actorPlayer && manager.storyPlayer.hiddenInCloset.state))//Just look at object when at hiddenInCloset. We want the cloth to show for player
            {
                ToolsLogs.WriteActorLog(playerProperties.currentActorContent,"Started observing " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine));

                SetActiveAction(newAction);
                // These idle fields mark the actor as observing this object.
                // ObservePickUpObjectUpdate reads them later.
                currentPlayerIdle = PlayerActionIdles.ObservePickUpObject;
                currentPlayerIdleObject = newAction.selectedObject;
                activeActionInteraction.activePlayerAction = PlayerActions.StartObservePickUpObject;

                Obj_Properties_Class pickUpProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

                // Keys switch to their first-person model scale while observed.
                if (pickUpProperties.baseDescription.objectID == ObjectID.Keys)
                    pickUpProperties.keyVariables.SetKeyModelFirstPersonScale(true);

                // Presents get their own animation set, chosen by the sit type. On a table the
                // Grab variant is used when the present lies on a drop surface. On a couch the
                // side comes from whether the actor's pivot is named "TriggerRightSide"; any other
                // name gives the left variant.
                if (pickUpProperties.usableType == Obj_Properties_Class.usableTypeList.Present && pickUpProperties.baseDescription.objectID == ObjectID.Present)
                {
                    if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
                    {
                        // A SittingDown state is taken to mean that currentSitObject is set.
                        Obj_Properties_Class currentSitObjectProperties = currentSitObject.GetComponent<Obj_Properties_Class>();

                        if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Table)
                        {
                            if (pickUpProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.ObserveSittingTablePresent_Grab;
                            else
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.ObserveSittingTablePresent;
                        }
                        else if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Chair)
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.ObserveChairPresent;
                        else if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch)
                        {
                            if (currentSitObjectProperties.GetActorCurrentSitPivotProperties(this.transform).objPivot.name == "TriggerRightSide")
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.ObserveCouchRightPresent;
                            else
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.ObserveCouchLeftPresent;
                        }
                    }
                    else
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.ObserveStandingPresent;

                    // The present runs its own opening animation in step with the chosen actor
                    // animation.
                    pickUpProperties.StartOpenPresentAnimation(this.transform, activeActionInteraction.activeActionAnim);
                }
                else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
                {
                    // Ordinary objects while sitting use the same table, chair and couch split,
                    // but without the present variants.
                    Obj_Properties_Class currentSitObjectProperties = currentSitObject.GetComponent<Obj_Properties_Class>();

                    if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Table)
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.ObserveSittingTable;
                    else if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Chair)
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.Observe_Chair;
                    else if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch)
                    {
                        if (currentSitObjectProperties.GetActorCurrentSitPivotProperties(this.transform).objPivot.name == "TriggerRightSide")
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.Observe_CouchRight;
                        else
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.Observe_CouchLeft;
                    }
                }
                else if (this.transform == manager.actorPlayer)
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.ObserveStanding;
                else
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.ObserveStandingNPC;

                // Only in the ApartmentAlone scene, observing a clock plays the watch's shake
                // sequence together with its one-shot sound on this actor.
                if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone && pickUpProperties.usableType == Obj_Properties_Class.usableTypeList.Clock)
                {
                    pickUpProperties.clockVariables.PlaySequence(PocketWatchSequences.ObserveWatchShake);
                    manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.WatchSequence_LookAtShake, this.gameObject, AudioObjecType.SfxWorld);
                }
                
                // Fires the base-layer trigger for the animation chosen above.
                animController.SetAnimatorTrigger(AnimLayer.BaseLayer);
            }
            else
            {
                // If the standing spot is blocked or off the NavMesh, the actor instead looks
                // toward the closest valid nearby floor position, and observing does not start
                // yet.
                List<Vector3> bestSlots = ToolsActors.GetActorClosestValidFloorPositions(this.transform, this.transform.position);
                Vector3 bestFacingPosition = ToolsActors.GetClosestFacingPos(this.transform, bestSlots);
                            
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtPositionAction, bestFacingPosition);
            }
        }
    }
    /// <summary>
    /// Once the observe animation reaches its end idle during the Start phase, presents are taken
    /// out of their present state and snapped into the hand. For the main player the head camera is
    /// enabled. The action ends in every case.
    /// </summary>
    private void ObservePickUpObjectUpdate()
    {
        if (animController.IsEndActionAnimIdleState())
        {
            // Other observe phases skip the setup below and only end the action.
            if(activeActionInteraction.activePlayerAction == PlayerActions.StartObservePickUpObject)
            {
                if (currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().usableType == Obj_Properties_Class.usableTypeList.Present)
                {
                    if (activeActionInteraction.activeActionAnim == PlayerActionAnims.ObserveStandingPresent || activeActionInteraction.activeActionAnim == PlayerActionAnims.ObserveChairPresent || activeActionInteraction.activeActionAnim == PlayerActionAnims.ObserveCouchLeftPresent
                        || activeActionInteraction.activeActionAnim == PlayerActionAnims.ObserveCouchRightPresent || activeActionInteraction.activeActionAnim == PlayerActionAnims.ObserveSittingTablePresent || activeActionInteraction.activeActionAnim == PlayerActionAnims.ObserveSittingTablePresent_Grab)
                    {
                        // Only the present animations listed above snap the present into the hand.
                        // A present observed with any other animation is left as it is.
                        currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().SetPresentState(false);
                        ToolsActors.SnapItemToHand(currentPlayerIdleObject, this.transform);
                    }
                }
                if (this.transform == manager.actorPlayer)
                {
                    // Switches the view to the head camera, so the main player sees the observed
                    // object from the actor's head.
                    manager.cameraController.EnableSelectedCam(manager.cameraController.headCamRef);

                    // Grants the pocket-watch knowledge once, when the observed object is the
                    // current scene's own pocket watch. Each of the two apartment scenes has its
                    // own watch object.
                    if (!manager.storyPlayer.lookedAtPocketWatch.state)
                    {
                        if (ToolsScenes.activeSceneType == SceneType.Apartment)
                        {
                            if (currentPlayerIdleObject == manager.apartmentManager.objPocketWatch.transform)
                                manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.lookedAtPocketWatch);
                        }
                        else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
                        {
                            if (currentPlayerIdleObject == manager.apartmentAloneManager.objPocketWatch.transform)
                                manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.lookedAtPocketWatch);
                        }
                    }
                }
            }
           
            // Ends the action after the setup above, so it runs before the next queued action
            // starts.
            EndActiveAction();
        }
    }
#endregion
}
