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
			UIHost.TextChanged += OnTextChanged;
			FMODUnity.RuntimeManager.EventStarted += OnEventStarted;
		} else {
			Application.logMessageReceived -= OnLog;
			SceneManager.sceneLoaded -= OnSceneLoaded;
			SceneManager.sceneUnloaded -= OnSceneUnloaded;
			EngineLoop.FrameEnded -= PrintShownTexts;
			EngineLoop.FrameEnded -= PrintMenuChange;
			UIHost.TextChanged -= OnTextChanged;
			FMODUnity.RuntimeManager.EventStarted -= OnEventStarted;
		}
	}

	void OnLog(string condition, string stack, LogType type) {
		if (EditorStep && type != LogType.Exception) return;
		Print((type == LogType.Log ? "log: " : type.ToString().ToLowerInvariant() + ": ") + condition + (Environment.GetEnvironmentVariable("HOST_STACK") != null && type == LogType.Exception ? "\n" + stack : ""));
	}
	void OnSceneLoaded(Scene scene, LoadSceneMode mode) => Print("scene loaded: " + scene.name);
	void OnSceneUnloaded(Scene scene) => Print("scene unloaded: " + scene.name);
	void OnEventStarted(string path, string key) => Print("sound: " + path + (string.IsNullOrEmpty(key) ? "" : " " + key));

	// A UI text as it changes; one set while hidden is printed when it comes into view (at the end of that frame).
	readonly Dictionary<Component, string> hiddenTexts = new Dictionary<Component, string>();
	void OnTextChanged(Component component, string text) {
		hiddenTexts.Remove(component);
		if (string.IsNullOrEmpty(text)) return;
		if (component.gameObject.activeInHierarchy) Print("text " + component.name + ": " + text);
		else hiddenTexts[component] = text;
	}
	void PrintShownTexts() {
		foreach (KeyValuePair<Component, string> hidden in new List<KeyValuePair<Component, string>>(hiddenTexts)) {
			if (hidden.Key == null) hiddenTexts.Remove(hidden.Key);
			else if (hidden.Key.gameObject.activeInHierarchy) { hiddenTexts.Remove(hidden.Key); Print("text " + hidden.Key.name + ": " + hidden.Value); }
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
		Print("menu: " + menu.name + " [" + string.Join(" | ", labels) + "]");
	}

	public void Wait(float seconds) => EngineLoop.Run(seconds, Step);

	// One step of the input script, as GUIDE.md names them: wait, key, hold, click, drag, ui, pad.
	public void RunStep(string line) {
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		Print("> " + line.Trim());
		switch (words[0]) {
			case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "key": Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), Step); break;
			case "hold": Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
			case "ui": if (!UIHost.Click(string.Join(" ", words, 1, words.Length - 1))) Print("ui: nothing to click named " + words[1]); Wait(Step); break;
			case "click": Click(words[1], 0); break;
			case "rclick": Click(words[1], 1); break;
			case "drag": Drag(words[1], words[2]); break;
			case "pad": Pad(words[1]); break;
			default: Print("unknown step: " + line.Trim()); break;
		}
	}

	public void RunScript(TextReader reader) {
		string line;
		while ((line = reader.ReadLine()) != null) RunStep(line);
	}

	// A gamepad button: the Rewired action of that name, down for one frame.
	void Pad(string action) {
		Rewired.Player pad = Rewired.ReInput.players.GetPlayer(0);
		pad.SetButton(action, true);
		Wait(Step);
		pad.SetButton(action, false);
		Wait(Step);
	}

	void Press(KeyCode key, float seconds) {
		Input.SetKey(key, true);
		Wait(Mathf.Max(seconds, Step));
		Input.SetKey(key, false);
		Wait(Step);
	}

	// The mouse onto the object's screen point through the main camera, then a click: the game's own raycast finds it.
	public bool PointAt(string name) {
		GameObject target = GameObject.Find(name);
		if (target == null || Camera.main == null) { Print("click: no " + name + (Camera.main == null ? " (no main camera)" : "")); return false; }
		Collider collider = target.GetComponentInChildren<Collider>();
		Vector3 point = collider != null ? collider.bounds.center : target.transform.position;
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(point));
		Wait(Step);
		return true;
	}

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
