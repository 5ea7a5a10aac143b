// The Resources prefabs the boot loads: Prefabs/Managers/Content_Manager (the content, built as the editor built it:
// by Content_Manager.BuildAllGameStaticContent over the repo's data/ folder) and Prefabs/Managers/Player_Input_Reader
// (Manager and the managers beside it, with the prefabs Manager's fields hand on: cameras, dialog canvas, inventory,
// fade canvas, debug canvases, actor markers). Only what the code reads; art is blank.
using System;
using System.IO;
using Obi;
using Rewired.Data.Mapping;
using RenmeVia;
using RenmeVia.ObiBlood;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes {
	static partial void RegisterPrefabs() {
		EngineLoop.RegisterResource("Prefabs/Managers/Content_Manager", BuildContentManager);
		EngineLoop.RegisterResource("Prefabs/Managers/Player_Input_Reader", BuildPlayerInputReader);
	}

	// The authoring folders the content build reads (Content_Manager's paths, as the editor machine had them), under
	// data/, which the build copies beside the program.
	public static void PointContentPathsAtData() {
		Content_Manager.projectPath = Path.Combine(AppContext.BaseDirectory, "data").Replace('\\', '/') + "/";
		Content_Manager.fmodPath = Content_Manager.projectPath + "fmodPROJECT/SoundDesign/";
		Content_Manager.audioFolderPath = Content_Manager.fmodPath + "Metadata/AudioFile/";
		Content_Manager.voiceActingAudioFilePath = Content_Manager.fmodPath + "Assets/VoiceActing/";
		Content_Manager.flowchartsFolderPath = Content_Manager.projectPath + "Flowcharts/";
		Content_Manager.objectBaseDescriptionCSV = Content_Manager.flowchartsFolderPath + "ExportedCSV/Lines_ObjectList.csv";
		Content_Manager.actorSingleLinesCSV = Content_Manager.flowchartsFolderPath + "ExportedCSV/Lines_ActorSingleLines.csv";
		Content_Manager.objectCombinationListCSV = Content_Manager.flowchartsFolderPath + "ExportedCSV/Lines_PickUpCombinations.csv";
	}

	#region Content_Manager
	// As in the editor: the prefab sits in an open scene (not awake) while its content is built (with all languages, as the
	// shipped content was), then is saved as the asset.
	static UnityEngine.Object BuildContentManager() {
		GameObject editing = new GameObject("Content_Manager", typeof(Content_Manager), typeof(GraphImporter), typeof(TaskImporter), typeof(Dialog_Manager),
			typeof(Knowledge_Manager), typeof(Object_Manager), typeof(Phone_Manager), typeof(Task_Manager), typeof(Animation_Manager),
			typeof(Story_Wife), typeof(Story_Cop), typeof(Story_Father), typeof(Story_Player), typeof(Story_World), typeof(CSVImporter)) { tag = "ContentManager" };
		Serialized(editing);
		SceneManager.MoveGameObjectToScene(editing, SceneManager.GetActiveScene());
		PointContentPathsAtData();
		ToolsImporter.foundErrors = false; // each build starts as in a newly opened editor
		if (player != null) player.EditorStep = true;
		try { editing.GetComponent<Content_Manager>().BuildAllGameStaticContent(true); }
		finally { if (player != null) player.EditorStep = false; }
		Scenes.ActorStateCatalog(editing.GetComponent<Animation_Manager>());
		DefineVoiceLines();
		GameObject asset = UnityEngine.Object.Instantiate(editing);
		asset.name = "Content_Manager";
		UnityEngine.Object.DestroyImmediate(editing);
		return asset;
	}

	// The banks built from the same FMOD project hold its voice lines in their audio tables: one key per audio file under
	// VoiceActing/ ("Scripts/tellAboutDinner_01_02"), with the length its metadata lists.
	static void DefineVoiceLines() {
		foreach (string file in Directory.GetFiles(Content_Manager.audioFolderPath, "*.xml")) {
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.Load(file);
			foreach (System.Xml.XmlNode audio in doc.SelectNodes("//object[@class='AudioFile']")) {
				string asset = audio.SelectSingleNode("property[@name='assetPath']/value")?.InnerText;
				string length = audio.SelectSingleNode("property[@name='length']/value")?.InnerText;
				if (asset == null || length == null || !asset.StartsWith("VoiceActing/")) continue;
				string key = Path.ChangeExtension(asset.Substring("VoiceActing/".Length), null);
				FMODUnity.RuntimeManager.DefineSound(key, Mathf.RoundToInt(float.Parse(length, System.Globalization.CultureInfo.InvariantCulture) * 1000f));
			}
		}
	}
	#endregion

	#region Player_Input_Reader
	static UnityEngine.Object BuildPlayerInputReader() {
		GameObject go = new GameObject("Player_Input_Reader", typeof(Manager), typeof(Input_Manager), typeof(Analytics_Manager), typeof(Music_Interactions),
			typeof(World_Interactions), typeof(Fade), typeof(Knowledge_Interactions), typeof(SFX_Interactions), typeof(GUI_Object), typeof(GUI_Debug),
			typeof(EventSystem), typeof(StandaloneInputModule), typeof(ObiFixedUpdater)) { tag = "PlayerInputReader" };
		Manager manager = go.GetComponent<Manager>();

		manager.customSkin = Blank<GUISkin>("CustomSkin");
		foreach (var field in typeof(Manager).GetFields()) {
			if (field.FieldType == typeof(Sprite)) field.SetValue(manager, Blank<Sprite>(field.Name));
			else if (field.FieldType == typeof(TMP_FontAsset)) field.SetValue(manager, Blank<TMP_FontAsset>(field.Name));
		}
		manager.inventoryItemShader = Blank<Shader>("InventoryItem");
		manager.playerAnimatorController = Blank<RuntimeAnimatorController>("Player_AnimatorController");
		// The blood an actor shot, stabbed or hit leaves: each emitter prefab a solver with its emitter as first child.
		Func<string, GameObject> blood = name => Prefab(name, root => At(root, "Emitter", typeof(ObiEmitter), typeof(ObiParticleRenderer)), typeof(ObiSolver));
		manager.bloodProfiles = new ObiBloodProfileContainer { DefaultSetting = new ObiBloodSettings { obiBloodEmitterPrefab = blood("ObiBlood_Emitter"),
			obiBloodPoolEmitterPrefab = blood("ObiBlood_PoolEmitter"), obiBloodSpurtEmitterPrefab = blood("ObiBlood_SpurtEmitter"), obiBloodPunchEmitterPrefab = blood("ObiBlood_PunchEmitter") } };

		// Actor markers: the triggers, go-to marker and guides every actor gets (Player_Properties finds their children by name).
		manager.actorTriggerPrefab = Prefab("Actor_Triggers", root => { At(root, "Trigger_Standing"); At(root, "Trigger_Ragdoll"); });
		manager.actorGoToMarkerPrefab = Prefab("Actor_GoToMarker", root => { At(root, "Ref_IK_Idle_RightFoot"); At(root, "Ref_IK_Idle_LeftFoot"); At(root, "MESH"); });
		manager.actorWaypointFloorPrefab = Prefab("Actor_WaypointFloor", root => { });
		manager.actorRadiusGuidePrefab = Prefab("Actor_RadiusGuide", root => { });
		manager.actorNavMeshObstaclePrefab = Prefab("Actor_NavMeshObstacle", root => { });
		manager.finalIKTargetsPrefab = Prefab("FinalIK_Targets", root => { });
		manager.bulletDecal = Prefab("Bullet_Decal", root => { });
		manager.bulletImpactWood = Prefab("BulletImpact_Wood", root => { });
		manager.bulletImpactMetal = Prefab("BulletImpact_Metal", root => { });
		manager.bulletImpactGlass = Prefab("BulletImpact_Glass", root => { });
		manager.vomitPoolPrefab = Prefab("VomitPool", root => { });
		manager.audioListenerPrefab = Prefab("AudioListener", root => { }, typeof(AudioListener_Manager));

		// Cameras: the main camera carries Camera_Controller; every game camera has its VHS effect and post-processing.
		manager.cameraMainPrefab = Prefab("Camera_Main", root => {
			root.tag = "MainCamera";
			root.transform.position = new Vector3(0f, 6f, 0f); // the rig's height: the controller moves it over x and z only
			root.GetComponent<Camera_Controller>().mainCam = root.GetComponent<Camera>();
		}, typeof(Camera), typeof(PostProcessingBehaviour), typeof(MainCameraPostProcessingProfileSelector), typeof(postVHSPro), typeof(ObiSimpleFluidRenderer), typeof(Camera_Controller));
		// The close-up and search cameras' post-processing has a profile (their focus distance is set on it); the
		// close-up camera has the lens effect the peephole turns on.
		manager.cameraSecondaryPrefab = Prefab("Camera_Secondary", root => root.GetComponent<PostProcessingBehaviour>().profile = Blank<PostProcessingProfile>("Secondary_Default"),
			typeof(Camera), typeof(PostProcessingBehaviour), typeof(SecondaryCameraPostProcessingProfileSelector), typeof(postVHSPro), typeof(LensCAAndDistortion));
		manager.cameraSearchPrefab = Prefab("Camera_SearchActor", root => root.GetComponent<PostProcessingBehaviour>().profile = Blank<PostProcessingProfile>("SearchActor_Default"), typeof(Camera), typeof(PostProcessingBehaviour), typeof(postVHSPro));
		manager.cameraUIPrefab = Prefab("Camera_UI", root => { }, typeof(Camera));
		manager.cameraBGPrefab = Prefab("Camera_BG", root => { }, typeof(Camera));

		manager.canvasDialogPrefab = Prefab("Canvas_Dialog", BuildDialogCanvas, ui);
		manager.inventoryPrefab = Prefab("Inventory", BuildInventory);

		go.GetComponent<Fade>().canvasFadePrefab = Prefab("Canvas_Fade", root => { }, typeof(RectTransform), typeof(Canvas), typeof(Image));

		GUI_Object guiObject = go.GetComponent<GUI_Object>();
		guiObject.canvasCursorPrefab = Prefab("Canvas_Cursor", root => At(root, "Parent/Cursor", typeof(Image)), typeof(RectTransform), typeof(Canvas), typeof(Animator));
		guiObject.objNameGameObject = Prefab("Canvas_ObjectName", root => {
			root.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
			At(root, "ObjectName_Text", typeof(TextMeshProUGUI));
		}, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
		foreach (var field in typeof(GUI_Object).GetFields())
			if (field.FieldType == typeof(Texture2D)) field.SetValue(guiObject, Blank<Texture2D>(field.Name));

		// The pads the game tells apart: Rewired joystick maps (fixed ids standing in for the maps' hardware GUIDs) with a vibration set each.
		Input_Manager input = go.GetComponent<Input_Manager>();
		input.VibrationDefaultTypeSet = new RenmeVia.Vibration.VibrationTypeSet();
		input.xboxOneControllers.Add(Gamepad("Xbox"));
		input.playstationControllers.Add(Gamepad("PlayStation"));
		input.nxControllers.Add(Gamepad("Switch"));

		GUI_Debug guiDebug = go.GetComponent<GUI_Debug>();
		Serialized(go);
		BuildDebugPrefabs(guiDebug); // PrefabsDebug.cs
		return go;
	}

	public static readonly System.Collections.Generic.Dictionary<string, Guid> GamepadGuids = new System.Collections.Generic.Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase) {
		{ "Xbox", new Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115") }, { "PlayStation", new Guid("cd9718bf-a87a-44bc-8716-60a0def28a9f") },
		{ "Switch", new Guid("521b808c-0248-4526-bc10-f1d16ee76bf1") } };
	static Input_Manager.GamePadDefinition Gamepad(string name) {
		HardwareJoystickMap map = Blank<HardwareJoystickMap>(name);
		map.Guid = GamepadGuids[name];
		return new Input_Manager.GamePadDefinition(map, new RenmeVia.Vibration.VibrationTypeSet());
	}

	// The dialog canvas: subtitles, replies, phone contacts, and the line/reply prefabs Dialog_Display instantiates.
	static void BuildDialogCanvas(GameObject root) {
		root.AddComponent<Canvas>();
		Dialog_Display display = root.AddComponent<Dialog_Display>();
		TMP_FontAsset font = Blank<TMP_FontAsset>("Font_Default");
		display.canvasBackground = At(root, "Background", typeof(Image));
		display.textLinePrefab = Prefab("Dialog_TextLine", line => At(line, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().font = font, ui);
		display.possibleReplyPrefab = Prefab("Dialog_Reply", reply => reply.GetComponent<TextMeshProUGUI>().font = font, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Button));
		display.possiblePhoneContactPrefab = Prefab("Dialog_PhoneContact", contact => contact.GetComponent<TextMeshProUGUI>().font = font, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Button));
		display.repliesDisplayParent = At(root, "Replies");
		display.repliesParent = At(root, "Replies/List");
		display.leaveConversationButton = TextButton(root, "Replies/LeaveConversation");
		display.leaveConversationButton.GetComponent<TextMeshProUGUI>().font = font;
		display.phoneListDisplayParent = At(root, "PhoneList");
		display.phoneListParent = At(root, "PhoneList/List");
		display.subtitlesDisplayParent = At(root, "Subtitles");
		display.subtitlesParent = At(root, "Subtitles/List");
	}

	// The inventory: its canvas and camera, the top/bottom panels and the slots of each actor's bar.
	static void BuildInventory(GameObject root) {
		Inventory_Manager inventory = root.AddComponent<Inventory_Manager>();
		inventory.cameraInventory = At(root, "Camera_Inventory", typeof(Camera), typeof(PostProcessingBehaviour)).GetComponent<Camera>();
		GameObject canvas = At(root, "Canvas_Inventory", typeof(RectTransform), typeof(Canvas));
		inventory.inventoryCanvas = canvas.GetComponent<Canvas>();
		inventory.UI_Top = At(canvas, "UI_Top").transform;
		inventory.UI_Bottom = At(canvas, "UI_Bottom").transform;
		inventory.inventoryPlayerAnimator = At<Animator>(canvas, "UI_Top");
		inventory.inventoryPlayerAnimator.runtimeAnimatorController = InventoryAnimatorGraph();
		inventory.inventoryButtonPlayerRectTransform = At<RectTransform>(canvas, "UI_Top/Button_Player");
		inventory.inventoryButtonNPCRectTransform = At<RectTransform>(canvas, "UI_Bottom/Button_NPC");
		inventory.inventoryPlayerArrow = At<Image>(canvas, "UI_Top/Arrow");
		// The two tutorial texts the inventory shows (Apartment_Manager reads their text, icon and pad-icon children).
		inventory.tutorialText02a = At(canvas, "UI_Top/Tutorial_Text_02a");
		foreach (string part in new[] { "Text", "Text_Controller" }) At(inventory.tutorialText02a, part, typeof(TextMeshProUGUI));
		foreach (string part in new[] { "Icons/Dpad", "Icons/ShoulderLeft", "Icons/ShoulderRight" }) At(inventory.tutorialText02a, part, typeof(Image));
		inventory.tutorialText03 = At(canvas, "UI_Top/Tutorial_Text_03");
		At(inventory.tutorialText03, "Text", typeof(TextMeshProUGUI));
		At(inventory.tutorialText03, "Icon", typeof(Image));
		inventory.playerUI = Slots(canvas, "UI_Top/Player_UI");
		inventory.wifeUI = Slots(canvas, "UI_Bottom/Wife_UI");
		inventory.copUI = Slots(canvas, "UI_Bottom/Cop_UI");
		Slots(canvas, "UI_Bottom/Father_UI");
		// Away from the levels: the inventory camera looks along z onto the canvas 3.4 ahead (Player_Navigation.UIPlaneDistance),
		// the player's bar across the top of its view, the other actors' across the bottom; the pointer entering a bar makes it the
		// inventory area (PointerEventsController, as on the prefab's panels).
		inventory.cameraInventory.transform.localPosition = new Vector3(0f, -100f, 0f);
		canvas.transform.localPosition = new Vector3(0f, -100f, 3.4f);
		inventory.UI_Bottom.localPosition = new Vector3(0f, -1.4f, 0f);
		// The floor of the stage under the bars: a close-up of an item shows it behind the item, and a click that misses
		// the item lands there (as on the world behind it).
		BoxCollider backdrop = At<BoxCollider>(root, "Inventory_Backdrop");
		backdrop.transform.localPosition = new Vector3(0f, -102f, 3.4f);
		backdrop.size = new Vector3(20f, 0.01f, 20f);
		backdrop.gameObject.layer = 17;
		foreach (Transform panel in new[] { inventory.UI_Top, inventory.UI_Bottom }) {
			PointerEventsController pointer = panel.gameObject.AddComponent<PointerEventsController>();
			pointer.thisCanvasType = PointerEventsController.CanvasType.Inventory;
			pointer.thisCanvasTypeDetail = panel == inventory.UI_Top ? PointerEventsController.CanvasTypeDetail.InventoryPlayer : PointerEventsController.CanvasTypeDetail.InventoryNPC;
		}
	}

	// The bar's controller as a plain state graph: "DoAnim"/"DoAnimImmediate" play the InventoryAnimation the parameter
	// names; an open or close state leaves the player's bar button at the height its clip ends on (the transition that
	// Inventory_Manager finishes when it reads that height).
	static RuntimeAnimatorController InventoryAnimatorGraph() => new RuntimeAnimatorController {
		name = "Inventory_AnimatorController", entryStates = new[] { "Base Layer.Close" },
		transitions = (animator, layer) => {
			if (layer != 0 || !(animator.GetBool("DoAnim") || animator.GetBool("DoAnimImmediate"))) return null;
			animator.ResetTrigger("DoAnim");
			animator.ResetTrigger("DoAnimImmediate");
			return "Base Layer." + (InventoryAnimation)animator.GetInteger("InventoryAnimation");
		},
		onStateEnter = (animator, state, layer) => {
			Inventory_Manager inventory = animator.GetComponentInParent<Inventory_Manager>();
			RectTransform button = inventory.inventoryButtonPlayerRectTransform;
			if (state.IsName("Base Layer.Highlight")) return;
			float height = state.IsName("Base Layer.Close") ? inventory.topPanelCloseHeight : -inventory.topPanelOpenHeight;
			button.anchoredPosition = new Vector2(button.anchoredPosition.x, height);
		},
	};

	const int inventorySlots = 6;
	static GameObject Slots(GameObject canvas, string path) {
		GameObject bar = At(canvas, path);
		for (int i = 1; i <= inventorySlots; i++)
			At(bar, "Slot_" + i.ToString("00"), typeof(Button), typeof(Animator), typeof(GUI_InventorySlot)).tag = "Slot_Actor";
		// The slots side by side (the actors' slots are found by tag; an item sits on its slot).
		for (int i = 0; i < bar.transform.childCount; i++) bar.transform.GetChild(i).localPosition = new Vector3((i - (inventorySlots - 1) * 0.5f) * 0.6f, 0f, 0f);
		return bar;
	}
	#endregion
}
