/*
 * Runs the apartment scene: it holds scene references to lights, switches, props, doors, waypoints
 * and cameras, and puts them into their starting state when SetApartmentInitialState is called.
 * That call resets objects, then actors, then builds the tutorial prompts, resets the floor
 * references, builds the per-room hide lists and picks painting variants from story flags. After
 * that, Update runs each frame in the apartment scene to clear the bathroom lock reference, mirror
 * the polaroid flag and cycle the red light. Camera changes go through SetHideForCameraState,
 * which enables only the current room's objects and raises CameraStateChanged. Tutorial prompts
 * are TutorialText records that choose their line per input device and fade in and out through
 * coroutines started here.
 */
using System;
using UnityEngine;
using Rewired;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Apartment_Manager : MonoBehaviour {


	/// <summary>
	/// Found by tag in Awake; every other method depends on it, so nothing here can run before
	/// Awake.
	/// </summary>
	private Manager manager;

	[Header("SKYBOXES")]
	public Material skyboxDefault;
	public Material skyboxThunder;

	[Header("LIGHTS")]
	public Light lightBathroom;
	public Light lightBedroom;
	public Light lightLivingRoom;
	/// <summary>
	/// Filled in the inspector; nothing in this class reads it.
	/// </summary>
	public List<Light> lightThunderList;

	[Header("RAIN OBJECTS")]
	public Material rainShader;

	/// <summary>
	/// Appended to in Awake with the three switch fields below, so at runtime it holds them after
	/// any entries set in the inspector.
	/// </summary>
	public List<Obj_Properties_Class> apartmentLightSwitches = new List<Obj_Properties_Class>();
	[Header("LIGHT SWITCHES")]
	public Obj_Properties_Class switchBathroom;
	public Obj_Properties_Class switchBedroom;
	public ParticleSystem switchBedroomSparks;
	public Light switchBedroomSparksLight;
	public Obj_Properties_Class switchLivingRoom;

	[Header("PAINTINGS")]
	public Obj_Properties_Class paintingPoster;
	public Obj_Properties_Class paintingEgg;
	public Obj_Properties_Class paintingLandscape;

	[Header("Dinner Items")]
	public List<Obj_Properties_Class> dinnerItemsList = new List<Obj_Properties_Class>();
	public Obj_Properties_Class objBowlSarah;
	public Obj_Properties_Class objBowlAaron;
	public Obj_Properties_Class objSpoonSarah;
	public Obj_Properties_Class objSpoonAaron;
	public Obj_Properties_Class objMugSarah;
	public Obj_Properties_Class objMugAaron;
	public Obj_Properties_Class objKnife;
	public Obj_Properties_Class objRadio;




	[Header("Static Objects")]
	public Obj_Properties_Class objFridge;
	public Obj_Properties_Class objKitchenTable;
	public Obj_Properties_Class ObjCounterOven;
	public Obj_Properties_Class objKitchenSink;
	public Obj_Properties_Class objCoffeeTable;
	public Obj_Properties_Class objChairSarah;
	public Obj_Properties_Class objChairAaron;
	public Obj_Properties_Class objClothesCloset;
	public Obj_Properties_Pointer objClothesCloset_Pointer;
	public Obj_Properties_Class objSpecialPlant;
	public GameObject objSpecialPlantMirror;

	[Header("Dynamic Objects")]
	public Transform actorLockedInBathroom;


	[Header("BEDROOM")]
	public Obj_Properties_Class objBed;
	public Obj_Properties_Class objChairBedroom;
	public Obj_Properties_Class objDrawer;
	public Obj_Properties_Class objDrawerDropSurface;
	public Obj_Properties_Class objFlowerVase;

	[Header("BATHROOM")]
	public Obj_Properties_Class objBathroomSink;
	public Obj_Properties_Class objCabinet;

	[Header("LIVING ROOM")]
	public Obj_Properties_Class objCouch;
	public Obj_Properties_Class objWindowKitchen;

	[Header("DOORS")]
	public Obj_Properties_Class doorFront;
	public Obj_Properties_Class doorBathroom;
	public Obj_Properties_Class doorBedroom;
	public Obj_Properties_Class doorCloset;
	public Obj_Properties_Class doorElevator;
	public Obj_Properties_Class doorNeighborLeft;
	public Obj_Properties_Class doorNeighborRight;

	[Header("OBJECTS")]
	public Obj_Properties_Class objKeyBox;
	public Obj_Properties_Class objHouseKeys;
	public Obj_Properties_Class objHouseKeysSarah;
	public Obj_Properties_Class objPocketWatch;
	public Obj_Properties_Class objPaperClipping;
	public Obj_Properties_Class objPresent;
	public Obj_Properties_Class objSleepingPills;
	public Obj_Properties_Class objBookWife;
	public Obj_Properties_Class objPlantVase;
	public Obj_Properties_Class objHandcuffs01;
	public Obj_Properties_Class objHandcuffs02;
	public Obj_Properties_Class objKnifeCop;
	public Obj_Properties_Class objPhoneCop;
	public Obj_Properties_Class objPhoneWife;
	public Obj_Properties_Class objVent_Bathroom;
	public Obj_Properties_Class objVent_Entry;
	public Obj_Properties_Class objVent_Bedroom;
	public Obj_Properties_Class objRevolver;
	public Obj_CopCarManager copCarManager;
	public List<Obj_CarManager> allTrafficCars = new List<Obj_CarManager>();

	public Obj_Properties_Class objFakeCandle01;
	public Obj_Properties_Class objFakeCandle02;
	public List<Obj_Properties_Class> allFakeCandles = new List<Obj_Properties_Class>();

	[Header("WORLD TRIGGERS")]
	public Transform waypointBathroom;
	public Transform waypointBathroomExit;
	public Transform waypointBathroomDoor_Out_Rotated;
	public Transform waypointBedroom;
	public Transform waypointBedroomEnd;
	public Transform waypointBedroomDoor_Out_Rotated;
	public Transform waypointKitchen;
	public Transform waypointLivingRoom;
	public Transform waypointMezzanine;
	public Transform waypointCloset;
	public Transform waypointSwitchLivingRoom;
	public Transform waypointLookAtSinkArea;
	public Transform waypointElevatorStartCop;
	public Transform waypointElevatorStart;
	public Transform waypointElevatorOutside;
	public Transform waypointElevatorOutside_Rotated;
	public Transform waypointFrontDoor;
	public Transform waypointFrontDoor_Out_Rotated;
	public Transform waypointHouseEntry;
	public Transform waypointPlayerStart;
	public Transform waypointCopStart;
	public Transform waypointWifeStart;
	public Transform waypointWifeDanceStart;
	public Transform waypointPlayerDanceStart;
	public Transform waypointPhonecall;
	public Transform waypointReactCopOutside;
	public Transform waypointFindHeIsTheKillerStanding_Player;
	public Transform waypointFindHeIsTheKillerStanding_Cop;
	public Transform waypointFindHeIsTheKillerStanding_Wife;
	public Transform waypointMakeLoveWife;
	public Transform waypointMakeLovePlayer;

	[Header("FLOOR REFS")]
	public Floor_Reference_Manager floorReferenceManager;

	[Header("HOTSPOTS")]
	public Transform hotspotEntry;
	public Transform hotspotCloset;
	public Transform hotspotOutside;
	public Transform hotspotBedroom;
	public Transform hotspotBathroom;

	[Header("CAMERAS")]
	public Camera cameraCloset;
	public Camera cameraElevator;

	[Header("Hide Object Lists")]
	public List<UnityEngine.Object> objectListBathroom = new List<UnityEngine.Object>();
	public List<UnityEngine.Object> objectListBedroom = new List<UnityEngine.Object>();
	public List<UnityEngine.Object> objectListCloset = new List<UnityEngine.Object>();
	public List<UnityEngine.Object> objectListKitchen = new List<UnityEngine.Object>();
	public List<UnityEngine.Object> objectListOutside = new List<UnityEngine.Object>();
	public List<UnityEngine.Object> objectListBedroomFlower = new List<UnityEngine.Object>();
	public List<UnityEngine.Object> objectListAll = new List<UnityEngine.Object>();

	[Header("BLOCKERS")]
	public Transform blockerCorridor;
	public Transform blockerApartment;


	//TUTORIAL
	[Header("TUTORIAL")]
	public Canvas canvasTutorial;

	/// <summary>
	/// tutorialText02a and tutorialText03 are replaced in InitializeTutorialText by the inventory
	/// manager's objects, so inspector values for those two are overwritten.
	/// </summary>
	public GameObject tutorialText01;
	public GameObject tutorialText02;
	public GameObject tutorialText02a;
	public GameObject tutorialText03;
	public GameObject tutorialText03a;
	public GameObject tutorialText04;
	public GameObject tutorialText05;
	/// <summary>
	/// Fade duration: each frame alpha moves by deltaTime / 0.3, so a full fade from 0 to 1 takes
	/// about 0.3 seconds of unscaled frame time.
	/// </summary>
	float tutorialTextFadeSpeed = 0.3f;

	/// <summary>
	/// Filled only by BuildTutorialText, in the order InitializeTutorialText creates the seven
	/// prompts; the bulk update methods walk this list.
	/// </summary>
	public List<TutorialText> allTutorials = new List<TutorialText>();
	public TutorialText Tutorial_PressToMove_01;
	public TutorialText Tutorial_UseInteractiveObject_02;
	public TutorialText Tutorial_OpenYourInventory_02a;
	public TutorialText Tutorial_UseInventoryItem_03;
	public TutorialText Tutorial_ExitObserveObject_03a;
	public TutorialText Tutorial_CombineItems_04;
	public TutorialText Tutorial_ReviewControls_05;

	/// <summary>
	/// The prompt ManageTutorialDisplayUpdate chose this call; compared with
	/// currentlyDisplayedTutorial to decide whether any fade has to start.
	/// </summary>
	public TutorialText tutorialToDisplay;
	public TutorialText currentlyDisplayedTutorial;

	[Serializable]
	public class TutorialText {
		public GameObject parentObject;
		public TextLineID selectedLine;
		public TextLineID targetLineId;
		/// <summary>
		/// Read by the prompt selection chain and by UpdateIcons; nothing in this file sets it to
		/// true.
		/// </summary>
		public bool isCompleted;
		/// <summary>
		/// Kept in 0..1 by the fade coroutines, which clamp it at the end; SetSelectedTutorialText
		/// compares it for exact 0 or 1.
		/// </summary>
		public float alpha;

		public TMPro.TextMeshProUGUI textComponent;
		public UnityEngine.UI.Image actionIcon;
		public bool usesActionIcon;

		public TMPro.TextMeshProUGUI textController;
		public UnityEngine.UI.Image dPadIcon;
		public UnityEngine.UI.Image leftShoulderIcon;
		public UnityEngine.UI.Image rightShoulderIcon;

		/// <summary>
		/// Captured once in the constructor; every language change recomputes the size from these
		/// instead of from the current size, so multipliers never compound.
		/// </summary>
		TMPro.TMP_FontAsset originalFont;
		float originalFontSize;


		Manager manager;

		/// <summary>
		/// The running fade, kept so a new fade can stop it before starting, which stops two
		/// coroutines writing alpha at once.
		/// </summary>
		public IEnumerator currentActiveFade;

		public TutorialText() {
		}

		/// <summary>
		/// Finds the "Text" child, hides it with alpha 0, and stores the authored font size minus
		/// 15 as the base size; for example an authored size of 50 gives a base of 35. UpdateIcons
		/// runs before UpdateText so the controller text field exists when SetTutorialTextLanguage
		/// checks it.
		/// </summary>
		public TutorialText(GameObject parentGameObject, TextLineID targetLine, Manager m) {
			parentObject = parentGameObject;
			selectedLine = targetLine;
			targetLineId = targetLine;
			usesActionIcon = false;
			textComponent = parentGameObject.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
			textComponent.color = new Color(textComponent.color.r, textComponent.color.g, textComponent.color.b, 0.0F);
			manager = m;
			originalFont = textComponent.font;
			originalFontSize = textComponent.fontSize - 15;

			//SET ICONS AND VARIABLES THAT DON'T CHANGE ACCORDING TO INPUT DEVICE
			if (targetLine == TextLineID.tutorialLine01 || targetLine == TextLineID.tutorialLine02 || targetLine == TextLineID.tutorialLine03 || targetLine == TextLineID.tutorialLine03a || targetLine == TextLineID.tutorialLine04) {
				usesActionIcon = true;
				actionIcon = parentGameObject.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>();
				actionIcon.color = new Color(actionIcon.color.r, actionIcon.color.g, actionIcon.color.b, 0.0F);
			}

			UpdateIcons();
			UpdateText();
			alpha = 0.0F;
		}


		/// <summary>
		/// Only the 02a prompt has the extra controller text and shoulder/d-pad icons; it looks
		/// them up by child path on every call. On a gamepad they are shown until the prompt is
		/// completed; on other devices they are hidden.
		/// </summary>
		public void UpdateIcons () {
			//SET ICONS ONLY FOR CONTROLLER TUTORIAL STEP
			if (targetLineId == TextLineID.tutorialLine02a) {
				textController = parentObject.transform.Find("Text_Controller").GetComponent<TMPro.TextMeshProUGUI>();
				dPadIcon = parentObject.transform.Find("Icons/Dpad").GetComponent<UnityEngine.UI.Image>();
				leftShoulderIcon = parentObject.transform.Find("Icons/ShoulderLeft").GetComponent<UnityEngine.UI.Image>();
				rightShoulderIcon = parentObject.transform.Find("Icons/ShoulderRight").GetComponent<UnityEngine.UI.Image>();

				if (Input_Manager.currentControllerType == Input_Manager.ControllerType.XboxOne || Input_Manager.currentControllerType == Input_Manager.ControllerType.Playstation || Input_Manager.currentControllerType == Input_Manager.ControllerType.Switch) {
					bool state = !isCompleted;
					textController.gameObject.SetActive(state);
					dPadIcon.gameObject.SetActive(state);
					leftShoulderIcon.gameObject.SetActive(state);
					rightShoulderIcon.gameObject.SetActive(state);
				} else {
					textController.gameObject.SetActive(false);
					dPadIcon.gameObject.SetActive(false);
					leftShoulderIcon.gameObject.SetActive(false);
					rightShoulderIcon.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Picks the gamepad line or, on iOS, the touch line for prompts 02 to 04; 01 and 05 keep
		/// their own line. The final else calls GetTextLineIDPerPlatform, which for keyboard/mouse
		/// outside iOS returns targetLineId unchanged. Ends by refreshing the on-screen text.
		/// </summary>
		public void UpdateText () {
			// Gamepad here means XboxOne, Playstation or Switch; the Unknown controller type falls
			// through to the iOS check and then to the keyboard branch.
			if (Input_Manager.currentControllerType == Input_Manager.ControllerType.XboxOne || Input_Manager.currentControllerType == Input_Manager.ControllerType.Playstation || Input_Manager.currentControllerType == Input_Manager.ControllerType.Switch) {
				if(targetLineId == TextLineID.tutorialLine02) {
					selectedLine = TextLineID.tutorialLine02_Controller;
				} else if(targetLineId == TextLineID.tutorialLine02a) {
					selectedLine = TextLineID.tutorialLine02a_Controller;
				} else if(targetLineId == TextLineID.tutorialLine03) {
					selectedLine = TextLineID.tutorialLine03_Controller;
				} else if(targetLineId == TextLineID.tutorialLine03a) {
					selectedLine = TextLineID.tutorialLine03a_Controller;
				} else if(targetLineId == TextLineID.tutorialLine04) {
					// Prompt 04 maps to the 04B controller line, not a plain 04 one.
					selectedLine = TextLineID.tutorialLine04B_Controller;
				}
			} else if (Manager.activePlatform == ActivePlatform.iOS) {
				//OVERRIDE FOR TOUCH SCREEN
				if(targetLineId == TextLineID.tutorialLine02) {
					selectedLine = TextLineID.tutorialLine02_TouchInput;
				} else if(targetLineId == TextLineID.tutorialLine02a) {
					selectedLine = TextLineID.tutorialLine02a_TouchInput;
				} else if(targetLineId == TextLineID.tutorialLine03) {
					selectedLine = TextLineID.tutorialLine03_TouchInput;
				} else if(targetLineId == TextLineID.tutorialLine03a) {
					selectedLine = TextLineID.tutorialLine03a_TouchInput;
				} else if(targetLineId == TextLineID.tutorialLine04) {
					selectedLine = TextLineID.tutorialLine04_TouchInput;
				}
			} else {
				//MAINTAIN ORIGINAL TEXT FOR KBD/MOUSE
				selectedLine = GetTextLineIDPerPlatform(targetLineId);
			}
			
			SetTutorialTextLanguage();
		}

		/// <summary>
		/// Pure mapping with the same device rules as UpdateText; any line it has no mapping for is
		/// returned as passed in, for example tutorialLine05 on a gamepad.
		/// </summary>
		public TextLineID GetTextLineIDPerPlatform (TextLineID parentLine) {
			TextLineID newLine = parentLine;
			if (Input_Manager.currentControllerType == Input_Manager.ControllerType.XboxOne || Input_Manager.currentControllerType == Input_Manager.ControllerType.Playstation || Input_Manager.currentControllerType == Input_Manager.ControllerType.Switch) {
				if(parentLine == TextLineID.tutorialLine02) {
					newLine = TextLineID.tutorialLine02_Controller;
				} else if(parentLine == TextLineID.tutorialLine02a) {
					newLine = TextLineID.tutorialLine02a_Controller;
				} else if(parentLine == TextLineID.tutorialLine03) {
					newLine = TextLineID.tutorialLine03_Controller;
				} else if(parentLine == TextLineID.tutorialLine03a) {
					newLine = TextLineID.tutorialLine03a_Controller;
				} else if(parentLine == TextLineID.tutorialLine04) {
					newLine = TextLineID.tutorialLine04B_Controller;
				}
			} else if (Manager.activePlatform == ActivePlatform.iOS) {
				//OVERRIDE FOR TOUCH SCREEN
				if(parentLine == TextLineID.tutorialLine02) {
					newLine = TextLineID.tutorialLine02_TouchInput;
				} else if(parentLine == TextLineID.tutorialLine02a) {
					newLine = TextLineID.tutorialLine02a_TouchInput;
				} else if(parentLine == TextLineID.tutorialLine03) {
					newLine = TextLineID.tutorialLine03_TouchInput;
				} else if(parentLine == TextLineID.tutorialLine03a) {
					newLine = TextLineID.tutorialLine03a_TouchInput;
				} else if(parentLine == TextLineID.tutorialLine04) {
					newLine = TextLineID.tutorialLine04_TouchInput;
				}
			}
			return newLine;
		}

		/// <summary>
		/// Loads the selected line in the active language and upper-cases it. For non-Latin
		/// languages the base size is scaled by the manager's multiplier; the size is written only
		/// when it differs. The controller line is filled only while its object is active, which
		/// UpdateIcons decides.
		/// </summary>
		public void SetTutorialTextLanguage () {
			float adjustedFontSize = originalFontSize;
			if(ToolsDialog.IsUsingNonLatinLanguage()) {
				adjustedFontSize = originalFontSize * manager.GetFontMultiplier();
			}

			textComponent.text = ToolsDialog.GetTextLineFromID(selectedLine, true).GetActiveLanguageLineFromGamePrefs().ToUpper();
			if(textComponent.fontSize != adjustedFontSize) {
				textComponent.fontSize = adjustedFontSize;
			}

			if(textController != null && textController.gameObject.activeSelf == true) {
				textController.text = ToolsDialog.GetTextLineFromID(TextLineID.tutorialLine02a_ExtraController, true).GetActiveLanguageLineFromGamePrefs().ToUpper();
				if (textController.fontSize != adjustedFontSize) {
					textController.fontSize = adjustedFontSize;
				}
			}
		}

		/// <summary>
		/// Applies the current alpha to the text and, where present, the action icon. The
		/// controller extras are faded only while their object is active, and at alpha 0 their
		/// components are disabled instead of being set transparent.
		/// </summary>
		public void FadeTextToAlpha() {
			FadeColorToAlpha(textComponent);
			if (actionIcon != null) {
				FadeColorToAlpha(actionIcon);
			}
			if (textController != null && textController.gameObject.activeSelf == true) {
				if (alpha > 0.0F) {
					FadeColorToAlpha(dPadIcon);
					FadeColorToAlpha(leftShoulderIcon);
					FadeColorToAlpha(rightShoulderIcon);
					FadeColorToAlpha(textController);
				} else {
					dPadIcon.enabled = false;
					leftShoulderIcon.enabled = false;
					rightShoulderIcon.enabled = false;
					textController.enabled = false;
				}
			}
		}

		void FadeColorToAlpha(UnityEngine.UI.Text selectedText) {
			selectedText.color = new Color(selectedText.color.r, selectedText.color.g, selectedText.color.b, alpha);
		}

		void FadeColorToAlpha(UnityEngine.UI.Image selectedImage) {
			selectedImage.color = new Color(selectedImage.color.r, selectedImage.color.g, selectedImage.color.b, alpha);
		}

		void FadeColorToAlpha(TMPro.TextMeshProUGUI selectedText) {
			selectedText.color = new Color(selectedText.color.r, selectedText.color.g, selectedText.color.b, alpha);
		}
	}


	//MISC
	[Header("MISC")]
	public static bool redLightState;
	public static bool copsArrivalState;
	/// <summary>
	/// Starts at 0, so the first RedLightManager call flips the light on at once.
	/// </summary>
	float redLightStateTimer;
	public List<Transform> shadowPlaneCollisionTargets;

	/// <summary>
	/// Read by ManageTutorialDisplayUpdate to choose prompts 02, 04 and 05; this class never sets
	/// them.
	/// </summary>
	public bool tutorial_pickedUpKeys, tutorial_cameraInExteriorHallCenter, tutorial_cameraInOutsideCenter;

	public GameObject obiCollisionParent;
	public bool lightInBathroomVent;
	public RainState currentRainState;

	public List<GameObject> corridorLights = new List<GameObject>();



	/// <summary>
	/// Raised after the hide lists are applied, with the resolved location and the camera that
	/// caused it.
	/// </summary>
	public event Action<Manager.currentLocation, Camera> CameraStateChanged;
	public event Action<Obj_Properties_Class> LightSwitchStateChanged;


	/// <summary>
	/// Multiplier on the _Scale values in SetRainState; at 1 the Medium scale is 6 and High is 11.
	/// </summary>
	private float rainShaderScale = 1f;



	/// <summary>
	/// Hands the shadow plane targets to the manager and subscribes to controller changes;
	/// OnDestroy removes the subscription. The two LogError checks only report missing inspector
	/// setup and do not stop execution.
	/// </summary>
	public void Awake() {
		manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
		manager.currentShadowPlaneCollisionTargets = shadowPlaneCollisionTargets;
		manager.inputManager.ControllerTypeChanged += OnControllerTypeChanged;

		redLightState = false;
		copsArrivalState = false;

		dinnerItemsList.Add(objBowlSarah);
		dinnerItemsList.Add(objBowlAaron);
		dinnerItemsList.Add(objSpoonSarah);
		dinnerItemsList.Add(objSpoonAaron);
		dinnerItemsList.Add(objMugSarah);
		dinnerItemsList.Add(objMugAaron);

		apartmentLightSwitches.Add(switchBathroom);
		apartmentLightSwitches.Add(switchBedroom);
		apartmentLightSwitches.Add(switchLivingRoom);

		if(allTrafficCars.Count == 0) {
			Debug.LogError("allTrafficCars has not been defined!");
		}

		// Fails when the floor manager is missing, has no floor references, or has no electrocuted
		// floor reference.
		if (floorReferenceManager == null || (floorReferenceManager != null && (floorReferenceManager.allAvailableFloorReferences.Count == 0 || floorReferenceManager.electrocutedFloorReference == null))) {
			Debug.LogError("floorReferenceManager is NOT correctly setup!");
		}
	}

	private void OnDestroy() {
		manager.inputManager.ControllerTypeChanged -= OnControllerTypeChanged;
	}

	/// <summary>
	/// Text is updated first so selectedLine already holds the new device's line when
	/// UpdateAllTutorialIcons tests it for the 02a controller variant.
	/// </summary>
	void OnControllerTypeChanged(Input_Manager.ControllerType controllerType) {
		UpdateAllTutorialText();
		UpdateAllTutorialIcons();
	}

	void UpdateAllTutorialText() {
		foreach (TutorialText tut in allTutorials) {
			tut.UpdateText();
		}
	}

	/// <summary>
	/// Only acts in the Apartment scene type. The polaroid story flag is recomputed each frame,
	/// true exactly while the paper clipping's parent container is the player actor.
	/// </summary>
	public void Update () {
		if(ToolsScenes.activeSceneType == SceneType.Apartment) {
			if(actorLockedInBathroom != null && actorLockedInBathroom.GetComponent<Player_Properties>().currentHotspot.location != Manager.currentLocation.Bathroom) {
				actorLockedInBathroom = null;
			}

			if (objPaperClipping.pickUpProperties.objParentContainer != null && objPaperClipping.pickUpProperties.objParentContainer == manager.actorPlayer) {
				manager.storyPlayer.playerHasPolaroid.state = true;
			} else {
				manager.storyPlayer.playerHasPolaroid.state = false;
			}

			RedLightManager();
		}
	}

	//TUTORIAL
	public void UpdateAllTutorialLinesLanguages () {
		foreach (TutorialText tut in allTutorials) {
			tut.SetTutorialTextLanguage();
		}
	}

	/// <summary>
	/// For each prompt: UpdateIcons toggles the controller extras, then the action and d-pad
	/// sprites are chosen for the device, then the text is refreshed, which fills the controller
	/// line only if UpdateIcons left it active.
	/// </summary>
	public void UpdateAllTutorialIcons () {
		foreach (TutorialText tut in allTutorials) {
			tut.UpdateIcons();
			// The controller-type branches below run after this and replace the sprite when they
			// match.
			if (Manager.activePlatform == ActivePlatform.iOS && tut.usesActionIcon) {
				tut.actionIcon.sprite = manager.actionButton_Ipad;
			}
			if (Input_Manager.currentControllerType == Input_Manager.ControllerType.MouseKeyboard) {
				if (tut.usesActionIcon) {
					tut.actionIcon.sprite = manager.actionButton_default;
				}
			} else if (Input_Manager.currentControllerType == Input_Manager.ControllerType.XboxOne || Input_Manager.currentControllerType == Input_Manager.ControllerType.Unknown) {
				if (tut.usesActionIcon) {
					tut.actionIcon.sprite = manager.actionButton_Xbox;
				}
				if (tut.selectedLine == TextLineID.tutorialLine02a_Controller) {
					tut.dPadIcon.sprite = manager.dPad_Xbox;
					tut.leftShoulderIcon.sprite = manager.leftShoulder_Xbox;
					tut.rightShoulderIcon.sprite = manager.rightShoulder_Xbox;
				}
			} else if(Input_Manager.currentControllerType == Input_Manager.ControllerType.Playstation) {
				if (tut.usesActionIcon) {
					tut.actionIcon.sprite = manager.actionButton_PS;
				}
				if(tut.selectedLine == TextLineID.tutorialLine02a_Controller) {
					tut.dPadIcon.sprite = manager.dPad_PS;
					tut.leftShoulderIcon.sprite = manager.leftShoulder_PS;
					tut.rightShoulderIcon.sprite = manager.rightShoulder_PS;
				}
			} else if (Input_Manager.currentControllerType == Input_Manager.ControllerType.Switch) {
				if (tut.usesActionIcon) {
					tut.actionIcon.sprite = manager.actionButton_NX;
				}
				if (tut.selectedLine == TextLineID.tutorialLine02a_Controller) {
					tut.dPadIcon.sprite = manager.dPad_NX;
					tut.leftShoulderIcon.sprite = manager.leftShoulder_NX;
					tut.rightShoulderIcon.sprite = manager.rightShoulder_NX;
				}
			}
			//UPDATE LANGUAGE AS WELL
			tut.SetTutorialTextLanguage();
		}
	}

	/// <summary>
	/// Every prompt built here is registered in allTutorials, which is how the bulk update and
	/// fade-out loops reach it.
	/// </summary>
	TutorialText BuildTutorialText (GameObject parentGameObject, TextLineID selectedLine) {
		TutorialText newText = new TutorialText(parentGameObject, selectedLine, manager);
		allTutorials.Add(newText);
		return newText;
	}

	/// <summary>
	/// The 02a and 03 objects come from the inventory manager, so they must be fetched before the
	/// BuildTutorialText calls that use them. The closing UpdateAllTutorialIcons sets sprites and
	/// language for all seven prompts.
	/// </summary>
	void InitializeTutorialText () {
		tutorialText02a = manager.inventoryManager.tutorialText02a;
		tutorialText03 = manager.inventoryManager.tutorialText03;

		Tutorial_PressToMove_01 = BuildTutorialText(tutorialText01, TextLineID.tutorialLine01);
		Tutorial_UseInteractiveObject_02 = BuildTutorialText(tutorialText02, TextLineID.tutorialLine02);
		Tutorial_OpenYourInventory_02a = BuildTutorialText(tutorialText02a, TextLineID.tutorialLine02a);
		Tutorial_UseInventoryItem_03 = BuildTutorialText(tutorialText03, TextLineID.tutorialLine03);
		Tutorial_ExitObserveObject_03a = BuildTutorialText(tutorialText03a, TextLineID.tutorialLine03a);
		Tutorial_CombineItems_04 = BuildTutorialText(tutorialText04, TextLineID.tutorialLine04);
		Tutorial_ReviewControls_05 = BuildTutorialText(tutorialText05, TextLineID.tutorialLine05);

		UpdateAllTutorialIcons();
	}

	/// <summary>
	/// Chooses at most one prompt: the first condition in the chain that holds wins, so earlier
	/// prompts take priority, and a completed prompt falls through to the next. Fades start only
	/// when the choice differs from what is shown; for example, going from prompt 02 to null fades
	/// every prompt out, while going from 02 to 02a fades 02a in and 02 out.
	/// </summary>
	public void ManageTutorialDisplayUpdate () {
		// Prompt 01 appears only with the elevator door open, the player in the Elevator location
		// and the main camera active.
		if(doorElevator.doorProperties.doorState == Obj_Properties_Class.DoorState.Open && manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Elevator && manager.cameraController.currentActiveCam == manager.cameraController.mainCam && Tutorial_PressToMove_01.isCompleted == false) {
			tutorialToDisplay = Tutorial_PressToMove_01;
		} else if(tutorial_cameraInExteriorHallCenter == true && Tutorial_UseInteractiveObject_02.isCompleted == false) {
			tutorialToDisplay = Tutorial_UseInteractiveObject_02;
		} else if(manager.actorPlayerProperties.currentInventory.Contains(objKeyBox) && Tutorial_OpenYourInventory_02a.isCompleted == false) {
			tutorialToDisplay = Tutorial_OpenYourInventory_02a;
		} else if (Tutorial_OpenYourInventory_02a.isCompleted == true && Tutorial_UseInventoryItem_03.isCompleted == false && manager.inventoryManager.currentInventoryState == PlayerInventoryState.Enabled) {
			tutorialToDisplay = Tutorial_UseInventoryItem_03;
		} else if (Tutorial_UseInventoryItem_03.isCompleted == true && manager.actorPlayerInteractions.currentPlayerIdleObject == manager.apartmentManager.objHouseKeys.transform&& manager.cameraController.currentActiveCam == manager.cameraController.secondaryCam && Tutorial_ExitObserveObject_03a.isCompleted == false) {
			tutorialToDisplay = Tutorial_ExitObserveObject_03a;
		} else if (Tutorial_ExitObserveObject_03a.isCompleted == true && tutorial_cameraInOutsideCenter == true && Tutorial_CombineItems_04.isCompleted == false) {
			tutorialToDisplay = Tutorial_CombineItems_04;
		} else if (Tutorial_UseInventoryItem_03.isCompleted == true && Tutorial_ExitObserveObject_03a.isCompleted == true && Tutorial_CombineItems_04.isCompleted == true && tutorial_cameraInOutsideCenter == true && Tutorial_ReviewControls_05.isCompleted == false) {
			tutorialToDisplay = Tutorial_ReviewControls_05;
		} else {
			tutorialToDisplay = null;
		}

		if (tutorialToDisplay != currentlyDisplayedTutorial) {
			if (tutorialToDisplay == null) {
				foreach (TutorialText tut in allTutorials) {
					SetSelectedTutorialText(tut, false);
				}
			} else {
				SetSelectedTutorialText(tutorialToDisplay, true);
				if (currentlyDisplayedTutorial != null) {
					SetSelectedTutorialText(currentlyDisplayedTutorial, false);
				}
			}
			currentlyDisplayedTutorial = tutorialToDisplay;
		}
	}

	/// <summary>
	/// Returns early when the prompt already sits at the requested end alpha. Otherwise it
	/// activates the canvas root and the prompt object so the fade is visible, stops any running
	/// fade for this prompt, and starts the new one.
	/// </summary>
	void SetSelectedTutorialText (TutorialText selectedTutorial, bool state) {
		if ((state == false && selectedTutorial.alpha == 0.0F) || (state == true && selectedTutorial.alpha == 1.0F)) {
			return;
		}

		selectedTutorial.parentObject.transform.root.gameObject.SetActive(true);
		selectedTutorial.parentObject.SetActive(true);

		if(selectedTutorial.currentActiveFade != null) {
			StopCoroutine(selectedTutorial.currentActiveFade);
		}

		if (state == true) {
			selectedTutorial.currentActiveFade = FadeTextToFullAlpha(selectedTutorial);
		} else {
			selectedTutorial.currentActiveFade = FadeTextToZeroAlpha(selectedTutorial);
		}
		StartCoroutine(selectedTutorial.currentActiveFade);
	}

	/// <summary>
	/// At 60 frames per second deltaTime is about 0.0167, so alpha grows by about 0.056 per frame
	/// and passes 1 after 18 frames; the final assignment clamps the overshoot to exactly 1.0.
	/// </summary>
	public IEnumerator FadeTextToFullAlpha(TutorialText selectedTutorial) {
		while (selectedTutorial.alpha < 1.0F) {
			selectedTutorial.alpha += Time.deltaTime / tutorialTextFadeSpeed;
			selectedTutorial.FadeTextToAlpha();
			yield return null;
		} 
		selectedTutorial.alpha = 1.0F;
		selectedTutorial.FadeTextToAlpha();
	}

	/// <summary>
	/// Prompts 02a and 03 skip the gradual fade and drop to alpha 0 in the same frame; all others
	/// step down by deltaTime / 0.3 per frame. The end clamps alpha to exactly 0 so later
	/// early-return checks match.
	/// </summary>
	public IEnumerator FadeTextToZeroAlpha(TutorialText selectedTutorial) {
		if (selectedTutorial != Tutorial_OpenYourInventory_02a && selectedTutorial != Tutorial_UseInventoryItem_03) {
			while (selectedTutorial.alpha > 0.0F) {
				selectedTutorial.alpha -= Time.deltaTime / tutorialTextFadeSpeed;
				selectedTutorial.FadeTextToAlpha();
				yield return null;
			}
		}
		selectedTutorial.alpha = 0.0F;
		selectedTutorial.FadeTextToAlpha();
		selectedTutorial.parentObject.SetActive(true);
	}


	/// <summary>
	/// Alternates the shared red light flag on world time: when the timer runs out while the light
	/// is on, it is set off for 40 units, and when off, it is set on for 15. Starting from false
	/// with timer 0: on for 15, off for 40, then repeat. Once cops arrive the light is held off and
	/// the timer stops.
	/// </summary>
	void RedLightManager () {
		if (copsArrivalState == true) {
			redLightState = false;
			return;
		}
		redLightStateTimer -= World_Interactions.worldDeltaTime;
		if (redLightStateTimer <= 0.0F) {

			if (redLightState == true) {
				redLightStateTimer = 40.0F;
			} else {
				redLightStateTimer = 15.0F;
			}

			redLightState = !redLightState;
		}
	}

	/// <summary>
	/// Looks in the actor's inventory and prefers the first handcuffs over the second; when neither
	/// is held it logs an error naming the actor.
	/// </summary>
	public Transform SelectAvailableHandcuffs(Transform selectedActor) {
		Player_Properties selectedProperties = selectedActor.GetComponent<Player_Properties>();
		Obj_Properties_Class selectedHandcuffs;

		if (selectedProperties.currentInventory.Contains(objHandcuffs01)) {
			selectedHandcuffs = objHandcuffs01;
		} else if (selectedProperties.currentInventory.Contains(objHandcuffs02)) {
			selectedHandcuffs = objHandcuffs02;
		} else {
			selectedHandcuffs = null;
		}

		if (selectedHandcuffs == null) {
			Utilities.LogError("SelectAvailableHandcuffs() for " + selectedActor.name + " didn't find any handcuffs.");
		}

		return selectedHandcuffs.transform;
	}


	/// <summary>
	/// Writes the enum member's name as the description of every window in the manager's list.
	/// </summary>
	public void UpdateWindowDescription(ActorLineID selectedID) {
		foreach (Obj_Properties_Class window in manager.allWindowsList) {
			window.baseDescription.objDescription = selectedID.ToString();
		}
	}



	/// <summary>
	/// Checks the FMOD playback state so the cry starts only when the instance is stopped and
	/// repeated calls do not restart it. The talk action is queued only when the player is outside
	/// the apartment.
	/// </summary>
	public void StartBabyCry () {
		FMOD.Studio.PLAYBACK_STATE selectedPlaybackState;
		manager.GetAudioAmbientInstance(AudioEventInstanceID.NeighbourBaby).audioObjectInstance.eventInstance.getPlaybackState(out selectedPlaybackState);
		if(selectedPlaybackState == FMOD.Studio.PLAYBACK_STATE.STOPPED) {
			manager.SetAudioAmbientInstance(AudioEventInstanceID.NeighbourBaby, true);

			//ONLY PLAY WHEN PLAYER IS OUTSIDE APARTMENT
			if(manager.actorPlayerProperties.isInsideApartment.state == false) {
				ToolsActions.AddAction(manager.actorPlayerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.neighbourBaby);
			}
		}
	}


	/// <summary>
	/// Paused only sets the speed to zero and leaves currentRainState and the other shader values
	/// as they were. None zeroes amount, distortion and speed but leaves _Scale; unmatched states
	/// change nothing after currentRainState is stored.
	/// </summary>
	public void SetRainState(RainState desiredState) {
		if(desiredState == RainState.Paused) {
			rainShader.SetFloat("_RainSpeed", 0.0F);
		} else {
			currentRainState = desiredState;
			switch (desiredState) {
				case RainState.None:
					rainShader.SetFloat("_RainAmount", 0.0F);
					rainShader.SetFloat("_Distortion", 0.0f);
					rainShader.SetFloat("_RainSpeed", 0.0F);
					break;
				case RainState.Medium:
					rainShader.SetFloat("_Scale", 6.0F * rainShaderScale);
					rainShader.SetFloat("_RainAmount", 0.2F);
					rainShader.SetFloat("_Distortion", 1.0F);
					rainShader.SetFloat("_RainSpeed", 0.2F);
					break;
				case RainState.High:
					rainShader.SetFloat("_Scale", 11.0F * rainShaderScale);
					rainShader.SetFloat("_RainAmount", 1.0F);
					rainShader.SetFloat("_Distortion", 0.1F);
					rainShader.SetFloat("_RainSpeed", 0.2F);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Puts props back to their start state: rain off, cars reset, pickups reparented to their
	/// containers, key models set, doors closed except the bedroom door, bathroom locked, front
	/// door unlocked, and only the bathroom switch on. The save flag then decides between radio
	/// music and placing the key box in the plant vase with the front bolt lock released.
	/// </summary>
	public void SetObjectsInitialState () {

		SetRainState(RainState.None);

		copCarManager.ResetCarArrival();
		objClothesCloset_Pointer.gameObject.SetActive(false);

		//SET INITIAL STATES FOR ALL CARS
		foreach(Obj_CarManager carManager in allTrafficCars) {
			carManager.ResetCarTravel();
		}

		//UPDATE PICKUPS IF THEIR PARENT ITEM IS NOT WITHIN AVAILABLE INTERACTIONS
		objPhoneWife.UpdatePickUpParent(objClothesCloset);
		objFakeCandle01.UpdatePickUpParent(objKitchenTable);
		objFakeCandle02.UpdatePickUpParent(objKitchenTable);
		objSpoonSarah.UpdatePickUpParent(objKitchenTable);
		objSpoonAaron.UpdatePickUpParent(objKitchenTable);
		objMugSarah.UpdatePickUpParent(objCoffeeTable);
		objMugAaron.UpdatePickUpParent(ObjCounterOven);
		objKnife.UpdatePickUpParent(ObjCounterOven);
		objPocketWatch.UpdatePickUpParent(objVent_Bathroom);
		objPaperClipping.UpdatePickUpParent(objFridge);
		objBowlSarah.UpdatePickUpParent(objFridge);
		objBowlAaron.UpdatePickUpParent(objFridge);
		objPresent.UpdatePickUpParent(objDrawer);
		objSleepingPills.UpdatePickUpParent(objCabinet);



		//FORCE KEY SETUPS FOR EACH KEY
		objHouseKeys.keyVariables.SetKeyModel(Obj_Properties_Class.keySetType.SpareEmbossed);
		objHouseKeysSarah.keyVariables.SetKeyModel(Obj_Properties_Class.keySetType.Wife);

		//DOOR SETUP
		doorBathroom.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
		doorFront.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
		doorCloset.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
		doorElevator.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
		doorBedroom.doorProperties.SetDoorState(PlayerActionParameter.Open, manager.sfxInteractions);

		//FORCE LOCKS
		doorBathroom.doorProperties.LockDoor(Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
		doorFront.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);


		//LIGHT SWITCHES
		switchLivingRoom.UpdateSwitchState(false, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
		switchBedroom.UpdateSwitchState(false, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
		switchBathroom.UpdateSwitchState(true, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);

		if(Manager.currentSaveGame.gotInsideApartment == true) {
			objRadio.audioProperties.StartRadioMusic();
		} else {
			objKeyBox.UpdatePickUpParent(objPlantVase);
			doorFront.doorProperties.doorLockObject.boltLockProperties.SetBoltLock(false, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
		}
	}

	/// <summary>
	/// Fills inventories, picks start waypoints, sets the two blockers, then snaps actors and
	/// forces the cop and wife into the main idle. Without debug: a save that reached the apartment
	/// starts the player at the house entry with the elevator doors forced closed and the corridor
	/// blocker on; otherwise the player starts at the elevator with the apartment blocker on.
	/// </summary>
	void SetActorsInitialState () {
		//SET PLAYER INVENTORY
		if (Manager.currentSaveGame.gotInsideApartment == true) {
			ToolsActors.PlaceInActorInventoryImmediately(objHouseKeys.transform, manager.actorPlayer);
			objKeyBox.RemoveObjectFromWorld();
		}

		ToolsActors.PlaceInActorInventoryImmediately(objHouseKeysSarah.transform, manager.actorWife);
		ToolsActors.PlaceInActorInventoryImmediately(objBookWife.transform, manager.actorWife);
		ToolsActors.PlaceInActorInventoryImmediately(objRevolver.transform, manager.actorCop);
		ToolsActors.PlaceInActorInventoryImmediately(objHandcuffs01.transform, manager.actorCop);
		ToolsActors.PlaceInActorInventoryImmediately(objHandcuffs02.transform, manager.actorCop);
		ToolsActors.PlaceInActorInventoryImmediately(objKnifeCop.transform, manager.actorCop);
		ToolsActors.PlaceInActorInventoryImmediately(objPhoneCop.transform, manager.actorCop);

		Transform playerStart = waypointElevatorStart;
		Transform copStart = waypointCopStart;
		Transform wifeStart = waypointWifeStart;

		blockerCorridor.gameObject.SetActive(true);
		blockerApartment.gameObject.SetActive(false);

		// Debug mode overrides the start points and forces the dinner story flag; with
		// debugFromElevator it swaps the blockers to the outside setup.
		if (manager.debugMode == true) {
			//DEBUG POSITIONS
			wifeStart = waypointLivingRoom;
			playerStart = waypointHouseEntry;

			//FORCE OBJECTS
			manager.storyWife.gaveUpDinner.state = true;

			if(manager.debugFromElevator == true) {
				blockerCorridor.gameObject.SetActive(false);
				blockerApartment.gameObject.SetActive(true);
			}
		} else {
			if (Manager.currentSaveGame.gotInsideApartment == true) {
				playerStart = waypointHouseEntry;
				manager.SetElevatorDoors(Obj_Properties_Class.DoorState.ForceClosed);
			} else {
				blockerCorridor.gameObject.SetActive(false);
				blockerApartment.gameObject.SetActive(true);
			}
		}

		//SNAP ACTORS TO POSITIONS
		ToolsActors.SnapActorToTransform(manager.actorPlayer, playerStart, true);
		ToolsActors.SnapActorToTransform(manager.actorCop, copStart, true);
		ToolsActors.SnapActorToTransform(manager.actorWife, wifeStart, true);

		manager.actorCopInteractions.animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.Main_Idle);
		manager.actorWifeInteractions.animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.Main_Idle);
	}

	/// <summary>
	/// The fridge loop is started plainly; the others are passed a location along with two extra
	/// true flags.
	/// </summary>
	public void StartApartmentAmbientAudio () {
		manager.SetAudioAmbientInstance(AudioEventInstanceID.FridgeHumming, true);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_LivingRoom_Window, true, true, Manager.currentLocation.Kitchen);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_LivingRoom_Corridor, true, true, Manager.currentLocation.Kitchen);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Bathroom_Neighbor, true, true, Manager.currentLocation.Bathroom);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Bathroom_Pipes, true, true, Manager.currentLocation.Bathroom);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Bathroom_Window, true, true, Manager.currentLocation.Bathroom);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Bedroom_Window, true, true, Manager.currentLocation.Bedroom);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Bedroom_Neighbor_Left, true, true, Manager.currentLocation.Bedroom);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Bedroom_Neighbor_Bottom, true, true, Manager.currentLocation.Bedroom);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Closet_Wall_Left, true, true, Manager.currentLocation.Closet);
	}

	/// <summary>
	/// Turning the closet view off returns to the main camera only if the closet camera is still
	/// the active secondary camera, so another camera selected since is left alone.
	/// </summary>
	public void SetClosetCameraState (bool state) {
		if (state == true) {
		
			manager.cameraController.EnableSelectedCam(cameraCloset);
		
		} else {
			if (manager.cameraController.activeSecondaryCamRef == cameraCloset) {
				manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
			}
		}
	}

	/// <summary>
	/// Clearing first keeps repeated calls from piling up duplicates. Lists from this object's
	/// HideForCameraManager are merged with those of the GameObject found by the name
	/// "HideForCameraManager", if any; objectListAll is built only after both merges, and the main
	/// camera state is applied at the end.
	/// </summary>
	void GenerateApartmentHideForCameraLists () {
		objectListBathroom.Clear();
		objectListBedroom.Clear();
		objectListCloset.Clear();
		objectListKitchen.Clear();
		objectListOutside.Clear();
		objectListBedroomFlower.Clear();
		objectListAll.Clear();

		HideForCameraManager cameraSetup = GetComponent<HideForCameraManager>();
		AddListFromCameraList(cameraSetup);

		//factor in an additional HideForCameraManager from the loaded scenes
		GameObject elevatorOutsideHideManagerGameObject = GameObject.Find("HideForCameraManager");

		if(elevatorOutsideHideManagerGameObject != null) {
			HideForCameraManager cameraSetup_AdditionalSetup = elevatorOutsideHideManagerGameObject.GetComponent<HideForCameraManager>();
			AddListFromCameraList(cameraSetup_AdditionalSetup);
		}

		objectListAll.AddRange(objectListBathroom);
		objectListAll.AddRange(objectListBedroom);
		objectListAll.AddRange(objectListCloset);
		objectListAll.AddRange(objectListKitchen);
		objectListAll.AddRange(objectListOutside);
		objectListAll.AddRange(objectListBedroomFlower);

		SetHideForCameraState(manager.cameraController.mainCam);
	}

	void AddListFromCameraList(HideForCameraManager selectedManager) {
		objectListBathroom.AddRange(selectedManager.objectListBathroom);
		objectListBedroom.AddRange(selectedManager.objectListBedroom);
		objectListCloset.AddRange(selectedManager.objectListCloset);
		objectListKitchen.AddRange(selectedManager.objectListKitchen);
		objectListOutside.AddRange(selectedManager.objectListOutside);
		objectListBedroomFlower.AddRange(selectedManager.objectListBedroomFlower);
	}

	/// <summary>
	/// The room comes from a RoomAssociation component on the camera if it has one, otherwise from
	/// the hotspot at the camera's position. The hide lists are applied before the event is raised,
	/// so listeners see the final visibility.
	/// </summary>
	public void SetHideForCameraState (Camera selectedCamera) {
		Manager.currentLocation selectedLocation;

		//UPDATE FOR HIDING OBJECTS ONLY PER ROOM
		RoomAssociation cameraRoomAssociation = selectedCamera.GetComponent<RoomAssociation>();
		if (cameraRoomAssociation != null) {
			selectedLocation = cameraRoomAssociation.cameraLocation;
		} else {
			selectedLocation = ToolsObject.GetSelectedPosHotspot(selectedCamera.transform.position).location;
		}
		SetHideForCameraState(selectedLocation);
		CameraStateChanged?.Invoke(selectedLocation, selectedCamera);
	}

	/// <summary>
	/// For the six room locations everything in objectListAll is switched off first and then the
	/// room's own list switched on, so an object listed in several rooms stays visible when any of
	/// them is current. For example, a Bathroom camera leaves only objectListBathroom enabled. Any
	/// other location enables everything.
	/// </summary>
	public void SetHideForCameraState(Manager.currentLocation selectedCameraLocation) {
		if (selectedCameraLocation == Manager.currentLocation.Bathroom || selectedCameraLocation == Manager.currentLocation.Bedroom || selectedCameraLocation == Manager.currentLocation.Closet || selectedCameraLocation == Manager.currentLocation.Kitchen || selectedCameraLocation == Manager.currentLocation.Exterior || selectedCameraLocation == Manager.currentLocation.BedroomFlower) {
			SetRendererListState(objectListAll, false);
			List<UnityEngine.Object> selectedList = null;

			if (selectedCameraLocation == Manager.currentLocation.Bathroom) {
				selectedList = objectListBathroom;
			} else if (selectedCameraLocation == Manager.currentLocation.Bedroom) {
				selectedList = objectListBedroom;
			} else if (selectedCameraLocation == Manager.currentLocation.Closet) {
				selectedList = objectListCloset;
			} else if (selectedCameraLocation == Manager.currentLocation.Kitchen) {
				selectedList = objectListKitchen;
			} else if (selectedCameraLocation == Manager.currentLocation.Exterior) {
				selectedList = objectListOutside;
			} else if (selectedCameraLocation == Manager.currentLocation.BedroomFlower) {
				selectedList = objectListBedroomFlower;
			}

			SetRendererListState(selectedList, true);
		} else {
			SetRendererListState(objectListAll, true);
		}
	}

	/// <summary>
	/// Renderer is tested before Behaviour because a Renderer is a Component but not a Behaviour;
	/// objects of any other type are skipped.
	/// </summary>
	void SetRendererListState (List<UnityEngine.Object> selectedList, bool selectedState) {
		foreach (UnityEngine.Object currentObject in selectedList) {
			Renderer objectRenderer = currentObject as Renderer;
			if (objectRenderer != null) {
				objectRenderer.enabled = selectedState;
			} else {
				Behaviour objectBehaviour = currentObject as Behaviour;
				if(objectBehaviour != null) {
					objectBehaviour.enabled = selectedState;
				} else {
					GameObject objectGO = currentObject as GameObject;
					if (objectGO != null) {
						objectGO.SetActive(selectedState);
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the elevator intro has a custom state: all listed objects off, then the outside list
	/// on.
	/// </summary>
	public void SetTimelineSequenceCustomRenderState (TimelineSequences selectedSequence) {
		if (selectedSequence == TimelineSequences.Elevator_Intro) {
			SetRendererListState(manager.apartmentManager.objectListAll, false);
			SetRendererListState(manager.apartmentManager.objectListOutside, true);
		}
	}

	public void NotifyLightSwitchChanged (Obj_Properties_Class lightSwitch) {
		LightSwitchStateChanged?.Invoke(lightSwitch);
	}

	/// <summary>
	/// Kitchen and Closet share the living-room switch; any location without a switch reports
	/// false.
	/// </summary>
	public bool GetLightSwitchState (Manager.currentLocation location) {
		switch (location) {
			case Manager.currentLocation.Bathroom:
				return switchBathroom.switchProperties.switchActive;
			case Manager.currentLocation.Bedroom:
				return switchBedroom.switchProperties.switchActive;
			case Manager.currentLocation.Kitchen:
			case Manager.currentLocation.Closet:
				return switchLivingRoom.switchProperties.switchActive;
			default:
				return false;
		}
	}

	public void ToggleCorridorLights (bool enable) {
		foreach (GameObject corridorLight in corridorLights) {
			corridorLight.SetActive(enable);
		}
	}

	/// <summary>
	/// Runs the setup steps in sequence; the hide lists are built after the actors and props are
	/// placed and before the painting variants are picked.
	/// </summary>
	public void SetApartmentInitialState () {
		SetObjectsInitialState();
		SetActorsInitialState();
		InitializeTutorialText();
		floorReferenceManager.ResetFloorReferenceManager();
		GenerateApartmentHideForCameraLists();

		UpdatePaintingVariations();
	}

	/// <summary>
	/// Each painting is set only when its first flag is true, so with no flags set no painting
	/// state is written. For the landscape: pregnancy known and the brother flag false gives 2;
	/// both true gives 3, or 4 if the office flashback was also lived.
	/// </summary>
	public void UpdatePaintingVariations () {
		if(manager.storyPlayer.heardConfession.state == true) {
			if(manager.storyPlayer.livedOfficeFlashback.state == true) {
				objPaperClipping.paintingVariables.SetPaintingState(3);
			} else {
				objPaperClipping.paintingVariables.SetPaintingState(2);
			}
		}

		if(manager.storyPlayer.knowsAboutPregnancy.state == true) {
			if(manager.storyPlayer.knowsSarahBrotherIsKiller.state == true) {
				if (manager.storyPlayer.livedOfficeFlashback.state == true) {
					paintingLandscape.paintingVariables.SetPaintingState(4);
				} else {
					paintingLandscape.paintingVariables.SetPaintingState(3);
				}
			} else {
				paintingLandscape.paintingVariables.SetPaintingState(2);
			}
		}

		if(manager.storyPlayer.knowsSarahBrotherIsKiller.state == true) {
			if (manager.storyPlayer.knowsAaronIsKiller.state == true) {
				paintingPoster.paintingVariables.SetPaintingState(3);
			} else {
				paintingPoster.paintingVariables.SetPaintingState(2);
			}
		}


		if(manager.storyPlayer.livedOfficeFlashback.state == true) {
			if(manager.storyPlayer.endBeAlone.state == true) {
				paintingEgg.paintingVariables.SetPaintingState(3);
			} else {
				paintingEgg.paintingVariables.SetPaintingState(2);
			}
		}
	}
}
