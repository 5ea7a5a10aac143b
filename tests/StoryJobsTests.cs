using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

// J16-J24: the stories, the time loop, cutscenes and time objects, played through the host program from its start.
// The loop's ends are reached as a player reaches them, or from the game's own debug canvas (Shift+X held 5 s opens
// it; its restart buttons call Story_Player.EndDayResult; its time-scale slider runs the world 8 times faster).
// The actors' narrative logs are the session log file the game writes (Logs/Log_*.txt under the data folder).
// Each host run costs a minute or more, so these runs are shared by the tests (one test per job, each on its run's output):
// - the day run: a loop ended from the debug canvas (restartDay first, which is no ending), a look at a painting, the ongoing day that follows
//   played at the fast time scale until its time runs out at 600 s, and the third day begun;
// - the office run: the pocket-watch ending (restartFlashbackOffice) loads the office, the father clicked five times, then "forget everything";
// - the alone run: a save in the apartment alone, its day played in and out to the next;
// - the be-alone run: a save with the office flashback lived, the office from the debug canvas, and Aaron's "be alone" reply.
public class StoryRuns {
	/// <summary>
	/// Like ServiceJobsTests.IntoPlay, but its last wait is 2 s, not 3 s.
	/// </summary>
	public const string ToPlay = "wait 5\nkey Space\nwait 10\nui Continue\nwait 2\n";
	/// <summary>
	/// Shift+X must be held at least 5 s to open the canvas; this step holds it with some margin.
	/// </summary>
	public const string OpenDebugCanvas = "hold LeftShift X 6\n";
	// The debug canvas ends the first day; the next starts with Aaron at home.
	public const string ToTheNextDay = ToPlay + OpenDebugCanvas + "ui restartDay\nui restartOutOfTime\nwait 1\nwait 12\n";

	/// <summary>
	/// One host run on a new data folder. An optional save is seeded first; the log and the save
	/// are read once the run is over.
	/// </summary>
	public class Run {
		public string Data, Output, Log;
		public JsonElement Save;
		public Run(string script, string save = null) {
			Data = BootTests.NewDataFolder();
			// Without a save the run is a new game.
			if (save != null) File.WriteAllText(Path.Combine(Data, "savegame.json"), save);
			Output = BootTests.Run(Data, script);
			Log = File.ReadAllText(Directory.GetFiles(Path.Combine(Data, "Logs"), "Log_*.txt").Single());
			// The document is never disposed, so Save stays readable for as long as the fixture
			// lives.
			Save = JsonDocument.Parse(File.ReadAllText(Path.Combine(Data, "savegame.json"))).RootElement;
		}
		/// <summary>
		/// Single() throws if the knowledge is absent from the save or listed twice.
		/// </summary>
		public JsonElement Knowledge(string name) => Save.GetProperty("playerKnowledgeList").EnumerateArray().Single(k => k.GetProperty("name").GetString() == name);
	}

	/// <summary>
	/// The slider is moved while the canvas is open, between two Shift+X toggles, and the canvas is
	/// then shut before the day plays on.
	/// </summary>
	readonly Lazy<Run> day = new Lazy<Run>(() => new Run(ToPlay + OpenDebugCanvas +
		"ui restartDay\n" +
		"ui restartOutOfTime\nwait 1\nwait 5\n" +
		"wait 2\nclick Painting_Landscape\nwait 8\n" +
		"keys LeftShift X\nslide Slider 1\nkeys LeftShift X\n" +
		"lag 4 80\nwait 3\n"));
	/// <summary>
	/// Five clicks, 4 s apart. J19 counts exactly five click steps before the first Shift+X.
	/// </summary>
	readonly Lazy<Run> office = new Lazy<Run>(() => new Run(ToPlay + OpenDebugCanvas +
		"ui restartFlashbackOffice\nwait 25\n" + string.Concat(Enumerable.Repeat("click ACTOR_FATHER\nwait 4\n", 5)) +
		"keys LeftShift X\nui restartForgetEverything\nwait 20\n"));
	// The back-to-reality run: the office from the flashback; Aaron stares at the clock until its time runs out; then
	// the menu's Continue tried every half second for a minute, the minute hand turned to the loop's mark, and Continue
	// tried again until it opens.
	public const string TryContinue = "ui Continue\nwait 0.5\n";
	readonly Lazy<Run> backToReality = new Lazy<Run>(() => new Run(ToPlay + OpenDebugCanvas +
		"ui restartFlashbackOffice\nwait 20\nclick Clock_Office\nwait 140\n" +
		string.Concat(Enumerable.Repeat(TryContinue, 130)) + "drag Hand_Minutes Dial_55\n" + string.Concat(Enumerable.Repeat(TryContinue, 130))));
	// The day alone from a save left there (Continue plays the elevator's intro): the keys on the front door, a minute
	// and more inside, then out into the hall, and the next day alone begun.
	readonly Lazy<Run> alone = new Lazy<Run>(() => new Run(ToPlay + "wait 1\ndrag HouseKeys Door_Front\nwait 10\nclick Floor_Kitchen\nwait 60\nclick Floor_Outside\nwait 20\n",
		@"{ ""loadingApartmentAlone"": true, ""gotInsideApartment"": true }"));
	// The lived office flashback (in the save) from the debug canvas: the father asks about Elizabeth and Aaron answers he
	// wants to be alone.
	readonly Lazy<Run> beAlone = new Lazy<Run>(() => new Run(ToPlay + OpenDebugCanvas + "ui restartFlashbackOffice\nwait 30\nui aaronBeAlone\nwait 30\n",
		@"{ ""gotInsideApartment"": true, ""playerKnowledgeList"": [ { ""name"": ""livedOfficeFlashback"", ""state"": true, ""total"": 1 } ] }"));
	/// <summary>
	/// Each run is played the first time a test reads it, and only once per fixture.
	/// </summary>
	public Run Day => day.Value;
	public Run Alone => alone.Value;
	public Run BeAlone => beAlone.Value;
	public Run Office => office.Value;
	public Run BackToReality => backToReality.Value;
}

/// <summary>
/// xUnit creates one StoryRuns for all tests of this class and passes it to the constructor, so the
/// shared runs are played only once.
/// </summary>
public class StoryJobsTests : IClassFixture<StoryRuns> {
	readonly StoryRuns runs;
	public StoryJobsTests(StoryRuns runs) { this.runs = runs; }

	// The world time (seconds) at which a log line of that day matched; the log writes it as mm:ss:hundredths.
	static float WorldTimeOf(string log, string day, string what) {
		// The day is put into the pattern as it is given (three digits here). The optional "(n)"
		// after the time matches lines such as "00:00:00(8)". The searched text is escaped,
		// because it contains brackets and parentheses.
		Match m = Regex.Match(log, @"\[" + day + @"\] (\d\d):(\d\d):\d\d(\(\d+\))? - " + Regex.Escape(what));
		Assert.True(m.Success, "no log line [" + day + "] ... " + what);
		// The hundredths are dropped, so the result is whole seconds: "[001] 01:45:12" gives 105.
		// Only non-negative times like this match, since the pattern needs two digits per field.
		return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value);
	}

	/// <summary>
	/// The text is escaped so it is counted literally. Matches do not overlap.
	/// </summary>
	internal static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

	// Each line found in the text after the one before it.
	internal static void AssertInOrder(string text, params string[] lines) {
		int at = 0;
		// Each search begins where the previous line was found. A missing line gives -1, which
		// fails the assert and names that line.
		foreach (string line in lines) Assert.True((at = text.IndexOf(line, at)) > 0, line);
	}

	// The log of day 1 (the ongoing day after the first ending) up to its time-out.
	static string DayOne(string log) {
		// Day 1 runs from its first world trigger to its own time-out, the ending with counter
		// [1].
		int start = log.IndexOf("[001] 00:00:00 - WORLD [TRIGGER]"), end = log.IndexOf("LOOP END: restartOutOfTime [1]");
		Assert.True(start > 0 && end > start);
		return log.Substring(start, end - start);
	}

	[Fact] // day run
	public void J16_TriggersStartStoriesWhoseTasksRunToTheNextStepOneShotsOnceAndUnmetKnowledgeNever() {
		string log = runs.Day.Log;
		// A trigger on the player's knowledge starts the world's story; its bound task runs to TaskComplete and the next step.
		Assert.Contains("[001] 00:00:00 - WORLD [TRIGGER] - restartOutOfTime is valid(TRUE). Starting Story: RestartDayOngoingStory", log);
		Assert.Contains("WORLD [NARRATIVE] - NEW STORY RestartDayOngoingStory with masterTask RestartDayOngoing().", log);
		Assert.Contains("WORLD [NARRATIVE] - End of Task RestartDayOngoing(). Moving to NEXT StoryStep ExitStory: ExitStory", log);
		// A task moving on to the next ActorTask of its story.
		Assert.Contains("End of Task ExitElevator(). Moving to NEXT StoryStep ActorTask: WalkToFrontDoor", log);
		// One-shot triggers start their story once a day though their property stays true; a trigger on knowledge
		// nobody gave (startDramaticThunder) starts nothing.
		string day1 = DayOne(log);
		// Counted within day 1 only, so "once a day" is checked whatever other days repeat.
		Assert.Equal(1, Count(day1, "Starting Story: StormFarStory"));
		Assert.Equal(1, Count(day1, "Starting Story: BigThunderStory"));
		// Searched in the whole log: this story never starts on any day.
		Assert.DoesNotContain("DramaticThunderStory", log);
	}

	[Fact] // day run
	public void J17_TheWifeReadsInTheLivingRoomAndHearsTheFirstThunder() {
		string day1 = DayOne(runs.Day.Log);
		Assert.Contains("WIFE [TRIGGER] - IdleStory: IdleTask(0|1) [None] - startWifeStory is valid(TRUE). Starting Story: ReadInLivingRoomStory", day1);
		Assert.Contains("WIFE [NARRATIVE] - ReadInLivingRoomStory: SetupLivingRoomToRead(1|2) [None] - Starting Task ReadInLivingRoom().", day1);
		Assert.Matches(@"WIFE \[ACTION\] - ReadInLivingRoomStory: ReadInLivingRoom\(1\|2\) \[None\] - Started to read book", day1);
		// The first thunder is heard only after the far-storm timing has fired.
		Assert.True(day1.IndexOf("GetKnowledge(WIFE): heardFirstThunder") > day1.IndexOf("timingStormFar is valid"));
	}

	[Fact] // day run
	public void J18_TheCopLeavesTheElevatorAtTheTimeToEnterTheHouseAndWalksToTheFrontDoor() {
		string day1 = DayOne(runs.Day.Log);
		Assert.Contains("COP [TRIGGER] - IdleStory: IdleTask(0|1) [None] - timeToEnterHouse is valid(TRUE). Starting Story: ExitElevatorStory", day1);
		Assert.Contains("GetKnowledge(COP): copLeftElevator", day1);
		Assert.Contains("COP [NARRATIVE] - ExitElevatorStory: ExitElevator(1|3) [None] - Starting Task WalkToFrontDoor().", day1);
		// He gets there: the walk from the elevator through the hall ends, and the task with it.
		Assert.Contains("End of Task WalkToFrontDoor()", day1);
		// No action of the walk is logged as repeated over the whole run.
		Assert.DoesNotContain("Repeating the same action", runs.Day.Output);
	}

	// J18's arrival at a bolted front door, and J14's handcuffs: at the time to enter the house (the debug beat), the cop
	// rings, says his knock lines, tries the door (locked: a harmless mistake the code checks) and breaks it in; through the
	// broken door he sees Aaron, introduces himself and handcuffs him; then he does the same to Sarah, whom he has seen
	// inside, questions them both (she answers) and turns to Aaron. The beat is taken while Sarah, making dinner (the debug
	// beat WifeStartsDinner), takes Aaron's bowl out of the fridge: her pick-up is cancelled before her hand reaches the
	// bowl, while its clip still plays on (no cross-fade begun), and the clip's events do nothing after it; she goes on
	// with the dinner.
	[Fact]
	public void J18_TheCopKnocksAtTheBoltedFrontDoorBreaksItInHandcuffsAaronAndInterrogatesHim() {
		// These tests need their own debug beats, so each plays its own run. The 9.55 s wait
		// places the cop's beat within Sarah's pick-up, after its clip starts but before her hand
		// reaches the bowl.
		StoryRuns.Run run = new StoryRuns.Run(StoryRuns.ToTheNextDay + "click Door_Front_BoltLock\nwait 6\nkeys LeftShift X\nui WifeStartsDinner\nwait 9.55\n"
			+ "keys LeftShift X\nui CopEntersHouseTime\nwait 80\n");
		// The log text has two spaces before "/ activePlayerAction"; it must match exactly.
		int cancelled = run.Log.IndexOf("Cancelled PickingObject action.  / activePlayerAction: PickingObject / selectedObject: Bowl_Aaron");
		Assert.True(cancelled > 0);
		Assert.DoesNotContain("TriggerAnimEvent() ACTION: PickingObject with Bowl_Aaron", run.Log);
		// Searching from the cancel on shows that her next selected action drops her own bowl: the
		// dinner goes on.
		Assert.True(run.Log.IndexOf("WIFE [DETAIL] - PrepareDinnerStory: PrepareDinner(1|5) [None] - EvaluateSelectedAction() -> DropObjectAction [ / None / Bowl_Sarah / KitchenTable]", cancelled) > cancelled);
		Assert.Contains("REFERENCE STORY CopEntersApartmentStory with masterTask KnockAtFrontDoor().", run.Log);
		Assert.Contains("GetKnowledge(COP): copRangDoorbell", run.Log);
		Assert.Contains("COP [ACTION] - CopEntersApartmentStory: KnockAtFrontDoor(1|3) [None] - HitLockedDoor (Door front [Outside])", run.Log);
		string arrival = BootTests.AfterStep(run.Output, "wait 80");
		// These positions are within the text AfterStep gives for the "wait 80" step.
		int knock = arrival.IndexOf("text Text: Police. Open the door, please."), again = arrival.IndexOf("text Text: Police! Open up!");
		int end = arrival.IndexOf("text Text: All right. I'm coming in."), broken = arrival.IndexOf("ActionAnim: DoorBreakQuick");
		// The order: the first knock line, the second, the announcement, then the door broken.
		Assert.True(knock > 0 && again > knock && end > again && broken > end);
		Assert.Contains("wantsToIntroduceToAaron is valid(TRUE). Starting Story: IntroductionToAaronStory", run.Log);
		int hello = arrival.IndexOf("text Text: Good evening. Detective Harris.");
		Assert.True(hello > broken && arrival.IndexOf("text Text: Hey! Let go of me!") > hello);
		Assert.Contains("sound: event:/Sfx/OneShot/actorHandcuffZip", arrival);
		Assert.Contains("GetKnowledge(PLAYER): handcuffedByCop", run.Log);
		// The introduction leads on to his interrogation of the handcuffed Aaron, which his introduction to Sarah interrupts.
		Assert.Contains("End of Task IntroductionToAaron(). Moving to NEXT StoryStep StoryReference: InterrogateAaronStory", run.Log);
		Assert.Contains("InterrogateAaronStory: InterrogateAaron(1|2) [None] - wantsToIntroduceToWife is valid(TRUE). Starting Story: IntroductionToSarahStory", run.Log);
		int sarah = arrival.IndexOf("text Text: Good evening, ma'am. I'm Officer Harris."), both = arrival.IndexOf("text Text: Now, both of you. Talk.");
		int answer = arrival.IndexOf("text Text: I don't know anything."), aaron = arrival.IndexOf("text Text: Where were you tonight, Aaron?");
		// The arrival text is passed as the message, so a failure shows what was said.
		Assert.True(sarah > arrival.IndexOf("sound: event:/Sfx/OneShot/actorHandcuffZip") && both > sarah && answer > both && aaron > answer, arrival);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	[Fact]
	public void J18_WithAaronInTheClosetTheCopSearchesTheRoomsFindsNobodyAndLeaves() {
		// Aaron is put in the closet before the cop's beat, so the cop does not know where he is.
		StoryRuns.Run run = new StoryRuns.Run(StoryRuns.ToTheNextDay + "keys LeftShift X\nui AaronCloset\nwait 2\nkeys LeftShift X\nui CopEntersHouseTime\nwait 150\n");
		// At the open front door, not knowing where Aaron is, the cop searches room by room; the living room's light is
		// the switch of the room he stands in. Sarah, seen reading inside, is introduced to and handcuffed first.
		Assert.Contains("readyToSearchApartment is valid(TRUE). Starting Story: CopSearchHouseStory", run.Log);
		Assert.Contains("wantsToIntroduceToWife is valid(TRUE). Starting Story: IntroductionToSarahStory", run.Log);
		Assert.Contains("Resuming interrupted TASK SearchHouse_LivingRoom from parent STORY CopSearchHouseStory.", run.Log);
		Assert.Contains("Generic Action [CopSearch_LivingRoomSwitch].", run.Log);
		Assert.Contains("Turned the Switch [Kitchen] On.", run.Log);
		foreach (string room in new[] { "Kitchen", "Bathroom", "Bedroom" }) Assert.Contains("SetLocationAsSearched(" + room + ")", run.Log);
		Assert.Contains("Turned the Switch [Bedroom] On.", run.Log);
		// The closet stays shut: he believes Aaron is not home, questions Sarah, lets her go, leaves, and the elevator
		// takes him home.
		Assert.DoesNotContain("he thinks Aaron is home but didn't find him", run.Log);
		Assert.Contains("text Text: I'm letting you both go.", run.Output);
		int release = run.Log.IndexOf("REFERENCE STORY ReleaseBothStory");
		int left = run.Log.IndexOf("GetKnowledge(COP): copHasLeftApartment"), home = run.Log.IndexOf("GetKnowledge(COP): copReturnedHome");
		Assert.True(release > 0 && left > release && home > left);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J18 with the bathroom bolted and nobody inside (shut and locked from the debug objects' label once Sarah, out of it,
	// reads; the day's time runs fast to the cop's hour): the search hits the locked door; SearchHouseBathroomStory, stored
	// over the search, has him call through it, break it in and look inside; the search then goes on through every room,
	// and he leaves.
	[Fact]
	public void J18_WithTheBathroomBoltedTheCopBreaksItInSearchesEveryRoomAndLeaves() {
		// The slider runs time fast for 33 s to reach the cop's hour and is lowered before the
		// search plays out.
		StoryRuns.Run run = new StoryRuns.Run(StoryRuns.ToTheNextDay + "wait 12\nkeys LeftShift X\nui allowKeyboardShorctuts\nui enabledObjectDebug\nkeys LeftShift X\n"
			+ "mclick Door_Bathroom\nui CLOSE (Fast)\nui LOCK\nui CLOSE ALL\nkeys LeftShift X\nui AaronCloset\nwait 2\nkeys LeftShift X\nslide Slider 1\nkeys LeftShift X\nwait 33\n"
			+ "keys LeftShift X\nslide Slider 0.5\nkeys LeftShift X\nwait 95\n");
		Assert.Contains("SearchHouse_Bathroom(1|3) [None] - hitBathroomLockedDoor is valid(TRUE). Starting Story: SearchHouseBathroomStory", run.Log);
		string output = BootTests.AfterStep(run.Output, "wait 95");
		Assert.True(output.IndexOf("text Text: That is enough. I am coming in.") > output.IndexOf("text Text: Police. Is anyone in there?"));
		Assert.Contains("EvaluateSelectedAction() -> UseDoorAction [ / None / Door_Bathroom / Break]", run.Log);
		Assert.Contains("Resuming interrupted TASK SearchHouse_Bathroom from parent STORY CopSearchHouseStory.", run.Log);
		foreach (string room in new[] { "Kitchen", "Bathroom", "Bedroom" }) Assert.Contains("SetLocationAsSearched(" + room + ")", run.Log);
		int left = run.Log.IndexOf("GetKnowledge(COP): copHasLeftApartment"), home = run.Log.IndexOf("GetKnowledge(COP): copReturnedHome");
		Assert.True(left > run.Log.IndexOf("SetLocationAsSearched(Bedroom)") && home > left);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J18's torture: the cop, questioning them both handcuffed (the debug beat CopIntBoth), turns to strangling Aaron
	// (TortureAaronStory, from the debug canvas's story list, as no dialog here leads to it). Sarah, without the watch,
	// tells Aaron to say where it is; on the next day, holding it (given from the debug canvas, whose object list trims
	// PocketWatch's name to ETWATCH), she tells him to give it.
	// Her line is a dialog that her story starts with a TalkToAction; once said, her story ends the day in restartSuffocated.
	[Fact]
	public void J18_TheCopTorturingAaronMakesSarahTellHimToConfessOrGiveTheWatchThenTheDayEndsSuffocated() {
		// The debug canvas's dropdowns are reached by their paths in its hierarchy.
		const string CopStories = "Cop_ScriptSelect/DropDownGroup/MainSelect/StorySelect/StoryLayout/";
		const string WifeObjects = "Wife_ScriptSelect/DropDownGroup/ObjectSelect/ObjectLayout/";
		// Items are picked by their full labels, index included ("Item 58: ..."), so a change in
		// the story list's order changes the label.
		const string Torture = "keys LeftShift X\nui CopIntBoth\nwait 4\nkeys LeftShift X\nui " + CopStories + "Dropdown\nui Item 58: TortureAaronStory\nui "
			+ CopStories + "LoadStory\nwait 15\n";
		// The torture is run twice: once on day 1 without the watch, and again after the watch is
		// given on the next day.
		StoryRuns.Run run = new StoryRuns.Run(StoryRuns.ToTheNextDay + Torture
			+ "keys LeftShift X\nui " + WifeObjects + "Dropdown\nui Item 17: ETWATCH\nui " + WifeObjects + "GetObject\nwait 1\n" + Torture);
		// In this order: each day her story, her dialog said to its end, the loop's end and the next day.
		AssertInOrder(run.Log,
			"[001] 00:00:00 - WORLD [TRIGGER]",
			"aaronTorturedConfessWatch is valid(TRUE). Starting Story: AaronTorturedConfessWatchStory",
			"DoDialog(ACTOR_WIFE): aaronTorturedConfessWatchSequence [aaronTorturedConfessWatchSequence]",
			"End of Dialog: aaronTorturedConfessWatchSequence between Sarah and Self/Phone",
			"LOOP END: restartSuffocated [0].",
			"[002] 00:00:00 - WORLD [TRIGGER]",
			"aaronTorturedGiveWatch is valid(TRUE). Starting Story: AaronTorturedGiveWatchStory",
			"DoDialog(ACTOR_WIFE): aaronTorturedGiveWatchSequence [aaronTorturedGiveWatchSequence_01]",
			"End of Dialog: aaronTorturedGiveWatchSequence between Sarah and Self/Phone",
			"LOOP END: restartSuffocated [1].",
			"[003] 00:00:00 - WORLD [TRIGGER]");
		// The dialog was said to its end each day, never cut off.
		foreach (string sequence in new[] { "aaronTorturedConfessWatchSequence", "aaronTorturedGiveWatchSequence" })
			Assert.DoesNotContain("EndConversation(ACTOR_WIFE): " + sequence + " [interrupted]", run.Log);
		int confess = run.Output.IndexOf("text Text: Tell him where the watch is!"), give = run.Output.IndexOf("text Text: Give him the watch, Aaron!");
		Assert.True(confess > 0 && give > confess);
		Assert.DoesNotContain("Script not found", run.Log);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	[Fact] // office run
	public void J19_TheFlashbackLoadsTheOfficeWhereTheFatherInterrogatesAaron() {
		StoryRuns.Run run = runs.Office;
		Assert.Contains("DefineNewSceneAndSequence(restartFlashbackOffice) SEQUENCE: Apartment_OfficeDream ACTIVE SCENE: Apartment SCENE TO LOAD: Office", run.Log);
		Assert.Contains("scene loaded: Office", run.Output);
		// The world's flashback task starts the father's story; he says his lines and waits for Aaron's reply.
		Assert.Contains("WORLD [TRIGGER] - startFlashback is valid(TRUE). Starting Story: FlashBackStartStory", run.Log);
		Assert.Contains("FATHER [TRIGGER] - IdleStory: IdleTask(0|1) [None] - startInterrogateAaronOfficeStory is valid(TRUE). Starting Story: InterrogateAaronOfficeStory", run.Log);
		Assert.Contains("End of Task InterrogateAaronOffice(). Moving to NEXT StoryStep StoryReference: WaitForAaronReplyStory", run.Log);
		Assert.Contains("WaitForAaronReplyStory: InterrogateAaronOffice(1|2) [None] - Starting Task WaitForAaronReply().", run.Log);
		int tellMe = run.Output.IndexOf("text Text: Tell me about Elizabeth.");
		Assert.True(tellMe > 0 && tellMe < run.Output.IndexOf("text Text: Was it all a dream, then?"));
		// Nothing thrown while a level's scenes unload: its actors go with them (the apartment's, then the office's).
		Assert.DoesNotContain("exception: ", run.Output);
	}

	[Fact] // office run
	public void J19_EachClickOnTheFatherGivesAaronsSpokenLine() {
		string output = runs.Office.Output;
		// The output is cut at the first Shift+X, so forget-everything is excluded. It is then
		// split at each click step; Skip(1) drops the text before the first click.
		string[] clicks = output.Substring(0, output.IndexOf("> keys LeftShift X")).Split("> click ACTOR_FATHER\n").Skip(1).ToArray();
		Assert.Equal(5, clicks.Length);
		foreach (string click in clicks) {
			// The voice cue and its text must be adjacent lines within each click.
			Assert.Contains("sound: event:/Sfx/Characters/DialogLine Scripts/startDialogFather_Random_01_01\ntext Text: I have nothing to say to you.\n", click);
			Assert.DoesNotContain("exception: ", click);
		}
	}

	[Fact] // back-to-reality run
	public void J19_AaronStaringAtTheClockUntilItsTimeRunsOutGoesBackToReality() {
		StoryRuns.Run run = runs.BackToReality;
		// While the father waits for Aaron's reply, a click on the clock turns the view to it; he stares until the
		// office's time reaches 0, and the father's BackToReality ends the loop.
		int click = run.Output.IndexOf("> click Clock_Office"), stare = run.Output.IndexOf("camera: Camera_MainMenu", click);
		// The stare (menu camera) comes after the click and before the back-to-reality trophy.
		Assert.True(click > 0 && stare > click && stare < run.Output.IndexOf("log: Achievement awarded: trophyBackToReality"));
		Assert.Contains("FATHER [TRIGGER] - WaitForAaronReplyStory: WaitForAaronReply(1|3) [GenericAction] - startBackToRealityStory is valid(TRUE). Starting Story: BackToRealityStory", run.Log);
		// The ending is logged at world time 0 in whole seconds, so the office's time had run out.
		Assert.True(WorldTimeOf(run.Log, "001", "PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] - LOOP END: restartBackToReality") == 0f);
		Assert.Contains("DefineNewSceneAndSequence(restartBackToReality) SEQUENCE: Office_RestartBackToReality ACTIVE SCENE: Office SCENE TO LOAD: Office", run.Log);
		Assert.True(run.Save.GetProperty("backToReality").GetBoolean());
		// Nothing thrown in the office (the camera's tutorial code, the world's flashback, the menu's tutorial check).
		Assert.DoesNotContain("exception: ", run.Output.Substring(run.Output.IndexOf("scene loaded: Library_Static")));
	}

	[Fact] // back-to-reality run
	public void J23_AfterBackToRealityContinueOpensOnlyWithTheMinuteHandOnTheLoopAndTheSecondHandAtTwelve() {
		string output = runs.BackToReality.Output;
		// A refused try: the step echoed, then the host's "nothing to click" line.
		const string refused = "> ui Continue\nui: nothing to click named Continue\n";
		int turned = output.IndexOf("> drag Hand_Minutes Dial_55");
		// A minute of tries before the minute hand is turned: the second hand goes round once, and Continue stays shut.
		Assert.Equal(130, BootTests.Count(output.Substring(0, turned), refused));
		// With the hand on the loop's mark, Continue opens once the second hand reaches twelve (within the minute), and
		// the office starts again from reality.
		string after = output.Substring(turned);
		int opened = after.IndexOf("log: RefreshMainMenuReflectionProbe(RestartBackToReality_Office)");
		Assert.True(opened > 0);
		int tries = BootTests.Count(after.Substring(0, opened), refused);
		// The last minute of the second hand holds 60 / 0.5 = 120 tries, plus one for the try that
		// meets twelve exactly, and at least one try is refused.
		Assert.InRange(tries, 1, 121);
		Assert.True(after.IndexOf("text Text: Tell me about Elizabeth.") > opened);
	}

	[Fact] // day run
	public void J20_ThePlayerGetsHomeReactsToTheRestartAndLearnsOfIt() {
		StoryRuns.Run run = runs.Day;
		string day1 = DayOne(run.Log);
		Assert.Contains("GetKnowledge(PLAYER): knowsAboutRestart", run.Log);
		Assert.Contains("PLAYER [TRIGGER] - IdleStory: IdleTask(0|1) [None] - startGetHomeStory is valid(TRUE). Starting Story: GetHomeStory", day1);
		Assert.Contains("DoDialog(ACTOR_PLAYER): Restart_OutOfTime_01 [Restart_OutOfTime_01_01] mode AnimationConversation", day1);
		Assert.Contains("PLAYER [NARRATIVE] - GetHomeStory: GetHome(1|2) [None] - End of Task GetHome(). Moving to NEXT StoryStep ExitStory: ExitStory", day1);
		// The reaction to this ending, then the first restart's own line; the second time out has its second reaction.
		int reaction = run.Output.IndexOf("text Text: Out of time... again.");
		// This ending's reaction comes before the first restart's own line.
		Assert.True(reaction > 0 && reaction < run.Output.IndexOf("text Text: What... This day again?"));
		Assert.Contains("text Text: The clock ran out again.", run.Output);
		// Home: leaving the apartment would have ended the day.
		Assert.DoesNotContain("restartExitApartment", run.Log);
		Assert.True(run.Knowledge("knowsAboutRestart").GetProperty("state").GetBoolean());
	}

	[Fact] // day run
	public void J21_TheWorldTimeBringsTheStormAt100And285And360Seconds() {
		StoryRuns.Run run = runs.Day;
		// World times are whole seconds (see WorldTimeOf); each storm beat must fall within 10 s
		// after its mark.
		Assert.InRange(WorldTimeOf(run.Log, "001", "WORLD [TRIGGER] - timingStormFar is valid(TRUE)"), 100f, 110f);
		Assert.InRange(WorldTimeOf(run.Log, "001", "WORLD [TRIGGER] - timingStormStart is valid(TRUE)"), 285f, 295f);
		Assert.InRange(WorldTimeOf(run.Log, "001", "WORLD [TRIGGER] - timingBigThunder is valid(TRUE)"), 360f, 370f);
		Assert.Contains("GetKnowledge(PLAYER): knowsAboutStorm", run.Log);
		int thunderFar = run.Output.IndexOf("sound: event:/Sfx/Ambience/ThunderFar");
		int stormStart = run.Output.IndexOf("sound: event:/Sfx/Ambience/ThunderStormStart");
		int thunderClose = run.Output.IndexOf("sound: event:/Sfx/Ambience/ThunderClose");
		Assert.True(thunderFar > 0 && thunderFar < stormStart && stormStart < thunderClose);
		// In the office the clock starts before zero: -120 s, and 33 s more before the first flashback.
		Assert.Contains("[001] -02:-33:00 - WORLD [TRIGGER] - startFlashback is valid(TRUE)", runs.Office.Log);
	}

	[Fact] // day run and office run
	public void J22_EndingsSaveRestartTheDayOrLoadTheirSceneAndForgetEverythingWipesProgress() {
		StoryRuns.Run run = runs.Day;
		// From the debug canvas: restartDay is no ending (nothing happens); restartOutOfTime ends the loop, day 1 starts
		// after the Apartment_End sequence in the same scene, reset.
		Assert.DoesNotContain("LOOP END: restartDay", run.Log);
		// Day 0's ending is counter [0]; day 1's time-out below is [1].
		Assert.Contains("[000] 00:00:00 - PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] - LOOP END: restartOutOfTime [0].", run.Log);
		Assert.Contains("DefineNewSceneAndSequence(restartOutOfTime) SEQUENCE: Apartment_End ACTIVE SCENE: Apartment SCENE TO LOAD: Apartment", run.Log);
		Assert.Contains("StartNewLevelSetup(SceneReset)", run.Log);
		// The time-out: the loop-end sting at 595 s, the end past 600 s (Aaron, found by the cop, handcuffed and questioned,
		// is in the dialog that waits for his reply), day 2 starts over with its world story again.
		Assert.Contains("Playing Music STING: World_Loop_End", run.Log);
		// Aaron is still in a dialog ([InDialog]) when the time-out ends the loop.
		Assert.InRange(WorldTimeOf(run.Log, "001", "PLAYER [ACTION] - IdleStory: IdleTask(0|1) [InDialog] - LOOP END: restartOutOfTime [1]."), 600f, 605f);
		Assert.Contains("[002] 00:00:00(8) - WORLD [TRIGGER] - restartOutOfTime is valid(TRUE). Starting Story: RestartDayOngoingStory", run.Log);
		// The save on disk: the last ending and both counters.
		Assert.Equal("restartOutOfTime", run.Save.GetProperty("lastRestartKnowledgeName").GetString());
		Assert.Equal(2, run.Knowledge("restartDay").GetProperty("total").GetInt32());
		Assert.Equal(2, run.Knowledge("restartOutOfTime").GetProperty("total").GetInt32());

		// Another scene: the flashback loads the office; "forget everything" there plays Office_ForgetEverything and
		// loads the apartment as at a new game (day 0, the intro, the main menu), with its trophy and a save that knows
		// nothing of the loops before.
		StoryRuns.Run office = runs.Office;
		Assert.Contains("LOOP END: restartFlashbackOffice [0].", office.Log);
		Assert.Contains("LOOP END: restartForgetEverything [0].", office.Log);
		Assert.Contains("DefineNewSceneAndSequence(restartForgetEverything) SEQUENCE: Office_ForgetEverything ACTIVE SCENE: Office SCENE TO LOAD: Apartment", office.Log);
		Assert.Contains("log: Achievement awarded: trophyForgetEverything", office.Output);
		int forget = office.Output.IndexOf("> ui restartForgetEverything");
		Assert.True(office.Output.IndexOf("scene loaded: Apartment_02", forget) > forget);
		Assert.True(office.Output.IndexOf("menu: MainMenu [CONTINUE | SETTINGS | QUIT]", forget) > forget);
		Assert.Equal("restartForgetEverything", office.Save.GetProperty("lastRestartKnowledgeName").GetString());
		// Forget-everything resets what the player knows and the loop counters in the save.
		Assert.False(office.Knowledge("knowsAboutRestart").GetProperty("state").GetBoolean());
		Assert.Equal(0, office.Knowledge("restartDay").GetProperty("total").GetInt32());
		Assert.True(office.Save.GetProperty("playerTrophyList").EnumerateArray().Single(t => t.GetProperty("name").GetString() == "trophyForgetEverything").GetProperty("state").GetBoolean());
	}

	// J22, an ending other than the time-out: walking out of the apartment (the debug canvas's restartExitApartment); its
	// restart knowledge starts the world's ongoing day, Aaron gets home, and the day's clock runs on to the far storm at 100 s.
	[Fact]
	public void J22_AfterWalkingOutOfTheApartmentTheNextDayStartsAndItsWorldTimeRuns() {
		// 1 + 12 + 95 s of waits let day 1's world time pass the far storm at 100 s.
		StoryRuns.Run run = new StoryRuns.Run(StoryRuns.ToPlay + StoryRuns.OpenDebugCanvas + "ui restartExitApartment\nwait 1\nwait 12\nwait 95\n");
		Assert.Contains("LOOP END: restartExitApartment [0].", run.Log);
		Assert.Contains("[001] 00:00:00 - WORLD [TRIGGER] - restartExitApartment is valid(TRUE). Starting ActorTask: RestartDayOngoing", run.Log);
		Assert.Contains("startGetHomeStory is valid(TRUE). Starting Story: GetHomeStory", run.Log);
		// Time runs at the normal scale here, so the window is tighter than in the day run.
		Assert.InRange(WorldTimeOf(run.Log, "001", "WORLD [TRIGGER] - timingStormFar is valid(TRUE)"), 100f, 102f);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J22's day alone: out of the elevator Aaron opens the front door with his keys (the world's FirstDayIntroAlone starts
	// the clock and his FirstDayAloneStory), is inside alone with its ambience, the clock wraps at 60 s there, and walking
	// out ends the day in restartExitApartmentAlone; the next day alone starts from that ending, in the same scene.
	[Fact] // alone run
	public void J22_TheDayAloneFromASaveRunsIntoTheApartmentAndOutToTheNextDayAlone() {
		StoryRuns.Run run = runs.Alone;
		string[] intoTheApartment = {
			"[000] 00:00:00 - PLAYER [TRIGGER] - IdleStory: IdleTask(0|1) [None] - startElevatorAloneStory is valid(TRUE). Starting Story: ElevatorAloneStartStory",
			"Playing Music STING: World_ApartmentAlone_TutorialArea",
			"[000] 00:00:00 - WORLD [TRIGGER] - startFirstDayIntroAlone is valid(TRUE). Starting ActorTask: FirstDayIntroAlone",
			"startFirstDayAloneStory is valid(TRUE). Starting Story: FirstDayAloneStory",
			"FirstDayAloneStory: FirstDayAlone(1|2) [None] - Using keys on Door front [Outside].",
			"[CUTSCENE] - START Sequence (ApartmentAlone_Start)",
			"startFirstDayInsideAloneStory is valid(TRUE). Starting Story: FirstDayInsideAloneStory" };
		foreach (string line in intoTheApartment) Assert.Contains(line, run.Log);
		Assert.Contains("sound: event:/Sfx/Ambience/PS_Alone_LivingRoom_Window", run.Output);
		// A minute and more inside, yet the clock is under a minute as he walks out: it wrapped at 60 s.
		float inside = WorldTimeOf(run.Log, "000", "PLAYER [NARRATIVE] - FirstDayInsideAloneStory: FirstDayInsideAlone(1|1) [None] - End of Task");
		// Matched without the "(n)" suffix; any text may come between the actor's tag and the
		// trigger.
		Match exit = Regex.Match(run.Log, @"\[000\] (\d\d):(\d\d):\d\d - PLAYER \[TRIGGER\] - [^\n]*startExitApartmentAloneStory is valid\(TRUE\)\. Starting Story: ExitApartmentAloneStory");
		Assert.True(exit.Success && inside > 0f);
		// He was inside more than a minute, yet the exit is logged under 60 s, so the clock
		// wrapped.
		Assert.InRange(int.Parse(exit.Groups[1].Value) * 60 + int.Parse(exit.Groups[2].Value), 0, 59);
		Assert.Contains("LOOP END: restartExitApartmentAlone [0].", run.Log);
		Assert.Contains("DefineNewSceneAndSequence(restartExitApartmentAlone) SEQUENCE: ApartmentAlone_Exit ACTIVE SCENE: ApartmentAlone SCENE TO LOAD: ApartmentAlone", run.Log);
		Assert.Contains("[001] 00:00:00 - WORLD [TRIGGER] - restartExitApartmentAlone is valid(TRUE). Starting ActorTask: FirstDayIntroAlone", run.Log);
		// Only the log from day 1's start on is searched, so these stories must start again on
		// that day.
		string dayOne = run.Log.Substring(run.Log.IndexOf("[001] 00:00:00 - WORLD [TRIGGER] - restartExitApartmentAlone"));
		Assert.Contains("Starting Story: FirstDayAloneStory", dayOne);
		Assert.Contains("Starting Story: FirstDayInsideAloneStory", dayOne);
		Assert.True(run.Save.GetProperty("loadingApartmentAlone").GetBoolean());
		Assert.Equal("restartExitApartmentAlone", run.Save.GetProperty("lastRestartKnowledgeName").GetString());
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J22's be-alone end: in the lived office flashback the father's "You remember her now" offers Aaron's reply; wanting
	// to be alone, the father sends him off and the dialog starts Aaron's BeAloneStory, whose end (restartBeAlone) loads
	// the apartment alone, where the day alone starts.
	[Fact] // be-alone run
	public void J22_TheBeAloneReplyInTheLivedOfficeEndsInTheDayAlone() {
		StoryRuns.Run run = runs.BeAlone;
		int asked = run.Output.IndexOf("text Text: You remember her now, don't you?"), reply = run.Output.IndexOf("> ui aaronBeAlone");
		Assert.True(asked > 0 && reply > asked);
		int alone = run.Output.IndexOf("text Text: I want to be alone now.", reply), leave = run.Output.IndexOf("text Text: Leave me, son.", reply);
		Assert.True(alone > reply && leave > alone);
		// In this order: the reply's dialog, its story, the loop's end and the day alone.
		AssertInOrder(run.Log,
			"DoDialog(ACTOR_FATHER): aaronBeAlone [askAboutElizabethReal_BeAlone]",
			"and start dialogAssignedStory:  BeAloneStory.",
			"BeAloneStory: IdleTask(0|1) [None] - Starting Task BeAlone().",
			"GetKnowledge(PLAYER): endBeAlone",
			"BeAloneStory: BeAlone(1|2) [None] - LOOP END: restartBeAlone [0].",
			"DefineNewSceneAndSequence(restartBeAlone) SEQUENCE: Office_ApartmentAloneCredits ACTIVE SCENE: Office SCENE TO LOAD: ApartmentAlone",
			"[002] 00:00:00 - WORLD [TRIGGER] - restartBeAlone is valid(TRUE). Starting Story: FirstDayIntroAloneStory");
		Assert.Contains("log: Achievement awarded: trophyBeAlone", run.Output);
		Assert.True(run.Output.IndexOf("scene loaded: Apartment_Alone", leave) > leave);
		Assert.True(run.Save.GetProperty("loadingApartmentAlone").GetBoolean());
		Assert.Equal("restartBeAlone", run.Save.GetProperty("lastRestartKnowledgeName").GetString());
		Assert.True(run.Knowledge("endBeAlone").GetProperty("state").GetBoolean());
		// Nothing thrown in the office, from its load to the end.
		int office = run.Output.IndexOf("scene loaded: Library_Static");
		// Checked from the office's load up to the trophy only.
		Assert.DoesNotContain("exception: ", run.Output.Substring(office, run.Output.IndexOf("log: Achievement awarded: trophyBeAlone") - office));
	}

	[Fact] // day run
	public void J23_TheEndOfLoopSequencePlaysForItsLengthThenEndsAndTheIntrosSignalOpensTheElevator() {
		StoryRuns.Run run = runs.Day;
		// Timeline_Manager.StartSequence plays the director; 3 s of timeline: still playing one second later, stopped
		// within the next five → EndSequence; the scene then starts again (the main camera back).
		int started = run.Output.IndexOf("log: PlayableDirector(MainMenu_Timeline) STARTED 'apartment_End'");
		int stopped = run.Output.IndexOf("log: PlayableDirector(MainMenu_Timeline) STOPPED 'apartment_End'");
		// The "\n" keeps "> wait 1" from matching "> wait 12".
		Assert.True(started >= 0 && started < run.Output.IndexOf("> wait 1\n"));
		// The first "> keys LeftShift X" is the slider's toggle, so the timeline stopped before
		// the fast time scale was set.
		Assert.True(stopped > run.Output.IndexOf("> wait 5\n") && stopped < run.Output.IndexOf("> keys LeftShift X"));
		Assert.Contains("[CUTSCENE] - START Sequence (Apartment_End) STATE: Playing", run.Log);
		Assert.Contains("[CUTSCENE] - END Sequence (apartment_End) STATE: Paused", run.Log);
		// The "\n" keeps the main camera from matching Camera_MainMenu.
		Assert.True(run.Output.IndexOf("camera: Camera_Main\n", stopped) > stopped);
		// A signal fires as the timeline passes it: the new game's elevator intro opens the elevator's doors before it ends.
		int intro = run.Output.IndexOf("STARTED 'elevator_Intro'"), opened = run.Output.IndexOf("sound: event:/Sfx/Objects/Door/DoorElevator", intro);
		// The elevator's door sound comes between the intro's start and its stop, so the signal
		// fired while the timeline played.
		Assert.True(intro > 0 && opened > intro && opened < run.Output.IndexOf("STOPPED 'elevator_Intro'"));
	}

	[Fact] // day run
	public void J24_ThePaintingGivesItsTrophyAndTheFlowerCountsTheLoopsItWentWithoutWater() {
		StoryRuns.Run run = runs.Day;
		// Looking at the living room's landscape painting (its first variation, as nothing changed it) gives its trophy knowledge.
		int click = run.Output.IndexOf("> click Painting_Landscape");
		Assert.True(run.Output.IndexOf("log: Achievement awarded: trophyPaintingLivingRoom_01", click) > click);
		Assert.Contains("PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] - Using Painting", run.Log);
		Assert.True(run.Save.GetProperty("playerTrophyList").EnumerateArray().Single(t => t.GetProperty("name").GetString() == "trophyPaintingLivingRoom_01").GetProperty("state").GetBoolean());
		// The flower, never watered, went two loops without water (saved at each loop's end, read back at each start).
		JsonElement flower = run.Save.GetProperty("lastLoopFlower");
		Assert.True(flower.GetProperty("isValid").GetBoolean());
		Assert.Equal(0, flower.GetProperty("waterLevel").GetInt32());
		// Two loops without water: one for each ending saved in the day run.
		Assert.Equal(2, flower.GetProperty("loopsWithoutWater").GetInt32());
	}

	// J24's pocket watch, and J22's flashback ending: with the office flashback lived (in the save), on the next day Aaron
	// opens the bathroom's vent with his keys and takes the watch; looking at it, the world fades to the office for 30 s
	// of world time, the loop ends and the office is loaded.
	[Fact]
	public void J24_ThePocketWatchLookedAtFadesToTheOfficeAndEndsTheLoopThere() {
		// The restart is taken directly, without restartDay. The save holds the lived flashback,
		// which is needed for the watch's fade to the office.
		StoryRuns.Run run = new StoryRuns.Run(StoryRuns.ToPlay + StoryRuns.OpenDebugCanvas + "ui restartOutOfTime\nwait 1\nwait 12\n"
			+ "wait 8\nclick Vent_Bathroom\nwait 15\ndrag HouseKeys Vent_Bathroom\nwait 15\nclick PocketWatch\nwait 50\n",
			@"{ ""gotInsideApartment"": true, ""playerKnowledgeList"": [ { ""name"": ""livedOfficeFlashback"", ""state"": true, ""total"": 1 } ] }");
		string watch = BootTests.AfterStep(run.Output, "wait 50");
		int line = watch.IndexOf("text Text: The pocket watch... it has stopped."), fade = watch.IndexOf("sound: event:/Sfx/Music/Stings/World_Apartment_Office_Intro");
		Assert.True(line > 0 && fade > line);
		float looked = WorldTimeOf(run.Log, "001", "[KNOWLEDGE] - GetKnowledge(PLAYER): lookedAtPocketWatch");
		// At least 30 s of world time between looking at the watch and the loop's end.
		Assert.True(WorldTimeOf(run.Log, "001", "PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] - LOOP END: restartFlashbackOffice") - looked >= 30);
		int office = watch.IndexOf("scene loaded: Office");
		Assert.True(office > fade && watch.IndexOf("text Text: Tell me about Elizabeth.") > office);
	}

	// J24's speed-up: lying down on the bed, Aaron falls asleep (the player's FallAsleepStory): the screen fades to the menu
	// camera and the world's time runs fast until a click wakes him (WakeUpStory), and he gets up.
	// The wife welcomes him home first; he leaves her talk, then goes to bed.
	[Fact]
	public void J24_LyingOnTheBedSpeedsTimeUpUntilAClickWakesAaron() {
		StoryRuns.Run run = new StoryRuns.Run(PlayJobsTests.ToApartment + "click Floor_Outside\nwait 5\n" + PlayJobsTests.KeysOpenTheFrontDoor
			+ "click Floor_Bedroom\nwait 8\nclick Bed\nwait 20\nclick Floor_Bedroom\nwait 10\n");
		Assert.Contains("ActionAnim: LayingDownLeft", BootTests.AfterStep(run.Output, "wait 20", last: true));
		Assert.Contains("camera: Camera_MainMenu", BootTests.AfterStep(run.Output, "wait 20", last: true));
		// Some twenty seconds asleep are minutes of the world's time.
		Assert.True(WorldTimeOf(run.Log, "000", "PLAYER [TRIGGER] - FallAsleepStory: FallAsleep(1|3) [None] - SpeedUpTime: STOP")
			- WorldTimeOf(run.Log, "000", "PLAYER [TRIGGER] - FallAsleepStory: FallAsleep(1|3) [SpeedingUpTime] - SpeedUpTime: START") > 60f);
		Assert.Contains("NEW STORY WakeUpStory", run.Log);
		string woken = BootTests.AfterStep(run.Output, "wait 10", last: true);
		Assert.Contains("StandUpLayingLeft", woken);
		Assert.Contains("camera: Camera_Main", woken);
	}

	// J24's speed-up in the closet (the player's WaitInClosetStory): knowing about the cop (in the save), hidden in the closet
	// (the debug beat) Aaron waits: his thought, the menu camera and the world's time fast, until the cop comes in and
	// searches (no more fast travel): StopWaitingInCloset stops the wait and brings back the closet's view.
	[Fact]
	public void J24_HiddenInTheClosetKnowingAboutTheCopAaronWaitsWithTimeFastUntilTheCopComes() {
		StoryRuns.Run run = new StoryRuns.Run(StoryRuns.ToTheNextDay + "keys LeftShift X\nui AaronCloset\nwait 90\n",
			@"{ ""gotInsideApartment"": true, ""playerKnowledgeList"": [ { ""name"": ""knowsAboutCop"", ""state"": true, ""total"": 1 } ] }");
		Assert.Contains("PLAYER [TRIGGER] - IdleStory: IdleTask(0|1) [None] - willWaitInCloset is valid(TRUE). Starting Story: WaitInClosetStory", run.Log);
		Assert.Contains("PLAYER [NARRATIVE] - WaitInClosetStory: IdleTask(0|1) [None] - Starting Task WaitInCloset().", run.Log);
		string waiting = BootTests.AfterStep(run.Output, "wait 90");
		int thought = waiting.IndexOf("text Text: I'll wait in here."), fast = waiting.IndexOf("camera: Camera_MainMenu", thought);
		Assert.True(thought > 0 && fast > thought && waiting.IndexOf("camera: Camera_Secondary", fast) > fast);
		// More world time passes while he waits than the whole 90 s step holds.
		float start = WorldTimeOf(run.Log, "001", "PLAYER [TRIGGER] - WaitInClosetStory: WaitInCloset(1|3) [SpeedingUpTime] - SpeedUpTime: START");
		// More than 120 s of world time passed within a 90 s step, which the normal time scale
		// could not give.
		Assert.True(WorldTimeOf(run.Log, "001", "PLAYER [TRIGGER] - WaitInClosetStory: WaitInCloset(1|3) [None] - SpeedUpTime: STOP") - start > 120f);
		int search = run.Log.IndexOf("Starting Story: CopSearchHouseStory");
		int stop = run.Log.IndexOf("PLAYER [TRIGGER] - WaitInClosetStory: WaitInCloset(1|3) [SpeedingUpTime] - willWaitInCloset is valid(FALSE). Starting ActorTask: StopWaitingInCloset");
		// The wait stops only after the cop's search has started.
		Assert.True(search > 0 && stop > search);
		Assert.Contains("End of Task StopWaitingInCloset(). Moving to NEXT StoryStep ExitStory: ExitStory", run.Log);
		Assert.DoesNotContain("exception: ", run.Output);
	}
	// J17's evening from a new game: told that Aaron is home, the wife welcomes him and tells him about dinner; she sets
	// the table with the bowls from the fridge and the mugs, takes the present from the drawer and calls him; he sits at
	// the kitchen table (a table seat) and eats from his bowl there while she eats beside him, then she gives the present.
	// The thunder on the way startles her. Left waiting for a dance, she gives up and goes to cry in the bathroom, which she
	// left open in the day's start.
	[Fact]
	public void J17_FromANewGameTheWifeWelcomesAaronPreparesDinnerCallsHimAndTheyEatAtTheTable() {
		StoryRuns.Run run = new StoryRuns.Run(PlayJobsTests.ToApartment + PlayJobsTests.HomeWithTheKeys
			+ "wait 15\nui LeaveConversation\nwait 5\nclick Chair_Aaron\nwait 90\nclick Bowl_Aaron\nwait 20\nwait 35\n");
		string log = run.Log;
		Assert.Contains("wantsToWelcomeAaron is valid(TRUE). Starting Story: WelcomeAaronStory", log);
		Assert.Contains("text Text: Welcome home, honey.", run.Output);
		Assert.Contains("aaronAskedForDinner is valid(TRUE). Starting Story: PrepareDinnerStory", log);
		int fridge = log.IndexOf("WIFE [ACTION] - PrepareDinnerStory: PrepareDinner(1|4) [OpeningContainer] - Enter container Fridge");
		Assert.True(fridge > 0 && log.IndexOf("Dropping Bowl [Kitchen] on Table [Kitchen]") > fridge);
		int drawer = log.IndexOf("GetPresentStory: GetPresent(1|4) [OpeningContainer] - Enter container Drawer");
		Assert.True(drawer > fridge && log.IndexOf("Dropping Present [Kitchen] on Table [Kitchen]") > drawer);
		Assert.Contains("heardThunder is valid(TRUE). Starting Story: ReactToThunderStory", log);
		Assert.Contains("GetKnowledge(WIFE): dinnerReadyForAaron", log); // she calls him (Aaron already at the table)
		Assert.Contains("aaronSittingDownAtDinnerTable is valid(TRUE). Starting Story: DinnerWithAaronStory", log);
		Assert.Contains("WIFE [ACTION] - DinnerWithAaronStory: SitDownAtTable(1|4) [None] - Sitting at table on Chair", log);
		Assert.Contains("PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] - Sitting at table on Chair", log);
		Assert.Contains("WIFE [ACTION] - DinnerWithAaronStory: EatDinner(1|2) [None] - Started eating from Bowl", log);
		// His own eat action, from his table seat.
		Assert.True(log.IndexOf("PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] - Started eating from Bowl") > log.IndexOf("PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] - Sitting at table on Chair"));
		Assert.Contains("text Text: I have something for you.", BootTests.AfterStep(run.Output, "wait 20", last: true));
		Assert.DoesNotContain("exception: ", run.Output);
		Assert.Contains("gaveUpDinner is valid(TRUE). Starting Story: CryInBathroomStory", log);
		Assert.Contains("text Text: (crying)", BootTests.AfterStep(run.Output, "wait 35"));
	}

	// The dance (the debug beat SarahAsksToDance on the next day): she puts the radio on and asks him; clicked, he joins
	// her in the kitchen, they dance, and she waits for him on the bed.
	[Fact]
	public void J17_TheWifeAsksAaronToDanceHeJoinsHerTheyDanceAndSheWaitsForHimInBed() {
		StoryRuns.Run run = new StoryRuns.Run(StoryRuns.ToTheNextDay + "keys LeftShift X\nui SarahAsksToDance\nwait 9\nclick ACTOR_WIFE\nwait 25\n");
		string log = run.Log;
		Assert.Contains("text Text: Our song! Dance with me?", run.Output);
		Assert.Contains("GetKnowledge(WIFE): wantsToDanceWithAaron", log);
		Assert.Contains("aaronCloseEnoughToDance is valid(TRUE). Starting Story: DanceWithSarahStory", log);
		Assert.Contains("readyToStartDancing is valid(TRUE). Starting Story: DanceWithAaronStory", log);
		// The log text has two spaces after "*BLOCKING SARAH*".
		int dance = log.IndexOf("PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] *BLOCKING SARAH*  - Started to dance with SARAH");
		Assert.True(dance > 0 && log.IndexOf("GetKnowledge(WIFE): danceWithAaronComplete") > dance);
		Assert.Contains("danceWithAaronComplete is valid(TRUE). Starting Story: WaitingToMakeLoveStory", log);
		Assert.Contains("Waiting to make love at waypointMakeLoveWife", log);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// The radio played by Aaron the first time (usedRadioOnce, on the next day): the wife, reading, stops and reacts to the
	// song (ReactToMusicStory, stored over her reading), and goes back to her book.
	[Fact]
	public void J17_AaronPlaysTheRadioAndTheWifeReactsToTheSongThenReadsOn() {
		StoryRuns.Run run = new StoryRuns.Run(StoryRuns.ToTheNextDay + "wait 12\nclick Radio\nwait 25\n");
		string log = run.Log;
		// Any single-digit task count is accepted in the story step.
		Assert.Matches(@"ReadInLivingRoomStory: ReadInLivingRoom\(1\|\d\) \[None\] - usedRadioOnce is valid\(TRUE\)\. Starting Story: ReactToMusicStory", log);
		Assert.Contains("WIFE [ACTION] - ReactToMusicStory: ReactToMusic(1|2) [GenericAction] - Generic Action [Reaction_WifeSurprised_CouchLeft] with Radio [Kitchen].", log);
		string music = BootTests.AfterStep(run.Output, "wait 25");
		int song = music.IndexOf("text Text: I love this song.");
		Assert.True(song > 0 && music.IndexOf("text Text: Turn it up a little.") > song, music);
		Assert.Contains("GetKnowledge(PLAYER): knowsSarahWantToDance", log);
		Assert.Contains("WIFE [NARRATIVE] - ReadInLivingRoomStory: ReactToMusic(1|2) [None] - Starting Task ReadInLivingRoom().", log);
		Assert.DoesNotContain("exception: ", run.Output);
	}
}
