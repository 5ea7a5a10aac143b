/*
 * Runs the wife character's dinner-evening behaviour as a set of step-driven task handlers. Each
 * handler reads currentTask.step on the actor's current task and handles that one step per call.
 * It queues movement, object, switch, dialog and wait actions through ToolsActions.AddAction, then
 * advances, rewinds or jumps the step, and at a final step hands the task to
 * taskManager.TaskComplete. The handlers share state kept on the component: the
 * dinnerObjectsManagement lists of set and carried dinner items, knowledge flags read through
 * .state and set through knowledgeInteractions.GetKnowledge, the retry counters askForSeat,
 * waitingForAaron and waitForAaronToLeaveToiletTotal, and the eatMealWaitingTotal timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Story_Wife : MonoBehaviour
{
	/// <summary>
	/// Sets the table in item groups: plates in steps 3–4, mugs in 5–7 and bowls in 8–9. Odd steps
	/// look for items and queue pick-ups, and even steps drop whatever is then carried onto the
	/// kitchen table. Step 10 can loop back to re-check, step 11 praises the player's part, and
	/// step 12 completes the task.
	/// </summary>
	public void DoPrepareDinner()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			{
				// The closest free pivot of the kitchen table is worked out on every step-1 call,
				// even in the branch that queues the switch action and does not use it.
				Transform objectClosestAvailableStaticGoToPivot = ToolsObject.GetObjectClosestAvailableStaticGoToPivot(this.manager.actorWife, this.manager.apartmentManager.objKitchenTable);
				// Walks to the table when the living-room switch is on and the actor is outside
				// the kitchen. With the switch off, a task total of exactly 1 and nothing missing,
				// the actor only walks if not already in the kitchen. Every other case, including
				// switch on while already in the kitchen, falls to the switch-on action.
				if (this.manager.apartmentManager.switchLivingRoom.switchProperties.switchActive && this.playerProperties.currentHotspot.location != Manager.currentLocation.Kitchen)
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.GoToWaypointAction, objectClosestAvailableStaticGoToPivot);
				}
				else if (!this.manager.apartmentManager.switchLivingRoom.switchProperties.switchActive && this.playerProperties.currentActorContent.currentTask.total == 1f && this.GetMissingItemsToPrepare().Count == 0)
				{
					if (this.playerProperties.currentHotspot.location != Manager.currentLocation.Kitchen)
					{
						ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.GoToWaypointAction, objectClosestAvailableStaticGoToPivot);
					}
				}
				else
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, this.manager.apartmentManager.switchLivingRoom.transform);
				}
				// The step advances whichever branch ran, so the next call always evaluates step
				// 2.
				this.playerProperties.currentActorContent.currentTask.step++;
				break;
			}
		case 2:
			// The same "table already complete" test as in step 1 (total 1 and no missing items).
			// When it holds, the actor praises the table and skips the whole fetch-and-set
			// sequence.
			if (this.playerProperties.currentActorContent.currentTask.total == 1f && this.GetMissingItemsToPrepare().Count == 0)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.apartmentManager.objKitchenTable.transform, ActorLineID.praiseTableIntro);
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.praiseTableFull);
				// Jumps straight to 12 rather than incrementing, because case 12 is the one that
				// completes the task. Steps 3–11 are bypassed entirely.
				this.playerProperties.currentActorContent.currentTask.step = 12;
			}
			else
			{
				this.playerProperties.currentActorContent.currentTask.step++;
			}
			break;
		case 3:
			this.playerProperties.PlayActorEmotionLine(ActorLineID.actorWifeHumming_Dinner);
			this.playerProperties.StartActorEmotionalState(EmotionalState.HummingDinner, true, true);
			// Refreshed here so the plate loop sees items moved since the last call, not a stale
			// list.
			this.dinnerObjectsManagement.dinnerItemsAlreadySet = this.GetAlreadySetDinnerItems();
			// flag records that at least one unset plate could be reached, and flag2 makes sure
			// the whatIsIt line is queued at most once per call.
			bool flag = false;
			bool flag2 = false;
			// flag3 stays true only if every plate in dinnerItemsList is already set. An empty
			// dinnerItemsList also leaves it true.
			bool flag3 = true;
			foreach (Obj_Properties_Class obj_Properties_Class in this.manager.apartmentManager.dinnerItemsList)
			{
				if (obj_Properties_Class.usableType == Obj_Properties_Class.usableTypeList.Plate && !this.dinnerObjectsManagement.dinnerItemsAlreadySet.Contains(obj_Properties_Class))
				{
					flag3 = false;
					// A plate counts as reachable if it is in sight, resting on a drop surface, or
					// stored inside the fridge. Only reachable unset plates get a pick-up queued.
					if (this.playerProperties.LineOfSight(obj_Properties_Class.transform) || obj_Properties_Class.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface || obj_Properties_Class.pickUpProperties.objParentContainer == this.manager.apartmentManager.objFridge.transform)
					{
						flag = true;
						ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.PickUpObjectAction, obj_Properties_Class.transform);
						// A fridge plate that is not Full prompts the whatIsIt line, and flag2
						// limits this to the first such plate.
						if (obj_Properties_Class.pickUpProperties.objParentContainer == this.manager.apartmentManager.objFridge.transform && obj_Properties_Class.plateVariables.currentState != Obj_Properties_Class.plateClass.plateStates.Full && !flag2)
						{
							flag2 = true;
							ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, ActorLineID.whatIsIt);
						}
					}
				}
			}
			// Unset plates exist but none was reachable. For example, two unset plates, neither
			// visible, on a surface or in the fridge, give flag3 false and flag false, so the
			// actor opens the fridge and says the line instead.
			if (!flag3 && !flag)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseContainerAction, this.manager.apartmentManager.objFridge.transform, PlayerActionParameter.Enter);
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, ActorLineID.whatIsIt);
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 4:
			// Inventory is checked when this call runs, so only plates actually carried are
			// dropped. The drop target is always the kitchen table.
			foreach (Obj_Properties_Class obj_Properties_Class2 in this.manager.apartmentManager.dinnerItemsList)
			{
				if (this.playerProperties.currentInventory.Contains(obj_Properties_Class2) && obj_Properties_Class2.usableType == Obj_Properties_Class.usableTypeList.Plate)
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.DropObjectAction, obj_Properties_Class2.transform, this.manager.apartmentManager.objKitchenTable.transform);
					// Recording the plate here lets step 11 tell which items the wife placed and
					// which were left for the player.
					this.dinnerObjectsManagement.dinnerItemsSetByWife.Add(obj_Properties_Class2);
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 5:
			this.dinnerObjectsManagement.dinnerItemsAlreadySet = this.GetAlreadySetDinnerItems();
			foreach (Obj_Properties_Class obj_Properties_Class3 in this.manager.apartmentManager.dinnerItemsList)
			{
				// Mugs qualify if in sight or on a drop surface. Unlike plates, a mug inside the
				// fridge is not considered.
				if (this.playerProperties.LineOfSight(obj_Properties_Class3.transform) || obj_Properties_Class3.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
				{
					if (!this.dinnerObjectsManagement.dinnerItemsAlreadySet.Contains(obj_Properties_Class3) && obj_Properties_Class3.usableType == Obj_Properties_Class.usableTypeList.Mug)
					{
						ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.PickUpObjectAction, obj_Properties_Class3.transform);
					}
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 6:
			foreach (Obj_Properties_Class obj_Properties_Class4 in this.manager.apartmentManager.dinnerItemsList)
			{
				if (this.playerProperties.currentInventory.Contains(obj_Properties_Class4) && obj_Properties_Class4.usableType == Obj_Properties_Class.usableTypeList.Mug)
				{
					// A mug that is not Full is combined with the kitchen sink first. A Full mug
					// is left as is and still dropped in step 7.
					if (obj_Properties_Class4.mugVariables.currentState != Obj_Properties_Class.mugVariablesClass.mugStates.Full)
					{
						ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.CombineObjectsAction, obj_Properties_Class4.transform, this.manager.apartmentManager.objKitchenSink.transform);
					}
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 7:
			foreach (Obj_Properties_Class obj_Properties_Class5 in this.manager.apartmentManager.dinnerItemsList)
			{
				if (this.playerProperties.currentInventory.Contains(obj_Properties_Class5) && obj_Properties_Class5.usableType == Obj_Properties_Class.usableTypeList.Mug)
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.DropObjectAction, obj_Properties_Class5.transform, this.manager.apartmentManager.objKitchenTable.transform);
					this.dinnerObjectsManagement.dinnerItemsSetByWife.Add(obj_Properties_Class5);
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 8:
			this.dinnerObjectsManagement.dinnerItemsAlreadySet = this.GetAlreadySetDinnerItems();
			foreach (Obj_Properties_Class obj_Properties_Class6 in this.manager.apartmentManager.dinnerItemsList)
			{
				// Bowls need line of sight. Unlike plates and mugs, a bowl that is merely on a
				// drop surface but out of sight is not fetched.
				if (this.playerProperties.LineOfSight(obj_Properties_Class6.transform) && !this.dinnerObjectsManagement.dinnerItemsAlreadySet.Contains(obj_Properties_Class6) && obj_Properties_Class6.usableType == Obj_Properties_Class.usableTypeList.Bowl)
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.PickUpObjectAction, obj_Properties_Class6.transform);
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 9:
			foreach (Obj_Properties_Class obj_Properties_Class7 in this.manager.apartmentManager.dinnerItemsList)
			{
				// No type filter here, so any carried dinner item is dropped on the table and
				// marked as set by the wife, not only bowls.
				if (this.playerProperties.currentInventory.Contains(obj_Properties_Class7))
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.DropObjectAction, obj_Properties_Class7.transform, this.manager.apartmentManager.objKitchenTable.transform);
					this.dinnerObjectsManagement.dinnerItemsSetByWife.Add(obj_Properties_Class7);
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 10:
			// Refreshed so the comparison below uses the table state after the pick-ups and drops
			// of steps 3–9.
			this.dinnerObjectsManagement.dinnerItemsAlreadySet = this.GetAlreadySetDinnerItems();
			{
				// The retry logic applies only when items are still missing and the task total is
				// exactly 1. Otherwise the step simply moves on to 11.
				List<Obj_Properties_Class> missingItemsToPrepare = this.GetMissingItemsToPrepare();
				if (missingItemsToPrepare.Count > 0 && this.playerProperties.currentActorContent.currentTask.total == 1f)
				{
					// Collects the missing items that also appear in the already-set list. Any
					// such overlap triggers one stopMovingDinnerItems talk to the player, however
					// many items overlap.
					List<Obj_Properties_Class> list = new List<Obj_Properties_Class>();
					foreach (Obj_Properties_Class obj_Properties_Class8 in missingItemsToPrepare)
					{
						foreach (Obj_Properties_Class obj_Properties_Class9 in this.dinnerObjectsManagement.dinnerItemsAlreadySet)
						{
							if (obj_Properties_Class9 == obj_Properties_Class8)
							{
								list.Add(obj_Properties_Class9);
								break;
							}
						}
					}
					if (list.Count > 0)
					{
						ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.stopMovingDinnerItems);
					}
					foreach (Obj_Properties_Class obj_Properties_Class10 in missingItemsToPrepare)
					{
						if (this.playerProperties.LineOfSight(obj_Properties_Class10.transform))
						{
							// Setting 1 here is followed by the increment below, so the next call
							// runs step 2, not step 1. Step 2 then either finishes through step 12
							// or goes on to step 3 to fetch again.
							this.playerProperties.currentActorContent.currentTask.step = 1;
							break;
						}
					}
				}
				this.playerProperties.currentActorContent.currentTask.step++;
				break;
			}
		case 11:
			// The praise is skipped entirely when missingDinnerItems is known or the task total is
			// not exactly 1.
			if (!this.missingDinnerItems.state && this.playerProperties.currentActorContent.currentTask.total == 1f)
			{
				List<Obj_Properties_Class> list2 = new List<Obj_Properties_Class>();
				foreach (Obj_Properties_Class obj_Properties_Class11 in this.manager.apartmentManager.dinnerItemsList)
				{
					// Gathers the non-bowl dinner items that the wife did not place herself, used
					// to judge how much of the table the player set.
					if (!this.dinnerObjectsManagement.dinnerItemsSetByWife.Contains(obj_Properties_Class11) && obj_Properties_Class11.usableType != Obj_Properties_Class.usableTypeList.Bowl)
					{
						list2.Add(obj_Properties_Class11);
					}
				}
				if (list2.Count > 0)
				{
					// Exactly two such items, both mugs in the apartment's named mug fields, give
					// the mugs praise.
					if (list2.Count == 2 && list2.Contains(this.manager.apartmentManager.objMugSarah) && list2.Contains(this.manager.apartmentManager.objMugAaron))
					{
						ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, ActorLineID.praiseTableMugs);
					}
					else if (list2.Count == 2 && list2.Contains(this.manager.apartmentManager.objBowlSarah) && list2.Contains(this.manager.apartmentManager.objBowlAaron))
					{
						ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, ActorLineID.praiseTablePlates);
					}
					else
					{
						// Any other non-empty count, for example three leftover items, gives the
						// half-table praise. An empty list says nothing.
						ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, ActorLineID.praiseTableHalf);
					}
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 12:
			// The step is not advanced after completion. Task teardown is up to taskManager.
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Step 1 checks whether a fake candle already sits on the kitchen table and collects the loose
	/// ones in the kitchen. Step 2 drops any carried candles onto the table, and step 3 completes.
	/// </summary>
	public void DoPrepareMood()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
		{
			bool flag = false;
			List<Obj_Properties_Class> list = new List<Obj_Properties_Class>();
			foreach (Obj_Properties_Class obj_Properties_Class in this.manager.apartmentManager.allFakeCandles)
			{
				// A candle counts as on the table when its parent container is the table
				// transform. Because of the else-if, such a candle is never added to the pick-up
				// list.
				if (obj_Properties_Class.pickUpProperties.objParentContainer == this.manager.apartmentManager.objKitchenTable.transform)
				{
					flag = true;
				}
				else if (obj_Properties_Class.basicProperties.currentHotspot.location == Manager.currentLocation.Kitchen && obj_Properties_Class.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
				{
					list.Add(obj_Properties_Class);
				}
			}
			// The complaint depends only on no candle being on the table. It is queued even when
			// kitchen candles were found and will be fetched below.
			if (!flag)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, ActorLineID.whereAreTheCandles);
			}
			foreach (Obj_Properties_Class obj_Properties_Class2 in list)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.PickUpObjectAction, obj_Properties_Class2.transform);
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		}
		case 2:
			foreach (Obj_Properties_Class obj_Properties_Class3 in this.manager.apartmentManager.allFakeCandles)
			{
				if (this.playerProperties.currentInventory.Contains(obj_Properties_Class3))
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.DropObjectAction, obj_Properties_Class3.transform, this.manager.apartmentManager.objKitchenTable.transform);
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 3:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Tells the player the dinner is cancelled because the items were moved again, then completes
	/// on the next call.
	/// </summary>
	public void DoGiveUpDinner()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.cancelDinnerAaronMovedItemsAgain);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Step 1 gives the giveUpDinner talk unless complainedAboutDinner is already known, and puts
	/// carried dinner items back on the table. Step 2 completes.
	/// </summary>
	public void DoCancelHaveDinner()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			if (!this.complainedAboutDinner.state)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.giveUpDinner);
			}
			foreach (Obj_Properties_Class obj_Properties_Class in this.manager.apartmentManager.dinnerItemsList)
			{
				// Carried items are dropped unless they are plates that are not Full. For example,
				// an empty plate and a mug in hand result in only the mug being put down.
				if (this.playerProperties.currentInventory.Contains(obj_Properties_Class) && (obj_Properties_Class.usableType != Obj_Properties_Class.usableTypeList.Plate || obj_Properties_Class.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Full))
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.DropObjectAction, obj_Properties_Class.transform, this.manager.apartmentManager.objKitchenTable.transform);
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// One talk asking the player to return the dinner items, then completion on the following
	/// call.
	/// </summary>
	public void DoReactToAaronTakingDinnerItems()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.returnDinnerItems);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Turns the living-room switch on before sitting on the couch, then completes on the next
	/// call.
	/// </summary>
	public void WaitForAaronToSetupTable()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, this.manager.apartmentManager.switchLivingRoom.transform);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SitDownAction, this.manager.apartmentManager.objCouch.transform);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Step 1 calls the player to dinner and waits in the kitchen. Step 2 keeps complaining about
	/// waiting.
	/// </summary>
	public void DoCallAaronForDinner()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			// The foodIsReady talk is given once. Marking dinnerReadyForAaron right after makes
			// later calls skip it and only walk and look.
			if (!this.dinnerReadyForAaron.state)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.foodIsReady);
				this.manager.knowledgeInteractions.GetKnowledge(this.dinnerReadyForAaron);
			}
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.GoToWaypointAction, this.manager.apartmentManager.waypointKitchen.transform);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, this.manager.actorPlayer);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			// The step is not changed at step 2, and this method never calls TaskComplete. Every
			// call at this step queues the waiting sequence and the complaint again.
			this.playerInteractions.GenerateActionSequenceFromDialog(this.manager.dialogManager.complaintAboutWaitingSequence, this.manager.actorPlayer);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.complaintAboutWaiting);
			break;
		}
	}

	/// <summary>
	/// Picks the wife's seat on the first call and derives her plate, glass and spoon from that
	/// seat's triggers. Every call adds those three items to currentDinnerItems.
	/// </summary>
	public void AssignWifeDinnerItems(Obj_Properties_Class currentSitObject)
	{
		// The seat is chosen only once. Later calls ignore currentSitObject and reuse the stored
		// seat and items.
		if (this.dinnerObjectsManagement.objDinnerSeat == null)
		{
			this.dinnerObjectsManagement.objDinnerSeat = currentSitObject;
			// A null argument logs an error and leaves the plate, glass and spoon fields as they
			// were, and they are still added below.
			if (this.dinnerObjectsManagement.objDinnerSeat == null)
			{
				Debug.LogError("AssignDinnerItems(): Missing currentSitObject");
			}
			else
			{
				// Each item is the first child of the matching trigger, so every trigger must have
				// at least one child when the seat is first assigned.
				this.dinnerObjectsManagement.objDinnerPlate = this.dinnerObjectsManagement.objDinnerSeat.sitProperties.plateTrigger.GetChild(0).GetComponent<Obj_Properties_Class>();
				this.dinnerObjectsManagement.objDinnerGlass = this.dinnerObjectsManagement.objDinnerSeat.sitProperties.glassTrigger.GetChild(0).GetComponent<Obj_Properties_Class>();
				this.dinnerObjectsManagement.objDinnerSpoon = this.dinnerObjectsManagement.objDinnerSeat.sitProperties.spoonTrigger.GetChild(0).GetComponent<Obj_Properties_Class>();
			}
		}
		this.dinnerObjectsManagement.currentDinnerItems.Add(this.dinnerObjectsManagement.objDinnerPlate);
		this.dinnerObjectsManagement.currentDinnerItems.Add(this.dinnerObjectsManagement.objDinnerGlass);
		this.dinnerObjectsManagement.currentDinnerItems.Add(this.dinnerObjectsManagement.objDinnerSpoon);
	}

	/// <summary>
	/// Asks the player to free the seat, retrying at step 1 until askForSeat.total passes 3. The
	/// actor then gives up with noMorePatience, records complainedAboutChair and completes on the
	/// next call.
	/// </summary>
	public void DoWaitForAaronToGetUp()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			// The counter is increased before the check. Starting from 0, the first three calls
			// complain and wait, and the fourth (total 4 > 3) ends the loop.
			this.askForSeat.total += 1f;
			if (this.askForSeat.total > 3f)
			{
				this.manager.knowledgeInteractions.GetKnowledge(this.complainedAboutChair);
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, ActorLineID.noMorePatience);
				this.playerProperties.currentActorContent.currentTask.step++;
			}
			else
			{
				// Each retry round waits 1 second, says a random complaintAboutSeat line and waits
				// 5 seconds, keeping the step at 1 for another round.
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.WaitAction, 1f, this.manager.actorPlayer);
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, ToolsDialog.GetRandomLineFromDialog(this.manager.dialogManager.complaintAboutSeat));
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.WaitAction, 5f, this.manager.actorPlayer);
				this.playerProperties.currentActorContent.currentTask.step = 1;
			}
			break;
		case 2:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Works out what the actor remarks about the dinner mood after sitting down, from candles on
	/// the table, the living-room switch and the radio. ActorLineID.None means there is nothing to
	/// remark.
	/// </summary>
	private ActorLineID GetChangedTheMoodReply()
	{
		ActorLineID actorLineID = ActorLineID.None;
		bool flag = false;
		bool switchActive = this.manager.apartmentManager.switchLivingRoom.switchProperties.switchActive;
		bool flag2 = true;
		foreach (Obj_Properties_Class obj_Properties_Class in this.manager.apartmentManager.allFakeCandles)
		{
			// Here a candle counts as on the table when the table's drop surface lists it as a
			// child, a different test from the parent-container check in DoPrepareMood.
			if (this.manager.apartmentManager.objKitchenTable.dropSurfaceProperties.currentChildren.Contains(obj_Properties_Class.transform))
			{
				flag = true;
				break;
			}
		}
		// flag2 ends up true only for candles on the table with the light off, or no candles with
		// the light on, the same pairing that DoSetDinnerMood sets up.
		if ((flag && switchActive) || (!flag && !switchActive))
		{
			flag2 = false;
		}
		// With the radio silent the reply is noMusic if the lighting pairing holds, otherwise
		// noMusicNoLights.
		if (!this.manager.apartmentManager.objRadio.audioProperties.isPlaying)
		{
			if (flag2)
			{
				actorLineID = ActorLineID.wrongDinnerMood_noMusic;
			}
			else
			{
				actorLineID = ActorLineID.wrongDinnerMood_noMusicNoLights;
			}
		}
		else if (!flag2)
		{
			// With the radio playing, a wrong pairing gives tooMuchLight for candles with the
			// light on, or noLights for no candles with the light off. A right pairing leaves
			// None.
			if (flag && switchActive)
			{
				actorLineID = ActorLineID.wrongDinnerMood_tooMuchLight;
			}
			else if (!flag && !switchActive)
			{
				actorLineID = ActorLineID.wrongDinnerMood_noLights;
			}
		}
		return actorLineID;
	}

	/// <summary>
	/// Plays a start-of-dinner music sting, sets the light to suit the candles and starts the
	/// radio, then completes at step 3.
	/// </summary>
	public void DoSetDinnerMood()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
		{
			// The sting variant depends only on the storyCop carlaWillStopCop knowledge flag.
			if (this.manager.storyCop.carlaWillStopCop.state)
			{
				this.manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_Dinner_Start_NoCop);
			}
			else
			{
				this.manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_Dinner_Start_Set);
			}
			bool flag = false;
			foreach (Obj_Properties_Class obj_Properties_Class in this.manager.apartmentManager.allFakeCandles)
			{
				if (this.manager.apartmentManager.objKitchenTable.dropSurfaceProperties.currentChildren.Contains(obj_Properties_Class.transform))
				{
					flag = true;
					break;
				}
			}
			// Candles on the table mean the light is switched off, and no candles mean it is
			// switched on. This is the pairing GetChangedTheMoodReply accepts.
			if (flag)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.Off, this.manager.apartmentManager.switchLivingRoom.transform);
			}
			else
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, this.manager.apartmentManager.switchLivingRoom.transform);
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		}
		case 2:
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseRadioAction, PlayerActionParameter.Play, this.manager.apartmentManager.objRadio.transform);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 3:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Clears the actor's hands, chooses a seat and sits. It may thank the player and remark on the
	/// mood, then completes at step 5.
	/// </summary>
	public void DoSitDownAtTable()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			// Any carried dinner item, of any type, is put on the kitchen table before seating.
			foreach (Obj_Properties_Class obj_Properties_Class in this.manager.apartmentManager.dinnerItemsList)
			{
				if (this.playerProperties.currentInventory.Contains(obj_Properties_Class))
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.DropObjectAction, obj_Properties_Class.transform, this.manager.apartmentManager.objKitchenTable.transform);
				}
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			// Only the first sit pivot of the first chair is checked. If it has a user, the other
			// chair is taken, and AssignWifeDinnerItems keeps whichever seat it stored first.
			if (this.manager.apartmentManager.objChairSarah.sitProperties.sitPivotList[0].currentUser != null)
			{
				this.AssignWifeDinnerItems(this.manager.apartmentManager.objChairAaron);
			}
			else
			{
				this.AssignWifeDinnerItems(this.manager.apartmentManager.objChairSarah);
			}
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.GoToWaypointAction, this.dinnerObjectsManagement.objDinnerSeat.transform);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 3:
			// The thank-you follows only when askForSeat.total is above 1, meaning more than one
			// complaint round happened. The counter is then reset so a later seating starts from
			// 0.
			if (this.askForSeat.total > 1f)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, ActorLineID.thankYou);
				this.askForSeat.total = 0f;
			}
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SitDownAction, this.dinnerObjectsManagement.objDinnerSeat.transform);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 4:
		{
			ActorLineID changedTheMoodReply = this.GetChangedTheMoodReply();
			// commentedOnMood limits the mood remark to once. A None reply leaves the flag unset,
			// so a later seating can still comment.
			if (!this.dinnerObjectsManagement.commentedOnMood && changedTheMoodReply != ActorLineID.None)
			{
				this.dinnerObjectsManagement.commentedOnMood = true;
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, changedTheMoodReply);
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		}
		case 5:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Keeps the actor eating while alternating steps 1 and 2. The task completes once the
	/// accumulated time reaches a threshold that depends on two story flags.
	/// </summary>
	public void DoEatDinner()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			// The meal action is queued only when the actor is not already in the Eating idle. The
			// first time, startedDinnerWithAaron is recorded.
			if (this.playerInteractions.currentPlayerIdle != PlayerActionIdles.Eating)
			{
				if (!this.startedDinnerWithAaron.state)
				{
					this.manager.knowledgeInteractions.GetKnowledge(this.startedDinnerWithAaron);
				}
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.EatMealAction, this.dinnerObjectsManagement.objDinnerPlate.transform);
			}
			// Frame time is added only on step-1 calls, so the total counts the deltaTime of those
			// calls and not wall time.
			this.eatMealWaitingTotal += Time.deltaTime;
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
		{
			float num = 60f;
			// Normally the actor eats until 60 seconds have accumulated. If either the present was
			// not given or the pregnancy was not told, the limit drops to 10.
			if (!this.gavePresentDuringDinner.state || !this.toldAaronAboutPregnancy.state)
			{
				num = 10f;
			}
			if (this.eatMealWaitingTotal >= num)
			{
				// The timer is reset on completion so the next eating task starts from zero. Below
				// the limit, for example 9.5 of 10, the step goes back to 1.
				this.eatMealWaitingTotal = 0f;
				this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			}
			else
			{
				this.playerProperties.currentActorContent.currentTask.step = 1;
			}
			break;
		}
		}
	}

	/// <summary>
	/// Asks where the player is going in repeated rounds tracked by waitingForAaron.total. The
	/// actor gives up with whereYouGoing once it passes 6, then completes on the next call.
	/// </summary>
	public void DoWhereYouGoing()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			// Starting from 0, calls with totals 0 through 6 each run one round, so seven rounds
			// happen before the eighth call (total 7) says the final line.
			if (this.waitingForAaron.total > 6f)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, ActorLineID.whereYouGoing);
				this.playerProperties.currentActorContent.currentTask.step++;
			}
			else
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.WaitAction, 2f, this.manager.actorPlayer);
				actorDialog actorDialog = this.manager.dialogManager.whereYouGoingRandom;
				// Once dinner has started the random line comes from the at-table dialog instead
				// of the general one.
				if (this.startedDinnerWithAaron.state)
				{
					actorDialog = this.manager.dialogManager.whereYouGoingAtTableRandom;
				}
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.SayLineAction, this.manager.actorPlayer, ToolsDialog.GetRandomLineFromDialog(actorDialog));
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.WaitAction, 6f, this.manager.actorPlayer);
				this.waitingForAaron.total += 1f;
				this.playerProperties.currentActorContent.currentTask.step = 1;
			}
			break;
		case 2:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	public void DoDrinkWaterAtDinner()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			// The glass from AssignWifeDinnerItems is used only if drankGlassOfWater is not yet
			// known, and the task completes either way on the next call.
			if (!this.drankGlassOfWater.state)
			{
				ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UsePickUpObjectAction, this.dinnerObjectsManagement.objDinnerGlass.transform);
			}
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Hands over the present with a talk and puts it on the kitchen table. Step 2 then plays the
	/// wait-for-present sequence and the complaint, and step 3 completes.
	/// </summary>
	public void DoGivePresentToAaron()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.givePresentToAaron);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.DropObjectAction, this.manager.apartmentManager.objPresent.transform, this.manager.apartmentManager.objKitchenTable.transform);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			this.playerInteractions.GenerateActionSequenceFromDialog(this.manager.dialogManager.waitForPresentSequence, this.manager.actorPlayer);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.complaintAboutPresent);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 3:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	public void DoReactToPresent()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			// Pauses 4 seconds, reacts to the present, then returns to eating from the assigned
			// dinner plate.
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.WaitAction, 4f, this.manager.actorPlayer);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.reactToPresent);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.EatMealAction, this.dinnerObjectsManagement.objDinnerPlate.transform);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			break;
		}
	}

	/// <summary>
	/// Only step 1 does anything: it queues endOfPregnancyTalk and moves to step 2. Any other step
	/// returns at once, and this method never calls TaskComplete.
	/// </summary>
	public void DoHappyWithPregnancy()
	{
		if (this.playerProperties.currentActorContent.currentTask.step != 1)
		{
			return;
		}
		ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.endOfPregnancyTalk);
		this.playerProperties.currentActorContent.currentTask.step++;
	}

	/// <summary>
	/// Walks into the bathroom, closes and bolts the door, and cries with a 240-second wait. The
	/// task completes only once LeaveTheHouseStory is not started.
	/// </summary>
	public void DoStartCryInBathroom()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			// Crying starts on the way only if LeaveTheHouseStory has already started. Otherwise
			// it begins in step 3, after the door is locked.
			if (this.LeaveTheHouseStory.isStarted)
			{
				this.playerProperties.StartActorEmotionalState(EmotionalState.Crying, true, true);
			}
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.GoToWaypointAction, this.manager.apartmentManager.doorBathroom.doorProperties.triggerEntry);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 2:
			// The door close is queued before the bolt lock, so the bolt is applied to a closed
			// door.
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, this.manager.apartmentManager.doorBathroom.transform);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Close, this.manager.apartmentManager.doorBathroom.doorProperties.doorLockObject.transform);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 3:
			this.playerProperties.StartActorEmotionalState(EmotionalState.Crying, true, true);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.WaitAction, 240f);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		case 4:
			// While LeaveTheHouseStory is started the step stays at 4 and the actor keeps crying.
			// Completion also stops the Crying state.
			if (!this.LeaveTheHouseStory.isStarted)
			{
				this.playerProperties.StopActorEmotionalState(EmotionalState.Crying);
				this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
			}
			break;
		}
	}

	public void DoLeaveHouseAfterCrying()
	{
		switch (this.playerProperties.currentActorContent.currentTask.step)
		{
		case 1:
			// The bolt is opened before the door, the reverse of the locking order, and the actor
			// then walks to the exit trigger.
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Open, this.manager.apartmentManager.doorBathroom.doorProperties.doorLockObject.transform);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, this.manager.apartmentManager.doorBathroom.transform);
			ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.GoToWaypointAction, this.manager.apartmentManager.doorBathroom.doorProperties.triggerExit);
			this.playerProperties.currentActorContent.currentTask.step++;
			break;
		default:
			// Only step 6 acts in the default branch, and nothing in this method moves the step
			// from 2 to 6.
			if (this.playerProperties.currentActorContent.currentTask.step == 6)
			{
				// While the player is in sight and waitForAaronToLeaveToiletTotal is at most 3,
				// the leavingApartment talk is queued and the step stays at 6. Otherwise the task
				// completes.
				if (this.wifeHasAaronInSight.state && this.waitForAaronToLeaveToiletTotal.total <= 3f)
				{
					ToolsActions.AddAction(this.playerProperties.currentActorContent, ActionID.TalkToAction, this.manager.actorPlayer, this.manager.dialogManager.leavingApartment);
				}
				else
				{
					this.manager.taskManager.TaskComplete(this.playerProperties.currentActorContent);
				}
			}
			break;
		}
	}
}
