/*
 * Door, lock, beat-up and handcuff actions for an actor, run from that actor's action queue. Each
 * action handler checks the current state again on every call. If a precondition is missing, such
 * as not being at the spot, not aligned or the door not closed, it adds the needed action (go-to,
 * align, look-at, face-each-other, close door) at the start of the queue and leaves its own action
 * there. If the action can no longer apply, it drops it with RemoveFirstActionFromQueue. On
 * success it calls SetActiveAction, picks a PlayerActionAnims value, optionally updates the door
 * or target, and fires the base-layer animator trigger; the matching *Update method then ends the
 * active action once the animator is back in the end idle state.
 */
using UnityEngine;

public partial class Player_Interactions : MonoBehaviour {
	#region ACTIONS[DOORS]
	/// <summary>
	/// Opens, closes, unlocks-by-hand or breaks the selected door according to
	/// newAction.extraParameter. The actor first has to reach the door's go-to marker and be within
	/// 5 degrees of it. The animation depends on the door type (sliding or hinged), which trigger
	/// is nearer the actor (entry gives the In variants, exit the Out variants), and whether the
	/// actor is handcuffed.
	/// </summary>
	public void UseDoorAction(PlayerAction newAction) {
		Obj_Properties_Class selectedDoorProperties	= newAction.selectedObject.GetComponent<Obj_Properties_Class>();
		Transform			closestTriggerPos		= selectedDoorProperties.doorProperties.GetClosestDoorTriggerToPos(transform.position);
		// The flat facing angle toward the door's moving part is negated. For example, a raw angle
		// of -30 becomes 30, which later selects the DoorLockedIn animations (angle > 0); a raw 30
		// becomes -30 and selects DoorLockedOut.
		float				angleFacingDoorMove		= ToolsObject.GetFlatFacingAngle(transform, selectedDoorProperties.doorProperties.doorMoveTransform.position);
		angleFacingDoorMove			= -angleFacingDoorMove;
		// If the door is already in the requested state (or the request is otherwise not valid for
		// it), the action is dropped at the bottom of the method without moving.
		if(selectedDoorProperties.doorProperties.DoorStateIsValid(newAction.extraParameter)) {
			SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);
			if(goToMarker.atDestination) {
				// Door state is checked again on arrival, because it may have changed while the
				// actor was walking; if it is no longer valid, the action is dropped.
				if(selectedDoorProperties.doorProperties.DoorStateIsValid(newAction.extraParameter)) {
					// Is Actor Inside.
					bool isActorInsideMoveArea = false;
					if(ToolsScenes.activeSceneType == SceneType.Apartment) {
						if(selectedDoorProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Open) {
							if(selectedDoorProperties.doorProperties.location == Manager.currentLocation.Kitchen && manager.actorWifeProperties.isUnconscious.state == false) {
								if(manager.actorWifeProperties.currentPlayerState == Player_Properties.PlayerStates.Idle || manager.actorWifeProperties.currentPlayerState == Player_Properties.PlayerStates.Moving) {
									if(selectedDoorProperties.doorProperties.IsActorInsideDoorMoveArea(manager.actorWife)) {
										isActorInsideMoveArea = true;
									}
								}
							}
						}
					}
					if(transform == manager.actorPlayer) {
						// && binds tighter than ||, so the player gives up either when another
						// actor is using the door or when the wife is inside the move area,
						// whichever door user is set.
						if(selectedDoorProperties.doorProperties.currentDoorUser != null && selectedDoorProperties.doorProperties.currentDoorUser != transform || isActorInsideMoveArea == true) {
							RemoveFirstActionFromQueue();
							return;
						}
					}
					float angleAlign = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
					// Alignment window is strictly between -5 and 5 degrees. For example, 4.9
					// passes; 5 or -6 adds an AlignToTargetAction ahead of this one instead.
					if(angleAlign < 5 && angleAlign > -5) {
						// Special case for the idle player hidden in the closet, with the closet
						// door closed and the main camera active. The whole queue is cleared and
						// the closet camera is switched on, so the door is not opened.
						if(transform == manager.actorPlayer && manager.actorPlayerProperties.currentActorContent.currentTask == manager.actorPlayerProperties.currentActorContent.IdleTask && manager.storyPlayer.hiddenInCloset.state == true && selectedDoorProperties == manager.apartmentManager.doorCloset && selectedDoorProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed && manager.cameraController.currentActiveCam == manager.cameraController.mainCam) {
							ClearActionQueue();
							manager.apartmentManager.SetClosetCameraState(true);
							return;
						}
						if(newAction.extraParameter == PlayerActionParameter.Close && selectedDoorProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Open) {
							SetActiveAction(newAction);
							activeActionInteraction.activePlayerAction = PlayerActions.UsingDoor;
							if(selectedDoorProperties.doorProperties.isSlidingDoor) {
								if(closestTriggerPos == selectedDoorProperties.doorProperties.triggerEntry) {
									if(playerProperties.isHandcuffed.state) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorSlideCloseIn_Handcuffed;
									} else {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorSlideCloseIn;
									}
								} else {
									if(playerProperties.isHandcuffed.state) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorSlideCloseOut_Handcuffed;
									} else {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorSlideCloseOut;
									}
								}
							} else {
								if(closestTriggerPos == selectedDoorProperties.doorProperties.triggerEntry) {
									if(playerProperties.isHandcuffed.state) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorCloseIn_Handcuffed;
									} else {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorCloseIn;
									}
								} else {
									if(playerProperties.isHandcuffed.state) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorCloseOut_Handcuffed;
									} else {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorCloseOut;
									}
								}
							}
							// The door is given the same animation the actor plays, so the door's
							// motion can follow the actor's clip.
							selectedDoorProperties.doorProperties.SetDoorState(PlayerActionParameter.Close, activeActionInteraction.activeActionAnim, transform, selectedDoorProperties, manager.sfxInteractions);
							animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
							return;
						} else if(newAction.extraParameter == PlayerActionParameter.Open && selectedDoorProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed) {
							// A locked door that is not broken cannot simply be opened. The player
							// either queues the bolt lock or plays a "locked" attempt, and other
							// actors use the bolt lock, the key lock or hit the locked door.
							if(selectedDoorProperties.doorProperties.isLocked == true && selectedDoorProperties.doorProperties.isBroken == false) {
								if(transform == manager.actorPlayer) {
									// At the front-door hotspot, while the player is running a
									// non-idle task, the bolt lock is added ahead so the door gets
									// unlocked first. Otherwise the player only plays the
									// rattle-a-locked-door animation and the door is set to the
									// Locked parameter.
									if(playerProperties.currentHotspot.location == Manager.currentLocation.Front_Door && manager.actorPlayerProperties.currentActorContent.currentTask != manager.actorPlayerProperties.currentActorContent.IdleTask) {
										ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Open, selectedDoorProperties.doorProperties.doorLockObject.transform, ActionAddType.Start);
									} else {
										SetActiveAction(newAction);
										activeActionInteraction.activePlayerAction = PlayerActions.UsingDoor; 
										if(angleFacingDoorMove > 0) {
											if(playerProperties.isHandcuffed.state) {
												activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorLockedIn_Handcuffed;
											} else {
												activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorLockedIn;
											}
										} else {
											if(playerProperties.isHandcuffed.state) {
												activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorLockedOut_Handcuffed;
											} else {
												activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorLockedOut;
											}
										}
										selectedDoorProperties.doorProperties.SetDoorState(PlayerActionParameter.Locked, activeActionInteraction.activeActionAnim, transform, selectedDoorProperties, manager.sfxInteractions);
										animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
									}
								} else {
									// Double check that the anim start position is the same as the key locker, adding the Use Bolt Lock.
									if(selectedDoorProperties.doorProperties.doorLockObject.basicProperties.staticPivotList[0].position == goToMarker.goToTransform.position) {
										ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Open, selectedDoorProperties.doorProperties.doorLockObject.transform, ActionAddType.Start);
									} else {
										// Actor locked on the outside, use the key lock.
										if(ToolsScenes.activeSceneType == SceneType.Apartment && transform == manager.actorWife && selectedDoorProperties == manager.apartmentManager.doorFront && playerProperties.isInsideApartment.state == false && playerProperties.currentActorContent.currentStory == manager.storyWife.ReturnToApartmentStory) {
											RemoveFirstActionFromQueue();
											ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseKeyLockAction, newAction.selectedObject, ActionAddType.Start);
										} else {
											RemoveFirstActionFromQueue();
											playerProperties.HitLockedDoor(selectedDoorProperties);
										}
									}
								}
							} else {
								SetActiveAction(newAction);
								activeActionInteraction.activePlayerAction = PlayerActions.UsingDoor; 
								if(selectedDoorProperties.doorProperties.isSlidingDoor) {
									if(closestTriggerPos == selectedDoorProperties.doorProperties.triggerEntry) {
										if(playerProperties.isHandcuffed.state) {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorSlideOpenIn_Handcuffed;
										} else {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorSlideOpenIn;
										}
									} else {
										if(playerProperties.isHandcuffed.state) {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorSlideOpenOut_Handcuffed;
										} else {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorSlideOpenOut;
										}
									}
								} else {
									// Using Door on Cop Search vs walking through:
									if(globalActions.Count == 0 || playerProperties.isHandcuffed.state || (transform == manager.actorCop && manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.CopSearchHouseStory || transform == manager.actorWife && manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.WelcomeAaronStory)) {
										if(closestTriggerPos == selectedDoorProperties.doorProperties.triggerEntry) {
											if(playerProperties.isHandcuffed.state) {
												activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorOpenIn_Handcuffed;
											} else {
												activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorOpenIn;
											}
										} else {
											if(playerProperties.isHandcuffed.state) {
												activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorOpenOut_Handcuffed;
											} else {
												activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorOpenOut;
											}
										}
									} else {
										if(closestTriggerPos == selectedDoorProperties.doorProperties.triggerEntry) {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorOpenWalkIn;
										} else {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorOpenWalkOut;
										}
									}
								}
								// When a non-player actor opens a sliding door in the apartment,
								// the closet camera is switched off before the door moves.
								if(ToolsScenes.activeSceneType == SceneType.Apartment && transform != manager.actorPlayer && selectedDoorProperties.doorProperties.isSlidingDoor) {
									manager.apartmentManager.SetClosetCameraState(false);
								}
								selectedDoorProperties.doorProperties.SetDoorState(PlayerActionParameter.Open, activeActionInteraction.activeActionAnim, transform, selectedDoorProperties, manager.sfxInteractions);
								animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
							}
							return;
						} else if(newAction.extraParameter == PlayerActionParameter.Break) {
							SetActiveAction(newAction);
							activeActionInteraction.activePlayerAction = PlayerActions.UsingDoor;
							if(playerProperties.isHandcuffed.state) {
								activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorBreakQuick_Handcuffed;
							} else {
								activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorBreakQuick;
							}
							selectedDoorProperties.doorProperties.SetDoorState(PlayerActionParameter.Break, activeActionInteraction.activeActionAnim, transform, selectedDoorProperties, manager.sfxInteractions);
							animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
							// Start Baby Cry
							if(ToolsScenes.activeSceneType == SceneType.Apartment) {
								manager.apartmentManager.StartBabyCry();
							}
						}
					} else {
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
					}
				} else {
					RemoveFirstActionFromQueue();
				}
			} else {
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
			}
		} else {
			RemoveFirstActionFromQueue();
		}
	}

	/// <summary>
	/// Ends the door action once the animator reports the end-of-action idle state; until then the
	/// active action stays set.
	/// </summary>
	void UseDoorActionUpdate() {
		if(animController.IsEndActionAnimIdleState()) {
			EndActiveAction();
		}
	}
	#region UseKeyLockAction()
	/// <summary>
	/// Operates the selected door's lock with keys. If the door is not closed, a close-door action
	/// is added ahead and this one waits. The actor must then be at the marker and facing the
	/// door's root pivot within 5 degrees. A broken lock ends in a spoken thought instead of an
	/// animation.
	/// </summary>
	public void UseKeyLockAction(PlayerAction newAction) {
		Obj_Properties_Class selectedDoorProperties	= newAction.selectedObject.GetComponent<Obj_Properties_Class>();
		// The marker is set before the door check so that the go-to and facing checks below use
		// this door's marker.
		SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);
		// Check if Door is Open.
		if(selectedDoorProperties.doorProperties.doorState != Obj_Properties_Class.DoorState.Closed) {
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, newAction.selectedObject, ActionAddType.Start);
			return;
		}

		if(goToMarker.atDestination) {
			if(IsFacingTarget(selectedDoorProperties.doorProperties.rootPivot.position, 5, -5)) {
				if(selectedDoorProperties.doorProperties.isBroken) {
					RemoveFirstActionFromQueue();
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionLockIsBroken, ActionAddType.Start);
				} else {
					ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Using keys on " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ".");
					SetActiveAction(newAction);
					activeActionInteraction.activePlayerAction = PlayerActions.UsingKeyLock;
					// Only the player gets the intro clip, together with the door's UseKeyIntro
					// animation. Other actors play the single UseKeyDoor clip and the door's
					// animation is not changed here.
					if(transform == manager.actorPlayer) {
						activeActionInteraction.activeActionAnim = PlayerActionAnims.UseKeyDoorIntro;
						selectedDoorProperties.doorProperties.SetDoorState(Obj_Properties_Class.DoorAnimation.UseKeyIntro);
					} else {
						activeActionInteraction.activeActionAnim = PlayerActionAnims.UseKeyDoor;
					}
					animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
				}
			} else {
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.selectedObject, ActionAddType.Start);
			}
		} else {
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
		}
	}
	#endregion
	#region UseBoltLockAction()
	/// <summary>
	/// Works a bolt lock. The lock object is selected, and its parent door is read through
	/// boltLockProperties. LockStateIsValid is checked both before and after walking, because the
	/// lock may change in between.
	/// </summary>
	public void UseBoltLockAction(PlayerAction newAction) {
		Obj_Properties_Class selectedLockProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();
		Obj_Properties_Class selectedDoorProperties = selectedLockProperties.boltLockProperties.parentDoorProperties;
		if(selectedLockProperties.boltLockProperties.LockStateIsValid(newAction.extraParameter)) {
			// Locking is not done while the door stands open: a close-door action for the parent
			// door is added ahead, and no go-to marker is set in this branch.
			if(newAction.extraParameter == PlayerActionParameter.Close && selectedDoorProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Open) {
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, selectedDoorProperties.transform, ActionAddType.Start);
			} else {
				SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);
				if(goToMarker.atDestination) {
					// A handcuffed player refuses with a thought line and the action is dropped;
					// other handcuffed actors are not stopped here.
					if(transform == manager.actorPlayer && playerProperties.isHandcuffed.state == true) {
						RemoveFirstActionFromQueue();
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionCutHandcuffsFirst, ActionAddType.Start);
					} else {
						if(selectedLockProperties.boltLockProperties.LockStateIsValid(newAction.extraParameter)) {
							if(selectedLockProperties.boltLockProperties.isBroken) {
								RemoveFirstActionFromQueue();
								ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionBoltLockBroken, ActionAddType.Start);
							} else {
								float angleAlign = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
								// Wider tolerance than doors: any align angle strictly between -25
								// and 25 degrees is accepted, for example 20 passes and 30 adds an
								// AlignToTargetAction.
								if(angleAlign < 25 && angleAlign > -25) {
									SetActiveAction(newAction);
									// Direction comes from the door's current lock: a locked door
									// gets an opening clip, an unlocked one a closing clip.
									// usesKey picks the DoorLock* clips over the BoltLock* clips.
									if(selectedDoorProperties.doorProperties.isLocked == true) {
										if(selectedDoorProperties.doorProperties.usesKey == true) {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorLockOpen;
										} else {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.BoltLockOpen;
										}
									} else {
										if(selectedDoorProperties.doorProperties.usesKey == true) {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DoorLockClose;
										} else {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.BoltLockClose;
										}
									}
									ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Using Bolt Lock [" + activeActionInteraction.activeActionAnim + "] on " + ToolsObject.GetObjectName(selectedLockProperties.boltLockProperties.parentDoorProperties.transform, ToolsObject.NameType.LogLine) + ".");
									activeActionInteraction.activePlayerAction = PlayerActions.UsingBoltLock;
									animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
								} else {
									ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
								}
							}
						} else {
							RemoveFirstActionFromQueue();
						}
					}
				} else {
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
				}
			}
		} else {
			RemoveFirstActionFromQueue();
		}
	}
	#endregion
	#endregion
	#region ACTIONS [Human/Actor]
	/// <summary>
	/// Attacks the selected actor. Dead targets drop the action. The attacker must be at the
	/// marker, and a FaceEachOtherAction must have completed. A target already on the floor who is
	/// getting up (other than the fast get-up) is forced back down first. A target in the closet
	/// makes the attacker open the closet door first.
	/// </summary>
	public void BeatUpAction(PlayerAction newAction) {
		Player_Interactions actorPlayerInteract	= newAction.selectedObject.GetComponent<Player_Interactions>();
		Player_Properties actorProperties		= newAction.selectedObject.GetComponent<Player_Properties>();
		if(actorProperties.isDead.state) {
			RemoveFirstActionFromQueue();
		} else {
			SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);
			if(goToMarker.atDestination) {
				if(actorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && actorPlayerInteract.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && actorPlayerInteract.activeActionInteraction.activeActionAnim != PlayerActionAnims.GetUpFast_Player) {
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ForceBackOnFloorAction, newAction.selectedObject, ActionAddType.Start);
				} else {
					// The flag is consumed here, so every later beat-up needs a fresh
					// FaceEachOtherAction before it can start.
					if(faceEachOtherComplete) {
						faceEachOtherComplete = false;
						// Check If Target is in Closet:
						if(actorProperties.currentHotspot.location == Manager.currentLocation.Closet) {
							if(manager.apartmentManager.doorCloset.doorProperties.doorState != Obj_Properties_Class.DoorState.Open) {
								ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorCloset.transform, ActionAddType.Start);
								return;
							}
						}
						# region ActorBeatUpImplement  // (Actor is Attacking)
						// Seated or lying targets choose the clip from the type of their current
						// sit object. Table, chair and couch are handled; at the table, one
						// specific chair gets BeatUpSitTable and the others get the _Right
						// variant.
						if(actorProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown || actorProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown) {
							Obj_Properties_Class sitObjectProperties = actorPlayerInteract.currentSitObject.GetComponent<Obj_Properties_Class>();
							if(sitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Table) {
								if(playerProperties.isHandcuffed.state) {
									activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpSitTable_Handcuffed;
								} else {
									if(sitObjectProperties == manager.apartmentManager.objChairSarah) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpSitTable;
									} else {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpSitTable_Right;
									}
								}
							} else if(sitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Chair) {
								if(playerProperties.isHandcuffed.state) {
									activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpSitChair_Handcuffed;
								} else {
									activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpSitChair;
								}
							} else if(sitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch) {
								// The couch side comes from the name of the target's current sit
								// pivot: "TriggerRightSide" gives the right-hand clips, any other
								// name the left-hand ones.
								if(sitObjectProperties.GetActorCurrentSitPivotProperties(newAction.selectedObject).objPivot.name == "TriggerRightSide") {
									if(playerProperties.isHandcuffed.state) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpSitCouchRight_Handcuffed;
									} else {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpSitCouchRight;
									}
								} else {
									if(playerProperties.isHandcuffed.state) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpSitCouchLeft_Handcuffed;
									} else {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpSitCouchLeft;
									}
								}
							}
						} else {
							if(actorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
								// Floor kicks pick a random clip from the set identified by
								// BeatUpOnTheFloor_Kick_01.
								activeActionInteraction.activeActionAnim = ToolsActions.GetRandomAnimationFromSet(PlayerActionAnims.BeatUpOnTheFloor_Kick_01);
							} else {
								// Check If actor is in Closet:
								bool isActorInClosetCheck	= ToolsActors.IsActorAtSelectedTransform(manager.actorPlayer, manager.apartmentManager.doorCloset.doorProperties.triggerEntry.position);
								bool isAaronInClosetCheck	= ToolsActors.IsActorAtSelectedTransform(manager.actorCop, manager.apartmentManager.doorCloset.doorProperties.triggerExit.position);
								// Check if is inside closet for beat up anim:
								if(isActorInClosetCheck == true && isAaronInClosetCheck == true) {
									if(playerProperties.isHandcuffed.state) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpCloset_Handcuffed;
									} else {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpCloset;
									}
								} else {
									animController.EndTorsoUniqueAnimation();
									if(playerProperties.isHandcuffed.state) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpStanding_Handcuffed;
									} else {
										// The fast standing clip is used against the wife. It is
										// also used against the player while the wife is conscious
										// and the cop's confession-wait story has not started.
										if(newAction.selectedObject == manager.actorWife || (newAction.selectedObject == manager.actorPlayer && manager.actorWifeProperties.isUnconscious.state == false && manager.storyCop.WaitForAaronToConfessStory.isStarted == false)) {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpStanding_Fast;
										} else {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.BeatUpStanding;
										}
									}
								}
							}
						}
						#endregion
						EndBlockActorActions();
						// The target is put into its being-beaten state with the same clip and
						// this attacker, and its animation pair is then defined with this actor as
						// the leading side. The two clips have to match for the paired animation.
						actorPlayerInteract.IsBeatUpAction(activeActionInteraction.activeActionAnim, transform, playerProperties.isHandcuffed.state);
						actorPlayerInteract.animController.activeAnimationPairActor.DefineAnimPairForSlaveActor(transform, activeActionInteraction.activeActionAnim);
						ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Beating up[" + activeActionInteraction.activeActionAnim + "] " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ".");
						SetActiveAction(newAction);
						activeActionInteraction.activePlayerAction = PlayerActions.BeatingUpActor;
						animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
					} else {
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.FaceEachOtherAction, newAction.selectedObject, ActionAddType.Start);
					}
				}
			} else {
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
			}
		}
	}

	/// <summary>
	/// Ends the attacker's beat-up once its animator is back in the end-of-action idle state.
	/// </summary>
	void BeatUpUpdate() {
		if(animController.IsEndActionAnimIdleState()) {
			EndActiveAction();
		}
	}

	/// <summary>
	/// Called on the target by the attacker's BeatUpAction. It builds a BeatUpAction pointing back
	/// at the attacker, makes it active, and plays the attacker's clip. The state before the hit is
	/// kept in actorModeBeforeHit.
	/// </summary>
	public void IsBeatUpAction(PlayerActionAnims parentActionAnim, Transform selectedActor, bool isAttackerHandcuffed) {
		actorModeBeforeHit = playerProperties.currentPlayerState;
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Is being beat up.");
		PlayerAction newTreat = new PlayerAction();
			newTreat.actionName		= ActionID.BeatUpAction;
			newTreat.selectedObject	= selectedActor;
		SetActiveAction(newTreat);
		activeActionInteraction.activeActionAnim = parentActionAnim;
		// An idle target has its torso-only animation ended. A seated target at the table also
		// makes the sit object play the same clip; other states change nothing beyond the trigger
		// below.
		if(playerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle) {
			animController.EndTorsoUniqueAnimation();
		} else if(playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown) {
			Obj_Properties_Class sitObjectProperties = currentSitObject.GetComponent<Obj_Properties_Class>();
			// If hit while seated at the table, the sit object plays the matching animation.
			if(parentActionAnim == PlayerActionAnims.BeatUpSitTable || parentActionAnim == PlayerActionAnims.BeatUpSitTable_Right || parentActionAnim == PlayerActionAnims.BeatUpSitTable_Handcuffed) {
				sitObjectProperties.sitProperties.PlayAnimation(activeActionInteraction.activeActionAnim, transform);
			}
		}
		activeActionInteraction.activePlayerAction = PlayerActions.IsBeingBeatUp;
		animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Is Being Beat up. currentPlayerState: " + playerProperties.currentPlayerState + ", currentPlayerAction: " + activeActionInteraction.activePlayerAction);
	}

	/// <summary>
	/// When the hit animation finishes and damage has reached 3 or more, global actions are cleared
	/// before the active action ends. For example, damage 3 clears them and damage 2 keeps them.
	/// </summary>
	void IsBeatUpUpdate() {
		if(animController.IsEndActionAnimIdleState()) {
			ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "IsBeatUpUpdate() Beat up complete!, PlayerStates: " + playerProperties.currentPlayerState + ", CurrentState: " + activeActionInteraction.activePlayerAction);
			if(playerProperties.damage >= 3) {
				ClearGlobalActions();
			}
			EndActiveAction();
		}
	}
	#region HandcuffAction()
	/// <summary>
	/// Handcuffs the actor in newAction.secondaryObject. The guards run in order: target already
	/// cuffed, self cuffed, target ragdolled or drugged, busy cop addressed by the player, target
	/// in an uninterruptible action. Each guard but the last one ends with a thought or line; the
	/// last one waits 1f and retries.
	/// </summary>
	public void HandcuffAction(PlayerAction newAction) {
		Player_Properties			unconsciousActorProperties	= newAction.secondaryObject.GetComponent<Player_Properties>();
		Player_Interactions			unconsciousActorInteraction	= newAction.secondaryObject.GetComponent<Player_Interactions>();
		if(unconsciousActorProperties.isHandcuffed.state) {
			RemoveFirstActionFromQueue();
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionAlreadyHandcuffed, ActionAddType.Start);
		} else {
			if(playerProperties.isHandcuffed.state) {
				RemoveFirstActionFromQueue();
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionCutHandcuffsFirst, ActionAddType.Start);
			} else {
				if(unconsciousActorProperties.ragdoll.isActive || unconsciousActorProperties.isRagdoll || unconsciousActorProperties.isDruggedOut.state) {
					RemoveFirstActionFromQueue();
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionNoNeedForHandcuffs, ActionAddType.Start);
				} else {
					if(transform == manager.actorPlayer && newAction.selectedObject == manager.actorCop && unconsciousActorProperties.isBusy.state) {
						RemoveFirstActionFromQueue();
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, newAction.secondaryObject, ActorLineID.copHandcuffActor, ActionAddType.Start);
					} else {
						if(unconsciousActorProperties.cantInterruptAction.state) {
							// The handcuff action stays in the queue behind the wait, so it is
							// tried again once the target's uninterruptible action may have ended.
							ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, ActionAddType.Start);
						} else {
							// If target is in Closet, open door:
							if(unconsciousActorProperties.currentHotspot.location == Manager.currentLocation.Closet) {
								if(manager.apartmentManager.doorCloset.doorProperties.doorState != Obj_Properties_Class.DoorState.Open) {
									ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorCloset.transform, ActionAddType.Start);
									return;
								}
							}
							SetGoToMarkerForSelectedTarget(newAction, newAction.secondaryObject);
							// The currentLockedActor test lets the handler go on after the target
							// has been locked, even when the actor is not at the target's marker,
							// such as while walking to the floor reference below.
							if(goToMarker.atDestination || currentLockedActor == newAction.secondaryObject) {
								if(unconsciousActorInteraction.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && unconsciousActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
									ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ForceBackOnFloorAction, newAction.secondaryObject, ActionAddType.Start);
								} else {
									// Check if Actor is Looking down on selected Actor, else look-at Actor.
									if(unconsciousActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
										if(IsFacingTarget(newAction.secondaryObject, 5, -5)) {
											HandcuffActionImmediately(newAction);
										} else {
											ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.secondaryObject, ActionAddType.Start);
										}
									} else if(currentLockedActor == newAction.secondaryObject) {
										FloorRefHandcuffSelectionType floorRefSelectionType = FloorRefHandcuffSelectionType.Handcuffing_All;
										// Only when the cop cuffs the wife during the introduction
										// story, with the player hidden in the closet, is the
										// wife-interrogation set of floor references used; all
										// other cases use Handcuffing_All.
										if(transform == manager.actorCop && newAction.secondaryObject == manager.actorWife && manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.IntroductionToSarahStory) {
											if(manager.storyPlayer.hiddenInCloset.state == true) {
												floorRefSelectionType = FloorRefHandcuffSelectionType.Handcuffing_WifeInterrogation;
											}
										}
										Floor_Reference newFloorRef	= manager.apartmentManager.floorReferenceManager.GetHandcuffedFloorReferenceTrigger(transform, floorRefSelectionType);
										// This overwrites the go-to marker with the floor
										// reference trigger, so the following atDestination refers
										// to that spot and not to the target.
										SetGoToMarkerForSelectedTarget(newAction, newFloorRef.refTrigger);
										if(goToMarker.atDestination) {
											float 		angleAlign 			= ToolsObject.GetFlatAlignAngle(transform, newFloorRef.refTrigger);
											Debug.Log("HandcuffAction(" + transform.name + "): CHECK ALIGN AlignAngle: " + angleAlign + " / actorPosition: " + transform.position.ToString("F4"));
											// Check if almost aligned to Target:
											if(angleAlign < 5 && angleAlign > -5) {
												// Once aligned within 5 degrees, the actor is
												// snapped onto the trigger and the lock is released.
												// The target then activates the floor reference and
												// clears other actors out of its way before cuffing
												// starts.
												ToolsActors.SnapActorToTransform(transform, newFloorRef.refTrigger, true);
												StopLockActorAction(false);
												unconsciousActorInteraction.ActivateFloorReference(newFloorRef);
												unconsciousActorInteraction.RemoveActorsInFloorReferenceWay(transform);
												HandcuffActionImmediately(newAction);
											} else {
												ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, newFloorRef.refTrigger, ActionAddType.Start);
											}
										} else {
											ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newFloorRef.refTrigger, ActionAddType.Start);
										}
									} else {
										ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LockActorAction, newAction.secondaryObject, ActionAddType.Start);
									}
								}
							} else {
								ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.secondaryObject, ActionAddType.Start);
							}
						}
					}
				}
			}
		}
	}
	#endregion
	#endregion
}
