using UnityEngine;
using UnityEngine.AI;

public partial class Player_Interactions : MonoBehaviour
{
    //[ActionGoToAction]
    //----------   Re direct actor to a new GoTo ----------
    public void GoToAction(PlayerAction newAction)
    {
        //Re-define actor hotspot
        playerProperties.DefineActorHotspot();

        //Set GoTo target location
        SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

        //Get distance to current GoTo destination
        float distanceToNewDestination = ToolsActors.GetNavMeshPathDistanceBetweenPos(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position);

        //Calculate current path
        currentPath = ToolsActors.CalculateAgentPath(playerProperties, goToMarker.goToTransform.position);
        ToolsObject.DebugDrawSelectedPath(currentPath, 5f);

        //-------- STAND UP ACTIONS -------
        //Stand up if player is sitting down, etc.
        if (currentSitObject != null || currentOnKneesActor != null && newAction.selectedObject != currentOnKneesActor || playerProperties.activeActorFloorRef != null && playerProperties.activeActorFloorRef.refPelvis != null)
        {
            // If the exception does not hold, the stand-up is queued and this GoTo is not removed
            // from the queue.
            if (!AtTalkToTargetDestinationException(newAction.selectedObject, newAction))
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, newAction.selectedObject, ActionAddType.Start);
                return;
            }
        }

        //-------- USING CUSTOM LOCAL ACTIONS -------
        //Do UseContainer Exit  (This needs to be before the All busy actions check!)
        if (currentPlayerIdle == PlayerActionIdles.UsingContainer && newAction.selectedObject != currentPlayerIdleObject)
        {
            // The exit is queued and this GoTo stays in the queue. Keep this above the busy-object
            // checks.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseContainerAction, currentPlayerIdleObject, PlayerActionParameter.Exit, ActionAddType.Start);
            return;
        }
        // If he comes too close to a locked door, unlock it, open it and go to the new action
        if (GoToReactionToDoorsInPath(newAction, currentPath))
        {
            return;
        }

        // Snap actors to correct positions based on their anim state @step 1
        if (goToMarker.isInvalid && GoToReactionToBusyObjects(newAction, newAction.selectedObject, distanceToNewDestination))
        {
            // Step 1 runs before the 999 error check and only for an invalid marker, so a
            // busy-object reaction can still replace a destination that has no usable path before
            // the error return is reached.
            return;
        }
        // Notify if an error happened
        if (distanceToNewDestination == 999)
        {
            // A distance of exactly 999 is logged as invalid. Nothing is dequeued or started on
            // this call.
            string currentObjectName = this.transform.name;
            string hotSpot = playerProperties.currentHotspot.location.ToString();
            string position = playerProperties.actorNavMeshPivotPosRef.position.ToString("F4");
            Utilities.LogError("GoToAction(" + newAction.selectedObject + "):  distance to destination is INVALID! - " + currentObjectName + " is currently in the " + hotSpot + " at position: " + position);
            return;
        }

        //  This @step 2
        if (GoToReactionToBusyObjects(newAction, newAction.selectedObject, distanceToNewDestination))
        {
            // Step 2 repeats the busy check for a valid marker once the distance is known to be
            // usable. An invalid marker that step 1 did not handle gets checked a second time
            // here.
            return;
        }

        // If walking for an actor, get copy actors activeTargetPosOffset.. sw codeComment
        bool isActorStartingBlockActorAction = false;
        if (newAction.selectedObject.tag == "Character" && newAction.selectedObject != currentBlockActionsActor && newAction.goToParentAction.actionName != ActionID.GoToWaypointAction)
        {
            if (distanceToNewDestination <= ToolsActors.GetBlockActorMinDistance(playerProperties.currentActorContent.actor, newAction, newAction.selectedObject) ||
                distanceToNewDestination <= maxSideStepDistance || AtTalkToTargetDestinationException(newAction.selectedObject, newAction))
            {
                // Attempt to start copy action. If success: isActorStartingBlockActorAction = true; continue
                if (ToolsActors.CanTargetActorBeInterrupted(transform, newAction.selectedObject, true))
                {
                    // This flag is read in three places further down: the already-there stop, the
                    // re-route and the fresh start. Block actions begin only at whichever of these
                    // is reached.
                    isActorStartingBlockActorAction = true;
                }
                else
                {
                    // Rounds to centimetres, e.g. 0.004 becomes 0 and 0.006 becomes 0.01. So a
                    // target less than about half a centimetre away counts as reached.
                    float roundDistance = Mathf.Round(distanceToNewDestination * 100) / 100;
                    if (AtTalkToTargetDestinationException(newAction.selectedObject, newAction) || roundDistance == 0)
                    {
                        // The GoTo is removed first, then the wait is queued at the start, so the
                        // actor waits for the busy target instead of walking.
                        RemoveFirstActionFromQueue();
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitForActorAction, newAction.selectedObject, ActionAddType.Start);
                        return;
                    }
                }
            }
        }

        // Stop walking if close to GoTo destination, take up slack
        Vector3 flatGoToTransformPos = goToMarker.goToTransform.position + goToMarker.goToTransform.forward;
        // Point one unit ahead of the marker along its forward. Facing it is used as the check
        // that the actor already has the marker's orientation.
        bool isFacingTarget = IsFacingTarget(flatGoToTransformPos, 5, -5);
        if (distanceToNewDestination <= playerProperties.actorAgent.stoppingDistance || AtTalkToTargetDestinationException(newAction.selectedObject, newAction))
        {
            // With no defined marker rotation, any facing counts as arrived. With one, the actor
            // must already face it, or a turn-on-spot or side step is started below.
            if (!goToMarker.rotationIsValid || (goToMarker.rotationIsValid & isFacingTarget))
            {
                if (isActorStartingBlockActorAction)
                {
                    BeginBlockActorActions(newAction, newAction.selectedObject);
                }
                // Close enough and facing correctly, so the GoTo is finished without any movement.
                RemoveFirstActionFromQueue();
                return;
            }
        }

        // Set target rotation -> altered by the anims matchTarget.
        if (globalActions.Count > 1)
        {
            // Index 1 is taken as the GoTo's parent, so at least two global actions are needed.
            // With fewer, this is only logged and activeGoToActionParentID keeps whatever value it
            // had.
            activeGoToActionParentID = globalActions[1].uniqueActionID;
        }
        else
        {
            Utilities.LogError("GoToAction(" + this.transform.name + ") doesn't have a globalActions parent! (was it called directly?)");
        }

        //Is the player already going to somewhere? - () MUST TO THIS or it wont be able to add additional GoTo's into the list!
        if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
        {
            //Determine if Re-route is within GoTo start step. @step 3
            bool isInvalidReRouteSituation = false;

            //End FireGun anim automatically
            if (activeAction.goToParentAction.actionName == ActionID.FireGunAction && animController.activeTorsoUniqueAnim != PlayerTorsoIntroActionAnims.None)
            {
                // A fire-gun torso animation is ended and the item put away before a new GoTo
                // takes over.
                animController.EndTorsoUniqueAnimation();
                playerProperties.PlaceItemInInventory();
            }

            //Check if in Start phase of GoTo, and heading to a SideStepOrTurn position
            if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.Start)
            {
                // Only side-step and turn-on-spot animations in the Start phase are checked for
                // the same end point.
                if (activeActionInteraction.activeActionAnim == PlayerActionAnims.SideStepAndTurn || activeActionInteraction.activeActionAnim == PlayerActionAnims.SideStepAndTurn_LockActor || activeActionInteraction.activeActionAnim == PlayerActionAnims.SideStepAndTurn_IsLocked ||
                activeActionInteraction.activeActionAnim == PlayerActionAnims.GoToTurnOnSpot || activeActionInteraction.activeActionAnim == PlayerActionAnims.GoToTurnOnSpot_LockActor || activeActionInteraction.activeActionAnim == PlayerActionAnims.GoToTurnOnSpot_IsLocked)
                {
                    // Vector3 == in Unity is an approximate compare, so a request aimed at the
                    // spot the current match target already ends at is treated as the same spot.
                    // This only applies at normal or slower time scales.
                    bool isHeadingToSameSpot = (goToMarker.goToTransform.position == animController.animMatchTarget.matchTargetRequest.endPos && Time.timeScale <= 1);
                    if (isHeadingToSameSpot)
                    {
                        //If already heading into a SideStep in the start phase.. Abort all new actions @ interrupt active start GoTo
                        isInvalidReRouteSituation = true;
                    }
                }
            }

            //Check if in Start or EndGol phase of GoTo, and heading to an TurnToWalk position
            if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.Start && (activeActionInteraction.activeActionAnim == PlayerActionAnims.TurnToWalk || activeActionInteraction.activeActionAnim == PlayerActionAnims.TurnToWalk_IsLocked || activeActionInteraction.activeActionAnim == PlayerActionAnims.TurnToWalk_LockActor) && distanceToNewDestination > maxSideStepDistance ||
           (activeActionInteraction.activeGoToActionStep == GoToActionSteps.MoveAgent))
            {
                // Under fast-forward, re-routing is skipped and the GoTo is always stopped and
                // restarted.
                if (Time.timeScale <= 1)
                {
                    Vector3 targetPosPlusCorner = goToMarker.goToTransform.position;

                    // corners[0] is the actor's own position. With three or more corners,
                    // corners[1] is the next bend. With two, the marker position already is the
                    // end point. With no corners, the marker position is used.
                    if (currentPath.corners.Length > 2)
                    {
                        targetPosPlusCorner = currentPath.corners[1];  //0 is current actor position
                    }

                    // Re-routing keeps the walk going only when the next path point is within 50
                    // degrees either side of the actor's facing. A sharper turn falls through to
                    // stopping the walk and starting again.
                    float flatFacingAngle = ToolsObject.GetFlatFacingAngle(playerProperties.actorNavMeshPivotPosRef, targetPosPlusCorner);
                    if (flatFacingAngle > -50 && flatFacingAngle < 50)
                    {
                        isInvalidReRouteSituation = true;
                    }
                }
            }
            //End
            if (isInvalidReRouteSituation)
            {
                Debug.Log("GoToTransition() activeGoToActionStep: " + activeActionInteraction.activeGoToActionStep.ToString() + " [" + activeActionInteraction.activeActionAnim.ToString() + "]");

                //Re-route GoTo @step 4
                if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.MoveAgent)
                {
                    // The agent path is refreshed only in MoveAgent. In Start the agent is
                    // disabled and the running animation continues toward its match target.
                    SetAgentPath(goToMarker.goToTransform.position);
                }
                // The running GoTo takes over the new action's data instead of restarting, so the
                // walk or start animation in progress is not interrupted.
                activeAction.Clone(newAction);
                activeAction.isActive = true;
                ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "GoToAction: Alreay doing a GoTo, so re-routing actor and removing from queue.");

                if (isActorStartingBlockActorAction)
                {
                    BeginBlockActorActions(newAction, newAction.selectedObject);
                }
                // The queued GoTo is dropped because the active one now carries its target.
                RemoveFirstActionFromQueue();
                return;
            }

            //Stop GoTo
            StopGoToActionImmediately(transform.position, true);
            SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);  //Reset GoTo if a new action is added while it was stopping
        }

        //------------------------
        SetActiveAction(newAction);
        activeActionInteraction.activePlayerAction = PlayerActions.GoingTo;
        activeActionInteraction.activeGoToActionStep = GoToActionSteps.Start;

        //Deactive NavMesh control
        playerProperties.SetNavMeshAgentState(Player_Properties.AgentState.Disabled);

        //Set Starting directions.. Important for transition into anim states
        float startingFlatDirection = ToolsObject.GetFlatFacingAngle(this.transform, goToMarker.goToTransform.position);
        // Measured from the transform, not the navmesh pivot, and sent to the animator before any
        // trigger fires below.
        animController.anim.SetFloat("flatDirection", startingFlatDirection);

        //Begin Copy BlockActorAction
        if (isActorStartingBlockActorAction)
        {
            BeginBlockActorActions(newAction, newAction.selectedObject);
        }

        //-------- SIDE STEP ALIGN --------
        if (distanceToNewDestination <= maxSideStepDistance)
        {
            // Determine if GoTarget is an actor, and if its sitting (if NOT we need to look at him)
            if (newAction.selectedObject.tag == "Character")
            {
                Player_Properties targetActorProperties = newAction.selectedObject.GetComponent<Player_Properties>();
                Player_Interactions targetActorInteractions = newAction.selectedObject.GetComponent<Player_Interactions>();
                float faceRotationAngle = 0;
                if (targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
                {
                    // Need to Match actors rotation if is Sitting
                    Transform targetChairPivotGoToTF = targetActorInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(newAction.selectedObject).goToActorPivot;
                    // A seated target is approached at its chair's go-to pivot, matching that
                    // pivot's rotation rather than looking at the actor.
                    goToMarker.goToTransform.rotation = targetChairPivotGoToTF.rotation;
                    faceRotationAngle = ToolsObject.GetFlatAlignAngle(playerProperties.actorNavMeshPivotPosRef, targetChairPivotGoToTF);
                    targetRotation = targetChairPivotGoToTF.rotation;
                }
                else
                {
                    // SideStepAlign is happening; if the target character is NOT sitting, we need to rotate actor to face him.
                    Vector3 lookAtTargetPos = ToolsObject.GetLookAtTargetStaticPos(this.transform, newAction.selectedObject);
                    // The marker starts from the actor's own rotation and targetRotation adds the
                    // angle toward the target, so after the side step the actor faces the standing
                    // actor.
                    goToMarker.goToTransform.rotation = playerProperties.actorNavMeshPivotPosRef.rotation;
                    faceRotationAngle = ToolsObject.GetFlatFacingAngle(goToMarker.goToTransform, lookAtTargetPos);
                    targetRotation = goToMarker.goToTransform.rotation * Quaternion.AngleAxis(faceRotationAngle, Vector3.up);
                }
                animController.anim.SetFloat("turnDirection", faceRotationAngle);

                //Check to see if he is locked in action
                if (currentLockedActor != null)
                {
                    // The locked actor mirrors the move with the _IsLocked variant and the same
                    // turn angle, so both animate together.
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn_LockActor;
                    animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);
                    Player_Interactions targetActorInteraction = currentLockedActor.GetComponent<Player_Interactions>();
                    targetActorInteraction.animController.anim.SetFloat("turnDirection", faceRotationAngle);
                    targetActorInteraction.activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn_IsLocked;
                }
                else // Do regular GoTo if he's Idle
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn;
                    animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);
                }
            }
            else
            { //-- target is NOT an actor.. 

                // Locked cuffing??   Must be before the below condition: if (didBlockActorStart)
                if ((newAction.goToParentAction.actionName == ActionID.HandcuffAction) && currentLockedActor != null)
                {
                    // Handcuffing a locked actor aligns the marker with the selected object's
                    // rotation. This branch sits above the normal rotation handling so it takes
                    // precedence.
                    goToMarker.goToTransform.rotation = newAction.selectedObject.rotation;
                    float faceRotationAngle = ToolsObject.GetFlatFacingAngle(playerProperties.actorNavMeshPivotPosRef.forward, goToMarker.goToTransform.forward);
                    animController.anim.SetFloat("turnDirection", faceRotationAngle);

                    activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn_LockActor;
                    animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, goToMarker.goToTransform.rotation, 0);
                    Player_Interactions targetActorInteraction = currentLockedActor.GetComponent<Player_Interactions>();
                    targetActorInteraction.animController.anim.SetFloat("turnDirection", faceRotationAngle);
                    targetActorInteraction.activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn_IsLocked;
                    Debug.Log("GoToAction(): Doing the Handcuff TurnAndSideStep turn!");
                }
                else
                {
                    // Doing a normal target rotation
                    float faceRotationAngle = 0;
                    if (goToMarker.rotationIsValid)
                    {
                        targetRotation = goToMarker.goToTransform.rotation;
                        faceRotationAngle = ToolsObject.GetFlatFacingAngle(playerProperties.actorNavMeshPivotPosRef.forward, goToMarker.goToTransform.forward);
                        animController.anim.SetFloat("turnDirection", faceRotationAngle);

                    }
                    else //Defining the rotation hasn't occured yet, so do it Automatically-------
                    {
                        // No rotation defined yet, so the marker takes the actor's rotation turned
                        // toward the marker position. The actor then arrives facing the way it
                        // walked.
                        faceRotationAngle = ToolsObject.GetFlatFacingAngle(playerProperties.actorNavMeshPivotPosRef, goToMarker.goToTransform.position);
                        animController.anim.SetFloat("turnDirection", faceRotationAngle);   //SetFloatAnim

                        //Set Y rotation on actor and projection
                        goToMarker.goToTransform.rotation = playerProperties.actorNavMeshPivotPosRef.rotation;
                        goToMarker.goToTransform.Rotate(new Vector3(0, faceRotationAngle, 0), Space.World);
                        targetRotation = goToMarker.goToTransform.rotation;
                    }

                    //Important: When player is really close to it, we need to fade out the SideStep into ThisSpot BUT not do a SideStep (only the facing TurnOnSpot)
                    if (distanceToNewDestination < 0.15f && faceRotationAngle != 0)
                    {
                        if (currentLockedActor != null)
                        {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.GoToTurnOnSpot_LockActor;
                            animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);
                            Player_Interactions targetActorInteraction = currentLockedActor.GetComponent<Player_Interactions>();
                            targetActorInteraction.animController.anim.SetFloat("turnDirection", faceRotationAngle);
                            targetActorInteraction.activeActionInteraction.activeActionAnim = PlayerActionAnims.GoToTurnOnSpot_IsLocked;
                        }
                        else
                        {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.GoToTurnOnSpot;
                            animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);
                        }
                    }
                    else //Must be above the SideStepLock condition, so that he can rotate on the spot sometimes
                    {
                        if (currentLockedActor != null)
                        {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn_LockActor;
                            animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);
                            currentLockedActor.GetComponent<Player_Interactions>().activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn_IsLocked;
                        }
                        else
                        {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn;
                            animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);
                        }
                    }
                }
            }
        }
        else
        { //-------- TURN AND WALK ALIGN --------

            //Get target pos, Blend NavMesh destination with curved end
            float turnWalkMinRadius = 0.5f;
            if (distanceToNewDestination <= 1.5f)
            {
                // Within 1.5 units the radius becomes half the distance, e.g. 1.2 gives 0.6 and
                // 0.8 gives 0.4. Beyond 1.5 it stays at 0.5.
                turnWalkMinRadius = distanceToNewDestination * 0.5f;
            }

            //Default start
            float curveCheckDistance = 0;
            // Walks the path corners while the summed length stays within the radius. A corner
            // whose angle is below 160 inside that radius becomes the turn point instead, using
            // the straight distance from the pivot.
            for (int i = 1; i < currentPath.corners.Length; i++) //0 will be the player's current position
            {
                //Ignore if distance to corner is valid to produce a turn
                curveCheckDistance = curveCheckDistance + Vector3.Distance(currentPath.corners[i - 1], currentPath.corners[i]);
                // Once the summed path length passes the radius, later corners are ignored and the
                // default radius is kept.
                if (curveCheckDistance > turnWalkMinRadius) break; //at valid position, don't adjust to corner

                //If corner is valid within the self imposed distance circle
                if (i - 1 >= 0 && i + 1 <= currentPath.corners.Length - 1 && ToolsObject.GetAngleBetween3Points(currentPath.corners[i - 1], currentPath.corners[i], currentPath.corners[i + 1]) < 160)
                {
                    //Valid corner point, sw
                    turnWalkMinRadius = Vector3.Distance(playerProperties.actorNavMeshPivotPosRef.position, currentPath.corners[i]);
                    break;
                }
            }
            // The point this far along the path is the turn-to-walk match target. For a short path
            // it is a point before the destination, not the destination itself.
            Vector3 turnWalkPos = ToolsActors.GetNavMeshPathPositionAtSelectedDistance(currentPath, turnWalkMinRadius);
            Debug.DrawLine(turnWalkPos, new Vector3(turnWalkPos.x, 3, turnWalkPos.z), Color.red, 5);

            //Get facing direction and rotation
            float flatFacingAngle = ToolsObject.GetFlatFacingAngle(playerProperties.actorNavMeshPivotPosRef, turnWalkPos);
            // Target rotation is the pivot's current rotation turned about world up by the signed
            // facing angle.
            targetRotation = playerProperties.actorNavMeshPivotPosRef.rotation * Quaternion.AngleAxis(flatFacingAngle, Vector3.up);
            animController.anim.SetFloat("Direction", flatFacingAngle);
            if (currentLockedActor != null)
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.TurnToWalk_LockActor;
                animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, turnWalkPos, targetRotation, 0);
                Player_Interactions targetActorInteraction = currentLockedActor.GetComponent<Player_Interactions>();
                targetActorInteraction.activeActionInteraction.activeActionAnim = PlayerActionAnims.TurnToWalk_IsLocked;
                targetActorInteraction.animController.anim.SetFloat("Direction", flatFacingAngle);
            }
            else
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.TurnToWalk;
                // Only the unlocked turn-to-walk passes the facing angle to the match target. The
                // locked variant passes 0.
                animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, turnWalkPos, targetRotation, flatFacingAngle);
            }
        }

        //Immediate anim change - Not if we are doing a time control.. We can do this only if normal time is being used.
        if (Time.timeScale <= 1)
        {
            // Under time scale above 1 no trigger is fired here. At normal time the locked actor
            // is marked GoingToLocked and Interrupted before both animators are triggered.
            if (currentLockedActor != null)
            {
                Player_Interactions targetActorInteraction = currentLockedActor.GetComponent<Player_Interactions>();
                targetActorInteraction.animController.anim.SetFloat("flatDirection", startingFlatDirection);
                targetActorInteraction.activeActionInteraction.activePlayerAction = PlayerActions.GoingToLocked;
                targetActorInteraction.animController.actionAnimState = ActionAnimationState.Interrupted;
                targetActorInteraction.animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);   //Important, since Not all actors Will be affected by this types trigger -targetActorInteraction interruptActions
            }
            animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
        }
    }

    // ~~~~~~~~~~~~~~~~ PROCESS GOTO REACTION ~~~~~~~~~~~~~~~~
    private void GoToUpdate()
    {
        // In Start, per-frame path checks run only during a turn-to-walk. Side-step and
        // turn-on-spot starts are not checked here.
        switch (activeActionInteraction.activeGoToActionStep)
        {
            case GoToActionSteps.Start:
                //Don't InitializeGoToAction again until you are back to Idle state
                if (activeActionInteraction.activeActionAnim == PlayerActionAnims.TurnToWalk || activeActionInteraction.activeActionAnim == PlayerActionAnims.TurnToWalk_IsLocked || activeActionInteraction.activeActionAnim == PlayerActionAnims.TurnToWalk_LockActor)
                {
                    GoToActionUpdate();
                }
                break;

            case GoToActionSteps.MoveAgent:
                GoToActionUpdate();
                break;

            case GoToActionSteps.EndGoTo:
                EndGoToUpdate();
                break;
        }
    }

    //Set path for agent
    public void SetAgentPath(Vector3 selectedDestination)
    {
        // The agent is set to Moving before the position check, and the snap happens before the
        // path is calculated, so the path starts from a valid navmesh point.
        playerProperties.SetNavMeshAgentState(Player_Properties.AgentState.Moving);

        //Snap to navmesh if not already
        if (!ToolsActors.IsAgentOnNavMesh(playerProperties.actorAgent.gameObject))
        {
            ToolsActors.SnapActorToPoint(this.transform, ToolsActors.GetClosestValidNavMeshPos(transform.position), true);
            Debug.LogError("SetAgentPath(" + this.transform.name + "): ERROR Agent is NOT in the Navmesh, snapping him to closest valid position!");
        }

        //Set Agent Path
        NavMeshPath agentNavMeshPath = new NavMeshPath();
        NavMesh.CalculatePath(playerProperties.actorNavMeshPivotPosRef.position, selectedDestination, areaMask: NavMesh.AllAreas, agentNavMeshPath);   //-1 or NavMesh.AllAreas

        // A partial path is only logged and is still given to the agent, so the actor walks as far
        // as the navmesh reaches.
        if (agentNavMeshPath.status == NavMeshPathStatus.PathPartial)
        {
            Debug.LogError("SetAgentPath(" + this.transform.name + "): ERROR CalculatePath: PathPartial!");
        }

        playerProperties.actorAgent.SetPath(agentNavMeshPath);

        //Update agent driven mode if neccassary
        animController.UpdateControlMode();
    }

    //Set path for agent
    public void ResetAgentPath()
    {
        playerProperties.actorAgent.ResetPath();

        //Update agent driven mode if neccassary
        animController.UpdateControlMode();
    }

    //Busy Destination re-calculations:  Sit busy destination, basic avoidance for container objects, and doors, etc @ busy behaviours
    private bool GoToReactionToBusyObjects(PlayerAction selectedGoToAction, Transform selectedObject, float currentRemainingDistance)
    {
        // Returns true when the caller must stop handling this GoTo. Only targets tagged "Object"
        // are checked. Anything else returns false.
        bool breakFromGoTo = false;
        if (selectedObject.tag == "Object")
        {
            //Check if this object is force taken away from "this.transform"
            Obj_Properties_Class selectedObjectProperties = selectedObject.GetComponent<Obj_Properties_Class>();
            if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp)
            {
                if (selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI || selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorHand ||
                    (selectedObjectProperties.pickUpProperties.pickUpActionUser != null && selectedObjectProperties.pickUpProperties.pickUpActionUser != this.transform))
                {
                    // Cancelled only when the object is held or used by someone else and its
                    // parent container is not this actor.
                    if (selectedObjectProperties.pickUpProperties.objParentContainer != this.transform)
                    {
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "GoToReactionToBusyObjects() Cancelled GoTo with PickUp object " + selectedObject.name + "  since " + selectedObjectProperties.pickUpProperties.objParentContainer.name + " picked the object first.");

                        //Cancel activeAction
                        if (selectedGoToAction.isActive)
                        {
                            StopGoToActionImmediately(this.transform.position, true);
                            breakFromGoTo = true;
                        }
                        else
                        {
                            RemoveFirstActionFromQueue();
                            breakFromGoTo = true;
                        }
                    }
                }
            }

            // When close to destination intercept a possible busy destination, from actors or stationary objects, update GoTo
            if (currentRemainingDistance < 1f)
            {
                // Check door path exception
                bool isDoorInPath = false;
                if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Door)
                {
                    //Standard force relack of target.. only Door Opening or Closing exception so far!
                    if (selectedObjectProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Opening || selectedObjectProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closing)
                    {
                        // A door that is opening or closing counts as blocking the path.
                        isDoorInPath = true;
                    }

                    //Check if another actor (not Player) is doing a GoToAction to UseDoorAction based on current door!
                    if (!isDoorInPath && this.transform == manager.actorPlayer)
                    {
                        // Only the player yields at doors. Another actor target-matching a UseDoor
                        // GoTo to this same door and within 0.7 units of its marker blocks the
                        // player.
                        foreach (Transform actor in manager.allActiveSceneActors)
                        {
                            //Check if any OTHER character are doing a USE DOOR GoTo into current door
                            if (actor != this.transform)
                            {
                                Player_Interactions targetInteractions = actor.GetComponent<Player_Interactions>();
                                if (targetInteractions.activeAction.actionName == ActionID.GoToAction && targetInteractions.activeAction.goToParentAction.actionName == ActionID.UseDoorAction && targetInteractions.animController.currentControlMode == AnimController.ControlMode.TargetMatching)
                                {
                                    //Is current door part of the path he is already going to?.. If true, don't allow Player's path intercept..
                                    if (targetInteractions.activeAction.selectedObject == selectedObject)
                                    {
                                        if (Vector3.Distance(actor.GetComponent<Player_Properties>().actorNavMeshPivotPosRef.position, targetInteractions.goToMarker.goToTransform.position) < 0.7f)
                                        {
                                            isDoorInPath = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Check for intercepting char actors position, very close to action pos set!
                Transform selectedTargetActorAtPos = ToolsActors.FindActorsAtSelectedPos(this.transform, manager.allActiveSceneActors, goToMarker.goToTransform.position);

                //@check for closest actor if it's a door
                if (this.transform == manager.actorPlayer && selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Door && selectedTargetActorAtPos != null)
                {
                    Player_Properties otherActorProperties = selectedTargetActorAtPos.GetComponent<Player_Properties>();
                    float distance1 = Vector3.Distance(playerProperties.actorNavMeshPivotPosRef.position, selectedObjectProperties.doorProperties.rootPivot.position);
                    float distance2 = Vector3.Distance(otherActorProperties.actorNavMeshPivotPosRef.position, selectedObjectProperties.doorProperties.rootPivot.position);
                    // In the same hotspot, an actor farther from the door pivot than the player is
                    // ignored, so the player keeps the spot.
                    if (otherActorProperties.currentHotspot.location == playerProperties.currentHotspot.location)
                    {
                        if (distance1 < distance2)
                        {
                            selectedTargetActorAtPos = null;
                        }
                    }
                }

                //Re-route destination to selected actors BUT object as well
                if ((goToMarker.isInvalid || selectedTargetActorAtPos != null) || isDoorInPath)
                {
                    //Check if object is sit and new sitting destination
                    if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Sit)
                    {
                        //Update new sit destination
                        SetGoToMarkerForSelectedTarget(selectedGoToAction, selectedGoToAction.selectedObject);

                        //If overshot and marker is invalid
                        if (goToMarker.isInvalid)
                        {
                            //Cleanup object destination if it overshot moving past object. The other actions can resolve themself, 'this.transform' can'tt
                            if (Time.timeScale > 1)
                                ToolsActors.SnapActorToSelectedDistanceFromPathDestination(this.transform, 1);

                            // The marker is still invalid after re-setting, so the sit target is
                            // handled as busy and this GoTo ends.
                            ReactToBusySitObject(selectedObject);
                            breakFromGoTo = true;
                        }
                        else
                        {
                            //Set correct destination and update sit busy destination
                            if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.MoveAgent && Time.timeScale <= 1)
                            {
                                // Only in MoveAgent at normal time is the agent driving, so only
                                // then is its path replaced.
                                SetAgentPath(goToMarker.goToTransform.position);
                            }
                        }
                    }
                    else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp && (selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container || selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface) ||
                             selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Container || selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Static || selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.DropSurface)
                    {
                        //Update new  destination
                        SetGoToMarkerForSelectedTarget(selectedGoToAction, selectedGoToAction.selectedObject);

                        //If overshot and marker is invalid
                        if (goToMarker.isInvalid)
                        {
                            //Cleanup object destination if it overshot moving past object. The other actions can resolve themself, 'this.transform' can'tt
                            if (Time.timeScale > 1)
                                ToolsActors.SnapActorToSelectedDistanceFromPathDestination(this.transform, 1);

                            // The marker is still invalid after re-setting, so the busy static
                            // object is handled as blocked and this GoTo ends.
                            ReactToBusyStaticObject(selectedGoToAction, selectedObject);
                            breakFromGoTo = true;
                        }
                        else
                        {
                            //Set correct destination and update sit busy destination
                            if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.MoveAgent && Time.timeScale <= 1)
                            {
                                SetAgentPath(goToMarker.goToTransform.position);
                            }
                            Debug.Log("GoToReactionToBusyObjects(" + selectedGoToAction.selectedObject + ") Updated GoTo destination");
                        }
                    }
                    else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Door || selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock)
                    {
                        //Stop dead in its tracks on the spot.. STOP LISTENING TO ANIM!

                        //Fall back onto the special wait anim to wait for door without animation the directly overshoots!
                        if (Time.timeScale > 1)
                            ToolsActors.SnapActorToSelectedDistanceFromPathDestination(this.transform, 1);

                        // Only a queued GoTo is removed here. The door wait is queued in either
                        // case.
                        if (!selectedGoToAction.isActive)
                        {
                            RemoveFirstActionFromQueue();
                        }

                        Transform selectedWaitpoint = selectedObject;
                        if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock)
                        {
                            // A bolt lock waits at its parent door.
                            selectedWaitpoint = selectedObjectProperties.boltLockProperties.parentDoorProperties.transform;
                        }
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitForDoorAction, selectedWaitpoint, ActionAddType.Start);
                        breakFromGoTo = true;
                    }
                }
            }
        }
        return breakFromGoTo;
    }

    // Update GoToAction 
    private void GoToActionUpdate()
    {
        //Important! Must calculate while walking!
        NavMeshPath agentNavMeshPath = new NavMeshPath();

        //If we are not using agent driven
        if (Time.timeScale > 1)
        {
            // Under fast-forward the path is recalculated from the pivot every frame.
            NavMesh.CalculatePath(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position, areaMask: NavMesh.AllAreas, agentNavMeshPath);
        }
        else if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.Start)
        {
            // In Start the agent is disabled, so its path is not used.
            NavMesh.CalculatePath(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position, areaMask: NavMesh.AllAreas, agentNavMeshPath);
        }
        else if (playerProperties.actorAgent.enabled)
        {
            // While the agent drives, its current path is used as is.
            agentNavMeshPath = playerProperties.actorAgent.path;
        }
        else
        {
            Debug.Log("Agent disabled!");
            NavMesh.CalculatePath(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position, areaMask: NavMesh.AllAreas, agentNavMeshPath);
        }

        //Get Path distance
        float newRemainingPathDistance;
        if (Time.timeScale > 1)
        {
            // Subtracts the distance covered this frame, e.g. speed 2 and deltaTime 0.05 take 0.1
            // off. The check then anticipates the snap applied below.
            float rayOffset = Time.deltaTime * playerProperties.actorAgent.speed;
            newRemainingPathDistance = ToolsActors.GetNavMeshPathLength(agentNavMeshPath) - rayOffset;
        }
        else
        {
            // At normal time the remaining distance comes from a field kept elsewhere in this
            // class.
            newRemainingPathDistance = remainingPathDistanceToGoToTransform;  //The controls this
        }


        //Is actor too close to closed locked door?
        if (GoToReactionToDoorsInPath(activeAction, agentNavMeshPath))
        {
            return;
        }
        if (GoToReactionToBusyObjects(activeAction, activeAction.selectedObject, newRemainingPathDistance))
        {
            return;
        }
        if (GoToReactionToActorsInPath(activeAction, agentNavMeshPath))
        {
            return;
        }

        // ---- GoToActor ACTION!!!! ----
        if (activeAction.selectedObject.tag == "Character")
        {
            //If Destination is at current TalkingTarget -> else if  Block target actor
            if (globalActions[0].actionName == ActionID.TalkToAction)
            {
                if (TalkToReactionToBusyActor(globalActions[0]))
                {
                    // A busy talk-to target ends the GoTo on the spot.
                    StopGoToActionImmediately(this.transform.position, true);
                    return;
                }
            }

            //Recalculate final target actor position if the target becomes busy AND use it until actor is blocked
            if (!hasTargetActorFinalPos)
            {
                Player_Properties targetActorProperties = activeAction.selectedObject.GetComponent<Player_Properties>();
                Player_Interactions targetActorInteractions = activeAction.selectedObject.GetComponent<Player_Interactions>();
                // The target position is recomputed while the target moves or when its state
                // differs from the last one seen. The cached state limits recomputes for a
                // stationary target.
                if (targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.Moving ||
                    targetActorProperties.currentPlayerState != currentGoToActorPlayerState)
                {
                    currentGoToActorPlayerState = targetActorProperties.currentPlayerState;

                    goToMarker.goToTransform.position = GetSelectedActorGoToPos(activeAction, activeAction.selectedObject, newRemainingPathDistance, false);

                    //Update destination
                    if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.MoveAgent && Time.timeScale <= 1)
                    {
                        SetAgentPath(goToMarker.goToTransform.position);
                    }
                }

                //Stop and confront the target actor, then finish first action in queu and continue with remaining actions if allowed
                float distanceBlockActor = ToolsActors.GetBlockActorMinDistance(playerProperties.currentActorContent.actor, activeAction, activeAction.selectedObject);
                // The actor has reached blocking distance. The final position and rotation are
                // latched below.
                if (newRemainingPathDistance <= distanceBlockActor)
                {
                    if (activeAction.goToParentAction.actionName == ActionID.GoToWaypointAction)
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.GoTo, "GoToActionUpdate() towards " + activeAction.selectedObject.name + " at distance (" + newRemainingPathDistance + "m) and at blockActorMinDistance(" + distanceBlockActor + "m) so SetGoToMarkerManualPos() BUT don't BeginBlockActorActions() since parent action is GoToWaypointAction().");
                    else
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.GoTo, "GoToActionUpdate() towards " + activeAction.selectedObject.name + " at distance (" + newRemainingPathDistance + "m) and at blockActorMinDistance(" + distanceBlockActor + "m) so SetGoToMarkerManualPos() and BeginBlockActorActions().");

                    //Clean up MOVING movement
                    if (Time.timeScale > 1) ToolsActors.SnapActorToSelectedDistanceFromPathDestination(this.transform, distanceBlockActor);

                    //Redefine target position, based on current distance to target actor, and selected stopping distance
                    goToMarker.goToTransform.position = GetSelectedActorGoToPos(activeAction, activeAction.selectedObject, newRemainingPathDistance, true);

                    //Update destination
                    if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.MoveAgent && Time.timeScale <= 1)
                    {
                        SetAgentPath(goToMarker.goToTransform.position);
                    }

                    //Lock target TARGET into copy talk action!
                    if (activeAction.goToParentAction.actionName != ActionID.GoToWaypointAction && currentBlockActionsActor == null)  //Don't BeginBlockActorActions if its the GoToWaypoint parent action
                    {
                        //Check to see if actor isn't in a Evade action where we MUST cancel this action
                        if (ToolsActors.CanTargetActorBeInterrupted(transform, activeAction.selectedObject, false))
                        {
                            BeginBlockActorActions(activeAction, activeAction.selectedObject);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitForActorAction, activeAction.selectedObject, ActionAddType.Start);
                            CancelActiveAction();
                            return;
                        }
                    }

                    //Get TRUE pos and rotation, redefine distance Accuracy
                    if (targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
                    {
                        Transform targetChairPivotGoToTF = targetActorInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(activeAction.selectedObject).goToActorPivot;
                        goToMarker.goToTransform.rotation = targetChairPivotGoToTF.rotation;
                    }
                    else
                    {
                        Vector3 targetStaticPos = ToolsObject.GetLookAtTargetStaticPos(this.transform, activeAction.selectedObject);
                        goToMarker.goToTransform.LookAt(targetStaticPos);
                    }
                    // Once set, the target position is never recomputed for this GoTo.
                    goToMarker.rotationIsValid = true;
                    hasTargetActorFinalPos = true;
                }
            }
        }

        //.... Handle "stopping at distance" for any possible GoToAction & Actor combo.  KEEP ME UNDER THE ACTOR CHECKS!
        if (activeActionInteraction.activeGoToActionStep == GoToActionSteps.MoveAgent)
        {
            //Stop walking if close to GoTo destination
            if (newRemainingPathDistance <= 0.5f)
            {
                // StopWalk is only reached in MoveAgent and within 0.5 units of the marker.
                StopWalk(newRemainingPathDistance);
            }
            else
            {
                //Distance re-calc when active and timeSck
                if (Time.timeScale > 1) ToolsActors.SnapActorToSelectedDistanceFromPathDestination(this.transform, newRemainingPathDistance);
            }
        }
    }
    // ~~~~~~~~~~~~~~~~~~~ GO TO ACTION ~~~~~~~~~~~~~~~~~
}
