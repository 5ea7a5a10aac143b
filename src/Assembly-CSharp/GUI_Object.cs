/*
 * Drives the game's on-screen pointer and the floating label that names whatever the player points
 * at. Each frame, Update runs once level setup is done. It asks GetLatestCursorMode for a cursor
 * mode, which DefineMouseCursorIcon passes to an AnimatedCursor: a canvas prefab driven through
 * Animator parameters. Update then picks which hovered transform, if any, should be named, and
 * passes it to DefineDisplaySelectedObjectName. On touch input that method hands the text to the
 * dialog display; otherwise it places a TextMeshPro label near the object and keeps it inside the
 * canvas width. Awake only fetches the Manager, so InitializeGUIObject has to run before the
 * per-frame paths that use the player components, the cursor and the name canvas. The chosen
 * cursor mode also sets the click sound that TriggerUpAction plays, and TriggerUpdates replays the
 * click animation while a dialog line is being skipped.
 */
using System;
using RenmeVia;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUI_Object : MonoBehaviour
{
    #region References

    /// <summary>
    /// Taken from the same GameObject in Awake; every per-frame method reads scene, input and story
    /// state through it.
    /// </summary>
    Manager manager;
    /// <summary>
    /// The three player components below are found by name in InitializeGUIObject and are read on
    /// every frame afterwards.
    /// </summary>
    Player_Navigation playerNavigation;
    Player_Interactions playerInteractions;
    Player_Properties playerProperties;
    #endregion
    #region Public Variables

    public Texture2D activeCursorTexture;
    private Vector2 cursorHotSpot = new Vector2(16f, 16f);
    private UnityEngine.CursorMode cursorMode;
    public GameObject canvasCursorPrefab;
    public bool useHardwareCursor;
    #endregion
    #region Cursor Variables

    public Texture2D cursorInteractiveObject;
    public Texture2D cursorDefault;
    public Texture2D cursorFastForward;
    public Texture2D cursorFastForwardActive;
    public Texture2D cursorDialogOffice;
    public Texture2D cursorBusy;
    public Texture2D cursorTarget;
    public Texture2D cursorPickUp;
    public Texture2D cursorInvalid;
    public Camera cursorCamera;
    public Vector2 selectedObjectScreenPos;
    public Vector2 hoverObjectScreenPos;
    // The amount of pixels distance between the object name and the edge of the screen.
    int objNamePadding = 10;
    public GameObject objNameGameObject;
    public Canvas objNameCanvas;
    /// <summary>
    /// The RectTransform and text of the child named "ObjectName_Text" inside the instantiated name
    /// canvas; DefineDisplaySelectedObjectName moves and rewrites them.
    /// </summary>
    private RectTransform objNameRectTransform;
    private TextMeshProUGUI objNameText;
    /// <summary>
    /// Font size read once from the text component at setup, so the non-Latin multiplier is always
    /// applied to this base size and never builds up frame after frame.
    /// </summary>
    private float objNameFontSize;

    // The left pivot point of the graphic. Additional pivot points could be allocated to facilitate more pivots.
    public float objPivotLeft = 1;
    // The right pivot point of the graphic. Additional pivot points could be allocated to facilitate more pivots.
    public float objPivotRight;
    

    // Cursor Dynamic Sizing
    private Rect cursorRect = new Rect(0, 0, 32, 32);
    // The size with which the cursor is drawn 
    public float cursorSize = 32;
    // The reference resolution that the cursor's cursorSize is set for
    public int cursorReferenceScreenHeight = 1080;
    // Current Screen Height, stored to check for changes in screen resolution, to trigger recalculation of cursor scaling
    private int currentScreenHeight = 1080; // 1080p - most common resolution.
    // Platform cursor scale change, eg for gamepad vs mobile vs desktop
    private float platformCursorScale = 1f;
    #endregion
    #region Cursor Variables

    /// <summary>
    /// Raw gamepad pointer position stored by HandleGamepadCursor; DefineMouseCursorIcon moves the
    /// canvas cursor to it when drawCursor is set.
    /// </summary>
    private Vector3 cursorPosition;
    private bool drawCursor;
    private bool drawCursorHoverObject;
    /// <summary>
    /// The hover target that last caused a controller vibration, so the rumble fires once per new
    /// target and not on every frame spent hovering it.
    /// </summary>
    private Transform lastHoverVibrateObject;
    /// <summary>
    /// Public copy of the mode last computed in DefineMouseCursorIcon; GetLatestCursorMode has a
    /// local variable with the same name that hides it inside that method.
    /// </summary>
    public CursorMode latestCursorMode;
    public AnimatedCursor canvasAnimatedCursor;
    #endregion

    /// <summary>
    /// Recomputed by DefineAimGunState; GetSelectedObjScreenNamePosition reads it to decide whether
    /// a bone hit gets a spine-based label position.
    /// </summary>
    public bool isAimingGun;

    #region Main Methods

    private void Awake()
    {
        // Manager has to sit on this same GameObject; everything else in the class reads it.
        manager = GetComponent<Manager>();
    }

    public void InitializeGUIObject()
    {
        // GameObject.Find returns null when no object has this name, so setup throws here if the
        // player actor is missing.
        playerNavigation = GameObject.Find("ACTOR_PLAYER").GetComponent<Player_Navigation>();
        playerInteractions = GameObject.Find("ACTOR_PLAYER").GetComponent<Player_Interactions>();
        playerProperties = GameObject.Find("ACTOR_PLAYER").GetComponent<Player_Properties>();

        // setup animated cursor
        canvasAnimatedCursor = new AnimatedCursor(canvasCursorPrefab);

        // Forced off, so any input mode except gamepad follows the software canvas cursor path in
        // DefineMouseCursorIcon.
        useHardwareCursor = false;

        // setup cursor
        activeCursorTexture = cursorDefault;
        

        // setup objName canvas
        GameObject objNameScreenSpaceCanvasGameObject = (GameObject)Instantiate(objNameGameObject);
        objNameScreenSpaceCanvasGameObject.name = "Canvas_ObjectName";
        objNameCanvas = objNameScreenSpaceCanvasGameObject.GetComponent<Canvas>();
        // Walks every Transform under the name canvas, including the root. If more than one is
        // named "ObjectName_Text", the last match wins; if none is, the text fields stay null.
        foreach (Transform childTransform in objNameCanvas.gameObject.GetComponentsInChildren<Transform>())
        {
            if (childTransform.name == "ObjectName_Text")
            {
                objNameRectTransform = childTransform.GetComponent<RectTransform>();
                objNameText = childTransform.GetComponent<TextMeshProUGUI>();
                // Cleared so that no placeholder text shows before the first hover.
                objNameText.text = "";
                objNameFontSize = objNameText.fontSize;
            }
        }    
    }

    private void Update()
    {
        // Update cursor if user is not currently in one of the transition screens.
        if (manager.oneTimeGameLevelLoadSetupIsComplete == true)
        {
            DefineMouseCursorIcon();
            DefineAimGunState();
        }

        // These resets run after DefineMouseCursorIcon has already used drawCursor and
        // cursorPosition. A position that HandleGamepadCursor stores at the end of this frame is
        // therefore applied on the next frame.
        Transform selectedObject = null;
        drawCursorHoverObject = false;
        drawCursor = false;

        if ((ToolsScenes.activeSceneType != SceneType.Transition)
            && (manager.worldInteractions.showPlayerGUI == true))
        {
            // No object name is picked while the main menu is open, but the overrides below and
            // the display call still run, so the label gets cleared.
            if (manager.worldInteractions.showingMainMenu == false)
            {
                // For drawing pickup object name.
                if ((playerNavigation.mouseButtonDown == true)
                    && (playerNavigation.isTouchHovering == false)
                    && (playerNavigation.secondarySelection == true))
                {
                    // Input y is flipped against Screen.height, giving a top-left-origin position;
                    // on a 1080-pixel screen a raw y of 1000 becomes 80.
                    hoverObjectScreenPos = new Vector2(
                        Input_Manager.inputPlayerAction.rawPosition.x,
                        Screen.height - Input_Manager.inputPlayerAction.rawPosition.y);
                    
                    // Holding the player's own gun over an item in the ActorUI slot shows no name;
                    // every other drag target gets the hover object's name, which may be null.
                    if ((playerNavigation.selectedObject.tag == "Object")
                        && (playerNavigation.selectedObject.GetComponent<Obj_Properties_Class>().usableType == Obj_Properties_Class.usableTypeList.Gun)
                        && (playerNavigation.selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer == manager.actorPlayer)
                        && (playerNavigation.hoverObject != null)
                        && (playerNavigation.hoverObject.tag == "Object")
                        && (playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI))
                    {
                        selectedObject = null;
                    }
                    else
                    {
                        selectedObject = playerNavigation.hoverObject;
                    }
                }
                // For drawing mouse hover object name.
                else if ((playerNavigation.hoverObject != null)
                         && (playerProperties.currentActorContent.currentStory == manager.storyPlayer.IdleStory)
                         && (manager.timelineManager.inCutscene == false)
                         && (playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.InDialog))
                {
                    // Don't display selected object name if player is using the peephole.
                    if ((manager.objPeephole == null)
                        || (playerInteractions.currentPlayerIdleObject != manager.objPeephole.transform)
                        || (playerInteractions.currentPlayerIdle != PlayerActionIdles.UsingStaticObject))
                    {
                        // Don't display selected object name if player is using the phone or clock.
                        if ((playerInteractions.currentPlayerIdle != PlayerActionIdles.ObservePickUpObject)
                            || (playerNavigation.hoverObject != playerInteractions.currentPlayerIdleObject)
                            || ((playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().usableType != Obj_Properties_Class.usableTypeList.Phone)
                            && (playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().usableType != Obj_Properties_Class.usableTypeList.Clock)))
                        {
                            selectedObject = playerNavigation.hoverObject;
                        }
                    }
                }
            }

            // Don't display selected object name if the screen is white.
            if (manager.fade.fadeImage.color.a != 0)
            {
                selectedObject = null;
            }

            // Don't show position of cursor if input is from gamepad.
            if ((Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
                && (Input_Manager.inputPlayerAction != null)
                && (manager.inputManager.gamePadMode == Input_Manager.GamePadMode.UI))
            {
                selectedObject = null;
            }

            // Don't show object name while button widgets are animating.
            if (manager.inventoryManager.currentInventoryState == PlayerInventoryState.TransitionToEnabled
                || manager.inventoryManager.currentInventoryState == PlayerInventoryState.TransitionToDisabled)
            {
                selectedObject = null;
            }

            // Called even when selectedObject is null, which is how the label is cleared once
            // nothing qualifies.
            DefineDisplaySelectedObjectName(selectedObject);
        }

        // Runs on every frame, outside the scene and GUI checks above, so the gamepad pointer
        // position stays current in transition scenes as well.
        HandleGamepadCursor(selectedObject);
    }

    private void HandleGamepadCursor(Transform selectedObject)
    {
        // Only gamepad Pointer mode with a live input action stores a position; in every other
        // case drawCursor stays false from the reset in Update.
        if (Input_Manager.currentInputMode != Input_Manager.InputMode.Gamepad ||
            manager.inputManager.gamePadMode != Input_Manager.GamePadMode.Pointer || Input_Manager.inputPlayerAction == null)
        {
            return;
        }

        drawCursor = true;
        cursorPosition = Input_Manager.inputPlayerAction.rawPosition;
    }

    public void OnGUI()
    {
        // Set GUI skin.
        GUI.skin = manager.customSkin;
        // Set GUI depth level.
        GUI.depth = -2;

        // Update Cursor size when screen size changes.
        float scale = PlatformInterface.Instance().GetCursorScale();

        // Resizes only when the screen height or the platform scale has changed. The
        // cursorReferenceScreenHeight > 0 test keeps a zero reference from triggering the height
        // branch. Example: height 1440, reference 1080, cursorSize 32, scale 1 gives 1440/1080*32
        // = about 42.7 pixels.
        if (((currentScreenHeight != Screen.height) && cursorReferenceScreenHeight > 0) || platformCursorScale != scale)
        {
            // The new values are stored first, so the same size is not worked out again on later
            // frames.
            platformCursorScale = scale;
            currentScreenHeight = Screen.height;
            float newSize = ((float) currentScreenHeight / ((float) cursorReferenceScreenHeight)) * cursorSize * platformCursorScale;

            cursorRect.size = new Vector2(newSize, newSize);
        }
    }
    #endregion

    #region Sub-Methods - Object Name - Draw

    private string GetObjectDisplayName(Transform selectedObject)
    {
        // Starts from the object's UI display name; the cases below either blank it, replace it,
        // or add a health status to it.
        string currentDisplayName = ToolsObject.GetObjectName(selectedObject, ToolsObject.NameType.UIDisplay);

        // In the office with the main menu camera active, hovered objects show no name.
        if ((ToolsScenes.activeSceneType == SceneType.Office)
            && (manager.cameraController.currentActiveCam == manager.cameraController.mainMenuCam))
        {
            currentDisplayName = "";
        }
        else if (selectedObject.tag == "Character")
        {
            // While choosing a gun target on another actor who is on the floor, the name is
            // replaced by the localized name of the bone under the pointer.
            if (playerNavigation.isChoosingGunTarget == true
                && selectedObject.root != manager.actorPlayer
                && selectedObject.GetComponent<Player_Properties>().currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
            {
                // Show gun shot location in text.

                string hoverBoneType = playerNavigation.hoverCollider.GetComponent<Bone_Properties>().thisBone.boneType.ToString();
                
                // The bone type's enum name is parsed as a TextLineID name, so each bone type
                // needs a TextLineID member with exactly the same name; Enum.Parse throws
                // ArgumentException otherwise.
                string gunShotLocation = ToolsDialog.GetTextLineFromID((TextLineID)Enum.Parse(typeof(TextLineID), hoverBoneType),
                    true).GetActiveLanguageLineFromGamePrefs();
               
                currentDisplayName = gunShotLocation;
            }
            else
            {
                // Show current health status in text.
                string healthStatus = "";

                Player_Properties characterProperties = selectedObject.GetComponent<Player_Properties>();

                TextLineID healthStatusTextID = TextLineID.None;

                // A health status is only worked out for unconscious characters, and only for the
                // Wife and the Cop; other actors keep their plain name.
                if (characterProperties.isUnconscious.state == true)
                {
                    if (characterProperties.actor == Manager.Actors.Wife)
                    {
                        // The Wife counts as merely unconscious only when drugged and neither
                        // stabbed nor shot; any other unconscious state is shown as dead.
                        if (characterProperties.isDruggedOut.state == true
                            && characterProperties.isStabbed.state == false
                            && characterProperties.isShot.state == false)
                        {
                            healthStatusTextID = TextLineID.isUnconscious;
                        }
                        else
                        {
                            healthStatusTextID = TextLineID.isDead;
                        }
                    }
                    else if (characterProperties.actor == Manager.Actors.Cop)
                    {
                        // The Cop shows as dead only when isDead is set and the death story has
                        // started, or one of the pass-out and electrocution stories has started
                        // while the Cop is doing nothing. Otherwise an unconscious, living Cop
                        // shows as unconscious.
                        if (characterProperties.isDead.state == true
                            && (manager.storyCop.IsDeadStory.isStarted == true
                            || (manager.storyCop.PassOutFromWoundsStory.isStarted == true && manager.actorCopInteractions.activeActionInteraction.activePlayerAction == PlayerActions.None)
                            || (manager.storyCop.WakeUpFromElectrocutionStory.isStarted == true && manager.actorCopInteractions.activeActionInteraction.activePlayerAction == PlayerActions.None)))
                        {
                            healthStatusTextID = TextLineID.isDead;
                        }
                        else if (characterProperties.isUnconscious.state == true
                                 && characterProperties.isDead.state == false)
                        {
                            healthStatusTextID = TextLineID.isUnconscious;
                        }
                    }
                }

                if (healthStatusTextID != TextLineID.None)
                {
                    healthStatus = ToolsDialog.GetTextLineFromID(healthStatusTextID, true).GetActiveLanguageLineFromGamePrefs();
                    // The status is appended in brackets, for example "NAME (status line)"; when
                    // the ID stays None the name is returned unchanged.
                    currentDisplayName += " (" + healthStatus + ")";
                }
            }
        }

        return currentDisplayName;
    }

    public void TriggerUpdates()
    {
        // Forwarded only while the software canvas cursor is in use; AnimatedCursor.TriggerUpdates
        // does something only in Dialog_FastForward mode.
        if (canvasAnimatedCursor != null && !useHardwareCursor) canvasAnimatedCursor.TriggerUpdates(manager);
    }

    /// <summary>
    /// Called when a click or tap is released. It plays one cursor sound, picked by priority, and
    /// then fires the click animation.
    /// </summary>
    public void TriggerUpAction()
    {
        if (canvasAnimatedCursor != null && !useHardwareCursor)
        {
            // Releasing during a secondary selection plays the cancel sound, whatever the current
            // cursor mode is.
            if (manager.actorPlayerNavigation.secondarySelection)
            {
                // Use cancel sound.
                manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.CursorHoldRelease);
            }
            else if ((playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
                     && (playerInteractions.currentConversation.currentDialogInteractions.currentState == DialogStates.DisplayingReplies))
            {
                manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.CursorClickDialog);
            }
            else if (canvasAnimatedCursor.cursorClickSound != TrackID.None)
            {
                // Tapping the phone the player is observing, while no phone call is active, plays
                // the phone tap sound in place of the mode's sound.
                if (playerNavigation.hoverObject != null
                    && playerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject
                    && playerNavigation.hoverObject == playerInteractions.currentPlayerIdleObject
                    && playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().usableType == Obj_Properties_Class.usableTypeList.Phone
                    && playerInteractions.activePhonecallPhone == null)
                {
                    manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.CursorPhoneTap);
                }
                else
                {
                    manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, canvasAnimatedCursor.cursorClickSound);
                }
            }

            // Fires even when no sound was played; the animated cursor skips the click animation
            // on its own side while in Dialog_FastForward mode.
            canvasAnimatedCursor.TriggerUpAction(manager);
        }
    }

    /// <summary>
    /// Works out which cursor graphic fits the current game state, checking in order: visibility,
    /// the main menu, dialog, disabled input, and then what is hovered. Paths that set nothing
    /// leave the result at Default.
    /// </summary>
    private CursorMode GetLatestCursorMode(bool alwaysInUIMode = false)
    {
        CursorMode latestCursorMode = CursorMode.Default;

        bool showCursor = GetCursorVisibility();

        // With alwaysInUIMode set, gamepad UI mode still gets a real mode while the cursor is
        // hidden; DefineMouseCursorIcon uses this only to pick the click sound.
        bool gamepadUIMode = alwaysInUIMode && Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad && manager.inputManager.gamePadMode == Input_Manager.GamePadMode.UI;

        if ( ! showCursor && ! gamepadUIMode)
        {
            latestCursorMode = CursorMode.None;
        }
        else
        {
            // In the main menu the cursor is Default, or Interactive while the wall clock's minute
            // hand is hovered.
            if (manager.worldInteractions.showingMainMenu == true)
            {
                if (manager.wallClockManager.hoveringMinuteHand == true)
                {
                    latestCursorMode = CursorMode.Interactive;
                }
            }
            else
            {
                bool isInDialog = false;
                bool isSpeedingUpTime = false;

                // Talking, describing a picked-up object with an active conversation, or saying a
                // single thought all count as dialog for the cursor.
                if ((playerInteractions.currentConversation != null
                     && (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog
                         || playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.DescribePickUpObject))
                    || playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SayingSingleThought)
                {
                    isInDialog = true;
                }

                // Waiting in the closet with the secondary camera, or speeding up time from the
                // main menu camera, are treated as time skips.
                if ((playerProperties.currentActorContent.currentStory == manager.storyPlayer.WaitInClosetStory
                     && manager.cameraController.currentActiveCam == manager.cameraController.secondaryCam) ||
                    (manager.cameraController.currentActiveCam == manager.cameraController.mainMenuCam
                     && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SpeedingUpTime))
                {
                    isSpeedingUpTime = true;
                }

                // Disabled input outside dialog and time skips gives Invalid, except during a
                // dance start or generic action, which show the Dialog cursor. When input is
                // disabled during a time skip, the code falls through to the hover checks further
                // down.
                if ((playerNavigation.playerInputEnabled == false)
                    && (isInDialog == false)
                    && (isSpeedingUpTime == false))
                {
                    if ((playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.DancingStart)
                        || (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GenericAction))
                    {
                        latestCursorMode = CursorMode.Dialog;
                    }
                    else
                    {
                        latestCursorMode = CursorMode.Invalid;
                    }
                }
                else if (isInDialog == true)
                {
                    // Any dialog in the office shows the Dialog cursor; in other scenes,
                    // lovemaking, dancing or any task other than the idle task show Invalid.
                    if (ToolsScenes.activeSceneType == SceneType.Office)
                    {
                        latestCursorMode = CursorMode.Dialog;
                    }
                    else if ((playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.MakeLove)
                             || (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.DancingStart)
                             || (playerProperties.currentActorContent.currentTask != playerProperties.currentActorContent.IdleTask))
                    {
                        latestCursorMode = CursorMode.Invalid;
                    }
                    else if ((playerInteractions.activeActionInteraction == null
                        || playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.DescribePickUpObject
                        || (playerNavigation.hoverObject == playerInteractions.currentPlayerIdleObject))
                        && (playerInteractions.currentConversation == null
                        || playerInteractions.currentConversation.currentDialogInteractions == null
                        || playerInteractions.currentConversation.currentDialogInteractions.currentState != DialogStates.DisplayingReplies)
                        && (ToolsScenes.activeSceneType != SceneType.Apartment
                        || manager.storyWife.idleMomentStart.state == false
                        || manager.storyPlayer.IdleMomentsInterruptStory.isStarted == true
                        || manager.storyWife.endIdleMoment.state == true))
                    {
                        // Fast-forward only becomes available once the story flag
                        // knowsAboutRestart is set. From then on it shows when skipping the line
                        // is valid, a skip is already running, or the dialog has not started yet.
                        if (manager.storyPlayer.knowsAboutRestart.state == false)
                        {
                            latestCursorMode = CursorMode.Dialog;
                        }
                        else
                        {
                            if (manager.actorPlayerInteractions.currentConversation != null
                                && manager.actorPlayerInteractions.currentConversation.currentDialogInteractions != null
                                && (manager.actorPlayerInteractions.currentConversation.currentDialogInteractions.IsSkipDialogLineValid(true) == true
                                    || manager.actorPlayerInteractions.currentConversation.currentDialogInteractions.isSkippingDialogLineAction == true
                                    || manager.actorPlayerInteractions.currentConversation.currentDialogInteractions.currentState == DialogStates.NotStarted))
                            {
                                latestCursorMode = CursorMode.Dialog_FastForward;
                            }
                            else
                            {
                                latestCursorMode = CursorMode.Dialog;
                            }
                        }
                    }
                }
                else
                {
                    // The three cases below keep the Default cursor: the office main menu camera,
                    // looking through the peephole, and hovering the static object the player is
                    // already using without a secondary selection.
                    if (ToolsScenes.activeSceneType == SceneType.Office
                        && manager.cameraController.currentActiveCam == manager.cameraController.mainMenuCam)
                    {
                        // Do nothing.  Keeps default cursor.
                    }
                    else if (manager.objPeephole != null
                             && playerInteractions.currentPlayerIdleObject == manager.objPeephole.transform
                             && playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingStaticObject)
                    {
                        // don't display cursors while using peephole.
                    }
                    else if (playerNavigation.hoverObject != null
                             && playerNavigation.secondarySelection == false
                             && playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingStaticObject
                             && playerNavigation.hoverObject == playerInteractions.currentPlayerIdleObject)
                    {
                        // Do nothing.  Keeps default cursor.
                    }
                    else
                    {
                        // Check if player can actually click.
                        if (playerNavigation.secondarySelection == true)
                        {
                            // While dragging a selection, the cursor starts as Invalid and is
                            // raised only when the hover target can take the dragged item.
                            latestCursorMode = CursorMode.Invalid;

                            // Main mouse button is down.   Check for valid fallback area.
                            if (playerNavigation.isChoosingGunTarget == true)
                            {
                                if (playerNavigation.hoverObject != null)
                                {
                                    if (playerNavigation.hoverObject.tag == "Character")
                                    {
                                        latestCursorMode = CursorMode.Target;
                                    }
                                    else if (playerNavigation.hoverObject.tag == "Object")
                                    {
                                        latestCursorMode = CursorMode.Default;
                                    }
                                }
                                else if ((playerNavigation.currentHoverCam == manager.cameraController.inventoryCam)
                                         && (playerNavigation.selectedObject == null))
                                {
                                    // nothing so don't display cursor.
                                }
                            }
                            else if ((playerNavigation.hoverObject != null && playerNavigation.hoverObject.tag == "Floor")
                                     || (playerNavigation.hoverObject != null && playerNavigation.selectedObject.GetComponent<Obj_Properties_Class>().usableType == Obj_Properties_Class.usableTypeList.Gun
                                         && playerNavigation.hoverObject.tag == "Object"
                                         && playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI))
                            {
                                // nothing so don't display cursor.
                            }
                            else if (playerNavigation.hoverObject != null
                                     && playerNavigation.hoverObject.tag == "Character")
                            {
                                Player_Properties hoverCharacterProperties = playerNavigation.hoverObject.GetComponent<Player_Properties>();

                                latestCursorMode = CursorMode.Interactive;
                            }
                            else if (playerNavigation.hoverObject != null
                                     && playerNavigation.hoverObject.tag == "Object"
                                     && playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass != Obj_Properties_Class.objectClassList.DropSurface)
                            {
                                // Custom to-do for this object.
                                Obj_Properties_Class hoverObjectProperties = playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>();

                                // An object counts as interactive when it is a door, a bolt lock,
                                // a pickup in the ActorUI slot, or when it stands in the same
                                // hotspot location as the player; the same rule is used again for
                                // plain hovering further down.
                                if (hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Door
                                    || hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock
                                    || (hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp
                                        && hoverObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI)
                                    || (hoverObjectProperties.basicProperties.currentHotspot.location == playerProperties.currentHotspot.location))
                                {
                                    latestCursorMode = CursorMode.Interactive;
                                }
                            }
                            else if (playerNavigation.hoverObject != null
                                     && playerNavigation.hoverObject.tag == "Object"
                                     && playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.DropSurface)
                            {
                                latestCursorMode = CursorMode.Default;
                            }
                        }
                        else
                        {
                            // Check that the player is able to click on things in the scene. If the player is using a static object, we don't want the cursors to show.
                            if (ToolsScenes.activeSceneType == SceneType.Apartment
                                && playerNavigation.hoverObject != null
                                && manager.storyWife.proveRestartMode.state == true
                                && manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.WaitForThunderStory
                                && playerNavigation.hoverObject.tag == "Object"
                                && (playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.Static
                                    || playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.PickUp
                                    || playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.Sit
                                    || (playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.Container
                                        && playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().containerProperties.isLocked == true)))
                            {
                                latestCursorMode = CursorMode.Target;
                            }
                            // If is handcuffed, don't allow to point on floor.
                            else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor
                                     && playerProperties.isHandcuffed.state == true
                                     && (playerNavigation.hoverObject != null
                                         && (playerNavigation.hoverObject.tag == "Floor"
                                             || (playerNavigation.hoverObject.tag == "Object"
                                                 && playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.DropSurface))))
                            {
                                latestCursorMode = CursorMode.Invalid;
                            }
                            else if (ToolsScenes.activeSceneType == SceneType.Office
                                && playerNavigation.hoverObject != null
                                && Inventory_Manager.currentCanvasType != PointerEventsController.CanvasType.Dialogues
                                     && (playerNavigation.hoverObject.tag == "Floor"
                                         || (playerNavigation.hoverObject.tag == "Object"
                                             && playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.Sit)))
                            {
                                latestCursorMode = CursorMode.Invalid;
                            }
                            else if (ToolsScenes.activeSceneType != SceneType.Office
                                || Inventory_Manager.currentCanvasType != PointerEventsController.CanvasType.Dialogues)
                            {
                                // Nothing is shown when the pointer is over the inventory area
                                // with nothing hovered.
                                if (playerNavigation.hoverObject != null || manager.inventoryManager.inputOverInventoryArea == false)
                                {
                                    // Holding the button over something other than the selected
                                    // object, without touch hovering, keeps Default, so the cursor
                                    // does not change in the middle of a drag.
                                    if (playerNavigation.mouseButtonDown
                                        && playerNavigation.hoverObject != playerNavigation.selectedObject && !playerNavigation.isTouchHovering)
                                    {
                                        // Do nothing, keep default cursor.
                                    }
                                    else if (playerNavigation.hoverObject != null
                                             && playerNavigation.hoverObject.tag == "Object"
                                             && playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.PickUp
                                             && playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer != manager.actorPlayer)
                                    {
                                        latestCursorMode = CursorMode.PickUp;
                                    }
                                    // Custom lever mode for player when doing a manual item mixture.
                                    else if (playerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject
                                             && playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().usableType == Obj_Properties_Class.usableTypeList.Clock
                                             && playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().clockVariables.clockManager.currentClockMode == ClockModes.Manual)
                                    {
                                        Collider handCollider = playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().clockVariables.clockManager.handCollider;
                                        if (playerNavigation.hoverCollider == handCollider)
                                        {
                                            latestCursorMode = CursorMode.Interactive;
                                        }
                                    }
                                    // Check if object is a container and player is using it, in that case keep the cursor as default.
                                    else if (playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer
                                             && playerNavigation.hoverObject == playerInteractions.currentPlayerIdleObject)
                                    {
                                        // Do nothing, keep default cursor.
                                    }
                                    else if (playerNavigation.hoverObject != null
                                             && playerNavigation.hoverObject.tag == "Character")
                                    {
                                        latestCursorMode = CursorMode.Interactive;
                                    }
                                    else if (playerNavigation.hoverObject != null 
                                    && playerNavigation.hoverObject.tag == "Object"
                                    && playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>().objectClass != Obj_Properties_Class.objectClassList.DropSurface)
                                    {
                                        // Custom to-do for this object.
                                        Obj_Properties_Class hoverObjectProperties = playerNavigation.hoverObject.GetComponent<Obj_Properties_Class>();

                                        if (hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Door
                                            || hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock
                                            || (hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp
                                                    && hoverObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI)
                                                || (hoverObjectProperties.basicProperties.currentHotspot.location == playerProperties.currentHotspot.location))
                                        {
                                            latestCursorMode = CursorMode.Interactive;
                                        }
                                       
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // When the cursor is visible and none of the branches above set a mode, the result is
        // Default.
        return latestCursorMode;
    }

    private void DefineDisplaySelectedObjectName(Transform selectedObject)
    {
        // Touch input gets no floating label; the uppercased name, or null when it is empty, goes
        // to the dialog display's description slot.
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Touch)
        {
            // Mobile version, display object name in the dialog popup.
            string objectDescription = null;

            if (selectedObject != null)
            {
                objectDescription = GetObjectDisplayName(selectedObject);
                objectDescription = !string.IsNullOrEmpty(objectDescription) ? objectDescription.ToUpper() : null;
            }

            manager.dialogDisplay.SetSelectedObjectDescription(objectDescription);
        }
        else
        {
            // PC or GEN console version, display object name floating near the object.
            if (selectedObject != null)
            {
                // On mouse and gamepad the name floats near the object; the checks below can hide
                // it even when an object was chosen.
                bool hideObjectName = false;

                // To hide to short names for some objects.
                if (selectedObject.tag == "Object")
                {
                    Obj_Properties_Class selectedObjectProperties = selectedObject.GetComponent<Obj_Properties_Class>();
                    // Drop surfaces, doors and bolt locks always show their name. Other objects
                    // are hidden when they stand in a different hotspot location from the player,
                    // unless they are pickups in the ActorUI slot.
                    if ((selectedObjectProperties.objectClass != Obj_Properties_Class.objectClassList.DropSurface)
                        && (selectedObjectProperties.objectClass != Obj_Properties_Class.objectClassList.Door)
                        && (selectedObjectProperties.objectClass != Obj_Properties_Class.objectClassList.BoltLock))
                    {
                        // If is not a pickup in the UI avatar, don't draw object name from a different hotspot.
                        if (selectedObjectProperties.objectClass != Obj_Properties_Class.objectClassList.PickUp || selectedObjectProperties.pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.ActorUI)
                            if (selectedObjectProperties.basicProperties.currentHotspot.location != playerProperties.currentHotspot.location)
                            {
                                hideObjectName = true;
                            }
                    }
                }

                // To hide to short names for some objects.
                if (ToolsScenes.activeSceneType == SceneType.Apartment
                    && selectedObject.tag == "Character")
                {
                    Player_Properties selectedPlayerProperties = selectedObject.GetComponent<Player_Properties>();

                    // In the apartment, a character in the bathroom is hidden while the bathroom
                    // door is closed and the player is in another location.
                    if ((selectedPlayerProperties.currentHotspot.location != playerProperties.currentHotspot.location)
                        && (selectedPlayerProperties.currentHotspot.location == Obj_Properties_Hotspot.location.Bathroom)
                        && manager.apartmentManager.doorBathroom.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
                    {
                        hideObjectName = true;
                    }
                }

                if (hideObjectName == true)
                {
                    objNameText.text = "";
                }
                else
                {
                    // Update object name text.
                    objNameText.text = GetObjectDisplayName(selectedObject).ToUpper();

                    // Adjust font size depending on the language.
                    float updatedFontSize = (ToolsDialog.IsUsingNonLatinLanguage() == true ? manager.GetFontMultiplier() : 1) * objNameFontSize;
                    // Non-Latin languages scale the base size read at setup, for example 36 times
                    // a 1.2 multiplier gives 43.2.
                    objNameText.fontSize = updatedFontSize;
                    
                    Vector2 activeNameOverlayPosition = GetSelectedObjScreenNamePosition(selectedObject);
                    // Get text area in the scene - Convert position from screen space to canvas space, then offset it by the canvas' RectTransform origin position
                    Vector2 activeNameOverlayPositionRemappedtoCanvasOrigin = Utilities.GetCanvasScaledPosition(objNameCanvas, activeNameOverlayPosition);

                    Vector2 overlayPivot = objNameRectTransform.pivot;
                    
                    // Objects flagged textSnapLeftAligned use objPivotRight as the x pivot, and
                    // all others use objPivotLeft; with the defaults of 0 and 1, the label extends
                    // right of the anchor or left of it.
                    if (selectedObject.tag == "Object" && selectedObject.GetComponent<Obj_Properties_Class>().basicProperties.textSnapLeftAligned == true)
                    {
                        overlayPivot.x = objPivotRight;
                    }
                    else
                    {
                        overlayPivot.x = objPivotLeft;
                    }
                    
                    // A y pivot of 0 anchors the label by its bottom edge, so the text sits above
                    // the target point.
                    overlayPivot.y = 0f;
                    objNameRectTransform.pivot = overlayPivot;
                    // Applied now, before the clamp, because the bounds below read
                    // anchoredPosition back; the clamped value is written again at the end.
                    objNameRectTransform.anchoredPosition = activeNameOverlayPositionRemappedtoCanvasOrigin;

                    // All the scene cameras are drawing with the current main camera RenderType setting, except the inventory camera, which is lagging behind.
                    // so to avoid getting offscreen coords we bypass the rect bounds logic
                    if (playerNavigation.currentHoverCam != manager.cameraController.inventoryCam)
                    {
                        // Uses the CanvasScaler's reference width as the canvas width;
                        // GetComponentInParent also checks the canvas's own GameObject.
                        float canvasWidth = objNameCanvas.GetComponentInParent<CanvasScaler>().referenceResolution.x;

                        Vector3 objNamePosition = objNameRectTransform.anchoredPosition;
                        float activeRightBound = objNamePosition.x - objNameRectTransform.rect.width;
                        float activeLeftBound = objNamePosition.x;

                        if (overlayPivot.x == objPivotRight)
                        {
                            // Swap the bounds, as rect is drawn from right, with additional offset of rect width
                            activeLeftBound = objNamePosition.x - objNameRectTransform.rect.width;
                            activeRightBound = objNamePosition.x;
                        }

                        // Example with the default pivot of 1: width 1920, label width 200,
                        // anchored x 1950. activeLeftBound is 1950, which is at least 1920, so x
                        // becomes 1920 - 10 = 1910.
                        if (activeLeftBound >= canvasWidth)
                        {
                            // offscreen to the right, move to the left
                            if (overlayPivot.x == objPivotRight)
                            {
                                activeNameOverlayPositionRemappedtoCanvasOrigin.x = canvasWidth - (objNameRectTransform.rect.width +  objNamePadding);
                            }
                            else
                            {
                                activeNameOverlayPositionRemappedtoCanvasOrigin.x = canvasWidth - (objNamePadding);
                            }
                        }
                        else if (activeRightBound <= objPivotRight)
                        {
                            // offscreen to the left, move to the right
                            if (overlayPivot.x == objPivotRight)
                            {
                                activeNameOverlayPositionRemappedtoCanvasOrigin.x = objNamePadding;
                            }
                            else
                            {
                                activeNameOverlayPositionRemappedtoCanvasOrigin.x = objNameRectTransform.rect.width + objNamePadding;
                            }
                        }
                    }

                    objNameRectTransform.anchoredPosition = activeNameOverlayPositionRemappedtoCanvasOrigin;
                }
            }
            else
            {
                objNameText.text = "";
            }
        }
    }

    public void DefineMouseCursorIcon()
    {
        // Gamepad input always hides the system cursor and draws the canvas cursor only in Pointer
        // mode; UI mode shows no pointer but still gets a click sound.
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
        {
            Cursor.visible = false;

            // On-screen gamepad cursors are allowed outside scene loading, the press-a-key prompt
            // and transition scenes, and during cutscenes only while the main menu is open.
            bool showGamepadCursorsOnScreen = manager.isSceneLoader == false
                                              && manager.readyToPressKeyToContinue == false
                                              && ToolsScenes.activeSceneType != SceneType.Transition
                                              && (manager.timelineManager.inCutscene == false || manager.worldInteractions.showingMainMenu == true);
            // Pointer mode is entered only from None, so a UI mode that is already set is kept,
            // while a disallowed state always drops back to None.
            if (showGamepadCursorsOnScreen && manager.inputManager.gamePadMode == Input_Manager.GamePadMode.None)
            {
                manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.Pointer);
            }
            else if (!showGamepadCursorsOnScreen)
            {
                manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.None);
            }

            if (manager.inputManager.gamePadMode == Input_Manager.GamePadMode.Pointer)
            {
                // cursorPosition is the value HandleGamepadCursor stored on the previous frame,
                // because Update resets drawCursor after this method has run.
                if (drawCursorHoverObject)
                {
                    canvasAnimatedCursor.SetCursorPos(hoverObjectScreenPos);
                }
                // Set the current cursor position to the latest positioned cursor from the map position
                if (drawCursor)
                {
                    canvasAnimatedCursor.SetCursorPos(cursorPosition);
                }

                latestCursorMode = GetLatestCursorMode();

                // Vibrates once each time the hover target changes while the mode is Interactive
                // or PickUp; moving onto nothing updates the stored target without vibrating.
                if (latestCursorMode == CursorMode.Interactive
                     || latestCursorMode == CursorMode.PickUp)
                {
                    if (lastHoverVibrateObject != playerNavigation.hoverObject)
                    {
                        lastHoverVibrateObject = playerNavigation.hoverObject;
                        if (playerNavigation.hoverObject != null)
                        {
                            manager.inputManager.VibrateController(RenmeVia.Vibration.VibrationEventType.Item_Hover);
                        }
                    }
                }
                else
                {
                    lastHoverVibrateObject = null;
                }

                // Compared with the cursor's mode from before the update, so the sound plays only
                // on the frame the cursor turns Invalid.
                if (latestCursorMode == CursorMode.Invalid && canvasAnimatedCursor.activeCursorMode != CursorMode.Invalid)
                {
                    manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.InventorySlideIn);
                }

                canvasAnimatedCursor.UpdateCursorMode(latestCursorMode);
            }
            else
            {
                // Setting None also clears the click sound, so the sound has to be set after this
                // call, using the mode worked out for UI mode.
                canvasAnimatedCursor.UpdateCursorMode(CursorMode.None);
                // UI mode is handled a bit differently - set up the click sound on the unity animator
                canvasAnimatedCursor.SetCursorClickSound(GetLatestCursorMode(true));
            }
        }
        else if (!useHardwareCursor)
        {
            Cursor.visible = false;

            // Set the current cursor position to the latest position
            if (canvasAnimatedCursor != null)
            {
                // With a mouse, the software cursor follows Input.mousePosition each frame and its
                // graphic follows the computed mode.
                canvasAnimatedCursor.SetCursorPos();

                latestCursorMode = GetLatestCursorMode();

                canvasAnimatedCursor.UpdateCursorMode(latestCursorMode);
            }
        }

    }

    private bool GetCursorVisibility()
    {
        bool showCursor = true;
        
        // Scene loading and the press-a-key prompt always hide the cursor, even while debug
        // overlays are open.
        if (manager.isSceneLoader == true
            || manager.readyToPressKeyToContinue == true)
        {
            showCursor = false;
        }
        else if ((manager.guiDebug.showDebugUI == false)
            && (manager.guiDebug.showDialogDebugUI == false)
            && (manager.guiDebug.showLogMarkerDebugUI == false)
            && (manager.guiDebug.showAudioDebug.isEnabled == false)
            && (manager.guiDebug.showMusicDebug.isEnabled == false))
        {
            // Transition scenes, and cutscenes outside the main menu, hide the cursor.
            if ((ToolsScenes.activeSceneType == SceneType.Transition)
                || ((manager.timelineManager.inCutscene == true && manager.worldInteractions.showingMainMenu == false)))
            {
                showCursor = false;
            }
        }

        return showCursor;
    }
    #endregion

    #region Sub-Methods - Object Name - Supporting

    /// <summary>
    /// Returns the screen-pixel point the name label should be attached to, falling back to the raw
    /// input position when no case below applies.
    /// </summary>
    public Vector2 GetSelectedObjScreenNamePosition(Transform selectedColliderTransform)
    {
        // Refreshed first, so that the bone case below reads the current aim state.
        DefineAimGunState();

        Vector3 screenPosition = Input_Manager.inputPlayerAction.rawPosition;
        Obj_Properties_Class objectProperties = null;
        // Check if selected object is an item or a character.
        if (selectedColliderTransform.tag == "Object")
        {
            objectProperties = selectedColliderTransform.GetComponent<Obj_Properties_Class>();

            // Colliders that only carry an Obj_Properties_Pointer give the properties of the
            // object they point to.
            if (objectProperties == null)
            {
                objectProperties = selectedColliderTransform.GetComponent<Obj_Properties_Pointer>().parentObjectProperties;

            }

            // Don't display object name if player is using it.
            if ((playerInteractions.currentPlayerIdle != PlayerActionIdles.ObservePickUpObject
                 || selectedColliderTransform != playerInteractions.currentPlayerIdleObject)
                && (playerInteractions.currentPlayerIdle != PlayerActionIdles.UsingContainer
                || selectedColliderTransform != playerInteractions.currentPlayerIdleObject))
            {
                // With the secondary camera active, outside the inventory, the 3D hover point
                // itself is projected.
                if ((manager.cameraController.currentActiveCam == manager.cameraController.secondaryCam)
                    && (playerNavigation.currentHoverCam != manager.cameraController.inventoryCam))
                {
                    screenPosition = manager.cameraController.currentActiveCam.WorldToScreenPoint(playerNavigation.hoverPosition);
                }
                else if (selectedColliderTransform.parent != null
                         && selectedColliderTransform.parent.tag == "Slot_Actor")
                {
                    if (objectProperties.basicProperties.objSnapCenter != null)
                    {
                        screenPosition = manager.cameraController.inventoryCam.WorldToScreenPoint(
                            objectProperties.basicProperties.objSnapCenter.position);
                    }
                    else
                    {
                        screenPosition = manager.cameraController.inventoryCam.WorldToScreenPoint(
                            objectProperties.basicProperties.mainCollider.bounds.center);
                    }
                }
                // Don't calculate position while choosing target.
                else if (playerNavigation.isChoosingGunTarget == false)
                {
                        // A pickup lying on a drop surface uses the surface's text snap point, so
                        // the label sits at the surface.
                        if (objectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp
                        && objectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
                    {
                        // Use drop support object for position.
                        Obj_Properties_Class dropSurfaceObjectProperties = objectProperties.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>();
                        screenPosition = manager.cameraController.currentActiveCam.WorldToScreenPoint(dropSurfaceObjectProperties.basicProperties.textSnapCenter.position);
                    }
                    // If use specific text center for this object, use it.
                    else if (objectProperties.basicProperties.textSnapCenter != null)
                    {
                        screenPosition = manager.cameraController.currentActiveCam.WorldToScreenPoint(objectProperties.basicProperties.textSnapCenter.position);
                    }
                    else
                    { 
                        screenPosition = manager.cameraController.currentActiveCam.WorldToScreenPoint(objectProperties.basicProperties.objSnapCenter.position);
                    }
                }
            }
        }
        else if (selectedColliderTransform.tag == "Bone")
        {
            // A bone hit is labelled at its root actor's spine unless the player is aiming a gun;
            // otherwise the raw input position is kept.
            if (isAimingGun == false
                || selectedColliderTransform == manager.actorPlayer)
            {
                // If is bone, get object properties from root transform.
                Vector3 boneSpinePosition = selectedColliderTransform.root.GetComponent<Player_Properties>().boneSpine.position;
                screenPosition = manager.cameraController.currentActiveCam.WorldToScreenPoint(boneSpinePosition);
            }
        }
        // If is character, get position from the input position.
        else if (selectedColliderTransform.tag == "Character")
        {
            // Characters keep the label at the pointer, moved 14 pixels down and 14 to the left,
            // so a pointer at (500, 300) gives (486, 286).
            float xPixelsAdjustment = 14f;
            float yPixelsAdjustment = 14f;

            Vector3 offsetPosition = Input_Manager.inputPlayerAction.rawPosition;
            Vector3 activePosition = new Vector3(offsetPosition.x - xPixelsAdjustment, offsetPosition.y - yPixelsAdjustment, offsetPosition.z);
            screenPosition = activePosition;
        }

        // WorldToScreenPoint puts depth in z; that value is dropped when the Vector3 is returned
        // as a Vector2.
        return screenPosition;
    }

    /// <summary>
    /// Sets isAimingGun only when three things hold: the player holds their own gun, the current
    /// idle action allows aiming, and a secondary selection outside the inventory points at a
    /// character.
    /// </summary>
    private void DefineAimGunState()
    {
        bool playerContainsGun = false;
        bool playerIsCursorOutsideInventory = false;

        // Reset on every call, so the flag never outlives the conditions that set it.
        isAimingGun = false;
       
        // If has gun.
        if (playerNavigation.selectedObject != null)
        {
            if (playerNavigation.selectedObject.tag == "Object")
            {
                Obj_Properties_Class selectedObjectProperties = playerNavigation.selectedObject.GetComponent<Obj_Properties_Class>();

                // The gun counts only while its parent container is the player actor.
                if (selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Gun
                    && selectedObjectProperties.pickUpProperties.objParentContainer == manager.actorPlayer)
                {
                    playerContainsGun = true;
                }
            }
        }

        // If is actor idle action.
        if (playerInteractions.currentPlayerIdle == PlayerActionIdles.None
            || playerInteractions.currentPlayerIdle == PlayerActionIdles.SearchingActor
            || playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingStaticObject)
        {
            // If left selection and is aimable position.
            if (playerNavigation.currentHoverCam != manager.cameraController.inventoryCam
                && playerNavigation.secondarySelection == true && playerNavigation.hoverObject != null
                && playerNavigation.hoverObject != playerNavigation.selectedObject)
            {
                playerIsCursorOutsideInventory = true;
            }
        }

        if (playerContainsGun == true && playerIsCursorOutsideInventory == true)
        {
            if (playerNavigation.hoverObject.tag == "Character")
            {
                isAimingGun = true;
            }
        }
    }
    #endregion

    /// <summary>
    /// A software cursor: a canvas instance whose Animator plays the graphic for each mode,
    /// together with the click sound that belongs to that mode.
    /// </summary>
    [System.Serializable]
    public class AnimatedCursor
    {
        public bool isActive;
        

        private RectTransform cursorCanvasRectTransform;
        public Animator canvasAnimator;
        public CursorMode activeCursorMode;
        public TrackID cursorClickSound;
        /// <summary>
        /// Set while the click animation has already been played for a dialog line skip that is
        /// still running; TriggerUpdates clears it when the skip ends.
        /// </summary>
        public bool activatedSkipDialogLine;

        public AnimatedCursor(GameObject canvasCursorPrefab)
        {
            GameObject newGO = (GameObject)MonoBehaviour.Instantiate(canvasCursorPrefab);
            newGO.name = "Canvas_Cursor";
            // The prefab needs a child named "Parent" with a RectTransform, which is what gets
            // moved, and an Animator on its root.
            cursorCanvasRectTransform = newGO.transform.Find("Parent").GetComponent<RectTransform>();
            canvasAnimator = newGO.GetComponent<Animator>();

            // Setup default cursor mode once - trigger the animator a single time so we have the default cursor
            UpdateCursorMode(CursorMode.Default);
        }

        // Move the cursor to the Input location
        public void SetCursorPos()
        {
            // This overload checks for a missing RectTransform; the overload that takes a position
            // does not.
            if (cursorCanvasRectTransform != null)
                cursorCanvasRectTransform.transform.position = Input.mousePosition;
        }

        // Move cursor to an Input "location" that can be pushed anywhere
        public void SetCursorPos(Vector3 position)
        {
            cursorCanvasRectTransform.transform.position = position;
        }

        public void UpdateCursorMode(CursorMode targetMode, bool forced = false)
        {
            // Nothing happens when the mode is unchanged, so the animator is triggered only on
            // real changes unless forced is set.
            if (activeCursorMode != targetMode || forced == true)
            {
                activeCursorMode = targetMode;

                // The click sound is updated together with the mode, before the animator is told.
                SetCursorClickSound(activeCursorMode);

                if (canvasAnimator != null)
                {
                    // The animator receives the enum's integer value, so its "targetMode" states
                    // have to match CursorMode's numeric values.
                    canvasAnimator.SetInteger("targetMode", (int)targetMode);
                    canvasAnimator.SetTrigger("setMode");
                }
            }
        }
        
        public void SetCursorClickSound(CursorMode currentMode)
        {
            // Modes with no case of their own, such as Target, and CursorMode.None, all end up
            // with TrackID.None.
            TrackID clickSound = TrackID.None;
            switch (currentMode)
            {
                case CursorMode.None:
                    break;
                case CursorMode.Default:
                case CursorMode.Interactive:
                case CursorMode.PickUp:
                    clickSound = TrackID.InventoryHighlight;
                    break;
                case CursorMode.Dialog_FastForward:
                case CursorMode.Dialog:
                    clickSound = TrackID.CursorClickFastForward;
                    break;
                case CursorMode.Invalid:
                    clickSound = TrackID.CursorInvalid;
                    break;
            }

            cursorClickSound = clickSound;
        }

        public void TriggerUpAction(Manager manager)
        {
            // In fast-forward mode the click animation is left to TriggerUpdates, which plays it
            // when the dialog skip actually starts.
            if (activeCursorMode != CursorMode.Dialog_FastForward)
            {
                activatedSkipDialogLine = false;
                canvasAnimator.SetTrigger("isClicked");
            }
        }

        public void TriggerUpdates(Manager manager)
        {
            // Tracks a dialog line skip while fast-forward is shown: the click plays once when
            // skipping starts, and the mode is re-applied once it stops.
            if (activeCursorMode == CursorMode.Dialog_FastForward)
            {
                if (!activatedSkipDialogLine)
                {
                    if (manager.actorPlayerInteractions.currentConversation != null
                        && manager.actorPlayerInteractions.currentConversation.currentDialogInteractions != null)
                    {
                        // check if skipping line
                        if (manager.actorPlayerInteractions.currentConversation.currentDialogInteractions.isSkippingDialogLineAction)
                        {
                            // The flag stops the click from firing again on each frame of the same
                            // skip.
                            activatedSkipDialogLine = true;
                            canvasAnimator.SetTrigger("isClicked");
                            return;
                        }
                    }
                }
                else
                {
                    // When the skip has finished, the flag is cleared and the same mode is forced
                    // again; this fires "setMode" so the animator goes back to the fast-forward
                    // pointer.
                    if (activatedSkipDialogLine == true
                        && manager.actorPlayerInteractions.currentConversation != null
                        && manager.actorPlayerInteractions.currentConversation.currentDialogInteractions != null
                        && (manager.actorPlayerInteractions.currentConversation.currentDialogInteractions.isSkippingDialogLineAction == false))
                    {
                        activatedSkipDialogLine = false;
                        // reset mode to same and triggers animator pointer in dialog mode again
                        UpdateCursorMode(activeCursorMode, true);
                    }
                }

            }
        }
    }
}
