/*
 * Runs an actor's interaction actions: being shot, flipping light switches, playing an audio
 * event, using the radio, searching another actor, unlocking and using containers, and waiting on
 * doors. Each *Action method takes a queued PlayerAction and either queues a prerequisite (GoTo,
 * AlignToTarget, LookAtTarget, GetOnKnees) with ActionAddType.Start, drops itself with
 * RemoveFirstActionFromQueue when there is nothing to do, or commits with SetActiveAction, sets
 * activeActionInteraction.activePlayerAction and usually fires the base-layer animator trigger.
 * The matching *Update methods check a completion condition (animation back at its end idle, audio
 * stopped, door settled) and then call EndActiveAction. The methods share goToMarker,
 * activeAction, currentPlayerIdle and currentPlayerIdleObject, and compare transform with
 * manager.actorPlayer, actorWife and actorCop to pick per-actor behaviour.
 */
using FMODUnity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public partial class Player_Interactions : MonoBehaviour
{
	#region ACTIONS

	// IS Shot METHODS	
	public void IsShotAction(Manager.GunShot gunShot, Bone_Properties.BoneObject hitBone, PlayerActionAnims parentActorAnim)
	{		
		// RAGDOLLS
		if (hitBone.boneType == Bone_Properties.BoneType.Head ||
			hitBone.boneType == Bone_Properties.BoneType.Torso ||
			((transform == manager.actorPlayer && gunShot.shooter == transform) ||
			( transform == manager.actorWife || activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)))
		{
			// Adds 3.0 for a head or torso hit, for the player shooting himself, for any shot on
			// the wife, and for any actor shot while StandingUp; the last two clauses are grouped
			// so that they count whatever bone was hit.
			playerProperties.damage = playerProperties.damage + 3.0f;
		}
		// COP has 2.5 DAMAGE
		else if (transform == manager.actorCop && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && (manager.actorCopProperties.isElectrocuted.state || manager.actorCopProperties.isHandcuffed.state))
		{
			// Only reachable for the cop hit somewhere other than head or torso while on the floor
			// and electrocuted or handcuffed. From 0 damage, one such hit leaves exactly 2.5,
			// which is not above 2.5, so the emotion-line check further down picks
			// afraidBeingShot02; a second hit reaches 5.0 and picks afraidBeingShot03.
			playerProperties.damage = playerProperties.damage + 2.5f;
		}
		else
		{
			// Every remaining case also adds 3.0, so the cop floor case is the only hit that adds
			// less.
			playerProperties.damage = playerProperties.damage + 3.0f;
		}

		// Kept on the properties so the log line at the end of this method can name the bone.
		playerProperties.hitBone = hitBone;

		// RAGDOLLS
		if (activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)
		{
			// A shot during StandingUp only sets the ragdoll flag; none of the queueing, animation
			// or line selection below runs, but the log still does.
			playerProperties.isRagdoll = true;
		}
		// NON-RAGDOLLS
		else
		{
			if (transform != manager.actorWife)
			{
				// The interrupted action goes through QueueActiveAction for every actor except the
				// wife.
				QueueActiveAction();
			}

			if (transform == manager.actorPlayer)
			{
				// Only the player's shot is recorded on the story object.
				manager.storyPlayer.gunShot = gunShot;
			}

			// The new active action is given the FireGunAction ID, while the state the animator
			// sees is set to GettingShot after the animation has been chosen.
			PlayerAction newAction = new PlayerAction();
			newAction.actionName = ActionID.FireGunAction;
			this.SetActiveAction(newAction);

			// IF STANDING
			if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing)
			{
				// A standing actor gets the handcuffed variant when cuffed, otherwise the fixed
				// variant 03, whatever bone was hit.
				if (playerProperties.isHandcuffed.state)
				{
					activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_Standing_Handcuffed;
				}
				else
				{
					activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_Standing_03;
				}
			}

			// IF ONTHEFLOOR ELECTROCUTED
			else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.OnTheFloorElectrocuted)
			{
				// An actor electrocuted on the floor gets a single animation, whatever bone was
				// hit.
				activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_OnTheFloor_Electrocuted;
			}

			// IF ONTHEFLOOR DEFAULT and UNCONSCIOUS
			else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.OnTheFloorDefault && playerProperties.isUnconscious.state)
			{
				// Unconscious on the default floor pose: the choice depends only on the handcuffs,
				// not on the bone.
				if (playerProperties.isHandcuffed.state)
				{
					activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Unconscious;
				}
				else
				{
					activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_OnTheFloor_Unconscious;
				}
			}

			// IF ONTHEFLOOR DEFAULT
			else
			{
				// ARM
				if (hitBone.boneType == Bone_Properties.BoneType.Arm)
				{
					// The arm and leg flags stay set on the properties after this shot, for code
					// that reads them later.
					playerProperties.isShotArm.state = true;
					activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Arm;
				}
				// LEG
				else if (hitBone.boneType == Bone_Properties.BoneType.Leg)
				{
					playerProperties.isShotLeg.state = true;
					activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Leg;
				}
				// HEAD
				else if (hitBone.boneType == Bone_Properties.BoneType.Head)
				{
					// Head and torso reactions are paired with the shooter's fire animation
					// variant. If parentActorAnim matches neither variant, activeActionAnim is
					// left holding its previous value.
					if (parentActorAnim == PlayerActionAnims.FireGun_OnTheFloor_Head_01)
					{
						activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Head_01;
					}
					else if (parentActorAnim == PlayerActionAnims.FireGun_OnTheFloor_Head_02)
					{
						activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Head_02;
					}
				}
				// TORSO
				else if (hitBone.boneType == Bone_Properties.BoneType.Torso)
				{
					if (parentActorAnim == PlayerActionAnims.FireGun_OnTheFloor_Torso_01)
					{
						activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Torso_01;
					}
					else if (parentActorAnim == PlayerActionAnims.FireGun_OnTheFloor_Torso_02)
					{
						activeActionInteraction.activeActionAnim = PlayerActionAnims.IsShot_OnTheFloor_Handcuffed_Torso_02;
					}
				}

				//Play Line
				if (!playerProperties.isUnconscious.state && (manager.actorCopProperties.isElectrocuted.total == 0.0f))
				{
					// BEging shot in the torso/head.
					if (hitBone.boneType == Bone_Properties.BoneType.Head || hitBone.boneType == Bone_Properties.BoneType.Torso)
					{
						// Lines play only while conscious and while the cop's electrocution total
						// is zero. Head or torso hits always give the fatal line; otherwise the
						// accumulated damage picks the line, with more than 2.5 choosing 03.
						playerProperties.PlayActorEmotionLine(ActorLineID.afraidBeingShotDead);
					}
					else if (playerProperties.damage > 2.5f)
					{
						playerProperties.PlayActorEmotionLine(ActorLineID.afraidBeingShot03);
					}
					else
					{
						playerProperties.PlayActorEmotionLine(ActorLineID.afraidBeingShot02);
					}
				}

			}

			// NON - RAGDOLL ACTION SET
			activeActionInteraction.activePlayerAction = PlayerActions.GettingShot;

			// NON - RAGDOLL ANIMATOR TRIGGER
			animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);	

			// Check if Player is already laying in a state where they would be unconsciious in that state.			
			AnimatorStateInfo state = animController.anim.GetCurrentAnimatorStateInfo(0);
			// Reads base layer 0. If the actor is already unconscious or resting in one of the
			// three listed floor idles, GettingShotAnimEvent is called here with 0 and then with
			// 1, in that order, instead of through the animation.
			if (playerProperties.isUnconscious.state ||
				(state.fullPathHash == manager.animationManager.onTheFloor_Handcuffed_Unconscious_Idle) ||
				(state.fullPathHash == manager.animationManager.onTheFloor_Electrocuted_Idle) ||
				(state.fullPathHash == manager.animationManager.onTheFloor_Unconscious_Idle))
				{
					GettingShotAnimEvent(0);
					GettingShotAnimEvent(1);
				}
		}

		//LOG
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Was shot in  " + ToolsObject.GetObjectName(playerProperties.hitBone.bone, ToolsObject.NameType.LogLine) + ".");
	}

	/// <summary>
	/// Waits until the animator reports the action animation's end idle state, then ends the
	/// action; the cop also gets the extra check below.
	/// </summary>
	void IsShotUpdate()
	{
		if (animController.IsEndActionAnimIdleState())
		{
			EndActiveAction();

			// EDGECASE: Cop while electrocuted, is shot in a head/torso hit. He drops to the floor. Then he is getting shot AGAIN, so at the end of the IsShotAction animation, extra damaged is ADDED
			// (isShot < stateToFloorUnconscious) so he comes back to the floor instantly after the IsShot action finishes.
			if (transform == manager.actorCop)
			{
				// All five nested tests must hold: the cop, a floor reference, the OnTheFloor
				// state, damage of at least 3.0 and handcuffs. For example, a cop at 2.5 damage
				// skips this, while one at 5.5 passes and is forced back into the handcuffed floor
				// idle when that state is current or next on layer 0.
				if (playerProperties.activeActorFloorRef != null)
				{
					if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
					{
						if (playerProperties.damage >= 3.0f)
						{
							if (playerProperties.isHandcuffed.state)
							{
								// Continue 'idle' state.
								if (animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == manager.animationManager.onTheFloor_Handcuffed_Idle || animController.anim.GetNextAnimatorStateInfo(0).fullPathHash == manager.animationManager.onTheFloor_Handcuffed_Idle)
								{
									// Checked against both the current and the next state, so a
									// transition already heading into the handcuffed idle also
									// counts.
									animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
								}
							}
						}
					}
				}
			}
		}
	}

	// UseSwitch METHODS
	public void UseSwitchAction(PlayerAction newAction)
	{
		// The component is fetched before the checks because both the state match and the busy
		// test below read it.
		Obj_Properties_Class switchProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

		// If Player DESTROYING SWITCH within the BEDROOM.
		if (transform != manager.actorPlayer)
		{
			// A non-player actor with no electrocutions so far drops any action aimed at the
			// bedroom switch without trying it.
			if (playerProperties.isElectrocuted.total == 0.0f)
			{
				if (newAction.selectedObject == manager.apartmentManager.switchBedroom.transform)
				{
					RemoveFirstActionFromQueue();
					return;
				}
			}
		}

		// IF CURRENT SWITCH STATE DOESN'T MATCH *************************************************************
		if ((newAction.extraParameter == PlayerActionParameter.Off && switchProperties.switchProperties.switchActive) ||
			(newAction.extraParameter == PlayerActionParameter.On && !switchProperties.switchProperties.switchActive))
		{
			// IF CURRENT ACTOR IS ELECTROCUTED (currently in a tween routine)
			if (playerProperties.currentHotspot.location == switchProperties.basicProperties.currentHotspot.location && playerProperties.LineOfSight(newAction.selectedObject)
				&&
				ToolsObject.GetObjectClosestAvailableStaticGoToPivot(transform, switchProperties) == null)
			{
				// Same hotspot and in sight, but no free static go-to pivot, counts as the switch
				// being occupied; the action is dropped and the actor reacts to the busy object
				// instead.
				RemoveFirstActionFromQueue();
				ReactToBusyStaticObject(newAction, newAction.selectedObject);
				return;
			}
			// If HANDCUFFED, CANT USE
			else if (playerProperties.isHandcuffed.state)
			{
				// A handcuffed actor drops the action; only the player gets the "can't do it right
				// now" reaction, other actors drop it silently.
				RemoveFirstActionFromQueue();

				if (transform == manager.actorPlayer)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, newAction.selectedObject, PlayerActionAnims.Reaction_CantDoItRightNowSet, ActionAddType.Start);	
				}																											  
			}
			// Using Switch
			else
			{
				// Set GoTo Marker For Selected Target
				SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

				// If SWITCH HAS BEEN FOUND
				if (this.goToMarker.atDestination)
				{
					// If ALIGNING NEEDED
					float angleDif = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
					// BROKEN
					if ((switchProperties.switchProperties.isBroken && (angleDif > 5.0f || angleDif < -5.0f))
						// Default
						|| (angleDif > 40.0f || angleDif < -40.0f ))
					{
						// A broken switch needs alignment within ±5°, a working one only within
						// ±40°. For example, a 20° offset operates a working switch at once but
						// first queues AlignToTarget for a broken one.
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
					}
					// READY, ACTOR ALIGNED PROPERLY /////////////////////////////////////////////////////
					else
					{
						// SNAP Actor to target
						ToolsActors.SnapActorToTransform(transform, goToMarker.goToTransform, true);

						// ELECTROCUTE ACTOR !!!!!!!
						if (newAction.extraParameter == PlayerActionParameter.On &&
							switchProperties.switchProperties.isBroken &&
							!switchProperties.switchProperties.isDisabled &&
							switchProperties.switchProperties.switchOnTotal == 1)
						{
							// Electrocution needs an On request on a broken, enabled switch whose
							// switchOnTotal is exactly 1. That count is raised only in
							// FlipSwitchAnimEvent when a working switch is turned on.
							ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.IsElectrocutedAction, newAction.extraParameter, newAction.selectedObject, ActionAddType.Start);
						}
						// READY TO OPERATE SWITCH
						else
						{
							// From here on the switch is operated: the action is committed and the
							// animator state is set before the animation is chosen.
							SetActiveAction(newAction);

							this.activeActionInteraction.activePlayerAction = PlayerActions.UsingSwitch;

							// ON
							if (newAction.extraParameter == PlayerActionParameter.On)
							{
								if (switchProperties.switchProperties.isBroken && !switchProperties.switchProperties.isDisabled)
								{
									if (playerProperties.currentActorContent.actor == Manager.Actors.Player)
									{
										// Once any electrocution is on record (of the player, the
										// wife or the cop), the player uses the plain on
										// animation; before that, the first try grants the
										// usedSwitchOnce knowledge and plays one of three spark
										// animations with the intro conversation.
										if (manager.storyPlayer.electrocutedHimself.total > 0 ||
											manager.storyPlayer.electrocutedWife.total > 0 ||
											manager.storyPlayer.electrocutedCop.total > 0)
										{
											activeActionInteraction.activeActionAnim = PlayerActionAnims.UseSwitchOn;
										}
										else
										{
											manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.usedSwitchOnce);
											List<int> possibleActions = new List<int>();
											possibleActions.Add((int)PlayerActionAnims.UseSwitchSparks_01);
											possibleActions.Add((int)PlayerActionAnims.UseSwitchSparks_02);
											possibleActions.Add((int)PlayerActionAnims.UseSwitchSparks_03);
											// The integer overload of Random.Range excludes its
											// upper bound, so the index is 0, 1 or 2.
											activeActionInteraction.activeActionAnim = (PlayerActionAnims)possibleActions[UnityEngine.Random.Range(0, possibleActions.Count)];
											StartAnimationConversation(activeAction, manager.dialogManager.reactSwitchSparksIntroConversation);
										}
									}
									// NON-Player Actors
									else
									{
										// The wife and the cop each have one fixed spark animation
										// and conversation; any other actor keeps its previous
										// animation value.
										if (playerProperties.currentActorContent.actor == Manager.Actors.Wife)
										{
											activeActionInteraction.activeActionAnim = PlayerActionAnims.UseSwitchSpark_Wife;
											StartAnimationConversation(activeAction, manager.dialogManager.wifeReactToLightswitchIntro);
										}
										else if (playerProperties.currentActorContent.actor == Manager.Actors.Cop)
										{
											activeActionInteraction.activeActionAnim = PlayerActionAnims.UseSwitchSpark_Cop;

											StartAnimationConversation(activeAction, manager.dialogManager.copReactToLightswitchIntro);
										}
									}
								}
								// IF SWITCH IS NOT BROKEN
								else
								{
									// A working or disabled switch always uses the plain on
									// animation.
									activeActionInteraction.activeActionAnim = PlayerActionAnims.UseSwitchOn;
								}
							}
							// OFF
							else if (newAction.extraParameter == PlayerActionParameter.Off)
							{
								activeActionInteraction.activeActionAnim = PlayerActionAnims.UseSwitchOff;
							}

							// One trigger serves whichever on or off animation was chosen above.
							animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
						}
					}
				}
				// SWITCH NOT FOUND
				else
				{
					// Queued at the start so the walk runs before this switch action is tried
					// again.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
				}
			}
		}
		// IF ALREADY MATCHES SWITCH STATE.
		else
		{
			// The switch is already in the requested state, so the action is dropped without
			// moving.
			RemoveFirstActionFromQueue();
		}
	}

	/// <summary>
	/// Logs the toggle and vibrates the controller for the player only, then changes the switch
	/// state according to extraParameter.
	/// </summary>
	public void FlipSwitchAnimEvent(Transform selectedSwitch, PlayerActionParameter extraParameter)
	{
		//LOG
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Turned the " + ToolsObject.GetObjectName(selectedSwitch, ToolsObject.NameType.LogLine) + " " + extraParameter.ToString() + ".");

		if (playerProperties.actor == Manager.Actors.Player)
		{
			manager.inputManager.VibrateController(RenmeVia.Vibration.VibrationEventType.LightSwitch_Toggle);
		}


		Obj_Properties_Class switchProperties = selectedSwitch.GetComponent<Obj_Properties_Class>();

		// Switch On (Non-Broken)
		if (extraParameter == PlayerActionParameter.On && !switchProperties.switchProperties.switchActive)
		{
			// A broken switch never goes straight to on. If disabled it is forced off; otherwise
			// the TurnBrokenSwitchOn coroutine runs on this actor with the actor's transform.
			if (switchProperties.switchProperties.isBroken)
			{
				if (switchProperties.switchProperties.isDisabled)
				{
					switchProperties.UpdateSwitchState(false, Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions);
				}
				else
				{
					StartCoroutine(switchProperties.TurnBrokenSwitchOn(transform));
				}
			}
			else
			{
				// Only a working switch turned on raises switchOnTotal, the count UseSwitchAction
				// compares with 1 to decide on electrocution.
				switchProperties.UpdateSwitchState(true, Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions);
				switchProperties.switchProperties.switchOnTotal++;
			}
		}

		// Switch Off
		else if (extraParameter == PlayerActionParameter.Off && switchProperties.switchProperties.switchActive)
		{
			// Off changes state only when the switch is active; when no branch applies, the switch
			// is left alone but lastSwitchUser below is still updated.
			switchProperties.UpdateSwitchState(false, Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions);
		}

		// Recorded even when the requested state already matched.
		switchProperties.switchProperties.lastSwitchUser = transform;
	}

	// PLAYAUDIO METHODS
	public void PlayAudioAction(PlayerAction newAction)
	{
		// A walking actor first gets StopGoToAction queued at the start; on this call the audio is
		// not started and the action is not made active.
		if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
		{
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
		}
		else 
		{
			// STOP AUDIO if already playing and ACTOR is not synced
			ToolsAudio.StopAudioEvent(playAudioActionEventInstance, true);


			// Play audio
			playAudioActionEventInstance = manager.sfxInteractions.PlayOneShotWorldEventInstance(newAction.selectedAudioEvent, newAction.selectedObject.gameObject, AudioObjecType.SfxWorld);

			// Any earlier instance is stopped and replaced before logging, so one actor tracks a
			// single playAudioActionEventInstance at a time.
			ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Playing Audio '" + newAction.selectedAudioEvent.ToString() + "' from " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine)); ;

			SetActiveAction(newAction);

			// PlayAudioUpdate checks the instance stored above.
			activeActionInteraction.activePlayerAction = PlayerActions.PlayingAudio;
		}
	}

	/// <summary>
	/// Ends the action only when the FMOD instance is unpaused and STOPPED; a paused instance keeps
	/// the action active however long it stays paused.
	/// </summary>
	void PlayAudioUpdate()
	{
			FMOD.Studio.PLAYBACK_STATE playbackState;
			playAudioActionEventInstance.eventInstance.getPlaybackState(out playbackState);

			bool paused;
			playAudioActionEventInstance.eventInstance.getPaused(out paused);

			if (!paused)
			{
			if (playbackState == FMOD.Studio.PLAYBACK_STATE.STOPPED)
			{
					EndActiveAction();
			}
		}
	}

	/// <summary>
	/// Stops the stored instance; the true argument is passed through to ToolsAudio.StopAudioEvent.
	/// </summary>
	void StopPlayAudioImmediately()
	{
		ToolsAudio.StopAudioEvent(playAudioActionEventInstance, true);
	}

	// UseRadio METHODS
	public void UseRadioAction(PlayerAction newAction)
	{
		// The radio is used only when the request differs from audioProperties.isPlaying: Play
		// while silent or Stop while playing.
		Obj_Properties_Class switchProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

		// STARTING RADIO
		if ((newAction.extraParameter == PlayerActionParameter.Play && !switchProperties.audioProperties.isPlaying)
			||
			// STOPPING RADIO
			(newAction.extraParameter == PlayerActionParameter.Stop && switchProperties.audioProperties.isPlaying))
		{
			// Set GoTo Marker For Selected Target
			SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

			// SWITCH FOUND
			if (this.goToMarker.atDestination)
			{
				// ALIGN
				float angleDif = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
				// The bounds are strict, so an offset of exactly 5° still queues AlignToTarget.
				if (angleDif < 5.0f && angleDif > -5.0f)
				{
					// If HANDCUFFED
					if (playerProperties.isHandcuffed.state)
					{
						// The handcuff test runs only after arriving and aligning, so a cuffed
						// actor walks and turns first, then drops the action and says the
						// cut-handcuffs thought.
						RemoveFirstActionFromQueue();
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionCutHandcuffsFirst, ActionAddType.Start);
					}
					else
					{
						SetActiveAction(newAction);

						// SET ACTION
						this.activeActionInteraction.activePlayerAction = PlayerActions.GenericAction;

						// ON
						if (newAction.extraParameter == PlayerActionParameter.Play)
						{
							this.activeActionInteraction.activeActionAnim = PlayerActionAnims.UseRadio;
						}
						// OFF
						else if (newAction.extraParameter == PlayerActionParameter.Stop)
						{
							// Play and Stop both use the UseRadio animation.
							this.activeActionInteraction.activeActionAnim = PlayerActionAnims.UseRadio;
						}


						// Fired only on the aligned, uncuffed path, after the animation has been
						// chosen.
						animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
					}
				}
				else
				{
					// Queued at the start so the radio action is retried once aligned.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
				}
			}
			// SWITCH NOT FOUND.
			else
			{
				// Not yet at the go-to marker, so a GoTo toward the radio is queued at the start.
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
			}
		}
		// RADIO ALREADY ON/OFF, REMOVE FROM QUEUE.
		else
		{
			// The radio already matches the request, so the action is dropped.
			RemoveFirstActionFromQueue();
		}
	}

	// SearchActor METHODS
	public void SearchActorAction(PlayerAction newAction)
	{
		// Set GoTo Marker For Selected Target
		SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

		// The steps run in order across retries: GoTo the actor, LookAtTarget until within ±25°,
		// get on the knees if GetOnTheKneesToTalk asks for it, then start searching.
		if (this.goToMarker.atDestination)
		{

			// Look At actor
			if (IsFacingTarget(ToolsObject.GetLookAtTargetStaticPos(transform, newAction.selectedObject), 25.0f, -25.0f))
			{
				// Called once the actor is facing the target, before the kneeling check.
				EndBlockActorActions();

				// NOT ON KNEES YET
				if (!GetOnTheKneesToTalk(newAction.selectedObject, null))
				{
					// LOG
					ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Start to search actor " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ".");

					// Searching is held as an idle (SearchingActor plus the target object) rather
					// than an animation; StopSearchActorAction reads that object back for its log.
					SetActiveAction(newAction);

					currentPlayerIdle = PlayerActionIdles.SearchingActor;
					currentPlayerIdleObject = newAction.selectedObject;

					if (transform == manager.actorPlayer)
					{
						// Set Camera Target
						manager.cameraController.searchActorCamTargetActor = newAction.selectedObject;
						// Only the player switches to the search camera, aimed at the searched
						// actor.
						manager.cameraController.EnableSelectedCam(manager.cameraController.searchActorCam);
					}
				}
				// GET DOWN ON KNEES TO TALK TO
				else
				{
					// Queued at the start so searching resumes after kneeling.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GetOnKneesAction, newAction.selectedObject, ActionAddType.Start);
				}
			}
			// LOOK AT
			else
			{
				// Not yet facing the target within ±25°, so LookAtTarget is queued at the start.
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.selectedObject, ActionAddType.Start);
			}
		}
		// GOTO ACTOR
		else
		{
			// Not yet at the go-to marker, so a GoTo toward the actor is queued at the start.
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
		}
	}

	// STOP SEARCHING ACTOR
	public void StopSearchActorAction()
	{
		//LOG
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stopped searching " + ToolsObject.GetObjectName(currentPlayerIdleObject, ToolsObject.NameType.LogLine));

		// Stop Animations
		this.activeActionInteraction.activePlayerAction = PlayerActions.StopSearchActor;
		this.activeActionInteraction.activePlayerAction = PlayerActions.Idle;

		// Reset Camera Target
		if (transform == manager.actorPlayer)
		{
			// The player's camera and drag or mouse state are reset to the main view.
			manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
			playerNavigation.DragSelectedObjectResetPosition();
			playerNavigation.ResetMouseClick();
		}

		// Stand back up
		if (currentOnKneesActor != null)
		{
			// Standing up is queued only when the actor knelt for this search.
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, ActionAddType.Start);
		}

		// Reset Action For Next Loop
		this.ResetPlayerActionIdle();

	}

	// UnlockContainer METHODS
	public void UnlockContainerAction(PlayerAction newAction)
	{
		// The door, switch and container methods all name their Obj_Properties_Class component
		// switchProperties.
		Obj_Properties_Class switchProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

		// Set GoTo Marker For Selected Target
		SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

		// Container FOUND
		if (this.goToMarker.atDestination)
		{
			float angleDif = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
			// The same strict ±5° bounds as the radio: exactly 5° still queues alignment.
			if (angleDif < 5.0f && angleDif > -5.0f)
			{
				// If LOCKED
				if (switchProperties.containerProperties.isLocked)
				{
					// Only a locked container commits the action; an unlocked one is dropped from
					// the queue at arrival.
					SetActiveAction(newAction);

					// SET ACTION
					this.activeActionInteraction.activePlayerAction = PlayerActions.UnlockContainer;
					// Writes the object name and the layer 0 animator state to the Unity console,
					// on top of the actor log below.
					Debug.Log("UnlockContainerAction() " + switchProperties.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + animController.DebugAnimState(0));

					// LOG
					ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Unlocking the container " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine));

					// ANIM BINDING
					SetContainerIDAnim(newAction.selectedObject);
				}
				// Remove Action From Queue
				else
				{
					// The container is already unlocked, so the action is dropped.
					RemoveFirstActionFromQueue();
				}
			}
			// ALIGN
			else
			{
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
			}
		}
		// CONTAINER NOT FOUND.
		else
		{
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
		}
	}


	#region Unlockcontainer PRIVATE METHODS
	/// <summary>
	/// Checks whether the unlock animation has reached its end idle before ending the action.
	/// </summary>
	void UnlockContainerUpdate()
	{
		if (animController.IsEndActionAnimIdleState())
		{
			// The target and interaction are captured before EndActiveAction, so the code after it
			// uses those of the finished unlock.
			Transform savedAction = activeAction.selectedObject;
			PlayerActions interactionSwitch = activeActionInteraction.activePlayerAction;
			EndActiveAction();

			// Only a finished UnlockContainer moves on to the UsingContainer idle (and, for the
			// player, the container's detail camera); any other action state at that point, such
			// as CancelUnlockContainer, skips both.
			if (interactionSwitch == PlayerActions.UnlockContainer)
			{
				currentPlayerIdleObject = savedAction;
				this.currentPlayerIdle = PlayerActionIdles.UsingContainer;

				if (transform == manager.actorPlayer)
				{
					manager.cameraController.EnableSelectedCam(savedAction.GetComponent<Obj_Properties_Class>().basicProperties.detailCam);
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Reads activeAction.selectedObject, so it relies on the unlock action still being active.
	/// </summary>
	public void CancelUnlockContainer()
	{
		Obj_Properties_Class switchProperties = activeAction.selectedObject.GetComponent<Obj_Properties_Class>();

		// Switching the action state before firing the trigger gives the animator the cancel state
		// rather than the unlock.
		this.activeActionInteraction.activePlayerAction = PlayerActions.CancelUnlockContainer;

		// Fire Animator
		animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);

		Debug.Log("StoppedUnlockingContainer(" + transform.name +") " + switchProperties.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + animController.DebugAnimState(0));

		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stopped Unlocking container " + ToolsObject.GetObjectName(activeAction.selectedObject, ToolsObject.NameType.LogLine));
	}

	// UseContainer METHODS
	public void UseContainerAction(PlayerAction newAction)
	{
		Obj_Properties_Class switchProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

		// A missing parameter logs an error and returns without removing the action from the
		// queue.
		if (newAction.extraParameter == PlayerActionParameter.Default)
		{
			Utilities.LogError(transform.name + " UseContainerAction() doesn't have a extraParameter assigned! (skipping action)");
			return;
		}

		// EXIT CONTAINER
		if (newAction.extraParameter == PlayerActionParameter.Exit && switchProperties.containerProperties.currentUser == transform)
		{
			// Exit is honoured only for the container's current user; an Exit from anyone else is
			// not Enter either, so it ends in the final branch and is dropped.
			SetActiveAction(newAction);

			this.StopUsingContainer();
		}
		// ENTER CONTAINER
		else if (newAction.extraParameter == PlayerActionParameter.Enter)
		{
			// Set GoTo Marker For Selected Target
			SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

			// Container FOUND
			if (this.goToMarker.atDestination)
			{
				// If HANDCUFFED and UNLOCK, reject
				if (playerProperties.isHandcuffed.state)
				{
					// Checked on arrival, before alignment: a cuffed actor drops the action and
					// says the cut-handcuffs thought.
					RemoveFirstActionFromQueue();
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionCutHandcuffsFirst, ActionAddType.Start);
					return;
				}

				float angleDif = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
				if (angleDif < 5.0f && angleDif > -5.0f)
				{
					// If UNLOCK, react
					if (newAction.extraParameter == PlayerActionParameter.Enter && switchProperties.containerProperties.isLocked)
					{
						// Error Report
						Utilities.LogError("Trying to Unlock a container directly! Actor script SHOULD account for this!");
					}
					// READY TO INTERACT WITH CONTAINER  
					// OPEN CONTAINER
					else
					{
						currentPlayerIdleObject = newAction.selectedObject;
						// The container opens before the action is committed, and
						// currentPlayerIdleObject is set first because StopUsingContainer reads it
						// later.
						switchProperties.containerProperties.OpenContainer(transform, switchProperties, manager.sfxInteractions);

						SetActiveAction(newAction);

						// SET ACTION
						this.currentPlayerIdle = PlayerActionIdles.UsingContainer;
						this.activeActionInteraction.activePlayerAction = PlayerActions.OpeningContainer;

						// Keys in the plant
						if (transform == manager.actorPlayer)
						{
							if (switchProperties.baseDescription.objectID == ObjectID.Plant)
							{
								// The player opening the plant sets the found-keys tutorial flag.
								manager.storyPlayer.tutorial_FoundKeys.state = true;
							}
						}

						// LOG
						ToolsLogs.WriteActorLog(playerProperties.currentActorContent, newAction.extraParameter.ToString() + " container " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine));

						// ANIM BINDING
						SetContainerIDAnim(newAction.selectedObject);
					}
				}
				// ALIGN
				else
				{
					// Not yet aligned within ±5°, so AlignToTarget is queued at the start.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
				}
			}
			// CONTAINER NOT FOUND.
			else
			{
				// Not yet at the go-to marker, so a GoTo toward the container is queued at the
				// start.
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
			}
		}
		// CONTAINER STATE DOESNT MATCH ACTION
		else
		{
			// Neither Enter nor a valid Exit, so the action is dropped.
			RemoveFirstActionFromQueue();
		}
	}

	/// <summary>
	/// Picks an integer for the animator from the object type, and for ventilation grids from the
	/// room too. For example, a grid in the Kitchen gives 12 and a Drawer gives 50. Any other
	/// object type, or a grid in any other room, leaves 0.
	/// </summary>
	public void SetContainerIDAnim(Transform selectedObject)
	{
		Obj_Properties_Class switchProperties = selectedObject.GetComponent<Obj_Properties_Class>();
		Manager.currentLocation location = switchProperties.basicProperties.currentHotspot.location;
		int containerIDNumber = 0;

		switch (switchProperties.baseDescription.objectID)
		{
			case (ObjectID.VentilationGrid):
				if (location == Manager.currentLocation.Hallway)
				{
					containerIDNumber = 10;
				}
				else if (location == Manager.currentLocation.Bedroom)
				{
					containerIDNumber = 11;
				}
				else if (location == Manager.currentLocation.Kitchen)
				{
					containerIDNumber = 12;
				}
				break;
			case (ObjectID.Fridge):
				containerIDNumber = 20;
				break;
			case (ObjectID.MedicineCabinet):
				containerIDNumber = 30;
				break;
			case (ObjectID.ToiletSeat):
				containerIDNumber = 40;
				break;
			case (ObjectID.Drawer):
				containerIDNumber = 50;
				break;
		}

		// The integer is written before the trigger, so the transition the trigger starts can read
		// the current value.
		animController.anim.SetInteger("containerID", containerIDNumber);
		animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
	}

	#region StopUsingContainer

	/// <summary>
	/// Closes the container the actor is using. If the opening animation is still early it is
	/// reversed; otherwise the closing animation runs and the container is closed visually.
	/// </summary>
	public void StopUsingContainer()
	{
		Obj_Properties_Class switchProperties = currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();
		// The catalog entry for the current layer 0 state supplies the exit time used in the test
		// below.
		Animation_Manager.AnimationStateCatalog stateCatalog = manager.animationManager.GetAnimStateCatalogFromHash(animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash);

		// REVERSE the opening anim if it hasn't reached its exit time yet
		if (activeActionInteraction.activePlayerAction == PlayerActions.OpeningContainer &&
			animController.anim.GetCurrentAnimatorStateInfo(0).normalizedTime < stateCatalog.transitionExitTime - 0.05f)
		{
			// The opening action is captured before the state becomes ClosingContainer, because
			// SetReverserAnimTrigger is given the action being reversed. For example, with
			// exitTime 0.6, normalizedTime 0.4 reverses the animation, while 0.58 is not below
			// 0.55 and takes the normal close.
			PlayerActions reversedAction = activeActionInteraction.activePlayerAction;
			// On the reversing path CloseContainer is not called here; the action ID is reset to
			// UseContainerAction.
			activeAction.actionName = ActionID.UseContainerAction;
			this.activeActionInteraction.activePlayerAction = PlayerActions.ClosingContainer;
			Debug.Log("StopUsingContainer(): SetReverserAnimTrigger() NormalizedTime: " + animController.currentAnimBaseState.normalizedTime + " exitTime: " + stateCatalog.transitionExitTime);
			animController.SetReverserAnimTrigger(reversedAction);
		}
		else
		{
			// BLOCK INTERACTION
			this.activeActionInteraction.activePlayerAction = PlayerActions.ClosingContainer;

			// ANIM
			SetContainerIDAnim(currentPlayerIdleObject);

			// VISUAL
			switchProperties.containerProperties.CloseContainer(manager.storyPlayer.isRestarting.state, manager.sfxInteractions);
		}

		// LOG
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Closed container " + ToolsObject.GetObjectName(currentPlayerIdleObject, ToolsObject.NameType.LogLine));

		// Reset 
		ResetPlayerActionIdle();

		// After ResetPlayerActionIdle, the player's cursor is placed over the closed container and
		// the camera returns to the main view.
		if (transform == manager.actorPlayer)
		{
			PlaceCursorOverObject(switchProperties);
			manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
		}
	}
	#endregion

	#region WaitPassby
	/// <summary>
	/// Sets the WaitForDoorToMove state, which WaitForDoorToMoveUpdate checks until the door
	/// finishes moving.
	/// </summary>
	public void WaitForDoorToMoveAction(PlayerAction newAction)
	{
		Obj_Properties_Class switchProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Waiting for " + switchProperties.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + " to finish " + switchProperties.doorProperties.doorState.ToString() + ".");

		SetActiveAction(newAction);

		// SET ACTION
		this.activeActionInteraction.activePlayerAction = PlayerActions.WaitForDoorToMove;
	}

	/// <summary>
	/// The door counts as finished in either resting state, Open or Closed.
	/// </summary>
	public void WaitForDoorToMoveUpdate()
	{
		Obj_Properties_Class switchProperties = activeAction.selectedObject.GetComponent<Obj_Properties_Class>();

		// RESUME ACTIONS ONCE WAITPASSBY IS OPEN OR CLOSED
		if (switchProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Open || switchProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
		{
			EndActiveAction();
		}
	}

	/// <summary>
	/// The branches are checked in order: the player on the idle task, then the wife, then the cop
	/// blocked by the player, and only after those does any actor look at the door and wait.
	/// </summary>
	public void WaitForDoorAction(PlayerAction newAction)
	{
		Obj_Properties_Class switchProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();
		
		Transform closestDoorTrigger = switchProperties.doorProperties.GetClosestDoorTriggerToPos(transform.position);

		// PLAYER THOUGHT THAT THIS DOOR WAS BUSY (Stops from reporting it was busy mulitple times)
		if (transform == manager.actorPlayer && playerProperties.currentActorContent.currentTask == playerProperties.currentActorContent.IdleTask)
		{
			// The target is saved before ClearActionQueue empties the whole queue, then a single
			// door-busy thought is queued.
			Transform playerAction = newAction.selectedObject;
			ClearActionQueue();
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, playerAction, ActorLineID.doorObjectBusy);
		}
		else if (transform == manager.actorWife)
		{
			// The wife drops the action and records the busy trigger and door on her story object.
			RemoveFirstActionFromQueue();
			manager.storyWife.currentBusyDoorTrigger = closestDoorTrigger;
			manager.storyWife.currentBusyDoorProperties = switchProperties;
		}
		else if (transform == manager.actorCop && ToolsActors.FindActorsAtSelectedPos(transform, manager.allActiveSceneActors, closestDoorTrigger.position) == manager.actorPlayer)
		{
			// The cop records the trigger only when the actor found at that trigger is the player;
			// the action is neither removed nor made active here.
			manager.storyCop.currentBusyDoorTrigger = closestDoorTrigger;
		}
		// LOOK AT
		else if (IsFacingTarget(newAction.selectedObject, 5.0f, -5.0f))
		{
			// FIND CLOSEST DOOR TRIGGER TO THE PLAYER
			goToMarker.goToTransform.position = switchProperties.doorProperties.GetClosestDoorTriggerToPos(transform.position).position;

			// LOG
			ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Waiting for " + switchProperties.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + "[" + switchProperties.doorProperties.doorState.ToString() + "] to be available.");

			SetActiveAction(newAction);

			// SET ACTION
			this.activeActionInteraction.activePlayerAction = PlayerActions.WaitForDoor;
		}
		// LOOK AT
		else
		{
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.selectedObject, ActionAddType.Start);
		}
	}

	/// <summary>
	/// Ends the wait only when the door is Open or Closed and no actor stands at the trigger
	/// position stored in goToMarker.
	/// </summary>
	public void WaitForDoorUpdate()
	{
		Obj_Properties_Class switchProperties = activeAction.selectedObject.GetComponent<Obj_Properties_Class>();

		// RESUME ACTIONS ONCE WAIT IS OVER 
		if (switchProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Open || switchProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
		{
			if (ToolsActors.FindActorsAtSelectedPos(transform, manager.allActiveSceneActors, goToMarker.goToTransform.position) == null)
			{
				// Log
				ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "WaitForDoorUpdate(): " + switchProperties.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + " is now available [" + switchProperties.doorProperties.doorState.ToString() + "], resuming actions!");

				EndActiveAction();
			}
		}
	}
	#endregion WaitPassby
	#endregion
}
