/*
 * Drives the on-screen dialog UI: the reply menu, the phone contact list, the subtitle lines and
 * the talk-to animations that go with spoken lines. Other code calls GenerateDisplayReplies or
 * DisplayPhoneContactList to build buttons into currentlyInstantiatedReplies, and
 * EndDisplayReplies or EndDisplayContactList to destroy them. CreateDisplayDialogLine starts a
 * line's audio, subtitle and animation and adds it to currentlyActiveDisplayDialogLines. Update
 * then advances each line's timer through UpdateDisplayDialogLines, which plays further audio
 * keys, loops some scripts or calls EndDisplayDialogLine. InitializeDialogDisplay must supply the
 * Manager before Update or any builder runs, because nearly every path reads manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenmeVia;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dialog_Display : MonoBehaviour
{
    /// <summary>
    /// Set only by InitializeDialogDisplay; Update in gamepad mode and every reply, subtitle and
    /// animation path dereference it.
    /// </summary>
    private Manager manager;


    public Canvas canvasDialogues;
    /// <summary>
    /// Shown or hidden per scene by SetCanvasBackground.
    /// </summary>
    public GameObject canvasBackground;

// ############################################################################
// Public Variables
// ############################################################################

    [Header("Actor Colors")]
    public Color playerColor;
    /// <summary>
    /// Subtitle colour for Wife lines; GetActorTextColor falls back to playerColor for any actor
    /// without its own colour.
    /// </summary>
    public Color wifeColor;
    /// <summary>
    /// Shared by Cop and Father lines in GetActorTextColor.
    /// </summary>
    public Color copColor;
    public Color phoneColor;


    [Header("PREFABS")]
    public GameObject possibleReplyPrefab;
    public GameObject possiblePhoneContactPrefab;
    public GameObject textLinePrefab;

    [Header("Dialog Replies")]
    public GameObject repliesDisplayParent;
    public GameObject repliesParent;

    /// <summary>
    /// Reused, not instantiated: each GenerateDisplayReplies call clears and rewires its listener
    /// and toggles its GameObject.
    /// </summary>
    public Button leaveConversationButton;

    /// <summary>
    /// Holds at most one instantiated button at a time; CreatePreviousTopicButton destroys the old
    /// one before storing a new one, and EndDisplayReplies destroys whatever is left.
    /// </summary>
    private Button previousTopicButton;

    [Header("Phone Contacts")]
    public GameObject phoneListDisplayParent;
    public GameObject phoneListParent;

    [Header("Subtitles")]
    public GameObject subtitlesDisplayParent;
    public GameObject subtitlesParent;

// ############################################################################
// Private Variables
// ############################################################################

    private readonly float LEAVE_CONVERSATION_FONT_SIZE = 50;
    /// <summary>
    /// Applied as a fixed fontSize on the leave button when ToolsDialog reports a non-Latin
    /// language; 50 is used otherwise.
    /// </summary>
    private readonly float LEAVE_CONVERSATION_FONT_SIZE_NONLATIN = 35;

    /// <summary>
    /// Applied to fontSizeMax, the TextMeshPro auto-size cap, on reply and previous-topic buttons;
    /// the non-Latin cap of 50 replaces it when needed.
    /// </summary>
    private readonly float REPLY_MAX_FONT_SIZE = 75;
    private readonly float REPLY_MAX_FONT_SIZE_NONLATIN = 50;

    /// <summary>
    /// One entry per spawned button; exactly one of parentDialog or selectedContact is filled, and
    /// UpdateAllInstantiatedRepliesLanguage uses that to pick which text to rebuild.
    /// </summary>
    [Serializable]
    public class ActiveReplyOption
    {
        /// <summary>
        /// For dialog replies this holds the reply dialog itself (CreateReplyButton stores its
        /// selectedDialog here), so its title can be recomputed on language change.
        /// </summary>
        public actorDialog parentDialog;
        /// <summary>
        /// Filled only for phone contact buttons built by CreatePhoneReplyButton.
        /// </summary>
        public Phone_Manager.Contact selectedContact;
        public GameObject buttonObject;
    }
    /// <summary>
    /// Every reply or contact button currently spawned; DeleteAllInstantiatedReplies destroys each
    /// one and clears the list. GetUISelectable and SelectFirstItemForGamepad index entry 0 and so
    /// expect it to be non-empty.
    /// </summary>
    private List<ActiveReplyOption> currentlyInstantiatedReplies = new List<ActiveReplyOption>();

    /// <summary>
    /// Lines that are playing or displayed; entries are added by CreateDisplayDialogLine, timed by
    /// UpdateDisplayDialogLines and removed only by EndDisplayDialogLine.
    /// </summary>
    public List<DisplayDialogLine> currentlyActiveDisplayDialogLines = new List<DisplayDialogLine>();

    // ############################################################################
    // Initialize Dialog Display
    // ############################################################################

    public void InitializeDialogDisplay(Manager selectedManager)
    {
        // Must happen before Update runs in gamepad mode, since Update reads manager.guiMainMenu
        // and manager.inputManager.
        manager = selectedManager;
        // Overwrites any inspector value with the Canvas on this same GameObject.
        canvasDialogues = GetComponent<Canvas>();

        // Starts hidden; GenerateDisplayReplies shows it again through ForceLayoutRefresh.
        repliesDisplayParent.SetActive(false);
    }

    // ############################################################################
    // On Awake
    // ############################################################################

    private GameObject lastSelectedGameObject;
    /// <summary>
    /// Captured from the prefab before any localisation so that each phone button starts from the
    /// same base size instead of compounding the font multiplier.
    /// </summary>
    private float defaultPhoneReplyFontSize;
    private string defaultReplyFontName;
    private string defaultLeaveConversationFontName;
    /// <summary>
    /// Single persistent subtitle line spawned once in Awake and only shown or hidden afterwards;
    /// OnDestroy removes it.
    /// </summary>
    private GameObject selectedObjectDescObj;
    private TextMeshProUGUI selectedObjDescText;

    /// <summary>
    /// Records the prefab font names once; SetReplyFont and SetLeaveConversationFont use them as
    /// dictionary keys, so the lookups keep working after the components' fonts have been swapped
    /// to a localised asset.
    /// </summary>
    private void Awake()
    {
        //Spawn default TOUCH SELECTED OBJECT DESC up top
        selectedObjectDescObj = Instantiate(textLinePrefab);
        // The prefab's first child carries the TextMeshProUGUI; subtitle lines in
        // CreateDisplayDialogLine rely on the same layout.
        selectedObjectDescObj.name = "TouchSelectedObjectDesc";
        // Passing false keeps the prefab's local layout values instead of preserving its world
        // position under the subtitle parent.
        selectedObjectDescObj.transform.SetParent(subtitlesParent.transform, false);
        selectedObjDescText = selectedObjectDescObj.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        selectedObjDescText.color = playerColor;
        selectedObjectDescObj.SetActive(false);

        //Set default PHONE REPLY FONT SIZE (useful when we change the fonts depending on the language)
        defaultPhoneReplyFontSize = possiblePhoneContactPrefab.GetComponent<TextMeshProUGUI>().fontSize;
        //Set default REPLY FONT NAME (useful when we change the fonts depending on the language)
        defaultReplyFontName = possibleReplyPrefab.GetComponent<TextMeshProUGUI>().font.name;
        //Set default LEAVE CONVERSATION FONT NAME (useful when we change the fonts depending on the language)
        defaultLeaveConversationFontName = leaveConversationButton.gameObject.GetComponent<TextMeshProUGUI>().font.name;
    }

    /// <summary>
    /// The description object is parented under subtitlesParent, but it is destroyed explicitly
    /// here as well when this component goes away.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(selectedObjectDescObj);
    }

    /// <summary>
    /// A null desc hides the line; an empty string still shows it, just with no text.
    /// </summary>
    public void SetSelectedObjectDescription(string desc)
    {
        // Only null hides; the text is left as it was and reappears on the next non-null call.
        if(desc==null)
        {
            selectedObjectDescObj.SetActive(false);
            return;
        }

        selectedObjDescText.text = desc;
        selectedObjectDescObj.SetActive(true);
    }

    /// <summary>
    /// Only the Office scene hides the background; every other SceneType shows it.
    /// </summary>
    public void SetCanvasBackground(SceneType selectedScene)
    {
        if(selectedScene == SceneType.Office)
        {
            canvasBackground.SetActive(false);
        }
        else
        {
            canvasBackground.SetActive(true);
        }
    }

    /// <summary>
    /// All gamepad handling is skipped for mouse or other input modes, but dialog line timing below
    /// runs in every mode.
    /// </summary>
    private void Update()
    {
        if(Input_Manager.currentInputMode==Input_Manager.InputMode.Gamepad)
        {
            // This early return also skips UpdateDisplayDialogLines, so while the main menu is
            // shown under gamepad input the line timers stop advancing.
            if(manager.guiMainMenu.IsShowing())
            {
                //Controller is over a UI button triggers this function repeatedly!
                return;
            }

            //FADING OUT
            if (leaveConversationButton.gameObject.activeInHierarchy)
            {
                // The back button walks one topic up when a previous-topic button is live and
                // enabled, and only leaves the conversation when none is.
                if (manager.inputManager.inputBackButton.triggerDown)
                {
                    //Manually deselect, to avoid some issues with pointer behavior
                    manager.inputManager.controllerInputModule.DeselectUnderPointer();

                    //Active Pointer mode if game is in UI
                    manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.UI);

                    // isActiveAndEnabled is not checked here, only the Button's enabled flag, so a
                    // button that exists but is inactive still takes priority over leaving.
                    if (previousTopicButton != null && previousTopicButton.enabled)
                    {
                        previousTopicButton.onClick.Invoke();
                    }
                    else
                    {
                        leaveConversationButton.onClick.Invoke();
                    }
                }
            }

            //Update the controller cursor position to sync up with currently selected item
            GameObject selectedGameObject = EventSystem.current.currentSelectedGameObject;
            // Cursor syncing is limited to non-Office scenes with the reply list visible, a
            // current selection and a gamepad mode other than Pointer.
            if (ToolsScenes.activeSceneType != SceneType.Office && IsShowing() && selectedGameObject != null && manager.inputManager.gamePadMode != Input_Manager.GamePadMode.Pointer)
            {
                // Moves the cursor only when the selection changes, so a player nudging the cursor
                // elsewhere is not pulled back every frame.
                if(lastSelectedGameObject!=selectedGameObject)
                {
                    // Move controller pointer to this new location always
                    RectTransform rect = selectedGameObject.GetComponent<RectTransform>();
                    manager.inputManager.cursorPosition = Utilities.GetRectTransformCenterScreenPoint(rect);
                }
                // Remembered so the next frame can compare against it.
                lastSelectedGameObject = selectedGameObject;
            }
            else
            {
                // Clearing it makes the cursor jump to the selection again as soon as syncing
                // resumes, even if the same object is still selected.
                lastSelectedGameObject = null;
            }
        }


        //Only draw text when replies is NOT showing; Reason: Replies should always be on top, text lines behind! We must delay drawing currently active DialogLines
        UpdateDisplayDialogLines();
    }

    /// <summary>
    /// Builds one reply menu: dialog reply buttons in list order, an optional leave button, an
    /// optional previous-topic button, then explicit looping navigation. It does not clear earlier
    /// reply buttons, so EndDisplayReplies must have removed the previous menu.
    /// </summary>
    public void GenerateDisplayReplies(actorDialog selectedDialog, List<actorDialog> currentAvailableRepliesList, Transform dialogOwner)
    {
        // dialogOwner must carry a Dialog_Interactions; its dialogTree and reply handlers are used
        // throughout.
        Dialog_Interactions dialogInteractions = dialogOwner.GetComponent<Dialog_Interactions>();

        // Hidden first so it stays hidden unless the exit-script check below turns it back on.
        leaveConversationButton.gameObject.SetActive(false);

        // Activates the reply container before any button is parented to it.
        SetActiveReplyGameObject();

        foreach (actorDialog availableReply in currentAvailableRepliesList)
        {
            CreateReplyButton(selectedDialog,  availableReply, dialogInteractions);
        }

        //SPAWN PREVIOUS BUTTON
        //Fix for Phone interrogation PREVIOUSLY dialogTreeCount = 1 however defaultPreviousDialog = true so the previous button is unused anyway
        Script leaveConversationScript = ToolsDialog.GetDialogActiveScript(manager.dialogManager.defaultExitDialog, manager.clonedAllScriptsList);
        // The leave option only appears outside Office scenes and when the default exit dialog's
        // script has at least one step.
        if (ToolsScenes.activeSceneType != SceneType.Office && leaveConversationScript.scriptStepsList.Count > 0)
        {
            TextMeshProUGUI textComponent = leaveConversationButton.gameObject.GetComponent<TextMeshProUGUI>();
            textComponent.text = ToolsDialog.GetTextLineFromID(TextLineID.LeaveConversation, true).GetActiveLanguageLineFromGamePrefs();
            // Clearing first keeps repeated menus from stacking several leave handlers on the same
            // reused button.
            leaveConversationButton.onClick.RemoveAllListeners();
            leaveConversationButton.onClick.AddListener(() => dialogInteractions.ExecuteLeaveConversationReply());

            leaveConversationButton.gameObject.SetActive(true);
            // Leave text uses a fixed fontSize rather than the auto-size cap used for replies.
            if (ToolsDialog.IsUsingNonLatinLanguage())
            {
                textComponent.fontSize = LEAVE_CONVERSATION_FONT_SIZE_NONLATIN;
            }
            else
            {
                textComponent.fontSize = LEAVE_CONVERSATION_FONT_SIZE;
            }
            SetLeaveConversationFont(textComponent);
        }

        //SPAWN CURRENT PARENT DIALOG BUTTON
        if (dialogInteractions.dialogTree.Count > 0)
        {
            // dontGoToParent on the selected dialog suppresses the previous-topic button entirely.
            if(!selectedDialog.dontGoToParent)
            {
                // Walks the dialog tree, pruning entries with no available replies; every other
                // entry requests a previous-topic button, and since each request replaces the
                // last, the highest surviving index wins.
                for (int i = 0; i < dialogInteractions.dialogTree.Count; i++)
                {
                    if (ToolsDialog.GetAvailableRepliesList(dialogInteractions.dialogTree[i], manager.knowledgeManager.allActorKnowledge, manager.clonedAllDialogList).Count == 0)
                    {
                        //FIX for bug "ninteeen" We must check if this PARENT DIALOG has visible replies; if it doesn't we can reset it back to the original start dialog!
                        //FIX for bug "This Is Really Important"AVAILABLEREPLIES FOR PARENT DIALOG IS 1, and we dont need it!
                        dialogInteractions.dialogTree.RemoveAt(i);
                        // Stepping back keeps the loop on the element that slid into the removed
                        // slot.
                        i--;
                    }
                    else
                    {
                        // This reads the replies of the tree's first entry, whatever i is.
                        List<actorDialog> availableReplies = ToolsDialog.GetAvailableRepliesList(dialogInteractions.dialogTree[0], manager.knowledgeManager.allActorKnowledge, manager.clonedAllDialogList);
                        // Example: if that first entry's only available reply is selectedDialog
                        // itself, the button is skipped so that going back would not open a menu
                        // holding only the reply just taken.
                        if (availableReplies.Count == 1 && availableReplies[0]==selectedDialog)
                        {
                            ToolsLogs.GenericWriteLogHeading(LogLineType.Dialog, "GenerateDisplayReplies(" + selectedDialog.dialogName + ") Skipping CreatePreviousTopicButton() since this is the ONLY valid reply for the PARENT dialog " + availableReplies[0].dialogName + " (And we don't want an empty reply menu).");
                        }
                        else
                        {
                            // The index passed in is what ExecutePreviousTopicReply receives when
                            // the button is clicked.
                            CreatePreviousTopicButton(i, dialogInteractions);
                        }
                    }
                }
            }
        }

        // Rebuilds the layout with all buttons in place before navigation is wired, and leaves
        // repliesDisplayParent active.
        ForceLayoutRefresh(repliesDisplayParent);

        
        //ADD MANUAL NAVIGATION BUTTONS CIRCULAR!
        List<Selectable> linearNavOptions = new List<Selectable>();
        // Navigation order is reply buttons, then previous topic, then leave conversation.
        foreach (ActiveReplyOption replyOption in currentlyInstantiatedReplies)
        {
            Selectable uiSelectable = replyOption.buttonObject.GetComponent<Selectable>();
            if (uiSelectable != null)
            {
                linearNavOptions.Add(uiSelectable);
            }
        }
        // Only an active and enabled previous-topic button joins the navigation chain.
        if (previousTopicButton != null && previousTopicButton.isActiveAndEnabled)
        {
            linearNavOptions.Add(previousTopicButton);
        }
        // The leave button is always appended, even when it was left hidden above.
        linearNavOptions.Add(leaveConversationButton);

        // Explicit links replace automatic navigation, which per the section heading wrap around
        // from last to first.
        UIHelpers.CreateExplicitLinearNavigation(linearNavOptions);
        ForceLayoutRefresh(repliesDisplayParent);  //May not be necessary

        // In gamepad mode the first reply is selected straight away.
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
        {
            //Auto select FIRST! dialog option on controller
            SelectFirstItemForGamepad();
        }
    }

    /// <summary>
    /// Acts only in UI gamepad mode; it needs at least one reply button, as it indexes entry 0
    /// directly.
    /// </summary>
    public void SelectFirstItemForGamepad()
    {
        if (manager.inputManager.gamePadMode == Input_Manager.GamePadMode.UI)
        {
            // Entry 0 is the first button spawned: the first dialog reply or the first phone
            // contact.
            GameObject firstDialogOption = currentlyInstantiatedReplies[0].buttonObject;
            EventSystem.current.SetSelectedGameObject(firstDialogOption);

            //ALSO change color
            Button button = firstDialogOption.GetComponent<Button>();
            // Applies the highlighted tint instantly (zero duration), since selecting through the
            // EventSystem alone may not repaint the button at once.
            button.targetGraphic.CrossFadeColor(button.colors.highlightedColor, 0.0f, true, true);

            // Move controller pointer to this new location always
            RectTransform rect = firstDialogOption.GetComponent<RectTransform>();
            manager.inputManager.cursorPosition = Utilities.GetRectTransformCenterScreenPoint(rect);
        }
    }

    /// <summary>
    /// Visibility is judged by repliesParent, which both dialog menus and phone lists activate.
    /// </summary>
    public bool IsShowing()
    {
        return repliesParent.activeInHierarchy;
    }
    /// <summary>
    /// Returns the button under the cursor, checking replies first, then previous topic, then
    /// leave; if none is under it, selects and returns the first reply, so the reply list must not
    /// be empty.
    /// </summary>
    public Selectable GetUISelectable()
    {
        //Always return the ON HOVER selected UI; Reason: If a friendly player starts a conversation (while one is already going on below) we must unselect InGame mode
        // ######## CHECK INSTANTIATED REPLIES ################
        foreach (ActiveReplyOption replyOption in currentlyInstantiatedReplies)
        {
            // Replies are checked in spawn order, so when buttons overlap the earliest one wins.
            Button button = replyOption.buttonObject.GetComponent<Button>();
            if (IsCursorOverButton(button))
            {
                return button;
            }
        }

        // ######## CHECK PREVIOUS TOPIC ################
        if (previousTopicButton != null)
        {
            // An inactive previous-topic button is ignored even if the cursor sits over its
            // rectangle.
            if (previousTopicButton.isActiveAndEnabled && IsCursorOverButton(previousTopicButton))
            {
                return previousTopicButton;
            }
        }

        // ######## CHECK LEAVE CONVERSATION ################
        if(leaveConversationButton.gameObject.activeInHierarchy)
        {
            // The leave button is tested only while it is active in the hierarchy.
            if(IsCursorOverButton(leaveConversationButton))
            {
                return leaveConversationButton;
            }
        }

        //By default return first REPLY of brand new dialog
        manager.inputManager.SkipControllerNextMoveEvent(); //Fixes bad behavior when button un-greys due to being available.
        // The first reply becomes the EventSystem selection in every input mode; the gamepad
        // branch then also retints it and moves the cursor.
        EventSystem.current.SetSelectedGameObject(currentlyInstantiatedReplies[0].buttonObject);

        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
        {
            SelectFirstItemForGamepad();
        }

        // Returns the same first button that was just selected.
        return currentlyInstantiatedReplies[0].buttonObject.GetComponent<Button>();
    }

    /// <summary>
    /// Hit test in screen space against the input manager's virtual cursor rather than the mouse
    /// position.
    /// </summary>
    private bool IsCursorOverButton(Button button)
    {
        RectTransform rect = button.GetComponent<RectTransform>();
        // Uses the overload without a camera argument, which suits a screen-space overlay canvas.
        return RectTransformUtility.RectangleContainsScreenPoint(rect, manager.inputManager.cursorPosition);
    }

    // ############################################################################
    // Display Logic
    // ############################################################################

    private void ForceLayoutRefresh(GameObject selectedDisplayParent)
    {
        // Activates the parent first so the forced canvas update and layout rebuild have active
        // elements to measure.
        selectedDisplayParent.SetActive(true);
        Canvas.ForceUpdateCanvases();
        LayoutRebuilder.ForceRebuildLayoutImmediate(selectedDisplayParent.GetComponent<RectTransform>());
        // The off/on pair ends with the parent active, so every caller leaves the given parent
        // visible afterwards.
        selectedDisplayParent.SetActive(false);
        selectedDisplayParent.SetActive(true);
    }

    /// <summary>
    /// Tears down a dialog menu: the reply buttons, the previous-topic button and the container's
    /// visibility. The reused leave button is left for the next GenerateDisplayReplies call to
    /// reset.
    /// </summary>
    public void EndDisplayReplies()
    {
        // Also destroys any phone contact buttons, since both kinds share
        // currentlyInstantiatedReplies.
        DeleteAllInstantiatedReplies();

        // previousTopicButton keeps pointing at the destroyed object; Unity's overloaded null
        // check treats it as null afterwards.
        if (previousTopicButton != null)
        {
            Destroy(previousTopicButton.gameObject);
        }

        repliesDisplayParent.SetActive(false);
    }
    /// <summary>
    /// Picks the localised font for reply text by looking up the prefab's original font name in the
    /// selected language's table, then fetching the TextMeshPro fallback asset with the mapped
    /// name.
    /// </summary>
    private void SetReplyFont(TextMeshProUGUI replyTextComponent)
    {
        //Set Korean Font Instead
        string fontName;
        // The language enum's integer value indexes ToolsFontSetter.FontDictionary directly.
        if (ToolsFontSetter.FontDictionary[(int)Manager.currentGamePrefs.selectedLanguage].TryGetValue(defaultReplyFontName, out fontName))
        {
            // The match is by asset name within TMP_Settings.fallbackFontAssets.
            replyTextComponent.font = TMPro.TMP_Settings.fallbackFontAssets.Find(x => x.name == fontName);
        }
        else
        {
            Debug.LogError("[Dialog_Display] Invalid Font: " + defaultReplyFontName);
        }
    }

    /// <summary>
    /// Same lookup as SetReplyFont, keyed on the leave button's original font name instead.
    /// </summary>
    private void SetLeaveConversationFont(TextMeshProUGUI replyTextComponent)
    {
        //Set Korean Font Instead
        string fontName;
        if (ToolsFontSetter.FontDictionary[(int)Manager.currentGamePrefs.selectedLanguage].TryGetValue(defaultLeaveConversationFontName, out fontName))
        {
            replyTextComponent.font = TMPro.TMP_Settings.fallbackFontAssets.Find(x => x.name == fontName);
        }
        else
        {
            Debug.LogError("[Dialog_Display] Invalid Font: " + defaultLeaveConversationFontName);
        }
    }

    /// <summary>
    /// Spawns one reply button: wires its click to ExecuteDialogReply, sets the title, size cap and
    /// font, greys it if already used, and records it.
    /// </summary>
    private void CreateReplyButton(actorDialog parentDialog,  actorDialog selectedDialog, Dialog_Interactions dialogInteractions)
    {
        //Instantiate Reply Button
        GameObject newButtonObject = InstantiatePossibleReply(selectedDialog.dialogName, repliesParent.transform);

        //ADD LISTENER
        newButtonObject.GetComponent<Button>().onClick.AddListener(() => dialogInteractions.ExecuteDialogReply(parentDialog, selectedDialog));

        //DISPLAY DIALOG ORIGINAL TITLE OR DIRECT COPY FROM SCRIPT
        string dialogTitle = ToolsDialog.GetDialogTitle(selectedDialog, manager.clonedAllScriptsList, manager.clonedAllDialogList, manager.knowledgeManager.allActorKnowledge);
        // Example: a title ending in "Ask again >" is shown as "- Ask again...".
        dialogTitle = dialogTitle.Replace(" >", "...");
        TextMeshProUGUI textComponent = newButtonObject.GetComponent<TextMeshProUGUI>();
        // The "- " prefix marks dialog replies; previous topic uses "< " instead.
        textComponent.text = "- " + dialogTitle;

        // Only the auto-size cap is set here, so long titles can still shrink below it.
        if (ToolsDialog.IsUsingNonLatinLanguage())
        {
            textComponent.fontSizeMax = REPLY_MAX_FONT_SIZE_NONLATIN;
        }
        else
        {
            textComponent.fontSizeMax = REPLY_MAX_FONT_SIZE;
        }
        SetReplyFont(textComponent);

        //IF DIALOG HAS ALREADY BEEN USED, FADE IT OUT
        if (!selectedDialog.neverGreyedOut && ToolsDialog.IsDialogUsed(manager.knowledgeManager.allActorKnowledge, manager.clonedAllDialogList, manager.clonedAllScriptsList, selectedDialog))
        {
            // A used reply gets different normal and highlighted colours; neverGreyedOut on the
            // dialog skips this step.
            Color normal_Color = new Color32(120, 120, 120, 255);
            Color highlight_Color = new Color32(196, 74, 30, 255);

            // ColorBlock is a struct, so it is read, edited and assigned back for the change to
            // reach the Button.
            ColorBlock buttonColorBlock = newButtonObject.GetComponent<Button>().colors;
            buttonColorBlock.normalColor = normal_Color;
            buttonColorBlock.highlightedColor = highlight_Color;
            newButtonObject.GetComponent<Button>().colors = buttonColorBlock;
        }

        //STORE ACTIVE INSTANTIATED REPLY
        currentlyInstantiatedReplies.Add(new ActiveReplyOption { buttonObject = newButtonObject, parentDialog = selectedDialog });
    }

    /// <summary>
    /// Shared by dialog menus and phone lists to make the reply container visible before buttons
    /// are added.
    /// </summary>
    private void SetActiveReplyGameObject()
    {
        repliesParent.SetActive(true);
    }

    /// <summary>
    /// Spawns the previous-topic button under the replies container; its click hands dialogTreePos
    /// to ExecutePreviousTopicReply.
    /// </summary>
    private void CreatePreviousTopicButton(int dialogTreePos, Dialog_Interactions dialogInteractions)
    {
        // The object is named "PreviousTopic" and uses the same prefab as dialog replies.
        GameObject newButtonObject = InstantiatePossibleReply("PreviousTopic", repliesParent.transform);

        TextMeshProUGUI textComponent = newButtonObject.GetComponent<TextMeshProUGUI>();
        // Localised label with a "< " prefix.
        textComponent.text = "< " + ToolsDialog.GetTextLineFromID(TextLineID.PreviousTopic, true).GetActiveLanguageLineFromGamePrefs();

        if (ToolsDialog.IsUsingNonLatinLanguage())
        {
            textComponent.fontSizeMax = REPLY_MAX_FONT_SIZE_NONLATIN;
        }
        else
        {
            textComponent.fontSizeMax = REPLY_MAX_FONT_SIZE;
        }
        SetReplyFont(textComponent);

        if (previousTopicButton != null) Destroy(previousTopicButton.gameObject); // one per menu: EndDisplayReplies only removes the last
        previousTopicButton = newButtonObject.GetComponent<Button>();

        // A newly spawned button carries no listeners from this code; clearing first still
        // guarantees a single handler.
        previousTopicButton.onClick.RemoveAllListeners();
        // The lambda captures this call's dialogTreePos, fixing which tree level the button
        // returns to.
        previousTopicButton.onClick.AddListener(() => dialogInteractions.ExecutePreviousTopicReply(dialogTreePos));

        previousTopicButton.gameObject.SetActive(true);
    }

    // ############################################################################
    // Display PHONE REPLY DISPLAY LOGIC
    // ############################################################################

    //We link the SCENE and DIALOG to connect contact numbers with replies!
    public void DisplayPhoneContactList(List<Phone_Manager.Contact> selectedContactList)
    {
        // Any previous reply or contact buttons are removed first, unlike GenerateDisplayReplies.
        DeleteAllInstantiatedReplies();


        // The shared reply container is activated as well as the phone list parent below.
        SetActiveReplyGameObject();
        foreach (var selectedContact in selectedContactList)
        {
            CreatePhoneReplyButton(selectedContact);
        }

        // Shown after all contacts are spawned.
        phoneListDisplayParent.SetActive(true);
    }

    /// <summary>
    /// Deletes contact buttons and hides the phone list display; repliesParent is left as it is.
    /// </summary>
    public void EndDisplayContactList()
    {
        DeleteAllInstantiatedReplies();

        // Only the display parent is hidden; the previous-topic and leave buttons are untouched
        // here.
        phoneListDisplayParent.SetActive(false);
    }

    /// <summary>
    /// Spawns one contact button from the phone prefab; its click runs the contact through the
    /// story player's contact-list handler.
    /// </summary>
    private void CreatePhoneReplyButton(Phone_Manager.Contact selectedContact)
    {
        // The localised phone name becomes only the GameObject name; the visible text is built
        // separately below.
        GameObject newButtonObject = InstantiatePossibleReply(ToolsDialog.GetTextLineFromID(selectedContact.displayPhoneName).GetActiveLanguageLineFromGamePrefs(), phoneListParent.transform, true);

        //ADD LISTENER
        newButtonObject.GetComponent<Button>().onClick.AddListener(() => manager.storyPlayer.ExecuteSelectedContactListNumber(selectedContact));

        //Caller Display Text: (E.g. Call Dani)
        TextLineID callerText = TextLineID.PhoneCall;
        // The emergency contact uses the PhoneDial phrase, every other contact the PhoneCall
        // phrase.
        if(selectedContact.displayPhoneName == TextLineID.contactEmergency)
        {
            callerText = TextLineID.PhoneDial;
        }

        TextMeshProUGUI textComponent = newButtonObject.GetComponent<TextMeshProUGUI>();
        // Visible text is the localised verb, a space, the localised contact name and a full stop.
        textComponent.text = ToolsDialog.GetTextLineFromID(callerText, true).GetActiveLanguageLineFromGamePrefs() + " " + ToolsDialog.GetTextLineFromID(selectedContact.displayContactName).GetActiveLanguageLineFromGamePrefs() + ".";  //English Name (Or Fixed Description)

        //Korean Font Size?
        float newFontSize = defaultPhoneReplyFontSize;
        // Non-Latin languages scale the default prefab size; Latin languages keep it unchanged.
        if (ToolsDialog.IsUsingNonLatinLanguage())
        {
            // Example: a default size of 40 with a multiplier of 0.8 gives 32.
            newFontSize = manager.GetFontMultiplier() * newFontSize;
        }
        textComponent.fontSize = newFontSize;
        SetReplyFont(textComponent);

        //STORE ACTIVE INSTANTIATED REPLY
        currentlyInstantiatedReplies.Add(new ActiveReplyOption { buttonObject = newButtonObject, selectedContact = selectedContact });
    }

    // ############################################################################
    // Instantiate Dialog
    // ############################################################################

    private GameObject InstantiatePossibleReply(string selectedName, Transform parent, bool isPhoneContact = false)
    {
        // Phone contacts use their own prefab; everything else uses the reply prefab.
        GameObject newButtonGameObject;
        if(isPhoneContact)
        {
            newButtonGameObject = Instantiate(possiblePhoneContactPrefab);
        }
        else 
        {
            newButtonGameObject = Instantiate(possibleReplyPrefab);
        }

        // False keeps the prefab's local position, rotation and scale under the layout parent.
        newButtonGameObject.transform.SetParent(parent, false);
        newButtonGameObject.name = selectedName;

        return newButtonGameObject;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the objects may remain in the hierarchy
    /// until then even though the list is emptied immediately.
    /// </summary>
    private void DeleteAllInstantiatedReplies()
    {
        //Delete Replies
        foreach (var ActiveReply in currentlyInstantiatedReplies)
        {
            // Only the button objects are destroyed; the reused leave button and the
            // previous-topic button are not in this list.
            Destroy(ActiveReply.buttonObject);
        }

        //Reset List
        currentlyInstantiatedReplies.Clear();
    }
    
    // ############################################################################
    // Keeps all active replies in sync with active language
    // ############################################################################

    public void UpdateAllInstantiatedRepliesLanguage()
    {
        // Re-localises every spawned button after a language change, choosing the text source from
        // which field of the entry is filled.
        foreach (var ActiveReply in currentlyInstantiatedReplies)
        {
            TextMeshProUGUI textComponent = ActiveReply.buttonObject.GetComponent<TextMeshProUGUI>();

            // Dialog replies are rebuilt the same way CreateReplyButton built them.
            if (ActiveReply.parentDialog != null && !string.IsNullOrEmpty(ActiveReply.parentDialog.dialogName))
            {
                //DISPLAY DIALOG ORIGINAL TITLE OR DIRECT COPY FROM SCRIPT
                string dialogTitle = ToolsDialog.GetDialogTitle(ActiveReply.parentDialog, manager.clonedAllScriptsList, manager.clonedAllDialogList, manager.knowledgeManager.allActorKnowledge);
                dialogTitle = dialogTitle.Replace(" >", "...");
                textComponent.text = "- " + dialogTitle;
            }
            else if (ActiveReply.selectedContact != null && ActiveReply.selectedContact.displayContactName != TextLineID.NULL)
            {
                //Caller Display Text: (E.g. Call Dani)
                TextLineID callerText = TextLineID.PhoneCall;
                // Same emergency versus normal phrase choice as in CreatePhoneReplyButton.
                if (ActiveReply.selectedContact.displayPhoneName == TextLineID.contactEmergency)
                {
                    callerText = TextLineID.PhoneDial;
                }

                // The contact name lookup here passes true as its second argument, while creation
                // used the one-argument form.
                textComponent.text = ToolsDialog.GetTextLineFromID(callerText, true).GetActiveLanguageLineFromGamePrefs() + " " + ToolsDialog.GetTextLineFromID(ActiveReply.selectedContact.displayContactName, true).GetActiveLanguageLineFromGamePrefs() + ".";  //English Name (Or Fixed Description)
            }

            // Applied to contact buttons too, which were created with a fixed fontSize instead.
            if (ToolsDialog.IsUsingNonLatinLanguage())
            {
                textComponent.fontSizeMax = REPLY_MAX_FONT_SIZE_NONLATIN;
            }
            else
            {
                textComponent.fontSizeMax = REPLY_MAX_FONT_SIZE;
            }
            SetReplyFont(textComponent);
        }

        // The previous-topic button is refreshed with its own label and the reply size cap.
        if (previousTopicButton != null)
        {
            TextMeshProUGUI textComponent = previousTopicButton.gameObject.GetComponent<TextMeshProUGUI>();
            textComponent.text = "< " + ToolsDialog.GetTextLineFromID(TextLineID.PreviousTopic, true).GetActiveLanguageLineFromGamePrefs();

            if (ToolsDialog.IsUsingNonLatinLanguage())
            {
                textComponent.fontSizeMax = REPLY_MAX_FONT_SIZE_NONLATIN;
            }
            else
            {
                textComponent.fontSizeMax = REPLY_MAX_FONT_SIZE;
            }
            SetReplyFont(textComponent);
        }

        // activeSelf rather than activeInHierarchy, so the leave button is refreshed even while
        // its parent is hidden.
        if (leaveConversationButton.gameObject.activeSelf)
        {
            TextMeshProUGUI textComponent = leaveConversationButton.gameObject.GetComponent<TextMeshProUGUI>();
            textComponent.text = ToolsDialog.GetTextLineFromID(TextLineID.LeaveConversation, true).GetActiveLanguageLineFromGamePrefs();

            if (ToolsDialog.IsUsingNonLatinLanguage())
            {
                textComponent.fontSize = LEAVE_CONVERSATION_FONT_SIZE_NONLATIN;
            }
            else
            {
                textComponent.fontSize = LEAVE_CONVERSATION_FONT_SIZE;
            }
            SetLeaveConversationFont(textComponent);
        }

        // Leaves repliesDisplayParent active once finished.
        ForceLayoutRefresh(repliesDisplayParent);
    }

    // ############################################################################
    // TALK ANIMATION LOGIC
    // ############################################################################
    private bool IsTextEmotionLocalLine(string scriptTitle)
    {
        // Starts as true and is cleared only for the listed script titles or any title beginning
        // with "Emotion_".
        bool isTextEmotionLocalLine = true;
        // Titles are compared as ActorLineID enum names, so a script title must match the enum
        // member's name exactly.
        if (
            scriptTitle == ActorLineID.husbandIsHome.ToString() ||
            scriptTitle == ActorLineID.startDialogWife_Busy.ToString() ||
            scriptTitle == ActorLineID.startDialogCop_Busy.ToString() ||
            scriptTitle == ActorLineID.searchHouse01.ToString() ||
            scriptTitle == ActorLineID.searchHouse02.ToString() ||
            scriptTitle == ActorLineID.searchHouse03.ToString() ||
            scriptTitle == ActorLineID.searchHouse04.ToString() ||
            scriptTitle == ActorLineID.searchHouse05.ToString() ||
            scriptTitle == ActorLineID.searchHouse06.ToString() ||
            scriptTitle == ActorLineID.afraidBeingShot01.ToString() ||
            scriptTitle == ActorLineID.afraidBeingShot02.ToString() ||
            scriptTitle == ActorLineID.afraidBeingShot03.ToString() ||
            scriptTitle == ActorLineID.afraidBeingShotDead.ToString() ||
            scriptTitle == ActorLineID.copElectrocutedGetUp.ToString() ||
            scriptTitle == ActorLineID.copElectrocutedGetUp_Bleeding.ToString() ||
            scriptTitle == ActorLineID.reactBeingShot.ToString() ||
            scriptTitle == ActorLineID.reactBeingShotDamage.ToString() ||
            scriptTitle == ActorLineID.reactBeingShotArm.ToString() ||
            scriptTitle == ActorLineID.reactBeingShotLeg.ToString() ||
            scriptTitle == ActorLineID.copSurprisedReaction.ToString() ||
            scriptTitle == ActorLineID.actorMaleShockPain.ToString() ||
            scriptTitle == ActorLineID.actorFemaleSurprised.ToString() ||
            scriptTitle == ActorLineID.leaveBathroom.ToString() ||
            scriptTitle.StartsWith("Emotion_"))
        {
            // Example: a title "Emotion_Sigh" or one equal to ActorLineID.leaveBathroom's name
            // yields false.
            isTextEmotionLocalLine = false;
        }

        return isTextEmotionLocalLine;
    }

    /// <summary>
    /// Creates and registers a display line: decides audio use and duration, plays the first audio
    /// key, builds a subtitle if allowed, ends or stops the same actor's previous line, and may
    /// start a talk-to animation. The returned object is also kept in
    /// currentlyActiveDisplayDialogLines.
    /// </summary>
    public DisplayDialogLine CreateDisplayDialogLine(DialogLine selectedDialogLine, TextDisplayType selectedType, Transform audioSourceTarget, bool triggerTalkToAnimation)
    {
        // audioSourceTarget must not be null; its GameObject is stored as the line's audio source.
        GameObject audioSource = audioSourceTarget.gameObject;

        //STEP 1: Create Display Line Object
        DisplayDialogLine newDisplayDialogLine = new DisplayDialogLine();
        // The line's actor and display type are copied onto the display object so later steps can
        // compare lines without going back to the DialogLine.
        newDisplayDialogLine.dialogLine = selectedDialogLine;
        newDisplayDialogLine.parentActor = selectedDialogLine.parentActor;
        newDisplayDialogLine.textType = selectedType;

        // A missing actor is only logged; creation carries on.
        if(selectedDialogLine.parentActor==Manager.Actors.NULL)
        {
            Utilities.LogError("CreateDisplayDialogLine(" + selectedDialogLine.audioKeyName + ")ERROR: No parentActor assigned!");
        }

        //STEP 2: Play Audio
        if (ToolsAudio.IsAudioKeyValid(newDisplayDialogLine.dialogLine))
        {
            // With voice acting off, only DialogLine entries lose audio; emotions, thoughts and
            // other types still play.
            if (selectedType != TextDisplayType.DialogLine || Manager.currentGamePrefs.enableVoiceActing)
            {
                newDisplayDialogLine.usesAudio = true;
            }
        }

        //STEP 2.1 Update variation countdown BEFORE playing audio (so we don't reset it)
        if (newDisplayDialogLine.usesAudio)
        {
            // audioKeyName may hold several comma-separated keys. Example: "k1,k2,k3" becomes
            // [k1,k2,k3]; k1 plays now and is removed, and UpdateDisplayDialogLines then plays k2
            // and k3 in turn.
            newDisplayDialogLine.audioKeyNameList = newDisplayDialogLine.dialogLine.audioKeyName.Split(',').ToList();
            newDisplayDialogLine.audioSource = audioSource;

            //STEP 2.1: Start AUDIO!
            string tempKeyVariation = ToolsAudio.GetRandomKeyVariation(newDisplayDialogLine.audioKeyNameList[0]);
            // Stays false for every type other than the two actor emotion types.
            bool isTextEmotionLocalLine = false;
            // Only actor emotions consult the script-title list.
            if(selectedType == TextDisplayType.ActorEmotion || selectedType == TextDisplayType.ActorEmotionText)
            {
                isTextEmotionLocalLine = IsTextEmotionLocalLine(newDisplayDialogLine.dialogLine.parentScriptTitle);
            }
            // The result is stored so the audio can be stopped later and removed from
            // manager.worldAudioEventInstances.
            newDisplayDialogLine.audioEventInstance = ToolsAudio.PlayDialogLine(tempKeyVariation, audioSource, newDisplayDialogLine.parentActor, manager.worldAudioEventInstances, isTextEmotionLocalLine);
            // Duration comes from the specific variation picked, not the base key.
            newDisplayDialogLine.totalDisplayDuration = ToolsAudio.GetAudioDialogLineLength(tempKeyVariation, manager.dialogManager.allDialogAudioLength);

            //STEP 2.2: Now that we're starting first audioKeyName, remove it
            newDisplayDialogLine.audioKeyNameList.RemoveAt(0);
        }
        else
        {
            if(selectedType== TextDisplayType.DialogEmotion)
            {
                Debug.LogError("CreateDisplayDialogLine(" + selectedDialogLine.audioKeyName + "): is EMOTION but doesn't have a AUDIO file!");
            }

            // Without audio, the display time is derived from the line's text.
            newDisplayDialogLine.totalDisplayDuration = ToolsAudio.GetAudioDialogLineStringLength(selectedDialogLine, manager.dialogManager.allDialogAudioLength);
        }

        //STEP 3: Create Subtitles, (Emotion = No Subtitle)
        //YES: Normal Dialog Lines, Dialog Text Only (E.g. Implied, Guilty)
        //NO: Emotions, TextEmotions, Dialog Emotions (Voice Only Reaction) 
        bool createSubtitles = true;
        // Emotion types never get subtitles; every other type gets one unless its active-language
        // text is empty or "TBD".
        switch (selectedType)
        {
            case TextDisplayType.DialogEmotion:
            case TextDisplayType.ActorEmotion:
                createSubtitles = false;
                break;
            default:
                // The localised text is fetched twice here, once for each check.
                if (string.IsNullOrEmpty(newDisplayDialogLine.dialogLine.GetActiveLanguageLineFromGamePrefs()) || newDisplayDialogLine.dialogLine.GetActiveLanguageLineFromGamePrefs() == "TBD")
                {
                    createSubtitles = false;
                }
                break;
        }

        //NO SUBTITLES WHEN USING AUDIO (EXCEPTION: CUTSCENES!) - Reason: Sometimes you can't read fast enough.
        if (!Manager.currentGamePrefs.enableSubtitles && newDisplayDialogLine.usesAudio)
        {
            //YES: IF NOT!!! WATCH CUTSCENE OR SARAH INTERROGATION.
            if (!manager.storyPlayer.knowsAboutWatch.state && selectedDialogLine.parentScriptTitle == manager.dialogManager.aaronTorturedConfessWatchSequence.dialogName)
            {

            }
            else if (!manager.storyPlayer.foundTheWatch.state && selectedDialogLine.parentScriptTitle == manager.dialogManager.copInterrogatesSarah.dialogName)
            {

            }
            //NO: ELSE (Actor Dialog Or Default Audio)
            else
            {
                // With subtitles off in preferences, an audio line shows text only in the two
                // listed exceptions; the empty branches above keep createSubtitles unchanged.
                createSubtitles = false;
            }
        }

        // Lines that skip this block have no canvas object and a null textComponent.
        if (createSubtitles)
        {
            // Uses the same prefab and child layout as the selected-object description spawned in
            // Awake.
            GameObject newSubtitleObject = Instantiate(textLinePrefab);
            newSubtitleObject.transform.SetParent(subtitlesParent.transform, false);
            newSubtitleObject.name = selectedDialogLine.parentActor.ToString().ToUpper() + "_" + newDisplayDialogLine.dialogLine.audioKeyName;

            //Set Text Fields
            newDisplayDialogLine.textComponent = newSubtitleObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            newDisplayDialogLine.textComponent.text = newDisplayDialogLine.dialogLine.GetActiveLanguageLineFromGamePrefs();
            // Colour comes from the speaker; thoughts are also italicised.
            newDisplayDialogLine.textComponent.color = GetActorTextColor(selectedDialogLine.parentActor);
            if(selectedType == TextDisplayType.Thought)
            {
                newDisplayDialogLine.textComponent.fontStyle = FontStyles.Italic;
            }

            //Set Parent
            newDisplayDialogLine.canvasDisplayLineObject = newSubtitleObject;
        }

        //STEP 4: Only one active line per ACTOR! (Except Emotions + DialogReplies shown at same time as text when it's someone TALKING TO SOMEONE)
        foreach (DisplayDialogLine activeDisplayDialogLine in currentlyActiveDisplayDialogLines)
        {
            // Only the first earlier line from the same actor is handled, because of the break
            // below.
            if (activeDisplayDialogLine.parentActor == newDisplayDialogLine.parentActor)
            {
                //AN EMOTION IS CURRENTLY PLAYING! STOP EMOTION!
                if (activeDisplayDialogLine.textType == TextDisplayType.ActorEmotion|| activeDisplayDialogLine.textType ==TextDisplayType.ActorEmotionText)
                {
                    // An active emotion line is not ended here; the actor's Player_Properties is
                    // asked to stop it instead.
                    ToolsActors.GetTransformByActorType(activeDisplayDialogLine.parentActor).GetComponent<Player_Properties>().StopActorEmotionLine();
                }
                else
                {
                    // EndDisplayDialogLine removes the entry from the list being iterated, so the
                    // break that follows is required to keep the enumeration from failing.
                    EndDisplayDialogLine(activeDisplayDialogLine);
                }
                break;
            }
        }

        //STEP 5: Start display line
        currentlyActiveDisplayDialogLines.Add(newDisplayDialogLine);
        // isEnabled guards EndDisplayDialogLine against double teardown.
        newDisplayDialogLine.isEnabled = true;

        //STEP 5.1 Activate Subtitles!
        ForceLayoutRefresh(subtitlesDisplayParent);

        //STEP 6: Start Talk To Animation
        if (triggerTalkToAnimation)
        {
            // Resolved by actor enum through the manager.
            Transform parentActor = manager.GetActorFromName(newDisplayDialogLine.dialogLine.parentActor);

            //STEP 6.1 PLAY TALK TO ANIMATION, IF CHARACTER IS NOT BUSY!!!
            bool characterIsIdle = false;
            // These flags stay false for the Phone actor, so phone lines never start a talk
            // animation.
            bool characterIsTalkingTo = false;
            bool characterIsWaiting = false;
            bool characterIsInCloset = false;

            //PLAYER CHARACTER: STANDARD DIALOG
            if (newDisplayDialogLine.dialogLine.parentActor != Manager.Actors.Phone)
            {
                // The speaker's Transform must carry Player_Interactions and Player_Properties.
                Player_Interactions parentActor_Interactions = parentActor.GetComponent<Player_Interactions>();
                Player_Properties parentActor_Properties = parentActor.GetComponent<Player_Properties>();
                // Outside a dialog the character counts as idle; inside one, the base-layer
                // animator state hash must be in one of the manager's idle, talk-to-idle or wait
                // sets.
                if (parentActor_Interactions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
                {
                    characterIsIdle = manager.animationManager.allIdleStates.Contains(parentActor_Interactions.animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash);
                    characterIsTalkingTo = manager.animationManager.allTalkToIdleStates.Contains(parentActor_Interactions.animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash);
                    characterIsWaiting = manager.animationManager.allWaitStates.Contains(parentActor_Interactions.animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash);
                }
                else
                {
                    characterIsIdle = true;
                }

                //FIX UN_HIDE CORPSE IN CLOSET BUGS
                if (parentActor_Properties.currentHotspot.location == Manager.currentLocation.Closet)
                {
                    // Being in the closet blocks the talk animation even when the character is
                    // idle.
                    characterIsInCloset = true;
                }
            }

            //STEP 6.1.2:TRIGGER ANIMATION!
            if (characterIsIdle || characterIsTalkingTo || characterIsWaiting)
            {
                //STOP PLAYING THINK TO ANIM IF TEXT EMOTION OR PHONE
                if (newDisplayDialogLine.dialogLine.parentActor != Manager.Actors.Phone)
                {
                    //TEXT = EMOTIONS ONLY!
                    if(selectedType!= TextDisplayType.ActorEmotion && selectedType != TextDisplayType.ActorEmotionText && selectedType != TextDisplayType.DialogEmotion && !characterIsInCloset)
                    {
                        // Reached only for a NULL actor, which was already logged at creation;
                        // here it is logged again and no trigger fires.
                        if (newDisplayDialogLine.dialogLine.parentActor == Manager.Actors.NULL)
                        {
                            Utilities.LogError("SetTalkAnimationTrigger(" + selectedDialogLine.audioKeyName + "): ERROR: dialog line has NO ACTOR assigned.");
                        }
                        else
                        {
                            // playingTalkToAnimation is what later tells EndDisplayDialogLine to
                            // reset the actor's animation state.
                            SetTalkAnimationTrigger(newDisplayDialogLine, selectedType);
                            newDisplayDialogLine.playingTalkToAnimation = true;
                        }
                    }
                }
            }
        }

        // Callers receive the same object that is held in currentlyActiveDisplayDialogLines.
        return newDisplayDialogLine;
    }

    /// <summary>
    /// Advances each active line by world delta time and, when its duration has elapsed, plays its
    /// next audio key, loops the sleeping, crying or breathing scripts, or ends it.
    /// </summary>
    private void UpdateDisplayDialogLines()
    {
        //STEP 2: Loop currently active display lines
        foreach (DisplayDialogLine activeDisplayDialogLine in currentlyActiveDisplayDialogLines)
        {
            //STEP 2.1: Update display duration
            activeDisplayDialogLine.currentDisplayDuration += World_Interactions.worldDeltaTime;

            //STEP 3: End display line if completed if display duration
            if (activeDisplayDialogLine.currentDisplayDuration >= activeDisplayDialogLine.totalDisplayDuration)
            {
                //STEP 3.1 Check remaining dialog lines, if no more just close!
                if (activeDisplayDialogLine.usesAudio && activeDisplayDialogLine.audioKeyNameList.Count > 0)
                {
                    //IF WE STILL HAVE MORE FILES TO PLAY ON THIS LINE....PLAY NEXT DIALOG FILE IMMEDIATELY!
                    string tempKeyVariation = ToolsAudio.GetRandomKeyVariation(activeDisplayDialogLine.audioKeyNameList[0]);
                    // Follow-up keys always pass false for the local-line flag, whatever the
                    // line's type.
                    activeDisplayDialogLine.audioEventInstance = ToolsAudio.PlayDialogLine(tempKeyVariation, activeDisplayDialogLine.audioSource, activeDisplayDialogLine.parentActor, manager.worldAudioEventInstances, false);
                    // The new key's own length replaces the previous duration, and the timer is
                    // reset below.
                    activeDisplayDialogLine.totalDisplayDuration = ToolsAudio.GetAudioDialogLineLength(tempKeyVariation, manager.dialogManager.allDialogAudioLength);
                    // Example: after k1 finishes at 2.3 s, the timer returns to 0 and k2's length
                    // becomes the new target.
                    activeDisplayDialogLine.currentDisplayDuration = 0;
                    // Once the list empties, the next expiry falls through to the later branches.
                    activeDisplayDialogLine.audioKeyNameList.RemoveAt(0);
                }
                //IF THIS IS AN ONGOING SCRIPT LIKE IN/OUT OF SLEEP OR SHOCK PAIN, JUST LOOP BACK TO THE SAME FILE!
                else if (activeDisplayDialogLine.dialogLine.parentScriptTitle == ActorLineID.actorWifeCrying.ToString() ||
                    activeDisplayDialogLine.dialogLine.parentScriptTitle == ActorLineID.actorWifeSleeping.ToString() ||
                    activeDisplayDialogLine.dialogLine.parentScriptTitle == ActorLineID.unconsciousBreathing.ToString())
                {
                    //We want to DESTROY pronounced files that usually play at RANDOM but end up playing at the SAME time as screaming files
                    ToolsAudio.StopAudioEvent(activeDisplayDialogLine.audioEventInstance, true);
                    // The finished instance is removed from the world list before a new one is
                    // started.
                    manager.worldAudioEventInstances.Remove(activeDisplayDialogLine.audioEventInstance);

                    //Reset
                    activeDisplayDialogLine.currentDisplayDuration = 0;
                    //Select AGAIN!
                    activeDisplayDialogLine.audioEventInstance = ToolsAudio.PlayDialogLine(activeDisplayDialogLine.dialogLine.audioKeyName, activeDisplayDialogLine.audioSource, activeDisplayDialogLine.parentActor, manager.worldAudioEventInstances, true);
                }
                else
                {
                    //IF NO AUDIO, CLOSE DISPLAY LINE EXPEDITED.
                    EndDisplayDialogLine(activeDisplayDialogLine);
                    // Only one line can end per frame this way; the remaining lines are checked on
                    // the next Update.
                    break; //We can't fade out while in the loop, or else the loop will collapse immediately
                }
            }
        }
    }

    /// <summary>
    /// Tears down a display line: resets talk animation state, stops audio, destroys its subtitle,
    /// refreshes layout, unregisters it and resets its data. Calls on null or already-disabled
    /// lines do nothing.
    /// </summary>
    public void EndDisplayDialogLine(DisplayDialogLine activeDisplayDialogLine)
    {
        // The isEnabled check makes repeated calls for the same line harmless.
        if (activeDisplayDialogLine == null || !activeDisplayDialogLine.isEnabled)
        {
            return;
        }
        //Sometimes two talk to animation calls get delayed, leading to a hold on the first one for aaron - fixed by this new check
        if (activeDisplayDialogLine.playingTalkToAnimation)
        {
            // The actor is looked up again from the line's parentActor, as at creation.
            Player_Interactions parentActor_Interactions = manager.GetActorFromName(activeDisplayDialogLine.parentActor).GetComponent<Player_Interactions>();
            // Spoken dialog lines only note which actor last talked on the first dialog actor's
            // Dialog_Interactions; any other type forces the speaker back to its current idle.
            if (activeDisplayDialogLine.textType == TextDisplayType.DialogLine || activeDisplayDialogLine.textType == TextDisplayType.DialogEmotion)
            {
                // The check here is necessary since when triggering a "return to Idle" via a transition,
                // the lastActorPlayingTalkToAnimation should be unset (since we are no longer dialoging with our partner)
                if (parentActor_Interactions.currentConversation != null)
                {
                    // An empty actor list is logged rather than indexed.
                    if (parentActor_Interactions.currentConversation.dialogActors.Count > 0)
                    {
                        // dialogActors entry 0 is expected to carry a Dialog_Interactions.
                        parentActor_Interactions.currentConversation.dialogActors[0].GetComponent<Dialog_Interactions>().lastActorPlayingTalkToAnimation = activeDisplayDialogLine.parentActor;
                    }
                    else
                    {
                        Debug.LogError("EndDisplayDialogLine(" + activeDisplayDialogLine.audioKeyNameList + ") ERROR: Could not find any dialogActors!");
                    }
                }
            }
            else
            {
                // Thoughts and text-only lines return the actor to idle immediately.
                parentActor_Interactions.ForceReturnToCurrentIdle();
            }
            activeDisplayDialogLine.playingTalkToAnimation = false;
        }

        //1. STOP AUDIO
        if (activeDisplayDialogLine.usesAudio)
        {
            // Audio is stopped only for lines that were flagged as using it.
            ToolsAudio.StopAudioEvent(activeDisplayDialogLine.audioEventInstance, true);
        }

        //1.2 RESET DISPLAY LINE OBJECT
        activeDisplayDialogLine.isEnabled = false;
        // The TextMeshPro reference is dropped before its object is destroyed below.
        activeDisplayDialogLine.textComponent = null;
        // Lines that skipped subtitle creation have no canvas object to destroy.
        if (activeDisplayDialogLine.canvasDisplayLineObject != null)
        {
            Destroy(activeDisplayDialogLine.canvasDisplayLineObject);
        }

        //1.3 FORCE LAYOUT NEEDED TO REDO DISPLAY AND REMOVE DESTROYED SUBTITLES OBJECT
        ForceLayoutRefresh(subtitlesDisplayParent);

        //3. REMOVE OBJ FROM LIST
        currentlyActiveDisplayDialogLines.Remove(activeDisplayDialogLine);
        // The instance is removed from the world list before ResetLine runs, since this reads
        // audioEventInstance.
        manager.worldAudioEventInstances.Remove(activeDisplayDialogLine.audioEventInstance);

        //4. RESET DATA
        activeDisplayDialogLine.ResetLine();
    }

    /// <summary>
    /// Maps an actor to its subtitle colour; Wife, Cop or Father, and Phone have their own, every
    /// other actor uses playerColor.
    /// </summary>
    public Color GetActorTextColor(Manager.Actors selectedActor)
    {
        // playerColor is the default for Player and for any actor not matched below.
        Color actorColor = this.playerColor;
        if (selectedActor == Manager.Actors.Wife)
        {
            actorColor = this.wifeColor;
        }
        else if (selectedActor == Manager.Actors.Cop || selectedActor == Manager.Actors.Father)
        {
            // Cop and Father share one colour.
            actorColor = this.copColor;
        }
        else if (selectedActor == Manager.Actors.Phone)
        {
            actorColor = this.phoneColor;
        }

        return actorColor;
    }

    /// <summary>
    /// Fades only the normal colour of every spawned reply or contact button to targetAlpha,
    /// keeping its RGB; highlighted and other states keep their alpha.
    /// </summary>
    public void SetAvailableReplyButtonTextAlpha(float targetAlpha)
    {
        // With no spawned buttons nothing happens.
        if (currentlyInstantiatedReplies.Count > 0)
        {
            foreach (ActiveReplyOption replyOption in currentlyInstantiatedReplies)
            {
                Button button = replyOption.buttonObject.GetComponent<Button>();
                ColorBlock colors = button.colors;
                // Example: a normalColor of (0.2, 0.4, 0.6, 1) with targetAlpha 0.5 becomes (0.2,
                // 0.4, 0.6, 0.5).
                Color newColor = new Color(colors.normalColor.r, colors.normalColor.g, colors.normalColor.b, targetAlpha);
                colors.normalColor = newColor;
                button.colors = colors;
            }
        }
    }

    // ############################################################################
    // TALK VARIABLES
    // ############################################################################

    public void SetTalkAnimationTrigger(DisplayDialogLine newDisplayDialogLine, TextDisplayType selectedTextType)
    {
        // The speaker must have Player_Interactions and Player_Properties; this is only called for
        // non-Phone, non-NULL actors.
        Transform parentActor = manager.GetActorFromName(newDisplayDialogLine.dialogLine.parentActor);
        Player_Interactions parentActor_Interactions = parentActor.GetComponent<Player_Interactions>();
        Player_Properties parentActor_Properties = parentActor.GetComponent<Player_Properties>();

        //STEP 4.2.1: Choose Talk To Animation - REFACTOR NOTES: IF DEFAULT USE PlayerActionTransitions.StartTalkToLine (and datenum 7) From Standing/Crouched, Couch, Floor, Counter
        if (parentActor_Properties.currentPlayerState == Player_Properties.PlayerStates.Standing &&
            selectedTextType == TextDisplayType.Thought)
        {
            // A standing thought uses the talk-to-self animation; every other case asks
            // GetTalkAnimation.
            parentActor_Interactions.activeActionInteraction.activeActionAnim = PlayerActionAnims.TalkToSelf_Standing;
        }
        else
        {
            // The choice is written into the actor's active action so later steps and GetTalkID
            // can read it.
            parentActor_Interactions.activeActionInteraction.activeActionAnim = GetTalkAnimation(parentActor);
        }

        //STEP 4.2.3: Set CURRENT!!! TALK STATE
        int currentTalkState = parentActor_Interactions.animController.anim.GetInteger("talkState");

        // Starts from the line's stated mood or the story-driven default from
        // GetActorEmotionalState.
        TalkState talkState = GetActorEmotionalState(newDisplayDialogLine.dialogLine);
        // Thoughts are always neutral before the debug override below is applied.
        if (selectedTextType == TextDisplayType.Thought)
        {
            talkState = TalkState.Neutral;
        }

        //STEP 4.2.3.2
        if (parentActor_Properties.forcedDebugTalkState != TalkState.NULL)
        {
            // A forced debug state replaces the computed one unless the couch or knees rule below
            // then resets it.
            talkState = parentActor_Properties.forcedDebugTalkState;
        }

        //STEP 4.2.3.3: WARNING: THIS TAKES PRIORITY OVER THE ABOVE DEBUG VALUE STEP 2.1.2; Reason: Chaning to NEUTRAL when aaron is COUCH anim will cause aaron to get up when he shouldn't.
        if (parentActor_Interactions.activeActionInteraction.activeActionAnim == PlayerActionAnims.TalkTo_CouchStressed ||
            (talkState == TalkState.Stressed && parentActor_Interactions.activeActionInteraction.activeActionAnim == PlayerActionAnims.TalkTo_OnKnees))
        {
            // Runs after the debug override, so it wins over it: a stressed couch anim, or a
            // stressed state while on knees, becomes Neutral.
            talkState = TalkState.Neutral;
        }

        //STEP 4.2.3.3 Quick Subtitles
        int anim_targetID = ToolsDialog.GetTalkID(manager.talkToAnimationSetList, talkState, parentActor_Interactions.activeActionInteraction.activeActionAnim);

        // This comparison uses the talkState integer read from the animator before it is
        // overwritten. Example: a Stressed line at the table animation with a stored talkState of
        // 0 gets targetID -1.
        if (currentTalkState != 2 && talkState == TalkState.Stressed && parentActor_Interactions.activeActionInteraction.activeActionAnim != PlayerActionAnims.TalkTo_Standing && parentActor_Interactions.activeActionInteraction.activeActionAnim != PlayerActionAnims.TalkTo_OnFloor && parentActor_Interactions.activeActionInteraction.activeActionAnim != PlayerActionAnims.TalkTo_Chair && parentActor_Interactions.activeActionInteraction.activeActionAnim != PlayerActionAnims.TalkTo_CouchStanding && parentActor_Interactions.activeActionInteraction.activeActionAnim != PlayerActionAnims.TalkTo_CouchRight_LeftSitting && parentActor_Interactions.activeActionInteraction.activeActionAnim != PlayerActionAnims.TalkTo_CouchStressed && parentActor_Interactions.activeActionInteraction.activeActionAnim != PlayerActionAnims.TalkTo_LayingDown)
        {
            anim_targetID = -1;
        }
        else if (newDisplayDialogLine.totalDisplayDuration < 0.8f)
        {
            // Reached only when the -1 rule did not apply; a line shorter than 0.8 seconds gets
            // targetID 0.
            anim_targetID = 0;
        }

        //STEP 4.3: LOAD PARAMETERS TO ANIM CONTROLLER
        parentActor_Interactions.animController.anim.SetInteger("targetID", anim_targetID);
        // targetID and talkState are written before the trigger so the animator sees both on the
        // same transition.
        parentActor_Interactions.animController.anim.SetInteger("talkState", (int)talkState);

        // Fires the base-layer trigger without requesting any return-to-idle state.
        parentActor_Interactions.animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    //Now used in TalkToDisplayTextLine and Dialog_Display to resync with Dialog_Display when playerdialog is interrupted!
    public PlayerActionAnims GetTalkAnimation(Transform parentActor)
    {
        // TalkTo_Standing is kept for standing characters, for sit objects that are not table,
        // chair or couch, and for any state not matched below.
        PlayerActionAnims currentTalkAnimation = PlayerActionAnims.TalkTo_Standing;

        Player_Interactions parentActor_Interactions = parentActor.GetComponent<Player_Interactions>();
        Player_Properties parentActor_Properties = parentActor.GetComponent<Player_Properties>();

        //SKIP IF AARON IS ALREADY SITTING ON CHAIR
        if (parentActor_Properties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
        {
            //LOAD CURRENT SIT OBJECT
            Obj_Properties_Class sitObjProperties = parentActor_Interactions.currentSitObject.GetComponent<Obj_Properties_Class>();

            //GET SIT DOWN DIRECTION: WE NEED TO KNOW IF AARON IS FACING TO RIGHT OR LEFT OF DIALOGPARTNER SO WE CAN PLAY CORRECT ANIMATION WHEN USING A BIG SOFA
            //Note: this is ONLY used for couch; the rest of objects will assume you're standing up and not any sitting position.
            Obj_Properties_Class.SitType partnerCurrentSitType = Obj_Properties_Class.SitType.None;
            // The partner comes from currentDialogPartner, or else from the selected object of an
            // active SayingLine action tagged "Character"; partnerCurrentSitType is filled only on
            // the first path.
            Player_Properties dialogPartnerProperties = null;
            // Only this path reads the partner's sit type, so a partner found through the
            // SayingLine path leaves it as None and the couch both-sitting case cannot match.
            if (parentActor_Interactions.currentDialogPartner != null)
            {
                dialogPartnerProperties = parentActor_Interactions.currentDialogPartner.GetComponent<Player_Properties>();
                if (dialogPartnerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
                {
                    partnerCurrentSitType = parentActor_Interactions.currentDialogPartner.GetComponent<Player_Interactions>().currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type;
                }
            }
            else if (parentActor_Interactions.activeActionInteraction.activePlayerAction == PlayerActions.SayingLine && parentActor_Interactions.activeAction.selectedObject != null && parentActor_Interactions.activeAction.selectedObject.tag == "Character")
            {
                // The selected object must carry Player_Properties.
                dialogPartnerProperties = parentActor_Interactions.activeAction.selectedObject.GetComponent<Player_Properties>();
            }

            // Stays 0 without a partner, which satisfies neither couch angle threshold.
            float facingAngle = 0;
            if (dialogPartnerProperties != null)
            {
                // Flat angle from the actor's nav mesh pivot toward the partner's pivot position.
                facingAngle = ToolsObject.GetFlatFacingAngle(parentActor_Properties.actorNavMeshPivotPosRef, dialogPartnerProperties.actorNavMeshPivotPosRef.position);
            }

            //CHOOSE ANIMATION!
            //
            //TABLE
            if (sitObjProperties.sitProperties.type == Obj_Properties_Class.SitType.Table)
            {
                // The table starts facing front and switches sides only when a partner is
                // standing, or sitting somewhere other than at a table.
                currentTalkAnimation = PlayerActionAnims.TalkTo_Table_Front;

                //IF PARTNER IS STANDING UP
                if (dialogPartnerProperties!=null && (dialogPartnerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing || (dialogPartnerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && dialogPartnerProperties.currentPlayerStateDetail != Player_Properties.PlayerStateDetails.SittingDownTable)))
                {
                    //AARON TABLE CHAIR
                    if (sitObjProperties == manager.apartmentManager.objChairSarah)
                    {
                        // The chair compared against is manager.apartmentManager.objChairSarah;
                        // that chair gets the right-standing variant, every other table seat the
                        // left one.
                        currentTalkAnimation = PlayerActionAnims.TalkTo_Table_RightStanding;

                    }
                    else
                    {
                        currentTalkAnimation = PlayerActionAnims.TalkTo_Table_LeftStanding;
                    }
                }
            }
            //CHAIR
            else if (sitObjProperties.sitProperties.type == Obj_Properties_Class.SitType.Chair)
            {
                // Chairs use one animation regardless of the partner.
                currentTalkAnimation = PlayerActionAnims.TalkTo_Chair;
            }
            //COUCH
            else if (sitObjProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch)
            {
                //FIRST UPDATE BASED ON LAST VALUE
                currentTalkAnimation = PlayerActionAnims.TalkTo_CouchStanding;
                // The stressed-couch flag overrides every partner-based choice.
                if (parentActor_Interactions.activeSitDownCouchStressed)
                {
                    currentTalkAnimation = PlayerActionAnims.TalkTo_CouchStressed;
                }
                else if (dialogPartnerProperties != null)
                {
                    //COUCH LOGIC - CASE-1 BOTH ARE SITTING
                    if (dialogPartnerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && partnerCurrentSitType == Obj_Properties_Class.SitType.Couch)
                    {
                        // Side is decided by the current sit pivot's object name
                        // "TriggerRightSide"; any other pivot name counts as the left side.
                        if (sitObjProperties.GetActorCurrentSitPivotProperties(parentActor).objPivot.name == "TriggerRightSide")
                        {
                            currentTalkAnimation = PlayerActionAnims.TalkTo_CouchRight_LeftSitting;
                        }
                        else
                        {
                            currentTalkAnimation = PlayerActionAnims.TalkTo_CouchLeft_RightSitting;
                        }
                    }
                    //COUCH LOGIC - CASE-2 AARON IS SITTING, DIALOGPARTNER IS STANDING
                    else if (dialogPartnerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing)
                    {
                        //FIX: CHECK IF ON THE OTHER SIDE OF THE COUCH! (So they're not facing him, showing their back the whole dialog)
                        if (sitObjProperties.GetActorCurrentSitPivotProperties(parentActor).objPivot.name == "TriggerRightSide")
                        {
                            // Example: sitting on the right side with the partner at -60 degrees
                            // picks CouchRight_LeftSitting; at -30 the default CouchStanding
                            // stays.
                            if (facingAngle < -45)
                            {
                                currentTalkAnimation = PlayerActionAnims.TalkTo_CouchRight_LeftSitting;
                            }
                        }
                        else
                        {
                            // On the left side the threshold mirrors to above 45 degrees.
                            if (facingAngle > 45)
                            {
                                currentTalkAnimation = PlayerActionAnims.TalkTo_CouchLeft_RightSitting;
                            }
                        }
                    }
                }
            }
        }
        //STEP 4.2.1.2: CHECK IF player is laying down
        else if (parentActor_Properties.currentPlayerState == Player_Properties.PlayerStates.LayingDown)
        {
            // States other than SittingDown are matched in order, with no partner lookup.
            currentTalkAnimation = PlayerActionAnims.TalkTo_LayingDown;
        }
        else if (parentActor_Properties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
        {
            currentTalkAnimation = PlayerActionAnims.TalkTo_OnFloor;
        }
        else if (parentActor_Properties.currentPlayerState == Player_Properties.PlayerStates.OnKnees)
        {
            currentTalkAnimation = PlayerActionAnims.TalkTo_OnKnees;
        }

        // The chosen animation is returned only; SetTalkAnimationTrigger stores it on the active
        // action.
        return currentTalkAnimation;
    }

    /// <summary>
    /// Returns the line's explicit talk state when set; otherwise derives a default from story
    /// flags for Wife and Cop, and Neutral for everyone else.
    /// </summary>
    TalkState GetActorEmotionalState(DialogLine currentDialogLine)
    {
        //STEP 4.2.3: Set The CURRENT emotionalState of the actor from the current dialog node index
        TalkState emotionalState = currentDialogLine.actorTalkState;
        // Only lines without a stated mood fall through to the story-based defaults.
        if (emotionalState == TalkState.NULL)
        {
            //STEP NEW: Any unspecified dialog lines is DEFAULT! (neither stressed nor angry)
            emotionalState = TalkState.Neutral;

            // The Player, and any actor other than Wife or Cop, keeps Neutral.
            if (currentDialogLine.parentActor == Manager.Actors.Player)
            {
                //PLAYER REPLY TEXT = NEUTRAL SO USE DEFAULT TO NEUTRAL
            }
            else if (currentDialogLine.parentActor == Manager.Actors.Wife)
            {
                // Stressed while she is scared about the past and does not yet know she is
                // innocent.
                if (manager.storyWife.isScaredAboutPast.state && !manager.storyWife.knowsSheIsInnocent.state)
                {
                    emotionalState = TalkState.Stressed;
                }

                //12/19 01: ADD ASSUMPTION OF STRESSED WIFE!
                if (manager.storyWife.PanicAtAaronDeadStory.isStarted || manager.storyWife.PanicAtAaronHandcuffedStory.isStarted)
                {
                    // Checked after the stressed rule, so a started panic story turns the result
                    // into Angry even when the stressed rule matched.
                    emotionalState = TalkState.Angry;
                }
            }
            else if (currentDialogLine.parentActor == Manager.Actors.Cop)
            {
                //unless COMPASSIONATE or Compmorah showed up!
                emotionalState = TalkState.Angry;
                // Either flag brings the Cop from the default Angry back to Neutral.
                if (manager.storyCop.torturedByAaron.state || manager.storyCop.isCompassionate.state)
                {
                    emotionalState = TalkState.Neutral;
                }
            }
        }

        // Explicit states on the line pass through unchanged, including those for the Phone actor.
        return emotionalState;
    }
}
