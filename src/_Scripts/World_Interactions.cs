// The world's clock and pause, the start of the intro and of the running scene, and the game state kept in the savegame.
// A component on the Player_Input_Reader prefab, beside Manager.
using System.Collections.Generic;
using UnityEngine;

public class World_Interactions : MonoBehaviour
{
	public enum TimeScale { Slow, Default, Fast }

	static World_Interactions instance;

	// The game-time step of this frame that the stories, timers and actors use: nothing while the world is paused.
	public static float worldDeltaTime
	{
		get { return (instance != null && instance.worldIsPaused) ? 0f : Time.deltaTime; }
	}

	[Header("TIME SCALE")]
	public float timeScaleSlow = 0.5f;
	public float timeScaleDefault = 1.0f;
	public float timeScaleFast = 8.0f;
	public float timeScaleCurrent = 1.0f;
	public float timeScaleDebug = 1.0f;
	public int timeScaleDebugSliderValue = 1; // 0 = slow, 1 = default, 2 = fast

	[Header("STATE")]
	public bool worldIsPaused;
	public bool inGamePaused;
	public bool showingMainMenu;
	public bool showPlayerGUI;
	public TimelineSequences waitingForCutscene = TimelineSequences.None;
	public bool willWaitForDynamicGI; // set when the scene is ready to start: it starts once nothing is loading and no cutscene plays

	bool menuPause;
	bool gamePause;
	bool sequencePause;
	Manager manager;
	readonly List<Player_Interactions> pausedActors = new List<Player_Interactions>();

	#region Init
	void Awake()
	{
		instance = this;
		manager = GetComponent<Manager>();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	// At the end of each level setup: the level starts at the default speed, and the state it starts from goes to disk.
	public void InitializeWorldInteractions()
	{
		if (manager == null)
			manager = GetComponent<Manager>();

		SetTimescale(TimeScale.Default);
		SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);
	}
	#endregion

	#region Update
	void Update()
	{
		if (manager == null)
			return;

		UpdateLoopTimes();
		UpdateDebugTimeScale();

		if (willWaitForDynamicGI && IsReadyToStartScene())
		{
			willWaitForDynamicGI = false;

			if (manager.guiMainMenu.isInitialMenu)
			{
				// First start: the intro ends on the initial menu, whose Continue starts or resumes the game.
				if (!showingMainMenu)
					StartIntroSequence();
			}
			else
			{
				StartActiveScene();
			}
		}
	}

	bool IsReadyToStartScene()
	{
		return manager.oneTimeGameLevelLoadSetupIsComplete && !manager.isLoadingNewLevel && !manager.isStartingNewLevelSetup
			&& !manager.readyToPressKeyToContinue && manager.guiMainMenu != null && manager.timelineManager != null
			&& !manager.timelineManager.inCutscene;
	}

	void UpdateLoopTimes()
	{
		if (Manager.currentSaveGame == null || worldIsPaused)
			return;

		ActorContent playerContent = GetPlayerContent();
		if (playerContent != null && playerContent.isActive)
		{
			Manager.currentSaveGame.totalActorLoopTime += worldDeltaTime;
			Manager.currentSaveGame.totalPlayerLoopTime += Time.unscaledDeltaTime;
		}
	}
	#endregion

	#region Time Scale
	public void SetTimescale(TimeScale selectedTimeScale)
	{
		timeScaleCurrent = GetTimeScaleValue(selectedTimeScale);
		ApplyTimeScale();
	}

	public void SetDebugTimeScale(int sliderValue)
	{
		timeScaleDebugSliderValue = Mathf.Clamp(sliderValue, 0, 2);
		timeScaleDebug = GetTimeScaleValue((TimeScale)timeScaleDebugSliderValue);
		ApplyTimeScale();
	}

	float GetTimeScaleValue(TimeScale selectedTimeScale)
	{
		switch (selectedTimeScale)
		{
			case TimeScale.Slow: return timeScaleSlow;
			case TimeScale.Fast: return timeScaleFast;
			default: return timeScaleDefault;
		}
	}

	void ApplyTimeScale()
	{
		Time.timeScale = timeScaleCurrent * timeScaleDebug;
	}

	// The debug shortcuts Space / A (Input_Manager sets them while GUI_Debug's keyboard shortcuts are on): while one is held
	// the world runs at GUI_Debug's fast / slow debug scale; let go, at its own again.
	void UpdateDebugTimeScale()
	{
		GUI_Debug guiDebug = manager.guiDebug;
		if (guiDebug == null || guiDebug.enableDebugTimeScale == null || manager.inputManager == null || manager.inputManager.inputTimeScaleFast == null)
			return;

		bool fast = manager.inputManager.inputTimeScaleFast.state;
		bool slow = manager.inputManager.inputTimeScaleSlow.state;
		if (fast || slow)
		{
			guiDebug.enableDebugTimeScale.isEnabled = true;
			Time.timeScale = timeScaleCurrent * (fast ? guiDebug.debugTimeScaleFast : guiDebug.debugTimeScaleSlow);
		}
		else if (guiDebug.enableDebugTimeScale.isEnabled)
		{
			guiDebug.enableDebugTimeScale.isEnabled = false;
			ApplyTimeScale();
		}
	}
	#endregion

	#region Pause
	public void PauseWorld(PauseType pauseType)
	{
		if (pauseType == PauseType.MenuPause)
			menuPause = true;
		else if (pauseType == PauseType.InGamePause)
			gamePause = true;
		else
			sequencePause = true;

		RefreshPauseState();
	}

	// Resuming the game (InGamePause) also ends the pause of a sequence that has ended.
	public void UnPauseWorld(PauseType pauseType)
	{
		if (pauseType == PauseType.MenuPause)
		{
			menuPause = false;
		}
		else
		{
			sequencePause = false;
			if (pauseType == PauseType.InGamePause)
				gamePause = false;
		}

		RefreshPauseState();
	}

	public void PauseForCanvasMenu()
	{
		PauseWorld(PauseType.MenuPause);
	}

	public void UnPauseForCanvasMenu()
	{
		UnPauseWorld(PauseType.MenuPause);
	}

	void RefreshPauseState()
	{
		bool wasPaused = worldIsPaused;
		worldIsPaused = menuPause || gamePause || sequencePause;
		inGamePaused = gamePause;

		if (manager != null && wasPaused != worldIsPaused)
		{
			if (worldIsPaused)
			{
				manager.PauseFluid();
				PauseSceneActors();
			}
			else
			{
				manager.ResumeFluid();
				UnPauseSceneActors();
			}
		}
	}

	// The actors of the scene that are playing hold where they are (their action, agent and animator: Player_Interactions.PauseActor),
	// and go on from there when the world resumes.
	void PauseSceneActors()
	{
		if (manager.allActiveSceneActors == null)
			return;

		foreach (Transform actor in manager.allActiveSceneActors)
		{
			Player_Properties actorProperties = actor != null ? actor.GetComponent<Player_Properties>() : null;
			if (actorProperties == null || actorProperties.currentActorContent == null || !actorProperties.currentActorContent.isActive)
				continue;

			Player_Interactions actorInteractions = actor.GetComponent<Player_Interactions>();
			actorInteractions.PauseActor(PauseType.ManagerPause);
			pausedActors.Add(actorInteractions);
		}
	}

	void UnPauseSceneActors()
	{
		foreach (Player_Interactions actorInteractions in pausedActors)
		{
			if (actorInteractions != null)
				actorInteractions.UnPauseActor();
		}
		pausedActors.Clear();
	}
	#endregion

	#region Game Flow
	// The intro of the level that was loaded: it ends on the initial menu.
	void StartIntroSequence()
	{
		TimelineSequences introSequence = TimelineSequences.Intro_Default;

		if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
			introSequence = TimelineSequences.Intro_Quick_ApartmentAlone;
		else if (ToolsScenes.activeSceneType == SceneType.Office)
			introSequence = TimelineSequences.Intro_RestartBackToReality;
		else if (Manager.currentSaveGame != null && Manager.currentSaveGame.gotInsideApartment)
			introSequence = TimelineSequences.Intro_Quick;

		ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "StartIntroSequence(" + introSequence + ")");
		manager.timelineManager.StartSequence(introSequence);
	}

	// From the initial menu without a game inside the apartment: a new game, which begins with the elevator intro.
	public void StartNewGame()
	{
		willWaitForDynamicGI = false;
		manager.guiMainMenu.isInitialMenu = false;

		Manager.currentSaveGame.totalActorLoopTime = 0f;
		Manager.currentSaveGame.totalPlayerLoopTime = 0f;
		ToolsLogs.WriteLogHeading(manager.contentManager.buildDescription, "DAY " + (manager.storyPlayer.restartDay != null ? manager.storyPlayer.restartDay.total : 0), ToolsLogs.WriteLogType.NewGame);
		SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);

		if (ToolsScenes.activeSceneType == SceneType.Apartment)
			manager.timelineManager.StartSequence(TimelineSequences.Elevator_Intro);
		else
			StartActiveScene();
	}

	// The scene starts running: the menu goes, the world resumes and the actors of the scene start their stories.
	public void StartActiveScene()
	{
		willWaitForDynamicGI = false;
		waitingForCutscene = TimelineSequences.None;

		if (manager.guiMainMenu != null)
		{
			if (manager.guiMainMenu.IsShowing())
				manager.guiMainMenu.HideMainMenu(false);
			manager.guiMainMenu.isInitialMenu = false;
		}

		UnPauseWorld(PauseType.InGamePause);
		showPlayerGUI = true;

		// The objects of the scene come to life too (ResetObject left them inactive at the level setup).
		foreach (Obj_Properties_Class worldObject in manager.allObjectsList)
			worldObject.ActivateObject();

		// The first day starts in the elevator, in the hall's tutorial (Story_Player's ElevatorStartStory).
		if (ToolsScenes.activeSceneType == SceneType.Apartment && !Manager.currentSaveGame.gotInsideApartment)
			manager.storyPlayer.startElevatorStory.state = true;
		// A game continued inside the apartment, whose day no day-setup story has started: the world carries the day on
		// (Story_World's startRestartDayOngoing), which starts its clock.
		else if (ToolsScenes.activeSceneType == SceneType.Apartment && !manager.storyWorld.worldTimeStarted.state)
			manager.storyWorld.startRestartDayOngoing.state = true;
		// The apartment alone starts in its elevator too (Story_Player's ElevatorAloneStartStory).
		else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
			manager.storyPlayer.startElevatorAloneStory.state = true;
		// The office starts with the flashback to the father's office (Story_World's FlashBackStartStory).
		if (ToolsScenes.activeSceneType == SceneType.Office)
			manager.storyWorld.startFlashback.state = true;

		foreach (ActorContent actorContent in manager.knowledgeManager.allActorsContent)
		{
			if (actorContent.actor == Manager.Actors.World)
				actorContent.isActive = true;
			else if (actorContent.playerProperties != null && manager.allActiveSceneActors.Contains(actorContent.playerProperties.transform))
				actorContent.isActive = true;
		}

		// Back to the game camera (which fades the scene in), or fade in where the camera already is.
		Camera_Controller cameraController = manager.cameraController;
		if (cameraController != null && cameraController.currentActiveCam == cameraController.mainMenuCam)
			cameraController.EnableSelectedCam(cameraController.mainCam);
		else if (Fade.use != null && Fade.use.fadeImage != null && Fade.use.fadeImage.color.a > 0f && !Fade.use.isFading)
			Fade.use.Alpha(Fade.FadeType.FadeToScene, 1f);

		ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "StartActiveScene(" + ToolsScenes.activeSceneType + ")");
	}

	// "Delete savegame": a new save replaces the old one on disk, and the game starts over from the apartment's intro.
	public void ForceStartNewGame()
	{
		ToolsLogs.WriteLogHeading(manager.storyPlayer.restartDay != null ? manager.storyPlayer.restartDay.total : 0, ToolsLogs.WriteLogType.RestartGame);

		Manager.currentSaveGame = new NewSaveGameFile(manager.contentManager);
		if (PlatformInterface.IsInstanceValid())
			PlatformInterface.Instance().SaveGameFileToDiskAsync(Manager.currentSaveGame);
		manager.storyPlayer.restartSelectedKnowledge = null;

		ActorContent playerContent = GetPlayerContent();
		if (playerContent != null)
			Manager.currentSaveGame.RestorePlayerKnowledge(playerContent);

		if (manager.guiMainMenu != null && manager.guiMainMenu.IsShowing())
			manager.guiMainMenu.HideMainMenu(true);

		willWaitForDynamicGI = false;
		waitingForCutscene = TimelineSequences.None;
		manager.timelineManager.sequenceToStartAfterLoad = TimelineSequences.Intro_Default;
		manager.StartSelectedScene(SceneType.Apartment);
	}

	public void QuitGame()
	{
		ToolsLogs.WriteLogHeading(ToolsLogs.WriteLogType.QuitGame);
		Application.Quit();
	}
	#endregion

	#region Savegame
	// The player's knowledge, the last restart, the phone's contacts and the flower go into the save, and the save to disk.
	public void SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(NewSaveGameFile saveGame)
	{
		if (saveGame == null)
			return;

		ActorContent playerContent = GetPlayerContent();
		if (playerContent != null)
			saveGame.StorePlayerKnowledge(playerContent);

		if (manager.storyPlayer != null && manager.storyPlayer.restartSelectedKnowledge != null && !string.IsNullOrEmpty(manager.storyPlayer.restartSelectedKnowledge.name))
			saveGame.lastRestartKnowledgeName = manager.storyPlayer.restartSelectedKnowledge.name;

		if (manager.storyPlayer != null)
			saveGame.contactList = manager.storyPlayer.contactList.ConvertAll(contact => contact.contactID);

		if (manager.currentFlower != null && manager.currentFlower.flowerVariables != null)
		{
			Obj_Properties_Class.flowerVariablesClass flower = manager.currentFlower.flowerVariables;
			saveGame.lastLoopFlower = new FlowerSettings();
			saveGame.lastLoopFlower.isValid = true;
			saveGame.lastLoopFlower.plantState = flower.plantState;
			saveGame.lastLoopFlower.flowerState = flower.flowerState;
			saveGame.lastLoopFlower.waterLevel = flower.waterLevel;
			saveGame.lastLoopFlower.loopsWithoutWater = flower.loopsWithoutWater;
		}

		if (PlatformInterface.IsInstanceValid())
			PlatformInterface.Instance().SaveGameFileToDiskAsync(saveGame);
		else
			Debug.LogWarning("SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(): no platform, the save stays in memory.");
	}

	// At each level setup, after the actors' content was reset: the player's knowledge and contacts come back from the save.
	public void ApplySelectedSaveGameSettingsToScripts(NewSaveGameFile saveGame)
	{
		if (saveGame == null)
			return;

		ActorContent playerContent = GetPlayerContent();
		if (playerContent != null)
			saveGame.RestorePlayerKnowledge(playerContent);

		// The contacts the phone learnt, as the level's phone lists them.
		foreach (TextLineID contactID in saveGame.contactList)
		{
			Phone_Manager.Contact contact = manager.phoneManager.currentContactList.Find(item => item.contactID == contactID);
			if (contact != null && !manager.storyPlayer.contactList.Contains(contact))
				manager.storyPlayer.contactList.Add(contact);
		}

		manager.knowledgeManager.lastRestartKnowledge = GetLastRestartPlayerKnowledge();
	}

	// The restart knowledge of the last loop's end; restartDay when no loop has ended yet.
	public ActorKnowledge GetLastRestartPlayerKnowledge()
	{
		ActorContent playerContent = GetPlayerContent();
		if (playerContent != null && Manager.currentSaveGame != null && !string.IsNullOrEmpty(Manager.currentSaveGame.lastRestartKnowledgeName))
		{
			ActorKnowledge lastRestart = playerContent.actorKnowledgeList.Find(knowledge => knowledge.name == Manager.currentSaveGame.lastRestartKnowledgeName);
			if (lastRestart != null)
				return lastRestart;
		}

		return manager.storyPlayer.restartDay;
	}

	ActorContent GetPlayerContent()
	{
		if (manager == null || manager.knowledgeManager == null)
			return null;

		return manager.knowledgeManager.allActorsContent.Find(content => content.actor == Manager.Actors.Player);
	}
	#endregion
}
