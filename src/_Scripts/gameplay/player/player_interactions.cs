/*
 * Handles the in-place turning actions, the blocking of one actor by another, and the animator
 * events for intro and getting-shot animations. The look and align entry points first check
 * whether the actor is already within ±5 degrees of the target, and if so they drop the queued
 * action. Otherwise they make it active and call TurnOnSpot, which drives the animator and a
 * match-target request. TurnOnSpotMatchTargetEnd and TurnOnSpotEnd then lead to
 * TurnOnSpotComplete, which dispatches on the active action and snaps the final yaw. Blocking
 * keeps paired state: the blocker stores currentBlockActionsActor and the blocked actor stores
 * currentBlockActionsBlocker, plus a saved copy of its queue in blockedGlobalActions that
 * EndBlockedActorState restores.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public partial class Player_Interactions:MonoBehaviour
{
    #region Interaction reactions
	/// <summary>
	/// Ends fast-forward by stopping the coroutine by name, which only affects a coroutine started
	/// with the same string name. It then resets the timescale, resumes music stings and plays the
	/// cursor end cue. Next it sets the closet camera, closes the active action and re-shows the
	/// inventory and dialogue canvases.
	/// </summary>
	public void StopSpeedUpTime()
	{
		StopCoroutine("SpeedUpTime");
		manager.worldInteractions.SetTimescale(World_Interactions.TimeScale.Default);
		manager.musicInteractions.SetMusicStingsPausedState(false);
		manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.CursorFastForwardEnd);

		// The closet camera stays on only while the actor's current story is the wait-in-closet
		// story, and in that case the willWaitInCloset flag is also cleared.
		if (manager.actorPlayerProperties.currentActorContent.currentStory == manager.storyPlayer.WaitInClosetStory)
		{
			manager.apartmentManager.SetClosetCameraState(true);
			manager.storyPlayer.willWaitInCloset.state = false;
		}
		else
		{
			manager.apartmentManager.SetClosetCameraState(false);
		}

		EndActiveAction();
		manager.inventoryManager.RefreshInventoryCanvasDisplay();
		manager.dialogDisplay.canvasDialogues.enabled = true;
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Trigger, "SpeedUpTime: STOP");
	}
	#endregion
	#region AlignToTargetAction
	/// <summary>
	/// The face target is a point one unit ahead of the selected object along its forward axis,
	/// because forward is a unit vector. If the actor already faces it within ±5 degrees, the
	/// queued action is removed and nothing turns.
	/// </summary>
	public void AlignToTargetAction(PlayerAction newAction)
	{
		Vector3 faceTargetPos = newAction.selectedObject.position + newAction.selectedObject.forward;
		if (!IsFacingTarget(faceTargetPos, 5.0f, -5.0f))
		{
			// Stored so that StopAlignToTarget can snap the final yaw toward this same point once
			// the turn animation ends.
			finalAlignToTarget = faceTargetPos;
			SetActiveAction(newAction);
			// Overrides the action type set by SetActiveAction so that TurnOnSpotComplete routes
			// the end of the turn to AlignToTargetEnd.
			activeActionInteraction.activePlayerAction = PlayerActions.AligningToTarget;
			TurnOnSpot(faceTargetPos);
		}
		else
		{
			RemoveFirstActionFromQueue();
		}
	}
	void AlignToTargetEnd()
	{
		StopAlignToTarget();
	}

	void StopAlignToTarget()
	{
		// The remaining signed flat angle is added to the yaw so the actor ends exactly on target.
		// For example, a yaw of 90 with 3 degrees left becomes 93.
		float flatDegreeAngleToTurn = ToolsObject.GetFlatFacingAngle(transform, finalAlignToTarget);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + flatDegreeAngleToTurn, transform.eulerAngles.z);
		EndActiveAction();
	}
	#endregion
	#region LookAtPositionAction
	public void LookAtPositionAction(PlayerAction newAction)
	{
		// Only an idle or moving actor turns toward a position; in any other state the action is
		// dropped from the queue.
		if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving || playerProperties.currentPlayerState == Player_Properties.PlayerStates.None)
		{
			if (!IsFacingTarget(newAction.selectedPosition, 5.0f,-5.0f))
			{
				SetActiveAction(newAction);
				activeActionInteraction.activePlayerAction = PlayerActions.LookingAtTarget;
				TurnOnSpot(newAction.selectedPosition);
			}
			else
			{
				RemoveFirstActionFromQueue();
			}
		}
		else
		{
			RemoveFirstActionFromQueue();
		}
	}
	#endregion
	#region LookAtTargetInteraction
	/// <summary>
	/// Does not turn by itself: when a turn is needed, it pushes a LookAtTargetAction for the same
	/// object to the front of the queue, and that action does the turning.
	/// </summary>
	public void LookAtTargetInteraction(PlayerAction newAction)
	{
		if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.None || playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving)
		{
			if (!IsFacingTarget(newAction.selectedObject, 5.0f, -5.0f))
			{
				ToolsActions.AddAction(playerProperties.currentActorContent,ActionID.LookAtTargetAction, newAction.selectedObject,ActionAddType.Start);
			}
			else
			{
				RemoveFirstActionFromQueue();
			}
		}
		else
		{
			//prevent looking at when hostage or in vehicle etc
			RemoveFirstActionFromQueue();
		}
	}
	#endregion
	#region LookAtTarget
	/// <summary>
	/// Before turning, it clears conflicting activity. A walk in progress gets a StopGoToAction
	/// pushed to the front, and a container in use that isn't the target gets an exit action.
	/// Neither branch removes this action or sets it active.
	/// </summary>
	public void LookAtTargetAction(PlayerAction newAction)
	{
		if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving || playerProperties.currentPlayerState == Player_Properties.PlayerStates.None)
		{
			if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
			{
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
			}
			else if (currentPlayerIdle == PlayerActionIdles.UsingContainer && newAction.selectedObject != currentPlayerIdleObject)
			{
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseContainerAction, currentPlayerIdleObject, PlayerActionParameter.Exit, ActionAddType.Start);
			}
			else
			{
				if (!IsFacingTarget(newAction.selectedObject, 5.0f, -5.0f))
				{
					SetActiveAction(newAction);
					activeActionInteraction.activePlayerAction = PlayerActions.LookingAtTarget;
					// The turn aims at a position that ToolsObject derives from the target, not at
					// the target's raw transform position.
					Vector3 lookAtPosition = ToolsObject.GetLookAtTargetStaticPos(transform, newAction.selectedObject);
					TurnOnSpot(lookAtPosition);
				}
				else
				{
					RemoveFirstActionFromQueue();
				}
			}
		}
		else
		{
			//prevent looking at when hostage or in vehicle etc
			RemoveFirstActionFromQueue();
		}

	}

	/// <summary>
	/// Starts a turn in place and records what the end handlers need. targetTurn is the signed flat
	/// angle to the position, and targetRotation is the current rotation turned by that angle about
	/// world up. For example, a yaw of 30 with targetTurn -45 gives a target yaw of -15. The goTo
	/// marker is placed at the current position with that rotation.
	/// </summary>
	void TurnOnSpot(Vector3 selectedFacingPosition)
	{
		turnOnSpotEnd = false;
		originalLookAtPosition = selectedFacingPosition;
		targetTurn = ToolsObject.GetFlatFacingAngle(transform, selectedFacingPosition);

		// A zero angle is only logged; the turn still proceeds with the same steps.
		if (targetTurn == 0)
		{
			Debug.LogError("TurnOnSpot(" + selectedFacingPosition + "): ERROR: Facing direction is ZERO!");
		}

		Utilities.DrawLookAtDestination(transform.position, originalLookAtPosition,Color.yellow, 20.0f);
		targetRotation = transform.rotation * Quaternion.AngleAxis(targetTurn, Vector3.up);

		// The marker gets the current position, so the turn is a pure rotation with no
		// translation.
		goToMarker.goToTransform.position = transform.position;
		goToMarker.goToTransform.rotation = targetRotation;

		// The animator receives the signed angle. The match-target request uses the current
		// position and the target rotation, so the animation lands the body on the new heading.
		animController.anim.SetFloat("turnDirection", targetTurn);
		animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, transform.position, targetRotation, 0.0f);


		// The trigger is set only at normal or slowed time. During fast-forward no trigger fires,
		// and TurnOnSpotEnd completes on the timescale check instead of waiting for the idle
		// state.
		if (Time.timeScale <= 1.0f)
		{
			animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
		}
	}

	/// <summary>
	/// Marks the match-target phase as done and refreshes the animator control mode. Completion
	/// itself waits for TurnOnSpotEnd.
	/// </summary>
	private void TurnOnSpotMatchTargetEnd()
	{
		turnOnSpotEnd = true;
		animController.UpdateControlMode();
	}
	/// <summary>
	/// Completes only when the animator is back in its end-action idle state or the game is
	/// fast-forwarding. Otherwise the call does nothing, and a later call has to finish the turn.
	/// </summary>
	private void TurnOnSpotEnd()
	{
		if (animController.IsEndActionAnimIdleState() || Time.timeScale > 1.0f)
		{
			TurnOnSpotComplete();
		}
	}
	/// <summary>
	/// Clears the flag and dispatches by the active action. Any action other than looking or
	/// aligning is left running as it is.
	/// </summary>
	void TurnOnSpotComplete()
	{
		turnOnSpotEnd = false;

		if (activeActionInteraction.activePlayerAction == PlayerActions.LookingAtTarget)
		{
			LookAtTargetEnd();
		}else if (activeActionInteraction.activePlayerAction == PlayerActions.AligningToTarget)
		{
			AlignToTargetEnd();
		}
	}

	/// <summary>
	/// Corrects whatever angle the animation left. At a timescale of 1 or below, a residual beyond
	/// ±5 degrees is logged as an error. During fast-forward any residual is snapped without a log.
	/// </summary>
	private void LookAtTargetEnd()
	{
		float flatDegreeAngleToTurn = ToolsObject.GetFlatFacingAngle(transform, originalLookAtPosition);
		

		if (Time.timeScale <= 1.0f)
		{
			if (flatDegreeAngleToTurn > 5.0f || flatDegreeAngleToTurn < -5.0f)
			{
				Utilities.LogError("LookAtTargetEnd(" + transform.name + ") ERROR: Facing angle is higher than 5! facingAngle: " + flatDegreeAngleToTurn);
			}
		}
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + flatDegreeAngleToTurn, transform.eulerAngles.z);
		EndActiveAction();
	}
	#endregion

	#region Actions with other actors reaction

	/// <summary>
	/// Puts the actor into WaitForActor with the blocking actor as the selected object, and
	/// WaitForActorUpdate then polls for release.
	/// </summary>
	private void WaitForActorAction(PlayerAction newAction)
	{
		Player_Interactions blockingActorInteractions = newAction.selectedObject.GetComponent<Player_Interactions>();

		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Waiting for " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + "  to finish " + blockingActorInteractions.activeActionInteraction.activePlayerAction + ".");

		SetActiveAction(newAction);
		activeActionInteraction.activePlayerAction = PlayerActions.WaitForActor;

		//define what animation to play.
		PlayerActionAnims tmpDesiredAnim = GetWaitAnimation(newAction);
		// No wait animation is triggered when none fits the pose or when the blocker is being
		// beaten up, so the actor keeps its current animation.
		if (tmpDesiredAnim != PlayerActionAnims.None && blockingActorInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingBeatUp)
		{
			activeActionInteraction.activeActionAnim = tmpDesiredAnim;
			animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
        }
	}

	/// <summary>
	/// Chooses a wait pose from this actor's own state and the blocker's seat type, and returns
	/// None for any state other than standing or sitting.
	/// </summary>
	PlayerActionAnims GetWaitAnimation(PlayerAction newAction)
	{
		PlayerActionAnims tmpDesiredAnim = PlayerActionAnims.None;
		Player_Interactions blockingActorInteractions = null;
		Obj_Properties_Class.SitType blockerSitObjectType = Obj_Properties_Class.SitType.None;
		// The blocker's seat type is read only for an object tagged Character that is sitting.
		// Otherwise it stays None, which sends the table and couch cases to their unpaired
		// variants.
		if (newAction.selectedObject != null && newAction.selectedObject.tag == "Character")
		{
			blockingActorInteractions = newAction.selectedObject.GetComponent<Player_Interactions>();

			if (newAction.selectedObject.GetComponent<Player_Properties>().currentPlayerState == Player_Properties.PlayerStates.SittingDown)
			{
				blockerSitObjectType = blockingActorInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type;
			}
		}
		if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.None)
		{
			tmpDesiredAnim = PlayerActionAnims.WaitForActor_Standing_Player;
			// Standing actors use the player pose by default. The wife has her own pose, and the
			// cop uses his own pose unless the redeemed flag is set.
			if (playerProperties.actor == Manager.Actors.Wife)
			{
				tmpDesiredAnim = PlayerActionAnims.WaitForActor_Standing_Wife;
			}
			else if (playerProperties.actor == Manager.Actors.Cop)
			{
				if(manager.storyCop.copIsRedeemed.state)
				{
					tmpDesiredAnim = PlayerActionAnims.WaitForActor_Standing_Player;
				}
				else
				{
					tmpDesiredAnim = PlayerActionAnims.WaitForActor_Standing_Cop;
				}
			}
		}
		else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
		{
			Obj_Properties_Class currentObjectPropertiesComponent = currentSitObject.GetComponent<Obj_Properties_Class>();
			Obj_Properties_Class.SitType currentSitType = currentObjectPropertiesComponent.sitProperties.type;

			// At a table, the front pose is used when the blocker also sits at a table. Otherwise
			// the pose is right for one specific chair held by the apartment manager and left for
			// any other table seat.
			if (currentSitType == Obj_Properties_Class.SitType.Table)
				{
				if (blockerSitObjectType == Obj_Properties_Class.SitType.Table)
				{
					tmpDesiredAnim = PlayerActionAnims.WaitForActor_SitTable_Front;
				}
				else if (currentObjectPropertiesComponent == manager.apartmentManager.objChairSarah)
				{
					tmpDesiredAnim = PlayerActionAnims.WaitForActor_SitTable_Right;
				}
				else
				{
					tmpDesiredAnim = PlayerActionAnims.WaitForActor_SitTable_Left;
				}
			}
			else if (currentSitType == Obj_Properties_Class.SitType.Chair)
			{
				tmpDesiredAnim = PlayerActionAnims.WaitForActor_SitChair;
			}
			else if (currentSitType == Obj_Properties_Class.SitType.Couch)
			{
				// Two actors on couches face sideways based on this actor's own sit pivot. The
				// pivot named TriggerRightSide gives Right_LeftSitting, and any other pivot gives
				// Left_RightSitting.
				if (blockerSitObjectType == Obj_Properties_Class.SitType.Couch)
				{
					if(currentObjectPropertiesComponent.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide")
					{
						tmpDesiredAnim = PlayerActionAnims.WaitForActor_SitCouch_Right_LeftSitting;
					}
					else
					{
						tmpDesiredAnim = PlayerActionAnims.WaitForActor_SitCouch_Left_RightSitting;
					}
				}
				else
				{
					tmpDesiredAnim = PlayerActionAnims.WaitForActor_SitCouch_Front;
				}
			}
		}
		return tmpDesiredAnim;
	}

	/// <summary>
	/// Runs each update while waiting. The wait ends only when the blocker's action can be
	/// interrupted and the blocker is not itself blocked by a third actor. In that case the
	/// animator is forced to idle and the action ends; otherwise waiting continues.
	/// </summary>
	void WaitForActorUpdate()
	{
		Player_Interactions blockingActorInteractions = activeAction.selectedObject.GetComponent<Player_Interactions>();

		if (ToolsActors.CanActionBeInterrupted(activeAction.selectedObject.GetComponent<Player_Properties>(), blockingActorInteractions))
		{
			if(blockingActorInteractions.currentBlockActionsBlocker == null)
			{
				animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
				EndActiveAction();
			}
		}
	}

	/// <summary>
	/// An actor blocks at most one other actor at a time. A second request while one is held, or a
	/// null target, is logged and ignored.
	/// </summary>
	public void BeginBlockActorActions(PlayerAction currentAction, Transform selectedBlockActor)
	{
		if (currentBlockActionsActor != null)
		{
			Utilities.LogError(("BeginBlockActorActions(" + transform.name + " [" + currentAction.actionName + "]): ERROR trying to block " + selectedBlockActor.name + ", but I'm already blocking:  " + currentBlockActionsActor.name + "!"));
			return;
		}

		if (selectedBlockActor == null)
		{
			Utilities.LogError("BeginBlockActorActions(" + transform.name + " [" + currentAction.actionName + "]): ERROR selectedBlockActor is NULL!!");
			return;
		}

		if (currentBlockActionsActor == selectedBlockActor)
		{
			Utilities.LogError("BeginBlockActorActions(" + transform.name + " [" + currentAction.actionName + "]): ERROR trying to lock same actor again! (" + selectedBlockActor.name + ")");
			return;
		}

		BlockActorActions(currentAction, selectedBlockActor);
	}

	/// <summary>
	/// Links the two actors in both directions: this side stores the target, and
	/// StartBlockedActorState stores this actor on the other side. It then arranges the intro line,
	/// makes the other actor face this one, and starts any special paired intro animations.
	/// </summary>
	void BlockActorActions(PlayerAction currentGoToAction, Transform selectedBlockActor)
	{
		string logLine = " - BeginBlockActorActions() " + ToolsObject.GetSelectedActionDetails(currentGoToAction, activeActionInteraction) + " selectedBlockActor: " + ToolsObject.GetObjectName(selectedBlockActor, ToolsObject.NameType.LogLine) + " Setting actor as selectedBlockActor. ";

		Player_Properties selectedBlockPlayerProperties = selectedBlockActor.GetComponent<Player_Properties>();
		Player_Interactions selectedBlockPlayerInteractions = selectedBlockActor.GetComponent<Player_Interactions>();

		PlayerActionIdles selectedBlockActorIdle = selectedBlockPlayerInteractions.currentPlayerIdle;
		PlayerActions selectedBlockActorAction = selectedBlockPlayerInteractions.activeActionInteraction.activePlayerAction;

		currentBlockActionsActor = selectedBlockActor;
		selectedBlockPlayerInteractions.StartBlockedActorState(transform);

		bool dialogHasAnimatedState = false;
		bool dialogIsMarkedAnimated = false;
		// A dialog counts as animated if any of its script steps plays an owner or joiner
		// animation, or if its script title equals a name in the AnimatedScripts enum. Either one
		// suppresses the default intro line and the shoulder-grab intro below.
		if (currentGoToAction.goToParentAction.selectedDialog != null && !string.IsNullOrEmpty(currentGoToAction.goToParentAction.selectedDialog.dialogName))
		{
			Script currentDialogScript = ToolsDialog.GetDialogActiveScript(currentGoToAction.goToParentAction.selectedDialog, manager.clonedAllScriptsList);
			foreach (ScriptStep currentStep in currentDialogScript.scriptStepsList)
			{
				if (currentStep.stepType == StepType.PlayAnimJoiner || currentStep.stepType == StepType.PlayAnimOwner)
				{
					dialogIsMarkedAnimated = true;
					break;
				}
			}
			dialogHasAnimatedState = Enum.GetNames(typeof(AnimatedScripts)).Contains(currentDialogScript.scriptTitle);
		}

		if (!dialogHasAnimatedState && !dialogIsMarkedAnimated && currentGoToAction.goToParentAction.actionName == ActionID.TalkToAction)
		{
			// The default intro line is said only while this actor has an active action and the
			// other actor is not standing up.
			if (activeActionInteraction.activePlayerAction != PlayerActions.None && selectedBlockActorAction != PlayerActions.StandingUp)
			{
				ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Dialog, "Adding dialog intro line from " + currentGoToAction.goToParentAction.selectedDialog.dialogName + ".");
				SayDefaultDialogIntroLine(currentGoToAction.goToParentAction.selectedDialog);
			}
		}

		//above Goingto
		if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
		{
			ToolsActions.AddAction(selectedBlockPlayerProperties.currentActorContent, ActionID.LookAtPositionAction, goToMarker.goToTransform.position, ActionAddType.Start);

			logLine += " Forcing other actor to Look at where I will be (LookAtPositionAction).";
		}
		//below Goingto
		else if (selectedBlockPlayerProperties.currentPlayerState == Player_Properties.PlayerStates.None || selectedBlockPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)
		{
			//if we are no target, just look at us!
			ToolsActions.AddAction(selectedBlockPlayerProperties.currentActorContent, ActionID.LookAtTargetAction, playerProperties.actorNavMeshPivotPosRef, ActionAddType.Start);

			logLine += " Forcing other actor to Look at current actor pos (LookAtTargetAction).";
		}		   

		// When the blocked actor is the Player and the talk uses one of three specific dialogs
		// from the dialog manager, the Player is made to stand up first.
		if (selectedBlockPlayerProperties.actor == Manager.Actors.Player)
		{
			if (activeAction.goToParentAction.actionName == ActionID.TalkToAction)
			{
				if (activeAction.goToParentAction.selectedDialog == manager.dialogManager.askForPhone || activeAction.goToParentAction.selectedDialog == manager.dialogManager.askForTheWatch || activeAction.goToParentAction.selectedDialog == manager.dialogManager.whatDoWeDoNow)
				{
					ToolsActions.AddAction(selectedBlockPlayerProperties.currentActorContent, ActionID.StandUpInteraction, ActionAddType.Start);
				}
			}
		}
		// The paired knife-attack intro plays only when this is the player actor attacking the cop
		// with a KnifeAttackAction. The cop must be standing idle, conscious and not handcuffed,
		// and both actors then start matching torso animations.
		if (transform == manager.actorPlayer && selectedBlockActor == manager.actorCop && currentGoToAction.goToParentAction.actionName == ActionID.KnifeAttackAction && selectedBlockActor.GetComponent<Player_Properties>().currentPlayerState == Player_Properties.PlayerStates.None && !selectedBlockPlayerProperties.isUnconscious.state && !selectedBlockPlayerProperties.isHandcuffed.state)
		{
			animController.StartTorsoUniqueAnimation(PlayerTorsoIntroActionAnims.Intro_KnifeAttack_Player);
			selectedBlockPlayerInteractions.animController.StartTorsoUniqueAnimation(PlayerTorsoIntroActionAnims.Intro_KnifeAttack_Cop);
		}
		else if (transform == manager.actorCop && !dialogHasAnimatedState && !dialogIsMarkedAnimated && !playerProperties.isHandcuffed.state && currentGoToAction.goToParentAction.actionName == ActionID.TalkToAction)
		{
			if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.None || playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving)
			{
				if (selectedBlockPlayerProperties.currentPlayerState == Player_Properties.PlayerStates.None && !manager.storyCop.copIsRedeemed.state && !manager.storyCop.carlaWillHelp.state && !manager.storyCop.MakeDealWithAaronStory.isStarted && !manager.storyWife.aaronConfessedToWife.state && !manager.storyCop.ReactToSarahInnocenceStory.isStarted && !manager.storyCop.BelieveSarahInnocenceStory.isStarted && selectedBlockPlayerProperties.currentHotspot.location == playerProperties.currentHotspot.location)
				{
					animController.StartTorsoUniqueAnimation(PlayerTorsoIntroActionAnims.Intro_TalkShoulderGrab, selectedBlockPlayerProperties.boneIKTargetTopLeftShoulder_TalkGrab);
				}
			}
		}

		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, logLine);
	}

	/// <summary>
	/// Releases the blocked actor without cancelling its active action.
	/// </summary>
	public void EndBlockActorActions()
	{
		EndBlockActorActions(false);
	}

	/// <summary>
	/// Notifies the blocked actor before clearing the reference, so the log line and the call can
	/// still read it. Calling this with nothing blocked is logged and ignored.
	/// </summary>
	public void EndBlockActorActions(bool cancelBlockedActorActions)
	{
		if (currentBlockActionsActor == null)
		{
			Utilities.LogError("EndBlockActorActions(" + transform.name + " [" + activeAction.actionName + "]): ERROR no currentBlockActionsActor defined!");
			return;
		}
		Player_Interactions selectedBlockPlayerInteractions = currentBlockActionsActor.GetComponent<Player_Interactions>();


		string debugLine = "EndBlockActorActions(" + cancelBlockedActorActions + ")" + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction) + " / selectedBlockActor: " + currentBlockActionsActor.name;
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, debugLine);

		selectedBlockPlayerInteractions.EndBlockedActorState(transform, cancelBlockedActorActions);

		currentBlockActionsActor = null;
	}

	/// <summary>
	/// Records the blocker. The Player's pending actions are discarded: only global actions when it
	/// is partway through standing up from the floor, otherwise the full queue. The view then
	/// switches to the main camera.
	/// </summary>
	public void StartBlockedActorState(Transform blockingActor)
	{
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, " - StartBlockedActorState() " + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));
		currentBlockActionsBlocker = blockingActor;

		//If we are the player, we have to cancel our current action queue
		if (transform == manager.actorPlayer)
		{
			if (activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
			{
				//meaning that we are in the middle of standing up we just clear globalActions so we can continue after they end interrupting us.
				ClearGlobalActions();
			}
			else
			{
				ClearActionQueue();
			}
			manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);

		}
		else
		{
			//Add all remaining global actions to blockedGlobalActions manualy without using the ToolsActions.AddActions() since we don't want to lookAtTarget after, or do goingtoanim.
			blockedGlobalActions.Clear();

			if (activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
			{
				//meaning that we are in the middle of standing up we have to continue after they end interrupting us.
				AddActiveActionToStart();
			}
			else
			{
				// Runs before the copy below, so whatever this places in globalActions is saved
				// with the rest.
				QueueActiveAction();
			}
					   

			if (globalActions.Count > 0)
			{
				for (int i = 0; i < globalActions.Count; i++)
				{
					blockedGlobalActions.Add(globalActions[i]);
				}
			}
			ClearGlobalActions();
		}
	}

	/// <summary>
	/// Clears the blocker reference first and can cancel the active action. A non-player actor then
	/// drops anything queued during the block and gets its saved list back in order. The Player
	/// gets nothing back, since its queue was discarded when the block started.
	/// </summary>
	public void EndBlockedActorState(Transform blockingActor, bool cancelBlockedActorActions)
	{
		Transform tmpBlockedActor = currentBlockActionsBlocker;
		currentBlockActionsBlocker = null;

		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, " - EndBlockedActorState(" + cancelBlockedActorActions + ") " + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));

		if (cancelBlockedActorActions)
		{
			CancelActiveAction();
		}

		if (transform != manager.actorPlayer)
		{
			ClearGlobalActions();
			if (blockedGlobalActions.Count > 0)
			{
				for (int i = 0; i < blockedGlobalActions.Count; i++)
				{
					globalActions.Add(blockedGlobalActions[i]);
				}
			}
			blockedGlobalActions.Clear();
		}

		// A missing blocker is logged unless the game is restarting. The interruption reaction
		// plays only when the block was cancelled and the blocker is known.
		if (tmpBlockedActor == null)
		{
			if (!manager.storyPlayer.isRestarting.state)
			{
				Utilities.LogError("EndBlockedActorState(" + transform.name + "): ERROR no currentBlockActionsBlocker defined!");
			}
		}
		else
		{
			if (cancelBlockedActorActions)
			{
				ReactToInterruptedInteraction(tmpBlockedActor);
			}
		}
	}

	/// <summary>
	/// Queues a reaction only for a non-player actor reacting to anyone but the player, while it is
	/// inside the apartment, idle, and not in the closet. It picks the animation from where the
	/// other actor stands.
	/// </summary>
	void ReactToInterruptedInteraction(Transform otherActor)
	{
		if (playerProperties.isInsideApartment.state && playerProperties.currentPlayerState == Player_Properties.PlayerStates.None && playerProperties.currentHotspot.location != Manager.currentLocation.Closet && otherActor != manager.actorPlayer)
		{
			float flatDegreeAngleToTurn = ToolsObject.GetFlatFacingAngle(transform, otherActor.position);
			Vector3 targetPos = transform.position + transform.forward * (float)ToolsActors.agentRadiusDistance;

			PlayerActionAnims interruptedAnim = PlayerActionAnims.None;

			// Beyond ±90 degrees the other actor is behind, so a random release animation is
			// chosen. For example, 120 degrees picks the release set and 30 degrees picks the
			// interrupted set.
			if (flatDegreeAngleToTurn > 90.0f || flatDegreeAngleToTurn < -90.0f)
			{
				interruptedAnim = ToolsActions.GetRandomAnimationFromSet(PlayerActionAnims.Reaction_ReleaseFromLocked_01);
			}
			else
			{
				interruptedAnim = PlayerActionAnims.Reaction_InterruptedBlockedActor_Set;
			}
			//check if we are near the nav mesh and it is not occupied and the target is not outside.
			if (interruptedAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Set || (ToolsActors.IsPosInsideNavMesh(targetPos) && ToolsActors.FindActorsAtSelectedPos(transform, manager.allActiveSceneActors, targetPos) == null && ToolsObject.GetSelectedPosHotspot(targetPos).location != Manager.currentLocation.Outside))
			{
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, otherActor, interruptedAnim, ActionAddType.Start);
			}
			else
			{
				Debug.DrawLine(targetPos,transform.position,Color.red,5.0f);
			}
		}
	}
	#endregion

	#region AnimationEvents
	/// <summary>
	/// Reads the current intro animation from the animator's integer parameter and snaps the
	/// matching item into this actor's hand. The cop's knife intro snaps nothing, and intros not
	/// listed are ignored.
	/// </summary>
	public void TriggerIntroAnimEvent(int state)
	{
		switch ((PlayerTorsoIntroActionAnims)animController.anim.GetInteger("PlayerIntroActionAnims"))
		{
			case PlayerTorsoIntroActionAnims.Intro_KnifeAttack_Player:
				// For the player's knife attack, the item comes from the object selected by the
				// parent action.
				ToolsActors.SnapItemToHand(activeAction.goToParentAction.selectedObject, transform);
				break;
			case PlayerTorsoIntroActionAnims.Intro_KnifeAttack_Cop:
				break;
			case PlayerTorsoIntroActionAnims.Intro_KnifeAttackWife_Player:
				ToolsActors.SnapItemToHand(manager.apartmentManager.objKnife.transform, transform);
				break;
			case PlayerTorsoIntroActionAnims.Intro_SuicideNervous:
				ToolsActors.SnapItemToHand(manager.apartmentManager.objRevolver.transform, transform);
				break;
		}
	}

	/// <summary>
	/// State 0 marks impact with the floor. It applies the shot texture and a blood emitter chosen
	/// by the animation: a spurt for head and torso shots, a pool for limbs, and both at the hit
	/// bone for electrocuted or unconscious shots.
	/// </summary>
	void GettingShotAnimEvent(int state)
	{
		//On the floor event
		if (state == 0)
		{
			playerProperties.SetIsShotTexture();

			if(activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Head_01 || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Head_02)
			{
				playerProperties.CreateBloodEmitter(Bone_Properties.BoneType.Head, BloodEmitterType.Spurt, true);
			}
			else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_Standing_01 || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_Standing_02 || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_Standing_03 || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_Standing_Handcuffed || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Torso_01 || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Torso_02)
			{
				playerProperties.CreateBloodEmitter(Bone_Properties.BoneType.Torso, BloodEmitterType.Spurt, true);
			}
			else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Leg)
			{
				playerProperties.CreateBloodEmitter(Bone_Properties.BoneType.Leg, BloodEmitterType.Pool, true);
				// A damage of 3 is the threshold used here for death, so a leg hit at damage 2
				// still plays the pain line and one at 3 does not.
				if(playerProperties.damage < 3.0f) //less than 3 -> not dead yet
				{
					playerProperties.PlayActorEmotionLine(ActorLineID.reactBeingShotLeg);
				}
			}else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Arm)
			{
				playerProperties.CreateBloodEmitter(Bone_Properties.BoneType.Arm, BloodEmitterType.Pool, true);
				if(playerProperties.damage < 3.0f)//less than 3 -> not dead yet
				{
					playerProperties.PlayActorEmotionLine(ActorLineID.reactBeingShotArm);
				}
			}
			else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Electrocuted || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Unconscious || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Unconscious)
			{
				playerProperties.CreateBloodEmitter(playerProperties.hitBone.boneType, BloodEmitterType.Spurt, true);
				playerProperties.CreateBloodEmitter(playerProperties.hitBone.boneType, BloodEmitterType.Pool, true);
			}
		}
		//onTheAir event (actor is dead)
		else if(state == 1)
		{
			playerProperties.currentAttackedResult = Player_Properties.DamageType.IsShot;
			
			if (playerProperties.damage >= 3.0f)
			{
				if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.None || playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving)
				{
					playerProperties.isRagdoll = true;
				}

				if (activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Head_01 || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Head_02)
				{
					playerProperties.CreateBloodEmitter(Bone_Properties.BoneType.Head, BloodEmitterType.Pool, true);
				}
				else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Torso_01 || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Torso_02)
				{
					playerProperties.CreateBloodEmitter(Bone_Properties.BoneType.Torso, BloodEmitterType.Pool, true);
				}
			}
		}
	}
	#endregion
}
