using System;
using Xunit;

// J31-J34: the game's own debug tools, each reached from the program's start (the host, SceneLoad, the main menu,
// Continue into the apartment) with an input script, and checked on what the game shows: the debug canvases' texts,
// what OnGUI draws (the `gui` step), the sounds and the game state those show.
public class DebugJobsTests {
	/// <summary>
	/// The waits come before and after each input; Space and then Continue on the main menu take
	/// the game into the apartment.
	/// </summary>
	const string IntoPlay = "wait 5\nkey Space\nwait 10\nui Continue\nwait 5\n";
	// Shift+X held 5 s unlocks the debug options and opens the debug canvas; its first option turns the keyboard shortcuts on.
	const string Unlock = "hold LeftShift X 6\nui allowKeyboardShorctuts\n";

	/// <summary>
	/// Returns the first group of the pattern. The assert fails the test on a missing label before
	/// int.Parse ever sees an empty group.
	/// </summary>
	static int Number(string text, string pattern) {
		System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, pattern);
		Assert.True(match.Success, "no " + pattern);
		return int.Parse(match.Groups[1].Value);
	}
	// The printout from a step on.
	static string From(string output, string step) {
		// The step is matched with its newline, so one step never matches a longer step that
		// starts with the same text. IndexOf takes the step's first occurrence.
		int start = output.IndexOf("> " + step + "\n");
		Assert.True(start >= 0, "no step " + step);
		return output.Substring(start);
	}

	[Fact]
	public void J31_ShiftXHeldFiveSecondsUnlocksTheShortcutsAndTheOverlayPanels() {
		// Shift+X is held 3 s first, then for 6 s inside Unlock. The Shift+X tap after that closes
		// the debug canvas before the F keys are pressed.
		string output = BootTests.Run(BootTests.NewDataFolder(), IntoPlay
			+ "hold LeftShift X 3\n" + Unlock + "keys LeftShift X\n"
			+ "key F3\ngui\nkey F5\ngui\nkey F6\nguiclick PAUSE World\ngui\nkey F7\ngui\n");

		// Held 3 s it does nothing; held over 5 s the debug canvas opens; Shift+X alone then closes it.
		Assert.DoesNotContain("debug canvas", BootTests.AfterStep(output, "hold LeftShift X 3"));
		Assert.Contains("debug canvas opened: Canvas_Debug", BootTests.AfterStep(output, "hold LeftShift X 6"));
		Assert.Contains("debug canvas closed: Canvas_Debug", BootTests.AfterStep(output, "keys LeftShift X"));

		// F3: the global and scene stats; F5: each actor's state, story and task; F6: the dialog timeline, whose button
		// pauses the world; F7: the audio debug panel. Each replaces the last.
		string stats = BootTests.AfterStep(output, "gui"), actors = BootTests.AfterStep(From(output, "key F5"), "gui");
		Assert.Contains("label: Active TimeScale: 1", stats);
		Assert.Contains("label: ActiveScene: Apartment_02", stats);
		Assert.Contains("label: ACTOR_PLAYER / DMG:0", actors);
		Assert.Contains("label: ACTOR_WIFE / DMG:0 / Bathroom", actors);
		Assert.Contains("label: STORY: IdleStory [IdleTask]", actors);
		// The F3 stats are gone from the F5 panel, which shows that one panel replaces the other.
		Assert.DoesNotContain("Active TimeScale", actors);
		// After its button is clicked, the timeline button reads UNPAUSE.
		string timeline = BootTests.AfterStep(From(output, "guiclick PAUSE World"), "gui");
		Assert.Contains("button: UNPAUSE World", timeline);
		Assert.Contains("toggle: [x] Snap to bottom", timeline);
		string audio = BootTests.AfterStep(output, "gui", last: true);
		Assert.Contains("label: AUDIO DEBUG", audio);
		Assert.Contains("label: BUS STATE (isMuted):", audio);
		// No exception from the first hold on, across every panel opened.
		Assert.DoesNotContain("exception: ", From(output, "hold LeftShift X 3"));
	}

	[Fact]
	public void J32_TheDebugCanvasSetsTimeScaleStartsAStoryAndEndsTheDay() {
		// LoadStory closes the canvas. The later Shift+X tap reopens it so restartElectrocuted can
		// be clicked.
		string output = BootTests.Run(BootTests.NewDataFolder(), IntoPlay + Unlock
			+ "ui Player Actions (F5)\nslide Slider 1\nslide Slider 0\nui IsElectrocuted\nui restartDay\n"
			+ "ui Tab_Knowledge\nui Tab_Main\nui Wife_ScriptSelect/SelectActor\n"
			+ "ui Wife_ScriptSelect/DropDownGroup/MainSelect/StorySelect/StoryLayout/Dropdown\nui Item 80: ReadInLivingRoomStory\n"
			+ "ui Wife_ScriptSelect/DropDownGroup/MainSelect/StorySelect/StoryLayout/LoadStory\nwait 1\ngui\nhold Space 1\n"
			+ "keys LeftShift X\nui restartElectrocuted\nwait 1\n");

		// The time-scale slider: fast, then slow.
		Assert.Contains("text Text: Debug timeScale: FAST [8]", BootTests.AfterStep(output, "slide Slider 1"));
		Assert.Contains("text Text: Debug timeScale: SLOW [0.5]", BootTests.AfterStep(output, "slide Slider 0"));
		// An actor option with no actor selected, and the day's own restart, do nothing: the canvas stays open.
		Assert.Equal("", BootTests.AfterStep(output, "ui IsElectrocuted"));
		Assert.Equal("", BootTests.AfterStep(output, "ui restartDay"));
		// The Knowledge tab lists each actor's knowledge.
		Assert.Contains("text ActorName: ACTOR_WIFE", BootTests.AfterStep(output, "ui Tab_Knowledge"));
		// Both labels are looked for in the printout of the same Tab_Knowledge step.
		Assert.Contains("text KnowledgeName: willStartDinner", BootTests.AfterStep(output, "ui Tab_Knowledge"));
		// A story started for the wife closes the canvas, and the actors panel (F5) shows it with its first task.
		Assert.Contains("text Text: SELECTED ACTOR = Wife", BootTests.AfterStep(output, "ui Wife_ScriptSelect/SelectActor"));
		Assert.Contains("debug canvas closed: Canvas_Debug", BootTests.AfterStep(output, "ui Wife_ScriptSelect/DropDownGroup/MainSelect/StorySelect/StoryLayout/LoadStory"));
		string actors = BootTests.AfterStep(output, "gui");
		Assert.Contains("label: STORY: ReadInLivingRoomStory [WaitInBathroom]", actors);
		Assert.Contains("--> WaitAction", actors);
		// With the shortcuts on, Space held runs the world fast: she gets to the bathroom's bolt at once and opens it.
		string fast = BootTests.AfterStep(output, "hold Space 1");
		// The shortcuts are on, so holding Space shows up in the wife's target matching as a fast
		// time scale.
		Assert.Contains("RequestMatchTarget(ACTOR_WIFE) Timescale is fast", fast);
		Assert.Contains("ACTION END: UsingBoltLock", fast);
		// A restart knowledge ends the day with it: the restart cutscene plays its electrocuted music and the day starts over.
		string restart = BootTests.AfterStep(output, "ui restartElectrocuted");
		Assert.Contains("sound: event:/Music/TimelineSequences/RestartLoopStart/MX_Main_Pain", restart);
		Assert.Contains("STARTED 'restartLoopStart'", restart);
		Assert.Contains("AFTER ResetContent()", restart);
		// The Unlock script holds this step, so this checks the whole run after the hold.
		Assert.DoesNotContain("exception: ", BootTests.AfterStep(output, "hold LeftShift X 6"));
	}

	[Fact]
	public void J33_MiddleClickOpensAnObjectsLabelWithTheActionsOfItsKind() {
		// The Shift+X tap closes the debug canvas again before the middle clicks.
		string output = BootTests.Run(BootTests.NewDataFolder(), IntoPlay + Unlock + "ui enabledObjectDebug\nkeys LeftShift X\n"
			+ "mclick Door_Front\nui UNLOCK\nmclick Mug_Sarah\nmclick Door_Front\nui CLOSE ALL\nmclick Flower\n"
			+ "type Loops without water [0]: 3\n");

		// A door: its label and the door actions; UNLOCK opens its bolt lock.
		string door = BootTests.AfterStep(output, "mclick Door_Front");
		Assert.Contains("text Title: Door_Front [Object]", door);
		Assert.Contains("Door: None", door);
		foreach (string action in new[] { "OPEN (Normal)", "CLOSE (Fast)", "UNLOCK", "LOCK (Lock)", "BREAK (Lock)", "Player UseKey" })
			Assert.Contains("text Text: " + action + "\n", door);
		Assert.Contains("debug canvas opened: Canvas_DebugObjects", door);
		Assert.Contains("sound: event:/Sfx/Objects/BoltLock/BoltLock", BootTests.AfterStep(output, "ui UNLOCK"));
		// The trailing space and newline are part of the name text as shown.
		Assert.Contains("text ObjectName_Text: DOOR FRONT \n", From(output, "ui UNLOCK"));
		// A mug: pick up, pills and its state.
		string mug = BootTests.AfterStep(output, "mclick Mug_Sarah");
		Assert.Contains("PickUp: Mug", mug);
		Assert.Contains("text Label: hasSleepingPills", mug);
		Assert.Contains("text Label: currentState", mug);
		// An object that has its label already gets no second one.
		Assert.DoesNotContain("text Title:", BootTests.AfterStep(output, "mclick Door_Front", last: true));
		// The flower: its water and loops, which take a number typed in.
		string flower = BootTests.AfterStep(output, "mclick Flower");
		Assert.Contains("Static: Flower", flower);
		Assert.Contains("text Text: Break Vase", flower);
		Assert.Contains("text Label: Loops without water [3]:", BootTests.AfterStep(output, "type Loops without water [0]: 3"));
		Assert.DoesNotContain("exception: ", From(output, "mclick Door_Front"));
	}

	[Fact]
	public void J34_ShiftDOpensTheScriptBrowserWithRecordingStatusSearchAndPlayback() {
		string output = BootTests.Run(BootTests.NewDataFolder(), IntoPlay + Unlock + "keys LeftShift X\nkeys LeftShift D\n"
			+ "type InputField_Search tell\nui tellAboutDinner_01\nui Dropdown_Language\nui Item 1: French\nui PLAY ALL\nwait 3\n"
			+ "type InputField_Search nothingLikeThis\nui CLEAR SEARCH\nui Toggle_Recorded\n");

		// The recording status of every script, by audio state (every line in data/ voiced), dialog file and actor.
		string browser = BootTests.AfterStep(output, "keys LeftShift D", last: true);
		Assert.Contains("debug canvas opened: Canvas_DebugDialog", browser);
		// The three audio counts and the total come from the labels. "all" is the second number of
		// "SCRIPT SELECT (n of all)".
		int none = Number(browser, @"text Label: No Audio \((\d+)\)"), full = Number(browser, @"text Label: Full Audio \((\d+)\)");
		int partial = Number(browser, @"text Label: Partial Audio \((\d+)\)"), all = Number(browser, @"SCRIPT SELECT \(\d+ of (\d+)\):");
		Assert.True(full > 0, browser);
		Assert.True(none + full + partial <= all, browser);
		Assert.Contains("text Label: DialogPlayerWife", browser);
		Assert.Matches(@"text Label: WIFE \(\d+\)", browser);
		Assert.Contains("SCRIPT SELECT (" + all + " of " + all + "):", browser);
		// Search, then a script's steps with the lengths of their voice lines.
		Assert.Matches(@"SCRIPT SELECT \([1-9]\d* of \d+\):", BootTests.AfterStep(output, "type InputField_Search tell"));
		Assert.Contains("text Text: tellAboutDinner_01", BootTests.AfterStep(output, "type InputField_Search tell"));
		string script = BootTests.AfterStep(output, "ui tellAboutDinner_01");
		Assert.Contains("text Text: What's for dinner?\n", script);
		Assert.Contains("text Text_Duration: 2.08 secs", script);
		Assert.Contains("text Text_TotalDuration: 5.12 secs", script);
		Assert.Contains("text Text_ParentFile: DialogPlayerWife", script);
		Assert.Contains("text Label: French", BootTests.AfterStep(output, "ui Item 1: French"));
		// Play all: each voice line in turn.
		string played = BootTests.AfterStep(output, "ui PLAY ALL") + BootTests.AfterStep(output, "wait 3");
		// IndexOf gives -1 for a missing line, so 03 must be played after 02, and 02 must be
		// played at all.
		Assert.True(played.IndexOf("sound: event:/Sfx/Characters/DialogLine Scripts/tellAboutDinner_01_02") >= 0
			&& played.IndexOf("sound: event:/Sfx/Characters/DialogLine Scripts/tellAboutDinner_01_03")
				> played.IndexOf("sound: event:/Sfx/Characters/DialogLine Scripts/tellAboutDinner_01_02"), played);
		// A search that matches nothing lists nothing; cleared, all again; without the fully recorded ones, the rest.
		Assert.Contains("SCRIPT SELECT (0 of " + all + "):", BootTests.AfterStep(output, "type InputField_Search nothingLikeThis"));
		Assert.Contains("SCRIPT SELECT (" + all + " of " + all + "):", BootTests.AfterStep(output, "ui CLEAR SEARCH"));
		int unrecorded = Number(BootTests.AfterStep(output, "ui Toggle_Recorded"), @"SCRIPT SELECT \((\d+) of \d+\):");
		// Hiding the fully recorded scripts leaves at least the no-audio and partial ones. Because
		// full > 0, it also leaves fewer than all.
		Assert.True(unrecorded >= none + partial && unrecorded < all, "unrecorded " + unrecorded);
		Assert.DoesNotContain("exception: ", From(output, "keys LeftShift D"));
	}
}
