using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// J25-J30 through the host's start: knowledge, audio, cameras and fades, achievements, save and load, logs.
public class ServiceJobsTests {
	/// <summary>
	/// Every step ends in "\n", so scripts can be joined by plain concatenation and each step still
	/// stays on its own line.
	/// </summary>
	const string IntoPlay = "wait 5\nkey Space\nwait 10\nui Continue\nwait 3\n";

	// A new game, into the apartment's hall, and the locked front door tried twice (the player walks there, tries it,
	// and says what the tutorial has him say); then the settings' volume turned down from the pause menu.
	static readonly Lazy<(string output, string data)> newGame = new Lazy<(string, string)>(() => {
		string data = BootTests.NewDataFolder();
		// The second click gets its own wait so its dialog shows after the first one's; J25 reads
		// it from the last "> click Door_Front" on. J26 expects the bus line right after the slide
		// step.
		return (BootTests.Run(data, IntoPlay + "click Door_Front\nwait 12\nclick Door_Front\nwait 10\n"
			+ "key Escape\nwait 2\nui Settings\nslide Volume 0.3\nui Back\nwait 1\n"), data);
	});

	// A game saved inside the apartment: the player knows what makes the living room's painting show its fourth version,
	// and has seen the first three (the first one's achievement already on the platform). The player looks at the painting.
	static readonly Lazy<(string output, string data)> paintingGame = new Lazy<(string, string)>(() => {
		string data = BootTests.NewDataFolder();
		// The save is written before the run starts, so the game reads it at boot. Doubled quotes
		// are how a verbatim string holds one quote.
		File.WriteAllText(Path.Combine(data, "savegame.json"), @"{ ""gotInsideApartment"": true,
			""playerKnowledgeList"": [ { ""name"": ""knowsAboutPregnancy"", ""state"": true, ""total"": 1 },
				{ ""name"": ""knowsSarahBrotherIsKiller"", ""state"": true, ""total"": 1 }, { ""name"": ""livedOfficeFlashback"", ""state"": true, ""total"": 1 } ],
			""playerTrophyList"": [ { ""name"": ""trophyPaintingLivingRoom_01"", ""state"": true, ""total"": 1 },
				{ ""name"": ""trophyPaintingLivingRoom_02"", ""state"": true, ""total"": 1 }, { ""name"": ""trophyPaintingLivingRoom_03"", ""state"": true, ""total"": 1 } ] }");
		// The platform's file already holds the first award. J28 expects it kept in first place
		// and not added twice.
		File.WriteAllText(Path.Combine(data, "savegame_achievements.json"), @"[ ""trophyPaintingLivingRoom_01"" ]");
		return (BootTests.Run(data, IntoPlay + "click Painting_Landscape\nwait 12\n"), data);
	});

	/// <summary>
	/// Single() throws on zero or several files, so every run needs a fresh data folder holding
	/// exactly one session log.
	/// </summary>
	static string LogFile(string data) => File.ReadAllText(Directory.GetFiles(Path.Combine(data, "Logs"), "Log_*.txt").Single());

	/// <summary>
	/// Reads one named entry of a list in the save on disk. Single() throws if the name is absent
	/// or listed twice.
	/// </summary>
	static JsonElement SavedKnowledge(string data, string list, string name) {
		using JsonDocument save = JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "savegame.json")));
		// Clone() keeps the element usable after the document is disposed at the end of this
		// method.
		return save.RootElement.GetProperty(list).EnumerateArray().Single(k => k.GetProperty("name").GetString() == name).Clone();
	}

	[Fact]
	public void J25_KnowledgeFromWhatThePlayerDoesAndFromTheSave() {
		// The first try of the locked door runs the tutorial dialog, whose step gives the player the knowledge; with it the
		// second try opens the other dialog. The knowledge is set once (logged once), however often the door is tried.
		(string doorOutput, string doorData) = newGame.Value;
		string doorLog = LogFile(doorData);
		Assert.Contains("text Text: Locked. Sarah always locks it... where are my keys?", doorOutput);
		// Only the output after the last click is searched, so the "Still locked" line must come
		// from the second try. If no click is echoed, LastIndexOf gives -1 and Substring throws.
		Assert.Contains("text Text: Still locked. I need my keys.", doorOutput.Substring(doorOutput.LastIndexOf("> click Door_Front")));
		// Assert.Single with a predicate fails on zero or on two matching lines, which is what
		// proves "set once".
		Assert.Single(doorLog.Split('\n'), l => l.Contains("[KNOWLEDGE] - GetKnowledge(PLAYER): triedLockedFrontDoor (0) - DAY 0"));
		// This order check holds only because the line above has proved the knowledge line exists;
		// a missing line would give -1 and pass.
		Assert.True(doorLog.IndexOf("GetKnowledge(PLAYER): triedLockedFrontDoor") < doorLog.IndexOf("DoDialog(ACTOR_PLAYER): tutorial_OpenDoor_TriedLockedDoor"));

		(string output, string data) = paintingGame.Value;
		string log = LogFile(data);
		// The player's click ends the wife's idle moment: her knowledge is set, logged with its day.
		Assert.Contains("log: PLAYER ENDED IDLE MOMENT!", output);
		Assert.Contains("[KNOWLEDGE] - GetKnowledge(WIFE): endIdleMoment (0) - DAY 0", log);
		// The saved knowledge chose the painting's fourth version: looking at it gives that trophy knowledge, and the
		// dependency rule rolls the four up into the room's trophy, once (the three saved ones are not given again).
		Assert.Contains("Achievement awarded: trophyPaintingLivingRoom_04", output);
		// Equality on the trimmed line is needed here, because Contains would also match the "_01"
		// to "_04" sub-trophies, which share the prefix.
		Assert.Single(output.Split('\n'), l => l.Trim() == "log: Achievement awarded: trophyPaintingLivingRoom");
		Assert.DoesNotContain("Achievement awarded: trophyPaintingLivingRoom_03", output);
		Assert.True(SavedKnowledge(data, "playerTrophyList", "trophyPaintingLivingRoom_04").GetProperty("state").GetBoolean());
		Assert.True(SavedKnowledge(data, "playerKnowledgeList", "knowsAboutPregnancy").GetProperty("state").GetBoolean());
		// knowsAaronIsKiller is not in the seeded save, yet SavedKnowledge must find it, so the
		// save written back holds the whole list, false entries included.
		Assert.False(SavedKnowledge(data, "playerKnowledgeList", "knowsAaronIsKiller").GetProperty("state").GetBoolean());
		Assert.DoesNotContain("exception: ", output);
	}

	[Fact]
	public void J26_MusicAndSoundsFollowTheGame() {
		string output = newGame.Value.output;
		string[] lines = output.Split('\n').Select(l => l.Trim()).ToArray();
		// Lines are trimmed, so exact equality works. At gives -1 for a missing line, which fails
		// every ">" check below against a found line.
		int At(string line) => Array.IndexOf(lines, line);
		// Loading, menu and intro music; the elevator's music when the game starts; the doors' sounds where the player uses them.
		Assert.True(At("sound: event:/Music/Music_Loading") >= 0);
		Assert.True(At("sound: event:/Music/Music_Menu") > At("sound: event:/Music/Music_Loading"));
		Assert.True(At("sound: event:/Music/TimelineSequences/Elevator_Intro/MX_Main") > At("> ui Continue"));
		Assert.True(At("sound: event:/Sfx/Objects/Door/Door") > At("> click Door_Front"));
		// The tutorial's recorded lines are voiced as they are shown, the second one on the second try.
		Assert.Equal("text Text: Locked. Sarah always locks it... where are my keys?", lines[At("sound: event:/Sfx/Characters/DialogLine Scripts/tutorial_OpenDoor_01_01") + 1]);
		Assert.Equal("text Text: Still locked. I need my keys.", lines[At("sound: event:/Sfx/Characters/DialogLine Scripts/tutorial_OpenDoor_TriedLockedDoor_01_01") + 1]);
		// The cutscenes silence the world's buses while they play; the settings' volume sets the master bus.
		int muted = Array.IndexOf(lines, "bus: Bus:/Master/WorldSfx muted", At("> ui Continue"));
		Assert.True(muted > 0);
		// The WorldSfx bus is back at volume 1 after the mute and before the first door click, so
		// the player acts with the world audible.
		Assert.InRange(Array.IndexOf(lines, "bus: Bus:/Master/WorldSfx volume 1", muted), muted, At("> click Door_Front"));
		Assert.Equal("bus: Bus:/Master volume 0.3", lines[At("> slide Volume 0.3") + 1]);
		Assert.DoesNotContain("exception: ", output);
	}

	[Fact]
	public void J27_CamerasSwitchAndFade() {
		string[] lines = newGame.Value.output.Split('\n').Select(l => l.Trim()).ToArray();
		int At(string line) => Array.IndexOf(lines, line);
		// The menu camera under the main menu; the game camera, faded in, once the game starts.
		Assert.True(At("camera: Camera_MainMenu") > At("> key Space"));
		Assert.True(At("camera: Camera_Main") > At("> ui Continue"));
		// The fade follows the camera switch directly, on the next line.
		Assert.Equal("fade: FadeToScene", lines[At("camera: Camera_Main") + 1]);
		// Looking at a painting: a fade out, its close-up through the secondary camera, a fade in.
		string[] painting = paintingGame.Value.output.Split('\n').Select(l => l.Trim()).ToArray();
		int close = Array.IndexOf(painting, "camera: Camera_Secondary");
		Assert.True(close > Array.IndexOf(painting, "> click Painting_Landscape"));
		// (the actors' own lines may come between, in the same frames)
		Assert.Equal("fade: FadeToOpaque", painting[Array.FindLastIndex(painting, close, l => l.StartsWith("fade: "))]);
		Assert.Equal("fade: FadeToScene", painting[Array.FindIndex(painting, close, l => l.StartsWith("fade: "))]);
	}

	[Fact]
	public void J28_AchievementsAreKeptByThePlatformAndSaved() {
		(string output, string data) = paintingGame.Value;
		// The platform keeps each award once: the first painting's was already there, the new ones are added.
		string[] awarded = JsonSerializer.Deserialize<string[]>(File.ReadAllText(Path.Combine(data, "savegame_achievements.json")));
		// Assert.Equal on arrays checks order as well. The kept award comes first, then the new
		// ones in the order they were awarded: the sub-trophy, then the room's.
		Assert.Equal(new[] { "trophyPaintingLivingRoom_01", "trophyPaintingLivingRoom_04", "trophyPaintingLivingRoom" }, awarded);
		// The save holds the trophies at once (the sub-trophy and the room's).
		Assert.True(SavedKnowledge(data, "playerTrophyList", "trophyPaintingLivingRoom").GetProperty("state").GetBoolean());
		// The bedroom's trophy, never earned, is still saved, as false.
		Assert.False(SavedKnowledge(data, "playerTrophyList", "trophyPaintingBedroom").GetProperty("state").GetBoolean());
		// No Steam client here: the platform's file is the only record, and nothing fails for it.
		Assert.DoesNotContain("exception: ", output);
	}

	[Fact]
	public void J29_TheSaveChoosesTheFirstSceneAndABrokenSaveStartsANewGame() {
		// A save left alone in the apartment: the next start loads that level; unreadable preferences start from the defaults.
		string alone = BootTests.NewDataFolder();
		// A save holding only this flag; every other field is left to the game.
		File.WriteAllText(Path.Combine(alone, "savegame.json"), @"{ ""loadingApartmentAlone"": true }");
		File.WriteAllText(Path.Combine(alone, "savegame_prefs.json"), "{ not json");
		// With no keys pressed, the run only boots into the scene the save picks.
		string aloneOutput = BootTests.Run(alone, "wait 8\n");
		Assert.DoesNotContain("There is no saved game", aloneOutput);
		Assert.Contains("scene loaded: Apartment_Alone", aloneOutput);
		// Apartment_02 is the scene a new game loads (see the broken save below), so it must not
		// appear here.
		Assert.DoesNotContain("scene loaded: Apartment_02", aloneOutput);
		Assert.Contains("warning: AsyncLoadDataOperation: load failed", aloneOutput);
		// After the run the preferences file parses as a JSON object, so the defaults were written
		// back over the broken text.
		using (JsonDocument prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(alone, "savegame_prefs.json"))))
			Assert.Equal(JsonValueKind.Object, prefs.RootElement.ValueKind);

		// An unreadable save: a new game, in the apartment; starting it writes the new save (the knowledge, the loop times).
		// The preferences are read back too: the volume saved applies to the master bus at the start.
		string broken = BootTests.NewDataFolder();
		// JSON cut short in the middle of a literal, so the whole save is unreadable.
		File.WriteAllText(Path.Combine(broken, "savegame.json"), "{ \"gotInsideApartment\": tru");
		File.WriteAllText(Path.Combine(broken, "savegame_prefs.json"), "{ \"volume\": 0.25 }");
		string brokenOutput = BootTests.Run(broken, IntoPlay);
		Assert.Contains("warning: AsyncLoadDataOperation: load failed", brokenOutput);
		Assert.Contains("There is no saved game, creating a NEW one!", brokenOutput);
		Assert.Contains("scene loaded: Apartment_02", brokenOutput);
		// The volume line must come after the start (index 0 or later) and before the first key
		// step. A missing line gives -1 and fails the range.
		Assert.InRange(brokenOutput.IndexOf("bus: Bus:/Master volume 0.25"), 0, brokenOutput.IndexOf("> key Space"));
		using (JsonDocument save = JsonDocument.Parse(File.ReadAllText(Path.Combine(broken, "savegame.json")))) {
			// The new save was written over the broken one, with its own fields.
			Assert.False(save.RootElement.GetProperty("gotInsideApartment").GetBoolean());
			Assert.True(save.RootElement.GetProperty("playerKnowledgeList").GetArrayLength() > 0);
			Assert.True(save.RootElement.TryGetProperty("totalActorLoopTime", out _));
		}
	}

	[Fact]
	public void J30_TheLogFileHoldsTheSession() {
		(string output, string data) = newGame.Value;
		string log = LogFile(data);
		// The heading, then the manager's, the cutscenes' and the player's lines, each with its day and time.
		Assert.Contains("NEW GAME", log);
		// Log lines carry the day as [000] and the world time as mm:ss:hundredths.
		Assert.Contains("[000] 00:00:00 - [CUTSCENE] - START Sequence (Elevator_Intro)", log);
		Assert.Contains("[MANAGER] - StartActiveScene(Apartment)", log);
		Assert.Contains("PLAYER [GOTO] - IdleStory: IdleTask(0|1) [None] - SetGoToMarker() for Door_Front", log);
		Assert.Contains("[DIALOG] - DoDialog(ACTOR_PLAYER): tutorial_OpenDoor [tutorial_OpenDoor_01] mode FirstDialog", log);
		Assert.Contains("[DIALOG] - EndConversation(ACTOR_PLAYER): tutorial_OpenDoor", log);
		// A line written before the session's log file exists is not lost silently: the game says it skipped it.
		Assert.Contains("does not exist! Skipping write: [000] 00:00:00 - [MANAGER] - Manager Awake()", output);
		Assert.DoesNotContain("Manager Awake()", log);
	}
}
