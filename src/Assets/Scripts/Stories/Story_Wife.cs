/*
 * Drives the wife character's tasks as step-driven routines. Each public Do method reads the
 * current task's step from the wife's actor content and queues movement, dialog, door, switch and
 * wait actions through ToolsActions.AddAction or dialog-generated sequences. It then moves the
 * step forward so the next call runs the following case. Story flags and counters on this partial
 * class and on the manager's other stories decide which lines and actions get queued, and the
 * routines update them as they go; these include knowledge states, totals such as
 * waitForAaronToLeaveToiletTotal or frontDoorOpenBeforeCop, and currentVentBeingOpen. Some
 * routines end with manager.taskManager.TaskComplete, while others loop back to an earlier step or
 * stop on a step that no case handles.
 */
using UnityEngine;

public partial class Story_Wife : MonoBehaviour {

	public void DoAskAaronToLeaveBathroom() {
		// Only step 1 is handled, and this method leaves step at 1 in every branch. Each call
		// therefore re-runs this case, and the routine never calls TaskComplete itself.
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// When the cop is already inside the apartment, the panic-at-being-handcuffed
				// dialog sequence is generated toward the cop, and no bathroom line is queued.
				if (manager.actorCopProperties.isInsideApartment.state) {
					playerInteractions.GenerateActionSequenceFromDialog (manager.dialogManager.panicAtBeingHandcuffedSequence, manager.actorCop);
				} else {
					// The leavingApartment talk is chosen only after the wait counter has passed 3
					// and the doorbell has not been heard. Starting from 0, four passes through
					// the else branch below raise the total to 4, so the fifth call takes this
					// branch.
					if (waitForAaronToLeaveToiletTotal.total > 3f && !heardCopRingDoorbell.state) {
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.leavingApartment);
					} else {
						// The line pool depends on the front door: a Closed front door picks a
						// random closeDoor line, and any other door state picks a random
						// useBathroom line.
						if (manager.apartmentManager.doorFront.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed) {
							ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.closeDoor_Random));
						} else {
							ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.useBathroom_Random));
						}
						// A 4 second wait follows the line. The counter then grows by 1, so
						// repeated calls eventually exceed the threshold checked above.
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 4f, manager.actorPlayer);
						waitForAaronToLeaveToiletTotal.total += 1f;
						playerProperties.currentActorContent.currentTask.step = 1;
					}
				}
				break;
		} // end switch current task
	} // end DoAskAaronToLeaveBathroom()

	public void DoLeaveBathroomForCop() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// knowsCopIsHome is granted at once, before the leave-bathroom dialog sequence is
				// generated toward the cop.
				manager.knowledgeInteractions.GetKnowledge (knowsCopIsHome);
				playerInteractions.GenerateActionSequenceFromDialog (manager.dialogManager.leaveBathroomForCopSequence, manager.actorCop);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// The bathroom bolt lock open is queued ahead of the door open, so the unlock
				// comes first in the wife's action list.
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.UseBoltLockAction,
					PlayerActionParameter.Open,
					manager.apartmentManager.doorBathroom.doorProperties.doorLockObject.transform
				);
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.UseDoorAction,
					PlayerActionParameter.Open,
					manager.apartmentManager.doorBathroom.transform
				);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				// Step 3 only advances the step to 4, and no case here handles 4.
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		} // end switch current task
	} // end DoLeaveBathroomForCop()

	public void DoPrepareBedroomToRead() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// make sure wife is in the bedroom
				if (playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom) {
					// The walk to the bedroom door's entry trigger is queued only when the wife's
					// current hotspot is outside the bedroom. The light switch action below is
					// queued either way.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorBedroom.doorProperties.triggerEntry);
				}

				// turn the lightswitch ON
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.UseSwitchAction,
					PlayerActionParameter.On,
					manager.apartmentManager.switchBedroom.transform
				);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// If she already sits on the bedroom chair, only a 0.1 second wait is queued.
				// Otherwise nothing is added, and in both cases the step advances so case 3
				// completes the task.
				if (playerInteractions.currentSitObject == manager.apartmentManager.objChairBedroom.transform &&
					playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown
				){
					// wife is already sitting down and ready to read
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 0.1f);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoPrepareBedroomToRead()

	public void DoReadInBedroom() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// If wife isn't reading
				if (playerInteractions.currentPlayerIdle != PlayerActionIdles.Reading) {
					// wife needs to sit down and read
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objChairBedroom.transform);
					// The sit and read actions are queued only when her current idle is not
					// Reading, so a call while she is already reading adds nothing.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReadBookAction, manager.apartmentManager.objBookWife.transform);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// repeat the task!
				playerProperties.currentActorContent.currentTask.step = 1;
				// Resetting to step 1 makes this routine loop without completing. Each pass
				// re-checks the reading idle, so sitting and reading are re-queued only after
				// something has stopped her.
				break;
		} // end switch current task
	} // end DoReadInBedroom()

	public void DoComplaintAboutLightBedroom() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Stop reading
				if (playerInteractions.currentPlayerIdle == PlayerActionIdles.Reading) {
					// StopReadingAction is queued only in the Reading idle, and it receives the
					// current idle object as its target.
					ToolsActions.AddAction(
						playerProperties.currentActorContent,
						ActionID.StopReadingAction, 
						playerInteractions.currentPlayerIdleObject
					);
				}

				// Dialog about light
				if (wifeKnowsAaronIsHome.state) {
					if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown) {
						if (playerStopWifeReadingBedroom.total == 1f) {
							ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.complaintLightBedroom01);
						} else if (playerStopWifeReadingBedroom.total == 2f) {
							ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.complaintLightBedroom02);
						}						
					}
				}

				// Move to the switch
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.switchBedroom.transform);

				// The walk to the bedroom switch is queued whatever dialog was chosen. The switch
				// is used in step 2, and step then becomes 3, which no case here handles.
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Turn on the lightswitch
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.UseSwitchAction,
					PlayerActionParameter.On,
					manager.apartmentManager.switchBedroom.transform
				);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		} // end switch current task
	} // end DoComplaintAboutLightBedroom()

	public void DoComplaintAboutChairBedroom() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Reking movement!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointBedroom);

				// Dialog about chair
				playerInteractions.GenerateActionSequenceFromDialog (manager.dialogManager.complaintAboutChairBedroomSequence, manager.actorPlayer);

				// The walk to the bedroom waypoint is queued before the chair-complaint sequence
				// is generated. Step then moves to 2, which no case here handles.
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		} // end switch current task
	} // end DoComplaintAboutChairBedroom()

	public void DoGoToSleep() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Dialog about having dinner
				if (isHavingDinner.state) {
					// goToSleep01 is added only while isHavingDinner is set, and goToSleep02 is
					// added on every call of this case.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.goToSleep01);
				}

				// Dialog about needing to nap
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.goToSleep02);

				// Dinner
				if (dinnerObjectsManagement.objDinnerGlass != null) {
					// The drop onto the kitchen table is queued only when the dinner glass object
					// exists. The music sting below plays immediately when this case runs, not
					// after the queued lines.
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.DropObjectAction,
						dinnerObjectsManagement.objDinnerGlass.transform,
						manager.apartmentManager.objKitchenTable.transform
					);
				}

				// Music Sting!
				manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_Drugged_GoingToNap_Set);

				// Wait
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Dialog about having a small nap
				if (wifeKnowsAaronIsHome.state &&
					manager.actorPlayerProperties.currentActorContent.currentStory != manager.storyPlayer.FallAsleepStory &&
					!manager.storyPlayer.isSleeping.state && !manager.storyPlayer.onThePhone.state &&
					!isScaredAboutPast.state && !manager.storyPlayer.hiddenInCloset.state) {
						// The haveLittleNap talk needs every condition to hold: she knows Aaron is
						// home, the player's story is not FallAsleepStory, the player is not
						// sleeping, on the phone or hidden in the closet, and she is not scared
						// about the past. If any condition fails, the step still advances and case
						// 3 completes the task.
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.haveLittleNap);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoGoToSleep()

	public void DoSleepInBed() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// get to the bedroom door
				if (playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom) {
					// The wife walks to the bedroom door only when her hotspot is outside the
					// bedroom, then turns the switch Off wherever she is.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorBedroom.doorProperties.triggerEntry);
				}

				// turn the lightswitch OFF
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.UseSwitchAction,
					PlayerActionParameter.Off,
					manager.apartmentManager.switchBedroom.transform
				);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// (close the door if Aaron is outside the bedroom)
				if (manager.actorPlayerProperties.currentHotspot.location != Manager.currentLocation.Bedroom) {
					// This checks the player's hotspot, not the wife's: the bedroom door is closed
					// only when the player is outside the bedroom. The walk to the bed is queued
					// either way.
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.UseDoorAction,
						PlayerActionParameter.Close,
						manager.apartmentManager.doorBedroom.transform
					);
				}

				// move to the bed
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.objBed.transform);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				// Sit on the bed!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objBed.transform);

				// Sitting on the bed gets its own step, after the step that queued the walk to it.
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 4:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoSleepInBed()

	public void DoGetDruggedOut() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Got Knowledge
				manager.knowledgeInteractions.GetKnowledge (manager.storyPlayer.druggedWife);

				if (isHavingDinner.state) {
					manager.knowledgeInteractions.GetKnowledge (manager.storyPlayer.druggedWifeWithDinner);
				}

				// Get drugged out!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PassOutAction);

				// PassOutAction is queued here. Step 2 then starts the Breathing emotional state
				// directly and moves the step to 3, which no case handles.
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Get drugged out!
				playerProperties.StartActorEmotionalState (EmotionalState.Breathing);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		} // end switch current task
	} // end DoGetDruggedOut()

	public void DoReactToAaronDruggedOut() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// React to Aaron
				playerInteractions.GenerateActionSequenceFromDialog (manager.dialogManager.reactToAaronDruggedSequence, manager.actorPlayer);

				// The reaction to the drugged player comes entirely from the generated dialog
				// sequence. Case 2 completes the task on the next call.
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoReactToAaronDruggedOut()

	// Reactions LAYER
	public void DoHearVentBeingOpen() {
		// Hearing the vent queues the whatIsIt line and grants wifeKnowsAaronIsHome at once. That
		// flag later gates the light complaint lines, the nap talk and the front-door lines.
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Say "What was that?"
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.whatIsIt);

				// Flag Wife Knows Aaron is home!
				manager.knowledgeInteractions.GetKnowledge (wifeKnowsAaronIsHome);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoHearVentBeingOpen()

	public void DoIgnoreVentOpening() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// ignore for one second
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, manager.actorPlayer);

				// The ignoreVentOpening line is added only when the stored vent is the bathroom
				// vent. Any other vent, or null, gets only the 1 second wait.
				if (currentVentBeingOpen == manager.apartmentManager.objVent_Bathroom) {
					// comment on the bathroom vent
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.SayLineAction,
						manager.actorPlayer,
						ActorLineID.ignoreVentOpening
					);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Reset!
				currentVentBeingOpen = null;

				// currentVentBeingOpen is cleared before completing, so the next vent reaction
				// compares against a fresh value. The other vent routines below clear it the same
				// way.
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoIgnoreVentOpening()

	public void DoReactToOpeningVent() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			// The line depends on currentTask.total: 3 gives reactToVent01 and 2 gives
			// reactToVent02. Any other value, including 0 or more than 3, falls to reactToVent03.
			case 1:
				// pause for moment!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f);

				// Say about opening the vent
				if (playerProperties.currentActorContent.currentTask.total == 3) {
					// first dialog
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.SayLineAction,
						manager.actorPlayer,
						ActorLineID.reactToVent01
					);
				} else if (playerProperties.currentActorContent.currentTask.total == 2) {
					// second dialog
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.SayLineAction,
						manager.actorPlayer,
						ActorLineID.reactToVent02
					);
				} else { // total is 1
					// 1 time left
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.SayLineAction,
						manager.actorPlayer,
						ActorLineID.reactToVent03
					);
				}

				// move to player
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorPlayer);

				// After the line, a walk to the player is queued, and the step moves to 2.
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			// Step 2 never advances. Every later call re-queues the 0.1 second wait, a random
			// stopUsingVent line and a 2 second wait, so this routine repeats until something else
			// replaces the task.
			case 2:
				// give player time to move
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 0.1f, manager.actorPlayer);

				// Say 
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.SayLineAction,
					manager.actorPlayer,
					ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.stopUsingVent_Random)
				);

				// pause for moment!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f, manager.actorPlayer);
				break;
		} // end switch current task
	} // end DoReactToOpeningVent()

	public void DoReactToStopOpeningVent() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// pause for moment!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, manager.actorPlayer);

				// Dialog about not open vent
				if (playerProperties.currentActorContent.currentTask.total == 2) {

					// A total of exactly 2 picks reactToStopVent01. Every other value, not only 1,
					// gets the reactToStopVent02 final warning.
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.SayLineAction,
						manager.actorPlayer,
						ActorLineID.reactToStopVent01
					);
				} else { // total is 1 - final warning
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.SayLineAction,
						manager.actorPlayer,
						ActorLineID.reactToStopVent02
					);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Reset!
				currentVentBeingOpen = null;

				// The stored vent is cleared in step 2, in the same call that completes the task.
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoReactToStopOpeningVent()

	/// <summary>
	/// The stored vent object is compared with the bathroom vent. A match generates the
	/// bathroom-specific sequence, and any other vent or null generates the generic open-vent
	/// sequence.
	/// </summary>
	public void DoReactToOpenVent() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// pause for moment!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, manager.actorPlayer);

				// is it the bathroom vent opening?
				if (currentVentBeingOpen == manager.apartmentManager.objVent_Bathroom) {
					// react to bathroom vent
					playerInteractions.GenerateActionSequenceFromDialog (manager.dialogManager.reactToOpenVentBathroomSequence, manager.actorPlayer);
				} else {
					// react to random vent
					playerInteractions.GenerateActionSequenceFromDialog (manager.dialogManager.reactToOpenVentSequence, manager.actorPlayer);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Reset!
				currentVentBeingOpen = null;

				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoReactToOpenVent()

	public void DoConfessedHerPastToAaron() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Knowledge
				if (!heardAboutNewspaperInnocence.state && !manager.storyPlayer.sawPolaroidDate.state) {
					manager.knowledgeInteractions.GetKnowledge (manager.storyPlayer.sawPolaroidDate);
				}

				// Can Prove Innocence Instead!
				if (manager.storyPlayer.provedSarahInnocenceOnce.state ||
					(manager.storyPlayer.canProveSarahInnocence.state && wifeHasPolaroid.state)) {
					// Say that Aaron has proved Sarah's innocence already!
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.TalkToAction,
						manager.actorPlayer,
						manager.dialogManager.proveSarahInnocence
					);
				} else { // Wait for Aaron's decision
					// Play Selected Music Sting!
					if (!manager.storyPlayer.provedSarahInnocenceOnce.state) {
						// The else branch runs only when provedSarahInnocenceOnce is false, so
						// this check passes whenever the branch runs. The innocence branch above
						// is taken when Aaron proved it once, or can prove it while she holds the
						// polaroid; for example, canProve true with wifeHasPolaroid false lands
						// here.
						manager.musicInteractions.PlayOneShotMusicStingEvent(
							MusicStingEvent.Wife_Confession_WaitingReply
						);
					}

					// stand up!
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.StandUpInteraction
					);

					// leads to Reaction LAYER
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.ReactionAction, manager.actorPlayer,
						PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_00
					);
				}

				// Both branches advance to step 2, whether she talked about innocence or stood up
				// and queued the 00 reaction.
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Say One-Liners
				if (confessPastToAaronConversation_part01.state) {
					// The two parts are spread over task runs. On the first run, part01 is set and
					// queued here, then case 3 queues part 02 without setting its flag. On a
					// second run, part02 is set and queued here and case 3 skips it. Once both
					// flags are set, case 2 completes at once.
					if (confessPastToAaronConversation_part02.state) {
						// both parts said, task completed
						manager.taskManager.TaskComplete (playerProperties.currentActorContent);
					} else { // say part 2
						confessPastToAaronConversation_part02.state = true;

						ToolsActions.AddAction(playerProperties.currentActorContent,
							ActionID.ReactionAction, manager.actorPlayer,
							PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_02
						);

						playerProperties.currentActorContent.currentTask.step += 1;
					}
				} else { // say part 1
					confessPastToAaronConversation_part01.state = true;

					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.ReactionAction, manager.actorPlayer,
						PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_01
					);

					playerProperties.currentActorContent.currentTask.step += 1;
				}
					
				break;
			case 3:
				// This queues part 02 only when its flag is still unset, which happens only on the
				// run that just said part 01.
				if (!confessPastToAaronConversation_part02.state) {
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.ReactionAction, manager.actorPlayer,
						PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_02
					);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 4:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task

	} // end DoConfessedHerPastToAaron()

	// EXIT APARTMENT LAYER
	public void DoGoToApartmentExit() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Knowledge
				if (!wantsToSleep.state && playerProperties.isGettingDrugged.state) {
					// wantsToSleep is granted only while she is being drugged, and only if she
					// does not already have it.
					manager.knowledgeInteractions.GetKnowledge (wantsToSleep);
				}

				// Goto the exit trigger
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorFront.doorProperties.triggerEntry);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Opens front door!
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.UseDoorAction,
					PlayerActionParameter.Open,
					manager.apartmentManager.doorFront.transform
				);

				// Goto outside exit waypoint
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointPlayerStart);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				// Restarting
				if (manager.storyPlayer.knowsRestartExitApartment.state) {
					// stop wife!

					// If Aaron knows restart
					playerInteractions.GenerateActionSequenceFromDialog (manager.dialogManager.exitApartmentSequence, manager.actorPlayer);

					// With knowsRestartExitApartment set, the exit dialog sequence is generated
					// and step becomes 10; the += 1 below makes it 11, which no case handles, so
					// case 4's TaskComplete is not reached. Without that knowledge, step goes from
					// 3 to 4 and the next call completes the task.
					playerProperties.currentActorContent.currentTask.step = 10;
				} 

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 4:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoGoToApartmentExit()

	public void DoWaitForAaronBeforeEscape() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Talk to Aaron about Escape!
				playerInteractions.GenerateActionSequenceFromDialog (manager.dialogManager.waitForAaronBeforeEscapeSequence, manager.actorPlayer);

				// The escape talk is produced entirely by the generated dialog sequence. Case 2
				// completes the task on the following call.
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoWaitForAaronBeforeEscape()

	public void DoStartLeaveHouseAfterCop() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Pause for a second!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f);

				// Line (wife) to the cop
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.SayLineAction,
					manager.actorCop,
					ActorLineID.wifeWait // said while Cop is inside
				);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Open Door! and prepare for leave
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.UseDoorAction,
					PlayerActionParameter.Open,
					manager.apartmentManager.doorFront.transform
				);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoStartLeaveHouseAfterCop()

	public void DoStartLeaveTheHouse() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Knowledge
				if (!wantsToSleep.state && playerProperties.isGettingDrugged.state) {
					manager.knowledgeInteractions.GetKnowledge (wantsToSleep);
				}

				// Crying starts unless both the vent story started and she saw the bathroom vent
				// opened, and only when the couch-idle story has not started or either vent
				// condition holds. Nothing started gives crying. Only the couch story started
				// gives no crying. The vent story started with the vent seen also gives no crying.
				if ((!ReactToOpeningVentStory.isStarted || !sawAaronOpenBathroomVent.state) &&
					(!IdleMomentsCouchStory.isStarted || ReactToOpeningVentStory.isStarted || sawAaronOpenBathroomVent.state)) {
					playerProperties.StartActorEmotionalState(EmotionalState.Crying, true, true);
				}				

				// This whole routine finishes within a single call to step 1.
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoStartLeaveTheHouse()

	public void DoOpenDoorToLeaveTheHouse() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Decided to leave! and prepare for leave
				if (playerProperties.isInsideApartment.state) {
					// wife is inside the apartment, so go to hallway
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.GoToWaypointAction,
						manager.apartmentManager.doorFront.doorProperties.triggerEntry
					);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				actorDialog randomLeave = manager.dialogManager.leaveApartment_Random;

				// Pool priority is as follows. Cop arrival started, or knowledge of Abraham or of
				// the brother, wins first, then ConfessedHerPast, then FoundPastItem. If none
				// applies, randomLeave keeps the default leave pool.
				if (WaitForCopArrivalStory.isStarted || knowsYouKilledAbraham.state || knowsYouAreHerBrother.state) {
					// Leave Lines - after Cop starts
					randomLeave = manager.dialogManager.leaveApartment_Random_WaitForCopArrival;
				} else if (ConfessedHerPastStory.isStarted) {
					// Leave Lines - after confessing past
					randomLeave = manager.dialogManager.leaveApartment_Random_ConfessedHerPast;
				} else if (FoundPastItemStory.isStarted) {
					// Leave Lines - after finding past
					randomLeave = manager.dialogManager.leaveApartment_Random_FoundPastItem;
				} 

				// Dialog about leaving
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.SayLineAction,
					ToolsDialog.GetRandomLineFromDialog(randomLeave)
				);
							
				// The front door open is queued only while she is inside the apartment. Outside,
				// she just says the line.
				if (playerProperties.isInsideApartment.state) {
					// wife is inside the apartment
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.UseDoorAction,
						PlayerActionParameter.Open,
						manager.apartmentManager.doorFront.transform
					);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoOpenDoorToLeaveTheHouse()
		
	public void DoGetInElevator() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// goto waypoint at waypointElevatorOutside
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointElevatorOutside);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// The elevator doors are set directly when this case runs, before the queued walk
				// into the elevator and the look back at the outside waypoint.
				manager.SetElevatorDoors (Obj_Properties_Class.DoorState.Open);

				// goto waypointElevatorStart
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointElevatorStart);

				// look at waypointElevatorOutside
				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.LookAtTargetInteraction,
					manager.apartmentManager.waypointElevatorOutside
				);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				// wait
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 3f);

				// The doors are closed directly in the same call that queues the 3 second wait,
				// not after the wait.
				manager.SetElevatorDoors (Obj_Properties_Class.DoorState.Closed);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 4:
				// Elevator Descend Sting!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 10f);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 5:
				// end task
				manager.knowledgeInteractions.GetKnowledge (wifeGotInsideElevator);
				break;
		} // end switch current task
	} // end DoGetInElevator()

	public void DoReturnToApartment() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// When she is outside the apartment, she walks to the front door's exit trigger
				// here and opens the door in step 2. When she is inside, both steps add nothing.
				if (!playerProperties.isInsideApartment.state) {
					// player not inside apartment (could be waiting at elevator)
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorFront.doorProperties.triggerExit);
				}

				// move to the next step
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				if (!playerProperties.isInsideApartment.state) {
					// player not inside apartment (could be waiting at elevator), so open the door!
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.UseDoorAction,
						PlayerActionParameter.Open,
						manager.apartmentManager.doorFront.transform
					);
				}

				// move to the next step
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				// goto waypoint
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorFront.doorProperties.triggerEntry);

				// Cop Flag
				manager.storyCop.wifeReturnedToApartment.state = true;

				// move to the next step
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		} // end switch current task
	} // end DoReturnToApartment()

	public void DoFoundPastItem() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// pause for moment!
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f);

				// The foundPastItem line is triggered from the pocket watch's transform, and a
				// walk to the watch is queued after it.
				Transform triggerDialog =  manager.apartmentManager.objPocketWatch.transform;

				ToolsActions.AddAction(playerProperties.currentActorContent,
					ActionID.SayLineAction,
					triggerDialog,
					ActorLineID.foundPastItem
				);

				// move to the item
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.objPocketWatch.transform);

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Flag that Wife now suspects Aaron is home!
				suspectsAaronIsHome.state = true;

				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoFoundPastItem()

	public void DoReactToPastItem() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Start motion and dialog!
				Transform triggerDialog =  manager.apartmentManager.objPocketWatch.transform;
				// The line is triggered from the pocket watch unless the watch's pick-up parent is
				// ActorUI, in which case it comes from the player instead.
				if (manager.apartmentManager.objPocketWatch.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI) {
					triggerDialog = manager.actorPlayer;
				}

				// reactToPastItem01 is used once she has confessed her past, and reactToPastItem02
				// is used otherwise.
				if (confessedHerPast.state) {
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.SayLineAction,
						triggerDialog,
						ActorLineID.reactToPastItem01
					);
				} else {
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.SayLineAction,
						triggerDialog,
						ActorLineID.reactToPastItem02
					);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// The pick-up is queued only with line of sight to the watch. The step advances
				// either way, so case 3 completes the task regardless.
				if (playerProperties.LineOfSight (manager.apartmentManager.objPocketWatch.transform)) {
					// pick-up object!
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.PickUpObjectAction,
						manager.apartmentManager.objPocketWatch.transform
					);
				}
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoReactToPastItem()

	public void DoCloseFrontDoor() {
		switch (playerProperties.currentActorContent.currentTask.step) {
			case 1:
				// Wait for moment
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f);

				// Dialog about closing door...
				if (wifeKnowsAaronIsHome.state) {
					// The line follows frontDoorOpenBeforeCop.total: 2 gives closeFrontDoor03, 1
					// gives closeFrontDoor02, and any other value, such as 0 or 3, gives
					// closeFrontDoor01.
					if (frontDoorOpenBeforeCop.total == 2f) {
						// Close the door! third time
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.closeFrontDoor03);
					} else if (frontDoorOpenBeforeCop.total == 1f) {
						// Close the door! second time
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.closeFrontDoor02);
					} else {
						// Close the door! first time
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.closeFrontDoor01);
					}
				} else {
					// Straight up yelling!
					playerInteractions.GenerateActionSequenceFromDialog (manager.dialogManager.closeFrontDoorSequence, manager.apartmentManager.doorBathroom.transform);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				// Close the door!
				frontDoorOpenBeforeCop.total += 1f;

				if (frontDoorOpenBeforeCop.total < 3f) {
					ToolsActions.AddAction(playerProperties.currentActorContent,
						ActionID.UseDoorAction,
						PlayerActionParameter.Close,
						manager.apartmentManager.doorFront.transform
					);

					// If Wife doesn't know Aaron is home...
					if (!wifeKnowsAaronIsHome.state) {
						// This applies only when she does not know Aaron is home. The suspicion
						// flag is set at once, and the bolt lock close is queued after a 1 second
						// wait that follows the door close.
						suspectsAaronIsHome.state = true;

						// wait, before closing the bolt lock...
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f);

						// Close the bolt lock!
						ToolsActions.AddAction(playerProperties.currentActorContent,
							ActionID.UseBoltLockAction,
							PlayerActionParameter.Close,
							manager.apartmentManager.doorFront.doorProperties.doorLockObject.transform
						);
					}

				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 3:
				// Reset!
				frontDoorOpenBeforeCop.state = false;

				manager.taskManager.TaskComplete (playerProperties.currentActorContent);
				break;
		} // end switch current task
	} // end DoCloseFrontDoor()


} // end Story_Wife class
