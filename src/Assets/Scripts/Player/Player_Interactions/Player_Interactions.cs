/*
 * Handles stopping, cancelling and re-queuing an actor's actions, plus two interaction helpers for
 * drinking water and saying a dialog's intro line. CancelActiveAction is the central teardown. It
 * undoes the running action through CancelActivePlayerAction, stops any idle task immediately, and
 * releases conversations, locks, blocks and the camera. It finishes with ResetPlayerActionIdle and
 * EndActiveAction. StopAllActions, ClearActionQueue and QueueActiveAction wrap it with changes to
 * the globalActions queue. Their order matters because CancelActiveAction and its helpers read
 * globalActions[0] to choose how to clean up.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class Player_Interactions : MonoBehaviour {

    /// <summary>
    /// Empties the mug before checking pills. Knowledge is granted only when the drinker is the
    /// wife. The drugged state is set whenever the mug held sleeping pills, whichever actor drinks.
    /// </summary>
    private void DrinkGlassOfWater(Transform selectedObject, PlayerActions activePlayerAction){

        Obj_Properties_Class objProperties = selectedObject.GetComponent<Obj_Properties_Class>();

        objProperties.UpdateMugContentState(Obj_Properties_Class.mugVariablesClass.mugStates.Empty);

        if (transform == manager.actorWife){
            manager.knowledgeInteractions.GetKnowledge(manager.storyWife.drankGlassOfWater);
        }

        // Drinking pilled water flags the drinker as being drugged. The mug's pill flag is then
        // cleared, so this mug only delivers that dose once.
        if (objProperties.mugVariables.hasSleepingPills){
            playerProperties.isGettingDrugged.state = true;

            objProperties.UpdateMugPillsState(false);
        }
    }

    /// <summary>
    /// Shows the line an actor says on opening or rejoining a dialog, taken from the dialog's
    /// active script. Nothing is shown when neither branch of the condition holds.
    /// </summary>
    void SayDefaultDialogIntroLine(actorDialog selectedDialog){

        Script selectedIntroScript = ToolsDialog.GetDialogActiveScript(selectedDialog, manager.clonedAllScriptsList);

        // Two cases pass. At position 0, the script needs at least two steps and step 1 must be a
        // text line spoken by this actor. Past position 0, the current step only has to be a text
        // line.
        if (selectedIntroScript.scriptPosition == 0 && selectedIntroScript.scriptStepsList.Count >= 2 && selectedIntroScript.scriptStepsList[1].stepType == StepType.TextLine && selectedIntroScript.scriptStepsList[1].stepActor == playerProperties.actor
            || selectedIntroScript.scriptPosition != 0 && selectedIntroScript.scriptStepsList[selectedIntroScript.scriptPosition].stepType == StepType.TextLine){

            // This default line, with its parent script set, is used only if the actor is none of
            // Player, Wife or Cop in the resume branches. Every other path replaces it.
            DialogLine dialogLine = new DialogLine();
                       dialogLine.SetParentScript(selectedIntroScript);

            // At position 0 the real first scripted line (step index 1) is spoken. Past position 0
            // the actor says a generic resume line instead.
            if (selectedIntroScript.scriptPosition == 0){

                dialogLine = dialogInteractions.CustomScriptStepTextLineUpdate(selectedIntroScript, 1);

            } else if (selectedIntroScript.scriptStepsList[1].stepActor == playerProperties.actor){

                if (playerProperties.actor == Manager.Actors.Player){
                    dialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.resumeDialogOwner_Player);
                } else if (playerProperties.actor == Manager.Actors.Wife){
                    dialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.resumeDialogOwner_Wife);
                } else if (playerProperties.actor == Manager.Actors.Cop){
                    dialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.resumeDialogOwner_Cop);
                }
            } else {

                if (playerProperties.actor == Manager.Actors.Player){
                    dialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.resumeDialogJoiner_Player);
                } else if (playerProperties.actor == Manager.Actors.Wife){
                    dialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.resumeDialogJoiner_Wife);
                } else if (playerProperties.actor == Manager.Actors.Cop){
                    dialogLine = ToolsDialog.GetDialogLineFromID(ActorLineID.resumeDialogJoiner_Cop);
                }
            }

            bool applyChildScaleToDialogBubbles = false;

            // Records the chosen line on the debug dialog timeline before it is shown, so the
            // timeline includes resume lines as well as scripted ones.
            manager.guiDebug.AddDialogLineToDialogTimeline(dialogLine);

            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "SayDefaultIntroLine() Dialog: " + selectedDialog.dialogName + " [" + selectedIntroScript.scriptTitle + "] TextLine- \"" + dialogLine.GetActiveLanguageLineFromGamePrefs() + "\"");

            // Displays the line as a single-line bubble anchored to the head bone. The resulting
            // line is kept as activeIntroDialogLine so dialog code can tell the intro line apart
            // from later ones.
            dialogInteractions.activeDisplayDialogLine = manager.dialogDisplay.CreateDisplayDialogLine(dialogLine, TextDisplayType.SingleLine, playerProperties.boneHead, applyChildScaleToDialogBubbles);
            dialogInteractions.activeIntroDialogLine = dialogInteractions.activeDisplayDialogLine.dialogLine;
        } 
    }

    /// <summary>
    /// Stops everything the actor is doing, and the path depends on whether an idle task is
    /// running.
    /// </summary>
    public void StopAllActions(){

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "StopAllActions() - globalActions.Clear() AND CancelCurrentAction ()" + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));

        // With no idle task, CancelActiveAction runs while the queue is still filled, so its
        // block-actor check can still see globalActions[0]. The queue is cleared afterwards.
        if (currentPlayerIdle == PlayerActionIdles.Idle){
            CancelActiveAction();
            ClearGlobalActions();
        } else if (currentPlayerIdle != PlayerActionIdles.Idle){
            ClearGlobalActions();
            CancelActivePlayerActionIdle(IdleTaskCancelType.LineUp);
        }
    }

    /// <summary>
    /// Interrupts the current animation so the actor drops back to its idle. It does nothing when
    /// the next queued action is anything other than a wait or waypoint move.
    /// </summary>
    public void ForceReturnToCurrentIdle(){

        // For example, if globalActions[0] is a PickUp action, the method returns and the queued
        // action takes over. If it is a WaitAction, or the queue is empty, execution continues.
        if (globalActions.Count > 0 && (globalActions[0].actionName != ActionID.WaitAction && globalActions[0].actionName != ActionID.GoToWaypointAction))
            return;

        // When the actor is already fully idle, only the on-phone idle states (standing, chair,
        // couch left/right, table) are interrupted. Any other idle animation is left playing.
        if (activeActionInteraction.activePlayerAction == PlayerActions.Idle && currentPlayerIdle == PlayerActionIdles.Idle){

            int currentAnimator = animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash;
            if (currentAnimator != manager.animationManager.idleOnPhoneState && currentAnimator != manager.animationManager.sitChairIdleOnPhoneState && currentAnimator != manager.animationManager.sitCouchLeftIdleOnPhoneState 
                && currentAnimator != manager.animationManager.sitCouchRightIdleOnPhoneState && currentAnimator != manager.animationManager.sitIdleTableOnPhoneState){
                return;
            }     
        }

        // Marking the action animation as Interrupted is the only effect of this method.
        animController.actionAnimState = ActionAnimationState.Interrupted;
    }

    /// <summary>
    /// Fully tears down the running action. Every branch ends with ResetPlayerActionIdle and
    /// EndActiveAction, which run last so all the cleanup above can still read activeAction and
    /// activeActionInteraction.
    /// </summary>
    public void CancelActiveAction(){

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, " - CancelActiveAction() " + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));
    
        // Only real actions are logged as cancelled. Moving, aligning and idle are skipped because
        // they are transitional.
        if(activeActionInteraction.activePlayerAction != PlayerActions.GoingTo && activeActionInteraction.activePlayerAction != PlayerActions.AligningToTarget && activeActionInteraction.activePlayerAction != PlayerActions.Idle){
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Cancelled " + activeActionInteraction.activePlayerAction + " action. " + ToolsObject.GetActionDescription(activeAction, activeActionInteraction, ToolsObject.ActionDescriptionType.WithVarName));
        }

        // Ends a pending match-target request with false before the animator triggers are reset,
        // so the root motion target does not keep pulling the actor.
        if (animController.animMatchTarget.matchTargetRequest.activeMatchTargetRequest){
            animController.animMatchTarget.EndMatchTargetRequest(false);
        }       

        // Clears pending action triggers so a trigger set for the cancelled action cannot start an
        // animation afterwards.
        animController.anim.ResetTrigger("doAction");
        animController.anim.ResetTrigger("doActionTorso");

        animController.ResetAnimIdleStateCheck();

        // Per-action scratch fields are reset here, before the action-specific cancel, so no state
        // from this action carries into the next one.
        currentDropObject = null;
        playerProperties.cantInterruptAction.state = false;
        faceEachOtherComplete = false;
        currentDoorBeingDodged = null;

        // The action-specific undo runs before the idle task is cancelled. The idle cancel uses
        // Immediate because the whole action is being torn down now, not lined up as a new queued
        // step.
        CancelActivePlayerAction();
        CancelActivePlayerActionIdle(IdleTaskCancelType.Immediate);

        // Exits the dialog only when this actor is the first dialog actor of an animation
        // conversation, so the conversation is closed once from its lead actor.
        if (currentConversation != null && currentConversation.dialogActors != null && currentConversation.dialogActors.Count > 0 && currentConversation.dialogActors[0] == transform && currentConversation.isAnimationConversation){
            dialogInteractions.ExitDialog();
        }

        // If this actor holds another actor locked, the lock is stopped. If instead this actor is
        // locked by a parent, the parent is cancelled too, unless the parent is in
        // FacingEachOther.
        if (currentLockedActor != null){
            StopLockActorAction(true);
        } else if (currentLockParent != null && currentLockParent.GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction != PlayerActions.FacingEachOther){
            currentLockParent.GetComponent<Player_Interactions>().CancelActiveAction();
        }

        if (currentBlockActionsActor != null){

            // doPlaceInventory is false only when four things hold together. The action is not
            // lock or handcuff, the queue is not empty, there is no blocker, and the next queued
            // action (or its goTo parent) targets the blocked actor as selected or secondary
            // object.
            bool doPlaceInventory = true;
            if (activeAction.actionName != ActionID.LockActorAction && activeAction.actionName != ActionID.HandcuffAction && globalActions.Count > 0 && currentBlockActionsBlocker == null){

                PlayerAction globalAction = globalActions[0];
                PlayerActionParent goToParent = globalActions[0].goToParentAction;

                // For example, if the next queued action's secondaryObject is
                // currentBlockActionsActor, EndBlockActorActions(false) runs. If the next action
                // targets a table instead, it gets true.
                if (globalAction.selectedObject == currentBlockActionsActor || globalAction.secondaryObject == currentBlockActionsActor
                    || (goToParent != null && (goToParent.selectedObject == currentBlockActionsActor || goToParent.secondaryObject == currentBlockActionsActor))){
                    doPlaceInventory = false;
                }
            }
            EndBlockActorActions(doPlaceInventory);
        }

        // Camera reset applies only to the player actor outside cutscenes and outside
        // backToReality.
        if (transform == manager.actorPlayer && manager.timelineManager.inCutscene == false && Manager.currentSaveGame.backToReality == false){
            // By De Morgan, the main camera is kept off only when all five hold together. The
            // scene is the apartment, the player is hidden in the closet, the story is
            // WaitInClosetStory, the story is not restarting, and the closet camera is the active
            // secondary camera. Otherwise the main camera is re-enabled.
            if (ToolsScenes.activeSceneType != SceneType.Apartment || !manager.storyPlayer.hiddenInCloset.state
                || manager.actorPlayerProperties.currentActorContent.currentStory != manager.storyPlayer.WaitInClosetStory 
                || manager.storyPlayer.isRestarting.state || manager.cameraController.activeSecondaryCamRef != manager.apartmentManager.cameraCloset){

                manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
            }
        }

        ResetPlayerActionIdle();

        EndActiveAction();
    }

    /// <summary>
    /// Undoes whatever the current PlayerActions value started, such as stopping movement, stowing
    /// hand items, notifying partners or forcing an idle state. An early return here skips only the
    /// rest of this switch, not the rest of CancelActiveAction.
    /// </summary>
    void CancelActivePlayerAction(){

        switch (activeActionInteraction.activePlayerAction){
            case PlayerActions.GoingTo: 

                // Walking toward a fire-gun target may already be playing a torso intro with the
                // gun drawn. That animation is ended and the gun is stowed.
                if (activeAction.goToParentAction.actionName == ActionID.FireGunAction && animController.activeTorsoUniqueAnim != PlayerTorsoIntroActionAnims.None){
                    animController.EndTorsoUniqueAnimation();
                    playerProperties.PlaceItemInInventory();
                }

                // Passes false only when three things hold. The next queued action is a waypoint
                // move, it targets a different object than the current move, and no actor is
                // locked. All other cases pass true.
                if (globalActions.Count > 0 && globalActions[0].actionName == ActionID.GoToWaypointAction && activeAction.selectedObject != globalActions[0].selectedObject && currentLockedActor == null) {
                    StopGoToActionImmediately(transform.position, false);
                } else {
                    StopGoToActionImmediately(transform.position, true);
                }
                break;

            case PlayerActions.StandingUp: 

                // Cancelling a stand-up from the floor is logged as an error and the rest of this
                // case is skipped. Only chair-style stand-ups clear their triggers.
                if (playerProperties.activeActorFloorRef != null){
                    Utilities.LogError("CancelActivePlayerAction(" + transform.name + ") ERROR: Actor is StandingUp from FLOOR and action is being cancelled. This should never happen. If interrupted it has to play a ForceBackOnFloor!");
                    return;
                }

                if (currentSitObject != null){
                    ClearStandUpTriggers();
                }
                break;

            case PlayerActions.InDialog:

                // An active phone call is torn down in this order. A slide-out sound is played on
                // the phone's existing audio parent, the phone's user is released, the phone
                // animator flag is cleared, an idle state is forced, the phone is stowed, and the
                // reference is dropped.
                if (activePhonecallPhone != null){
                    Obj_Properties_Class phoneProperties = activePhonecallPhone.GetComponent<Obj_Properties_Class>();

                    phoneProperties.phoneVariables.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(phoneProperties.phoneVariables.audioObjectEventPath, TrackID.InventorySlideOut, phoneProperties.phoneVariables.audioInstance.parentGameObject);
                    phoneProperties.phoneVariables.currentUser = null;
                    animController.anim.SetBool("isUsingPhone", false);

                    animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);

                    playerProperties.PlaceItemInInventory();
                    activePhonecallPhone = null;
                }

                // The cop stows the held item when cancelled out of the carlaCallsCop dialog.
                if (transform == manager.actorCop && currentConversation.currentDialogInteractions.currentDialog == manager.dialogManager.carlaCallsCop){
                    playerProperties.PlaceItemInInventory();
                }

                if (activeActionInteraction.activeActionAnim == PlayerActionAnims.GetMug_DrinkWater_CouchLeft){
                    selectedDropSlot = null;
                }

                // endOfDialog is set before ExitDialog(true), so the dialog sees itself as
                // finished when it exits.
                currentConversation.currentDialogInteractions.endOfDialog = true;
                currentConversation.currentDialogInteractions.ExitDialog(true);
                break;

            case PlayerActions.SayingLine:

                // Records the world time of the interruption before the line is stopped, so code
                // reading interruptedDialogLineTimer knows when the line was cut.
                interruptedDialogLineTimer = Story_World.worldTime;

                StopSayLineAction();
                break;

            case PlayerActions.SpeedingUpTime:
                StopSpeedUpTime();
                break;

            case PlayerActions.SayingSingleThought:
                StopSaySingleThought();
                break;

            case PlayerActions.FacingEachOther:

                // Facing each other involves two actors, so the partner's action is cancelled as
                // well.
                if (activeAction.selectedObject != null){
                    activeAction.selectedObject.GetComponent<Player_Interactions>().CancelActiveAction();
                }
                break;

            // The drop slot is cleared and hand objects are returned. The object's
            // pickUpActionUser is nulled, so it is no longer marked as being picked up by this
            // actor.
            case PlayerActions.PickingObject:
                selectedDropSlot = null;
                ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(transform);
                activeAction.selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.pickUpActionUser = null;

                ForceReturnToCurrentIdle();
                break;

            case PlayerActions.DroppingObject:

                ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(transform);
                DropObjectEnd();
                ForceReturnToCurrentIdle();
                break;

            case PlayerActions.LookingAtTarget:            
            case PlayerActions.AligningToTarget:
                animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
                break;

            case PlayerActions.UsingDoor:           
                        
                  Obj_Properties_Class doorProperties = activeAction.selectedObject.GetComponent<Obj_Properties_Class>();

                  // The four locked-door animations are excluded from CancelDoorAction. Those only
                  // try the door, so just the idle return is needed.
                  if (activeActionInteraction.activeActionAnim != PlayerActionAnims.DoorLockedIn && activeActionInteraction.activeActionAnim != PlayerActionAnims.DoorLockedIn_Handcuffed
                        && activeActionInteraction.activeActionAnim != PlayerActionAnims.DoorLockedOut && activeActionInteraction.activeActionAnim != PlayerActionAnims.DoorLockedOut_Handcuffed){

                       doorProperties.doorProperties.CancelDoorAction(activeActionInteraction.activeActionAnim, doorProperties, manager.sfxInteractions);
                  }

                  ForceReturnToCurrentIdle();
                break;                

            case PlayerActions.CancelUnlockContainer: 
            case PlayerActions.UsingSwitch: 
            case PlayerActions.UsingBoltLock: 
            case PlayerActions.UsingKeyLock:

                ForceReturnToCurrentIdle();
                break;

            case PlayerActions.GenericAction:

                // Despite the variable name, this is true for any secondary object tagged Object
                // whose objectClass is PickUp.
                bool objIsDuctTape = activeAction.secondaryObject != null && activeAction.secondaryObject.tag == "Object" && activeAction.secondaryObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.PickUp;

                // Applies only to the cop's make-wife-death-accidental reactions, and only when
                // the wife has taken damage.
                if ((activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedLeft_Cop || activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedRight_Cop 
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidental_Handcuffed_Cop || activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidental_PassedOut_Cop)
                    && manager.actorWifeProperties.damage > 0){

                    // Handcuffs on the wife are cut first, then the revolver is moved from her
                    // inventory to her hand. handRightSnappedObject is nulled right after the
                    // snap.
                    if (manager.actorWifeProperties.currentHandcuffs != null){
                        manager.actorWifeProperties.currentHandcuffs.GetComponent<Obj_Properties_Class>().CutHandcuffsFromActorHands(manager.actorWifeProperties);
                    }

                    manager.actorWifeProperties.UpdateInventory(manager.apartmentManager.objRevolver.transform, Player_Properties.InventoryUpdateType.Remove);
                    ToolsActors.SnapItemToHand(manager.apartmentManager.objRevolver.transform, manager.actorWife);
                    manager.actorWifeProperties.handRightSnappedObject = null;

                    // Handcuffed_Idle is the default, which covers the Handcuffed reaction. The
                    // bed-left, bed-right and passed-out reactions each map to their own wife
                    // idle.
                    ReturnToIdleStates returnIdleType = ReturnToIdleStates.WifeDeathAccidental_Handcuffed_Idle;
                    if (activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedLeft_Cop){
                        returnIdleType = ReturnToIdleStates.WifeDeathAccidental_BedLeft_Idle;
                    } else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedRight_Cop){
                        returnIdleType = ReturnToIdleStates.WifeDeathAccidental_BedRight_Idle;
                    } else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidental_PassedOut_Cop){
                        returnIdleType = ReturnToIdleStates.WifeDeathAccidental_PassedOut_Idle;
                    }
                    manager.actorWifeInteractions.animController.SetAnimatorToForcedTargetIdleState(returnIdleType);
                    // This return skips the shared cleanup below, so the cop's hand items are not
                    // stowed and the cop's animator is not forced to idle in this branch.
                    return;

                } else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.OpenPresent_Standing || activeActionInteraction.activeActionAnim == PlayerActionAnims.OpenPresent_SitTable || activeActionInteraction.activeActionAnim == PlayerActionAnims.OpenPresent_SitTable_Grab){
                    activeAction.selectedObject.GetComponent<Obj_Properties_Class>().EndPresentAnimation(transform);
                } else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.FillMug_Drink_DropOnSurface || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_DropSideTable 
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_PickDropSideTable || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitTable_DropSurface
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.DrinkWater_SitTable_Inventory){
                    selectedDropSlot = null;
                } else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_PlayerSeeWifeBeingHandcuffed){
                    playerProperties.StopActorEmotionalState(EmotionalState.Breathing);
                }

                // Releases the pick-up reservation on the secondary object, if it is a pick-up.
                if (objIsDuctTape){
                    activeAction.secondaryObject.GetComponent<Obj_Properties_Class>().pickUpProperties.pickUpActionUser = null;
                }

                // Shared cleanup for every other GenericAction: hand items go back to inventory
                // and the animator is forced to idle.
                ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(transform);
                animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
                break;

            case PlayerActions.PlayingAudio:
                StopPlayAudioImmediately();
                break;

            case PlayerActions.UnlockContainer:
                
                ForceReturnToCurrentIdle();
                break;

            case PlayerActions.StartObservePickUpObject:

                 // Reads the idle object, not the action's selected object. A present's animation
                 // is ended only when the idle object is both Present-usable and has the Present
                 // object ID.
                 Obj_Properties_Class objectProperty = currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();
                    
                  if (objectProperty.usableType == Obj_Properties_Class.usableTypeList.Present && objectProperty.baseDescription.objectID == ObjectID.Present){
                      objectProperty.EndPresentAnimation(transform);
                  }
                break;

            case PlayerActions.Waiting:
            case PlayerActions.WaitForActor:
            case PlayerActions.GettingOnKnees:
            
                ForceReturnToCurrentIdle();
                break;

            case PlayerActions.DancingStartPartner:
            case PlayerActions.DancingStart:
            
                animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
                // The dancing partner, held as the selected object, is stopped too after this
                // actor is forced to idle.
                activeAction.selectedObject.GetComponent<Player_Interactions>().StopDancingAction();
                break;

            case PlayerActions.DescribePickUpObject:
                dialogInteractions.ExitDialog();
                break;

            case PlayerActions.IsBeingHandcuffReleased:
            
                // The releaser is cancelled in turn. Its HandcuffReleasing case then calls
                // CancelHandcuffReleased on this actor.
                if (currentBlockActionsBlocker != null){
                      currentBlockActionsBlocker.GetComponent<Player_Interactions>().CancelActiveAction();
                  }
                break;

            case PlayerActions.HandcuffReleasing:

                  // With no block actor, the actor being released is this one. Otherwise it is the
                  // block actor, whose release is cancelled first.
                  Player_Properties handcuffActorProps;
                  if (currentBlockActionsActor == null){
                      handcuffActorProps = playerProperties;
                  } else {
                      handcuffActorProps = currentBlockActionsActor.GetComponent<Player_Properties>();
                      currentBlockActionsActor.GetComponent<Player_Interactions>().CancelHandcuffReleased();
                  }

                  // This actor's animator is forced to idle only if the released actor is still
                  // handcuffed.
                  if (handcuffActorProps.isHandcuffed.state){
                      animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
                  }

                  ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(transform);
                break;

            case PlayerActions.IsLockingActor:
            
                ForceReturnToCurrentIdle();
                break;

            case PlayerActions.Handcuffing:

                  ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(transform);
                  // The handcuff target is the secondary object. It is cancelled only if it is
                  // still in IsBeingHandcuffed, which avoids cancelling an action it has already
                  // moved past.
                  Player_Interactions cancelHandcuff = activeAction.secondaryObject.GetComponent<Player_Interactions>();
                  if (cancelHandcuff.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingHandcuffed){
                      cancelHandcuff.CancelActiveAction();
                  }
                  ForceReturnToCurrentIdle();
                break;

            case PlayerActions.IsBeingHandcuffed:

                  // Applies only to the standing handcuff animations before the cuffs are on. The
                  // stand-up triggers are cleared, the player mode is recomputed, and the actor
                  // reacts to the selected object.
                  if (!playerProperties.isHandcuffed.state && (activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_WifeDefault || activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_WifeKnowsSheIsInnocent 
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_01
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_02  || activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_03 
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_04 || activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_05
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_06 || activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_Cooperates)){

                      ClearStandUpTriggers();
                      playerProperties.DefinePlayerCurrentMode();

                      ReactToInterruptedInteraction(activeAction.selectedObject);                    
                  }
                break;

            // These actions cannot be cancelled, so only a warning is logged. CancelActiveAction
            // still goes on to reset the idle and end the action.
            case PlayerActions.BeatingUpActor:
            case PlayerActions.IsBeingBeatUp:
            case PlayerActions.IsBeingStabbed:
            case PlayerActions.IsBeingElectrocuted:
            case PlayerActions.GettingShot:
            case PlayerActions.PassingOut:
            case PlayerActions.IsBeingLocked:
            case PlayerActions.FireGunSelf:
            case PlayerActions.IsBeingStabbedWife:

                Utilities.LogWarning("CancelActivePlayerAction(" + transform.name + "): Impossible to Cancel selectedAction: " + activeActionInteraction.activePlayerAction);
                break;

            case PlayerActions.KnifeAttack:

                  // Only the four self-directed knife attacks can be cancelled. The emotion line
                  // stops, the knife is stowed, and the actor returns to Main_Idle. Any other
                  // knife attack only logs a warning.
                  if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_01 || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_02
                      || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_03 || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_04){

                      playerProperties.StopActorEmotionLine();

                      ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(transform);

                      animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.Main_Idle);

                  } else {
                      Utilities.LogWarning("CancelActivePlayerAction(" + transform.name + "): Impossible to Cancel selectedAction: " + activeActionInteraction.activePlayerAction);
                  }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Immediate stops the idle task on the spot. Any other cancel type adds the matching stop or
    /// exit action to the front of the queue, so the task ends through its own animation.
    /// </summary>
    public void CancelActivePlayerActionIdle(IdleTaskCancelType selectedCancelType){

        switch (currentPlayerIdle){
            case PlayerActionIdles.UsingContainer: 

                if (selectedCancelType == IdleTaskCancelType.Immediate){

                    StopUsingContainer();
                } else {

                    // Even when not Immediate, the container is closed now if the actor is still
                    // opening it and the main camera is active. Otherwise a UseContainer Exit
                    // action is queued.
                    if (activeActionInteraction.activePlayerAction == PlayerActions.OpeningContainer 
                        && manager.cameraController.currentActiveCam == manager.cameraController.mainCam){
                        StopUsingContainer();
                    } else {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseContainerAction, currentPlayerIdleObject, PlayerActionParameter.Exit, ActionAddType.Start);
                    }
                }
                break;

            case PlayerActionIdles.ObservePickUpObject:

                // Exiting observation of the house keys completes this tutorial step, whichever
                // cancel type is used.
                if (manager.storyPlayer.inTutorialMode && !manager.apartmentManager.Tutorial_ExitObserveObject_03a.isCompleted && currentPlayerIdleObject == manager.apartmentManager.objHouseKeys.transform){
                    manager.apartmentManager.Tutorial_ExitObserveObject_03a.isCompleted = true;
                }

                if (selectedCancelType == IdleTaskCancelType.Immediate){

                    animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
                    ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(transform);
                    StopObservingPhone();
                    StopObservePickUpObjectEnd();
                } else {

                    // A present that is still being opened cannot line up a stop, so the whole
                    // action is cancelled. CancelActiveAction calls back in with Immediate, which
                    // takes the branch above.
                    if (activeActionInteraction.activePlayerAction == PlayerActions.StartObservePickUpObject && currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().usableType == Obj_Properties_Class.usableTypeList.Present && currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().baseDescription.objectID == ObjectID.Present){
                        CancelActiveAction();
                    } else {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopObservePickUpObjectAction, currentPlayerIdleObject, ActionAddType.Start);
                    }
                }
                break;

            case PlayerActionIdles.SearchingActor:  
                if (selectedCancelType == IdleTaskCancelType.Immediate){
                    StopSearchActorAction();
                } else {                   
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopSearchActorAction, ActionAddType.Start);
                }
                break;

            case PlayerActionIdles.UsingStaticObject:

                if (selectedCancelType == IdleTaskCancelType.Immediate){
                    StopUseStaticObjectAction();
                } else {                   
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopUseStaticObjectAction, ActionAddType.Start);
                }
                break;

            case PlayerActionIdles.Reading:

                if (selectedCancelType == IdleTaskCancelType.Immediate){

                    // With a blocker present, the reading end runs only when the blocker is the
                    // cop. For any other blocker, only the animator is reset.
                    if (currentBlockActionsBlocker != null){

                        animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);

                        if (currentBlockActionsBlocker == manager.actorCop){
                            StopReadingEnd();
                        }
                    } else {
                        animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
                        StopReadingEnd();
                    }
                } else {                   
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopReadingAction, currentPlayerIdleObject, ActionAddType.Start);
                }
                break;

            case PlayerActionIdles.Eating:

                if (selectedCancelType == IdleTaskCancelType.Immediate){

                    // With a blocker, the item is only stowed. Without one, StopEatingImmediately
                    // handles the full end of the meal.
                    if (currentBlockActionsBlocker != null){

                        animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
                        playerProperties.PlaceItemInInventory();
                    } else {
                        animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
                        StopEatingImmediately();
                    }

                } else {                   
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopEatMealAction, currentPlayerIdleObject, ActionAddType.Start);
                }
                break;

            default: 
                break;
        }
    }

    /// <summary>
    /// Puts a copy of the running action back at the head of the queue, so it restarts after
    /// whatever interrupted it.
    /// </summary>
    public void AddActiveActionToStart(){

        if (activeAction.actionName == ActionID.Empty){
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "AddCurrentActionToStart() No valid action, skipping this step.");
            return;
        }

        // A clone is stored, not activeAction itself, because activeAction is ended by the cancel
        // that follows in QueueActiveAction. Its active properties are reset so it starts fresh.
        PlayerAction clonedPlayerAction = new PlayerAction();
        clonedPlayerAction.CloneAndResetActiveProperties(activeAction);

        // Actions without storeIfInterrupted are dropped rather than resumed.
        if (clonedPlayerAction.storeIfInterrupted){

            globalActions.Insert(0, clonedPlayerAction);
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "AddCurrentActionToStart(TRUE)" + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));
        } else {
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "AddCurrentActionToStart(FALSE) Skipped " + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));
        }
    }

    public void ClearGlobalActions(){

        // Only for the player: if any queued action is FireGunAction, the torso animation is ended
        // and the item stowed once. The break stops this from repeating for later fire-gun
        // actions.
        if (transform == manager.actorPlayer && globalActions.Count > 0){
            foreach (PlayerAction actionProperty in globalActions) {
                if (actionProperty.actionName == ActionID.FireGunAction){
                    animController.EndTorsoUniqueAnimation();
                    playerProperties.PlaceItemInInventory();
                    break;
                }
            }
        }
        globalActions.Clear();
    }

    /// <summary>
    /// Clears before cancelling, unlike StopAllActions' idle branch. CancelActiveAction then sees
    /// an empty queue, so EndBlockActorActions gets true and a GoingTo stop passes true.
    /// </summary>
    public void ClearActionQueue(){

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "ClearActionQueue() - globalActions.Clear() AND CancelCurrentAction()" + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));

        ClearGlobalActions();
        CancelActiveAction();
    }

    /// <summary>
    /// Adds the clone before cancelling, while activeAction is still valid. The cancel then sees
    /// the clone as globalActions[0], which can make an interrupted GoingTo toward a waypoint use
    /// the same-target path.
    /// </summary>
    public void QueueActiveAction(){

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "QueueCurrentAction() - AddCurrentActionToStart() AND CancelCurrentAction()" + ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));

        AddActiveActionToStart();
        CancelActiveAction();
    }

    public void GenerateActionSequenceFromDialog(actorDialog selectedDialog, Transform targetObject){

        // Uses the sequence script list, not clonedAllScriptsList as the intro-line helper does,
        // and hands the active script on to build the actor's action sequence.
        Script selectedActiveScript = ToolsDialog.GetDialogActiveScript(selectedDialog, manager.clonedAllSequencesScriptList);
        GenerateActionSequenceFromScript(selectedDialog, selectedActiveScript, targetObject);   
    }
}
