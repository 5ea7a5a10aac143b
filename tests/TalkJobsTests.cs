using Xunit;

// J15 the phone: from the host program's start (BootTests.Run), into the apartment. (J12 and J13 don't run from play yet.)
public class TalkJobsTests {
	const string IntoTheApartment = "wait 5\nkey Space\nwait 10\nui Continue\nwait 15\n";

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
