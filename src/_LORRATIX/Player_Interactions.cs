/*
 * Runs an actor's pickup, drop, face-each-other and lock actions, one queued PlayerAction at a
 * time. Each entry method either queues a prerequisite action at the start of the actor's queue
 * (walk, look at, align, open container, search, face each other) and returns, or calls
 * SetActiveAction, picks an animation in activeActionInteraction and fires the base-layer trigger.
 * The matching Update methods wait for animController to report the end-of-action idle state and
 * then end the action. selectedDropSlot is set when a drop is chosen, used by
 * DropObjectImmediately at the drop moment of the animation, and cleared when the action ends.
 * faceEachOtherComplete links the two halves of locking: LockActorAction goes ahead only once
 * facing has set the flag, and it clears the flag again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Player_Interactions : MonoBehaviour {

	// PICKUP OBJECT - CHECK IF SOMEONE ELSE PICKED UP THE OBJECT FIRST SO WE CAN LEAVE.
	private void PickUpObjectUpdate() {
		// The pickup is finished once the end-of-action idle state is reached. The drop slot is
		// cleared so that a later drop does not reuse an old choice.
		if(animController.IsEndActionAnimIdleState()) {

			selectedDropSlot = null;
			EndActiveAction();

		} else {
			// While the pickup animation is still playing, this check runs on every update to see
			// whether another actor already took the object.
			Obj_Properties_Class activeObjProperties = activeAction.selectedObject.GetComponent<Obj_Properties_Class>();

			// CHECK IF OBJECT IS STILL AVAILABLE OR IF IT HAS BEEN PICKED UP ALREADY BY SOMEONE ELSE..
			if(transform != manager.actorCop && activeObjProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI && activeObjProperties.pickUpProperties.objParentContainer != transform) {

				// COP GRABBED IT FIRST.
				ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PickUPObjectUpdate() Cancel PickUp since " + activeObjProperties.pickUpProperties.objParentContainer.name + " grabbed the object first.");
				// Reached only for actors other than the cop, when the object's parent type is
				// ActorUI and its parent container is some other transform. The cop therefore
				// never backs off here, and anyone else gives up the pickup.
				CancelActiveAction();

			}
        }
	}

	// DROP OBJECT - SELECT SURFACE TO EMPTY OBJECT ONTO
	public void DropObjectAction(PlayerAction newAction) {

		// The marker is set for the secondary object before atDestination is read, and that value
		// decides between dropping now and first queuing a walk.
		SetGoToMarkerForSelectedTarget(newAction, newAction.secondaryObject);

		Obj_Properties_Class selectedObjProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

		// When the actor is not there yet, the else branch queues a GoToAction at the start and
		// leaves this drop in the queue, so this method runs again after the walk.
		if(goToMarker.atDestination) {

			// DROP OBJECT
			if(currentDropObject != null) {
				// Clears the object that was remembered while walking to a Floor target; it is
				// only needed until the actor arrives.
				currentDropObject = null;
			}

			// A secondary object equal to the marker's own transform means the target is a point
			// on the floor and not an object or a character.
			if(newAction.secondaryObject == goToMarker.goToTransform) {

				// DROP OBJECT ON FLOOR:

				selectedDropSlot = newAction.secondaryObject;

				// Floor drops use facing bounds of 40 and -45, which are wider than the 20 and -25
				// used for surface slots further down. When the actor is not facing the target, a
				// LookAtTarget is queued ahead and the drop is tried again afterwards.
				if(IsFacingTarget(newAction.secondaryObject.position, 40f, -45f)) {

					// FACING TARGET

					SetActiveAction(newAction);
					
					// The floor animation reaches DropObjectImmediately, which takes the
					// marker-transform branch and reparents the object to selectedDropSlot.
					activeActionInteraction.activeActionAnim = PlayerActionAnims.DropObjectFloor;
					activeActionInteraction.activePlayerAction = PlayerActions.DroppingObject;

					animController.SetAnimatorTrigger(AnimLayer.BaseLayer);
				} else {
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.secondaryObject, ActionAddType.Start);
				}

			} else if(newAction.secondaryObject.tag == "Object") {

				// DROP OBJECT ON ANOTHER OBJECT!
				Obj_Properties_Class droppingItemProperties = newAction.secondaryObject.GetComponent<Obj_Properties_Class>();

				// A handcuffed actor cannot drop onto an object. The drop is removed from the
				// queue and replaced by a spoken thought line.
				if(playerProperties.isHandcuffed.state) {

					// STILL HANDCUFFED - CANCEL
					RemoveFirstActionFromQueue();
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionCutHandcuffsFirst, ActionAddType.Start);

				} else if(droppingItemProperties.objectClass == Obj_Properties_Class.objectClassList.Container && currentPlayerIdleObject != newAction.secondaryObject) {

					// OPEN CONTAINER BEFORE DROPPING.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseContainerAction, newAction.secondaryObject, PlayerActionParameter.Enter, ActionAddType.Start);

				} else {

					// EMPTY FROM INVENOTRY INTO CONTAINER / ON TOP OF ANOTHER OBJECT
					List<Transform> availableList = ToolsObject.GetAvailableSlotList(newAction.selectedObject, newAction.secondaryObject);

					// GetAvailableSlotList returns the free slots on the target for this item. An
					// empty list means the target is full, so the drop is removed and a "full"
					// thought line is queued.
					if(availableList.Count == 0) {
						// NO SPACE AVAILABLE
						RemoveFirstActionFromQueue();
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.fullObject, ActionAddType.Start);

					} else {
						// SPACE FOUND

						if(newAction.selectedPosition != Vector3.zero) {

							// USE SELECTED POSITION IF SET.
							foreach(Transform checkTransform in availableList) {
								// Unity's Vector3 == compares approximately, so a slot counts as a
								// match when it sits at the chosen position within a tiny
								// tolerance. If no slot matches, the closest slot by squared
								// distance to the pelvis is taken: slots 0.3 and 0.6 away give
								// 0.09 and 0.36, so the first one wins.
								if(checkTransform.position == newAction.selectedPosition) {
									selectedDropSlot = checkTransform;
									break;
								}
							}
						}

						// NO VALID OBJECT WAS SELECTED YET.
						if(selectedDropSlot == null) {
							// SORT AVAILABLE LIST & SELECT THE CLOSCEST.
							selectedDropSlot = availableList.OrderBy(t => (playerProperties.bonePelvis.position - t.position).sqrMagnitude).ToList().First();
						}

						// Dropping straight into the open container.
						if(!forcePlayerAnimations && transform == manager.actorPlayer && currentPlayerIdle == PlayerActionIdles.UsingContainer && newAction.secondaryObject == currentPlayerIdleObject) {

							// This branch runs only for the player actor, with forced animations
							// off, while the actor is idle using that same open container. The
							// item is reparented at once with no animation and the inventory UI is
							// reordered.
							RemoveFirstActionFromQueue();

							selectedObjProperties.UpdatePickUpParent(selectedDropSlot);

							manager.inventoryManager.OrderPlayerInventoryItems();

							// No animation will use the slot on this path, so it is cleared here
							// and not by DropObjectEnd.
							selectedDropSlot = null;
						} else {

							// Reach limits apply only to an actor seated in the apartment;
							// standing actors skip straight to the facing check.
							if(ToolsScenes.activeSceneType == SceneType.Apartment && playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown) {
								// From a table seat, only the seat's own parent table is
								// reachable. From the couch, only the left-side pivot can reach
								// anything, and only the coffee table. Any other target makes the
								// actor stand and walk.
								if((currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table && newAction.secondaryObject != currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.parentTable) ||
									(currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Couch && (currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerLeftSide" && newAction.secondaryObject != manager.apartmentManager.objCoffeeTable.transform || currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).objPivot.name != "TriggerLeftSide"))) {
									// Moving towards set drop position.
									ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
									// Both actions are inserted at the start, so StandUp, which is
									// added last, sits ahead of GoTo. The drop stays queued behind
									// both.
									ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, transform, ActionAddType.Start);
									return;
								}
							}

							// Surface slots need the tighter facing bounds of 20 and -25.
							// Otherwise a LookAtTarget on the slot itself is queued.
							if(IsFacingTarget(selectedDropSlot.position, 20f, -25f)) {

								// FACING TARGET
								SetActiveAction(newAction);

								// While the actor is idle using an open container, the animation
								// is chosen by the container's object ID, and any other container
								// uses the generic surface drop.
								if(currentPlayerIdle == PlayerActionIdles.UsingContainer) {

									// OPEN CONTAINER - DROP ITEM ONTO FRIDGE ETC..
									Obj_Properties_Class idleObjProperties = currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();

									if(idleObjProperties.baseDescription.objectID == ObjectID.Fridge) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DropFridge;
									} else if(idleObjProperties.baseDescription.objectID == ObjectID.MedicineCabinet) {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DropCabinet;
									} else if(idleObjProperties.baseDescription.objectID == ObjectID.VentilationGrid) {

										// Vent animations depend on the hotspot location, and
										// Kitchen maps to the entry vent animation. A location
										// other than these three assigns no animation in this
										// branch.
										if(idleObjProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Bathroom) {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DropVentBathroom;
										} else if(idleObjProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Bedroom) {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DropVentBedroom;
										} else if(idleObjProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Kitchen) {
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DropVentEntry;
										}
									} else {
										activeActionInteraction.activeActionAnim = PlayerActionAnims.DropObjectSurface;
									}

								} else if(playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table) {

									// FOUND DROP OO A TABLE

									if(selectedObjProperties.usableType == Obj_Properties_Class.usableTypeList.Present && !selectedObjProperties.presentVariables.isOpen) {
										// CLOSED PRESENT PLAYER
										if(availableList.Count == 2) {

											// CHECK SPACE SELECT CORRECT SLOT.
											availableList = availableList.OrderBy(t => t.name).ToList();

											// A closed present dropped at a table needs exactly
											// two free slots. They are sorted by name so the order
											// is stable, index 0 goes to one specific chair held
											// by the apartment manager, and index 1 goes to every
											// other seat. With any other count only an error is
											// logged and the slot chosen earlier is kept.
											if(currentSitObject.GetComponent<Obj_Properties_Class>() == manager.apartmentManager.objChairAaron) {
												selectedDropSlot = availableList[0];
											} else {
												selectedDropSlot = availableList[1];
											}

										} else {
											Debug.LogError("DropObjectAction()ERROR: Dropping CLOSED present at table but can't find 2 valid nodes)");
										}

										// OPEN WRAPPING

										activeActionInteraction.activeActionAnim = PlayerActionAnims.DropObjectDinnerTable_Present;

										// Only the wife's drop of the present starts the tied
										// conversation, and it is bound to this active action.
										if(transform == manager.actorWife) {

											// DROPPING BY WIFE ONLY.
											StartAnimationConversation(activeAction, manager.dialogManager.justOpenThePresentConversation);
										}

									} else {

										// CHECK DISTANCE #1
										if(Vector3.Distance(playerProperties.bonePelvis.position, selectedDropSlot.position) > 0.8f) {

											//Player droping object on table is not closest to the table then play alternative animation to extend his arm length
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DropObjectDinnerTableFar;
										} else {
											// This uses the full 3D pelvis-to-slot distance: at
											// 1.0 the far-reach animation is chosen, and at 0.6
											// this normal table drop is chosen.
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DropObjectDinnerTable;
										}

									}


								} else if(ToolsScenes.activeSceneType == SceneType.Apartment && playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Couch && currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerLeftSide" && newAction.secondaryObject == manager.apartmentManager.objCoffeeTable.transform) {

									// This is the single seated-couch case that is allowed through
									// the reach check above: the left side dropping onto the
									// coffee table.
									activeActionInteraction.activeActionAnim = PlayerActionAnims.Drop_SitCouch_SideTable;

								} else if(playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees) {

									// DROPPING ON THE FLOOR
									activeActionInteraction.activeActionAnim = PlayerActionAnims.Drop_OnTheKnees;

								} else if(playerProperties.isHandcuffed.state) {

									// The handcuffed check comes after the seated and kneeling
									// cases, so those poses take priority over the cuffed drop.
									activeActionInteraction.activeActionAnim = PlayerActionAnims.DropObjectHandcuffed;

								} else {

									// RIGHT BEING, DROP IT ON SOMETHING! AJHHHAH!
									Obj_Properties_Class droppingObjectProperties = newAction.secondaryObject.GetComponent<Obj_Properties_Class>();

									// The side-table animation needs a drop surface whose surface
									// name and object name both match; any other surface falls
									// through to the distance check.
									if(droppingObjectProperties != null && droppingObjectProperties.objectClass == Obj_Properties_Class.objectClassList.DropSurface && droppingObjectProperties.dropSurfaceProperties.objName == TextLineID.Table && droppingObjectProperties.name == "Static_CoffeTable") {

										activeActionInteraction.activeActionAnim = PlayerActionAnims.DropObjectSurface_SideTable;

									} else {
										// CHECK DISTANCE #2

										Vector3 actorPosFlat = playerProperties.bonePelvis.position;
										// The pelvis is flattened to the slot's height so only
										// horizontal distance counts. For example, pelvis (0,1,0)
										// and slot (0.3,0.8,0.4) give (0,0.8,0), a distance of
										// 0.5; that is not over 0.5, so the close animation is
										// used.
										actorPosFlat.y = selectedDropSlot.position.y;

										float actorPelvisDistanceToObject = Vector3.Distance(actorPosFlat, selectedDropSlot.position);
										Debug.Log("DropObject((" + newAction.selectedObject.name + ") actorPelvisDistanceToObject = " + actorPelvisDistanceToObject);

										if(actorPelvisDistanceToObject > 0.5f) {

											// ACTOR DID NOT MOVE COSE ENOUGH.
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DropObjectSurfaceFar;

										} else {

											// ACTOR MOVE CLOSE ENOUGH.
											activeActionInteraction.activeActionAnim = PlayerActionAnims.DropObjectSurface;

										}
									}
								}

								// Every surface branch ends here, so DropObjectUpdate drives the
								// action and DropObjectImmediately uses the slot chosen above.
								activeActionInteraction.activePlayerAction = PlayerActions.DroppingObject;

								animController.SetAnimatorTrigger(AnimLayer.BaseLayer);

							} else {
								// Not facing the slot: a look-at on the slot is queued ahead, and
								// the whole selection runs again on the next call.
								ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, selectedDropSlot, ActionAddType.Start);
							}

						}
					}

				}

			} else if(newAction.secondaryObject.tag == "Character") {

				// CHECK IF WE SHOULD MOVE OBJECT TO CHAR OR THEIR INVENTORY?
				if((currentPlayerIdle == PlayerActionIdles.SearchingActor && newAction.secondaryObject == currentPlayerIdleObject) || newAction.secondaryObject == transform) {

					// ADD TO INVENTORY ?
					if(transform == manager.actorPlayer) {
						// The player picks a character slot near the cursor's hover position,
						// while other actors pass Vector3.zero.
						selectedDropSlot = ToolsActors.GetFreeActorSlot(newAction.secondaryObject, playerNavigation.hoverPosition);
					} else {
						selectedDropSlot = ToolsActors.GetFreeActorSlot(newAction.secondaryObject, Vector3.zero);
					}

					if(selectedDropSlot == null) {
						// With no free slot, this logs and returns before any action is set.
						Utilities.LogError("DropObjectAction(" + newAction.secondaryObject.name + "): Actors should never be 'full'!)");
						return;
					}

					if(transform == manager.actorPlayer) {
						// The player puts the item into a character inventory at once, with no
						// animation. Other actors animate, and DropObjectImmediately then finds a
						// slot again in its Character branch.
						RemoveFirstActionFromQueue();

						selectedObjProperties.UpdatePickUpParent(selectedDropSlot);
						selectedDropSlot = null;
					} else {
						SetActiveAction(newAction);

						activeActionInteraction.activePlayerAction = PlayerActions.DroppingObject;

						animController.SetAnimatorTrigger(AnimLayer.BaseLayer);
					}

				} else {
					// SEARCH CHAR -> IF NOT DONE ALREADY.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SearchActorAction, newAction.secondaryObject, ActionAddType.Start);
				}
			}
		} else {

			// WALK TO DROP LOCATION -> IF NOT THERE YET.
			if(newAction.secondaryObject.tag == "Floor") {
				// Remembered only for Floor targets while walking there, and cleared on arrival.
				currentDropObject = newAction.selectedObject;
			}
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.secondaryObject, ActionAddType.Start);
		}
	}

	// MOVE OBJECT PARENT FROM INVENTORY TO TARGET WHEN 3RD PERSON REACHED OBJECT TIME.
	public void DropObjectImmediately() {

		// Called at the drop moment of the animation. It handles three cases: a DropObjectAction,
		// drinking interactions, and the wife's drink dialog.
		if(activeAction.actionName == ActionID.DropObjectAction) {

			// RESET SNAP REFERENCE
			if(playerProperties.handRightSnappedObject == activeAction.selectedObject) {
				// The hand snap is cleared so the hand stops holding the object once it is
				// reparented. The right hand is checked first.
				playerProperties.handRightSnappedObject = null;
			} else if(playerProperties.handLeftSnappedObject == activeAction.selectedObject) {
				playerProperties.handLeftSnappedObject = null;
			}

			// FOUND TARGET... UPDATE PARENT & END ACTION.
			Obj_Properties_Class activeObjProperties = activeAction.selectedObject.GetComponent<Obj_Properties_Class>();

			// The floor and object branches both reparent to the selectedDropSlot chosen in
			// DropObjectAction, and for the player the inventory UI is reordered.
			if(activeAction.secondaryObject == goToMarker.goToTransform) {
				// FOUND/LEFT ON FLOOR...

				activeObjProperties.UpdatePickUpParent(selectedDropSlot);

				//Player inventory order refresh
				if(transform == manager.actorPlayer) {
					manager.inventoryManager.OrderPlayerInventoryItems();
				}
			} else if(activeAction.secondaryObject.tag == "Object") {
				// FOUND/LEFT ON ANOTHER OBJECT;
				activeObjProperties.UpdatePickUpParent(selectedDropSlot);

				//Player inventory order refresh
				if(transform == manager.actorPlayer) {
					manager.inventoryManager.OrderPlayerInventoryItems();
				}
			} else if(activeAction.secondaryObject.tag == "Character") {
				
				// AUTO FIND IN ACTOR INVENTORY.
				Transform selectedDropSlotChar = ToolsActors.GetFreeActorSlot(activeAction.secondaryObject, Vector3.zero); 

				// The Character branch does not use selectedDropSlot. It asks for a free actor
				// slot again, passing Vector3.zero.
				activeObjProperties.UpdatePickUpParent(selectedDropSlotChar);

			}

			ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Dropping " + ToolsObject.GetObjectName(activeAction.selectedObject, ToolsObject.NameType.LogLine) + " on " + ToolsObject.GetObjectName(activeAction.secondaryObject, ToolsObject.NameType.LogLine));
			
		} else if(activeAction.actionName == ActionID.UseInteractionAction) {

			// DRINK WATER - CONFIRM DROP ITEM.
			if(activeActionInteraction.activeActionAnim == PlayerActionAnims.FillMug_Drink_DropOnSurface || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_DropSideTable || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_PickDropSideTable || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitTable_DropSurface || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitTable_Inventory) {

				// DRINKING - Update the empty cup to be properly positioned on table.
				activeAction.selectedObject.GetComponent<Obj_Properties_Class>().UpdatePickUpParent(selectedDropSlot);
				// Only the five listed drinking animations put the emptied cup onto
				// selectedDropSlot, and other interactions do nothing here.
				ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Dropping " + ToolsObject.GetObjectName(activeAction.selectedObject, ToolsObject.NameType.LogLine) + " on " + ToolsObject.GetObjectName(activeAction.secondaryObject, ToolsObject.NameType.LogLine));
			}
		} else if(playerProperties.actor == Manager.Actors.Wife && activeActionInteraction.activePlayerAction == PlayerActions.InDialog && activeActionInteraction.activeActionAnim == PlayerActionAnims.GetMug_DrinkWater_CouchLeft) {
			// WIFE DRINK DIALOG SNAP ITEM TO TABLE
			List<Transform> availableList = ToolsObject.GetAvailableSlotList(manager.storyWife.selectedGlassWaterObj.transform, manager.apartmentManager.objCoffeeTable.transform);
			// The wife's glass goes to the coffee-table slot closest to her pelvis. LINQ First()
			// throws when the list is empty.
			selectedDropSlot = availableList.OrderBy(t => (playerProperties.bonePelvis.position - t.position).sqrMagnitude).ToList().First();

			manager.storyWife.selectedGlassWaterObj.UpdatePickUpParent(selectedDropSlot);

			ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Dropping " + ToolsObject.GetObjectName(activeAction.selectedObject, ToolsObject.NameType.LogLine) + " on " + ToolsObject.GetObjectName(activeAction.secondaryObject, ToolsObject.NameType.LogLine));
		}
	}

	// DROP OBJECT ON FLOOR / SURFACE UPDATE
	private void DropObjectUpdate() {
		// The drop ends only when the end-of-action idle state is reached; before that, each
		// update does nothing.
		if(animController.IsEndActionAnimIdleState()) {
			DropObjectEnd();
		}
	}


	// END DROPPING OBJECT
	private void DropObjectEnd() {

		// Releases any actor block held during the drop before the action ends.
		if(currentBlockActionsActor != null) {
			EndBlockActorActions();
		}

		// Cleared before EndActiveAction so that a later drop starts without a slot.
		selectedDropSlot = null;
		EndActiveAction();
	}

	// ACTOR FACES OTHER ACTOR PROTOCOL.
	public void FaceEachOtherAction(PlayerAction newAction) {

		// A self target is dropped from the queue, and the flag is still set true, the same as on
		// success.
		if(newAction.selectedObject == transform) {
			// FACE TARGET IS SELF - ERROR ABORT.
			RemoveFirstActionFromQueue();
			faceEachOtherComplete = true;
			Debug.LogError("FaceEachOtherAction(): Face target is SELF! Aborting action.");
			return;
		}

		Player_Properties targetActorProperties = newAction.selectedObject.GetComponent<Player_Properties>();
		Player_Interactions targetActorInteractions = newAction.selectedObject.GetComponent<Player_Interactions>();

		// The flag is cleared before checking, so a lock waiting on it does not go ahead until
		// facing finishes.
		faceEachOtherComplete = false;

		// When both actors are in a grounded pose (laying, sitting, on the floor or on knees), no
		// turning is tried and facing counts as done at once.
		if((playerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown || playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown || playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor || playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees) && (targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown || targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown || targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor || targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees)) {

			// SPECIAL CASES - GROUNDED ANIM , CONFIRM AS IS
			RemoveFirstActionFromQueue();
			faceEachOtherComplete = true;

		} else {
			
			// FIND FACING ANGLE, IF SET MOVE ON WITH ACTION.
			Transform selectedTarget;
			float facingToTargetAngle;

			// SIT EACH OTHER -> FACE SIT TARGET PIVOT.
			if(targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown) {
				// For a seated target, this actor faces the go-to pivot of the target's current
				// seat and not the target itself.
				selectedTarget = targetActorInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(newAction.selectedObject).goToActorPivot;
				facingToTargetAngle = ToolsObject.GetFlatAlignAngle(transform, selectedTarget);

				// ALIGN TO ACTOR -> FINE
				if(facingToTargetAngle < 5 && facingToTargetAngle > -5) {
					// FACES TARGET - ALIGN!

					RemoveFirstActionFromQueue();
					// Within ±5 degrees, facing is complete and no animation is played. Otherwise
					// an AlignToTarget is queued ahead and this runs again.
					faceEachOtherComplete = true;

				} else {

					// ADD REQUEST TO ALIGN TO TARGET.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, selectedTarget, ActionAddType.Start);
				}

			} else {
				// STATIC FACING STATIC - GET TARGET POSITION.
				Vector3 staticTargetLookAtPos = ToolsObject.GetLookAtTargetStaticPos(transform, newAction.selectedObject);

				// FETCH TARGET VECTOR LOOK-AT.
				facingToTargetAngle = ToolsObject.GetFlatFacingAngle(transform, staticTargetLookAtPos);

				Debug.DrawLine(staticTargetLookAtPos, staticTargetLookAtPos + new Vector3(0f, 3f, 0f), Color.red, 5f);

				// && binds tighter than ||, so this runs when the actor is within ±5 degrees or
				// this actor is grounded. This path does not set the flag; FaceEachOtherUpdate
				// sets it through FaceEachOtherComplete.
				if(facingToTargetAngle < 5 && facingToTargetAngle > -5 || (playerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown || playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown || playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor || playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees)) {

					// CHECK "OK".
					staticTargetLookAtPos = Vector3.zero;
					SetActiveAction(newAction);

					activeActionInteraction.activePlayerAction = PlayerActions.FacingEachOther;

				} else {
					// ADD REQUEST TO START LOOKING AT TARGET
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtPositionAction, staticTargetLookAtPos, ActionAddType.Start);
				}
			}
		}
	}

	// FACE EACH OTHER UPDATE - SELECT LAST DIRECTION FACED AND WAIT UNTIL BOTH ARE SET
	private void FaceEachOtherUpdate() {

		// FETCH TARGET & PROPERTIES
		Player_Properties targetActorProperties = activeAction.selectedObject.GetComponent<Player_Properties>();
		Player_Interactions targetActorInteractions = activeAction.selectedObject.GetComponent<Player_Interactions>();

		// CHECK ALIGN TARGET. 
		Vector3 targetStaticLookAtPos = ToolsObject.GetLookAtTargetStaticPos(activeAction.selectedObject, transform, false);
		// Measures how far the other actor is from facing back toward this actor.
		float targetFacingToTargelAngle = ToolsObject.GetFlatFacingAngle(activeAction.selectedObject, targetStaticLookAtPos);

		// CURRENT TARGET IS NOT FACING US.
		if(targetFacingToTargelAngle > 5 || targetFacingToTargelAngle < -5) {
			// The other actor is asked to turn only when it has no active action and is Idle, so
			// its own actions are not interrupted.
			if(targetActorInteractions.activeActionInteraction.activePlayerAction == PlayerActions.None && targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.Idle) {

				// INSERT FACE ME COMMAND!
				ToolsActions.AddAction(targetActorProperties.currentActorContent, ActionID.LookAtTargetAction, transform, ActionAddType.Start);
			}
		}


		// CURRENT ACTOR ALIGNED (RESET ALIGNED)
		// CHECK "OK".
		if(!animController.anim.IsInTransition(0) && !targetActorInteractions.animController.anim.IsInTransition(0) && targetFacingToTargelAngle < 5 && targetFacingToTargelAngle > -5 && targetActorInteractions.activeActionInteraction.activePlayerAction == PlayerActions.None || (targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown || targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown || targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor || targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees)) {
			// Done when neither animator is in a layer-0 transition, the target is within ±5
			// degrees and has no action. Separately, a grounded target always counts as done.
			FaceEachOtherComplete();
		}
	}


	// END FACING EACH OTHER
	private void FaceEachOtherComplete() {
		// Setting the flag here is what lets a queued LockActorAction go ahead on its next call.
		faceEachOtherComplete = true;
		EndActiveAction();
	}


	// LOCKING ACTOR
	public void LockActorAction(PlayerAction newAction) {

		Player_Properties targetActorProperties = newAction.selectedObject.GetComponent<Player_Properties>();
		Player_Interactions targetActorInteractions = newAction.selectedObject.GetComponent<Player_Interactions>();

		// SET VARIABLES
		if(currentLockedActor == null) {
			// Set only on the first call. Later calls, after facing, keep the same locked actor
			// and lock parent.
			currentLockedActor = newAction.selectedObject;
			targetActorInteractions.currentLockParent = transform;
		}

		// Without the flag, FaceEachOtherAction is queued ahead and this method runs again
		// afterwards. The flag is reset so the next lock must face again.
		if(faceEachOtherComplete) {

			faceEachOtherComplete = false;
			SetActiveAction(newAction);

			// TRANSFROM HAS BEEN FACING EACH OTHER.
			bool packIntoClosetFlag = false;

			// CHECK ALIGN.
			if(targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown) {

				Obj_Properties_Class targetSitObjectProperties = targetActorInteractions.currentSitObject.GetComponent<Obj_Properties_Class>();

				// At a table the flag is set, which skips snapping the target to this actor's
				// standing trigger. The seat object also plays the lock animation with this actor.
				if(targetSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Table) {
					packIntoClosetFlag = true;
					if(targetSitObjectProperties == manager.apartmentManager.objChairAaron) {
						activeActionInteraction.activeActionAnim = PlayerActionAnims.LockActorSitTableRight;
					} else {
						activeActionInteraction.activeActionAnim = PlayerActionAnims.LockActorSitTableLeft;
					}

					// Setting Objects State.
					targetSitObjectProperties.sitProperties.PlayAnimation(activeActionInteraction.activeActionAnim, transform);

				} else if(targetSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch) {
					// On the couch, the side comes from the name of the target's sit pivot, and
					// any pivot other than the right side gets the left animation.
					if(targetSitObjectProperties.GetActorCurrentSitPivotProperties(newAction.selectedObject).objPivot.name == "TriggerRightSide") {
						activeActionInteraction.activeActionAnim = PlayerActionAnims.LockActorSitCouchRight;
					} else {
						activeActionInteraction.activeActionAnim = PlayerActionAnims.LockActorSitCouchLeft;
					}
				} else {
					// OI! IS THIS ARMCHAIR.
					activeActionInteraction.activeActionAnim = PlayerActionAnims.LockActorSitChair;
				}

			} else {

				// Actor is either standing around, on knees, layied down or etc...
				bool isActorAtClosetExit = ToolsActors.IsActorAtSelectedTransform(transform, manager.apartmentManager.doorCloset.doorProperties.triggerExit.position);
				// The closet animation needs this actor at the closet exit trigger and the target
				// at its entry trigger.
				bool isActorAtClosetEntry = ToolsActors.IsActorAtSelectedTransform(newAction.selectedObject, manager.apartmentManager.doorCloset.doorProperties.triggerEntry.position);

				bool playerActorUsingDoorFrame = false;
				bool targetActorUsingDoorFrame = false;

				// Gives an angle to the handcuff floor reference; beyond ±90 degrees it picks the
				// bed-corner animation below.
				Floor_Reference handcuffReference = manager.apartmentManager.floorReferenceManager.GetHandcuffedFloorReferenceTrigger(transform, FloorRefHandcuffSelectionType.Handcuffing_All);

				float facingToTargelAngle = ToolsObject.GetFlatFacingAngle(transform, handcuffReference.refTrigger.position);

				foreach(Obj_Properties_Class examineList in manager.allDoorsList) {

					// Every door is checked for either actor idling in its door-frame area.
					if(examineList.doorProperties.idleActorsInDoorFrameArea.Contains(transform)) {
						playerActorUsingDoorFrame = true;
					}
					if(examineList.doorProperties.idleActorsInDoorFrameArea.Contains(newAction.selectedObject)) {
						targetActorUsingDoorFrame = true;
					}
				}

				// The closet animation also skips snapping the target, because it sets
				// packIntoClosetFlag.
				if(isActorAtClosetEntry && isActorAtClosetExit) {
					packIntoClosetFlag = true;
					activeActionInteraction.activeActionAnim = ToolsActions.GetRandomAnimationFromSet(PlayerActionAnims.LockActorCloset_01);
				} else if(ToolsActors.IsPositionInsideBedroomStripeAreas(targetActorProperties.actorNavMeshPivotPosRef.position, 2)
				|| ((playerActorUsingDoorFrame && targetActorProperties.currentHotspot.location != Manager.currentLocation.Kitchen)
				|| (((targetActorUsingDoorFrame && playerProperties.currentHotspot.location == Manager.currentLocation.Kitchen)
				|| (playerProperties.currentHotspot.location == Manager.currentLocation.Bathroom && targetActorProperties.currentHotspot.location == Manager.currentLocation.Bathroom && Vector3.Distance(playerProperties.actorNavMeshPivotPosRef.position, manager.apartmentManager.doorBathroom.transform.position) < Vector3.Distance(targetActorProperties.actorNavMeshPivotPosRef.position, manager.apartmentManager.doorBathroom.transform.position))
				|| facingToTargelAngle > 90f || facingToTargelAngle < -90f || targetActorProperties.currentHotspot.location == Manager.currentLocation.Closet)))) {
					// Bed corner is chosen when any one of these holds: the target is in the
					// bedroom stripe areas; this actor is in a door frame and the target is
					// outside the Kitchen; the target is in a door frame and this actor is in the
					// Kitchen; both are in the Bathroom and this actor is nearer the bathroom
					// door; the handcuff angle is beyond ±90; or the target is in the Closet.
					activeActionInteraction.activeActionAnim = PlayerActionAnims.LockActorBedCorner;

				} else if(newAction.selectedObject == manager.actorPlayer) {
					// Locking the player picks its variant from whether the cop has already
					// handcuffed them.
					if(manager.storyPlayer.handcuffedByCop.state) {
						activeActionInteraction.activeActionAnim = PlayerActionAnims.LockActorStanding_Player_02;
					} else {
						activeActionInteraction.activeActionAnim = PlayerActionAnims.LockActorStanding_Player_01;
					}
				} else {
					activeActionInteraction.activeActionAnim = ToolsActions.GetRandomAnimationFromSet(PlayerActionAnims.LockActorStanding_Random_01);
				}
			}

			if(!packIntoClosetFlag) {
				// Standing locks snap the target to this actor's standing trigger so the paired
				// animation lines up.
				ToolsActors.SnapActorToTransform(newAction.selectedObject, playerProperties.triggerStanding, true);
			}

			// Playing animation
			activeActionInteraction.activePlayerAction = PlayerActions.IsLockingActor;

			animController.SetAnimatorTrigger(AnimLayer.BaseLayer);

			if(newAction.selectedObject == manager.actorWife) {

				// The wife's reaction conversation starts only while she is inside the apartment;
				// locking the player always starts its own intro conversation.
				if(manager.actorWifeProperties.isInsideApartment.state) {

					StartAnimationConversation(activeAction, manager.dialogManager.reactionLockedConversationIntro);
				}
			} else if(newAction.selectedObject == manager.actorPlayer) {

				StartAnimationConversation(activeAction, manager.dialogManager.reactionAaronLockedConversationIntro);
			}

			// The target gets the same animation, with this transform as master of the pair, so
			// both actors play matched parts.
			targetActorInteractions.IsLockedAction(activeActionInteraction.activeActionAnim);
			targetActorInteractions.animController.activeAnimationPairActor.DefineAnimPairForSlaveActor(transform, activeActionInteraction.activeActionAnim);

			ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Locked " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ".");

		} else {
			// FACE EACH OTHER BEFORE LOCKING.
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.FaceEachOtherAction, newAction.selectedObject, ActionAddType.Start);
		}

	}

	// IS LOCKING ACTOR UPDATE
	private void IsLockingActorUpdate() {
		// At the end, the locked actor becomes a child of this actor, placed 0.5 forward on local
		// z with zero rotation, and its control mode is refreshed.
		if(animController.IsEndActionAnimIdleState()) {

			// RESET LOCK ACTION PARENTS.
			currentLockedActor.parent = transform;
			currentLockedActor.localPosition = new Vector3(0f, 0f, 0.5f);
			currentLockedActor.localRotation = Quaternion.Euler(0f, 0f, 0f);
			currentLockedActor.GetComponent<AnimController>().UpdateControlMode();

			EndActiveAction();
		}
	}


	// TARGET ACTOR BEING LOCKED ACTION.
	public void IsLockedAction(PlayerActionAnims parentActionAnim) {

		// The lock animation is given by the locking actor, so both actors play the same one.
		activeActionInteraction.activeActionAnim = parentActionAnim;

		// RESET ALL OTHER STANDING TRIGGERS
		ClearStandUpTriggers();

		// DISABLE NAVIGATION.
		playerProperties.SetNavMeshAgentState(Player_Properties.AgentState.Disabled);

		// currentLockParent was set by the locking actor in LockActorAction before this call.
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Is locked by " + ToolsObject.GetObjectName(currentLockParent, ToolsObject.NameType.LogLine) + ".");

		activeActionInteraction.activePlayerAction = PlayerActions.IsBeingLocked;

		animController.SetAnimatorTrigger(AnimLayer.BaseLayer);
	}


	// IS LOCKED UPDATE
	public void IsLockedUpdate() {
		// The locked actor's action ends at its own end-of-action idle state, which does not
		// depend on when the locker finishes.
		if(animController.IsEndActionAnimIdleState()) {

			Debug.Log("IsLockedUpdate(" + transform.name + ") End of IsLockedAction() / actorPosition: " + transform.position.ToString("F4"));

			EndActiveAction();
		}
	}

	// STOP LOCKING ACTOR ACTION
	private void StopLockActorAction(bool isLockedInterrupted) {

		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Unlocked actor " + ToolsObject.GetObjectName(currentLockedActor, ToolsObject.NameType.LogLine) + ".");
		// Needs currentLockedActor to be set. It is cleared afterwards so the next LockActorAction
		// records a new target.
		currentLockedActor.GetComponent<Player_Interactions>().StopBeingLockedActorAction(isLockedInterrupted);
		currentLockedActor = null;
	}

} // CLASS
