// The boot scenes: SceneLoad (the first scene: SceneLoader and its loading screen), PersistentData (empty: it
// receives the cameras, canvases and listener the game moves there) and MainMenu (the menu canvas, pop-ups, wall
// clock and menu timeline). Only the objects, names and references the code reads; art is blank.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.PostProcessing;
using UnityEngine.Timeline;
using UnityEngine.UI;

public static partial class Scenes {
	static partial void RegisterBoot() {
		EngineLoop.RegisterScene("SceneLoad", BuildSceneLoad);
		EngineLoop.RegisterScene("PersistentData", () => { });
		EngineLoop.RegisterScene("MainMenu", BuildMainMenu);
	}

	// The types a UI object starts with.
	static readonly Type[] ui = { typeof(RectTransform) };

	#region SceneLoad
	// The title letters the loading screen fades out, one per letter, in the order SceneLoader's word lists index them.
	const string titleLetters = "TWELVEMINUTES";

	static void BuildSceneLoad() {
		Go("Main Camera", typeof(Camera)).tag = "MainCamera";
		GameObject canvas = Go("Canvas_SceneLoad", typeof(RectTransform), typeof(Canvas));
		SceneLoader loader = Go("SceneLoader").AddComponent<SceneLoader>();
		loader.audioListenerPrefab = Prefab("AudioListener", go => { }, typeof(AudioListener_Manager));
		loader.loadProgress = At<TextMeshProUGUI>(canvas, "LoadProgress");
		loader.titleParent = At(canvas, "Title").transform;
		loader.titleTextObjects = new List<TextMeshProUGUI>();
		for (int i = 0; i < titleLetters.Length; i++) {
			TextMeshProUGUI letter = At<TextMeshProUGUI>(canvas, "Title/Letter_" + i.ToString("00"));
			letter.text = titleLetters[i].ToString();
			loader.titleTextObjects.Add(letter);
		}
		loader.pressAnyKeyParent = At(canvas, "PressToContinue").transform;
		loader.pressAnyKeyText = At<TextMeshProUGUI>(canvas, "PressToContinue/PressToContinue_Text");
		At(canvas, "Logo_Parent/AP_Logo", typeof(Image));
	}
	#endregion

	#region MainMenu
	static void BuildMainMenu() {
		// The menu camera and the cameras the menu timeline switches to.
		Camera menuCamera = Go("Camera_MainMenu", typeof(Camera)).GetComponent<Camera>();
		Camera NewCamera(string name) => Go(name, typeof(Camera)).GetComponent<Camera>();

		GameObject canvas = Go("CANVAS_MainMenu", typeof(RectTransform), typeof(Canvas));
		GUI_MainMenu gui = canvas.AddComponent<GUI_MainMenu>();
		BuildMenus(gui, canvas);

		// Pop-ups: each with its window (hidden on Awake), buttons and texts.
		GameObject popups = Go("CANVAS_Popups", typeof(RectTransform), typeof(Canvas));
		GUI_PopUpManager popUpManager = popups.AddComponent<GUI_PopUpManager>();
		foreach (Type type in new[] { typeof(PopUp_LowFramerate), typeof(PopUp_DisconnectedController), typeof(PopUp_DisplaySettings) }) {
			GameObject root = At(popups, type.Name);
			GUI_PopUp popUp = (GUI_PopUp)root.AddComponent(type);
			Set(popUp, "PopUpgameObject", At(root, "Window"));
			Set(popUp, "ButtonA", At<Button>(root, "Window/ButtonA"));
			Set(popUp, "ButtonB", At<Button>(root, "Window/ButtonB"));
			Set(popUp, "TitleText", At<TextMeshProUGUI>(root, "Window/Title"));
			Set(popUp, "ContextText", At<TextMeshProUGUI>(root, "Window/Context"));
			Set(popUp, "ButtonAText", At<TextMeshProUGUI>(root, "Window/ButtonA/Text"));
			Set(popUp, "ButtonBText", At<TextMeshProUGUI>(root, "Window/ButtonB/Text"));
			popUpManager.PopUps.Add(popUp);
		}

		// The wall clock of the menu, in the menu's set above the levels (away from the clicks in play), its dial facing the
		// menu camera's places (the camera targets below).
		GameObject clock = Go("MENU_CLOCK");
		clock.transform.position = new Vector3(0f, 30f, 0f);
		clock.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Clock_Manager clockManager = clock.AddComponent<Clock_Manager>();
		clockManager.handMinutes = At(clock, "Hand_Minutes").transform;
		clockManager.handSeconds = At(clock, "Hand_Seconds").transform;
		clockManager.innerRing = At(clock, "Ring_Inner").transform;
		clockManager.middleRing = At(clock, "Ring_Middle").transform;
		clockManager.outerRing = At(clock, "Ring_Outer").transform;
		BoxCollider hand = At<BoxCollider>(clock, "Hand_Minutes");
		hand.center = new Vector3(0f, 0.1f, 0f);
		hand.size = new Vector3(0.03f, 0.2f, 0.02f);
		clockManager.handCollider = hand;
		// The dial's mark at five to the hour (55 minutes, 330 degrees), where the player turns the minute hand to.
		At(clock, "Dial_55").transform.localPosition = new Vector3(0.5f, 0.866f, 0f) * 0.15f;
		clockManager.parentCamera = menuCamera;

		// The menu timeline: its cameras, camera targets, credits, probe and the sequences (blank timelines named as the fields).
		GameObject timeline = Go("MainMenu_Timeline", typeof(PlayableDirector));
		Timeline_Manager timelineManager = timeline.AddComponent<Timeline_Manager>();
		timelineManager.playableDirector = timeline.GetComponent<PlayableDirector>();
		timelineManager.playableDirector.playOnAwake = false;
		timelineManager.cameraMainMenu = menuCamera;
		timelineManager.cameraElevator = NewCamera("Camera_Elevator");
		timelineManager.cameraOffice = NewCamera("Camera_Office");
		timelineManager.cameraOfficeForgetEverything = NewCamera("Camera_OfficeForgetEverything");
		timelineManager.creditsSteam = At(gui.creditsMenu, "Credits_Steam");
		timelineManager.creditsXbox = At(gui.creditsMenu, "Credits_Xbox");
		timelineManager.creditsPS = At(gui.creditsMenu, "Credits_PS");
		timelineManager.creditsSwitch = At(gui.creditsMenu, "Credits_Switch");
		timelineManager.creditsIOS = At(gui.creditsMenu, "Credits_IOS");
		timelineManager.camTargetMainMenuTop = At(timeline, "CamTarget_MainMenuTop").transform;
		timelineManager.camTargetMainMenuBottom = At(timeline, "CamTarget_MainMenuBottom").transform;
		timelineManager.camTargetOffice = At(timeline, "CamTarget_Office").transform;
		// the menu and the office's stare at the clock look at the menu's clock
		timelineManager.camTargetMainMenuTop.position = timelineManager.camTargetOffice.position = new Vector3(0f, 30f, -2f);
		timelineManager.canvasRenderToTexturePlane = At<RawImage>(canvas, "RenderToTexturePlane");
		timelineManager.mainMenuProbe = At<ReflectionProbe>(timeline, "MainMenu_Probe");
		timelineManager.apartmentReflection = new Cubemap(1, default, false) { name = "apartmentReflection" };
		timelineManager.apartmentAloneReflection = new Cubemap(1, default, false) { name = "apartmentAloneReflection" };
		timelineManager.officeReflection = new Cubemap(1, default, false) { name = "officeReflection" };
		timelineManager.realityReflection = new Cubemap(1, default, false) { name = "realityReflection" };
		timelineManager.lightClockAnimated = At(timeline, "Light_ClockAnimated");
		timelineManager.reflectionProbeOfficeAnimated = At(timeline, "ReflectionProbe_OfficeAnimated");
		timelineManager.clockHandsOfficeMinutes = At(timeline, "ClockHands_OfficeMinutes");
		timelineManager.clockHandsOfficeSeconds = At(timeline, "ClockHands_OfficeSeconds");
		foreach (var field in typeof(Timeline_Manager).GetFields())
			if (field.FieldType == typeof(TimelineAsset)) field.SetValue(timelineManager, Blank<TimelineAsset>(field.Name));
		timelineManager.intro_Default.fixedDuration = 2.0; // the first start's intro lasts long enough to be skipped (Esc)
		timelineManager.apartment_End.fixedDuration = 3.0; // the loop's end and the restart play for a moment before the day starts again
		timelineManager.restartLoopStart.fixedDuration = 2.0;
		// The elevator's intro ends with its doors opening (a signal of its marker track, received on the director).
		timelineManager.elevator_Intro.fixedDuration = 2.0;
		Signal(timelineManager.elevator_Intro, timeline.AddComponent<SignalReceiver>(), 1.5, timelineManager.Signal_OpenElevatorDoors);
	}

	static void Signal(TimelineAsset timeline, SignalReceiver receiver, double time, UnityEngine.Events.UnityAction reaction) {
		SignalAsset signal = Blank<SignalAsset>(reaction.Method.Name);
		var reactionEvent = new UnityEngine.Events.UnityEvent();
		reactionEvent.AddListener(reaction);
		receiver.AddReaction(signal, reactionEvent);
		timeline.markers.Add(new SignalEmitter { time = time, asset = signal });
	}

	// CANVAS_MainMenu: the menus under Menus, the buttons and texts GUI_MainMenu reads, and the option prefabs it builds the settings from.
	static void BuildMenus(GUI_MainMenu gui, GameObject canvas) {
		GameObject menus = At(canvas, "Menus");
		gui.menuParent = menus;
		gui.mainMenu = At(menus, "MainMenu");
		gui.continueButton = TextButton(gui.mainMenu, "ContinueParent/Continue");
		gui.continueButton.gameObject.AddComponent<Animator>();
		Button options = TextButton(gui.mainMenu, "OptionsParent/Options");
		Button quit = TextButton(gui.mainMenu, "QuitParent/Quit");
		gui.quitButton = quit.transform.parent.gameObject;

		gui.creditsMenu = At(menus, "Credits");
		gui.quitGameMenu = ConfirmMenu(menus, "QuitGame", out gui.quitGameButton_Yes, out gui.quitGameButton_No);
		gui.deleteSaveGameMenu = ConfirmMenu(menus, "DeleteSaveGame", out gui.deleteSaveGameButton_Yes, out gui.deleteSaveGameButton_No);
		gui.resetPreferencesMenu = ConfirmMenu(menus, "ResetPreferences", out gui.resetPreferences_Yes, out gui.resetPreferences_No);

		gui.optionsMenu = At(menus, "Options");
		At(gui.optionsMenu, "OptionsListParent");
		gui.settingsControlsButton = TextButton(gui.optionsMenu, "OptionsListMaster/ExtraOptions/ControlsButtonParent/Controls");
		gui.advancedSettingsButton = TextButton(gui.optionsMenu, "OptionsListMaster/ExtraOptions/AdvancedButtonParent/Advanced");
		gui.settingsBackButton = TextButton(gui.optionsMenu, "Back");

		gui.controlsMenu = At(menus, "Controls");
		At(gui.controlsMenu, "OptionsListParent/Menu_Tutorial/Options/Icon", typeof(Image));
		foreach (string line in new[] { "01", "02", "02a", "03", "03a", "04" })
			At(gui.controlsMenu, "OptionsListParent/Menu_Tutorial/Options/Tutorial_Text/Text_" + line, typeof(TextMeshProUGUI));
		gui.controlsBackButton = TextButton(gui.controlsMenu, "Back");

		gui.advancedOptionsMenu = At(menus, "AdvancedOptions");
		At(gui.advancedOptionsMenu, "OptionsListParent");
		gui.advancedBackButton = TextButton(gui.advancedOptionsMenu, "Back");

		// The menu buttons' own (inspector) click events.
		options.onClick.AddListener(() => gui.EnableSelectedMenu(gui.optionsMenu));
		quit.onClick.AddListener(() => gui.EnableSelectedMenu(gui.quitGameMenu));
		gui.settingsControlsButton.onClick.AddListener(() => gui.EnableSelectedMenu(gui.controlsMenu));
		gui.advancedSettingsButton.onClick.AddListener(() => gui.EnableSelectedMenu(gui.advancedOptionsMenu));

		gui.versionDescription = At<TextMeshProUGUI>(canvas, "Version");
		gui.gameInformation = At(canvas, "GameInformation");
		gui.switchProfileButton = At(canvas, "SwitchProfile", typeof(Button));
		gui.switchProfileButton.SetActive(false);
		gui.profileCanvas = At(canvas, "Profile");
		gui.profileName = At<TextMeshProUGUI>(canvas, "Profile/Name");
		gui.mainMenuProfile = Blank<PostProcessingProfile>("MainMenu_Profile");

		gui.dropDownOptionPrefab = Prefab("Option_DropDown", go => {
			At(go, "OptionName/Text", typeof(TextMeshProUGUI));
			At(go, "DropDown", typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>().captionText = At<TextMeshProUGUI>(go, "DropDown/Options/Label");
		}, ui);
		gui.toggleOptionPrefab = Prefab("Option_Toggle", go => {
			At(go, "OptionName/Text", typeof(TextMeshProUGUI));
			At(go, "Toggle_Layout/Toggle", typeof(Toggle));
		}, ui);
		gui.sliderOptionPrefab = Prefab("Option_Slider", go => {
			At(go, "OptionName/Text", typeof(TextMeshProUGUI));
			At(go, "Slider_Layout/Slider", typeof(Slider));
		}, ui);
		gui.buttonOptionPrefab = Prefab("Option_Button", go => At(go, "OptionName/Button", typeof(TextMeshProUGUI), typeof(Button)), ui);
	}

	// A button whose label is on the button itself (GUI_MainMenu reads the TMP text from the button's object).
	static Button TextButton(GameObject parent, string path) => At(parent, path, typeof(Button), typeof(TextMeshProUGUI)).GetComponent<Button>();

	static GameObject ConfirmMenu(GameObject menus, string name, out Button yes, out Button no) {
		GameObject menu = At(menus, name);
		At(menu, "AreYouSure", typeof(TextMeshProUGUI));
		yes = TextButton(menu, "Yes");
		no = TextButton(menu, "No");
		return menu;
	}
	#endregion
}
