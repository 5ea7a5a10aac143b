// The game's own debug canvases, as prefabs GUI_Debug's fields hand on (J31-J34): the debug canvas (GUI_DebugCanvas and
// its tabs: Main, Knowledge, ActorProperties, ActionHistory, Quality), the dialog/script browser (GUI_Debug_Dialogue) and
// the object labels' canvas with its label prefab (GUI_DebugObjects). Only the names, components and references the
// scripts look up; the calls the editor wired into buttons (tabs, level select, quality) are PersistentCalls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>
	/// Each Prefab call takes a name, a build callback that fills in the children and the component
	/// types for the root. The objects canvas gets an empty callback, so it keeps only its
	/// RectTransform and Canvas. Canvas_Debug is the only one given PersistentCalls, because only
	/// BuildDebugCanvas registers button, dropdown and slider calls.
	/// </summary>
	public static void BuildDebugPrefabs(GUI_Debug guiDebug) {
		// PersistentCalls has to be in this list because BuildDebugCanvas fetches it with
		// GetComponent. Without it, that lookup returns null and the first calls.Add fails.
		guiDebug.debugCanvasPrefab = Prefab("Canvas_Debug", BuildDebugCanvas, typeof(RectTransform), typeof(Canvas), typeof(PersistentCalls), typeof(GUI_DebugCanvas));
		guiDebug.debugDialogCanvasPrefab = Prefab("Canvas_DebugDialog", BuildDebugDialogCanvas, typeof(RectTransform), typeof(Canvas), typeof(GUI_Debug_Dialogue));
		guiDebug.debugObjectsCanvasPrefab = Prefab("Canvas_DebugObjects", root => { }, typeof(RectTransform), typeof(Canvas));
		guiDebug.debugObjectsLabelPrefab = Prefab("Debug_ObjectLabel", BuildDebugObjectLabel, typeof(RectTransform), typeof(Image), typeof(GUI_DebugObjects));
	}

	// A UI part: the object at path under root with a Text child "Text" (or the name given) that shows label.
	static GameObject Labelled(GameObject root, string path, string label, string textName, params Type[] components) {
		// The label goes on a child of the part, not on the part itself. DebugButton uses the
		// child "Text" and DebugToggle uses "Label". For example, DebugButton(main,
		// "Editors/DialogueEditor/LoadDialog", "RUN DIALOG") sets the text of LoadDialog/Text.
		GameObject go = At(root, path, components);
		At<Text>(go, textName).text = label;
		return go;
	}
	/// <summary>
	/// Several callers pass an empty label and keep only the returned Button.
	/// </summary>
	static Button DebugButton(GameObject root, string path, string label) => Labelled(root, path, label, "Text", typeof(Button), typeof(Image)).GetComponent<Button>();
	static Toggle DebugToggle(GameObject root, string path, string label) => Labelled(root, path, label, "Label", typeof(Toggle)).GetComponent<Toggle>();
	/// <summary>
	/// Setting captionText to the "Label" child makes that Text the place where the dropdown shows
	/// its current option.
	/// </summary>
	static Dropdown DebugDropdown(GameObject root, string path) {
		Dropdown dropdown = At<Dropdown>(root, path);
		dropdown.captionText = At<Text>(dropdown.gameObject, "Label");
		return dropdown;
	}
	/// <summary>
	/// Prepends RectTransform to the given types. For example, {Button, Image} becomes
	/// {RectTransform, Button, Image}, and no types at all becomes just {RectTransform}.
	/// </summary>
	static GameObject UiPrefab(string name, Action<GameObject> build, params Type[] components) {
		Type[] all = new Type[components.Length + 1];
		all[0] = typeof(RectTransform);
		components.CopyTo(all, 1);
		return Prefab(name, build, all);
	}

	#region Canvas_Debug (GUI_DebugCanvas)
	static void BuildDebugCanvas(GameObject root) {
		GUI_DebugCanvas canvas = root.GetComponent<GUI_DebugCanvas>();
		PersistentCalls calls = root.GetComponent<PersistentCalls>();
		// These small prefabs get no components beyond those listed, and the At result inside each
		// lambda is discarded.
		canvas.genericDebugButtonPrefab = UiPrefab("Debug_GenericButton", b => At<Text>(b, "Text"), typeof(Button), typeof(Image));
		canvas.toggleDebugPrefab = UiPrefab("Debug_Toggle", t => At<Text>(t, "Label"), typeof(Toggle));
		canvas.actorActionHistoryTextPrefab = UiPrefab("Debug_ActionHistory", h => { At<Text>(h, "ActorName"); At<Text>(h, "Text_History"); });
		// On the Knowledge child, the Text is requested first, then the Button and Image.
		canvas.restartButtonPrefab = UiPrefab("Debug_RestartKnowledge", r => {
			At(r, "Knowledge/Text", typeof(Text));
			At(r, "Knowledge", typeof(Button), typeof(Image));
			At(r, "Total", typeof(InputField));
		});
		canvas.actorScriptSelectPrefab = UiPrefab("Debug_ActorScriptSelect", s => {
			DebugButton(s, "SelectActor", "");
			DebugDropdown(s, "DropDownGroup/MainSelect/StorySelect/StoryLayout/Dropdown");
			DebugButton(s, "DropDownGroup/MainSelect/StorySelect/StoryLayout/LoadStory", "START STORY");
			DebugDropdown(s, "DropDownGroup/MainSelect/TaskSelect/TaskLayout/Dropdown");
			DebugButton(s, "DropDownGroup/MainSelect/TaskSelect/TaskLayout/LoadTask", "START TASK");
			DebugDropdown(s, "DropDownGroup/ObjectSelect/ObjectLayout/Dropdown");
			DebugButton(s, "DropDownGroup/ObjectSelect/ObjectLayout/GetObject", "GIVE OBJECT");
		});

		// The tabs, each showing its menu (GUI_DebugCanvas.EnableSelectedTab).
		GameObject menus = At(root, "Menus");
		// The index ties each tab to its menu. Tab_Main opens Menu_Main, and so on through Quality
		// at index 4.
		string[] tabs = { "Main", "Knowledge", "ActorProperties", "ActionHistory", "Quality" };
		GameObject[] menu = new GameObject[tabs.Length];
		// All menus must exist before the next loop, because each tab's call takes its menu as the
		// argument.
		for (int i = 0; i < tabs.Length; i++) menu[i] = At(menus, "Menu_" + tabs[i]);
		// A GameObject argument selects the UnityEngine.Object overload of Add. Invoke later hands
		// that menu to EnableSelectedTab when its parameter is an Object type. The label is the
		// upper-cased tab name, for example "ACTIONHISTORY".
		for (int i = 0; i < tabs.Length; i++) calls.Add(DebugButton(root, "Tabs/Tab_" + tabs[i], tabs[i].ToUpperInvariant()), canvas, "EnableSelectedTab", menu[i]);
		// The loop starts at 1, so only Menu_Main (index 0) stays active at first.
		for (int i = 1; i < tabs.Length; i++) menu[i].SetActive(false);

		// Main: the debug options, time scale, restart knowledge, level select, dialog/cutscene editors, stories, beats, actor options.
		GameObject main = menu[0];
		At(main, "DebugOptions");
		// With wholeNumbers on a 0 to 2 range, the slider can only hold 0, 1 or 2, and it starts
		// at 1.
		Slider slider = At<Slider>(main, "TimeScaleSlider/Slider");
		slider.minValue = 0f;
		slider.maxValue = 2f;
		slider.wholeNumbers = true;
		slider.value = 1f;
		At<Text>(main, "TimeScaleSlider/Text");
		foreach (string group in new[] { "Other", "Apartment", "ApartmentAlone", "Office" }) At(main, "RestartKnowledge/" + group);
		string[] levels = { "Apartment_02", "Office", "Apartment_Alone" };
		// An int argument selects the int overload, so each level button stores its index:
		// Apartment_02 is 0, Office is 1, Apartment_Alone is 2. A Button passes no value, so
		// Invoke supplies that index. The label becomes, for example, "LOAD APARTMENT_02".
		for (int i = 0; i < levels.Length; i++) calls.Add(DebugButton(main, "LevelSelect/Level_" + levels[i], "LOAD " + levels[i].ToUpperInvariant()), canvas, "LoadSelectedLevel", i);
		DebugDropdown(main, "Editors/DialogueEditor/Dropdown");
		DebugButton(main, "Editors/DialogueEditor/LoadDialog", "RUN DIALOG");
		DebugDropdown(main, "Editors/CutsceneEditor/Dropdown");
		DebugButton(main, "Editors/CutsceneEditor/LoadCutscene", "PLAY CUTSCENE");
		At(main, "StorySelect");
		At(main, "StoryBeats");
		At<Text>(main, "ActorActions/Title/Text");
		At(main, "ActorActions/ActionList");

		// Knowledge and actor properties: one area per actor, one button per knowledge / property.
		GameObject actorArea = UiPrefab("Debug_ActorArea", a => {
			At<Text>(a, "Editor_ActorNameArea/ActorName");
			DebugToggle(a, "Editor_ActorNameArea/Toggle", "ACTIVE ONLY");
			At(a, "ScrollView", typeof(LayoutElement));
			At(a, "ScrollView/Viewport/Content");
		});
		GameObject knowledgeButton = UiPrefab("Debug_KnowledgeButton", k => {
			At(k, "KnowledgeName", typeof(Text), typeof(Button));
			At(k, "Total", typeof(InputField));
		});
		// These components are added here rather than listed at the root, so each sits on its own
		// tab's menu object.
		GUI_DebugActorKnowledge knowledge = menu[1].AddComponent<GUI_DebugActorKnowledge>();
		knowledge.actorAreaPrefab = actorArea;
		knowledge.knowledgeButtonPrefab = knowledgeButton;
		knowledge.anchorParent = At(menu[1], "Anchor_Knowledge").transform;
		GUI_DebugActorProperties properties = menu[2].AddComponent<GUI_DebugActorProperties>();
		properties.actorAreaPrefab = actorArea;
		properties.knowledgeButtonPrefab = knowledgeButton;
		properties.categorySeparatorTextPrefab = UiPrefab("Debug_CategorySeparator", c => At<Text>(c, "Text"));
		properties.anchorParent = At(menu[2], "Anchor_ActorProperties").transform;

		At(menu[3], "Anchor_ActionHistory");

		GUI_DebugQuality quality = menu[4].AddComponent<GUI_DebugQuality>();
		quality.QualityDropDown = DebugDropdown(menu[4], "QualityDropDown");
		quality.ResolutionSlider = At<Slider>(menu[4], "ResolutionSlider");
		// Unlike the time scale slider, this one is continuous from 0.25 to 1 and starts at 1.
		quality.ResolutionSlider.minValue = 0.25f;
		quality.ResolutionSlider.maxValue = 1f;
		quality.ResolutionSlider.value = 1f;
		quality.ScaleValue = At<Text>(menu[4], "ScaleValue");
		// Neither call stores an argument. The Dropdown passes its new index (an int) and the
		// Slider its new value (a float), and Invoke converts each to the method's parameter type.
		calls.Add(quality.QualityDropDown, quality, "QualityDropDownChanged");
		calls.Add(quality.ResolutionSlider, quality, "SliderChanged");
	}
	#endregion

	#region Canvas_DebugDialog (GUI_Debug_Dialogue)
	/// <summary>
	/// The script browser reads every reference assigned below from its own fields. The prefabs it
	/// gets are only built here, not placed in the canvas.
	/// </summary>
	static void BuildDebugDialogCanvas(GameObject root) {
		GUI_Debug_Dialogue browser = root.GetComponent<GUI_Debug_Dialogue>();
		browser.scriptButtonPrefab = UiPrefab("DebugDialog_ScriptButton", b => {
			At<Text>(b, "Text_Total");
			DebugButton(b, "Button_ScriptTitle", "");
			DebugButton(b, "Button_PlayScript", "PLAY");
		});
		browser.scriptLinePrefab = UiPrefab("DebugDialog_ScriptLine", l => {
			// Image_Active starts green in every line instance made from this prefab.
			At<Image>(l, "Image_Active").color = Color.green;
			At<Text>(l, "Text_ID");
			At<Text>(l, "Text_Duration");
			DebugButton(l, "SelectedLine/Button_Step", "");
		});
		browser.filterButtonPrefab = UiPrefab("DebugDialog_FilterButton", f => {
			DebugToggle(f, "Toggle_FilterOption", "");
			// Each filter button carries four count texts next to its toggle.
			foreach (string count in new[] { "Text_Total", "Text_ToRecord", "Text_Recorded", "Text_Incomplete" }) At<Text>(f, count);
		});
		// The lambda body is an assignment, so every play button instance reads "PLAY LINE".
		browser.playButtonPrefab = UiPrefab("DebugDialog_PlayButton", p => At<Text>(p, "Text").text = "PLAY LINE", typeof(Button), typeof(Image));

		// The script list: its title, filters (recording state, exceptions, actors, dialog files), search and language.
		GameObject select = At(root, "ScriptSelect");
		browser.scriptSelectTitle = At<Text>(select, "Text_Title");
		browser.scriptSearchFilterGroupParent_A = At(select, "Filters_RecordingState");
		// These toggles have empty labels. Only Toggle_ScriptState and Toggle_ExactMatch below get
		// text.
		foreach (string t in new[] { "Toggle_ToRecord", "Toggle_Recorded", "Toggle_Incomplete" }) DebugToggle(browser.scriptSearchFilterGroupParent_A, t, "");
		browser.scriptSearchFilterGroupParent_B = At(select, "Filters_Ignore");
		foreach (string t in new[] { "Toggle_TextEmotion", "Toggle_PhoneLines", "Toggle_DynamicReplies" }) DebugToggle(browser.scriptSearchFilterGroupParent_B, t, "");
		DebugToggle(browser.scriptSearchFilterGroupParent_B, "Toggle_ScriptState", "By audio state:");
		// The audio-state dropdown sits under the Toggle_ScriptState object, beside that toggle's
		// "Label" child.
		DebugDropdown(browser.scriptSearchFilterGroupParent_B, "Toggle_ScriptState/Dropdown");
		browser.scriptSearchFilterGroupParent_C = At(select, "Filters_Actors");
		DebugToggle(browser.scriptSearchFilterGroupParent_C, "Group_Horizontal/Group_Vertical_01/Toggle_Player", "");
		DebugToggle(browser.scriptSearchFilterGroupParent_C, "Group_Horizontal/Group_Vertical_01/Toggle_Cop", "");
		DebugToggle(browser.scriptSearchFilterGroupParent_C, "Group_Horizontal/Group_Vertical_02/Toggle_Wife", "");
		DebugToggle(browser.scriptSearchFilterGroupParent_C, "Group_Horizontal/Group_Vertical_02/Toggle_Phone", "");
		DebugToggle(browser.scriptSearchFilterGroupParent_C, "Group_Horizontal/Group_Vertical_03/Toggle_ExactMatch", "Exact match");
		browser.scriptSearchFilterGroupParent_D = At(select, "Filters_DialogFiles");
		browser.scriptSearchButtonsGroupParent = At(select, "FilterButtons");
		DebugButton(browser.scriptSearchButtonsGroupParent, "Button_ClearAll", "CLEAR ALL");
		DebugButton(browser.scriptSearchButtonsGroupParent, "Button_SelectAll", "SELECT ALL");
		browser.scriptSearchInputField = At<InputField>(select, "Search/InputField_Search");
		browser.scriptSearchFilterButton = DebugButton(select, "Search/Button_Search", "SEARCH");
		browser.scriptSearchClearButton = DebugButton(select, "Search/Button_ClearSearch", "CLEAR SEARCH");
		browser.dropDownSelectLanguage = DebugDropdown(select, "Dropdown_Language");
		browser.scriptButtonsParent = At(select, "ScriptList");

		// The selected script: its header (title, file, audio state, duration, steps, options, play/stop) and its steps.
		GameObject header = browser.headerSelectedScripts = At(root, "SelectedScript");
		browser.selectedScriptBarText = At<Text>(header, "Text_ScriptTitle");
		browser.scriptParentFileText = At<Text>(header, "Text_ParentFile");
		browser.scriptAudioStateText = At<Text>(header, "Text_AudioState");
		browser.scriptTotalDurationText = At<Text>(header, "Text_TotalDuration");
		browser.scriptTotalStepsText = At<Text>(header, "Text_TotalSteps");
		browser.selectedScriptFilterGroupParent = At(header, "Options");
		DebugToggle(browser.selectedScriptFilterGroupParent, "Toggle_ShowAllNodes", "");
		browser.playAllLinesButton = DebugButton(header, "Button_PlayAll", "PLAY ALL");
		browser.stopPlayLinesButton = DebugButton(header, "Button_Stop", "STOP");
		browser.lineButtonsParent = At(header, "Steps");

		// These are RGB in 0 to 1. The three-argument Color constructor leaves alpha at 1.
		browser.nodeActorDialog = new Color(0.3f, 0.6f, 1f);
		browser.nodeDefaultOrange = new Color(1f, 0.6f, 0.1f);
		browser.nodeAnimation = new Color(0.7f, 0.4f, 1f);
		browser.nodePlayerAction = new Color(0.4f, 0.9f, 0.4f);
	}
	#endregion

	#region Debug_ObjectLabel (GUI_DebugObjects)
	/// <summary>
	/// This builds the label prefab's own children plus the smaller prefabs it instantiates under
	/// buttonParent for an object's options.
	/// </summary>
	static void BuildDebugObjectLabel(GameObject root) {
		GUI_DebugObjects label = root.GetComponent<GUI_DebugObjects>();
		label.selectedObjectDisplayName = At<Text>(root, "Title");
		label.closeWindow = DebugButton(root, "Buttons/Close", "CLOSE");
		label.closeAllWindows = DebugButton(root, "Buttons/CloseAll", "CLOSE ALL");
		label.refreshObjectProperties = DebugButton(root, "Buttons/Refresh", "REFRESH");
		label.buttonParent = At(root, "Options").transform;
		label.buttonPrefab = UiPrefab("DebugObject_Button", b => At<Text>(b, "Text"), typeof(Button), typeof(Image));
		label.togglePrefab = UiPrefab("DebugObject_Toggle", t => At<Text>(t, "Label"), typeof(Toggle));
		label.dropdownPrefab = UiPrefab("DebugObject_Dropdown", d => At<Text>(d, "Label"), typeof(Dropdown));
		// The label prefab has only a Text on its root and no children.
		label.labelPrefab = UiPrefab("DebugObject_Label", l => { }, typeof(Text));
		// One lambda serves both input-field prefabs, so the int and text versions differ only in
		// name. The Placeholder child's Text becomes the InputField's placeholder.
		Action<GameObject> field = f => { At<Text>(f, "Label"); At<InputField>(f, "InputField").placeholder = At<Text>(f, "InputField/Placeholder"); };
		label.inputFieldIntPrefab = UiPrefab("DebugObject_InputFieldInt", field);
		label.inputFieldTextPrefab = UiPrefab("DebugObject_InputFieldText", field);
	}
	#endregion
}

// The calls the editor wired into a prefab's UI events (Unity's persistent listeners): each instance adds them again in
// Awake, so that they call into that instance. A Button calls on click; a Toggle, Slider or Dropdown on a change of
// value (a method taking an int or float gets the new value).
public class PersistentCalls : MonoBehaviour {
	/// <summary>
	/// Serializable lets Unity store the calls list with the prefab, so each instance starts with
	/// the same list.
	/// </summary>
	[Serializable]
	public class Call {
		/// <summary>
		/// The source is typed Selectable. Awake attaches listeners only when it is a Button,
		/// Toggle, Slider or Dropdown.
		/// </summary>
		public Selectable source;
		public MonoBehaviour target;
		public string method;
		/// <summary>
		/// Each Add overload fills only one of these two fields. The other keeps its default, null
		/// or 0.
		/// </summary>
		public UnityEngine.Object objectArgument;
		public int intArgument;
	}
	public List<Call> calls = new List<Call>();

	/// <summary>
	/// The default null argument also makes this the overload chosen for calls with no argument,
	/// such as the quality dropdown and slider.
	/// </summary>
	public void Add(Selectable source, MonoBehaviour target, string method, UnityEngine.Object argument = null) =>
		calls.Add(new Call { source = source, target = target, method = method, objectArgument = argument });
	public void Add(Selectable source, MonoBehaviour target, string method, int argument) =>
		calls.Add(new Call { source = source, target = target, method = method, intArgument = argument });

	/// <summary>
	/// Each instance runs this on its own list, so its listeners call into that instance's targets.
	/// A source of any other Selectable type gets no listener.
	/// </summary>
	void Awake() {
		foreach (Call call in calls) {
			// Each lambda captures its own Call, so a listener invokes the call it was made for.
			Call c = call;
			// A Button passes null as its value, which makes Invoke fall back to the stored
			// argument. A Toggle passes a bool, a Slider a float and a Dropdown an int.
			if (c.source is Button button) button.onClick.AddListener(() => Invoke(c, null));
			else if (c.source is Toggle toggle) toggle.onValueChanged.AddListener(on => Invoke(c, on));
			else if (c.source is Slider slider) slider.onValueChanged.AddListener(v => Invoke(c, v));
			else if (c.source is Dropdown dropdown) dropdown.onValueChanged.AddListener(v => Invoke(c, v));
		}
	}

	static void Invoke(Call call, object value) {
		// Instance, Public and NonPublic together let a call name a private instance method as
		// well as a public one.
		MethodInfo method = call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		ParameterInfo[] parameters = method.GetParameters();
		object[] args = new object[parameters.Length];
		// Only a method with one parameter receives a value; with zero parameters args stays
		// empty. The order of checks matters. An Object-typed parameter always gets
		// objectArgument. Otherwise an event value is converted, for example Dropdown index 2 for
		// a float parameter becomes 2f. Otherwise a Button's stored int is used, for example 1 for
		// the Office level.
		if (parameters.Length == 1) {
			Type type = parameters[0].ParameterType;
			if (typeof(UnityEngine.Object).IsAssignableFrom(type)) args[0] = call.objectArgument;
			else if (value != null) args[0] = Convert.ChangeType(value, type);
			else args[0] = call.intArgument;
		}
		// The call runs on the target stored with the Call, with the single argument chosen above
		// or none.
		method.Invoke(call.target, args);
	}
}
