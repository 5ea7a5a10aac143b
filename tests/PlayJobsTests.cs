using System;
using System.IO;
using Xunit;

// The host run shared by the tests whose script starts the same: the electrocuted cop searched (his handcuffs and knife
// taken), handcuffed where he lies, and the half minute after.
public class PlayRuns {
	/// <summary>
	/// The whole host run sits behind a Lazy, so it starts only on first access, and both handcuff
	/// facts then read one log and one output. Lazy's default mode runs the factory once even
	/// across threads, and it caches a thrown exception, so a failed run fails both facts the same
	/// way. The trailing wait 20 is the only play after the cuffing within which the J18 facts'
	/// later lines must appear.
	/// </summary>
	readonly Lazy<StoryRuns.Run> copHandcuffed = new Lazy<StoryRuns.Run>(() => new StoryRuns.Run(PlayJobsTests.CopElectrocutedAndSearched
		+ "click Handcuffs_01\nwait 3\nclick Knife_Cop\nwait 3\nclick Floor_Bedroom\nwait 6\ndrag Handcuffs_01 ACTOR_COP\nwait 8\nwait 20\n"));
	public StoryRuns.Run CopHandcuffed => copHandcuffed.Value;
}

// J10, J11, J14, J18 in the apartment, each played from the program's start (the host, SceneLoad, the main menu, Continue)
// with an input script of clicks, checked on what the game prints: the actions the actor runs to their end, the names the
// hover shows, and the sound events the objects start.
public class PlayJobsTests : IClassFixture<PlayRuns> {
	readonly PlayRuns runs;
	public PlayJobsTests(PlayRuns runs) { this.runs = runs; }

	/// <summary>
	/// Every script fragment ends in "\n", so fragments can be concatenated and still give one
	/// command per line. A fragment without its trailing newline would merge into the next command.
	/// The public fragments leave out ToApartment, and callers prepend it.
	/// </summary>
	public const string ToApartment = "wait 5\nkey Space\nwait 10\nui Continue\nwait 15\n";
	// A new game's keys: the key box in the plant by the front door (its container opens, the box goes to the inventory
	// and, used, gives the keys, which the player looks at and puts away), then the keys dragged onto the door.
	public const string KeysFromThePlant = "click PlantVase\nwait 8\nclick KeyBox\nwait 4\nclick KeyBox\nwait 12\nclick Inventory_Backdrop\nwait 5\n";
	// Home, the wife welcomes Aaron and talks to him (her evening starts); then he leaves her talk.
	public const string HomeWithTheKeys = KeysFromThePlant + "drag HouseKeys Door_Front\nwait 20\n";
	public const string KeysOpenTheFrontDoor = HomeWithTheKeys + "wait 5\nui LeaveConversation\nwait 3\n";
	// Then the sleeping pills from the bathroom's medicine cabinet, the item after the keys in Aaron's inventory.
	const string PillsFromTheCabinet = ToApartment + KeysOpenTheFrontDoor + "click Floor_Bathroom\nwait 4\nclick Cabinet\nwait 8\n"
		+ "click SleepingPills\nwait 8\nclick Inventory_Backdrop\nwait 3\n";

	const string WalkEnds = "ACTION END: GoingTo -> AtIdle!";

	// J3, the new game into play, and J12 on its way: an item taken into the inventory, used, looked at (Aaron's line), and
	// used on an object: one it doesn't fit, then the one it opens.
	[Fact]
	public void J3_J12_ANewGameFindsTheKeysOpensTheFrontDoorAndTheDayStarts() {
		string data = BootTests.NewDataFolder();
		// "wait 10" also ends ToApartment's menu step and "wait 20" also ends HomeWithTheKeys,
		// hence last: true for the neighbour's door and the front door. The trailing wait 100 runs
		// the clock on to the distant thunder before the save is read.
		string output = BootTests.Run(data, ToApartment + "click Floor_Outside\nwait 5\n" + KeysFromThePlant
			+ "drag HouseKeys Door_NeighborLeft\nwait 10\ndrag HouseKeys Door_Front\nwait 20\nwait 100\n");

		// The plant opens as a container (the close-up camera) and the box is taken; used, it gives the keys.
		Assert.Contains("OpeningContainer[32]", BootTests.AfterStep(output, "wait 8"));
		Assert.Contains("camera: Camera_Secondary", BootTests.AfterStep(output, "wait 8"));
		string box = BootTests.AfterStep(output, "wait 12");
		Assert.Contains("ClosingContainer[33]", box);
		Assert.Contains("text Text: The keys to our apartment.", box);

		// The keys on the neighbours' door: they don't fit, Aaron says so.
		string neighbour = BootTests.AfterStep(output, "wait 10", last: true);
		Assert.Contains("text Text: Our keys. They only open our door.", neighbour);
		Assert.DoesNotContain("UsingKeyLock", neighbour);

		// The keys on the front door: the key lock turns, the intro plays, and inside Aaron calls out; the wife welcomes him.
		string day = BootTests.AfterStep(output, "wait 20", last: true);
		Assert.Contains("UsingKeyLock[71] - UseKeyDoorIntro", day);
		Assert.Contains("STARTED 'apartment_Start'", day);
		Assert.Contains("text Text: Honey, I'm home!", day);
		Assert.Contains("text Text: Welcome home, honey.", day);

		// The world's clock runs from there: the far thunder of the storm at 100 s, and the save knows he got inside.
		Assert.Contains("sound: event:/Sfx/Ambience/ThunderFar", BootTests.AfterStep(output, "wait 100"));
		// The save is read only after Run returns, from the data folder this fact created, so no
		// other test's save is involved.
		Assert.Contains("\"gotInsideApartment\": true", File.ReadAllText(Path.Combine(data, "savegame.json")));
		Assert.DoesNotContain("exception: ", output);
	}

	// J12's other ways with an item: taken from a surface, combined with another in the inventory (the combination table's
	// line, and the other way round, a combination the table doesn't hold), put down where it can't go now (the table she
	// sets for dinner), the keys given to the wife, and the mug put down where it came from; the pad's cursor through the slots.
	[Fact]
	public void J12_AnItemTakenCombinedPutDownAndGivenToTheWife() {
		// The fractional waits (8.1, 6.5, 8.5, 8.2) give those steps labels no other step in this
		// script uses, so each can be picked out by its own wait.
		string output = BootTests.Run(BootTests.NewDataFolder(), ToApartment + "click Floor_Outside\nwait 5\n" + KeysOpenTheFrontDoor
			+ "click Mug_Aaron\nwait 8.1\ndrag HouseKeys Mug_Aaron\nwait 6\ndrag Mug_Aaron HouseKeys\nwait 11\n"
			+ "drag Mug_Aaron KitchenTable\nwait 6.5\ndrag HouseKeys ACTOR_WIFE\nwait 16\ndrag Mug_Aaron Counter_Oven\nwait 8.5\nclick Mug_Aaron\nwait 8.2\n"
			+ "connect Xbox\npad Shoulder Right\nwait 2.5\npad UI Horizontal 1\nwait 1\n");

		// The mug, picked up from the counter as the hand reaches it, goes to the inventory.
		string take = BootTests.AfterStep(output, "wait 8.1");
		Assert.Contains("PickingObject, ActionAnim: PickUpObjectSurface", take);
		Assert.Contains("sound: event:/Sfx/UI/Inventory", take);

		// The keys on the mug: the combination table's line. The mug on the keys: no line, the reaction that it makes no sense.
		Assert.Contains("text Text: The keys stay with me.", BootTests.AfterStep(output, "wait 6"));
		string none = BootTests.AfterStep(output, "wait 11");
		Assert.Contains("GetLineFromCombine(Mug with Keys)ERROR:  Line is None", none);
		Assert.Contains("GenericAction[62] - Reaction_ThatMakesNoSense_0", none);

		// The kitchen table has the mug's place, but she is setting it for dinner: at the table the way to it is taken, and
		// Aaron reacts to the busy table (the game's reaction that he can't do it right now).
		Assert.Contains("GenericAction[62] - Reaction_CantDoItRightNow_0", BootTests.AfterStep(output, "wait 6.5"));

		// The keys given to the wife there: the give dialog, with her line for the keys in it.
		string give = BootTests.AfterStep(output, "wait 16");
		Assert.Contains("text Text: Here, take this.", give);
		Assert.Contains("text Text: I have my own keys, honey.", give);

		// On the counter the mug is put down.
		string drop = BootTests.AfterStep(output, "wait 8.5");
		Assert.Contains("ACTION END: DroppingObject -> AtIdle!", drop);
		Assert.Contains("sound: event:/Sfx/Objects/PickUp/Mug", drop);

		// The mug taken again; with a pad, a shoulder button opens the inventory on its first slot, and the stick moves the
		// cursor to the next.
		Assert.Contains("selected: Slot_01", BootTests.AfterStep(output, "pad Shoulder Right") + BootTests.AfterStep(output, "wait 2.5"));
		string next = BootTests.AfterStep(output, "pad UI Horizontal 1");
		Assert.Contains("selected: Slot_02", next);
		Assert.Contains("text ObjectName_Text: MUG", next);
		Assert.DoesNotContain("exception: ", output);
	}

	// J12: another item than the keys given to the wife, a spoon from the kitchen table while she prepares dinner: her line
	// for it in the give dialog; used from the inventory bar, Aaron says what it is; the clicks still work after (the wife talks).
	[Fact]
	public void J12_ASpoonGivenToTheWifeAndUsedFromTheInventoryBar() {
		string output = BootTests.Run(BootTests.NewDataFolder(), ToApartment + "click Floor_Outside\nwait 5\n" + KeysOpenTheFrontDoor
			+ "click Spoon_Aaron\nwait 8\ndrag Spoon_Aaron ACTOR_WIFE\nwait 16\nclick Spoon_Aaron\nwait 8\nclick Inventory_Backdrop\nwait 4\nclick ACTOR_WIFE\nwait 12\n");

		string give = BootTests.AfterStep(output, "wait 16");
		Assert.Contains("text Text: Here, take this.", give);
		Assert.Contains("text Text: Put it on the table, please.", give);
		Assert.Contains("text Text: A spoon.", BootTests.AfterStep(output, "wait 8", last: true));
		// Only some text line is required: the clicks still reach the wife after the inventory.
		// Her exact words are not pinned.
		Assert.Contains("text Text: ", BootTests.AfterStep(output, "wait 12", last: true));
		Assert.DoesNotContain("exception: ", output);
	}

	[Fact]
	public void J10_AClickOnTheFloorWalksThePlayerThereAndTheHoverNamesTheObject() {
		string output = BootTests.Run(BootTests.NewDataFolder(), ToApartment
			+ "click Floor_Outside\nwait 7\nclick Floor_Outside\nwait 3.5\nclick Floor_Elevator\nwait 7.5\n");

		// From the elevator (the intro opened its doors) to the hall: the player walks until the agent arrives; the hover
		// over the front door on the way shows its name and state.
		string walk = BootTests.AfterStep(output, "wait 7");
		Assert.Contains("CurrentAction: [GoToAction]", walk);
		Assert.Contains(WalkEnds, walk);
		// This is checked on the whole output rather than the walk step, because the hover over
		// the front door can print at any point on the way.
		Assert.Contains("text ObjectName_Text: DOOR FRONT (DOOR LOCKED)", output);

		// A second click on the point where the player now stands is too close to move to: nothing starts.
		Assert.DoesNotContain("GoToAction", BootTests.AfterStep(output, "wait 3.5"));

		// And back into the elevator, whose doors closed behind him: he opens the sliding door on the way, and the walk ends.
		string back = BootTests.AfterStep(output, "wait 7.5");
		int door = back.IndexOf("UsingDoor[53] - DoorSlideOpenOut");
		// The door must open before the walk's last end, so it happens on the way and not after
		// arrival. door >= 0 rules out the -1 of a missing door line.
		Assert.True(door >= 0 && door < back.LastIndexOf(WalkEnds), back);
		Assert.DoesNotContain("exception: ", output);
	}

	// J10 through the rooms as the game's room graph has them: the closet, beside the bedroom, opens only onto the kitchen.
	// From the bedroom, its door shut behind him, a click on the clothes closet takes Aaron out through the bedroom door
	// (he opens it), across the kitchen and through the closet's door (he opens it too) to the clothes.
	[Fact]
	public void J10_FromTheBedroomTheWalkToTheClosetGoesThroughBothDoors() {
		StoryRuns.Run run = new StoryRuns.Run(ToApartment + "click Floor_Outside\nwait 5\n" + KeysOpenTheFrontDoor
			+ "click Floor_Bedroom\nwait 8\nclick Door_Bedroom\nwait 6\nclick ClothesCloset\nwait 15\n");
		// The ordering rests on IndexOf returning -1 for a missing line. If the Close never
		// appears, bedroom > -1 still needs the Open to be present. If the closet door or the
		// container entry is missing, the comparisons after it fail.
		int bedroom = run.Log.LastIndexOf("EvaluateSelectedAction() -> UseDoorAction [ / None / Door_Bedroom / Open]");
		Assert.True(bedroom > run.Log.IndexOf("UseDoorAction [ / None / Door_Bedroom / Close]"), run.Log);
		int closet = run.Log.IndexOf("UseDoorAction [ / None / Door_Closet / Open]");
		Assert.True(closet > bedroom && run.Log.IndexOf("Enter container Clothes [Closet]") > closet, run.Log);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	[Fact]
	public void J11_TheLockedDoorTheKeysTheBoltLockTheDoorTheLightSwitchTheRadioAndThePeephole() {
		string output = BootTests.Run(BootTests.NewDataFolder(), ToApartment
			+ "click Floor_Outside\nwait 5\nclick Door_Front\nwait 6\n" + KeysOpenTheFrontDoor
			+ "click Door_Front_BoltLock\nwait 5\nclick Door_Front_BoltLock\nwait 4.5\nclick Peephole\nwait 8.2\nclick Peephole\nwait 5.2\n"
			+ "click Door_Front\nwait 6.5\nwait 5.1\n"
			+ "click Switch_LivingRoom\nwait 6\nclick Switch_LivingRoom\nwait 5.5\nclick Radio\nwait 7\n");

		// The front door is locked: the player tries the handle, it rattles (the door's sound event) and stays shut, and
		// Aaron wonders where his keys are.
		string locked = BootTests.AfterStep(output, "wait 6");
		Assert.Contains("UsingDoor[53] - DoorLockedOut", locked);
		// The "\n" makes the match end at the event name, so a longer event path beginning the
		// same way does not count as the door's rattle.
		Assert.Contains("sound: event:/Sfx/Objects/Door/Door\n", locked);
		Assert.Contains("where are my keys?", locked);
		Assert.DoesNotContain("DoorOpenOut", locked);

		// The keys turn the key lock from outside (its sound), and he is in.
		string keyLock = BootTests.AfterStep(output, "wait 20", last: true);
		Assert.Contains("UsingKeyLock[71] - UseKeyDoorIntro", keyLock);
		Assert.Contains("sound: event:/Sfx/Objects/BoltLock/BoltLock", keyLock);

		// Inside, the bolt lock: it locks (the hover says so), and unlocks again.
		string bolted = BootTests.AfterStep(output, "wait 5", last: true);
		Assert.Contains("UsingBoltLock[54] - DoorLockClose", bolted);
		Assert.Contains("text ObjectName_Text: BOLT LOCK (DOOR LOCKED)", bolted);
		string unbolted = BootTests.AfterStep(output, "wait 4.5");
		Assert.Contains("UsingBoltLock[54] - DoorLockOpen", unbolted);
		Assert.Contains("sound: event:/Sfx/Objects/BoltLock/BoltLock", unbolted);
		// The hover text ends right after "BOLT LOCK " here, which shows the "(DOOR LOCKED)" state
		// is gone.
		Assert.Contains("text ObjectName_Text: BOLT LOCK \n", unbolted);

		// Now the door opens: the opening animation and the door's sounds (the handle, the swing).
		string opened = BootTests.AfterStep(output, "wait 6.5");
		Assert.Contains("UsingDoor[53] - DoorOpenIn", opened);
		// At least two door events are expected, one for the handle and one for the swing. A
		// single event fails.
		Assert.True(BootTests.Count(opened, "sound: event:/Sfx/Objects/Door/Door\n") >= 2, opened);

		// Inside, the light switch: the wife turned it on for dinner while he bolted the door; once she has left the sink
		// beside it, the player walks to it and flips it off (the switch's sound event).
		Assert.Contains("Wife) [[Idle -> ToAction -> UseSwitchOn]]", BootTests.AfterStep(output, "wait 5", last: true));
		string light = BootTests.AfterStep(output, "wait 6", last: true);
		Assert.Contains("UsingSwitch[52] - UseSwitchOff", light);
		Assert.Contains("sound: event:/Sfx/Objects/Static/Switch", light);
		Assert.Contains("ACTION END: UsingSwitch -> AtIdle!", light);
		// Flipped again, it goes on.
		string on = BootTests.AfterStep(output, "wait 5.5");
		Assert.Contains("UsingSwitch[52] - UseSwitchOn", on);
		Assert.Contains("sound: event:/Sfx/Objects/Static/Switch", on);

		// The radio: the player walks over and switches it on; its sound event starts.
		string radio = BootTests.AfterStep(output, "wait 7");
		Assert.Contains("GenericAction[62] - UseRadio", radio);
		Assert.Contains("sound: event:/Sfx/Objects/Static/Radio", radio);

		// The peephole: the player looks through it (the close-up camera), and a click on it again looks away.
		Assert.Contains("camera: Camera_Secondary", BootTests.AfterStep(output, "wait 8.2"));
		Assert.Contains("camera: Camera_Main", BootTests.AfterStep(output, "wait 5.2"));
	}

	[Fact]
	public void J14_ThePlayerSitsStandsUpSitsElsewhereAndRefusesANonsenseClick() {
		string output = BootTests.Run(BootTests.NewDataFolder(), ToApartment
			+ "click Floor_Outside\nwait 5\n" + KeysOpenTheFrontDoor
			+ "click Chair_Sarah\nwait 8.5\nclick Chair_Aaron\nwait 9.5\nclick Chair_Aaron\nwait 8\n");

		// A kitchen chair, a seat at the table: the player walks to it and sits down; the sitting action runs to its end.
		string sit = BootTests.AfterStep(output, "wait 8.5");
		Assert.Contains("SittingDown[7] - SitDownTable", sit);
		Assert.Contains("PlayerState: SittingDown[3] / PlayerStateDetail: SittingDownTable", sit);
		Assert.Contains("ACTION END: SittingDown -> AtIdle!", sit);

		// The other chair: first the player stands up from the one he sits in, then walks over and sits down again.
		string other = BootTests.AfterStep(output, "wait 9.5");
		// Standing up must come first. The stand-up's end and the arrival of the walk each follow
		// it, and the last sit-down ends only after the walk, so the whole sequence is stand,
		// walk, sit.
		int standUp = other.IndexOf("StandingUp[5] - StandUpSittingTable");
		Assert.True(standUp >= 0, other);
		Assert.True(other.IndexOf("ACTION END: StandingUp -> AtIdle!") > standUp);
		Assert.True(other.IndexOf(WalkEnds) > standUp);
		Assert.True(other.LastIndexOf("ACTION END: SittingDown -> AtIdle!") > other.IndexOf(WalkEnds));

		// Clicking the chair he already sits in makes no sense: he stays seated and says so (one of the game's lines).
		string again = BootTests.AfterStep(output, "wait 8", last: true);
		Assert.DoesNotContain("StandUpSittingTable", again);
		Assert.DoesNotContain("SitDownTable", again);
		Assert.DoesNotContain("Script not found", again);
		// The refusal is one of several lines the game can pick, so any of these phrasings, in any
		// case, passes.
		Assert.Matches("(?i)makes no sense|make any sense|wouldn't make sense|point of that", again);
	}

	// J14's knife: the first time Aaron turns the knife on his wife he stops himself (the code's check that he never tried);
	// the second time he calls her over to the kitchen's knife-attack place, she comes, and he stabs her: her damage, and
	// her death.
	[Fact]
	public void J14_TheKnifeOnTheWifeOnceHesitatesThenSheIsCalledOverAndStabbed() {
		StoryRuns.Run run = new StoryRuns.Run(ToApartment + "click Floor_Outside\nwait 5\n" + KeysOpenTheFrontDoor
			+ "click Knife\nwait 8\ndrag Knife ACTOR_WIFE\nwait 9\ndrag Knife ACTOR_WIFE\nwait 25\n");
		string hesitate = BootTests.AfterStep(run.Output, "wait 9");
		Assert.Contains("text Text: No. What am I doing?", hesitate);
		Assert.DoesNotContain("KnifeAttack_Wife", hesitate);

		string attack = BootTests.AfterStep(run.Output, "wait 25");
		Assert.Contains("text Text: Sarah, come here a second.", attack);
		Assert.Contains("Action: IsBeingStabbedWife, ActionAnim: KnifeAttack_Wife_02_Wife", attack);
		Assert.Contains("ACTION END: KnifeAttack -> AtIdle!", attack);
		// The damage and the death are read from the log, because the game's printed output does
		// not carry them.
		Assert.Contains("IsAttackedUpdate(IsStabbed) Damage: 3.", run.Log);
		Assert.Contains("GetKnowledge(WIFE): sarahIsDead", run.Log);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// The cop electrocuted at the bedroom switch (the debug canvas's actor action), then Aaron walks over and searches him.
	const string CopElectrocuted = ToApartment + "click Floor_Outside\nwait 5\n" + KeysOpenTheFrontDoor + StoryRuns.OpenDebugCanvas
		+ "ui Cop_ScriptSelect/SelectActor\nui IsElectrocuted\nwait 5.1\n";
	public const string CopElectrocutedAndSearched = CopElectrocuted + "click Floor_Bedroom\nwait 8.1\nclick ACTOR_COP\nwait 12.1\n";

	// J14's attacks: the cop, electrocuted at the bedroom switch (the debug canvas's actor action), cries out and passes
	// out breathing; Aaron kneels by him, searches him (the search camera, the cop's items on the inventory's lower bar)
	// and takes his revolver; on his way to the kitchen he aims it at his wife, who found the bathroom bolted and is
	// going to the couch to wait: she is shot standing, in the body (the blood
	// spurts from her torso; she says nothing: the cop lies electrocuted), and dies.
	[Fact]
	public void J14_TheCopElectrocutedIsSearchedAndHisRevolverShootsTheWife() {
		StoryRuns.Run run = new StoryRuns.Run(CopElectrocutedAndSearched + "click Revolver\nwait 6.2\nclick Floor_Kitchen\nwait 3\ndrag Revolver ACTOR_WIFE\nwait 10\n");
		Assert.Contains("sound: event:/Sfx/Characters/DialogLine Scripts/actorMaleShockPain_01", BootTests.AfterStep(run.Output, "ui IsElectrocuted"));
		Assert.Contains("COP [ACTION] - IdleStory: IdleTask(0|1) [IsBeingElectrocuted] - Got electrocuted!", run.Log);
		Assert.Contains("GetKnowledge(PLAYER): electrocutedCop", run.Log);
		Assert.Contains("sound: event:/Sfx/Characters/DialogLine_Local Scripts/unconsciousBreathing_01", BootTests.AfterStep(run.Output, "wait 8.1"));

		Assert.Contains("text ObjectName_Text:  (IS UNCONSCIOUS)", BootTests.AfterStep(run.Output, "click ACTOR_COP"));
		string search = BootTests.AfterStep(run.Output, "wait 12.1");
		// The search camera has to come after kneeling ends. A search that cuts in before the
		// kneel finishes, or no kneel at all, fails.
		Assert.True(search.IndexOf("ACTION END: GettingOnKnees") >= 0 && search.IndexOf("camera: Camera_SearchActor") > search.IndexOf("ACTION END: GettingOnKnees"), search);
		// The cop introduced himself to Aaron (knowsAboutCop): the log names him by his name.
		Assert.Contains("PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] - Start to search actor HARRIS[Bedroom].", run.Log);
		Assert.Contains("text ObjectName_Text: REVOLVER", BootTests.AfterStep(run.Output, "click Revolver"));
		Assert.Contains("EvaluateSelectedAction() -> PickUpObjectAction [ / None / Revolver]", run.Log);

		string shot = BootTests.AfterStep(run.Output, "wait 10", last: true);
		// The shot animation must be present (>= 0), and a dead hover must appear somewhere after
		// the start of this step.
		Assert.True(shot.IndexOf("FireGun[48] - FireGun_Standing_") >= 0 && shot.IndexOf("text ObjectName_Text:  (IS DEAD)") > 0, shot);
		Assert.Contains("GettingShot[17] - IsShot_Standing_03", shot);
		// " +" allows one or more spaces before the bone name, so the exact padding in the log
		// line does not matter.
		Assert.Matches(@"WIFE \[ACTION\] - .* - Was shot in +Spine\.", run.Log);
		Assert.Matches(@"WIFE \[DETAIL\] - .* - CreateBloodEmitter of type Spurt for bone Torso\.", run.Log);
		Assert.Matches(@"WIFE \[ACTION\] - .* - IsAttackedUpdate\(IsShot\) Damage: 3\.", run.Log);
		Assert.Contains("GetKnowledge(WIFE): sarahIsDead", run.Log);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J12 and J14's handcuffs: the cop's pair, taken while Aaron searches him, dragged onto the cop lying by the bedroom
	// switch where the shock threw him: Aaron handcuffs him where he lies.
	[Fact] // cop handcuffed run
	public void J14_TheCopElectrocutedIsHandcuffedWhereHeLies() {
		// This run is shared with the J18 fact, so this fact may only read it; both facts hold
		// regardless of which runs first.
		StoryRuns.Run run = runs.CopHandcuffed;
		Assert.Contains("text ObjectName_Text:  (IS UNCONSCIOUS)", BootTests.AfterStep(run.Output, "drag Handcuffs_01 ACTOR_COP"));
		string cuffed = BootTests.AfterStep(run.Output, "wait 8", last: true);
		Assert.Contains("Action: IsBeingHandcuffed, ActionAnim: HandcuffedUnconscious", cuffed);
		Assert.Contains("sound: event:/Sfx/OneShot/actorHandcuffZip", cuffed);
		Assert.DoesNotContain("text Text: A pair of handcuffs.", cuffed);
		Assert.Contains("Got handcuffed  [HandcuffedUnconscious].", run.Log);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J18: the cop handcuffed by Aaron (who took his knife) comes to and gets up from the floor: his recovery goes on, as
	// copIsHandcuffedByAaron, to StandUpFromFloor; he asks Aaron to cut the handcuffs, then waits for him to untie him.
	[Fact] // cop handcuffed run
	public void J18_TheCopHandcuffedByAaronGetsUpFromTheFloorAndAsksHimToCutTheHandcuffs() {
		// This is the same shared run as the handcuff fact. Its lines after the cuffing come only
		// from the wait 8 and wait 20 in PlayRuns, so shortening those waits can drop the lines
		// below.
		StoryRuns.Run run = runs.CopHandcuffed;
		Assert.Contains("RecoverFromElectrocution(1|2) [None] - ActorPropertySplit(isActorKnowledge[False]) copIsHandcuffedByAaron is TRUE so execute ActorTask: StandUpFromFloor", run.Log);
		// The cut starts at the echo of the drag command, so the order checks below only see what
		// followed the handcuffing. If the echo is missing, IndexOf returns -1 and Substring
		// throws instead of failing an assertion.
		string after = run.Output.Substring(run.Output.IndexOf("> drag Handcuffs_01 ACTOR_COP"));
		int awake = after.IndexOf("text Text: What... what happened?"), up = after.IndexOf("(Action: StandingUp, ActionAnim: GetUpHandcuffed");
		int cut = after.IndexOf("text Text: Get these handcuffs off me.");
		// awake > 0 also fails when the line is absent (-1), and each later index must exceed the
		// one before. A missing line therefore breaks the chain as surely as a line out of order.
		Assert.True(awake > 0 && up > awake && cut > up && after.IndexOf("text Text: Untie me, Aaron.") > cut, after);
		Assert.Contains("GetKnowledge(COP): waitingForAaronToCutHandcuffs", run.Log);
		Assert.Contains("End of Task WaitForAaronToUntieCop(). Moving to NEXT StoryStep ExitStory: ExitStory", run.Log);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J14's knife on the cop: Aaron takes the kitchen knife and stabs the cop lying electrocuted by the bedroom switch
	// (2.5 damage: the cop's stab reaction reads the third script of copIsStabbed03_Random). The stab makes the cop
	// threatened before his stabbedByAaron check, so his ReactToKnifeAttackStory is started from the debug canvas: he says
	// one of that script's lines, with no exception.
	[Fact]
	public void J14_TheCopStabbedOnTheFloorSaysHisStabbedLine() {
		const string CopStories = "Cop_ScriptSelect/DropDownGroup/MainSelect/StorySelect/StoryLayout/";
		StoryRuns.Run run = new StoryRuns.Run(CopElectrocuted + "click Knife\nwait 8\nclick Floor_Bedroom\nwait 7\ndrag Knife ACTOR_COP\nwait 10\n"
			+ "keys LeftShift X\nui " + CopStories + "Dropdown\nui Item 47: ReactToKnifeAttackStory\nui " + CopStories + "LoadStory\nwait 4\n");
		// A stab on the floor deals 2.5 here, unlike the 3 dealt to the wife.
		Assert.Matches(@"COP \[ACTION\] - .* - IsAttackedUpdate\(IsStabbed\) Damage: 2\.5\.", run.Log);
		string reaction = BootTests.AfterStep(run.Output, "ui " + CopStories + "LoadStory");
		Assert.Contains("sound: event:/Sfx/Characters/DialogLine Scripts/copIsStabbed03_Random_03_0", reaction);
		// The stab reaction picks among the script's lines, so any of the three, each ending the
		// text line, passes.
		Assert.Matches(@"text Text: (I can't breathe\.\.\.|Please, no more\.|I'm losing blood\.)\n", reaction);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J11's toilet and J12's sleeping pills, with the day begun in the bathroom: Sarah, bolted in, comes out to welcome
	// Aaron (opening the bolt on her way); he walks in, flushes the toilet, takes the pills from the medicine cabinet and
	// looks at them. Bolted in there, he keeps her out when she comes to call him for dinner: she tries the door once and
	// asks why it is closed. The next day she is in the bathroom again: she opens its bolt, turns its light off and the
	// living room's on, and reads.
	[Fact]
	public void J11_J12_TheWifeComesOutOfTheBathroomAndAaronFlushesTheToiletAndTakesTheSleepingPills() {
		StoryRuns.Run run = new StoryRuns.Run(ToApartment + "click Floor_Outside\nwait 5\n" + KeysOpenTheFrontDoor
			+ "click Toilet\nwait 14\nclick ToiletFlush\nwait 6\nclick Floor_Bathroom\nwait 4\nclick Cabinet\nwait 8\nclick SleepingPills\nwait 8\n"
			+ "click SleepingPills\nwait 8\nclick Inventory_Backdrop\nwait 3\nclick Door_Bathroom\nwait 4\nclick Door_Bathroom_BoltLock\nwait 40\n"
			+ StoryRuns.OpenDebugCanvas + "ui restartDay\nui restartOutOfTime\nwait 1\nwait 30\n");
		// "[000]" marks the first day and "[001]" the day after restartDay, so each AssertInOrder
		// stays within its own day.
		StoryJobsTests.AssertInOrder(run.Log, "[000] 00:02:23 - WIFE [NARRATIVE] - ReadInLivingRoomStory: IdleTask(0|1) [None] - Starting Task WaitInBathroom().",
			"WIFE [ACTION] - WelcomeAaronStory: WelcomeAaron(1|3) [None] - Using Bolt Lock [BoltLockOpen] on Door",
			"WIFE [ACTION] - WelcomeAaronStory: WelcomeAaron(1|3) [None] - START Dialog with AARON[Kitchen]. Selected Dialog: wifeKissAaron");
		string toilet = BootTests.AfterStep(run.Output, "wait 14");
		Assert.True(toilet.IndexOf("OpenContainer.Open_Toilet") > 0 && toilet.IndexOf("camera: Camera_Secondary") > 0, toilet);
		Assert.Contains("sound: event:/Sfx/OneShot/ToiletFlush", BootTests.AfterStep(run.Output, "click ToiletFlush"));
		Assert.Contains("Enter container Medicine cabinet [Bathroom]", run.Log);
		Assert.Contains("text Text: Sleeping pills.", BootTests.AfterStep(run.Output, "wait 8", last: true));
		string bolted = run.Log.Substring(run.Log.IndexOf("PLAYER [ACTION] - IdleStory: IdleTask(0|1) [None] - Using Bolt Lock [BoltLockClose]"));
		Assert.Contains("CallAaronForDinner(1|2) [None] - hitBathroomLockedDoor is valid(TRUE). Starting Story: AskAaronToLeaveBathroomStory", bolted);
		Assert.Contains("text Text: Why is the bathroom door closed?", BootTests.AfterStep(run.Output, "wait 40"));
		// The count is cut at the first next-day line, "[001]", so it covers only the first day's
		// dinner call: she tries the bolted door exactly once. Without a "[001]" line, IndexOf
		// returns -1 and Substring throws.
		Assert.Equal(1, StoryJobsTests.Count(bolted.Substring(0, bolted.IndexOf("[001]")), "realized that Door is CLOSED"));
		StoryJobsTests.AssertInOrder(run.Log, "[001] 00:00:03 - WIFE [NARRATIVE] - ReadInLivingRoomStory: IdleTask(0|1) [None] - Starting Task WaitInBathroom().",
			"LeaveBathroom(1|2) [None] - Using Bolt Lock [BoltLockOpen] on Door", "Turned the Switch [Bathroom] Off.",
			"SetupLivingRoomToRead(1|2) [UsingSwitch] - Turned the Switch [Kitchen] On.", "ReadInLivingRoom(1|2) [None] - Started to read book");
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J12's sleeping pills in Sarah's mug, by play from a new game: taken from the medicine cabinet and dragged onto her mug
	// once she has set it on the kitchen table. She drinks it at dinner and goes to bed; a minute after her drink the drug
	// takes hold, her GetDruggedOutStory puts her out where she lies, Aaron knows he drugged her, and she stays down when the
	// cop comes in.
	[Fact]
	public void J12_J17_ThePillsInSarahsMugPutHerOutOnTheBedAndSheStaysDownWhenTheCopComes() {
		// The 230 s after the drag must cover dinner, her drink, the minute until the drug takes
		// hold, and the cop's entry.
		StoryRuns.Run run = new StoryRuns.Run(PillsFromTheCabinet + "click Chair_Aaron\nwait 20\ndrag SleepingPills Mug_Sarah\nwait 10\nwait 230\n");
		Assert.Contains("text Text: That should help her sleep.", BootTests.AfterStep(run.Output, "wait 10", last: true));
		StoryJobsTests.AssertInOrder(run.Log, "Generic Action [DrinkWater_SitTable_DropSurface] with Mug",
			"wantsToSleep is valid(TRUE). Starting Story: GoToSleepStory", "STATE: SittingDown [LayingDown_PassOut_Left]",
			"wifeIsDruggedOut is valid(TRUE). Starting Story: GetDruggedOutStory", "GetDruggedOutStory: GetDruggedOut(1|2) [None] - Passing out while LayingDown",
			"COP [TRIGGER] - IdleStory: IdleTask(0|1) [None] - timeToEnterHouse is valid(TRUE)");
		// Drugging her counts once in the knowledge total. A second count, or none, fails.
		Assert.Equal(1, run.Knowledge("druggedWife").GetProperty("total").GetInt32());
		// If she had woken for the cop, she would have spoken this line, so its absence shows she
		// stayed down.
		Assert.DoesNotContain("What are you doing to my husband?", run.Output);
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J12 and J24: the pocket watch, taken from the bathroom's vent that the keys open after the pills, is looked at; a click
	// on the inventory's stage ends the close-up (a clock's close-up is narrow: the watch leaves the stage around it; in the
	// third slot, the stage's middle lies behind it and the player points beside it), and dragged onto Sarah once she has
	// called him for dinner it is shown to her, who tells Aaron to put it back.
	[Fact]
	public void J12_J24_ThePocketWatchFromTheVentIsLookedAtPutAwayAndShownToTheWife() {
		StoryRuns.Run run = new StoryRuns.Run(PillsFromTheCabinet + "click Vent_Bathroom\nwait 8\ndrag HouseKeys Vent_Bathroom\nwait 10\n"
			+ "click PocketWatch\nwait 12\nclick Inventory_Backdrop\nwait 16\ndrag PocketWatch ACTOR_WIFE\nwait 16\n");
		Assert.Contains("text Text: A pocket watch. It's still ticking.", BootTests.AfterStep(run.Output, "wait 12", last: true));
		// Ending the close-up may print on the click itself or in the wait after it, so both are
		// joined. The description line must appear in neither.
		string putAway = BootTests.AfterStep(run.Output, "click Inventory_Backdrop", last: true) + BootTests.AfterStep(run.Output, "wait 16");
		Assert.Contains("ACTION END: StopObservePickUpObject", putAway);
		Assert.DoesNotContain("It's still ticking.", putAway);
		StoryJobsTests.AssertInOrder(run.Log, "GetKnowledge(PLAYER): lookedAtPocketWatch", "Stopped observing Watch", "Selected Dialog: showWatchWife");
		Assert.Contains("text Text: That old watch? Put it back.", BootTests.AfterStep(run.Output, "wait 16", last: true));
		Assert.DoesNotContain("exception: ", run.Output);
	}

	// J12 and J24: the newspaper clipping from the fridge, picked up after the pocket watch was looked at, is described.
	[Fact]
	public void J12_J24_TheNewspaperFromTheFridgeIsDescribedAfterThePocketWatch() {
		// This script goes from the apartment straight to the keys without the Floor_Outside click
		// the other scripts make.
		string output = BootTests.Run(BootTests.NewDataFolder(), ToApartment + KeysOpenTheFrontDoor + "click Floor_Bathroom\nwait 4\n"
			+ "click Vent_Bathroom\nwait 8\ndrag HouseKeys Vent_Bathroom\nwait 10\nclick PocketWatch\nwait 12\nclick Inventory_Backdrop\nwait 5\n"
			+ "click Fridge\nwait 8\nclick PaperClipping\nwait 10\n");
		Assert.Contains("text Text: A pocket watch. It's still ticking.", BootTests.AfterStep(output, "wait 12", last: true));
		Assert.Contains("text Text: An old newspaper clipping about a murder.", BootTests.AfterStep(output, "wait 10", last: true));
		Assert.DoesNotContain("exception: ", output);
	}
}
