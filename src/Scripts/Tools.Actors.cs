/*
 * Gathers static helpers that actor code uses to decide where actors may stand, whether they can
 * be interrupted, and how to move or snap them. Many position helpers zero the Y coordinate and go
 * through the Unity NavMesh. IsPosInsideNavMesh, CheckAgentValidPath and
 * GetNavMeshPathDistanceBetweenPos are the building blocks that IsPositionValid,
 * GetActorClosestValidFloorPositions and the talk-trigger chooser combine. Actor state is read
 * from the Player_Properties and Player_Interactions components on actor transforms, and the scene
 * Manager is found through the object tagged PlayerInputReader. Vector3.zero, null and 999 serve
 * as failure values, so callers must check for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using System.IO;
using Rewired;

public class ToolsActors {

    public static float maximumDistanceForDialog = 3f;
    /// <summary>
    /// Default ring radius for GetActorClosestValidFloorPositions. It is also the base of the
    /// occupancy test in FindActorsAtSelectedPos, where 0.5 * 1.4 / 2 gives a 0.35 unit radius
    /// within which another actor's pivot counts as occupying a point.
    /// </summary>
    public static double agentRadiusDistance = 0.5d;

    /// <summary>
    /// Result of GunRaycast: the hit point, the surface normal and the collider struck. The
    /// two-argument constructor leaves hitNormal at Vector3.zero, so only hits built with the
    /// three-argument form carry a real normal.
    /// </summary>
    [System.Serializable]
    public class BulletHit
    {
        public Vector3 hitPosition;
        public Vector3 hitNormal;
        public Collider hitCollider;

        //Constructor
        public BulletHit(Vector3 hitPosition, Collider hitCollider)
        {
            this.hitPosition = hitPosition;
            this.hitCollider = hitCollider;
        }

        //Constructor 2
        public BulletHit(Vector3 hitPosition, Collider hitCollider, Vector3 hitNormal)
        {
            this.hitPosition = hitPosition;
            this.hitCollider = hitCollider;
            this.hitNormal = hitNormal;
        }

    }

    /// <summary>
    /// Pairs a hotspot with a child index. The two-argument constructor marks the entry as not
    /// being the start hotspot, and only the three-argument form can set isStartHotspot to true.
    /// </summary>
    [System.Serializable]
    public class HotspotSearch
    {
        public Hotspot parentHotspot;
        public int targetChildPos;
        public bool isStartHotspot;

        //Constructor
        public HotspotSearch(Hotspot selectedHotspot, int childPos)
        {
            parentHotspot = selectedHotspot;
            targetChildPos = childPos;
            isStartHotspot = false;
        }

        //Constructor 2
        public HotspotSearch(Hotspot selectedHotspot, int childPos, bool isStartHotspot)
        {
            parentHotspot = selectedHotspot;
            targetChildPos = childPos;
            this.isStartHotspot = isStartHotspot;
        }


    }

    /// <summary>
    /// Outcome of IsPositionValid for one sampled point. isValid starts false and IsPositionValid
    /// sets it. hasAnotherActorInPosition and actorOccupyingPosition mark a point that passed the
    /// other checks but has another actor standing on it; GetActorClosestValidFloorPositions keeps
    /// such points as a fallback.
    /// </summary>
    [System.Serializable]
    public class ValidActorPosition
    {
        public Vector3 selectedPosition;
        public bool isValid;
        public bool hasAnotherActorInPosition;
        public Transform actorOccupyingPosition;

        //CONSTRUCTOR
        public ValidActorPosition(Vector3 newSamplePosition)
        {
            this.isValid = false;
            Vector3 startV3 = new Vector3(newSamplePosition.x, 0, newSamplePosition.z);
            selectedPosition = startV3; //being sure Y position is always 0f so that SteeringPower gizmos get set at the right height!
        }

    }

    /// <summary>
    /// Casts one ray from gunPoint toward selectedTarget against the five named layers, reaching at
    /// most 100 units, and wraps the closest hit in a BulletHit. The target only sets the
    /// direction, so a collider in front of the target is hit first, and nothing beyond 100 units
    /// is reached. A miss logs NO HIT and returns null, so callers must check for null before
    /// reading hitCollider.
    /// </summary>
    public static BulletHit GunRaycast(Vector3 gunPoint, Vector3 selectedTarget)
    {
        Vector3 trajectory = selectedTarget - gunPoint;
        Ray trajectoryRay = new Ray(gunPoint, trajectory);
        int combinedMask = LayerMask.GetMask(
                            "Default",
                            "DynamicObjs",
                            "Wife",
                            "Burglar",
                            "Player");
        RaycastHit combinedMaskHit;

        if (Physics.Raycast(trajectoryRay, out combinedMaskHit, 100f, combinedMask))
        {
            // The cyan line stays visible in the Scene view for 5 seconds and ends at the hit
            // point. The log line names the root object, the collider and its tag, which helps
            // trace what a shot struck.
            Debug.DrawLine(trajectoryRay.origin, combinedMaskHit.point, Color.cyan, 5f);
            BulletHit hitData = new BulletHit(combinedMaskHit.point, combinedMaskHit.collider, combinedMaskHit.normal);
            Debug.Log(hitData.hitCollider.transform.root.name + " - " + hitData.hitCollider.name + " (" + hitData.hitCollider.tag + ") ");
            return hitData;
        }
        else
        {
            Debug.Log("NO HIT");
        }

        return null;
    }

    /// <summary>
    /// Decides whether interruptingActor may start or continue an action on interruptedActor. It
    /// runs three independent checks that can only clear the result and never restore it. The first
    /// fails when the target's current action is uninterruptible or another actor holds its block,
    /// and logs why to the interrupting actor's log. The second makes the Wife wait while the
    /// Player is already heading to talk to her. The third refuses any interruption of a Player
    /// whose story has reached End.
    /// </summary>
    public static bool CanTargetActorBeInterrupted(Transform interruptingActor, Transform interruptedActor, bool isStartOfAction)
    {
        bool canTargetActorBeInterrupted = true;

        Player_Interactions interruptingActorInteractions = interruptingActor.GetComponent<Player_Interactions>();
        Player_Properties interruptingActorProperties = interruptingActor.GetComponent<Player_Properties>();
        Player_Interactions interruptedActorInteractions = interruptedActor.GetComponent<Player_Interactions>();
        Player_Properties interruptedActorProperties = interruptedActor.GetComponent<Player_Properties>();

        //CHECK: if CurrentBlockActionsBlocker is not null and it isn't init means no other actions can take place! selectedTargetActor MUST WAIT
        if (!CanActionBeInterrupted(interruptedActorProperties, interruptedActorInteractions) || (interruptedActorInteractions.currentBlockActionsBlocker != null && interruptedActorInteractions.currentBlockActionsBlocker != interruptingActor))
        {
            string blockAction = "GoToAction() BEGIN BLOCK: ";

            // isStartOfAction only picks the log prefix, GoToAction or GoToUpdate; it does not
            // change the decision.
            if (!isStartOfAction)
            {
                blockAction = "GoToUpdate() BEGIN BLOCK: ";
            }

            // When both causes apply, the message names the blocker rather than the action,
            // because the blocker branch is tested first.
            if (interruptedActorInteractions.currentBlockActionsBlocker != null)
            {
                blockAction = blockAction + " WaitForActorAction -> Selected actor is already being blocked by " + interruptedActorInteractions.currentBlockActionsBlocker.name + ".";
            }
            else
            {
                blockAction = blockAction + " WaitForActorAction -> Current actor action (" + interruptedActorInteractions.activeActionInteraction.activePlayerAction + ") is impossible to interrupt!";
            }

            ToolsLogs.WriteActorLog(interruptingActorProperties.currentActorContent, LogLineType.Detail, blockAction);
            canTargetActorBeInterrupted = false;
        }

        // Applies only when the Wife interrupts the Player. If the Player's own action, or the
        // parent of its GoTo action, is TalkToAction aimed at this same Wife, the two would walk
        // toward each other's talk, so the Wife is told to wait and the reason is logged.
        if (interruptingActorProperties.actor == Manager.Actors.Wife && interruptedActorProperties.actor == Manager.Actors.Player)
        {
            if (interruptedActorInteractions.activeAction.actionName == ActionID.TalkToAction || interruptedActorInteractions.activeAction.goToParentAction.actionName == ActionID.TalkToAction)
            {
                if (interruptedActorInteractions.activeAction.selectedObject == interruptingActor)
                {
                    string blockAction = "GoToAction() BEGIN BLOCK: Wife wants to talk with Player BUT Player too. Wife waits.";
                    ToolsLogs.WriteActorLog(interruptingActorProperties.currentActorContent, LogLineType.Detail, blockAction);
                    canTargetActorBeInterrupted = false;
                }
            }
        }
        //Check if player story has reached its end
        if (interruptedActorProperties.actor == Manager.Actors.Player)
        {
            if (interruptedActorProperties.currentActorContent.currentStory.parentState == StoryState.End)
            {
                canTargetActorBeInterrupted = false;
            }
        }

        return canTargetActorBeInterrupted;
    }

    /// <summary>
    /// Looks only at the selected actor's current action and animation. Actions not named in the
    /// switch stay interruptible. Named ones are blocked either outright or depending on the
    /// animation being played. A Wife whose idle is UsingContainer is blocked before the switch is
    /// reached, whatever her action. Example: a Player in GenericAction playing DrinkWater_SitChair
    /// returns false, while the same action with an unlisted animation returns true.
    /// </summary>
    public static bool CanActionBeInterrupted(Player_Properties selectedActorProperties, Player_Interactions selectedActorInteractions)
    {
        //Get CURRENT Action
        PlayerActions currentAction = selectedActorInteractions.activeActionInteraction.activePlayerAction;
        bool canBeInterrupted = true;

        if (selectedActorProperties.actor == Manager.Actors.Wife && selectedActorInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer)
        {
            canBeInterrupted = false;
        }
        else
        {
            //Can't be interrupted actions
            switch (currentAction)
            {
                // A knife attack can be interrupted only when a Player with zero damage is playing
                // one of the four Self animations. Any other actor, any damage above zero or any
                // other knife animation blocks the interruption.
                case PlayerActions.KnifeAttack:
                    if (selectedActorProperties.actor == Manager.Actors.Player && selectedActorProperties.damage == 0 &&
                        (selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_01 ||
                        selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_02 ||
                        selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_03 ||
                        selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_04))
                    {
                        //this way interruption is valid
                    }
                    else
                    {
                        canBeInterrupted = false;
                    }
                    break;
                // These actions block with no animation test.
                case PlayerActions.FacingEachOther:
                case PlayerActions.SittingDown:
                case PlayerActions.BeatingUpActor:
                case PlayerActions.IsBeingBeatUp:
                case PlayerActions.IsBeingStabbed:
                case PlayerActions.IsBeingElectrocuted:
                case PlayerActions.GettingShot:
                case PlayerActions.StopObservePickUpObject:
                case PlayerActions.PassingOut:
                case PlayerActions.Paused:
                case PlayerActions.OpeningContainer:
                case PlayerActions.ClosingContainer:
                case PlayerActions.CancelUnlockContainer:
                case PlayerActions.StopUseGun:
                case PlayerActions.FireGunSelf:
                case PlayerActions.StartReading:
                case PlayerActions.StopReading:
                case PlayerActions.StopEating:
                case PlayerActions.IsBeingStabbedWife:
                    canBeInterrupted = false;
                    break;

                case PlayerActions.ForcingActorBackOnFloor:
                case PlayerActions.IsForcedBackOnFloor:
                    canBeInterrupted = false;
                    break;

                // Standing up blocks by default. Only the six listed get-up animations let it be
                // interrupted.
                case PlayerActions.StandingUp:
                    if (selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed ||
                       selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed_Slow ||
                       selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpFast_Cop ||
                       selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpElectrocuted_Cop ||
                       selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpElectrocuted_Cop_Bleeding ||
                       selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUp_Electrocuted_WifeHelp_Player)
                    {
                        //this way interruption is valid
                    }
                    else
                    {
                        canBeInterrupted = false;
                    }
                    break;

                // GenericAction has the opposite default: it stays interruptible unless the
                // animation is one of the listed drinking animations or couch stress reactions.
                case PlayerActions.GenericAction:
                    if (selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitTable_DropSurface ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitTable_Inventory ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitChair ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitCouchRight ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_DropSideTable ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_PickDropSideTable ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.FillMug_Drink_DropOnSurface)
                    {
                        canBeInterrupted = false;
                    }
                    else if (selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetStressed_CouchLeft ||
                             selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetStressed_CouchRight ||
                             selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_EndStressed_CouchLeft ||
                             selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_EndStressed_CouchRight)
                    {
                        canBeInterrupted = false;
                    }
                    break;

                // Switch use blocks only for the spark animations. Plain switch use remains
                // interruptible.
                case PlayerActions.UsingSwitch:
                    if (selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Cop ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Player01 ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Player02 ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Player03 ||
                    selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.UseSwitchSpark_Wife)
                    {
                        canBeInterrupted = false;
                    }
                    break;
                case PlayerActions.UsingDoor:
                    canBeInterrupted = false;
                    break;

                // Walking is interruptible unless the walk belongs to a DodgeActorAction, so a
                // dodge walk is never interrupted through this check.
                case PlayerActions.GoingTo:
                    if (selectedActorInteractions.activeAction.goToParentAction.actionName == ActionID.DodgeActorAction)
                    {
                        canBeInterrupted = false;
                    }
                    break;

                // Dropping an object blocks only for the dinner-table present animation. Every
                // other drop remains interruptible.
                case PlayerActions.DroppingObject:
                    if (selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DropObjectDinnerTable_Present)
                    {
                        canBeInterrupted = false;
                    }
                    break;

                // Picking up blocks only for the two couch side-table pickups.
                case PlayerActions.PickingObject:
                    if (selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.PickUpObject_Couch_SideTable ||
                         selectedActorInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.PickUp_EmptyMug_Couch_SideTable)
                    {
                        canBeInterrupted = false;
                    }
                    break;
            }
        }
        return canBeInterrupted;
    }

    /// <summary>
    /// Returns endHotspot's location when it appears in selectedHotspot.connectedLocations, meaning
    /// the two areas are directly linked. Otherwise it returns currentLocation.None. Duplicate
    /// entries make no difference, because the first match returns.
    /// </summary>
    static Manager.currentLocation CheckHotspotChildrenForEndHotspot(Hotspot selectedHotspot, Hotspot endHotspot)
    {
        foreach (Manager.currentLocation hotspot in selectedHotspot.connectedLocations)
        {
            if (hotspot == endHotspot.location)
            {
                return hotspot;
            }
        }

        return Manager.currentLocation.None;
    }

    /// <summary>
    /// True only when the NavMesh path distance to the pivot is within the agent's stopping
    /// distance and the flat alignment angle to the pivot is under 5 either way. The short-circuit
    /// &amp;&amp; skips the rotation check when the position check fails.
    /// </summary>
    public static bool IsActorAligned(Transform selectedActor, Transform targetPivot)
    {
        bool isActorInPosition = false;

        if (IsActorAtSelectedPosition(selectedActor, targetPivot.position) && IsActorAtSelectedRotation(selectedActor, targetPivot))
        {
            isActorInPosition = true;
        }

        return isActorInPosition;
    }

    public static bool IsActorAtSelectedPosition(Transform selectedActor, Vector3 selectedTargetPos)
    {
        bool isActorInPosition = false;
        Player_Properties selectedActorProperties = selectedActor.GetComponent<Player_Properties>();

        // Measures the NavMesh path from the actor's pivot reference, not from its transform, and
        // rounds it to two decimals before comparing it with the agent's stopping distance.
        // Example: a path of 0.304 becomes 30.4, rounds to 30, gives 0.30, and passes a stopping
        // distance of 0.3. An unreachable target yields 999 and fails.
        float distanceToDest = Mathf.Round(GetNavMeshPathDistanceBetweenPos(selectedActorProperties.actorNavMeshPivotPosRef.position, selectedTargetPos) * 100.0f) / 100.0f; //Rounded value with 2 decimals
        if (distanceToDest <= selectedActorProperties.actorAgent.stoppingDistance)
        {
            isActorInPosition = true;
        }

        return isActorInPosition;
    }

    /// <summary>
    /// Uses ToolsObject.GetFlatAlignAngle and accepts only values strictly between -5 and 5. A
    /// value of exactly 5 or -5 counts as not aligned.
    /// </summary>
    public static bool IsActorAtSelectedRotation(Transform selectedActor, Transform targetRotation)
    {
        float angleToSelectedTargetRotation = ToolsObject.GetFlatAlignAngle(selectedActor, targetRotation);
        bool isActorInPosition = false;

        if (angleToSelectedTargetRotation < 5 && angleToSelectedTargetRotation > -5)
        {
            isActorInPosition = true;
        }

        return isActorInPosition;
    }

    /// <summary>
    /// Finds the door an actor must pass through to go from startHotspot to destinationHotspot. In
    /// the two apartment scene types, a fixed room-to-door table is tried first, taking doors from
    /// apartmentManager or apartmentAloneManager according to the scene type; some outdoor pairs
    /// return null at once to mean no door. When the table gives nothing, and in any other scene,
    /// door triggers are searched: first for a door that links the two areas directly, then for one
    /// that leads into an area both hotspots connect to. Null means no door was found.
    /// </summary>
    public static Obj_Properties_Class GetConnectionDoor(Manager manager, Hotspot startHotspot, Hotspot destinationHotspot)
    {
        //Get doors from scene
        Obj_Properties_Class selectedDoor = null;
        //scene doors must be treated differently from apartment doors
        if (ToolsScenes.activeSceneType == SceneType.Apartment || ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
        {
            // Room-only locations map straight to their own door whatever the destination. Kitchen
            // and the outdoor areas depend on the destination. A combination not listed leaves
            // selectedDoor null, so the trigger search below runs. Example: Kitchen to Bathroom
            // has no case here and is resolved by the triggers.
            switch (startHotspot.location)
            {
                case Manager.currentLocation.Bathroom:
                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                    {
                        selectedDoor = manager.apartmentManager.doorBathroom;
                    }
                    else
                    {
                        selectedDoor = manager.apartmentAloneManager.doorBathroom;
                    }
                    break;
                case Manager.currentLocation.Bedroom:
                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                    {
                        selectedDoor = manager.apartmentManager.doorBedroom;
                    }
                    else
                    {
                        selectedDoor = manager.apartmentAloneManager.doorBedroom;
                    }
                    break;
                case Manager.currentLocation.Closet:
                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                    {
                        selectedDoor = manager.apartmentManager.doorCloset;
                    }
                    else
                    {
                        selectedDoor = manager.apartmentAloneManager.doorCloset;
                    }
                    break;
                case Manager.currentLocation.Elevator:
                    selectedDoor = manager.objElevatorDoor;
                    break;
                case Manager.currentLocation.Kitchen:
                    if (destinationHotspot.location == Manager.currentLocation.Closet)
                    {
                        if (ToolsScenes.activeSceneType == SceneType.Apartment)
                        {
                            selectedDoor = manager.apartmentManager.doorCloset;
                        }
                        else
                        {
                            selectedDoor = manager.apartmentAloneManager.doorCloset;
                        }
                    }
                    else if (destinationHotspot.location == Manager.currentLocation.Exterior || destinationHotspot.location == Manager.currentLocation.ExteriorHall || destinationHotspot.location == Manager.currentLocation.Elevator)
                    {
                        if (ToolsScenes.activeSceneType == SceneType.Apartment)
                        {
                            selectedDoor = manager.apartmentManager.doorFront;
                        }
                        else
                        {
                            selectedDoor = manager.apartmentAloneManager.doorFront;
                        }
                    }
                    break;
                // From ExteriorHall, going further out to Exterior or Outside needs no door, so
                // null is returned at once and the trigger search is skipped. Going in to any room
                // uses the front door.
                case Manager.currentLocation.ExteriorHall:
                    if (destinationHotspot.location == Manager.currentLocation.Exterior || destinationHotspot.location == Manager.currentLocation.Outside)
                    {
                        return null;
                    }
                    else if (destinationHotspot.location == Manager.currentLocation.Kitchen || destinationHotspot.location == Manager.currentLocation.Bathroom || destinationHotspot.location == Manager.currentLocation.Bedroom || destinationHotspot.location == Manager.currentLocation.Closet)
                    {
                        if (ToolsScenes.activeSceneType == SceneType.Apartment)
                        {
                            selectedDoor = manager.apartmentManager.doorFront;
                        }
                        else
                        {
                            selectedDoor = manager.apartmentAloneManager.doorFront;
                        }
                    }
                    else if (destinationHotspot.location == Manager.currentLocation.Elevator)
                    {
                        selectedDoor = manager.objElevatorDoor;
                    }
                    break;
                case Manager.currentLocation.Outside:
                    if (destinationHotspot.location == Manager.currentLocation.Exterior || destinationHotspot.location == Manager.currentLocation.ExteriorHall)
                    {
                        return null;
                    }
                    else if (destinationHotspot.location == Manager.currentLocation.Elevator)
                    {
                        selectedDoor = manager.objElevatorDoor;
                    }

                    break;
                // In apartment scenes, Exterior never needs a door and returns before the trigger
                // search.
                case Manager.currentLocation.Exterior:
                    return null;
            }
        }

        if (selectedDoor != null)
        {
            return selectedDoor;
        }

        // Collects each door that has at least one trigger in the start location. The inner break
        // stops after the first matching trigger, so a door is listed only once.
        List<Transform> currentDoorList = new List<Transform>();

        foreach (Obj_Properties_Class door in manager.allDoorsList)
        {
            foreach (Transform doorTrigger in door.doorProperties.triggersArray)
            {
                if (startHotspot.location == ToolsObject.GetSelectedPosHotspot(doorTrigger.position).location)
                {
                    currentDoorList.Add(door.transform);
                    break;
                }
            }
        }

        if (currentDoorList.Count > 0)
        {
            //Based on the current selected door do any of the connections match with the end hotspot, if so, return door
            foreach (Transform connectedDoor in currentDoorList)
            {
                Obj_Properties_Class selectedDoorProperties = connectedDoor.GetComponent<Obj_Properties_Class>();
                // A trigger in the start location is the near side of the door. The door qualifies
                // when one of its other triggers lies in the destination location. The first
                // qualifying door in allDoorsList order wins.
                foreach (Transform doorTrigger in selectedDoorProperties.doorProperties.triggersArray)
                {
                    //check if trigger is not player start hotspot AND trigger door isn't player hotspot too
                    if (startHotspot.location != ToolsObject.GetSelectedPosHotspot(doorTrigger.position).location)
                    {
                        if (destinationHotspot.location == ToolsObject.GetSelectedPosHotspot(doorTrigger.position).location)
                        {
                            return selectedDoorProperties;
                        }
                    }
                }

            }

            //Based on the current selected door do any of the connections match with a connection from the end hotspot, if so, return door
            List<Manager.currentLocation> commonLocations = new List<Manager.currentLocation>();
            // Intersect keeps the order of startHotspot.connectedLocations and drops duplicates,
            // so the common location used is the first of the start's connections that the
            // destination also lists. Example: the start lists Kitchen then ExteriorHall and the
            // destination lists only ExteriorHall, so the search looks for the door whose far
            // trigger is in ExteriorHall.
            commonLocations = startHotspot.connectedLocations.Intersect(destinationHotspot.connectedLocations).ToList();

            if (commonLocations.Count > 0)
            {
                Manager.currentLocation commonLocation = commonLocations[0];

                foreach (Transform connectedDoor in currentDoorList)
                {
                    Obj_Properties_Class selectedDoorProperties = connectedDoor.GetComponent<Obj_Properties_Class>();
                    foreach (Transform doorTrigger in selectedDoorProperties.doorProperties.triggersArray)
                    {
                        //check if trigger is not player start hotspot AND trigger door isn't player hotspot too
                        if (startHotspot.location != ToolsObject.GetSelectedPosHotspot(doorTrigger.position).location)
                        {
                            if (commonLocation == ToolsObject.GetSelectedPosHotspot(doorTrigger.position).location)
                            {
                                return selectedDoorProperties;
                            }
                        }
                    }

                }
            }
            else
            {
                // The error is logged only when the hotspots share no connected area. A shared
                // area with no matching door trigger falls through to null without a log.
                Utilities.LogError("GetConnectionDoor() No area in common betweeen actorLocation[" + startHotspot.location + "] and destinationLocation[" + destinationHotspot.location + "]!");
            }

        }
        return null; //no door found
    }

    /// <summary>
    /// Asks each object in the actor's currentInventory to refresh its pick-up render properties.
    /// An empty inventory does nothing.
    /// </summary>
    public static void UpdateSelectedActorInventoryRenderProperties(Transform selectedActor)
    {
        Player_Properties selectedActorProperties = selectedActor.GetComponent<Player_Properties>();

        foreach (Obj_Properties_Class curObjProperties in selectedActorProperties.currentInventory)
        {
            curObjProperties.UpdatePickUpObjectRenderProperties();
        }
    }

    /// <summary>
    /// Returns the first inventory object whose pickUpProperties.objParentSlot is selectedSlot,
    /// compared by reference, or null when nothing sits in that slot.
    /// </summary>
    public static Obj_Properties_Class GetInventorySlotObject(Transform selectedSlot, List<Obj_Properties_Class> currentInventory)
    {
        foreach (Obj_Properties_Class obj in currentInventory)
        {
            if (obj.pickUpProperties.objParentSlot == selectedSlot)
            {
                return obj;
            }
        }
        return null;
    }

    /// <summary>
    /// Max distance at which an actor needs to stop to not clash with another
    /// </summary>
    /// <returns></returns>
    public static float GetBlockActorMinDistance(Manager.Actors thisActor, PlayerAction selectedAction, Transform selectedTargetActor)
    {
        // The branches are checked in order, so a talk action takes priority over the waypoint
        // case. Every result gets 0.25 added as a margin. A Wife talking stops at 1.25 and any
        // other talker at 1.35. A waypoint walk toward an actor who is in dialog or locked to
        // another actor stops at 1.75. Otherwise a Player stops at 1.55 and everyone else at 1.45.
        float blockActorDistance;

        if (selectedAction.actionName == ActionID.TalkToAction || selectedAction.goToParentAction.actionName == ActionID.TalkToAction)
        {
            if (thisActor == Manager.Actors.Wife)
            {
                blockActorDistance = 1f;
            }
            else
            {
                blockActorDistance = 1.1f;
            }
        }
        else if (selectedAction.goToParentAction.actionName == ActionID.GoToWaypointAction &&
                 (selectedTargetActor.GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction == PlayerActions.InDialog || selectedTargetActor.GetComponent<Player_Interactions>().currentLockedActor != null))
        {
            blockActorDistance = 1.5f;
        }
        else if (thisActor == Manager.Actors.Player)
        {
            blockActorDistance = 1.3f;
        }
        else
        {
            blockActorDistance = 1.2f;
        }

        blockActorDistance = blockActorDistance + 0.25f; //add a small distance so it stops before colliding
        return blockActorDistance;
    }

    /// <summary>
    /// Maps an actor type to its scene object by a fixed object name, except World, which resolves
    /// to the object tagged PlayerInputReader. Phone resolves to the object named ACTOR_COP_WIFE.
    /// GameObject.Find only sees active objects, so an inactive actor, or an enum value with no
    /// branch, yields null and an error log.
    /// </summary>
    public static Transform GetTransformByActorType(Manager.Actors actorType)
    {
        GameObject result = null;
        if (actorType == Manager.Actors.Player)
        {
            result = GameObject.Find("ACTOR_PLAYER");
        }
        else if (actorType == Manager.Actors.Wife)
        {
            result = GameObject.Find("ACTOR_WIFE");
        }
        else if (actorType == Manager.Actors.Cop)
        {
            result = GameObject.Find("ACTOR_COP");
        }
        else if (actorType == Manager.Actors.Father)
        {
            result = GameObject.Find("ACTOR_FATHER");
        }
        else if (actorType == Manager.Actors.Phone)
        {
            result = GameObject.Find("ACTOR_COP_WIFE");
        }
        else if (actorType == Manager.Actors.World)
        {
            result = GameObject.FindWithTag("PlayerInputReader");
        }
        if (result != null)
        {
            return result.transform;
        }
        else
        {
            Debug.LogError("GetTransformByActorType(): ERROR could not find " + actorType);
            return null;
        }

    }

    /// <summary>
    /// Returns an empty string, after logging an error, when the transform is null or not tagged
    /// Character. A LogLine request returns the upper-cased actorName followed by the current
    /// hotspot location in brackets, such as WIFE[Kitchen]; the ACTOR_COP_WIFE object gets a fixed
    /// label instead. A Normal request returns the plain actorName, and any other NameType returns
    /// an empty string.
    /// </summary>
    public static string GetActorName(Transform selectedActor, ToolsObject.NameType selectedRequestType)
    {
        string actorName = "";

        if (selectedActor == null || selectedActor.tag != "Character")
        {
            if (selectedActor != null)
            {
                actorName = selectedActor.name;
            }
            Utilities.LogError("GetActorName() was expecting an actor but got a " + actorName + "!");
        }
        else
        {
            if (selectedRequestType == ToolsObject.NameType.LogLine)
            {
                if (selectedActor.name == "ACTOR_COP_WIFE")
                {
                    actorName = "Self/Phone";
                }
                else
                {
                    Player_Properties actorProperties = selectedActor.GetComponent<Player_Properties>();
                    actorName = actorProperties.actorName.ToUpper() + "[" + actorProperties.currentHotspot.location + "]";
                }
            }

            if (selectedRequestType == ToolsObject.NameType.Normal)
            {
                actorName = selectedActor.GetComponent<Player_Properties>().actorName;
            }
        }

        return actorName;
    }

    /// <summary>
    /// Every overload looks up Player_Properties once and delegates to InternalSnapItemToHand. This
    /// one takes the hand as the integer value of Player_Properties.Hands.
    /// </summary>
    public static void SnapItemToHand(Transform selectedItem, int selectedHand, Transform selectedActor)
    {
        Player_Properties selectedActorProperties = selectedActor.GetComponent<Player_Properties>();

        InternalSnapItemToHand(selectedItem, selectedHand, selectedActorProperties);
    }

    /// <summary>
    /// Defaults to the right hand.
    /// </summary>
    public static void SnapItemToHand(Transform selectedItem, Transform selectedActor)
    {
        Player_Properties selectedActorProperties = selectedActor.GetComponent<Player_Properties>();

        InternalSnapItemToHand(selectedItem, (int)Player_Properties.Hands.Right, selectedActorProperties);
    }

    /// <summary>
    /// Snaps the right item and then the left one. Both items are dereferenced for their
    /// Obj_Properties_Class, so both must be non-null.
    /// </summary>
    public static void SnapItemToHand(Transform selectedItemRightHand, Transform selectedItemLeftHand, Transform selectedActor)
    {
        Player_Properties selectedActorProperties = selectedActor.GetComponent<Player_Properties>();

        InternalSnapItemToHand(selectedItemRightHand, (int)Player_Properties.Hands.Right, selectedActorProperties);
        InternalSnapItemToHand(selectedItemLeftHand, (int)Player_Properties.Hands.Left, selectedActorProperties);
    }

    /// <summary>
    /// Records the object as that hand's snapped object and then reparents it to the matching hand
    /// bone, which lets PlaceHandSnappedObjectsInInventoryImmediately find it later. A bone index
    /// that is neither Right nor Left does nothing.
    /// </summary>
    static void InternalSnapItemToHand(Transform selectedObject, int selectedBone, Player_Properties selectedActorProperties)
    {
        if (selectedBone == (int)Player_Properties.Hands.Right)
        {
            selectedActorProperties.handRightSnappedObject = selectedObject;
            selectedObject.GetComponent<Obj_Properties_Class>().UpdatePickUpParent(selectedActorProperties.boneRightHand);
        }
        else if (selectedBone == (int)Player_Properties.Hands.Left)
        {
            selectedActorProperties.handLeftSnappedObject = selectedObject;
            selectedObject.GetComponent<Obj_Properties_Class>().UpdatePickUpParent(selectedActorProperties.boneLeftHand);
        }
    }

    /// <summary>
    /// Turns an arbitrary point into a floor point the agent can walk to. The point is flattened to
    /// Y 0 and sampled within 1.5 units, and the sample must then be reachable by a full path from
    /// the agent. Inside the apartment, if sampling moved the point into a different hotspot from
    /// the one the original point is in, the entry trigger of the original room's door is returned
    /// instead, so the actor stops at that door. Vector3.zero, with an error log, signals that
    /// sampling or pathing failed.
    /// </summary>
    public static Vector3 GetValidFloorPosFromPoint(Manager manager, Player_Properties selectedAgentProperties, Vector3 selectedPos)
    {
        Vector3 validPos;
        Vector3 validFloorPos = GetClosestValidNavMeshPos(selectedAgentProperties.actorNavMeshPivotPosRef.position, selectedPos); //might be a better way to do this, for the navMeshAgent radius offset

        Vector3 startV3 = new Vector3(selectedPos.x, 0, selectedPos.z); //being sure Y position is always 0f so that SteeringPower gizmos get set at the right height!
        NavMeshHit navHitPos;
        // Area mask 1 limits sampling to the first NavMesh area, unlike the NavMesh.AllAreas used
        // by the path helpers.
        bool sampledPos = NavMesh.SamplePosition(startV3, out navHitPos, 1.5f, 1);
        float debugTime = 5f;

        if (sampledPos)
        {
            if (CheckAgentValidPath(selectedAgentProperties, navHitPos.position))
            {
                Debug.DrawLine(startV3, navHitPos.position, Color.green, debugTime, false);
                //Move to LockMarker if there is a blocking door
                Hotspot validPosHotspot = ToolsObject.GetSelectedPosHotspot(selectedPos);
                validPos = navHitPos.position;
                bool isActorInsideApartment = ToolsActors.IsInsideApartment(validPosHotspot.location);

                if (isActorInsideApartment)
                {
                    if (ToolsObject.GetSelectedPosHotspot(navHitPos.position).location != validPosHotspot.location)
                    {
                        Obj_Properties_Class selectedDoor = null;

                        // A Kitchen point maps to the front door, and Bathroom, Bedroom and Closet
                        // map to their own doors, each taken from the manager that matches the
                        // scene type.
                        if (validPosHotspot.location == Manager.currentLocation.Bathroom)
                        {
                            if (ToolsScenes.activeSceneType == SceneType.Apartment)
                            {
                                selectedDoor = manager.apartmentManager.doorBathroom;
                            }
                            else
                            {
                                selectedDoor = manager.apartmentAloneManager.doorBathroom;
                            }
                        }
                        else if (validPosHotspot.location == Manager.currentLocation.Kitchen)
                        {
                            if (ToolsScenes.activeSceneType == SceneType.Apartment)
                            {
                                selectedDoor = manager.apartmentManager.doorFront;
                            }
                            else
                            {
                                selectedDoor = manager.apartmentAloneManager.doorFront;
                            }
                        }
                        else if (validPosHotspot.location == Manager.currentLocation.Bedroom)
                        {
                            if (ToolsScenes.activeSceneType == SceneType.Apartment)
                            {
                                selectedDoor = manager.apartmentManager.doorBedroom;
                            }
                            else
                            {
                                selectedDoor = manager.apartmentAloneManager.doorBedroom;
                            }
                        }
                        else if (validPosHotspot.location == Manager.currentLocation.Closet)
                        {
                            if (ToolsScenes.activeSceneType == SceneType.Apartment)
                            {
                                selectedDoor = manager.apartmentManager.doorCloset;
                            }
                            else
                            {
                                selectedDoor = manager.apartmentAloneManager.doorCloset;
                            }
                        }

                        return selectedDoor.doorProperties.triggerEntry.position;
                    }
                    else
                    {
                        return validPos;
                    }
                }
                else
                {
                    return validPos;
                }
            }
            else
            {
                Debug.DrawLine(startV3, navHitPos.position, Color.red, debugTime, false);

                Utilities.LogError("GetValidFloorPosFromPoint(" + selectedAgentProperties.actorNavMeshPivotPosRef.name + ") Could not find path! (Usually it means the selectedPos is on a isolated navmesh island, check your Non-Walkable geo!");
                return Vector3.zero;
            }
        }
        else
        {
            Debug.DrawLine(validFloorPos, startV3, Color.red, debugTime, false);

            Utilities.LogError("GetValidFloorPosFromPoint(" + selectedAgentProperties.actorNavMeshPivotPosRef.name + ") Could not find valid pos (actorNavMeshPivot is incorrectly placed, it MUST be on the navmesh!)");
            return Vector3.zero;
        }

    }

    /// <summary>
    /// Returns where the agent should count as standing. If its flattened position already lies on
    /// the NavMesh, that position is returned unchanged. Otherwise a path is computed. If the path
    /// is invalid, the agent position is pulled onto the mesh within 2 units when possible and
    /// returned. If the path is valid, its last corner is returned. A valid path with no corners
    /// leaves the result at Vector3.zero after an error log.
    /// </summary>
    public static Vector3 GetClosestValidNavMeshPos(Vector3 selectedAgentPos, Vector3 desiredDestination)
    {
        Vector3 agentStartPosV3 = new Vector3(selectedAgentPos.x, 0, selectedAgentPos.z); //being sure Y position is always 0f to be sure position uses the NavMesh
        Vector3 closestValidFloorPos = Vector3.zero;

        //CHECK if startPos is outside navMesh and thus player was/is being ragdolled and so. If so keep final position, if not attemp to reach destination
        if (IsPosInsideNavMesh(agentStartPosV3))
        {
            return agentStartPosV3;
        }

        //CHECK: if GetClosestValidNavMeshPos desiredDestination is on the Navmesh since SamplePosition maxDistance sometimes PlayerIsn'tMoving the pos to the navmesh and that causes the player to stop in the middle of nowhere
        NavMeshPath testPath = new NavMeshPath();
        // The path runs from desiredDestination to the raw agent position, so its last corner is
        // the end of that route nearest the agent. A partial path also passes the PathInvalid test
        // and ends at the closest reachable point.
        NavMesh.CalculatePath(desiredDestination, selectedAgentPos, NavMesh.AllAreas, testPath);

        if (testPath.status == NavMeshPathStatus.PathInvalid)
        {
            NavMeshHit startPosHit;
            bool startPosOnNavMesh = NavMesh.SamplePosition(agentStartPosV3, out startPosHit, 2f, NavMesh.AllAreas);
            if (startPosOnNavMesh)
            {
                Debug.DrawLine(agentStartPosV3, startPosHit.position, Color.red, 3.0f);
                Debug.DrawRay(startPosHit.position, Vector3.up, Color.red, 3.0f);

                agentStartPosV3 = startPosHit.position;
            }
            else
            {
                Utilities.LogError("GetClosestValidFloorPos(" + agentStartPosV3 + ") No valid Navmesh position was found!");
            }
            Debug.LogError("Invalid path");
            //INVALID PATH
            return agentStartPosV3;
        }
        else
        {
            if (testPath.corners.Length == 0)
            {
                Debug.LogError("Path is valid but not enough corners?!?");
            }
            else
            {
                closestValidFloorPos = testPath.corners[testPath.corners.Length - 1]; //path corners last position
            }
        }

        Debug.DrawLine(agentStartPosV3, closestValidFloorPos, Color.cyan, 3.0f);

        return closestValidFloorPos;
    }

    /// <summary>
    /// Does the same snapping as the two-argument form without any path test. A flattened point
    /// already on the mesh is returned as is; otherwise the nearest mesh point within 2 units is
    /// returned. When none is found, the flattened point is returned after an error log, so the
    /// result may still be off the mesh.
    /// </summary>
    public static Vector3 GetClosestValidNavMeshPos(Vector3 selectedPos)
    {
        Vector3 agentStartPosV3 = new Vector3(selectedPos.x, 0, selectedPos.z); //being sure Y position is always 0f to be sure position uses the NavMesh

        //CHECK if startPos is outside navMesh and thus player was/is being ragdolled and so. If so keep final position, if not attemp to reach destination
        if (IsPosInsideNavMesh(agentStartPosV3))
        {
            return agentStartPosV3;
        }
        else
        {
            NavMeshHit startPosHit;
            bool startPosOnNavMesh = NavMesh.SamplePosition(agentStartPosV3, out startPosHit, 2f, NavMesh.AllAreas);
            if (startPosOnNavMesh)
            {
                Debug.DrawLine(agentStartPosV3, startPosHit.position, Color.red, 3.0f);
                Debug.DrawRay(startPosHit.position, Vector3.up, Color.red, 3.0f);

                agentStartPosV3 = startPosHit.position;
            }
            else
            {
                Utilities.LogError("GetClosestValidFloorPos(" + selectedPos + ") No valid Navmesh position was found!");
            }
        }

        return agentStartPosV3;
    }

    public static List<Vector3> GetActorClosestValidFloorPositions(Transform selectedActor, Vector3 selectedPos)
    {
        return GetActorClosestValidFloorPositions(selectedActor, selectedPos, ToolsActors.agentRadiusDistance);
    }

    /// <summary>
    /// Samples a ring of 36 points at angles 0, 10, 20 up to 350, at desiredDistance around the
    /// flattened position, and validates each one with IsPositionValid. All free valid points are
    /// returned in ring order. Only when no point is free but some valid points are occupied by
    /// another actor is a single occupied point returned. When nothing is valid, null is returned
    /// with an error log, so callers must handle null rather than an empty list.
    /// </summary>
    public static List<Vector3> GetActorClosestValidFloorPositions(Transform selectedActor, Vector3 selectedPos, double desiredDistance) // default agentRadius = 0.5f
    {
        //Allocate lists
        Manager manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        Vector3 positionBaseV3 = new Vector3(selectedPos.x, 0, selectedPos.z); //being sure Y position is always 0f so that SteeringPower gizmos get set at the right height!
        int totalSamples = 36;
        List<ToolsActors.ValidActorPosition> sampledPositions = new List<ValidActorPosition>();
        List<ToolsActors.ValidActorPosition> backUpSampledPositions = new List<ValidActorPosition>();

        //START Sample the area
        for (int i = 0; i < totalSamples; i++)
        {
            float angle = i * (360f / totalSamples);
            Vector3 newSamplePosition = Utilities.GetCircleSamplesPos(positionBaseV3, (float)desiredDistance, angle);

            //DEBUG: draw sample pos
            ToolsObject.DebugRadiusPos(newSamplePosition, ToolsObject.RadiusDebugCodes.SamplePos);

            ToolsActors.ValidActorPosition sampledPosition = IsPositionValid(selectedActor, newSamplePosition);
            if (sampledPosition.isValid)
            {
                //DEBUG: Selected position is valid draw in white
                ToolsObject.DebugRadiusPos(newSamplePosition, ToolsObject.RadiusDebugCodes.Valid);
                if (sampledPosition.hasAnotherActorInPosition)
                {
                    backUpSampledPositions.Add(sampledPosition);
                }
                else
                {
                    sampledPositions.Add(sampledPosition);
                }
            }
        }
        //END Sample the area

        Debug.DrawLine(positionBaseV3, positionBaseV3 + new Vector3(0, 2, 0), Color.magenta, 5f);

        //START UnderAttack/BlockingAnAction other actors cases
        if (sampledPositions.Count == 0 && backUpSampledPositions.Count > 0)
        {
            //get current actor remainingPathDistance
            Vector3 destinationPos = backUpSampledPositions[0].actorOccupyingPosition.GetComponent<Player_Properties>().actorNavMeshPivotPosRef.position;
            //go through blocked the list and see which has the greatest remainingPathDistance
            List<float> currentDistances = new List<float>();

            // Distances are measured from the actor occupying the first backup point, and the
            // backup point with the longest NavMesh path from that actor is kept. Unreachable
            // points score 999 and so win. On a tie, IndexOf returns the first. Every backup point
            // is compared against that one actor, even when different actors occupy them.
            for (int i = 0; i < backUpSampledPositions.Count; i++)
            {
                float distance = GetNavMeshPathDistanceBetweenPos(destinationPos, backUpSampledPositions[i].selectedPosition);
                currentDistances.Insert(i, distance);
            }

            int selectedPosition = currentDistances.IndexOf(currentDistances.Max());

            sampledPositions.Clear();
            sampledPositions.Add(backUpSampledPositions[selectedPosition]);
        }
        //END UnderAttack/BlockingAnAction other actors cases

        if (sampledPositions.Count == 0)
        {
            Utilities.LogError("FindValidFloorTrigger(" + selectedActor.name + "): Didn't find a valid position!");
            return null;
        }
        else
        {
            List<Vector3> returnArray = new List<Vector3>();
            foreach (ToolsActors.ValidActorPosition position in sampledPositions)
            {
                returnArray.Add(position.selectedPosition);
            }

            return returnArray;
        }
    }


    /// <summary>
    /// Runs its checks in a fixed order, and each check is skipped once the point is invalid. The
    /// point must sit on the NavMesh. If the actor is inside the apartment, the point must be too.
    /// The agent needs a full path to it. A downward ray over it must not hit a ragdolled actor.
    /// Last, any standing or moving actor on the point is recorded. That final check does not clear
    /// isValid; it only sets hasAnotherActorInPosition, so the caller can choose between free and
    /// occupied points.
    /// </summary>
    public static ValidActorPosition IsPositionValid(Transform selectedActor, Vector3 newSamplePosition)
    {
        Manager manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        Player_Properties selectedActorProperties = selectedActor.GetComponent<Player_Properties>();
        ValidActorPosition result = new ValidActorPosition(newSamplePosition);

        //Check: Valid Navmesh Position (not obstacle)
        if (IsPosInsideNavMesh(result.selectedPosition))
        {
            result.isValid = true;
            ToolsObject.DebugRadiusPos(result.selectedPosition, ToolsObject.RadiusDebugCodes.ErrorNavMeshPositionInvalid);
        }

        //Check: Selected position is inside apartment but selectedActor isn't
        if (selectedActorProperties.isInsideApartment.state)
        {
            if (result.isValid)
            {
                Hotspot samplePosHotspot = ToolsObject.GetSelectedPosHotspot(result.selectedPosition);
                if (ToolsActors.IsInsideApartment(samplePosHotspot.location) == false)
                {
                    result.isValid = false;
                    ToolsObject.DebugRadiusPos(result.selectedPosition, ToolsObject.RadiusDebugCodes.ErrorCustomValidation);
                }
            }
        }

        //Check: Valid Navmesh Path
        if (result.isValid)
        {
            if (CheckAgentValidPath(selectedActor.GetComponent<Player_Properties>(), result.selectedPosition) == false)
            {
                result.isValid = false;
                ToolsObject.DebugRadiusPos(result.selectedPosition, ToolsObject.RadiusDebugCodes.ErrorNavMeshPositionInvalid);
            }
        }

        //Check: Collision with active SelectedActor collider
        if (result.isValid)
        {
            if (CheckCollisionWithActors(selectedActor, manager.allActiveSceneActors, result.selectedPosition))
            {
                result.isValid = false;
                ToolsObject.DebugRadiusPos(result.selectedPosition, ToolsObject.RadiusDebugCodes.ErrorCustomValidation);
            }
        }

        //Check: Actor in position
        if (result.isValid)
        {
            result.actorOccupyingPosition = FindActorsAtSelectedPos(selectedActor, manager.allActiveSceneActors, result.selectedPosition);
            if (result.actorOccupyingPosition != null)
            {
                result.hasAnotherActorInPosition = true;
                ToolsObject.DebugRadiusPos(result.selectedPosition, ToolsObject.RadiusDebugCodes.ErrorCustomValidation);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns another active actor whose pivot lies within 0.35 units of selectedPos. It skips
    /// this actor, the actor it is locked to, any ragdolled actor, and actors whose state is
    /// neither PlayerIsn_tMoving nor Moving. Vector3.Distance is measured in 3D, so the pivot's
    /// height counts. The loop does not stop at a match, so when several actors qualify, the last
    /// one in allActiveSceneActors wins. Null means the spot is free, and null is also returned
    /// after logging when thisActor has no Player_Interactions.
    /// </summary>
    public static Transform FindActorsAtSelectedPos(Transform thisActor, List<Transform> allActiveSceneActors, Vector3 selectedPos)
    {
        Transform actorBlockingPosition = null;

        if (thisActor.GetComponent<Player_Interactions>() == null)
        {
            Utilities.LogError("FindActorsAtSelectedPos() selected ACTOR is not a VALID actor! (" + thisActor.name + "[" + thisActor.tag + "])");
        }
        else
        {
            foreach (Transform actor in allActiveSceneActors)
            {
                Player_Properties otherActorProperties = actor.GetComponent<Player_Properties>();

                if (actor != thisActor && actor != thisActor.GetComponent<Player_Interactions>().currentLockedActor)
                {
                    if (otherActorProperties.ragdoll.isActive == false && otherActorProperties.isRagdoll == false && Vector3.Distance(otherActorProperties.actorNavMeshPivotPosRef.position, selectedPos) <= agentRadiusDistance * 1.4f / 2.0f)  //factor provided so agents can't overlap
                    {
                        if (otherActorProperties.currentPlayerState == Player_Properties.PlayerStates.PlayerIsn_tMoving || otherActorProperties.currentPlayerState == Player_Properties.PlayerStates.Moving)
                        {
                            actorBlockingPosition = actor;
                        }
                    }
                }
            }
        }

        return actorBlockingPosition;
    }

    /// <summary>
    /// Tests whether a ragdolled actor lies over selectedPos. The mask is built from the layers of
    /// every ragdolled actor other than this one and its locked actor. A ray is then cast from 2
    /// units above the point toward it, reaching 3 units. Example: with selectedPos at Y 0, the ray
    /// points straight down and reaches 1 unit below the floor. When no actor is ragdolled, the
    /// mask is 0, the ray can hit nothing, and the result is false.
    /// </summary>
    public static bool CheckCollisionWithActors(Transform thisActor, List<Transform> allActiveSceneActors, Vector3 selectedPos)
    {
        bool doesActorStickThroughWall = false;

        List<string> filterLayerNames = new List<string>();
        foreach (Transform actor in allActiveSceneActors)
        {
            Player_Properties otherActorProperties = actor.GetComponent<Player_Properties>();

            if (actor != thisActor && actor != thisActor.GetComponent<Player_Interactions>().currentLockedActor)
            {
                if (otherActorProperties.ragdoll.isActive == true || otherActorProperties.isRagdoll == true)
                {
                    filterLayerNames.Add(LayerMask.LayerToName(actor.gameObject.layer));
                }
            }
        }

        int filterLayers = LayerMask.GetMask(filterLayerNames.ToArray());

        //RAYCAST: BEGIN
        float raycastYPos = 2f;
        Vector3 raySourceV3 = new Vector3(selectedPos.x, raycastYPos, selectedPos.z);

        RaycastHit computedHit;

        float distance = 3.0f; //Little offset to detect Player aura
        if (Physics.Raycast(raySourceV3, selectedPos - raySourceV3, out computedHit, distance, filterLayers))
        {
            doesActorStickThroughWall = true;
        }
        //RAYCAST: END

        return doesActorStickThroughWall;
    }

    /// <summary>
    /// Chooses which talk marker of the target's floor reference thisActor should use. The left
    /// marker is forced in the bedroom, on a ref flagged isWifeInterrogatedAloneRef, and for a Wife
    /// who is unconscious and drugged out but neither shot nor stabbed. Otherwise a marker that is
    /// occupied or off the NavMesh is avoided; left is tested first, so when both are blocked the
    /// right one is returned. When both are free, the marker with the shorter NavMesh path from
    /// thisActor's pivot wins, and a tie goes to the right.
    /// </summary>
    public static Transform GetActorClosestFloorRefTalkTrigger(Transform thisActor, Transform selectedFloorRefActor, List<Transform> allActiveSceneActors)
    {
        Player_Properties selectedFloorRefActorProperties = selectedFloorRefActor.GetComponent<Player_Properties>();
        Floor_Reference currentFloorRef = selectedFloorRefActorProperties.activeActorFloorRef;
        if (ToolsObject.GetSelectedPosHotspot(currentFloorRef.transform.position).location == Manager.currentLocation.Bedroom)
        {
            return currentFloorRef.refTalkLeft; //Being in bedroom means twice as much space! Can take the left ref automatically, center is left
        }

        if (currentFloorRef.isWifeInterrogatedAloneRef == false)
        {
            if (selectedFloorRefActorProperties.actor == Manager.Actors.Wife 
                && selectedFloorRefActorProperties.isUnconscious.state 
                && selectedFloorRefActorProperties.isDruggedOut.state
                && !selectedFloorRefActorProperties.isShot.state
                && !selectedFloorRefActorProperties.isStabbed.state)
            {
                return currentFloorRef.refTalkLeft;
            }


            if (FindActorsAtSelectedPos(thisActor, allActiveSceneActors, currentFloorRef.refTalkLeft.position) != null || IsPosInsideNavMesh(currentFloorRef.refTalkLeft.position) == false)
            {
                return currentFloorRef.refTalkRight; //obstacle is on the left, choose right
            }
            else if (FindActorsAtSelectedPos(thisActor, allActiveSceneActors, currentFloorRef.refTalkRight.position) != null || IsPosInsideNavMesh(currentFloorRef.refTalkRight.position) == false)
            {
                return currentFloorRef.refTalkLeft; //obstacle is on the right, choose left
            }

            Vector3 actorPos = thisActor.GetComponent<Player_Properties>().actorNavMeshPivotPosRef.position;

            float distanceLeft = GetNavMeshPathDistanceBetweenPos(actorPos, currentFloorRef.refTalkLeft.position);
            float distanceRight = GetNavMeshPathDistanceBetweenPos(actorPos, currentFloorRef.refTalkRight.position);

            if (distanceLeft < distanceRight)
            {
                return currentFloorRef.refTalkLeft;
            }
            else
            {
                return currentFloorRef.refTalkRight;
            }
        }
        else
        {
            return currentFloorRef.refTalkLeft;
        }

    }

    /// <summary>
    /// Returns the position with the lowest value from ToolsObject.GetFlatFacingAngle, taking the
    /// first on ties. The list must hold at least one entry, because Min throws on an empty
    /// sequence.
    /// </summary>
    public static Vector3 GetClosestFacingPos(Transform selectedActor, List<Vector3> selectedPosList)
    {
        List<float> arrayOfDistances = new List<float>();

        for (int i = 0; i < selectedPosList.Count; i++)
        {
            float posAngle = ToolsObject.GetFlatFacingAngle(selectedActor, selectedPosList[i]);

            arrayOfDistances.Insert(i, posAngle);
        }

        int selectedPosition = arrayOfDistances.IndexOf(arrayOfDistances.Min());
        return selectedPosList[selectedPosition];
    }

    /// <summary>
    /// Returns the walking distance between two points, with 999 as the no-path value. Equal
    /// points, compared with Unity's approximate Vector3 equality, give 0. A short straight hop,
    /// with at most two corners and no more than 0.5 apart, uses the straight-line distance.
    /// Anything else uses the corner-to-corner length from GetNavMeshPathLength. CalculatePath also
    /// returns true for a partial path, which is then measured up to its last corner.
    /// </summary>
    public static float GetNavMeshPathDistanceBetweenPos(Vector3 startPos, Vector3 endPos)
    {
        NavMeshPath path = new NavMeshPath();

        // We got from actor start position to cam transform, look for NavMesh path (example: Flat with angles)
        bool hasPath = NavMesh.CalculatePath(startPos, endPos, NavMesh.AllAreas, path);

        float remainingPathDistance = 999f;

        if (startPos == endPos)
        {
            remainingPathDistance = 0f;
        }
        else if (hasPath)
        {
            float agentDistanceToDest = Vector3.Distance(startPos, endPos);

            if (path.corners.Length <= 2 && agentDistanceToDest <= 0.5f)
            {
                remainingPathDistance = agentDistanceToDest;
            }
            else
            {
                remainingPathDistance = GetNavMeshPathLength(path);
            }
        }
        else
        {
            Debug.DrawLine(startPos, endPos, Color.red, 5.0f);
            Utilities.LogError("GetPathDistanceBetweenSelectedPos(): START: " + startPos.ToString("F4") + " END: " + endPos.ToString("F4") + " - No path found between selectedPos! (Debug RED line drawn)");
        }

        return remainingPathDistance;
    }

    /// <summary>
    /// Runs the same test as IsActorAtSelectedPosition but without the two-decimal rounding. A path
    /// of 0.304 fails a 0.3 stopping distance here, while it passes there.
    /// </summary>
    public static bool IsActorAtSelectedTransform(Transform selectedActor, Vector3 selectedPosition)
    {
        Player_Properties selectedActorProperties = selectedActor.GetComponent<Player_Properties>();
        float remainingPathDistance = GetNavMeshPathDistanceBetweenPos(selectedActorProperties.actorNavMeshPivotPosRef.position, selectedPosition);

        if (remainingPathDistance <= selectedActorProperties.actorAgent.stoppingDistance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Used when multiple possible destinations list is available
    /// </summary>
    /// <param name="selectedAgent"></param>
    /// <param name="selectedPosList"></param>
    /// <returns></returns>
    public static Vector3 GetClosestPathFromList(NavMeshAgent selectedAgent, List<Vector3> selectedPosList)
    {
        List<float> arrayOfDistances = new List<float>();

        for (int i = 0; i < selectedPosList.Count; i++)
        {
            float distance = GetNavMeshPathDistanceBetweenPos(selectedAgent.transform.position, selectedPosList[i]);

            arrayOfDistances.Insert(i, distance);
        }

        int selectedPosition = arrayOfDistances.IndexOf(arrayOfDistances.Min());
        return selectedPosList[selectedPosition];
    }



    /// <summary>
    /// Computes a path over all areas from the actor's pivot reference and returns it whatever its
    /// status. A partial path is logged but still returned, and an invalid one is returned without
    /// a log.
    /// </summary>
    public static NavMeshPath CalculateAgentPath(Player_Properties playerProperties, Vector3 targetDestination) {
        
        Vector3 start = playerProperties.actorNavMeshPivotPosRef.position;
        NavMeshPath p = new NavMeshPath();

        NavMesh.CalculatePath(start, targetDestination, NavMesh.AllAreas, p);
        if (p.status == NavMeshPathStatus.PathPartial) {
            Utilities.LogError("CalculateAgentPath(" + playerProperties.actor + "): PATH PathPartial!");
        }
        return p;
    }

    /// <summary>
    /// Samples the nearest mesh point within 2 units of the object's transform. It accepts that
    /// point only when it sits directly below the object, with X and Z matching under
    /// Mathf.Approximately, and the object is not lower than it. Any horizontal offset beyond float
    /// tolerance returns false.
    /// </summary>
    public static bool IsAgentOnNavMesh(GameObject agentObject)
    {
        Vector3 agentPosition = agentObject.transform.position;
        NavMeshHit hit;

        // Check for nearest point on navmesh to agent, within onMeshThreshold
        if (NavMesh.SamplePosition(agentPosition, out hit, 2f, NavMesh.AllAreas))
        {
            // Check if the positions are vertically aligned
            if (Mathf.Approximately(agentPosition.x, hit.position.x) && Mathf.Approximately(agentPosition.z, hit.position.z))
            {
                // Lastly, check if object is below navmesh
                return agentPosition.y >= hit.position.y;
            }
        }

        return false;
    }

    /// <summary>
    /// The apartment consists of exactly Kitchen, Bathroom, Bedroom and Closet. Every other
    /// location, ExteriorHall included, counts as outside.
    /// </summary>
    public static bool IsInsideApartment(Manager.currentLocation selectedLocation)
    {
        if (selectedLocation == Manager.currentLocation.Kitchen || selectedLocation == Manager.currentLocation.Bathroom || selectedLocation == Manager.currentLocation.Bedroom || selectedLocation == Manager.currentLocation.Closet)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sums the straight segments between consecutive corners. Example: corners (0,0,0), (3,0,0)
    /// and (3,0,4) give 3 + 4 = 7. A path with zero or one corner has length 0.
    /// </summary>
    public static float GetNavMeshPathLength(NavMeshPath path)
    {
        float lng = 0.0f;

        for (int i = 1; i < path.corners.Length; ++i)
        {
            lng += Vector3.Distance(path.corners[i - 1], path.corners[i]);
        }

        return lng;
    }

    /// <summary>
    /// Walks the segments until the running length reaches distanceFromStartPos, then interpolates
    /// inside that segment; dirVector.magnitude equals the segment length, so the Lerp factor is
    /// the share of that segment. Example with the corners above and a distance of 5: the first
    /// segment ends at 3 and the second spans 3 to 7, so the split is 2 of 4 and the result is
    /// (3,0,2). A distance beyond the total logs an error and returns Vector3.zero.
    /// </summary>
    public static Vector3 GetNavMeshPathPositionAtSelectedDistance(NavMeshPath path, float distanceFromStartPos)
    {
        float pathLength = 0.0f;

        for (int i = 1; i < path.corners.Length; ++i)
        {
            float segmentDistance = Vector3.Distance(path.corners[i - 1], path.corners[i]);

            if (pathLength + segmentDistance >= distanceFromStartPos)
            {
                float splitDistance = distanceFromStartPos - pathLength;
                Vector3 dirVector = path.corners[i - 1] - path.corners[i];

                return Vector3.Lerp(path.corners[i - 1], path.corners[i], splitDistance / dirVector.magnitude);
            }

            pathLength += segmentDistance;
        }

        Debug.LogError("GetNavMeshPathPositionAtSelectedDistance(): pathLength (" + pathLength + ") is shorter than the selected distance(" + distanceFromStartPos + " )");

        return Vector3.zero;
    }

    /// <summary>
    /// Returns false only for a partial path; a complete path and an invalid path both return true.
    /// While the actor is an Obstacle or lies on the Floor, the start is replaced by the point from
    /// GetClosestValidNavMeshPos, because in those states the pivot may sit slightly off the mesh.
    /// </summary>
    public static bool CheckAgentValidPath(Player_Properties selectedAgentProperties, Vector3 selectedPosition)
    {
        NavMeshPath validationPath = new NavMeshPath();
        Vector3 thisStartingPos = selectedAgentProperties.actorNavMeshPivotPosRef.position;

        //PrecomputedPath of Obstacle and Floor are inaccurate since they are destroyed and recreated and the agent positon is slightly aside the NavMesh (sometimes only .001 above) so we estimate a starting position that doesn't take that error into account
        if (selectedAgentProperties.currentAgentState == Player_Properties.AgentState.Obstacle || selectedAgentProperties.currentAgentState == Player_Properties.AgentState.Floor)
        {
            thisStartingPos = ToolsActors.GetClosestValidNavMeshPos(selectedAgentProperties.actorNavMeshPivotPosRef.position, selectedPosition);
        }

        //We got from selected actor start position to selectedPos, look for NavMesh path (example: Flat with angles)
        NavMesh.CalculatePath(thisStartingPos, selectedPosition, NavMesh.AllAreas, validationPath);

        //If we don't find a full path, chose next sampled object position (except if dist is less than Obstacle radius (1 meter) in that case we don't use a Safe Walkable Area to move
        if (validationPath.status == NavMeshPathStatus.PathPartial)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Steps along the flattened segment in steps of at most 0.05 units and stops at the first
    /// sample that is off the NavMesh, drawing a red marker there. Example: a segment 0.12 long
    /// gives ceil(2.4) = 3 checks of 0.04, at 0, 0.04 and 0.08. Identical endpoints give zero
    /// checks, so the loop never runs and the result is true.
    /// </summary>
    public static bool IsPathInsideNavMesh(Vector3 startPoint, Vector3 endPoint)
    {
        bool pathInsideNavMesh = true;
        float debugNavMeshChecks = 0.05f;

        Vector3 fixedStartPoint = new Vector3(startPoint.x, 0, startPoint.z);
        Vector3 fixedEndPoint = new Vector3(endPoint.x, 0, endPoint.z);

        float dist = (fixedEndPoint - fixedStartPoint).magnitude;
        Vector3 dir = (fixedEndPoint - fixedStartPoint).normalized;
        float checks = Mathf.Ceil(dist / debugNavMeshChecks);
        float step = dist / checks;

        for (int i = 0; i < checks; i++)
        {
            Vector3 corner = fixedStartPoint + (dir * (i * step));
            Color startColor = Color.cyan;
            if (!IsPosInsideNavMesh(corner))
            {
                startColor = Color.red;
                pathInsideNavMesh = false;
            }

            if (pathInsideNavMesh == false)
            {
                Debug.DrawLine(corner, new Vector3(corner.x, 0.5f, corner.z), startColor, 5.0f);
            }

            if (pathInsideNavMesh == false)
            {
                break;
            }
        }

        return pathInsideNavMesh;
    }

    /// <summary>
    /// Stricter than a plain SamplePosition. A mesh point within 0.1 units on area mask 1 must
    /// exist, and it must lie no more than 0.01 units away horizontally. Example: a point whose
    /// nearest mesh point is 0.05 to the side is found by sampling but rejected. A point 0.05
    /// directly above the mesh passes, because the second test ignores Y.
    /// </summary>
    public static bool IsPosInsideNavMesh(Vector3 selectedPos)
    {
        float maxDistanceAllowed = 0.1f;
        NavMeshHit agentPosHit;
        bool isInsideNavMesh = NavMesh.SamplePosition(selectedPos, out agentPosHit, maxDistanceAllowed, 1);

        if (isInsideNavMesh)
        {
            Vector3 agentNavPos = new Vector3(agentPosHit.position.x, 0, agentPosHit.position.z);
            Vector3 playerPlane = new Vector3(selectedPos.x, 0, selectedPos.z);
            float distance = Vector3.Distance(agentNavPos, playerPlane);

            if (distance > 0.01f)
            {
                isInsideNavMesh = false;
            }
        }

        return isInsideNavMesh;
    }

    /// <summary>
    /// Prefers a free hand slot of the actor over the object's slot unless the hand slot is farther
    /// from selectedPos. Equal distances keep the actor slot, and when the actor has no free slot
    /// the object slot is returned.
    /// </summary>
    public static Transform GetClosestDraggableActorSlot(Transform selectedActor, Transform selectedObjectSlot, Vector3 selectedPos)
    {
        // CHECK if selected actor has hand free & use that INSTEAD of the objectSlot if closer
        Transform selectedActorSlot = ToolsActors.GetFreeActorSlot(selectedActor, selectedPos);

        if (selectedActorSlot == null || Vector3.Distance(selectedActorSlot.position, selectedPos) > Vector3.Distance(selectedObjectSlot.position, selectedPos))
        {
            return selectedObjectSlot;
        }

        return selectedActorSlot;
    }

    /// <summary>
    /// Treats Vector3.zero as no position given, in which case the first free slot is taken.
    /// Otherwise the slot nearest selectedPos by squared distance is taken, and OrderBy keeps list
    /// order among ties. Null means there is no free slot or no Player_Properties. A real target at
    /// the world origin is treated the same as no position.
    /// </summary>
    public static Transform GetFreeActorSlot(Transform selectedActor, Vector3 selectedPos)
    {
        Transform selectedSlot = null;

        //If not empty then actorSlot available. Select it
        Player_Properties selectedActorProperties = selectedActor.GetComponent<Player_Properties>();
        if (selectedActorProperties == null)
        {
            Utilities.LogError("GetFreeActorSlot(" +selectedActor.name + ") failed: selectedActorProperties is null!!");
        }
        else
        {
            List<Transform> freeSlots = new List<Transform>();

            freeSlots = selectedActorProperties.InventoryFreeSlots();

            if (freeSlots.Count == 0)
            {
                selectedSlot = null; //we indicate no actor free slot
            }
            else if (selectedPos == Vector3.zero)
            {
                selectedSlot = freeSlots[0]; //we don't have a selectedPos take the first available slot, it will usually be the closest (right) hand because of the list order
            }
            else
            {
                selectedSlot = freeSlots.OrderBy(t => (selectedPos - t.position).sqrMagnitude).First(); // if we didn't enter a empty slot then go for the closest one to the position
            }
        }

        return selectedSlot;
    }

    /// <summary>
    /// Moves each hand's snapped object into inventory only while it is still parented to that
    /// hand's bone, then clears the reference. An object already reparented elsewhere is left
    /// untouched and its reference is kept. The right hand is handled first, so its object gets the
    /// first free slot.
    /// </summary>
    public static void PlaceHandSnappedObjectsInInventoryImmediately(Transform parentActor)
    {
        Player_Properties selectedActorProperties = parentActor.GetComponent<Player_Properties>();

        if (selectedActorProperties.handRightSnappedObject != null && selectedActorProperties.handRightSnappedObject.parent == selectedActorProperties.boneRightHand)
        {
            PlaceInActorInventoryImmediately(selectedActorProperties.handRightSnappedObject, parentActor);
            selectedActorProperties.handRightSnappedObject = null;
        }

        if (selectedActorProperties.handLeftSnappedObject != null && selectedActorProperties.handLeftSnappedObject.parent == selectedActorProperties.boneLeftHand)
        {
            PlaceInActorInventoryImmediately(selectedActorProperties.handLeftSnappedObject, parentActor);
            selectedActorProperties.handLeftSnappedObject = null;
        }
    }

    /// <summary>
    /// Reparents the object at once to the actor's first free inventory slot and writes a detail
    /// line to the actor log. A null object only logs an error.
    /// </summary>
    public static void PlaceInActorInventoryImmediately(Transform selectedPickUpObject, Transform selectedActor)
    {
        if (selectedPickUpObject == null)
        {
            Utilities.LogError("PlaceInActorInventoryImmediately(" + selectedActor.name + ") ERROR: The selectedPickUpObject is NULL!");
        }
        else
        {

            Transform selectedActorFreeSlot = ToolsActors.GetFreeActorSlot(selectedActor, Vector3.zero);
            Obj_Properties_Class selectedProperties = selectedPickUpObject.GetComponent<Obj_Properties_Class>();

            selectedProperties.UpdatePickUpParent(selectedActorFreeSlot);

            ToolsLogs.WriteActorLog(selectedActor.GetComponent<Player_Properties>().currentActorContent, LogLineType.Detail, "PlaceInActorInventoryImmediately() Placed item " + selectedPickUpObject.name + " in inventory.");
        }
    }


    /// <summary>
    /// Moves the actor to the object's closest available static pivot through SnapActorToPoint,
    /// which leaves rotation alone, and then copies the pivot's rotation directly. When there is no
    /// pivot, it only logs an error.
    /// </summary>
    public static void SnapActorToObjectPivot(Transform selectedActor, Obj_Properties_Class selectedObjectProperties)
    {
        Transform targetPivot = ToolsObject.GetObjectClosestAvailableStaticGoToPivot(selectedActor, selectedObjectProperties);

        if (targetPivot == null)
        {
            Debug.LogError("SnapActorToPoint(" + selectedActor.name + ") ERROR: SelectedTransform is an object (" + selectedObjectProperties.transform.name + ") but doesn't have any available pivot.");
        }
        else
        {
            ToolsActors.SnapActorToPoint(selectedActor, targetPivot.position);

            //Also incorporate rotation //NOTE: Standing pivots can have a right or left rotation pivot, but DO NOT LookAt in the sofa case
            selectedActor.rotation = targetPivot.rotation;
        }

    }

    /// <summary>
    /// Places the actor selectedDistanceFromDestination short of its goToMarker along the NavMesh
    /// path from its pivot, then turns it to look at the destination. Example: a path 7 long with a
    /// distance of 2 gives a point 5 along it, which is (3,0,2) for the corners used above. A
    /// Vector3.zero result is taken as failure, and nothing moves.
    /// </summary>
    public static void SnapActorToSelectedDistanceFromPathDestination(Transform selectedActor, float selectedDistanceFromDestination)
    {
        Player_Properties selectedActorProperties = selectedActor.GetComponent<Player_Properties>();
        Vector3 destination = selectedActor.GetComponent<Player_Interactions>().goToMarker.goToTransform.position;
        NavMeshPath path = new NavMeshPath();

        NavMesh.CalculatePath(selectedActorProperties.actorNavMeshPivotPosRef.position, destination, NavMesh.AllAreas, path);

        float pathLength = ToolsActors.GetNavMeshPathLength(path) - selectedDistanceFromDestination;

        Vector3 finalPos = GetNavMeshPathPositionAtSelectedDistance(path, pathLength);

        if (finalPos == Vector3.zero)
        {
            Debug.LogError("SnapActorToSelectedDistanceFromPathDestination(" + selectedActor.name + "): ERROR Selected distance is longer than remainingPathDistance!");
        }
        else
        {
            Debug.DrawLine(finalPos, new Vector3(finalPos.x, 5, finalPos.z), Color.white, 10);

            ToolsActors.SnapActorToPoint(selectedActor, finalPos);
            selectedActor.LookAt(destination);
        }
    }





    /// <summary>
    /// The three wrappers differ only in rotation. SnapActorToPoint keeps the current rotation,
    /// SnapActorToTransform copies the target's rotation, and SnapActorToPointWithRotation uses the
    /// one given. Each forwards to SnapActorToLocation with the foot IK reset on by default.
    /// </summary>
    public static void SnapActorToPoint(Transform selectedActor, Vector3 selectedPosition, bool snapIK = true) {
        SnapActorToLocation(selectedActor, selectedPosition, Quaternion.identity, false, snapIK);
    }

    public static void SnapActorToTransform(Transform selectedActor, Transform selectedTransform, bool snapIK = true) {
        SnapActorToLocation(selectedActor, selectedTransform.position, selectedTransform.rotation, true, snapIK);
    }

    public static void SnapActorToPointWithRotation(Transform selectedActor, Vector3 selectedPosition, Quaternion selectedRotation, bool snapIK = true) {
        SnapActorToLocation(selectedActor, selectedPosition, selectedRotation, true, snapIK);
    }

    /// <summary>
    /// Teleports an actor and updates its dependent state in a fixed order: position first, then
    /// the actor's hotspot, the camera for the Player, cloth reset, rotation and foot IK. With the
    /// NavMeshAgent enabled, Warp is used so the agent's own position follows, and an existing path
    /// is saved before the warp and set again after it. With the agent disabled, the transform is
    /// moved directly.
    /// </summary>
    public static void SnapActorToLocation(Transform selectedActor, Vector3 selectedPosition, Quaternion selectedRotation, bool snapRotation, bool snapIK = true) {
        NavMeshAgent agent = selectedActor.GetComponent<NavMeshAgent>();
        Player_Properties player = selectedActor.GetComponent<Player_Properties>();
        Player_Interactions interactions = selectedActor.GetComponent<Player_Interactions>();

        if (agent.enabled) {
            //CHECK: if the actor has a path, we must update it after position warp to avoid errors. Example: Warp during SittingDown process caused error
            if (agent.hasPath) {
                NavMeshPath path = agent.path;
                agent.Warp(selectedPosition);
                agent.SetPath(path);
            }
            else {
                agent.Warp(selectedPosition);
            }
        }
        else {
            selectedActor.position = selectedPosition; //we do this for object rendering guides
        }
        player.DefineActorHotspot();

        // The camera jumps only for the Player, and only when the camera is in Immediate move mode
        // or a new level is being set up. Otherwise the camera keeps its own movement.
        if (player.currentActorContent.actor == Manager.Actors.Player) {
            Hotspot posHotspot = ToolsObject.GetSelectedPosHotspot(selectedPosition);

            if (interactions.manager.cameraController.currentCameraMoveMode == Camera_Controller.CameraMoveMode.Immediate || interactions.manager.isStartingNewLevelSetup) {
                interactions.manager.cameraController.MoveMainCameraImmediately(posHotspot);
            }
        }

        player.ResetActorCloth();

        if (snapRotation) {
            selectedActor.rotation = selectedRotation;
        }
        if (snapIK) {
            player.IKController.ForceFootIKToIdlePos();
        }

        Debug.DrawLine(selectedActor.position, new Vector3(selectedActor.position.x, 3, selectedActor.position.z), Color.grey, 5.0f);
    }


    /// <summary>
    /// Returns one of two fixed rectangles in the XZ plane, with Rect x as world X and Rect y as
    /// world Z. Areas 0 and 1 share the X range and differ in Z. Any other value gives a rect whose
    /// Z range is 0 to 0. Because xMin is set greater than xMax, the width is negative, which is
    /// why the caller tests containment with inverse rects allowed.
    /// </summary>
    public static Rect GetBedroomStripeArea(int selectedArea)
    {
        Rect selectedAreaRawStripe = new Rect();

        selectedAreaRawStripe.xMin = -3.02086f;  //Hardcoded values of Rect so the other objects inside the bedroom won't take part of the calculations
        selectedAreaRawStripe.xMax = -5.20736f;

        if (selectedArea == 0) //EQUIVALENT TO "IsLeftSideOfBedroomReached"
        {
            selectedAreaRawStripe.yMin = -1.092206f;
            selectedAreaRawStripe.yMax = -0.2494546f;
        }
        else if (selectedArea == 1)
        {
            selectedAreaRawStripe.yMin = 1.174543f;
            selectedAreaRawStripe.yMax = 2.017294f;
        }

        return selectedAreaRawStripe;
    }

    /// <summary>
    /// Area 2 means either stripe.
    /// </summary>
    public static bool IsPositionInsideBedroomStripeAreas(Vector3 selectedPos)
    {
        return IsPositionInsideBedroomStripeAreas(selectedPos, 2);
    }

    /// <summary>
    /// Projects the position onto XZ and reports whether it falls inside the requested stripe: 0
    /// for left, 1 for right, 2 for either. Any other value returns false. The stripe that contains
    /// the point is drawn in green for debugging.
    /// </summary>
    public static bool IsPositionInsideBedroomStripeAreas(Vector3 selectedActorPos, int selectedArea)  //BEDROOM CONSTANTS : Only uses X & Z planes
    {
        bool insideArea = false;

        Rect leftRawStripe = ToolsActors.GetBedroomStripeArea(0);
        Rect rightRawStripe = ToolsActors.GetBedroomStripeArea(1);

        Vector2 actorPosition = new Vector2(selectedActorPos.x, selectedActorPos.z);
        // Passing true lets Contains accept the negative width these rects have.
        bool isInsideLeftRawStripeArea = leftRawStripe.Contains(actorPosition, true);
        bool isInsideRightRawStripeArea = rightRawStripe.Contains(actorPosition, true);

        //NOT ONLY checks for the existence of inside area, but what area is needed to verify
        if (((selectedArea == 0) && (isInsideLeftRawStripeArea)) || ((selectedArea == 1) && (isInsideRightRawStripeArea)) || ((selectedArea == 2) && (isInsideLeftRawStripeArea || isInsideRightRawStripeArea)))
        {
            insideArea = true;
        }

        Color color = Color.green;

        if(isInsideLeftRawStripeArea) {
            ToolsObject.DebugDrawRect(leftRawStripe, color);
        }
        else if(isInsideRightRawStripeArea) {
            ToolsObject.DebugDrawRect(rightRawStripe, color);
        }
        return insideArea;
    }

    /// <summary>
    /// Finds the point on the segment from lineStart to lineEnd nearest selectedPoint in the XZ
    /// plane and returns the squared distance to it; the method itself always returns true.
    /// lineProjDistanceSquared holds the projection parameter t, clamped to the ends. Example:
    /// segment (0,0) to (4,0) in X,Z and point (2,3): t = 8 / 16 = 0.5, intersectPoint is (2,0,0)
    /// and distance is 9. A segment shorter than about 0.0001 is treated as a point, and the
    /// distance is measured to lineStart.
    /// </summary>
    public static bool PointSegmentDistanceSquared(Vector3 selectedPoint, Vector3 lineStart, Vector3 lineEnd, out double distance, out Vector3 intersectPoint) {
        double line_x = lineEnd.x - lineStart.x;
        double line_z = lineEnd.z - lineStart.z;

        // Vector from line to point:
        double pnt_x = selectedPoint.x - lineStart.x;
        double pnt_z = selectedPoint.z - lineStart.z;

        // Length^2 of line
        double lineStartEndLenSquared = line_x * line_x + line_z * line_z;

        // DistanceSquared along the line:
        // lineProjDistanceSquared is between [0,1] if selectedPoint is between A and B
        double lineProjDistanceSquared = 0;
        if (lineStartEndLenSquared >= -0.00000001 && lineStartEndLenSquared <= 0.00000001) {
            //Error! StartPoint is the same as EndPoint
            intersectPoint = lineStart;
            lineProjDistanceSquared = 0f;
            distance = pnt_x * pnt_x + pnt_z * pnt_z;
        }
        else {
            //Calculate intersectionPoint inside line AB between this line and the Player centroid perpendicular line
            lineProjDistanceSquared = (pnt_x * line_x + pnt_z * line_z) / lineStartEndLenSquared;

            // Values within 1e-14 of 0 or 1 snap to that end. A point snapped to an end keeps that
            // end's own Y, while a point in the middle gets Y 0; only X and Z enter the distance.
            if (lineProjDistanceSquared < 0.00000000000001) {
                if (lineProjDistanceSquared > -0.00000000000001) {
                    lineProjDistanceSquared = 0f;
                }
                intersectPoint = lineStart;
            }
            else if (lineProjDistanceSquared > 0.99999999999999) //Lets take 15 decimals so that the Camera reaches smoothly each corner
            {
                if (lineProjDistanceSquared < 1.00000000000001) {
                    lineProjDistanceSquared = 1f;
                }

                intersectPoint = lineEnd;
            }
            else {
                intersectPoint = new Vector3((float)(lineStart.x + lineProjDistanceSquared * line_x), 0f, (float)(lineStart.z + lineProjDistanceSquared * line_z));
            }

            //NOTE: If distance is <= radius means both centroids are in contact and so!
            double dist_x = selectedPoint.x - intersectPoint.x;
            double dist_z = selectedPoint.z - intersectPoint.z;
            distance = (dist_x) * (dist_x) + (dist_z) * (dist_z);
        }

        return true;
    }


    /// <summary>
    /// Intersects the infinite line through p1 and p2 with a circle in the XZ plane by solving A
    /// t^2 + B t + C = 0 for the line parameter t, then returns the two points at those t values
    /// with Y 0. The points are not limited to the segment, since t may fall outside 0 to 1.
    /// Example: p1 (-2,0), p2 (2,0), centre at the origin, radius 1: A = 16, B = -16, C = 3,
    /// discriminant 64, t = 0.75 and 0.25, so sect holds (1,0,0) and (-1,0,0). A tangent line gives
    /// two equal points.
    /// </summary>
    public static bool IsLineIntersectingCircle(Vector3 p1, Vector3 p2, Vector3 center, float radius, out Vector3[] sect) {
        bool isIntersecting = true;

        //General equations: https://matematica.ipn.mx/mentop/pdf/Intersecciondelrectayelcirculo.pdf
        Vector3 p1ToP2V3 = new Vector3();
        p1ToP2V3.x = (p2.x - p1.x);
        p1ToP2V3.z = (p2.z - p1.z);

        //Quadratic equation: Ax2 + Bx + C = 0
        float A = p1ToP2V3.x * p1ToP2V3.x + p1ToP2V3.z * p1ToP2V3.z;
        float B = (2f * (p1ToP2V3.x * (p1.x - center.x) + p1ToP2V3.z * (p1.z - center.z)));

        // C expands |p1 - center|^2 - radius^2 term by term.
        float C = (center.x * center.x + center.z * center.z); //A
        C += (p1.x * p1.x + p1.z * p1.z); //B
        C -= (2 * ((center.x * p1.x) + (center.z * p1.z))); //C
        C -= (radius * radius); //radius

        //discriminant, if Mathf.Sqrt is empty there are no solutions
        float discriminant = B * B - 4 * A * C;

        //ABORT: if discriminant is negative or < 0.00000001f so we don't get 'Infinity' calculations
        if (Mathf.Abs(A) < float.Epsilon || discriminant < 0) {
            // A zero A means p1 and p2 coincide in XZ, so there is no line. That case and a
            // negative discriminant both report no intersection, with two zero vectors in sect.
            sect = new[] { Vector3.zero, Vector3.zero };
            isIntersecting = false;
            return isIntersecting;
        }

        //X Solution possibilities
        float sol1dirX = (-B + Mathf.Sqrt(discriminant)) / (2 * A);
        float sol2dirX = (-B - Mathf.Sqrt(discriminant)) / (2 * A);

        sect = new Vector3[2];
        sect[0] = new Vector3(p1.x + sol1dirX * (p2.x - p1.x), 0, p1.z + sol1dirX * (p2.z - p1.z));
        sect[1] = new Vector3(p1.x + sol2dirX * (p2.x - p1.x), 0, p1.z + sol2dirX * (p2.z - p1.z));

        return isIntersecting;
    }

}
