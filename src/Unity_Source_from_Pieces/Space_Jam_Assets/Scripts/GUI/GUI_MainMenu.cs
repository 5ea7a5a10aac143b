/*
 * Builds and runs the in-game main menu: a set of sibling panels under menuParent, with at most
 * one of them active and tracked in currentMenu. InitializeMainMenu must run before Update does
 * anything. It finds the Manager, records the panels and main-menu buttons, adds audio handlers,
 * subscribes to input events, spawns the settings rows from prefabs and localizes every label.
 * Each spawned slider, toggle or dropdown is bound to a SettingsType, and the
 * DefineCurrentGamePrefs overloads either copy the value from Manager.currentGamePrefs into the
 * widget (GET) or write it back and apply it (SET). Update handles gamepad back, menu toggling,
 * cutscene skipping, the continue-button fade and the chromatic aberration on the menu profile,
 * while EnableSelectedMenu switches panels, moves the menu camera and rebuilds explicit
 * navigation.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using RenmeVia;
using Rewired;
using System.Linq;
using System;


/// <summary>
/// Awake only wires the confirm and back listeners. Everything that depends on the Manager waits
/// for InitializeMainMenu, which sets mainMenuInitialized so that Update starts doing work.
/// </summary>
public class GUI_MainMenu : MonoBehaviour
{
    /// <summary>
    /// InitializeMainMenu overwrites this with the Manager found on the object tagged
    /// PlayerInputReader, so any inspector value is only used before that call, for example by
    /// listeners added in Awake if they fire early.
    /// </summary>
    public Manager manager;
    public GameObject menuParent;
    /// <summary>
    /// The active panel, or null while the menu is hidden. IsShowing, GetUISelectable, Update,
    /// MenuToggle and UpdateMenuNavigation all branch on which panel field this equals.
    /// </summary>
    public GameObject currentMenu;
    public GameObject mainMenu;
    public GameObject creditsMenu;
    public GameObject quitGameMenu;
    public GameObject optionsMenu;
    public GameObject controlsMenu;
    public GameObject advancedOptionsMenu;
    public GameObject deleteSaveGameMenu;
    public GameObject resetPreferencesMenu;
    /// <summary>
    /// Row prefabs that are cloned once per setting. The Create*GameOption methods look up fixed
    /// child paths such as OptionName/Text, OptionName/Button, Toggle_Layout/Toggle and DropDown,
    /// so each prefab must keep those names or the lookup returns null and the next GetComponent
    /// call throws.
    /// </summary>
    public GameObject dropDownOptionPrefab;
    public GameObject toggleOptionPrefab;
    public GameObject buttonOptionPrefab;
    public GameObject sliderOptionPrefab;
    public Button continueButton;
    /// <summary>
    /// Taken from continueButton in Awake. The opacity code reads and writes its color alpha every
    /// frame while the fade is active.
    /// </summary>
    private TextMeshProUGUI continueButtonText;
    /// <summary>
    /// Enabled and disabled together with the text's raycastTarget by EnableContinueButton, so the
    /// button only animates and receives clicks while it is enabled.
    /// </summary>
    private Animator continueButtonAnimator;
    public Button settingsControlsButton;
    public Button advancedSettingsButton;
    public Button controlsBackButton;
    public Button advancedBackButton;
    public Button settingsBackButton;
    public Button quitGameButton_Yes;
    public Button quitGameButton_No;
    public Button deleteSaveGameButton_Yes;
    public Button deleteSaveGameButton_No;
    public Button resetPreferences_Yes;
    public Button resetPreferences_No;
    public TextMeshProUGUI versionDescription;
    public GameObject gameInformation;
    public MainMenuPostProcessingProfileSelector postSelector;
    /// <summary>
    /// Set in InitializeMainMenu and cleared by HideMainMenu only outside a cutscene. While it is
    /// true, back on the main panel opens the quit prompt (Windows only) instead of closing the
    /// menu, and RefreshMainMenuButtons makes Continue start or resume the game.
    /// </summary>
    public bool isInitialMenu = false;
    public PostProcessingProfile mainMenuProfile;
    public GameObject quitButton;
    public GameObject switchProfileButton;
    public GameObject profileCanvas;
    public TextMeshProUGUI profileName;
    private bool queuePrimaryAccountSignedOutPrompt = false;
    /// <summary>
    /// When true, Update returns right after its initialization check, so no hotkeys, back presses
    /// or menu toggles are read that frame.
    /// </summary>
    private bool blockInput = false;
    /// <summary>
    /// The object the EventSystem had selected last frame in gamepad UI mode. Update moves the
    /// virtual cursor only when the selection differs from this, so it is reset to null whenever
    /// nothing is selected or the gamepad is not in UI mode.
    /// </summary>
    private GameObject lastSelectedGameObject = null;
    /// <summary>
    /// Row roots (the widget's grandparent) are kept instead of the widgets so that a whole row,
    /// label included, can be hidden. The sensitivity and vibration rows are visible only in
    /// gamepad input mode.
    /// </summary>
    private GameObject sensitivitySliderGameObject = null;
    private GameObject vibrationToggleGameObject = null;
    private GameObject volumeSliderGameObject = null;

    /// <summary>
    /// Every direct child of menuParent. EnableSelectedMenu activates the selected one and
    /// deactivates all others, so a panel outside this list can never become currentMenu.
    /// </summary>
    private List<GameObject> allPossibleMenus = new List<GameObject>();
    /// <summary>
    /// Children of the menuParent child named exactly MainMenu. RefreshMainMenuButtons takes the
    /// first Selectable under each of them to build mainMenuSelectables.
    /// </summary>
    private List<GameObject> mainMenuButtons = new List<GameObject>();
    /// <summary>
    /// Settings panel widgets keyed by SettingsType. UpdateMenuNavigation links the Values in
    /// enumeration order, and Add throws on a duplicate key, so each type can be registered only
    /// once per build. The switch-profile button is stored under SettingsType.None.
    /// </summary>
    internal Dictionary<SettingsType, Selectable> settingsSelectablelDic = new Dictionary<SettingsType, Selectable>();
    /// <summary>
    /// Advanced panel widgets, keyed and linked the same way as the settings dictionary.
    /// </summary>
    internal Dictionary<SettingsType, Selectable> advancedSelectablelDic = new Dictionary<SettingsType, Selectable>();
    internal IList<Selectable> mainMenuSelectables = new List<Selectable>();
    internal IList<Selectable> controlsSelectables = new List<Selectable>();
    /// <summary>
    /// Every dropdown spawned by CreateDropDownGameOption. AnyDropDownOpen, CloseDropDown and
    /// GetHoveredOrFirstDropdownOption scan it for an expanded list.
    /// </summary>
    private List<TMP_Dropdown> dropdownList = new List<TMP_Dropdown>();
    /// <summary>
    /// Parallel lists filled together by ResetResolutionUILists: label i describes option i, and
    /// the resolution dropdown's value is used directly as an index into screenResolutionOptions.
    /// </summary>
    private List<string> screenResolutionLabels = new List<string>();
    private List<Resolution> screenResolutionOptions = new List<Resolution>();
    /// <summary>
    /// Only its screenResolution is used: a snapshot taken when the options panel opens from the
    /// main panel or through CacheDisplaySettings, and restored by ResetResolutionSettings.
    /// </summary>
    private GamePrefs cachedDisplaySettings = new GamePrefs();
    private bool applicationHasFocus = false;
    public bool mainMenuInitialized = false;
    public bool enabledContinueButtonOpacity = false;
    /// <summary>
    /// Unscaled seconds the minute hand has stayed within the fade window. The seconds-based part
    /// of the continue opacity only counts once this exceeds minimumDurationOnDesiredAngle (0.2 s
    /// by default), and it resets to 0 as soon as the hand leaves the window.
    /// </summary>
    private float totalDurationOnDesiredAngle = 0f;
    public float minimumDurationOnDesiredAngle = 0.2f;

    /// <summary>
    /// Resolutions whose height is below this are left out of the dropdown. With 600, a 1024 x 576
    /// mode is dropped and a 1280 x 720 mode is kept.
    /// </summary>
    [SerializeField] public int lowResolutionClamp = 600;
    
    #region Settings Language Varaibles
    /// <summary>
    /// Labels and dropdowns spawned by the Create*GameOption methods. UpdateAllMenuButtonsLanguage
    /// walks both lists to relabel them when the language changes.
    /// </summary>
    private List<MenuSettingsTextComponent> spawnedSettingsTextComponents = new List<MenuSettingsTextComponent>();
    private List<MenuSettingsDropDownComponent> spawnedSettingsDropDownComponents = new List<MenuSettingsDropDownComponent>();

    /// <summary>
    /// Pairs a spawned label with the TextLineID it was created from so that it can be looked up
    /// again in another language.
    /// </summary>
    public class MenuSettingsTextComponent
    {
        public TextMeshProUGUI selectedTextElement;
        public TextLineID selectedTextID;

        public MenuSettingsTextComponent(TextMeshProUGUI textElement, TextLineID textID)
        {
            selectedTextElement = textElement;
            selectedTextID = textID;
        }
    }

    /// <summary>
    /// A dropdown plus its option lines in option order. Entry i must describe option i, because
    /// UpdateDropDownTextLanguage rebuilds the options from this list and indexes it with the
    /// dropdown's value.
    /// </summary>
    public class MenuSettingsDropDownComponent
    {
        public TMP_Dropdown DropDown;
        public List<DialogLine> DialogLines;

        public MenuSettingsDropDownComponent(TMP_Dropdown dropDown, List<DialogLine> textIDs)
        {
            DropDown = dropDown;
            DialogLines = textIDs;
        }
    }
    #endregion

    /// <summary>
    /// Reports a missing inspector reference with one error but carries on. The GetComponent and
    /// AddListener calls that follow still dereference those fields.
    /// </summary>
    private void Awake()
    {
        if (menuParent == null || mainMenu == null || creditsMenu == null || quitGameMenu == null || deleteSaveGameMenu == null || resetPreferencesMenu == null || optionsMenu == null||
            controlsMenu == null || advancedOptionsMenu == null || dropDownOptionPrefab == null || toggleOptionPrefab == null || buttonOptionPrefab == null ||
            continueButton == null || settingsBackButton == null || settingsControlsButton == null || advancedSettingsButton == null || controlsBackButton == null || 
            advancedBackButton == null || quitGameButton_Yes == null || quitGameButton_No == null || deleteSaveGameButton_Yes == null || deleteSaveGameButton_No == null ||
            resetPreferences_Yes == null || resetPreferences_No == null || versionDescription == null || gameInformation == null)
        {
            Debug.LogError("GUI_MainMenu is missing EDITOR variables!");
        }

        continueButtonText = continueButton.GetComponent<TextMeshProUGUI>();
        continueButtonAnimator = continueButton.GetComponent<Animator>();
        // Each back button goes up one level: the controls and advanced panels return to options,
        // and options returns to main.
        settingsBackButton.onClick.AddListener(() => EnableSelectedMenu(mainMenu));
        controlsBackButton.onClick.AddListener(() => EnableSelectedMenu(optionsMenu));
        advancedBackButton.onClick.AddListener(() => EnableSelectedMenu(optionsMenu));
        quitGameButton_Yes.onClick.AddListener(() => QuitGameButton());
        quitGameButton_No.onClick.AddListener(() => EnableSelectedMenu(mainMenu));
        // Confirming deletion hands straight to ForceStartNewGame and does not switch panels
        // first.
        deleteSaveGameButton_Yes.onClick.AddListener(() => manager.worldInteractions.ForceStartNewGame());
        deleteSaveGameButton_No.onClick.AddListener(() => EnableSelectedMenu(advancedOptionsMenu));
        // Defaults are restored before returning to the advanced panel. The widgets themselves are
        // not re-read here, so their displayed values are updated only through RefreshUISettings
        // or a later GET.
        resetPreferences_Yes.onClick.AddListener(() => {
            ToolsSaveGame.RestoreGamePrefsToDefault();
            EnableSelectedMenu(advancedOptionsMenu);
        });
        resetPreferences_No.onClick.AddListener(() => EnableSelectedMenu(advancedOptionsMenu));

        // Hidden from the start. EnableSelectedMenu turns it on only for the advanced panel.
        gameInformation.SetActive(false);
    }

    #region Settings Language Functions
    /// <summary>
    /// Rewrites every fixed menu label by child path and then all spawned labels and dropdowns in
    /// the active language. Transform.Find returns null for a renamed path, and the chained
    /// GetComponent then throws, so a renamed prefab child stops every update after it.
    /// </summary>
    private void UpdateAllMenuButtonsLanguage()
    {
        UpdateSelectedMenuTextLanguage(continueButton.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Continue, true); 
        UpdateSelectedMenuTextLanguage(mainMenu.transform.Find("OptionsParent/Options").GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Settings, true);
        UpdateSelectedMenuTextLanguage(mainMenu.transform.Find("QuitParent/Quit").GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Quit, true);
        UpdateSelectedMenuTextLanguage(quitGameMenu.transform.Find("AreYouSure").GetComponent<TextMeshProUGUI>(), TextLineID.Setting_AreYouSure, false);
        UpdateSelectedMenuTextLanguage(quitGameButton_Yes.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Yes, true);
        UpdateSelectedMenuTextLanguage(quitGameButton_No.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_No, true);
        UpdateSelectedMenuTextLanguage(deleteSaveGameMenu.transform.Find("AreYouSure").GetComponent<TextMeshProUGUI>(), TextLineID.Setting_AreYouSureSaveGame, false);
        UpdateSelectedMenuTextLanguage(deleteSaveGameButton_Yes.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Yes, true);
        UpdateSelectedMenuTextLanguage(deleteSaveGameButton_No.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_No, true);
        UpdateSelectedMenuTextLanguage(resetPreferencesMenu.transform.Find("AreYouSure").GetComponent<TextMeshProUGUI>(), TextLineID.Setting_AreYouSurePreferences, false);
        UpdateSelectedMenuTextLanguage(resetPreferences_Yes.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Yes, true);
        UpdateSelectedMenuTextLanguage(resetPreferences_No.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_No, true);

        UpdateSelectedMenuTextLanguage(optionsMenu.transform.Find("OptionsListMaster/ExtraOptions/ControlsButtonParent/Controls").GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Controls, true);
        UpdateSelectedMenuTextLanguage(optionsMenu.transform.Find("OptionsListMaster/ExtraOptions/AdvancedButtonParent/Advanced").GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Advanced, true);
        UpdateSelectedMenuTextLanguage(settingsBackButton.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Back, true);
        // Spawned labels are rewritten with allUppercase false and without the colon that
        // CreateDropDownGameOption added, so after a language change they show the line exactly as
        // stored.
        foreach (MenuSettingsTextComponent component in spawnedSettingsTextComponents)
        {
            UpdateSelectedMenuTextLanguage(component.selectedTextElement, component.selectedTextID, false);
        }

        foreach (MenuSettingsDropDownComponent component in spawnedSettingsDropDownComponents)
        {
            UpdateDropDownTextLanguage(component);
        }

        // The controls panel is refreshed through the same path as a controller change, so the
        // action icon is re-picked along with its text.
        UpdateControlsLanguageAndIcons(controlsMenu);
        UpdateSelectedMenuTextLanguage(controlsBackButton.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Back, true);
        UpdateSelectedMenuTextLanguage(advancedBackButton.GetComponent<TextMeshProUGUI>(), TextLineID.Menu_Back, true);
    }

    private void UpdateSelectedMenuTextLanguage(TextMeshProUGUI selectedText, TextLineID buttonTitle, bool allUppercase = false)
    {
        // The line is looked up by ID on each call and the text for the language in the current
        // game prefs is taken from it. The text is uppercased afterwards only when requested.
        DialogLine line = ToolsDialog.GetTextLineFromID(buttonTitle);
        selectedText.text = line.GetActiveLanguageLineFromGamePrefs();
        if (allUppercase)
        {
            selectedText.text = selectedText.text.ToUpper(); //for some wierd reason the material preset overrides all capital settings
        }
    }

    /// <summary>
    /// Rebuilds the options in the active language without touching value. The caption is then set
    /// directly from DialogLines[value], so value must stay below DialogLines.Count; for example, a
    /// full-screen dropdown at value 2 shows the Setting_Windowed line.
    /// </summary>
    private void UpdateDropDownTextLanguage(MenuSettingsDropDownComponent dropdownComponent)
    {
        // Read before Clear so that the caption can be restored for the same index once the list
        // is rebuilt.
        int oldDropDownValue = dropdownComponent.DropDown.value;
        dropdownComponent.DropDown.options.Clear();
        foreach (DialogLine line in dropdownComponent.DialogLines)
        {
            dropdownComponent.DropDown.options.Add(new TMP_Dropdown.OptionData()
            {
                text = line.GetActiveLanguageLineFromGamePrefs()
            });
        }
        dropdownComponent.DropDown.captionText.text = dropdownComponent.DialogLines[oldDropDownValue].GetActiveLanguageLineFromGamePrefs();
    }

    /// <summary>
    /// Defines which meaning each dropdown index has. For Quality, index 0 is High and 1 is Low,
    /// stored directly into qualityLevel. For FullScreen, 0, 1 and 2 are borderless, exclusive and
    /// windowed, matching the switches in DefineCurrentGamePrefs. Any other type logs a warning and
    /// returns an empty list, which DefineSettingsMenu treats as 'create no dropdown'.
    /// </summary>
    private List<DialogLine> GetSettingsDropDownOrder(SettingsType settingsType)
    {
        List<DialogLine> translationOrderList = new List<DialogLine>();
        switch(settingsType)
        {
            case SettingsType.Quality:
                translationOrderList.Add(ToolsDialog.GetTextLineFromID(TextLineID.Setting_Quality_High));
                translationOrderList.Add(ToolsDialog.GetTextLineFromID(TextLineID.Setting_Quality_Low));
                break;
            case SettingsType.FullScreen:
                translationOrderList.Add(ToolsDialog.GetTextLineFromID(TextLineID.Setting_BorderlessWindowed));
                translationOrderList.Add(ToolsDialog.GetTextLineFromID(TextLineID.Setting_Fullscreen));
                translationOrderList.Add(ToolsDialog.GetTextLineFromID(TextLineID.Setting_Windowed));
                break;
            default:
                Debug.LogWarningFormat("[GetSettingsDropDownOrder]Setting type {0} is not implement yet.", settingsType);
                break;
        }

        return translationOrderList;
    }

    /// <summary>
    /// Picks the action-button sprite by controller type first, with Unknown sharing the Xbox
    /// sprite. The iOS sprite is used only when none of those controller types match, and the
    /// default sprite otherwise. It then rewrites the six tutorial lines under the Options row.
    /// </summary>
    private void UpdateControlsLanguageAndIcons(GameObject controlsMenu)
    {
        Transform selectedControlsOption = controlsMenu.transform.Find("OptionsListParent/Menu_Tutorial/Options");

        var platformButtonSprite = manager.actionButton_default;
        if (Input_Manager.currentControllerType == Input_Manager.ControllerType.Playstation)
        {
            platformButtonSprite = manager.actionButton_PS;
        }
        else if(Input_Manager.currentControllerType == Input_Manager.ControllerType.XboxOne || Input_Manager.currentControllerType == Input_Manager.ControllerType.Unknown)
        {
            platformButtonSprite = manager.actionButton_Xbox;
        }
        else if (Input_Manager.currentControllerType == Input_Manager.ControllerType.Switch)
        {
           platformButtonSprite = manager.actionButton_NX;
        }
        else if (Manager.activePlatform == ActivePlatform.iOS)
        {
            platformButtonSprite = manager.actionButton_Ipad;
        }
        // The Icon child's Image gets the chosen sprite; the Options row must keep an Icon child
        // for this to succeed.
        selectedControlsOption.Find("Icon").GetComponent<Image>().sprite = platformButtonSprite;
        UpdateSelectedTutorialTextLanguage(selectedControlsOption.Find("Tutorial_Text/Text_01").GetComponent<TextMeshProUGUI>(), TextLineID.tutorialLine01);
        UpdateSelectedTutorialTextLanguage(selectedControlsOption.Find("Tutorial_Text/Text_02").GetComponent<TextMeshProUGUI>(), TextLineID.tutorialLine02);
        UpdateSelectedTutorialTextLanguage(selectedControlsOption.Find("Tutorial_Text/Text_02a").GetComponent<TextMeshProUGUI>(), TextLineID.tutorialLine02a);
        UpdateSelectedTutorialTextLanguage(selectedControlsOption.Find("Tutorial_Text/Text_03").GetComponent<TextMeshProUGUI>(), TextLineID.tutorialLine03);
        UpdateSelectedTutorialTextLanguage(selectedControlsOption.Find("Tutorial_Text/Text_03a").GetComponent<TextMeshProUGUI>(), TextLineID.tutorialLine03a);
        UpdateSelectedTutorialTextLanguage(selectedControlsOption.Find("Tutorial_Text/Text_04").GetComponent<TextMeshProUGUI>(), TextLineID.tutorialLine04);
    }

    /// <summary>
    /// A fresh TutorialText instance maps the generic tutorial line to its platform-specific ID.
    /// The text is written without uppercasing.
    /// </summary>
    private void UpdateSelectedTutorialTextLanguage(TextMeshProUGUI selectedText, TextLineID selectedTutorialLine)
    {
        var activePlatfromTutorialController = new Apartment_Manager.TutorialText();
        var textLineID = activePlatfromTutorialController.GetTextLineIDPerPlatform(selectedTutorialLine);
        UpdateSelectedMenuTextLanguage(selectedText, textLineID);
    }
    #endregion
    /// <summary>
    /// Subscribed in InitializeMainMenu, so switching controllers while the menu is open swaps the
    /// controls icon and text at once.
    /// </summary>
    private void OnControllerTypeChanged(Input_Manager.ControllerType controllerType)
    {

        UpdateControlsLanguageAndIcons(controlsMenu);

    }

    private void OnDestroy()
    {

    }
 
    public void ShowSignInPrompt()
    {
    }

   

    private void ShowPrimaryAccountSignedOutPrompt()
    {
    }

    private void ShowPlayOfflineDialog()
    {
    }

    public bool IsShowing()
    {
        // Hidden means currentMenu is null. HideMainMenu sets it to null and EnableSelectedMenu
        // sets it to a panel.
        return currentMenu != null;
    }

    /// <summary>
    /// Returns the selectable that gamepad focus should land on for the current panel. On options
    /// or advanced, a row under the cursor wins unless dropdownFallback is set while a list is
    /// open; in that case the hovered or first list item is used, and otherwise the panel's back
    /// button. For example, on advanced with no list open and nothing hovered, the result is
    /// advancedBackButton. Confirm prompts default to No, and credits or a hidden menu give null.
    /// </summary>
    public Selectable GetUISelectable(bool dropdownFallback)
    {
        if (currentMenu == mainMenu)
        {
            return continueButton;
        }
        else if (currentMenu == optionsMenu)
        {
            // Computed once so both checks below see the same state within the call.
            bool anyDropDownOpen = AnyDropDownOpen();
            if (!dropdownFallback || !anyDropDownOpen)
            {
                // Loop through menu buttons and check if mouse is over one. If there is a button being pressed,
                // don't update which button is going to be selected
                foreach (var button in settingsSelectablelDic)
                {
                    if (IsCursorOverRectTransform(button.Value.GetComponent<RectTransform>()))
                    {
                        return button.Value;
                    }
                }
            }
            // Reached when the hover scan was skipped or found nothing. With a list open and
            // fallback requested, focus goes into the list rather than to the back button.
            if(anyDropDownOpen && dropdownFallback)
            {
                Selectable dropdownOptionsFriendCell = GetHoveredOrFirstDropdownOption();
                if (dropdownOptionsFriendCell != null)
                {
                    return dropdownOptionsFriendCell;
                }
            }
            return settingsBackButton;
        }
        else if(currentMenu == controlsMenu)
        {
            return controlsBackButton;
        }
        else if (currentMenu == advancedOptionsMenu)
        {
            // Same decision as the options branch, but scanning the advanced dictionary and
            // falling back to advancedBackButton.
            bool anyDropDownOpen = AnyDropDownOpen();
            if (!dropdownFallback || !anyDropDownOpen)
            {
                // Loop through menu buttons and check if mouse is over one. If there is a button being pressed,
                // don't update which button is going to be selected
                foreach (var button in advancedSelectablelDic)
                {
                    if (IsCursorOverRectTransform(button.Value.GetComponent<RectTransform>()))
                    {
                        return button.Value;
                    }
                }
            }
            if (anyDropDownOpen && dropdownFallback)
            {
                Selectable dropdownOptionsFriendCell = GetHoveredOrFirstDropdownOption();
                if (dropdownOptionsFriendCell != null)
                {
                    return dropdownOptionsFriendCell;
                }
            }
            return advancedBackButton;
        }
        else if (currentMenu == quitGameMenu)
        {
            return quitGameButton_No;
        }
        else if (currentMenu == deleteSaveGameMenu)
        {
            return deleteSaveGameButton_No;
        }
        else if (currentMenu == resetPreferencesMenu)
        {
            return resetPreferences_No;
        }
        else
        {
            return null;
        }
    }

    private bool IsCursorOverRectTransform(RectTransform rectTransform)
    {
        // Tests the Input_Manager's cursor position, not the raw mouse, against the rect as seen
        // through the main menu camera, so gamepad cursor movement counts as hovering too.
        return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, manager.inputManager.cursorPosition, manager.cameraController.mainMenuCam);
    }

    /// <summary>
    /// Must run once before Update does anything. The panel, button, audio and controls lists are
    /// appended rather than cleared, so a second call would register each panel and button again
    /// and add a second audio component to every button.
    /// </summary>
    public void InitializeMainMenu()
    {
        // FindWithTag returns null when no object carries the tag, and GetComponent on it then
        // throws, so that object must exist before the menu initializes.
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();

        foreach (Transform child in menuParent.transform)
        {
            allPossibleMenus.Add(child.gameObject);
            // Only the child named exactly MainMenu contributes buttons; a rename leaves
            // mainMenuButtons empty and the main panel without navigation.
            if (child.name == "MainMenu")
            {
                foreach (Transform childButton in child)
                {
                    mainMenuButtons.Add(childButton.gameObject);
                }
            }
        }

        // The true argument includes inactive children, so buttons on hidden panels get audio
        // handlers too. The continue button differs from the others only in the third flag passed
        // to InitializeController.
        foreach (Button button in menuParent.transform.GetComponentsInChildren<Button>(true))
        {
            Menu_AudioEventsController audioEvents = button.gameObject.AddComponent(typeof(Menu_AudioEventsController)) as Menu_AudioEventsController;
            if (button == continueButton)
            {
                audioEvents.InitializeController(
                    manager, 
                    true, 
                    false, 
                    OneShotEvent.Menu_SelectButton,
                    OneShotEvent.Menu_HoverButton);
            }
            else
            {
                audioEvents.InitializeController(
                    manager, 
                    true, 
                    true,
                    OneShotEvent.Menu_SelectButton,
                    OneShotEvent.Menu_HoverButton);
            }
        }

        // Input mode changes are followed only on Windows. Removing the handler before adding it
        // keeps each handler registered once even if initialization runs again.
        if (Manager.activePlatform == ActivePlatform.Windows)
        {
            manager.inputManager.InputModeChanged -= OnInputModeChanged;
            manager.inputManager.InputModeChanged += OnInputModeChanged;
        }

        manager.inputManager.ControllerTypeChanged -= OnControllerTypeChanged;
        manager.inputManager.ControllerTypeChanged += OnControllerTypeChanged;
        manager.inputManager.GamePadModeChanged -= OnGamePadModeChanged;
        manager.inputManager.GamePadModeChanged += OnGamePadModeChanged;

        // Order matters: DefineSettingsMenu clears dropdownList and the spawned label lists, and
        // DefineAdvancedSettingsMenu appends to them, so swapping these two would discard the
        // settings rows' labels. Localization runs last so every spawned label is already
        // registered.
        DefineSettingsMenu();
        DefineAdvancedSettingsMenu();
        DefineControlsMenu();

        UpdateAllMenuButtonsLanguage();

        // Marks the first showing of the menu, which changes what back and Continue do until
        // HideMainMenu clears it outside a cutscene.
        isInitialMenu = true;

        mainMenuInitialized = true;
    }

    /// <summary>
    /// Shows the gamepad-only rows according to the static current input mode rather than the
    /// passed mode, and then relinks navigation for the visible panel so the row changes are
    /// reflected.
    /// </summary>
    private void OnInputModeChanged(Input_Manager.InputMode mode)
    {
        if (sensitivitySliderGameObject != null)
        {
            sensitivitySliderGameObject.SetActive(Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad);
        }
        if (vibrationToggleGameObject != null)
        {
            vibrationToggleGameObject.SetActive(Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad);
        }
        if (currentMenu != null)
        {
            UpdateMenuNavigation();
        }
    }

    private void OnGamePadModeChanged(Input_Manager.GamePadMode mode)
    {
    }

    /// <summary>
    /// Hides only the first expanded dropdown found and reports true, so a back press closes an
    /// open list instead of leaving the panel.
    /// </summary>
    private bool CloseDropDown()
    {
        foreach(TMP_Dropdown dropdown in dropdownList)
        {
            if(dropdown.IsExpanded)
            {
                dropdown.Hide();
                return true;
            }
        }
        return false;
    }

    private bool AnyDropDownOpen()
    {
        foreach (TMP_Dropdown dropdown in dropdownList)
        {
            if (dropdown.IsExpanded)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// TMP_Dropdown places its open list in a child named Dropdown List. Only the first expanded
    /// dropdown whose list is found is considered: a hovered item is returned if any, otherwise the
    /// first selectable in the list, and null when the list holds none.
    /// </summary>
    private Selectable GetHoveredOrFirstDropdownOption()
    {
        foreach (TMP_Dropdown dropdown in dropdownList)
        {
            if (dropdown.IsExpanded)
            {
                // This local shares its name with the dropdownList field and hides it for the rest
                // of the block.
                Transform dropdownList = dropdown.transform.Find("Dropdown List");
                if (dropdownList != null)
                {
                    Selectable[] selectables = dropdownList.GetComponentsInChildren<Selectable>();

                    if (selectables == null || selectables.Length == 0)
                    {
                        return null;
                    }
                    foreach (Selectable selectable in selectables)
                    {
                        if (IsCursorOverRectTransform(selectable.GetComponent<RectTransform>()))
                        {
                            return selectable;
                        }
                    }
                    return selectables[0];
                }
            }
        }
        return null;
    }
    // Update is called once per frame

    void Update()
    {
        // Nothing runs until InitializeMainMenu has finished, nor while the Manager waits for the
        // press-key-to-continue prompt.
        if (mainMenuInitialized && !manager.readyToPressKeyToContinue)
        {
            if (blockInput)
            {
                return;
            }
            // The full-screen hotkey is read before any menu check, so it also cycles the display
            // mode while the menu is hidden.
            if (manager.inputManager.inputKeyAlternateFullScreenMode.triggerDown)
            {
                AlternateFullScreenMode();
            }
            // Gamepad back on a visible panel is handled here and then returns, so the rest of
            // Update, including the toggle and fade work, is skipped on that frame.
            if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad && currentMenu != null && manager.inputManager.inputBackButton.triggerDown)
            {
                // Back
                if (currentMenu == mainMenu)
                {
                    // On the main panel, back during the initial menu opens the quit prompt on
                    // Windows only and does nothing on other platforms. Otherwise it acts exactly
                    // like pressing Continue.
                    if (isInitialMenu)
                    {
                        if (Manager.activePlatform == ActivePlatform.Windows)
                        {
                            EnableSelectedMenu(quitGameMenu);
                        }
                    }
                    else
                    {
                        continueButton.onClick.Invoke();
                    }
                }
                else 
                {
                    // While the display settings popup is open, back is left to the popup and the
                    // panel stays where it is.
                    if (manager.CanShowPopUps && manager.guiPopUpsManager != null && manager.guiPopUpsManager.IsPopupsOpen<PopUp_DisplaySettings>())
                    {
                        return;
                    }

                    if (currentMenu == controlsMenu || currentMenu == advancedOptionsMenu)
                    {
                        EnableSelectedMenu(optionsMenu);
                    }
                    else if (currentMenu == deleteSaveGameMenu)
                    {
                        EnableSelectedMenu(advancedOptionsMenu);
                    }
                    else if (currentMenu == resetPreferencesMenu)
                    {
                        EnableSelectedMenu(advancedOptionsMenu);
                    }
                    else if (currentMenu == optionsMenu || currentMenu == quitGameMenu)
                    {
                        // Back on options or the quit prompt first closes an open dropdown. Only a
                        // press with no list open goes back to the main panel.
                        if (!CloseDropDown())
                        {
                            EnableSelectedMenu(mainMenu);
                        }
                    }

                }
                return;
            }
            else if (IsShowing())
            {
                // When the selection changes in gamepad UI mode, the virtual cursor jumps to the
                // centre of the selected object. Checking for a change keeps pointer movement from
                // being overwritten on every frame.
                GameObject curSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                if (curSelected != null && manager.inputManager.gamePadMode == Input_Manager.GamePadMode.UI)
                {
                    if (lastSelectedGameObject != curSelected)
                    {
                        RectTransform b = curSelected.GetComponent<RectTransform>();
                        manager.inputManager.cursorPosition = Utilities.GetRectTransformCenterScreenPoint(b, manager.cameraController.mainMenuCam);
                    }
                    lastSelectedGameObject = curSelected;
                }
                else
                {
                    // Cleared so that the next selection made in UI mode is treated as new and
                    // moves the cursor.
                    lastSelectedGameObject = null;
                }
            }

            // Check to see if the Toggle Main Menu or Exit Cutscene button has been pressed down. Bypass logical inverse of DialogMenu displayed.
            if (manager.inputManager.inputToggleMainMenu.triggerUp
                || manager.inputManager.inputToggleExitCutscene.triggerUp)
            {
                // Check if in a cutscene...
                if (manager.timelineManager.inCutscene)
                {
                    // Check if the button that was pressed was the Exit Cutscene key...
                    if (manager.inputManager.inputToggleExitCutscene.triggerUp
                        // And if the playableAsset is one of the cutscenes that can be exited...
                        && (manager.timelineManager.playableDirector.playableAsset.name == manager.timelineManager.intro_Default.name
                            || manager.timelineManager.playableDirector.playableAsset.name == manager.timelineManager.office_RestartBackToReality.name
                            || manager.timelineManager.playableDirector.playableAsset.name == manager.timelineManager.office_ApartmentAloneCredits.name
                            || (ToolsScenes.activeSceneType == SceneType.Apartment && manager.timelineManager.playableDirector.playableAsset.name == manager.timelineManager.office_ForgetEverything.name)))
                    {

                        // Stop the playback of any PMF 1080 sequences. 
                        manager.musicInteractions.StopAllActiveCutsceneStings();

                        // Stop the PlayableDirector
                        manager.timelineManager.playableDirector.Stop();
                    }
                }

                // Check that the cutscene type states are pending...
                else if (manager.worldInteractions.waitingForCutscene == TimelineSequences.None
                    && !manager.storyPlayer.isRestarting.state)
                {
                    // The toggle only opens or closes the menu outside the office. In the office
                    // it switches the clock camera, and only while storyFather.aaronHasControl is
                    // true.
                    if (ToolsScenes.activeSceneType == SceneType.Office)
                    {
                        if (manager.storyFather.aaronHasControl)
                        {
                            manager.storyFather.OfficeClockCamToggle();
                        }
                    }
                    else
                    {
                        // Toggle the Menu
                        MenuToggle();
                    }
                }
            }
            // A disconnected-controller popup pauses the world when no cutscene is running and the
            // menu is hidden, unless the world is paused already.
            if (this.manager.CanShowPopUps && this.manager.guiPopUpsManager.IsPopupsOpen<PopUp_DisconnectedController>() && !this.manager.timelineManager.inCutscene && !this.IsShowing() && !this.manager.worldInteractions.worldIsPaused)
            {
                this.manager.worldInteractions.PauseForCanvasMenu();
            }
            // Update the continue button opacity if the boolean switch is on to allow it
            if (enabledContinueButtonOpacity)
            {
                // The fade is recomputed every frame from the wall clock hands while
                // StartContinueButtonControl has it enabled.
                ContinueButtonControlManager_secondsAndMinutes();
            }

            // Runs every frame after input handling so that the chromatic aberration follows the
            // state set on this frame.
            MainMenuPostProcessEffects();

            // In the office, gamepad back while the main menu camera is active also switches the
            // clock camera, under the same control condition as the toggle above.
            if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad && ToolsScenes.activeSceneType == SceneType.Office && manager.inputManager.inputBackButton.triggerDown
                && manager.storyFather.aaronHasControl && manager.cameraController.currentActiveCam == manager.cameraController.mainMenuCam)
            {
                manager.storyFather.OfficeClockCamToggle();
            }
        }
    }

    /// <summary>
    /// Cycles the full-screen dropdown's value and wraps it to 0 at the option count. With three
    /// options, 2 becomes 3 and wraps to 0 (borderless). Outside Windows no FullScreen entry is
    /// registered, so the hotkey does nothing there.
    /// </summary>
    private void AlternateFullScreenMode()
    {
        Selectable selectable;
        if (settingsSelectablelDic.TryGetValue(SettingsType.FullScreen, out selectable))
        {
            TMP_Dropdown fullScreenDropDown = (TMP_Dropdown)selectable;
            int fullScreenMode = fullScreenDropDown.value;
            fullScreenMode++;
            if (fullScreenMode == fullScreenDropDown.options.Count)
            {
                fullScreenMode = 0;
                
            }
            fullScreenDropDown.value = fullScreenMode;
            DefineCurrentGamePrefs(fullScreenDropDown, SettingsType.FullScreen, SelectedAction.SET);
        }
    }
    
    // Creates the visual effect when the main menu loads in (has nothing to do with customizable settings -- constants)
    private void MainMenuPostProcessEffects()
    {
        // Picks the chromatic aberration intensity in order: a restart-to-reality cutscene forces
        // full intensity; the main menu after backToReality follows the continue fade; the office
        // main menu camera follows the world time; everything else gets 0.
        if (manager.timelineManager.inCutscene)
        {
            if (manager.timelineManager.playableDirector.playableAsset == manager.timelineManager.intro_RestartBackToReality
                || manager.timelineManager.playableDirector.playableAsset == manager.timelineManager.office_RestartBackToReality)
            {
                PostProcessEffectInterpolation(1);
                return;
            }
        }
        if (manager.worldInteractions.showingMainMenu && Manager.currentSaveGame.backToReality)
        {
            // Chromatic aberration is used here as a means for animating a fade of the continue button.
            if (enabledContinueButtonOpacity)
            {
                // As the continue text fades in, the aberration fades out. Alpha 0.3 gives
                // intensity 0.7 and alpha 1 gives 0.
                PostProcessEffectInterpolation(1 - continueButtonText.color.a);
            }
            else
            {
                PostProcessEffectInterpolation(1f);
            }
        }
        else if (ToolsScenes.activeSceneType == SceneType.Office)
        {
            if (manager.cameraController.currentActiveCam == manager.cameraController.mainMenuCam)
            {
                // We are dividing by 30 here because we want the chromatic aberration to take between the rotation from 12 hrs to 9 hrs
                // If we add more cases here we need to update the value to reflect when the effect should end

                float timeMaxThershold = 30f;
                // Only world times from just above -30 up to 0 drive the effect. Outside that
                // range the profile keeps whatever intensity it was last given.
                if(Story_World.worldTime > -timeMaxThershold && Story_World.worldTime <= 0f)
                {
                    // Intensity rises linearly as world time approaches 0. At -12 it is (30 - 12)
                    // / 30 = 0.6 and the reply text alpha is 0.4; at 0 it is 1 and the replies are
                    // fully transparent.
                    var activeIntensity = (timeMaxThershold - (Math.Abs(Story_World.worldTime))) / timeMaxThershold;
                    PostProcessEffectInterpolation(activeIntensity);
                    manager.dialogDisplay.SetAvailableReplyButtonTextAlpha(1 - activeIntensity);
                }
            }
            else
            {
                manager.dialogDisplay.SetAvailableReplyButtonTextAlpha(1f);
                PostProcessEffectInterpolation(0);
            }
        }
        else
        {
            PostProcessEffectInterpolation(0);
        }
    }
    /// <summary>
    /// Clamps to the 0 to 1 range. The settings struct is copied, changed and assigned back because
    /// changing a copy alone would not reach the profile. The profile is a shared asset, so the
    /// change is visible to every camera that uses it.
    /// </summary>
    private void PostProcessEffectInterpolation(float intensity)
    {
        ChromaticAberrationModel.Settings chromaticAberrationSettings = mainMenuProfile.chromaticAberration.settings;
        if (intensity < 0) intensity = 0;
        if (intensity > 1) intensity = 1;
        chromaticAberrationSettings.intensity = intensity;
        mainMenuProfile.chromaticAberration.settings = chromaticAberrationSettings;
    }

    #region Creating Settings Menu
    /// <summary>
    /// Rebuilds the settings panel rows. The order of the Adds is the navigation order: the
    /// switch-profile button, then resolution, quality and full screen on Windows only, then
    /// volume, subtitles and language, then controls, advanced and back.
    /// </summary>
    private void DefineSettingsMenu()
    {
        Transform optionsListParent = optionsMenu.transform.Find("OptionsListParent");
        settingsSelectablelDic.Clear();
        dropdownList.Clear();
        spawnedSettingsTextComponents.Clear();
        spawnedSettingsDropDownComponents.Clear();

        if (switchProfileButton.activeSelf)
        {
            settingsSelectablelDic.Add(SettingsType.None, switchProfileButton.GetComponent<Button>());
        }

        if (optionsListParent != null)
        {
            List<string> languageOptions = new List<string>(); // We can only add the language options to the drop down once because they are
                                                               // already loaded into the creation script
            DialogLine languageLine = ToolsDialog.GetTextLineFromID(TextLineID.Setting_LanguageTitle);
            // Each language is labelled in its own tongue, and the options follow enum order.
            // DefineCurrentGamePrefs casts the index straight to AvailableLanguages, so reordering
            // the enum reorders the meaning of each option. The language dropdown is not added to
            // spawnedSettingsDropDownComponents, so its options are not relabelled later.
            foreach (AvailableLanguages language in Enum.GetValues(typeof(AvailableLanguages)))
            {
                string convertedSting = languageLine.GetActiveLanguageLine(language);
                languageOptions.Add(convertedSting);
            }

            if (Manager.activePlatform == ActivePlatform.Windows)
            {
                // The label list has to be filled before the resolution dropdown is created, since
                // its options are copied from screenResolutionLabels.
                ResetResolutionUILists();
                settingsSelectablelDic.Add(SettingsType.Resolution, CreateDropDownGameOption(SettingsType.Resolution, TextLineID.Setting_ScreenResolution, screenResolutionLabels, optionsListParent, spawnedSettingsTextComponents));

                ///////////////////////////////
                //  NEW SCREEN DISPLAY MODE  //
                ///////////////////////////////
                List<DialogLine> screenDisplayModeTranslationOrder = GetSettingsDropDownOrder(SettingsType.Quality);
                // An empty translation order skips the row, so no Quality key is registered and no
                // dropdown is spawned for it.
                if (screenDisplayModeTranslationOrder.Count != 0)
                {
                    List<string> screenDisplayModeOptions = new List<string>();
                    foreach (DialogLine line in screenDisplayModeTranslationOrder)
                    {
                        screenDisplayModeOptions.Add(line.GetActiveLanguageLineFromGamePrefs());
                    }
                    if (screenDisplayModeOptions.Count != 0)
                    {
                        TMP_Dropdown dropdownComponent = CreateDropDownGameOption(SettingsType.Quality, TextLineID.Setting_Quality, screenDisplayModeOptions, optionsListParent, spawnedSettingsTextComponents);
                        spawnedSettingsDropDownComponents.Add(new MenuSettingsDropDownComponent(dropdownComponent, screenDisplayModeTranslationOrder));
                        settingsSelectablelDic.Add(SettingsType.Quality, dropdownComponent);
                    }
                }

                ////////////////////////////////
                //  NEW FULLSCREEN DISPLAY    //
                ////////////////////////////////
                //  **uses a loop as it needs to cycle //
                //  between three methods             //
                ////////////////////////////////////////
                List<string> fullScreenDisplayOptions = new List<string>();
                // Option indexes here must keep the 0 borderless, 1 exclusive, 2 windowed order
                // that the FullScreen cases in DefineCurrentGamePrefs expect.
                List<DialogLine> fullScreenModeTranslationOrder = GetSettingsDropDownOrder(SettingsType.FullScreen);
                if (fullScreenModeTranslationOrder.Count != 0)
                {
                    foreach (DialogLine line in fullScreenModeTranslationOrder)
                    {
                        fullScreenDisplayOptions.Add(line.GetActiveLanguageLineFromGamePrefs());
                    }
                    if (fullScreenDisplayOptions.Count != 0)
                    {
                        TMP_Dropdown dropdownComponent = CreateDropDownGameOption(SettingsType.FullScreen, TextLineID.Setting_DisplayMode, fullScreenDisplayOptions, optionsListParent, spawnedSettingsTextComponents);
                        spawnedSettingsDropDownComponents.Add(new MenuSettingsDropDownComponent(dropdownComponent, fullScreenModeTranslationOrder));
                        settingsSelectablelDic.Add(SettingsType.FullScreen, dropdownComponent);
                    }
                }
            }


            Slider optionVolumeSlider = CreateSliderGameOption(SettingsType.Volume, TextLineID.Setting_Volume, optionsListParent, spawnedSettingsTextComponents);
            settingsSelectablelDic.Add(SettingsType.Volume, optionVolumeSlider);
            // The slider's grandparent is kept as the row root, so the prefab needs at least two
            // levels above the Slider.
            volumeSliderGameObject = optionVolumeSlider.gameObject.transform.parent.parent.gameObject;

            settingsSelectablelDic.Add(SettingsType.Subtitles, CreateToggleGameOption(SettingsType.Subtitles, TextLineID.Setting_Subtitles, optionsListParent, spawnedSettingsTextComponents));
            settingsSelectablelDic.Add(SettingsType.Language, CreateDropDownGameOption(SettingsType.Language, TextLineID.Setting_Language, languageOptions, optionsListParent, spawnedSettingsTextComponents));
        }
        else
        {
            Debug.LogError("Missing OptionsListParent");
        }

        // These existing buttons are added after the spawned rows, so they come last in the
        // navigation chain.
        settingsSelectablelDic.Add(SettingsType.Controls, settingsControlsButton);
        settingsSelectablelDic.Add(SettingsType.Advanced, advancedSettingsButton);
        settingsSelectablelDic.Add(SettingsType.Back, settingsBackButton);
    }

    /// <summary>
    /// Rebuilds the parallel label and resolution lists, keeping only heights at or above
    /// lowResolutionClamp. Outside exclusive full screen, one entry is kept per width x height at
    /// the current refresh rate or one below it, so a 60 Hz display accepts 60 and 59 Hz entries,
    /// labelled like 1920 x 1080. In exclusive mode every refresh rate is kept, labelled with
    /// Resolution.ToString, which includes the rate.
    /// </summary>
    public void ResetResolutionUILists()
    {
        Resolution[] resolutions = Screen.resolutions;
        int refreshRate = Screen.currentResolution.refreshRate;
        screenResolutionLabels.Clear();
        screenResolutionOptions.Clear();
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].height >= lowResolutionClamp)
            {
                //The ordering of these load calls is super important. In Unity the fullScreenMode changes the hz of the selectable options. Doing it by the physical hook order will fix this
                if (Screen.fullScreenMode != FullScreenMode.ExclusiveFullScreen)
                {
                    // The duplicate check compares size only, so the first accepted refresh rate
                    // for a size is the one that gets stored.
                    if ((resolutions[i].refreshRate == refreshRate || resolutions[i].refreshRate + 1 == refreshRate) && !ScreenResolutionOptionsContains(resolutions[i]))
                    {
                        string resolutionString = string.Format("{0} x {1}", resolutions[i].width, resolutions[i].height);
                        screenResolutionLabels.Add(resolutionString);
                        screenResolutionOptions.Add(resolutions[i]);
                    }
                }
                else
                {
                    screenResolutionLabels.Add(resolutions[i].ToString());
                    screenResolutionOptions.Add(resolutions[i]);
                }
            }
        }
    }

    /// <summary>
    /// Matches by width and height and ignores the refresh rate.
    /// </summary>
    private bool ScreenResolutionOptionsContains(Resolution resolution)
    {
        if(screenResolutionOptions.Capacity != 0)
        {
            foreach(Resolution res in screenResolutionOptions)
            {
                if(res.width == resolution.width && res.height == resolution.height)
                {
                    return true;
                }
            }
        }
        return false;
    }
   
    /// <summary>
    /// When the saved resolution is the last entry in the list, the prefs step down to the previous
    /// entry and apply it. With 5 options and the saved one at index 4, index 3 is stored. A list
    /// of one entry, or a resolution found at neither the saved nor the current refresh rate,
    /// leaves the prefs unchanged.
    /// </summary>
    private void ReduceResolutionToFitScreen()
    {
        Resolution selectedResolution = Utilities.ConvertToUnityResolutionFormat(Manager.currentGamePrefs.screenResolution);
        int optionResult = 0;
        if (!TryGetScreenResolution(selectedResolution, out optionResult))
        {
            //sanity check to see if the res was within the hz of the screen already
            Resolution modifiedCurrentRes = new Resolution();
            modifiedCurrentRes.width = selectedResolution.width;
            modifiedCurrentRes.height = selectedResolution.height;
            modifiedCurrentRes.refreshRate = Screen.currentResolution.refreshRate;
            if (!TryGetScreenResolution(modifiedCurrentRes, out optionResult))
            {
                return;
            }
        }

        if (screenResolutionOptions.Count != 0 && optionResult != 0 && optionResult == screenResolutionOptions.Count - 1)
        {
            Manager.currentGamePrefs.screenResolution = new ScreenResolution(screenResolutionOptions[optionResult - 1]);
            ApplySetting(SettingsType.Resolution);
        }
    }

    /// <summary>
    /// Finds the dropdown index for a resolution, retrying with the current display refresh rate.
    /// If neither matches, it warns and falls back to index 0. The options are then rebuilt from
    /// screenResolutionLabels. Without a Resolution entry (non-Windows) it returns at once.
    /// </summary>
    public void ResetResolutionDropDownUI(Resolution selectedResolution)
    {
        Selectable selectable;
        if (!settingsSelectablelDic.TryGetValue(SettingsType.Resolution, out selectable))
        {
            return;
        }

        int index = -1;
        if (!TryGetScreenResolution(selectedResolution, out index))
        {
            //sanity check to see if the res was within the hz of the screen already
            Resolution modifiedCurrentRes = new Resolution();
            modifiedCurrentRes.width = selectedResolution.width;
            modifiedCurrentRes.height = selectedResolution.height;
            modifiedCurrentRes.refreshRate = Screen.currentResolution.refreshRate;
            if (!TryGetScreenResolution(modifiedCurrentRes, out index))
            {
                Debug.LogWarning("[GUI_MainMenu] Could not find the resolution so setting to the first found resolution");
                index = 0;
            }
        }
        ReplaceDropDownOptions(SettingsType.Resolution, screenResolutionLabels, index);
    }

    /// <summary>
    /// Looks for an exact match first; Resolution equality includes the refresh rate. It then
    /// retries one hertz lower, so a saved 1920 x 1080 at 60 matches a listed 59 Hz entry of that
    /// size. The index is -1 when both lookups fail.
    /// </summary>
    private bool TryGetScreenResolution(Resolution resolution, out int index)
    {
        if (screenResolutionOptions.Contains(resolution))
        {
            index = screenResolutionOptions.IndexOf(resolution);
            return true;
        }

        Resolution resolutionWithoutRefreshRate = new Resolution();
        resolutionWithoutRefreshRate.width = resolution.width;
        resolutionWithoutRefreshRate.height = resolution.height;
        resolutionWithoutRefreshRate.refreshRate = resolution.refreshRate - 1;//Bad name but the resolution with w x h 59 hz is called by Unity 60 for some reason
        if (screenResolutionOptions.Contains(resolutionWithoutRefreshRate))
        {
            index = screenResolutionOptions.IndexOf(resolutionWithoutRefreshRate);
            return true;
        }

        index = -1;
        return false;
    }

    /// <summary>
    /// Builds the advanced panel rows. Unlike DefineSettingsMenu it does not clear the shared label
    /// list, so it must run after that method. The back button is registered only when
    /// OptionsListParent is found.
    /// </summary>
    private void DefineAdvancedSettingsMenu()
    {
        Transform optionsListParent = advancedOptionsMenu.transform.Find("OptionsListParent");
        advancedSelectablelDic.Clear();
        if (switchProfileButton.activeSelf)
        {
            advancedSelectablelDic.Add(SettingsType.None, switchProfileButton.GetComponent<Button>());
        }

        if (optionsListParent != null)
        {
            Slider BrightnessGui = CreateSliderGameOption(SettingsType.Brightness, TextLineID.Settings_Brightness, optionsListParent, spawnedSettingsTextComponents);
            advancedSelectablelDic.Add(SettingsType.Brightness, BrightnessGui);

            if (Manager.activePlatform == ActivePlatform.Windows)
            {
                advancedSelectablelDic.Add(SettingsType.AntiAliasing, CreateToggleGameOption(SettingsType.AntiAliasing, TextLineID.Setting_AntiAliasing, optionsListParent, spawnedSettingsTextComponents));
            }

            Slider sensitivitySlider = CreateSliderGameOption(SettingsType.CursorSensitivity, TextLineID.Setting_CursorSensitivity, optionsListParent, spawnedSettingsTextComponents);
            advancedSelectablelDic.Add(SettingsType.CursorSensitivity, sensitivitySlider);
            // The row root is kept so that OnInputModeChanged can hide the label together with the
            // slider. It starts visible only in gamepad mode.
            sensitivitySliderGameObject = sensitivitySlider.gameObject.transform.parent.parent.gameObject;
            sensitivitySliderGameObject.SetActive(Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad);

            Toggle vibrationToggle = CreateToggleGameOption(SettingsType.Vibration, TextLineID.Setting_Vibration, optionsListParent, spawnedSettingsTextComponents);
            advancedSelectablelDic.Add(SettingsType.Vibration, vibrationToggle);
            vibrationToggleGameObject = vibrationToggle.gameObject.transform.parent.parent.gameObject;
            vibrationToggleGameObject.SetActive(Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad);

            advancedSelectablelDic.Add(SettingsType.DeleteSavegame, CreateButtonGameOption(SettingsType.DeleteSavegame, TextLineID.Settings_DeleteSave, optionsListParent, spawnedSettingsTextComponents));
            advancedSelectablelDic.Add(SettingsType.ResetSettings, CreateButtonGameOption(SettingsType.ResetSettings, TextLineID.Setting_ResetSettings, optionsListParent, spawnedSettingsTextComponents));

            advancedSelectablelDic.Add(SettingsType.Back, advancedBackButton);
        }
        else
        {
            Debug.LogError("Missing OptionsListParent");
        }
    }

    /// <summary>
    /// Appends without clearing, so the list holds the switch-profile button (if active) and the
    /// back button only after a single call.
    /// </summary>
    private void DefineControlsMenu()
    {
        if (switchProfileButton.activeSelf)
        {
            controlsSelectables.Add(switchProfileButton.GetComponent<Button>());
        }

        controlsSelectables.Add(controlsBackButton);
    }

    /// <summary>
    /// Clones the button row and parents it with worldPositionStays false so that layout keeps the
    /// prefab's local values. A click runs DefineCurrentButtonAction for the bound type and plays
    /// the toggle sound.
    /// </summary>
    private Button CreateButtonGameOption(SettingsType selectedSettingType, TextLineID optionNameID, Transform parentTransform, List<MenuSettingsTextComponent> spawnedSettingsTextComponent)
    {
        GameObject spawnedOption = Instantiate(buttonOptionPrefab);
        spawnedOption.name = "OPTION_" + optionNameID.ToString();
        spawnedOption.transform.SetParent(parentTransform, false);


        string optionNameInitialString = ToolsDialog.GetTextLineFromID(optionNameID).GetActiveLanguageLineFromGamePrefs();
        Transform optionComponent = spawnedOption.transform.Find("OptionName/Button");
        optionComponent.GetComponent<TextMeshProUGUI>().text = optionNameInitialString.ToUpper();
        Menu_AudioEventsController buttonAudioEvents = optionComponent.gameObject.AddComponent(typeof(Menu_AudioEventsController)) as Menu_AudioEventsController;
        buttonAudioEvents.InitializeController(manager);

        optionComponent.GetComponent<Button>().onClick.AddListener(() =>
        {
            DefineCurrentButtonAction(selectedSettingType);
            manager.musicInteractions.PlayOneShotMenuEventInstance(OneShotEvent.Menu_ChangeToggle);
        });

        spawnedSettingsTextComponent.Add(new MenuSettingsTextComponent(optionComponent.GetComponent<TextMeshProUGUI>(), optionNameID));
        return optionComponent.GetComponent<Button>();
    }

    /// <summary>
    /// The current pref is read into the slider before the listener is attached, so the initial
    /// value does not trigger a SET. Each later change applies the setting at once, but the prefs
    /// are written to disk only when the slider loses selection.
    /// </summary>
    private Slider CreateSliderGameOption(SettingsType selectedSettingType, TextLineID optionNameID, Transform parentTransform, List<MenuSettingsTextComponent> spawnedSettingsTextComponent)
    {
        GameObject spawnedOption = Instantiate(sliderOptionPrefab);

        string optionNameInitialString = ToolsDialog.GetTextLineFromID(optionNameID).GetActiveLanguageLineFromGamePrefs();
        spawnedOption.transform.SetParent(parentTransform, false);

        Transform optionComponent = spawnedOption.transform.Find("OptionName/Text");
        optionComponent.GetComponent<TextMeshProUGUI>().text = optionNameInitialString.ToUpper();
        spawnedSettingsTextComponent.Add(new MenuSettingsTextComponent(optionComponent.GetComponent<TextMeshProUGUI>(), optionNameID));

        Slider slider = spawnedOption.GetComponentInChildren<Slider>();
        DefineCurrentGamePrefs(slider, selectedSettingType, SelectedAction.GET);
        slider.onValueChanged.AddListener(value =>
        {
            DefineCurrentGamePrefs(slider, selectedSettingType, SelectedAction.SET);
        });

        // Saving on deselection instead of on each value change means a drag writes the prefs
        // once, when focus leaves the slider.
        Menu_SliderEvent eventAdder = slider.gameObject.AddComponent<Menu_SliderEvent>();
        eventAdder.OnDeselection += () =>
        {
            PlatformInterface.Instance().SaveGamePrefsToDiskAsync(Manager.currentGamePrefs);
        };

        return slider;
    }

    /// <summary>
    /// Re-reads each toggle, slider and dropdown from the current prefs; buttons and other
    /// selectables are skipped. Assigning a changed value raises the widget's onValueChanged, so
    /// this can also re-apply settings through the SET listeners.
    /// </summary>
    public void RefreshUISettings(Dictionary<SettingsType, Selectable> selectables)
    {
        foreach (KeyValuePair<SettingsType, Selectable> pair in selectables)
        {
            if(pair.Value is Toggle)
            {
                DefineCurrentGamePrefs((Toggle)pair.Value, pair.Key, SelectedAction.GET);
            }else if(pair.Value is Slider)
            {
                DefineCurrentGamePrefs((Slider)pair.Value, pair.Key, SelectedAction.GET);
            }else if(pair.Value is TMP_Dropdown)
            {
                DefineCurrentGamePrefs((TMP_Dropdown)pair.Value, pair.Key, SelectedAction.GET);
            }
        }
    }

    /// <summary>
    /// The object name uses the en_US line, so it stays the same in every language, while the label
    /// shows the active language in uppercase. The pref is read before the listener is attached, so
    /// the initial state triggers no SET or sound.
    /// </summary>
    private Toggle CreateToggleGameOption(SettingsType selectedSettingType, TextLineID optionNameID, Transform parentTransform, List<MenuSettingsTextComponent> spawnedSettingsTextComponent)
    {
        DialogLine dialogIDString = ToolsDialog.GetTextLineFromID(optionNameID);

        GameObject spawnedOption = Instantiate(toggleOptionPrefab);
        spawnedOption.name = "OPTION_" + dialogIDString.en_US;
        spawnedOption.transform.SetParent(parentTransform, false);

        TextMeshProUGUI optionNameText = spawnedOption.transform.Find("OptionName/Text").GetComponent<TextMeshProUGUI>();
        optionNameText.text = dialogIDString.GetActiveLanguageLineFromGamePrefs().ToUpper();
        spawnedSettingsTextComponent.Add(new MenuSettingsTextComponent(optionNameText, optionNameID));

        Toggle toggleComponent = spawnedOption.transform.Find("Toggle_Layout/Toggle").GetComponent<Toggle>();
        DefineCurrentGamePrefs(toggleComponent, selectedSettingType, SelectedAction.GET);
        Menu_AudioEventsController audioEvents = toggleComponent.gameObject.AddComponent(typeof(Menu_AudioEventsController)) as Menu_AudioEventsController;
        audioEvents.InitializeController(
            manager, 
            true, 
            true, 
            OneShotEvent.Menu_SelectButton, 
            OneShotEvent.Menu_HoverButton);

        toggleComponent.onValueChanged.AddListener(state =>
        {
            DefineCurrentGamePrefs(toggleComponent, selectedSettingType, SelectedAction.SET);
            manager.musicInteractions.PlayOneShotMenuEventInstance(OneShotEvent.Menu_ChangeToggle);
        });

        return toggleComponent;
    }

    /// <summary>
    /// Clones a dropdown row, adds it to dropdownList and fills its options. Unlike the slider and
    /// toggle, the listener is attached before the GET at the end, so a GET that changes the value
    /// runs the SET path at once. For resolution, HasChangedResolution stops a repeat of the
    /// current choice.
    /// </summary>
    private TMP_Dropdown CreateDropDownGameOption(SettingsType selectedSettingType, TextLineID optionNameID, List<string> dropDownOptions, Transform parentTransform, List<MenuSettingsTextComponent> spawnedSettingsTextComponent)
    {
        DialogLine dialogIDString = ToolsDialog.GetTextLineFromID(optionNameID);
        GameObject spawnedOption = Instantiate(dropDownOptionPrefab);
        spawnedOption.name = "OPTION_" + dialogIDString.en_US;
        spawnedOption.transform.SetParent(parentTransform, false);

        TextMeshProUGUI optionName = spawnedOption.transform.Find("OptionName/Text").GetComponent<TextMeshProUGUI>();
        optionName.text = dialogIDString.GetActiveLanguageLineFromGamePrefs().ToUpper() + ":";
        spawnedSettingsTextComponent.Add(new MenuSettingsTextComponent(optionName, optionNameID));

        TMP_Dropdown dropdownComponent = spawnedOption.transform.Find("DropDown").GetComponent<TMP_Dropdown>();
        dropdownList.Add(dropdownComponent);
        Menu_AudioEventsController audioEvents = dropdownComponent.gameObject.AddComponent(typeof(Menu_AudioEventsController)) as Menu_AudioEventsController;
        audioEvents.InitializeController(
            manager, 
            true, 
            true, 
            OneShotEvent.Menu_OpenDropdown, 
            OneShotEvent.Menu_HoverButton);

        foreach (string name in dropDownOptions)
        {
            dropdownComponent.options.Add(new TMP_Dropdown.OptionData()
            {
                text = name
            });
        }
        
        // A fresh dropdown normally has value 0. The label is written by hand only when that index
        // exists, so an empty option list leaves the prefab's label text as it is.
        int value = dropdownComponent.value;
        if (value < dropdownComponent.options.Count)
        {
            dropdownComponent.transform.Find("Options/Label").GetComponent<TextMeshProUGUI>().text = dropdownComponent.options[value].text;
        }
        dropdownComponent.onValueChanged.AddListener(a =>
        {
            if (selectedSettingType == SettingsType.Resolution)
            {
                // Selecting the entry that already matches the saved resolution neither re-applies
                // it nor opens the display settings popup.
                if (!HasChangedResolution(dropdownComponent))
                {
                    return;
                }
            }
            DefineCurrentGamePrefs(dropdownComponent, selectedSettingType, SelectedAction.SET);
            // The change sound is suppressed while the press-key-to-continue prompt is up.
            if (!manager.readyToPressKeyToContinue)
            {
                manager.musicInteractions.PlayOneShotMenuEventInstance(OneShotEvent.Menu_ChangeSetting);
            }
        });

        // Brings the widget in line with the saved prefs. For resolution this also rebuilds the
        // lists and the options through ResetResolutionDropDownUI.
        DefineCurrentGamePrefs(dropdownComponent, selectedSettingType, SelectedAction.GET);
        return dropdownComponent;
    }

    /// <summary>
    /// Compares the dropdown's index with the index of the saved resolution, retrying with the
    /// current display refresh rate. If neither is found the index stays -1, so any selection
    /// counts as a change.
    /// </summary>
    private bool HasChangedResolution(TMP_Dropdown dropdown)
    {
        Resolution resolutionSelect = Utilities.ConvertToUnityResolutionFormat(Manager.currentGamePrefs.screenResolution);
        int index;
        if (TryGetScreenResolution(resolutionSelect, out index))
        {
            return dropdown.value != index;
        }

        Resolution modifiedCurrentRes = new Resolution();
        modifiedCurrentRes.width = resolutionSelect.width;
        modifiedCurrentRes.height = resolutionSelect.height;
        modifiedCurrentRes.refreshRate = Screen.currentResolution.refreshRate;
        TryGetScreenResolution(modifiedCurrentRes, out index);
        return dropdown.value != index;
    }
    /// <summary>
    /// Internally, the dropdown.value is an int representing the option currently selected rather than a string.
    /// Any method that is called when selecting and option (such as the drop down’s Callback) will send a value
    /// equal to this number: zero for the first option, one for the second, etc.
    /// </summary>
    private void ReplaceDropDownOptions(SettingsType selectedSettingType, List<string> dropDownOptions, int selectedIndex)
    {
        Selectable sel;
        // An empty label list or a missing key logs an error and leaves the dropdown as it is.
        // Otherwise the options are replaced, the value is set, and RefreshShownValue updates the
        // caption for the new option list.
        if (dropDownOptions.Count != 0 && settingsSelectablelDic.TryGetValue(selectedSettingType, out sel))
        {
            TMP_Dropdown selectedDropdown = (TMP_Dropdown)sel;
            selectedDropdown.options.Clear();
            foreach (string name in dropDownOptions)
            {
                selectedDropdown.options.Add(new TMP_Dropdown.OptionData()
                {
                    text = name
                });
            }
            selectedDropdown.value = selectedIndex;

            selectedDropdown.RefreshShownValue();
        }
        else
        {
            Debug.LogErrorFormat("[GUI_MainMenu] No dropdown options were found for {0}'s type", selectedSettingType.ToString());
        }
    }

    /// <summary>
    /// Only the delete-save and reset-settings rows open a confirm panel. Controls, and any type
    /// without a case, do nothing on click.
    /// </summary>
    private void DefineCurrentButtonAction(SettingsType selectedSettingType)
    {
        switch (selectedSettingType)
        {
            case SettingsType.DeleteSavegame:
                EnableSelectedMenu(deleteSaveGameMenu);
                break;
            case SettingsType.ResetSettings:
                EnableSelectedMenu(resetPreferencesMenu);
                break;
            case SettingsType.Controls:
                break;
        }
    }

    /// <summary>
    /// GET copies the pref into the widget and SET copies the widget back into
    /// Manager.currentGamePrefs and applies it.
    /// </summary>
    private enum SelectedAction
    {
        GET,
        SET
    }

    /// <summary>
    /// Slider SET applies through ToolsSaveGame but does not save to disk; the slider's deselection
    /// handler saves instead. Types without a case are ignored in both directions.
    /// </summary>
    private void DefineCurrentGamePrefs(Slider sliderComponent, SettingsType selectedSettingType, SelectedAction selectedAction)
    {
        switch (selectedSettingType)
        {
            case SettingsType.Volume:
                if (selectedAction == SelectedAction.GET)
                {
                    sliderComponent.value = Manager.currentGamePrefs.volume;
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.volume = sliderComponent.value;
                    ToolsSaveGame.ApplySelectedGamePreference(selectedSettingType, Manager.currentGamePrefs);
                }
                break;
            case SettingsType.Brightness:
                if (selectedAction == SelectedAction.GET)
                {
                    sliderComponent.value = Manager.currentGamePrefs.brightness;
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.brightness = sliderComponent.value;
                    ToolsSaveGame.ApplySelectedGamePreference(selectedSettingType, Manager.currentGamePrefs);
                }
                break;
            case SettingsType.CursorSensitivity:
                if (selectedAction == SelectedAction.GET)
                {
                    sliderComponent.value = Manager.currentGamePrefs.cursorSensitivity;
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.cursorSensitivity = sliderComponent.value;
                    ToolsSaveGame.ApplySelectedGamePreference(selectedSettingType, Manager.currentGamePrefs);
                }
                break;
        }
    }

    /// <summary>
    /// Toggle SET goes through ApplySetting, which applies and saves at once. Turning vibration on
    /// also sends a short test pulse to the controller. Types without a case are ignored.
    /// </summary>
    private void DefineCurrentGamePrefs(Toggle toggleComponent, SettingsType selectedSettingType, SelectedAction selectedAction)
    {
        switch(selectedSettingType)
        {
            case SettingsType.Vibration:
                if (selectedAction == SelectedAction.GET)
                {
                    toggleComponent.isOn = Manager.currentGamePrefs.vibration;
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.vibration = toggleComponent.isOn;
                    ApplySetting(selectedSettingType);
                    if (toggleComponent.isOn)
                    {
                        manager.inputManager.VibrateController(RenmeVia.Vibration.VibrationEventType.Vibration_On);
                    }
                }
                break;
            case SettingsType.Blood:
                if (selectedAction == SelectedAction.GET)
                {
                    toggleComponent.isOn = Manager.currentGamePrefs.enableBlood;
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.enableBlood = toggleComponent.isOn;
                    ApplySetting(selectedSettingType);
                }
                break;
            case SettingsType.Subtitles:
                if(selectedAction == SelectedAction.GET)
                {
                    toggleComponent.isOn = Manager.currentGamePrefs.enableSubtitles;
                }
                else if(selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.enableSubtitles = toggleComponent.isOn;
                    ApplySetting(selectedSettingType);
                }
                break;
            case SettingsType.HighDef:
                if (selectedAction == SelectedAction.GET)
                {
                    toggleComponent.isOn = Manager.currentGamePrefs.highDef;
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.highDef = toggleComponent.isOn;
                    ApplySetting(selectedSettingType);
                }
                break;
            case SettingsType.AntiAliasing:
                if (selectedAction == SelectedAction.GET)
                {
                    toggleComponent.isOn = Manager.currentGamePrefs.antiAliasing;
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.antiAliasing = toggleComponent.isOn;
                    ApplySetting(selectedSettingType);
                }
                break;
        }
    }

    /// <summary>
    /// Dropdown GET and SET for language, resolution, quality and full screen. Language and quality
    /// store the index directly as the enum or level value. Resolution and full screen translate
    /// it.
    /// </summary>
    private void DefineCurrentGamePrefs(TMP_Dropdown selectedDropdownComponent, SettingsType selectedSettingType, SelectedAction selectedAction)
    {
        switch (selectedSettingType)
        {
            case SettingsType.Language:
                if (selectedAction == SelectedAction.GET)
                {
                    selectedDropdownComponent.value = (int)Manager.currentGamePrefs.selectedLanguage;
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.selectedLanguage = (AvailableLanguages)selectedDropdownComponent.value;
                    ApplySetting(selectedSettingType);
                }
                break;
            case SettingsType.Resolution:
                if (selectedAction == SelectedAction.GET)
                {
                    // A resolution GET rebuilds the size list first, because the entries depend on
                    // the current full-screen mode and refresh rate.
                    ResetResolutionUILists();
                    ResetResolutionDropDownUI(Utilities.ConvertToUnityResolutionFormat(Manager.currentGamePrefs.screenResolution));
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    // The dropdown index addresses screenResolutionOptions directly, so the option
                    // list and this list must have been built together.
                    Resolution chosenResolution = screenResolutionOptions[selectedDropdownComponent.value];
                    if (chosenResolution.height != 0)
                    {
                        Manager.currentGamePrefs.screenResolution = new ScreenResolution(chosenResolution);
                        ApplySetting(selectedSettingType);
                        // The confirm popup for display changes opens only while the settings
                        // panel is current, not when the SET comes from elsewhere.
                        if (manager.CanShowPopUps && currentMenu == optionsMenu)
                        {
                            manager.guiPopUpsManager.EnablePopup<PopUp_DisplaySettings>();
                        }
                    }
                    else
                    {
                        Utilities.LogError("SettingChangeListener(RESOLUTION) = Selected resolution (" +
                            chosenResolution + ") does not EXIST in Screen.resolutions!");
                    }
                }
                break;
            case SettingsType.Quality:
                if (selectedAction == SelectedAction.GET)
                {
                    selectedDropdownComponent.value = Manager.currentGamePrefs.qualityLevel;
                }
                else if(selectedAction == SelectedAction.SET)
                {
                    Manager.currentGamePrefs.qualityLevel = selectedDropdownComponent.value;
                    ApplySetting(selectedSettingType);
                }
                break;
            case SettingsType.FullScreen:
                if (selectedAction == SelectedAction.GET)
                {
                    // The saved mode maps to an index: exclusive is 1, borderless is 0, windowed
                    // and maximized window are 2, and anything else falls back to 0.
                    switch (Manager.currentGamePrefs.fullscreenMode)
                    {
                        case FullScreenMode.ExclusiveFullScreen:
                            {
                                selectedDropdownComponent.value = 1;
                                break;
                            }
                        case FullScreenMode.FullScreenWindow:
                            {
                                selectedDropdownComponent.value = 0;
                                break;
                            }
                        case FullScreenMode.Windowed:
                        case FullScreenMode.MaximizedWindow:
                            {
                                selectedDropdownComponent.value = 2;
                                break;
                            }
                        default:
                            {
                                selectedDropdownComponent.value = 0;
                                break;
                            }
                    }
                }
                else if (selectedAction == SelectedAction.SET)
                {
                    // Index 2 always writes Windowed, so a saved MaximizedWindow becomes Windowed
                    // once it is set again. Any index outside 0 to 2 keeps the old mode but is
                    // still applied and saved.
                    switch(selectedDropdownComponent.value)
                    {
                        case 0:
                            {
                                Manager.currentGamePrefs.fullscreenMode = FullScreenMode.FullScreenWindow;
                                break;
                            }
                        case 1:
                            {
                                Manager.currentGamePrefs.fullscreenMode = FullScreenMode.ExclusiveFullScreen;
                                break;
                            }
                        case 2:
                            {
                                Manager.currentGamePrefs.fullscreenMode = FullScreenMode.Windowed;
                                break;
                            }
                    }
                    ApplySetting(selectedSettingType);
                }
                break;
        }
    }

    /// <summary>
    /// Applies the one setting to the running game and then starts an asynchronous save of all
    /// prefs.
    /// </summary>
    private void ApplySetting(SettingsType selectedSettingType)
    {
        ToolsSaveGame.ApplySelectedGamePreference(selectedSettingType, Manager.currentGamePrefs);
        PlatformInterface.Instance().SaveGamePrefsToDiskAsync(Manager.currentGamePrefs);
    }

    public void UpdateAllActiveGameLanguage()
    {
        // Scene-dependent text (dialog, tutorials, replies, phone messages and actor names) is
        // refreshed only after the one-time level setup. The menu and popups are refreshed through
        // the paths below.
        if (manager.oneTimeGameLevelLoadSetupIsComplete)
        {
            foreach (DisplayDialogLine activeLine in manager.dialogDisplay.currentlyActiveDisplayDialogLines)
            {
                activeLine.dialogLine.GetActiveLanguageLineFromGamePrefs();
            }

            UpdateAllMenuButtonsLanguage();

            // Tutorial lines exist only in the apartment while tutorial mode is on.
            if (ToolsScenes.activeSceneType == SceneType.Apartment && manager.storyPlayer.inTutorialMode)
            {
                manager.apartmentManager.UpdateAllTutorialLinesLanguages();
            }

            if (manager.actorPlayerInteractions != null)
            {
                // Replies are rebuilt only while the player is in a dialog that is showing
                // replies.
                if (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog
                && manager.actorPlayerInteractions.currentConversation.currentDialogInteractions.currentState == DialogStates.DisplayingReplies)
                {
                    manager.dialogDisplay.UpdateAllInstantiatedRepliesLanguage();
                }               
            }

            if (ToolsScenes.activeSceneType == SceneType.Apartment)
            {
                manager.phoneManager.UpdateSelectedPhoneAllTextMessagesLanguages(manager.apartmentManager.objPhoneCop.phoneVariables.phoneInteractions);
                manager.phoneManager.UpdateSelectedPhoneAllTextMessagesLanguages(manager.apartmentManager.objPhoneWife.phoneVariables.phoneInteractions);
            }

            // Each actor transform must carry a Player_Properties component, or GetComponent
            // returns null and the call throws.
            foreach (Transform t in manager.allActiveSceneActors)
            {
                // Update the language on all of the active scene actor name objects to reflect the change. 
                t.GetComponent<Player_Properties>().UpdateActorNameString();
            }
        }

        if (manager.CanShowPopUps && manager.guiPopUpsManager!= null)
        {
            // Update the language on all of the persistent ui popups to reflect the change.
            manager.guiPopUpsManager.UpdatePopUpsLanguage();
        }
    }
    #endregion

    // Toggles whether the MainMenu is if displayed or not.
    private void MenuToggle()
    {
        // Works like the gamepad back branch: it opens the menu when hidden, and on the main panel
        // either opens the quit prompt (initial menu, Windows only) or closes the menu. Confirm
        // panels go to their parent, and options, controls, advanced and credits jump straight
        // back to main.
        if (currentMenu == null)
        {
            ShowMainMenu(false);
        }
        else if (currentMenu == mainMenu)
        {
            if (isInitialMenu)
            {
                if (Manager.activePlatform == ActivePlatform.Windows)
                {
                    EnableSelectedMenu(quitGameMenu);
                }
            }
            else
            {
                HideMainMenu(false);
                manager.musicInteractions.PlayOneShotMenuEventInstance(OneShotEvent.Menu_Close);
            }
        }
        else if (currentMenu == quitGameMenu)
        {
            EnableSelectedMenu(mainMenu);
        }
        else if (currentMenu == deleteSaveGameMenu)
        {
            EnableSelectedMenu(advancedOptionsMenu);
        }
        else if (currentMenu == resetPreferencesMenu)
        {
            EnableSelectedMenu(advancedOptionsMenu);
        }
        else
        {
            EnableSelectedMenu(mainMenu);
        }
    }

    public void ShowMainMenu(bool inCutscene)
    {
        // Gamepad players are switched to UI navigation so that the panel buttons can be selected.
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
        {
            manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.UI);
        }

        // Turn the tutorial off if we access the menu with it on
        if (manager.storyPlayer.inTutorialMode && manager.apartmentManager.currentlyDisplayedTutorial == manager.apartmentManager.Tutorial_ReviewControls_05)
        {
            // Opening the menu while the review-controls tutorial is shown marks it completed.
            manager.apartmentManager.Tutorial_ReviewControls_05.isCompleted = true;
        }

        // If dialog is currently active, be sure to disable the active dialog display behaviour
        manager.dialogDisplay.canvasDialogues.enabled = false;

        // The dialog canvas was disabled just before this; HideMainMenu re-enables it only when it
        // restores the game camera state.
        ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "ShowMainMenu()");

        // Open debug canvases are closed so that they do not draw over the menu.
        if (manager.guiDebug.showDebugUI)
        {
            manager.guiDebug.ToggleInGameDebugCanvas();
        }

        if (manager.guiDebug.showDialogDebugUI)
        {
            manager.guiDebug.ToggleInGameDialogDebugCanvas();
        }

        if (manager.guiDebug.showLogMarkerDebugUI)
        {
            manager.guiDebug.ToggleInGameLogMarkerCanvas(true);
        }

        // Open or opening inventory is forced closed. A secondary selection with the inventory
        // disabled counts too.
        if (manager.inventoryManager.currentInventoryState == PlayerInventoryState.Enabled
                || manager.inventoryManager.currentInventoryState == PlayerInventoryState.TransitionToEnabled
                || manager.actorPlayerNavigation.secondarySelection && manager.inventoryManager.currentInventoryState == PlayerInventoryState.Disabled) // Needed for lag issues opening pause menus
        {
            manager.inventoryManager.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled, true); // For CutsceneEffectCorrections, use true for effectStateOnSwitchComplete
            manager.musicInteractions.UpdateWorldMusicTracks();
        }

        // The parent must be active before EnableSelectedMenu toggles the child panels.
        menuParent.SetActive(true);

        // Alpha 0 on the render-to-texture plane colour.
        Color activeColor = new Color(1f, 1f, 1f, 0f); //The first opacity value changes the opacity of the WHOLE menu...
        manager.timelineManager.canvasRenderToTexturePlane.color = activeColor;

        // Switching to main also resets the gamepad selection, navigation, post profile and camera
        // position.
        EnableSelectedMenu(mainMenu);

        // The world is paused before music is touched, and cutscene stings keep playing only when
        // the timeline asks for it.
        manager.worldInteractions.PauseForCanvasMenu();
        if (!manager.timelineManager.keepPlayingInMenu)
        {
            manager.musicInteractions.StopAllActiveCutsceneStings();
        }
        manager.musicInteractions.SetMusicStingsPausedState(true);
        // The open sound plays only when the menu is not opened by a cutscene.
        if (!inCutscene)
        {
            manager.musicInteractions.PlayOneShotMenuEventInstance(OneShotEvent.Menu_Open);
        }

        manager.worldInteractions.showingMainMenu = true;

        manager.SetWallClockFadeToOfficeFlashbackClockDials(true);

        manager.cameraController.ToggleMainMenuCam(true);

        // Runs after the panel switch so that the Continue action and the main navigation match
        // the current save state.
        RefreshMainMenuButtons();

        manager.inventoryManager.RefreshInventoryCanvasDisplay();
    }

    /// <summary>
    /// Chooses the gamepad mode for what follows: none during a cutscene, UI when a dialog is
    /// showing, and otherwise pointer mode, reopening the inventory panel if it was open. It then
    /// clears currentMenu, unpauses, hides the panels and decides whether the game camera and
    /// dialog canvas come back.
    /// </summary>
    public void HideMainMenu(bool inCutscene)
    {
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
        {
            if (inCutscene)
            {
                manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.None);
            }
            else
            {
                if (manager.dialogDisplay.IsShowing())
                {
                    manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.UI);
                    manager.dialogDisplay.SelectFirstItemForGamepad();
                }
                else
                {
                    manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.Pointer);
                    if (manager.inventoryManager.bottomPanelIsOpen)
                    {
                        manager.inventoryManager.TriggerInventoryTransitionToEnabled(false);
                    }
                }                
            }
        }

        // A running continue fade is stopped and the button fully restored before the menu goes
        // away.
        EndContinueButtonControl();

        ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "HideMainMenu()");
        currentMenu = null;

        if (!manager.timelineManager.inCutscene)
        {
            // The initial-menu state survives hides that happen during a cutscene, so only a
            // normal hide ends it.
            isInitialMenu = false;
        }

        // The world stays paused while any debug canvas is still open.
        if (!manager.guiDebug.showDebugUI && !manager.guiDebug.showDialogDebugUI && !manager.guiDebug.showLogMarkerDebugUI)
        {
            manager.worldInteractions.UnPauseForCanvasMenu();
        }

        manager.worldInteractions.showingMainMenu = false;

        menuParent.SetActive(false);
        gameInformation.SetActive(false);

        // The camera stays as it is during a cutscene, when the camera saved for the menu is the
        // menu camera itself and no other camera is being enabled, or when time is being sped up,
        // directly or paused during it. In those cases the saved camera reference is cleared
        // instead of switching back.
        bool allowCameraFunctionality = true;
        if (manager.timelineManager.inCutscene)
        {
            allowCameraFunctionality = false;
        }
        else
        {
            if (manager.cameraController.currentActiveGameCamDuringMenu == manager.cameraController.mainMenuCam
                && manager.cameraController.currentCameraBeingEnabled == null)
            {
                allowCameraFunctionality = false;
            }
            else
            {
                if (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SpeedingUpTime)
                {
                    allowCameraFunctionality = false;
                }
                else if (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Paused)
                {
                    if (manager.actorPlayerInteractions.currentPlayerActionAtPausedState == PlayerActions.SpeedingUpTime)
                    {
                        allowCameraFunctionality = false;
                    }
                }
            }
        }

        if (allowCameraFunctionality == false)
        {
            manager.cameraController.currentActiveGameCamDuringMenu = null;
        }
        else
        {
            manager.musicInteractions.SetMusicStingsPausedState(manager.worldInteractions.inGamePaused);
            manager.cameraController.ToggleMainMenuCam(false);
            if (manager.inventoryManager.bottomPanelIsOpen)
            {
                manager.inventoryManager.TriggerInventoryTransitionToEnabled(true);
            }
        }
        // The same conditions, minus the cutscene check, decide whether the clock fade is turned
        // off and the dialog canvas is re-enabled.
        if (manager.cameraController.currentActiveGameCamDuringMenu == manager.cameraController.mainMenuCam && manager.cameraController.currentCameraBeingEnabled == null)
        {
            //Do nothing
        }
        else
        {
            if (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SpeedingUpTime)
            {
                //Do nothing
            }
            else if (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Paused)
            {
                if (manager.actorPlayerInteractions.currentPlayerActionAtPausedState == PlayerActions.SpeedingUpTime)
                {
                    //Do nothing
                }
                else
                {
                    manager.SetWallClockFadeToOfficeFlashbackClockDials(false);
                    manager.dialogDisplay.canvasDialogues.enabled = true;
                }
            }
            else
            {
                manager.SetWallClockFadeToOfficeFlashbackClockDials(false);
                manager.dialogDisplay.canvasDialogues.enabled = true;
            }
        }

        if (manager.currentPocketWatch != null)
        {
            // A pocket watch that had started the fade to the office flashback gets one update so
            // that its visuals match the state after the menu.
            if(manager.currentPocketWatch.clockVariables.startedApartmentFadeToOfficeFlashback) {
                manager.currentPocketWatch.ApartmentFadeToOfficeFlashbackUpdate();
            }
        }

        // Inventory items get reset to zero when the menu hides or shows, so we need to run this method to return the inventory to its original state.
        manager.inventoryManager.RefreshInventoryCanvasDisplay();
    }

    public void ResumeGameButton()
    {
        // The Continue action depends on the scene: the alone apartment plays the elevator intro
        // and clears the initial-menu flag through the Manager's reference; the office plays the
        // restart sequence; any other scene hides the menu and starts the active scene.
        if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
        {
            manager.guiMainMenu.isInitialMenu = false;
            manager.shadowPlane.actorIsActive = true;
            manager.timelineManager.StartSequence(TimelineSequences.Elevator_Intro_ApartmentAlone);
        }
        else if (ToolsScenes.activeSceneType == SceneType.Office)
        {
            manager.timelineManager.StartSequence(TimelineSequences.RestartBackToReality_Office);
        }
        else
        {
            HideMainMenu(false);
            manager.worldInteractions.StartActiveScene();
        }

    }

    /// <summary>
    /// Does nothing when the panel is already current. Otherwise it activates the selected panel
    /// and deactivates every other one in allPossibleMenus. If selectedMenu is not in that list,
    /// every panel is turned off and currentMenu keeps its old value. The post profile and camera
    /// position follow the choice.
    /// </summary>
    public void EnableSelectedMenu(GameObject selectedMenu)
    { 
        if (currentMenu == selectedMenu)
        {
            return;
        }

        if (selectedMenu == advancedOptionsMenu)
        {
            gameInformation.SetActive(true);
        }
        else
        {
            gameInformation.SetActive(false);
        }

        foreach (GameObject menu in allPossibleMenus)
        {
            if (menu == selectedMenu)
            {
                // Entering options from main snapshots the saved resolution for
                // ResetResolutionSettings and redraws the resolution dropdown, since the display
                // may have changed while the menu was closed.
                if (currentMenu == mainMenu && selectedMenu == optionsMenu)
                {
                    cachedDisplaySettings.screenResolution = Manager.currentGamePrefs.screenResolution;
                    ResetResolutionDropDownUI(Utilities.ConvertToUnityResolutionFormat(Manager.currentGamePrefs.screenResolution));
                }

                selectedMenu.SetActive(true);
                currentMenu = selectedMenu;
                if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad && manager.inputManager.gamePadMode == Input_Manager.GamePadMode.UI)
                {
                    // The selection and the pointer hover are cleared before the panel's default
                    // button is selected, so the old panel's object does not stay highlighted.
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
                    manager.inputManager.controllerInputModule.DeselectUnderPointer();
                    if (currentMenu == mainMenu)
                    {
                        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(continueButton.gameObject);
                    }
                    else if (currentMenu == optionsMenu)
                    {
                        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(settingsBackButton.gameObject);
                    }
                    else if(currentMenu == advancedOptionsMenu)
                    {
                        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(advancedBackButton.gameObject);
                    }
                    else if (currentMenu == controlsMenu)
                    {
                        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(controlsBackButton.gameObject);
                    }
                }
                // Runs for each panel switch, so the explicit up and down links always match the
                // panel now shown.
                UpdateMenuNavigation();
            }
            else
            {
                menu.SetActive(false);
            }
        }

       // Settings panels get the options post-processing look and all other panels the default.
       if (postSelector != null)
        {
            if (currentMenu == optionsMenu || currentMenu == advancedOptionsMenu || currentMenu == controlsMenu)
            {
                postSelector.SetForOptions();
            }
            else
            {
                postSelector.SetDefault();
            }
        }
       

        SetMainMenuCameraPosition(selectedMenu);
    }

    /// <summary>
    /// Rebuilds explicit linear navigation for the current panel only. Confirm panels and credits
    /// keep whatever navigation they already have.
    /// </summary>
    public void UpdateMenuNavigation()
    {
        if (currentMenu == mainMenu)
        {
            UIHelpers.CreateExplicitLinearNavigation(mainMenuSelectables);
        }else if (currentMenu == optionsMenu)
        {
            UIHelpers.CreateExplicitLinearNavigation(settingsSelectablelDic.Values.ToList());
        }else if (currentMenu == advancedOptionsMenu)
        {
            UIHelpers.CreateExplicitLinearNavigation(advancedSelectablelDic.Values.ToList());
        }else if (currentMenu == controlsMenu)
        {
            UIHelpers.CreateExplicitLinearNavigation(controlsSelectables);
        }
    }

    /// <summary>
    /// Restores the resolution snapshot, applies and saves it, and reloads the dropdown. The
    /// indexer throws when no Resolution entry was registered, which is the case outside Windows.
    /// </summary>
    public void ResetResolutionSettings() {
        Manager.currentGamePrefs.screenResolution = cachedDisplaySettings.screenResolution;
        ApplySetting(SettingsType.Resolution);
        DefineCurrentGamePrefs((TMP_Dropdown)settingsSelectablelDic[SettingsType.Resolution], SettingsType.Resolution, SelectedAction.GET);
    }

    public void CacheDisplaySettings() {
        cachedDisplaySettings.screenResolution = Manager.currentGamePrefs.screenResolution;
    }

    /// <summary>
    /// The camera takes the bottom target for every settings and confirm panel, and the top target
    /// for main, quit and credits.
    /// </summary>
    private void SetMainMenuCameraPosition(GameObject selectedMenu)
    {
        if (manager.timelineManager != null && manager.cameraController != null)
        {
            Transform targetMainMenuPosition = manager.timelineManager.camTargetMainMenuTop;
            if (selectedMenu == optionsMenu || selectedMenu == advancedOptionsMenu || selectedMenu == controlsMenu || selectedMenu == deleteSaveGameMenu || selectedMenu == resetPreferencesMenu)
            {
                targetMainMenuPosition = manager.timelineManager.camTargetMainMenuBottom;
            }

            manager.cameraController.mainMenuCam.transform.position = targetMainMenuPosition.position;
            manager.cameraController.mainMenuCam.transform.rotation = targetMainMenuPosition.rotation;
        }
    }

    public void RefreshMainMenuButtons()
    {
        // RemoveAllListeners removes only listeners added at runtime, so inspector-assigned
        // onClick handlers still run alongside the one added below.
        continueButton.onClick.RemoveAllListeners();
        // During the initial menu, Continue resumes if the save reached the apartment and
        // otherwise starts a new game. Later it resumes after backToReality and otherwise just
        // hides the menu. The debug labels show which case was picked.
        if (isInitialMenu)
        {
            if (Manager.currentSaveGame.gotInsideApartment)
            {
                if (Debug.isDebugBuild)
                {
                    continueButtonText.text = "CONTINUE (Resume)";
                }

                continueButton.onClick.AddListener(() =>
                {
                    ResumeGameButton();
                });
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    continueButtonText.text = "CONTINUE (New)";
                }

                continueButton.onClick.AddListener(() =>
                {

                    StartNewGameButton();
                });
            }
        }
        else
        {
            if (Manager.currentSaveGame.backToReality)
            {
                if (Debug.isDebugBuild)
                {
                    continueButtonText.text = "CONTINUE (Resume)";
                }

                continueButton.onClick.AddListener(() =>
                {
                    ResumeGameButton();
                });
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    continueButtonText.text = "CONTINUE (Hide)";
                }

                continueButton.onClick.AddListener(() =>
                {
                    HideMainMenu(false);
                    manager.musicInteractions.PlayOneShotMenuEventInstance(OneShotEvent.Menu_Close);
                });
            }
        }

        // Navigation order is the switch-profile button first, then the first Selectable inside
        // each main-panel child in hierarchy order. Children without one are skipped.
        mainMenuSelectables.Clear();
        if (switchProfileButton.activeSelf)
        {
            mainMenuSelectables.Add(switchProfileButton.GetComponent<Button>());
        }

        foreach (GameObject button in mainMenuButtons)
        {
            Selectable foundSelectable = button.GetComponentInChildren<Selectable>();
            if (foundSelectable != null)
            {
                mainMenuSelectables.Add(foundSelectable);
            }
        }

        UpdateMenuNavigation();
    }

    public void QuitGameButton()
    {
        manager.worldInteractions.QuitGame();
    }

    public void StartNewGameButton()
    {
        manager.worldInteractions.StartNewGame();
    }

    #region Continue Button Opacity Control

    /// <summary>
    /// Puts the wall clock in manual mode, hides the continue text and disables its clicks. It then
    /// lets Update drive the fade from the clock hands until EndContinueButtonControl runs.
    /// </summary>
    public void StartContinueButtonControl()
    {
        manager.wallClockManager.currentClockMode = ClockModes.Manual;
        EnableContinueButton(false);
        Color colorActive = new Color(continueButtonText.color.r, continueButtonText.color.g, continueButtonText.color.b, /* new alpha value */ 0);
        continueButtonText.color = colorActive;

        // Bypasses update method
        enabledContinueButtonOpacity = true;
    }

    /// <summary>
    /// Acts only while the fade is active. It returns the clock to game time and leaves the
    /// continue button fully visible and clickable.
    /// </summary>
    private void EndContinueButtonControl()
    {
        if (enabledContinueButtonOpacity)
        {
            manager.wallClockManager.currentClockMode = ClockModes.GameTime;
            EnableContinueButton(true);
            Color colorActive = new Color(continueButtonText.color.r, continueButtonText.color.g, continueButtonText.color.b, /* new alpha value */ 1);
            continueButtonText.color = colorActive;

            // Restores update method
            enabledContinueButtonOpacity = false;
        }
    }

    /// <summary>
    /// Raycast target and animator always change together, and only when the animator's state
    /// differs from the request.
    /// </summary>
    private void EnableContinueButton(bool state)
    {
        if (continueButtonAnimator.enabled != state)
        {
            continueButtonText.raycastTarget = state;
            continueButtonAnimator.enabled = state;
        }
    }

    /// <summary>
    /// Opacity is a minute part worth up to 0.15 plus a seconds part worth up to 0.85. The minute
    /// part grows as the minute hand nears the target angle within ±3 degrees. The seconds part
    /// counts only after the hand has stayed there longer than minimumDurationOnDesiredAngle and
    /// grows as the seconds hand nears 0 within 45 degrees. The button becomes clickable only at
    /// full opacity with both hands on target.
    /// </summary>
    private void ContinueButtonControlManager_secondsAndMinutes()
    {
        //check if on current second
        //check if on current minute

        Color colorActive = continueButtonText.color;
        // Local z Euler angles run from 0 to 360, so the seconds hand near the top reads either
        // slightly above 0 or slightly below 360.
        float eulerMinutesRotation = manager.wallClockManager.handMinutes.localRotation.eulerAngles.z;
        float eulerSecondsRotation = manager.wallClockManager.handSeconds.localRotation.eulerAngles.z;
        float desiredMinuteValue = manager.wallClockManager.GetOfficeTimeLoopAngle();
        // With the 0.85 and 0.15 split, both parts at their maximum sum to exactly 1.
        float minuteFadeBasedDistance = 3f;
        float opactiyPercentageFromSecondsPassed = .85f;
        float opactyPercentageFromMinutesPassed = 1 - opactiyPercentageFromSecondsPassed;
        float batonValue = 0;
        float secondBasedModifier = 0;

        // Increments if where on the right second
        if (eulerMinutesRotation > desiredMinuteValue - minuteFadeBasedDistance
            && eulerMinutesRotation < desiredMinuteValue + minuteFadeBasedDistance)
        {
            // Example: target 90 and minute hand at 91.5 give a minute part of (3 - 1.5) / 3 *
            // 0.15 = 0.075, and the dwell timer keeps growing.
            totalDurationOnDesiredAngle += Time.unscaledDeltaTime;
            secondBasedModifier = (minuteFadeBasedDistance - Mathf.Abs(eulerMinutesRotation - desiredMinuteValue)) / minuteFadeBasedDistance * opactyPercentageFromMinutesPassed;
        }
        else
        {
            colorActive.a = 0;
            totalDurationOnDesiredAngle = 0;
        }

        if (totalDurationOnDesiredAngle > minimumDurationOnDesiredAngle)
        {
            float secondFadeDuration = 45;
            float secondsDifferenceScaledItem = 0;

            // The seconds window covers 0 to 45 and 315 to 360 degrees.
            if (eulerSecondsRotation < secondFadeDuration || (eulerSecondsRotation < 360 && eulerSecondsRotation > 360 - secondFadeDuration))
            {
                // Readings above 180 are measured from 360, so 350 degrees counts as 10 degrees
                // from the top.
                if (eulerSecondsRotation > 180)
                {
                    secondsDifferenceScaledItem = 360;
                }
                // Example: seconds hand at 20 gives (45 - 20) / 45 * 0.85 ≈ 0.47; at 350 the
                // offset is 10, giving (45 - 10) / 45 * 0.85 ≈ 0.66.
                batonValue = (secondFadeDuration - Mathf.Abs(secondsDifferenceScaledItem - eulerSecondsRotation)) / secondFadeDuration * opactiyPercentageFromSecondsPassed;
            }
        }

        // The two parts are added into the same alpha that was read at the top of the method.
        colorActive.a = batonValue + secondBasedModifier;
        continueButtonText.color = colorActive;

        // Rounding to one decimal turns the enable check below into a tolerance: the opacity
        // counts as 1 from 0.95 up, and the seconds hand counts as on target within about 0.05
        // degrees of 0 or 360.
        System.Double clockMinutesDegree = System.Math.Round(eulerMinutesRotation, 1);
        System.Double clockSecondsDegree = System.Math.Round(eulerSecondsRotation, 1);
        System.Double clockOpacity = System.Math.Round(colorActive.a, 1);
        
        // The minute angle must equal the target exactly after rounding. Any frame where a
        // condition fails disables the button again.
        if(clockMinutesDegree == desiredMinuteValue
            && (clockSecondsDegree == 0 || clockSecondsDegree == 360)
            && clockOpacity == 1)
        {
            EnableContinueButton(true);
        }
        else
        {
            EnableContinueButton(false);
        }
    }
    #endregion
    #region FullScreenMode Swap - RunScreenModeSwapCheck
    /// <summary>
    /// The pending swap check; it is null while no check is waiting.
    /// </summary>
    private Coroutine screenModeSwapCo = null;

    /// <summary>
    /// Stops a pending check before starting a new one, so only the newest mode change is waited
    /// for.
    /// </summary>
    public void RunScreenModeSwapCheck()
    {
        if(screenModeSwapCo != null)
        {
            StopCoroutine(screenModeSwapCo);
        }
        screenModeSwapCo = StartCoroutine(ScreenModeSwapCheck());
    }

    private IEnumerator ScreenModeSwapCheck()
    {
        // Waits as many frames as needed until the screen reports the mode stored in the prefs,
        // because the resolution list depends on that mode.
        yield return new WaitUntil(() => Manager.currentGamePrefs.fullscreenMode == Screen.fullScreenMode);
        // Only once the mode matches are the lists rebuilt. In windowed mode the saved resolution
        // steps down one entry when it is the last one, and the dropdown is then redrawn for the
        // resulting saved resolution.
        ResetResolutionUILists();
        if(Manager.currentGamePrefs.fullscreenMode == FullScreenMode.Windowed)
        {
            ReduceResolutionToFitScreen();
        }
        ResetResolutionDropDownUI(Utilities.ConvertToUnityResolutionFormat(Manager.currentGamePrefs.screenResolution));
        screenModeSwapCo = null;
        yield return null;
    }
    #endregion
}
