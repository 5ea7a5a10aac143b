using System;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine.UI;
using FMODUnity;

public partial class Player_Interactions : MonoBehaviour {

    #region GoToAction
    void StopWalk(float remainingDistance)
    {
        activeActionInteraction.activeGoToActionStep = GoToActionSteps.StoppingAgent;

        if (playerProperties.actorAgent.hasPath)
        {
            if (!goToMarker.rotationIsValid)
            {
                Quaternion rotation = Quaternion.LookRotation(goToMarker.goToTransform.position - transform.position);
                goToMarker.goToTransform.rotation = rotation;
                goToMarker.rotationIsValid = true;
            }
        }

        // Use saved goToMarker.goToTransform rotation to calculate turn direction during the StopWalk secuence.
        //Whenever there is no manual rotation defined for the actor at the moment of issuing the stop event,
        //we get the player transform current orientation.
        targetRotation = transform.rotation;  // Default Player Transform.Rotation
        float turnDirection = 0;
        if (goToMarker.rotationIsValid) {
            turnDirection = ToolsObject.GetFlatAlignAngle(playerProperties.actorNavMeshPivotPosRef, goToMarker.goToTransform);
            targetRotation = goToMarker.goToTransform.rotation;   // Override TargetRotation with saved goToMarker.goToTransform rotation
        }

        float flatDirection = ToolsObject.GetFlatFacingAngle(transform, goToMarker.goToTransform.position);
        
        //Any side facing orientations triggers a side stepping motion. Forward and back have their own motion.
        if ((flatDirection > 45) || (flatDirection < -45))
        {
            animController.anim.SetFloat("flatDirection", flatDirection);  //This value has to be passed to the TURN BLENDTREE. The anim references it to play the correct tunr anim
            animController.anim.SetFloat("turnDirection", turnDirection);  //This value has to be passed to the TURN BLENDTREE. The anim references it to play the correct tunr anim
            
            if (currentLockedActor != null) {   //Locked Player Character Stop Walk Action
                activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn_LockActor;
                animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);
                Player_Interactions currentLockedActorInteractions = currentLockedActor.GetComponent<Player_Interactions>();
                currentLockedActorInteractions.animController.anim.SetFloat("flatDirection", flatDirection);  //This value has to be passed to the TURN BLENDTREE. The anim references it to play the correct tunr anim
                currentLockedActorInteractions.animController.anim.SetFloat("turnDirection", turnDirection);  //This value has to be passed to the TURN BLENDTREE. The anim references it to play the correct tunr anim
                currentLockedActorInteractions.activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn_IsLocked;
            }
            else {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.SideStepAndTurn;
                animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);
            }
        }
        else //If the player or the actor has his back towards the goToMarker.goToTransform position and it is not near enough to the side, than side step is to be used.  Then the stop to back will be used.
        {
            animController.anim.SetFloat("turnDirection", turnDirection);  //This value has to be passed to the TURN BLENDTREE. The anim references it to play the correct tunr anim

            if (currentLockedActor != null) {   //Locked Player Character Stop Walk Action
                activeActionInteraction.activeActionAnim = PlayerActionAnims.StopWalk_LockActor;
                animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);
                Player_Interactions currentLockedActorInteractions = currentLockedActor.GetComponent<Player_Interactions>();
                currentLockedActorInteractions.animController.anim.SetFloat("turnDirection", turnDirection);  //This value has to be passed to the TURN BLENDTREE. The anim references it to play the correct tunr anim
                currentLockedActorInteractions.activeActionInteraction.activeActionAnim = PlayerActionAnims.StopWalk_IsLocked;
            } 
            else {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.StopWalk;
                animController.animMatchTarget.RequestMatchTarget(activeActionInteraction, goToMarker.goToTransform.position, targetRotation, 0);

            }
        }
        if (playerProperties.actorAgent.hasPath) {
            ResetAgentPath();
        }
        if (Time.timeScale <= 1){
            if (currentLockedActor != null) {
                Player_Interactions currentLockedActorInteractions = currentLockedActor.GetComponent<Player_Interactions>();
                currentLockedActorInteractions.animController.actionAnimState = ActionAnimationState.Interrupted;
                currentLockedActorInteractions.animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
            } 
            animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
        }
    }
    public void EndGoToAction()
    {
        playerProperties.DefineActorHotspot();
        if ((activeAction.selectedObject.tag == "Character" && activeAction.goToParentAction.actionName != ActionID.GoToWaypointAction && currentBlockActionsActor != activeAction.selectedObject)
            || AtTalkToTargetDestinationException(activeAction.selectedObject, activeAction)) {
            //Using the GoTo Marker (we don't wanna overlap the actors)
            StopGoToActionImmediately(transform.position);
        }
        else {
            //Using the GoTo Marker (we don't wanna overlap the actors)
            StopGoToActionImmediately(goToMarker.goToTransform.position);
        }
    }
    void StopGoToActionImmediately(Vector3 selectedStopPosition, bool forceReturnToIdle = false)
    {
        //variables
        animController.agentIsStuckOnActorWhileMoving = false;
        animController.anim.SetFloat("remainingDistance", 0);
        Vector3 stopPos = new Vector3(selectedStopPosition.x, 0, selectedStopPosition.z);

        //update goToMarker.goToTransform
        goToMarker.goToTransform.position = stopPos; // I'm not using the actor pivot here but I am later when I force the actor into a particular spot. I also need the goToMarker to contain the Y for the quaternion lerp rotate where the y will be at 0.
        goToMarker.goToTransform.rotation = playerProperties.actorNavMeshPivotPosRef.rotation;

        //remove GoTo Match Target
        if (animController.anim.isMatchingTarget || (animController.animMatchTarget.matchTargetRequest != null && animController.animMatchTarget.matchTargetRequest.activeMatchTargetRequest)) {
            animController.animMatchTarget.EndMatchTargetRequest(false);
        }

        //stop navMeshAgent
        if (playerProperties.actorAgent.enabled) {
            playerProperties.actorAgent.velocity = Vector3.zero;
            if (playerProperties.actorAgent.isOnNavMesh) {
                playerProperties.actorAgent.isStopped = true;
                ResetAgentPath();
            }
        }
        playerProperties.SetNavMeshAgentState(Player_Properties.AgentState.Obstacle);

        //end action
        activeActionInteraction.activeGoToActionStep = GoToActionSteps.EndGoTo;

        transform.position = stopPos;
        playerProperties.DefineActorHotspot();

        //Snap Idle Anim.  Always check paremeters forceReturnToIdle and Time.timeScale to try and see if look idle to ignore an occasional bug when fast forwarding when it can be prone to ignoring this code.
        if (forceReturnToIdle || Time.timeScale > 1){

            ReturnToIdleStates targetIdleState = ReturnToIdleStates.Main_Idle;
            if (currentLockedActor != null) {
                targetIdleState = ReturnToIdleStates.Lock_Idle;
                Player_Interactions currentLockedActorInteractions = currentLockedActor.GetComponent<Player_Interactions>();
                currentLockedActorInteractions.animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.IsLocked_Idle);
                currentLockedActorInteractions.inForcedCrossFadeToIdle = true;
            }
            animController.SetAnimatorToForcedTargetIdleState(targetIdleState);
            inForcedCrossFadeToIdle = true;
            ResetGoToVariables();
        }
        currentDoorBeingDodged = null;
    }
    /// <summary>
    /// Do nothin' but wait for Animator's CrossFade to IdleAnim
    /// </summary>
    void EndGoToUpdate()
    {
        if (animController.IsEndActionAnimIdleState() || (Time.timeScale > 1)) {
            if (currentLockedActor != null) {
                currentLockedActor.GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction = PlayerActions.Idle;
            }
            ResetGoToVariables();
        }
    }
    void ResetGoToVariables()
    {
        hasTargetActorFinalPos = false;
        remainingPathDistanceToGoToTransform = 0;
        EndActiveAction();
    }

    #region Stop going messing with a target action animation
    /// <summary>
    /// Interrupt the go to action and force the return to idle.
    /// </summary>
    void StopGoToAction(PlayerAction newAction)
    {
        if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo) {
            SetActiveAction(newAction);
            activeActionInteraction.activePlayerAction = PlayerActions.StoppingGoTo;
            StopGoToActionImmediately(transform.position, true);
        }
        else {
            RemoveFirstActionFromQueue();
        }
    }
    /// <summary>
    /// Check if the stop go to action anim as ended.
    /// </summary>
    void StopGoToActionUpdate()
    {  
        if (animController.IsEndActionAnimIdleState()) {
            EndActiveAction();
        }
    }
    #endregion
    #endregion


#region Get GoTo Marker Info for go to action
    bool AtTalkToTargetDestinationException(Transform selectedActor, PlayerAction selectedAction)
    {
        bool atTalkToDestination = false;
        if ((selectedAction.actionName == ActionID.TalkToAction && selectedAction.secondaryObject == null) || 
            (selectedAction.goToParentAction.actionName == ActionID.TalkToAction && selectedAction.goToParentAction.secondaryObject == null)) 
        {
            if (playerProperties.actorsInSight.Contains(selectedActor))
            {
                Player_Properties selectedActorPlayerProperties = selectedActor.GetComponent<Player_Properties>();
                Player_Interactions selectedActorPlayerInteractions = selectedActor.GetComponent<Player_Interactions>();
                actorDialog currentDialog = null;
                if (selectedAction.actionName == ActionID.TalkToAction) {
                    currentDialog = selectedAction.selectedDialog;
                }
                else {
                    currentDialog = selectedAction.goToParentAction.selectedDialog;
                }
                float distance = ToolsActors.GetNavMeshPathDistanceBetweenPos(playerProperties.actorNavMeshPivotPosRef.position, selectedActorPlayerProperties.actorNavMeshPivotPosRef.position);
                bool dialogHasOwnerAnim = ToolsDialog.DoesDialogHaveOwnerAnimation(currentDialog, manager.clonedAllScriptsList, manager.clonedAllDialogList, manager.knowledgeManager.allActorKnowledge);
                bool thereIsSameParentTable = false;

                if (selectedActorPlayerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown 
                    && selectedActorPlayerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownTable
                    && playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown 
                    && playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownTable 
                    && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.parentTable == selectedActorPlayerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.parentTable) {

                    thereIsSameParentTable = true;
                }

                if (currentDialog == manager.dialogManager.endOfPregnancyTalk & thereIsSameParentTable)
                    dialogHasOwnerAnim = false;

                if (!dialogHasOwnerAnim && !GetOnTheKneesToTalk(selectedActor, currentDialog) &&
                   ((distance < ToolsActors.maximumDistanceForDialog
                        && playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && playerProperties.currentHotspot.location == selectedActorPlayerProperties.currentHotspot.location
                    || (selectedActorPlayerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown && playerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown)
                    || (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor))
                    || thereIsSameParentTable
                    || (ToolsScenes.activeSceneType == SceneType.Apartment
                        && (selectedActorPlayerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && selectedActorPlayerInteractions.currentSitObject == manager.apartmentManager.objCouch.transform)
                        && playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && currentSitObject == manager.apartmentManager.objCouch.transform))) {
                    atTalkToDestination = true;
                }
            }
        }
        return atTalkToDestination;
    }
    void SetGoToMarkerForSelectedTarget(PlayerAction selectedAction, Transform selectedObject)
    {
        string goToMarkerSetInfo;
        goToMarker.Reset();
        //Log
        goToMarkerSetInfo = "SetGoToMarker() for " + selectedObject.name + "[" + selectedObject.tag + "]";
        if (selectedObject.tag == "Object") {
            Obj_Properties_Class currentObjectProperties = selectedObject.GetComponent<Obj_Properties_Class>();
            goToMarkerSetInfo = goToMarkerSetInfo + " [" + currentObjectProperties.objectClass.ToString();
            if (currentObjectProperties.usableType != Obj_Properties_Class.usableTypeList.None)
                goToMarkerSetInfo = goToMarkerSetInfo + " - " + currentObjectProperties.usableType.ToString();
            goToMarkerSetInfo = goToMarkerSetInfo + "]";
        }
        goToMarkerSetInfo = goToMarkerSetInfo + ". ";

        #region Check tag and assign destination/rotation
        if (selectedObject.tag == "Object") {
            goToMarkerSetInfo = goToMarkerSetInfo + SetGoToMarkerForObject(selectedAction, selectedObject);
        }
        else if (selectedObject.tag == "Character") {
            goToMarkerSetInfo = goToMarkerSetInfo + SetGoToMarkerForActor(selectedAction, selectedObject);
        }
        else if (selectedObject.tag == "Floor") {
            goToMarkerSetInfo = goToMarkerSetInfo + SetGoToMarkerForFloor(selectedAction);
        }
        else
        {
            goToMarker.goToTransform.position = selectedObject.position;
            if (selectedObject.tag == "Trigger" || selectedObject.tag == "FloorTrigger") {
                goToMarker.goToTransform.rotation = selectedObject.rotation;
                goToMarker.rotationIsValid = true;  //assume that since a trigger was chosen it must have a rotation value
            }
            if (Vector3.Distance(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position) < .05d)
                goToMarker.atDestination = true;
        }

        //avoid Y values even if 0.003
        if (goToMarker.goToTransform.position.y > .0001f) {
            Debug.LogError("SetGoToMarkerForSelectedTarget(" + selectedObject.name + "): End position Y is NOT zero! (" + goToMarker.goToTransform.position.y + ")");
        }
        goToMarker.goToTransform.position = new Vector3(goToMarker.goToTransform.position.x, 0, goToMarker.goToTransform.position.z);
        double distanceToDestination = Vector3.Distance(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position);
        if (playerProperties.actorNavMeshPivotPosRef.position == goToMarker.goToTransform.position)
            distanceToDestination = 0;

        if(distanceToDestination > 0.05000000074505806f)
            distanceToDestination = ToolsActors.GetNavMeshPathDistanceBetweenPos(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position);
        
        //When we still can't find the a good destination, we force the atDestination exception (like we do for the trigger type)
        if (!(goToMarker.isInvalid || goToMarker.atDestination) && selectedObject.tag != "Character" && distanceToDestination <= playerProperties.actorAgent.stoppingDistance) {
            goToMarker.atDestination = true;
            goToMarkerSetInfo = goToMarkerSetInfo + " At destination!";
        }
        goToMarkerSetInfo = goToMarkerSetInfo + " (distanceToDestination: " + distanceToDestination.ToString("f2") + ")";

        
        if (distanceToDestination == 999)
        {
            string actorName = transform.name;
            string location = playerProperties.currentHotspot.location.ToString();
            string actorNavMeshPivotPos = playerProperties.actorNavMeshPivotPosRef.position.ToString("F4");
            Utilities.LogError("SetGoToMarker(" + selectedAction.selectedObject + "):  distance to destination is INVALID! - " + actorName + " is currently in the " + location + " at position: " + actorNavMeshPivotPos);
        }
        if (goToMarker.isInvalid) {
            goToMarkerSetInfo = goToMarkerSetInfo + "No reachable PIVOT (set as isInvalid).";
        }
        else {
            if (transform == manager.actorPlayer && goToMarker.atDestination && activeActionInteraction.activePlayerAction == PlayerActions.GoingTo && selectedAction.actionName != activeAction.actionName) {//exception to correct actors overlap bug when the player is going to another action's destination
                //Using the Pivot
                StopGoToActionImmediately(playerProperties.actorNavMeshPivotPosRef.position, true);
            }
            goToMarker.targetAction = selectedAction;
        }
        #endregion

        #region Log nearestObjectDestination
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.GoTo, goToMarkerSetInfo);
        #endregion
    }
    private string SetGoToMarkerForObject(PlayerAction selectedAction, Transform selectedObject)
    {
        string goToMarkerSetInfo = "";
        if (selectedObject.tag == "Object" && selectedObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.PickUp
            && selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer != null   //PickUpActions Exceptions
            && (selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer == transform  //if inside my hands (at 99% of the time this means that actor is holding the cell phone or the phone case)
                || (currentSitObject != null && selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer == currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.parentTable) // if the container is a parent table, so we don't get destination zero
                || (currentPlayerIdle == PlayerActionIdles.SearchingActor && selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer == currentPlayerIdleObject)    //if we are searching we don't need to use the actor triggers since they could be far apart.
                || (currentPlayerIdle == PlayerActionIdles.UsingContainer && selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer == currentPlayerIdleObject)  //If actor is already using the container, then don't go to it again.
                || selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.RemovedFromWorld)) {  // if removed from world, you shouldn't be able to find it.
            goToMarker.atDestination = true;
            goToMarkerSetInfo = goToMarkerSetInfo + "Already at object (Pick Up exception).";
        }
        else if (currentSitObject != null && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table //SittingAtTable Exception
            && (currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.parentTable == selectedObject || selectedObject == playerProperties.currentHotspot.hotspotWindow.transform)) { //the parent is the table, to causing the bug when picking up the mug
            goToMarker.atDestination = true;
            goToMarkerSetInfo = goToMarkerSetInfo + "Already at object (sitting at table exception).";
        }
        else if (selectedObject.tag == "Object"   //SittingAtCouch Exception //the parent is the table, to causing the bug when picking up the mug
            && ToolsScenes.activeSceneType == SceneType.Apartment
            && currentSitObject != null && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Couch
            && currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerLeftSide"
            && ((selectedAction.actionName == ActionID.PickUpObjectAction && selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer == manager.apartmentManager.objCoffeeTable.transform)
                || ((selectedAction.actionName == ActionID.DropObjectAction || selectedAction.actionName == ActionID.CombineObjectsAction) && selectedObject == manager.apartmentManager.objCoffeeTable.transform))) {
            goToMarker.atDestination = true;
            goToMarkerSetInfo = goToMarkerSetInfo + "Already at object (Sitting at couch (left seat) and selecting coffee table exception).";
        }
        else if (currentPlayerIdle == PlayerActionIdles.UsingContainer && selectedObject == currentPlayerIdleObject) {
            goToMarker.atDestination = true;
            goToMarkerSetInfo = goToMarkerSetInfo + "Already at object (container that I'm already using!).";
        }
        else {//go to selectedObject normally.  Either Actor or Object

            Obj_Properties_Class selectedObjectProperties = selectedObject.GetComponent<Obj_Properties_Class>();
            if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Door) {
                float doorTriggerEntryDist = ToolsActors.GetNavMeshPathDistanceBetweenPos(playerProperties.actorNavMeshPivotPosRef.position, selectedObjectProperties.doorProperties.triggerEntry.position);
                float doorTriggerExitDist = ToolsActors.GetNavMeshPathDistanceBetweenPos(playerProperties.actorNavMeshPivotPosRef.position, selectedObjectProperties.doorProperties.triggerExit.position);
                Transform doorClosestTrigger = null;
                if (doorTriggerEntryDist < doorTriggerExitDist) {  //getting closest trigger
                    doorClosestTrigger = selectedObjectProperties.doorProperties.triggerEntry;
                }
                else {
                    doorClosestTrigger = selectedObjectProperties.doorProperties.triggerExit;
                }
                //go to destination
                goToMarker.goToTransform.position = doorClosestTrigger.position;
                goToMarker.goToTransform.rotation = doorClosestTrigger.rotation;
                goToMarker.rotationIsValid = true;
                goToMarker.selectedObjectTrigger = doorClosestTrigger;
                goToMarkerSetInfo = goToMarkerSetInfo + "Going to closestTrigger " + doorClosestTrigger.name + " (rotation is valid).";
            }
            else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp) {

                if (selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorHand
                    || selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorBody) { //GO To child trigger destination
                    Transform objectParentActor = selectedObject.root;
                    goToMarker.goToTransform.position = GetSelectedActorGoToPos(selectedAction, objectParentActor, true);
                    if (selectedAction.actionName == ActionID.GoToAction) {
                        if (selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorBody
                            || selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorHand) {
                            goToMarkerSetInfo = goToMarkerSetInfo + "Object in " + selectedObjectProperties.pickUpProperties.objParentContainer.name + " Bone, so updating currentAction.selectedObject to be that bone.";
                            Debug.LogWarning("GetObjectFlatDestination(" + transform.name + ") Going to " + selectedAction.selectedObject.name + " in " + selectedObjectProperties.pickUpProperties.objParentContainer.name + " Bone, so updating currentAction.selectedObject");
                            selectedAction.selectedObject = selectedObjectProperties.pickUpProperties.objParentContainer;
                        }
                    }
                    goToMarkerSetInfo = goToMarkerSetInfo + "Going to parent of type " + selectedObjectProperties.pickUpProperties.currentParentType.ToString() + ".";
                }
                else if (selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI) {  //the selected object is in the Actor's UI, so it should be ignored.
                    goToMarker.isInvalid = true;
                    goToMarkerSetInfo = goToMarkerSetInfo + "ERROR: Going to pick up object that is in ActorUI! (parent is " + selectedObjectProperties.pickUpProperties.objParentContainer.name + ").";

                }
                else if (selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Floor) { //GO To selected floor hit destination. created for the dropping the diary page action, where the selected floor can be farther than the stored list of positions. In any way, go to here if the pick up object is on the floor.
                    List<Vector3> closestFloorPosList = ToolsActors.GetActorClosestValidFloorPositions(transform, selectedObject.position);
                    goToMarker.goToTransform.position = ToolsActors.GetClosestPathFromList(playerProperties.actorAgent, closestFloorPosList);
                    goToMarkerSetInfo = goToMarkerSetInfo + "Going to floor so updated GoToMarker position to match floor destination.";
                }
                else if (selectedObjectProperties.pickUpProperties.objParentContainer != null) {//if the parent is defined, then get the closest goto pivot
                    Transform selectedObjectClosestStaticAvailableGoToPivot = ToolsObject.GetObjectClosestAvailableStaticGoToPivot(transform, selectedObjectProperties.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>());
                    if (selectedObjectClosestStaticAvailableGoToPivot == null)
                        goToMarker.isInvalid = true;
                    else {//go to available pivot and look(rotate) towards target
                        goToMarker.goToTransform.position = selectedObjectClosestStaticAvailableGoToPivot.position;
                        //avoid rotation per pickup type.
                        if (selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container) {
                            goToMarker.goToTransform.rotation = selectedObjectClosestStaticAvailableGoToPivot.rotation;
                        }
                        else if (selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface) {
                            Vector3 searchPosition = selectedObjectProperties.pickUpProperties.objParentSlot.position;
                            searchPosition = new Vector3(searchPosition.x, 0, searchPosition.z);
                            goToMarker.goToTransform.LookAt(searchPosition);
                        }
                        goToMarker.rotationIsValid = true;
                        goToMarker.selectedObjectTrigger = selectedObjectClosestStaticAvailableGoToPivot;
                        goToMarkerSetInfo = goToMarkerSetInfo + "Found available pivot (rotation is valid).";

                    }
                }
                else
                    Debug.LogError("GetObjectFlatDestination(" + selectedObject.name + ")ERROR: Was expecting object to have a objParentContainer but it doesn't!");

            }
            else { //if it isn't none of the tags i need to use parental pivots, then simply go to it 
                if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Static
                    && selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Switch
                    && !selectedObjectProperties.switchProperties.isBroken    //if it's a Switch
                    && (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle || playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving)
                    && playerProperties.LineOfSight(selectedObject)
                    && (Vector3.Distance(playerProperties.actorNavMeshPivotPosRef.position, new Vector3(selectedObject.position.x, 0, selectedObject.position.z)) < 0.7
                    && Vector3.Distance(playerProperties.actorNavMeshPivotPosRef.position, new Vector3(selectedObject.position.x, 0, selectedObject.position.z)) > 0.2))
                {
                    Transform selectedObjectClosestStaticAvailableGoToPivot = ToolsObject.GetObjectClosestAvailableStaticGoToPivot(transform, selectedObjectProperties);
                    if (selectedObjectClosestStaticAvailableGoToPivot == null) {
                        Vector3 searchPosition = selectedObject.position;
                        searchPosition = new Vector3(searchPosition.x, 0, searchPosition.z);
                        goToMarker.goToTransform.LookAt(searchPosition);
                    }
                    else {
                        goToMarker.goToTransform.rotation = selectedObjectClosestStaticAvailableGoToPivot.rotation;
                    }
                    goToMarker.rotationIsValid = true;
                    goToMarkerSetInfo = goToMarkerSetInfo + "Found available pivot (rotation is valid).";
                }
                else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Sit) {
                    //go to the closest available pivot and look(rotate) towards target
                    Obj_Properties_Class.sitPivotProperties closestAvailableGoToPivotProperties = selectedObjectProperties.GetClosestAvailableSitPivotProperties(transform);
                    if (closestAvailableGoToPivotProperties == null)
                        goToMarker.isInvalid = true;
                    else {
                        if ((selectedAction.actionName == ActionID.CombineObjectsAction) || (selectedAction.actionName == ActionID.GoToAction && selectedAction.goToParentAction.actionName == ActionID.CombineObjectsAction)) {
                            goToMarker.goToTransform.position = closestAvailableGoToPivotProperties.goToActorPivot.position;
                            goToMarker.goToTransform.rotation = closestAvailableGoToPivotProperties.goToActorPivot.rotation;
                            goToMarker.selectedObjectTrigger = closestAvailableGoToPivotProperties.goToActorPivot;
                        }
                        else {
                            goToMarker.goToTransform.position = closestAvailableGoToPivotProperties.objPivot.position;
                            goToMarker.goToTransform.rotation = closestAvailableGoToPivotProperties.objPivot.rotation;
                            goToMarker.selectedObjectTrigger = closestAvailableGoToPivotProperties.objPivot;
                        }
                        goToMarker.rotationIsValid = true;
                        goToMarkerSetInfo = goToMarkerSetInfo + "Found available pivot (rotation is valid).";
                    }
                }
                else {
                    Transform selectedObjectClosestStaticAvailableGoToPivot = ToolsObject.GetObjectClosestAvailableStaticGoToPivot(transform, selectedObjectProperties);
                    if (selectedObjectClosestStaticAvailableGoToPivot == null) {
                        goToMarker.goToTransform.position = selectedObjectProperties.basicProperties.staticPivotList[0].position;  //just make sure we have a reference in case ActorFollowWaypoints is supposedly not executing this function but hasAccessToThis is true, in which case we arbitrarily use position zero 
                        goToMarker.isInvalid = true;
                    }
                    else {
                        goToMarker.goToTransform.position = selectedObjectClosestStaticAvailableGoToPivot.position;
                        if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.DropSurface && selectedAction.goToParentAction.actionName == ActionID.DropObjectAction && selectedAction.goToParentAction.selectedPosition != Vector3.zero) {
                            Vector3 searchPosition = selectedAction.goToParentAction.selectedPosition;
                            searchPosition = new Vector3(searchPosition.x, 0, searchPosition.z);
                            goToMarker.goToTransform.LookAt(searchPosition);
                        }
                        else {
                            goToMarker.goToTransform.rotation = selectedObjectClosestStaticAvailableGoToPivot.rotation;
                        }
                        goToMarker.rotationIsValid = true;
                        goToMarker.selectedObjectTrigger = selectedObjectClosestStaticAvailableGoToPivot;

                        goToMarkerSetInfo = goToMarkerSetInfo + "Found available pivot (rotation is valid).";
                    }
                }
            }
        }

        return goToMarkerSetInfo;
    }
    private string SetGoToMarkerForActor(PlayerAction selectedAction, Transform selectedActor)
    {
        string goToMarkerSetInfo = "";
        if (selectedActor == manager.actorCopWife) {
            goToMarker.goToTransform.position = transform.position;
            goToMarker.atDestination = true;
        }
        else if (selectedActor == transform) {  //if selected the same actor as the current one.
            goToMarker.atDestination = true;
            goToMarkerSetInfo = goToMarkerSetInfo + "Already at object (going to self).";
        }
        else if (ToolsScenes.activeSceneType == SceneType.Apartment
            && (selectedAction.actionName == ActionID.BeatUpAction || selectedAction.actionName == ActionID.SuffocateActorAction || selectedAction.actionName == ActionID.LockActorAction)
            && transform == manager.actorCop && selectedActor == manager.actorPlayer && ToolsActors.IsActorAtSelectedTransform(manager.actorPlayer, manager.apartmentManager.doorCloset.doorProperties.triggerEntry.position) &&
            ToolsActors.IsActorAtSelectedTransform(manager.actorCop, manager.apartmentManager.doorCloset.doorProperties.triggerExit.position) && manager.apartmentManager.doorCloset.doorProperties.doorState != Obj_Properties_Class.DoorState.Closed) {
            goToMarker.atDestination = true;
            goToMarkerSetInfo = goToMarkerSetInfo + "Player in Closet and Cop at Closet Door. (" + selectedAction.actionName.ToString() + ").";
        }
        else {
            goToMarker.goToTransform.position = GetSelectedActorGoToPos(selectedAction, selectedActor, true);  //bug that asserts that the goTo pos became zero
            float distance = ToolsActors.GetNavMeshPathDistanceBetweenPos(playerProperties.actorNavMeshPivotPosRef.position, goToMarker.goToTransform.position);
            distance = (Mathf.Round(distance * 100f) / 100f);


            if ((selectedAction.actionName == ActionID.GoToWaypointAction || (selectedAction.goToParentAction.actionName == ActionID.GoToWaypointAction))
                && ((distance <= playerProperties.actorAgent.stoppingDistance) || (selectedActor == currentLockedActor && distance == 0.5f))) {
                goToMarker.atDestination = true;
            }
            else if ((selectedAction.actionName == ActionID.GoToWaypointAction || (selectedAction.goToParentAction.actionName == ActionID.GoToWaypointAction)) // if i'm going to pass by waypoint character whose in a dialog where the player can't interact with
                && (selectedAction.selectedObject.GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction == PlayerActions.InDialog || selectedAction.selectedObject.GetComponent<Player_Interactions>().currentLockedActor != null)
                && distance <= 1) {
                goToMarker.atDestination = true;
            }
            else if (AtTalkToTargetDestinationException(selectedActor, selectedAction) || (distance <= playerProperties.actorAgent.stoppingDistance) || (selectedActor == currentLockedActor && distance == 0.3f)) {
                if (selectedActor == currentBlockActionsActor) {
                    goToMarker.atDestination = true;
                    if (selectedActor == currentBlockActionsActor) {
                        goToMarkerSetInfo = goToMarkerSetInfo + "At destination (selected actor is the currentBlockActionsActor).";
                    }
                    else {
                        goToMarkerSetInfo = goToMarkerSetInfo + "At destination (TalkTo Exception).";
                    }
                }
            }
        }
        return goToMarkerSetInfo;
    }
    #endregion
}
