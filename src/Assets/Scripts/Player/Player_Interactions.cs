/*
 * Turns each queued PlayerAction for an actor (player, cop or wife) into behaviour.
 * EvaluateSelectedAction routes the action by its ActionID to a handler. Each handler does one of
 * three things: drops the action with RemoveFirstActionFromQueue, inserts a prerequisite action
 * with ToolsActions.AddAction at ActionAddType.Start, or makes the action active with
 * SetActiveAction and fires an animator trigger. Per-frame update methods such as StandUpUpdate
 * and GetOnKneesUpdate wait until the animator is back at idle and then call EndActiveAction.
 * MatchTargetEnd advances go-to and turn steps when a match-target finishes. The handlers share
 * activeAction, activeActionInteraction, currentSitObject, currentOnKneesActor, goToMarker and
 * playerProperties.actorFloorWaypoint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using System.Linq;


public partial class Player_Interactions : MonoBehaviour 
{
	/// <summary>
	/// Called with the action at the head of the queue. Most cases pass the action to its handler,
	/// and that handler decides whether to activate it, drop it or put another action ahead of it.
	/// An ID with no case only logs an error; nothing is activated or removed here.
	/// </summary>
	void EvaluateSelectedAction (PlayerAction selectedAction)
	{
		ToolsLogs.WriteActorLog (playerProperties.currentActorContent, LogLineType.Detail, "EvaluateSelectedAction() " + ToolsObject.GetSelectedActionDetails (selectedAction, activeActionInteraction));

		switch (selectedAction.actionName)
		{
			case ActionID.StandUpInteraction: 			StandUpInteraction (selectedAction); break;
			case ActionID.StandUpAction: 				StandUpAction (selectedAction); break;
			case ActionID.GetOnKneesAction: 			GetOnKneesAction (selectedAction); break;
			case ActionID.ForceBackOnFloorAction: 		ForceBackOnFloorAction (selectedAction); break;
			case ActionID.DodgeDoorAction: 				DodgeDoorAction (selectedAction); break;
			case ActionID.DodgeActorAction: 			DodgeActorAction (selectedAction); break;
			case ActionID.GoToWaypointAction: 			GoToWaypointAction (selectedAction); break;
			case ActionID.GoToAction: 					GoToAction (selectedAction); break;
			case ActionID.StopGoToAction: 				StopGoToAction (selectedAction); break;
			case ActionID.PickUpObjectAction: 			PickUpObjectAction (selectedAction); break;
			case ActionID.DropObjectAction: 			DropObjectAction (selectedAction); break;
			case ActionID.FaceEachOtherAction: 			FaceEachOtherAction (selectedAction); break;
			case ActionID.LockActorAction: 				LockActorAction (selectedAction); break;
			case ActionID.SitDownAction: 				SitDownAction (selectedAction); break;
			case ActionID.SitDownMakeLoveWaitAction: 	SitDownMakeLoveWaitAction (selectedAction); break;
			case ActionID.SitDownMakeLoveStartAction: 	SitDownMakeLoveStartAction (selectedAction); break;
			case ActionID.TalkToAction: 				TalkToAction (selectedAction); break;
			case ActionID.FireGunAction: 				FireGunAction (selectedAction); break;
			case ActionID.UseSwitchAction: 				UseSwitchAction (selectedAction); break;
			case ActionID.PlayAudioAction: 				PlayAudioAction (selectedAction); break;
			case ActionID.UseRadioAction: 				UseRadioAction (selectedAction); break;
			case ActionID.SearchActorAction: 			SearchActorAction (selectedAction); break;
			// StopSearchActorAction takes no argument, so the stop action is made active first.
			// The same pattern is used for the other parameterless Stop and Group cases below.
			case ActionID.StopSearchActorAction:        SetActiveAction (selectedAction);
														StopSearchActorAction(); break;
			case ActionID.UnlockContainerAction:		UnlockContainerAction (selectedAction); break;
			case ActionID.UseContainerAction: 			UseContainerAction (selectedAction); break;
			case ActionID.WaitForDoorToMoveAction:      WaitForDoorToMoveAction (selectedAction); break;
			case ActionID.WaitForDoorAction: 			WaitForDoorAction (selectedAction); break;
			case ActionID.UseDoorAction: 				UseDoorAction (selectedAction); break;
			case ActionID.UseKeyLockAction: 			UseKeyLockAction (selectedAction); break;
			case ActionID.UseBoltLockAction: 			UseBoltLockAction (selectedAction); break;
			case ActionID.BeatUpAction: 				BeatUpAction (selectedAction); break;
			case ActionID.HandcuffAction: 				HandcuffAction (selectedAction); break;
			case ActionID.HandcuffReleaseAction: 		HandcuffReleaseAction (selectedAction); break;
			case ActionID.DanceAction: 					DanceAction (selectedAction); break;
			case ActionID.SuffocateOfficeAction: 		SuffocateOfficeAction (selectedAction); break;
			case ActionID.ReactionAction: 				DoReactionAction (selectedAction); break;
			case ActionID.CopSearchAction: 				DoCopSearchAction (selectedAction); break;
			case ActionID.UseInteractionAction: 		UseInteractionAction (selectedAction); break;
			case ActionID.WaitAction: 					WaitAction (selectedAction); break;
			case ActionID.SayLineAction: 				SayLineAction (selectedAction); break;
			case ActionID.SaySingleThoughtAction: 				SaySingleThoughtAction (selectedAction); break;
			case ActionID.CombineObjectWithActorAction: CombineObjectWithActorAction (selectedAction); break;
			case ActionID.CombineObjectsAction: 		CombineObjectsAction (selectedAction); break;
			case ActionID.SortObjectCombinationAction: 	SortObjectCombinationAction (selectedAction); break;
			case ActionID.GroupSelectedActions:         SetActiveAction (selectedAction);
														GroupSelectedActions(); break;
			case ActionID.ObservePickUpObjectAction:    ObservePickUpObjectAction (selectedAction); break;
			case ActionID.StopObservePickUpObjectAction: SetActiveAction (selectedAction);
														StopObservePickUpObjectAction(); break;
			case ActionID.DescribePickUpObjectAction: 	DescribePickUpObjectAction (selectedAction); break;
			case ActionID.UsePickUpObjectAction: 		UsePickUpObjectAction (selectedAction); break;
			case ActionID.UseStaticObjectAction: 		UseStaticObjectAction (selectedAction); break;
			case ActionID.StopUseStaticObjectAction:	SetActiveAction (selectedAction);
														StopUseStaticObjectAction(); break;
			case ActionID.ReadBookAction:			 	ReadBookAction (selectedAction); break;
			// A stop request only applies while the reading idle is running. Otherwise there is
			// nothing to stop, and the request is simply discarded from the queue.
			case ActionID.StopReadingAction:			if (currentPlayerIdle == PlayerActionIdles.Reading) 
														{
															SetActiveAction (selectedAction); 
															StopReadingAction();
														}
														else 
														{
															RemoveFirstActionFromQueue();
														}
														break;
			case ActionID.EatMealAction:			 	EatMealAction (selectedAction); break;
			// Same rule as reading: the stop only runs while the actor is in the eating idle, and
			// is discarded otherwise.
			case ActionID.StopEatMealAction:			if (currentPlayerIdle == PlayerActionIdles.Eating)
														{
															SetActiveAction (selectedAction); 
															StopEatMealAction();
														}
														else 
														{
															RemoveFirstActionFromQueue();
														}
														break;
			case ActionID.KnifeAttackAction: 			KnifeAttackAction (selectedAction); break;
			case ActionID.UpdatePlayerStoryAction: 		UpdatePlayerStoryAction (selectedAction); break;
			case ActionID.SuffocateActorAction: 		SuffocateActorAction (selectedAction); break;
			case ActionID.PassOutAction: 				PassOutAction (selectedAction); break;
			case ActionID.SpeedUpTimeAction: 			SpeedUpTimeAction (selectedAction); break;
			case ActionID.AlignToTargetAction: 			AlignToTargetAction (selectedAction); break;
			case ActionID.LookAtPositionAction: 		LookAtPositionAction (selectedAction); break;
			case ActionID.LookAtTargetInteraction: 		LookAtTargetInteraction (selectedAction); break;
			case ActionID.LookAtTargetAction: 			LookAtTargetAction (selectedAction); break;
			case ActionID.WaitForActorAction: 			WaitForActorAction (selectedAction); break;
			// The queue is cleared before the electrocution becomes active, so every action queued
			// before it is dropped rather than run afterwards.
			case ActionID.IsElectrocutedAction:			ClearActionQueue(); 
														SetActiveAction (selectedAction);
														IsElectrocutedAction(); break;													
			default: 									Utilities.LogError ("EvaluateSelectedAction(): ACTION:" + selectedAction.actionName.ToString() + " is not mapped!"); break;
		}
	}

	
	/// <summary>
	/// Finishes whatever action is active: logs it, applies the closet camera rule, resets both
	/// active records, then refreshes the inventory UI and recomputes the actor's mode from the
	/// new, empty state.
	/// </summary>
	public void EndActiveAction ()
	{
		if (activeAction.actionName != ActionID.None) 
		{
			ToolsLogs.WriteActorLog (playerProperties.currentActorContent, LogLineType.Detail, "EndAction(): " + ToolsObject.GetSelectedActionDetails (activeAction, activeActionInteraction));
		}
            
		// Closet camera rule, for the player in the apartment only. The closet camera is enabled
		// when the action that just ended was using the closet door, the door is closing or
		// closed, the main camera is active and the player's hotspot is the closet.
		if (ToolsScenes.activeSceneType == SceneType.Apartment) 
		{
			if (transform == manager.actorPlayer) 
			{
				if (activeActionInteraction.activePlayerAction == PlayerActions.UsingDoor && activeAction.selectedObject == manager.apartmentManager.doorCloset.transform) 
				{
					if (manager.apartmentManager.doorCloset.doorProperties.doorState == Obj_Properties_Class.DoorState.Closing ||
						manager.apartmentManager.doorCloset.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed) 
						{
						if (manager.cameraController.currentActiveCam == manager.cameraController.mainCam) 
						{
							if (manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Closet) manager.apartmentManager.SetClosetCameraState (true);
						}
					}
				}
			}
		}

		// The clears must come after the closet check, because that check reads activeAction and
		// activeActionInteraction.
		activeAction.Clear();
		activeActionInteraction.Clear();

		// Done after the clear, so the refresh and DefinePlayerCurrentMode see no active action.
		manager.inventoryManager.RefreshInventoryCanvasDisplay();
		
		playerProperties.DefinePlayerCurrentMode();
	}

	
	/// <summary>
	/// Makes sure the actor is upright. If idle or moving, there is nothing to do and the entry is
	/// dropped. Otherwise a StandUpAction is added at Start and this entry is not removed here. If
	/// it is evaluated again once the actor is idle or moving, the first branch removes it.
	/// </summary>
	public void StandUpInteraction (PlayerAction newAction)
	{
		if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle ||
			playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving) 
			{
			RemoveFirstActionFromQueue();
		}
		else 
		{
			ToolsActions.AddAction (playerProperties.currentActorContent, ActionID.StandUpAction, ActionAddType.Start);
		}
	}
	
	/// <summary>
	/// Same upright check as StandUpInteraction, with three ways to stand up.
	/// </summary>
	public void StandUpAction (PlayerAction newAction)
	{
		if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle ||
			playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving) 
			{
			RemoveFirstActionFromQueue();
		}
		else 
		{
			// A stressed couch sit first gets a Reaction_EndStressedSet reaction added ahead. A
			// wounded cop (damage above 0) is replaced by a PassOutAction. Every other case stands
			// up right away.
			if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && activeSitDownCouchStressed) ToolsActions.AddAction (playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_EndStressedSet, ActionAddType.Start);
			else if (playerProperties.actor == Manager.Actors.Cop && playerProperties.damage > 0f)
			{
				RemoveFirstActionFromQueue();
				ToolsActions.AddAction (playerProperties.currentActorContent, ActionID.PassOutAction, ActionAddType.Start);
			}
			else StandUpImmediately (newAction);
		}
	}

	/// <summary>
	/// True when the current animation on layer 0 is still early enough to be played back in
	/// reverse. The parameter is only used to look up the state's catalog entry, including its
	/// transitionExitTime. The test is normalizedTime &lt; exitTime − 0.05. Example: with exitTime
	/// 0.8, a time of 0.70 passes (0.70 &lt; 0.75), but 0.76 fails.
	/// </summary>
	public bool IsCurrentAnimStateValidForReverseAnim (int currentAnimatorState)
	{
		bool isValid = false;

		Animation_Manager.AnimationStateCatalog stateCatalog = manager.animationManager.GetAnimStateCatalogFromHash (currentAnimatorState);

		float currentNormalizedTime = animController.anim.GetCurrentAnimatorStateInfo (0).normalizedTime;
		float stateNormalizedTime = stateCatalog.transitionExitTime;
		float neededTimeLeeway = 0.05f;

		if (currentNormalizedTime < (stateNormalizedTime - neededTimeLeeway)){
			isValid = true;
		}

		// The logged time comes from the cached animController.currentAnimBaseState, not from the
		// fresh state info used in the test above.
		Debug.Log ("IsAnimtateIsValidForReverseAnim(): State NormalizedTime: " + animController.currentAnimBaseState.normalizedTime + " exitTime: " + stateCatalog.transitionExitTime);

		return isValid;
	}

	/// <summary>
	/// Chooses how the actor gets up and starts that animation. First, every scene actor kneeling
	/// with this actor is given a StandUpInteraction, so both leave the pose together.
	/// </summary>
	void StandUpImmediately (PlayerAction newAction)
	{
		foreach (Transform potentialActor in manager.allActiveSceneActors) 
		{
			if (potentialActor.GetComponent <Player_Interactions>().currentOnKneesActor == transform) 
			{
				ToolsActions.AddAction (potentialActor.GetComponent <Player_Properties>().currentActorContent, ActionID.StandUpInteraction, ActionAddType.QueueCurrentActive);
			}
		}

		

		// Sitting down that has not passed its exit time is reversed instead of played out. The
		// existing active action is relabelled in place; SetActiveAction is not called. The
		// trigger is given the previous SittingDown value so the controller knows which animation
		// to reverse.
		if (activeActionInteraction.activePlayerAction == PlayerActions.SittingDown && IsCurrentAnimStateValidForReverseAnim (animController.anim.GetCurrentAnimatorStateInfo (0).fullPathHash))
		{
			PlayerActions previousPlayerAction = activeActionInteraction.activePlayerAction;
			activeAction.actionName = ActionID.StandUpAction;
			activeActionInteraction.activePlayerAction = PlayerActions.StandingUp;
			Debug.Log ("actionAnimState: " + animController.actionAnimState + " Transition: " + animController.anim.IsInTransition (0));
			animController.SetReverserAnimTrigger (previousPlayerAction);
		}
		else 
		{
			// Getting up from the floor, chosen in this order: handcuffed (the cop's transform
			// gets the faster variant), then electrocuted, then a plain fast get-up for the cop or
			// the player.
			if (playerProperties.activeActorFloorRef != null && playerProperties.activeActorFloorRef.refPelvis != null) 
			{
				if (playerProperties.isHandcuffed.state) 
				{
					if (transform == manager.actorCop) activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUpHandcuffed;
					else activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUpHandcuffed_Slow;
				}
				else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.OnTheFloorElectrocuted)
				{
					// The electrocuted cop gets the bleeding variant once damage reaches 1.
					// Non-cop actors get the wife-assisted animation only if the wife is in the
					// bedroom and on the electrocuted story. In that case this actor is also
					// registered as the slave of the wife's animation pair, so both animations
					// play in sync.
					if (playerProperties.currentActorContent.actor == Manager.Actors.Cop) 
					{
						if (playerProperties.damage >= 1f) activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUpElectrocuted_Cop_Bleeding;
						else activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUpElectrocuted_Cop;
					}
					else 
					{
						if (manager.actorWifeProperties.currentHotspot.location == Manager.currentLocation.Bedroom 
							&& manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.AaronElectrocutedStory)
						{
							activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUp_Electrocuted_WifeHelp_Player;
							manager.actorWifeInteractions.animController.activeAnimationPairActor.DefineAnimPairForSlaveActor (transform, PlayerActionAnims.GetUp_Electrocuted_WifeHelp_Player);
						}
						else activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUp_Electrocuted_Player;
					}
				}
				else if (transform == manager.actorCop) activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUpFast_Cop;
				else activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUpFast_Player;

				ToolsLogs.WriteActorLog (playerProperties.currentActorContent, "Getting up from floor");
			}
			else if (currentSitObject != null)
			{
				Obj_Properties_Class currentSitObjectProperties = currentSitObject.GetComponent <Obj_Properties_Class>();	
				
				ToolsLogs.WriteActorLog (playerProperties.currentActorContent, "Standing up from " + ToolsObject.GetObjectName (currentSitObject, ToolsObject.NameType.LogLine));

				// Table seats: objChairAaron uses the right-side animations and every other table
				// seat uses the left. The fast variant is chosen while the cop is inside and
				// conscious; otherwise the right side picks randomly from its set. Table
				// animations are also played on the seat object itself.
				if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Table) 
				{
					if (currentSitObjectProperties == manager.apartmentManager.objChairAaron) 
					{
						if (manager.storyCop.copInsideApartment.state && manager.actorCopProperties.isUnconscious.state == false) 	{
							activeActionInteraction.activeActionAnim = PlayerActionAnims.StandUpSittingTableRight_Fast;
						}
						else {
							activeActionInteraction.activeActionAnim = ToolsActions.GetRandomAnimationFromSet (PlayerActionAnims.StandUpSittingTableRight_01);

						}
					}
					else
					{ 
						if (manager.storyCop.copInsideApartment.state && manager.actorCopProperties.isUnconscious.state == false) 	{
							activeActionInteraction.activeActionAnim = PlayerActionAnims.StandUpSittingTableLeft_Fast;
						}
						else {
							activeActionInteraction.activeActionAnim = PlayerActionAnims.StandUpSittingTableLeft;
						}
					}

					currentSitObjectProperties.sitProperties.PlayAnimation (activeActionInteraction.activeActionAnim, transform);

				}
				else if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch) 
				{
					// Couch and bed sides are chosen by the name of the actor's sit pivot. Only
					// "TriggerRightSide" gives the right animation; any other name falls back to
					// the left.
					if (currentSitObjectProperties.GetActorCurrentSitPivotProperties (transform).objPivot.name == "TriggerRightSide") 
					{
						activeActionInteraction.activeActionAnim = PlayerActionAnims.StandUpSittingCouchRight;
					}
					else 
					{
						activeActionInteraction.activeActionAnim = PlayerActionAnims.StandUpSittingCouchLeft;
					}
				}
				else if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Bed) 
				{
					// Getting out of the make-love wait uses its own stop animation and also
					// resets the idle that was looping.
					if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownMakeLove) {
						activeActionInteraction.activeActionAnim = PlayerActionAnims.MakeLoveWaitStop;
						ResetPlayerActionIdle();
					}
					else if (currentSitObjectProperties.GetActorCurrentSitPivotProperties (transform).objPivot.name == "TriggerRightSide") 
					{
						activeActionInteraction.activeActionAnim = PlayerActionAnims.StandUpLayingRight;
					}
					else 
					{
						activeActionInteraction.activeActionAnim = PlayerActionAnims.StandUpLayingLeft;
					}
				}

				else 
				{
					// Any other sit type is treated as a plain chair.
					activeActionInteraction.activeActionAnim = PlayerActionAnims.StandUpSittingChair;
				}
			}
			else if (currentOnKneesActor != null)
			{
				ToolsLogs.WriteActorLog (playerProperties.currentActorContent, "Getting up from being on Knees with " + ToolsObject.GetObjectName (currentOnKneesActor, ToolsObject.NameType.LogLine));
				activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUpOnKnees;				
			}
			else 
			{
				Utilities.LogError ("StandUpAction(" + transform.name + ") is missing a floorRef OR a currentSitObject!");
			}

			// StandingUp is written after SetActiveAction, so it is the value that stays in place
			// when the base-layer trigger fires.
			SetActiveAction (newAction);
			activeActionInteraction.activePlayerAction = PlayerActions.StandingUp;
			
			animController.SetAnimatorTrigger (AnimLayer.BaseLayer, ReturnToIdleStates.None);
		}

		
	}


	/// <summary>
	/// Polled while the stand-up is active. The sit, floor and knees references are cleared only
	/// after the animation has returned to idle, because the stand-up animation can depend on them
	/// until then.
	/// </summary>
	void StandUpUpdate ()
	{
		if (animController.IsEndActionAnimIdleState()) 	{

			activeSitDownCouchStressed = false;
			
			ClearStandUpTriggers ();

			EndActiveAction();

			// A cop still wounded after standing up in the apartment is flagged to pass out from
			// the wounds.
			if (ToolsScenes.activeSceneType == SceneType.Apartment && transform == manager.actorCop && playerProperties.damage > 0f) manager.storyCop.isPassingOutFromWounds.state = true;
		}
	}

	/// <summary>
	/// Releases whatever held the actor down. A sit object takes priority, and the floor reference
	/// is only disabled when there is no sit object. The knees link is always cleared. The agent is
	/// set back to Obstacle mode.
	/// </summary>
	public void ClearStandUpTriggers ()
	{
		if (currentSitObject != null) SetCurrentSitObject (null);
		else if (playerProperties.activeActorFloorRef != null) DisableActiveFloorReference();
		
		currentOnKneesActor = null;
		
		playerProperties.SetNavMeshAgentState (Player_Properties.AgentState.Obstacle);
	}

	
	/// <summary>
	/// Stores the kneel target. StandUpImmediately on either actor later uses it to find who must
	/// also get up and which get-up animation to play.
	/// </summary>
	public void GetOnKneesAction (PlayerAction newAction)
	{
		currentOnKneesActor = newAction.selectedObject;
		
		SetActiveAction (newAction);
		
		activeActionInteraction.activePlayerAction = PlayerActions.GettingOnKnees;
		
		animController.SetAnimatorTrigger (AnimLayer.BaseLayer, ReturnToIdleStates.None);
		
		ToolsLogs.WriteActorLog (playerProperties.currentActorContent, "Getting on his Knees");
	}
	
	void GetOnKneesUpdate ()
	{
		if (animController.IsEndActionAnimIdleState()) 	EndActiveAction();
	}

	/// <summary>
	/// Moves this actor out of an opening door's swing area. The dodge entry is removed first, and
	/// a GoToWaypointAction to a position chosen here is then added at Start.
	/// </summary>
	public void DodgeDoorAction (PlayerAction newAction)
	{
		RemoveFirstActionFromQueue();

		Obj_Properties_Class doorProperties = newAction.selectedObject.GetComponent <Obj_Properties_Class>();
		Transform targetPosition = doorProperties.doorProperties.GetClosestValidPosOutsideDoorMoveArea (transform, newAction.secondaryObject);


		// Two dodgers must not share a spot. If another actor dodging the same door already has a
		// GoToWaypointAction to this target at the head of its queue, this actor goes to the
		// closest reachable floor position around the target instead, written into its own
		// actorFloorWaypoint.
		foreach (Transform actorInUse in doorProperties.doorProperties.activeActorsDodgingDoor)
		{
			if (actorInUse != transform)
			{
				Player_Interactions otherActorInteractions = actorInUse.GetComponent <Player_Interactions>();
				if (otherActorInteractions.globalActions.Count > 0)
				{
					if (otherActorInteractions.globalActions[0].actionName == ActionID.GoToWaypointAction && otherActorInteractions.globalActions[0].selectedObject == targetPosition)
					{
						List <Vector3> validFloorPositions = ToolsActors.GetActorClosestValidFloorPositions (transform, targetPosition.position);
						// If no alternative exists, an error is logged and the shared target is
						// kept.
						if (validFloorPositions.Count == 0)
						{
							Utilities.LogError ("GetClosestValidPosOutsideDoorMoveArea() targetTrigger "+targetPosition.name + " is already being used to dodge the door by " + actorInUse.name + " and  could not find a valid pos around it!");
						}
						else 
						{
							playerProperties.actorFloorWaypoint.position = ToolsActors.GetClosestPathFromList (playerProperties.actorAgent, validFloorPositions);
							targetPosition = playerProperties.actorFloorWaypoint;							
						}
					}
				}
			}
		}


		ToolsLogs.WriteActorLog (playerProperties.currentActorContent, "Door [" + doorProperties.doorProperties.rootPivot.name + "'] is being used and on the way, so start dodge!");


		
		// Stored so other code can tell which door this actor is currently dodging.
		currentDoorBeingDodged = newAction.selectedObject;
		ToolsActions.AddAction (playerProperties.currentActorContent, ActionID.GoToWaypointAction, targetPosition, ActionAddType.Start);
	}

	/// <summary>
	/// Steps away from another actor who is too close. If no dodge is needed, the entry is removed.
	/// Otherwise a GoToAction to a chosen floor point is added at Start, and this entry stays in
	/// the queue.
	/// </summary>
	public void DodgeActorAction (PlayerAction newAction)
	{
		Player_Properties otherActorProperties = newAction.selectedObject.GetComponent <Player_Properties>();
		Player_Interactions otherActorInteractions = newAction.selectedObject.GetComponent <Player_Interactions>();

		bool playerStandingUp = false;
		bool isInsideClosedDoorAftermath = false;
		// Special case: the player near the wife while she is standing up uses a 0.6 distance
		// limit instead of minimumAllowedActorDistance.
		if (transform == manager.actorPlayer && newAction.selectedObject == manager.actorWife) 
		{
			if (otherActorInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp) playerStandingUp = true;
		}
		
		// An actor lying on the floor with a floor reference counts as the closed-door aftermath.
		// Then the dodge depends on whether this actor is inside the lying actor's floor shape,
		// not on distance.
		if (otherActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && otherActorProperties.activeActorFloorRef != null) isInsideClosedDoorAftermath = true;

		float distance = Vector3.Distance (playerProperties.actorNavMeshPivotPosRef.position, otherActorProperties.actorNavMeshPivotPosRef.position);
			
		if ((!isInsideClosedDoorAftermath && !playerStandingUp && distance > minimumAllowedActorDistance) || (playerStandingUp && distance > 0.6f) || (isInsideClosedDoorAftermath && !otherActorProperties.activeActorFloorRef.IsActorInsideShape (transform)))
		{
			RemoveFirstActionFromQueue();
		}
		else 
		{
			bool isDodgeValid = true;
			Vector3 bestDodgePosition = Vector3.zero;
			Vector3 playerMidPoint = otherActorProperties.actorNavMeshPivotPosRef.position;

			// Candidates are reachable floor positions around this actor. They are removed if they
			// fall inside the lying actor's shape, inside the safe area of any closed door, or
			// within ±10° of the other actor's flat facing angle. The list is walked backwards so
			// removals do not skip entries.
			List <Vector3> validFloorPositions = ToolsActors.GetActorClosestValidFloorPositions (transform, playerProperties.actorNavMeshPivotPosRef.position);

			
			if (validFloorPositions.Count > 0 && otherActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && otherActorProperties.activeActorFloorRef != null) {
				validFloorPositions = otherActorProperties.activeActorFloorRef.GetValidPositionsOutsideShape (validFloorPositions);
			}
			
			if (validFloorPositions.Count > 0) 
			{
				for (int i = validFloorPositions.Count-1; i >= 0; i--) 
				{
					Vector3 pos = validFloorPositions[i];

					foreach (Obj_Properties_Class door in manager.allDoorsList) 
					{
						if (door.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed) 
						{
							if (door.doorProperties.IsPosInsideDoorSafeArea (pos))
							{
								validFloorPositions.Remove (pos);
								break;
							}
						}
					}
				}					
			}

			if (validFloorPositions.Count > 0) 
			{
				for (int i = validFloorPositions.Count-1; i >= 0; i--) 
				{
					Vector3 pos = validFloorPositions[i];
					
					float facingAngle = ToolsObject.GetFlatFacingAngle (newAction.selectedObject, pos);
					if (facingAngle < 10 && facingAngle > -10) 
					{
						validFloorPositions.Remove (pos);
					}
				}					
			}

			
			if (validFloorPositions.Count == 0) 
			{
				isDodgeValid = false;
			}
			else 
			{
				// Picks the surviving candidate farthest from the midpoint between the other
				// actor's navmesh pivot and its standing trigger. Example: distances 0.4, 0.9 and
				// 0.7 sort to 0.4, 0.7, 0.9, so the 0.9 point is chosen. Ties resolve to the first
				// matching entry.
				Dictionary <Vector3, float> finalList = new Dictionary <Vector3, float>();					
				Vector3 middleDist = playerMidPoint + ((otherActorProperties.triggerStanding.position - playerMidPoint)/2f);

				foreach (Vector3 point in validFloorPositions) 
				{
					float dist = Vector3.Distance (middleDist, point);
					finalList.Add (point, dist);
				}
				
				List <float> allDodgeDistances = finalList.Values.ToList();
				allDodgeDistances.Sort();
				float longestDistance = allDodgeDistances[allDodgeDistances.Count-1];
				bestDodgePosition = finalList.FirstOrDefault (x => x.Value == longestDistance).Key;
				isDodgeValid = true;						
			}
			
			
			if (isDodgeValid) 
			{
				ToolsLogs.WriteActorLog (playerProperties.currentActorContent, "Actor '" + newAction.selectedObject.name + "' is too close, and since I'm Idle, starting to dodge!");
				// The dodge target goes into the shared actorFloorWaypoint, which the added
				// GoToAction then follows.
				playerProperties.actorFloorWaypoint.position = bestDodgePosition;
				ToolsActions.AddAction (playerProperties.currentActorContent, ActionID.GoToAction, playerProperties.actorFloorWaypoint, ActionAddType.Start);
			}
			else 
			{
				// With no candidate left, the dodge is abandoned and removed instead of blocking
				// the queue.
				RemoveFirstActionFromQueue();
				Utilities.LogError ("DodgeActorAction(" + newAction.selectedObject.name + ") ABORTING ACTION: Could not find a valid dodge position!");
			}
		}
	}


	/// <summary>
	/// Called when an animator match-target finishes. completeMatch says whether it reached its
	/// target, and the active action and step decide what happens next.
	/// </summary>
	public void MatchTargetEnd (bool completeMatch)
	{
		string setDbugLine = activeActionInteraction.activePlayerAction + " (" + activeActionInteraction.activeActionAnim + " [" + activeActionInteraction.activeGoToActionStep + "])";
		
		Debug.Log ("MatchTargetEnd(" + transform.root.name + ") Finalizing MatchTarget while [" + manager.animationManager.GetAnimStateNameFromHash (animController.currentAnimBaseState.fullPathHash) + "]! / " + setDbugLine);

		
		if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo) 
		{
			
			if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.Start)
			{
				// Turn-on-spot and side-step starts end the whole go-to, but only when the match
				// completed.
				if (activeActionInteraction.activeActionAnim == PlayerActionAnims.SideStepAndTurn    ||
					activeActionInteraction.activeActionAnim == PlayerActionAnims.SideStepAndTurn_LockActor    ||
					activeActionInteraction.activeActionAnim == PlayerActionAnims.SideStepAndTurn_IsLocked    ||
					activeActionInteraction.activeActionAnim == PlayerActionAnims.GoToTurnOnSpot        ||
					activeActionInteraction.activeActionAnim == PlayerActionAnims.GoToTurnOnSpot_LockActor      ||
					activeActionInteraction.activeActionAnim == PlayerActionAnims.GoToTurnOnSpot_IsLocked)
				{
					if (completeMatch)EndGoToAction();
				}

				else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.TurnToWalk        ||
						activeActionInteraction.activeActionAnim == PlayerActionAnims.TurnToWalk_IsLocked        ||										
						activeActionInteraction.activeActionAnim == PlayerActionAnims.TurnToWalk_LockActor)
				{
					// Turn-to-walk always advances to MoveAgent, even if the match was incomplete.
					// The agent path to the marker is set only on a complete match.
					activeActionInteraction.activeGoToActionStep = GoToActionSteps.MoveAgent;

					if (completeMatch) 
					{ 
						SetAgentPath(goToMarker.goToTransform.position);

						// With time sped up (timeScale above 1), the animator is forced straight
						// into the walk/run idle, using the lock-actor variant while an actor is
						// locked.
						if (Time.timeScale > 1)
						{
							ReturnToIdleStates nextIdleState = ReturnToIdleStates.WalkRun;
							if (currentLockedActor != null) nextIdleState = ReturnToIdleStates.WalkRun_LockActor;

							animController.SetAnimatorToForcedTargetIdleState (nextIdleState);
						}

						// When heading to a character, that character's state is recorded so later
						// go-to code can compare it.
						if (activeAction.selectedObject.tag == "Character") 
						{
							currentGoToActorPlayerState =  activeAction.selectedObject.GetComponent <Player_Properties>().currentPlayerState;
						}
					}
				}
			}

			else if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.StoppingAgent){
				if (completeMatch) {
					EndGoToAction();
				}
			}


		}

		else if (activeActionInteraction.activePlayerAction == PlayerActions.LookingAtTarget || activeActionInteraction.activePlayerAction == PlayerActions.AligningToTarget) 
		{
			// Turn steps always run their end handling. Only under sped-up time with a complete
			// match is the animator forced to Main_Idle and the turn finished here.
			TurnOnSpotMatchTargetEnd();

			if (Time.timeScale > 1) 
			{ 
				if (completeMatch) 
				{
					animController.SetAnimatorToForcedTargetIdleState (ReturnToIdleStates.Main_Idle);
					TurnOnSpotComplete();
				}
			}
		}	
	}


	/// <summary>
	/// Walks to a waypoint, or to a character's navmesh pivot. The entry is removed when the marker
	/// is invalid or the actor has arrived. Otherwise a GoToAction is added at Start, and this
	/// entry is re-evaluated later.
	/// </summary>
	public void GoToWaypointAction (PlayerAction newAction)
	{
		if (newAction.selectedObject.tag == "Character")
		{
			// A character's navmesh pivot is not walkable. It is replaced by the closest reachable
			// floor position around it, facing the character, through the shared
			// actorFloorWaypoint.
			if (newAction.selectedObject == newAction.selectedObject.GetComponent <Player_Properties>().actorNavMeshPivotPosRef)
			{
				List <Vector3> validFloorPositions = ToolsActors.GetActorClosestValidFloorPositions (newAction.selectedObject, newAction.selectedObject.position);

				playerProperties.actorFloorWaypoint.position = ToolsActors.GetClosestPathFromList (playerProperties.actorAgent, validFloorPositions);
				playerProperties.actorFloorWaypoint.LookAt (newAction.selectedObject);
				newAction.selectedObject = playerProperties.actorFloorWaypoint;
			}
		}


		SetGoToMarkerForSelectedTarget (newAction, newAction.selectedObject);


		// Alignment is measured against a point one unit along the marker's forward direction,
		// within ±5°.
		Vector3 lookPos = goToMarker.goToTransform.position + goToMarker.goToTransform.forward;
		bool isAligned = IsFacingTarget (lookPos, 5f, -5f);

		

		// Arrival counts only when at the destination. With AlignToWaypoint it also requires the
		// facing to be aligned; otherwise another GoToAction is added to turn or finish the
		// approach.
		if (goToMarker.isInvalid) 
		{
			RemoveFirstActionFromQueue();
			ToolsLogs.WriteActorLog (playerProperties.currentActorContent, "GoToWaypoint: Going to " + newAction.selectedObject.name + ", but it's no longer possible, so skipping it.");
		}
		else if ((goToMarker.atDestination && newAction.extraParameter != PlayerActionParameter.AlignToWaypoint) ||
			(goToMarker.atDestination && newAction.extraParameter == PlayerActionParameter.AlignToWaypoint && isAligned)) 
			{
			// Targets tagged Floor are logged as "floor pos"; any other target is logged by its
			// object name.
			string objectName = "floor pos";
			if (newAction.selectedObject.tag != "Floor") objectName = ToolsObject.GetObjectName (newAction.selectedObject, ToolsObject.NameType.LogLine);
			
			ToolsLogs.WriteActorLog (playerProperties.currentActorContent, "Arrived at waypoint: " + objectName + " - " + goToMarker.goToTransform.position.ToString ("F4"));
			RemoveFirstActionFromQueue();
		}	
		else 
		{
			ToolsActions.AddAction (playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
		}
	}
	
}
