/*
 * Each test builds a small set of dialogs with AuthorHome and hands it to a TalkWorld. Home adds a
 * player object carrying Dialog_Interactions, starts talks with DoDialog, reads the shown reply
 * buttons by their text, clicks them, and advances game time with world.Play. Every check reads
 * what the game left behind: the subtitle history, the lines on screen, the reply texts, knowledge
 * states, the interaction's currentState and the world's error list. Timings are given in
 * multiples of LineTime so that each Play covers whole lines.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J13: a conversation runs from Dialog_Interactions.DoDialog through its script steps, shows its lines and the
// replies, and a chosen reply does what its script says. The smallest real path: DoDialog on the player (what
// Player_Interactions.StartDialogAction ends with) talking to the wife, whose body is not in the scene, so her lines are
// shown and voiced without the talk animations (as a phone voice is). The dialogs are written with Dialog_Manager.AddStep
// into the preset lists, as the importers fill them, and cloned by the Manager's own level setup.
public class DialogTests {
	/// <summary>
	/// Four seconds covers every unvoiced line written here. The longest, "Dinner is almost
	/// ready.", has 23 characters, so it shows for 2 + 0.07 × 23 = 3.61 s.
	/// </summary>
	const float LineTime = 4f; // an unvoiced line shows 2s + 0.07s a character

	/// <summary>
	/// Names are read back by the tests. The interrupt test reaches defaultExitDialog and
	/// aaronInterruptSarah_exitDialog through Dialog_Manager fields of the same names. Leaving a
	/// conversation plays defaultExitDialog_01, which the leave test checks by its line.
	/// </summary>
	static void AuthorHome(Dialog_Manager dm) {
		Dialog(dm, "defaultExitDialog", new[] { "defaultExitDialog_01" });
		Steps(dm, "defaultExitDialog_01", null, s => { Line(dm, s, "See you later."); dm.AddStep(s, StepType.EndOfDialog); });
		Steps(dm, "aaronInterruptSarah_exitDialog", null, s => { Line(dm, s, "Fine, don't listen."); dm.AddStep(s, StepType.EndOfDialog); });

		// Four children, but only three replies show on the first talk, because askMother is gated
		// on knowsMotherName.
		Dialog(dm, "talkToWife", new[] { "talkToWife_01" }, "askDinner", "askMother", "askWork", "askFamily");
		Steps(dm, "talkToWife_01", null, s => { Line(dm, s, "Hi, love."); Line(dm, s, "Dinner is almost ready."); });

		// An unavailable knowledge hides the reply once it is known. Together with askMother's
		// available knowledge, learning knowsMotherName swaps one reply for the other, as the
		// reply test checks.
		Dialog(dm, "askDinner", new[] { "askDinner_01" }).unavailableKnowledgeList.Add("knowsMotherName");
		// This plain knowledge change is applied only when the script finishes. The reply test
		// checks it is still false while "Your mother's soup." shows, and true after LineTime.
		Steps(dm, "askDinner_01", "What's for dinner?", s => { dm.AddStep(s, StepType.ActorKnowledgeChange, Manager.Actors.Player, "knowsMotherName"); Line(dm, s, "Your mother's soup."); });

		Dialog(dm, "askMother", new[] { "askMother_01" }).availableKnowledgeList.Add("knowsMotherName");
		Steps(dm, "askMother_01", "Tell me about my mother.", s => { Line(dm, s, "Her name was Anna."); dm.AddStep(s, StepType.EndOfDialog); });

		Dialog(dm, "askWork", new[] { "askWork_01" });
		// RemoveCurrentDialog takes askWork out of talkToWife's replies. On the next talk only
		// "What's for dinner?" and "About your family..." remain.
		Steps(dm, "askWork_01", "How was work?", s => { Line(dm, s, "Long."); dm.AddStep(s, StepType.RemoveCurrentDialog); dm.AddStep(s, StepType.EndOfDialog); });

		// As a topic, this reply shows as "- About your family...", with "..." in place of the
		// title's " >". Choosing it offers its own children plus "< Previous topic". askMother
		// stays hidden among its children until the knowledge is learned.
		Dialog(dm, "askFamily", new[] { "askFamily_01" }, "askMother", "askSister").isTopic = true;
		Steps(dm, "askFamily_01", "About your family >", s => Line(dm, s, "What about them?"));
		Dialog(dm, "askSister", new[] { "askSister_01" }, "askSisterJob", "askSisterHome").isTopic = true;
		Steps(dm, "askSister_01", "And your sister? >", s => Line(dm, s, "She's fine."));
		Dialog(dm, "askSisterJob", new[] { "askSisterJob_01" });
		Steps(dm, "askSisterJob_01", "Her job?", s => Line(dm, s, "Nurse."));
		Dialog(dm, "askSisterHome", new[] { "askSisterHome_01" });
		Steps(dm, "askSisterHome_01", "Her home?", s => Line(dm, s, "Paris."));

		// Next time: the group's next script, or the one a step set.
		Dialog(dm, "greetWife", new[] { "greetWife_01", "greetWife_02" });
		// Talk one plays greetWife_01 and talk two plays greetWife_02. _02's
		// UpdateCurrentDialogScript step then makes the third talk play greetWife_03, which the
		// group itself does not list.
		Steps(dm, "greetWife_01", null, s => { Line(dm, s, "Welcome home."); dm.AddStep(s, StepType.EndOfDialog); });
		Steps(dm, "greetWife_02", null, s => { Line(dm, s, "You again?"); dm.AddStep(s, StepType.UpdateCurrentDialogScript, "greetWife_03"); dm.AddStep(s, StepType.EndOfDialog); });
		Steps(dm, "greetWife_03", null, s => { Line(dm, s, "Go away."); dm.AddStep(s, StepType.EndOfDialog); });

		// Branches: on knowledge, and into another dialog.
		Dialog(dm, "askWatch", new[] { "askWatch_01" });
		Steps(dm, "askWatch_01", null, s => {
			// The step checks whether the player's knowsAboutWatch is true. If so, the script
			// continues in askWatch_knows, and "What watch?" is skipped.
			dm.AddStep(s, Manager.Actors.Player, "knowsAboutWatch", true, "askWatch_knows");
			Line(dm, s, "What watch?");
			dm.AddStep(s, StepType.EndOfDialog);
		});
		// GoToDialog carries straight on into talkToWife's lines and replies, so one talk shows
		// four subtitles.
		Steps(dm, "askWatch_knows", null, s => { Line(dm, s, "It's in the drawer."); dm.AddStep(s, StepType.GoToDialog, "talkToWife"); });

		// A script whose knowledge gives its own dialog another script group.
		actorDialog askPhone = Dialog(dm, "askPhone", new[] { "askPhone_01" }, "askWork");
		// When knowsAboutCarla is known, this group replaces askPhone's default group. The switch
		// happens once the running script ends, not when the knowledge arrives.
		ScriptGroup carlaGroup = new ScriptGroup { scriptGroupName = "askPhone_carla", parentKnowledge = "knowsAboutCarla" };
		carlaGroup.scriptNamesList.Add("askPhone_02");
		askPhone.actorKnowledgeScriptGroups.Add(carlaGroup);
		// The Immediately variant sets the knowledge at once: it is true after 0.5 s, while the
		// line still shows.
		Steps(dm, "askPhone_01", null, s => { dm.AddStep(s, StepType.ActorKnowledgeChangeImmediately, Manager.Actors.Player, "knowsAboutCarla"); Line(dm, s, "Carla called."); });
		Steps(dm, "askPhone_02", null, s => { Line(dm, s, "Call Carla back."); dm.AddStep(s, StepType.EndOfDialog); });

		// A recorded line (key "Scripts/callWife_01_01", 6s long), then one without a recording.
		Dialog(dm, "callWife", new[] { "callWife_01" });
		Steps(dm, "callWife_01", null, s => { Line(dm, s, "Are you coming home?"); Line(dm, s, "Hurry."); dm.AddStep(s, StepType.EndOfDialog); });
		// The name matches the FMOD key defined in the recorded-line test, minus its "Scripts/"
		// prefix. The second line, "Hurry.", has no entry, so it counts as unrecorded.
		dm.allDialogAudioLength.Add(new DialogLineLength { name = "callWife_01_01", length = 6f });
	}

	/// <summary>
	/// The default script group takes the dialog's own name, which the knowledge test reads back as
	/// "askPhone". The dialog is returned so callers can add gating, topics or extra groups.
	/// </summary>
	static actorDialog Dialog(Dialog_Manager dm, string name, string[] scripts, params string[] children) {
		actorDialog dialog = new actorDialog { dialogName = name, defaultScriptGroup = new ScriptGroup { scriptGroupName = name } };
		dialog.defaultScriptGroup.scriptNamesList.AddRange(scripts);
		dialog.childrenDialogNames.AddRange(children);
		dm.presetAllDialogList.Add(dialog);
		return dialog;
	}

	/// <summary>
	/// The first AddStep opens a script titled by the title argument in presetAllScriptsList. A
	/// replyTitle becomes a DialogTitle step, which is the text the reply button shows after "- ".
	/// Scripts without one serve only as entries, exits or branches.
	/// </summary>
	static void Steps(Dialog_Manager dm, string title, string replyTitle, System.Action<List<ScriptStep>> addSteps) {
		List<ScriptStep> steps = new List<ScriptStep>();
		dm.AddStep(steps, title, 0f, dm.presetAllScriptsList);
		if (replyTitle != null) dm.AddStep(steps, StepType.DialogTitle, replyTitle);
		addSteps(steps);
	}

	/// <summary>
	/// Every line is the wife's, in the Neutral talk state. Lines are unvoiced unless
	/// allDialogAudioLength names them.
	/// </summary>
	static void Line(Dialog_Manager dm, List<ScriptStep> steps, string text) => dm.AddStep(steps, StepType.TextLine, Manager.Actors.Wife, text, (int)TalkState.Neutral);

	/// <summary>
	/// Each test creates a Home with using, so the TalkWorld is disposed even when an assertion
	/// fails.
	/// </summary>
	sealed class Home : System.IDisposable {
		public readonly TalkWorld world = new TalkWorld(AuthorHome);
		public readonly Dialog_Interactions player;

		public Home() {
			// Setting this object as manager.actorPlayer makes its conversation wait for a chosen
			// reply. The last test shows that a non-player speaker takes the first available reply
			// on its own.
			GameObject actor = new GameObject("ACTOR_PLAYER", typeof(Dialog_Interactions));
			world.manager.actorPlayer = actor.transform;
			player = actor.GetComponent<Dialog_Interactions>();
		}

		public void Talk(string dialogName) => player.DoDialog(world.Dialog(dialogName), DialogMode.FirstDialog);

		// The reply buttons shown, by their text.
		public List<string> Replies() => Buttons().Select(b => b.GetComponent<TextMeshProUGUI>().text).ToList();
		/// <summary>
		/// Inactive children of repliesParent are skipped, so only replies the player can see are
		/// counted or clicked.
		/// </summary>
		IEnumerable<Button> Buttons() => world.display.repliesParent.transform.Cast<Transform>().Select(t => t.GetComponent<Button>()).Where(b => b != null && b.gameObject.activeInHierarchy);

		public void Choose(string replyText) {
			// Single fails the test if no shown button, or more than one, has that text. One 1/30
			// s frame is enough for the click to take effect: the topic test reads the new replies
			// without further Play.
			Buttons().Single(b => b.GetComponent<TextMeshProUGUI>().text == replyText).onClick.Invoke();
			world.Play(1f / 30f);
		}

		public void Dispose() => world.Dispose();
	}

	[Fact]
	public void ConversationShowsItsLinesOneAfterAnotherThenOffersTheAvailableReplies() {
		using Home home = new Home();
		home.Talk("talkToWife");
		// After 0.5 s only the first line is up. The next Play of two LineTimes covers both lines
		// and reaches the replies.
		home.world.Play(0.5f);
		Assert.Equal(new[] { "Hi, love." }, home.world.subtitles);
		Assert.Equal(DialogStates.ShowTextLine, home.player.currentState);

		home.world.Play(2 * LineTime);
		Assert.Equal(new[] { "Hi, love.", "Dinner is almost ready." }, home.world.subtitles);
		Assert.Equal(DialogStates.DisplayingReplies, home.player.currentState);
		Assert.Equal(new[] { "- What's for dinner?", "- How was work?", "- About your family..." }, home.Replies()); // askMother waits for knowsMotherName
		Assert.True(home.world.display.leaveConversationButton.gameObject.activeInHierarchy);
		Assert.Equal("Leave conversation", home.world.display.leaveConversationButton.GetComponent<TextMeshProUGUI>().text);
		Assert.Empty(home.world.errors);
	}

	[Fact]
	public void ChosenReplyRunsItsScriptAndTheKnowledgeItGivesUnlocksTheGatedReply() {
		using Home home = new Home();
		home.Talk("talkToWife");
		home.world.Play(2 * LineTime);

		home.Choose("- What's for dinner?");
		home.world.Play(0.5f);
		Assert.Equal("Your mother's soup.", home.world.subtitles.Last());
		Assert.False(home.world.Knowledge("knowsMotherName").state); // a knowledge change takes effect when the script is done

		home.world.Play(LineTime);
		Assert.True(home.world.Knowledge("knowsMotherName").state);
		// No replies of its own: back to the topic's replies, where the knowledge now opens one and closes another.
		Assert.Equal(DialogStates.DisplayingReplies, home.player.currentState);
		Assert.Equal(new[] { "- Tell me about my mother.", "- How was work?", "- About your family..." }, home.Replies());
		Assert.Empty(home.world.errors);
	}

	[Fact]
	public void EndOfDialogEndsTheConversationAndLeavingRunsTheExitScriptFirst() {
		using Home home = new Home();
		home.Talk("talkToWife");
		home.world.Play(2 * LineTime);
		home.Choose("- How was work?");
		home.world.Play(LineTime);
		Assert.Equal("Long.", home.world.subtitles.Last());
		Assert.Empty(home.Replies());
		// EndOfDialog hides the reply panel itself, not just its buttons.
		Assert.False(home.world.display.repliesDisplayParent.activeSelf);
		Assert.Equal(DialogStates.Idle, home.player.currentState);

		home.Talk("talkToWife");
		home.world.Play(2 * LineTime);
		Assert.Equal(new[] { "- What's for dinner?", "- About your family..." }, home.Replies()); // askWork removed itself
		// Leaving does not end the talk at once: the exit script's line plays first, then the
		// state returns to Idle.
		home.world.display.leaveConversationButton.onClick.Invoke();
		home.world.Play(LineTime);
		Assert.Equal("See you later.", home.world.subtitles.Last());
		Assert.Empty(home.Replies());
		Assert.Equal(DialogStates.Idle, home.player.currentState);
		Assert.Empty(home.world.errors);
	}

	// Player_Navigation, when the player walks off while the wife talks: the exit dialog gets the interrupt script, then ExitDialog.
	[Fact]
	public void InterruptingALineCutsItAndRunsTheExitScript() {
		using Home home = new Home();
		home.Talk("talkToWife");
		home.world.Play(1f);
		// This swaps the exit dialog's active script for the interrupt script, as
		// Player_Navigation does. ExitDialog then cuts "Hi, love." partway through, so "Dinner is
		// almost ready." never appears in the history.
		ToolsDialog.UpdateDialogActiveScript(home.world.dialogs.defaultExitDialog, home.world.dialogs.aaronInterruptSarah_exitDialog);
		home.player.ExitDialog();
		home.world.Play(0.5f);
		// SubtitlesOnScreen holds only what is showing now, while subtitles keeps every line shown
		// so far.
		Assert.Equal(new[] { "Fine, don't listen." }, home.world.SubtitlesOnScreen());
		home.world.Play(2 * LineTime);
		Assert.Equal(new[] { "Hi, love.", "Fine, don't listen." }, home.world.subtitles);
		Assert.Empty(home.Replies());
		Assert.Equal(DialogStates.Idle, home.player.currentState);
		Assert.Empty(home.world.errors);
	}

	[Fact]
	public void TopicsOfferTheirRepliesAndOneWayBackToThePreviousTopic() {
		using Home home = new Home();
		home.Talk("talkToWife");
		home.world.Play(2 * LineTime);
		home.Choose("- About your family...");
		home.world.Play(LineTime);
		Assert.Equal("What about them?", home.world.subtitles.Last());
		Assert.Equal(new[] { "- And your sister?...", "< Previous topic" }, home.Replies());

		home.Choose("- And your sister?...");
		home.world.Play(LineTime);
		string[] sisterReplies = { "- Her job?", "- Her home?", "< Previous topic" };
		Assert.Equal(sisterReplies, home.Replies());
		home.Choose("- Her job?");
		home.world.Play(LineTime);
		Assert.Equal("Nurse.", home.world.subtitles.Last());
		Assert.Equal(sisterReplies, home.Replies()); // back in the topic it was asked in

		// Each "< Previous topic" steps back one level: from sister to family, then from family to
		// talkToWife's own replies.
		home.Choose("< Previous topic");
		Assert.Equal(new[] { "- And your sister?...", "< Previous topic" }, home.Replies());
		home.Choose("< Previous topic");
		Assert.Equal(new[] { "- What's for dinner?", "- How was work?", "- About your family..." }, home.Replies());
		Assert.Equal(DialogStates.DisplayingReplies, home.player.currentState);
		Assert.Empty(home.world.errors);
	}

	[Fact]
	public void NextTalkPlaysTheGroupsNextScriptThenTheScriptAStepSet() {
		using Home home = new Home();
		// Each pass is one whole talk. One LineTime covers its single line and the EndOfDialog
		// that closes it.
		for (int i = 0; i < 3; i++) {
			home.Talk("greetWife");
			home.world.Play(LineTime);
		}
		Assert.Equal(new[] { "Welcome home.", "You again?", "Go away." }, home.world.subtitles);
	}

	[Fact]
	public void KnowledgeBranchesTheScriptAndGoToDialogContinuesInAnother() {
		using Home home = new Home();
		home.Talk("askWatch");
		home.world.Play(LineTime);
		Assert.Equal(new[] { "What watch?" }, home.world.subtitles);

		// Giving the knowledge before the second talk makes the knowledge branch in askWatch_01
		// jump to askWatch_knows. Three LineTimes cover its line and talkToWife's two lines.
		home.world.manager.knowledgeInteractions.GetKnowledge(home.world.Knowledge("knowsAboutWatch"));
		home.Talk("askWatch");
		home.world.Play(3 * LineTime);
		Assert.Equal(new[] { "What watch?", "It's in the drawer.", "Hi, love.", "Dinner is almost ready." }, home.world.subtitles);
		Assert.Equal(new[] { "- What's for dinner?", "- How was work?", "- About your family..." }, home.Replies());
	}

	[Fact]
	public void RecordedLineIsVoicedForItsLengthAndSubtitledOnlyWhenSubtitlesAreOn() {
		using Home home = new Home();
		// The timing bears out a 6 s line: the state is still ShowTextLine at 5 s and past the
		// line by 6.5 s.
		FMODUnity.RuntimeManager.DefineSound("Scripts/callWife_01_01", 6000);
		List<string> voiced = new List<string>();
		// Only events started with a key are counted, so just voice lines are collected.
		System.Action<string, string> heard = (path, key) => { if (key != null) voiced.Add(key); };
		FMODUnity.RuntimeManager.EventStarted += heard;
		try {
			Manager.currentGamePrefs.enableSubtitles = false;
			home.Talk("callWife");
			home.world.Play(5f);
			Assert.Equal(new[] { "Scripts/callWife_01_01" }, voiced);
			Assert.Empty(home.world.subtitles);
			Assert.Equal(DialogStates.ShowTextLine, home.player.currentState);

			home.world.Play(1.5f);
			Assert.Equal(new[] { "Hurry." }, home.world.subtitles); // a line with no recording is always shown

			Manager.currentGamePrefs.enableSubtitles = true;
			// The second talk replays callWife_01, because it is the group's only script. With
			// subtitles on, the recorded line now shows, and it is added after "Hurry." in the
			// history.
			home.world.Play(LineTime);
			home.Talk("callWife");
			home.world.Play(0.5f);
			Assert.Equal(new[] { "Hurry.", "Are you coming home?" }, home.world.subtitles);
		}
		finally { FMODUnity.RuntimeManager.EventStarted -= heard; }
	}

	// The player as Player_Interactions.StartDialogAction leaves him: in dialog, with the dialog as his action and conversation.
	[Fact]
	public void KnowledgeThatSwitchesTheDialogBeingSpokenTakesEffectWhenItsScriptEnds() {
		using Home home = new Home();
		Player_Interactions interactions = home.player.gameObject.AddComponent<Player_Interactions>();
		Player_Properties properties = home.player.gameObject.AddComponent<Player_Properties>();
		TalkWorld.SerializedAsInEditor(interactions);
		// TalkWorld.SerializedAsInEditor is run on the interactions first. Both components are
		// then disabled, so only the fields set below matter for the test.
		interactions.enabled = properties.enabled = false; // their frame work (navigation, actions, body) is not on this path
		properties.actor = Manager.Actors.Player;
		home.world.manager.allActiveSceneActors.Add(home.player.transform);
		actorDialog askPhone = home.world.Dialog("askPhone");
		interactions.activeAction.selectedDialog = askPhone;
		interactions.activeActionInteraction.activePlayerAction = PlayerActions.InDialog;
		interactions.currentConversation = new ActorConversation(home.player.transform, null, askPhone, home.player);

		home.Talk("askPhone");
		home.world.Play(0.5f);
		Assert.True(home.world.Knowledge("knowsAboutCarla").state);
		// Right after the knowledge, the group is still the default one. The Carla group takes
		// over, and askPhone_02 becomes its script, only after askPhone_01 ends.
		Assert.Equal("askPhone", askPhone.activeScriptGroup.scriptGroupName);

		home.world.Play(LineTime);
		Assert.Equal(new[] { "- How was work?" }, home.Replies());
		Assert.Equal(new[] { "askPhone_02" }, askPhone.activeScriptGroup.scriptNamesList);
		Assert.Empty(home.world.errors);
	}

	// What Player_Interactions.SayDefaultDialogIntroLine does while the owner walks to the partner: say the script's first line.
	[Fact]
	public void IntroLineSaidOnTheWayIsWaitedForNotSaidAgain() {
		using Home home = new Home();
		Script script = ToolsDialog.GetDialogActiveScript(home.world.Dialog("talkToWife"), home.world.manager.clonedAllScriptsList);
		// Index 1 is the first TextLine, "Hi, love." Step 0 is the title step that Steps adds
		// before any line.
		DialogLine intro = home.player.CustomScriptStepTextLineUpdate(script, 1);
		home.player.activeDisplayDialogLine = home.world.display.CreateDisplayDialogLine(intro, TextDisplayType.SingleLine, home.player.transform, false);
		home.player.activeIntroDialogLine = intro;
		home.world.Play(1f);

		home.Talk("talkToWife");
		home.world.Play(1f);
		// The intro line already on screen is waited for, not shown again, so the history still
		// holds one "Hi, love."
		Assert.Equal(new[] { "Hi, love." }, home.world.subtitles);
		home.world.Play(2 * LineTime);
		Assert.Equal(new[] { "Hi, love.", "Dinner is almost ready." }, home.world.subtitles);
		Assert.Equal(DialogStates.DisplayingReplies, home.player.currentState);
	}

	[Fact]
	public void SkippingALineShowsTheNextAtOnceButNotBeforeItHasBeenReadable() {
		using Home home = new Home();
		home.Talk("talkToWife");
		home.world.Play(0.2f);
		// At 0.2 s the line has not been readable long enough, so a skip is refused. By 0.7 s it
		// is accepted, and the next line appears within 0.1 s.
		Assert.False(home.player.IsSkipDialogLineValid(true));

		home.world.Play(0.5f);
		home.player.SkipDialogLineAction();
		home.world.Play(0.1f);
		Assert.Equal(new[] { "Hi, love.", "Dinner is almost ready." }, home.world.subtitles);
	}

	[Fact]
	public void WithoutThePlayerTheFirstAvailableReplyIsTaken() {
		using Home home = new Home();
		// This speaker is not manager.actorPlayer, so no reply buttons wait for a choice. Five
		// LineTimes cover the four lines it runs through.
		Dialog_Interactions wife = new GameObject("ACTOR_WIFE", typeof(Dialog_Interactions)).GetComponent<Dialog_Interactions>();
		wife.DoDialog(home.world.Dialog("talkToWife"), DialogMode.FirstDialog);
		home.world.Play(5 * LineTime);
		// the reply, then back at the topic the reply its knowledge opened, which ends the dialog
		Assert.Equal(new[] { "Hi, love.", "Dinner is almost ready.", "Your mother's soup.", "Her name was Anna." }, home.world.subtitles);
		Assert.Empty(home.Replies());
		Assert.Equal(DialogStates.Idle, wife.currentState);
	}
}
