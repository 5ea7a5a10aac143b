using Xunit;

// J13 talking and J15 the phone: from the host program's start (BootTests.Run), into the apartment.
public class TalkJobsTests {
	const string IntoTheApartment = "wait 5\nkey Space\nwait 10\nui Continue\nwait 15\n";

	// J13: home on the first day, Aaron talks with his wife: her greeting and the reply it offers, her answer (and the
	// reply the knowledge it gives opens), and leaving the conversation, after which she goes back to her book.
	[Fact]
	public void J13_TheWifeAnswersAaronsReplyAndHeLeavesTheConversation() {
		string output = BootTests.Run(BootTests.NewDataFolder(), PlayJobsTests.ToApartment + "click Floor_Outside\nwait 5\n"
			+ PlayJobsTests.KeysOpenTheFrontDoor + "click ACTOR_WIFE\nwait 15\nui tellAboutDinner\nwait 20\nui LeaveConversation\nwait 10\n");

		string greeting = BootTests.AfterStep(output, "wait 15", last: true);
		Assert.Contains("text Text: Hi, honey. You're home early.", greeting);
		Assert.Contains("text tellAboutDinner: - What's for dinner?", greeting);
		Assert.DoesNotContain("whatDoWeDoNow", greeting);

		string answer = BootTests.AfterStep(output, "wait 20");
		Assert.Contains("text Text: What's for dinner?", BootTests.AfterStep(output, "ui tellAboutDinner"));
		Assert.Contains("text Text: Your favourite. It's almost ready.", answer);
		Assert.Contains("text whatDoWeDoNow: - What do we do now?", answer);

		Assert.Contains("text Text: I'll be around.", BootTests.AfterStep(output, "ui LeaveConversation"));
		Assert.Contains("StartRead_CouchLeft", BootTests.AfterStep(output, "wait 10", last: true));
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
}
