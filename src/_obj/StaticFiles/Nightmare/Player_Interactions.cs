using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Rewired;

public partial class Player_Interactions : MonoBehaviour
{
    // PUBLIC REFERENCES




    #region GOTO SECTION

    string SetGoToMarkerForFloor(PlayerAction selectedAction) {
        string goToLogText = "";
        // The marker always starts at the floor waypoint; the branches below may move it or set
        // its rotation. Only the drop branch writes log text, so the other branches return an
        // empty string.
        goToMarker.goToTransform.position = playerProperties.actorFloorWaypoint.position;

        if(currentDropObject != null) {
            // The NavMesh distance is rounded to two decimals before the exact comparison, so tiny
            // float noise in the path length still counts as having arrived.
            if(System.Math.Round(ToolsActors.GetNavMeshPathDistanceBetweenPos(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position), 2) == ToolsActors.agentRadiusDistance) { // RETURN TRUE IF ACTOR ALREADY REACHED TARGET POS.
                goToMarker.atDestination = true;
                goToLogText += "At destination.";
            }
            else {
                // Keep the original drop point before the marker is moved, so the actor still
                // faces the drop spot after walking to the nearest valid floor position.
                Vector3 holdPivotPos = goToMarker.goToTransform.position;
                List<Vector3> validPositions = ToolsActors.GetActorClosestValidFloorPositions(transform, goToMarker.goToTransform.position);
                goToMarker.goToTransform.position = ToolsActors.GetClosestPathFromList(playerProperties.actorAgent, validPositions);
                goToMarker.goToTransform.LookAt(holdPivotPos);
                goToMarker.rotationIsValid = true;
                goToLogText += "Found closest valid floor position.";
            }
        }
        else if(selectedAction.goToParentAction.actionName == ActionID.DodgeActorAction) {
            // ALLOWS ACTOR TO LOOK AT OBJECT THEY ARE DODGING WHILE MOVING AWAY.
            Transform dodgeTrans = selectedAction.goToParentAction.selectedObject;
            // The dodged object must carry Player_Properties, since its NavMesh pivot is read
            // directly.
            goToMarker.goToTransform.LookAt(dodgeTrans.GetComponent<Player_Properties>().actorNavMeshPivotPosRef.position); // WIFE/COP LOOKS AT PLAYER TO MOVE AROUND THEM
            goToMarker.rotationIsValid = true;
        }
        else if(selectedAction.goToParentAction.actionName == ActionID.GoToWaypointAction && selectedAction.goToParentAction.extraParameter == PlayerActionParameter.AlignToWaypoint) {
            goToMarker.goToTransform.rotation = playerProperties.actorFloorWaypoint.rotation; // Actor rotates to match waypoint/floor if selected waypoint has this active.
            goToMarker.rotationIsValid = true;
        }

        return goToLogText;
    }

    // CALCULATES SELECTED ACTOR POS WHERE OTHER ACTOR IS TRYING TO GO TO.
    public Vector3 GetSelectedActorGoToPos(PlayerAction selectedAction, Transform selectedTargetActor, bool writeLog) {
        // 999 means "no forced distance"; the four-argument overload then measures the live
        // NavMesh path itself.
        return GetSelectedActorGoToPos(selectedAction, selectedTargetActor, 999f, writeLog);
    }
    public Vector3 GetSelectedActorGoToPos(PlayerAction selectedAction, Transform selectedTargetActor, float remainingDistance, bool writeLog) {
        Vector3 selectedActorGoToPos = Vector3.zero;
        // The target must carry both Player_Properties and Player_Interactions, or the reads below
        // throw.
        Player_Properties selectedTargetPlayerProperties = selectedTargetActor.GetComponent<Player_Properties>();
        Player_Interactions selectedTargetInteractions = selectedTargetActor.GetComponent<Player_Interactions>();

        string logText = "GetSelectedActorGoToPos() for " + selectedTargetActor.name + "(" + selectedTargetPlayerProperties.currentPlayerState.ToString();
        if(playerProperties.currentPlayerStateDetail != Player_Properties.PlayerStateDetails.None) {
            logText += "[" + playerProperties.currentPlayerStateDetail + "]";
        }
        logText += ") - ";

        // Branch order matters: a sitting target wins over a floor ref, dance and the closet rule.
        // Lying down in MakeLove mode is the only case that leaves the sit object's pivots.
        if(selectedTargetInteractions.currentSitObject != null) {
            if(selectedTargetPlayerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown && selectedTargetPlayerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownMakeLove) {
                // IF IN MAKE LOVE MODE - GO TO SPECIAL FLOOR POS NEXT TO COUCH (ONLY EXCEPTION FOR AN ACTOR LAYING DOWN).
                selectedActorGoToPos = manager.apartmentManager.waypointMakeLovePlayer.position;
                logText += "In MakeLove mode in " + selectedTargetInteractions.currentSitObject.name + " so targetPos is waypointMakeLovePlayer.";
            }
            else if(selectedTargetPlayerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown && selectedTargetPlayerProperties.isUnconscious.state) {
                selectedActorGoToPos = selectedTargetInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(selectedTargetActor).objPivot.position;
                logText += "Sitting down in " + selectedTargetInteractions.currentSitObject.name + " and UNCONSCIOUS, so targetPos is objPivot.";
            }
            else {
                selectedActorGoToPos = selectedTargetInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(selectedTargetActor).goToActorPivot.position;
                logText += "Sitting down in " + selectedTargetInteractions.currentSitObject.name + " so targetPos is goToActorPivot.";
            }
        }
        else if(selectedTargetPlayerProperties.activeActorFloorRef != null && selectedTargetPlayerProperties.activeActorFloorRef.refPelvis != null && selectedTargetInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.GetUpFast_Player) {
            selectedActorGoToPos = ToolsActors.GetActorClosestFloorRefTalkTrigger(transform, selectedTargetActor, manager.allActiveSceneActors).position;
            logText += "Has floor ref so targetPos is closest FloorRef TALK trigger.";
        }
        else if(selectedAction.actionName == ActionID.DanceAction || (selectedAction.actionName == ActionID.GoToAction && selectedAction.goToParentAction.actionName == ActionID.DanceAction)) {
            Transform selectedGoToTrans = manager.apartmentManager.waypointWifeDanceStart;
            // The start waypoint swaps when the target is the wife: going to the wife uses the
            // player's dance start.
            if(selectedTargetActor == manager.actorWife) {
                selectedGoToTrans = manager.apartmentManager.waypointPlayerDanceStart;
            }
            selectedActorGoToPos = selectedGoToTrans.position;
        }
        else if(ToolsScenes.activeSceneType == SceneType.Apartment && selectedTargetActor == manager.actorPlayer && transform == manager.actorCop && manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Closet) {
            // SPECIAL RULE IF PLAYER IS IN CLOSET - IGNORE ALL THE BELOW FOR COP - GO TO THE CLOSET DOOR TO WAIT.
            selectedActorGoToPos = manager.apartmentManager.doorCloset.doorProperties.triggerExit.position;
        }
        else {
            // GETS IN REALTIME VALUE OF NAV MESH DISTANCE.
            float remainingPathDistance = ToolsActors.GetNavMeshPathDistanceBetweenPos(playerProperties.actorNavMeshPivotPosRef.position, selectedTargetPlayerProperties.actorNavMeshPivotPosRef.position);
            // Rounding to two decimals lets the exact equality checks below hit their targets,
            // e.g. a raw path length of 0.9987 becomes 1.0 and matches busyActorDistance. A forced
            // remainingDistance replaces this value afterwards without rounding, so callers
            // passing one must supply an exact value themselves.
            remainingPathDistance = Mathf.Round(remainingPathDistance * 100f) / 100f; // ROUND TO 2 DECIMAL POINTS.
            // For actors checking other actors that have already moved, use the forced remaining distance sent from ActionMove() - Example: Auditor checking player going to his office.
            if(remainingDistance != 999f) {
                remainingPathDistance = remainingDistance;
            }
            // Per interaction invalid distance check.
            if(remainingPathDistance == 999f) {
                Utilities.LogError(logText + " distance to actor is invalid!");
                CancelActiveAction();
                return selectedActorGoToPos;
            }
            logText += "state [" + selectedTargetPlayerProperties.currentPlayerState.ToString() + "] at " + remainingPathDistance.ToString("f2") + "m, ";

            // NAV MESH DISTANCE CHECK
            if(remainingPathDistance <= ToolsActors.GetBlockActorMinDistance(playerProperties.currentActorContent.actor, selectedAction, selectedTargetActor)) {
                // Check to see if actor doing the GoToWaypoint with selectedAction being the parent issue and the selected actor is busy
                if(selectedAction.goToParentAction.actionName == ActionID.GoToWaypointAction && (selectedTargetInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog || selectedTargetInteractions.currentLockedActor != null)) {
                    logText += "at GoToWaypoint BusyActor BLOCK DISTANCE, ";
                    // If not in official and dynamic distance (1f) it means I must find a new dynamic spot, if I manage to do it, this if is skipped and I get to the new spot, but if I don't, I get here
                    float busyActorDistance = 1f;
                    // An exact match with the 1m busy distance means the actor already stands at
                    // the official spot, so its own position is returned and it does not move.
                    if(remainingPathDistance == busyActorDistance) {
                        selectedActorGoToPos = transform.position; // WANT TO USE CURRENT POSITION DUE TO GO TO WAYPOINT!
                        logText += "and at OFFICIAL distance (1.0f) so I'm there!";
                    }
                    else {
                        // Height is dropped to 0 so the floor search runs from the target's ground
                        // footprint. Passing busyActorDistance keeps the search ring at 1m rather
                        // than the default used for non-busy targets.
                        Vector3 newValidFloorPos = new Vector3(selectedTargetPlayerProperties.actorNavMeshPivotPosRef.position.x, 0f, selectedTargetPlayerProperties.actorNavMeshPivotPosRef.position.z);
                        List<Vector3> validPositions = ToolsActors.GetActorClosestValidFloorPositions(transform, newValidFloorPos, busyActorDistance);
                        selectedActorGoToPos = ToolsActors.GetClosestPathFromList(playerProperties.actorAgent, validPositions);
                        logText += "and NOT at OFFICIAL distance (1.0f) so looking for DYNAMIC pivot!";
                    }
                }
                else {
                    logText += "at BLOCK DISTANCE, ";
                    // If closest pivot is selected actors pivot, we can go there.
                    if(remainingPathDistance == ToolsActors.agentRadiusDistance) { 
                        selectedActorGoToPos = transform.position; // WANT TO USE CURRENT POSITION DUE TO GO TO WAYPOINT!
                        logText += "and at OFFICIAL distance (0.5f) so I'm there!";
                    }
                    else {
                        Vector3 newValidFloorPos = new Vector3(selectedTargetPlayerProperties.actorNavMeshPivotPosRef.position.x, 0f, selectedTargetPlayerProperties.actorNavMeshPivotPosRef.position.z);
                        List<Vector3> validPositions = ToolsActors.GetActorClosestValidFloorPositions(transform, newValidFloorPos);
                        selectedActorGoToPos = ToolsActors.GetClosestPathFromList(playerProperties.actorAgent, validPositions);
                        logText += "and NOT at OFFICIAL distance (0.5f) so looking for DYNAMIC pivot!";
                    }
                }
            }
            else {
                // Not at distance yet, so use actors NavMesh pivot.
                selectedActorGoToPos = selectedTargetPlayerProperties.actorNavMeshPivotPosRef.position;
                logText += "NOT at BLOCK DISTANCE so going to actorNavMeshPivot.";
            }
        }
        // The result is the same whether or not the log is written.
        if(writeLog == true) {
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.GoTo, logText);
        }
        return selectedActorGoToPos;
    }

    // Check if current path contains a door.
    bool GoToReactionToDoorsInPath(PlayerAction selectedAction, NavMeshPath selectedPath) {
        Obj_Properties_Class selectedDoor = GetConnectionDoorInPath(selectedPath);
        // Special rule only for player and only in closet since it has a silent door - Special rule if player enters closet while cop is following, adding the doorCloset in the path so player doesnt stay focused instead of going to closed.
        if(selectedDoor == null && ToolsScenes.activeSceneType == SceneType.Apartment && transform == manager.actorPlayer && playerProperties.currentHotspot.location == Manager.currentLocation.Closet && selectedAction.selectedObject.tag == "Character" && selectedAction.selectedObject.GetComponent<Player_Properties>().currentHotspot.location != playerProperties.currentHotspot.location) {
            selectedDoor = manager.apartmentManager.doorCloset;
        }

        if(selectedDoor != null) {
            // Distance is measured to rootPivot here, but GoToReactToConnectionDoor measures to
            // the door's own transform, so its 0.75 check can disagree with this 1.25 gate.
            float doorDistance = Vector3.Distance(transform.position, selectedDoor.doorProperties.rootPivot.position);

            // ONLY INTERACT WITH THE DOOR IF THIS ISN'T THIS ACTION'S OBJECT, IT ISN'T ALREADY OPEN AND ISN'T ALREADY OPENING, IT'S NOT THE ACTION TO OPEN IT AND WITHIN SAFE DISTANCE.
            if(selectedDoor.transform != selectedAction.selectedObject && selectedDoor.doorProperties.doorState != Obj_Properties_Class.DoorState.Open && selectedDoor.doorProperties.doorState != Obj_Properties_Class.DoorState.Opening && selectedAction.goToParentAction.actionName != ActionID.DodgeDoorAction && currentDoorBeingDodged != selectedDoor.transform && selectedAction.goToParentAction.actionName != ActionID.WaitForDoorToMoveAction && doorDistance < 1.25f) {
                if(GoToReactToConnectionDoor(selectedAction, selectedDoor) == true) {
                    // A true result restarts the GoTo; false lets the move continue unchanged.
                    return true; // RESTARTS GOTO IF SOMETHING ACTUALLY HAPPENED, OTHERWISE IT SHOULD CONTINUE WITH MOVE.
                }
            }
        }
        return false;
    }

    bool GoToReactToConnectionDoor(PlayerAction selectedAction, Obj_Properties_Class selectedDoor) {
        float doorDistance = Vector3.Distance(transform.position, selectedDoor.transform.position);

        // Door close enough to react to it.
        if(selectedDoor.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed) {
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Action, "GoToReactToConnectionDoor() While going to " + selectedAction.selectedObject.name + ", realized that " + selectedDoor.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + " is " + selectedDoor.doorProperties.doorState.ToString().ToUpper() + ", so reacting to it.");
            // Door automatic elevator.
            if(selectedDoor.doorProperties.isAutomatic && transform != manager.actorPlayer) {
                manager.SetElevatorDoors(Obj_Properties_Class.DoorState.Open);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, ActionAddType.CancelCurrentActive); // Just a small action to make actors wait inside elevator a bit.
            }
            // Cop will use door if it's not the player.
            else if(currentLockedActor != null && transform == manager.actorCop) {
                // A cop locked to an actor and already going somewhere only raises the story flag
                // instead of queuing a door action.
                if(activeActionInteraction.activePlayerAction == PlayerActions.GoingTo) {
                    manager.storyCop.waitingForBusyDoor.state = true;
                }
                else {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, selectedDoor.transform, ActionAddType.Start);
                }
            }
            // Regular actor reaction, force open door.
            else {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, selectedDoor.transform, ActionAddType.CancelCurrentActive);
            }
            return true;
        }

        if(doorDistance <= 0.75f) { // Checking a little closer distance to door while opening or closing.
            // Door Opening or Closing
            if(selectedDoor.doorProperties.doorState == Obj_Properties_Class.DoorState.Closing || selectedDoor.doorProperties.doorState == Obj_Properties_Class.DoorState.Opening) {
                ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Action, "While going to " + selectedAction.selectedObject.name + ", realized that " + selectedDoor.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + " is " + selectedDoor.doorProperties.doorState.ToString().ToUpper() + ", so reacting to it.");
                // Cancel all of it if player is the one moving
                if(transform == manager.actorPlayer && playerProperties.currentActorContent.currentTask == playerProperties.currentActorContent.IdleTask) {
                    StopAllActions();
                }
                else {
                    StopGoToActionImmediately(transform.position, true);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitForDoorToMoveAction, selectedDoor.transform, ActionAddType.CancelCurrentActive);
                }
                return true;
            }
        }
        return false;
    }

    Obj_Properties_Class GetConnectionDoorInPath(NavMeshPath selectedPath) {
        Obj_Properties_Class selectedDoor = null;

        Hotspot selectedPosHotspot = new Hotspot();
        // Check hotspots and interiors for door first, since it should be faster and most of the times it will find the right door before the fallback below.
        if(selectedPosHotspot.location == Manager.currentLocation.None || playerProperties.currentHotspot.location == selectedPosHotspot.location) {
            // The first corner that lies in a different hotspot picks the door connecting the
            // current hotspot to it. Later hotspot changes along the path are ignored.
            for(int i = 0; i < selectedPath.corners.Length; i++) {
                Hotspot checkHotspot = ToolsObject.GetSelectedPosHotspot(selectedPath.corners[i]);
                if(checkHotspot.location != playerProperties.currentHotspot.location) {
                    selectedPosHotspot = checkHotspot;
                    selectedDoor = ToolsActors.GetConnectionDoor(manager, playerProperties.currentHotspot, selectedPosHotspot);
                    break;
                }
            }
        }

        // fallback to get door
        if(selectedDoor == null) {
            // BEST TO CHECK IF THE LAST NAV TARGET POSITION IS IN SAFE AREA OF A DESTROYED DOOR.
            Vector3 finalPathPos = selectedPath.corners[selectedPath.corners.Length - 1];
            Debug.DrawLine(finalPathPos, finalPathPos + new Vector3(0f, 6f, 0f), Color.red);
            // The first door in allDoorsList whose safe area holds the end point wins, so list
            // order decides between overlapping safe areas.
            foreach(Obj_Properties_Class doorProperties in manager.allDoorsList) {
                if(doorProperties.doorProperties.IsPosInsideDoorSafeArea(selectedPath.corners[selectedPath.corners.Length - 1])) {
                    selectedDoor = doorProperties;
                    break;
                }
            }
        }

        if(selectedDoor != null) {
            // Closed or closing doors are drawn red for five seconds; any other door gets a green
            // line for one frame. This only draws in the editor view.
            if(selectedDoor.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed || selectedDoor.doorProperties.doorState == Obj_Properties_Class.DoorState.Closing) {
                Debug.DrawLine(selectedDoor.doorProperties.triggerEntry.position, selectedDoor.doorProperties.triggerExit.position, Color.red, 5f);
            }
            else {
                Debug.DrawLine(selectedDoor.doorProperties.triggerEntry.position, selectedDoor.doorProperties.triggerExit.position, Color.green);
            }
        }

        return selectedDoor;
    }

    // Check if current path contains a close actor.
    bool GoToReactionToActorsInPath(PlayerAction selectedAction, NavMeshPath selectedPath) {
        // GET DOOR ONE MORE TIME JUST TO CHECK IF THERE ARE ACTORS WAITING AROUND DOOR FRAME AREA
        Obj_Properties_Class selectedDoor = GetConnectionDoorInPath(selectedPath);
        Transform actorInTheWay = null;
        bool actorAtDoorFrame = false;

        // If wife is stuck waiting for actor in the way, we should reset the outcome to check again.
        if(transform == manager.actorWife) {
            // The wife's wait flag is reset even when the 2x speed check below returns early,
            // because it runs first.
            if(manager.storyWife.waitingForActorInPath.state == true) {
                manager.storyWife.ResetWaitForActorInPath();
            }
            // WIFE ABANDONS THE HOUSE, DON'T WASTE TIME FOR THIS
            if(manager.storyWife.LeaveTheHouseStory.isStarted == true && manager.storyWife.ReturnToApartmentStory.isStarted == false) {
                return false;
            }
        }

        // 2x Speed mode, ignore reaction to actors.
        if(Time.timeScale > 1f) {
            return false;
        }

        // Check to see if there are any active actors standing at door frame
        if(selectedDoor != null && Vector3.Distance(transform.position, selectedDoor.doorProperties.rootPivot.position) < 0.65f && selectedDoor.doorProperties.idleActorsInDoorFrameArea.Count > 0 && transform != selectedDoor.doorProperties.idleActorsInDoorFrameArea[0] && selectedAction.selectedObject != selectedDoor.doorProperties.idleActorsInDoorFrameArea[0] && selectedAction.goToParentAction.selectedObject != selectedDoor.doorProperties.idleActorsInDoorFrameArea[0]) {
            actorInTheWay = selectedDoor.doorProperties.idleActorsInDoorFrameArea[0];
            actorAtDoorFrame = true;
        }

        // CHECK IF WE NEED TO REACT TO AN ACTOR THAT IS IN THE WAY
        return actorInTheWay != null && GoToReactToActorsInPath(selectedAction, actorInTheWay, actorAtDoorFrame);
    }

    // Reaction to actor in path or at door frame
    bool GoToReactToActorsInPath(PlayerAction selectedAction, Transform actorInTheWay, bool actorAtDoorFrame) {
        // Exception - Special case where wife should wait for player to cross the door first and only then enter
        if(actorAtDoorFrame == true && transform == manager.actorWife && actorInTheWay == manager.actorPlayer) {
            // Wife should stop and wait like other actors behave, since logic never ends up the same, but she are more insistent.
            playerProperties.actorBlockingPath = actorInTheWay;
            playerProperties.actorBlockingPathPosition = actorInTheWay.position;
            return true;
        }
        return false;
    }

    #endregion

    #region PICK UP OBJECT

    public void PickUpObjectAction(PlayerAction newAction) {
        Obj_Properties_Class pickUpProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

        // Check if object is not in my inventory.
        if(pickUpProperties.pickUpProperties.objParentContainer != transform) {
            // Special requirement to stop searching for evidence from furniture if player is knocked out - Check 1x active goto
            if(pickUpProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI && pickUpProperties.pickUpProperties.objParentContainer.GetComponent<Player_Properties>().isUnconscious.state == true && currentPlayerIdle != PlayerActionIdles.SearchingActor) {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SearchActorAction, pickUpProperties.pickUpProperties.objParentContainer, ActionAddType.Start);
                return;
            }
            // Special requirement to give player a better time before picking up hanging cuffs for opening ventilations.
            if(pickUpProperties.usableType == Obj_Properties_Class.usableTypeList.Handcuffs && pickUpProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorBody && pickUpProperties.pickUpProperties.objParentContainer == manager.actorCop && pickUpProperties.pickUpProperties.objParentContainer.GetComponent<Player_Properties>().isHandcuffed.state == true) {
                // Dont play standup and say unable if he's currently getting up on his own in a fight.
                if(pickUpProperties.pickUpProperties.objParentContainer.GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction == PlayerActions.StandingUp) {
                    // Special requirement.
                    if(manager.storyCop.madeDealWithAaron.state == true) {
                        // With the deal made, the pick-up is dropped instead of forcing the cop
                        // back to the floor.
                        RemoveFirstActionFromQueue();
                        return;
                    }
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ForceBackOnFloorAction, pickUpProperties.pickUpProperties.objParentContainer, ActionAddType.Start);
                    return;
                }
                else {
                    RemoveFirstActionFromQueue();
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.useVentilation_Locked);
                    return;
                }
            }
            // Normal unconscious actor pick up from furniture.
            if(pickUpProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI && pickUpProperties.pickUpProperties.objParentContainer.GetComponent<Player_Properties>().isUnconscious.state == false) {
                RemoveFirstActionFromQueue();
                return;
            }
            // No exception, let player pick up item like usual.
            if(manager.storyWife.proveRestartMode.state == false && currentSitObject != null && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table && pickUpProperties.usableType == Obj_Properties_Class.usableTypeList.Present && pickUpProperties.presentVariables.isOpen == false && pickUpProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface && pickUpProperties.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().dropSurfaceProperties.objName == TextLineID.Table) {
                RemoveFirstActionFromQueue();
                useInteractions.UsePickUpObject(Use_Interactions.InteractionTypes.UsePickUpObject, newAction.selectedObject, null);
                return;
            }
            else if(((transform == manager.actorPlayer && pickUpProperties.pickUpProperties.pickUpImpossibleForPlayer == true) || (pickUpProperties.pickUpProperties.pickUpActionUser != null && pickUpProperties.pickUpProperties.pickUpActionUser != transform))) {
                RemoveFirstActionFromQueue();
                if(transform == manager.actorPlayer) {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ToolsDialog.GetDialogLineFromID(pickUpProperties.baseDescription.pickUpImpossible, manager.clonedAllSequencesScriptList), ActionAddType.Start);
                }
                return;
            }
            else {
                // Check for error - If we don't have inventory space, something is wrong.
                if(ToolsActors.GetFreeActorSlot(transform, Vector3.zero) == null) {
                    Utilities.LogError("PlaceInActorInventory(): " + transform.name + " tried placing item in " + transform.name + "  - Inventory should NEVER be FULL!");
                    return;
                }
                // We know our inventory is not full, we can go ahead and try to set gotoMarker.
                SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);
                if(goToMarker.atDestination == true) {
                    // A player already searching or using the object's own container takes it at
                    // once, with no walk or animation.
                    if(forcePlayerAnimations == false && transform == manager.actorPlayer) {
                        if(currentPlayerIdle == PlayerActionIdles.SearchingActor || currentPlayerIdle == PlayerActionIdles.UsingContainer) {
                            if(pickUpProperties.pickUpProperties.objParentContainer != null && pickUpProperties.pickUpProperties.objParentContainer == currentPlayerIdleObject) {
                                RemoveFirstActionFromQueue();
                                PickUpObjectImmediately(newAction.selectedObject);
                                return;
                            }
                        }
                    }
                    // Check if object is inside container.
                    if(pickUpProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container && currentPlayerIdleObject != pickUpProperties.pickUpProperties.objParentContainer) {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseContainerAction, pickUpProperties.pickUpProperties.objParentContainer, PlayerActionParameter.Enter, ActionAddType.Start);
                        return;
                    }
                    // Check if sitting down and must stand up (dinner table).
                    if(ToolsScenes.activeSceneType == SceneType.Apartment && playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown) {
                        // && binds tighter than ||, so on a couch the actor stands up unless
                        // seated on the TriggerLeftSide pivot and picking from the coffee table.
                        // On a table seat they stand up unless the object sits on that seat's
                        // parentTable.
                        if((currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table && pickUpProperties.pickUpProperties.objParentContainer != currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.parentTable) || (currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Couch && (currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerLeftSide" && pickUpProperties.pickUpProperties.objParentContainer != manager.apartmentManager.objCoffeeTable.transform || currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).objPivot.name != "TriggerLeftSide"))) {
                            // Both actions are added at Start, and StandUp is added second. Keep
                            // this order when editing.
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, ActionAddType.Start);
                            return;
                        }
                    }
                    // Check if object is within reaching range or looking towards object.
                    if(IsFacingTarget(newAction.selectedObject, 45f, -45f)) {
                        // Set selected slot to pick up item easier through PlacePickUpProperties() through the hand of selected object.
                        selectedDropSlot = pickUpProperties.pickUpProperties.objParentSlot;
                        // Special Check for Idle, Floor Drop and Actor Drop
                        if(currentPlayerIdle == PlayerActionIdles.Idle && pickUpProperties.pickUpProperties.objParentContainer == null) {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectFloor;
                        }
                        // Special Check for Idle, Object on actorWife's Hand
                        else if(currentPlayerIdle == PlayerActionIdles.Idle && pickUpProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorHand && pickUpProperties.pickUpProperties.objParentContainer == manager.actorWife) {
                            selectedDropSlot = manager.actorWifeProperties.boneRightHand;
                            if(manager.actorWifeProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown) {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectSurface;
                            }
                            else {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectFloor;
                            }
                        }
                        else if(currentPlayerIdle == PlayerActionIdles.UsingContainer) {
                            Obj_Properties_Class usingContainerProperties = currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();
                            if(usingContainerProperties.baseDescription.objectID == ObjectID.Fridge) {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpFridge;
                            }
                            else if(usingContainerProperties.baseDescription.objectID == ObjectID.MedicineCabinet) {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpCabinet;
                            }
                            else if(usingContainerProperties.baseDescription.objectID == ObjectID.VentilationGrid) {
                                if(usingContainerProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Bathroom) {
                                    activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpVentBathroom;
                                }
                                else if(usingContainerProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Bedroom) {
                                    activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpVentBedroom;
                                }
                                else if(usingContainerProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Kitchen) {
                                    activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpVentEntry;
                                }
                            }
                            else {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectSurface;
                            }
                        }
                        else if(playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table) {
                            // Objects more than 0.8m from the pelvis use the far dinner-table
                            // reach.
                            if(Vector3.Distance(playerProperties.bonePelvis.position, pickUpProperties.basicProperties.objSnapCenter.position) > 0.8f) {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectDinnerTableFar;
                            }
                            else {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectDinnerTable;
                            }
                        }
                        else if(ToolsScenes.activeSceneType == SceneType.Apartment && playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Couch && currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerLeftSide" && pickUpProperties.pickUpProperties.objParentContainer == manager.apartmentManager.objCoffeeTable.transform) {
                            // Wife extra check for empty mug and anything sitting down in couch picking up from side table(if statement before this one handles Stand to table above and Man stand and pick up mug below.
                            if(transform == manager.actorWife && pickUpProperties.usableType == Obj_Properties_Class.usableTypeList.Mug) {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUp_EmptyMug_Couch_SideTable;
                            }
                            else {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObject_Couch_SideTable;
                            }
                        }
                        else if(playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees) {
                            // On-knees is checked before handcuffed, so a kneeling handcuffed
                            // actor uses the knees animation.
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUp_OnTheKnees;
                        }
                        else if(playerProperties.isHandcuffed.state == true) {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectHandcuffed;
                        }
                        else if(pickUpProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface && pickUpProperties.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().dropSurfaceProperties.objName == TextLineID.Table && pickUpProperties.pickUpProperties.objParentContainer.name == "Static_CoffeTable") {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectSurface_SideTable;
                        }
                        else {
                            // DEFAULT CHECK TO PICK UP OBJECT FROM SURFACE PLACE CLOSE TO HIM
                            Vector3 pelvisPos = playerProperties.bonePelvis.position;
                            // Flattening the pelvis to the slot height makes this a horizontal
                            // reach check. For example, pelvis (0,1,0) and slot (0.3,0.8,0.4) give
                            // 0.5, which is not above 0.5, so the near surface animation is used.
                            pelvisPos.y = selectedDropSlot.position.y;
                            float actorPelvisDistanceToObject = Vector3.Distance(pelvisPos, selectedDropSlot.position);
                            Debug.Log("PickUpObjectAction(" + pickUpProperties.name + ") actorPelvisDistanceToObject = " + actorPelvisDistanceToObject);

                            if(actorPelvisDistanceToObject > 0.5f) {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectSurfaceFar;
                            }
                            else {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.PickUpObjectSurface;
                            }
                        }
                        pickUpProperties.pickUpProperties.pickUpActionUser = transform; // ASSIGNED TO SERVES AS A LOCK, VERY IMPORTANT, PREVENTS CO FROM PICKING UP SAME OBJECT IN A LOCK SITUATION.
                        SetActiveAction(newAction);
                        activeActionInteraction.activePlayerAction = PlayerActions.PickingObject;
                        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None); // ENSURES WE DON'T RETURN TO IDLE AFTER FINISHING THIS ANIMATION!
                    }
                    else {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.selectedObject, ActionAddType.Start);
                    }
                    return;
                }
                else {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
                    return;
                }
            }
        }
        else {
            RemoveFirstActionFromQueue();
        }
    }
    #endregion

    public void PickUpObjectImmediately(Transform selectedObject) {
        Transform freeHandSlot = ToolsActors.GetFreeActorSlot(transform, Vector3.zero);
        Obj_Properties_Class selectedProperties = selectedObject.GetComponent<Obj_Properties_Class>();
        selectedProperties.UpdatePickUpParent(freeHandSlot);

        // CHECK IF WE NEED TO UPDATE THE OBJECTIVES / REMOVE OBJECT / UI DAMAGE TILE, ETC..
        if(ToolsScenes.activeSceneType == SceneType.Apartment && manager.storyPlayer.inTutorialMode == true && selectedProperties == manager.apartmentManager.objKeyBox) {
            manager.apartmentManager.tutorial_pickedUpKeys = true;
            manager.inventoryManager.RefreshInventoryCanvasDisplay();
            manager.apartmentManager.ManageTutorialDisplayUpdate();
        }

        // DONT FLASH OBJECT IN INVENTORY IF ITS FROM UNCONSCIOUS ACTOR.
        if(currentPlayerIdle != PlayerActionIdles.SearchingActor) {
            manager.inventoryManager.HighlightNewInventoryItem();
        }
    }
}
