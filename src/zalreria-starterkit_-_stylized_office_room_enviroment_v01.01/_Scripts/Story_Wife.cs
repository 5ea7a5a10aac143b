/*
 * Runs the wife actor's scripted reactions as small step machines. Each Do method reads the step
 * counter of her current task, queues actions for that step (waits, walks, spoken lines, dialog
 * sequences), then moves the counter on. Which line or target is chosen depends on knowledge flags
 * on this class and on the player, cop and story objects reached through manager, and some steps
 * also set knowledge or play a music sting. Many handlers end with TaskComplete on a later step.
 * Others stop advancing, or set the step back so the same step runs again on the next call.
 */
using System;
using UnityEngine;

public partial class Story_Wife : MonoBehaviour
{
	/// <summary>
	/// Step 1 queues the approach and an opening line, step 2 queues the reactToCopInsideSequence
	/// dialog, and step 3 only checks flags. Step 3 neither advances nor completes the task, so
	/// every later call stays at 3 and repeats that check.
	/// </summary>
	public void DoReactToCopInside()
	{
		// Any step other than 1, 2 or 3 falls to default and does nothing.
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			default:
				return;
			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f);
				// The wife walks to the player only when she and the player are both in the
				// Bedroom and the cop's current story is IntroductionToAaronStory. If any of those
				// fails she goes to waypointReactCopOutside.
				if(playerProperties.currentHotspot.location == Manager.currentLocation.Bedroom 
				   && manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Bedroom
				   && manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.IntroductionToAaronStory)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorPlayer);
				}
				else
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointReactCopOutside);
				}

				// Nested flag tests pick at most one line, and in one case none. Example:
				// wifeKnowsAaronIsHome and heardAboutCop true, believesInRestart and
				// aaronConfessedToWife false, knowsSheIsAccusedOfMurder true gives no line, so
				// only the wait and the walk are queued.
				if(wifeKnowsAaronIsHome.state)
				{
					if(heardAboutCop.state)
					{
						// Either flag is enough for reactCopInside01, and this test comes before
						// the accused check.
						if(believesInRestart.state || aaronConfessedToWife.state)
						{
							ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.reactCopInside01);
						}
						else if(!knowsSheIsAccusedOfMurder.state)
						{
							ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.reactCopInside02);
						}
					}
					else
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.reactCopInside03);
					}
				}
				else
				{
					// When wifeKnowsAaronIsHome is false, two lines are queued one after the
					// other, 04 then 05.
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.reactCopInside04);
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.reactCopInside05);
				}
				playerProperties.currentActorContent.currentTask.step+=1;
				break;
			case 2:
				playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.reactToCopInsideSequence, manager.actorCop);
				playerProperties.currentActorContent.currentTask.step+=1;
				break;

			case 3:
				// This only ever sets wantsToHideInBathroom to true. It never clears it, so a
				// later call cannot undo an earlier one.
				if(knowsSheIsAccusedOfMurder.state && !believesInRestart.state)
				{
					wantsToHideInBathroom.state = true;
				}

				break;
		}
	}

	/// <summary>
	/// Step 1 queues a short wait, an optional line and a stand-up. Step 2 optionally queues a
	/// walk, and step 3 completes the task.
	/// </summary>
	public void DoReactToDoorbell()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			default:
				return;

			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 0.5f);
				// With wifeKnowsAaronIsHome false no line is chosen and step 1 only queues the
				// wait and the stand-up.
				if(wifeKnowsAaronIsHome.state)
				{
					if(aaronConfessedToWife.state)
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorFront.transform, ActorLineID.reactToDoorbell01);
					}
					else if(manager.actorPlayerProperties.isElectrocuted.state || (confessedHerPast.state && !knowsSheIsInnocent.state)  || (confrontedAboutHerPast.state && !knowsSheIsInnocent.state) || (wifeHasWatch.state && !knowsSheIsInnocent.state))
					{
						// Each of the three past, confrontation and watch flags counts here only
						// while knowsSheIsInnocent is false. isElectrocuted on the player counts
						// regardless.
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorFront.transform, ActorLineID.reactToDoorbell02);
					}
					else if(wontAnswerDoor.state
					        || (manager.storyPlayer.proveRestartItemsList.Contains(manager.apartmentManager.doorFront.doorProperties.peepholeObject.transform) && manager.storyPlayer.knowsAboutCop.state))
					{
						// Reached when wontAnswerDoor is set, or when both of these hold: the
						// door's peephole object is in storyPlayer.proveRestartItemsList and the
						// player knowsAboutCop.
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorFront.transform, ActorLineID.reactToDoorbell03);
					}
					else if(manager.storyCop.copSaidHello.state)
					{
						// copSaidHello is tested before heardAboutCop. If both are true the result
						// is reactToDoorbell04, and 06 is skipped.
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactToDoorbell04);
					}
					else if(heardAboutCop.state)
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactToDoorbell06);
					}
					else
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactToDoorbell05);
					}
				}
				// The stand-up is queued on every path through step 1, whatever line was chosen.
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);

				playerProperties.currentActorContent.currentTask.step+=1;
				break;

			case 2:
				// The wife only moves in step 2 when wontAnswerDoor is set. From the Kitchen she
				// goes to waypointReactCopOutside, and from anywhere else to waypointBathroomExit.
				if(wontAnswerDoor.state)
				{
					if(playerProperties.currentHotspot.location == Manager.currentLocation.Kitchen)
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointReactCopOutside);
					}
					else
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointBathroomExit);
					}
				}

				playerProperties.currentActorContent.currentTask.step+=1;
				break;

			case 3:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		}
	}

	/// <summary>
	/// Step 1 queues opening the front door. Step 2 may queue a line and a walk to the entry
	/// trigger, then queues another open action and a wait. Step 3 ends the work without calling
	/// TaskComplete.
	/// </summary>
	public void DoAnswerDoor()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			default:
				return;

			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorFront.transform);
				playerProperties.currentActorContent.currentTask.step+=1;
				break;

			case 2:
				// All three must hold for the answerDoor line: the front door is locked,
				// wifeKnowsAaronIsHome is true, and CloseFrontDoorStory has not started.
				if (manager.apartmentManager.doorFront.doorProperties.isLocked
				    && wifeKnowsAaronIsHome.state
				    && !CloseFrontDoorStory.isStarted)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.answerDoor);
				}

				// The walk to the door's triggerEntry is queued only when the player is hidden in
				// the closet, the wife does not know he is home, and the door's state is anything
				// other than Closed.
				if(manager.storyPlayer.hiddenInCloset.state 
				   && !wifeKnowsAaronIsHome.state 
				   && manager.apartmentManager.doorFront.doorProperties.doorState != Obj_Properties_Class.DoorState.Closed)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorFront.doorProperties.triggerEntry);
				}

				// This second open action is queued on every path through step 2, after any line
				// or walk queued above.
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorFront.transform);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 3);
				playerProperties.currentActorContent.currentTask.step+=1;
				break;

			case 3:
				// Step 3 breaks without advancing or completing, so the counter stays at 3 and
				// later calls do nothing more.
				break;
		}
	}

	/// <summary>
	/// Clears the started flag, the waiting flag and the two door references that DoReactToBusyDoor
	/// reads. Step 1 of that handler reads currentBusyDoorTrigger.position, so both references must
	/// be assigned again before it runs.
	/// </summary>
	public void ResetReactToBusyDoorTask()
	{
		ReactToBusyDoorStory.isStarted = false;
		waitingForBusyDoor.state = false;
		currentBusyDoorTrigger = null;
		currentBusyDoorProperties = null;
	}

	/// <summary>
	/// Has only a step 1, which sets the counter back to 1 each time. Every call therefore finds
	/// the blocking actor again and queues a fresh dialog sequence, and this handler never
	/// completes the task.
	/// </summary>
	public void DoReactToBusyDoor()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ReactToBusyDoorStory.doesNotResumeIfInterrupted = true;
				// Looks for an actor at the trigger's position. If that search returns null, the
				// door's currentDoorUser is used as the dialog target instead.
				Transform busyDoorActor = ToolsActors.FindActorsAtSelectedPos(manager.actorWife, manager.allActiveSceneActors, currentBusyDoorTrigger.position);
				if (busyDoorActor == null)
				{
					busyDoorActor = currentBusyDoorProperties.doorProperties.currentDoorUser;
				}

				// While AnswerDoorStory is in progress for the wife, the answer-door variant of
				// the busy-door dialog is used instead of the plain one.
				if (ToolsTasks.IsStoryInProgress(AnswerDoorStory, playerProperties.currentActorContent))
				{
					playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.reactToBusyDoorAnswerDoorSequence, busyDoorActor);
				}
				else
				{
					playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.reactToBusyDoorSequence, busyDoorActor);
				}

				playerProperties.currentActorContent.currentTask.step = 1;
				break;
		}
	}

	/// <summary>
	/// Like DoReactToBusyDoor, it keeps the step at 1, so each call queues
	/// reactToBusyStaticObjectSequence again toward actorBlockingPath and never completes.
	/// </summary>
	public void DoReactToActorInPath()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ReactToActorInPathStory.doesNotResumeIfInterrupted = true;
				playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.reactToBusyStaticObjectSequence, playerProperties.actorBlockingPath);
				playerProperties.currentActorContent.currentTask.step = 1;
				break;
		}
	}

	/// <summary>
	/// Step 1 queues a one-unit wait, then dialog chosen by flags, and step 2 completes the task.
	/// Example: believesInRestart false, accused true and innocent false gives the fear sequence.
	/// If no branch matches, only the wait is queued before completion.
	/// </summary>
	public void DoRefuseAnswerDoor()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1);
				if(believesInRestart.state && heardAboutCop.state)
				{
					playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.refuseAnswerDoorSequence, manager.actorPlayer);
					// These lines go after the refuse sequence. knowsSheIsInnocent wins over the
					// accused flag, and 01 is aimed at the front door while 02 is aimed at the
					// player.
					if (knowsSheIsInnocent.state)
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorFront.transform, ActorLineID.refuseAnswerDoor01);
					}
					else if (knowsSheIsAccusedOfMurder.state)
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.refuseAnswerDoor02);
					}
				}
				else if (knowsSheIsAccusedOfMurder.state && !knowsSheIsInnocent.state)
				{
					playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.refuseAnswerDoorFearSequence, manager.actorPlayer);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		}
	}

	public void DoReactToCopOutside()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				// Outside the Kitchen the wife walks to waypointMezzanine before the dialog. In
				// the Kitchen she talks where she stands.
				if (playerProperties.currentHotspot.location != Manager.currentLocation.Kitchen)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointMezzanine);
				}
				playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.reactToCopOutsideSequence, manager.actorPlayer);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		}
	}

	/// <summary>
	/// Step 1 queues the confess-watch talk. Step 2 ends the day with restartSuffocated and then
	/// moves to step 3, which has no case, so later calls do nothing.
	/// </summary>
	public void DoAaronTorturedConfessWatch()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife,  manager.dialogManager.aaronTorturedConfessWatchSequence);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				manager.storyPlayer.EndDayResult(manager.storyPlayer.restartSuffocated);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		}
	}

	/// <summary>
	/// Works the same as DoAaronTorturedConfessWatch and differs only in the dialog sequence it
	/// queues.
	/// </summary>
	public void DoAaronTorturedGiveWatch()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife,  manager.dialogManager.aaronTorturedGiveWatchSequence);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				manager.storyPlayer.EndDayResult(manager.storyPlayer.restartSuffocated);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		}
	}

	/// <summary>
	/// Step 1 plays a sting and queues lines. Step 2 queues dialog and may update what the cop
	/// knows. Step 3 has no case, so no further work is done.
	/// </summary>
	public void DoPanicAtBeingHandcuffed()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			default:
				return;

			case 1:
				// The Alone sting plays only when the wife does not know he is home and the player
				// is hidden in the closet. Every other case plays the plain Wife_Handcuffed sting.
				if (!wifeKnowsAaronIsHome.state && manager.storyPlayer.hiddenInCloset.state)
				{
					manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_Handcuffed_Alone);
				}
				else
				{
					manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_Handcuffed);
				}
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1);
				if(wifeKnowsAaronIsHome.state)
				{
					// panicAtBeingHandcuffed01 needs both heardAboutCop and believesInRestart to
					// be false. The wait and callAaronScared_Handcuffed that follow are queued
					// whenever the wife knows he is home.
					if(!heardAboutCop.state && !believesInRestart.state)
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.panicAtBeingHandcuffed01);
					}

					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1, manager.actorCop);
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.callAaronScared_Handcuffed);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				if (wifeKnowsAaronIsHome.state)
				{
					playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.askAaronForHelpSequence, manager.actorPlayer);

					// Only when the cop knows neither flag, copKnowsAaronIsSomewhereHome is
					// granted. A reaction is then added to the cop's own action content with
					// QueueCurrentActive, not to the wife's.
					if (!manager.storyCop.copKnowsAaronIsHome.state && !manager.storyCop.copKnowsAaronIsSomewhereHome.state)
					{
						manager.knowledgeInteractions.GetKnowledge(manager.storyCop.copKnowsAaronIsSomewhereHome);
						ToolsActions.AddAction(manager.actorCopProperties.currentActorContent, ActionID.ReactionAction, manager.actorWife, PlayerActionAnims.Reaction_CopHusbandIsHome,
							ActionAddType.QueueCurrentActive);
					}

					// If wifeKnowsAaronIsHome is false, step 2 queues nothing and only advances.
					playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.panicAtBeingHandcuffedSequence, manager.actorCop);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		}
	}

	/// <summary>
	/// Step 1 queues panicAtBeingMurderedSequence_00. Step 2 grants toldAaronAboutPregnancy and
	/// queues sequence _01. The counter then sits at 3, where nothing happens.
	/// </summary>
	public void DoPanicAtBeingMurdered()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			default:
				return;

			case 1:
				playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.panicAtBeingMurderedSequence_00, manager.actorCop);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				manager.knowledgeInteractions.GetKnowledge(toldAaronAboutPregnancy);
				playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.panicAtBeingMurderedSequence_01, manager.actorCop);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		}
	}

	public void DoPanicAtAaronHandcuffed()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				if(heardAboutCop.state && believesInRestart.state)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.panicAtAaronHandcuffed01);
				}
				else
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.panicAtAaronHandcuffed02);
				}
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1);

				if(!knowsSheIsInnocent.state)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.panicAtAaronHandcuffed03);
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorCop);
				}

				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.panicAtAaronHandcuffed04);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.panicAtAaronHandcuffed05);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		}
	}

	public void DoPanicAtAaronDead()
	{
		
		// Both branches queue the same panicAtAaronDeadSequence talk. They differ only in what
		// comes first: a wait while handcuffed, otherwise a look at the player.
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				if (playerProperties.isHandcuffed.state)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1, manager.actorPlayer);
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife,  manager.dialogManager.panicAtAaronDeadSequence);
				}
				else
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, manager.actorPlayer);
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife,  manager.dialogManager.panicAtAaronDeadSequence);
				}
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			
			case 2:
				// The day ends with restartSuffocated unless the player's active action is
				// KnifeAttackAction. In that case step 2 only advances the counter.
				if (manager.actorPlayerInteractions.activeAction.actionName != ActionID.KnifeAttackAction)
				{
					manager.storyPlayer.EndDayResult(manager.storyPlayer.restartSuffocated);
				}
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		}
	}

	/// <summary>
	/// Uses the electrocution call line and the panicAtAaronElectrocutedSequence. Step 2 adds a
	/// walk to the player first, and after it the counter reaches 3, where nothing happens.
	/// </summary>
	public void DoPanicAtAaronStabSelf()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.callAaronScared_Electrocuted);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorPlayer);
				playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.panicAtAaronElectrocutedSequence, manager.actorPlayer);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		}
	}

	public void DoPanicAtAaronElectrocuted()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1.5f);
				// sawAaronElectrocuted is granted by a direct call in this step. The wait and the
				// line next to it are added as actions.
				manager.knowledgeInteractions.GetKnowledge(sawAaronElectrocuted);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.callAaronScared_Electrocuted);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorPlayer);
				// The handcuffed flag picks which electrocuted sequence follows the walk to the
				// player.
				if (!playerProperties.isHandcuffed.state)
				{
					playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.panicAtAaronElectrocutedSequence, manager.actorPlayer);
				}
				else
				{
					playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.panicAtAaronElectrocutedHandcuffedSequence, manager.actorPlayer);
				}
				// Setting the step to 2 rather than advancing keeps the handler on step 2. Each
				// later call queues the walk and the sequence again.
				playerProperties.currentActorContent.currentTask.step = 2;
				break;	
		}
	}

	public void DoHappyAtAaronRecovered()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				// When not handcuffed, something is queued only if the wife is in the Bedroom. She
				// is snapped to the player floor ref's refTalkLeft and plays the help-up reaction.
				// Elsewhere nothing is queued before completion.
				if (!playerProperties.isHandcuffed.state)
				{
					if (manager.actorWifeProperties.currentHotspot.location == Manager.currentLocation.Bedroom)
					{
						ToolsActors.SnapActorToTransform(manager.actorWife, manager.actorPlayerProperties.activeActorFloorRef.refTalkLeft, true);
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_GetUp_Electrocuted_WifeHelp_Wife);
					}
				}
				else
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.happyAaronRecovered);
				}

				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		}
	}

	public void DoWhyLeavingApartment()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.whyLeavingApartmentSequence, manager.actorPlayer);
				playerProperties.currentActorContent.currentTask.step++;
				break;
		}
	}

	/// <summary>
	/// Step 1 queues the whole scene in one go, including two back-to-back waits of 4 and two of 3
	/// around the dialog sequence. Step 2 starts crying directly and queues the reaction. The
	/// counter then sits at 3.
	/// </summary>
	public void DoReactToAaronFindingHeIsTheKiller()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 6, manager.actorPlayer);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.realizeMissingPresentDrawer);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointFindHeIsTheKillerStanding_Wife);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 4, manager.actorPlayer);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 4, manager.actorPlayer);
				playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.panicAtAaronFindHeIsTheKillerSequence, manager.actorPlayer);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 3, manager.actorPlayer);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 3, manager.actorPlayer);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				// StartActorEmotionalState is called directly. It is not queued behind the step-1
				// actions.
				playerProperties.StartActorEmotionalState(EmotionalState.Crying);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_PlayerSeeWifeBeingHandcuffed);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;	
		}
	}

	/// <summary>
	/// Queues nothing. It only moves the step from 1 to 2, after which later calls do nothing.
	/// </summary>
	public void DoPassOutFromWounds()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				playerProperties.currentActorContent.currentTask.step++;
				break;
		}
	}

	public void DoReactToLightSwitch()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				// Flags the story so it is not resumed after an interruption, then grants
				// sawWifeUseSwitchOnce before queuing the talk.
				ReactToLightSwitchStory.doesNotResumeIfInterrupted = true;
				manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.sawWifeUseSwitchOnce);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.wifeReactToLightswitch);

				playerProperties.currentActorContent.currentTask.step++;
				break;

			case 2:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		}
	}

	/// <summary>
	/// Like DoPassOutFromWounds, this only moves the step from 1 to 2.
	/// </summary>
	public void DoIsShot()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				playerProperties.currentActorContent.currentTask.step++;
				break;
		}
	}

	/// <summary>
	/// Also only moves the step from 1 to 2, queuing no actions.
	/// </summary>
	public void DoIsStabbed()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				playerProperties.currentActorContent.currentTask.step++;
				break;
		}
	}

	/// <summary>
	/// The sting and the sarahIsElectrocuted knowledge happen on the single step. The counter then
	/// rests at 2.
	/// </summary>
	public void DoIsElectrocuted()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_Electrocuted);
				manager.knowledgeInteractions.GetKnowledge(sarahIsElectrocuted);
				playerProperties.currentActorContent.currentTask.step++;
				break;
		}
	}

    /// <summary>
    /// Loops between steps 1 and 2 and never completes. Step 1 repositions if needed, then waits 2
    /// and says a random line. Step 2 waits 5 and sets the step back to 1.
    /// </summary>
    public void DoWaitingForRestartProof()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				// Any mismatch triggers repositioning, because the test is true unless both actors
				// are SittingDown with detail SittingDownTable. Example: the wife at the table
				// with the player standing makes her stand up.
				if (playerProperties.currentPlayerState != Player_Properties.PlayerStates.SittingDown 
				    || playerProperties.currentPlayerStateDetail != Player_Properties.PlayerStateDetails.SittingDownTable
				    || manager.actorPlayerProperties.currentPlayerState != Player_Properties.PlayerStates.SittingDown
				    || manager.actorPlayerProperties.currentPlayerStateDetail != Player_Properties.PlayerStateDetails.SittingDownTable)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
					// She walks to the player only when she lacks sight of him and he is not in
					// the Closet. Otherwise she only turns to look.
					if (!wifeHasAaronInSight.state
					    && manager.actorPlayerProperties.currentHotspot.location != Manager.currentLocation.Closet)
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.actorPlayer);
					}
					else
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.actorPlayer);
					}
				}

				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2, manager.actorPlayer);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.waitForRestartProofRandom));
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
				
			case 2:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 5, manager.actorPlayer);
				playerProperties.currentActorContent.currentTask.step = 1;
				break;
		}		
	}

	/// <summary>
	/// Keeps the step at 1, so every call queues a wait of 10 and possibly the next line of the
	/// thunder script. The task never completes here.
	/// </summary>
	public void DoWaitForThunder()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 10, manager.actorPlayer);
				// Only the first script name in the active script group is used, looked up by
				// title in clonedAllScriptsList.
				Script waitForThunderScript = ToolsDialog.GetScriptFromTitle(manager.dialogManager.waitForThunderRandom.activeScriptGroup.scriptNamesList[0], manager.clonedAllScriptsList);
				// selectedWaitForThunderLineIndex is a field, so it persists between calls and
				// each line plays once, in order. Example: with 3 steps, indexes 0 to 2 are said.
				// At 3 the test 3 <= 2 fails and only the wait is queued from then on.
				if (selectedWaitForThunderLineIndex <= waitForThunderScript.scriptStepsList.Count - 1)
				{
					DialogLine actionLine = waitForThunderScript.scriptStepsList[selectedWaitForThunderLineIndex].dialogLine;
					selectedWaitForThunderLineIndex++;
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, actionLine);
				}
				playerProperties.currentActorContent.currentTask.step = 1;
				break;
		}
	}

	public void DoBelieveInRestartThunder()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				// provedRestart is granted only if believesInRestartOnce is already true.
				// provedRestartWeather is granted on every run of this step.
				if (believesInRestartOnce.state)
				{
					manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.provedRestart);
				}
				manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.provedRestartWeather);
				// The surprised reaction is aimed at the window of the wife's current hotspot,
				// before the believesInRestartWeather talk.
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, playerProperties.currentHotspot.hotspotWindow.transform, PlayerActionAnims.Reaction_WifeSurprisedSet);

				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.believesInRestartWeather);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		}
	}

	public void DoBelieveInRestartPresent()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				// Same gating as the thunder version: provedRestart depends on
				// believesInRestartOnce, and provedRestartPresent is granted on every run.
				if (believesInRestartOnce.state)
				{
					manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.provedRestart);
				}
				manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.provedRestartPresent);

				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.believesInRestartPresent);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		}
	}

    public void DoBelieveInRestartSitDown()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				// This branch queues the confession talk but does not advance the step. Each later
				// call at step 1 queues it again.
				if (confrontedAboutHerPast.state)
				{
					// The confession sting plays only when none of knowsSarahBrotherIsKiller,
					// provedSarahInnocenceOnce and heardConfession is set on the player story.
					if (!manager.storyPlayer.knowsSarahBrotherIsKiller.state && !manager.storyPlayer.provedSarahInnocenceOnce.state && !manager.storyPlayer.heardConfession.state)
					{
						manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_Confession);
					}
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.sarahConfession);
				}
				else
				{
					if (playerProperties.currentPlayerState != Player_Properties.PlayerStates.SittingDown)
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.needToSitDownRestart);
					}

					// This reduces to: not seated, or seated on something other than the couch.
					// Example: seated on a chair gives SitDownAction on the couch. Seated on the
					// couch gives the stressed reaction instead.
					if(playerProperties.currentPlayerState != Player_Properties.PlayerStates.SittingDown || (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && playerInteractions.currentSitObject != manager.apartmentManager.objCouch.transform))
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);
					}
					else
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_GetStressedSet);
					}

					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.believeInRestartSit01);
					if (heardAboutCop.state)
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 10, manager.actorPlayer);
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.believeInRestartSit02);
					}

					playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.believeInRestartSitDownSequence, manager.actorPlayer);
					playerProperties.currentActorContent.currentTask.step += 1;
				}

				break;
		}		
	}

	/// <summary>
	/// Step 1 grants aaronConfessedToWife, starts crying and queues sitting on the couch. Step 2
	/// queues nothing and moves to 3, where nothing runs, so this handler never completes the task.
	/// </summary>
	public void DoWaitForCopArrival()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				manager.knowledgeInteractions.GetKnowledge(aaronConfessedToWife);

				playerProperties.StartActorEmotionalState(EmotionalState.Crying, true, true);
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;

			case 2:
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
		}
	}

	/// <summary>
	/// Step 1 queues the giveUpWaitingForCop talk and step 2 completes the task.
	/// </summary>
	public void DoGiveUpWaitForCopArrival()
	{
		switch (playerProperties.currentActorContent.currentTask.step)
		{
			case 1:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.giveUpWaitingForCop);
				playerProperties.currentActorContent.currentTask.step += 1;
				break;
			case 2:
				manager.taskManager.TaskComplete(playerProperties.currentActorContent);
				break;
		}
	}
}
