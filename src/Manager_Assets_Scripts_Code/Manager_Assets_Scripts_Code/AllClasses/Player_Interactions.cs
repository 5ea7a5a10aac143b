/*
 * Runs an actor's conversations and gun use inside this partial Player_Interactions component.
 * StartDialogAction may turn a click on the player into a story flag instead of a dialog.
 * Otherwise it ends any dialog the partner is already in, rewinds the script, and builds one
 * ActorConversation shared by both actors, which JoinDialogAction completes on the partner's side.
 * EndDialog picks one follow-up (an assigned story, else an assigned task, else resuming an
 * interrupted conversation), then clears the phone-call and conversation state. FireGunAction
 * queues prerequisite actions until the shooter is ready, FireGunInteraction picks the animation,
 * FireGunAnimEvent spends the bullet when the animation fires, and FireGunUpdate ends the action
 * once the animator is back at idle.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Player_Interactions : MonoBehaviour
{
    /// <summary>
    /// Starts a conversation from the queued action. The actor's interactions and the partner's
    /// interactions end up pointing at the same ActorConversation, and both are in the InDialog
    /// state before DoDialog runs.
    /// </summary>
    public void StartDialogAction(PlayerAction newAction, TalkToType currentTalkToType)
    {
		Transform selectedDialgoPartner = newAction.selectedObject;

        Player_Interactions dialogPartnerInteractions;
		// With actorCopWife as partner, this actor's own component stands in for the partner, so
		// the busy-dialog check below inspects this actor's own state. No partner links are set
		// for this case later on.
		if (selectedDialgoPartner == manager.actorCopWife)
		{
			dialogPartnerInteractions = transform.GetComponent<Player_Interactions>();
		}
		else
		{
			dialogPartnerInteractions = selectedDialgoPartner.GetComponent<Player_Interactions>();
			// Block-actions state is ended only for a real partner.
			EndBlockActorActions();
		}

		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "START Dialog with " + ToolsObject.GetObjectName(selectedDialgoPartner, ToolsObject.NameType.LogLine) + ". Selected Dialog: " + newAction.selectedDialog.dialogName);

        // Selecting the player during FallAsleepStory or WaitForCopStory starts no dialog. It
        // raises the matching story flag, queues a WaitAction of 1 with ActionAddType.Start, and
        // returns before any conversation state is touched.
        if (selectedDialgoPartner == manager.actorPlayer && manager.actorPlayerProperties.currentActorContent.currentStory == manager.storyPlayer.FallAsleepStory)
        {
            manager.storyPlayer.wantsToWakeUp.state = true;

            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, ActionAddType.Start);
            return;
        }

        if(selectedDialgoPartner == manager.actorPlayer && manager.actorPlayerProperties.currentActorContent.currentStory == manager.storyPlayer.WaitForCopStory)
        {
            manager.storyPlayer.stopWaitingForCop.state = true;
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, ActionAddType.Start);

            return;
        }

        // A partner already in a dialog is pulled out of it first. The old conversation's
        // interruption count rises, and it is stored on the partner so EndDialog can resume it
        // later. Conversations whose second actor is actorCopWife are neither counted nor stored.
        if (dialogPartnerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
        {
            if (dialogPartnerInteractions.currentConversation.dialogActors[1] != manager.actorCopWife)
            {
                dialogPartnerInteractions.currentConversation.selectedDialog.interruptedTotal++;
                dialogPartnerInteractions.interruptedConversation = dialogPartnerInteractions.currentConversation;

            }

            // endOfDialog is set before ExitDialog so the exit runs as a finished dialog.
            dialogPartnerInteractions.currentConversation.currentDialogInteractions.endOfDialog = true;
            dialogPartnerInteractions.currentConversation.currentDialogInteractions.ExitDialog();
        }

        // The script comes from the cloned script list, so rewinding scriptPosition affects only
        // this run's copy list.
        Script activeScript = ToolsDialog.GetDialogActiveScript(newAction.selectedDialog, manager.clonedAllScriptsList);

        //Go through script
        for (int i = 0; i < activeScript.scriptStepsList.Count; i++)
        { 
            ScriptStep thisStep = activeScript.scriptStepsList[i];
            // A saved position at or before a give-object-success animation step is reset to 0, so
            // the dialog replays from the start instead of resuming past an unfinished hand-over.
            // Example: a give step at index 3 with scriptPosition 2 resets to 0 and stops the
            // loop. With scriptPosition 5 the position is kept and scanning goes on, so a later
            // give step at index 7 would still reset it.
            if (thisStep.stepType == StepType.PlayAnimOwner || thisStep.stepType == StepType.PlayAnimJoiner)
            {
                if (thisStep.stepSelectedAnim == PlayerActionAnims.GiveObjectSuccess || thisStep.stepSelectedAnim == PlayerActionAnims.GiveObjectMugSuccess)
                {
                    if (activeScript.scriptPosition <= i)
                    {
                        activeScript.scriptPosition = 0;
                        break;
                    }
                }
            }
        }

        ActorConversation actorConversation;
        // A single instance is shared by both actors, so state changes made through either side
        // are seen by the other.
        actorConversation = new ActorConversation(transform, selectedDialgoPartner, newAction.selectedDialog, dialogInteractions);
        currentConversation = actorConversation;


        if (selectedDialgoPartner == manager.actorCopWife)
        {
            // A phone partner only switches on the phone animation, and only when a phone call is
            // active.
            if (activePhonecallPhone != null)
            {
                animController.anim.SetBool("isUsingPhone", true);
            }
        }
        else
        {
            currentDialogPartner = selectedDialgoPartner;

            // The partner gets the shared conversation and a link back to this actor before
            // JoinDialogAction puts it into InDialog.
            dialogPartnerInteractions.currentConversation = actorConversation;
            dialogPartnerInteractions.currentDialogPartner = transform;
            dialogPartnerInteractions.JoinDialogAction();
        }

        // The polaroid knowledge check runs only while canProveSarahInnocence is still false, and
        // only for the two newspaper-showing dialogs.
        if(!manager.storyPlayer.canProveSarahInnocence.state)
        {
            if(newAction.selectedDialog == manager.dialogManager.showNewspaperWife || newAction.selectedDialog == manager.dialogManager.showNewspaperToCop)
            {
                manager.knowledgeInteractions.CheckUnlockPolaroidKnowledge();
            }

        }


		// The order matters: the action becomes active and InDialog, the inventory canvas is
		// refreshed for the new state, and only then does DoDialog play the first line.
		SetActiveAction(newAction);
        activeActionInteraction.activePlayerAction = PlayerActions.InDialog;
        manager.inventoryManager.RefreshInventoryCanvasDisplay();
        dialogInteractions.DoDialog(newAction.selectedDialog, DialogMode.FirstDialog);
    }

    /// <summary>
    /// Puts this actor into the InDialog state when another actor starts a conversation with it.
    /// </summary>
    public void JoinDialogAction() {
        
        // When the player is standing up and is asked for the phone or the watch, the pending
        // stand-up triggers are cleared. In every case the state is then overwritten with
        // InDialog.
        if (transform == manager.actorPlayer && activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)
        {
            if (currentConversation.selectedDialog == manager.dialogManager.askForPhone || currentConversation.selectedDialog == manager.dialogManager.askForTheWatch)
            {
                ClearStandUpTriggers();
            }
        }

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Joined Dialog.");
        activeActionInteraction.activePlayerAction = PlayerActions.InDialog;
    }


    /// <summary>
    /// Closes this actor's side of currentConversation. dialogWasinterrupted only feeds the
    /// wife–cop branch below. currentConversation must still be set on entry, because the logging
    /// reads it unconditionally.
    /// </summary>
    public void EndDialog(bool dialogWasinterrupted)
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, " - EndDialog() " + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "End of Dialog: " + currentConversation.selectedDialog.dialogName + " between " + currentConversation.dialogActors[0].GetComponent<Player_Properties>().actorName + " and " + ToolsActors.GetActorName(currentConversation.dialogActors[1], ToolsObject.NameType.LogLine));

        // Only a line spoken by this actor or by the phone is taken off screen, so the partner's
        // line is not cut by this actor ending.
        if (dialogInteractions.activeDisplayDialogLine != null)
        {
            if(dialogInteractions.activeDisplayDialogLine.parentActor == playerProperties.actor || dialogInteractions.activeDisplayDialogLine.parentActor == Manager.Actors.Phone)
            {
                manager.dialogDisplay.EndDisplayDialogLine(dialogInteractions.activeDisplayDialogLine);
            }
            
        }

        // The active action ends before any follow-up is queued. The follow-ups are exclusive in
        // this order: an assigned story first, then an assigned task, then resuming an interrupted
        // conversation.
        EndActiveAction();

        //Dialog has an ASSIGNED STORY-----------
        //---------------------------------------
        if (playerProperties.currentActorContent.dialogAssignedStory != null && !string.IsNullOrEmpty(playerProperties.currentActorContent.dialogAssignedStory.title))
        {
            string newLine;
            newLine = "END DIALOG: " + currentConversation.selectedDialog.dialogName + " with " + ToolsActors.GetActorName(currentConversation.dialogActors[1], ToolsObject.NameType.LogLine) + " and start dialogAssignedStory:  " + playerProperties.currentActorContent.dialogAssignedStory.title + ".";
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, newLine);

            // For the wife, busy tasks are reset against the assigned story before the story
            // update runs.
            if(transform == manager.actorWife)
            {
                manager.storyWife.ResetBusyTasks(playerProperties.currentActorContent.dialogAssignedStory);
            }

            // The story is started with UpdateStoryType.Dialog. The field is cleared afterwards so
            // the same story is not started again by a later EndDialog.
            manager.taskManager.UpdateStory(playerProperties.currentActorContent, playerProperties.currentActorContent.dialogAssignedStory.title, UpdateStoryType.Dialog);
            playerProperties.currentActorContent.dialogAssignedStory = null;
        }
        //DAILOG has an ASSIGNED TASK-----------
        //---------------------------------------
        else if (playerProperties.currentActorContent.dialogAssignedTaskType != TaskType.None)
        {
            string newLine;
            // Only ResumeStoredTask has behaviour here. Any other task type skips the switch and
            // is just reset below.
            switch (playerProperties.currentActorContent.dialogAssignedTaskType)
            {
                case TaskType.ResumeStoredTask:
                    // An empty interrupted-task list only logs that the resume was cancelled. No
                    // task is resumed.
                    if (playerProperties.currentActorContent.interruptedTasksList.Count == 0)
                    {
                        newLine = "END DIALOG: " + currentConversation.selectedDialog.dialogName + " with " + ToolsActors.GetActorName(currentConversation.dialogActors[1], ToolsObject.NameType.LogLine) + " and assigned ResumeStoredTask() BUT Cancelled since no resume task exists!";
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, newLine);
                    }
                    else
                    {
                        newLine = "END DIALOG: " + currentConversation.selectedDialog.dialogName + " with " + ToolsActors.GetActorName(currentConversation.dialogActors[1], ToolsObject.NameType.LogLine) + " and assigned ResumeStoredTask()";
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, newLine);

                        manager.taskManager.ResumeStoredTask(playerProperties.currentActorContent);

                    }

                    break;
            }

            // Both task fields go back to their neutral values, None and IdleTask, whichever
            // branch ran.
            playerProperties.currentActorContent.dialogAssignedTaskType = TaskType.None;
            playerProperties.currentActorContent.dialogAssignedTask = playerProperties.currentActorContent.IdleTask;
        }
        //DIALOG has an INTERRUPTED TASK -------------
        //---------------------------------------
        else
        {
            // Non-player actors resume a conversation that was broken off by StartDialogAction.
            // They queue a TalkToAction to its second actor with the same dialog at the queue
            // start.
            if (transform != manager.actorPlayer && interruptedConversation != null && interruptedConversation.dialogActors != null && interruptedConversation.dialogActors.Count > 0)
            {
                // If the stored second actor is this actor itself, resuming would mean talking to
                // itself, so the conversation is only logged and dropped.
                if (interruptedConversation.dialogActors[1] == transform)
                {
                    Debug.LogWarning("EndDialog(" + transform.name + ") The interruptedConversation: " + interruptedConversation.selectedDialog.dialogName + " dialogActors[1] (" + transform.name + ") is the same as SELF so won't resume it and will delete it!");
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, interruptedConversation.dialogActors[1], interruptedConversation.selectedDialog, ActionAddType.Start);
                }

                // The stored conversation is cleared whether or not it was resumed.
                interruptedConversation = null;
            }
        }

        // DLEA - Marriage Consoling ---------------
        if (transform == manager.actorWife
            && currentConversation != null
            && !currentConversation.dialogActors.Contains(manager.actorCopWife)
                        && currentConversation.dialogActors.Contains(manager.actorCop)
                        && dialogWasinterrupted
            )
        {
            // For an interrupted wife–cop conversation without the phone partner, the wife
            // re-queues a TalkToAction to the cop only when she started it (she is actor 0). The
            // interruption counter is raised first. She reacts to the partner in either case.
            if (currentConversation.dialogActors[0] == transform)
            {
                currentConversation.selectedDialog.interruptedTotal++;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, currentConversation.selectedDialog, ActionAddType.Start);
            }

            ReactToInterruptedInteraction(currentDialogPartner);
        }
        // ---------------------------------------

        //PHONECALL
        if (activePhonecallPhone != null)
        {
            // Ending a phone call plays the phone's audio event on the InventorySlideOut track and
            // stores the returned instance back on the phone. It then frees the phone, turns off
            // the phone animation, and queues the end-of-call reaction.
            Obj_Properties_Class activePhonecallPhoneProperties = activePhonecallPhone.GetComponent<Obj_Properties_Class>();

            activePhonecallPhoneProperties.phoneVariables.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(activePhonecallPhoneProperties.phoneVariables.audioObjectEventPath, TrackID.InventorySlideOut, activePhonecallPhoneProperties.phoneVariables.audioInstance.parentGameObject);

            activePhonecallPhoneProperties.phoneVariables.currentUser = null;
            activePhonecallPhone = null;
            animController.anim.SetBool("isUsingPhone", false);

            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, transform, PlayerActionAnims.Reaction_EndPhoneCallSet);
        }

        // These links are cleared last because every branch above reads currentConversation.
        currentDialogPartner = null;
        currentConversation = null;
    }

    /// <summary>
    /// Runs again for the same queued action until the shooter is ready. When a precondition is
    /// unmet, a prerequisite action (stand up, stop walking, walk to position, turn to target) is
    /// put at the queue start and the method returns without firing. A handcuffed player clears the
    /// global actions and only says the can't-use-gun thought.
    /// </summary>
    public void FireGunAction(PlayerAction newAction)
    {
        if(transform == manager.actorPlayer && playerProperties.isHandcuffed.state)
        {
            ClearGlobalActions();
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionCantUseGun, ActionAddType.Start);
            return;
        }
        else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown || playerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown || playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor || playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees)
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, currentSitObject, ActionAddType.Start);
            return;
        }
        else if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
            return;
        }

        // An actor clicked as a whole (tag "Character") is aimed at via its pelvis bone. Any other
        // target must carry Bone_Properties itself.
        Bone_Properties.BoneObject targetBone;
        if (newAction.secondaryObject.tag == "Character")
        {
            targetBone = newAction.secondaryObject.GetComponent<Player_Properties>().bonePelvis.GetComponent<Bone_Properties>().thisBone;
        }
        else
        {
            targetBone = newAction.secondaryObject.GetComponent<Bone_Properties>().thisBone;
        }

        Transform targetActor;
        // A target whose root is this actor means aiming at self.
        if (newAction.secondaryObject.root == transform)
        {
            //SUICIDE
            PlayerActionAnims fireAnim = PlayerActionAnims.None;

            // This holds the gun's current bullet count. Zero selects the _EmptyGun variant of
            // each animation.
            int gunWasFiredTotal = newAction.selectedObject.GetComponent<Obj_Properties_Class>().gunVariables.currentBullets;

            // shotSelf.total picks the variant: 0 gives Suicide_Fail, 1 gives Suicide_Success_01,
            // and 2 or more gives Suicide_Success_02. Example: total 1 with 0 bullets gives
            // Suicide_Success_01_EmptyGun.
            if (manager.storyPlayer.shotSelf.total == 0)
            {
                fireAnim = PlayerActionAnims.Suicide_Fail;
                if (gunWasFiredTotal == 0) { fireAnim = PlayerActionAnims.Suicide_Fail_EmptyGun; }
            }
            else if(manager.storyPlayer.shotSelf.total == 1)
            {
                fireAnim = PlayerActionAnims.Suicide_Success_01;
                if (gunWasFiredTotal == 0) { fireAnim = PlayerActionAnims.Suicide_Success_01_EmptyGun; }
            }
            else
            {
                fireAnim = PlayerActionAnims.Suicide_Success_02;
                if (gunWasFiredTotal == 0) { fireAnim = PlayerActionAnims.Suicide_Success_02_EmptyGun; }
            }


            // The nearest valid Suicide floor reference becomes the required position. Until the
            // go-to marker reports arrival, a nervous torso animation plays, a GoToAction is
            // queued, and the method returns.
            List<Transform> floorReferenceTransformsList = manager.apartmentManager.floorReferenceManager.GetClosestValidFloorReferenceByType(Floor_Reference.FloorRefType.Suicide, manager.actorPlayer, manager.allActiveSceneActors);
            Transform closestSuicidePosition = ToolsObject.GetClosestTransform(
                    transform.position, floorReferenceTransformsList);

            SetGoToMarkerForSelectedTarget(newAction, closestSuicidePosition);
            if (goToMarker.atDestination == false)
            {
                animController.StartTorsoUniqueAnimation(PlayerTorsoIntroActionAnims.Intro_SuicideNervous);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, closestSuicidePosition, ActionAddType.Start);
                return;
            }

            // Emotion lines are played only for the loaded variants. The empty-gun animations
            // start silently.
            if (fireAnim == PlayerActionAnims.Suicide_Fail)
            {
                playerProperties.PlayActorEmotionLine(ActorLineID.Suicide_Fail_Start);
            }
            else if(fireAnim == PlayerActionAnims.Suicide_Success_01)
            {
                playerProperties.PlayActorEmotionLine(ActorLineID.Suicide_Success_01_Start);
            }
            else if (fireAnim == PlayerActionAnims.Suicide_Success_02)
            {
                playerProperties.PlayActorEmotionLine(ActorLineID.Suicide_Success_02_Start);
            }

            SetActiveAction(newAction);

            // The gun target is set to the actor itself. FireGunAnimEvent uses this to place the
            // hit on the actor's own head.
            currentGunTarget = new GunTarget();
            currentGunTarget.targetObject = transform;

            activeActionInteraction.activeActionAnim = fireAnim;
            activeActionInteraction.activePlayerAction = PlayerActions.FireGunSelf;
            animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);

            // A running torso intro animation is ended, which takes over bringing the gun in.
            // Without one, the gun is snapped straight into the hand.
            if (animController.activeTorsoUniqueAnim != PlayerTorsoIntroActionAnims.None)
            {
                animController.EndTorsoUniqueAnimation();
            }
            else
            {
                ToolsActors.SnapItemToHand(newAction.selectedObject, transform);
            }
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Aiming " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + " at SELF[" + activeAction.secondaryObject.name + "].");
        }
        else
        {
            targetActor = newAction.secondaryObject.root;
            Player_Properties targetActorProperties = targetActor.GetComponent<Player_Properties>();
            Player_Interactions targetActorInteractions = targetActor.GetComponent<Player_Interactions>();


            // A target lying on the floor must be reached first. If the marker is not at its
            // destination, a GoToAction is queued at the end of this branch.
            if(targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
            {
                SetGoToMarkerForSelectedTarget(newAction, targetActor);
                if (goToMarker.atDestination)
                {
                    // A target getting up from the floor is forced back down before shooting. A
                    // cop with damage above 0 is the exception: this action is dropped from the
                    // queue and a busy reaction plays instead.
                    if (targetActorInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
                    {
                        //Don't stop shoot the tazed cop
                        if (targetActorProperties.actor == Manager.Actors.Cop && targetActorProperties.damage > 0)
                        {
                            RemoveFirstActionFromQueue();
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, targetActor, PlayerActionAnims.Reaction_ActorBusy, ActionAddType.Start);
                            return;
                        }
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ForceBackOnFloorAction, targetActor, ActionAddType.Start);
                        return;
                    }
                    if (targetActor == manager.actorCop)
                    {
                        // Hitting the cop in the torso, or on a bone reported as Error, grants the
                        // shotCop knowledge before firing.
                        if (targetBone.boneType == Bone_Properties.BoneType.Torso || targetBone.boneType == Bone_Properties.BoneType.Error)
                        {
                            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.shotCop);
                        }
                    }

                    FireGunInteraction(newAction, targetActor);
                    return;
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, targetActor, ActionAddType.Start);
            }
            else
            {
                // A standing target has its actions blocked once, on the first pass.
                // FireGunAnimEvent releases the block when the shot goes off.
                if(currentBlockActionsActor == null)
                {
                    BeginBlockActorActions(newAction, targetActor);
                }

                // The shot fires only when the shooter faces the target within the +5/−5 bounds
                // passed in. Otherwise a LookAtTargetAction is queued and this action runs again
                // afterwards.
                if (IsFacingTarget(newAction.secondaryObject, 5f, -5f))
                {
                    FireGunInteraction(newAction, targetActor);
                    return;
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.secondaryObject, ActionAddType.Start);
                }
            }
        }
    }

    /// <summary>
    /// Makes newAction active, sets currentGunTarget, and chooses the firing animation from the
    /// target's pose, the bone hit and the distance. For a standing, conscious or cuffed target it
    /// also tells the target right away that it is shot.
    /// </summary>
    private void FireGunInteraction(PlayerAction newAction, Transform targetActor)
    {

        Player_Properties targetActorProperties = targetActor.GetComponent<Player_Properties>();
        Player_Interactions targetActorInteractions = targetActor.GetComponent<Player_Interactions>();

        SetActiveAction(newAction);

        currentGunTarget = new GunTarget();

        // A standing target is always aimed at its spine, whatever was clicked. The bone lookup
        // below then uses the spine.
        if(targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.Standing)
        {
            newAction.secondaryObject = targetActorProperties.boneSpine;
        }

        currentGunTarget.targetObject = newAction.secondaryObject;
        currentGunTarget.targetPos = newAction.selectedPosition;

        Bone_Properties.BoneObject targetBone;
        if (newAction.secondaryObject.tag == "Character")
        {
            targetBone = newAction.secondaryObject.GetComponent<Player_Properties>().bonePelvis.GetComponent<Bone_Properties>().thisBone;
        }
        else
        {
            targetBone = newAction.secondaryObject.GetComponent<Bone_Properties>().thisBone;
        }

        if (targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
        {
            // On-floor shots default to the head animation, with torso, leg and arm overriding it.
            // The player uses the _01 variants while shotCop.total is at most 1; the cop, or a
            // later shot, uses _02.
            if (transform == manager.actorPlayer && manager.storyPlayer.shotCop.total <= 1) { activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_OnTheFloor_Head_01; }
            else { activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_OnTheFloor_Head_02; }

            if (targetBone.boneType == Bone_Properties.BoneType.Torso)
            {
                if (transform == manager.actorPlayer && manager.storyPlayer.shotCop.total <= 1) { activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_OnTheFloor_Torso_01; }
                else { activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_OnTheFloor_Torso_02; }
            }
            else if (targetBone.boneType == Bone_Properties.BoneType.Leg)
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_OnTheFloor_Leg;
            }
            else if (targetBone.boneType == Bone_Properties.BoneType.Arm)
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_OnTheFloor_Arm;
            }
        }
        else
        {
            // The distance is horizontal on the bone's side only: the bone's height is set to 0
            // but the pivot keeps its own y. Example: a pivot at (0,0,0) and a bone at
            // (0.6,1.2,0.6) give about 0.85, which is within closeRange 1, so a Close animation is
            // chosen.
            float shootingDistance = Vector3.Distance(playerProperties.actorNavMeshPivotPosRef.position, new Vector3(targetBone.bone.position.x, 0, targetBone.bone.position.z));
            float closeRange = 1;

            if(transform == manager.actorPlayer)
            {
                if (shootingDistance <= closeRange) { activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_Standing_Close; }
                else { activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_Standing_Far; }
            }
            else
            {
                if (shootingDistance <= closeRange) { activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_Standing_Cop_Close; }
                else { activeActionInteraction.activeActionAnim = PlayerActionAnims.FireGun_Standing_Cop_Far; }
            }


        }

        // The target reacts now if it is in the handcuffed on-the-floor idle, is conscious, or is
        // standing. An unconscious target that isn't standing gets no reaction here;
        // FireGunAnimEvent handles non-standing targets when the bullet lands.
        if (targetActorInteractions.animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == manager.animationManager.onTheFloor_Handcuffed_Idle || !targetActorProperties.isUnconscious.state || targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.Standing)
        {
            Manager.GunShot shot = new Manager.GunShot(transform, newAction.selectedObject);
            targetActorInteractions.IsShotAction(shot, targetBone, activeActionInteraction.activeActionAnim);
        }

        activeActionInteraction.activePlayerAction = PlayerActions.FireGun;
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    /// <summary>
    /// A failed self-aim switches to the StopUseGun_Self animation so the lowering matches the
    /// self-aim pose. All other cases keep the current animation.
    /// </summary>
    public void StopUsingGunAction()
    {
        playerProperties.StopActorEmotionLine();

        if (activeActionInteraction.activeActionAnim == PlayerActionAnims.Suicide_Fail || activeActionInteraction.activeActionAnim == PlayerActionAnims.Suicide_Fail_EmptyGun)
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.StopUseGun_Self;
        }

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stopped aiming " + ToolsObject.GetObjectName(currentPlayerIdleObject, ToolsObject.NameType.LogLine) + ".");

        activeActionInteraction.activePlayerAction = PlayerActions.StopUseGun;
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    /// <summary>
    /// Checked every update while a gun action is active. Once the end-of-action idle state is
    /// reached, the action ends, and only a stop-using-gun action also drops the gun target and
    /// resets the idle pose.
    /// </summary>
    private void FireGunUpdate()
    {
        if (animController.IsEndActionAnimIdleState())
        {
            if(activeActionInteraction.activePlayerAction == PlayerActions.StopUseGun)
            {
                UseGunExit();
            }
            EndActiveAction();
        }
    }

    private void UseGunExit()
    {
        currentGunTarget = null;
        ResetPlayerActionIdle();
    }

    /// <summary>
    /// The sound plays on the gun's game object. The muzzle flash runs as a coroutine on the gun's
    /// own component, so it is not tied to this actor.
    /// </summary>
    public void FireGunFX(Obj_Properties_Class selectedGunProperties)
    {
        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.GunFire, selectedGunProperties.gameObject, AudioObjecType.SfxWorld);

        selectedGunProperties.StartCoroutine(selectedGunProperties.ShowMuzzleFlash(selectedGunProperties.gunVariables.muzzleFlash));
    }

    /// <summary>
    /// Called from the firing animation. It releases any action block, spends one bullet if there
    /// is one, resolves what was hit, and always plays the gun's effects.
    /// </summary>
    public void FireGunAnimEvent(GunTarget currentGunTarget, Transform currentGun)
    {
        if (currentBlockActionsActor != null)
        {
            EndBlockActorActions();
        }

        Obj_Properties_Class currentGunProperties = currentGun.GetComponent<Obj_Properties_Class>();
        
        bool gunFired = false;

        // Exactly one bullet is spent per event, and only when at least one is left. An empty gun
        // skips the hit logic and reports gunFired false to the effects.
        if (currentGunProperties.gunVariables.currentBullets > 0)
        {
            currentGunProperties.gunVariables.currentBullets -= 1;
            gunFired = true;
            
            ToolsActors.BulletHit bulletHit;

            // The player hits their own head when aiming at self, a bone directly when it is
            // tagged "Bone" and its actor is in sight, and otherwise whatever a raycast from the
            // fire transform to the stored target position returns. Other actors never raycast:
            // they hit a whole character's head or the target object itself.
            if (transform == manager.actorPlayer)
            {
                if (currentGunTarget.targetObject.root == transform)
                {
                    bulletHit = new ToolsActors.BulletHit(playerProperties.boneHead.position, playerProperties.boneHead.GetComponent<Collider>());
                }
                else if (currentGunTarget.targetObject.tag == "Bone" && playerProperties.actorsInSight.Contains(currentGunTarget.targetObject.root))
                {
                    bulletHit = new ToolsActors.BulletHit(currentGunTarget.targetObject.position, currentGunTarget.targetObject.GetComponent<Collider>());
                }
                else
                {
                    bulletHit = ToolsActors.GunRaycast(currentGunProperties.gunVariables.fireTransform.position, currentGunTarget.targetPos);
                }

            }
            else //IS OTHER ACTOR
            {
                if(currentGunTarget.targetObject.tag == "Character")
                {
                    Player_Properties currentGunTargetProperties = currentGunTarget.targetObject.GetComponent<Player_Properties>();
                    bulletHit = new ToolsActors.BulletHit(currentGunTargetProperties.boneHead.position, currentGunTargetProperties.boneHead.GetComponent<Collider>());
                }
                else
                {
                    bulletHit = new ToolsActors.BulletHit(currentGunTarget.targetObject.position, currentGunTarget.targetObject.GetComponent<Collider>());

                }
            }

            if (bulletHit != null)
            {

                // Hitting an "Object" only logs an error. Nothing else is done for it.
                if (bulletHit.hitCollider.tag == "Object")
                {
                    Debug.LogError("You can only shoot ACTORS!");
                }


                if (bulletHit.hitCollider.tag == "Bone")
                {
                    Bone_Properties.BoneObject hitBone = bulletHit.hitCollider.GetComponent<Bone_Properties>().thisBone;

                    Player_Interactions hitBoneInteractions = hitBone.bone.root.GetComponent<Player_Interactions>();
                    Player_Properties hitPlayerProperties = hitBone.bone.root.GetComponent<Player_Properties>();

                    Debug.Log(ToolsObject.GetObjectName(hitBone.bone.root, ToolsObject.NameType.LogLine) + " SHOT by " + ToolsObject.GetObjectName(transform, ToolsObject.NameType.LogLine) + " in the " + hitBone.boneType.ToString().ToUpper() + ".");
                    ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "SHOT " + ToolsObject.GetObjectName(hitBone.bone.root, ToolsObject.NameType.LogLine) + " in the " + hitBone.boneType.ToString().ToUpper() + ".");


                    Manager.GunShot gunshot = new Manager.GunShot(transform, currentGun);

                    //Shooting self before the nervous self-shot has been shown: no shot reaction
                    bool isFirstSelfShot = transform == manager.actorPlayer && currentGunTarget.targetObject.root == transform && manager.storyPlayer.restartShotHimself.total == 0;

                    // Non-standing targets get their shot reaction here unless they are firing
                    // themselves. Standing targets already got it in FireGunInteraction. The
                    // player's first shot at self is skipped.
                    if (!isFirstSelfShot && hitPlayerProperties.currentPlayerState != Player_Properties.PlayerStates.Standing && hitBoneInteractions.activeAction.actionName != ActionID.FireGunAction)
                    {
                        // The reported bone comes from the active action's aimed object, which
                        // FireGunInteraction may have switched to the spine, not from the collider
                        // actually hit.
                        Bone_Properties.BoneObject currentGunTargetBone = activeAction.secondaryObject.tag == "Character"
                            ? activeAction.secondaryObject.GetComponent<Player_Properties>().bonePelvis.GetComponent<Bone_Properties>().thisBone
                            : activeAction.secondaryObject.GetComponent<Bone_Properties>().thisBone;
                        hitBoneInteractions.IsShotAction(gunshot, currentGunTargetBone, activeActionInteraction.activeActionAnim);
                    }
                }
            }
            else
            {
                Debug.Log("HIT NULL");
                
            }
        }

        // Effects play even with an empty gun; gunFired tells the gun which version to show.
        currentGunProperties.FireGunFX(gunFired);

        // In the apartment scene every trigger pull starts the baby crying, whether or not a
        // bullet was fired.
        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            manager.apartmentManager.StartBabyCry();
        }
    }
}
