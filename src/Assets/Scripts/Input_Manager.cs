/*
 * Reads input each frame from Unity's Input API (keyboard, mouse and touch) and from Rewired
 * (gamepad), and writes it into shared InputKey objects that other code polls by field. Awake gets
 * Rewired player 0 and listens for last-active-controller changes; each change sorts the joystick
 * into a family by hardware GUID, and that family also picks the vibration settings.
 * InitializeInputKeys must run first: Update does nothing until it sets inputIsActive, and every
 * key is created there. Each Update checks whether the other device family was just used, swaps
 * the enabled EventSystem input module and the InputMode if so, then fills the keys for the
 * current mode. In gamepad mode an analog-stick cursor stands in for the mouse, and GamePadMode
 * switches between that free pointer and EventSystem UI navigation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Rewired;
using Rewired.Data.Mapping;
using RenmeVia.Vibration;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Awake fetches Manager with GetComponent, so it is looked up on this same GameObject. Several
/// members are static, so other code can read currentInputMode, currentControllerType and
/// inputPlayerAction without a reference to this component.
/// </summary>
public class Input_Manager : MonoBehaviour
{
    // Class Variables
    private List<InputKey> availableInputKeys = new List<InputKey>();

    private Manager manager = default;

    /// <summary>
    /// Set to Keyboard in Awake and changed afterwards only by HandleInputModuleChange, which also
    /// raises InputModeChanged.
    /// </summary>
    public static InputMode currentInputMode;


    /// <summary>
    /// Written only through SetCurrentControllerType, so ControllerTypeChanged fires just when the
    /// value actually changes.
    /// </summary>
    public static ControllerType currentControllerType { get; private set; }

    /// <summary>
    /// Seconds that a two-finger Menu gesture may stay at one finger before touch mode falls back
    /// to PlayerRest. MenuLeaveTimer adds up that time and is zeroed on every touch-mode change; at
    /// 60 fps the gap is about 12 frames.
    /// </summary>
    private const float MenuTriggerGap = 0.2f;
    private float MenuLeaveTimer = 0f;

    /// <summary>
    /// Only read in Gamepad input mode. Pointer moves cursorPosition with the analog stick, UI lets
    /// the EventSystem send navigation events, and None turns navigation events off.
    /// </summary>
    public GamePadMode gamePadMode { get; private set; }

    public event Action<GamePadMode> GamePadModeChanged;

    public event Action<InputMode> InputModeChanged;

    public event Action<ControllerType> ControllerTypeChanged;

    //Screen
    public Vector3 cursorPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Filled by SetCursorSensitivity and multiplied into the stick-driven cursor speed in
    /// HandleControllerInput.
    /// </summary>
    private float cursorSensitivity = 1.5f; // keep this private - sensitivity is affected by settings
    public float cursorMinSensitivity = 1.0f;
    public float cursorMaxSensitivity = 2.0f;
    /// <summary>
    /// Overwritten each gamepad frame from GetNavigationMoveVector and then read by
    /// UpdateControllerMode. The local of the same name in HandleInputModuleChange hides it there.
    /// </summary>
    public Vector2 moveVector = Vector2.zero; // vector used for dialogs and inventory menu
    public bool gamepadVibration = true;
    /// <summary>
    /// Factor on the stick cursor speed while the cursor is snapped; 0.25 gives a quarter of the
    /// normal speed.
    /// </summary>
    public float SnappedCursorSpeedScale = 0.25f;

    public enum GamePadMode
    {
        None,
        Pointer,
        UI
    }

    public enum InputMode
    {
        Keyboard,
        Gamepad,
        Touch,
        /// <summary>
        /// Mouse has the same underlying value (0) as Keyboard, so both names are one mode, and a
        /// switch can only have one case for them.
        /// </summary>
        Mouse = Keyboard,
    }

    /// <summary>
    /// Touch states: a first finger going down leads to PlayerAction, and reaching two fingers
    /// leads to Menu.
    /// </summary>
    public enum TouchMode
    {
        PlayerRest,
        PlayerAction,
        Menu,
        Debug
    }

    private TouchMode touchMode = TouchMode.PlayerRest;
    /// <summary>
    /// Finger count from the previous touch frame. Comparing against it tells whether fingers were
    /// added or lifted.
    /// </summary>
    private int lastTouchCount = 0;

    /// <summary>
    /// Family chosen in OnControllerChanged. Unknown is any joystick whose hardware GUID is in none
    /// of the three definition lists.
    /// </summary>
    public enum ControllerType
    {
        None,
        MouseKeyboard,
        XboxOne,
        Playstation,
        Switch,
        Unknown,
    }

    [Header("PLAYER CONTROLS")] public static InputKey inputPlayerAction;

    public InputKey inputSelectDebugObject;

    [Header("MISC")] public InputKey inputToggleMainMenu;
    public InputKey inputToggleExitCutscene;
    public InputKey inputEnableDebugOptions;
    public InputKey inputToggleDebugMenu;

    [Header("DEBUG")] 
    public InputKey inputUpdatePlayerDestination;
    public InputKey inputSnapActorPlayer;
    public InputKey inputSnapActorWife;
    public InputKey inputSnapActorCop;
    public InputKey inputSnapActorFather;

    public InputKey inputStopPlayerAction;
    public InputKey inputStopWifeActions;
    public InputKey inputStopCopActions;
    public InputKey inputStopFatherActions;

    public InputKey inputControlCop;
    public InputKey inputControlWife;

    public InputKey inputLookAtPosition;          
    public InputKey inputSnapGoToMarkerToMousePos;

    public InputKey inputFadeIn;
    public InputKey inputFadeOut;

    public InputKey inputTimeScaleFast;
    public InputKey inputTimeScaleSlow;

    public InputKey inputToggleShadowPlane;
    public InputKey inputToggleShadows;

    public InputKey inputGetCursorHotspot;
    public InputKey inputShowGlobalStats;
    public InputKey inputShowPlayerNavigationDebug;
    public InputKey inputShowPlayerActions;
    public InputKey inputShowDialogTimeline;
    public InputKey inputShowLineOfSight;
    public InputKey inputShowAudioDebug;
    public InputKey inputShowMusicDebug;
    public InputKey inputToggleDialogDebugMenu;
    public InputKey inputShowActorPivots;
    public InputKey inputTogglePickUpObjectOffsetEdit;
    public InputKey inputToggleDebugCam;
    public InputKey inputBackButton;
    public InputKey inputShoulderLeft;
    public InputKey inputShoulderRight;

    public InputKey inputKeyAlternateFullScreenMode;

    public GameObject cursorTexture;

    private Vector3 mouseDelta;
    private Vector3 lastMousePosition;

    public ControllerInputModule controllerInputModule;
    public StandaloneInputModule standaloneInputModule;

    private bool isCursorSnapped = false;

    /// <summary>
    /// Pairs a Rewired hardware joystick map, whose Guid identifies a controller model, with the
    /// vibration settings to use for that model.
    /// </summary>
    [Serializable]
    public class GamePadDefinition
    {
        public HardwareJoystickMap HardwareJoystickMap;
        public VibrationTypeSet VibrationTypeSet;

        public GamePadDefinition(HardwareJoystickMap hardwareJoystickMap, VibrationTypeSet vibrationTypeSet)
        {
            HardwareJoystickMap = hardwareJoystickMap;
            VibrationTypeSet = vibrationTypeSet;
        }
    }

    /// <summary>
    /// OnControllerChanged searches these lists in the order Xbox One, PlayStation, Switch, and the
    /// first GUID match wins. A GUID that appears in two lists is sorted by the earlier list.
    /// </summary>
    public List<GamePadDefinition> xboxOneControllers = new List<GamePadDefinition>();
    public List<GamePadDefinition> playstationControllers = new List<GamePadDefinition>();
    public List<GamePadDefinition> nxControllers = new List<GamePadDefinition>();

    /// <summary>
    /// Used for joysticks that match no list. It is wrapped in a GamePadDefinition whose joystick
    /// map is null.
    /// </summary>
    public VibrationTypeSet VibrationDefaultTypeSet;

    /// <summary>
    /// One logical input as other code polls it. triggerDown and triggerUp are single-frame edges,
    /// state is the held flag, and duration serves as a hold timer for the debug-enable combo.
    /// </summary>
    [Serializable]
    public class InputKey
    {
        public bool triggerDown;
        public bool triggerUp;
        public bool state;

        // Keep the raw position. This is useful in cases, such as when
        // the game is letter-boxed, where we don't want to include the
        // letter-boxed regions in our pixel position calculations.
        public Vector3 rawPosition;

        // Gets the cursor position as if there were no letter-boxes or
        // pillar-boxes on the screen. I.e. pos.x == 0 is the left-most
        // edge of the 16:9 aspect ratio region of the screen and pos.x
        // == Screen.width is the right-most.
        public Vector3 aspectRatioPosition;

        public string description;
        public float duration = 0f;

        /// <summary>
        /// Registering in the given list is what lets ResetInputKeys clear this key later.
        /// </summary>
        public InputKey(List<InputKey> inputKeyList)
        {
            inputKeyList.Add(this);
        }

        /// <summary>
        /// Clears the edges, held flag and timer but not the positions, so the last pointer
        /// position survives a reset.
        /// </summary>
        public void ResetInputKey()
        {
            this.triggerDown = false;
            this.triggerUp = false;
            this.state = false;
            this.duration = 0f;
        }

        /// <summary>
        /// Subtracts the camera viewport's pixel offset so the stored position is relative to the
        /// game area. Example: cameraRect.x = 0.125 on a 1920-wide screen gives an offset of 240,
        /// so a touch at x = 1000 becomes 760. The int cast truncates the offset to whole pixels.
        /// </summary>
        public void UpdatePosition(Vector3 pos, Rect cameraRect)
        {
            rawPosition = pos;
            pos.x -= (int) (cameraRect.x * Screen.width);
            pos.y -= (int) (cameraRect.y * Screen.height);
            aspectRatioPosition = pos;
        }
    }

    public void Awake()
    {
        manager = GetComponent<Manager>();

        // The rect is captured once, so a later change to the main camera's viewport is not seen
        // by UpdatePosition.
        var mainCamera = Camera.main;
        if (mainCamera != null)
        {
            // Save the original camera rect so we can remap our mouse cursor position.
            mainCameraRect = mainCamera.rect;
        }
        else
        {
            Debug.LogError("[Input_Manager]MainCamera is missing");
        }

        // Every action read in this class, from both the axis helpers and UpdateInputKey, comes
        // through this player 0.
        player = ReInput.players.GetPlayer(0);
        player.isPlaying = true;

        controllerChangedDelegate = OnControllerChanged;
        // Clearing first leaves this component's delegate as the only last-active-controller
        // callback registered with Rewired.
        ReInput.controllers.ClearLastActiveControllerChangedDelegates();
        ReInput.controllers.AddLastActiveControllerChangedDelegate(controllerChangedDelegate);
        // The defaults are set before the initial OnControllerChanged call. As a result
        // ControllerTypeChanged fires from Awake only when the last active controller is a
        // joystick.
        currentInputMode = InputMode.Keyboard;
        currentControllerType = ControllerType.MouseKeyboard;
        OnControllerChanged(ReInput.controllers.GetLastActiveController());
    }

    // We need it because we can't access controller.identifier.GuidProduct from editor. In runtime it works fine.
    // Known problem: https://forum.unity.com/threads/inputsystem-identifier-on-windows-uwp.531732/
    private void OnControllerChanged(Controller controller)
    {
        // The cast yields null for keyboard and mouse. Switching back to the mouse therefore drops
        // the joystick reference, and VibrateController then does nothing.
        lastActiveJoystick = controller as Joystick;

        // Controller types other than Joystick, Keyboard and Mouse leave both the controller type
        // and the definition as they were.
        switch (controller.type)
        {
            case Rewired.ControllerType.Joystick:
                if (ContainsControllerGuid(xboxOneControllers, controller, out GamePadDefinition xboxOneDefinition))
                {
                    SetCurrentControllerType(ControllerType.XboxOne);
                    currentGamePadDefinition = xboxOneDefinition;
                }
                else if (ContainsControllerGuid(playstationControllers, controller,
                    out GamePadDefinition playstationDefinition))
                {
                    SetCurrentControllerType(ControllerType.Playstation);
                    currentGamePadDefinition = playstationDefinition;
                }
                else if (ContainsControllerGuid(nxControllers, controller, out GamePadDefinition nxDefinition))
                {
                    SetCurrentControllerType(ControllerType.Switch);
                    currentGamePadDefinition = nxDefinition;
                }
                else
                {
                    SetCurrentControllerType(ControllerType.Unknown);
                    // Unrecognised pads still vibrate, using the default set. The null map here is
                    // never compared, because ContainsControllerGuid reads only definitions taken
                    // from the serialized lists.
                    currentGamePadDefinition = new GamePadDefinition(null, VibrationDefaultTypeSet);
                }

                break;

            case Rewired.ControllerType.Keyboard:
            case Rewired.ControllerType.Mouse:
                SetCurrentControllerType(ControllerType.MouseKeyboard);
                break;
        }
    }

    private void SetCurrentControllerType(ControllerType controllerType)
    {
        if (currentControllerType == controllerType)
        {
            return;
        }

        currentControllerType = controllerType;
        ControllerTypeChanged?.Invoke(currentControllerType);
    }

    /// <summary>
    /// Linear scan that compares each map's Guid with the controller's hardware type GUID. With an
    /// empty list it returns false and sets definition to null.
    /// </summary>
    private bool ContainsControllerGuid(List<GamePadDefinition> joystickMapList, Controller controller,
        out GamePadDefinition definition)
    {
        foreach (GamePadDefinition gamePadDefinition in joystickMapList)
        {
            if (gamePadDefinition.HardwareJoystickMap.Guid == controller.identifier.hardwareTypeGuid)
            {
                definition = gamePadDefinition;
                return true;
            }
        }

        definition = null;
        return false;
    }

    /// <summary>
    /// Returns the first setting whose event type matches, otherwise the set's Default. The caller
    /// checks for a null result.
    /// </summary>
    private VibrationSettings GetVibrationSettings(VibrationEventType vibrationEventType,
        VibrationTypeSet vibrationTypeSet)
    {
        foreach (VibrationSettings setting in vibrationTypeSet.VibrationSet)
        {
            if (setting.VibrationEventType == vibrationEventType)
            {
                return setting;
            }
        }


        return vibrationTypeSet.Default;
    }

    /// <summary>
    /// Does nothing when vibration is turned off, when mouse/keyboard is active, or before any pad
    /// has been classified. Otherwise it looks up the settings for this event in the current pad's
    /// set.
    /// </summary>
    public void VibrateController(VibrationEventType vibrationEventType)
    {
        if (!gamepadVibration ||
            currentControllerType == ControllerType.MouseKeyboard ||
            currentControllerType == ControllerType.None ||
            currentGamePadDefinition == null)
        {
            return;
        }

        VibrationSettings vibrationSettings =
            GetVibrationSettings(vibrationEventType, currentGamePadDefinition.VibrationTypeSet);

        if (vibrationSettings == null)
        {
            return;
        }

        if (lastActiveJoystick != null)
        {
            lastActiveJoystick.SetVibration(vibrationSettings.lowAmplitude, vibrationSettings.lowAmplitude,
                vibrationSettings.duration, vibrationSettings.duration);
        }
    }

    /// <summary>
    /// Offsets are fractions of half the screen, clamped to [-1, 1]. Y is negated because Unity
    /// screen y grows upward, so a positive y offset moves the cursor down. Example on 1920x1080:
    /// (0.5, 0.5) gives x = 1920 * 0.75 = 1440 and y = 1080 * 0.25 = 270.
    /// </summary>
    public void CenterCursorOnScreen(float xOffsetPercent = 0.0f, float yOffsetPercent = 0.0f)
    {
        var xPercent = 0.5f + Mathf.Clamp(xOffsetPercent, -1.0f, 1.0f) * 0.5f;
        var yPercent = 0.5f + Mathf.Clamp(yOffsetPercent, -1.0f, 1.0f) * -0.5f;
        cursorPosition.x = Screen.width * xPercent;
        cursorPosition.y = Screen.height * yPercent;
    }

    // Should called before scene transitions
    public void ResetInputKeys()
    {
        // Besides clearing every registered key, this returns touch tracking to zero fingers and
        // PlayerRest, so fingers still down on the next frame are counted as newly added.
        foreach (var inputKey in availableInputKeys)
        {
            inputKey.ResetInputKey();
        }

        lastTouchCount = 0;
        touchMode = TouchMode.PlayerRest;
    }

    /// <summary>
    /// Creates each key, which also registers it, and only then sets inputIsActive. Update stays
    /// idle until this runs, so it never reads these fields unset.
    /// </summary>
    public void InitializeInputKeys()
    {
        inputPlayerAction = new InputKey(availableInputKeys);
        inputSelectDebugObject = new InputKey(availableInputKeys);
        inputToggleMainMenu = new InputKey(availableInputKeys);
        inputToggleExitCutscene = new InputKey(availableInputKeys);
        inputToggleDebugMenu = new InputKey(availableInputKeys);
        inputEnableDebugOptions = new InputKey(availableInputKeys);
        inputUpdatePlayerDestination = new InputKey(availableInputKeys);
        inputSnapActorPlayer = new InputKey(availableInputKeys);
        inputSnapActorWife = new InputKey(availableInputKeys);
        inputSnapActorCop = new InputKey(availableInputKeys);
        inputSnapActorFather = new InputKey(availableInputKeys);
        inputStopPlayerAction = new InputKey(availableInputKeys);
        inputStopWifeActions = new InputKey(availableInputKeys);
        inputStopCopActions = new InputKey(availableInputKeys);
        inputStopFatherActions = new InputKey(availableInputKeys);
        inputControlCop = new InputKey(availableInputKeys);
        inputControlWife = new InputKey(availableInputKeys);
        inputLookAtPosition = new InputKey(availableInputKeys);
        inputSnapGoToMarkerToMousePos = new InputKey(availableInputKeys);
        inputFadeIn = new InputKey(availableInputKeys);
        inputFadeOut = new InputKey(availableInputKeys);
        inputTimeScaleFast = new InputKey(availableInputKeys);
        inputTimeScaleSlow = new InputKey(availableInputKeys);
        inputToggleShadowPlane = new InputKey(availableInputKeys);
        inputToggleShadows = new InputKey(availableInputKeys);
        inputGetCursorHotspot = new InputKey(availableInputKeys);
        inputShowGlobalStats = new InputKey(availableInputKeys);
        inputShowPlayerNavigationDebug = new InputKey(availableInputKeys);
        inputShowPlayerActions = new InputKey(availableInputKeys);
        inputShowDialogTimeline = new InputKey(availableInputKeys);
        inputShowLineOfSight = new InputKey(availableInputKeys);
        inputShowAudioDebug = new InputKey(availableInputKeys);
        inputShowMusicDebug = new InputKey(availableInputKeys);
        inputToggleDialogDebugMenu = new InputKey(availableInputKeys);
        inputShowActorPivots = new InputKey(availableInputKeys);
        inputTogglePickUpObjectOffsetEdit = new InputKey(availableInputKeys);
        inputToggleDebugCam = new InputKey(availableInputKeys);
        inputBackButton = new InputKey(availableInputKeys);
        inputShoulderLeft = new InputKey(availableInputKeys);
        inputShoulderRight = new InputKey(availableInputKeys);
        inputKeyAlternateFullScreenMode = new InputKey(availableInputKeys);

        inputIsActive = true;
    }


    /// <summary>
    /// Moves the operating-system cursor in desktop coordinates, where y grows downward. It is
    /// called when switching back to the mouse in fullscreen.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetCursorPos")]
    private static extern bool SetCursorPos(int x, int y);


    /// <summary>
    /// The mouse delta is sampled at the physics rate rather than once per rendered frame. Update
    /// reads the latest value for inputInUse, so it can repeat across frames between fixed steps.
    /// </summary>
    private void FixedUpdate()
    {
        mouseDelta = Input.mousePosition - lastMousePosition;
        lastMousePosition = Input.mousePosition;
    }

    /// <summary>
    /// The device-switch check runs before the per-mode switch, so a switch takes effect in the
    /// same frame and the keys are then filled for the new mode.
    /// </summary>
    private void Update()
    {
        if (inputIsActive)
        {
            HandleInputModuleChange();

            switch (currentInputMode)
            {
                case InputMode.Keyboard:
                    // The modifier flags are refreshed only in Keyboard mode and keep their last
                    // keyboard values in the other modes.
                    if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                    {
                        shiftDown = true;
                    }
                    else
                    {
                        shiftDown = false;
                    }

                    if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                    {
                        ctrlDown = true;
                    }
                    else
                    {
                        ctrlDown = false;
                    }

                    if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
                    {
                        altDown = true;
                    }
                    else
                    {
                        altDown = false;
                    }

                    // PLAYER ACTIONS
                    inputPlayerAction.triggerDown = Input.GetMouseButtonDown(0);
                    inputPlayerAction.triggerUp = Input.GetMouseButtonUp(0);
                    inputPlayerAction.state = Input.GetMouseButton(0);
                    // In keyboard mode the left mouse button drives the action key. Its positions
                    // come straight from the mouse and from AspectUtility rather than through
                    // UpdatePosition.
                    inputPlayerAction.rawPosition = Input.mousePosition;
                    inputPlayerAction.aspectRatioPosition = AspectUtility.mousePosition;


                    // The right mouse button fills the main-menu key.
                    if (Input.GetMouseButtonDown(1))
                    {
                        inputToggleMainMenu.triggerDown = true;
                    }
                    else
                    {
                        inputToggleMainMenu.triggerDown = false;
                    }

                    if (Input.GetMouseButtonUp(1))
                    {
                        inputToggleMainMenu.triggerUp = true;
                    }
                    else
                    {
                        inputToggleMainMenu.triggerUp = false;
                    }


                    // Escape fills the exit-cutscene key.
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        inputToggleExitCutscene.triggerDown = true;
                    }
                    else
                    {
                        inputToggleExitCutscene.triggerDown = false;
                    }

                    if (Input.GetKeyUp(KeyCode.Escape))
                    {
                        inputToggleExitCutscene.triggerUp = true;
                    }
                    else
                    {
                        inputToggleExitCutscene.triggerUp = false;
                    }

                    // Alt plus either Enter key sets only triggerDown on this key; its triggerUp
                    // and state are never written.
                    if (altDown && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
                    {
                        inputKeyAlternateFullScreenMode.triggerDown = true;
                    }
                    else
                    {
                        inputKeyAlternateFullScreenMode.triggerDown = false;
                    }

                    // -- DEBUG OPTIONS --- //
                    if (manager.guiDebug.enableDebugOptions)
                    {
                        // Once debug options are on, the press edge of Shift+X toggles the debug
                        // menu.
                        if (shiftDown && Input.GetKeyDown(KeyCode.X))
                        {
                            inputToggleDebugMenu.triggerDown = true;
                        }
                        else
                        {
                            inputToggleDebugMenu.triggerDown = false;
                        }
                    }

                    // Enable Debug with Shift + X with a KeyDown "timer"
                    if (ToolsScenes.activeSceneType != SceneType.MainMenu &&
                        manager.guiDebug.enableDebugOptions == false)
                    {
                        if (shiftDown && Input.GetKey(KeyCode.X))
                        {
                            inputEnableDebugOptions.state = true;
                        }
                        else
                        {
                            inputEnableDebugOptions.state = false;
                        }

                        // duration adds up real frame time while Shift+X stays held. Past 5
                        // seconds, debug options turn on and the debug menu opens in the same
                        // frame; releasing sooner resets the timer to zero. From the next frame
                        // this block is skipped, because enableDebugOptions is now true.
                        if (inputEnableDebugOptions.state == true)
                        {
                            inputEnableDebugOptions.duration += Time.deltaTime;

                            if (inputEnableDebugOptions.duration > 5.0f)
                            {
                                manager.guiDebug.enableDebugOptions = true;
                                inputToggleDebugMenu.triggerDown = true;
                            }
                        }
                        else
                        {
                            inputEnableDebugOptions.duration = 0.0f;
                        }
                    }

                    // --- DEBUG KEY SHORTCUTS ---- // 
                    if (ToolsScenes.activeSceneType != SceneType.MainMenu && manager.guiDebug.enableKeyboardShortcuts.isEnabled)
                    {
                        // Shift+D toggles the dialog debug menu.
                        if (shiftDown && Input.GetKeyDown(KeyCode.D))
                        {
                            inputToggleDialogDebugMenu.triggerDown = true;
                        }
                        else
                        {
                            inputToggleDialogDebugMenu.triggerDown = false;
                        }

                        // last clicked "select" object
                        inputSelectDebugObject.triggerDown = Input.GetMouseButtonDown(2);

                        // -- UPDATE PLAYER DESTINATION "on the fly" -- //
                        inputUpdatePlayerDestination.state = Input.GetKey(KeyCode.K);
                        
                        // The single-key shortcuts below are read only with neither Shift nor Ctrl
                        // held, so Shift+X and Shift+D do not also set the X and D-free shortcuts.
                        // While a modifier is held these keys keep their last values instead of
                        // being cleared.
                        if (!shiftDown && !ctrlDown)
                        {
                            inputSnapActorPlayer.triggerDown = Input.GetKeyDown(KeyCode.Alpha1);
                            inputSnapActorWife.triggerDown = Input.GetKeyDown(KeyCode.Alpha2);
                            inputSnapActorCop.triggerDown = Input.GetKeyDown(KeyCode.Alpha3);
                            inputSnapActorFather.triggerDown = Input.GetKeyDown(KeyCode.Alpha4);

                            inputStopPlayerAction.triggerDown = Input.GetKeyDown(KeyCode.O);
                            inputStopWifeActions.triggerDown = Input.GetKeyDown(KeyCode.I);
                            inputStopCopActions.triggerDown = Input.GetKeyDown(KeyCode.U);

                            // Testing for controlling cop during night
                            inputControlCop.state = Input.GetKey(KeyCode.C);

                            // Testing for controlling wife during night and day
                            inputControlWife.state = Input.GetKey(KeyCode.X);

                            inputLookAtPosition.triggerDown = Input.GetKeyDown(KeyCode.L);

                            inputSnapGoToMarkerToMousePos.triggerDown = Input.GetKeyDown(KeyCode.R);

                            // These use GetKeyDown, so state is true only on the frame the key
                            // goes down.
                            inputFadeIn.state = Input.GetKeyDown(KeyCode.F);
                            inputFadeOut.state = Input.GetKeyDown(KeyCode.G);

                            inputTimeScaleFast.state = Input.GetKey(KeyCode.Space);
                            inputTimeScaleSlow.state = Input.GetKey(KeyCode.A);

                            inputToggleShadowPlane.triggerDown = Input.GetKeyDown(KeyCode.F11);
                            inputToggleShadows.triggerDown = Input.GetKeyDown(KeyCode.F10);

                            inputGetCursorHotspot.triggerDown = Input.GetKeyDown(KeyCode.Alpha5);

                            inputShowGlobalStats.triggerDown = Input.GetKeyDown(KeyCode.F3);
                            inputShowPlayerNavigationDebug.triggerDown = Input.GetKeyDown(KeyCode.F4);
                            inputShowPlayerActions.triggerDown = Input.GetKeyDown(KeyCode.F5);
                            inputShowDialogTimeline.triggerDown = Input.GetKeyDown(KeyCode.F6);
                            inputShowAudioDebug.triggerDown = Input.GetKeyDown(KeyCode.F7);
                            inputShowMusicDebug.triggerDown = Input.GetKeyDown(KeyCode.F8);
                            inputShowLineOfSight.triggerDown = Input.GetKeyDown(KeyCode.F9);
                            inputShowActorPivots.triggerDown = Input.GetKeyDown(KeyCode.Alpha8);

                            inputTogglePickUpObjectOffsetEdit.triggerDown = Input.GetKeyDown(KeyCode.Alpha9);
                            
                            inputToggleDebugCam.triggerDown = Input.GetKeyDown(KeyCode.Q);
                        }
                    }

                    // Mouse motion since the last fixed step, or any held key, counts as keyboard
                    // input in use. That keeps HandleInputModuleChange from switching to gamepad
                    // on the next frame.
                    inputInUse = !Mathf.Approximately(mouseDelta.sqrMagnitude, 0.0f) || Input.anyKey;
                    break;

                case InputMode.Gamepad:
                    // The OS cursor is hidden every gamepad frame.
                    Cursor.visible = false;

                    UpdateInputKey(inputPlayerAction, "Submit");
                    inputSelectDebugObject.triggerDown = false;

                    // Pause feeds both the main-menu key and the exit-cutscene key, so one press
                    // sets both.
                    UpdateInputKey(inputToggleMainMenu, "Pause");
                    UpdateInputKey(inputToggleExitCutscene, "Pause");

                    HandleControllerInput();
                    break;

                // Touch mode clears the mouse-driven keys every frame, then rebuilds
                // inputPlayerAction only while touchMode is PlayerAction.
                case InputMode.Touch:
                    Cursor.visible = false;
                    inputToggleMainMenu.ResetInputKey();
                    inputToggleExitCutscene.ResetInputKey();
                    inputPlayerAction.ResetInputKey();
                    inputTimeScaleFast.state = false;

                    int currentTouchCount = Input.touchCount;
                    // Touch mode changes only when the finger count changes. Lifting all fingers
                    // returns to PlayerRest and sets the menu triggerUp if coming from Menu. A
                    // count that rises to one starts PlayerAction, and one that rises to two
                    // enters Menu. Falling from two to one, or any count above two, keeps the
                    // current mode.
                    if (currentTouchCount != lastTouchCount)
                    {
                        TouchMode currentTouchMode = touchMode;

                        switch (currentTouchCount)
                        {
                            case 0:
                                if (touchMode == TouchMode.Menu)
                                    inputToggleMainMenu.triggerUp = true;
                                currentTouchMode = TouchMode.PlayerRest;
                                break;
                            case 1:
                                if (lastTouchCount < currentTouchCount)
                                    currentTouchMode = TouchMode.PlayerAction;
                                break;
                            case 2:
                                if (lastTouchCount < currentTouchCount)
                                    currentTouchMode = TouchMode.Menu;
                                break;
                        }

                        lastTouchCount = currentTouchCount;

                        if (currentTouchMode != touchMode)
                        {
                            MenuLeaveTimer = 0f;
                            touchMode = currentTouchMode;
                        }
                    }
                    else if (currentTouchCount == 1 && touchMode == TouchMode.Menu)
                    {
                        MenuLeaveTimer += Time.deltaTime;
                        if (MenuLeaveTimer >= MenuTriggerGap)
                        {
                            touchMode = TouchMode.PlayerRest;
                            MenuLeaveTimer = 0f;
                        }
                    }

                    switch (touchMode)
                    {
                        case TouchMode.PlayerAction:
                            // GetTouch(0) is the first finger. Began gives triggerDown, Ended or
                            // Canceled gives triggerUp, and Began, Moved or Stationary keep state
                            // true. The position goes through UpdatePosition with the rect saved
                            // in Awake.
                            Touch touch = Input.GetTouch(0);
                            var triggerDown = touch.phase == TouchPhase.Began;
                            var triggerUp = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                            var state = triggerDown || touch.phase == TouchPhase.Stationary ||
                                        touch.phase == TouchPhase.Moved;
                            Vector3 pos = touch.position;

                            inputPlayerAction.triggerDown = triggerDown;
                            inputPlayerAction.triggerUp = triggerUp;
                            inputPlayerAction.state = state;
                            inputPlayerAction.UpdatePosition(pos, mainCameraRect);
                            break;
                        case TouchMode.Debug:
                            inputTimeScaleFast.state = Input.touchCount == 3;
                            break;
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Skipped whenever the current device was in use on the previous frame, so a switch needs a
    /// frame without current-device input. Keyboard to Gamepad happens on any navigation or stick
    /// axis, or a press of joystick-1 buttons 0 to 9. Gamepad to Keyboard happens only on mouse
    /// axis motion, never on keyboard keys alone.
    /// </summary>
    private void HandleInputModuleChange()
    {
        if (inputInUse)
        {
            return;
        }

        Vector2 moveVector;

        if (currentInputMode == InputMode.Keyboard)
        {
            // Check if there was movement on the game pad
            moveVector = Vector2.zero;
            moveVector += GetNavigationMoveVector();
            moveVector += GetAnalogStickAxis();
            bool isButtonPressed = false;
            // KeyCode.Joystick1Button0 through Joystick1Button9 are consecutive enum values, so
            // adding i walks the first ten buttons of joystick 1.
            for (int i = 0; i < 10; i++)
            {
                if (Input.GetKeyDown(KeyCode.Joystick1Button0 + i))
                {
                    isButtonPressed = true;
                    break;
                }
            }

            if (isButtonPressed || !Mathf.Approximately(moveVector.sqrMagnitude, 0.0f))
            {
                // Permanently change mode
                standaloneInputModule.enabled = false;
                controllerInputModule.enabled = true;
                currentInputMode = InputMode.Gamepad;
                NotifyInputModeChanged(InputMode.Gamepad);

                //if the game is in fullscreen, the cursor shouldnt be snapped to its previous position
                if (Screen.fullScreen)
                {
                    cursorPosition = Input.mousePosition;
                }
            }
        }
        else if (currentInputMode == InputMode.Gamepad)
        {
            // Check if there was movement on the mouse
            moveVector = Vector2.zero;
            moveVector.x += Input.GetAxis("Mouse X");
            moveVector.y += Input.GetAxis("Mouse Y");

            if (!Mathf.Approximately(moveVector.sqrMagnitude, 0.0f))
            {
                if (gamePadMode == GamePadMode.UI)
                {
                    // Change game pad mode to Game if mouse motion was detected
                    ActivateControllerPointerMode();
                }

                // Clears the controller module's selection under the virtual pointer before that
                // module is disabled.
                controllerInputModule.DeselectUnderPointer();

                // Permanently change mode
                standaloneInputModule.enabled = true;
                controllerInputModule.enabled = false;
                currentInputMode = InputMode.Keyboard;
                NotifyInputModeChanged(InputMode.Keyboard);

                // In fullscreen the OS cursor is moved to where the virtual cursor last was. Y is
                // flipped between Unity's upward axis and the desktop's downward axis; with
                // Screen.height 1080 and rawPosition.y 300, the call gets y = 780.
                if (Screen.fullScreen)
                {
                    SetCursorPos((int) inputPlayerAction.rawPosition.x, Screen.height - (int) inputPlayerAction.rawPosition.y);
                }
            }
        }
    }

    /// <summary>
    /// None is handled here. Pointer and UI go through the same helpers that UpdateControllerMode
    /// uses, and each path raises GamePadModeChanged.
    /// </summary>
    public void SetGamePadMode(GamePadMode state)
    {
        switch (state)
        {
            case GamePadMode.None:
                gamePadMode = GamePadMode.None;

                inputPlayerAction.ResetInputKey();
                EventSystem.current.sendNavigationEvents = false;

                GamePadModeChanged?.Invoke(gamePadMode);
                break;
            case GamePadMode.Pointer:
                ActivateControllerPointerMode();
                break;
            case GamePadMode.UI:
                ActivateControllerUIMode();
                break;
        }
    }

    private void NotifyInputModeChanged(InputMode inputMode)
    {
        // Reset cursor snapping for special case where player uses both keyboard /mouse and controller
        isCursorSnapped = false;
        InputModeChanged?.Invoke(inputMode);
    }

    /// <summary>
    /// Maps a 0-to-1 setting linearly onto the min-max range. With the defaults, 0.5 gives 1.5;
    /// Mathf.Lerp clamps its t, so values outside 0 to 1 stay within the range.
    /// </summary>
    public void SetCursorSensitivity(float sensitivity)
    {
        cursorSensitivity = Mathf.Lerp(cursorMinSensitivity, cursorMaxSensitivity, sensitivity);
    }

    /// <summary>
    /// Snapping moves the cursor to snappedPos, and stick movement is then scaled by
    /// SnappedCursorSpeedScale. Unsnapping leaves the cursor where it is, and
    /// NotifyInputModeChanged also clears the snap.
    /// </summary>
    public void SetCurorSnapped(bool snap, Vector3 snappedPos)
    {
        isCursorSnapped = snap;

        if (isCursorSnapped)
        {
            cursorPosition = snappedPos;
        }
    }

    public void SendScrollEvent(Vector2 scrollDelta, GameObject scrollGameObject)
    {
        // Zero deltas are dropped, so no empty scroll event reaches the controller module.
        if (!Mathf.Approximately(scrollDelta.sqrMagnitude, 0.0f))
        {
            controllerInputModule.SendScrollEvent(scrollDelta, scrollGameObject);
        }
    }

    public void SkipControllerNextMoveEvent()
    {
        controllerInputModule.SkipNextMoveEvent();
    }

    private void HandleControllerInput()
    {
        // Computed before the shoulder keys are read below, so the shoulder contribution uses the
        // previous frame's shoulder state.
        moveVector = GetNavigationMoveVector();

        UpdateInputKey(inputBackButton, "Back");
        UpdateInputKey(inputShoulderLeft, "Shoulder Left");
        UpdateInputKey(inputShoulderRight, "Shoulder Right");

        UpdateControllerMode();

        if (gamePadMode == GamePadMode.Pointer || gamePadMode == GamePadMode.UI)
        {
            if (gamePadMode == GamePadMode.Pointer)
            {
                // At full stick and sensitivity 1, the cursor moves half the aspect-region height
                // per second, using unscaled time so Time.timeScale has no effect. Example: height
                // 1080 at 60 fps gives 1080 * 0.5 / 60 = 9 px per frame. Sensitivity 1.5 makes
                // that 13.5 px, and snapped at 0.25 it becomes 3.375 px.
                float aspectRatioHeight = AspectUtility.screenHeight * 0.5f * Time.unscaledDeltaTime;
                Vector2 rightStickAxis = GetAnalogStickAxis();

                float snapSpeedScale = isCursorSnapped ? SnappedCursorSpeedScale : 1.0f;
                float deltaScale = cursorSensitivity * aspectRatioHeight * snapSpeedScale;

                cursorPosition.x += rightStickAxis.x * deltaScale;
                cursorPosition.y += rightStickAxis.y * deltaScale;
            }

            // The clamp runs in both Pointer and UI mode, keeping the cursor within 0 to the
            // aspect-region size before UpdatePosition subtracts the camera offset.
            cursorPosition.x = Mathf.Clamp(cursorPosition.x, 0, AspectUtility.screenWidth);
            cursorPosition.y = Mathf.Clamp(cursorPosition.y, 0, AspectUtility.screenHeight);

            inputPlayerAction.UpdatePosition(cursorPosition, mainCameraRect);
        }

        // In UI mode with nothing selected, the current screen's main selectable is chosen so
        // navigation has a starting point.
        if (gamePadMode == GamePadMode.UI && EventSystem.current.currentSelectedGameObject == null)
        {
            Selectable mainSelectable = FindUIMainSelectable(true);
            if (mainSelectable != null)
            {
                EventSystem.current.SetSelectedGameObject(mainSelectable.gameObject);
            }
        }

        // Gamepad input counts as in use if any key or button is held. Otherwise it counts if the
        // squared navigation and stick magnitudes add up to more than 0.015625 (0.125 squared).
        // Example: a stick at 0.1 on one axis gives 0.01 and does not count, while 0.13 gives
        // 0.0169 and does.
        inputInUse = Input.anyKey;

        if (!inputInUse)
        {
            float moveVectorLength = 0.0f + moveVector.sqrMagnitude;
            moveVectorLength += GetAnalogStickAxis().sqrMagnitude;
            if (moveVectorLength > 0.015625f)
            {
                inputInUse = true;
            }
        }
    }

    #region Vector Utility

    /// <summary>
    /// lastActiveJoystick and currentGamePadDefinition are set in OnControllerChanged and read by
    /// VibrateController.
    /// </summary>
    private Player player;
    private Rect mainCameraRect;
    private Joystick lastActiveJoystick;
    private GamePadDefinition currentGamePadDefinition;
    private bool shiftDown;
    private bool ctrlDown;
    private bool altDown;
    private bool inputIsActive;

    private ActiveControllerChangedDelegate controllerChangedDelegate;
    /// <summary>
    /// True when the current mode's device produced input this frame. It blocks
    /// HandleInputModuleChange on the next frame.
    /// </summary>
    private bool inputInUse;
    public static bool inMenu;

    /// <summary>
    /// Starts from the raw UI axes, then the shoulder buttons add -1 or +1: vertically while a
    /// dialog is showing, and horizontally while the inventory state is Disabled. Both can apply,
    /// and the result is not clamped, so a full right axis plus the right shoulder gives x = 2.
    /// </summary>
    private Vector2 GetNavigationMoveVector()
    {
        var ret = new Vector2(player.GetAxisRaw("UI Horizontal"), player.GetAxisRaw("UI Vertical"));

        if (manager.dialogDisplay.IsShowing())
        {
            if (inputShoulderLeft.state)
            {
                ret.y -= 1;
            }

            if (inputShoulderRight.state)
            {
                ret.y += 1;
            }
        }

        if (manager.inventoryManager.currentInventoryState == PlayerInventoryState.Disabled)
        {
            if (inputShoulderLeft.state)
            {
                ret.x -= 1;
            }

            if (inputShoulderRight.state)
            {
                ret.x += 1;
            }
        }

        return ret;
    }

    /// <summary>
    /// Raw Horizontal and Vertical values for player 0. They move the pointer and also count toward
    /// detecting gamepad use.
    /// </summary>
    public Vector2 GetAnalogStickAxis()
    {
        return new Vector2(player.GetAxisRaw("Horizontal"), player.GetAxisRaw("Vertical"));
    }

    /// <summary>
    /// In Pointer mode, navigation input switches to UI mode when a main selectable exists and the
    /// inventory canvas is not shown. That selectable gets selected, and the next move event is
    /// skipped unless a dialog shows without the main menu. In UI mode, analog-stick motion
    /// switches back to Pointer mode.
    /// </summary>
    private void UpdateControllerMode()
    {
        if (gamePadMode == GamePadMode.Pointer)
        {
            if (!Mathf.Approximately(moveVector.sqrMagnitude, 0.0f))
            {
                var mainSelectable = FindUIMainSelectable(true);
                if (manager.inventoryManager.inventoryCanvasIsBeingDisplayed || mainSelectable == null)
                {
                    return;
                }

                controllerInputModule.DeselectUnderPointer();

                if (!manager.dialogDisplay.IsShowing() || manager.guiMainMenu.IsShowing())
                {
                    controllerInputModule.SkipNextMoveEvent();
                }

                EventSystem.current.SetSelectedGameObject(mainSelectable.gameObject);
                ActivateControllerUIMode();
            }
        }
        else
            if (gamePadMode == GamePadMode.UI)
            {
                if (manager.inventoryManager.inventoryCanvasIsBeingDisplayed || EventSystem.current == null &&
                                                                             EventSystem.current.currentSelectedGameObject ==
                                                                             null)
                {
                    ActivateControllerPointerMode();
                }
                else if (!Mathf.Approximately(GetAnalogStickAxis().sqrMagnitude, 0.0f))
                {
                    ActivateControllerPointerMode();
                }
            }
    }


    /// <summary>
    /// Looks in priority order: popups (only when the manager allows popups), the main menu (which
    /// receives dropdownFallback), the dialog, then the phone. Returns null when none of them is
    /// showing.
    /// </summary>
    private Selectable FindUIMainSelectable(bool dropdownFallback = false)
    {
        Selectable selectable = null;

        if (manager.CanShowPopUps && manager.guiPopUpsManager.IsPopupsOpen())
        {
            selectable = manager.guiPopUpsManager.GetUISelectable();
        }
        else if (manager.guiMainMenu.IsShowing())
        {
            selectable = manager.guiMainMenu.GetUISelectable(dropdownFallback);
        }
        else if (manager.dialogDisplay.IsShowing())
        {
            selectable = manager.dialogDisplay.GetUISelectable();
        }
        else if (manager.phoneManager.IsShowing())
        {
            selectable = manager.phoneManager.activePlayerPhone.GetUISelectable();
        }

        return selectable;
    }

    /// <summary>
    /// Pointer mode resets the action key and the player navigation's last mouse-down time, clears
    /// the selection and turns off navigation events, then notifies listeners.
    /// </summary>
    private void ActivateControllerPointerMode()
    {
        gamePadMode = GamePadMode.Pointer;
        manager.actorPlayerNavigation.ResetLastMouseButtonDownTime();
        inputPlayerAction.ResetInputKey();
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.sendNavigationEvents = false;
        GamePadModeChanged?.Invoke(gamePadMode);
    }

    /// <summary>
    /// UI mode turns navigation events back on. The selection is set by the caller, or by the next
    /// HandleControllerInput frame if nothing is selected.
    /// </summary>
    private void ActivateControllerUIMode()
    {
        gamePadMode = GamePadMode.UI;
        inputPlayerAction.ResetInputKey();
        EventSystem.current.sendNavigationEvents = true;
        GamePadModeChanged?.Invoke(gamePadMode);
    }

    /// <summary>
    /// Copies a Rewired action's press edge, release edge and held state for player 0 into the key;
    /// duration and positions are left unchanged.
    /// </summary>
    private void UpdateInputKey(InputKey inputKey, string buttonName)
    {
        inputKey.triggerDown = player.GetButtonDown(buttonName);
        inputKey.triggerUp = player.GetButtonUp(buttonName);
        inputKey.state = player.GetButton(buttonName);
    }

    #endregion
}
