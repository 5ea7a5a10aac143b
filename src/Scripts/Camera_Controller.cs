/*
 * Switches rendering among four cameras (main, secondary, search-actor and main-menu) and keeps
 * their poses, effects and linked scene objects in step with the player and the story. Each frame,
 * Update picks the main camera's hotspot from player and story state. It then either snaps the
 * camera there or leaves LateUpdate to slide it toward that hotspot. Requested camera changes go
 * through EnableSelectedCam, which starts a coroutine that fades to black, runs
 * EnableSelectedCameraTransitionTasks, calls SwitchToSelectedCamImmediately and fades back in; the
 * menu toggle calls the immediate switch directly. The secondary camera has no pose of its own: it
 * copies whichever reference camera was selected, remembered in activeSecondaryCamRef. Start,
 * Update and LateUpdate use the manager, player components and camera list that
 * InitializeCameraController fills, so it has to have run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenmeVia;
using UnityEngine.PostProcessing;
using Rewired;
using TMPro;
using UnityStandardAssets.ImageEffects;

using static ToolsScenes;

public class Camera_Controller : MonoBehaviour {

	private Manager manager;
	private Player_Properties playerProperties;
	private Player_Interactions playerInteractions;

	/// <summary>
	/// Carries SmoothDamp's running velocity from frame to frame; it must persist across calls or
	/// the slide would restart from rest every frame.
	/// </summary>
	Vector3 velocity = Vector3.zero;
	public float smooth = 5.0f;
	/// <summary>
	/// Rough time SmoothDamp takes to close the gap to the hotspot in Slide mode; Start sets it
	/// back to 0.8.
	/// </summary>
	public float dampTime = 0.8f;
	public float fov;
	public float mainCamFOV;
	public float searchCamFOV; // for when the player is searching an actor
	public float detailFov;
	public float restartFov;
	public Vector3 target;
	public Vector3 targetAdjustment;
	/// <summary>
	/// Near plane shared by the main and search-actor cameras, applied in
	/// InitializeCameraController.
	/// </summary>
	private float mainCamClippingPlaneNear = 2.0f;
	/// <summary>
	/// Defaults that UpdateSecondaryCam applies on every switch; the peephole, closet and head
	/// views then override them.
	/// </summary>
	private float secondaryCamNearPlane = 0.01f;
	private float secondaryCamFarPlane = 10.0f;

	/// <summary>
	/// Cached in InitializeCameraController; Update switches all three on together during fast time
	/// or pause.
	/// </summary>
	postVHSPro mainCamVHSProComponent;
	postVHSPro secondaryCamVHSProComponent;
	postVHSPro searchActorCamVHSProComponent;

    public Camera headCamRef;
    public Camera pelvisCamRef;

    /// <summary>
    /// The one camera of the four that is enabled. For first-person and detail views this is
    /// secondaryCam, never the reference camera itself.
    /// </summary>
    public Camera currentActiveCam;
    /// <summary>
    /// Remembers the game camera while the main menu camera is up, so ToggleMainMenuCam(false) can
    /// return to it.
    /// </summary>
    public Camera currentActiveGameCamDuringMenu;
    /// <summary>
    /// Non-null only while EnableSelectedCamAction is between its start and the actual switch.
    /// Update uses it to hold off immediate main-camera moves, and ToggleMainMenuCam uses it to
    /// finish an interrupted transition.
    /// </summary>
    public Camera currentCameraBeingEnabled;
	public Camera mainCam;
	public Camera secondaryCam;
    public Camera searchActorCam;
    public Transform searchActorCamTargetActor;
    /// <summary>
    /// The reference camera whose pose, field of view and sometimes clip planes secondaryCam
    /// currently copies.
    /// </summary>
    public Camera activeSecondaryCamRef;
	public Camera mainMenuCam;
	public List<GameObject> allCams = new List<GameObject>();

	public Transform currentDetailCamParent;

	public Camera inventoryCam;

	public Texture2D pause_LUT;

	public bool pickUpObjectInFrame;
	public Vector3[] pickUpObjectVertices;

	/// <summary>
	/// Used as a Slerp fraction per unit of world delta time, not as degrees. With 1.0 and a frame
	/// delta of 0.016, each frame covers about 1.6% of the remaining rotation.
	/// </summary>
	public float maxDegreesDelta;
	public Hotspot mainCameraHotspotTarget;

	public CameraMoveMode currentCameraMoveMode;

	public Vector3 dialogPlayerCameraOffset;
	public Vector3 dialogPartnerLookAtOffset;

	/// <summary>
	/// Horizontal plane through the world origin (y = 0). In gamepad mode it anchors the cursor to
	/// one ground point across a camera jump.
	/// </summary>
	Plane groundPlane = new Plane(Vector3.up, 0);
	public float eyeOffsetX = -0.05f;
	public float eyeOffsetY = 0.05f;

	/// <summary>
	/// Set from the player's active action when EnableSelectedCam starts a switch.
	/// EnableSelectedCameraTransitionTasks reads it after the fade for the tutorial house-key
	/// check.
	/// </summary>
	public PlayerAction currentPlayerActionAtEnableSelectedCam = new PlayerAction();
	public PlayerInteraction currentPlayerInteractionAtEnableSelectedCam = new PlayerInteraction();

	/// <summary>
	/// Immediate sets the main camera to the hotspot pose in one step; Slide lets
	/// UpdateMainCameraPosition ease toward it.
	/// </summary>
	public enum CameraMoveMode {
		Immediate,
		Slide
	}

	/// <summary>
	/// Value handed to every camera-display object: Main for mainCam, FirstPerson for any other
	/// selected camera.
	/// </summary>
	public enum CameraType {
		None,
		Main,
		FirstPerson
	}

	[Serializable]
	public class CameraFrame {
		public Camera camera;
		public ActorKnowledge frameKnowledge; // whatever has been established to the player in this current frame as far as reading the objects in the scene

		public CameraFrame(Camera selectedCamera, ActorKnowledge selectedKnowledge) {
			camera = selectedCamera;
			frameKnowledge = selectedKnowledge;
		}
	}

	/// <summary>
	/// Volumetric effects stay on only at quality level 0; any other level turns them off on all
	/// four cameras.
	/// </summary>
	public void SetAllCamerasQualitySettings() {
		// post processing
		bool postState = true;
		if (Manager.currentGamePrefs.qualityLevel != 0) postState = false;

		SetCameraQualitySettings(mainCam, postState);
		SetCameraQualitySettings(secondaryCam, postState);
		SetCameraQualitySettings(mainMenuCam, postState);
		SetCameraQualitySettings(searchActorCam, postState);
	}

	/// <summary>
	/// A camera lacking either volumetric component is left as is for that component.
	/// </summary>
	void SetCameraQualitySettings(Camera selectedCamera, bool state) {
		// enable/disable the volumetric lighting effects

		HxVolumetricCamera _hxVolCamScript = selectedCamera.GetComponent<HxVolumetricCamera>();
		HxVolumetricImageEffect _hxVolImageEff = selectedCamera.GetComponent<HxVolumetricImageEffect>();
		PostProcessingBehaviour ppCam = selectedCamera.GetComponent<PostProcessingBehaviour>();

		if (_hxVolCamScript != null) _hxVolCamScript.enabled = state; ;
		if (_hxVolImageEff != null) _hxVolImageEff.enabled = state;
	}

	/// <summary>
	/// Finds the manager by tag and the player object by name; if either is not in the scene, the
	/// GetComponent call that follows fails.
	/// </summary>
	public void InitializeCameraController() {

		manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();

		GameObject _actorPlayer = GameObject.Find("ACTOR_PLAYER");
		playerProperties = _actorPlayer.GetComponent<Player_Properties>();
		playerInteractions = _actorPlayer.GetComponent<Player_Interactions>();

		if (manager.timelineManager.cameraMainMenu != null) {
			mainMenuCam = manager.timelineManager.cameraMainMenu;

		} else {
			// Only logs; setup continues without a menu camera.
			Debug.LogError("GUI_MainMenu CAMERA has not been assigned!");
		}

		// initialize main cam, "true" camera starting values
		mainCamFOV = 50.0f;
		searchCamFOV = 20.0f;
		detailFov = 25.0f;
		restartFov = 0.0f;

		// mainCam
		mainCam.fieldOfView = mainCamFOV;
		// Main and search-actor cameras share the main culling mask and near plane. The secondary
		// camera only gets its mask here, and UpdateSecondaryCam sets it again on every switch.
		mainCam.cullingMask = manager.maskMainCam;
		mainCam.nearClipPlane = mainCamClippingPlaneNear;

        // searchActorCam
        searchActorCam.fieldOfView = searchCamFOV;
        searchActorCam.cullingMask = manager.maskMainCam;
        searchActorCam.nearClipPlane = mainCamClippingPlaneNear;

		// secondaryCam
		secondaryCam.cullingMask = manager.maskSecondaryCam;

        target = mainCam.transform.position;

        // Head and pelvis reference cameras are found by scene object name.
        headCamRef = GameObject.Find("Camera_Head").GetComponent<Camera>();
        pelvisCamRef = GameObject.Find("Camera_Pelvis").GetComponent<Camera>();

        dialogPlayerCameraOffset = new Vector3(-0.3f, 0f, -0.27f);
		dialogPartnerLookAtOffset = new Vector3(-0.15f, 0.05f, 0.00f);

		allCams = new List<GameObject>();
		allCams.Add(gameObject); // adds main cam
		allCams.Add(secondaryCam.gameObject); // adds secondary cam
		allCams.Add(searchActorCam.gameObject); // adds searchActor cam
		allCams.Add(mainMenuCam.gameObject); // adds main menu cam

		// The VHS effect starts off; Update turns it on during fast time or pause.
		mainCamVHSProComponent = mainCam.GetComponent<postVHSPro>();
		mainCamVHSProComponent.enabled = false;

		searchActorCamVHSProComponent = searchActorCam.GetComponent<postVHSPro>();
		searchActorCamVHSProComponent.enabled = false;

		secondaryCamVHSProComponent = secondaryCam.GetComponent<postVHSPro>();
		secondaryCamVHSProComponent.enabled = false;

		SetAllCamerasQualitySettings();

		// The Office scene gets the office profile; every other scene type gets the apartment one.
		if(ToolsScenes.activeSceneType == SceneType.Office) {
			mainCam.GetComponent<MainCameraPostProcessingProfileSelector>().SetForOffice();
		}
		else {
			mainCam.GetComponent<MainCameraPostProcessingProfileSelector>().SetForApartment();
		}

		// Sets the move mode and shadow blockers once here, so the first frame shows the right
		// blockers before Update runs.
		UpdateCameraMoveMode();
		RefreshHotspotBlockers(GetMainCameraHotspotFromPlayer());
	}

	public void Start() {
		// configure max degrees to rotate from => to
		dampTime = 0.80f;
		maxDegreesDelta = 1.0f;

		// disable SSAO on low quality settings
		string[] names = QualitySettings.names;
		int qualityLevel = QualitySettings.GetQualityLevel();

		// The quality level's name is compared as text, so SSAO is turned off only when that name
		// is exactly "Low".
		if(names[qualityLevel] == "Low") {

			foreach(GameObject cam in allCams) {

				if (cam.GetComponent<ScreenSpaceAmbientOcclusion>()) {
					cam.GetComponent<ScreenSpaceAmbientOcclusion>().enabled = false;
				}
			}
		}

		// overlay cameras
		manager.inventoryManager.UpdateMenuPlacement(mainCam);
	}

    public void Update() {
		// Recomputed every frame, so story and location changes move the camera without any other
		// notice.
		mainCameraHotspotTarget = GetMainCameraHotspotFromPlayer();
		UpdateCameraMoveMode();

		// Snaps only when the main camera is active, no faded transition is in progress and no
		// level is loading. MoveMainCameraImmediately does nothing when the camera already sits at
		// the target, so this per-frame call only does work when the hotspot changes.
		if (currentCameraMoveMode == CameraMoveMode.Immediate &&
			currentActiveCam == mainCam &&
			currentCameraBeingEnabled == null &&
			manager.isLoadingNewLevel == false) {
			MoveMainCameraImmediately(mainCameraHotspotTarget);
		}

		// Handle the VHS Pro component.
		// NOTE I could have used a for loop but the Inspector didn't let me easily enable/disable the effect this way.
		if (manager.worldInteractions.timeScaleCurrent == manager.worldInteractions.timeScaleFast || manager.worldInteractions.worldIsPaused) {
			if (mainCamVHSProComponent.enabled == false) mainCamVHSProComponent.enabled = true;
			if (searchActorCamVHSProComponent.enabled == false) searchActorCamVHSProComponent.enabled = true;
			if (secondaryCamVHSProComponent.enabled == false) secondaryCamVHSProComponent.enabled = true;
		}
		else {
			if (mainCamVHSProComponent.enabled == true) mainCamVHSProComponent.enabled = false;
			if (searchActorCamVHSProComponent.enabled == true) searchActorCamVHSProComponent.enabled = false;
			if (secondaryCamVHSProComponent.enabled == true) secondaryCamVHSProComponent.enabled = false;
		}

		// keep the first person camera on the object the player is observing
		if (manager.actorPlayer != null &&
			activeSceneType != default &&
			currentActiveCam == secondaryCam &&
			activeSecondaryCamRef == headCamRef &&
			manager.actorPlayerInteractions.currentPlayerIdleObject != null &&
			manager.actorPlayerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject &&
			manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == default) {
			SetFirstPersonCameraFocus(secondaryCam);
		}
	}

	/// <summary>
	/// Office is always Immediate; in other scenes the camera is Immediate inside the apartment and
	/// Slide outside.
	/// </summary>
	private void UpdateCameraMoveMode() {
		// determines whether or not we should set controller to immediate (jump between camera positions) or slide (fluid movement between camera targets)
		if ((activeSceneType != SceneType.Office && playerProperties.isInsideApartment.state == true) || activeSceneType == SceneType.Office) {
			currentCameraMoveMode = CameraMoveMode.Immediate;
		}
		else {
			currentCameraMoveMode = CameraMoveMode.Slide;
		}
	}

	/// <summary>
	/// Leaves the field of view untouched while the world is paused; otherwise the result of
	/// Utilities.DampValue is applied to whichever camera is active.
	/// </summary>
	private void ChangeCameraFOV(float startValue, float endValue, float time) {
		if(manager.worldInteractions.worldIsPaused == false) {
			currentActiveCam.fieldOfView = Utilities.DampValue(startValue, endValue, time);
		}
	}

	public void LateUpdate() {
		if(currentActiveCam != null) {
			UpdateMainCameraPosition();

			if (currentActiveCam == secondaryCam) {
				// Elevator reference cameras are re-copied every frame because the elevator moves;
				// other reference cameras are copied once in UpdateSecondaryCam.
				if((activeSceneType == SceneType.Apartment && activeSecondaryCamRef == manager.apartmentManager.cameraElevator) ||
					(activeSceneType == SceneType.ApartmentAlone && activeSecondaryCamRef == manager.apartmentAloneManager.cameraElevator) ){
					// must be done in late update (paired with Update() calling UpdateCameraSecondary & movement) or the Cams become "stuck"
					secondaryCam.transform.position = activeSecondaryCamRef.transform.position;
					secondaryCam.transform.rotation = activeSecondaryCamRef.transform.rotation;
				}
			}
		}
	}

	/// <summary>
	/// Moves this object's transform toward the hotspot whenever a hotspot exists, even while
	/// another camera is the one being shown.
	/// </summary>
	public void UpdateMainCameraPosition() {
		//this is moved to LateUpdate to prevent visual issues with step and follow

		if (mainCameraHotspotTarget != null && mainCameraHotspotTarget.cameraTarget != null) {
			// Only x and z follow the hotspot; height stays put. A camera at y = 8 with a target
			// at (3, 1, 5) aims for (3, 8, 5).
			Vector3 target3 = new Vector3(mainCameraHotspotTarget.cameraTarget.position.x, transform.position.y, mainCameraHotspotTarget.cameraTarget.position.z);

			// move camera over only on X (strafe) using SMOOTH DAMP mode
			if (manager.fade.fadeImage.color.a == 0 && manager.worldInteractions.inGamePaused == false) {

				// In Immediate mode nothing moves here, because Update's MoveMainCameraImmediately
				// has already placed the camera; the tutorial checks below still run.
				if (currentCameraMoveMode == CameraMoveMode.Slide) {
					transform.position = Vector3.SmoothDamp(transform.position, target3, ref velocity, dampTime);

					// hack here to get around animation/AI/camera not wanting to smoothly update position based on position :(
					float fraction = maxDegreesDelta * World_Interactions.worldDeltaTime;
					transform.rotation = Quaternion.Slerp(transform.rotation, mainCameraHotspotTarget.cameraTarget.rotation, fraction);
				}

				// special 'camera rotate with speed' code for the tutorial
				if (manager.storyPlayer.inTutorialMode == true) {

					// MAIN LDN HALL CENTER OR ELEVATOR
					if (manager.apartmentManager.tutorial_cameraInExteriorHallCenter == false) {
						// This flag is only ever set to true here. It flips once the camera comes
						// within 0.5 units of a non-elevator target.
						if (manager.actorPlayerProperties.currentHotspot.location != Manager.currentLocation.Elevator) {
							if (Vector3.Distance(transform.position, target3) < .5f) {
								manager.apartmentManager.tutorial_cameraInExteriorHallCenter = true;
							}
						}
					}
					// OUTSIDE MAIN DOOR CENTER
					if (manager.actorPlayerProperties.currentHotspot.location == Manager.currentLocation.Outside &&
						Vector3.Distance(transform.position, target3) < .1f &&
						transform.rotation.eulerAngles.x - mainCameraHotspotTarget.cameraTarget.rotation.eulerAngles.x < 3.00f) {
						manager.apartmentManager.tutorial_cameraInOutsideCenter = true;
					}
					else {
						manager.apartmentManager.tutorial_cameraInOutsideCenter = false;
					}
				}
			}

			// The inventory viewport takes its x from the active camera's rect and keeps its own
			// y, width and height.
			Rect viewportRect = new Rect(currentActiveCam.rect.x, inventoryCam.rect.y, inventoryCam.rect.width, inventoryCam.rect.height);
			inventoryCam.rect = viewportRect;
		}
	}

	/// <summary>
	/// Checks run in order and the first match wins. The result falls back to the player's current
	/// hotspot, which may be null.
	/// </summary>
	public Hotspot GetMainCameraHotspotFromPlayer() {
		Hotspot returnHotspot = null;

		// On the first day, until the key-lock intro has run, the camera is held on the
		// apartment's outside hotspot.
		if (playerProperties.currentActorContent.currentStory == manager.storyPlayer.FirstDayStory && manager.storyPlayer.introUsingKeyLockOnDoor == false) {
			returnHotspot = manager.apartmentManager.hotspotOutside.GetComponent<Hotspot_Properties>().hotspot;
		}
		else if (playerProperties.currentActorContent.currentStory == manager.storyPlayer.FirstDayAloneStory) {
			returnHotspot = manager.apartmentAloneManager.hotspotOutside.GetComponent<Hotspot_Properties>().hotspot;
		}
        else if (ToolsScenes.activeSceneType is SceneType.Apartment or SceneType.ApartmentAlone &&
		         playerProperties.isInsideApartment.state == false &&
		         activeSceneType == SceneType.Apartment &&
		         (playerProperties.currentActorContent.currentStory == manager.storyPlayer.IdleStory ||
		         playerProperties.currentActorContent.currentStory == manager.storyPlayer.ElevatorStartStory) && 
		         manager.storyPlayer.restartDay.total is 0 && 
		         manager.storyPlayer.FirstDayInsideStory.isStarted == false)  {
	        // day 2 restart, make sure you're not running this outside the main apartment
		        
	        returnHotspot = playerProperties.currentHotspot;
        }
        else if (playerProperties.isInsideApartment.state == false && ToolsScenes.activeSceneType == SceneType.Apartment) {
        	// Any other time outside the apartment, the camera is held on the entry hotspot.
        	returnHotspot = manager.apartmentManager.hotspotEntry.GetComponent<Hotspot_Properties>().hotspot;
        }
        else if ((playerProperties.isInsideApartment.state == false && ToolsScenes.activeSceneType == SceneType.ApartmentAlone &&
		          (playerProperties.currentActorContent.currentStory == manager.storyPlayer.IdleStory
		          || playerProperties.currentActorContent.currentStory == manager.storyPlayer.ElevatorAloneStartStory) && 
		          (manager.storyPlayer.FirstDayInsideAloneStory.isStarted == false && playerProperties.currentActorContent.currentStory != manager.storyPlayer.ExitApartmentAloneStory))) {
	        // day 2 restart when alone, make sure you're not running this inside any of the apartments

	        returnHotspot = playerProperties.currentHotspot;
        }
        else if (playerProperties.isInsideApartment.state == false && ToolsScenes.activeSceneType == SceneType.ApartmentAlone) {
        	// Any other time outside in the alone scene, the camera is held on that scene's entry
        	// hotspot.
        	returnHotspot = manager.apartmentAloneManager.hotspotEntry.GetComponent<Hotspot_Properties>().hotspot;
        }
        else {
			returnHotspot = playerProperties.currentHotspot;
		}
		
		return returnHotspot;
	}

	/// <summary>
	/// Gives the hotspot camera position at the camera's current height, using the apartment
	/// manager's outside or entry hotspot for the first-day and outside cases.
	/// </summary>
	Vector3 GetTargetCameraPosition() {
		Vector3 target3;
		if (playerProperties.currentActorContent.currentStory == manager.storyPlayer.FirstDayStory) {
			target3 = manager.apartmentManager.hotspotOutside.GetComponent<Hotspot_Properties>().hotspot.cameraTarget.position;
		}
		else if(playerProperties.currentHotspot.location == Manager.currentLocation.Outside) {
			if (playerProperties.currentActorContent.currentStory == manager.storyPlayer.IdleStory && manager.storyPlayer.restartDay.total == 0 && manager.storyPlayer.FirstDayInsideStory.isStarted == false) {
				target3 = manager.apartmentManager.hotspotOutside.GetComponent<Hotspot_Properties>().hotspot.cameraTarget.position;
			}
			else {
				target3 = manager.apartmentManager.hotspotEntry.GetComponent<Hotspot_Properties>().hotspot.cameraTarget.position; // use this door as the where the camera is now
			}
		}
		else {
			target3 = playerProperties.currentHotspot.cameraTarget.position;
		}
		target3 = new Vector3(target3.x, transform.position.y, target3.z);
		return target3;
	}

	public void ToggleMainMenuCam (bool state) {
		// TO MAIN MENU CAMERA
		if (state == true) {
			Fade.use.ImmediatelyStopFade();

			// Stops a pending faded switch but leaves currentCameraBeingEnabled set. Returning
			// from the menu then completes that interrupted switch at once.
			if (currentCameraBeingEnabled != null) {
	        	StopCoroutine("EnableSelectedCamAction");
		    }

			// With no active camera, the menu returns to the main camera.
			if(currentActiveCam == null) {
				currentActiveGameCamDuringMenu = mainCam;
			}
			else {
				currentActiveGameCamDuringMenu = currentActiveCam;
			}

			SwitchToSelectedCamImmediately(mainMenuCam);
		}// TO GAME CAMERA
		else {
			// An interrupted transition is finished here: its tasks run and the camera switches
			// directly, without a fade.
			if(currentCameraBeingEnabled != null) {
				StopCoroutine("EnableSelectedCamAction");
				EnableSelectedCameraTransitionTasks(currentCameraBeingEnabled);
				SwitchToSelectedCamImmediately(currentCameraBeingEnabled);
				currentCameraBeingEnabled = null;
			}
			else {
				// secondaryCam is only a copy, so the switch goes through its reference camera,
				// which re-copies the pose and settings.
				if (currentActiveGameCamDuringMenu == secondaryCam) {
					SwitchToSelectedCamImmediately(activeSecondaryCamRef);
				}
				else {
					SwitchToSelectedCamImmediately(currentActiveGameCamDuringMenu);
				}
			}
			// Cleared so a later return from the menu cannot use a stale camera.
			currentActiveGameCamDuringMenu = null;
    	}
	}

	public void EnableSelectedCam(Camera selectedCamera) {

		// A newer request replaces an unfinished one; the earlier camera's transition tasks never
		// run.
		if (currentCameraBeingEnabled != null) {
			StopCoroutine("EnableSelectedCamAction");
			currentCameraBeingEnabled = null;
		}

		// Detects a request for the view already on screen. Main, menu and search cameras are
		// compared directly, and secondaryCam is compared through its reference camera. In that
		// case there is no switch: the search target is cleared and the screen is faded back in if
		// needed.
		if (currentActiveCam == mainCam && selectedCamera == currentActiveCam ||
		   (currentActiveCam == mainMenuCam && selectedCamera == currentActiveCam) ||
		   (currentActiveCam == searchActorCam && selectedCamera == currentActiveCam) ||
		   (currentActiveCam == secondaryCam && selectedCamera == activeSecondaryCamRef)) {
            if(searchActorCamTargetActor != null) {
                searchActorCamTargetActor = null;
            }

			if ((manager.fade.isFading == true || manager.fade.fadeImage.color.a != 0.00f)) {
				// Starts a fade-in unless one toward the scene is already running.
				if (manager.fade.isFading == false || manager.fade.targetFade != Fade.FadeType.FadeToScene) {
					Fade.use.Alpha(Fade.FadeType.FadeToScene, 0.10f);
				}
			}
		}
		else {
			// take a snapshot of what the currentIdle is running + update the interaction
			currentPlayerActionAtEnableSelectedCam.CloneAndResetActiveProperties(playerInteractions.activeAction);
			currentPlayerInteractionAtEnableSelectedCam.Clone(playerInteractions.activeActionInteraction);

			// Started by name so the StopCoroutine("EnableSelectedCamAction") calls here and in
			// ToggleMainMenuCam can cancel it; Unity only stops coroutines by name when they were
			// started by name.
			StartCoroutine("EnableSelectedCamAction", selectedCamera);
		}
	}

	public void MoveMainCameraImmediately(Hotspot currentSelectedHotspot) {
		if (currentSelectedHotspot != null && currentSelectedHotspot.cameraTarget != null) {
	        Vector3 newCamPosition = new Vector3(currentSelectedHotspot.cameraTarget.position.x, transform.position.y, currentSelectedHotspot.cameraTarget.position.z);
	        if(transform.position != newCamPosition) {
				// Keeps the cursor on the same ground point across the jump. If the cursor ray
				// hits the ground at (2, 0, 4) before the move, the cursor is then placed where
				// (2, 0, 4) projects through the moved camera.
				if(Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad) { // gamepad mode
					// from the new target, stored screen position we maintain
					Vector3 screenWorldPosition = Vector3.zero;
					bool intersected = false;
					Ray ray = mainCam.ScreenPointToRay(Input_Manager.inputPlayerAction.rawPosition);
					float distance;
					// Raycast fails when the ray is parallel to or points away from the ground
					// plane; the cursor is then left where it was.
					if (groundPlane.Raycast(ray, out distance)) {
						screenWorldPosition = ray.GetPoint(distance);
						intersected = true;
					}
					
					// assigned the new fixed values for a transform
		            transform.position = newCamPosition;
		        	transform.rotation = currentSelectedHotspot.cameraTarget.rotation;
		        	
		        	// update the post transform cursor position
		        	if (intersected) {
						// convert world position of director back to screen position with the updated camera, the set the cursor to the new screen position.
						Vector3 attentionScreenPosition = mainCam.WorldToScreenPoint(screenWorldPosition);
						manager.inputManager.cursorPosition = attentionScreenPosition;
					}
				} else { // mouse mode
					// KEYBOARD/MOUSE NEVER ADJUST CURSOR POSITION!
		            transform.position = newCamPosition;
		        	transform.rotation = currentSelectedHotspot.cameraTarget.rotation;
				}

            	// if the hotspot has assigned shadow blockers, make sure they're not currently set to hide. At the same time, update all others to deploy.
				RefreshHotspotBlockers(currentSelectedHotspot);

				// proved bug: stale references here were the culprit for long loads/PP-FX transition times. can't be doing Destroy/Instantiate calls!
				StartCoroutine(SwitchToMainCam(currentSelectedHotspot));
		    }
		}
		else {
			Debug.LogError("MoveMainCameraImmediately(): currentSelectedHotspot is null! (Is the game currently loading? isLoadingLevel: " + manager.isLoadingNewLevel + ")");
		}
	}

	// if you rip this down to one frame of work, the camera will not show correctly in the first render pass
	public IEnumerator SwitchToMainCam(Hotspot currentSelectedHotspot) {
		// Hides apartment geometry for the main camera and resets temporal post effects on this
		// frame and the next. It then calls SwitchToSelectedCamImmediately(mainCam) only if main
		// is still the active camera.
		if (activeSceneType == SceneType.Apartment) {
			manager.apartmentManager.SetHideForCameraState(mainCam);
		}

		mainCam.GetComponent<PostProcessingBehaviour>().ResetTemporalEffects();

		yield return null;

		mainCam.GetComponent<PostProcessingBehaviour>().ResetTemporalEffects();

		// enable camera
		if (currentActiveCam == mainCam) {
			SwitchToSelectedCamImmediately(mainCam);
		}
	}

	/// <summary>
	/// Expects a non-null hotspot. Hides that hotspot's shadow blocker and shows the blocker of
	/// every other hotspot that has one.
	/// </summary>
	public void RefreshHotspotBlockers(Hotspot selectedHotspotTarget) {

		if (selectedHotspotTarget.shadowBlocker != null && selectedHotspotTarget.shadowBlocker.activeSelf == true) {
			selectedHotspotTarget.shadowBlocker.SetActive(false);
		}

	    foreach (Hotspot_Properties selectedHotspot in manager.allHotspotsList) {
			if (selectedHotspot.hotspot != selectedHotspotTarget && selectedHotspot.hotspot.shadowBlocker != null) {
				if (selectedHotspot.hotspot.shadowBlocker.activeSelf == false) {
					selectedHotspot.hotspot.shadowBlocker.SetActive(true);
	            }
	        }
	    }
	}

	/// <summary>
	/// The fade-out is skipped when the screen is already fully black (alpha exactly 1).
	/// </summary>
	public IEnumerator EnableSelectedCamAction(Camera selectedCamera) {
		currentCameraBeingEnabled = selectedCamera;

		// NOT CURRENTLY IN MAIN MENU CAM
		if (manager.fade.fadeImage.color.a != 1.00f) {

			Fade.use.SetFadePlane(Fade.FadePlaneStatus.Black);

			// Skips the fade-out only when the menu camera is active and a cutscene or the main
			// menu is showing.
			if (currentActiveCam != mainMenuCam || (manager.timelineManager.inCutscene == false && manager.worldInteractions.showingMainMenu == false)) { // as long as not in the main menu or something mandatory preventing masking the gamescreen, mask the next fade!
				Fade.use.Alpha(Fade.FadeType.FadeToOpaque, 0.20f);

				// Waits until the screen is fully opaque, then one frame more so a black frame is
				// shown before the camera changes.
				while (manager.fade.fadeImage.color.a != 1.00f) {
					yield return null;
				}

				yield return null;
			}
		}

		ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "ENABLE Camera (" + selectedCamera.name + ")");

		// Transition tasks run before the switch, so dependent objects are updated before the new
		// camera renders.
		EnableSelectedCameraTransitionTasks(selectedCamera);
		SwitchToSelectedCamImmediately(selectedCamera);

		// Cleared before the fade-in, so Update can resume immediate main-camera moves while the
		// screen clears.
		currentCameraBeingEnabled = null;
		Fade.use.Alpha(Fade.FadeType.FadeToScene, 0.10f);
		while (manager.fade.fadeImage.color.a != 0.00f) { // NOTE Assume that doing a cut back won't fail because the image alpha should still be 0.00
			yield return null;
		}
	}

	private void EnableSelectedCameraTransitionTasks(Camera selectedCamera) {
		// Store Camera_Controller.CameraType information into all objects of CameraType interface type

		foreach (Obj_CameraDisplay cameraDisplayObject in manager.allCameraDisplayDependentObjectList) {
			if(selectedCamera == mainCam) {
				cameraDisplayObject.SetObjectDisplay(CameraType.Main);
			}
			else {
				cameraDisplayObject.SetObjectDisplay(CameraType.FirstPerson);
			}
		}

		if (activeSceneType == SceneType.Apartment) {

			// The closet pointer is visible only while the closet camera is selected.
			if (selectedCamera == manager.apartmentManager.cameraCloset) {
                manager.apartmentManager.objClothesCloset_Pointer.gameObject.SetActive(true);
			}
			else {
                if (manager.apartmentManager.objClothesCloset_Pointer.gameObject.activeSelf) {
                    manager.apartmentManager.objClothesCloset_Pointer.gameObject.SetActive(false);
                }
            }

            if (manager.storyPlayer.inTutorialMode == true) {
				// The tutorial display advances only if the snapshot shows the player observing
				// the house keys.
				if (currentPlayerActionAtEnableSelectedCam.actionName == ActionID.ObservePickUpObjectAction && currentPlayerActionAtEnableSelectedCam.selectedObject == manager.apartmentManager.objHouseKeys.transform) {
					manager.apartmentManager.ManageTutorialDisplayUpdate();
				}
			}

	        // Selecting the search camera places it and opens the target actor's search inventory.
	        // Selecting any other camera while a target is set closes that search and clears the
	        // target.
	        if (selectedCamera == searchActorCam) {
                UpdateSearchActorCameraPosition();
                manager.inventoryManager.UpdateActorSearchInventory(searchActorCamTargetActor, ActionID.SearchActorAction);

            } else if(selectedCamera != searchActorCam && searchActorCamTargetActor != null) {
                manager.inventoryManager.UpdateActorSearchInventory(searchActorCamTargetActor, ActionID.StopSearchActorAction);
                searchActorCamTargetActor = null;
            }

			manager.apartmentManager.SetHideForCameraState(selectedCamera);
		}

		// Pocket-watch handling runs only when a watch exists and the office flashback has been
		// lived.
		if (manager.currentPocketWatch != null && manager.storyPlayer.livedOfficeFlashback.state == true) {
			// THE PLAYER IS INTERACTING WITH THE POCKETWATCH
			if (manager.actorPlayerInteractions.currentPlayerIdleObject == manager.currentPocketWatch.transform && selectedCamera == headCamRef) {
				manager.currentPocketWatch.clockVariables.playerIsLookingAtWatch = true;
			}
			else {
				manager.currentPocketWatch.clockVariables.playerIsLookingAtWatch = false;
			}

			if (manager.currentPocketWatch.clockVariables.isFadingToOfficeFlashback == true) {
				manager.currentPocketWatch.FadeToOfficeFlashbackUpdate();
				manager.SetWallClockFadeToOfficeFlashbackClockDials(selectedCamera == mainMenuCam);
			}

	        if (activeSceneType == SceneType.Apartment) {
		        // apartment stuff
		        if (selectedCamera == headCamRef) {
					if (manager.actorPlayerInteractions.currentPlayerIdleObject == manager.currentPocketWatch.transform && selectedCamera == headCamRef) {
                        manager.apartmentManager.objPocketWatch.StartApartmentFadeToOfficeFlashback();
			        }
				}
		        else {
			        if (manager.currentPocketWatch.clockVariables.startedApartmentFadeToOfficeFlashback == true && manager.storyPlayer.isRestarting.state == false) { // make sure we're not on some restart frame!
						// player pressed to close the pocket watch selection UI, but we haven't hit the end! (teleport back to apartment base state)
						manager.currentPocketWatch.EndFadeToOfficeFlashback(false);
					}
		        }
            }
		}
		// Menu placement follows the newly selected camera in every scene.
		manager.inventoryManager.UpdateMenuPlacement(selectedCamera);
	}

	/// <summary>
	/// Clears shadowPlaneActive on the player's current hotspot and sets it on every other hotspot.
	/// </summary>
	void SetShadowPlanesToPlayer() {
		// the playerHotspot will get a shadow plane, all others won't
	    foreach (Hotspot_Properties selectedHotspot in manager.allHotspotsList) {
			if (manager.actorPlayerProperties.currentHotspot == selectedHotspot.hotspot) {
				selectedHotspot.hotspot.shadowPlaneActive = false;
			}
			else {
				selectedHotspot.hotspot.shadowPlaneActive = true;
			}
		}
	}

	/// <summary>
	/// Disables all four cameras before enabling one, so only the selected one stays on; reference
	/// cameras such as head and pelvis are not touched.
	/// </summary>
	void MakeSelectedCameraActive(Camera selectedCamera) {
		mainCam.enabled = false;
		searchActorCam.enabled = false;

		secondaryCam.enabled = false;

		mainMenuCam.enabled = false;

		selectedCamera.enabled = true;
		currentActiveCam = selectedCamera;
	}

	public void SwitchToSelectedCamImmediately(Camera selectedCameraRef) {
		if (selectedCameraRef == null) {
			Utilities.LogError("SwitchToSelectedCam() ERROR: selectedCameraRef is null!");
		}
		else {
			// at times you can call in multiple ways that use this we want to make sure we're not calling the same computation again
			if (selectedCameraRef != currentActiveCam || (selectedCameraRef != mainCam && selectedCameraRef != mainMenuCam && selectedCameraRef != searchActorCam)) {

				// Turns off the peephole display when leaving the peephole detail view.
				if (manager.objPeephole != null) { // NOTE: No apartment managers assigned during restart!
					if (currentActiveCam == secondaryCam && activeSecondaryCamRef == manager.objPeephole.basicProperties.detailCam) { // switching away from canvas. keep this check, otherwise the peephole mesh breaks!
						manager.objPeephole.peepHoleProperties.SetPeepholeDisplay(false);
					}
				}

				// Ceilings are updated before the new camera is enabled.
				UpdateCeilingGeometry(selectedCameraRef);

					if (selectedCameraRef == mainCam) {

						SetShadowPlanesToPlayer();
						MakeSelectedCameraActive(mainCam);

					}
					else if (selectedCameraRef == searchActorCam) {

					    SetShadowPlanesToPlayer();
					    UpdateSearchActorCameraPosition();

					    MakeSelectedCameraActive(searchActorCam);

					} else if (selectedCameraRef == mainMenuCam) {

						// The menu camera goes to the office pose when the main menu is not
						// showing and either the scene is Office or one of the four listed
						// sequences is waiting to start. Otherwise it goes to the top main-menu
						// pose.
						if(manager.worldInteractions.showingMainMenu == false) {
							if(ToolsScenes.activeSceneType == SceneType.Office && manager.worldInteractions.showingMainMenu == false ||
								(manager.timelineManager.sequenceToStartAfterLoad == TimelineSequences.Apartment_Office ||	
								manager.timelineManager.sequenceToStartAfterLoad == TimelineSequences.Office_Ending ||
								manager.timelineManager.sequenceToStartAfterLoad ==  TimelineSequences.Office_ApartmentAloneCredits ||
								manager.timelineManager.sequenceToStartAfterLoad == TimelineSequences.Office_ApartmentAlone)) {
								mainMenuCam.transform.position = manager.timelineManager.camTargetOffice.position;
								mainMenuCam.transform.rotation = manager.timelineManager.camTargetOffice.rotation;
							}
							else {
								mainMenuCam.transform.position = manager.timelineManager.camTargetMainMenuTop.position;
								mainMenuCam.transform.rotation = manager.timelineManager.camTargetMainMenuTop.rotation;
							}
						}
						else {
							mainMenuCam.transform.position = manager.timelineManager.camTargetMainMenuTop.position;
							mainMenuCam.transform.rotation = manager.timelineManager.camTargetMainMenuTop.rotation;
						}

						MakeSelectedCameraActive(mainMenuCam);
					} else {
                        // Any camera not matched above is treated as a reference camera: its
                        // settings are copied into secondaryCam, which is then enabled.
                        UpdateSecondaryCam(selectedCameraRef);

                        MakeSelectedCameraActive(secondaryCam);

						// In pointer gamepad mode the cursor is centered, shifted down by 0.33
						// while the pocket watch is being looked at.
						if(manager.inputManager.gamePadMode == Input_Manager.GamePadMode.Pointer) {
							// update cursor to center for off screen, BUT adjust Y to the inventory center is visually better match
							float offsetY = 0.00f;
							if (manager.currentPocketWatch != null && manager.currentPocketWatch.clockVariables.playerIsLookingAtWatch == true) { // TIMEPIECE
								offsetY = -0.33f;
							}

							manager.inputManager.CenterCursorOnScreen(0.00f, offsetY);
						}
					}
			}
		}
	}

	/// <summary>
	/// Puts the camera over the midpoint of the actor's head and pelvis bones, keeping the camera's
	/// own height. Head (1, 1.7, 2) and pelvis (1, 0.9, 4) give x = 1, z = 3.
	/// </summary>
	private void UpdateSearchActorCameraPosition() {
        if (playerInteractions.currentPlayerIdleObject != null) {
            Player_Properties playerSelectedIdleProperties = playerInteractions.currentPlayerIdleObject.GetComponent<Player_Properties>();
            Vector3 averageBonePosition = (playerSelectedIdleProperties.boneHead.position + playerSelectedIdleProperties.bonePelvis.position) / 2;
            searchActorCam.transform.position = new Vector3(averageBonePosition.x, searchActorCam.transform.position.y, averageBonePosition.z);
        } else {
            Debug.LogWarning("UpdateSearchActorCameraPosition(): PLAYER currentPlayerIdleObject is not currently defined!");
        }
    }

	/// <summary>
	/// Also clears the menu return camera. LateUpdate does nothing until a camera is made active
	/// again.
	/// </summary>
	public void TurnOffAllCameras() {
		currentActiveCam = null;
		currentActiveGameCamDuringMenu = null;

		mainCam.enabled = false;
		searchActorCam.enabled = false;
		
		secondaryCam.enabled = false;

		mainMenuCam.enabled = false;
  	}

	/// <summary>
	/// Copies pose, mask and field of view from the reference camera, resets clip planes, lens
	/// distortion, profile and focus to defaults, then applies per-view overrides.
	/// useDefaultSettings tracks whether the default profile is applied again at the end.
	/// </summary>
	void UpdateSecondaryCam(Camera refCamera) {
        activeSecondaryCamRef = refCamera;
        secondaryCam.transform.position = refCamera.transform.position;
        secondaryCam.transform.rotation = refCamera.transform.rotation;

        secondaryCam.cullingMask = manager.maskSecondaryCam;
        secondaryCam.fieldOfView = refCamera.fieldOfView;
        secondaryCam.nearClipPlane = secondaryCamNearPlane;
        secondaryCam.farClipPlane = secondaryCamFarPlane;

        secondaryCam.GetComponent<LensCAAndDistortion>().enabled = false;
       
        
        bool useDefaultSettings = true;
        
        secondaryCam.GetComponent<SecondaryCameraPostProcessingProfileSelector>().SetForDefault();
		ToolsCamera.SetCameraFocusDistance(secondaryCam, 1f, 32f);
        
        // Vent detail cameras keep every default.
        if (activeSceneType == SceneType.Apartment && (refCamera == manager.apartmentManager.objVent_Bathroom.basicProperties.detailCam || refCamera == manager.apartmentManager.objVent_Bedroom.basicProperties.detailCam || refCamera == manager.apartmentManager.objVent_Entry.basicProperties.detailCam)) {
			
		} else {
            // Peephole view: lens distortion on, peephole profile, the reference camera's own clip
            // planes, and the peephole display turned on.
            if (manager.objPeephole != null && refCamera == manager.objPeephole.basicProperties.detailCam) {
                secondaryCam.cullingMask = manager.maskSecondaryCam;
                
                secondaryCam.GetComponent<LensCAAndDistortion>().enabled = true;

                secondaryCam.GetComponent<SecondaryCameraPostProcessingProfileSelector>().SetForPeephole();
                
                useDefaultSettings = false;
                

                secondaryCam.farClipPlane = refCamera.farClipPlane;
                secondaryCam.nearClipPlane = refCamera.nearClipPlane;

                manager.objPeephole.peepHoleProperties.SetPeepholeDisplay(true);
            } else {
                // Closet view: closet profile and the reference camera's far plane; the near plane
                // stays at the default.
                if (activeSceneType is SceneType.Apartment && refCamera == manager.apartmentManager.cameraCloset)
                {
                    secondaryCam.GetComponent<SecondaryCameraPostProcessingProfileSelector>().SetForCloset();
                    useDefaultSettings = false;
                    secondaryCam.farClipPlane = refCamera.farClipPlane;
                }
                else if (refCamera == pelvisCamRef)
                {
                    // Focuses on the head bone of the player's idle object, which must carry
                    // Player_Properties.
                    Player_Properties playerSelectedIdleProperties = playerInteractions.currentPlayerIdleObject.GetComponent<Player_Properties>();
                    ToolsCamera.SetCameraFocusDistance(secondaryCam, playerSelectedIdleProperties.boneHead);
                }
                else if (refCamera == headCamRef)
                {
                    // secondaryCamera
                    if (headCamRef)
                    {
                        // Head view: head-camera mask and a 0.2 near plane.
                        secondaryCam.cullingMask = manager.maskHeadCam;
                    }

                    secondaryCam.nearClipPlane = 0.2f; 

                    Obj_Properties_Class objectSelectedIdleProperties = playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();
                    if (objectSelectedIdleProperties.usableType == Obj_Properties_Class.usableTypeList.Phone)
                    {
                        objectSelectedIdleProperties.phoneVariables.phoneInteractions.DisplayPhoneContactList(true);

                    }

                    // always move camera to this position
                    SetFirstPersonCameraFocus(secondaryCam);

					// Field of view by object type, checked in order: phone 27, present 50, clock
					// 26.3, newspaper 30, anything else 40.
					float newFOV = 40f;
					if(objectSelectedIdleProperties.usableType == Obj_Properties_Class.usableTypeList.Phone) {
						objectSelectedIdleProperties.phoneVariables.currentUser = manager.actorPlayer;
						newFOV = 27f;
					} else if (objectSelectedIdleProperties.usableType == Obj_Properties_Class.usableTypeList.Present) {
						newFOV = 50f;
					} else if(objectSelectedIdleProperties.usableType == Obj_Properties_Class.usableTypeList.Clock) {
					    newFOV = 26.3f;
					} else if (objectSelectedIdleProperties.baseDescription.objectID == ObjectID.Newspaper) {
						newFOV = 30f;
					}
					
					secondaryCam.fieldOfView = newFOV;

					// check to see if I need to adjust the focal point to look at the object
					if(playerInteractions.currentPlayerIdleObject != null) {
						if (objectSelectedIdleProperties != null) {
                            secondaryCam.GetComponent<SecondaryCameraPostProcessingProfileSelector>().SetForDefault();
							ToolsCamera.SetCameraFocusDistance(secondaryCam, objectSelectedIdleProperties.basicProperties.objSnapCenter, 5f);
							return;
						} else {
                            Debug.LogError("Using a headCam with a currentPlayerActionIdleObject assigned (" + playerInteractions.currentPlayerIdleObject.name + ") BUT its not an OBJECT!");
                        }
                    }
                    else {
                        Debug.LogError("Using headCam without a currentPlayerActionIdleObject assigned (we currently assume you always have one in this situation)!");
                    }
                }
            }

        }

        if(useDefaultSettings == true) {
            secondaryCam.GetComponent<SecondaryCameraPostProcessingProfileSelector>().SetForDefault();
        }
    }

    /// <summary>
    /// The parameter hides the field of the same name. The camera sits 0.3 units along the object's
    /// up axis and looks back at it with the object's negative forward as up. An object at (0, 1,
    /// 0) facing world up puts the camera at (0, 1.3, 0), looking straight down.
    /// </summary>
    private void SetFirstPersonCameraFocus(Camera secondaryCam) {
		Transform bestIdleTopPoint = playerInteractions.currentPlayerIdleObject;
		float distance = 0.3f;
		Vector3 deltaPos = bestIdleTopPoint.up.normalized * distance;
		secondaryCam.transform.position = bestIdleTopPoint.position + deltaPos;

		secondaryCam.transform.LookAt(playerInteractions.currentPlayerIdleObject, -playerInteractions.currentPlayerIdleObject.forward);
	}
	
	/// <summary>
	/// For the main camera, ceilings only cast shadows, so they darken rooms without hiding them
	/// from the overhead view. Any other camera renders them normally on the IgnoreAO layer.
	/// </summary>
	public void UpdateCeilingGeometry(Camera selectedCamera) {
		if(selectedCamera == mainCam) {	
			foreach(MeshRenderer ceiling in manager.ceilingMeshList) {
				ceiling.gameObject.layer = (int)ManagerLayers.gameObject;
				ceiling.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
			}
		}
		else {
			foreach(MeshRenderer ceiling in manager.ceilingMeshList) {
				ceiling.gameObject.layer = (int)ManagerLayers.IgnoreAO;
				ceiling.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			}
		}
	}

}
