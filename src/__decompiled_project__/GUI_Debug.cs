using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GUI_Debug : MonoBehaviour
{
	[Serializable]
	public class DialogTimelineDisplay
	{
		public string displayString;

		public LogLineType lineType;

		public DialogLine displayLine;
	}

	public enum ActorDebugOption
	{
		StopGoToAction = 0,
		FindValidFloorPos = 1,
		ClearActionQueue = 2,
		CancelActivePlayerAction = 3,
		IsElectrocuted = 4,
		IsShotAction = 5,
		IsLockedAction = 6,
		GetDruggedOutAction = 7,
		GetBeatUpByCop = 8,
		GetBeatUpByPlayer = 9,
		HandcuffPlayer = 10,
		HandcuffedStanding = 11,
		BeginBlockActorActions = 12,
		EndBlockActorActions = 13,
		TriggerRagdoll = 14,
		CancelRagdoll = 15,
		SuffocateAction = 16,
		WifeStartCrying = 17
	}

	public enum StoryBeat
	{
		CustomDebug = 0,
		GetAllPlayerKnowledge = 1,
		StartNewGame = 2,
		SetAllInvisible = 3,
		ResetAchievements = 4,
		GotInsideApartment = 10,
		WifeStartsDinner = 11,
		StormStarts = 12,
		SetupTableImmediately = 15,
		DinnerReadyPresent = 20,
		WifeFeelsDrugged = 40,
		WifeDruggedImmediately = 30,
		SwitchReady = 50,
		AaronCloset = 60,
		SarahAsksToDance = 70,
		SarahWaitMakeLove = 80,
		CarlaUnavailable = 81,
		CarlaCallsCopPhone = 90,
		CopAnswersPhone = 91,
		CopEntersHouseTime = 100,
		CopEntersHouseTimeCarlaStop = 101,
		CopIntBoth = 110,
		CopInterrogatesAaron = 120,
		CopMakeWifeDeathAccidental = 125,
		AaronInterrogatesCop = 130,
		SarahKnowsSheIsInnocent = 140,
		PrepareAaronConfess = 141,
		WifeConfessInnocence = 142,
		RedeemAllApologize = 143,
		RedeemAllFinalDialog = 150,
		CopCarArrival = 151,
		CopCarDeparture = 152,
		GetInsideApartment = 200,
		StartStruggle = 300,
		EndStruggle = 310,
		StartSuffocateOffice = 320
	}

	private Manager manager;

	private Player_Navigation playerNavigation;

	private Player_Properties playerProperties;

	private Player_Interactions playerInteractions;

	public GUI_DebugAudio debugAudio;

	public GUI_DebugMusic debugMusic;

	public List<Transform> objectsWithActivePropertiesLabelList = new List<Transform>();

	public List<DebugOption> debugOptionsList;

	public List<DialogTimelineDisplay> dialogTimelineList = new List<DialogTimelineDisplay>();

	public bool enableDebugOptions;

	[Header("DISPLAY")]
	public DebugOption enableKeyboardShortcuts;

	public DebugOption enabledObjectDebug;

	public DebugOption showConsole;

	public DebugOption showActorLabels;

	public DebugOption showGlobalStats;

	public DebugOption showPlayerNavigationDebug;

	public DebugOption showPlayerActions;

	public DebugOption logActionDetails;

	public DebugOption showNavMeshAgentInfo;

	public DebugOption showAnimatorInfo;

	public DebugOption showDialogTimeline;

	public DebugOption showAudioDebug;

	public DebugOption showMusicDebug;

	public DebugOption showIKDebug;

	public DebugOption showLineOfSight;

	public DebugOption showActorPivots;

	public DebugOption hideShadowBlockers;

	public DebugOption enablePickUpObjectOffsetEditing;

	public DebugOption enableDebugTimeScale;

	public float debugTimeScaleSlow;

	public float debugTimeScaleFast;

	public DebugOption disableHeadIK;

	public DebugOption muteMusic;

	public DebugOption muteVoiceActing;

	public DebugOption muteWorld;

	public DebugOption muteMenu;

	public DebugOption disableMainMenuFocus;

	public Dictionary<string, Rect> debugRectDict = new Dictionary<string, Rect>();

	public List<Player_Properties.DialogRectangle> debugRectList = new List<Player_Properties.DialogRectangle>();

	public int positionPadding = 20;

	private float originalWidth = 1920f;

	private float originalHeight = 1080f;

	[Header("INGAME DEBUG - Prefabs")]
	public GameObject debugCanvasPrefab;

	public GameObject debugDialogCanvasPrefab;

	public GameObject debugLogMarkerCanvasPrefab;

	public GameObject debugObjectsCanvasPrefab;

	public GameObject debugObjectsLabelPrefab;

	[Header("INGAME DEBUG - Variables")]
	public bool showDebugUI;

	public bool showDialogDebugUI;

	public bool showLogMarkerDebugUI;

	public Canvas debugCanvasUI;

	public Canvas dialogDebugCanvasUI;

	public Canvas logMarkerCanvasUI;

	public Canvas debugObjectCanvasUI;

	[Header("OTHER")]
	public string selectedTag;

	public GameObject[] findObjectsWithTagList;

	public float sumTime;

	public string playerActionList = "Action List: \n";

	public List<string> allPlayerActionList = new List<string>();

	public StringBuilder allPlayerActions;

	public float menuPadding;

	private Vector3 scale;

	public int playerActionsAreaWidth;

	private Vector2 dialogTimelineScrollPosition;

	private bool dialogTimelineSnapToBottom;

	private bool dialogTimelineShowID;

	public bool storyBeatActive;

	public void Awake()
	{
		manager = GetComponent<Manager>();
		debugTimeScaleFast = 15f;
		debugTimeScaleSlow = 0.25f;
	}

	public void InitializeGUIDebug()
	{
		debugOptionsList.Clear();
		if (debugAudio == null)
		{
			debugAudio = base.gameObject.AddComponent<GUI_DebugAudio>();
		}
		if (debugMusic == null)
		{
			debugMusic = base.gameObject.AddComponent<GUI_DebugMusic>();
		}
		enableKeyboardShortcuts = new DebugOption("allowKeyboardShorctuts", debugOptionsList);
		enabledObjectDebug = new DebugOption("enabledObjectDebug", debugOptionsList);
		logActionDetails = new DebugOption("Log Detailed Actions", debugOptionsList);
		showGlobalStats = new DebugOption("Global Stats (F3)", debugOptionsList);
		showPlayerNavigationDebug = new DebugOption("PlayerNavigation Debug (F4)", debugOptionsList);
		showPlayerActions = new DebugOption("Player Actions (F5)", debugOptionsList);
		showDialogTimeline = new DebugOption("Dialog Timeline (F6)", debugOptionsList);
		showAudioDebug = new DebugOption("Show Audio Debug (F7)", debugOptionsList);
		showMusicDebug = new DebugOption("Show Music Debug (F8)", debugOptionsList);
		showIKDebug = new DebugOption("Show IK Debug", debugOptionsList);
		showNavMeshAgentInfo = new DebugOption("NavMeshActor Info", debugOptionsList);
		showAnimatorInfo = new DebugOption("Animator Info", debugOptionsList);
		showLineOfSight = new DebugOption("LOS Rays (F9)", debugOptionsList);
		showActorPivots = new DebugOption("Show Actor Pivots (8)", SetActorPivotsState, debugOptionsList);
		hideShadowBlockers = new DebugOption("Hide Shadow Blockers", HideShadowBlockers, debugOptionsList);
		enablePickUpObjectOffsetEditing = new DebugOption("Enable PickUp Obj Offset Edit (9)", debugOptionsList);
		disableHeadIK = new DebugOption("Disable Head IK", MuteHeadIK, debugOptionsList);
		muteMusic = new DebugOption("Mute MUSIC", MuteMusic, debugOptionsList);
		muteVoiceActing = new DebugOption("Mute VO", MuteVoiceActing, debugOptionsList);
		muteWorld = new DebugOption("Mute WORLD", MuteWorld, debugOptionsList);
		muteMenu = new DebugOption("Mute MENU", MuteMenu, debugOptionsList);
		enableDebugTimeScale = new DebugOption();
		GameObject gameObject = GameObject.Find("ACTOR_PLAYER");
		playerNavigation = gameObject.GetComponent<Player_Navigation>();
		playerProperties = gameObject.GetComponent<Player_Properties>();
		playerInteractions = gameObject.GetComponent<Player_Interactions>();
		InstantiateDebugOptions();
		if (manager.debugMode)
		{
			enableDebugOptions = true;
			enableKeyboardShortcuts.isEnabled = true;
			enabledObjectDebug.isEnabled = true;
			showPlayerActions.isEnabled = true;
			showAnimatorInfo.isEnabled = true;
			logActionDetails.isEnabled = true;
			showAudioDebug.isEnabled = false;
			showMusicDebug.isEnabled = false;
			showIKDebug.isEnabled = false;
		}
		else
		{
			enableDebugOptions = false;
			showGlobalStats.isEnabled = false;
			showPlayerActions.isEnabled = false;
			showAnimatorInfo.isEnabled = true;
		}
		ToggleSelectedDebugButtonOption(showActorPivots, manager.debugMode);
		if (Debug.isDebugBuild)
		{
			if (Application.isEditor)
			{
				enableDebugOptions = true;
			}
			enableKeyboardShortcuts.isEnabled = true;
			enabledObjectDebug.isEnabled = true;
			logActionDetails.isEnabled = true;
		}
		dialogTimelineSnapToBottom = true;
		dialogTimelineShowID = false;
		playerActionsAreaWidth = (int)(originalWidth / (float)manager.allActiveSceneActors.Count);
	}

	private void InstantiateDebugOptions()
	{
		GameObject obj = UnityEngine.Object.Instantiate(debugCanvasPrefab);
		debugCanvasUI = obj.GetComponent<Canvas>();
		debugCanvasUI.enabled = false;
		GameObject obj2 = UnityEngine.Object.Instantiate(debugDialogCanvasPrefab);
		dialogDebugCanvasUI = obj2.GetComponent<Canvas>();
		dialogDebugCanvasUI.enabled = false;
		GameObject obj3 = UnityEngine.Object.Instantiate(debugObjectsCanvasPrefab);
		debugObjectCanvasUI = obj3.GetComponent<Canvas>();
		debugObjectCanvasUI.enabled = false;
	}

	private void MuteHeadIK(bool state)
	{
		foreach (Transform allActiveSceneActor in manager.allActiveSceneActors)
		{
			allActiveSceneActor.GetComponent<Player_Properties>().IKController.enableHeadIK = !state;
		}
	}

	private void MuteMusic(bool state)
	{
		ToolsAudio.MuteSelectedAudioBus(ToolsAudio.busMusic, state);
	}

	private void MuteVoiceActing(bool state)
	{
		ToolsAudio.MuteSelectedAudioBus(ToolsAudio.busVO, state);
	}

	private void MuteWorld(bool state)
	{
		ToolsAudio.MuteSelectedAudioBus(ToolsAudio.busWorld, state);
	}

	private void MuteMenu(bool state)
	{
		ToolsAudio.MuteSelectedAudioBus(ToolsAudio.busMenu, state);
	}

	private void Update()
	{
		if (manager.oneTimeGameLevelLoadSetupIsComplete && ToolsScenes.activeSceneType != 0)
		{
			CustomShortcutDebugActions();
			if ((bool)Debug.isDebugBuild)
			{
				sumTime += Time.deltaTime;
			}
			foreach (Transform allActiveSceneActor in manager.allActiveSceneActors)
			{
				Player_Properties component = allActiveSceneActor.GetComponent<Player_Properties>();
				if ((bool)component.actorAgent.enabled && component.actorAgent.hasPath)
				{
					ToolsObject.DebugDrawSelectedPath(component.actorAgent.path, 0f);
					Utilities.DrawDashedVerticalLine(component.actorAgent.destination, Color.blue, 3f, 0f);
				}
			}
			if (enabledObjectDebug.isEnabled && manager.inputManager.inputSelectDebugObject.triggerDown)
			{
				playerNavigation.isInputSelectedDebugObject = true;
				playerNavigation.DefineHoverObject();
				Transform transform = playerNavigation.hoverObject;
				playerNavigation.isInputSelectedDebugObject = false;
				if (transform == null && playerNavigation.mouseRaycastHit.collider != null && playerNavigation.mouseRaycastHit.collider.transform.tag == "Object")
				{
					transform = playerNavigation.mouseRaycastHit.collider.transform;
				}
				if (transform != null)
				{
					if (transform.tag == "Object" && transform.GetComponent<Obj_Properties_Class>() != null && transform.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.Static && transform.GetComponent<Obj_Properties_Class>().usableType == Obj_Properties_Class.usableTypeList.Switch)
					{
						Obj_Properties_Class component2 = transform.GetComponent<Obj_Properties_Class>();
						component2.UpdateSwitchState(!component2.switchProperties.switchActive, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
					}
					else
					{
						if (objectsWithActivePropertiesLabelList.Contains(transform))
						{
							SelectAndCenterExistingObjPropertiesLabel(transform);
						}
						else
						{
							CreateObjectPropertiesLabel(transform);
						}
						if (transform.tag == "Object" && transform.GetComponent<Obj_Properties_Class>() != null && transform.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.PickUp && transform.GetComponent<Obj_Properties_Class>().pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
						{
							ToolsActors.PlaceInActorInventoryImmediately(transform, manager.actorPlayer);
						}
					}
				}
			}
			if (enablePickUpObjectOffsetEditing.isEnabled && playerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject && playerInteractions.currentPlayerIdleObject.parent == playerProperties.boneRightHand)
			{
				playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().AlignUsingBoneHandSnapOffset();
			}
		}
	}

	private void SelectAndCenterExistingObjPropertiesLabel(Transform parentObject)
	{
		GameObject.Find("Label_" + parentObject.name).GetComponent<GUI_DebugObjects>().CenterLabelOnMouse();
	}

	private void SetActorPivotsState(bool selectedState)
	{
		foreach (Transform allActiveSceneActor in manager.allActiveSceneActors)
		{
			allActiveSceneActor.GetComponent<Player_Properties>();
			SetActorPivotDisplay(allActiveSceneActor, selectedState);
		}
	}

	private void HideShadowBlockers(bool selectedState)
	{
		if (!selectedState)
		{
			manager.cameraController.RefreshHotspotBlockers(manager.actorPlayerProperties.currentHotspot);
			if (ToolsScenes.activeSceneType == SceneType.Apartment)
			{
				manager.apartmentManager.blockerCorridor.gameObject.SetActive(manager.actorPlayerProperties.isInsideApartment.state);
				manager.apartmentManager.blockerApartment.gameObject.SetActive(!manager.actorPlayerProperties.isInsideApartment.state);
			}
			return;
		}
		foreach (Hotspot_Properties allHotspots in manager.allHotspotsList)
		{
			if (allHotspots.hotspot.shadowBlocker != null && allHotspots.hotspot.shadowBlocker.activeSelf != !selectedState)
			{
				allHotspots.hotspot.shadowBlocker.SetActive(!selectedState);
			}
		}
		if (ToolsScenes.activeSceneType == SceneType.Apartment)
		{
			manager.apartmentManager.blockerCorridor.gameObject.SetActive(value: false);
			manager.apartmentManager.blockerApartment.gameObject.SetActive(value: false);
		}
	}

	private void SetActorPivotDisplay(Transform selectedActor, bool state)
	{
		Player_Properties component = selectedActor.GetComponent<Player_Properties>();
		Player_Interactions component2 = selectedActor.GetComponent<Player_Interactions>();
		component.debugActorRadiusGuide.gameObject.SetActive(state);
		component2.goToMarker.goToTransform.Find("MESH").gameObject.SetActive(state);
	}

	private void ToggleSelectedDebugButtonOption(DebugOption selectedOption, bool desiredState)
	{
		selectedOption.isEnabled = desiredState;
		if (selectedOption.isButton)
		{
			selectedOption.isButtonAction(desiredState);
		}
	}

	private void ToggleSelectedDebugOption(DebugOption selectedOption)
	{
		if (selectedOption.isButton)
		{
			Debug.LogError("ToggleSelectedDebugOption(" + selectedOption.name + ") is using wrong function!");
			return;
		}
		bool flag = !selectedOption.isEnabled;
		if (flag)
		{
			if (showPlayerNavigationDebug.isEnabled)
			{
				ToggleSelectedDebugOption(showPlayerNavigationDebug);
			}
			if (showGlobalStats.isEnabled)
			{
				ToggleSelectedDebugOption(showGlobalStats);
			}
			if (showPlayerActions.isEnabled)
			{
				ToggleSelectedDebugOption(showPlayerActions);
			}
			if (showAudioDebug.isEnabled)
			{
				ToggleSelectedDebugOption(showAudioDebug);
			}
			if (showMusicDebug.isEnabled)
			{
				ToggleSelectedDebugOption(showMusicDebug);
			}
			if (showDialogTimeline.isEnabled)
			{
				ToggleSelectedDebugOption(showDialogTimeline);
			}
		}
		selectedOption.isEnabled = flag;
	}

	private void OnGUI()
	{
		GUI.skin = manager.customSkin;
		Color contentColor = Color.white;
		contentColor.a = 0.5f;
		GUI.depth = -2;
		GUI.contentColor = contentColor;
		scale.x = (float)Screen.width / originalWidth;
		scale.y = (float)Screen.height / originalHeight;
		scale.z = 1f;
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		if (!showDebugUI && !showDialogDebugUI && !showLogMarkerDebugUI && !manager.isLoadingNewLevel && !manager.worldInteractions.showingMainMenu)
		{
			DebugGUI();
		}
		GUI.matrix = matrix;
	}

	private void DebugGUI()
	{
		GUILayout.BeginArea(new Rect(20f, 20f, originalWidth, originalHeight));
		if (showGlobalStats.isEnabled)
		{
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GlobalStats();
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			SceneStats();
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
		if (showPlayerNavigationDebug.isEnabled)
		{
			int num = 2;
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(GUILayout.Width(Screen.width / num));
			PlayerNavigationDebug();
			GUILayout.EndVertical();
			GUILayout.BeginVertical(GUILayout.Width(Screen.width / num));
			InventoryStats();
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
		if (showPlayerActions.isEnabled)
		{
			ShowPlayerActions();
		}
		if (showDialogTimeline.isEnabled)
		{
			ShowDialogTimeline();
		}
		if (showAudioDebug.isEnabled)
		{
			debugAudio.ShowAudioDebug();
		}
		if (showMusicDebug.isEnabled)
		{
			debugMusic.ShowMusicDebug();
		}
		if (showNavMeshAgentInfo.isEnabled && !showPlayerActions.isEnabled)
		{
			ShowPlayerNavMeshInfo();
		}
		if (showIKDebug.isEnabled)
		{
			IKDebugDisplay();
		}
		GUILayout.EndArea();
	}

	private void IKDebugDisplay()
	{
		float num = 280f;
		float num2 = 120f;
		foreach (Transform allActiveSceneActor in manager.allActiveSceneActors)
		{
			Player_Properties component = allActiveSceneActor.GetComponent<Player_Properties>();
			Vector3 vector = manager.cameraController.currentActiveCam.WorldToScreenPoint(component.boneHead.position);
			GUILayout.BeginArea(new Rect(vector.x, (float)Screen.height - vector.y, num, num2), GUI.skin.GetStyle("playerThoughts"));
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GenerateFootLabels("[LEFT]", component.IKController.leftFootIK);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			GenerateFootLabels("[RIGHT]", component.IKController.rightFootIK);
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}

	private void GenerateFootLabels(string label, IKController.FootIKProperties targetFootIKProperties)
	{
		GUIStyle style = GUI.skin.GetStyle("objName");
		Color contentColor = GUI.contentColor;
		GUILayout.Label(label, style);
		GUILayout.Label("Live: " + targetFootIKProperties.animationFootWeight.ToString("0.00"), style);
		if (targetFootIKProperties.finalFootWeight < 0f)
		{
			GUI.contentColor = Color.red;
		}
		else if (targetFootIKProperties.finalFootWeight > 0f)
		{
			GUI.contentColor = Color.green;
		}
		GUILayout.Label("Final: " + targetFootIKProperties.finalFootWeight.ToString("0.00"), style);
		string text = "PLANTED";
		if (targetFootIKProperties.footIsPlanted)
		{
			GUI.contentColor = Color.green;
		}
		else
		{
			GUI.contentColor = Color.red;
			text = "FLOAT";
		}
		GUILayout.Label(text, style);
		GUI.contentColor = contentColor;
		GUILayout.Label(targetFootIKProperties.targetFootRef.ToString(), style);
	}

	private GameObject[] FindGameObjectsWithLayer(int layer)
	{
		List<GameObject> list = new List<GameObject>();
		GameObject[] array = UnityEngine.Object.FindObjectsOfType<GameObject>();
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].layer == layer)
			{
				list.Add(array[i]);
			}
		}
		if (list.Count == 0)
		{
			return null;
		}
		return list.ToArray();
	}

	private void SceneStats()
	{
		Scene activeScene = SceneManager.GetActiveScene();
		GUILayout.Space(10f);
		GUILayout.Label("SCENE STATUS:");
		GUILayout.Label("ActiveScene: " + activeScene.name + "LoadedScensTotal: " + SceneManager.sceneCount);
		GUILayout.Space(10f);
		GUILayout.Label("LOADED SCENES STATUS:");
		string text = "";
		if (SceneManager.sceneCount > 0)
		{
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				Scene sceneAt = SceneManager.GetSceneAt(i);
				text += sceneAt.name;
				text += ((!sceneAt.isLoaded) ? " (Not Loaded, " : " (Loaded, ");
				text += ((!sceneAt.isDirty) ? "Clean, " : "Dirty, ");
				text += ((sceneAt.buildIndex >= 0) ? " in build)\n" : " NOT in build)\n");
			}
		}
		else
		{
			text = "No open scenes.";
		}
		GUILayout.Label(text);
	}

	private void GlobalStats()
	{
		GUILayout.Label("Active TimeScale: " + manager.worldInteractions.timeScaleCurrent);
		GUILayout.Label("TIME SCALE: FAST[" + manager.worldInteractions.timeScaleFast + "] DEFAULT[" + manager.worldInteractions.timeScaleDefault + "]SLOW[" + manager.worldInteractions.timeScaleSlow + "] / PAUSED: (" + manager.worldInteractions.worldIsPaused + ")");
		GUILayout.Label("WORLD TASK: " + manager.storyWorld.currentActorContent.currentTask + " / " + manager.storyWorld.currentActorContent.currentTask.step);
		GUILayout.Label("Game World Time: " + Story_World.worldTime.ToString("f2") + " secs");
		GUILayout.Label("Game SCALED Time: " + Story_World.scaledWorldTime.ToString("f2") + " secs");
		GUILayout.Label("TimeSinceStartup: " + Time.realtimeSinceStartup.ToString("f2") + " secs");
		GUILayout.Label("Sum of deltaTime " + sumTime.ToString("f2") + " secs");
		GUILayout.Label("Canvas Type: " + Inventory_Manager.currentCanvasType.ToString() + "[" + Inventory_Manager.currentCanvasTypeDetail.ToString() + "]");
		GUILayout.Space(10f);
		if (ToolsScenes.activeSceneType == SceneType.Apartment)
		{
			GUILayout.Label("TIMINGS: ");
			GUILayout.Space(15f);
			GUILayout.Label("WORLD: ");
			EventsTiming[] array = (EventsTiming[])Enum.GetValues(typeof(EventsTiming));
			foreach (EventsTiming eventsTiming in array)
			{
				GUILayout.Label(eventsTiming.ToString() + ": " + (int)eventsTiming + " secs");
			}
			GUILayout.Space(15f);
			GUILayout.Label("PLAYER: ");
			GUILayout.Label("HiddenCloset countdown (10sec): " + manager.storyPlayer.hiddenInCloset.total + " secs");
			GUILayout.Label("restartBetrayWifeTimer: " + manager.storyPlayer.restartBetrayWifeTimer.total + " secs");
			GUILayout.Label("restartLieWifeTimer: " + manager.storyPlayer.restartLieWifeTimer.total + " secs");
			GUILayout.Space(15f);
			GUILayout.Label("COP: ");
			GUILayout.Label("CopElectrocuted countdown: " + manager.actorCopProperties.isElectrocuted.total + " secs");
			GUILayout.Label("Aaron far away timer: " + manager.storyCop.waitForAaronToBeFarTimer.total + " secs");
			GUILayout.Space(15f);
			GUILayout.Label("WIFE: ");
			GUILayout.Space(15f);
		}
		GUILayout.Label("MISC: ");
		GUILayout.Space(10f);
		if (playerNavigation.hoverObject != null && playerNavigation.hoverObject.tag == "Object")
		{
			if (playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.PickUp)
			{
				GUILayout.Label("Dist to Object: null");
				return;
			}
			Transform objectClosestAvailableStaticGoToPivot = ToolsObject.GetObjectClosestAvailableStaticGoToPivot(manager.actorPlayer, playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>());
			if (objectClosestAvailableStaticGoToPivot == null)
			{
				GUILayout.Label("Dist to Object(" + playerNavigation.hoverObject.name + "): NULL. No available pivots!");
			}
			else
			{
				GUILayout.Label("Dist to Object(" + playerNavigation.hoverObject.name + "): " + Vector3.Distance(manager.actorPlayer.position, objectClosestAvailableStaticGoToPivot.position));
			}
		}
		else
		{
			GUILayout.Label("Dist to Object: null");
		}
	}

	private void InventoryStats()
	{
		GUILayout.Label("INVENTORY STATUS:");
		GUILayout.Label("inventoryCam: " + manager.cameraController.inventoryCam.enabled);
		GUILayout.Label("inventoryCanvas: " + manager.inventoryManager.inventoryCanvas.enabled);
		GUILayout.Label("Canvas Type: " + Inventory_Manager.currentCanvasType);
		GUILayout.Label("Canvas Type DETAIL: " + Inventory_Manager.currentCanvasTypeDetail);
		GUILayout.Label("inputOverInventoryArea: " + manager.inventoryManager.inputOverInventoryArea);
		GUILayout.Label("currentInventoryState: " + manager.inventoryManager.currentInventoryState);
		GUILayout.Label("inventoryCanvasIsBeingDisplayed: " + manager.inventoryManager.inventoryCanvasIsBeingDisplayed);
		string text = "null";
		if (manager.inventoryManager.draggedSlot != null)
		{
			text = manager.inventoryManager.draggedSlot.transform.parent.name + "/" + manager.inventoryManager.draggedSlot.transform.name;
		}
		string text2 = "null";
		if (manager.inventoryManager.selectedSlot != null)
		{
			text2 = manager.inventoryManager.selectedSlot.transform.parent.name + "/" + manager.inventoryManager.selectedSlot.transform.name;
		}
		GUILayout.Space(10f);
		GUILayout.Label("PANEL HEIGHT:");
		GUILayout.Label("Open: " + manager.inventoryManager.topPanelOpenHeight);
		GUILayout.Label("Close: " + manager.inventoryManager.topPanelCloseHeight);
		GUILayout.Label("Current: " + manager.inventoryManager.inventoryButtonPlayerRectTransform.anchoredPosition.y);
		GUILayout.Space(10f);
		GUILayout.Label("24BIT:");
		GUILayout.Label("selectedSlot: " + text2);
		GUILayout.Label("draggedSlot: " + text);
		GUILayout.Space(15f);
		GUILayout.Label("EXTRA STUFF:");
		GUILayout.Label("inTutorialMode: " + manager.storyPlayer.inTutorialMode);
		GUILayout.Label("currentPlayerIdle: " + manager.actorPlayerInteractions.currentPlayerIdle);
		string text3 = "Null";
		if (manager.cameraController.searchActorCamTargetActor != null)
		{
			text3 = manager.cameraController.searchActorCamTargetActor.ToString();
		}
		GUILayout.Label("searchActorCamTargetActor: " + text3);
		GUILayout.Label("currentInputMode: " + Input_Manager.currentInputMode);
		GUILayout.Label("timeSinceLastMouseButtonDown: " + manager.actorPlayerNavigation.lastClickTimeDifference);
		GUILayout.Label("getMouseButtonDownTime: " + manager.actorPlayerNavigation.getMouseButtonDownTime);
	}

	private void PlayerNavigationDebug()
	{
		GUILayout.Space(10f);
		GUILayout.Label("PLAYER DEBUG:");
		GUILayout.Space(10f);
		if (playerNavigation.currentHoverCam != null)
		{
			GUILayout.Label("currentHoverCam: " + playerNavigation.currentHoverCam.transform.name);
		}
		else
		{
			GUILayout.Label("currentHoverCam: null");
		}
		GUILayout.Space(5f);
		GUILayout.Label("Player Input: " + playerNavigation.playerInputEnabled.ToString().ToUpper());
		GUILayout.Label("Mouse Down: " + playerNavigation.mouseButtonDown.ToString().ToUpper());
		GUILayout.Label("Secondary Selection: " + playerNavigation.secondarySelection.ToString().ToUpper());
		GUILayout.Space(5f);
		GUILayout.Label("MOUSE WORLD COORD: " + playerNavigation.hoverPosition);
		GUILayout.Label("SCREEN MOUSE POS: " + Input_Manager.inputPlayerAction.rawPosition);
		GUILayout.Label("SCREEN MOUSE POS (aspect ratio): " + Input_Manager.inputPlayerAction.aspectRatioPosition);
		GUILayout.Label("CanvasScaled MOUSE POS: " + Utilities.GetCanvasScaledPosition(manager.guiObject.objNameCanvas, Input_Manager.inputPlayerAction.rawPosition));
		GUILayout.Space(5f);
		GUILayout.Space(5f);
		GUILayout.Space(10f);
		if (playerNavigation.mouseRaycastHit.collider != null)
		{
			GUILayout.Label("RaycastHit Object: " + playerNavigation.mouseRaycastHit.collider.transform.name + " (" + playerNavigation.mouseRaycastHit.collider.transform.tag + ")");
			GUILayout.Label("RaycastHit Root: " + playerNavigation.mouseRaycastHit.collider.transform.root.name + " (" + playerNavigation.mouseRaycastHit.collider.transform.root.tag + ")");
			GUILayout.Label("RaycastHit Collider: " + playerNavigation.mouseRaycastHit.collider.name + " (" + playerNavigation.mouseRaycastHit.collider.tag + ")");
			GUILayout.Label("RaycastHit Position: " + playerNavigation.mouseRaycastHit.point);
			GUILayout.Label("RaycastHit Distance from Player: " + Vector3.Distance(manager.actorPlayer.position, playerNavigation.mouseRaycastHit.point));
		}
		else
		{
			GUILayout.Label("RaycastHit Object: NULL");
		}
		GUILayout.Space(10f);
		if (playerNavigation.hoverObject != null)
		{
			GUILayout.Label("Hover Object: " + playerNavigation.hoverObject.name + " (" + playerNavigation.hoverObject.tag + ")");
			GUILayout.Label("Hover Collider: " + playerNavigation.hoverCollider.name + " (" + playerNavigation.hoverCollider.tag + ")");
			GUILayout.Label("Hover Location: " + playerNavigation.hoverLocation);
			GUILayout.Label("Hover Position: " + playerNavigation.hoverPosition);
			GUILayout.Space(5f);
			if (playerNavigation.snappedObjectSlot.selectedSlot != null)
			{
				GUILayout.Label("snappedInventorySlot: " + playerNavigation.snappedObjectSlot.selectedSlot.name + "[" + playerNavigation.snappedObjectSlot.selectedSlotParent.name + "]");
			}
			else
			{
				GUILayout.Label("snappedInventorySlot: NULL");
			}
		}
		else
		{
			GUILayout.Label("Hover Object: NULL");
		}
		GUILayout.Space(10f);
		if (playerNavigation.selectedObject != null)
		{
			GUILayout.Label("Selected Object: " + playerNavigation.selectedObject.name + " / " + playerNavigation.selectedObject.tag);
			GUILayout.Label("Selected Collider: " + playerNavigation.selectedCollider.name);
			GUILayout.Label("Selected Location: " + playerNavigation.selectedLocation);
			GUILayout.Label("Selected Position: " + playerNavigation.selectedPosition);
		}
		else
		{
			GUILayout.Label("Selected Object : NULL");
		}
		GUILayout.Label("mouseInputUIWorldPos: " + playerNavigation.mouseInputUIWorldPos);
	}

	private void CurrentActionDetails(Transform selectedActor)
	{
		Player_Interactions component = selectedActor.GetComponent<Player_Interactions>();
		GUILayout.Space(10f);
		GUILayout.Label("Global Variables:");
		GUILayout.Label("distanceToDestination: " + Math.Round(Vector3.Distance(selectedActor.position, component.goToMarker.goToTransform.position), 2));
		if (component.currentSitObject != null)
		{
			GUILayout.Label("currentSitObject: " + component.currentSitObject.name);
		}
		if (component.currentOnKneesActor != null)
		{
			GUILayout.Label("currentOnKneesActor: " + component.currentOnKneesActor.name);
		}
		if (component.currentGunTarget != null && component.currentGunTarget.targetObject != null)
		{
			GUILayout.Label("currentGunTarget: " + component.currentGunTarget.targetObject.name);
		}
		if (component.currentAttackObject != null)
		{
			GUILayout.Label("currentAttackObject: " + component.currentAttackObject.name);
		}
		if (component.currentDropObject != null)
		{
			GUILayout.Label("currentDropObject: " + component.currentDropObject.name);
		}
		if (component.currentBlockActionsBlocker != null)
		{
			GUILayout.Label("currentBlockActionsBlocker: " + component.currentBlockActionsBlocker.name);
		}
		if (component.currentLockedActor != null)
		{
			GUILayout.Label("currentLockedActor: " + component.currentLockedActor.name);
		}
		if (component.currentLockParent != null)
		{
			GUILayout.Label("currentLockParent: " + component.currentLockParent.name);
		}
		if (component.currentBlockActionsActor != null)
		{
			GUILayout.Label("currentBlockActionsActor: " + component.currentBlockActionsActor.name);
		}
		if (component.currentConversation != null && component.currentConversation.selectedDialog != null && !string.IsNullOrEmpty(component.currentConversation.selectedDialog.dialogName))
		{
			GUILayout.Label("currentConversation (" + component.currentConversation.isAnimationConversation.ToString().ToUpper() + "):");
			GUILayout.Label("Dialog: " + component.currentConversation.currentDialogInteractions.currentDialog.dialogName);
			GUILayout.Label("Script: " + component.currentConversation.currentDialogInteractions.currentScript.scriptTitle);
		}
		if (component.interruptedConversation != null && !string.IsNullOrEmpty(component.interruptedConversation.selectedDialog.dialogName))
		{
			GUILayout.Label("interruptedConversation(dialog): " + component.interruptedConversation.selectedDialog.dialogName);
		}
		if (component.currentSayLineActor != null)
		{
			GUILayout.Label("currentSayLineActor: " + component.currentSayLineActor.name);
		}
		if (component.activePhonecallPhone != null)
		{
			GUILayout.Label("currentPhone: " + component.activePhonecallPhone.name);
		}
		GUILayout.Space(10f);
	}

	private void ShowPlayerActions()
	{
		GUILayout.BeginArea(new Rect(0f, 0f, originalWidth, originalHeight));
		for (int i = 0; i < manager.allActiveSceneActors.Count; i++)
		{
			PlayerActionsDisplay(manager.allActiveSceneActors[i], playerActionsAreaWidth * i);
		}
		GUILayout.EndArea();
	}

	private void InternalAddDialogTimelineToList(DialogTimelineDisplay selectedLine)
	{
		if (dialogTimelineList.Count > 200)
		{
			dialogTimelineList.RemoveAt(0);
		}
		dialogTimelineList.Add(selectedLine);
		if (dialogTimelineSnapToBottom)
		{
			dialogTimelineScrollPosition.y = 9999f;
		}
	}

	private void ShowDialogTimeline()
	{
		GUILayout.Space(45f);
		dialogTimelineScrollPosition = GUILayout.BeginScrollView(dialogTimelineScrollPosition, alwaysShowHorizontal: false, alwaysShowVertical: true, GUILayout.Width((float)AspectUtility.screenWidth * 0.95f), GUILayout.Height(AspectUtility.screenHeight / 3));
		foreach (DialogTimelineDisplay dialogTimeline in dialogTimelineList)
		{
			Color contentColor = GUI.contentColor;
			if (!string.IsNullOrEmpty(dialogTimeline.displayString))
			{
				if (dialogTimeline.lineType == LogLineType.Audio)
				{
					GUI.contentColor = new Color(1f, 0.27f, 0f);
				}
				else if (dialogTimeline.lineType == LogLineType.Cutscene)
				{
					GUI.contentColor = new Color(0.27f, 1f, 0.1f);
				}
				else if (dialogTimeline.lineType == LogLineType.Manager)
				{
					GUI.contentColor = new Color(0.8f, 0f, 0f);
				}
				GUILayout.Label(dialogTimeline.displayString);
			}
			else if (dialogTimeline.displayLine == null)
			{
				Debug.LogError("ShowDialogTimeline() There is an invalid entry in the dialogTimelineList!");
			}
			else
			{
				GUI.contentColor = manager.dialogDisplay.GetActorTextColor(dialogTimeline.displayLine.parentActor);
				GUILayout.Label(ConvertDialogLineToString(dialogTimeline.displayLine));
			}
			GUI.contentColor = contentColor;
		}
		GUILayout.EndScrollView();
		GUILayout.Space(40f);
		GUILayout.BeginHorizontal();
		if (playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.InDialog || playerInteractions.currentConversation.currentDialogInteractions.currentState != DialogStates.DisplayingReplies)
		{
			if (manager.worldInteractions.worldIsPaused)
			{
				if (GUILayout.Button("UNPAUSE World", GUILayout.Width(250f)))
				{
					manager.worldInteractions.UnPauseWorld(PauseType.InGamePause);
				}
			}
			else if (GUILayout.Button("PAUSE World", GUILayout.Width(250f)))
			{
				manager.worldInteractions.PauseWorld(PauseType.InGamePause);
			}
		}
		GUILayout.Space(20f);
		dialogTimelineSnapToBottom = GUILayout.Toggle(dialogTimelineSnapToBottom, "Snap to bottom");
		dialogTimelineShowID = GUILayout.Toggle(dialogTimelineShowID, "Show Line ID");
		GUILayout.EndHorizontal();
	}

	private string ConvertDialogLineToString(DialogLine selectedDialogLine)
	{
		string result = selectedDialogLine.parentDialogFile + " [" + selectedDialogLine.parentScriptTitle + "] " + selectedDialogLine.en_US;
		if (dialogTimelineShowID)
		{
			string text = selectedDialogLine.audioKeyName.Remove(0, 8);
			result = selectedDialogLine.parentDialogFile + " [" + text + "] " + selectedDialogLine.en_US;
		}
		return result;
	}

	private void ShowPlayerNavMeshInfo()
	{
		GUILayout.BeginArea(new Rect(0f, 0f, AspectUtility.screenWidth, AspectUtility.screenHeight));
		for (int i = 0; i < manager.allActiveSceneActors.Count; i++)
		{
			GUILayout.BeginArea(new Rect(playerActionsAreaWidth * i, 0, playerActionsAreaWidth, (float)originalHeight));
			DisplayNavMeshInfo(manager.allActiveSceneActors[i]);
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
	}

	private string ActionDisplayLabel(Transform selectedActor, PlayerAction selectedAction)
	{
		string text = "";
		string text2 = "";
		if (selectedAction.selectedObject != null)
		{
			text2 = " (" + selectedAction.selectedObject.name;
			if (selectedAction.secondaryObject != null)
			{
				text2 = text2 + "/" + selectedAction.secondaryObject.name;
			}
			text2 += ") ";
		}
		else
		{
			text2 = "";
		}
		switch (selectedAction.actionName)
		{
		case ActionID.WaitAction:
			text = selectedAction.actionName + " (" + selectedAction.selectedTime.ToString("f0") + ")";
			break;
		case ActionID.UseSwitchAction:
		case ActionID.UseContainerAction:
		case ActionID.UseDoorAction:
			text = selectedAction.actionName + "(" + selectedAction.extraParameter + ")[" + selectedAction.selectedText + "]";
			break;
		case ActionID.ReactionAction:
		case ActionID.CopSearchAction:
			text = ((!(selectedAction.selectedObject != null)) ? (selectedAction.actionName + "(" + selectedAction.selectedActionAnim + ")") : (selectedAction.actionName + "(" + selectedAction.selectedActionAnim + ")[" + selectedAction.selectedObject.ToString() + "]"));
			break;
		case ActionID.GoToAction:
			text = ((!playerProperties.actorAgent) ? (selectedAction.actionName + "[ dist: " + (float)Math.Round(playerProperties.actorAgent.remainingDistance, 2) + "]") : selectedAction.actionName.ToString());
			break;
		case ActionID.TalkToAction:
			text = selectedAction.actionName + "[" + selectedAction.selectedDialog.dialogName + "]";
			break;
		default:
			text = selectedAction.actionName.ToString();
			break;
		}
		return text + text2;
	}

	private void PlayerActionsDisplay(Transform selectedActor, int yPos)
	{
		Player_Interactions component = selectedActor.GetComponent<Player_Interactions>();
		Player_Properties actorProperties = selectedActor.GetComponent<Player_Properties>();
		Dialog_Interactions component2 = selectedActor.GetComponent<Dialog_Interactions>();
		GUILayout.BeginArea(new Rect(yPos, 0f, playerActionsAreaWidth, Screen.height));
		if (selectedActor == manager.actorPlayer)
		{
			GUILayout.Label("Day: " + manager.storyPlayer.restartDay.total + " Time: " + Story_World.worldTime.ToString("f2") + " secs");
			if (ToolsScenes.activeSceneType == SceneType.Apartment)
			{
				string text = "N/A";
				if (manager.apartmentManager.floorReferenceManager.activeFloorReferences.Count > 0)
				{
					text = manager.apartmentManager.floorReferenceManager.activeFloorReferences.Count + " (" + manager.apartmentManager.floorReferenceManager.activeFloorReferences[0].transform.name + ")";
				}
				GUILayout.Label("Active floor References: " + text);
				GUILayout.Label("Available Floor References: " + manager.apartmentManager.floorReferenceManager.allAvailableFloorReferences.Count);
			}
			GUILayout.Label("PLAYER INPUT: " + playerNavigation.playerInputEnabled.ToString().ToUpper());
		}
		if (component.currentBlockActionsBlocker != null)
		{
			GUILayout.Label("**BLOCKED by " + component.currentBlockActionsBlocker.name + "**");
		}
		GUILayout.Label(selectedActor.name + " / DMG:" + actorProperties.damage + " / " + actorProperties.currentHotspot.location);
		GUILayout.Label("CurrentAttackedResult: " + actorProperties.currentAttackedResult);
		string text2;
		if (component.currentPlayerIdle == PlayerActionIdles.None)
		{
			text2 = "PlayerIdle: " + component.currentPlayerIdle;
		}
		else
		{
			text2 = "PlayerIdle: " + component.currentPlayerIdle + "[" + component.currentPlayerIdleObject.name + "]";
		}
		GUILayout.Label(text2);
		GUILayout.Label("STATE: " + actorProperties.currentPlayerState + " [" + actorProperties.currentPlayerStateDetail + "]");
		string text3 = "Null";
		if (actorProperties.IKController.htTarget.xf != null)
		{
			text3 = actorProperties.IKController.htTarget.xf.name;
		}
		GUILayout.Label("Head IK Target: " + text3 + " Nod weight:" + actorProperties.IKController.nodWeight + " Head DeltaDegrees: " + actorProperties.IKController.headLookDeltaDegrees);
		if (component2.currentScript == null)
		{
			GUILayout.Label("Dialog SCRIPT: None");
			GUILayout.Label("Dialog STEP: None");
		}
		else
		{
			GUILayout.Label("Dialog SCRIPT: " + component2.currentScript.scriptTitle);
			GUILayout.Label("Dialog STEP: [" + component2.currentScript.scriptPosition.ToString("00") + "] " + component2.currentState);
		}
		string text4 = "Display LINE: None";
		if (manager.dialogDisplay.currentlyActiveDisplayDialogLines != null && manager.dialogDisplay.currentlyActiveDisplayDialogLines.Count > 0)
		{
			foreach (DisplayDialogLine currentlyActiveDisplayDialogLine in manager.dialogDisplay.currentlyActiveDisplayDialogLines)
			{
				if (currentlyActiveDisplayDialogLine.parentActor == actorProperties.actor)
				{
					text4 = "Display LINE: " + currentlyActiveDisplayDialogLine.currentDisplayDuration.ToString("F3") + "  (" + currentlyActiveDisplayDialogLine.totalDisplayDuration.ToString("F3") + ") - " + currentlyActiveDisplayDialogLine.dialogLine.en_US;
					if (currentlyActiveDisplayDialogLine.usesAudio)
					{
						FMOD.Studio.EventDescription description;
						string eventPath;
						FMOD.Studio.PLAYBACK_STATE state;
						currentlyActiveDisplayDialogLine.audioEventInstance.eventInstance.getPlaybackState(out state);
						currentlyActiveDisplayDialogLine.audioEventInstance.eventInstance.getDescription(out description);
						description.getPath(out eventPath);
						text4 = text4 + " | " + eventPath + "(" + state + ")";
					}
				}
			}
		}
		GUILayout.Label(text4);
		GUILayout.Space(5f);
		GUILayout.Space(10f);
		DisplayActorTasks(selectedActor);
		GUILayout.Space(10f);
		DisplayActorActions(selectedActor);
		GUILayout.Space(10f);
		if (showNavMeshAgentInfo.isEnabled)
		{
			DisplayNavMeshInfo(selectedActor);
		}
		if (showAnimatorInfo.isEnabled)
		{
			DisplayAnimatorInfo(selectedActor);
		}
		GUILayout.EndArea();
	}

	private void DisplayNavMeshInfo(Transform selectedActor)
	{
		Player_Properties component = selectedActor.GetComponent<Player_Properties>();
		GUILayout.Space(5f);
		GUILayout.Label("NAVMESH STATUS (" + selectedActor.name + "):");
		if ((bool)component.actorAgent.enabled)
		{
			GUILayout.Label("    destination: " + component.actorAgent.destination);
			GUILayout.Label("    has Path: " + component.actorAgent.hasPath + " Stale: " + component.actorAgent.isPathStale);
			GUILayout.Label("    pathPending: " + component.actorAgent.pathPending);
			GUILayout.Label("    updateRot: " + component.actorAgent.updateRotation + " updatePos: " + component.actorAgent.updatePosition);
			GUILayout.Label("    remainingDistance: " + component.actorAgent.remainingDistance);
			GUILayout.Label("    path Status: " + component.actorAgent.pathStatus);
		}
		GUILayout.Space(5f);
	}

	private void DisplayActorActions(Transform selectedActor)
	{
		Player_Interactions component = selectedActor.GetComponent<Player_Interactions>();
		GUILayout.Label("ACTIVE Action:");
		string text = "--> ";
		text += component.activeAction.actionName;
		if (component.activeAction.actionName == ActionID.GoToAction && component.globalActions.Count > 0)
		{
			text = text + " *" + component.globalActions[0].actionName + "* ";
		}
		GUILayout.Label(text);
		GUILayout.Label(ToolsObject.GetActionDescription(component.activeAction, component.activeActionInteraction, ToolsObject.ActionDescriptionType.WithVarNameAndNewLine));
		CurrentActionDetails(selectedActor);
		GUILayout.Space(10f);
		GUILayout.Label("Global ACTIONS:");
		for (int i = 0; i < component.globalActions.Count; i++)
		{
			string text2 = ActionDisplayLabel(selectedActor, component.globalActions[i]);
			GUILayout.Label("   " + i + ". " + text2);
		}
		GUILayout.Space(10f);
	}

	private void DisplayActorTasks(Transform selectedActor)
	{
		Player_Properties component = selectedActor.GetComponent<Player_Properties>();
		GUILayout.Label("TASKS:");
		GUILayout.Label("STATE: " + component.currentActorContent.currentStory.parentState);
		GUILayout.Label("STORY: " + component.currentActorContent.currentStory.title + " [" + component.currentActorContent.currentStory.masterStoryStep.contentName + "]");
		GUILayout.Label("TASK: " + component.currentActorContent.currentTask.taskName + " [" + component.currentActorContent.currentTask.step + "]");
		GUILayout.Label("Interrupted TASKS:");
		if (component.currentActorContent.interruptedTasksList.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < component.currentActorContent.interruptedTasksList.Count; i++)
		{
			ActorTask actorTask = component.currentActorContent.interruptedTasksList[i];
			GUILayout.Label(i + " - " + actorTask.taskName + " [" + actorTask.step + "]");
			if (actorTask.interruptedGlobalActions.Count <= 0)
			{
				continue;
			}
			GUILayout.Label("Interrupted Task ACTIONS:");
			for (int j = 0; j < actorTask.interruptedGlobalActions.Count; j++)
			{
				string text;
				if (actorTask.interruptedGlobalActions[j].selectedObject != null)
				{
					text = " (" + actorTask.interruptedGlobalActions[j].selectedObject.name + ") ";
				}
				else
				{
					text = "";
				}
				GUILayout.Label("   " + j + ". " + actorTask.interruptedGlobalActions[j].actionName + text);
			}
			GUILayout.Space(10f);
		}
	}

	private void SetShadowPlaneState()
	{
		manager.shadowPlane.actorIsActive = !manager.shadowPlane.actorIsActive;
	}

	private void ForceFade(int state)
	{
		if (state == 1)
		{
			Fade.use.Alpha(Fade.FadeType.FadeToOpaque, 1f);
		}
		else if (state == 0)
		{
			Fade.use.Alpha(Fade.FadeType.FadeToScene, 1f);
		}
	}

	private string LogMarkerUpdatePreview()
	{
		return ToolsLogs.GetBasicLogInfo() + "[" + LogLineType.Marker.ToString().ToUpper() + "] - ";
	}

	private void LogMarkerCanvasAddToLog(InputField activeInputField)
	{
		if (!string.IsNullOrEmpty(activeInputField.text))
		{
			ToolsLogs.GenericWriteLogHeading(LogLineType.Marker, activeInputField.text);
			GUIUtility.systemCopyBuffer = LogMarkerUpdatePreview() + activeInputField.text;
		}
		ToggleInGameLogMarkerCanvas(usePauseSystem: true);
	}

	private void PrintCurrentHotspot()
	{
		if (playerNavigation.hoverObject != null && playerNavigation.hoverObject.tag == "Floor")
		{
			Debug.Log(ToolsObject.GetSelectedPosHotspot(playerNavigation.hoverPosition).location);
		}
	}

	private void CustomShortcutDebugActions()
	{
		if (manager.inputManager.inputToggleDebugMenu.triggerDown)
		{
			ToggleInGameDebugCanvas();
		}
		else if (manager.inputManager.inputToggleDialogDebugMenu.triggerDown)
		{
			ToggleInGameDialogDebugCanvas();
		}
		else if (!showDebugUI && !showDialogDebugUI && !showLogMarkerDebugUI)
		{
			if (manager.inputManager.inputShowGlobalStats.triggerDown)
			{
				ToggleSelectedDebugOption(showGlobalStats);
			}
			else if (manager.inputManager.inputShowPlayerNavigationDebug.triggerDown)
			{
				ToggleSelectedDebugOption(showPlayerNavigationDebug);
			}
			else if (manager.inputManager.inputShowPlayerActions.triggerDown)
			{
				ToggleSelectedDebugOption(showPlayerActions);
			}
			else if (manager.inputManager.inputShowDialogTimeline.triggerDown)
			{
				ToggleSelectedDebugOption(showDialogTimeline);
			}
			else if (manager.inputManager.inputShowAudioDebug.triggerDown)
			{
				ToggleSelectedDebugOption(showAudioDebug);
			}
			else if (manager.inputManager.inputShowMusicDebug.triggerDown)
			{
				ToggleSelectedDebugOption(showMusicDebug);
			}
			else if (manager.inputManager.inputShowLineOfSight.triggerDown)
			{
				ToggleSelectedDebugOption(showLineOfSight);
			}
			else if (manager.inputManager.inputShowActorPivots.triggerDown)
			{
				ToggleSelectedDebugButtonOption(showActorPivots, !showActorPivots.isEnabled);
			}
			else if (manager.inputManager.inputTogglePickUpObjectOffsetEdit.triggerDown)
			{
				ToggleSelectedDebugOption(enablePickUpObjectOffsetEditing);
			}
			else if (manager.inputManager.inputStopCopActions.triggerDown)
			{
				manager.actorCopInteractions.StopAllActions();
			}
			else if (manager.inputManager.inputStopWifeActions.triggerDown)
			{
				manager.actorWifeInteractions.StopAllActions();
			}
			else if (manager.inputManager.inputStopPlayerAction.triggerDown)
			{
				playerInteractions.StopAllActions();
			}
			else if (manager.inputManager.inputLookAtPosition.triggerDown)
			{
				LookAtPosition();
			}
			else if (manager.inputManager.inputFadeIn.state)
			{
				ForceFade(1);
			}
			else if (manager.inputManager.inputFadeOut.state)
			{
				ForceFade(0);
			}
			else if (manager.inputManager.inputSnapGoToMarkerToMousePos.triggerDown)
			{
				MoveGoToMarkerToMousePos();
			}
			else if (manager.inputManager.inputToggleShadowPlane.triggerDown)
			{
				SetShadowPlaneState();
			}
			else if (manager.inputManager.inputToggleShadows.triggerDown)
			{
				SetShadowType();
			}
			else if (manager.inputManager.inputGetCursorHotspot.triggerDown)
			{
				PrintCurrentHotspot();
			}
			if (manager.inputManager.inputSnapActorPlayer.triggerDown)
			{
				SnapActorDebug(manager.actorPlayer);
			}
			else if (manager.inputManager.inputSnapActorWife.triggerDown)
			{
				SnapActorDebug(manager.actorWife);
			}
			else if (manager.inputManager.inputSnapActorCop.triggerDown)
			{
				SnapActorDebug(manager.actorCop);
			}
			else if (manager.inputManager.inputSnapActorFather.triggerDown)
			{
				SnapActorDebug(manager.actorFather);
			}
		}
	}

	private void LookAtPosition()
	{
		Debug.Log("KeyPress");
		if (playerNavigation.hoverObject != null)
		{
			if (playerNavigation.hoverObject.tag == "Object" || playerNavigation.hoverObject.tag == "Character")
			{
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetAction, playerNavigation.hoverObject, ActionAddType.Start);
			}
			if (playerNavigation.hoverObject.tag == "Object")
			{
				Debug.Log("LineofSight(" + playerNavigation.hoverObject.name + "): " + playerProperties.LineOfSight(playerNavigation.hoverObject) + " / Distance: " + Vector3.Distance(manager.actorPlayer.position, new Vector3(playerNavigation.hoverObject.position.x, 0f, playerNavigation.hoverObject.position.z)));
			}
		}
	}

	private void PlayerLabel(int boxStartPosition, string selectedLabel)
	{
		Vector2 vector = new GUIStyle("box").CalcSize(new GUIContent(selectedLabel));
		GUI.Box(new Rect(0f, boxStartPosition, vector.x, vector.y), selectedLabel);
	}

	private void SetShadowType()
	{
		foreach (UnityEngine.Light worldShadowCastingLight in manager.worldShadowCastingLights)
		{
			if (worldShadowCastingLight.shadows == LightShadows.None)
			{
				worldShadowCastingLight.shadows = LightShadows.Hard;
			}
			else
			{
				worldShadowCastingLight.shadows = LightShadows.None;
			}
		}
	}

	private void MoveGoToMarkerToMousePos()
	{
		manager.actorPlayerInteractions.goToMarker.goToTransform.position = ToolsActors.GetClosestValidNavMeshPos(playerNavigation.hoverPosition);
	}

	private void SnapActorDebug(Transform selectedActor)
	{
		if (!(playerNavigation != null) || !(playerNavigation.hoverObject != null))
		{
			return;
		}
		if (playerNavigation.hoverObject.tag == "Floor" || playerNavigation.hoverObject.tag == "Object")
		{
			Player_Properties component = selectedActor.GetComponent<Player_Properties>();
			selectedActor.GetComponent<Player_Interactions>();
			if (!(component.activeActorFloorRef != null) || !(component.activeActorFloorRef.refPelvis != null))
			{
				Vector3 position = playerNavigation.hoverPosition;
				if (playerNavigation.hoverObject != null && playerNavigation.hoverObject.tag == "Object")
				{
					Obj_Properties_Class component2 = playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>();
					if (component2.objectClass == Obj_Properties_Class.objectClassList.Door)
					{
						float navMeshPathDistanceBetweenPos = ToolsActors.GetNavMeshPathDistanceBetweenPos(component.actorNavMeshPivotPosRef.position, component2.doorProperties.triggerEntry.position);
						float navMeshPathDistanceBetweenPos2 = ToolsActors.GetNavMeshPathDistanceBetweenPos(component.actorNavMeshPivotPosRef.position, component2.doorProperties.triggerExit.position);
						Transform transform = null;
						transform = ((!(navMeshPathDistanceBetweenPos < navMeshPathDistanceBetweenPos2)) ? component2.doorProperties.triggerExit : component2.doorProperties.triggerEntry);
						position = transform.position;
					}
					else if (component2.objectClass == Obj_Properties_Class.objectClassList.PickUp)
					{
						if (component2.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
						{
							List<Vector3> actorClosestValidFloorPositions = ToolsActors.GetActorClosestValidFloorPositions(selectedActor, playerNavigation.hoverObject.position);
							position = ToolsActors.GetClosestPathFromList(component.actorAgent, actorClosestValidFloorPositions);
						}
						else if (component2.pickUpProperties.objParentContainer != null)
						{
							Transform objectClosestAvailableStaticGoToPivot = ToolsObject.GetObjectClosestAvailableStaticGoToPivot(selectedActor, component2.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>());
							if (objectClosestAvailableStaticGoToPivot != null)
							{
								position = objectClosestAvailableStaticGoToPivot.position;
							}
						}
					}
					else if (component2.objectClass == Obj_Properties_Class.objectClassList.Sit)
					{
						Obj_Properties_Class.sitPivotProperties closestAvailableSitPivotProperties = component2.GetClosestAvailableSitPivotProperties(selectedActor);
						if (closestAvailableSitPivotProperties != null)
						{
							position = closestAvailableSitPivotProperties.objPivot.position;
						}
					}
					else
					{
						Transform objectClosestAvailableStaticGoToPivot2 = ToolsObject.GetObjectClosestAvailableStaticGoToPivot(selectedActor, component2);
						if (objectClosestAvailableStaticGoToPivot2 != null)
						{
							position = objectClosestAvailableStaticGoToPivot2.position;
						}
					}
				}
				ToolsActors.SnapActorToPoint(selectedActor, position);
			}
		}
	}

	private void PrepareRedeemAllEnd()
	{
		GiveWifeInnocentKnowledge();
		ToolsTasks.GetTriggerFromString(manager.storyWife.wifeSeesCopInsideApartment.name, manager.actorWifeProperties.currentActorContent.globalTriggerList).total = 2;
		manager.taskManager.UpdateStory(manager.actorWifeProperties.currentActorContent, manager.storyWife.IdleStory.title, UpdateStoryType.StoryTrigger);
		manager.storyCop.IntroductionToSarahStory.isStarted = true;
		manager.knowledgeInteractions.GetKnowledge(manager.storyCop.copIsRedeemed);
		ToolsTasks.GetTriggerFromString(manager.storyCop.wantsToIntroduceToWife.name, manager.actorCopProperties.currentActorContent.globalTriggerList).total = 2;
		ToolsTasks.GetTriggerFromString(manager.storyCop.wantsToIntroduceToAaron.name, manager.actorCopProperties.currentActorContent.globalTriggerList).total = 2;
		ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objPaperClipping.transform, manager.actorWife);
		manager.apartmentManager.switchLivingRoom.UpdateSwitchState(state: true, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
		ToolsActors.SnapActorToTransform(manager.actorCop, manager.apartmentManager.waypointHouseEntry);
		ToolsActors.SnapActorToTransform(manager.actorWife, manager.actorCopProperties.triggerStanding);
		ToolsActors.SnapActorToObjectPivot(manager.actorPlayer, manager.apartmentManager.switchLivingRoom);
	}

	private void SetupTableImmediately()
	{
		foreach (Obj_Properties_Class dinnerItems in manager.apartmentManager.dinnerItemsList)
		{
			if (dinnerItems.usableType == Obj_Properties_Class.usableTypeList.Mug)
			{
				dinnerItems.UpdateMugContentState(Obj_Properties_Class.mugVariablesClass.mugStates.Full);
			}
			else if (dinnerItems.usableType == Obj_Properties_Class.usableTypeList.Plate)
			{
				dinnerItems.UpdatePlateState(Obj_Properties_Class.plateClass.plateStates.Full);
			}
			manager.actorWifeInteractions.activeAction.selectedObject = dinnerItems.transform;
			manager.actorWifeInteractions.activeAction.secondaryObject = manager.apartmentManager.objKitchenTable.transform;
			List<Transform> availableSlotList = ToolsObject.GetAvailableSlotList(manager.actorWifeInteractions.activeAction.selectedObject, manager.actorWifeInteractions.activeAction.secondaryObject);
			if (availableSlotList.Count > 0)
			{
				manager.actorWifeInteractions.activeAction.selectedObject.GetComponent<Obj_Properties_Class>().UpdatePickUpParent(availableSlotList[0]);
			}
		}
	}

	private void GiveWifeInnocentKnowledge()
	{
		manager.knowledgeInteractions.GetKnowledge(manager.storyWife.heardAboutCop);
		manager.knowledgeInteractions.GetKnowledge(manager.storyWife.knowsSheIsAccusedOfMurder);
		manager.knowledgeInteractions.GetKnowledge(manager.storyWife.startConfessHerPast);
		manager.knowledgeInteractions.GetKnowledge(manager.storyWife.confessedHerPast);
		manager.knowledgeInteractions.GetKnowledge(manager.storyWife.knowsSheIsInnocent);
		manager.knowledgeInteractions.GetKnowledge(manager.storyWife.understandsCopMotivations);
		manager.knowledgeInteractions.GetKnowledge(manager.storyWife.believesInRestart);
		manager.knowledgeInteractions.GetKnowledge(manager.storyWife.knowsAboutCopAndFather);
	}

	private void UnlockBathroomDoor()
	{
		manager.apartmentManager.doorBathroom.doorProperties.doorLockObject.boltLockProperties.SetBoltLock(openBoltLock: true, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
		manager.apartmentManager.doorBathroom.doorProperties.SetDoorState(PlayerActionParameter.Open, manager.sfxInteractions);
	}

	private void SarahStartsFeelingDrugged()
	{
		manager.actorWifeProperties.isGettingDrugged.state = true;
		manager.actorWifeProperties.isGettingDrugged.total = 1;
	}

	private void SarahDruggedImmediatelyInBed()
	{
		UnlockBathroomDoor();
		manager.apartmentManager.switchLivingRoom.UpdateSwitchState(state: false, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
		manager.apartmentManager.doorBedroom.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
		ToolsActors.SnapActorToObjectPivot(manager.actorWife, manager.apartmentManager.objBed);
		manager.taskManager.UpdateTask(manager.actorWifeProperties.currentActorContent, ToolsTasks.GetTaskFromString("SleepInBed", manager.actorWifeProperties.currentActorContent.taskList));
		manager.actorWifeProperties.isDruggedOut.state = true;
		manager.actorWifeProperties.SetUnconsciousState();
		manager.actorWifeProperties.ActorsInSight();
	}

	public void ToggleInGameDialogDebugCanvas()
	{
		GUI_Debug_Dialogue component = dialogDebugCanvasUI.GetComponent<GUI_Debug_Dialogue>();
		if (!component.hasBeenInitialized)
		{
			component.InitializeDialogueDebug();
		}
		if (component.scriptSearchInputField.isFocused)
		{
			return;
		}
		if (showDialogDebugUI)
		{
			if (!manager.worldInteractions.showingMainMenu)
			{
				manager.worldInteractions.UnPauseForCanvasMenu();
			}
			component.CloseDialogCanvas();
			showDialogDebugUI = false;
		}
		else if (!manager.worldInteractions.showingMainMenu)
		{
			if (showDebugUI)
			{
				showDebugUI = false;
				debugCanvasUI.enabled = false;
			}
			if (showLogMarkerDebugUI)
			{
				ToggleInGameLogMarkerCanvas(usePauseSystem: false);
			}
			manager.worldInteractions.PauseForCanvasMenu();
			component.RefreshCanvas();
			showDialogDebugUI = true;
		}
		dialogDebugCanvasUI.enabled = showDialogDebugUI;
	}

	public void ToggleInGameDebugCanvas()
	{
		if (showDebugUI)
		{
			if (!manager.worldInteractions.showingMainMenu)
			{
				manager.worldInteractions.UnPauseForCanvasMenu();
			}
			showDebugUI = false;
		}
		else if (!manager.worldInteractions.showingMainMenu)
		{
			if (showDialogDebugUI)
			{
				showDialogDebugUI = false;
				dialogDebugCanvasUI.enabled = false;
			}
			if (showLogMarkerDebugUI)
			{
				ToggleInGameLogMarkerCanvas(usePauseSystem: false);
			}
			manager.worldInteractions.PauseForCanvasMenu();
			debugCanvasUI.GetComponent<GUI_DebugCanvas>().RefreshAllDebugOptions();
			showDebugUI = true;
		}
		debugCanvasUI.enabled = showDebugUI;
	}

	public void AddDialogLineToDialogTimeline(DialogLine selectedDialogLine)
	{
		DialogTimelineDisplay selectedLine = new DialogTimelineDisplay
		{
			displayLine = selectedDialogLine,
			lineType = LogLineType.Dialog
		};
		InternalAddDialogTimelineToList(selectedLine);
	}

	public void AddStringToDialogTimeline(string selectedString, LogLineType selectedType = LogLineType.Detail)
	{
		DialogTimelineDisplay selectedLine = new DialogTimelineDisplay
		{
			displayString = selectedString,
			lineType = selectedType
		};
		InternalAddDialogTimelineToList(selectedLine);
	}

	public void ToggleInGameLogMarkerCanvas(bool usePauseSystem)
	{
		if (showLogMarkerDebugUI)
		{
			logMarkerCanvasUI.enabled = false;
			showLogMarkerDebugUI = false;
			UnityEngine.Object.Destroy(logMarkerCanvasUI.gameObject);
			if (usePauseSystem)
			{
				manager.worldInteractions.UnPauseForCanvasMenu();
			}
			return;
		}
		if (showDialogDebugUI)
		{
			showDialogDebugUI = false;
			dialogDebugCanvasUI.enabled = false;
		}
		if (showDebugUI)
		{
			showDebugUI = false;
			debugCanvasUI.enabled = false;
		}
		manager.worldInteractions.PauseForCanvasMenu();
		GameObject obj = UnityEngine.Object.Instantiate(debugLogMarkerCanvasPrefab);
		logMarkerCanvasUI = obj.GetComponent<Canvas>();
		logMarkerCanvasUI.enabled = true;
		Text previewTextArea = logMarkerCanvasUI.transform.Find("VerticalLayout/Preview/Text").GetComponent<Text>();
		previewTextArea.text = "";
		InputField activeInputField = logMarkerCanvasUI.transform.Find("VerticalLayout/InputField").GetComponent<InputField>();
		activeInputField.onValueChanged.AddListener(delegate
		{
			previewTextArea.text = LogMarkerUpdatePreview() + activeInputField.text;
		});
		logMarkerCanvasUI.transform.Find("VerticalLayout/ButtonLayout/SubmitButton").GetComponent<Button>().onClick.AddListener(delegate
		{
			LogMarkerCanvasAddToLog(activeInputField);
		});
		logMarkerCanvasUI.transform.Find("VerticalLayout/ButtonLayout/CloseButton").GetComponent<Button>().onClick.AddListener(delegate
		{
			ToggleInGameLogMarkerCanvas(usePauseSystem: true);
		});
		showLogMarkerDebugUI = true;
	}

	public void ActorHandcuffedByCop(Transform selectedActor)
	{
		Player_Interactions component = selectedActor.GetComponent<Player_Interactions>();
		Player_Properties component2 = selectedActor.GetComponent<Player_Properties>();
		Floor_Reference handcuffedFloorReferenceTrigger = manager.apartmentManager.floorReferenceManager.GetHandcuffedFloorReferenceTrigger(selectedActor, FloorRefHandcuffSelectionType.Handcuffing_All);
		component.ActivateFloorReference(handcuffedFloorReferenceTrigger);
		ToolsActors.SnapActorToTransform(selectedActor, handcuffedFloorReferenceTrigger.refStanding);
		Transform transform = manager.apartmentManager.SelectAvailableHandcuffs(manager.actorCop);
		component.IsHandcuffedAction(transform, manager.actorCop);
		transform.GetComponent<Obj_Properties_Class>().SnapHandcuffsToActorHands(component2);
	}

	public void TriggerActorDebugOption(Transform selectedActor, ActorDebugOption debugOption)
	{
		Player_Interactions component = selectedActor.GetComponent<Player_Interactions>();
		Player_Properties component2 = selectedActor.GetComponent<Player_Properties>();
		switch (debugOption)
		{
		case ActorDebugOption.StopGoToAction:
			component.ResetAgentPath();
			component.ClearGlobalActions();
			break;
		case ActorDebugOption.FindValidFloorPos:
			ToolsActors.GetActorClosestValidFloorPositions(selectedActor, selectedActor.position);
			break;
		case ActorDebugOption.ClearActionQueue:
			component.ClearActionQueue();
			break;
		case ActorDebugOption.CancelActivePlayerAction:
			component.CancelActiveAction();
			break;
		case ActorDebugOption.IsElectrocuted:
		{
			ToolsActors.SnapActorToObjectPivot(selectedActor, manager.apartmentManager.switchBedroom);
			PlayerAction playerAction = new PlayerAction(ActionID.IsElectrocutedAction, PlayerActionParameter.On, manager.apartmentManager.switchBedroom.transform);
			component.activeAction = playerAction;
			component.activeAction.isActive = true;
			component.IsElectrocutedAction();
			break;
		}
		case ActorDebugOption.SuffocateAction:
			ToolsActions.AddAction(component2.currentActorContent, ActionID.SuffocateActorAction, manager.actorWife);
			break;
		case ActorDebugOption.WifeStartCrying:
			manager.actorWifeProperties.StartActorEmotionalState(EmotionalState.Crying);
			break;
		case ActorDebugOption.IsShotAction:
		{
			Manager.GunShot gunShotDetails = new Manager.GunShot(selectedActor.transform, selectedActor.transform);
			component.IsShotAction(gunShotDetails, component2.boneHead.GetComponent<Bone_Properties>().thisBone, PlayerActionAnims.FireGun_Standing_Close);
			if (component2.actor == Manager.Actors.Wife)
			{
				manager.knowledgeInteractions.GetKnowledge(manager.storyWife.isStabbedByAaron);
			}
			break;
		}
		case ActorDebugOption.GetDruggedOutAction:
			component2.isDruggedOut.state = true;
			ToolsActions.AddAction(component2.currentActorContent, ActionID.PassOutAction, ActionAddType.CancelCurrentActive);
			break;
		case ActorDebugOption.GetBeatUpByCop:
			ToolsActions.AddAction(manager.actorCopProperties.currentActorContent, ActionID.BeatUpAction, selectedActor, ActionAddType.CancelCurrentActive);
			break;
		case ActorDebugOption.GetBeatUpByPlayer:
			ToolsActions.AddAction(manager.actorPlayerProperties.currentActorContent, ActionID.BeatUpAction, selectedActor, ActionAddType.CancelCurrentActive);
			break;
		case ActorDebugOption.HandcuffPlayer:
		{
			Transform transform2 = manager.apartmentManager.SelectAvailableHandcuffs(selectedActor);
			if (transform2 != null)
			{
				ToolsActions.AddAction(component2.currentActorContent, ActionID.HandcuffAction, transform2, manager.actorPlayer);
			}
			break;
		}
		case ActorDebugOption.HandcuffedStanding:
		{
			Transform transform = manager.apartmentManager.SelectAvailableHandcuffs(manager.actorCop);
			if (transform != null)
			{
				transform.GetComponent<Obj_Properties_Class>().SnapHandcuffsToActorHands(component2);
				component2.isHandcuffed.state = true;
			}
			break;
		}
		case ActorDebugOption.BeginBlockActorActions:
			if (component.currentBlockActionsActor == null)
			{
				if (selectedActor == manager.actorPlayer)
				{
					component.BeginBlockActorActions(component.activeAction, manager.actorWife);
				}
				else
				{
					component.BeginBlockActorActions(component.activeAction, manager.actorPlayer);
				}
			}
			break;
		case ActorDebugOption.EndBlockActorActions:
			if (component.currentBlockActionsActor != null)
			{
				component.EndBlockActorActions();
			}
			break;
		case ActorDebugOption.TriggerRagdoll:
			component2.damage += 3;
			component2.ragdoll.TriggerRagdollAction();
			break;
		case ActorDebugOption.CancelRagdoll:
			component2.InitializePlayerProperties(SceneLoadType.SceneReset);
			break;
		case ActorDebugOption.IsLockedAction:
			break;
		}
	}

	public void CreateObjectPropertiesLabel(Transform selectedWorldObject)
	{
		if (!debugObjectCanvasUI.enabled)
		{
			debugObjectCanvasUI.enabled = true;
		}
		GameObject obj = UnityEngine.Object.Instantiate(debugObjectsLabelPrefab, debugObjectCanvasUI.transform, worldPositionStays: false);
		obj.name = "Label_" + selectedWorldObject.name;
		objectsWithActivePropertiesLabelList.Add(selectedWorldObject);
		GUI_DebugObjects component = obj.GetComponent<GUI_DebugObjects>();
		component.CreateObjectPropertiesLabel(selectedWorldObject.gameObject);
	}

	public void DeleteObjectPropertiesLabel(GameObject selectedObjectLabel, Transform parentWorldObject)
	{
		objectsWithActivePropertiesLabelList.Remove(parentWorldObject);
		Inventory_Manager.currentCanvasType = PointerEventsController.CanvasType.None;
		selectedObjectLabel.SetActive(value: false);
		UnityEngine.Object.Destroy(selectedObjectLabel);
	}

	public void DeleteAllObjectPropertiesLabels()
	{
		Transform obj = debugObjectCanvasUI.transform;
		foreach (Transform item in obj)
		{
			item.gameObject.SetActive(value: false);
			UnityEngine.Object.Destroy(item.gameObject);
		}
		objectsWithActivePropertiesLabelList.Clear();
		Inventory_Manager.currentCanvasType = PointerEventsController.CanvasType.None;
	}

	public void RefreshAllObjectPropertiesLabels()
	{
		if (debugObjectCanvasUI != null)
		{
			Transform obj = debugObjectCanvasUI.transform;
			foreach (Transform item in obj)
			{
				item.GetComponent<GUI_DebugObjects>().RefreshCurrentLabel();
			}
		}
	}

	public IEnumerator TriggerStoryBeat(StoryBeat selectedBeat)
	{
		storyBeatActive = true;
		if (selectedBeat != StoryBeat.CarlaUnavailable && selectedBeat != StoryBeat.CarlaCallsCopPhone && selectedBeat != StoryBeat.CustomDebug)
		{
			foreach (Transform allActiveSceneActor in manager.allActiveSceneActors)
			{
				allActiveSceneActor.GetComponent<Player_Interactions>().ClearActionQueue();
			}
		}
		manager.storyPlayer.GetHomeStory.isStarted = true;
		switch (selectedBeat)
		{
		case StoryBeat.GotInsideApartment:
			Manager.currentSaveGame.gotInsideApartment = true;
			ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentManager.waypointHouseEntry);
			break;
		case StoryBeat.WifeStartsDinner:
			UnlockBathroomDoor();
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objSleepingPills.transform, manager.actorPlayer);
			manager.actorWifeInteractions.ClearActionQueue();
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objPresent.transform, manager.actorWife);
			ToolsActors.SnapActorToTransform(manager.actorWife, manager.apartmentManager.waypointKitchen);
			ToolsTasks.GetTriggerFromString(manager.storyWife.wantsToWelcomeAaron.name, manager.actorWifeProperties.currentActorContent.globalTriggerList).total = 2;
			ToolsTasks.GetTriggerFromString(manager.storyWife.aaronAskedForDinner.name, manager.actorWifeProperties.currentActorContent.globalTriggerList).total = 2;
			manager.knowledgeInteractions.GetKnowledge(manager.storyWife.willStartDinner);
			manager.taskManager.UpdateStory(manager.actorWifeProperties.currentActorContent, manager.storyWife.PrepareDinnerStory.title, UpdateStoryType.StoryTrigger);
			break;
		case StoryBeat.StormStarts:
			manager.storyWorld.timingStormFar.state = true;
			break;
		case StoryBeat.SetupTableImmediately:
			SetupTableImmediately();
			break;
		case StoryBeat.DinnerReadyPresent:
			ToolsTasks.GetTriggerFromString(manager.storyWife.wantsToWelcomeAaron.name, manager.actorWifeProperties.currentActorContent.globalTriggerList).total = 2;
			UnlockBathroomDoor();
			manager.actorWifeInteractions.ClearActionQueue();
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objPresent.transform, manager.actorWife);
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objSleepingPills.transform, manager.actorPlayer);
			SetupTableImmediately();
			ToolsActors.SnapActorToTransform(manager.actorWife, manager.apartmentManager.waypointKitchen);
			manager.taskManager.UpdateStory(manager.actorWifeProperties.currentActorContent, manager.storyWife.CallAaronForDinnerStory.title, UpdateStoryType.StoryTrigger);
			break;
		case StoryBeat.WifeDruggedImmediately:
			SarahDruggedImmediatelyInBed();
			break;
		case StoryBeat.WifeFeelsDrugged:
			SarahStartsFeelingDrugged();
			break;
		case StoryBeat.SwitchReady:
			manager.apartmentManager.switchBedroom.UpdateSwitchState(state: false, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
			manager.apartmentManager.switchBedroom.switchProperties.switchOnTotal = 1;
			manager.knowledgeInteractions.GetKnowledge(manager.storyWorld.preparedLightSwitch);
			break;
		case StoryBeat.AaronCloset:
			manager.actorPlayerInteractions.ClearActionQueue();
			ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentManager.doorCloset.doorProperties.triggerEntry);
			manager.actorPlayerProperties.currentHotspot = manager.apartmentManager.hotspotCloset.GetComponent<Hotspot_Properties>().hotspot;
			manager.apartmentManager.doorCloset.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
			manager.apartmentManager.doorBedroom.doorProperties.SetDoorState(PlayerActionParameter.Open, manager.sfxInteractions);
			break;
		case StoryBeat.SarahAsksToDance:
			UnlockBathroomDoor();
			ToolsTasks.GetTriggerFromString(manager.storyWife.aaronAskedForDinner.name, manager.actorWifeProperties.currentActorContent.globalTriggerList).total = 2;
			ToolsTasks.GetTriggerFromString(manager.storyWife.wantsToWelcomeAaron.name, manager.actorWifeProperties.currentActorContent.globalTriggerList).total = 2;
			ToolsActors.SnapActorToTransform(manager.actorWife, manager.apartmentManager.waypointKitchen);
			manager.knowledgeInteractions.GetKnowledge(manager.storyCop.carlaWillStopCop);
			manager.apartmentManager.objRadio.audioProperties.SetAudioState(state: true);
			manager.storyWorld.radioIsPlaying.state = true;
			manager.taskManager.UpdateStory(manager.actorWifeProperties.currentActorContent, manager.storyWife.PrepareToDanceWithAaronStory.title, UpdateStoryType.StoryTrigger);
			break;
		case StoryBeat.SarahWaitMakeLove:
			ToolsTasks.GetTriggerFromString(manager.storyWife.wantsToWelcomeAaron.name, manager.actorWifeProperties.currentActorContent.globalTriggerList).total = 2;
			ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentManager.waypointMakeLovePlayer);
			ToolsActors.SnapActorToTransform(manager.actorWife, manager.apartmentManager.waypointMakeLoveWife);
			manager.taskManager.UpdateStory(manager.actorWifeProperties.currentActorContent, manager.storyWife.WaitingToMakeLoveStory.title, UpdateStoryType.StoryTrigger);
			break;
		case StoryBeat.CarlaUnavailable:
			manager.storyCop.MakeCarlaUnavailable();
			break;
		case StoryBeat.CarlaCallsCopPhone:
			manager.apartmentManager.objPhoneCop.phoneVariables.StartPhoneRing(30f, TextLineID.contactCopWife, manager.dialogManager.carlaCallsCop, manager.sfxInteractions);
			break;
		case StoryBeat.CopAnswersPhone:
			manager.storyCop.carlaStartsToCallCop.state = true;
			manager.storyCop.carlaIsUnavailable.state = true;
			manager.apartmentManager.objPhoneCop.phoneVariables.StartPhoneRing(30f, TextLineID.contactCopWife, manager.dialogManager.carlaCallsCop, manager.sfxInteractions);
			manager.storyCop.reactToPhoneRinging.state = true;
			break;
		case StoryBeat.CopEntersHouseTime:
			UnlockBathroomDoor();
			if (Story_World.worldTime < 270f)
			{
				Story_World.worldTime = 270f;
			}
			break;
		case StoryBeat.CopEntersHouseTimeCarlaStop:
			if (Story_World.worldTime < 270f)
			{
				Story_World.worldTime = 270f;
			}
			manager.storyCop.carlaWillHelp.state = true;
			manager.storyCop.carlaWillStopCop.state = true;
			break;
		case StoryBeat.CopIntBoth:
			UnlockBathroomDoor();
			manager.storyWife.wifeKnowsAaronIsHome.state = true;
			manager.storyWife.willStartDinner.state = true;
			manager.actorWifeInteractions.ClearActionQueue();
			manager.taskManager.UpdateStory(manager.actorWifeProperties.currentActorContent, manager.storyWife.IdleStory.title, UpdateStoryType.StoryTrigger);
			ActorHandcuffedByCop(manager.actorWife);
			ActorHandcuffedByCop(manager.actorPlayer);
			manager.actorCopInteractions.ClearActionQueue();
			manager.storyCop.readyToSearchApartment.state = true;
			ToolsActors.SnapActorToTransform(manager.actorCop, manager.apartmentManager.waypointLivingRoom);
			break;
		case StoryBeat.CopInterrogatesAaron:
			manager.storyCop.copKnowsSarahIsHome.state = true;
			manager.storyCop.knowsSarahIsUnconscious.state = true;
			SarahDruggedImmediatelyInBed();
			ActorHandcuffedByCop(manager.actorPlayer);
			manager.actorCopInteractions.ClearActionQueue();
			ToolsActors.SnapActorToTransform(manager.actorCop, manager.apartmentManager.waypointLivingRoom);
			manager.taskManager.UpdateStory(manager.actorCopProperties.currentActorContent, manager.storyCop.InterrogateAaronStory.title, UpdateStoryType.StoryTrigger);
			break;
		case StoryBeat.CopMakeWifeDeathAccidental:
			manager.apartmentManager.doorFront.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
			manager.storyCop.copKnowsSarahIsHome.state = true;
			manager.storyCop.knowsSarahIsUnconscious.state = true;
			manager.storyCop.IntroductionToSarahStory.isStarted = true;
			ToolsTasks.GetTriggerFromString(manager.storyCop.wantsToIntroduceToWife.name, manager.actorCopProperties.currentActorContent.globalTriggerList).total = 2;
			ToolsTasks.GetTriggerFromString(manager.storyCop.wantsToIntroduceToAaron.name, manager.actorCopProperties.currentActorContent.globalTriggerList).total = 2;
			ActorHandcuffedByCop(manager.actorWife);
			manager.storyWife.wifeKnowsAaronIsHome.state = false;
			manager.actorCopInteractions.ClearActionQueue();
			ToolsActors.SnapActorToTransform(manager.actorCop, manager.apartmentManager.waypointLivingRoom);
			yield return new WaitForSeconds(7f);
			manager.taskManager.UpdateStory(manager.actorCopProperties.currentActorContent, manager.storyCop.MakeWifeDeathAccidentalStory.title, UpdateStoryType.StoryTrigger);
			break;
		case StoryBeat.AaronInterrogatesCop:
		{
			if (!manager.actorWifeProperties.isUnconscious.state)
			{
				SarahDruggedImmediatelyInBed();
			}
			ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentManager.waypointMakeLoveWife);
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objKnife.transform, manager.actorPlayer);
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objHandcuffs01.transform, manager.actorPlayer);
			ToolsTasks.GetTriggerFromString(manager.storyCop.timeToEnterHouse.name, manager.actorCopProperties.currentActorContent.globalTriggerList).total = 2;
			ToolsTasks.GetTriggerFromString(manager.storyCop.readyToSearchApartment.name, manager.actorCopProperties.currentActorContent.globalTriggerList).total = 2;
			ToolsTasks.GetTriggerFromString(manager.storyCop.seeSarahUnconscious.name, manager.actorCopProperties.currentActorContent.globalTriggerList).total = 2;
			manager.storyCop.ReactToSarahUnconsciousStory.isStarted = true;
			ToolsTasks.GetTriggerFromString(manager.storyCop.wantsToIntroduceToAaron.name, manager.actorCopProperties.currentActorContent.globalTriggerList).total = 2;
			ToolsActors.SnapActorToObjectPivot(manager.actorCop, manager.apartmentManager.switchBedroom);
			manager.actorCopInteractions.ClearActionQueue();
			manager.apartmentManager.switchBedroom.switchProperties.switchOnTotal = 1;
			PlayerAction playerAction = new PlayerAction(ActionID.IsElectrocutedAction, PlayerActionParameter.On, manager.apartmentManager.switchBedroom.transform);
			manager.actorCopInteractions.activeAction = playerAction;
			manager.actorCopInteractions.activeAction.isActive = true;
			manager.actorCopInteractions.IsElectrocutedAction();
			break;
		}
		case StoryBeat.SarahKnowsSheIsInnocent:
			manager.knowledgeInteractions.GetKnowledge(manager.storyCop.isCompassionate);
			GiveWifeInnocentKnowledge();
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objPocketWatch.transform, manager.actorWife);
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objPaperClipping.transform, manager.actorWife);
			break;
		case StoryBeat.WifeConfessInnocence:
			UnlockBathroomDoor();
			GiveWifeInnocentKnowledge();
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objPaperClipping.transform, manager.actorWife);
			manager.knowledgeInteractions.GetKnowledge(manager.storyCop.isCompassionate);
			if (Story_World.worldTime < 270f)
			{
				Story_World.worldTime = 270f;
			}
			break;
		case StoryBeat.PrepareAaronConfess:
			UnlockBathroomDoor();
			manager.apartmentManager.doorFront.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
			manager.knowledgeInteractions.GetKnowledge(manager.storyCop.isCompassionate);
			GiveWifeInnocentKnowledge();
			manager.knowledgeInteractions.GetKnowledge(manager.storyWife.knowsYouKilledAbraham);
			manager.knowledgeInteractions.GetKnowledge(manager.storyWife.aaronConfessedToWife);
			manager.knowledgeInteractions.GetKnowledge(manager.storyWife.heardAboutCop);
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objPocketWatch.transform, manager.actorWife);
			ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objPaperClipping.transform, manager.actorWife);
			ToolsActors.SnapActorToObjectPivot(manager.actorWife, manager.apartmentManager.objCouch);
			manager.taskManager.UpdateStory(manager.actorWifeProperties.currentActorContent, manager.storyWife.WaitForCopArrivalStory.title, UpdateStoryType.StoryTrigger);
			if (Story_World.worldTime < 270f)
			{
				Story_World.worldTime = 270f;
			}
			break;
		case StoryBeat.RedeemAllApologize:
			UnlockBathroomDoor();
			PrepareRedeemAllEnd();
			manager.taskManager.UpdateTask(manager.actorCopProperties.currentActorContent, ToolsTasks.GetTaskFromString("ApologizeBoth_StartLeaveHouse", manager.actorCopProperties.currentActorContent.taskList));
			break;
		case StoryBeat.RedeemAllFinalDialog:
			UnlockBathroomDoor();
			PrepareRedeemAllEnd();
			manager.storyPlayer.startFinalDialogWithCop.state = true;
			break;
		case StoryBeat.CopCarArrival:
			manager.storyWorld.timingPoliceArrival.state = true;
			break;
		case StoryBeat.CopCarDeparture:
			manager.storyWorld.setPoliceDeparture.state = true;
			break;
		case StoryBeat.GetInsideApartment:
			manager.apartmentAloneManager.doorFront.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
			manager.storyPlayer.FirstDayAloneInsideWorldSetup();
			manager.storyPlayer.ElevatorAloneStartStory.isStarted = true;
			manager.storyPlayer.FirstDayAloneStory.isStarted = true;
			manager.storyPlayer.FirstDayInsideAloneStory.isStarted = true;
			ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentAloneManager.waypointHouseEntry);
			break;
		case StoryBeat.StartSuffocateOffice:
			ToolsActors.SnapActorToTransform(manager.actorFather, manager.officeManager.objChairAaron.sitProperties.forceSitTrigger);
			ToolsActions.AddAction(manager.actorFatherProperties.currentActorContent, ActionID.SuffocateOfficeAction, manager.actorPlayer);
			break;
		case StoryBeat.StartNewGame:
			manager.worldInteractions.ForceStartNewGame();
			break;
		default:
			if (selectedBeat == StoryBeat.GetAllPlayerKnowledge)
			{
				foreach (ActorKnowledge item in manager.actorPlayerProperties.currentActorContent.actorKnowledgeList)
				{
					manager.knowledgeInteractions.GetKnowledge(item);
				}
			}
			else if (selectedBeat == StoryBeat.SetAllInvisible)
			{
				bool state = !manager.actorPlayerProperties.isInvisible.state;
				foreach (Transform allActiveSceneActor in manager.allActiveSceneActors)
				{
					Player_Properties component = allActiveSceneActor.GetComponent<Player_Properties>();
					component.SetActorIsInvisible(state);
					component.currentActorContent.isActive = !state;
				}
			}
			else if (selectedBeat == StoryBeat.ResetAchievements && Manager.activePlatform == ActivePlatform.Windows)
			{
				SteamUserStats.ResetAllStats(true);
			}
			break;
		}
		storyBeatActive = false;
	}
}
