/*
 * Runs an actor's queued interactions: sitting or lying on furniture, waiting for and starting the
 * paired bed animation, talking to other actors, and being released from a lock parent. Each
 * action method is called with the PlayerAction at the front of the queue. When the actor is at
 * its go-to marker and within ±5 degrees of it, the method performs the interaction. Otherwise it
 * pushes a prerequisite (GoTo, AlignToTarget, FaceEachOther, StandUp) to the front with
 * ActionAddType.Start and leaves its own action queued behind it. SetGoToMarkerForSelectedTarget
 * must run before goToMarker.atDestination is read, and the methods share currentSitObject,
 * activeActionInteraction, actorNavMeshPivotPosRef and currentBlockActionsActor.
 */
using UnityEngine;
using FMODUnity;

public partial class Player_Interactions : MonoBehaviour {
   #region Helper_Functions

   #endregion


   #region Task_Interactions
   /// <summary>
   /// Releases the actor from its lock parent. It detaches the transform, records whether the lock
   /// was interrupted, clears the parent, ends the active action and then sets the nav mesh agent
   /// to Obstacle.
   /// </summary>
   void StopBeingLockedActorAction(bool lockingWasInterrupted) {
      // The log line runs before currentLockParent is cleared at the next steps, because it reads
      // that parent's name.
      ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Was unlocked by " + ToolsObject.GetObjectName(currentLockParent, ToolsObject.NameType.LogLine) + " from parent " + name + ".");
      // Without this the actor would keep following the former lock parent's transform.
      transform.parent = null;
      isLockedInterrupted = lockingWasInterrupted;
      currentLockParent = null;

      EndActiveAction();

      playerProperties.SetNavMeshAgentState(Player_Properties.AgentState.Obstacle);
   }//======================================= StopBeingLockedActorAction =↑
   #endregion

   #region Sit_On_Something
   /// <summary>
   /// Chooses one outcome each time the sit action reaches the queue front. It drops the action
   /// when the actor is already on that object or is refused in the Apartment case. When arrived
   /// and aligned it sits, and when arrived but misaligned it pushes an align. The wife near the
   /// living-room waypoint gets a couch-switch reaction, and every other case pushes a GoTo.
   /// </summary>
   public void SitDownAction(PlayerAction newAction) {
      // Must come first, since every branch below reads goToMarker, which this sets for the
      // selected object.
      SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

      // The second clause refuses sitting only for the player actor in the Apartment scene after
      // ConclusionWithAaronStory has started, even if that actor isn't seated on this object.
      if ((currentSitObject != null && currentSitObject == newAction.selectedObject) || (ToolsScenes.activeSceneType == SceneType.Apartment && transform == manager.actorPlayer && manager.storyWife.ConclusionWithAaronStory.isStarted)) {
         RemoveFirstActionFromQueue();
         // Non-player actors, and a player whose active action is already SittingDown, have the
         // action dropped without any reaction.
         if (transform == manager.actorPlayer && activeActionInteraction.activePlayerAction != PlayerActions.SittingDown) { // only for player, since player often tries to sit down again while already sitting, as actions seemed to be backing up.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_ThatMakesNoSenseSet);
         }
         return;
      }//======================================= IF SIT (on different object) ENTERED TWICE (because of possible dialog) ↑
      else if (goToMarker.atDestination) {
         // The signed flat angle must lie strictly between -5 and 5. For example, 4.9 sits down,
         // while exactly 5 or -5 falls to the align branch below.
         float goToAngle = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
         if (goToAngle < 5 && goToAngle > -5) {
            // A handcuffed actor loses the action and gets a refusal reaction at the front, so
            // SetActiveAction and the seat claim never happen.
            if (playerProperties.isHandcuffed.state) {
               RemoveFirstActionFromQueue();
               ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_NotDoingThatSet, ActionAddType.Start);
               return;
            }

            // Set before SitDownInteraction, which then overwrites activeActionAnim and
            // activePlayerAction for the chosen seat type.
            SetActiveAction(newAction);

            SitDownInteraction(newAction.selectedObject);
            return;
         }//================================= ACTOR AT DESTINATION ↑
         else {// WAITING AT CORRECT ANGLE, BUT NOT ON CORRECT MARKER.
            // Aligning is pushed in front of the sit action, which stays queued and is checked
            // again once the align finishes.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
         }
      }//======================================= GO TO DESTINATION IF NOT ALREADY AT â
      else if (transform == manager.actorWife && newAction.selectedObject == manager.apartmentManager.objCouch.transform) {
         // The lookup can return null when no pivot is available, which the first condition below
         // guards before reading its name.
         Obj_Properties_Class.sitPivotProperties closestCouchPivot = manager.apartmentManager.objCouch.GetClosestAvailableSitPivotProperties(transform);
         float distanceToEnd = Vector3.Distance(transform.position, manager.apartmentManager.waypointSwitchLivingRoom.position);
         float angleToAlign = ToolsObject.GetFlatAlignAngle(playerProperties.actorNavMeshPivotPosRef, manager.apartmentManager.waypointSwitchLivingRoom);
         // All three must hold: the closest free pivot is "TriggerLeftSide", the distance to
         // waypointSwitchLivingRoom is within the agent's stoppingDistance, and the nav mesh pivot
         // faces it within ±5 degrees. For example, a stoppingDistance of 0.5, a distance of 0.4
         // and an angle of 3 take this branch.
         if (closestCouchPivot != null && closestCouchPivot.objPivot.name == "TriggerLeftSide" && distanceToEnd <= playerProperties.actorAgent.stoppingDistance && angleToAlign < 5 && angleToAlign > -5) {
            // Snaps onto the waypoint before the reaction plays. The sit action itself is not
            // removed here.
            ToolsActors.SnapActorToTransform(transform, manager.apartmentManager.waypointSwitchLivingRoom, true);
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_WifeSequence_SwitchToCouch, ActionAddType.Start);
            return;
         }
         else {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
         }
      }//========================================= IF WIFE TRYING TO SIT ON COUCH, ON THE EDGE OF AARON'S TRIGGER â
      else {
         ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
      }
   }//======================================= SIT ON SOMETHING ACTION →

   /// <summary>
   /// A null argument releases the seat: it clears the pivot's currentUser, points the nav mesh
   /// pivot reference back at the actor and forgets the seat. A new object claims its closest
   /// available pivot and disables the agent. Passing the current object again changes nothing.
   /// </summary>
   public void SetCurrentSitObject(Transform selectedSitObject) {
      if (selectedSitObject == null) {
         // Releasing reads currentSitObject's component, so it expects a seat to be set. The pivot
         // is looked up by this actor's transform, so it matches the one claimed below.
         currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).currentUser = null;
         playerProperties.actorNavMeshPivotPosRef = transform;
         currentSitObject = null;
         return;
      }
      // Selecting the same seat twice neither claims a second pivot nor switches the agent state
      // again.
      if (currentSitObject != selectedSitObject) {
         currentSitObject = selectedSitObject;
         // The pivot is chosen relative to the actor's position. Marking this transform as its
         // currentUser ties the pivot to this actor for later GetActorCurrentSitPivotProperties
         // lookups.
         Obj_Properties_Class.sitPivotProperties closestPivot = currentSitObject.GetComponent<Obj_Properties_Class>().GetClosestAvailableSitPivotProperties(transform);
         closestPivot.currentUser = transform;
         // From here on, position and angle checks that use actorNavMeshPivotPosRef, such as the
         // couch check above, measure from the seat pivot instead of the actor.
         playerProperties.actorNavMeshPivotPosRef = closestPivot.objPivot;
         playerProperties.SetNavMeshAgentState(Player_Properties.AgentState.Disabled);
      }
   }

   /// <summary>
   /// Claims the seat first, so the pivot lookups below find this actor's pivot. It then picks the
   /// animation from the seat type, the pivot side and story flags. Finally it marks the action as
   /// SittingDown and fires the base-layer trigger.
   /// </summary>
   public void SitDownInteraction(Transform sitObject) {
      SetCurrentSitObject(sitObject);
      Obj_Properties_Class currentSitObjectProperties = currentSitObject.GetComponent<Obj_Properties_Class>();
      if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Bed) {
         // Random.Range with int bounds excludes the upper bound, so targetID is one of 0, 1, 2 or
         // 3.
         animController.anim.SetInteger("targetID", UnityEngine.Random.Range(0, 4));
         // Only a pivot named "TriggerRightSide" gets the right-side variants. Every other pivot
         // name uses the left ones.
         if (currentSitObjectProperties.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide") {
            // The wife uses the pass-out variants on either side while isGettingDrugged is set.
            if (transform == manager.actorWife && playerProperties.isGettingDrugged.state) {
               activeActionInteraction.activeActionAnim = PlayerActionAnims.LayingDown_PassOut_Right;
            }
            else {
               activeActionInteraction.activeActionAnim = PlayerActionAnims.LayingDownRight;
            }
         }
         else {
            if (transform == manager.actorWife && playerProperties.isGettingDrugged.state) {
               activeActionInteraction.activeActionAnim = PlayerActionAnims.LayingDown_PassOut_Left;
            }
            else {
               activeActionInteraction.activeActionAnim = PlayerActionAnims.LayingDownLeft;
            }
         }
         ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Laying on " + ToolsObject.GetObjectName(currentSitObject, ToolsObject.NameType.LogLine));
      }//================================ IF BED →
      else if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Table) {
         ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Sitting at table on " + ToolsObject.GetObjectName(currentSitObject, ToolsObject.NameType.LogLine));
         // Compares the seat's component with objChairAaron. That chair gets a random animation
         // from the SitDownTableRight_01 set, and every other table seat uses SitDownTableLeft.
         if (currentSitObjectProperties == manager.apartmentManager.objChairAaron) {
            activeActionInteraction.activeActionAnim = ToolsActions.GetRandomAnimationFromSet(PlayerActionAnims.SitDownTableRight_01);
         }
         else {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.SitDownTableLeft;
         }
         // Only table seats are also told to play the chosen animation themselves, with this
         // actor's transform passed in.
         currentSitObjectProperties.sitProperties.PlayAnimation(activeActionInteraction.activeActionAnim, transform);
      }//================================ IF TABLE ↑
      else {
         // Sit types other than Chair and Couch keep whatever activeActionAnim already held, but
         // are still logged and marked SittingDown below.
         if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Chair) {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.SitDownChair;
         }
         else if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch) {
            // The stressed couch animation applies only to the wife while isStressedInCouch is
            // set, regardless of pivot side.
            if (transform == manager.actorWife && manager.storyWife.isStressedInCouch.state) {
               activeActionInteraction.activeActionAnim = PlayerActionAnims.SitDownCouchStressed;
            }
            else {
               activeActionInteraction.activeActionAnim = PlayerActionAnims.SitDownCouchLeft;
               // Starts from the left animation and switches to the right one only for a
               // "TriggerRightSide" pivot.
               if (currentSitObjectProperties.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide") {
                  activeActionInteraction.activeActionAnim = PlayerActionAnims.SitDownCouchRight;
               }
            }
         }
         ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Sitting on " + ToolsObject.GetObjectName(currentSitObject, ToolsObject.NameType.LogLine));
      }//================================ NOT BED or TABLE â

      activeActionInteraction.activePlayerAction = PlayerActions.SittingDown;
      animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);

   }//======================================= SitDownInteraction →

   /// <summary>
   /// For the wife heading to the bedroom chair, a free chair makes her wait on it via
   /// currrentWaitObject. A taken chair outside ReadInBedroomStory logs an error, and a taken chair
   /// inside that story does nothing. Any other actor or object clears the queue and reacts with
   /// "can't do it right now".
   /// </summary>
   void ReactToBusySitObject(Transform selectedObject) {
      // The component is only used in the non-bedroom-chair branch below.
      Obj_Properties_Class currentObj = selectedObject.GetComponent<Obj_Properties_Class>();
      if (transform == manager.actorWife && selectedObject == manager.apartmentManager.objChairBedroom.transform) {
         // When the chair is taken and the wife is in ReadInBedroomStory, neither inner branch
         // returns or queues anything, so the method ends with no change.
         if (manager.storyWife.bedroomChairTaken.state) {
            if (playerProperties.currentActorContent.currentStory != manager.storyWife.ReadInBedroomStory) {
               Utilities.LogError("ReactToBusySitObject(" + transform.name + ")  Bedroom chair is taken, but wife is NOT doing the ReadInBedroomStory, but instead " + playerProperties.currentActorContent.currentStory.title + "!");
               return;
            }
         }
         else {
            manager.storyWife.currrentWaitObject = selectedObject;
            return;
         }
      }//================================= wife going to bedroom armchair
      else {
         // A null pivot means no seat is free. A non-null pivot means a seat is free but the
         // object was still treated as busy, which is the case the second log describes.
         Obj_Properties_Class.sitPivotProperties sitPivot = currentObj.GetClosestAvailableSitPivotProperties(transform);
         // The explanatory error logs are written only for non-player actors, but the cancel and
         // reaction below apply to every actor.
         if (transform != manager.actorPlayer) {
            if (sitPivot == null) {
               Utilities.LogError(transform.name + " CANCELLED sitting on " + currentObj.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + " since all seating space is taken (and cleared action queue)!");
            }
            else {
               Utilities.LogError(transform.name + " CANCELLED sitting on " + currentObj.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + " since another actor is on the way (even if the seat is free)!");
            }
         }
         // since we can't deal with MULTIPLE actors at once, we have to cancel everything, since by time the player arrives, another actor might want the seat, and the player won't be able to.
         ClearActionQueue();

         // Added after the queue is cleared so that the clear doesn't remove it.
         ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, selectedObject, PlayerActionAnims.Reaction_CantDoItRightNowSet, ActionAddType.Start);

      }
   }//======================================= ReactToBusySitObject â
   #endregion

   #region Make_Love
   /// <summary>
   /// Follows the same approach-and-align pattern as sitting. On arrival it claims a pivot on
   /// objBed, makes the actor its own idle object and sets the MakeLoveWait animation as a
   /// SittingDown action.
   /// </summary>
   public void SitDownMakeLoveWaitAction(PlayerAction newAction) {
      SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

      if (goToMarker.atDestination) {
         float goToAngle = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
         if (goToAngle < 5 && goToAngle > -5) {
            // Always seats on objBed, whatever object was selected. The selected object only sets
            // the marker and appears in the log.
            SetCurrentSitObject(manager.apartmentManager.objBed.transform);
            currentPlayerIdleObject = transform;
            SetActiveAction(newAction);
            // Assigned after SetActiveAction, so the wait animation replaces whatever that call
            // set.
            activeActionInteraction.activeActionAnim = PlayerActionAnims.MakeLoveWait;
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Waiting to make love at " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ".");
            activeActionInteraction.activePlayerAction = PlayerActions.SittingDown;
            animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
            return;
         }//================================= ACTOR AT DESTINATION ↑
         else {// WAITING AT CORRECT ANGLE, BUT NOT ON CORRECT MARKER.
            // The wait action stays queued behind the align and is checked again afterwards.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
         }
      }//======================================= GO TO DESTINATION IF NOT ALREADY AT â
      else {
         ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
      }
   }//======================================= SitDownMakeLoveWaitAction →

   /// <summary>
   /// Proceeds only while the wife is LayingDown with detail LayingDownMakeLove and
   /// waitingToMakeLove.total is at most 3. For example, a total of 2.5 continues, while 3.1
   /// removes the action. On arrival it chooses matching player and partner animations and forces
   /// the partner into hers.
   /// </summary>
   public void SitDownMakeLoveStartAction(PlayerAction newAction) {
      SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

      if (manager.actorWifeProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown && manager.actorWifeProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownMakeLove && manager.storyWife.waitingToMakeLove.total <= 3f) {
         if (goToMarker.atDestination) {
            float goToAngle = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
            if (goToAngle < 5 && goToAngle > -5) {
               SetCurrentSitObject(manager.apartmentManager.objBed.transform);
               SetActiveAction(newAction);
               ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Started to make love with wife.");
               Transform sitObjPivot = currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).objPivot;
               PlayerActionAnims partnerAnim;
               // The bed side comes from the selected object's name: "TriggerRightSide",
               // "TriggerLeftSide", or front for any other name. Each branch sets both halves of
               // the pair, so the two animations always match.
               if (newAction.selectedObject.name == "TriggerRightSide") {
                  activeActionInteraction.activeActionAnim = PlayerActionAnims.MakeLoveStart_Player_BedRight;
                  partnerAnim = PlayerActionAnims.MakeLoveStart_Wife_BedRight;
               }
               else if (newAction.selectedObject.name == "TriggerLeftSide") {
                  activeActionInteraction.activeActionAnim = PlayerActionAnims.MakeLoveStart_Player_BedLeft;
                  partnerAnim = PlayerActionAnims.MakeLoveStart_Wife_BedLeft;
               }
               else {
                  activeActionInteraction.activeActionAnim = PlayerActionAnims.MakeLoveStart_Player_BedFront;
                  partnerAnim = PlayerActionAnims.MakeLoveStart_Wife_BedFront;
               }
               manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Player_MakeLove);
               activeActionInteraction.activePlayerAction = PlayerActions.MakeLove;
               animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);

               // The secondary object must carry a Player_Interactions component. The pair is
               // defined on the partner's animator before the forced action, so the partner is
               // slaved to this actor and its chosen animation when she starts.
               Player_Interactions secondaryPlayerInteractions = newAction.secondaryObject.GetComponent<Player_Interactions>();
               secondaryPlayerInteractions.animController.activeAnimationPairActor.DefineAnimPairForSlaveActor(transform, activeActionInteraction.activeActionAnim);
               secondaryPlayerInteractions.ForceActionImmediately(transform, ActionID.SitDownMakeLoveStartAction, PlayerActions.MakeLove, partnerAnim);

               return;
            }//================================= ACTOR AT DESTINATION ↑
            else {// WAITING AT CORRECT ANGLE, BUT NOT ON CORRECT MARKER.
               ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
            }
         }//======================================= GO TO DESTINATION IF NOT ALREADY AT â
         else {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
         }
      }//======================================= IF CORRECT PARTNER STATE (only 3 seconds into the making love wait) â
      else {
         // Once the partner state or the 3-second window no longer holds, the start action is
         // dropped instead of retried.
         RemoveFirstActionFromQueue();
      }
   }//======================================= SitDownMakeLoveStartAction →
   #endregion

   #region Talk_To
   /// <summary>
   /// Returns true when the talk must not go ahead now, and in most cases queues a substitute
   /// action. The checks, in order, are: dialog unavailable (non-player only), target unconscious,
   /// target getting up, then rules specific to the player, wife or cop. A true result is logged
   /// and ends any block this actor holds on another actor.
   /// </summary>
   bool TalkToReactionToBusyActor(PlayerAction selectedAction) {
      actorDialog interactionDialog = selectedAction.selectedDialog;
      Transform targetActor = selectedAction.selectedObject;
      Player_Interactions targetActorInteractions = null;
      Player_Properties targetActorProperties = null;
      bool reactionOccured = false;
      string reactionExplaination = "";

      // The cop wife never has components fetched. Every later read of targetActorInteractions or
      // targetActorProperties first checks that the target isn't the cop wife.
      if (targetActor != manager.actorCopWife) {
         targetActorInteractions = targetActor.GetComponent<Player_Interactions>();
         targetActorProperties = targetActor.GetComponent<Player_Properties>();
      }

      // The player actor skips this availability check and can start dialogs that are no longer
      // available.
      if (transform != manager.actorPlayer && !ToolsDialog.IsDialogAvailable(manager.knowledgeManager.allActorKnowledge, manager.clonedAllDialogList, interactionDialog)) {//only player can talk to unavailable dialogs
         reactionOccured = true;
         reactionExplaination = interactionDialog.dialogName + " is no longer available.";
      }
      else if (targetActor != manager.actorCopWife && targetActorProperties.isUnconscious.state && !targetActorProperties.isStunned.state) {
         if (transform == manager.actorPlayer) {
            ClearGlobalActions();
            // The default line covers every target other than the wife or a dead cop. The wife
            // gets the shot line only if dead with a shot, stab or electrocution flag, and
            // otherwise the plain unconscious line.
            ActorLineID talkType = ActorLineID.talkCopUnconscious;
            if (targetActor == manager.actorWife) {
               if (targetActorProperties.isDead.state && (targetActorProperties.isShot.state || targetActorProperties.isStabbed.state || targetActorProperties.isElectrocuted.state)) {
                  talkType = ActorLineID.wifeUnconsciousIsShot;
               }
               else {
                  talkType = ActorLineID.talkWifeUnconscious;
               }
            }
            else if (targetActor == manager.actorCop && targetActorProperties.isDead.state) {
               talkType = ActorLineID.talkCopDead;
            }
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, targetActor, ToolsDialog.GetDialogLineFromID(talkType), ActionAddType.Start);
         }
         else {
            // This early return skips the log and the EndBlockActorActions call at the end of the
            // method.
            if (transform == manager.actorWife && targetActor == manager.actorPlayer && manager.actorPlayerProperties.isUnconscious.state && manager.storyWife.GoToSleepStory.isStarted) {
               RemoveFirstActionFromQueue();
               return true;
            }
            else if (transform == manager.actorCop && targetActor == manager.actorPlayer) {
               // The cop waits 5 seconds in front of the talk action, which stays queued and is
               // tried again afterwards.
               ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 5f, ActionAddType.Start);
            }
         }

         reactionOccured = true;
         reactionExplaination = targetActor.name + " is unconscious.";
      }//======================================= ACTOR UNCONSCIOUS â
      else if (targetActor != manager.actorCopWife && targetActorInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
         if (targetActor == manager.actorCop && manager.storyCop.madeDealWithAaron.state) {
            reactionOccured = true;
            RemoveFirstActionFromQueue();
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, targetActor, PlayerActionAnims.Reaction_ActorBusy, ActionAddType.Start);
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, targetActor, ActionAddType.Start);
            reactionExplaination = targetActor.name + " is getting up but player made deal with cop, so he will stand up.";
         }
      }//========================================= ACTOR STANDING UP â
      else if (transform == manager.actorPlayer) {
         int playerAvailableDialogRepliesTotal = 0;
         playerAvailableDialogRepliesTotal = ToolsDialog.GetAvailableRepliesList(interactionDialog, manager.knowledgeManager.allActorKnowledge, manager.clonedAllDialogList).Count;

         // && binds tighter than ||, so there are three alternatives. The first is that the dialog
         // has children but the player has 0 available replies. The second is call911Valid with
         // call911_hasTopics having children but none available. The third is one of the three cop
         // start dialogs with startDialogCop_Options having children but none available. For
         // example, 3 children with 0 available replies takes this branch.
         if (interactionDialog.childrenDialogNames.Count > 0 && playerAvailableDialogRepliesTotal == 0 //default case - replies are available for this dialog, but player has no options available
               || (
               (interactionDialog == manager.dialogManager.call911Valid && manager.dialogManager.call911_hasTopics.childrenDialogNames.Count > 0 && ToolsDialog.GetAvailableRepliesList(manager.dialogManager.call911_hasTopics, manager.knowledgeManager.allActorKnowledge, manager.clonedAllDialogList).Count == 0) ||
               (interactionDialog == manager.dialogManager.startDialogCopReply_isThreatened || interactionDialog == manager.dialogManager.startDialogCop || interactionDialog == manager.dialogManager.startDialogCop_ConfessToCop) &&
               (manager.dialogManager.startDialogCop_Options.childrenDialogNames.Count > 0 && ToolsDialog.GetAvailableRepliesList(manager.dialogManager.startDialogCop_Options, manager.knowledgeManager.allActorKnowledge, manager.clonedAllDialogList).Count == 0)
         )) { // available replies of zero clause
            // The talk is dropped and replaced. For the cop it becomes the no-more-questions
            // thought, and for the cop wife the conversation restarts at call911Start. Every other
            // target gets the wife's no-more-questions thought.
            RemoveFirstActionFromQueue();
            if (targetActor == manager.actorCop) {
               ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.noMoreQuestionsCop, ActionAddType.Start);
            }
            else if (targetActor == manager.actorCopWife) {
               ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, targetActor, manager.dialogManager.call911Start, ActionAddType.Start);
            }
            else {
               ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.noMoreQuestionsWife, ActionAddType.Start);
            }
            reactionExplaination = "There are no more available dialogs for the dialog " + interactionDialog.dialogName + " with " + targetActor.name + ".";
            reactionOccured = true;
         } //========================================= AVAILABLE REPLIES CHECK â
         else if (targetActor != manager.actorCopWife && targetActorProperties.isBusy.state) {
            RemoveFirstActionFromQueue();
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, targetActor, PlayerActionAnims.Reaction_ActorBusy, ActionAddType.Start);
            reactionExplaination = targetActor.name + " is busy.";
            reactionOccured = true;
         }//========================================= ACTOR BUSY â
      }//========================================= REACTIONS TO BUSY/UNAVAILABLE PLAYER DIALOG ↑
      else if (transform == manager.actorWife) {
         if (targetActor == manager.actorPlayer) {
            // The player counts as unavailable to the wife if busy, on the phone (unless she is in
            // ReactToAaronUsingPhoneStory), sleeping, or in FallAsleepStory or WaitForCopStory.
            if (manager.actorPlayerProperties.isBusy.state || (manager.storyPlayer.onThePhone.state && manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.ReactToAaronUsingPhoneStory) || manager.storyPlayer.isSleeping.state || manager.actorPlayerProperties.currentActorContent.currentStory == manager.storyPlayer.FallAsleepStory || manager.actorPlayerProperties.currentActorContent.currentStory == manager.storyPlayer.WaitForCopStory) {
               // During GoToSleepStory the talk is dropped silently. The return skips the log and
               // the block release below.
               if (playerProperties.currentActorContent.currentStory == manager.storyWife.GoToSleepStory) {
                  RemoveFirstActionFromQueue();
                  return true;
               }
               // Otherwise the wife is set to wait on the player, and her talk action is left in
               // the queue.
               manager.storyWife.currrentWaitObject = manager.actorPlayer;
               reactionExplaination = targetActor.name + " is Busy[" + manager.actorPlayerProperties.isBusy.state + "]/OnThePhone[" + manager.storyPlayer.onThePhone.state + "]/Sleeping[" + manager.storyPlayer.isSleeping.state + "].";
               reactionOccured = true;
            }
         }

         // Applies to any target except the cop wife, once nothing else has reacted. The target
         // must be in a dialog, or blocked by an actor other than this one, and this dialog must
         // have been interrupted at least once. The wife then waits 1 second before trying again.
         if (!reactionOccured && targetActor != manager.actorCopWife && ((targetActorInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog || (targetActorInteractions.currentBlockActionsBlocker != null && targetActorInteractions.currentBlockActionsBlocker != transform)) && interactionDialog.interruptedTotal > 0)) {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, ActionAddType.Start);
            reactionExplaination = targetActor.name + " is inDialog and this dialog (" + interactionDialog.dialogName + ") has already been interrupted once!";
            reactionOccured = true;
         } //=================================== IS NOT COP WIFE AND (InDialog OR BLOCKED BY ACTOR BUT NOT DUE TO THEM TALKING TO THIS ACTOR) AND INTERRUPTED > 0 →
      }//================================ IF WIFE TRYING TO TALK TO RANDOM ACTORS â
      else if (transform == manager.actorCop && targetActor == manager.actorPlayer) {
         // The cop only waits 1 second on a busy player. The talk stays queued behind the wait.
         if (manager.actorPlayerProperties.isBusy.state) {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, ActionAddType.Start);
            reactionExplaination = targetActor.name + " is Busy.";
            reactionOccured = true;
         }
      }//================================ IF COP TRYING TO TALK TO RANDOM ACTORS ⎾⏋
      if (reactionOccured) {
         ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "TalkToReactionToBusyActor(TRUE): " + reactionExplaination);
         if (currentBlockActionsActor != null) { // This call to EndBlockActorActions() is REQUIRED here, since we'll be averting the actions when we return true (and our return may not be caught by TalkToReactionToBusyActor()
            EndBlockActorActions();
         }
      }
      return reactionOccured;
   }//======================================= TalkToReactionToBusyActor() â

   /// <summary>
   /// Returns true only when the target is on the floor, isn't the cop wife, isn't already this
   /// actor's kneeling target, and the dialog isn't copInterrogatesSarah.
   /// </summary>
   bool GetOnTheKneesToTalk(Transform targetActor, actorDialog selectedDialog) {
      Player_Properties targetActorProperties = targetActor.GetComponent<Player_Properties>();
      // Once this actor is recorded as kneeling to the target, this returns false, so TalkToAction
      // starts the dialog instead of queuing another kneel.
      if (targetActor == manager.actorCopWife || currentOnKneesActor == targetActor) {
         return false;
      }
      else if (targetActorProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && selectedDialog != manager.dialogManager.copInterrogatesSarah) {
         return true;
      }
      return false;
   }//======================================= GetOnTheKneesToTalk() â

   /// <summary>
   /// First filters busy targets and special dialogs, and makes a seated player stand before
   /// talking to a standing cop. It then sets the marker, on the target or on a remote spot, and
   /// walks there. On arrival it faces the target, then kneels or starts the dialog.
   /// </summary>
   public void TalkToAction(PlayerAction newAction) {
      if (TalkToReactionToBusyActor(newAction)) {
         return;
      };

      // The wife's kiss dialog is dropped once spokeWithAaron is set.
      if (transform == manager.actorWife && newAction.selectedDialog == manager.dialogManager.wifeKissAaron && manager.storyWife.spokeWithAaron.state) {
         RemoveFirstActionFromQueue();
         return;
      }//==================================== WIFE KISS LEFT CHEEK
      else if (newAction.selectedDialog == manager.dialogManager.giveWaterWifeThirsty_grabGlassWater || newAction.selectedDialog == manager.dialogManager.giveWaterWifeThirsty) {
         // The water offer fails if the wife already drank, or if she is in GrabGlassWaterStory
         // already carrying the selected glass. Drinking gives the not-thirsty line, and the other
         // case gives the too-late line.
         if (manager.storyWife.drankGlassOfWater.state || (ToolsTasks.IsStoryInProgress(manager.storyWife.GrabGlassWaterStory, manager.actorWifeProperties.currentActorContent) && manager.storyWife.selectedGlassWaterObj != null && manager.actorWifeProperties.currentInventory.Contains(manager.storyWife.selectedGlassWaterObj))) {
            ActorLineID typeOfResponse = ActorLineID.giveWifeMug_tooLate;
            if (manager.storyWife.drankGlassOfWater.state) {
               typeOfResponse = ActorLineID.giveWifeMug_notThirsty;
            }
            DialogLine responseLine = ToolsDialog.GetDialogLineFromID(typeOfResponse);
            actorDialog responseDialog = manager.dialogManager.giveObjectWife_fail;
            // Takes the first script of the fail dialog's default group and swaps the line at step
            // index 3. The script therefore needs at least four steps.
            Script responseScript = ToolsDialog.GetScriptFromTitle(responseDialog.defaultScriptGroup.scriptNamesList[0], manager.clonedAllScriptsList);
            responseScript.scriptStepsList[3].dialogLine = responseLine;
            ToolsDialog.UpdateDialogActiveScript(responseDialog, responseScript);

            // No ActionAddType is passed here, unlike most other AddAction calls. The current talk
            // action is not removed before returning.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, newAction.secondaryObject, newAction.selectedObject, responseDialog);

            return;
         }
      }//===================================== WIFE GIVE WATER â

      // The talk stays queued behind the stand-up and is evaluated again once the player is
      // standing.
      if (transform == manager.actorPlayer && newAction.selectedObject == manager.actorCop && manager.actorCopProperties.currentPlayerState == Player_Properties.PlayerStates.Standing && playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown) {
         ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, ActionAddType.Start);
         return;
      }//======================================= STAND UP (with cop) â

      Transform targetActor = newAction.selectedObject;
      TalkToType talkType = TalkToType.Default;
      if (newAction.secondaryObject != null) {
         // A secondary object tagged "Character" marks a remote talk. Any other secondary object
         // is treated as an item being given.
         if (newAction.secondaryObject.tag == "Character") {
            talkType = TalkToType.TalkToRemotely;
         }
         else {//otherwise a pbject is being given, thus target actor should face us directly
            talkType = TalkToType.GiveObject;
         }
      }
      if (talkType == TalkToType.TalkToRemotely) {
         // For a remote talk, this actor walks to the secondary object, and the target's actions
         // are blocked only if this actor isn't already blocking them.
         SetGoToMarkerForSelectedTarget(newAction, newAction.secondaryObject);
         if (currentBlockActionsActor != targetActor) {
            BeginBlockActorActions(newAction, targetActor);
         }
      }
      else {
         SetGoToMarkerForSelectedTarget(newAction, targetActor);
      }

      // Pushes the target back to the floor while it is getting up, but this pass continues into
      // the checks below.
      if (targetActor != manager.actorCopWife && targetActor.GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && targetActor.GetComponent<Player_Properties>().currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
         ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ForceBackOnFloorAction, targetActor, ActionAddType.Start);
      }

      // Talking proceeds without reaching the marker for the cop wife, or when this actor is
      // blocking the target, which is the remote case. Otherwise the actor must be at the marker.
      if (targetActor == manager.actorCopWife || currentBlockActionsActor == targetActor || goToMarker.atDestination) {
         if (targetActor != manager.actorCopWife && targetActor.GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && targetActor.GetComponent<Player_Properties>().currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ForceBackOnFloorAction, targetActor, ActionAddType.Start);
            return;
         }

         // The cop wife needs no facing step. For others, the flag is reset as soon as it is used,
         // so the next talk first queues a fresh FaceEachOther.
         if (targetActor == manager.actorCopWife || faceEachOtherComplete) {
            faceEachOtherComplete = false;
            if (GetOnTheKneesToTalk(targetActor, newAction.selectedDialog)) {
               ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GetOnKneesAction, newAction.selectedObject, ActionAddType.Start);
            }
            else {
               StartDialogAction(newAction, talkType);
            }
         }
         else {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.FaceEachOtherAction, newAction.selectedObject, ActionAddType.Start);
         }

         return;
      }//=========================================== ACTOR AT DESTINATION ↑

      if (talkType == TalkToType.TalkToRemotely) { // only used because it's used in Raven Heights.. AaronBedroom... not wanting to use this type of talk is causing a lock (prob due to block actor being left open), with cop talking to aaron in front door in Raven Heights.
         // The remote case walks to the secondary object, while every other case walks to the
         // target actor itself.
         ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.secondaryObject, ActionAddType.Start);
      }
      else {
         ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, targetActor, ActionAddType.Start);
      }

   }//======================================= TalkToAction() â
   #endregion
}//======================================= Player_Interactions CLASS â
