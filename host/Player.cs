// The Unity player's part: registers the scenes and prefabs (Scenes*.cs), loads the first scene, SceneLoad,
// runs frames at a fixed step, feeds the input script's steps, and prints what a player sees and hears.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player {
	public const float Step = 1f / 30f;
	readonly TextWriter output;
	public readonly string DataFolder;

	public Player(string dataFolder, TextWriter output) {
		DataFolder = dataFolder;
		this.output = output;
	}

	public void Print(string line) => output.WriteLine(line);

	// While the host does what the editor did (the content build), the log lines are the editor's, not the player's:
	// only exceptions are printed (the importers' own error log, GraphImport/graphML_Errors.txt, keeps the rest).
	public bool EditorStep;

	// Registers the scenes and the Resources prefabs, points the paths at their folders and loads SceneLoad.
	// (A new player in the same process, as in the tests, takes the engine's printouts over from the last one.)
	static Player active;
	public void Start() {
		if (active != null) active.Listen(false);
		active = this;
		EngineLoop.Reset();
		Directory.CreateDirectory(DataFolder);
		Application.SetPaths(AppContext.BaseDirectory, DataFolder);
		Debug.echoToConsole = false;
		Listen(true);
		Scenes.Register(this);
		SceneManager.LoadScene("SceneLoad");
	}

	void Listen(bool on) {
		if (on) {
			Application.logMessageReceived += OnLog;
			SceneManager.sceneLoaded += OnSceneLoaded;
			SceneManager.sceneUnloaded += OnSceneUnloaded;
			EngineLoop.FrameEnded += PrintShownTexts;
			EngineLoop.FrameEnded += PrintMenuChange;
			EngineLoop.FrameEnded += PrintPadSelection;
			EngineLoop.FrameEnded += PrintCameraAndFade;
			EngineLoop.FrameEnded += PrintPopUps;
			EngineLoop.FrameEnded += PrintDebugCanvases;
			UIHost.TextChanged += OnTextChanged;
			FMODUnity.RuntimeManager.EventStarted += OnEventStarted;
			FMODUnity.RuntimeManager.BusChanged += OnBusChanged;
		} else {
			Application.logMessageReceived -= OnLog;
			SceneManager.sceneLoaded -= OnSceneLoaded;
			SceneManager.sceneUnloaded -= OnSceneUnloaded;
			EngineLoop.FrameEnded -= PrintShownTexts;
			EngineLoop.FrameEnded -= PrintMenuChange;
			EngineLoop.FrameEnded -= PrintPadSelection;
			EngineLoop.FrameEnded -= PrintCameraAndFade;
			EngineLoop.FrameEnded -= PrintPopUps;
			EngineLoop.FrameEnded -= PrintDebugCanvases;
			UIHost.TextChanged -= OnTextChanged;
			FMODUnity.RuntimeManager.EventStarted -= OnEventStarted;
			FMODUnity.RuntimeManager.BusChanged -= OnBusChanged;
		}
	}

	void OnLog(string condition, string stack, LogType type) {
		if (EditorStep && type != LogType.Exception) return;
		Print((type == LogType.Log ? "log: " : type.ToString().ToLowerInvariant() + ": ") + condition + (Environment.GetEnvironmentVariable("HOST_STACK") != null && type == LogType.Exception ? "\n" + stack : ""));
	}
	void OnSceneLoaded(Scene scene, LoadSceneMode mode) => Print("scene loaded: " + scene.name);
	void OnSceneUnloaded(Scene scene) => Print("scene unloaded: " + scene.name);
	void OnEventStarted(string path, string key) => Print("sound: " + path + (string.IsNullOrEmpty(key) ? "" : " " + key));
	void OnBusChanged(string path, float volume, bool mute) => Print("bus: " + path + (mute ? " muted" : " volume " + volume.ToString("0.##", CultureInfo.InvariantCulture)));

	// A UI text as it changes; one set while hidden is printed when it comes into view (at the end of that frame).
	readonly Dictionary<Component, (long order, string text)> hiddenTexts = new Dictionary<Component, (long, string)>();
	long textsSet;
	void OnTextChanged(Component component, string text) {
		hiddenTexts.Remove(component);
		if (string.IsNullOrEmpty(text) || !component.gameObject.scene.IsValid()) return; // (a prefab asset's texts are never seen)
		if (Shown(component)) Print("text " + component.name + ": " + text);
		else hiddenTexts[component] = (textsSet++, text);
	}
	// (those that come into view together, in the order they were set)
	void PrintShownTexts() {
		List<KeyValuePair<Component, (long order, string text)>> hidden = new List<KeyValuePair<Component, (long, string)>>(hiddenTexts);
		hidden.Sort((a, b) => a.Value.order.CompareTo(b.Value.order));
		foreach (KeyValuePair<Component, (long order, string text)> text in hidden) {
			if (text.Key == null) hiddenTexts.Remove(text.Key);
			else if (Shown(text.Key)) { hiddenTexts.Remove(text.Key); Print("text " + text.Key.name + ": " + text.Value.text); }
		}
	}
	// Active, and not in one of the game's debug canvases while it is closed (GUI_Debug builds them at each level's
	// start and keeps them disabled until opened).
	GUI_Debug guiDebug;
	bool Shown(Component component) {
		if (!component.gameObject.activeInHierarchy) return false;
		if (guiDebug == null) guiDebug = UnityEngine.Object.FindObjectOfType<GUI_Debug>();
		if (guiDebug == null) return true;
		foreach (Canvas canvas in component.GetComponentsInParent<Canvas>(true))
			if (!canvas.enabled && (canvas == guiDebug.debugCanvasUI || canvas == guiDebug.dialogDebugCanvasUI || canvas == guiDebug.debugObjectCanvasUI
				|| canvas == guiDebug.logMarkerCanvasUI)) return false;
		return true;
	}
	// The debug canvases as they open and close.
	readonly Dictionary<string, bool> debugCanvasesOpen = new Dictionary<string, bool>();
	void PrintDebugCanvases() {
		if (guiDebug == null) guiDebug = UnityEngine.Object.FindObjectOfType<GUI_Debug>();
		if (guiDebug == null) return;
		foreach (Canvas canvas in new[] { guiDebug.debugCanvasUI, guiDebug.dialogDebugCanvasUI, guiDebug.debugObjectCanvasUI }) {
			if (canvas == null) continue;
			string name = canvas.name.Replace("(Clone)", "");
			debugCanvasesOpen.TryGetValue(name, out bool wasOpen);
			if (canvas.enabled == wasOpen) continue;
			debugCanvasesOpen[name] = canvas.enabled;
			Print("debug canvas " + (canvas.enabled ? "opened: " : "closed: ") + name);
		}
	}

	// The menu the player sees (GUI_MainMenu's current menu, once shown), with the labels of its buttons.
	GUI_MainMenu menus;
	GameObject shownMenu;
	void PrintMenuChange() {
		if (menus == null) menus = UnityEngine.Object.FindObjectOfType<GUI_MainMenu>();
		GameObject menu = menus != null && menus.currentMenu != null && menus.currentMenu.activeInHierarchy ? menus.currentMenu : null;
		if (menu == shownMenu) return;
		shownMenu = menu;
		if (menu == null) { Print("menu closed"); return; }
		List<string> labels = new List<string>();
		foreach (Selectable button in menu.GetComponentsInChildren<Selectable>())
			if (UIHost.LabelOf(button.gameObject) != "") labels.Add(UIHost.LabelOf(button.gameObject));
		List<string> icons = new List<string>();
		foreach (Image image in menu.GetComponentsInChildren<Image>())
			if (image.sprite != null) icons.Add(image.sprite.name);
		Print("menu: " + menu.name + " [" + string.Join(" | ", labels) + "]" + (icons.Count > 0 ? " icons: " + string.Join(", ", icons) : ""));
	}

	// The system pop-ups (GUI_PopUpManager's) as they open, with their buttons, and close.
	readonly HashSet<GUI_PopUp> openPopUps = new HashSet<GUI_PopUp>();
	GUI_PopUpManager popUps;
	void PrintPopUps() {
		if (popUps == null) popUps = UnityEngine.Object.FindObjectOfType<GUI_PopUpManager>();
		if (popUps == null) return;
		foreach (GUI_PopUp popUp in popUps.PopUps) {
			if (popUp == null) continue;
			if (popUp.IsPopOpen == openPopUps.Contains(popUp)) continue;
			if (!popUp.IsPopOpen) { openPopUps.Remove(popUp); Print("pop-up closed: " + popUp.name); continue; }
			openPopUps.Add(popUp);
			List<string> labels = new List<string>();
			foreach (Selectable button in popUp.GetComponentsInChildren<Selectable>())
				if (UIHost.LabelOf(button.gameObject) != "") labels.Add(UIHost.LabelOf(button.gameObject));
			Print("pop-up: " + popUp.name + " [" + string.Join(" | ", labels) + "]");
		}
	}

	// The camera the game shows (Camera_Controller's active one) as it changes, and each fade as it starts.
	Camera_Controller cameras;
	Camera shownCamera;
	bool wasFading;
	void PrintCameraAndFade() {
		if (cameras == null) cameras = UnityEngine.Object.FindObjectOfType<Camera_Controller>();
		if (cameras != null && cameras.currentActiveCam != shownCamera) {
			shownCamera = cameras.currentActiveCam;
			if (shownCamera != null) Print("camera: " + shownCamera.name);
		}
		bool fading = Fade.use != null && Fade.use.isFading;
		if (fading && !wasFading) Print("fade: " + Fade.use.targetFade);
		wasFading = fading;
	}

	// The input mode and controller type the game goes by (its icons and cursor follow them); with a pad, the UI object its
	// selection highlights (the mouse highlights what it hovers instead).
	GameObject padSelection;
	Input_Manager input;
	Input_Manager.InputMode? inputMode;
	Input_Manager.ControllerType? controllerType;
	void PrintPadSelection() {
		if (input == null) input = UnityEngine.Object.FindObjectOfType<Input_Manager>();
		if (input != null) {
			if (inputMode != Input_Manager.currentInputMode) Print("input mode: " + (inputMode = Input_Manager.currentInputMode));
			if (controllerType != Input_Manager.currentControllerType) Print("controller: " + (controllerType = Input_Manager.currentControllerType));
		}
		GameObject selected = Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad && UnityEngine.EventSystems.EventSystem.current != null
			? UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject : null;
		if (selected == padSelection) return;
		padSelection = selected;
		if (selected != null) Print("selected: " + (UIHost.LabelOf(selected) != "" ? UIHost.LabelOf(selected) : selected.name));
	}

	public void Wait(float seconds) => Run(seconds, Step);

	// Frames of that length for that long; none after the game has asked to quit (the player closes at the end of that frame).
	void Run(float seconds, float step) {
		for (float t = 0f; t < seconds - 1e-5f && !Application.quitRequested; t += step) EngineLoop.Step(step);
	}

	// One step of the input script, as the README's "Start" names them.
	public void RunStep(string line) {
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		Print("> " + line.Trim());
		switch (words[0]) {
			case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "key": Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), Step); break;
			case "keys": Chord(words); break;
			case "hold": Hold(words); break;
			case "ui": if (!UIHost.Click(string.Join(" ", words, 1, words.Length - 1))) Print("ui: nothing to click named " + words[1]); Wait(Step); break;
			case "mouse": Input.SetMousePosition(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f)); Wait(Step); break;
			case "click": Click(words[1], 0); break;
			case "rclick": Click(words[1], 1); break;
			case "mclick": Click(words[1], 2); break;
			case "type": TypeInto(string.Join(" ", words, 1, words.Length - 2), words[words.Length - 1]); break;
			case "drag": Drag(words[1], words[2]); break;
			case "pad": Pad(words); break;
			case "slide": Slide(string.Join(" ", words, 1, words.Length - 2), float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture)); break;
			case "connect": Connect(string.Join(" ", words, 1, words.Length - 1)); break;
			case "disconnect": Disconnect(); break;
			case "gui": PrintGUI(); break;
			case "guiclick": GUIRecord.Press(string.Join(" ", words, 1, words.Length - 1)); Wait(Step); Wait(Step); break;
			case "lag": Run(float.Parse(words[2], CultureInfo.InvariantCulture), 1f / float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			default: Print("unknown step: " + line.Trim()); break;
		}
	}

	public void RunScript(TextReader reader) {
		string line;
		while (!Application.quitRequested && (line = reader.ReadLine()) != null) RunStep(line);
		if (Application.quitRequested) Print("quit: the game closed (Application.Quit)");
	}

	// The pad: "pad Submit" presses the Rewired action's button for a frame (with the Unity joystick button the pad's
	// driver also reports); "pad UI Vertical -1" pushes the stick of that axis action for a moment, then lets it go.
	static readonly Dictionary<string, KeyCode> padButtons = new Dictionary<string, KeyCode> {
		{ "Submit", KeyCode.Joystick1Button0 }, { "Back", KeyCode.Joystick1Button1 }, { "Shoulder Left", KeyCode.Joystick1Button4 },
		{ "Shoulder Right", KeyCode.Joystick1Button5 }, { "Pause", KeyCode.Joystick1Button7 } };
	void Pad(string[] words) {
		Rewired.Player pad = Rewired.ReInput.players.GetPlayer(0);
		if (words.Length > 2 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) {
			string axis = string.Join(" ", words, 1, words.Length - 2);
			pad.SetAxis(axis, value);
			Wait(0.1f);
			pad.SetAxis(axis, 0f);
			Wait(Step);
			return;
		}
		string action = string.Join(" ", words, 1, words.Length - 1);
		padButtons.TryGetValue(action, out KeyCode button);
		pad.SetButton(action, true);
		if (button != KeyCode.None) Input.SetKey(button, true);
		Wait(Step);
		pad.SetButton(action, false);
		if (button != KeyCode.None) Input.SetKey(button, false);
		Wait(Step);
	}

	// A pad plugged in ("connect Xbox", "connect PlayStation", "connect Switch"; any other name is a pad of unknown make),
	// which becomes the active controller; "disconnect" unplugs the last one.
	readonly List<Rewired.Joystick> pads = new List<Rewired.Joystick>();
	void Connect(string name) {
		Guid hardware = Scenes.GamepadGuids.TryGetValue(name, out Guid known) ? known : Guid.NewGuid();
		Rewired.Joystick joystick = Rewired.ReInput.ConnectJoystick(name, hardware);
		pads.Add(joystick);
		Rewired.ReInput.SetLastActiveController(joystick);
		Wait(Step);
	}
	void Disconnect() {
		if (pads.Count == 0) { Print("disconnect: no pad connected"); return; }
		Rewired.ReInput.DisconnectController(pads[pads.Count - 1]);
		pads.RemoveAt(pads.Count - 1);
		Wait(Step);
	}

	// Keys pressed together ("keys LeftAlt Return"), held for a frame.
	void Chord(string[] words) {
		List<KeyCode> keys = new List<KeyCode>();
		for (int i = 1; i < words.Length; i++) keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[i], true));
		foreach (KeyCode key in keys) Input.SetKey(key, true);
		Wait(Step);
		foreach (KeyCode key in keys) Input.SetKey(key, false);
		Wait(Step);
	}

	// A slider dragged to a point (0 = left end, 1 = right end): the slider named so, or the one in the row whose label reads so.
	void Slide(string name, float point) {
		Slider slider = null;
		foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>()) {
			if (!s.gameObject.activeInHierarchy) continue;
			if (s.name == name) { slider = s; break; }
			Transform row = s.transform.parent;
			while (row != null && UIHost.LabelOf(row.gameObject) == "") row = row.parent;
			if (row != null && string.Equals(UIHost.LabelOf(row.gameObject).Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase)) { slider = s; break; }
		}
		if (slider == null) { Print("slide: no slider named " + name); return; }
		UIHost.Click(slider.gameObject);
		slider.normalizedValue = point;
		Wait(Step);
	}

	// Keys held down together for that long ("hold X 5", "hold LeftShift X 5"), then let go.
	void Hold(string[] words) {
		List<KeyCode> keys = new List<KeyCode>();
		for (int i = 1; i < words.Length - 1; i++) keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[i], true));
		foreach (KeyCode key in keys) Input.SetKey(key, true);
		Wait(Mathf.Max(float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture), Step));
		foreach (KeyCode key in keys) Input.SetKey(key, false);
		Wait(Step);
	}

	// What the OnGUI calls drew in the last frame (labels, buttons, toggles...), one item a line, indented by their groups.
	void PrintGUI() {
		if (GUIRecord.Drawn.Count == 0) { Print("gui: nothing drawn"); return; }
		foreach (GUIRecord.Item item in GUIRecord.Drawn) Print("gui " + item.ToString().TrimEnd().Replace("\n", " / "));
	}

	// Text typed into a text field, then Enter: the field named so, or the one in the row whose label reads so.
	void TypeInto(string name, string text) {
		GameObject field = null;
		foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>()) {
			if (!f.gameObject.activeInHierarchy) continue;
			if (f.name == name) { field = f.gameObject; break; }
			Transform row = f.transform.parent;
			while (row != null && UIHost.LabelOf(row.gameObject) == "") row = row.parent;
			if (row != null && string.Equals(UIHost.LabelOf(row.gameObject).Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase)) { field = f.gameObject; break; }
		}
		if (field == null) field = UIHost.Find(name);
		if (!UIHost.Type(field, text)) Print("type: no text field named " + name);
		Wait(Step);
	}

	void Press(KeyCode key, float seconds) {
		Input.SetKey(key, true);
		Wait(Mathf.Max(seconds, Step));
		Input.SetKey(key, false);
		Wait(Step);
	}

	// The mouse onto the object's screen point through the camera the game shows (the main camera, or a close-up),
	// then a click: the game's own raycast finds it.
	public bool PointAt(string name) {
		GameObject target = GameObject.Find(name);
		Camera_Controller cameras = UnityEngine.Object.FindObjectOfType<Camera_Controller>();
		Camera camera = cameras != null && cameras.currentActiveCam != null ? cameras.currentActiveCam : Camera.main;
		if (target == null || camera == null) { Print("click: no " + name + (camera == null ? " (no main camera)" : "")); return false; }
		Collider collider = target.GetComponentInChildren<Collider>();
		Vector3 point = collider != null ? collider.bounds.center : target.transform.position;
		// An item in an actor's inventory slot: the pointer enters the inventory bar (which opens it), then onto the item
		// through the inventory camera; anything else (or the item the shown close-up looks at), off the bar and through
		// the shown camera.
		Inventory_Manager inventory = UnityEngine.Object.FindObjectOfType<Inventory_Manager>();
		Transform slot = target.transform.parent;
		bool inView = Shows(camera, point, 0f);
		if (inventory != null && slot != null && slot.CompareTag("Slot_Actor") && !inView) {
			UIHost.Hover(null); // the pointer comes onto the bar afresh, as a hand moving the mouse to it
			UIHost.Hover(slot.gameObject);
			Wait(0.5f);
			Input.SetMousePosition(inventory.cameraInventory.WorldToScreenPoint(point));
		} else {
			UIHost.Hover(null);
			if (collider != null && (!inView || (camera != Camera.main && !Reaches(camera, point, collider)))) point = ShownPoint(camera, collider) ?? point;
			Input.SetMousePosition(camera.WorldToScreenPoint(point));
		}
		Wait(Step);
		return true;
	}

	// Whether the camera shows the point, at least margin (a part of the screen) inside its edges and nearer than its far
	// plane (a close-up's is near: the inventory's stage far below is not in it).
	static bool Shows(Camera camera, Vector3 point, float margin) {
		Vector3 shown = camera.WorldToViewportPoint(point);
		return shown.z > 0f && shown.z < camera.farClipPlane && shown.x >= margin && shown.x <= 1f - margin && shown.y >= margin && shown.y <= 1f - margin;
	}

	// An object whose middle is off the screen, or in a close-up hidden behind another: the player points at the part of it
	// that shows (the point of its box nearest the middle that the camera sees and its ray reaches first, else the nearest
	// such point of the screen's: the stage around an item seen close up), if any does.
	static Vector3? ShownPoint(Camera camera, Collider collider) {
		Bounds bounds = collider.bounds;
		Vector3? best = null;
		for (int x = 0; x <= 8; x++)
			for (int z = 0; z <= 8; z++) {
				Vector3 point = new Vector3(Mathf.Lerp(bounds.min.x, bounds.max.x, x / 8f), bounds.max.y, Mathf.Lerp(bounds.min.z, bounds.max.z, z / 8f));
				if (!Shows(camera, point, 0.02f) || !Reaches(camera, point, collider)) continue;
				if (best == null || (point - bounds.center).sqrMagnitude < (best.Value - bounds.center).sqrMagnitude) best = point;
			}
		if (best == null)
			for (int x = 1; x < 16; x++)
				for (int y = 1; y < 16; y++)
					if (Physics.Raycast(camera.ViewportPointToRay(new Vector3(x / 16f, y / 16f, 0f)), out RaycastHit hit, 1000f) && hit.collider == collider
						&& (best == null || (hit.point - bounds.center).sqrMagnitude < (best.Value - bounds.center).sqrMagnitude)) best = hit.point;
		return best;
	}

	// Whether the ray through the point's place on the screen reaches that collider first.
	static bool Reaches(Camera camera, Vector3 point, Collider collider) =>
		Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(point)), out RaycastHit hit, 1000f) && hit.collider == collider;

	void Click(string name, int button) {
		if (!PointAt(name)) return;
		Input.SetMouseButton(button, true);
		Wait(Step);
		Input.SetMouseButton(button, false);
		Wait(Step);
	}

	void Drag(string from, string to) {
		if (!PointAt(from)) return;
		Input.SetMouseButton(0, true);
		Wait(0.3f);
		if (PointAt(to)) Wait(0.3f);
		Input.SetMouseButton(0, false);
		Wait(Step);
	}
}
