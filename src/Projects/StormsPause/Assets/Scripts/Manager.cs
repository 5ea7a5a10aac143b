/*
 * Central scene controller that holds references to the game's managers, actors, cameras and
 * per-level object lists, and rebuilds them whenever a level is loaded or reset.
 * StartSelectedScene either resets the current level in place or hands a new scene to ToolsScenes.
 * OnSceneLoaded then counts arriving scenes and, once all have loaded, makes the main one active
 * and runs StartNewLevelSetup. That method does the one-time interface setup, moves the onAwake
 * staging lists into the live lists, links actor content, and initializes stories and scene state.
 * Update drives the press-any-key loader screen and a low-framerate popup check, while FixedUpdate
 * steps blood emitters that share one Obi fixed updater; the remaining methods are helpers for
 * ambient audio, elevator doors, pick-up lookup, dialog cloning and actor lookup.
 */
#define UNITY_STANDALONE
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Reflection;
using RenmeVia.ObiBlood;
using FMODUnity;
using FMOD.Studio;
using TMPro;
using Obi;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// NULL is an alias of None: both have the value 0, so Actors.NULL == Actors.None is true and
    /// either name can be used in comparisons and switches.
    /// </summary>
    public enum Actors { None, Player, Wife, Cop, Father, Phone, World, NULL = None };
    /// <summary>
    /// Values are explicit and not in declaration order (LivingRoom is 3, Outside is 4, Hallway is
    /// 15), so code that stores these as integers depends on the numbers, not on member position;
    /// reordering members keeps their values, renumbering does not.
    /// </summary>
    public enum currentLocation { Bathroom = 0, Bedroom = 1, Kitchen = 2, Outside = 4, Exterior = 5, Elevator = 6, Street = 7, None = 8, ExteriorHall = 9, Closet = 10, Office = 11, OfficeExit = 12, OfficeBathroom = 13, BedroomFlower = 14, LivingRoom = 3, Hallway = 15, Entry = 16, Front_Door = 17, ExteriorBuilding = 18, Apartment = 19 };

    [System.Serializable]
    public class GunShot
    {
        public Transform shooter;
        public Transform weapon;
        public GunShot(Transform shooter, Transform weapon)
        {
            this.shooter = shooter;
            this.weapon = weapon;
        }
    }

    public static int actionIDCounter;
    /// <summary>
    /// Static, so all scripts share one loaded save; level setup reads gotInsideApartment and
    /// lastLoopFlower from it and passes it to worldInteractions.
    /// </summary>
    public static NewSaveGameFile currentSaveGame;
    /// <summary>
    /// Shared preferences read for language, quality level and the low-fps popup flag;
    /// LowFrameratePopupCheck writes the flag back and saves these prefs to disk.
    /// </summary>
    public static GamePrefs currentGamePrefs = new GamePrefs();
    public static ActivePlatform activePlatform = ActivePlatform.None;

    // ####################### LISTS #######################
    [Header("LISTS")]
    public List<Obj_Properties_Class> allObjectsList = new List<Obj_Properties_Class>();

    /// <summary>
    /// The onAwake lists are staging areas: a SceneLoaded run of StartNewLevelSetup copies each one
    /// into its matching live list and then empties it, so the next scene load starts with empty
    /// staging lists.
    /// </summary>
    public List<Obj_Properties_Class> onAwakeAllObjectsList = new List<Obj_Properties_Class>();
    public List<AudioObject> onAwakeWorldAudioEventInstances = new List<AudioObject>();
    public List<AudioEventInstance> onAwakeWorldAmbientAudioEventInstances = new List<AudioEventInstance>();

    /// <summary>
    /// Live ambient instances, searched by eventID in SetAudioAmbientInstance and
    /// GetAudioAmbientInstance and stopped in ResetCurrentLoadedLevel.
    /// </summary>
    public List<AudioEventInstance> worldAmbientAudioEventInstances = new List<AudioEventInstance>();
    public List<AudioObject> worldAudioEventInstances = new List<AudioObject>();
    public List<AudioObject> musicWorldAudioEventInstances = new List<AudioObject>();
    public List<AudioObject> musicMenuAudioEventInstances = new List<AudioObject>();

    /// <summary>
    /// Rebuilt from onAwakeAllObjectsList on each SceneLoaded setup and sorted by name;
    /// GetPickUpObjectFromID returns the first entry whose objectID matches.
    /// </summary>
    public List<Obj_Properties_Class> allPickUpObjectsList = new List<Obj_Properties_Class>();

    public List<Light_Controller> onAwakeLightControllerList = new List<Light_Controller>();
    public List<Light_Controller> allLightControllerList = new List<Light_Controller>();
    /// <summary>
    /// Destroyed one by one and then cleared in ResetCurrentLoadedLevel.
    /// </summary>
    public List<GameObject> allBulletHolesList = new List<GameObject>();

    /// <summary>
    /// Stepped each FixedUpdate by BloodEmitterManager; entries are removed only by
    /// DeleteBloodEmitters, which clears the whole list.
    /// </summary>
    public List<BloodEmitter> activeBloodEmitterList = new List<BloodEmitter>();

    public List<Obj_CameraDisplay> onAwakeCameraDisplayDependentObjectList = new List<Obj_CameraDisplay>();
    public List<Obj_CameraDisplay> allCameraDisplayDependentObjectList = new List<Obj_CameraDisplay>();

    public List<Hotspot_Properties> onAwakeHotspotList = new List<Hotspot_Properties>();
    public List<Hotspot_Properties> allHotspotsList = new List<Hotspot_Properties>();

    // ####################### AUDIO #######################
    [Header("AUDIO")]
    public List<ActorLineID> wifeReact_RelaxedSighSet = new List<ActorLineID>(); // These ActorLines are stored players specifically based on action request
    /// <summary>
    /// Filled by BuildActorSingleLineSet and drawn from without repetition by
    /// GetActorSingleLineFromSet.
    /// </summary>
    public List<ActorLineID> wifeReact_LaughingSet = new List<ActorLineID>(); // These ActorLines are stored players specifically based on action request

    // ####################### Dialogues #######################
    [Header("Dialogues")]
    public List<actorDialog> clonedAllDialogList = new List<actorDialog>();
    /// <summary>
    /// Rebuilt by BuildClonedDialogs on every level setup as new objects filled by Clone from the
    /// Dialog_Manager presets, so changes made to them during play are not written back to the
    /// presets.
    /// </summary>
    public List<actorDialog> clonedAllSequencesList = new List<actorDialog>();

    public List<Script> clonedAllScriptsList = new List<Script>();
    public List<Script> clonedAllSequencesScriptList = new List<Script>();
    // ====================================================================================================
    // ================================              BUILD             ====================================
    // ====================================================================================================
    [Header("BUILD")]
    public bool debugMode = false;
    public bool debugFromElevator = false;
    public bool debugFromOffice = false;
    /// <summary>
    /// Becomes true after the first SceneLoaded setup; while it is true, StartNewLevelSetup skips
    /// the interface, music, dialog canvas, input and fade initialization.
    /// </summary>
    public bool oneTimeGameLevelLoadSetupIsComplete;
    public bool isLoadingNewLevel;
    /// <summary>
    /// Number of scenes expected in the current load; OnSceneLoaded compares totalLoadedScenes with
    /// it and resets both to zero once they match.
    /// </summary>
    public int totalScenesLoading;
    /// <summary>
    /// Main scene of the pending load; OnSceneLoaded casts it to a build index, so SceneType values
    /// must match the build index of each scene.
    /// </summary>
    public SceneType selectedMainSceneToLoad;
    public int totalLoadedScenes;
    // ====================================================================================================
    // =============================              CONTENT MANAGER             =============================
    // ====================================================================================================
    [Header("CONTENT MANAGER")]
    public Content_Manager contentManager;
    /// <summary>
    /// These references are fetched in Awake by DefineContentManagerScripts from the object tagged
    /// ContentManager, replacing any inspector value.
    /// </summary>
    public Dialog_Manager dialogManager;
    public GraphImporter graphImporter;
    public Knowledge_Manager knowledgeManager;
    public Object_Manager objectManager;
    public Phone_Manager phoneManager;
    public Task_Manager taskManager;
    public Animation_Manager animationManager;
    public Story_Wife storyWife;
    public Story_Cop storyCop;
    public Story_Father storyFather;
    public Story_Player storyPlayer;
    public Story_World storyWorld;

    // ====================================================================================================
    // ================================             MAIN SCRIPTS             ==============================
    // ====================================================================================================
    [Header("MAIN SCRIPTS")]
    public Camera_Controller cameraController;
    /// <summary>
    /// All three are read from the same AssetManager object by DefineAssetManager; which one is
    /// non-null decides whether elevator doors are set up.
    /// </summary>
    public Apartment_Manager apartmentManager;
    public ApartmentAlone_Manager apartmentAloneManager;
    public Office_Manager officeManager;
    /// <summary>
    /// Found on MainMenu_Timeline in InstantiateInterface rather than on this object.
    /// </summary>
    public Timeline_Manager timelineManager;
    public Music_Interactions musicInteractions;
    /// <summary>
    /// This reference and the ones through guiDebug are components on this same object, fetched in
    /// Awake by DefineManagerScripts.
    /// </summary>
    public Input_Manager inputManager;
    public Analytics_Manager analyticsManager;
    public World_Interactions worldInteractions;
    public Fade fade;
    public Knowledge_Interactions knowledgeInteractions;
    public SFX_Interactions sfxInteractions;
    public GUI_Object guiObject;
    public GUI_Debug guiDebug;
    /// <summary>
    /// Set from the instantiated canvasDialogPrefab during the one-time setup; StartNewLevelSetup
    /// uses it on every call to set the canvas background.
    /// </summary>
    public Dialog_Display dialogDisplay;

    // ====================================================================================================
    // ================================                                      ==============================
    // ================================                  VISUALS             ==============================
    // ================================                                      ==============================
    // ====================================================================================================

    // ====================================================================================================
    // ==================================              GUI             ====================================
    // ====================================================================================================
    public float defaultRestartOngoingFadeSpeed = 0.01f;
    [Header("GUI")]
    public GUISkin customSkin;
    /// <summary>
    /// Taken from the player actor in BuildActorReferences, which also gives it the door list and
    /// default targets.
    /// </summary>
    public ShadowRayScanForTargets shadowPlane;
    /// <summary>
    /// Found by name in DefineWorldAssets on each SceneLoaded setup.
    /// </summary>
    public GameObject fadePlane;
    public Canvas mainMenuCanvas;
    public GUI_MainMenu guiMainMenu;
    /// <summary>
    /// Found on CANVAS_Popups in InstantiateInterface; LowFrameratePopupCheck shows the
    /// low-framerate popup through it.
    /// </summary>
    public GUI_PopUpManager guiPopUpsManager;
    public GameObject gameObjectCutsceneCanvas;
    public Text currentDayText;
    public Text currentDayTime;
    public Text currentDayTextAlone;
    /// <summary>
    /// Found on MENU_CLOCK in InstantiateInterface; SetWallClockFadeToOfficeFlashbackClockDials
    /// switches its clock mode.
    /// </summary>
    public Clock_Manager wallClockManager;
    // ----------------------------------------------------------------------------------------------------
    // --------------------------             Inventory Elements               ----------------------------
    // ----------------------------------------------------------------------------------------------------
    [Header("Inventory Elements")]
    public Inventory_Manager inventoryManager;
    public Shader inventoryItemShader;

    [Header("ICONS")]
    public Sprite actionButton_default;

    public Sprite actionButton_Xbox;
    public Sprite dPad_Xbox;
    public Sprite leftShoulder_Xbox;
    public Sprite rightShoulder_Xbox;


    public Sprite actionButton_PS;
    public Sprite dPad_PS;
    public Sprite leftShoulder_PS;
    public Sprite rightShoulder_PS;


    public Sprite actionButton_NX;
    public Sprite dPad_NX;
    public Sprite leftShoulder_NX;
    public Sprite rightShoulder_NX;

    public Sprite actionButton_Ipad;


    // ----------------------------------------------------------------------------------------------------

    // ----------------------------------------------------------------------------------------------------
    // --------------------------               PREFABS Actors                 ----------------------------
    // ----------------------------------------------------------------------------------------------------
    [Header("PREFABS Actors")]
    public GameObject actorTriggerPrefab;
    public GameObject actorGoToMarkerPrefab;
    public GameObject actorWaypointFloorPrefab;
    public GameObject actorRadiusGuidePrefab;
    public GameObject actorNavMeshObstaclePrefab;
    public GameObject finalIKTargetsPrefab;
    // ----------------------------------------------------------------------------------------------------
    // --------------------------               PREFABS Canvas                 ----------------------------
    // ----------------------------------------------------------------------------------------------------
    [Header("PREFABS Canvas")]
    public GameObject canvasDialogPrefab;
    // ----------------------------------------------------------------------------------------------------
    // --------------------------              PREFABS Objects                 ----------------------------
    // ----------------------------------------------------------------------------------------------------
    [Header("PREFABS Objects")]
    public GameObject bulletDecal;

    public GameObject bulletImpactWood;
    public GameObject bulletImpactMetal;
    public GameObject bulletImpactGlass;

    public GameObject vomitPoolPrefab;

    /// <summary>
    /// Optional; when this or its CurrentSettings is null, BloodEmitterManager uses a sleep check
    /// interval of 1.
    /// </summary>
    public ObiBloodProfileContainer bloodProfiles;
    // ----------------------------------------------------------------------------------------------------
    // ----------------------           PREFABS Camera/Inventory              -------------------------
    // ----------------------------------------------------------------------------------------------------
    [Header("PREFABS Camera/Inventory")]
    public GameObject cameraMainPrefab;
    public GameObject cameraSecondaryPrefab;
    public GameObject cameraSearchPrefab;
    public GameObject cameraUIPrefab;
    public GameObject cameraBGPrefab;

    public GameObject inventoryPrefab;
    // ----------------------------------------------------------------------------------------------------
    // --------------------------               PREFABS Audio                  ----------------------------
    // ----------------------------------------------------------------------------------------------------
    [Header("PREFABS Audio")]
    public GameObject audioListenerPrefab;
    // ====================================================================================================
    // ==================================              ANIMATIONS             =============================
    // ====================================================================================================
    [Header("Animator Controllers")]
    public RuntimeAnimatorController playerAnimatorController;

    // ====================================================================================================
    // ==================================              CHARACTERS             =============================
    // ====================================================================================================
    [Header("CHARACTERS")]
    public Color actorCopWifeColor;
    /// <summary>
    /// Regenerated by ToolsDialog at the start of every StartNewLevelSetup call.
    /// </summary>
    public List<TalkIDSet> talkToAnimationSetList;

    // ====================================================================================================
    // ==================================                MESHES               =============================
    // ====================================================================================================
    [Header("MESHES")]
    public Transform actorPlayer;
    public Transform actorWife;
    public Transform actorCop;
    public Transform actorCopWife;
    public Transform actorFather;

    /// <summary>
    /// Rebuilt by BuildActorReferences: the player, plus the wife and cop in Apartment or the
    /// father in Office. Each entry must carry Player_Properties, because several loops here fetch
    /// that component without a null check.
    /// </summary>
    public List<Transform> allActiveSceneActors;

    public Player_Navigation actorPlayerNavigation;
    public GameObject audioListener;

    public Player_Properties actorPlayerProperties;
    public Player_Properties actorWifeProperties;
    public Player_Properties actorCopProperties;
    public Player_Properties actorFatherProperties;

    public Player_Interactions actorPlayerInteractions;
    public Player_Interactions actorWifeInteractions;
    public Player_Interactions actorCopInteractions;
    public Player_Interactions actorFatherInteractions;

    public List<Animator> onAwakeAnimatedObjectList;
    public List<RefProbe_Manager> onAwakeReflectionProbes = new List<RefProbe_Manager>();
    public List<RefProbe_Manager> allReflectionProbes = new List<RefProbe_Manager>();

    public List<Obj_Properties_Class> allDoorsList = new List<Obj_Properties_Class>();
    public List<Obj_Properties_Class> allSwitchesList = new List<Obj_Properties_Class>();
    public List<Obj_Properties_Class> allWindowsList = new List<Obj_Properties_Class>();
    /// <summary>
    /// The Static object of Flower usable type; a SceneLoaded setup in the Apartment scene logs an
    /// error when none is found.
    /// </summary>
    public Obj_Properties_Class currentFlower;
    /// <summary>
    /// The PickUp object with Clock usable type, assigned by the loop over allObjectsList that runs
    /// on both load types.
    /// </summary>
    public Obj_Properties_Class currentPocketWatch;

    public List<Animator> animatedObjectList = new List<Animator>();

    public List<Light> worldShadowCastingLights = new List<Light>();
    public List<ParticleSystem> worldParticles = new List<ParticleSystem>();

    /// <summary>
    /// Assigned by reference to shadowPlane.defaultTargets, so later changes to this list are
    /// visible to the shadow scanner.
    /// </summary>
    public List<Transform> currentShadowPlaneCollisionTargets = new List<Transform>();

    // ====================================================================================================
    // ================================              LAYER MASKS             ==============================
    // ====================================================================================================
    [Header("LAYER MASKS")]
    public int maskMainCam;
    /// <summary>
    /// These are layer bitmasks built from layer names in SetupMasks during Awake, replacing any
    /// inspector value.
    /// </summary>
    public int maskSecondaryCam;
    public int maskSecondaryCamNoActors;
    public int maskMainMenuCam;
    public int maskHeadCam;
    public int maskMouseRaycastDefault;
    public int maskMouseRaycastPlayer;
    public int maskMouseRaycastActors;
    public int maskColliderLineOfSight; // Raycasts against Defautl+DynamicObjs+Collision
    public int maskBulletHit;
    public int maskFootsteps;

    // ====================================================================================================
    // ======================================             MESHES            ===============================
    // ====================================================================================================
    public Obj_Properties_Class objElevatorDoor;
    public GameObject elevatorDoorMirrorLeft;
    public GameObject elevatorDoorMirrorRight;
    public Obj_Properties_Class objPeephole;
    public MeshRenderer[] ceilingMeshList;

    /// <summary>
    /// The ObiFixedUpdater on this object, if any; registered emitters add their parentSolver to
    /// its solvers list so this one updater drives them all. Every method here that uses it returns
    /// early or skips that step when it is null.
    /// </summary>
    private ObiFixedUpdater sharedFixedUpdater;

    // ====================================================================================================
    // ======================================             Fonts            ================================
    // ====================================================================================================
    // ----------------------------------------------------------------------------------------------------
    [Header("Fonts")]
    public TMP_FontAsset Font_JP;

    public TMP_FontAsset Font_KR;

    public TMP_FontAsset Font_SC;

    public TMP_FontAsset Font_TC;

    public TMP_FontAsset Font_General; // Russian, Polish, Turkish

    /// <summary>
    /// Returned by GetFontMultiplier for languages that ToolsDialog reports as non-Latin; all
    /// others get 1.
    /// </summary>
    public float NonLatinFontMultiplier = 0.7f;
    // ----------------------------------------------------------------------------------------------------

    // ====================================================================================================
    // ========================================             Debug                ==========================
    // ====================================================================================================
    private float deltaTime;
    private float fps;

    /// <summary>
    /// Frame rate at or below which a frame's time counts toward the popup.
    /// </summary>
    private float WindowsLowBarFramerate = 12f;
    private float WindowsLowFramerateDuration = 5f; // 5 seconds
    /// <summary>
    /// Accumulated smoothed time spent at or below the frame-rate bar; any faster frame resets it
    /// to zero.
    /// </summary>
    private float currentLowFrameRateDuration;

    /// <summary>
    /// Starts true, so LowFrameratePopupCheck only resets its counters until this flag is cleared.
    /// </summary>
    [HideInInspector] public bool HasShownLowFrameRatePopUp = true;
    /// <summary>
    /// Set true in InstantiateInterface once the popup manager has been found; until then Update
    /// skips the low-framerate check.
    /// </summary>
    public bool CanShowPopUps = false;


    [Space(10)]
    public bool isSceneLoader;
    public bool readyToPressKeyToContinue;

    /// <summary>
    /// True only while StartNewLevelSetup is running.
    /// </summary>
    public bool isStartingNewLevelSetup;

    /// <summary>
    /// Seconds the elevator door has stayed open with the player away from it; see
    /// AutomaticallyCloseOpenElevatorDoors.
    /// </summary>
    public float elevatorDoorTimer;

    /// <summary>
    /// Subscribes to sceneLoaded first so no later load is missed, then fills the content and
    /// manager references and the layer masks that StartNewLevelSetup and other methods rely on.
    /// </summary>
    private void Awake()
    {
        ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "Manager Awake()");
        SceneManager.sceneLoaded += OnSceneLoaded;

        DefineContentManagerScripts();
        DefineManagerScripts();
        SetupMasks();

        // Null when this object has no ObiFixedUpdater, in which case blood solvers are not added
        // to a shared updater.
        sharedFixedUpdater = GetComponent<ObiFixedUpdater>();
        QualitySettings.vSyncCount = 1; // 0 = Off | 1 = Every V-Blank | 2 = Every Second V-Blank
    }

    /// <summary>
    /// Unity calls this once for each scene that finishes loading. With two scenes loading, the
    /// first call raises totalLoadedScenes to 1 and does nothing more; the second raises it to 2,
    /// equal to totalScenesLoading, and only then is the main scene made active and level setup
    /// run.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        totalLoadedScenes++;
        Debug.Log("Loaded scene: " + scene.name + " [totalLoadedScenes: " + totalLoadedScenes + " / totalScenesLoading: " + totalScenesLoading + "]");

        if (totalLoadedScenes == totalScenesLoading)
        {
            ToolsScenes.activeSceneType = selectedMainSceneToLoad;
            // The SceneType value is used directly as the build index, so each enum value must
            // match that scene's position in the build.
            Scene loadedLevel = SceneManager.GetSceneByBuildIndex((int)ToolsScenes.activeSceneType);
            SceneManager.SetActiveScene(loadedLevel);
            ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "OnSceneLoaded(): " + loadedLevel.name + " and set as ACTIVE");

            // Finds the scene managers before the counters are cleared and setup begins;
            // StartNewLevelSetup runs DefineAssetManager again on its SceneLoaded path.
            DefineAssetManager();

            // The counters are cleared before StartNewLevelSetup runs, so any scene loaded from
            // inside the setup starts a new count.
            totalLoadedScenes = 0;
            totalScenesLoading = 0;
            selectedMainSceneToLoad = SceneType.None;
            isLoadingNewLevel = false;

            Debug.Log("StartNewLevelSetup " + loadedLevel.name + "(" + mode + ")");
            StartNewLevelSetup(SceneLoadType.SceneLoaded);
        }
    }

    /// <summary>
    /// Maps the selected language to its font; returns null for every language not listed.
    /// </summary>
    public TMP_FontAsset GetCurrentNonLatinFont()
    {
        switch (currentGamePrefs.selectedLanguage)
        {
            case AvailableLanguages.Chinese_Simplified:
                return Font_SC;
            case AvailableLanguages.Chinese_Traditional:
                return Font_TC;
            case AvailableLanguages.Japanese:
                return Font_JP;
            case AvailableLanguages.Korean:
                return Font_KR;
            case AvailableLanguages.Polish:
            case AvailableLanguages.Russian:
            case AvailableLanguages.Turkish:
                return Font_General;
            default:
                return null;
        }
    }

    /// <summary>
    /// ToolsDialog decides which languages count as non-Latin; with the default field value, such a
    /// language gets 0.7 and every other language gets 1.
    /// </summary>
    public float GetFontMultiplier()
    {
        if (ToolsDialog.IsUsingNonLatinLanguage())
        {
            return NonLatinFontMultiplier;
        }

        return 1;
    }

    /// <summary>
    /// Any debug flag lets this continue without a key press. The PressToContinue object is
    /// deactivated below, and GameObject.Find only returns active objects, so later calls find
    /// nothing and do nothing until RemoveSceneLoader clears readyToPressKeyToContinue.
    /// </summary>
    void PressAnyKeyToContinue()
    {
        if (Input.anyKeyDown || debugMode || debugFromElevator || debugFromOffice)
        {
            GameObject goBlackWindow = GameObject.Find("PressToContinue");

            if (goBlackWindow != null)
            {
                ToolsAudio.StopAudioEvent(musicInteractions.loadGameMusicInstance, STOP_MODE.ALLOWFADEOUT, true);
                musicInteractions.loadGameMusicInstance = null;
                goBlackWindow.SetActive(false);

                // A save that has never been inside the apartment gets the logo sequence first;
                // otherwise the loader is removed at once.
                if (!currentSaveGame.gotInsideApartment)
                {
                    StartCoroutine(APLogoAnimation());
                }
                else
                {
                    RemoveSceneLoader();
                }
            }
        }
    }

    /// <summary>
    /// Runs for about 6.5 seconds: fades the logo from alpha 0 to 0.2 over 3 s, then to 1 over 1 s,
    /// holds it for 1 s, hides it, waits 1.5 s, stops the logo music and removes the loader.
    /// </summary>
    IEnumerator APLogoAnimation()
    {
        // Uses the first child of Logo_Parent, so the logo image must be child 0 and carry an
        // Image component for SetAPLogoAlpha.
        var apLogo = GameObject.Find("Logo_Parent").transform.GetChild(0).gameObject;
        apLogo.SetActive(true);
        SetAPLogoAlpha(apLogo, 0);

        var apLogoMusicInstance = ToolsAudio.CreateAudioEventInstance(ToolsAudio.eventMusicLoadingScreenLogo, AudioObjecType.MusicMenu);
        ToolsAudio.PlayAudioEvent(apLogoMusicInstance);

        float timerCurrent = 0;
        float timerEnd = 3;
        float alphaStart = 0;
        float alphaEnd = 0.2f;

        while (timerCurrent < timerEnd)
        {
            // Example: 1.5 s into this 3 s stage, normalized is 0.5 and the alpha is 0.1.
            var normalized = (timerCurrent / timerEnd);
            var alphaValue = Mathf.Lerp(alphaStart, alphaEnd, normalized);

            SetAPLogoAlpha(apLogo, alphaValue);

            timerCurrent += Time.deltaTime;

            yield return null;
        }

        // The loop ends once the timer passes the end time, usually before a lerp reached the
        // target exactly, so the end alpha is set directly.
        SetAPLogoAlpha(apLogo, alphaEnd);

        timerCurrent = 0;
        timerEnd = 1;
        alphaStart = 0.2f;
        alphaEnd = 1f;

        while (timerCurrent < timerEnd)
        {
            var normalized = (timerCurrent / timerEnd);
            var alphaValue = Mathf.Lerp(alphaStart, alphaEnd, normalized);

            SetAPLogoAlpha(apLogo, alphaValue);

            timerCurrent += Time.deltaTime;

            yield return null;
        }

        SetAPLogoAlpha(apLogo, 1);

        // This hold uses Time.deltaTime like the fades, so it slows down or stops when the time
        // scale does.
        var logoDisplayTotal = 1f;

        while(logoDisplayTotal > 0)
        {
            logoDisplayTotal -= Time.deltaTime;
            yield return null;
        }

        SetAPLogoAlpha(apLogo, 0);

        // WaitForSeconds also uses scaled time.
        yield return new WaitForSeconds(1.5f);

        ToolsAudio.StopAudioEvent(apLogoMusicInstance, STOP_MODE.ALLOWFADEOUT, true);

        RemoveSceneLoader();
    }

    /// <summary>
    /// Reads, edits and writes back the color, because Image.color returns a copy of the Color
    /// struct and changing the copy alone would not affect the image.
    /// </summary>
    public void SetAPLogoAlpha(GameObject apLogo, float targetAlpha)
    {
        var apLogoCurrentColor = apLogo.GetComponent<Image>().color;
        apLogoCurrentColor.a = targetAlpha;
        apLogo.GetComponent<Image>().color = apLogoCurrentColor;
    }

    /// <summary>
    /// Sets the fade plane opaque then black, unloads the SceneLoad scene asynchronously and turns
    /// the player GUI on; clearing readyToPressKeyToContinue stops Update from polling for a key.
    /// </summary>
    private void RemoveSceneLoader()
    {
        Fade.use.SetFadePlane(Fade.FadePlaneStatus.Opaque);
        Fade.use.SetFadePlane(Fade.FadePlaneStatus.Black);
        readyToPressKeyToContinue = false;
        SceneManager.UnloadSceneAsync("SceneLoad");
        worldInteractions.willWaitForDynamicGI = true;
        worldInteractions.showPlayerGUI = true;
    }

    /// <summary>
    /// Blood emitters are stepped on the fixed timestep, matching the fixed updater their solvers
    /// are added to.
    /// </summary>
    void FixedUpdate()
    {
        BloodEmitterManager();
    }

    private void Update()
    {
        // Windows Low Framerate - PopUp
        if (CanShowPopUps)
            LowFrameratePopupCheck();

        if (readyToPressKeyToContinue)
        {
            PressAnyKeyToContinue();
        }
    }

    /// <summary>
    /// Every condition must hold: Apartment scene, main menu not showing, player in tutorial mode,
    /// world not paused and no cutscene running. guiMainMenu and storyPlayer are null-checked
    /// before they are used.
    /// </summary>
    bool IsInHallway()
    {
        // Can only show if we are currently in the hallway
        if (ToolsScenes.activeSceneType == SceneType.Apartment && guiMainMenu != null && !guiMainMenu.IsShowing() && storyPlayer != null && storyPlayer.inTutorialMode && !worldInteractions.worldIsPaused && !timelineManager.inCutscene)
            return true;

        return false;
    }

    /// <summary>
    /// Fires the low-framerate popup after about 5 seconds of continuous low frame rate in the
    /// hallway state. Any gap in that state, or a frame above the bar, restarts the count from
    /// zero.
    /// </summary>
    void LowFrameratePopupCheck()
    {
        //This means the option has never displayed. So we want to make sure its ready and setup
        if (Manager.currentGamePrefs.qualityLevel == -1) return;

        //not in the hallway then reset timers and vars
        if (!IsInHallway())
        {
            // Leaving the hallway state clears the smoothed frame time and the counter, so low
            // frame rates elsewhere never carry over.
            ResetLowFrameRatePopUpChecks();
            return;
        }

        // If we already prompted then don't prompt again
        if (HasShownLowFrameRatePopUp)
        {
            ResetLowFrameRatePopUpChecks();
            return;
        }

        //Some events will cause the frame to stall for a substantial amount of time such as loading a ChunkStreamingObj or Instantiating a heavy prefab.
        //This will throw off the entire system especially with how we never reset the timer. The game does recover after this sudden spike though. 
        //Note: This only occurs when using the UniversalRenderPipeline. So if our SR in the future goes back down to DefaultRenderPipeline. This code won't be needed
        if (Time.unscaledDeltaTime > WindowsLowFramerateDuration * 0.2f) //any time the game freezes for more than 1 second we debounce the timer
        {
            // Example: with the 5 s duration the limit is 1 s; a 1.2 s frame is skipped completely
            // and feeds neither the average nor the counter.
            return;
        }

        // Exponential moving average with weight 0.1. Starting from 0 with steady 0.1 s frames, it
        // goes 0.01, 0.019, 0.0271, and so on, so the fps estimate starts very high and a freshly
        // reset check cannot fire on its first frames.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        fps = 1.0f / deltaTime;

        if (fps <= WindowsLowBarFramerate)
        {
            // Adds smoothed time. At a steady 10 fps, the average needs about 17 frames to fall
            // under 12 fps, and then about 50 more frames of roughly 0.1 s to reach 5 s.
            currentLowFrameRateDuration += deltaTime;

            if (currentLowFrameRateDuration >= WindowsLowFramerateDuration)
            {
                // FPS has been low consecutively for the target duration
                guiPopUpsManager.EnablePopup<PopUp_LowFramerate>();

                // Don't allow this to show again
                Manager.currentGamePrefs.hasShownLowFpsPopup = true;

                // The updated flag is applied to the running game and then the prefs are written
                // to disk asynchronously.
                ToolsSaveGame.ApplySelectedGamePreference(SettingsType.HasShownLowFrameRatePopUp, Manager.currentGamePrefs);
                PlatformInterface.Instance().SaveGamePrefsToDiskAsync(Manager.currentGamePrefs);
            }
        }
        else
        {
            // Any frame above the bar restarts the count, so only a continuous stretch of low
            // frame rate triggers the popup.
            currentLowFrameRateDuration = 0; // reset
        }
    }

    //Called when flow changes. We wish to no longer track the camesra and moved forward past entering the world
    void ResetLowFrameRatePopUpChecks()
    {
        deltaTime = 0;
        fps = 0;
        currentLowFrameRateDuration = 0;
    }

    /// <summary>
    /// checkInterval falls back to 1 without a profile. An emitter whose EmitterUpdate returns
    /// false only has its solver taken out of the shared updater; the foreach never changes
    /// activeBloodEmitterList, which is not allowed while enumerating it.
    /// </summary>
    void BloodEmitterManager()
    {
        int checkInterval = 1;

        if (bloodProfiles != null && bloodProfiles.CurrentSettings != null)
            checkInterval = bloodProfiles.CurrentSettings.sleepCheckInterval;

        if (activeBloodEmitterList != null && activeBloodEmitterList.Count > 0)
        {
            foreach (BloodEmitter activeEmitter in activeBloodEmitterList)
            {
                if (!activeEmitter.EmitterUpdate(checkInterval))
                {
                    RemoveBloodSolver(activeEmitter);
                }
            }
        }
    }

    /// <summary>
    /// The emitter is added to the list for FixedUpdate stepping in every case; its parentSolver
    /// joins the shared updater only when one exists.
    /// </summary>
    public void RegisterBloodEmitter(BloodEmitter newEmitter)
    {
        activeBloodEmitterList.Add(newEmitter);

        //If we have a shared solver then add it to the solver that is already running
        if (sharedFixedUpdater != null)
            sharedFixedUpdater.solvers.Add(newEmitter.parentSolver);
    }

    /// <summary>
    /// Removes only the solver from the shared updater; the emitter stays in activeBloodEmitterList
    /// and keeps being passed to EmitterUpdate.
    /// </summary>
    public void RemoveBloodSolver(BloodEmitter newEmitter)
    {
        if (sharedFixedUpdater == null) return;

        sharedFixedUpdater.solvers.Remove(newEmitter.parentSolver);
    }

    /// <summary>
    /// Disabling the shared updater component stops it from stepping any of its solvers, so all
    /// registered blood pauses together until ResumeFluid.
    /// </summary>
    public void PauseFluid()
    {
        if (sharedFixedUpdater == null) return;

        sharedFixedUpdater.enabled = false;
    }

    public void ResumeFluid()
    {
        if (sharedFixedUpdater == null) return;

        sharedFixedUpdater.enabled = true;
    }

    /// <summary>
    /// Sets the main camera fluid renderer's particleRenderers entries to null (the array keeps its
    /// length) before the solvers they belong to are destroyed, then empties both the emitter list
    /// and the shared solver list.
    /// </summary>
    public void DeleteBloodEmitters()
    {
        var renderer = cameraController.mainCam.GetComponent<ObiSimpleFluidRenderer>();
        //Clear Render Pass
        System.Array.Clear(renderer.particleRenderers, 0, renderer.particleRenderers.Length);
        //Count down from the end to the beginning.
        for (int i = activeBloodEmitterList.Count - 1; i >= 0; i--)
        {
            // Each emitter is stopped before its solver's GameObject is destroyed; Destroy takes
            // effect at the end of the frame, so the clears below run first.
            BloodEmitter emitter = activeBloodEmitterList[i];

            //First stop emitter
            emitter.StopEmitter();

            //Destroy the solver
            Destroy(emitter.parentSolver.gameObject);
        }

        //clear the bloodEmitterList
        activeBloodEmitterList.Clear();

        //clear references in shared updater
        if (sharedFixedUpdater != null)
            sharedFixedUpdater.solvers.Clear();
    }

    /// <summary>
    /// Runs after a scene load (SceneLoaded) or for an in-place restart (SceneReset). Only
    /// SceneLoaded does the one-time setup, rebuilds the live lists from the staging lists and
    /// finds actors. Both load types reclone dialogs, reset objects and actor content, initialize
    /// actors and scene state, and then either wait for a key or start play.
    /// </summary>
    public void StartNewLevelSetup(SceneLoadType sceneLoadType)
    {
        ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "StartNewLevelSetup(" + sceneLoadType.ToString() + ") isStartingNewLevelSetup = TRUE");
        isStartingNewLevelSetup = true;

        inputManager.ResetInputKeys();
        talkToAnimationSetList = ToolsDialog.GenerateTalkToSetList();

        if (sceneLoadType == SceneLoadType.SceneLoaded)
        {
            // Re-reads the scene managers from AssetManager; in Apartment scenes this also resets
            // the elevator door timer and hides its mirrors again.
            DefineAssetManager();

            if (!oneTimeGameLevelLoadSetupIsComplete)
            {
                // BuildActorSingleLineSet fills only a list that is wifeReact_LaughingSet itself,
                // so the laughing set gets five lines and the relaxed-sigh set comes back empty.
                wifeReact_LaughingSet = BuildActorSingleLineSet(wifeReact_LaughingSet);
                wifeReact_RelaxedSighSet = BuildActorSingleLineSet(wifeReact_RelaxedSighSet);

                // InstantiateInterface sets cameraController, guiMainMenu, timelineManager and
                // inventoryManager, which later steps of this method use, so it must run first.
                InstantiateInterface();
                musicInteractions.InitializeMusicInteractions();
                knowledgeManager.BuildAllActorDynamicContent();
                animationManager.InitializeAnimationManager();

                // The dialog canvas is moved with MoveToPersistentDataScene, like the cameras and
                // inventory, and the one-time flag keeps it from being created again on later
                // loads.
                GameObject cloneCanvasDialog = Instantiate(canvasDialogPrefab) as GameObject;
                ToolsObject.MoveToPersistentDataScene(cloneCanvasDialog);
                dialogDisplay = cloneCanvasDialog.GetComponent<Dialog_Display>();
                dialogDisplay.InitializeDialogDisplay(this);

                inputManager.InitializeInputKeys();
                fade.InitializeFade();

                oneTimeGameLevelLoadSetupIsComplete = true;
            }

            // Runs on every SceneLoaded setup, after InstantiateInterface has assigned
            // cameraController on the first one.
            cameraController.InitializeCameraController();
            cameraController.UpdateCeilingGeometry(cameraController.mainCam);

            ToolsSaveGame.ApplySelectedGamePreference(SettingsType.Brightness, currentGamePrefs);

            DefineWorldAssets();
            guiObject.InitializeGUIObject();
            // Starts an asynchronous retetrahedralization so light probes from the newly loaded
            // scene are included.
            LightProbes.TetrahedralizeAsync(); // Recalculate light probes
        }

        dialogDisplay.SetCanvasBackground(ToolsScenes.activeSceneType);
        // Dialogs are recloned on both load types, so a SceneReset also restarts dialog state from
        // the presets.
        BuildClonedDialogs();

        if (sceneLoadType == SceneLoadType.SceneLoaded)
        {
            // Clear lists in case.
            worldParticles.Clear();
            worldShadowCastingLights.Clear();
            allReflectionProbes.Clear();
            foreach (RefProbe_Manager onAwakeProbe in onAwakeReflectionProbes)
                allReflectionProbes.Add(onAwakeProbe);
            onAwakeReflectionProbes.Clear();

            allPickUpObjectsList.Clear();
            allDoorsList.Clear();
            allSwitchesList.Clear();
            allWindowsList.Clear();
            currentFlower = null;
            currentPocketWatch = null;

            // Sort allObjects list
            foreach (Obj_Properties_Class object_instance in onAwakeAllObjectsList)
            {
                // Objects are classified from the staging list before it is moved into
                // allObjectsList at the end of this block; BuildActorReferences below needs
                // allDoorsList already filled.
                if (object_instance.objectClass == Obj_Properties_Class.objectClassList.PickUp)
                {
                    allPickUpObjectsList.Add(object_instance);

                    // Candles are appended to apartmentManager.allFakeCandles, which this method
                    // does not clear.
                    if (ToolsScenes.activeSceneType == SceneType.Apartment && object_instance.usableType == Obj_Properties_Class.usableTypeList.Candle)
                        apartmentManager.allFakeCandles.Add(object_instance);
                }
                else
                {
                    if (object_instance.objectClass == Obj_Properties_Class.objectClassList.Door)
                    {
                        // Fake doors are left out of allDoorsList and so are not given to the
                        // shadow scanner.
                        if (!object_instance.doorProperties.isFakeDoor)
                            allDoorsList.Add(object_instance);
                    }
                    else if (object_instance.objectClass == Obj_Properties_Class.objectClassList.Static)
                    {
                        if (object_instance.usableType == Obj_Properties_Class.usableTypeList.Switch)
                            allSwitchesList.Add(object_instance);
                        else if (object_instance.usableType == Obj_Properties_Class.usableTypeList.Flower)
                            currentFlower = object_instance;

                        // The Window check is independent of the Switch and Flower checks, so one
                        // Static object can land in two lists.
                        if (object_instance.baseDescription.objectID == ObjectID.Window)
                            allWindowsList.Add(object_instance);
                    }
                }

            }

            if (ToolsScenes.activeSceneType == SceneType.Apartment)
            {
                if (currentFlower == null)
                    Utilities.LogError("StartNewLevelSetup() No currentFlower was found!");
            }

            // string.Compare uses culture-aware ordering of object names.
            allPickUpObjectsList.Sort((x, y) => string.Compare(x.name, y.name));

            // AudioEventInstances
            worldAmbientAudioEventInstances.Clear();
            foreach (AudioEventInstance item in onAwakeWorldAmbientAudioEventInstances)
                worldAmbientAudioEventInstances.Add(item);
            onAwakeWorldAmbientAudioEventInstances.Clear();

            worldAudioEventInstances.Clear();
            foreach (AudioObject item in onAwakeWorldAudioEventInstances)
                worldAudioEventInstances.Add(item);
            onAwakeWorldAudioEventInstances.Clear();


            // Animated Objects
            animatedObjectList.Clear();
            foreach (Animator item in onAwakeAnimatedObjectList)
                animatedObjectList.Add(item);
            onAwakeAnimatedObjectList.Clear();

            // Light Controllers
            allLightControllerList.Clear();
            foreach (Light_Controller item in onAwakeLightControllerList)
                allLightControllerList.Add(item);
            onAwakeLightControllerList.Clear();

            // Cursor Hotspots
            allHotspotsList.Clear();
            foreach (Hotspot_Properties item in onAwakeHotspotList)
                allHotspotsList.Add(item);
            onAwakeHotspotList.Clear();

            // CameraDisplayDependent Objects
            allCameraDisplayDependentObjectList.Clear();
            foreach (Obj_CameraDisplay item in onAwakeCameraDisplayDependentObjectList)
            {
                allCameraDisplayDependentObjectList.Add(item);
                // Each display-dependent object is set up for the main camera when it is moved
                // into the live list.
                item.SetObjectDisplay(Camera_Controller.CameraType.Main);
            }
            onAwakeCameraDisplayDependentObjectList.Clear();


            // FindObjectsOfType returns only active objects, so inactive particles and lights are
            // not collected.
            BuildPerLevelAssetList();
            BuildActorReferences();

            // Moved last so the classification loop above could still read the staging list; on a
            // SceneReset allObjectsList keeps its previous contents.
            allObjectsList.Clear();
            foreach (Obj_Properties_Class item in onAwakeAllObjectsList)
                allObjectsList.Add(item);
            onAwakeAllObjectsList.Clear();
        }

        // Runs on both load types. On a SceneReset, currentPocketWatch keeps its old value unless
        // a Clock pick-up here reassigns it, and each phone's interactions are reinitialized.
        foreach (Obj_Properties_Class object_instance in allObjectsList)
        {
            if (object_instance.objectClass == Obj_Properties_Class.objectClassList.PickUp)
            {
                if (object_instance.usableType == Obj_Properties_Class.usableTypeList.Clock)
                {
                    currentPocketWatch = object_instance;
                }
                else if (object_instance.usableType == Obj_Properties_Class.usableTypeList.Phone)
                {
                    object_instance.phoneVariables.phoneInteractions.InitializePhoneInteractions();
                }
            }
            else if (object_instance.objectClass == Obj_Properties_Class.objectClassList.Static)
            {
                if (object_instance.usableType == Obj_Properties_Class.usableTypeList.Clock)
                {
                    // Static clocks are marked as world objects and initialized without a camera;
                    // the pocket watch gets the secondary camera further down.
                    object_instance.clockVariables.clockManager.isWorldObjectStatic = true;
                    object_instance.clockVariables.InitializeClockVariables(null, storyPlayer);
                }
            }
        }

        // Stops world audio and resets objects, lights and bullet holes before actor content is
        // reset and reassigned.
        ResetCurrentLoadedLevel();

        // Used for player specific behavior
        foreach (ActorContent actor in knowledgeManager.allActorsContent)
            actor.ResetContent();

        Debug.Log("AFTER ResetContent() - copKnowsAaronIsHome: " + storyCop.copKnowsAaronIsHome.state + " / wantsToIntroduceToAaron:" + storyCop.wantsToIntroduceToAaron.state);

        // Content must be linked to actor transforms before InitializeSceneActors, since the
        // actors' Player_Properties receive their currentActorContent here.
        AssignContentToPlayerProperties();

        Debug.Log("AFTER AssignContentToPlayerProperties() - copKnowsAaronIsHome: " + storyCop.copKnowsAaronIsHome.state + " / wantsToIntroduceToAaron:" + storyCop.wantsToIntroduceToAaron.state);

        InitializeSceneActors(sceneLoadType);

        // The audio listener is given the player's properties on each setup.
        audioListener.GetComponent<AudioListener_Manager>().parentActorProperties = actorPlayerProperties;

        worldInteractions.ApplySelectedSaveGameSettingsToScripts(currentSaveGame);

        if (sceneLoadType == SceneLoadType.SceneLoaded)
            guiDebug.InitializeGUIDebug();

        guiDebug.RefreshAllObjectPropertiesLabels();

        // The flower is updated from the last loop stored in the save and the number of completed
        // endings.
        if (currentFlower != null)
            currentFlower.flowerVariables.UpdateFlowerFromLoop(currentSaveGame.lastLoopFlower, ToolsKnowledge.GetTotalCompletedEndings(storyPlayer));

        if (currentPocketWatch != null)
            currentPocketWatch.clockVariables.InitializeClockVariables(cameraController.secondaryCam, storyPlayer);

        RefreshStaticReflectionProbes();

        inventoryManager.RefreshInventoryCanvasDisplay();

        storyWorld.SetInitialWorldTime();

        // Apartment and Office also reset the source collider of each Obi collider under their
        // collision parent; ApartmentAlone has no such step.
        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            apartmentManager.SetApartmentInitialState();
            ResetObiCollision(apartmentManager.obiCollisionParent);
        }
        else if (ToolsScenes.activeSceneType == SceneType.Office)
        {
            officeManager.SetOfficeInitialState();
            ResetObiCollision(officeManager.obiCollisionParent);
        }
        else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
        {
            apartmentAloneManager.SetApartmentAloneInitialState();
        }

        worldInteractions.InitializeWorldInteractions();

        isStartingNewLevelSetup = false;
        guiMainMenu.EnableSelectedMenu(guiMainMenu.mainMenu);
        guiMainMenu.currentMenu = null; // Reset so this body doesn't get called twice

        // Coming from the loader scene, the fade plane is made transparent and the GUI hidden
        // until a key press; otherwise a queued timeline sequence starts, or, with no cutscene
        // pending, the world waits for dynamic GI.
        if (isSceneLoader)
        {
            isSceneLoader = false;
            readyToPressKeyToContinue = true;
            Fade.use.SetFadePlane(Fade.FadePlaneStatus.Transparent);
            worldInteractions.showPlayerGUI = false;
        }
        else
        {
            worldInteractions.showPlayerGUI = true;

            if (timelineManager.sequenceToStartAfterLoad != TimelineSequences.None)
            {
                timelineManager.StartSequence(timelineManager.sequenceToStartAfterLoad);
            }
            else if (worldInteractions.waitingForCutscene == TimelineSequences.None)
            {
                worldInteractions.willWaitForDynamicGI = true;
            }
        }

        ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "StartNewLevelSetup(" + sceneLoadType.ToString() + ") isStartingNewLevelSetup = " + isStartingNewLevelSetup.ToString().ToUpper() + " / waitingForCutsceneToEnd = " + worldInteractions.waitingForCutscene + " / readyToStartStory = " + worldInteractions.willWaitForDynamicGI.ToString().ToUpper() + " / lastRestartKnowledge = " + knowledgeManager.lastRestartKnowledge.restartKnowledgeType);
    }

    private void ResetObiCollision(GameObject obiCollisionParent)
    {
        //Set the Source Collider onto each Obi Collider in the list

        ObiCollider[] colliders = obiCollisionParent.GetComponentsInChildren<ObiCollider>();

        foreach (ObiCollider source in colliders)
        {
            // GetComponent returns null when the object has no MeshCollider, which leaves that
            // ObiCollider's source unset.
            source.sourceCollider = source.GetComponent<MeshCollider>();
        }
    }

    /// <summary>
    /// Regular dialogs get dialog and exit-script variables built from their clones; sequences get
    /// only sequence variables, though their scripts are cloned too.
    /// </summary>
    void BuildClonedDialogs()
    {
        //Regular Dialogue
        BuildSingleSelectedCloneList(dialogManager.presetAllDialogList, dialogManager.presetAllScriptsList, ref clonedAllDialogList, ref clonedAllScriptsList);
        dialogManager.BuildDialogVariables(clonedAllDialogList);
        dialogManager.BuildExitScriptVariables(clonedAllScriptsList);

        //Sequence
        BuildSingleSelectedCloneList(dialogManager.presetAllSequencesList, dialogManager.presetAllSequencesScriptList, ref clonedAllSequencesList, ref clonedAllSequencesScriptList);
        dialogManager.BuildSequenceVariables(clonedAllSequencesList);
    }

    /// <summary>
    /// Clears and refills the two target lists in place with one new clone per master entry, in the
    /// same order as the masters.
    /// </summary>
    void BuildSingleSelectedCloneList(List<actorDialog> masterDialogList, List<Script> masterScriptList, ref List<actorDialog> selectedClonedDialogList, ref List<Script> selectedClonedScriptList)
    {
        selectedClonedDialogList.Clear();

        foreach (actorDialog dialog in masterDialogList)
        {
            actorDialog myClone = new actorDialog();
            myClone.Clone(dialog);
            selectedClonedDialogList.Add(myClone);
        }

        selectedClonedScriptList.Clear();

        foreach (Script script in masterScriptList)
        {
            Script myClone = new Script();
            myClone.Clone(script);
            selectedClonedScriptList.Add(myClone);
        }
    }

    /// <summary>
    /// Compares list identity, not contents: only when the argument is the wifeReact_LaughingSet
    /// instance are the five laughing lines added. Any other list, including an empty or null one,
    /// yields a new empty list.
    /// </summary>
    public List<ActorLineID> BuildActorSingleLineSet(List<ActorLineID> selectedSet)
    {
        List<ActorLineID> actorLinesSet = new List<ActorLineID>();

        if (selectedSet == wifeReact_LaughingSet)
        {
            actorLinesSet.Add(ActorLineID.WifeReact_Laughing_01);
            actorLinesSet.Add(ActorLineID.WifeReact_Laughing_02);
            actorLinesSet.Add(ActorLineID.WifeReact_Laughing_03);
            actorLinesSet.Add(ActorLineID.WifeReact_Laughing_04);
            actorLinesSet.Add(ActorLineID.WifeReact_Laughing_05);
        }

        return actorLinesSet;
    }

    /// <summary>
    /// Draws a random line without repeats until the set runs out, then refills it. Example: with
    /// five laughing lines, five calls return each line once in random order; the fifth call
    /// empties the list, which is rebuilt at once. Set IDs other than the two listed return
    /// ActorLineID.None.
    /// </summary>
    public ActorLineID GetActorSingleLineFromSet(ActorLineID selectedSet)
    {
        ActorLineID setOfLines = ActorLineID.None;

        List<ActorLineID> selectedList = null;

        if (selectedSet == ActorLineID.WifeReact_RelaxedSigh_Set)
            selectedList = wifeReact_RelaxedSighSet;
        else if (selectedSet == ActorLineID.WifeReact_Laughing_Set)
            selectedList = wifeReact_LaughingSet;

        if (selectedList != null)
        {
            int setCount = selectedList.Count;
            // UnityEngine.Random.Range with ints excludes the maximum, so the index is from 0 to
            // setCount - 1.
            int randomActorLineIndex = Random.Range(0, setCount);
            setOfLines = selectedList[randomActorLineIndex];
            selectedList.RemoveAt(randomActorLineIndex);

            if (selectedList.Count == 0)
                selectedList = BuildActorSingleLineSet(selectedList);
        }

        // Only the laughing set is written back, so its rebuilt list replaces the field; for the
        // relaxed-sigh set the field keeps the list that was drawn from.
        if (selectedSet == ActorLineID.WifeReact_Laughing_Set)
            wifeReact_LaughingSet = selectedList;

        return setOfLines;
    }

    /// <summary>
    /// Uses reflection on the public fields of myClass: each field of type actorDialog is set on
    /// handler to the cloned dialog whose name ToolsDialog matches to the field name, so field
    /// names must match dialog names. handler must be an instance of myClass for SetValue to
    /// succeed.
    /// </summary>
    public void PairDialogVariables(System.Type myClass, MonoBehaviour handler)
    {
        FieldInfo[] fields = myClass.GetFields();

        foreach (FieldInfo field in fields)
        {
            if (field.FieldType == typeof(actorDialog))
            {
                List<actorDialog> clonedDialogList = clonedAllDialogList;
                actorDialog selctedActorDialog = ToolsDialog.GetActorDialogFromString(field.Name, clonedDialogList);

                field.SetValue(handler, selctedActorDialog);
            }
        }
    }


    /// <summary>
    /// Collects active particle systems and shadow-casting lights into the live lists. It also
    /// hides the renderer of each object tagged Collision unless the object has
    /// Obj_Properties_Class, in which case it only logs that the object stays visible.
    /// </summary>
    void BuildPerLevelAssetList()
    {
        var listOfParticles = FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];
        foreach (ParticleSystem item in listOfParticles)
        {
            worldParticles.Add(item);
        }

        var listOfLights = FindObjectsOfType(typeof(Light)) as Light[];
        foreach (Light item in listOfLights)
        {
            if (item.shadows != LightShadows.None)
                worldShadowCastingLights.Add(item);
        }

        // --------------------------------

        GameObject[] gameObjectsWithTag = GameObject.FindGameObjectsWithTag("Collision");

        List<GameObject> combinedGameObjectWithTagList = new List<GameObject>();

        foreach (GameObject item in gameObjectsWithTag)
        {
            combinedGameObjectWithTagList.Add(item);
        }

        foreach (GameObject object_instance in combinedGameObjectWithTagList)
        {
            // Tagged objects without a renderer are skipped; the Collision tag alone decides which
            // objects are hidden.
            if (!object_instance.GetComponent<Obj_Properties_Class>())
            {
                if (object_instance.GetComponent<Renderer>())
                    object_instance.GetComponent<Renderer>().enabled = false;
            }
            else
                Debug.Log("! " + object_instance.name + " is tagged as 'Collision' OR 'Floor' and will be visible ingame");
        }

        // --------------------------------
    }

    /// <summary>
    /// All story and content components are read from the single object tagged ContentManager.
    /// </summary>
    void DefineContentManagerScripts()
    {
        GameObject go = GameObject.FindWithTag("ContentManager");
        contentManager = go.GetComponent<Content_Manager>();
        graphImporter = go.GetComponent<GraphImporter>();
        dialogManager = go.GetComponent<Dialog_Manager>();
        knowledgeManager = go.GetComponent<Knowledge_Manager>();
        objectManager = go.GetComponent<Object_Manager>();
        phoneManager = go.GetComponent<Phone_Manager>();
        taskManager = go.GetComponent<Task_Manager>();
        animationManager = go.GetComponent<Animation_Manager>();
        storyWife = go.GetComponent<Story_Wife>();
        storyCop = go.GetComponent<Story_Cop>();
        storyFather = go.GetComponent<Story_Father>();
        storyPlayer = go.GetComponent<Story_Player>();
        storyWorld = go.GetComponent<Story_World>();
    }

    /// <summary>
    /// Each mask ORs the bits of the named layers. The main camera includes Player and ShadowPlane
    /// but not Ceiling; the secondary camera includes Ceiling but not Player; the no-actors variant
    /// also drops Wife and Burglar; the head camera has Ceiling plus all three actor layers.
    /// </summary>
    void SetupMasks()
    {
        maskMainCam = LayerMask.GetMask
        (
            "Default",
            "Ignore Raycast",
            "Water",
            "Static",
            "DynamicObjs",
            "Rain",
            "City",
            "UI",
            "Player",
            "Wife",
            "Burglar",
            "LensFlare",
            "ShadowPlane"
        );

        maskSecondaryCam = LayerMask.GetMask
        (
            "Default",
            "Ignore Raycast",
            "Water",
            "Static",
            "DynamicObjs",
            "Rain",
            "City",
            "UI",
            "Ceiling",
            "Wife",
            "Burglar"
        );

        maskSecondaryCamNoActors = LayerMask.GetMask
        (
            "Default",
            "Ignore Raycast",
            "Water",
            "Static",
            "DynamicObjs",
            "Rain",
            "City",
            "UI",
            "Ceiling"
        );

        maskHeadCam = LayerMask.GetMask
        (
            "Default",
            "Ignore Raycast",
            "Water",
            "Static",
            "DynamicObjs",
            "Rain",
            "City",
            "UI",
            "Ceiling",
            "Player",
            "Wife",
            "Burglar"
        );

        maskMainMenuCam = LayerMask.GetMask
        (
            "UI",
            "MainMenu"
        );

        maskMouseRaycastDefault = LayerMask.GetMask
        (
            "Default",
            "Collision",
            "DynamicObjs",
            "UI_Objects",
            "Wife",
            "Burglar"
        );

        maskMouseRaycastPlayer = LayerMask.GetMask
        (
            "Default",
            "Collision",
            "DynamicObjs",
            "UI_Objects",
            "Wife",
            "Burglar",
            "Player"
        );

        maskMouseRaycastActors = LayerMask.GetMask
        (
            "Default",
            "Wife",
            "Burglar",
            "Player"
        );

        maskColliderLineOfSight = LayerMask.GetMask
        (
            //Raycasts against Defautl+DynamicObjs+Collision
            "Default",
            "Collision",
            "DynamicObjs"
        );

        maskBulletHit = LayerMask.GetMask
        (
            "Default",
            "DynamicObjs",
            "Wife",
            "Burglar",
            "Player"
        );

        maskFootsteps = LayerMask.GetMask
        (
            "Collision"
        );
    }

    /// <summary>
    /// Reads the three scene managers from the object named AssetManager; elevator doors are
    /// initialized only when an Apartment or ApartmentAlone manager is present.
    /// </summary>
    void DefineAssetManager()
    {
        // Determines validation
        apartmentManager = GameObject.Find("AssetManager").GetComponent<Apartment_Manager>();
        apartmentAloneManager = GameObject.Find("AssetManager").GetComponent<ApartmentAlone_Manager>();
        officeManager = GameObject.Find("AssetManager").GetComponent<Office_Manager>();

        if (apartmentManager != null)
            InitializeElevatorDoors();
        else if (apartmentAloneManager != null)
            InitializeElevatorDoors();
    }

    /// <summary>
    /// Fetches components that live on this same object; called from Awake.
    /// </summary>
    void DefineManagerScripts()
    {
        inputManager = GetComponent<Input_Manager>();
        analyticsManager = GetComponent<Analytics_Manager>();
        musicInteractions = GetComponent<Music_Interactions>();
        worldInteractions = GetComponent<World_Interactions>();
        fade = GetComponent<Fade>();
        knowledgeInteractions = GetComponent<Knowledge_Interactions>();
        sfxInteractions = GetComponent<SFX_Interactions>();
        guiObject = GetComponent<GUI_Object>();
        guiDebug = GetComponent<GUI_Debug>();

    }

    void DefineWorldAssets()
    {
        // Used for camera fade
        fadePlane = GameObject.Find("QuickFade_Plane");
    }

    /// <summary>
    /// Finds actors by fixed object names for the active scene type, rebuilds allActiveSceneActors,
    /// and initializes the player's shadow scanner with the door list built just before in
    /// StartNewLevelSetup.
    /// </summary>
    void BuildActorReferences()
    {
        // Color32 converts to Color by dividing each channel by 255, so 206 becomes about 0.808.
        actorCopWifeColor = new Color32(206, 176, 47, 255);

        actorPlayer = GameObject.Find("ACTOR_PLAYER").transform;
        actorPlayerNavigation = actorPlayer.GetComponent<Player_Navigation>();
        actorPlayerProperties = actorPlayer.GetComponent<Player_Properties>();
        actorPlayerInteractions = actorPlayer.GetComponent<Player_Interactions>();

        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            actorWife = GameObject.Find("ACTOR_WIFE").transform;
            actorWifeProperties = actorWife.GetComponent<Player_Properties>();
            actorWifeInteractions = actorWife.GetComponent<Player_Interactions>();

            actorCop = GameObject.Find("ACTOR_COP").transform;
            actorCopProperties = actorCop.GetComponent<Player_Properties>();
            actorCopInteractions = actorCop.GetComponent<Player_Interactions>();

            actorCopWife = GameObject.Find("ACTOR_COP_WIFE").transform;
        }
        else if (ToolsScenes.activeSceneType == SceneType.Office)
        {
            actorFather = GameObject.Find("ACTOR_FATHER").transform;
            actorFatherProperties = actorFather.GetComponent<Player_Properties>();
            actorFatherInteractions = actorFather.GetComponent<Player_Interactions>();
        }
        else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
        {
            actorCopWife = GameObject.Find("ACTOR_COP_WIFE").transform;
        }

        // Cleared before rebuilding; in ApartmentAlone the cop's wife is found but only the player
        // is added here.
        allActiveSceneActors.Clear();

        // Common Actor
        allActiveSceneActors.Add(actorPlayer);

        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            allActiveSceneActors.Add(actorWife);
            allActiveSceneActors.Add(actorCop);
        }
        else if (ToolsScenes.activeSceneType == SceneType.Office)
        {
            allActiveSceneActors.Add(actorFather);
        }

        // Initializes Doors Dictionary
        shadowPlane = actorPlayer.GetComponent<ShadowRayScanForTargets>();
        // Shares the list instance, not a copy, and the scanner is then initialized with
        // allDoorsList.
        shadowPlane.defaultTargets = currentShadowPlaneCollisionTargets;
        shadowPlane.InitializeScript(allDoorsList);
    }

    /// <summary>
    /// Links each actor's content to its transform for the current scene; content for actors absent
    /// from the scene is left as it was, and World content goes to storyWorld.
    /// </summary>
    void AssignContentToPlayerProperties()
    {
        foreach (ActorContent actorContent in knowledgeManager.allActorsContent)
        {
            switch (actorContent.actor)
            {
                case Actors.Player:
                    AssignContent(actorContent, actorPlayer);
                    break;
                case Actors.Wife:

                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                        AssignContent(actorContent, actorWife);

                    break;
                case Actors.Cop:

                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                        AssignContent(actorContent, actorCop);

                    break;
                case Actors.Father:
                    if (ToolsScenes.activeSceneType == SceneType.Office)
                        AssignContent(actorContent, actorFather);

                    break;
                case Actors.World:
                    storyWorld.currentActorContent = actorContent;
                    break;
            }

        }
    }

    /// <summary>
    /// Stores the actor's transform and components on the content and points the actor's
    /// Player_Properties back at it, so each side can reach the other.
    /// </summary>
    void AssignContent(ActorContent selectedContent, Transform selectedActor)
    {
        selectedContent.actorTransform = selectedActor;
        selectedContent.playerProperties = selectedActor.GetComponent<Player_Properties>();
        selectedContent.playerInteractions = selectedActor.GetComponent<Player_Interactions>();
        selectedContent.animController = selectedActor.GetComponent<AnimController>();

        selectedActor.GetComponent<Player_Properties>().currentActorContent = selectedContent;
    }

    /// <summary>
    /// Initializes each active actor's properties before the story scripts; world and player
    /// stories run in every scene, wife and cop only in Apartment, father only in Office.
    /// </summary>
    public void InitializeSceneActors(SceneLoadType sceneLoadType)
    {
        foreach (Transform actor in allActiveSceneActors)
        {
            actor.GetComponent<Player_Properties>().InitializePlayerProperties(sceneLoadType);
        }

        storyWorld.InitializeScript();

        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            storyWife.InitializeScript(sceneLoadType);
            storyCop.InitializeScript(sceneLoadType);
        }
        else if (ToolsScenes.activeSceneType == SceneType.Office)
        {
            storyFather.InitializeScript(sceneLoadType);
        }

        storyPlayer.InitializeScript(sceneLoadType);
    }

    /// <summary>
    /// Creates the secondary, search and main cameras, finds the menu, popup, clock and timeline
    /// objects by name, and applies the language preference. The inventory is created last because
    /// it needs cameraController to receive its inventory camera.
    /// </summary>
    void InstantiateInterface()
    {
        GameObject cameraSecondaryGO = Instantiate(cameraSecondaryPrefab) as GameObject;
        cameraSecondaryGO.name = "Camera_Secondary";
        ToolsObject.MoveToPersistentDataScene(cameraSecondaryGO);

        GameObject cameraSearchGO = Instantiate(cameraSearchPrefab) as GameObject;
        cameraSearchGO.name = "Camera_SearchActor";
        ToolsObject.MoveToPersistentDataScene(cameraSearchGO);

        GameObject cameraMainGO = Instantiate(cameraMainPrefab) as GameObject;
        cameraMainGO.name = "Camera_Main";
        ToolsObject.MoveToPersistentDataScene(cameraMainGO);

        cameraController = cameraMainGO.GetComponent<Camera_Controller>();
        cameraController.secondaryCam = cameraSecondaryGO.GetComponent<Camera>();
        cameraController.searchActorCam = cameraSearchGO.GetComponent<Camera>();

        GameObject mainMenuGO = GameObject.Find("CANVAS_MainMenu");
        mainMenuCanvas = mainMenuGO.GetComponent<Canvas>();
        guiMainMenu = mainMenuGO.GetComponent<GUI_MainMenu>();
        guiMainMenu.versionDescription.text = contentManager.buildDescription;
        guiMainMenu.InitializeMainMenu();

        guiPopUpsManager = GameObject.Find("CANVAS_Popups").GetComponent<GUI_PopUpManager>();
        guiPopUpsManager.InitializePopUps();

        // Windows Low Framerate PopUp
        ToolsSaveGame.ApplySelectedGamePreference(SettingsType.HasShownLowFrameRatePopUp, Manager.currentGamePrefs);
        CanShowPopUps = true; //Some Orders of operations are in effect

        // Applies the saved language preference to the game.
        ToolsSaveGame.ApplySelectedGamePreference(SettingsType.Language, Manager.currentGamePrefs);

        wallClockManager = GameObject.Find("MENU_CLOCK").GetComponent<Clock_Manager>();
        wallClockManager.InitializeClockManager(false);

        timelineManager = GameObject.Find("MainMenu_Timeline").GetComponent<Timeline_Manager>();
        timelineManager.InitializeTimelineManager();

        // Needs to be the last element instantiated

        GameObject inventoryClone = Instantiate(inventoryPrefab) as GameObject;
        ToolsObject.MoveToPersistentDataScene(inventoryClone);
        inventoryManager = inventoryClone.GetComponent<Inventory_Manager>();
        cameraController.inventoryCam = inventoryManager.cameraInventory;
        inventoryManager.InitializeInventoryManager(this);
    }
    

    /// <summary>
    /// Stops each active actor's emotion line, resets its emotional state and removes every
    /// inventory object from the world. The inventory is copied first so the loop stays valid even
    /// if RemoveObjectFromWorld changes currentInventory.
    /// </summary>
    public void ClearAllActiveSceneActorsProperties()
    {
        foreach (Transform actorTransform in allActiveSceneActors)
        {
            Player_Properties currentActor = actorTransform.GetComponent<Player_Properties>();

            currentActor.StopActorEmotionLine();
            currentActor.activeActorEmotionalState.ResetState();

            // Inventory
            List<Obj_Properties_Class> currentInventoryClone = new List<Obj_Properties_Class>();
            
            foreach (Obj_Properties_Class item in currentActor.currentInventory)
            {
                currentInventoryClone.Add(item);
            }

            foreach (Obj_Properties_Class old_object in currentInventoryClone)
            {
                old_object.RemoveObjectFromWorld();
            }

            currentActor.currentInventory.Clear();
        }
    }

    /// <summary>
    /// Clears actors, music and blood first. Choosing the scene that is already active restarts it
    /// in place through a SceneReset setup; choosing another scene stops world audio, ends dialog
    /// lines from last to first and starts the load, after which OnSceneLoaded runs the setup.
    /// </summary>
    public void StartSelectedScene(SceneType selectedSceneIntToLoad)
    {
        ClearAllActiveSceneActorsProperties();
        musicInteractions.ResetMusicInteractions();
        if (activeBloodEmitterList.Count > 0)
            DeleteBloodEmitters();

        if (selectedSceneIntToLoad == ToolsScenes.activeSceneType)
        {
            StartNewLevelSetup(SceneLoadType.SceneReset);
        }
        else
        {
            foreach (AudioObject audioInstance in worldAudioEventInstances)
                ToolsAudio.StopAudioEvent(audioInstance, true);

            if (ToolsScenes.activeSceneType == SceneType.Apartment)
            {
                apartmentManager.objRadio.audioProperties.Destroy();
            }

            worldAudioEventInstances.Clear();

            for (int i = dialogDisplay.currentlyActiveDisplayDialogLines.Count - 1; i >= 0; i--)
            {
                dialogDisplay.EndDisplayDialogLine(dialogDisplay.currentlyActiveDisplayDialogLines[i]);
            }

            dialogDisplay.currentlyActiveDisplayDialogLines.Clear();
            ToolsScenes.LoadNewScene(selectedSceneIntToLoad, this);
        }
    }

    /// <summary>
    /// Stops ambient and world audio instances without removing them from their lists, resets every
    /// registered object and light, and destroys all bullet holes.
    /// </summary>
    public void ResetCurrentLoadedLevel()
    {
        foreach (AudioEventInstance audioInstance in worldAmbientAudioEventInstances)
            ToolsAudio.StopAudioEvent(audioInstance.audioObjectInstance, true);

        foreach (AudioObject audioInstance in worldAudioEventInstances)
            ToolsAudio.StopAudioEvent(audioInstance, false);

        foreach (Obj_Properties_Class item in allObjectsList)
        {
            item.ResetObject();
        }

        foreach (Light_Controller item in allLightControllerList)
        {
            item.ResetLight();
        }

        // Destroy bullet holes
        foreach (GameObject item in allBulletHolesList)
        {
            Destroy(item);
        }

        allBulletHolesList.Clear();
    }

    /// <summary>
    /// Picks the room tone for the active scene (Apartment and others use BED_RoomTone) and builds
    /// its event path from the enum name, so each enum name must match an event under
    /// ambienceEventPath.
    /// </summary>
    public AudioObject CreatePlayerRoomToneAudioInstance()
    {
        AudioEventInstanceID roomTone = AudioEventInstanceID.BED_RoomTone;

        if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
            roomTone = AudioEventInstanceID.BED_Alone_RoomTone;
        else if (ToolsScenes.activeSceneType == SceneType.Office)
            roomTone = AudioEventInstanceID.BED_Office_RoomTone;

        string FMODpath = ToolsAudio.ambienceEventPath + roomTone.ToString();
        var instance = sfxInteractions.PlayOneShotWorldEventInstance(FMODpath, Vector3.zero, true, AudioObjecType.RoomTone);
        instance.noRoomOcclusion = true;

        return instance;
    }

    /// <summary>
    /// The overloads fill in defaults: not timeline dependent and location None.
    /// </summary>
    public AudioObject SetAudioAmbientInstance(AudioEventInstanceID eventID, bool startPlaying = true)
    {
        return SetAudioAmbientInstance(eventID, startPlaying, false);
    }

    public AudioObject SetAudioAmbientInstance(AudioEventInstanceID eventID, bool startPlaying, bool isTimelineDependent)
    {
        return SetAudioAmbientInstance(eventID, startPlaying, isTimelineDependent, Manager.currentLocation.None);
    }

    /// <summary>
    /// Matches every ambient instance with this eventID, with no early exit. With startPlaying,
    /// each match is stopped and a new instance started at its position; otherwise each is just
    /// stopped. Returns the last started instance, or null when nothing was started; an unknown ID
    /// logs an error.
    /// </summary>
    public AudioObject SetAudioAmbientInstance(AudioEventInstanceID eventID, bool startPlaying, bool isTimelineDependent, currentLocation locationDependent)
    {
        bool IDExists = false;
        AudioObject sfx = null;

        foreach (AudioEventInstance audioEventInstance in worldAmbientAudioEventInstances)
        {
            if (audioEventInstance.eventID == eventID)
            {
                IDExists = true;

                if (startPlaying)
                {
                    ToolsAudio.StopAudioEvent(audioEventInstance.audioObjectInstance, true);

                    string FMODpath = ToolsAudio.ambienceEventPath + eventID.ToString();
                    sfx = sfxInteractions.PlayOneShotWorldEventInstance(FMODpath, audioEventInstance.transform.position, audioEventInstance.noRoomOcclusion, AudioObjecType.Ambience);
                    audioEventInstance.audioObjectInstance = sfx;

                    if (isTimelineDependent)
                    {
                        audioEventInstance.audioObjectInstance.isTimelineDependent = true;
                        // A timeline-dependent instance is moved to the current world time so it
                        // stays in sync.
                        audioEventInstance.audioObjectInstance.MatchTimelinePosition(Story_World.worldTime);
                    }

                    audioEventInstance.audioObjectInstance.instanceLocation = locationDependent;
                }
                else
                {
                    ToolsAudio.StopAudioEvent(audioEventInstance.audioObjectInstance, true);
                }
            }
        }

        if (!IDExists)
            Utilities.LogError("SetAudioAmbientInstance(" + eventID + ") EventID was not found!");

        return sfx;
    }

    /// <summary>
    /// Returns the first instance with this eventID, or null after logging an error.
    /// </summary>
    public AudioEventInstance GetAudioAmbientInstance(AudioEventInstanceID eventID)
    {
        AudioEventInstance selectedInstance = null;

        foreach (AudioEventInstance audioEventInstance in worldAmbientAudioEventInstances)
        {
            if (audioEventInstance.eventID == eventID)
            {
                selectedInstance = audioEventInstance;
                break;
            }
        }

        if (selectedInstance == null)
            Utilities.LogError("GetAudioAmbientInstance(" + eventID + ") No instance was found!");

        return selectedInstance;
    }

    /// <summary>
    /// The phone exists in two scenes, so in Apartment the wife's phone is returned directly;
    /// elsewhere the phone is looked up in the pick-up list like any other ID. Returns null after
    /// logging when nothing matches.
    /// </summary>
    public Obj_Properties_Class GetPickUpObjectFromID(ObjectID selectedID)
    {
        if (selectedID == ObjectID.Phone) // Only object that has instances in two scenes
        {
            if (ToolsScenes.activeSceneType == SceneType.Apartment)
                return apartmentManager.objPhoneWife;
        }

        foreach (Obj_Properties_Class item in allPickUpObjectsList)
        {
            if (selectedID == item.baseDescription.objectID)
            {
                return item;
            }
        }

        ToolsImporter.LogError("GetPickUpObjectFromString(" + selectedID + ") object does NOT exist in the game!");
        return null;
    }

    /// <summary>
    /// Finds the elevator door and both mirror planes by name and path; if any is missing it logs
    /// and returns, leaving the timer and mirrors untouched. Otherwise the timer is reset and the
    /// mirrors hidden.
    /// </summary>
    public void InitializeElevatorDoors()
    {
        objElevatorDoor = GameObject.Find("Door_Elevator").GetComponent<Obj_Properties_Class>();
        elevatorDoorMirrorLeft = GameObject.Find("Door_Elevator/DoorPivot/Obj_DoorElevator_Bone/Bone_DoorLeft/Obj_MirrorPlane");
        elevatorDoorMirrorRight = GameObject.Find("Door_Elevator/DoorPivot/Obj_DoorElevator_Bone/Bone_DoorRight/Obj_MirrorPlane");

        if(objElevatorDoor == null || elevatorDoorMirrorLeft == null || elevatorDoorMirrorRight == null)
        {
            Debug.LogError("InitializeElevatorDoors() Could not find elevator doors!");
            return;
        }

        elevatorDoorTimer = 0;
        SetElevatorMirrors(false);
    }

    /// <summary>
    /// Acts only on a real change: opening or closing plays the elevator animation and a sound.
    /// ForceClosed closes the door only when it is open, without the elevator animation or sound.
    /// </summary>
    public void SetElevatorDoors(Obj_Properties_Class.DoorState selectedState)
    {
        if (selectedState == Obj_Properties_Class.DoorState.Open && objElevatorDoor.doorProperties.doorState != Obj_Properties_Class.DoorState.Open)
        {
            objElevatorDoor.doorProperties.SetDoorState(PlayerActionParameter.Open, Obj_Properties_Class.DoorAnimation.ElevatorOpen, sfxInteractions);
            objElevatorDoor.doorProperties.audioInstance = sfxInteractions.PlayObjectWorldEventInstance(objElevatorDoor.doorProperties.audioObjectEventPath, TrackID.InventoryHighlight, objElevatorDoor.gameObject);
        }
        else if (selectedState == Obj_Properties_Class.DoorState.Closed && objElevatorDoor.doorProperties.doorState != Obj_Properties_Class.DoorState.Closed)
        {
            objElevatorDoor.doorProperties.SetDoorState(PlayerActionParameter.Close, Obj_Properties_Class.DoorAnimation.ElevatorClose, sfxInteractions);
            objElevatorDoor.doorProperties.audioInstance = sfxInteractions.PlayObjectWorldEventInstance(objElevatorDoor.doorProperties.audioObjectEventPath, TrackID.InventorySlideIn, objElevatorDoor.gameObject);
        }
        else if (selectedState == Obj_Properties_Class.DoorState.ForceClosed && objElevatorDoor.doorProperties.doorState == Obj_Properties_Class.DoorState.Open)
        {
            objElevatorDoor.doorProperties.SetDoorState(PlayerActionParameter.Close, sfxInteractions);
        }
    }

    /// <summary>
    /// Closes an open elevator door in the Apartment scenes. While the player is outside and in the
    /// tutorial or in ApartmentAlone, it closes once the player has been away from the door for
    /// over 1 s of world time, about 61 frames at 60 fps. Otherwise it closes at once unless any
    /// active actor is in the Elevator or ExteriorHall.
    /// </summary>
    public void AutomaticallyCloseOpenElevatorDoors()
    {
        if (ToolsScenes.activeSceneType == SceneType.Apartment || ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
        {
            if (objElevatorDoor.doorProperties.doorState == Obj_Properties_Class.DoorState.Open)
            {
                if (!actorPlayerProperties.isInsideApartment.state && ((ToolsScenes.activeSceneType == SceneType.Apartment && storyPlayer.inTutorialMode) || (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)))
                {
                    if (actorPlayerProperties.currentHotspot.location != Manager.currentLocation.Elevator && !objElevatorDoor.doorProperties.IsActorInsideDoorMoveArea(actorPlayer))
                    {
                        elevatorDoorTimer += World_Interactions.worldDeltaTime;

                        if (elevatorDoorTimer > 1)
                        {
                            elevatorDoorTimer = 0;
                            SetElevatorDoors(Obj_Properties_Class.DoorState.Closed);
                            storyPlayer.introClosingElevatorDoors = true;
                        }
                    }
                    else
                        elevatorDoorTimer = 0;
                }
                else
                {
                    foreach (Transform transform in allActiveSceneActors)
                    {
                        Player_Properties currentActorProperties = transform.GetComponent<Player_Properties>();

                        if (currentActorProperties.currentHotspot.location == Manager.currentLocation.Elevator || currentActorProperties.currentHotspot.location == Manager.currentLocation.ExteriorHall)
                        {
                            return;
                        }

                    }

                    SetElevatorDoors(Obj_Properties_Class.DoorState.Closed);
                }
            }
        }
    }

    /// <summary>
    /// Turns both mirror planes on or off; InitializeElevatorDoors must have found them first.
    /// </summary>
    public void SetElevatorMirrors(bool state)
    {
        elevatorDoorMirrorLeft.SetActive(state);
        elevatorDoorMirrorRight.SetActive(state);
    }

    /// <summary>
    /// Toggles actor IK controllers; cop and wife are null-checked because they are only set in
    /// Apartment scenes, while the player is expected to be present.
    /// </summary>
    public void SetNonElevatorSceneItems(bool state)
    {
        if (actorCopProperties != null)
            actorCopProperties.IKController.enabled = state;

        if (actorWifeProperties != null)
            actorWifeProperties.IKController.enabled = state;

        actorPlayerProperties.IKController.enabled = state;
    }

    /// <summary>
    /// Re-renders only probes marked Static.
    /// </summary>
    public void RefreshStaticReflectionProbes()
    {
        foreach (RefProbe_Manager item in allReflectionProbes)
        {
            if (item.currentProbeType == RefProbe_Manager.ProbeType.Static)
            {
                item.RenderStaticReflectionProbe();
            }
        }
    }

    /// <summary>
    /// Returns null for None, Phone, World, and for actors not found in the current scene.
    /// </summary>
    public Transform GetActorFromName(Actors actorName)
    {
        Transform returnActor = null;

        if (actorName == Actors.Player)
        {
            returnActor = actorPlayer;
        }
        else if (actorName == Actors.Wife)
        {
            returnActor = actorWife;
        }
        else if (actorName == Actors.Cop)
        {
            returnActor = actorCop;
        }
        else if (actorName == Actors.Father)
        {
            returnActor = actorFather;
        }

        return returnActor;
    }

    /// <summary>
    /// Runs only after the office flashback has been lived and a pocket watch exists. If the watch
    /// is fading to the flashback, the wall clock is switched to game time outside ApartmentAlone
    /// and refreshed; otherwise a negative game-time mode is set back to game time without a
    /// refresh.
    /// </summary>
    public void SetWallClockFadeToOfficeFlashbackClockDials(bool enablingMainMenu)
    {
        //Check to see if wall clock needs to change destination (currentClockMode)
        if (storyPlayer.livedOfficeFlashback.state && currentPocketWatch != null)
        {
            if (currentPocketWatch.clockVariables.isFadingToOfficeFlashback || currentPocketWatch.clockVariables.startedApartmentFadeToOfficeFlashback)
            {
                if (ToolsScenes.activeSceneType != SceneType.ApartmentAlone)
                {
                    wallClockManager.currentClockMode = ClockModes.GameTime;
                    wallClockManager.UpdateClockMode();
                }
            }
            else
            {
                if (wallClockManager.currentClockMode == ClockModes.GameTimeNegative)
                {
                    wallClockManager.currentClockMode = ClockModes.GameTime;
                }
            }

        }
    }
}
