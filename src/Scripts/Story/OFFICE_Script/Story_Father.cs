using UnityEngine;

/// <summary>
/// Drives the father's office story nodes. Each Do* method handles one story node and is run
/// against the current task's step. A step adds its actions, then raises the step by one so the
/// next call runs the next case. Steps with no matching case do nothing.
/// </summary>
public class Story_Father : MonoBehaviour {

	private Manager manager;

	private Player_Interactions playerInteractions;

	private Player_Properties playerProperties;

	public ActorKnowledge aaronUsedBookQuote;            // The actorKnowledge that is given when a book quote is used 
	public ActorKnowledge aaronWantsToBeWithHer;         // The actorKnowledge that is given if Aaron doesn't ever talk about Elizabeth during a shortWaitForAaron and just says I want to be with her 
	[Header("FATHER Story ActorProperty")]
	public ActorProperty shotByAaron;
	public ActorProperty startFatherStory;
	public ActorProperty startInterrogateAaronOfficeStory;
	public ActorProperty aaronStartedReplyToFather;
	public ActorProperty startBackToRealityStory;

	[Header("FATHER STORY Nodes")]
	public Story IdleStory;
	public Story InterrogateAaronOfficeStory;
	public Story KilledByAaronStory;
	public Story WaitForAaronReplyStory;                // The story node for when player gives Aaron a chance to say some words
	public Story WaitForBookQuoteReplyStory;            // The story node for when a quote has been used and we need to react to the quote knowledge 
	public Story UseRevolverStory;
	public Story AaronReplyToFatherStory;
	public Story ShortWaitForAaronReplyStory;           // This is for when Aaron starts talking while the cath interrogation is still going on we don't want to let Aaron talk too long, so this is for if he does (we will skip straight to this story node with a custom action if he starts talking while course of action is also still active  
	public Story BackToRealityStory;					// The story for when that real world wakes up and Aaron is no longer in office

	[Header("Custom Properties")]
	public bool aaronHasControl;
	public bool triggeredStartToRealitySequence;

	public actorDialog selectedAaronDialogReply;			// The reply that aaron selects to reply to father that the protagonist will say

	/// <summary>
	/// Scene references are only looked up when the scene is loading. Other load types keep the
	/// references from the last load and only reset the custom flags.
	/// </summary>
	public void InitializeScript(SceneLoadType sceneLoadType) {	// For scene load/switching
		if (sceneLoadType == SceneLoadType.SceneIsLoading) {
			manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
			GameObject g = GameObject.Find("ACTOR_FATHER");
			playerInteractions = g.GetComponent<Player_Interactions>();
			playerProperties = g.GetComponent<Player_Properties>();
			// On load the father's hotspot location is set to the elevator, whatever it was
			// before.
			playerProperties.currentHotspot.location = Manager.currentLocation.Elevator;
		}
		ResetCustomScriptVariables();
		aaronHasControl = false;
		triggeredStartToRealitySequence = false;
	}

	private void ResetCustomScriptVariables() {
		aaronHasControl = false;
	}

	/// <summary>
	/// Shot and stabbed attacks both set shotByAaron. Other damage types leave it unchanged.
	/// </summary>
	public void DoAttackedResult(Player_Properties.DamageType typeOfAttack) {	// For player properties to be passed back into script for doing customized attacked results (i.e. one type of attack would give a generic "hurt animation" while melee attack would trigger the story to complete!
		if(typeOfAttack == Player_Properties.DamageType.IsShot || typeOfAttack == Player_Properties.DamageType.IsStabbed){
			shotByAaron.state = true;
		}
	}
		
	/// <summary>
	/// Switches between the main menu cam and the main cam. If any other camera is active, nothing
	/// changes.
	/// </summary>
	public void OfficeClockCamToggle() {
		if(manager.cameraController.currentActiveCam == manager.cameraController.mainMenuCam) {
			manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
		}else if(manager.cameraController.currentActiveCam == manager.cameraController.mainCam) {
			manager.cameraController.EnableSelectedCam(manager.cameraController.mainMenuCam);
		}
	}

    #region Update
    /// <summary>
    /// aaronHasControl is cleared every frame. It is set again only while the father has active
    /// content, no cutscene is playing and no inventory canvas is open. His current story must also
    /// be one of the three wait-for-reply nodes. So control is lost as soon as any of these stops
    /// being true.
    /// </summary>
    public void Update() {
		aaronHasControl = false;                             // We don't want Aaron to have control if we aren't in the Aaron's speech story
		if (playerProperties != null && playerProperties.currentActorContent.isActive && !manager.timelineManager.inCutscene && Inventory_Manager.currentCanvasType == PointerEventsController.CanvasType.None) {
			// The nodes are compared with the ones held by manager.storyFather, not with this
			// instance's fields.
			if(playerProperties.currentActorContent.currentStory == manager.storyFather.WaitForAaronReplyStory || playerProperties.currentActorContent.currentStory == manager.storyFather.ShortWaitForAaronReplyStory || playerProperties.currentActorContent.currentStory == manager.storyFather.WaitForBookQuoteReplyStory) {
				aaronHasControl = true;
			}
		}
	}
    #endregion

    #region IdleStory
    public void DoIdleTask() {
		int step = playerProperties.currentActorContent.currentTask.step;
	}
	#endregion

	#region InterrogateAaronOfficeStory
	public void DoInterrogateAaronOffice() {
		switch (playerProperties.currentActorContent.currentTask.step) {
		case 1:

			// The intro sting depends on whether the office flashback is the lived one or the
			// dream.
			if(manager.storyPlayer.livedOfficeFlashback.state == true) {
				manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_Office_Intro_Real);
			}else {
				manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_Office_Intro_Dream);
			}

			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.askAboutElizabethIntro);
			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 2:
			manager.taskManager.TaskComplete(playerProperties.currentActorContent);
			break;
		default:
			break;
		}
	}
    #endregion

    #region WaitForAaronReplyStory

    public void DoWaitForAaronReply() {

        switch (playerProperties.currentActorContent.currentTask.step) {
		case 1:
			// Here we check if the player is currently in the dream or the lived flashback! It's much appropriate that Aaron is more convinced in the lived flashback 
			if (manager.storyPlayer.livedOfficeFlashback.state == true) {
				
				// CHECK IF THE AARON HAS PULLED THE PAGE QUOTE (or not), if he has we need to respond accordingly!
				if (aaronUsedBookQuote.state == true) {
                    // Now we instead instantly give them back control and provide another dialog option "You changed your mind, why?" (we need to skip the current wait for reply and this is first initiation so it's fine to be skipped for time
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.changeYourMind);
				}else {
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.askAboutElizabethReal);
				}

			}else {

				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.askAboutElizabethDream);
			}

			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 2:

			// The lap animation is only queued when the task total is exactly 1. Any other total
			// just moves on to completion.
			if(playerProperties.currentActorContent.currentTask.total == 1) {

				if (manager.storyPlayer.livedOfficeFlashback.state == true) {
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.FatherSpeech_Lap_01_Real);
				}else {
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.FatherSpeech_Lap_01_Dream);
				}
			}
			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 3:
			manager.taskManager.TaskComplete(playerProperties.currentActorContent);
			break;
		default:
			break;
		}
	}
    #endregion

    #region WaitForBookQuoteReplyStory    // This happens if a Aaron uses a book quote to respond to the protagonist while they are still in their cath interrogation speech 
    public void DoWaitForBookQuoteReply() {

        switch (playerProperties.currentActorContent.currentTask.step) {
		case 1:

			// We set the state to false here so that this doesn't happen more than once (if simply used further in the story
			aaronUsedBookQuote.state = false;

			// Has the quote so we modify this reply 
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.FatherSpeech_Lap_02_Real);

			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 2:
			manager.storyPlayer.startForgetEverythingStory.state = true;
			// React further 
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.FatherSpeech_ForgetEverything_Father);

			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		default:
			break;
		}
	}
    #endregion

    #region ShortWaitForAaronReply
    public void DoShortWaitForAaronReply() {

        switch (playerProperties.currentActorContent.currentTask.step) {
		case 1:
			// Wanting to be with her plays a whole dialog sequence through the player
			// interactions, not a single queued talk action.
			if (aaronWantsToBeWithHer.state == true) {
				playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.waitForReply_BeWithHerSequence, manager.actorPlayer);
			} else {
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.askAboutElizabethReal);
			}

			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 2:
			manager.taskManager.TaskComplete(playerProperties.currentActorContent);
			break;
		default:
			break;
		}
	}
    #endregion

    #region AaronReplyToFather
    public void DoAaronReplyToFather() {

        switch (playerProperties.currentActorContent.currentTask.step) {
		case 1:
			// First we need to turn off the state so as this story node doesn't infinitely occur 
			aaronStartedReplyToFather.state = false;
			// The book quote reply is queued here as a father-to-player talk. Step 2 skips it so
			// it is not said twice.
			if(selectedAaronDialogReply == manager.dialogManager.talkAboutBook_learnedAboutBookQuote) {
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorFather, manager.actorPlayer, manager.dialogManager.talkAboutBook_learnedAboutBookQuote);
			}else {
				//We nee to play the start animation if we aren't actively playing it
				if(playerProperties.actorNavMeshPivotPosRef.position != manager.officeManager.wayPointFatherStart.position || playerProperties.actorNavMeshPivotPosRef.rotation != manager.officeManager.wayPointFatherStart.rotation) {
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorFather, manager.actorPlayer, manager.dialogManager.startReplyToAbraham);
				}
			}
			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 2:

			// Here we are calling on a script manipulation formula where we store a custom action and pass that action into a dialog
			if(selectedAaronDialogReply != manager.dialogManager.talkAboutBook_learnedAboutBookQuote) {
				// selectedAaronDialogReply must be set before this node runs, because it is queued
				// as the player's line here.
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, selectedAaronDialogReply);
			}

			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 3:
			manager.taskManager.TaskComplete(playerProperties.currentActorContent);
			break;
		default:
			break;
		}
    }
    #endregion

    #region BackToReality
    public void DoBackToReality() {
        switch (playerProperties.currentActorContent.currentTask.step) {
		case 1:
			// Interrupt player with conversation
			manager.actorPlayer.GetComponent<Dialog_Interactions>().EndDisplayReplies();
			manager.storyPlayer.EndDayResult(manager.storyPlayer.restartBackToReality);
			playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.finalEndingSequence, manager.actorPlayer);

			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 2:
            playerProperties.currentActorContent.currentTask.step += 1;
            break;
		default:
			break;
		}
	}
    #endregion

	#region UseRevolverAStory   // This is shortly after the father UseRevolver off screen event, so that the protagonist is more than likely shot at the head... We are unconscious, entering dream like REM cycle 
	public void DoUseRevolver() {
		switch (playerProperties.currentActorContent.currentTask.step) {
		case 1:
			// The father walks to his start waypoint first. The revolver action in step 2 runs
			// only after this step has passed.
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.officeManager.wayPointFatherStart);
			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 2:
			// Closes any open replies and forces the main cam before the revolver action, so it
			// plays from the main view.
			manager.actorPlayer.GetComponent<Dialog_Interactions>().EndDisplayReplies();
			manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
			if (manager.storyPlayer.livedOfficeFlashback.state == true) {
				manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_OfficeEndSequence_UseRevolver_Real);
			}else {
				manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_OfficeEndSequence_UseRevolver_Dream);
			}

			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SuffocateOfficeAction, manager.officeManager.objRevolver.transform, manager.actorPlayer);

			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		case 3:
			manager.taskManager.TaskComplete(playerProperties.currentActorContent);
			break;
		default:
			break;
		}
	}
    #endregion

	#region KilledByAaronStory
	public void DoKilledByAaron() {
		switch (playerProperties.currentActorContent.currentTask.step) {
		case 1:
			manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.killedAbraham);
			// knowsAaronIsKiller is only granted if it is not already known. killedAbraham and
			// livedOfficeFlashback are granted every time.
			if(manager.storyPlayer.knowsAaronIsKiller.state == false) {
				manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.knowsAaronIsKiller);
			}
			manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.livedOfficeFlashback);
			manager.storyPlayer.EndDayResult(manager.storyPlayer.restartExitOffice);
			// A 2 second wait follows the day result.
			ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f);
			playerProperties.currentActorContent.currentTask.step += 1;
			break;
		}
	}
	#endregion
}
