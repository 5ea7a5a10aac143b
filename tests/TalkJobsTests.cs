using Xunit;

// J13 talking and J15 the phone: from the host program's start (BootTests.Run), into the apartment.
public class TalkJobsTests {
	const string IntoTheApartment = "wait 5\nkey Space\nwait 10\nui Continue\nwait 15\n";

	// J13: home on the first day, the wife welcomes Aaron and talks with him: his question and her answer, the reply it
	// offers and her answer to it, and leaving the conversation, after which she goes on with her evening (dinner).
	[Fact]
	public void J13_TheWifeAnswersAaronsReplyAndHeLeavesTheConversation() {
		string output = BootTests.Run(BootTests.NewDataFolder(), PlayJobsTests.ToApartment + "click Floor_Outside\nwait 5\n"
			+ PlayJobsTests.HomeWithTheKeys + "wait 20\nui askWhatFood\nwait 8\nui LeaveConversation\nwait 15\n");

		// If the drag step is missing, IndexOf gives -1 and Substring throws, so the test fails
		// there.
		int home = output.IndexOf("> drag HouseKeys Door_Front");
		string greeting = output.Substring(home, output.IndexOf("> ui askWhatFood") - home);
		Assert.True(greeting.IndexOf("text Text: Welcome home, honey.") < greeting.IndexOf("text Text: What's for dinner?"));
		Assert.True(greeting.IndexOf("text Text: What's for dinner?") < greeting.IndexOf("text Text: Your favourite. It's almost ready."));
		Assert.Contains("text askWhatFood: - What is it?", greeting);

		Assert.Contains("text Text: What is it?", BootTests.AfterStep(output, "ui askWhatFood"));
		// last: true takes the final "wait 8", the one after askWhatFood, whatever steps the route
		// before it holds.
		Assert.Contains("text Text: Lasagna.", BootTests.AfterStep(output, "wait 8", last: true));
		Assert.Contains("text Text: I'll be around.", BootTests.AfterStep(output, "ui LeaveConversation"));
		Assert.Contains("(Wife ) ACTION END: OpeningContainer", BootTests.AfterStep(output, "wait 15", last: true));
		Assert.DoesNotContain("exception: ", output);
	}

	// J15: the level's phones list their texts (Phone_Manager.BuildTextMessages, one message line per text on each phone's
	// canvas: the cop's phone Carla's and the police station's, the wife's Aaron's), each with its contact and body.
	[Fact]
	public void PhonesListTheirTextMessagesWhenTheLevelStarts() {
		string output = BootTests.Run(BootTests.NewDataFolder(), IntoTheApartment);

		Assert.Contains("text Text_Title: Contact from: Carla", output);
		Assert.Contains("text Text_Body: Carla01", output);
		Assert.Contains("text Text_Title: Contact from: Police station", output);
		Assert.Contains("text Text_Body: Cop friend02", output);
		Assert.Contains("text Text_Title: Contact from: Aaron", output);
		Assert.Contains("text Text_Body: Player04", output);
		// The wife's phone holds Aaron's four texts (player00, 01, 03, 04): there is no player02 text.
		Assert.DoesNotContain("text Text_Body: Player02", output);
		Assert.DoesNotContain("exception: ", output);
	}

	const string ToTheWifesPhone = PlayJobsTests.ToApartment + "click Floor_Outside\nwait 5\n" + PlayJobsTests.KeysOpenTheFrontDoor
		+ "click Floor_Closet\nwait 10\nclick ClothesCloset\nwait 8\n"
		+ "click Phone_Wife\nwait 4\nclick Inventory_Backdrop\nwait 5\nclick Phone_Wife\nwait 7.5\n";

	/// <summary>
	/// Opens the dialer, presses one key per character and calls: Dial("123") gives "ui
	/// Phone_Wife_Dial\nui Phone_Wife_Key1\nui Phone_Wife_Key2\nui Phone_Wife_Key3\nui
	/// Phone_Wife_Call\n".
	/// </summary>
	static string Dial(string number) => "ui Phone_Wife_Dial\n" + string.Concat(System.Linq.Enumerable.Select(number, key => "ui Phone_Wife_Key" + key + "\n")) + "ui Phone_Wife_Call\n";

	// J15: the wife's phone, taken from the clothes closet and looked at in the hand: a text read and its sender called back
	// (a known contact: voicemail), the contact list, a text deleted, a number that isn't in service, then the emergency
	// number, which the phone learns as a contact (and saves) before the 911 call.
	[Fact]
	public void J15_ThePhoneCallsAContactBackDeletesATextAndDialsAnUnknownNumberThenTheEmergencyNumber() {
		// The waits differ (7.5, 7.6, 7.7, 13, 14) so each step's text names one step for
		// AfterStep; equal waits would make two steps match the same text.
		string output = BootTests.Run(BootTests.NewDataFolder(), ToTheWifesPhone
			+ "ui Phone_Wife_Messages\nui player00\nwait 1\nui Phone_Wife_Sender\nui Phone_Wife_Call\nwait 13\nclick Phone_Wife\nwait 7.6\n"
			+ "ui Phone_Wife_Messages\nui player01\nwait 1\nui Phone_Wife_Delete\nwait 1\nui player01\n" + Dial("123") + "wait 14\n"
			+ "click Phone_Wife\nwait 7.7\n" + Dial("911") + "wait 20\n");

		// The phone is looked at (its close-up); a text is read, and its sender's number called: Aaron, now a contact, whose
		// voicemail answers; the phone then lists him among its contacts.
		Assert.Contains("camera: Camera_Secondary", BootTests.AfterStep(output, "wait 7.5"));
		Assert.Contains("text menuMessageDisplayText: Player00", BootTests.AfterStep(output, "ui player00"));
		Assert.Contains("text inputNumber: 415-555-0100", BootTests.AfterStep(output, "ui Phone_Wife_Sender"));
		Assert.Contains("ADDED NEW CONTACT: contactPlayer", BootTests.AfterStep(output, "ui Phone_Wife_Call"));
		Assert.Contains("text Text: Please leave a message after the tone.", BootTests.AfterStep(output, "wait 13"));
		Assert.Contains("text Aaron: Phone call Aaron.", BootTests.AfterStep(output, "wait 7.6"));

		// Another text deleted leaves the list; the keys typed show.
		Assert.Contains("text menuMessageDisplayText: Player01", BootTests.AfterStep(output, "ui player01"));
		// The second click on player01 finds nothing, because that text was deleted.
		Assert.Contains("ui: nothing to click named player01", BootTests.AfterStep(output, "ui player01", last: true));
		// The whole output is searched, because the typed number is spread over several key steps.
		Assert.Contains("text inputNumber: 123", output);

		// An unknown number: the recording says so, and the call ends.
		string unknown = BootTests.AfterStep(output, "wait 14");
		Assert.Contains("text Text: The number you dialed is not in service.", unknown);
		Assert.Contains("Reaction_EndPhoneCall_Standing", unknown);
		// A number not in service is never learned as a contact.
		Assert.DoesNotContain("ADDED NEW CONTACT", unknown);

		// 911: a new contact, then the emergency call.
		Assert.Contains("ADDED NEW CONTACT: contactEmergency", BootTests.AfterStep(output, "ui Phone_Wife_Call", last: true));
		// This searches from the last call step to the end of the output, so lines logged during
		// the following wait count too.
		Assert.Contains("text Text: 911, what's your emergency?", output.Substring(output.LastIndexOf("> ui Phone_Wife_Call\n"))); // from the call on, its first frame among them
		Assert.DoesNotContain("exception: ", output);
	}

	// J15: a contact's number typed on the keypad (which writes XXX-XXX-XXXX) calls that contact, whom the phone learns
	// and the save keeps: on the next start the phone lists him among its contacts before any call.
	[Fact]
	public void J15_AContactTypedOnTheKeypadIsCalledAndKeptForTheNextStart() {
		string data = BootTests.NewDataFolder();
		// The same data folder is used for both runs, so the second start reads the save the first
		// one wrote.
		string first = BootTests.Run(data, ToTheWifesPhone + Dial("4155550100") + "wait 13\n");
		// The folder is new, so the contact isn't listed before the call.
		Assert.DoesNotContain("text Aaron: Phone call Aaron.", first);
		// The ten keys typed show as 415-555-0100, the XXX-XXX-XXXX form.
		Assert.Contains("text inputNumber: 415-555-0100", first);
		Assert.Contains("ADDED NEW CONTACT: contactPlayer", first);
		Assert.Contains("text Text: Please leave a message after the tone.", BootTests.AfterStep(first, "wait 13"));

		string next = BootTests.Run(data, ToTheWifesPhone);
		Assert.Contains("text Aaron: Phone call Aaron.", BootTests.AfterStep(next, "wait 7.5"));
		Assert.DoesNotContain("exception: ", first + next);
	}

	// J15: Carla calls the cop's phone (the debug canvas's story beat); answered, her call dialog plays and the call ends
	// (the cop's end-of-call reaction).
	[Fact]
	public void J15_CarlasCallToTheCopIsAnsweredItsDialogPlaysAndTheCallEnds() {
		string output = BootTests.Run(BootTests.NewDataFolder(), StoryRuns.ToPlay + StoryRuns.OpenDebugCanvas
			+ "ui CarlaCallsCopPhone\nwait 3\nui Phone_Cop_Answer\nwait 25\n");

		Assert.Contains("text menuIncomingDisplayNumber: Carla", BootTests.AfterStep(output, "ui CarlaCallsCopPhone"));
		Assert.Contains("text Text: Harris, it's Carla. Please come home.", BootTests.AfterStep(output, "ui Phone_Cop_Answer"));
		Assert.Contains("ToAction -> Reaction_EndPhoneCall_Standing]]", BootTests.AfterStep(output, "wait 25"));
		Assert.DoesNotContain("Repeating the same action", output);
		Assert.DoesNotContain("exception: ", output);
	}
}
