using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The smallest real setting for knowledge and talking: the Content_Manager (Dialog_Manager, Knowledge_Manager,
// Object_Manager, the stories) and the Player_Input_Reader prefab (Manager, Knowledge_Interactions, World_Interactions,
// SFX_Interactions, whose Start sets the voice callback), instantiated so that their Awakes find each other; then the
// level setup's own steps: the actors' dynamic content (knowledge bound by field name), the dialog canvas, the cloned
// dialogs. No level is loaded and no actor is in the scene but what a test adds.
internal sealed class TalkWorld : IDisposable {
	public readonly Manager manager;
	public readonly Dialog_Manager dialogs;
	public readonly Knowledge_Manager knowledge;
	public Dialog_Display display => manager.dialogDisplay;
	public readonly List<string> errors = new List<string>();
	public readonly List<string> subtitles = new List<string>();
	public readonly string dataFolder = Path.Combine(Path.GetTempPath(), "testdialog_" + Guid.NewGuid().ToString("N"));

	public TalkWorld(Action<Dialog_Manager> authorDialogs = null) {
		// Statics shared by every test are set here and again in Dispose, so each world starts
		// from the same values whatever ran before it.
		EngineLoop.Reset();
		Debug.echoToConsole = false;
		Application.SetPaths(AppContext.BaseDirectory, dataFolder);
		// Both handlers are removed in Dispose; left attached, a finished world would go on
		// collecting logs and texts from later tests.
		Application.logMessageReceived += OnLog;
		UIHost.TextChanged += OnText;
		Manager.currentSaveGame = null;
		Manager.currentGamePrefs = new GamePrefs();
		Input_Manager.currentInputMode = Input_Manager.InputMode.Keyboard;
		Story_World.worldTime = 0f;
		ToolsScenes.activeSceneType = SceneType.Start; // no level loaded: the level's own audio and cameras are not here
		// Cleared before the text lines below are added, so a lookup cached by an earlier world
		// cannot answer for these.
		ForgetTextLineLookUps();

		// Content_Manager: what the editor filled (static content, text lines, the dialogs the importer wrote).
		GameObject content = new GameObject("Content_Manager", typeof(Dialog_Manager), typeof(Knowledge_Manager), typeof(Object_Manager),
			typeof(Story_Player), typeof(Story_Wife), typeof(Story_Cop)) { tag = "ContentManager" };
		// Components added in code have null lists and serializable fields; the stories need them
		// before their content is bound below.
		SerializedAsInEditor(content.GetComponent<Story_Player>());
		SerializedAsInEditor(content.GetComponent<Story_Wife>());
		SerializedAsInEditor(content.GetComponent<Story_Cop>());
		dialogs = content.GetComponent<Dialog_Manager>();
		knowledge = content.GetComponent<Knowledge_Manager>();
		new ActorContent(Manager.Actors.Player, "Story_Player.graphml", knowledge.allActorsContent);
		new ActorContent(Manager.Actors.Wife, "Story_Wife.graphml", knowledge.allActorsContent);
		new ActorContent(Manager.Actors.Cop, "Story_Cop.graphml", knowledge.allActorsContent);
		List<DialogLine> textLines = content.GetComponent<Object_Manager>().availableTextLines;
		textLines.Add(new DialogLine { audioKeyName = ToolsDialog.singleLineFolderPath + "LeaveConversation", en_US = "Leave conversation" });
		textLines.Add(new DialogLine { audioKeyName = ToolsDialog.singleLineFolderPath + "PreviousTopic", en_US = "Previous topic" });
		textLines.Add(new DialogLine { audioKeyName = ToolsDialog.singleLineFolderPath + "NamePlayer", en_US = "Aaron" });
		// Runs before the reader is instantiated and before BuildClonedDialogs, so presets added
		// here are among the cloned dialogs.
		authorDialogs?.Invoke(dialogs);

		// Both resources are registered before the Load at 63; the reader's factory loads
		// Canvas_Dialog itself.
		EngineLoop.RegisterResource("Tests/Canvas_Dialog", BuildDialogCanvas);
		EngineLoop.RegisterResource("Tests/Player_Input_Reader", () => {
			GameObject reader = new GameObject("Player_Input_Reader", typeof(Manager), typeof(Knowledge_Interactions), typeof(World_Interactions), typeof(SFX_Interactions)) { tag = "PlayerInputReader" };
			SerializedAsInEditor(reader.GetComponent<Manager>());
			reader.GetComponent<Manager>().canvasDialogPrefab = Resources.Load<GameObject>("Tests/Canvas_Dialog");
			return reader;
		});
		// Instantiated rather than built in place, so its components' Awakes run with the
		// Content_Manager already in the scene.
		manager = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Tests/Player_Input_Reader")).GetComponent<Manager>();
		manager.enabled = false; // its frame work (camera, blood, input) is not on these paths

		// Manager.StartNewLevelSetup's steps for knowledge and dialogs.
		knowledge.BuildAllActorDynamicContent();
		GameObject canvas = UnityEngine.Object.Instantiate(manager.canvasDialogPrefab);
		manager.dialogDisplay = canvas.GetComponent<Dialog_Display>();
		manager.dialogDisplay.InitializeDialogDisplay(manager);
		// BuildClonedDialogs is private; if it is renamed, GetMethod returns null and this line
		// throws NullReferenceException.
		typeof(Manager).GetMethod("BuildClonedDialogs", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
	}

	public void Dispose() {
		Application.logMessageReceived -= OnLog;
		UIHost.TextChanged -= OnText;
		EngineLoop.Reset();
		ForgetTextLineLookUps();
		Manager.activePlatform = ActivePlatform.None;
		Manager.currentGamePrefs = new GamePrefs();
		Story_World.worldTime = 0f;
		// The folder name carries a fresh Guid, so deleting it recursively touches only this
		// world's data.
		if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
	}

	// ToolsDialog keeps the text lines it looked up for the session: these tests' lines are not the game's.
	static void ForgetTextLineLookUps() =>
		((System.Collections.IDictionary)typeof(ToolsDialog).GetField("textLineIDLookUp", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();

	void OnLog(string condition, string stack, LogType type) {
		// Only errors and exceptions are kept; warnings and plain logs are ignored.
		if (type == LogType.Error || type == LogType.Exception) errors.Add(condition + " " + stack);
	}

	void OnText(Component component, string text) {
		// A subtitle is the "Text" child of a TextLine clone placed under SubtitleList (see
		// BuildDialogCanvas), so its grandparent is subtitlesParent. display is still null for
		// texts set while the canvas is being built.
		if (display != null && component.transform.parent != null && component.transform.parent.parent == display.subtitlesParent.transform) subtitles.Add(text);
	}

	public ActorKnowledge Knowledge(string name) => ToolsKnowledge.GetActorKnowledgeByString(name, knowledge.allActorKnowledge);
	public actorDialog Dialog(string name) => ToolsDialog.GetActorDialogFromString(name, manager.clonedAllDialogList);
	/// <summary>
	/// Hidden lines are left out; each line's text is read from the first TextMeshProUGUI under it.
	/// </summary>
	public List<string> SubtitlesOnScreen() => display.subtitlesParent.transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy)
		.Select(t => t.GetComponentInChildren<TextMeshProUGUI>().text).ToList();
	/// <summary>
	/// Fixed steps of 1/30 s.
	/// </summary>
	public void Play(float seconds) => EngineLoop.Run(seconds, 1f / 30f);

	// Unity gives every serialized field of a list or [Serializable] class an instance in the prefab's data; new components here have none.
	public static void SerializedAsInEditor(MonoBehaviour behaviour) {
		foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			Type type = field.FieldType;
			// Public fields, or non-public ones marked [SerializeField]; static fields are not
			// listed at all.
			bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
			// && binds tighter than ||, so any List<> qualifies on its own. Other classes need
			// [Serializable], must not be UnityEngine.Object, and need a parameterless
			// constructor.
			bool instanced = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
				|| type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
			// Readonly fields and values already set are left as they are.
			if (serialized && instanced && !field.IsInitOnly && field.GetValue(behaviour) == null)
				field.SetValue(behaviour, Activator.CreateInstance(type));
		}
	}

	// The Canvas_Dialog prefab: Dialog_Display with its reply list, leave button and subtitles, and the line/reply prefabs.
	static GameObject BuildDialogCanvas() {
		TMP_FontAsset font = ScriptableObject.CreateInstance<TMP_FontAsset>();
		font.name = "Font_Latin";
		GameObject canvas = new GameObject("Canvas_Dialog", typeof(RectTransform), typeof(Canvas), typeof(Dialog_Display));
		Dialog_Display display = canvas.GetComponent<Dialog_Display>();
		display.canvasBackground = Child(canvas, "Background");
		display.repliesDisplayParent = Child(canvas, "Replies");
		display.repliesParent = Child(display.repliesDisplayParent, "ReplyList");
		GameObject leave = Child(display.repliesDisplayParent, "LeaveConversation", typeof(TextMeshProUGUI), typeof(Button));
		leave.GetComponent<TextMeshProUGUI>().font = font;
		display.leaveConversationButton = leave.GetComponent<Button>();
		display.subtitlesDisplayParent = Child(canvas, "Subtitles");
		display.subtitlesParent = Child(display.subtitlesDisplayParent, "SubtitleList");
		display.phoneListDisplayParent = Child(canvas, "PhoneList");
		display.phoneListParent = Child(display.phoneListDisplayParent, "ContactList");

		// The text sits in a child named "Text", one level below the line. OnText's parent.parent
		// check depends on that depth.
		display.textLinePrefab = new GameObject("TextLine", typeof(RectTransform));
		Child(display.textLinePrefab, "Text", typeof(TextMeshProUGUI));
		display.possibleReplyPrefab = new GameObject("PossibleReply", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Button));
		display.possibleReplyPrefab.GetComponent<TextMeshProUGUI>().font = font;
		display.possiblePhoneContactPrefab = new GameObject("PossiblePhoneContact", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Button));
		display.possiblePhoneContactPrefab.GetComponent<TextMeshProUGUI>().font = font;
		return canvas;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components) {
		GameObject child = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
		// false keeps the child's local values instead of recomputing them to hold its world
		// position.
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}

// J25: Knowledge_Interactions.GetKnowledge sets the knowledge, applies the dependency rules, switches the dialogs'
// script groups (ToolsKnowledge), and a trophy knowledge awards its achievement (J28) through PlatformInterface.
public class KnowledgeTests {
	// A dialog whose script groups follow two knowledges; the first listed has the higher priority (lower number).
	static void AuthorPhone(Dialog_Manager dm) {
		actorDialog dialog = new actorDialog { dialogName = "callCarla", defaultScriptGroup = new ScriptGroup { scriptGroupName = "callCarla" } };
		dialog.defaultScriptGroup.scriptNamesList.Add("callCarla_01");
		// Priority 0 outranks priority 1, so carlaIsSaved wins over carlaKnowsSituation when both
		// hold.
		dialog.actorKnowledgeScriptGroups.Add(Group("callCarla_saved", "carlaIsSaved", 0));
		dialog.actorKnowledgeScriptGroups.Add(Group("callCarla_knows", "carlaKnowsSituation", 1));
		dm.presetAllDialogList.Add(dialog);
	}

	static ScriptGroup Group(string script, string knowledge, int priority) {
		ScriptGroup group = new ScriptGroup { scriptGroupName = script, parentKnowledge = knowledge, priority = priority };
		group.scriptNamesList.Add(script);
		return group;
	}

	// Dialog steps and flowcharts name knowledge by string: the level setup binds each story's fields to those names.
	[Fact]
	public void DynamicContentBindsTheStoriesKnowledgeByFieldName() {
		using TalkWorld world = new TalkWorld();
		ActorKnowledge pregnancy = world.Knowledge("toldAaronAboutPregnancy");
		Assert.Same(world.manager.storyWife.toldAaronAboutPregnancy, pregnancy);
		Assert.Equal(Manager.Actors.Wife, pregnancy.actorParent);
		Assert.Same(world.manager.storyPlayer.knowsMotherName, world.Knowledge("knowsMotherName"));
	}

	[Fact]
	public void FirstTimeSetsStateAndTriggerLogLaterTimesOnlyCount() {
		using TalkWorld world = new TalkWorld();
		Story_Player player = world.manager.storyPlayer;
		// Worked triggerLog: total 2 gives "002", and 75.6 s gives "075" because the fraction is
		// dropped, not rounded.
		player.restartDay.total = 2;
		Story_World.worldTime = 75.6f;
		world.manager.knowledgeInteractions.GetKnowledge(player.knowsMotherName);
		Assert.True(player.knowsMotherName.state);
		Assert.Equal(1, player.knowsMotherName.total);
		Assert.Equal("002-075", player.knowsMotherName.triggerLog);

		// A later call at 300 s only raises total; the log keeps the first trigger.
		Story_World.worldTime = 300f;
		world.manager.knowledgeInteractions.GetKnowledge(player.knowsMotherName);
		Assert.Equal(2, player.knowsMotherName.total);
		Assert.Equal("002-075", player.knowsMotherName.triggerLog);

		// A knowledge that resets (something that happens, again and again) counts but never holds.
		world.manager.knowledgeInteractions.GetKnowledge(player.shotCop);
		Assert.False(player.shotCop.state);
		Assert.Equal(1, player.shotCop.total);
	}

	[Fact]
	public void DependencyRulesGiveTheKnowledgeTheyImply() {
		using TalkWorld world = new TalkWorld();
		Knowledge_Interactions interactions = world.manager.knowledgeInteractions;
		Story_Player player = world.manager.storyPlayer;
		interactions.GetKnowledge(world.manager.storyWife.toldAaronAboutPregnancy);
		Assert.True(player.knowsAboutPregnancy.state);
		interactions.GetKnowledge(player.electrocutedCop);
		Assert.True(player.survivedElectrocution.state);
		interactions.GetKnowledge(world.manager.storyCop.carlaIsSaved);
		Assert.True(player.redeemedAll.state);

		// The polaroid proves Sarah innocent only once all three clues are known.
		interactions.GetKnowledge(player.sawPolaroidDate);
		interactions.GetKnowledge(player.heardConfession);
		// Called explicitly after each GetKnowledge; the assertions do not depend on GetKnowledge
		// running this check itself.
		interactions.CheckUnlockPolaroidKnowledge();
		Assert.False(player.canProveSarahInnocence.state);
		interactions.GetKnowledge(player.knowsCopMurderVersion);
		interactions.CheckUnlockPolaroidKnowledge();
		Assert.True(player.canProveSarahInnocence.state);
	}

	[Fact]
	public void KnowledgeSwitchesTheDialogsScriptGroupUnlessAHigherPriorityOneHolds() {
		using TalkWorld world = new TalkWorld(AuthorPhone);
		actorDialog dialog = world.Dialog("callCarla");
		// Set true first, so the assertion at 229 shows that switching the script group cleared
		// it.
		dialog.removeCurrentDialog = true;
		Knowledge_Interactions interactions = world.manager.knowledgeInteractions;

		interactions.GetKnowledge(world.manager.storyCop.carlaKnowsSituation);
		Assert.Equal("callCarla_knows", dialog.activeScriptGroup.scriptGroupName);
		Assert.False(dialog.removeCurrentDialog); // a dialog given a new script is back on offer

		interactions.GetKnowledge(world.manager.storyCop.carlaIsSaved);
		Assert.Equal("callCarla_saved", dialog.activeScriptGroup.scriptGroupName);
		// Getting the lower-priority knowledge again leaves the priority-0 group active.
		interactions.GetKnowledge(world.manager.storyCop.carlaKnowsSituation);
		Assert.Equal("callCarla_saved", dialog.activeScriptGroup.scriptGroupName);
	}

	[Fact]
	public void TrophyKnowledgeAwardsItsAchievementAndCompletesTheRoomTrophy() {
		using TalkWorld world = new TalkWorld();
		// The platform is started before any trophy knowledge. The cast expects the .NET host's
		// implementation.
		PlatformInterface.InitPlatform();
		DotNetPlatformInterface platform = (DotNetPlatformInterface)PlatformInterface.Instance();
		Story_Player player = world.manager.storyPlayer;

		world.manager.knowledgeInteractions.GetKnowledge(player.trophyPaintingBedroom_01);
		world.manager.knowledgeInteractions.GetKnowledge(player.trophyPaintingBedroom_02);
		Assert.True(player.trophyPaintingBedroom_02.state);
		// Achievements are listed in the order they were awarded.
		Assert.Equal(new[] { "trophyPaintingBedroom_01", "trophyPaintingBedroom_02" }, platform.GetAwardedAchievements());

		world.manager.knowledgeInteractions.GetKnowledge(player.trophyPaintingBedroom_03);
		Assert.True(player.trophyPaintingBedroom.state);
		Assert.Equal(new[] { "trophyPaintingBedroom_01", "trophyPaintingBedroom_02", "trophyPaintingBedroom_03", "trophyPaintingBedroom" }, platform.GetAwardedAchievements());
	}
}
