/*
 * Runs one story actor's tasks as step machines. Each Do method switches on currentTask.step of
 * playerProperties.currentActorContent, queues that step's actions through ToolsActions.AddAction,
 * and moves step on. A closing case usually hands the task to manager.taskManager.TaskComplete.
 * Steps branch on shared story flags (their .state) and on knowledge objects; some steps set or
 * clear those flags or pass them to GetKnowledge, so one task can change what a later task queues.
 * Apartment objects, switches, doors and waypoints come from manager.apartmentManager. Two list
 * builders split the dinner items into those still unprepared and those already set on the kitchen
 * table.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Story_Wife : MonoBehaviour
{
    /// <summary>
    /// Step 1 queues a drop of selectedGlassWaterObj onto a surface that suits where the actor is,
    /// and only does so if the glass is in the inventory. Step 2 clears the selection and completes
    /// the task.
    /// </summary>
    public void DoDropGlassOfWater()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (playerProperties.currentInventory.Contains(selectedGlassWaterObj))
                {
                    // The oven counter is the fallback. It is used when the actor is standing, or
                    // when the sit object matches none of the cases below.
                    Transform dropTarget = manager.apartmentManager.ObjCounterOven.transform;
                    if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
                    {
                        // Assumes the sit object carries an Obj_Properties_Class; the couch case
                        // is matched by sit type, the chairs below by Transform identity.
                        if (playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Couch)
                        {
                            dropTarget = manager.apartmentManager.objCoffeeTable.transform;
                        }
                        else if (playerInteractions.currentSitObject == manager.apartmentManager.objChairAaron.transform || playerInteractions.currentSitObject == manager.apartmentManager.objChairSarah.transform)
                        {
                            // Either of the two kitchen chairs maps to the kitchen table, so the
                            // glass lands next to the seat.
                            dropTarget = manager.apartmentManager.objKitchenTable.transform;
                        }
                        else if (playerInteractions.currentSitObject == manager.apartmentManager.objChairBedroom.transform)
                        {
                            dropTarget = manager.apartmentManager.objDrawerDropSurface.transform;
                        }
                    }

                    // The glass transform is the object and dropTarget is the surface, in that
                    // argument order.
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DropObjectAction, selectedGlassWaterObj.transform, dropTarget);
                }

                // The step advances even when the glass is not held. The task then still reaches
                // step 2 and completes, with nothing queued.
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                // Clearing the selection before TaskComplete means a later glass task starts
                // without a stale reference.
                ResetSelectedGlassWater();

                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Step 1 can jump straight to step 3. When the actor is in the Normal state it only turns the
    /// light on, which skips the knowledge check in step 2.
    /// </summary>
    public void DoComplaintAboutLightLivingRoom()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // Stopping the reading idle is queued first, so it runs before the light switch or
                // the dialog queued below.
                if (playerInteractions.currentPlayerIdle == PlayerActionIdles.Reading)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopReadingAction, playerInteractions.currentPlayerIdleObject);
                }

                // The state is read when this step runs. Sitting or any other non-Normal state
                // takes the complaint-dialog branch instead of walking to the switch.
                if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Normal)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchLivingRoom.transform);
                    // Setting step to 3 rather than incrementing bypasses case 2, so the
                    // repeat-complaint knowledge is never granted on this path.
                    playerProperties.currentActorContent.currentTask.step = 3;
                }
                else
                {
                    // The dialog depends on how many times playerStopWifeReadingLivingRoom has
                    // counted. A total of 1 plays the first complaint and 2 plays the second. Any
                    // other total queues no dialog but still advances to step 2.
                    if (playerStopWifeReadingLivingRoom.total == 1)
                    {
                        playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.complaintAboutReading01Sequence, manager.actorPlayer);
                    }
                    else if (playerStopWifeReadingLivingRoom.total == 2)
                    {
                        playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.complaintAboutReading02Sequence, manager.actorPlayer);
                    }

                    playerProperties.currentActorContent.currentTask.step += 1;
                }

                break;
            case 2:
                // Knowledge is granted only when the count is 2 or more. Example: on a total of 1
                // the step just advances; on a total of 2 complainedAboutLivingRoomMoreThanOnce is
                // granted.
                if (playerStopWifeReadingLivingRoom.total > 1)
                {
                    manager.knowledgeInteractions.GetKnowledge(complainedAboutLivingRoomMoreThanOnce);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;

        }
    }

    /// <summary>
    /// Sends the actor to fetch objPresent from the bedroom drawer. Steps 2–4 handle the door, the
    /// light and opening the drawer. Step 4 either queues a pickup or raises
    /// realizesPresentIsMissing when the present is gone.
    /// </summary>
    public void DoGetPresent()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // If the present is already carried, the knowledge is granted and the task ends
                // here. Steps 2–5 never run.
                if (playerProperties.currentInventory.Contains(manager.apartmentManager.objPresent))
                {
                    manager.knowledgeInteractions.GetKnowledge(lookedForPresent);

                    manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                }
                else
                {
                    // The get-present reaction only plays when the actor starts outside the
                    // bedroom.
                    if (playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_GetPresentSet);
                    }

                    playerProperties.currentActorContent.currentTask.step += 1;
                }

                break;
            case 2:
                // The bedroom door is closed only when this actor is inside the bedroom and the
                // actor referenced by manager.actorPlayerProperties is outside it.
                if (manager.actorPlayerProperties.currentHotspot.location != Manager.currentLocation.Bedroom && playerProperties.currentHotspot.location == Manager.currentLocation.Bedroom)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, manager.apartmentManager.doorBedroom.transform);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchBedroom.transform);
                // Queued after the light switch, so the drawer is entered once the bedroom light
                // is on.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseContainerAction, manager.apartmentManager.objDrawer.transform, PlayerActionParameter.Enter);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                // lookedForPresent is granted whether or not the present is found.
                // DoPickUpMissingPresent reads this same object to decide whether to play its
                // sting and line.
                manager.knowledgeInteractions.GetKnowledge(lookedForPresent);

                // The pickup needs both checks: the present's parent container is still the
                // drawer, and its objectID is still Present. If either fails, the realization flag
                // is set instead.
                if (manager.apartmentManager.objPresent.pickUpProperties.objParentContainer == manager.apartmentManager.objDrawer.transform && manager.apartmentManager.objPresent.baseDescription.objectID == ObjectID.Present)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPresent.transform);
                }
                else
                {
                    // Only sets the flag here; nothing in this method reacts to it.
                    realizesPresentIsMissing.state = true;
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 5:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);

                break;
        }
    }

    /// <summary>
    /// Step 1 clears hitBathroomLockedDoor every time it runs. The spoken reaction plays only while
    /// wifeKnowsAaronIsHome is false.
    /// </summary>
    public void DoReactToBathroomClosedDoor()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                hitBathroomLockedDoor.state = false;
                if (!wifeKnowsAaronIsHome.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBathroomDoorClosed);
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Queues, in order, an optional closed-door line, turning on the living-room light, and
    /// sitting on the couch. Then it advances the step.
    /// </summary>
    public void DoWaitForAaronToLeaveBathroom()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // The line is skipped once wifeKnowsAaronIsHome is set. The light and sit actions
                // are queued in either case.
                if (!wifeKnowsAaronIsHome.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBathroomDoorClosed);
                }

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchLivingRoom.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);

                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }

    /// <summary>
    /// Step 1 turns the dialog wifeAskAaronToOpenDoorSequence into an action sequence for
    /// manager.actorPlayer. Case 3 completes the task.
    /// </summary>
    public void DoAskAaronToOpenDoor()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.wifeAskAaronToOpenDoorSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Walks the actor through the apartment in a fixed order: living room, bedroom, bathroom,
    /// mezzanine, then into the closet. Each call queues one stage and advances the step.
    /// </summary>
    public void DoLookForAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // The present is picked up on the way, but only if the actor can see it when this
                // step runs.
                if (playerProperties.LineOfSight(manager.apartmentManager.objPresent.transform))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPresent.transform);
                }

                // The opening call-out is skipped once aaronSaidHeIsHome is set.
                if (!aaronSaidHeIsHome.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.lookForAaron01);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchLivingRoom.transform);
                // The radio is stopped only if it is currently playing, which avoids a stop action
                // on a silent radio.
                if (manager.apartmentManager.objRadio.audioProperties.isPlaying)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseRadioAction, PlayerActionParameter.Stop, manager.apartmentManager.objRadio.transform);
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointLivingRoom);

                if (!wifeKnowsAaronIsHome.state)
                {
                    // This line and lookForAaron04 are dropped once wifeKnowsAaronIsHome is set.
                    // The bedroom line in step 3 and the closet call in step 5 play regardless.
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorCloset.transform, ActorLineID.lookForAaron02);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 3:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointBedroom);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.lookForAaron03);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchBathroom.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointBathroom);

                if (!wifeKnowsAaronIsHome.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objCabinet.transform, ActorLineID.lookForAaron04);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 5:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointMezzanine);
                // The line is queued before the door is opened and the closet waypoint is walked
                // to, so it is said before the actor enters.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.doorCloset.transform, ActorLineID.callAaronLookForAaron);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorCloset.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointCloset);

                playerProperties.currentActorContent.currentTask.step++;
                break;


        }

    }



    /// <summary>
    /// Step 1 plays the missing-present music sting together with the drawer line. Step 2
    /// completes.
    /// </summary>
    public void DoRealizeMissingPresent()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_FindPresentMissing);

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.realizeMissingPresentDrawer);

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }


    /// <summary>
    /// Completes on its first step without queuing any action.
    /// </summary>
    public void DoStartPresentMissing()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }


    /// <summary>
    /// The explanation dialog is skipped when sawAaronElectrocuted is set; the task still completes
    /// on the next step.
    /// </summary>
    public void DoWhyDidntYouSayYouWereHome()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (!sawAaronElectrocuted.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.notSureIfAaronIsHome);
                }

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Step 1 reacts to the present being out of place. Step 2 collects it if it is visible and
    /// resting on a surface. Step 3 completes.
    /// </summary>
    public void DoPickUpMissingPresent()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // When lookedForPresent is already set (DoGetPresent passes it to GetKnowledge),
                // the sting and the realization line are not repeated.
                if (!lookedForPresent.state)
                {
                    manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_FindPresentMissing);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objPresent.transform, ActorLineID.realizeMissingPresent);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                // A present that is visible but still held or inside a container is not picked up.
                // Only the DropSurface parent type qualifies.
                if (playerProperties.LineOfSight(manager.apartmentManager.objPresent.transform) && manager.apartmentManager.objPresent.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPresent.transform);
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Step 1 queues the askAboutMissingPresent dialog. Step 2 grants knowsAaronTookPresent and
    /// completes, without checking how that dialog ended.
    /// </summary>
    public void DoPresentMissing()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.askAboutMissingPresent);

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.knowledgeInteractions.GetKnowledge(knowsAaronTookPresent);

                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Spends one step doing nothing, then completes. It queues no actions.
    /// </summary>
    public void DoSuspectAaronIsHome()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Greets the player actor in four steps: a greeting reaction, a kiss dialog, a dinner dialog
    /// chosen from the story flags, and completion. The first two are skipped once spokeWithAaron
    /// is set.
    /// </summary>
    public void DoWelcomeAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // The music sting plays only on the first run of this task, when currentTask.total
                // is 1.
                if (playerProperties.currentActorContent.currentTask.total == 1)
                {
                    manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_SaysHi_Set);
                }

                // Both the greeting reaction and any walk toward the player actor are suppressed
                // while WaitForObjectStory is running.
                if (!spokeWithAaron.state && !WaitForObjectStory.isStarted)
                {
                    // This is the flat angle between the facing of manager.actorWife and the
                    // player actor's look-at position. The ±45 and ±30 checks below compare
                    // against it.
                    float facingAngle = ToolsObject.GetFlatFacingAngle(manager.actorWife, ToolsObject.GetLookAtTargetStaticPos(manager.actorWife, manager.actorPlayer));
                    // The door-frame greeting needs four conditions: this actor is in the Hallway,
                    // the player actor is elsewhere, LookForAaronStory has not started, and the
                    // angle is within ±45. Example: at 40 degrees with those conditions met, this
                    // reaction is used.
                    if (playerProperties.currentHotspot.location == Manager.currentLocation.Hallway && manager.actorPlayerProperties.currentHotspot.location != Manager.currentLocation.Hallway && !LookForAaronStory.isStarted && facingAngle <= 45 && facingAngle >= -45)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.apartmentManager.doorBathroom.doorProperties.triggerEntry, PlayerActionAnims.Reaction_WifeSaysHi_DoorFrameSet);
                    }
                    else
                    {
                        // Outside the door-frame case, the greeting happens only when both actors
                        // share a location. Otherwise nothing is queued for step 1.
                        if (playerProperties.currentHotspot.location == manager.actorPlayerProperties.currentHotspot.location)
                        {
                            bool canGoToDoor = false;
                            Vector3 waypointPos = Vector3.zero;
                            if (manager != null && manager.allDoorsList.Count > 0)
                            {
                                // The first door whose safe area contains this actor's pivot wins.
                                // Its trigger closest to the player actor's pivot becomes the walk
                                // target.
                                foreach (Obj_Properties_Class door in manager.allDoorsList) {
                                    if (door.doorProperties.IsPosInsideDoorSafeArea(playerProperties.actorNavMeshPivotPosRef.position))
                                    {
                                        waypointPos = door.doorProperties.GetClosestDoorTriggerToPos(manager.actorPlayerProperties.actorNavMeshPivotPosRef.position).position;
                                        canGoToDoor = true;
                                        break;
                                    }
                                }
                            }
                            // The actor moves when standing in a door's safe area or when the
                            // angle is beyond ±30. Example: at 40 degrees with no door, the
                            // waypoint is the actor's own pivot, so it turns in place. At 20
                            // degrees with no door, it only plays the reaction.
                            if (canGoToDoor || facingAngle > 30 || facingAngle < -30)
                            {
                                if (canGoToDoor)
                                {
                                    playerProperties.actorFloorWaypoint.position = waypointPos;
                                }
                                else
                                {
                                    playerProperties.actorFloorWaypoint.position = playerProperties.actorNavMeshPivotPosRef.position;
                                }
                                // actorFloorWaypoint is reused and is turned toward the player
                                // actor. AlignToWaypoint then makes the actor face the player
                                // actor on arrival.
                                playerProperties.actorFloorWaypoint.LookAt(manager.actorPlayer);
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, PlayerActionParameter.AlignToWaypoint, playerProperties.actorFloorWaypoint);
                            }
                            // This default greeting is queued in every same-location case, after
                            // any walk or turn queued above.
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_WifeSaysHi_DefaultSet);
                        }
                    }
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 2:
                if (!spokeWithAaron.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.wifeKissAaron);
                }

                playerProperties.currentActorContent.currentTask.step += 1;

                break;
            case 3:
                // The dinner dialog is offered only if none of these four dinner flags is set.
                if (!aaronInterruptedSarah.state && !toldAaronAboutDinner.state && !willStartDinner.state && !gaveUpDinner.state)
                {
                    // sarahStressedOut takes priority. Otherwise the restart variant needs both
                    // knowsAboutDinner and knowsAboutRestart on manager.storyPlayer, and any other
                    // case gets the plain tellAboutDinner dialog.
                    if (sarahStressedOut.state)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.tellAboutDinner_sarahStressedOut);
                    }
                    else
                    {
                        if (manager.storyPlayer.knowsAboutDinner.state && manager.storyPlayer.knowsAboutRestart.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.tellAboutDinner_knowsAboutRestart);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.tellAboutDinner);
                        }
                    }
                }

                playerProperties.currentActorContent.currentTask.step += 1;
                break;
            case 4:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Clears talkingWhileCopRangDoorbell, then queues the sarahInterruptAaron dialog. Step 2
    /// completes.
    /// </summary>
    public void DoCancelDialog()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                talkingWhileCopRangDoorbell.state = false;

                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.sarahInterruptAaron);

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    public void DoComplaintAboutDinner()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // The three actions run in the queued order: a 1f wait, the call-out line, then
                // the complaintAboutDinner dialog.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, manager.actorPlayer);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.callAaronComplaintDinner);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.complaintAboutDinner);

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// Queues the complaintAboutPills dialog, then completes on the next step.
    /// </summary>
    public void DoComplaintAboutPills()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.complaintAboutPills);

                playerProperties.currentActorContent.currentTask.step++;
                break;
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Collects each plate or mug that is either not directly in the kitchen table container or not
    /// Full, and each fork not on the table. Example: a Full plate left on the counter, or an empty
    /// mug on the table, is returned. Items of any other usableType are never included.
    /// </summary>
    public List<Obj_Properties_Class> GetMissingItemsToPrepare()
    {
        List<Obj_Properties_Class> missingCenterPieceList = new List<Obj_Properties_Class>();

        foreach (Obj_Properties_Class dinnerItem in manager.apartmentManager.dinnerItemsList)
        {
            // Because && binds tighter than ||, the three type checks are separate alternatives.
            // The state checks apply only to their own type.
            if (dinnerItem.usableType == Obj_Properties_Class.usableTypeList.Plate && (dinnerItem.pickUpProperties.objParentContainer != manager.apartmentManager.objKitchenTable.transform || dinnerItem.plateVariables.currentState != Obj_Properties_Class.plateClass.plateStates.Full)
                || (dinnerItem.usableType == Obj_Properties_Class.usableTypeList.Mug && (dinnerItem.pickUpProperties.objParentContainer != manager.apartmentManager.objKitchenTable.transform || dinnerItem.mugVariables.currentState != Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                || (dinnerItem.usableType == Obj_Properties_Class.usableTypeList.Fork && dinnerItem.pickUpProperties.objParentContainer != manager.apartmentManager.objKitchenTable.transform)
                )) {
                missingCenterPieceList.Add(dinnerItem);
            }
        }

        return missingCenterPieceList;
    }

    /// <summary>
    /// Mirrors GetMissingItemsToPrepare. It returns plates and mugs that are both on the kitchen
    /// table and Full, plus forks on the table. Any plate, mug or fork lands in exactly one of the
    /// two lists; items of other types land in neither.
    /// </summary>
    List<Obj_Properties_Class> GetAlreadySetDinnerItems()
    {
        List<Obj_Properties_Class> setCenterPieceList = new List<Obj_Properties_Class>();

        foreach (Obj_Properties_Class dinnerItem in manager.apartmentManager.dinnerItemsList)
        {
            // "On the table" means objParentContainer is exactly objKitchenTable's transform. An
            // item parented to anything else counts as not set.
            if (dinnerItem.usableType == Obj_Properties_Class.usableTypeList.Plate && dinnerItem.pickUpProperties.objParentContainer == manager.apartmentManager.objKitchenTable.transform && dinnerItem.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Full
                || (dinnerItem.usableType == Obj_Properties_Class.usableTypeList.Mug && dinnerItem.pickUpProperties.objParentContainer == manager.apartmentManager.objKitchenTable.transform && dinnerItem.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full
                || (dinnerItem.usableType == Obj_Properties_Class.usableTypeList.Fork && dinnerItem.pickUpProperties.objParentContainer == manager.apartmentManager.objKitchenTable.transform)
                )) {
                setCenterPieceList.Add(dinnerItem);
            }
        }

        return setCenterPieceList;
    }
}
