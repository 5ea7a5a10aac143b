using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Debug = UnityEngine.Debug;

public partial class Player_Interactions : MonoBehaviour
{
    #region ACTION: HandcuffActionImmediately()
	
	/// <summary>
	/// Handcuff this actor, by going through Handcuff ACTIONINSTANCE instantly!
	/// </summary>
	private void HandcuffActionImmediately(PlayerAction newAction) {
		// Despite its name, cuffingActor holds the handcuffs: it is logged as "with ..." and
		// passed on below as IsHandcuffedAction's selectedHandcuffs.
		Transform cuffingActor = newAction.selectedObject;
		Transform targetActor = newAction.secondaryObject;
		Player_Properties targetActorProps = targetActor.GetComponent<Player_Properties>();
		Player_Interactions targetActorInteractions = targetActor.GetComponent<Player_Interactions>();

		EndBlockActorActions();
		
		// This choice repeats the one in IsHandcuffedAction, which reads the same state from the
		// target's side. Change both together so the cuffer and the cuffed actor pick the same
		// PlayerActionAnims value.
		if (targetActorProps.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
			// Actor is on the floor at the moment
			if (targetActorInteractions.animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == manager.animationManager.onTheFloor_Electrocuted_Idle ||
			    targetActorInteractions.animController.anim.GetNextAnimatorStateInfo(0).fullPathHash == manager.animationManager.onTheFloor_Electrocuted_Idle)
			{
				// targetActor gets cuffed in Electrocuted State
				activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingElectrocuted;
			}else{
				activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingUnconscious;
			}
		}else{
			// targetActor is standing.
			if (targetActorProps.actor == Manager.Actors.Wife){
				// targetActor is Wife
				if (manager.storyWife.knowsSheIsInnocent.state){
					// Wife knows she is innocent & cooperates
					activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_WifeKnowsSheIsInnocent;
				}else{
					// Wife thinks her cheating will stink it out
					activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_WifeDefault;
				}
			}else if (targetActorProps.actor == Manager.Actors.Player){
				// targetActor is Player
				int totalKnowledge = manager.storyPlayer.handcuffedByCop.total;
				// Totals 0 to 5 map to HandcuffingStanding_01 to _06, and anything above 5
				// cooperates. A negative total matches no branch, so activeActionAnim keeps
				// whatever it held before.
				if (totalKnowledge > 5){
					// Player has seen it all & cooperates
					activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_Cooperates;
				}else if (totalKnowledge == 0){
					// Player doesn't know yet
					activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_01;
				}else if (totalKnowledge == 1){
					// Player somewhat resists
					activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_02;
				}else if (totalKnowledge == 2){
					// Player somewhat resists
					activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_03;
				}else if (totalKnowledge == 3){
					// Player somewhat resists
					activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_04;
				}else if (totalKnowledge == 4){
					// Player somewhat resists
					activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_05;
				}else if (totalKnowledge == 5){
					// Player somewhat resists
					activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_06;
				}
			}else{
				// targetActor is a ranodm actor
				activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_01;
			}
		}
		
		// Make sure cuff actor is also throug IS_HANDCUFFED - ACTIONINSTANCE
		targetActorInteractions.IsHandcuffedAction(cuffingActor, transform);
		
		// Set Player_Interactions props for this actor
		SetActiveAction(newAction);
		// Assigned after SetActiveAction so the Handcuffing value is what stays set for the update
		// loop.
		activeActionInteraction.activePlayerAction = PlayerActions.Handcuffing;

		// Trigger animation to work.
		animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Handcuffing [" + activeActionInteraction.activeActionAnim + "] " + ToolsObject.GetObjectName(targetActor, ToolsObject.NameType.LogLine) + ", with " + ToolsObject.GetObjectName(cuffingActor, ToolsObject.NameType.LogLine) + ".");
	}

    /// <summary>
    /// Update is called once per frame - When running HandcuffAction()
    /// </summary>
    private void HandcuffUpdate(){
        // The action ends only once the action animation has reached its end idle state.
        if (animController.IsEndActionAnimIdleState()){
            EndActiveAction();
        }
    }
    
    
    /// <summary>
    /// Start IsHandcuffed Action (triggered by another actor that is already mid-action)
    /// </summary>
    public void IsHandcuffedAction(Transform selectedHandcuffs, Transform parentActor){
        // Set Player_Interactions props
        PlayerAction newAction = new PlayerAction();
        // The roles are reversed from the cuffer's PlayerAction: here selectedObject is the
        // cuffing actor and secondaryObject is the handcuffs. The action id stays HandcuffAction.
        newAction.actionName = ActionID.HandcuffAction;
        newAction.selectedObject = parentActor;
        newAction.secondaryObject = selectedHandcuffs;
        SetActiveAction(newAction);
        
        // Uses this actor's own state, and also checks the next animator state so a transition
        // already heading into electrocuted idle counts as electrocuted.
        if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor){
            // Actor is on the floor at the moment
            if (animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == manager.animationManager.onTheFloor_Electrocuted_Idle ||
                animController.anim.GetNextAnimatorStateInfo(0).fullPathHash == manager.animationManager.onTheFloor_Electrocuted_Idle)
            {
                // targetActor gets cuffed in Electrocuted State
                activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingElectrocuted;
            }else{
                activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingUnconscious;
            }
        }else{
            // Actor is standing.
            if (playerProperties.actor == Manager.Actors.Wife){
                // Actor is Wife
                if (manager.storyWife.knowsSheIsInnocent.state){
                    // Wife knows she is innocent & cooperates
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_WifeKnowsSheIsInnocent;
                }else{
                    // Wife thinks her cheating will stink it out
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_WifeDefault;
                }
            }else if (playerProperties.actor == Manager.Actors.Player){
                // Actor is Player
								int totalKnowledge = manager.storyPlayer.handcuffedByCop.total;
                // This is read before GetKnowledge(handcuffedByCop) below raises the total. The
                // first time, both sides see 0 and play HandcuffingStanding_01, and the next
                // cuffing sees the raised total.
                if (totalKnowledge > 5){
                    // Player has seen it all & cooperates
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_Cooperates;
                }else if (totalKnowledge == 0){
                    // Player doesn't know yet
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_01;
                }else if (totalKnowledge == 1){
                    // Player somewhat resists
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_02;
                }else if (totalKnowledge == 2){
                    // Player somewhat resists
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_03;
                }else if (totalKnowledge == 3){
                    // Player somewhat resists
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_04;
                }else if (totalKnowledge == 4){
                    // Player somewhat resists
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_05;
                }else if (totalKnowledge == 5){
                    // Player somewhat resists
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_06;
                }
            }else{
                // Actor is a random actor
                activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffingStanding_01;
            }
        }
        
        // Play log
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Got handcuffed  [" + activeActionInteraction.activeActionAnim + "].");
        
        // Player acquires knowledge to that this happened
        if (playerProperties.actor == Manager.Actors.Player){
	        // Runs after both actors have chosen their animation from the old total. Moving it
	        // earlier would make the target pick a different clip than the cuffer.
	        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.handcuffedByCop);
        }
        
        // Set interruptions to off to immediately interrupt anims and go to idle states
        animController.actionAnimState = ActionAnimationState.Interrupted;
        
        // Set Player_Interactions props
        activeActionInteraction.activePlayerAction = PlayerActions.IsBeingHandcuffed;
        
        // Trigger animation to work.
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    /// <summary>
    /// Remove actor from some actions because of FLOOR REF While doing handcuff
    /// </summary>
    /// <param name="actorHandcuffing"></param>
    private void RemoveActorsInFloorReferenceWay(Transform actorHandcuffing){
	    // Get info about other actors
	    List<Transform> convertedActorsList = new List<Transform>();
	    // Skips the cuffing actor and this actor. Only actors that report IsAvailableToDodgeActor
	    // are candidates.
	    foreach (Transform checkedActor in manager.allActiveSceneActors) {
		    if (checkedActor != actorHandcuffing && checkedActor != transform) {
			    if (checkedActor.GetComponent<Player_Interactions>().IsAvailableToDodgeActor()) {
				    convertedActorsList.Add(checkedActor);
			    }
		    }
	    }
	    // If we are left with at least one actor, check if there are any actors inside the floor reference
	    List<Transform> actorsThatShouldDodge = new List<Transform>();
        if (convertedActorsList.Count > 0) {
            // With no floor reference, an error is logged and no actor is asked to dodge.
            if (playerProperties.activeActorFloorRef != null) {
	            actorsThatShouldDodge =
		            playerProperties.activeActorFloorRef.GetActorsInsideShape(convertedActorsList);
            } else {
                Debug.LogError("RemoveActorsInFloorReferenceWay("+transform.name+"): But I dont have a floor reference!"); 
            }
        }

	    // do instant dodge actor action for actors that are effected.
	    if (actorsThatShouldDodge.Count > 0) {
		    foreach(Transform affectedActor in actorsThatShouldDodge) {
			    // Queued behind each affected actor's current action rather than interrupting it.
			    ToolsActions.AddAction(affectedActor.GetComponent<Player_Properties>().currentActorContent, ActionID.DodgeActorAction, transform, ActionAddType.QueueCurrentActive);
		    }
	    }
    }
    
    /// <summary>
    /// Update is called once per frame - When running IsHandcuffedAction()
    /// </summary>
    private void IsHandcuffedUpdate(){
        // Same end condition as the cuffer's update: the action ends at the end idle state.
        if (animController.IsEndActionAnimIdleState()){
            EndActiveAction();
        }
    }
    #endregion

    #region ACTION: HandcuffRelease()

    /// <summary>
    /// Start checks to do releasing action
    /// </summary>
    public void HandcuffReleaseAction(PlayerAction newAction) {
	    // secondaryObject is the actor whose cuffs are removed, and it may be this actor.
	    Player_Properties targetActorProps = newAction.secondaryObject.GetComponent<Player_Properties>();

	    // When the target is already free, this action is dropped and nothing else is queued.
	    if (targetActorProps.currentHandcuffs == null) {
		    // Target has already remove cuffs
		    RemoveFirstActionFromQueue();
	    }else {
		    // StandUpAction goes in front while this action stays in the queue. This differs from
		    // the branch below, which removes it.
		    if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees){
			    // Can't reach the cuffs on the back!
			    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, ActionAddType.Start);
		    }else if (newAction.secondaryObject != transform && playerProperties.isHandcuffed.state){
			    // selected target is NOT this actor and this actor is handcuffed himself! first cut his own cuffs!
			    RemoveFirstActionFromQueue();
			    // The release of the other actor is removed from the queue. Only the thought line
			    // is queued, so the release is not retried on its own.
			    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionCutHandcuffsFirst, ActionAddType.Start);
		    }else{
			    // Is selected target or self?
			    SetGoToMarkerForSelectedTarget(newAction, newAction.secondaryObject);

			    // Releasing self skips both the walk-to and the facing checks.
			    if (goToMarker.atDestination || newAction.secondaryObject == transform){
				    // The facing check uses the 5 / -5 range passed to IsFacingTarget. If it
				    // fails, a LookAtTargetAction is queued first.
				    if (IsFacingTarget(newAction.secondaryObject, 5, -5)  || newAction.secondaryObject == transform){
					    if (newAction.secondaryObject == transform){
						    // Releasing self
						    if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle || 
						        playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor ||
						        playerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving){ // <-- moving is here because that is how FLOORREF actions are done! do not remove this intention as we as this to work like that!!! :)
							    // Moving is accepted in the check above, but an actor still in
							    // GoingTo is stopped first instead of starting the release.
							    if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo){
								    // Actor was going somewhere to release his handcuffs but is probably busy with a diffferent floor ref.
								    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
							    }else{
								    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffReleaseSelfStanding;
								    // The standing animation is the default, and the floor state
								    // overrides it.
								    if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor){
									    activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffReleaseSelfFloor;
								    }
								    ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Releasing handcuffs ["+activeActionInteraction.activeActionAnim+"] "+ToolsObject.GetObjectName(activeAction.selectedObject, ToolsObject.NameType.LogLine)+", on self.");
								    SetActiveAction(newAction);
								    activeActionInteraction.activePlayerAction = PlayerActions.HandcuffReleasing;
								    animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
							    }
						    }else{
							    // Any other state, such as sitting, stands the actor up first.
							    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, transform, ActionAddType.Start);
						    }
					    }else{
							// Releasing another actor
							Player_Interactions targetActorInt = newAction.secondaryObject.GetComponent<Player_Interactions>();
							
							// A target rising from the floor is pushed back down before the
							// release starts, so the floor animations below still apply.
							if (targetActorInt.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && targetActorProps.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
								// Target is standing up and will now again fall to the ground
								ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ForceBackOnFloorAction, newAction.secondaryObject, ActionAddType.Start);
							}else{
								// On-the-floor targets pick the unconscious or conscious floor
								// clip. Any other state uses the standing clip.
								if (targetActorProps.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor){
									if (targetActorProps.isUnconscious.state){
										// Release cuffs from a sleeping/unconscious actor.
										activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffReleaseOtherFloorUnconscious;	
									}else{
										activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffReleaseOtherFloor;
									}
								}else{
									activeActionInteraction.activeActionAnim = PlayerActionAnims.HandcuffReleaseOtherStanding;
								}
								ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Releasing handcuffs ["+activeActionInteraction.activeActionAnim+"] "+ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine)+", on "+ToolsObject.GetObjectName(newAction.secondaryObject, ToolsObject.NameType.LogLine)+".");
								// The target is switched to IsBeingHandcuffReleased before this
								// actor's own action and trigger are set.
								targetActorInt.IsHandcuffReleased();
								SetActiveAction(newAction);
								activeActionInteraction.activePlayerAction = PlayerActions.HandcuffReleasing;
								animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
							}
					    }
				    }else{
					    // Facing is checked only once the go-to marker is reached. Otherwise
					    // GoToAction is queued first.
					    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, newAction.secondaryObject, ActionAddType.Start);
				    }
			    }else{
				    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.secondaryObject, ActionAddType.Start);
			    }
		    }
	    }
    }
    
    /// <summary>
    /// Play log and animation for actor being handcuff released
    /// </summary>
    private void IsHandcuffReleased(){
        // play log
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Getting released from handcuffs.");
        
        // Set Player_Interactions vars
        activeActionInteraction.activePlayerAction = PlayerActions.IsBeingHandcuffReleased;
        
        // Trigger animation to work.
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }
    
    /// <summary>
    /// Cancel until Handcuffs Are Released
    /// </summary>
    private void CancelHandcuffReleased(){
	    // If handcuffed again.
	    if (playerProperties.isHandcuffed.state){
		    // If the actor was cuffed again meanwhile, the animator is forced to its idle state
		    // before the action ends.
		    animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.None);
	    }
	    EndActiveAction();
    }


    /// <summary>
    /// Update is called once per frame - When running HandcuffReleaseAction() - when action anim is finished!
    /// </summary>
    private void HandcuffReleaseUpdate(){
        if (animController.IsEndActionAnimIdleState()){
            // deactivate block actions if applicable
            if (activeActionInteraction.activePlayerAction == PlayerActions.HandcuffReleasing){
                // Release other actor!
                if (currentBlockActionsActor != null){
                    // The block on the other actor is lifted only on the releasing side, and only
                    // if one is set.
                    EndBlockActorActions();
                }
            }
            
            // Stand up after releasing cuffs
            if (transform == manager.actorPlayer && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && !playerProperties.isUnconscious.state){
                // Only the player stands up automatically, and only when still on the floor and
                // conscious.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, transform, ActionAddType.Start);
            }
            
            // end this action when idle state has been reached
            EndActiveAction();
        }
    }

    #endregion

    #region ACTION: DanceAction() [actor]

    /// <summary>
    /// First check properties to see if the action can be completed.
    /// </summary>
    /// <param name="currentActorProperties"></param>
    public void DanceAction(PlayerAction newAction){
        // Is the selected target within the interact zone of this actor
        SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

        // Both actors must first be at the marker and facing each other. Each missing step queues
        // its own action at the start and leaves this one to run again.
        if (goToMarker.atDestination){
            // Make both actors face eachother.
            if (faceEachOtherComplete){
				// Reset variable for next action to come
                faceEachOtherComplete = false;
                // Update Action
                SetActiveAction(newAction);
                // Set GUI Feedback Log
                ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Started to dance with "+ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine)+".");
                // Set Player_Interactions vars
                activeActionInteraction.activePlayerAction = PlayerActions.DancingStart;
                // Trigger animation to work.
                animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
                
                // deactivate block actions if applicable
                EndBlockActorActions();
                
                // Start action if target is another actor
				Player_Interactions targetInteractions = newAction.selectedObject.GetComponent<Player_Interactions>();

				// Make sure target actor joins us.
				targetInteractions.animController.activeAnimationPairActor.DefineAnimPairForSlaveActor(transform, activeActionInteraction.activePlayerAction);
				// The animation pair is defined before the partner's ForceActionImmediately fires
				// its animator trigger.
				targetInteractions.ForceActionImmediately(transform, ActionID.DanceAction, PlayerActions.DancingStartPartner);
                
                // Check what dialog to do for this particular action.
                if (manager.storyWife.aaronStartedTheDancing.state && !manager.storyPlayer.knowsAaronIsKiller.state){
                    // Player doesnt know Aaron is killer, but wife is instigating it.
                    StartAnimationConversation(activeAction, manager.dialogManager.dancingConversation_AaronStarts);
                }else{
                    // Default Dancing Conversation
                    StartAnimationConversation(activeAction, manager.dialogManager.dancingConversation);
                }
            }else{
                // Make this and other actor look at each other
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.FaceEachOtherAction, newAction.selectedObject, ActionAddType.Start);
            }
        }else{
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
        }
    }

    /// <summary>
    /// Force Action To Happen Immediately because of SeductionAction()
    /// </summary>
    private void ForceActionImmediately(Transform newActionSelectedObject, ActionID newActionSelectedAction, PlayerActions newActionSelectedPlayerAction){
        // PlayerActionAnims.None here means no animation override.
        ForceActionImmediately(newActionSelectedObject, newActionSelectedAction, newActionSelectedPlayerAction, PlayerActionAnims.None);
    }
    
    /// <summary>
    /// Force Action To Happen Immediately because of SeductionAction() with anim override variable
    /// V2: Added PlayerActionAnim to be able to override activeActionAnim
    /// </summary>
    private void ForceActionImmediately(Transform newActionSelectedObject, ActionID newActionSelectedAction, PlayerActions newActionSelectedPlayerAction, PlayerActionAnims newActionPlayerActionAnim){
        // Play Log
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "ForceActionImmediately("+newActionSelectedAction.ToString()+"): "+newActionSelectedPlayerAction.ToString()+" with "+ToolsObject.GetObjectName(newActionSelectedObject, ToolsObject.NameType.LogLine)+".");
        
        // Update Action
        PlayerAction newAction = new PlayerAction();
        // Only selectedObject is set, so the forced action has no secondaryObject.
        newAction.actionName = newActionSelectedAction;
        newAction.selectedObject = newActionSelectedObject;
        SetActiveAction(newAction);
        
        // Set Player_Interactions vars
        activeActionInteraction.activePlayerAction = newActionSelectedPlayerAction;
        // Always overwritten, including with None, so a previously chosen anim does not carry
        // over.
        activeActionInteraction.activeActionAnim = newActionPlayerActionAnim;
        
        // Trigger animation to work.
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    /// <summary>
    /// Update is called once per frame - When running DanceAction()
    /// </summary>
    private void DanceUpdate(){
        if (animController.IsEndActionAnimIdleState()){
            // The wife's story flags are updated after the action ends, and only for the wife.
            EndActiveAction();
            if (transform == manager.actorWife){
                manager.storyWife.readyToStartDancing.state = false;
                manager.knowledgeInteractions.GetKnowledge(manager.storyWife.danceWithAaronComplete);
            }
        }
    }
    
    /// <summary>
    /// Immediatly stop dancing with blending to idle state
    /// </summary>
    public void StopDancingAction(){
        // Play Log
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stopped dancing with "+ToolsObject.GetObjectName(activeAction.selectedObject, ToolsObject.NameType.LogLine)+".");
        
		// If this is the dancing slave
		if (currentConversation != null && currentConversation.dialogActors[0] == transform && currentConversation.isAnimationConversation) {
            // Only runs when this actor is the first entry in the conversation's dialogActors and
            // the conversation is an animation one.
            dialogInteractions.ExitDialog();
		}
		
        // Adjust customWifeProperties
        manager.storyWife.readyToStartDancing.state = false;
        
        // Stop Animation
        animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.Main_Idle);
        
        // Update Action
        EndActiveAction();
    }
    
    /// <summary>
    /// Update is called once per frame - When running StopDancingAction()
    /// </summary>
    private void DanceStopUpdate(){
        // Ends when the action animation reaches its end idle state.
        if (animController.IsEndActionAnimIdleState()){
            EndActiveAction();
        }
    }

    #endregion

    #region ACTION: StartAnimationConversation()

    /// <summary>
    /// Start a new dialog for this animation actor
    /// </summary>
    /// <param name="activeAction"></param>
    /// <param name="selectedDialog"></param>
    private void StartAnimationConversation(PlayerAction activeAction, actorDialog selectedDialog){

	    if (activeAction == null || activeAction.actionName == ActionID.None){
            Utilities.LogError("StartActionConversation() with dialog ("+selectedDialog.dialogName+") ERROR: no valid activeAction!");
            return;
        }
        
        // Set target actor (dialoging with other actor)
        Transform currentDialogTarget = null;
        // Only these actions bind a dialog partner. For any other action the conversation starts
        // with a null target.
        if (activeAction.actionName == ActionID.DanceAction || activeAction.actionName ==ActionID.LockActorAction || activeAction.actionName ==ActionID.KnifeAttackAction || activeAction.actionName == ActionID.SuffocateOfficeAction || activeAction.actionName == ActionID.SitDownMakeLoveStartAction){
            // The selected object must carry the "Character" tag to become a partner.
            if (activeAction.selectedObject != null && activeAction.selectedObject.tag == "Character"){
                currentDialogTarget = activeAction.selectedObject;
                currentDialogPartner = currentDialogTarget;
            }
        }
        
        // Define actors that are having this conversation
        ActorConversation newDialogConversation = new ActorConversation(transform, currentDialogTarget, selectedDialog, dialogInteractions, activeAction);
        // Both actors hold the same ActorConversation instance, so either one can end it.
        currentConversation = newDialogConversation;

        // Make sure other actor is aware that they are also having this conversation (i.e. can be aborted by exiting!)
        if (currentDialogTarget != null){
            // The partner also points back at this actor, so EndAnimationConversation can clear
            // both sides from either one.
            currentDialogTarget.GetComponent<Player_Interactions>().currentConversation = newDialogConversation;
            currentDialogTarget.GetComponent<Player_Interactions>().currentDialogPartner = transform;
            }

        // Trigger dialog
        dialogInteractions.DoDialog(selectedDialog, DialogMode.AnimationConversation);
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "START ActionConversation with dialog "+selectedDialog.dialogName);

        // Refresh inventory (based on dancing already)
        manager.inventoryManager.RefreshInventoryCanvasDisplay();
    }
    
    /// <summary>
    /// End ANimationConversation
    /// </summary>
    /// <param name="currentDialogName"></param>
    public void EndAnimationConversation(string currentDialogName){
        // Play Log
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "END ActionConversation with dialog "+currentDialogName);

        // Clears the partner's references before this actor's own, so neither side keeps a stale
        // conversation.
        if (currentDialogPartner != null){
            currentDialogPartner.GetComponent<Player_Interactions>().currentConversation = null;
            currentDialogPartner.GetComponent<Player_Interactions>().currentDialogPartner = null;
        }
        // adjust var
        currentConversation = null;
        currentDialogPartner = null;
        
        // Refresh inventory (based on dancing already)
        manager.inventoryManager.RefreshInventoryCanvasDisplay();
    }
    #endregion
    
    /// <summary>
    /// Disable the current floor reference
    /// </summary>
    public void DisableActiveFloorReference(){
        // remove active floor ref from actual index
        if (!playerProperties.activeActorFloorRef.isElectrocutionRef){
            // Requires activeActorFloorRef to be set, since it is dereferenced without a null
            // check. Electrocution refs never enter activeFloorReferences, which matches
            // ActivateFloorReference.
            if (manager.apartmentManager.floorReferenceManager.activeFloorReferences.Contains(playerProperties.activeActorFloorRef)){
                manager.apartmentManager.floorReferenceManager.activeFloorReferences.Remove(playerProperties.activeActorFloorRef);
            }else{
                Debug.LogError("DisableActiveFloorReference("+transform.name+"): ERROR: ActiveFloorReference was never assigned to first or second FloorReferenceManager actor refs!");
            } 
        }
        
        // Remove navmeshcarving
	    playerProperties.activeActorFloorRef.SetNavMeshCarvingState(false);
	    // remove active ref props
	    playerProperties.activeActorFloorRef.isCurrentlyActive = false;
	    // The ref is switched off before being unassigned, so the object itself no longer reports
	    // as active.
	    playerProperties.activeActorFloorRef.drawShapeBound = false;
	    // unassign from props
	    playerProperties.activeActorFloorRef = null;
    }
    
    /// <summary>
    /// Activate a new floor reference (only needed for walking)
    /// </summary>
    public void ActivateFloorReference(Floor_Reference selectedFloorRef){
	    // Electrocution refs are kept out of activeFloorReferences and never carve the navmesh.
	    if (!selectedFloorRef.isElectrocutionRef){
            // place active floor ref into list
            manager.apartmentManager.floorReferenceManager.activeFloorReferences.Add(selectedFloorRef);
            // More than two entries only logs an error. The ref stays added.
            if (manager.apartmentManager.floorReferenceManager.activeFloorReferences.Count > 2){
                Debug.LogError("ActivateFloorReference() ERROR: Activating a reference and we already have more than TWO activeFloorReferences!"); 
            }
	    }
	    
	    // Floor ref navmeshcarving
	    if (!selectedFloorRef.isElectrocutionRef && selectedFloorRef.referenceType == Floor_Reference.ReferenceType.Walking && (transform == manager.actorWife || transform == manager.actorPlayer)){
		    // Carving is limited to non-electrocution walking refs used by the wife or the player.
		    selectedFloorRef.SetNavMeshCarvingState(true);
	    }
	    
	    // Set active ref props
	    selectedFloorRef.isCurrentlyActive = true;
	    // Set before the ref is assigned and the agent is switched to Floor mode.
	    selectedFloorRef.drawShapeBound = true;
	    // Assign to char props
	    playerProperties.activeActorFloorRef = selectedFloorRef;
	    // Update floor path to include this ref
		playerProperties.SetNavMeshAgentState(Player_Properties.AgentState.Floor);
    }
    
    /// <summary>
    /// Start Actor is electrocuted
    /// </summary>
    public void IsElectrocutedAction() {
        // Play Log
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, " - IsElectrocutedAction("+transform.name+") "+ToolsObject.GetSelectedActionDetails(activeAction, activeActionInteraction));
        
        // Enable Floor ref (playerproperties adjusted inside method)
        ActivateFloorReference(manager.apartmentManager.floorReferenceManager.electrocutedFloorReference);

        // Cop Knows Player is responsible for causing anything to happen electric
        if (transform == manager.actorCop){
            // Each actor grants a different story knowledge item. Any actor other than the cop,
            // wife or player gets none.
            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.electrocutedCop);
            playerProperties.PlayActorEmotionLine(ActorLineID.actorMaleShockPain);
        }else if (transform == manager.actorWife){
            // wife gets electrocuted and now knows player is responsible
            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.electrocutedWife);
            // The wife takes 3 damage each time she is electrocuted.
            playerProperties.damage += 3;
        }else if (transform == manager.actorPlayer){
            // Wife suspects that aaron is home after this.
            manager.storyWife.suspectsAaronIsHome.state = true;
            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.electrocutedHimself);
        }
        
        // Set playerproperties
        playerProperties.currentPlayerStateDetail = Player_Properties.PlayerStateDetails.OnTheFloorElectrocuted;
        
        // Set Player_Interactions vars
        activeActionInteraction.activePlayerAction = PlayerActions.IsBeingElectrocuted;
        
        // Select actor electrocuted animation
        if (playerProperties.currentActorContent.actor == Manager.Actors.Player){
            // Only the player, wife and cop have an electrocution clip. Other actors keep the
            // previous activeActionAnim.
            activeActionInteraction.activeActionAnim = PlayerActionAnims.Electrocuted_Player;
        }else if (playerProperties.currentActorContent.actor == Manager.Actors.Wife){
            activeActionInteraction.activeActionAnim = PlayerActionAnims.Electrocuted_Wife;
        }else if (playerProperties.currentActorContent.actor == Manager.Actors.Cop){
            activeActionInteraction.activeActionAnim = PlayerActionAnims.Electrocuted_Cop;
        }

        // Play ellectrocuted log
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Got electrocuted!");
        
        // Trigger animation to work.
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
        
        // adjust state of actor
        playerProperties.isElectrocuted.state = true;
    }
    
    /// <summary>
    /// Update is called once per frame - When running IsElectrocutedAction()
    /// </summary>
    private void IsElectrocutedUpdate(){
        // Anim finished, probably didnt faint (i.e. player, playing with it, touches live contact multiple times)
        if (animController.IsEndActionAnimIdleState()){
	        // The player's speed-up restart update runs first. A new SpeedUpTimeAction is queued
	        // only when the player is not restarting.
	        if (transform == manager.actorPlayer){
		        SpeedUpTimePlayerImmediateRestartUpdate();
		        // Player is NOT restarting - can spedup from running from second time electrocution!
		        if (!manager.storyPlayer.isRestarting.state) {
			        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SpeedUpTimeAction, ActionAddType.Start);	
		        }
	        }else if (transform == manager.actorCop){
		        // The cop starts breathing when the animation ends.
		        playerProperties.StartActorEmotionalState(EmotionalState.Breathing);
	        }
	        // Anim closed
            EndActiveAction();
        }
    }
}
