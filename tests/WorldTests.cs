using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The world's clock and pause, the save and the preferences on disk, and the new game (J16 clock, J29),
// through World_Interactions, Manager, PlatformInterface, NewSaveGameFile and ToolsSaveGame.
public class WorldTests : IDisposable {
	/// <summary>
	/// Each test gets its own folder, so saves and preferences never leak between tests; Dispose
	/// deletes it.
	/// </summary>
	readonly string dataFolder = Path.Combine(Path.GetTempPath(), "worldtests_" + Guid.NewGuid().ToString("N"));
	readonly List<string> exceptions = new List<string>();

	Manager manager;
	World_Interactions world;
	Story_Player storyPlayer;
	ActorContent player;

	public WorldTests() {
		// The handler is subscribed before StartGame, so exceptions thrown while starting are
		// caught as well. The event is static, hence the unsubscribe in Dispose.
		Application.logMessageReceived += OnLog;
		StartGame();
	}

	public void Dispose() {
		Application.logMessageReceived -= OnLog;
		EngineLoop.Reset();
		// These statics outlive a test.
		Manager.currentSaveGame = null;
		Manager.currentGamePrefs = new GamePrefs();
		if (Directory.Exists(dataFolder))
			Directory.Delete(dataFolder, true);
	}

	void OnLog(string message, string stack, LogType type) {
		if (type == LogType.Exception)
			exceptions.Add(message + "\n" + stack);
	}

	// A script's exception inside a frame is logged by the engine, as Unity does; none may happen here.
	void NoScriptFailed() => Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));

	// A fresh start of the program on the same disk: the Content_Manager and Player_Input_Reader prefabs as the
	// game's code reads them (tags, components), the player's knowledge built as Knowledge_Manager builds it.
	void StartGame() {
		// StartGame is also called inside tests to act as a restart: every object goes, the data
		// folder stays.
		EngineLoop.Reset();
		Application.SetPaths(null, dataFolder);
		Manager.currentSaveGame = null;
		Manager.currentGamePrefs = new GamePrefs();
		ToolsScenes.activeSceneType = SceneType.None;
		Scenes.Register(new Player(dataFolder, TextWriter.Null)); // the build's scenes, as the host registers them

		GameObject content = new GameObject("Content_Manager");
		content.tag = "ContentManager";
		content.AddComponent<Content_Manager>();
		Knowledge_Manager knowledgeManager = content.AddComponent<Knowledge_Manager>();
		content.AddComponent<Task_Manager>();
		storyPlayer = content.AddComponent<Story_Player>();
		storyPlayer.enabled = false; // its Update drives the apartment's tutorial, which is not here
		Scenes.Serialized(content);

		player = new ActorContent(Manager.Actors.Player, "Story_Player.graphml", knowledgeManager.allActorsContent);
		storyPlayer.BuildActorKnowledge(player.actorKnowledgeList);
		storyPlayer.BuildActorTrophyList(player.actorTrophyList);

		// The prefab's scripts wake together, with their serialized lists, as when it is instantiated.
		GameObject reader = new GameObject("Player_Input_Reader");
		// The reader stays inactive until its serialized lists are set, so its scripts wake
		// together.
		reader.SetActive(false);
		reader.tag = "PlayerInputReader";
		world = reader.AddComponent<World_Interactions>();
		Music_Interactions music = reader.AddComponent<Music_Interactions>();
		manager = reader.AddComponent<Manager>();
		Scenes.Serialized(reader);
		reader.SetActive(true);
		music.enabled = false; // the music starts with the level setup, which is not here

		GameObject sceneObjects = new GameObject("Scene objects"); // set by the level setup; kept asleep here
		// Inactive, so neither component wakes.
		sceneObjects.SetActive(false);
		manager.timelineManager = sceneObjects.AddComponent<Timeline_Manager>();
		manager.dialogDisplay = sceneObjects.AddComponent<Dialog_Display>();

		PlatformInterface.InitPlatform();
	}

	T Wait<T>(AsyncLoadDataOperation<T> load) where T : class {
		// The load runs beside the frames; no frame runs here, so nothing else moves on meanwhile.
		for (int wait = 0; !load.isDone; wait++) {
			Assert.True(wait < 5000, "the load never ended");
			System.Threading.Thread.Sleep(1);
		}
		return load.data;
	}

	NewSaveGameFile LoadSaveFromDisk() => Wait(PlatformInterface.Instance().LoadDefaultSaveGameFileFromDiskAsync());

	ActorKnowledge Knowledge(string name) => player.actorKnowledgeList.Find(k => k.name == name);

	#region Save
	// J29: what the loop restart saves is on disk, and the next start puts it back into the player's knowledge.
	[Fact]
	public void SavedGameComesBackAtTheNextStart() {
		Manager.currentSaveGame = new NewSaveGameFile(manager.contentManager);
		storyPlayer.knowsAboutCop.state = true;
		storyPlayer.knowsAboutCop.total = 2;
		storyPlayer.restartDay.total = 3;
		storyPlayer.restartSelectedKnowledge = storyPlayer.restartShotByCop;
		Manager.currentSaveGame.gotInsideApartment = true;
		world.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);

		StartGame();
		// Knowledge is fresh before the load, so the checks below prove it came from disk.
		Assert.False(Knowledge("knowsAboutCop").state);
		Manager.currentSaveGame = LoadSaveFromDisk();
		world.ApplySelectedSaveGameSettingsToScripts(Manager.currentSaveGame);

		Assert.True(Manager.currentSaveGame.gotInsideApartment);
		Assert.True(Knowledge("knowsAboutCop").state);
		Assert.Equal(2, Knowledge("knowsAboutCop").total);
		Assert.Equal(3, storyPlayer.restartDay.total);
		Assert.Same(storyPlayer.restartShotByCop, manager.knowledgeManager.lastRestartKnowledge);
		Assert.Equal(3, Manager.currentSaveGame.GetPlayerKnowledgeTotal("restartDay"));
		NoScriptFailed();
	}

	// J1/J29: with no save on disk, or one that cannot be read, the load gives null and SceneLoader makes a new save,
	// in which everything the player knows is still unknown.
	[Fact]
	public void MissingOrBrokenSaveLoadsAsNothingAndANewSaveKnowsNothing() {
		Assert.Null(LoadSaveFromDisk());

		Directory.CreateDirectory(dataFolder);
		// The file is truncated JSON; the load must give null, not throw.
		File.WriteAllText(Path.Combine(dataFolder, "savegame.json"), "{ \"gotInsideApartment\": tru");
		Assert.Null(LoadSaveFromDisk());

		// This is set before the new save is made, to show the new save does not copy what the
		// player knows.
		storyPlayer.knowsAboutCop.state = true;
		NewSaveGameFile newSave = new NewSaveGameFile(manager.contentManager);
		Assert.Equal(player.actorKnowledgeList.Count, newSave.playerKnowledgeList.Count);
		Assert.Equal(player.actorTrophyList.Count, newSave.playerTrophyList.Count);
		Assert.All(newSave.playerKnowledgeList, knowledge => Assert.False(knowledge.state));
		Assert.False(newSave.gotInsideApartment);
	}

	// "delete savegame" writes a new save over the old one, forgets what the player knew and loads the apartment.
	[Fact]
	public void ForceStartNewGameReplacesTheSaveOnDiskAndLoadsTheApartment() {
		Manager.currentSaveGame = new NewSaveGameFile(manager.contentManager);
		storyPlayer.knowsAboutCop.state = true;
		storyPlayer.restartSelectedKnowledge = storyPlayer.restartDrugged;
		Manager.currentSaveGame.backToReality = true;
		world.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);
		// The old reference is kept to prove the save was replaced by a new object.
		NewSaveGameFile oldSave = Manager.currentSaveGame;

		world.ForceStartNewGame();

		Assert.NotSame(oldSave, Manager.currentSaveGame);
		Assert.False(storyPlayer.knowsAboutCop.state);
		Assert.Null(storyPlayer.restartSelectedKnowledge);
		// With no restart knowledge selected, this falls back to restartDay.
		Assert.Same(storyPlayer.restartDay, world.GetLastRestartPlayerKnowledge());
		NewSaveGameFile onDisk = LoadSaveFromDisk();
		Assert.False(onDisk.backToReality);
		Assert.False(onDisk.playerKnowledgeList.Find(k => k.name == "knowsAboutCop").state);
		Assert.Null(onDisk.lastRestartKnowledgeName);
		Assert.Equal(TimelineSequences.Intro_Default, manager.timelineManager.sequenceToStartAfterLoad);
		Assert.True(manager.isLoadingNewLevel);
		Assert.Equal(SceneType.Apartment, manager.selectedMainSceneToLoad);
		NoScriptFailed();
	}
	#endregion

	#region Preferences
	void LoadPrefsAtStart() {
		bool loaded = false;
		manager.StartCoroutine(ToolsSaveGame.LoadAndSetGamePrefs(() => loaded = true));
		// The coroutine needs frames to advance. The sleep lets the file work run beside them. 600
		// frames is ten seconds of game time.
		for (int frame = 0; !loaded; frame++) {
			Assert.True(frame < 600, "the preferences never loaded");
			EngineLoop.Step(1f / 60f);
			System.Threading.Thread.Sleep(1);
		}
	}

	// J5/J6: the first start writes the defaults; changed preferences are read back and applied at the next start.
	[Fact]
	public void PreferencesAreWrittenAtFirstStartAndAppliedAgainAtTheNext() {
		string prefsFile = Path.Combine(dataFolder, "savegame_prefs.json");
		LoadPrefsAtStart();
		Assert.True(File.Exists(prefsFile));
		Assert.Equal(QualitySettings.GetQualityLevel(), Manager.currentGamePrefs.qualityLevel);

		Manager.currentGamePrefs.brightness = 0.8f;
		Manager.currentGamePrefs.selectedLanguage = AvailableLanguages.Japanese;
		Manager.currentGamePrefs.enableSubtitles = false;
		Manager.currentGamePrefs.qualityLevel = 1;
		PlatformInterface.Instance().SaveGamePrefsToDiskAsync(Manager.currentGamePrefs);

		StartGame();
		// Both are set away from the saved values, so the checks show the preferences were
		// applied, not left over.
		Screen.brightness = 0.1f;
		QualitySettings.SetQualityLevel(0);
		LoadPrefsAtStart();

		Assert.Equal(AvailableLanguages.Japanese, Manager.currentGamePrefs.selectedLanguage);
		Assert.False(Manager.currentGamePrefs.enableSubtitles);
		Assert.Equal(0.8f, Screen.brightness);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		NoScriptFailed();
	}

	// The options menu's "restore defaults": every preference back, except a low-framerate pop-up already shown; saved.
	[Fact]
	public void RestoringDefaultPreferencesKeepsTheShownPopupAndSaves() {
		Manager.currentGamePrefs.volume = 0.2f;
		Manager.currentGamePrefs.hasShownLowFpsPopup = true;
		// The manager's flag disagrees with the preferences, so the check shows the restore writes
		// the shown flag back to the manager.
		manager.HasShownLowFrameRatePopUp = false;

		ToolsSaveGame.RestoreGamePrefsToDefault();

		GamePrefs onDisk = Wait(PlatformInterface.Instance().LoadGamePrefsFromDiskAsync());
		Assert.Equal(new GamePrefs().volume, onDisk.volume);
		Assert.True(onDisk.hasShownLowFpsPopup);
		Assert.True(manager.HasShownLowFrameRatePopUp);
	}
	#endregion

	#region Clock and pause
	ActorContent ActivePlayer() {
		Manager.currentSaveGame = new NewSaveGameFile(manager.contentManager);
		player.isActive = true;
		return player;
	}

	// A paused world gives no game time to the loop clock or to the timed actor properties, while frames run.
	[Fact]
	public void PausedWorldStopsGameTimeWhileFramesRun() {
		ActivePlayer();
		Task_Manager taskManager = manager.contentManager.GetComponent<Task_Manager>();
		List<ActorProperty> expiring = new List<ActorProperty>();
		ActorProperty copIsComing = new ActorProperty("copIsComing");
		// The property expires after 1.5 s of game time. The run is 1 s, then 2 s paused, then 1 s
		// more. Had the paused frames counted, it would already have expired at the pause check;
		// counting only game time, it expires during the last second (2 s > 1.5 s).
		ToolsTasks.SetExpireActorProperty(expiring, copIsComing, 1.5f, true);

		void RunFrames(float seconds) {
			// Each frame is 1/60 s, so one second is 60 frames.
			for (int i = 0; i < Mathf.RoundToInt(seconds * 60f); i++) {
				EngineLoop.Step(1f / 60f);
				taskManager.ManageExpireActorPropertyList(expiring);
			}
		}

		RunFrames(1f);
		// The clock is a float sum of 60 steps, so it is compared to two decimals.
		Assert.Equal(1f, Manager.currentSaveGame.totalActorLoopTime, 2);

		world.PauseForCanvasMenu();
		RunFrames(2f);
		Assert.Equal(0f, World_Interactions.worldDeltaTime);
		Assert.Equal(1f, Manager.currentSaveGame.totalActorLoopTime, 2);
		Assert.True(copIsComing.state);

		world.UnPauseForCanvasMenu();
		RunFrames(1f);
		Assert.Equal(2f, Manager.currentSaveGame.totalActorLoopTime, 2);
		Assert.False(copIsComing.state);
		Assert.True(copIsComing.isExpired);
	}

	// The pauses are kept apart: closing the game pause leaves the menu's; resuming the game also ends a sequence's.
	[Fact]
	public void EachPauseEndsOnlyItsOwnExceptResumingTheGameEndsASequencePause() {
		world.PauseWorld(PauseType.InGamePause);
		world.PauseForCanvasMenu();
		world.UnPauseWorld(PauseType.InGamePause);
		Assert.True(world.worldIsPaused);
		Assert.False(world.inGamePaused);

		world.UnPauseForCanvasMenu();
		Assert.False(world.worldIsPaused);

		// A sequence pause is not ended by the menu's unpause, only by resuming the game.
		world.PauseWorld(PauseType.StartSequence);
		world.UnPauseForCanvasMenu();
		Assert.True(world.worldIsPaused);
		world.UnPauseWorld(PauseType.InGamePause);
		Assert.False(world.worldIsPaused);
	}

	// The debug fast time runs the world's clock faster, while the player's own time stays real time.
	[Fact]
	public void FastTimeScaleSpeedsTheWorldNotThePlayersClock() {
		ActivePlayer();
		world.InitializeWorldInteractions();
		world.SetDebugTimeScale(2);

		EngineLoop.Run(1f);

		// At debug scale 2, one real second gives timeScaleFast seconds of world time, while the
		// player's clock keeps real time.
		Assert.Equal(world.timeScaleFast, Manager.currentSaveGame.totalActorLoopTime, 1);
		Assert.Equal(1f, Manager.currentSaveGame.totalPlayerLoopTime, 1);
	}
	#endregion
}
