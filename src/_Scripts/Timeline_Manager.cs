/*
 * Drives the game's cutscenes through one PlayableDirector. StartSequence maps a TimelineSequences
 * value to its TimelineAsset, mutes the world audio bus, applies music, ring, camera and fade
 * setup, and then plays the timeline. The director's stopped event leads to EndSequence, which
 * maps the asset back to its enum value and finishes or undoes that setup. SetSequenceProperties
 * splits each sequence into a start pass and an end pass, handing off to SetSequenceMusic,
 * SetSequenceRingsProperties and SetSequenceCameraAndFades, each of which switches on the
 * sequence. A single RenderTexture lets a camera's image appear on a UI RawImage.
 * InitializeTimelineManager must run first, because it finds the Manager and subscribes to the
 * director events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Timeline;
using UnityEngine.Playables;

public class Timeline_Manager : MonoBehaviour
{
	/// <summary>
	/// Assigned in InitializeTimelineManager from the object tagged PlayerInputReader, and most
	/// other methods read it, so they all depend on that call having run.
	/// </summary>
	private Manager manager;


	[Header("Cameras")]
    public Camera cameraMainMenu;
	/// <summary>
	/// The elevator and forget-everything cameras are switched off at initialization and render
	/// only while SetSelectedCameraTargetTexture routes them into the shared texture.
	/// </summary>
	public Camera cameraElevator;
	public Camera cameraOffice;
	public Camera cameraOfficeForgetEverything;


	[Header("Canvas")]
	public GameObject creditsSteam;
	public GameObject creditsXbox;
	public GameObject creditsPS;
	public GameObject creditsSwitch;
	public GameObject creditsIOS;

	
	[Header("Camera Targets")]
	public Transform camTargetMainMenuTop;
	public Transform camTargetMainMenuBottom;
	public Transform camTargetOffice;


	[Header("RenderTexture")]
	public RawImage canvasRenderToTexturePlane;
	/// <summary>
	/// Far clip distances for cameraElevator. ToggleMainMenuRendering uses 33 while the main menu
	/// layers are shown and 9 while they are hidden.
	/// </summary>
	private const int defaultFarClipPlane = 33;
	private const int elevatorFarClipPlane = 9;
	

	[Header("Reflection Probes")]
	public ReflectionProbe mainMenuProbe;
	/// <summary>
	/// RefreshMainMenuReflectionProbe picks one of these cubemaps per sequence. realityReflection
	/// is the fallback and is also the one set at initialization.
	/// </summary>
	public Cubemap apartmentReflection;
	public Cubemap apartmentAloneReflection;
	public Cubemap officeReflection;
	public Cubemap realityReflection;


	[Header("Office Objects")]
	public GameObject lightClockAnimated;
	public GameObject reflectionProbeOfficeAnimated;
	public GameObject clockHandsOfficeMinutes;
	public GameObject clockHandsOfficeSeconds;


	[Header("Sequences")]
	public PlayableDirector playableDirector;
    public TimelineAsset intro_Default;
	public TimelineAsset intro_Quick;
	public TimelineAsset intro_Quick_ApartmentAlone;
	public TimelineAsset intro_RestartBackToReality;
	public TimelineAsset apartment_Start;
	public TimelineAsset apartment_End;
	public TimelineAsset apartment_IdleMoment;
	public TimelineAsset apartment_OfficeDream;
	public TimelineAsset apartment_Office;
	public TimelineAsset office_Ending;
	public TimelineAsset office_ApartmentAlone;
	public TimelineAsset office_ApartmentAloneCredits;
	public TimelineAsset office_RestartBackToReality;
	public TimelineAsset office_ForgetEverything;
	public TimelineAsset apartmentAlone_Start;
	public TimelineAsset apartmentAlone_Exit;
	public TimelineAsset elevator_Intro;
	public TimelineAsset elevator_Intro_ApartmentAlone;
	public TimelineAsset restartLoopStart;
	public TimelineAsset restartBackToReality_Office;
	

	/// <summary>
	/// Set true when StartSequence plays. It is cleared at the end of EndSequence, except after
	/// Office_ForgetEverything, whose end loads the Apartment scene without clearing it.
	/// </summary>
	public bool inCutscene;
	/// <summary>
	/// Set only by the played event and cleared by EndSequence. It gates EndSequence's teardown, so
	/// a call made while nothing has started does not unmute audio, unpause the world or run the
	/// end properties.
	/// </summary>
	private bool inSequence;
	/// <summary>
	/// Shared by every camera-to-canvas path. Each new assignment releases the previous texture
	/// first.
	/// </summary>
	private RenderTexture activeScreenRenderTexture;

	/// <summary>
	/// When this is neither None nor Intro_Default, SetSequenceProperties skips ring and camera
	/// setup on start. EndSequence resets it to None after an ordinary sequence ends, and the
	/// Apartment_Start end pass compares it with Office_Ending.
	/// </summary>
	public TimelineSequences sequenceToStartAfterLoad;
	/// <summary>
	/// SetSequenceMusic recomputes both flags on every start. While keepPlayingAfterCutsceneEnds is
	/// true, EndSequence does not stop the active cutscene stings.
	/// </summary>
	public bool keepPlayingAfterCutsceneEnds;
	public bool keepPlayingInMenu;


	/// <summary>
	/// Logs the asset name, state and time, and does nothing when there is no director or no asset.
	/// </summary>
	private void DebugPlayable ()
	{
		if (playableDirector != null && playableDirector.playableAsset != null)
		{
			Debug.Log ("playableAsset: " + playableDirector.playableAsset.name + " / STATE: " + playableDirector.state + " / TIME : " + playableDirector.time);
		}
	}
	

    /// <summary>
    /// Besides logging, this is the only place inSequence becomes true, and it hides the main menu
    /// whenever any timeline starts playing.
    /// </summary>
    private void OnPlayableDirectorPlayed(PlayableDirector playableDirector)
    {
		string lineString = "PlayableDirector(" + playableDirector.name + ") STARTED '" + playableDirector.playableAsset.name + "' [STATE: " + playableDirector.state + " TIME: " + playableDirector.time + "]";
		Debug.Log (lineString);

		ToolsLogs.GenericWriteLogHeading (LogLineType.Cutscene, lineString);
		inSequence = true;
		manager.guiMainMenu.HideMainMenu (true);
    }


    /// <summary>
    /// Office_Ending is matched by asset name and chained straight into Apartment_Start instead of
    /// going through EndSequence, so its end pass is not run here. Every other asset ends through
    /// EndSequence.
    /// </summary>
    private void OnPlayableDirectorStopped(PlayableDirector playableDirector)
    {
		string lineString = "PlayableDirector(" + playableDirector.name + ") STOPPED '" + playableDirector.playableAsset.name + "' [STATE: " + playableDirector.state + " TIME: " + playableDirector.time + "]";
		Debug.Log (lineString);

		ToolsLogs.GenericWriteLogHeading (LogLineType.Cutscene, lineString);

		if(playableDirector.playableAsset.name == office_Ending.name)
		{
			StartSequence(TimelineSequences.Apartment_Start);
		}
		else
		{
			EndSequence(playableDirector.playableAsset);
		}

    }


	/// <summary>
	/// Call this once before any sequence starts, since each call adds the director handlers again.
	/// Missing credits or cameras are only logged. The director's asset is cleared before
	/// subscribing so no earlier timeline stays attached.
	/// </summary>
	public void InitializeTimelineManager ()
	{

		GameObject playerInputReader = GameObject.FindWithTag ("PlayerInputReader");

		if (playerInputReader != null)
		{
			manager = playerInputReader.GetComponent<Manager> ();
		}

		if (creditsSteam == null || creditsXbox == null || creditsPS == null ||  creditsSwitch == null || creditsIOS == null)
		{
			Debug.LogError ("Timeline_Manager is missing CREDITS variables!");
		}

		if (cameraMainMenu == null || cameraElevator == null || cameraOffice == null || cameraOfficeForgetEverything == null)
		{
			Debug.LogError ("Timeline_Manager is missing EDITOR variables!");
		}
		else
		{
			// The menu camera takes its culling mask from Manager. The other three cameras are
			// configured only when all four are assigned.
			cameraMainMenu.cullingMask = manager.maskMainMenuCam;

			cameraElevator.enabled = false;
			cameraOffice.enabled = false;
			cameraOfficeForgetEverything.enabled = false;
		}


		playableDirector.playableAsset = null;
		playableDirector.played += OnPlayableDirectorPlayed;
		playableDirector.stopped += OnPlayableDirectorStopped;


		// Hides the plane and frees any texture, resets the probe to the reality cubemap, and
		// hides the animated office clock light and probe until Signal_OfficeLightsOff shows them.
		DisableRenderTextureToCanvasPlane ();

		RefreshMainMenuReflectionProbe (realityReflection);
		
		lightClockAnimated.SetActive (false);
		reflectionProbeOfficeAnimated.SetActive (false);
	}


	/// <summary>
	/// Hides every direct child of the credits menu, so the platform credits enabled by
	/// SetConsoleSpecificCredits are turned off again when a sequence ends.
	/// </summary>
	private void ResetGlobalSequenceAssets ()
	{
		if (manager.guiMainMenu != null && manager.guiMainMenu.creditsMenu != null)
		{
			foreach (Transform child in manager.guiMainMenu.creditsMenu.transform)
			{
				child.gameObject.SetActive (false);
			}
		}
	}


	public void Signal_OfficeLightsOff ()
	{
		// Passes light setup 2 to the office manager, then shows the animated clock light and
		// probe that initialization hid.
		manager.officeManager.SetOfficeLightSetup (2);

		lightClockAnimated.SetActive (true);
		reflectionProbeOfficeAnimated.SetActive (true);
	}


	public void Signal_StartSelectedSceneApartment ()
	{
	}


	public void Signal_BackToRealityLoadOffice ()
	{
	}
	

	public void Signal_OpenElevatorDoors ()
	{
		manager.SetElevatorDoors (Obj_Properties_Class.DoorState.Open);
	}


	public void Signal_MainMenuRenderingOn ()
	{
		ToggleMainMenuRendering (true);
	}


	public void Signal_MainMenuRenderingOff ()
	{
		ToggleMainMenuRendering (false);
	}


	public void Signal_CorridorLightsOn ()
	{
		ToggleCorridorLights (true);
	}


	public void Signal_CorridorLightsOff ()
	{
		ToggleCorridorLights (false);
	}


    public void Signal_PauseWorld()
    {
        manager.worldInteractions.PauseWorld(PauseType.StartSequence);
    }


    /// <summary>
    /// Adds or removes the MainMenu and UI bits on the menu camera's culling mask.
    /// LayerMask.GetMask returns one bit per named layer; for example, a layer at index 5 gives 32.
    /// Using |= and &amp;= ~ changes only those bits and leaves the other layers as they were.
    /// </summary>
    private void ToggleMainMenuRendering (bool enable)
	{
		int menuCamLayer = LayerMask.GetMask ("MainMenu");
		int uiCamLayer = LayerMask.GetMask ("UI");

		if (enable)
		{
			cameraMainMenu.cullingMask |= menuCamLayer;
			cameraMainMenu.cullingMask |= uiCamLayer;
			cameraElevator.farClipPlane = defaultFarClipPlane;
		}
		else
		{
			cameraMainMenu.cullingMask &= ~menuCamLayer;
			cameraMainMenu.cullingMask &= ~uiCamLayer;
			cameraElevator.farClipPlane = elevatorFarClipPlane;
		}

		// With the elevator performance option on, anti-aliasing on the menu camera's profile
		// selector follows the same on/off value. Without that component nothing happens.
		if (PlatformInterface.ElevatorPerformanceBoost)
		{
			RenmeVia.PostProcessingProfileSelector postProcessingProfileSelector = cameraMainMenu.GetComponent<RenmeVia.PostProcessingProfileSelector>();

			if (postProcessingProfileSelector != null)
			{
				postProcessingProfileSelector.OnAntiAliasingChanged(enable);
			}
		}
	}


	private void ToggleCorridorLights (bool enable)
	{
		manager.apartmentManager.ToggleCorridorLights (enable);
	}


	// Play the selected sequence
	public void StartSequence (TimelineSequences selectedSequence)
	{
		// Clears the current asset first. An unmapped value, including None, makes
		// GetTimelineAsset return null, so the method logs and returns before touching music, the
		// clock or audio.
		playableDirector.playableAsset = null;
		TimelineAsset timelineAsset = GetTimelineAsset (selectedSequence);
		
		if (timelineAsset == null)
		{
			Debug.LogError ("PlaySequence() ERROR: No Valid sequence selected!");
			return;
		}

		manager.musicInteractions.StopAllMusicEventStings (StingStoppingType.StartingSequence);

		// Only the loop restart keeps the wall clock on game time. Every other sequence switches
		// it to cutscene mode.
		if(selectedSequence == TimelineSequences.RestartLoopStart)
		{
			manager.wallClockManager.currentClockMode = ClockModes.GameTime;
		}
		else
		{
			manager.wallClockManager.currentClockMode = ClockModes.Cutscene;
		}


		// The dialogue canvas and world audio bus are turned back on in EndSequence's inSequence
		// block.
		manager.dialogDisplay.canvasDialogues.enabled = false;
		ToolsAudio.MuteSelectedAudioBus (ToolsAudio.busWorld, true);
		
		// SetSequenceCameraAndFades sets the probe again when it runs. On start it is skipped
		// whenever sequenceToStartAfterLoad names something other than Intro_Default, so this call
		// keeps the probe correct in that case.
		RefreshMainMenuReflectionProbe (selectedSequence);
		SetSequenceProperties (selectedSequence, true);

		inCutscene = true;
		// With DirectorWrapMode.None the timeline stops at its end, which raises the stopped event
		// and leads to OnPlayableDirectorStopped.
		playableDirector.Play (timelineAsset, DirectorWrapMode.None);
		manager.inventoryManager.RefreshInventoryCanvasDisplay ();

		
		string lineString = "START Sequence (" + selectedSequence + ") STATE: " + playableDirector.state;
		manager.guiDebug.AddStringToDialogTimeline (lineString, LogLineType.Cutscene);
		ToolsLogs.GenericWriteLogHeading (LogLineType.Cutscene, lineString);
	}


	/// <summary>
	/// Maps the asset back to its enum value first. An asset matching no field gives None and falls
	/// through to the final branch. The teardown block runs once per play because inSequence guards
	/// it, while the scene-transition branches below run on every call.
	/// </summary>
	public void EndSequence (PlayableAsset selectedSequence)
	{
		TimelineSequences endingSequence = GetTimelinSequence (selectedSequence);

		if (inSequence)
		{
			string lineString = "END Sequence (" + playableDirector.playableAsset.name + ") STATE: " + playableDirector.state;
			manager.guiDebug.AddStringToDialogTimeline (lineString, LogLineType.Cutscene);
			ToolsLogs.GenericWriteLogHeading (LogLineType.Cutscene, lineString);

			// Cleared before Stop() so that a stopped callback raised by this Stop does not repeat
			// the block.
			inSequence = false;
			playableDirector.Stop();

			if (!keepPlayingAfterCutsceneEnds)
			{
				manager.musicInteractions.StopAllActiveCutsceneStings ();
			}

			ToolsAudio.MuteSelectedAudioBus (ToolsAudio.busWorld, false);

			manager.dialogDisplay.canvasDialogues.enabled = true;
			manager.worldInteractions.UnPauseWorld(PauseType.InGamePause);


			// Sequences that end in the alone apartment or the elevator leave the clock under
			// manual control, and two of them also hide its hands. All other sequences return the
			// clock to game time.
			if (endingSequence == TimelineSequences.Intro_Quick_ApartmentAlone || endingSequence == TimelineSequences.Office_ApartmentAlone || endingSequence == TimelineSequences.Office_ApartmentAloneCredits || endingSequence == TimelineSequences.ApartmentAlone_Exit || endingSequence == TimelineSequences.Elevator_Intro_ApartmentAlone || endingSequence == TimelineSequences.ApartmentAlone_Start || endingSequence == TimelineSequences.Elevator_Intro)
			{
	            if(endingSequence == TimelineSequences.Elevator_Intro_ApartmentAlone || endingSequence == TimelineSequences.ApartmentAlone_Start)
	            {
					manager.wallClockManager.HideClockHands ();
				}

				manager.wallClockManager.currentClockMode = ClockModes.Manual;
			}
	        else
	        {
	            manager.wallClockManager.currentClockMode = ClockModes.GameTime;
	        }

			SetSequenceProperties (endingSequence, false);
		}
		
		if (endingSequence == TimelineSequences.Office_ForgetEverything)
		{
			// Detaches the forget-everything camera and sets the clock to 600 in cutscene mode. It
			// then queues Intro_Default to play after the Apartment scene loads, and inCutscene
			// stays true.
			SetSelectedCameraTargetTexture(cameraOfficeForgetEverything, false);
			manager.wallClockManager.currentClockMode = ClockModes.Cutscene;
			manager.wallClockManager.SetClockTime(600, true, true, false);

			manager.timelineManager.sequenceToStartAfterLoad = TimelineSequences.Intro_Default;
			manager.StartSelectedScene(SceneType.Apartment);
		}
		else if (endingSequence == TimelineSequences.Office_RestartBackToReality)
		{
			inCutscene = false;
			ResetGlobalSequenceAssets ();
			manager.StartSelectedScene (SceneType.Office);
		}
		else
		{
			ResetGlobalSequenceAssets ();
			inCutscene = false;

			// Gamepad players get the cursor re-centred once a cutscene ends.
			if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
			{
				manager.inputManager.CenterCursorOnScreen ();
			}

			manager.inventoryManager.RefreshInventoryCanvasDisplay ();
			
			// A queued after-load sequence is consumed here when an ordinary sequence ends, and
			// the world is flagged to wait for dynamic GI.
			if (sequenceToStartAfterLoad != TimelineSequences.None)
            {

                sequenceToStartAfterLoad = TimelineSequences.None;
				manager.worldInteractions.willWaitForDynamicGI = true;
            }
		}
	}


	public void RefreshMainMenuReflectionProbe (Cubemap selectedReflection)
	{
		// Assigns only when the cubemap differs, so repeated calls neither log nor reassign.
		if (mainMenuProbe.customBakedTexture != selectedReflection)
		{
			Debug.Log ("RefreshMainMenuReflectionProbe() to " + selectedReflection.name);
			mainMenuProbe.customBakedTexture = selectedReflection;
		}
	}


	public void RefreshMainMenuReflectionProbe (TimelineSequences selectedSequence)
	{
		// Examples: Apartment_Start gives apartmentReflection, ApartmentAlone_Start gives
		// apartmentAloneReflection, and Apartment_Office gives officeReflection. Any unlisted
		// value, such as Intro_Default, Elevator_Intro or None, keeps realityReflection.
		Cubemap selectedReflection = realityReflection;

		if (selectedSequence == TimelineSequences.Intro_Quick || selectedSequence == TimelineSequences.Apartment_Start || selectedSequence == TimelineSequences.Apartment_IdleMoment || selectedSequence == TimelineSequences.Office_Ending)
		{
			selectedReflection = apartmentReflection;
		}
		else if (selectedSequence == TimelineSequences.Office_ApartmentAloneCredits || selectedSequence == TimelineSequences.ApartmentAlone_Start)
		{
			selectedReflection = apartmentAloneReflection;
		}
		else if (selectedSequence == TimelineSequences.Apartment_OfficeDream || selectedSequence == TimelineSequences.Apartment_Office || selectedSequence == TimelineSequences.RestartBackToReality_Office)
		{
			selectedReflection = officeReflection;
		}

		if (mainMenuProbe.customBakedTexture != selectedReflection)
		{
			Debug.Log ("RefreshMainMenuReflectionProbe(" + selectedSequence + ") to " + selectedReflection.name);
			mainMenuProbe.customBakedTexture = selectedReflection;
		}
	}


	/// <summary>
	/// On start it first syncs ring states from the player's knowledge, then starts ring or
	/// clock-hand interpolations on the director and plays matching SFX events for each sequence.
	/// On end it sets fixed ring states and always clears every active interpolation afterwards.
	/// </summary>
	public void SetSequenceRingsProperties (TimelineSequences selectedSequence, bool isStart)
	{
		if (isStart)
		{
			manager.wallClockManager.SetClockRingsStateFromKnowledge(manager.storyPlayer);
		}
		

		// One second is trimmed from the asset's length; for example, a 30-second timeline gives
		// 29. Because GetTimelineAsset returns null for unmapped values, this expects a sequence
		// that it maps.
		float timelineDuration = (float)GetTimelineAsset (selectedSequence).duration - 1;
		
		// The ring values passed below are 0 as the base and 180 as the full turn. The middle ring
		// is passed -180 instead.
		float baseRingState = 0;
		float fullRevolution = 180;


		switch (selectedSequence)
		{
			case TimelineSequences.Intro_Default:
				if (isStart)
				{
					manager.wallClockManager.innerRingInterpolation.SetStartInterpolation (playableDirector, baseRingState, fullRevolution, 0, timelineDuration);
					manager.musicInteractions.PlayOneShotCutsceneEventInstance (selectedSequence + "/SFX_Ring_Inner");

					// The middle and outer rings animate only if the story player stored them as
					// set. All three stored flags are then cleared, so a later intro does not
					// replay them.
					if(manager.storyPlayer.storedMiddleRingState == true)
					{
						manager.wallClockManager.middleRingInterpolation.SetStartInterpolation (playableDirector, baseRingState, -180, 0, timelineDuration);
						manager.musicInteractions.PlayOneShotCutsceneEventInstance (selectedSequence + "/SFX_Ring_Middle");
                    }

					if(manager.storyPlayer.storedOuterRingState == true)
					{
						manager.wallClockManager.outerRingInterpolation.SetStartInterpolation (playableDirector, baseRingState, fullRevolution, 0, timelineDuration);
						manager.musicInteractions.PlayOneShotCutsceneEventInstance (selectedSequence + "/SFX_Ring_Outer");
                    }

					manager.storyPlayer.storedOuterRingState = false;
					manager.storyPlayer.storedMiddleRingState = false;
					manager.storyPlayer.storedInnerRingState = false;
				}
				else
				{
					// Ending the default intro sets all three rings to 0.
					manager.wallClockManager.SetCustomClockRingsState (0, 0, 0);
				}
			break;

			case TimelineSequences.Apartment_OfficeDream:
				if (isStart)
				{
					// The 180 and 0 arguments are swapped compared with the intro, and a fixed 18
					// replaces the timeline length.
					manager.wallClockManager.innerRingInterpolation.SetStartInterpolation (playableDirector, fullRevolution, baseRingState, 0, 18);
					manager.musicInteractions.PlayOneShotCutsceneEventInstance (selectedSequence + "/SFX_Ring_Inner");
				}
				else
				{
					manager.wallClockManager.SetCustomClockRingsState (1, 2, 2);
				}
			break;

			case TimelineSequences.Office_ApartmentAlone:
			case TimelineSequences.Office_ApartmentAloneCredits:
				if (isStart)
				{
					// Only the credits variant animates here. Its length is forced to 120, the
					// middle ring is passed -180 then 0 and marked set, and the game is saved at
					// once. The plain variant gets only the shared end reset.
					if (selectedSequence == TimelineSequences.Office_ApartmentAloneCredits)
					{
						timelineDuration = 120;

						manager.wallClockManager.middleRingInterpolation.SetStartInterpolation (playableDirector, -180, baseRingState, 0, timelineDuration);
						manager.musicInteractions.PlayOneShotCutsceneEventInstance (selectedSequence + "/SFX_Ring_Middle");
						manager.storyPlayer.setMiddleRing.state = true;

						manager.worldInteractions.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);
					}
				}
				else
				{
					if (selectedSequence == TimelineSequences.Office_ApartmentAloneCredits)
					{
						manager.wallClockManager.SetCustomClockRingsState (1, 1, 2);
					}
				}
				
			break;


			case TimelineSequences.Office_RestartBackToReality:
				if (isStart)
				{
					// ignore if ring is already active
					if (!manager.storyPlayer.setOuterRing.state)
					{
						// Because the outer ring is marked set and saved right away, a later start
						// of this sequence skips the animation.
						manager.wallClockManager.outerRingInterpolation.SetStartInterpolation (playableDirector, fullRevolution, baseRingState, 0, timelineDuration);
						manager.musicInteractions.PlayOneShotCutsceneEventInstance (selectedSequence + "/SFX_Ring_Outer");
						manager.storyPlayer.setOuterRing.state = true;
						manager.worldInteractions.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);
					}
				}
				else
				{
					manager.wallClockManager.SetCustomClockRingsState (1, 2, 1);
				}
				
			break;
			
			
			case TimelineSequences.Apartment_IdleMoment:
			case TimelineSequences.Office_Ending:
				if (isStart)
				{
					// Drives both clock hands from Story_World.worldTime toward 0 over the trimmed
					// length, which equals timelineDuration.
					float duration = (float)GetTimelineAsset (selectedSequence).duration - 1;
					manager.wallClockManager.handMinutesInterpolation.SetStartInterpolation (playableDirector, Story_World.worldTime, 0, 0, duration);
					manager.wallClockManager.handSecondsInterpolation.SetStartInterpolation (playableDirector, Story_World.worldTime, 0, 0, duration);
				}
			break;
		}

		if (!isStart)
		{
			manager.wallClockManager.ResetAllActiveAnimatedInterpolations ();
		}
	}


	private void SetSequenceProperties (TimelineSequences selectedSequence, bool isStart)
	{
		// Music always plays on start. For example, with sequenceToStartAfterLoad set to
		// Office_Ending, starting Apartment_Start plays its music but leaves rings and cameras
		// alone. On end, both ring and camera passes always run.
		if (isStart)
		{
			SetSequenceMusic (selectedSequence);
		}
		
		if (!isStart || sequenceToStartAfterLoad == TimelineSequences.None || sequenceToStartAfterLoad == TimelineSequences.Intro_Default)
		{
			SetSequenceRingsProperties (selectedSequence, isStart);
			SetSequenceCameraAndFades (selectedSequence, isStart);
		}
	}


	private void ResetRings ()
	{
		manager.storyPlayer.setInnerRing.ResetValues ();
		manager.storyPlayer.setMiddleRing.ResetValues ();
		manager.storyPlayer.setOuterRing.ResetValues ();
	}
	

	/// <summary>
	/// Handles per-sequence camera, fade, UI and scene-state changes in start and end halves. A
	/// sequence without its own case only re-enables the main camera when it ends.
	/// </summary>
	public void SetSequenceCameraAndFades (TimelineSequences selectedSequence, bool isStart)
	{
		if (isStart)
		{
			RefreshMainMenuReflectionProbe (selectedSequence);
		}
		
		switch (selectedSequence)
		{
			case TimelineSequences.Intro_RestartBackToReality:
			case TimelineSequences.Intro_Quick:
			case TimelineSequences.Intro_Quick_ApartmentAlone:
			case TimelineSequences.Intro_Default:
				if (isStart)
				{
					manager.cameraController.ToggleMainMenuCam (true);

					// The fade from black (Alpha with 5f) is skipped for
					// Intro_RestartBackToReality. It is also skipped for Intro_Default when the
					// after-load value read through manager.timelineManager is Intro_Default as
					// well.
					if (selectedSequence != TimelineSequences.Intro_Default || manager.timelineManager.sequenceToStartAfterLoad != TimelineSequences.Intro_Default)
					{
						if(selectedSequence != TimelineSequences.Intro_RestartBackToReality)
						{
							Fade.use.SetFadePlane (Fade.FadePlaneStatus.Opaque);
							Fade.use.SetFadePlane (Fade.FadePlaneStatus.Black);
							Fade.use.Alpha (Fade.FadeType.FadeToScene, 5f);
						}
					}
				}
				else
				{
					// Ending any intro returns to the initial main menu. Only the
					// restart-back-to-reality intro starts the continue button control first.
					manager.guiMainMenu.isInitialMenu = true;
					
					if(selectedSequence == TimelineSequences.Intro_RestartBackToReality)
					{
						manager.guiMainMenu.StartContinueButtonControl();
					}
					
					manager.guiMainMenu.ShowMainMenu (true);
				}
				
			break;

			case TimelineSequences.ApartmentAlone_Exit:
				if (isStart)
				{
					manager.cameraController.ToggleMainMenuCam (true);
				}
				else
				{
					manager.guiMainMenu.ShowMainMenu (true);

					manager.worldInteractions.willWaitForDynamicGI = true;
				}
			break;

			
			case TimelineSequences.Office_ApartmentAlone:
			case TimelineSequences.Office_ApartmentAloneCredits:
				if (isStart)
				{
					// Both office-to-alone variants set the clock to 3540 in cutscene mode on
					// start. On end they hand the sequence to
					// worldInteractions.waitingForCutscene.
					manager.wallClockManager.SetClockTime (3540, true, true, false);
					manager.wallClockManager.currentClockMode = ClockModes.Cutscene;

					manager.cameraController.ToggleMainMenuCam (true);
				}
				else
				{
					manager.worldInteractions.waitingForCutscene = selectedSequence;
				}
			break;


			case TimelineSequences.Elevator_Intro:
			case TimelineSequences.Elevator_Intro_ApartmentAlone:
				if (isStart)
				{
					// In the Apartment scene the apartment receives a render state for this
					// sequence and refreshed tutorial text. Non-elevator items are then hidden and
					// the elevator camera feeds the canvas plane. The end half undoes these steps
					// in reverse order and starts the active scene.
					if(ToolsScenes.activeSceneType == SceneType.Apartment)
					{
						manager.apartmentManager.SetTimelineSequenceCustomRenderState(selectedSequence);

						if (manager.apartmentManager != null)
						{
							manager.apartmentManager.UpdateAllTutorialLinesLanguages();
						}
					}

					manager.SetNonElevatorSceneItems(false);

					SetSelectedCameraTargetTexture (cameraElevator, true);
					manager.SetElevatorMirrors (true);
				}
				else
				{
					manager.SetElevatorMirrors (false);
					SetSelectedCameraTargetTexture (cameraElevator, false);

					manager.SetNonElevatorSceneItems(true);
					manager.worldInteractions.StartActiveScene();
				}
				
			break;


			case TimelineSequences.RestartLoopStart:
				if (isStart)
				{
					// If First run, canvasRenderToTexturePlane is not Activated
					canvasRenderToTexturePlane.gameObject.SetActive (true);

					// Freezes one frame of the main camera into the shared texture and shows it.
					// The plane is then set to opaque white, because
					// EnableRenderTextureToCanvasPlane leaves it at alpha 0.
					RenderSelectedCameraSingleFrameToTexture (manager.cameraController.mainCam);
					EnableRenderTextureToCanvasPlane (manager.cameraController.mainCam);

					Color color = Color.white;
					canvasRenderToTexturePlane.color = color;
				}
				else
				{
					DisableRenderTextureToCanvasPlane ();

					manager.worldInteractions.willWaitForDynamicGI = true;
				}
				
			break;


			case TimelineSequences.Apartment_End:
				if (isStart)
				{
					// On start this shows the menu camera, stops the neighbour baby ambience and
					// sets the clock to 580. On end it leaves an opaque black fade plane with the
					// main camera active.
					manager.cameraController.ToggleMainMenuCam (true);
					manager.SetAudioAmbientInstance (AudioEventInstanceID.NeighbourBaby, false);
					manager.wallClockManager.SetClockTime (580, true, true, false);
				}
				else
				{
					manager.worldInteractions.willWaitForDynamicGI = true;

					Fade.use.SetFadePlane (Fade.FadePlaneStatus.Opaque);
					Fade.use.SetFadePlane (Fade.FadePlaneStatus.Black);
					manager.cameraController.EnableSelectedCam (manager.cameraController.mainCam);
				}
				
			break;


			case TimelineSequences.ApartmentAlone_Start:
			case TimelineSequences.Apartment_Start:
				if (isStart)
				{
					// The world pause and the ambience change apply only in the Apartment scene,
					// while the menu camera is shown in either scene.
					if(ToolsScenes.activeSceneType == SceneType.Apartment)
					{
						manager.worldInteractions.PauseWorld (PauseType.StartSequence);
					}

					manager.cameraController.ToggleMainMenuCam (true);

					if(ToolsScenes.activeSceneType == SceneType.Apartment)
					{
						manager.SetAudioAmbientInstance (AudioEventInstanceID.NeighbourBaby, false);
					}
				}
				else
				{
                    // The end branches are tried in order. An Office_Ending after-load value sets
                    // waitingForCutscene to Apartment_Start. Otherwise a started restart-day story
                    // runs the ongoing-day setup, and failing that the Apartment or ApartmentAlone
                    // first-day setup runs. Every path finishes on a black fade with the main
                    // camera.
                    if (sequenceToStartAfterLoad == TimelineSequences.Office_Ending)
                    {
                        manager.worldInteractions.waitingForCutscene = TimelineSequences.Apartment_Start;
						manager.worldInteractions.willWaitForDynamicGI = true;
                    }
                    else if (manager.storyWorld.RestartDayNewStory.isStarted || manager.storyWorld.RestartDayOngoingStory.isStarted)
					{
                        manager.storyPlayer.OnGoingDayWorldSetup();
					}
					else if (ToolsScenes.activeSceneType == SceneType.Apartment)
					{
						manager.storyPlayer.FirstDayWorldSetup();
					}
					else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
					{
						manager.storyPlayer.FirstDayAloneInsideWorldSetup();
					}

					Fade.use.SetFadePlane (Fade.FadePlaneStatus.Opaque);
					Fade.use.SetFadePlane (Fade.FadePlaneStatus.Black);
					manager.cameraController.EnableSelectedCam (manager.cameraController.mainCam);
				}
				
			break;


			case TimelineSequences.Apartment_IdleMoment:
				if (isStart)
				{
					// The platform credits are shown here and hidden again by
					// ResetGlobalSequenceAssets when the sequence ends.
					SetConsoleSpecificCredits ();

					manager.worldInteractions.PauseWorld(PauseType.StartSequence);
					manager.cameraController.ToggleMainMenuCam (true);
				}
				else
				{
					manager.worldInteractions.willWaitForDynamicGI = true;
				}
				
			break;


			case TimelineSequences.Office_ForgetEverything:
				if (isStart)
				{
					// Routes this sequence's own camera into the shared texture and disables the
					// office's real clock light. EndSequence detaches that camera when the
					// sequence ends.
					manager.cameraController.ToggleMainMenuCam (true);
					SetSelectedCameraTargetTexture (cameraOfficeForgetEverything, true);
					manager.officeManager.lightClockReal.enabled = false;
				}

			break;


			case TimelineSequences.Apartment_OfficeDream:
			case TimelineSequences.Apartment_Office:
				if (isStart)
				{
                    manager.wallClockManager.currentClockMode = ClockModes.Cutscene;

                    // Apartment_Office sets the clock to 3480 and the dream variant sets it to
                    // 600. Both run in cutscene mode with the world paused.
                    if (selectedSequence == TimelineSequences.Apartment_Office)
                    {
                        manager.wallClockManager.SetClockTime (3480, true, true, false);
                    }
                    else
                    {
                        manager.wallClockManager.SetClockTime (600, true, true, false);
                    }

                    manager.worldInteractions.PauseWorld(PauseType.StartSequence);
                    manager.cameraController.ToggleMainMenuCam (true);
				}
				else
				{
					manager.worldInteractions.willWaitForDynamicGI = true;
				}
				
			break;


			case TimelineSequences.Office_Ending:
				if (isStart)
				{
					// There is no end half, because OnPlayableDirectorStopped chains Office_Ending
					// into Apartment_Start instead.
					manager.wallClockManager.currentClockMode = ClockModes.Cutscene;
                    manager.worldInteractions.PauseWorld(PauseType.StartSequence);
					manager.cameraController.ToggleMainMenuCam (true);
				}
				
			break;


			case TimelineSequences.Office_RestartBackToReality:
				if (isStart)
				{
					manager.cameraController.ToggleMainMenuCam (true);
				}
				else
				{
					manager.guiMainMenu.StartContinueButtonControl();
					manager.guiMainMenu.ShowMainMenu (true);
				}
				
			break;

			case TimelineSequences.RestartBackToReality_Office:
				if (!isStart)
				{
					// Leaves the initial menu state, resets the office, and waits for both this
					// cutscene and dynamic GI.
					manager.guiMainMenu.isInitialMenu = false;
					manager.officeManager.SetOfficeInitialState();
					manager.worldInteractions.waitingForCutscene = selectedSequence;
					manager.worldInteractions.willWaitForDynamicGI = true;
				}
				
			break;


			default:
				if (!isStart)
				{
					manager.cameraController.EnableSelectedCam (manager.cameraController.mainCam);
				}
			break;
		}
	}


	private void SetConsoleSpecificCredits ()
	{
		// Turns all five credit objects off, then turns on the one that matches
		// Manager.activePlatform. A platform not listed keeps all five off.
		creditsSteam.SetActive (false);
		creditsXbox.SetActive (false);
		creditsPS.SetActive (false);
		creditsSwitch.SetActive (false);
		creditsIOS.SetActive (false);

		if (Manager.activePlatform == ActivePlatform.Windows)
		{
			creditsSteam.SetActive (true);
		}
		else if (Manager.activePlatform == ActivePlatform.XboxOne)
		{
			creditsXbox.SetActive (true);
		}
		else if (Manager.activePlatform == ActivePlatform.PS4)
		{
			creditsPS.SetActive (true);
		}
		else if (Manager.activePlatform == ActivePlatform.NintendoSwitch)
		{
			creditsSwitch.SetActive (true);
		}
		else if (Manager.activePlatform == ActivePlatform.iOS)
		{
			creditsIOS.SetActive (true);
		}
	}


	private void SetSequenceMusic (TimelineSequences selectedSequence)
	{
		// Event paths are the enum name plus a suffix. For example, RestartLoopStart after a
		// RestartShotByCop restart plays RestartLoopStart/MX_Main_Pain, and unlisted restart kinds
		// keep MX_Main_Neutral.
		if (selectedSequence == TimelineSequences.RestartLoopStart)
		{
			string musicString = "/MX_Main_Neutral";			
			KnowledgeType lastKnowledgeType = manager.worldInteractions.GetLastRestartPlayerKnowledge().restartKnowledgeType;

			if(lastKnowledgeType == KnowledgeType.RestartBeatUp || lastKnowledgeType == KnowledgeType.RestartSuffocated  || lastKnowledgeType == KnowledgeType.RestartHeadButted  || lastKnowledgeType == KnowledgeType.RestartShotByCop || lastKnowledgeType == KnowledgeType.RestartElectrocuted  || lastKnowledgeType == KnowledgeType.RestartShotHimself)
			{
				musicString = "/MX_Main_Pain";
			}
			else if(lastKnowledgeType == KnowledgeType.RestartRedeemedAll  || lastKnowledgeType == KnowledgeType.RestartBetrayWife || lastKnowledgeType == KnowledgeType.RestartConfessWife  || lastKnowledgeType == KnowledgeType.RestartLieWife)
			{
				musicString = "/MX_Main_Emotional";
			}

			manager.musicInteractions.PlayOneShotCutsceneEventInstance (selectedSequence + musicString);
		}
		else
		{
			manager.musicInteractions.PlayOneShotCutsceneEventInstance (selectedSequence + "/MX_Main");
		}

		manager.musicInteractions.PlayOneShotCutsceneEventInstance (selectedSequence + "/SFX_Main");

		// Both flags are reset before the switch. Sequences in the last group, or any not listed,
		// end with both false, so EndSequence stops their stings.
		keepPlayingAfterCutsceneEnds = false;
		keepPlayingInMenu = false;

		switch (selectedSequence)
		{
			case TimelineSequences.Intro_Default:
			case TimelineSequences.Intro_Quick:
			case TimelineSequences.Intro_Quick_ApartmentAlone:
			case TimelineSequences.Intro_RestartBackToReality:
			case TimelineSequences.Office_ApartmentAlone:
			case TimelineSequences.Office_RestartBackToReality:
			case TimelineSequences.ApartmentAlone_Exit:
				keepPlayingAfterCutsceneEnds = true;
				keepPlayingInMenu = true;
			break;

			case TimelineSequences.Apartment_Start:
			case TimelineSequences.Apartment_End:
			case TimelineSequences.Apartment_OfficeDream:
			case TimelineSequences.Apartment_Office:
			case TimelineSequences.ApartmentAlone_Start:
			case TimelineSequences.RestartLoopStart:
			case TimelineSequences.Elevator_Intro:
			case TimelineSequences.Elevator_Intro_ApartmentAlone:
			case TimelineSequences.RestartBackToReality_Office:
				keepPlayingAfterCutsceneEnds = true;
			break;


			case TimelineSequences.Apartment_IdleMoment:
			case TimelineSequences.Office_Ending:
			case TimelineSequences.Office_ApartmentAloneCredits:
			case TimelineSequences.Office_ForgetEverything:
			break;
		}
	}
	

	/// <summary>
	/// None or any value without a branch returns null. When a sequence is added, this must stay in
	/// step with GetTimelinSequence and the inspector fields.
	/// </summary>
	private TimelineAsset GetTimelineAsset (TimelineSequences selectedSequence)
	{
		TimelineAsset selectedTimeLineAsset = null;

		if (selectedSequence == TimelineSequences.Intro_Default)
		{
			selectedTimeLineAsset = intro_Default;
		}
		else if (selectedSequence == TimelineSequences.Apartment_End)
		{
			selectedTimeLineAsset = apartment_End;
		}
		else if (selectedSequence == TimelineSequences.Apartment_Start)
		{
			selectedTimeLineAsset = apartment_Start;
		}
		else if (selectedSequence == TimelineSequences.Intro_Quick)
		{
			selectedTimeLineAsset = intro_Quick;
		}
		else if (selectedSequence == TimelineSequences.Intro_Quick_ApartmentAlone)
		{
			selectedTimeLineAsset = intro_Quick_ApartmentAlone;
		}
		else if (selectedSequence == TimelineSequences.Intro_RestartBackToReality)
		{
			selectedTimeLineAsset = intro_RestartBackToReality;
		}
		else if (selectedSequence == TimelineSequences.Apartment_IdleMoment)
		{
			selectedTimeLineAsset = apartment_IdleMoment;
		}
		else if (selectedSequence == TimelineSequences.Apartment_OfficeDream)
		{
			selectedTimeLineAsset = apartment_OfficeDream;
		}
		else if (selectedSequence == TimelineSequences.Apartment_Office)
		{
			selectedTimeLineAsset = apartment_Office;
		}
		else if (selectedSequence == TimelineSequences.Office_Ending)
		{
			selectedTimeLineAsset = office_Ending;
		}
		else if (selectedSequence == TimelineSequences.Office_ApartmentAlone)
		{
			selectedTimeLineAsset = office_ApartmentAlone;
		}
		else if (selectedSequence == TimelineSequences.Office_ApartmentAloneCredits)
		{
			selectedTimeLineAsset = office_ApartmentAloneCredits;
		}
		else if (selectedSequence == TimelineSequences.Office_RestartBackToReality)
		{
			selectedTimeLineAsset = office_RestartBackToReality;
		}
		else if (selectedSequence == TimelineSequences.Office_ForgetEverything)
		{
			selectedTimeLineAsset = office_ForgetEverything;
		}
		else if (selectedSequence == TimelineSequences.ApartmentAlone_Start)
		{
			selectedTimeLineAsset = apartmentAlone_Start;
		}
		else if (selectedSequence == TimelineSequences.ApartmentAlone_Exit)
		{
			selectedTimeLineAsset = apartmentAlone_Exit;
		}
		else if (selectedSequence == TimelineSequences.Elevator_Intro)
		{
			selectedTimeLineAsset = elevator_Intro;
		}
		else if (selectedSequence == TimelineSequences.Elevator_Intro_ApartmentAlone)
		{
			selectedTimeLineAsset = elevator_Intro_ApartmentAlone;
		}
		else if (selectedSequence == TimelineSequences.RestartLoopStart)
		{
			selectedTimeLineAsset = restartLoopStart;
		}
		else if (selectedSequence == TimelineSequences.RestartBackToReality_Office)
		{
			selectedTimeLineAsset = restartBackToReality_Office;
		}

		return selectedTimeLineAsset;
	}


	private TimelineSequences GetTimelinSequence (PlayableAsset selectedTimeline)
	{
		// Reverse lookup that compares the asset against each field. An asset matching none of
		// them gives None.
		TimelineSequences selectedTimelineSequence = TimelineSequences.None;

		if (selectedTimeline == intro_Default)
		{
			selectedTimelineSequence = TimelineSequences.Intro_Default;
		}
		else if (selectedTimeline == apartment_Start)
		{
			selectedTimelineSequence = TimelineSequences.Apartment_Start;
		}
		else if (selectedTimeline == apartment_End)
		{
			selectedTimelineSequence = TimelineSequences.Apartment_End;
		}
		else if (selectedTimeline == intro_Quick)
		{
			selectedTimelineSequence = TimelineSequences.Intro_Quick;
		}
		else if (selectedTimeline == intro_Quick_ApartmentAlone)
		{
			selectedTimelineSequence = TimelineSequences.Intro_Quick_ApartmentAlone;
		}
		else if (selectedTimeline == intro_RestartBackToReality)
		{
			selectedTimelineSequence = TimelineSequences.Intro_RestartBackToReality;
		}
		else if (selectedTimeline == apartment_IdleMoment)
		{
			selectedTimelineSequence = TimelineSequences.Apartment_IdleMoment;
		}
		else if (selectedTimeline == apartment_OfficeDream)
		{
			selectedTimelineSequence = TimelineSequences.Apartment_OfficeDream;
		}
		else if (selectedTimeline == apartment_Office)
		{
			selectedTimelineSequence = TimelineSequences.Apartment_Office;
		}
		else if (selectedTimeline == office_Ending)
		{
			selectedTimelineSequence = TimelineSequences.Office_Ending;
		}
		else if (selectedTimeline == office_ApartmentAlone)
		{
			selectedTimelineSequence = TimelineSequences.Office_ApartmentAlone;
		}
		else if (selectedTimeline == office_ApartmentAloneCredits)
		{
			selectedTimelineSequence = TimelineSequences.Office_ApartmentAloneCredits;
		}
		else if (selectedTimeline == office_ForgetEverything)
		{
			selectedTimelineSequence = TimelineSequences.Office_ForgetEverything;
		}
		else if (selectedTimeline == apartmentAlone_Start)
		{
			selectedTimelineSequence = TimelineSequences.ApartmentAlone_Start;
		}
		else if (selectedTimeline == office_RestartBackToReality)
		{
			selectedTimelineSequence = TimelineSequences.Office_RestartBackToReality;
		}
		else if (selectedTimeline == apartmentAlone_Exit)
		{
			selectedTimelineSequence = TimelineSequences.ApartmentAlone_Exit;
		}
		else if (selectedTimeline == elevator_Intro)
		{
			selectedTimelineSequence = TimelineSequences.Elevator_Intro;
		}
		else if (selectedTimeline == elevator_Intro_ApartmentAlone)
		{
			selectedTimelineSequence = TimelineSequences.Elevator_Intro_ApartmentAlone;
		}
		else if (selectedTimeline == restartLoopStart)
		{
			selectedTimelineSequence = TimelineSequences.RestartLoopStart;
		}
		else if (selectedTimeline == restartBackToReality_Office)
		{
			selectedTimelineSequence = TimelineSequences.RestartBackToReality_Office;
		}

		return selectedTimelineSequence;
	}


	private void ReleaseRenderTexture ()
	{
		if (activeScreenRenderTexture != null)
		{
			// Release frees the texture's GPU resources, while the reference stays until the next
			// assignment replaces it.
			activeScreenRenderTexture.Release ();
		}
	}


	private RenderTexture AssignRenderTextureToCamera (Camera selectedCamera)
	{
		ReleaseRenderTexture ();

		// Sized to the current screen with a 24-bit depth buffer, for example 1920 by 1080.
		// Because the old texture is released first, only one texture is in use at a time.
		activeScreenRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
		selectedCamera.targetTexture = activeScreenRenderTexture;

		return activeScreenRenderTexture;
	}


	public void RenderSelectedCameraSingleFrameToTexture (Camera selectedCamera)
	{
		// Renders exactly one frame, then detaches the texture, so the camera draws to the screen
		// again while the texture keeps that frame.
		AssignRenderTextureToCamera (selectedCamera);

		selectedCamera.Render ();
		selectedCamera.targetTexture = null;
	}


	public void SetSelectedCameraTargetTexture (Camera selectedCamera, bool enable)
	{
		// The camera gets its texture before the plane is shown, because
		// EnableRenderTextureToCanvasPlane logs an error without one. When disabling, the texture
		// is detached before it is released, and the camera is turned off last.
		if (enable)
		{
			selectedCamera.enabled = true;
			AssignRenderTextureToCamera (selectedCamera);
			
			EnableRenderTextureToCanvasPlane (selectedCamera);
		}
		else
		{
			selectedCamera.targetTexture = null;
			DisableRenderTextureToCanvasPlane ();
			selectedCamera.enabled = false;
		}
	}
	

	public void EnableRenderTextureToCanvasPlane (Camera selectedCamera)
	{
		// Shows the plane at alpha 0 and sets its scale to the camera's viewport rect. For
		// example, a rect 0.5 wide and 1 high gives an x scale of 0.5.
		if (activeScreenRenderTexture != null)
		{
			canvasRenderToTexturePlane.gameObject.SetActive (true);
			Color color = new Color(1,1,1,0);
			canvasRenderToTexturePlane.color = color;

			RectTransform rectTransform = canvasRenderToTexturePlane.GetComponent<RectTransform>();
			Vector3 scale = rectTransform.localScale;
			scale.y = selectedCamera.rect.height;
			scale.x = selectedCamera.rect.width;
			rectTransform.localScale = scale;

			canvasRenderToTexturePlane.texture = activeScreenRenderTexture;
		}
		else
		{
			Debug.LogError ("EnableRenderTextureToCanvasPlane(" + selectedCamera.name + ") ERROR, storedScreenRenderTexture has not been DEFINED!");
		}
	}


	public void DisableRenderTextureToCanvasPlane ()
	{
		// Makes the plane transparent, hides it and releases the shared texture. This runs at
		// initialization and whenever a camera stops feeding the plane.
		Color color = new Color(1,1,1,0);
		canvasRenderToTexturePlane.color = color;

		canvasRenderToTexturePlane.gameObject.SetActive (false);
		ReleaseRenderTexture ();
	}
}
