using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// J35: the content build, as the editor ran it and as the host's Content_Manager prefab runs it: the project's own
// Content_Manager.BuildAllGameStaticContent over the authoring files in data/ (or a broken copy of them), with the
// importers' error log (graphML_Errors.txt) in the platform's GraphImport folder under a test folder.
public class ContentTests : IDisposable {
	readonly string saveFolder = Directory.CreateTempSubdirectory("testcontent").FullName;
	readonly GameObject editing;
	// The statics the build reads or sets, put back afterwards.
	readonly FieldInfo[] contentPaths = typeof(Content_Manager).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(string)).ToArray();
	readonly object[] savedPaths;
	/// <summary>
	/// Field initializers run before the constructor body, so these keep the values from before the
	/// test changes them.
	/// </summary>
	readonly string savedPersistentPath = Application.persistentDataPath, savedErrorLogFile = ToolsImporter.errorLogFile;
	readonly bool savedFoundErrors = ToolsImporter.foundErrors, savedEcho = Debug.echoToConsole;
	readonly ActivePlatform savedPlatform = Manager.activePlatform;

	public ContentTests() {
		savedPaths = contentPaths.Select(f => f.GetValue(null)).ToArray();
		EngineLoop.Reset();
		Debug.echoToConsole = false;
		// Puts the persistent data path on the test folder, where the build writes
		// GraphImport/graphML_Errors.txt.
		Application.SetPaths(null, saveFolder);
		PlatformInterface.InitPlatform();
		ToolsImporter.foundErrors = false;
		// Cleared so the build has to set it again; the first test checks the value it sets.
		ToolsImporter.errorLogFile = null;
		// The Content_Manager prefab open in the editor (host/Prefabs.cs BuildContentManager): its scripts, serialized as the editor leaves them.
		editing = new GameObject("Content_Manager", typeof(Content_Manager), typeof(GraphImporter), typeof(TaskImporter), typeof(Dialog_Manager),
			typeof(Knowledge_Manager), typeof(Object_Manager), typeof(Phone_Manager), typeof(Task_Manager), typeof(Animation_Manager),
			typeof(Story_Wife), typeof(Story_Cop), typeof(Story_Father), typeof(Story_Player), typeof(Story_World), typeof(CSVImporter)) { tag = "ContentManager" };
		Scenes.Serialized(editing);
		Scenes.PointContentPathsAtData();
	}

	public void Dispose() {
		EngineLoop.Reset();
		for (int i = 0; i < contentPaths.Length; i++) contentPaths[i].SetValue(null, savedPaths[i]);
		Application.SetPaths(null, savedPersistentPath);
		ToolsImporter.errorLogFile = savedErrorLogFile;
		ToolsImporter.foundErrors = savedFoundErrors;
		Manager.activePlatform = savedPlatform;
		Debug.echoToConsole = savedEcho;
		// Recursive, so the broken copy of data/ goes too.
		Directory.Delete(saveFolder, true);
	}

	void Build() => editing.GetComponent<Content_Manager>().BuildAllGameStaticContent(false);
	string ErrorLog => File.ReadAllText(Path.Combine(saveFolder, "GraphImport", "graphML_Errors.txt"));

	// What the importer logged while it read one flowchart (between its GRAPH START and GRAPH END lines).
	static string GraphSection(string log, string file) {
		int start = log.IndexOf("GRAPH START [" + file + "]");
		Assert.True(start >= 0, file + " was not read");
		// Skips the GRAPH START line itself.
		start = log.IndexOf('\n', start) + 1;
		// Trimmed, so a flowchart that logged nothing compares equal to "".
		return log.Substring(start, log.IndexOf("---------------------- GRAPH END", start) - start).Trim();
	}

	#region The build over data/
	[Fact]
	public void TheBuildFillsTheDialogsStoriesAndLinesThatTheGameBindsByName() {
		Build();

		// Every flowchart reads without an error, and the last check finds a script for every ActorLineID.
		string log = ErrorLog;
		// The log path is joined with "/", not the platform's separator.
		Assert.Equal(Path.Combine(saveFolder, "GraphImport") + "/graphML_Errors.txt", ToolsImporter.errorLogFile);
		foreach (string file in Directory.GetFiles(Content_Manager.flowchartsFolderPath, "*.graphml"))
			Assert.Equal("", GraphSection(log, Path.GetFileName(file)));
		Assert.DoesNotContain("Missing ActorLineID", log);

		// Dialogs and their scripts: the wife's greeting, its two replies in priority order, its first line.
		Dialog_Manager dialogs = editing.GetComponent<Dialog_Manager>();
		actorDialog greeting = ToolsDialog.GetActorDialogFromString("startDialogWife", dialogs.presetAllDialogList);
		// Order matters: the replies are kept in priority order.
		Assert.Equal(new[] { "tellAboutDinner", "whatDoWeDoNow" }, greeting.childrenDialogNames);
		Assert.Equal("startDialogWife_01", greeting.defaultScriptGroup.scriptNamesList.Single());
		ScriptStep line = ToolsDialog.GetScriptFromTitle("startDialogWife_01", dialogs.presetAllScriptsList).scriptStepsList.First(s => s.stepType == StepType.TextLine);
		Assert.Equal(Manager.Actors.Wife, line.stepActor);
		Assert.Equal("Hi, honey. You're home early.", line.dialogLine.en_US);
		Assert.Equal("Ha!", ToolsDialog.GetDialogLineFromID(ActorLineID.WifeReact_Laughing_01, dialogs.presetAllSequencesScriptList).en_US);

		// Audio lengths from the FMOD metadata, one for every line a script voices (none NOT FOUND when it plays); text
		// lines and object combinations from the CSVs.
		Assert.Contains(dialogs.allDialogAudioLength, l => l.name.EndsWith("startDialogWife_01_01") && l.length == 2.74f);
		Assert.All(dialogs.presetAllScriptsList.Concat(dialogs.presetAllSequencesScriptList).SelectMany(s => s.scriptStepsList)
			.Where(s => s.stepType == StepType.TextLine || s.stepType == StepType.TextLineEmotion),
			s => Assert.NotEqual(0f, ToolsAudio.GetAudioDialogLineLength(s.dialogLine.audioKeyName, dialogs.allDialogAudioLength)));
		Object_Manager objects = editing.GetComponent<Object_Manager>();
		Assert.Contains(objects.availableTextLines, l => l.audioKeyName == ToolsDialog.singleLineFolderPath + "LeaveConversation" && l.en_US == "Leave conversation");
		ObjectIDLine onBed = objects.availableObjectCombinations.Single(c => c.selectedObject == ObjectID.BabyClothes).combinationLines.Single();
		Assert.Equal(ObjectID.Bed, onBed.selectedObject);
		Assert.Equal("I'd rather keep these in the drawer.", onBed.selectedLine.en_US);

		// The actors' stories, tasks and triggers from the story graphs.
		Knowledge_Manager knowledge = editing.GetComponent<Knowledge_Manager>();
		Assert.Equal(new[] { Manager.Actors.Player, Manager.Actors.Wife, Manager.Actors.Cop, Manager.Actors.Father, Manager.Actors.World },
			knowledge.allActorsContent.Select(a => a.actor));
		ActorContent wife = knowledge.allActorsContent.Single(a => a.actor == Manager.Actors.Wife);
		Assert.Contains(wife.storyList, s => s.title == "ReadInLivingRoomStory");
		ActorTask reading = wife.taskList.Single(t => t.taskName == "ReadInLivingRoom");
		Assert.Contains(wife.globalTriggerList, t => t.name == "startWifeStory");

		// At the level's start the game binds them by name: stories onto Story_* fields, tasks onto Do<Task>, triggers
		// onto ActorProperty fields, dialogs onto Dialog_Manager's named fields.
		knowledge.BuildAllActorDynamicContent();
		Story_Wife storyWife = editing.GetComponent<Story_Wife>();
		Assert.Same(storyWife.ReadInLivingRoomStory, wife.storyList.Single(s => s.title == "ReadInLivingRoomStory"));
		Assert.Equal("ReadInLivingRoomStory", storyWife.ReadInLivingRoomStory.title);
		Assert.Equal("DoReadInLivingRoom", reading.taskAction.Method.Name);
		Assert.Same(storyWife, reading.taskAction.Target);
		Assert.Same(storyWife.startWifeStory, wife.globalTriggerList.Single(t => t.name == "startWifeStory").targetActorProperty);

		dialogs.BuildDialogVariables(dialogs.presetAllDialogList);
		Assert.Same(greeting, dialogs.startDialogWife);
		Assert.Same(ToolsDialog.GetActorDialogFromString("tellAboutDinner", dialogs.presetAllDialogList), dialogs.tellAboutDinner);
		Assert.Same(ToolsDialog.GetActorDialogFromString("whatDoWeDoNow", dialogs.presetAllDialogList), dialogs.whatDoWeDoNow);
	}
	#endregion

	#region A broken node
	// A copy of data/ with one edit to a flowchart; the content paths that pointed at data/ point at the copy.
	void BreakCopyOfData(string file, string find, string replace) {
		string copy = Path.Combine(saveFolder, "data");
		string data = Path.Combine(AppContext.BaseDirectory, "data");
		// File.Copy throws when the target exists. Each test gets a fresh saveFolder, so the copy
		// lands in an empty folder.
		foreach (string path in Directory.GetFiles(data, "*", SearchOption.AllDirectories)) {
			string target = Path.Combine(copy, Path.GetRelativePath(data, path));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(path, target);
		}
		string graph = Path.Combine(copy, "Flowcharts", file);
		string text = File.ReadAllText(graph);
		// If the data changes and the text is gone, the test fails here instead of building an
		// unbroken copy.
		Assert.Contains(find, text);
		File.WriteAllText(graph, text.Replace(find, replace));

		// Content paths use "/" and prefix projectPath. A path "<projectPath>Flowcharts/" becomes
		// "<copy>/Flowcharts/". Paths outside projectPath are left alone.
		string from = Content_Manager.projectPath, to = copy.Replace('\\', '/') + "/";
		foreach (FieldInfo path in contentPaths)
			if (path.GetValue(null) is string value && value.StartsWith(from)) path.SetValue(null, to + value.Substring(from.Length));
	}

	// The wife's greeting line in Dialog_Player_Wife.graphml, after its NodeType and StepType.
	const string Greeting = "</data><data key=\"d2\">Wife</data><data key=\"d3\">1</data><data key=\"d6\"><y:ShapeNode><y:NodeLabel>Hi, honey.";

	[Theory]
	[InlineData("Dialog_Player_Wife.graphml", "\"d1\">TextLine" + Greeting, "\"d1\">TxtLine" + Greeting, "GetNodeStepType(TxtLine) stepType undefined!")]
	[InlineData("Dialog_Player_Wife.graphml", "ScriptStep</data><data key=\"d1\">TextLine" + Greeting, "ScriptStap</data><data key=\"d1\">TextLine" + Greeting,
		"The selected 'Hi, honey. You're home early.' has an INVALID Node type!")]
	[InlineData("Story_Wife.graphml", "<edge id=\"i25_e201b\" source=\"n25270\" target=\"n5\"/>", "", "Node: ReadInLivingRoom is missing a parent Node!")]
	public void ABrokenNodeIsReportedInTheErrorLogUnderItsFlowchart(string file, string node, string broken, string error) {
		BreakCopyOfData(file, node, broken);

		// After logging, the importer opens the log with Process.Start (as the editor on Windows did); a .txt does not run here.
		Assert.Throws<Win32Exception>(Build);
		Assert.Contains(error, GraphSection(ErrorLog, file));
	}
	#endregion
}
