/*
 * Runs an in-world phone screen: it builds a clickable preview for each text message on the phone
 * chosen by the parent object's owner, switches between the dial, message list, message display
 * and incoming-call panels, and turns keypad presses into a dashed number.
 * InitializePhoneInteractions must run first, because it resolves the manager, the player
 * components and the parent properties that every other method reads. While this component is the
 * manager's active player phone and the input mode is gamepad, Update handles the back button, the
 * shoulder buttons, the stick and selection-driven scrolling. DialNumber maps the entered number
 * to a dialog, stores it in the parent's phone variables, and AnswerPhoneCall queues a talk action
 * that plays it. Message deletion edits the phone's shared message list, so it persists for that
 * phone.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using RenmeVia;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class Phone_Interactions : MonoBehaviour
{
    /// <summary>
    /// Assigned by InitializePhoneInteractions through a tag lookup. Update reads
    /// manager.phoneManager in its very first condition, so running Update before initialization
    /// throws a NullReferenceException.
    /// </summary>
    Manager manager;

    Player_Interactions playerInteractions;
    Player_Properties playerProperties;
    public List<int> inputNumberList = new List<int>();
    /// <summary>
    /// Holds the preview objects this component created. The next InitializePhoneInteractions
    /// destroys them, and MessageDelete removes the one it deletes.
    /// </summary>
    public List<GameObject> instantiatedMessagesList = new List<GameObject>();
    /// <summary>
    /// Keyed by the Text_Title and Text_Body components of each preview and filled by
    /// CacheFontData. Both dictionaries are emptied at each initialization, before the new previews
    /// are cached.
    /// </summary>
    public Dictionary<TextMeshProUGUI, TMP_FontAsset> originalMessageFonts = new Dictionary<TextMeshProUGUI, TMP_FontAsset>();
    public Dictionary<TextMeshProUGUI, float> originalMessageFontSizes = new Dictionary<TextMeshProUGUI, float>();
    /// <summary>
    /// Source of the phone owner, the phoneVariables (ringing state, audio instance, stored call
    /// dialog) and the pick-up container that decides who takes a call.
    /// </summary>
    public Obj_Properties_Class currentParentObjectProperties;
    /// <summary>
    /// Picked by owner in InitializePhoneInteractions. An owner other than wife or cop leaves
    /// whatever value was already here.
    /// </summary>
    public Phone_Manager.Phone currentPhone;
    /// <summary>
    /// Tab colours. ToggleMenu paints the active tab's image with enabledColor and the other tab's
    /// image with disabledColor.
    /// </summary>
    public Color enabledColor;
    public Color disabledColor;
    public Image buttonDialImage;
    public Image buttonMessagesImage;
    public GameObject menuDial;
    public GameObject menuMessages;
    public GameObject menuMessageDisplay;
    public GameObject menuIncomingCall;
    public TextMeshProUGUI menuMessageDisplaySender;
    public TextMeshProUGUI menuMessageDisplayNumber;
    public TextMeshProUGUI menuMessageDisplayText;
    public TextMeshProUGUI menuMessageDisplayDate;
    public Image buttonStartCall;
    public TextMeshProUGUI inputNumber;
    public TextMeshProUGUI menuIncomingDisplayNumber;
    public Scrollbar textMessageScrollbar;
    public Transform messageListParent;
    public GameObject messagePrefab;
    /// <summary>
    /// Null while no message is open. ToggleMenu(menuMessages) reopens the display panel when this
    /// is set and its ID is not None, so MessageGoBack clears it before toggling.
    /// </summary>
    public Phone_Manager.TextMessage currentOpenMessage;
    public Canvas phoneCanvas;
    public Button keypad5Button;
    public Button messageSenderButton;
    public ScrollRect scrollRect;
    public RectTransform contentPanel;

    /// <summary>
    /// Only ToggleMenu sets this. While it is null, Update skips all gamepad handling, and
    /// GetUISelectable returns null.
    /// </summary>
    GameObject currentMenu;
    /// <summary>
    /// The list button at currentMessageIndex, or null when the index is past the end of
    /// messageListButtons. GetUISelectable returns it for the message list.
    /// </summary>
    Selectable messageListButton;
    List<Selectable> messageListButtons = new List<Selectable>();
    /// <summary>
    /// Each UpdateScroll step adds half of this to the button height. With 15, every step moves 7.5
    /// units more than one button.
    /// </summary>
    public float buttonPadding = 15f;
    /// <summary>
    /// The stick must pass this magnitude on x before a message step counts. With 0.5, a push of
    /// 0.4 is ignored.
    /// </summary>
    public float analogStickMessageSensitivity = .5f;
    /// <summary>
    /// The stick must pass this magnitude on y before a scroll event is sent. Below it the message
    /// text does not scroll.
    /// </summary>
    public float analogStickScrollSensitivity = .3f;
    /// <summary>
    /// Multiplies the stick's y value into the scroll delta. With 5, a y of 0.6 sends a scroll of
    /// 3.
    /// </summary>
    public float messageScrollSpeed = 5f;

    /// <summary>
    /// Gives edge detection on the x axis. A held stick steps through exactly one message until it
    /// returns inside the sensitivity band.
    /// </summary>
    bool messageAxisInUse;
    int currentMessageIndex;
    /// <summary>
    /// Last selection seen by Update, used to recompute the cursor position only when the selection
    /// changes.
    /// </summary>
    GameObject lastSelectedGameObject;

    /// <summary>
    /// Snapshot of the four display fields' fonts and sizes, taken in Awake before any text is
    /// assigned.
    /// </summary>
    Dictionary<TextMeshProUGUI, TMP_FontAsset> originalFonts = new Dictionary<TextMeshProUGUI, TMP_FontAsset>();
    Dictionary<TextMeshProUGUI, float> originalFontSizes = new Dictionary<TextMeshProUGUI, float>();
    
    TextMeshProUGUI[] textFields;

    /// <summary>
    /// Set by StartPressedTimer and cleared by every PressButton call. Together with pressedTimer
    /// it implements press-and-hold to clear the whole number.
    /// </summary>
    public bool startTimer;
    public float pressedTimer;

    void Awake()
    {
        // Builds the array and the snapshots from serialized references. Dictionary.Add throws if
        // two of these fields point at the same component.
        textFields = new TextMeshProUGUI[]
        {
            menuMessageDisplaySender,
            menuMessageDisplayNumber,
            menuMessageDisplayText,
            menuMessageDisplayDate
        };
        originalFonts.Add(menuMessageDisplaySender, menuMessageDisplaySender.font);
        originalFonts.Add(menuMessageDisplayNumber, menuMessageDisplayNumber.font);
        originalFonts.Add(menuMessageDisplayText, menuMessageDisplayText.font);
        originalFonts.Add(menuMessageDisplayDate, menuMessageDisplayDate.font);

        originalFontSizes.Add(menuMessageDisplaySender, menuMessageDisplaySender.fontSize);
        originalFontSizes.Add(menuMessageDisplayNumber, menuMessageDisplayNumber.fontSize);
        originalFontSizes.Add(menuMessageDisplayText, menuMessageDisplayText.fontSize);
        originalFontSizes.Add(menuMessageDisplayDate, menuMessageDisplayDate.fontSize);
    }

    public void InitializePhoneInteractions()
    {
        // The lookups need an object tagged PlayerInputReader and one named ACTOR_PLAYER in the
        // scene. If either is missing, the GetComponent calls fail.
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        playerInteractions = GameObject.Find("ACTOR_PLAYER").GetComponent<Player_Interactions>();
        playerProperties = GameObject.Find("ACTOR_PLAYER").GetComponent<Player_Properties>();
        // This object must be a direct child of the phone object that carries
        // Obj_Properties_Class.
        currentParentObjectProperties = transform.parent.GetComponent<Obj_Properties_Class>();

        //clear off any stored messages
        if (originalMessageFonts != null && originalMessageFonts.Count > 0)
        {
            originalMessageFonts.Clear();
        }
        if (originalMessageFontSizes != null && originalMessageFontSizes.Count > 0)
        {
            originalMessageFontSizes.Clear();
        }
        // Destroy is deferred to the end of the frame. The old previews therefore stay children of
        // messageListParent until then, but the list itself is emptied right away.
        if (instantiatedMessagesList != null && instantiatedMessagesList.Count > 0)
        {
            foreach (GameObject go in instantiatedMessagesList)
            {
                Destroy(go);
            }
        }
        instantiatedMessagesList.Clear();

        // Only the wife and cop owners are matched. The chosen phone comes from the shared phone
        // manager, so its message list is the same one other code sees.
        if (currentParentObjectProperties.phoneVariables.owner == Manager.Actors.Wife)
        {
            currentPhone = manager.phoneManager.wifePhone;
        }
        else if (currentParentObjectProperties.phoneVariables.owner == Manager.Actors.Cop)
        {
            currentPhone = manager.phoneManager.copPhone;
        }

        phoneCanvas = GetComponent<Canvas>();
        // Canvas events and the cursor centring in Update both use the secondary camera, so the
        // two stay in step.
        phoneCanvas.worldCamera = manager.cameraController.secondaryCam;

        //instantiate the message prefabs into the message list
        //and assign them onClick events
        messageListButtons.Clear();
        // One preview and one list button are created per message, in list order. Index i of
        // messageListButtons therefore matches index i of the message list until a deletion
        // happens.
        foreach (Phone_Manager.TextMessage textMessage in currentPhone.textMessageList)
        {
            GameObject phoneTextMessagePreviewObject = Instantiate(messagePrefab);
            // The object name holds the enum name of the message ID. The click handler parses that
            // name back, so renaming the object makes Enum.Parse throw an ArgumentException.
            phoneTextMessagePreviewObject.name = textMessage.messageID.ToString();
            CacheFontData(phoneTextMessagePreviewObject);
            SetPhoneMessagePreviewContents(phoneTextMessagePreviewObject, textMessage);
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the new parent.
            phoneTextMessagePreviewObject.transform.SetParent(messageListParent, false);
            instantiatedMessagesList.Add(phoneTextMessagePreviewObject);

            Button newButton = phoneTextMessagePreviewObject.GetComponent<Button>();
            messageListButtons.Add(newButton);
            newButton.onClick.AddListener(
                () =>
                {
                    // The variable is declared inside the loop body, so each lambda captures its
                    // own preview, and each button opens its own message.
                    MessageOpen((TextLineID)System.Enum.Parse(typeof(TextLineID), phoneTextMessagePreviewObject.name));
                });
        }

        // Starts the list selection at the first message. If the phone has no messages, the
        // selectable becomes null.
        SetCurrentSelectableMessage(0);

        RenmeVia.UIHelpers.CreateExplicitLinearNavigation(messageListButtons, false);


        // Resets the panels after the list is rebuilt, so the phone always opens on the dial
        // screen.
        SetInitialState();
    }

    public void CacheFontData(GameObject phoneTextMessagePreviewObject)
    {
        // Only direct children named Text_Title or Text_Body are recorded. Caching the same
        // component twice would make Add throw, which the clearing step in
        // InitializePhoneInteractions prevents.
        foreach (Transform transform in phoneTextMessagePreviewObject.transform)
        {
            if (transform.name == "Text_Title")
            {
                TextMeshProUGUI tmPro = transform.GetComponent<TextMeshProUGUI>();
                originalMessageFonts.Add(tmPro, tmPro.font);
                originalMessageFontSizes.Add(tmPro, tmPro.fontSize);
            }
            else if (transform.name == "Text_Body")
            {
                TextMeshProUGUI tmPro = transform.GetComponent<TextMeshProUGUI>();
                originalMessageFonts.Add(tmPro, tmPro.font);
                originalMessageFontSizes.Add(tmPro, tmPro.fontSize);
            }
        }
    }

    public void SetPhoneMessagePreviewContents(GameObject phoneTextMessagePreviewObject, Phone_Manager.TextMessage textMessage)
    {
        foreach (Transform transform in phoneTextMessagePreviewObject.transform)
        {
            // GetComponent runs on every child, but the result is only used for the two named
            // children, which must carry a TextMeshProUGUI.
            TextMeshProUGUI tmPro = transform.GetComponent<TextMeshProUGUI>();
            if (transform.name == "Text_Title")
            {
                // The title is the localized contactFrom line, then ": ", then the sender's
                // localized display name.
                tmPro.text = ToolsDialog.GetTextLineFromID(TextLineID.contactFrom).GetActiveLanguageLineFromGamePrefs()+ ": " + ToolsDialog.GetTextLineFromID(textMessage.sender.displayPhoneName).GetActiveLanguageLineFromGamePrefs();
            }
            else if (transform.name == "Text_Body")
            {
                // The body shows the full localized message text. How much of it is visible
                // depends on the prefab.
                tmPro.text = ToolsDialog.GetTextLineFromID(textMessage.message).GetActiveLanguageLineFromGamePrefs();
            }
        }
    }
    public void SetInitialState()
    {
        // Opens the dial menu, hides the incoming-call panel, clears the open message and the
        // typed number, then asks the parent object to refresh its canvas state.
        ToggleMenu(menuDial);
        menuIncomingCall.SetActive(false);
        currentOpenMessage = null;
        inputNumber.text = "";
        currentParentObjectProperties.RefreshPhoneCanvasState();
    }

    public void Update()
    {
        // Can only interact with the phone if we're using the gamepad and
        // the phone menu is a gamepad selectable menu
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad &&
            currentMenu != null && 
            manager.phoneManager.activePlayerPhone == this)
        {
            // When the player is no longer holding this phone, it closes the contact list, which
            // also clears activePlayerPhone so this block stops running. It then returns to
            // pointer mode and clears the selection.
            if (!IsPhoneBeingHeld())
            {
                DisplayPhoneContactList(false);
                manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.Pointer);
                EventSystem.current.SetSelectedGameObject(null);
                return;
            }

            if (manager.inputManager.inputBackButton.triggerDown)
            {
                // Both tests are needed. ToggleMenu(menuMessages) can reactivate the display panel
                // while currentMenu stays menuMessages, and Back must still leave the message in
                // that case.
                if (currentMenu == menuMessageDisplay || menuMessageDisplay.activeInHierarchy)
                {
                    MessageGoBack();
                }
                else
                {   
                    // Back on any other panel puts the gamepad in pointer mode and stops the
                    // player's current actions.
                    manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.Pointer);
                    manager.actorPlayerInteractions.StopAllActions();
                }
            }

            if (currentMenu == menuMessageDisplay || menuMessageDisplay.activeInHierarchy)
            {
                // Left steps to the previous message and right to the next, once per push. With
                // 0.5, an x of -0.8 opens the previous message once, holding it does nothing more,
                // and falling to 0.3 re-arms the axis.
                if (Mathf.Abs(manager.inputManager.moveVector.x) > analogStickMessageSensitivity)
                {
                    if (!messageAxisInUse)
                    {
                        MessageGoTo(manager.inputManager.moveVector.x < 0 ? "Previous" : "Next");
                        manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.CursorPhoneTap);
                    }
                    messageAxisInUse = true;
                }
                else
                {
                    messageAxisInUse = false;
                }
                // Vertical stick input scrolls the open message text through a synthetic scroll
                // event sent to the text object.
                if (Mathf.Abs(manager.inputManager.moveVector.y) > analogStickScrollSensitivity)
                {
                    Vector2 scrollValue = Vector2.zero;
                    scrollValue.y = manager.inputManager.moveVector.y * messageScrollSpeed;
                    manager.inputManager.SendScrollEvent(scrollValue, menuMessageDisplayText.gameObject);
                }
            }
            else if (currentMenu == menuMessages)
            {
                // In the message list, the content panel is nudged so the selected button stays
                // inside the viewport.
                UpdateScroll();
            }
            // Either shoulder toggles the tab. From the dial it goes to messages, and from the
            // list or an open message it goes to the dial.
            if (manager.inputManager.inputShoulderLeft.triggerDown || manager.inputManager.inputShoulderRight.triggerDown)
            {
                if (currentMenu == menuDial)
                {
                    manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.CursorPhoneTap);
                    ToggleMenu(menuMessages);
                }
                else if (currentMenu == menuMessages || currentMenu == menuMessageDisplay)
                {
                    manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.CursorPhoneTap);
                    ToggleMenu(menuDial);
                }
            }

            // Cursor syncing is skipped while the main menu is showing.
            if (!manager.guiMainMenu.IsShowing())
            {
                // If the selected game object changed, we need to update the cursor position
                GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
                if (selectedObject != null && 
                    manager.inputManager.gamePadMode == Input_Manager.GamePadMode.UI)
                {
                    // The gamepad cursor is moved to the screen-space centre of the newly selected
                    // element, computed with the secondary camera.
                    if (lastSelectedGameObject != selectedObject)
                    {
                        RectTransform selectedTransform = selectedObject.GetComponent<RectTransform>();
                        manager.inputManager.cursorPosition = Utilities.GetRectTransformCenterScreenPoint(selectedTransform, manager.cameraController.secondaryCam);
                    }

                    lastSelectedGameObject = selectedObject;
                }
                else
                {
                    // Clearing this means the next selection always recomputes the cursor, even if
                    // it is the same object as before.
                    lastSelectedGameObject = null;
                }
            }
        }

        // The hold timer runs outside the gamepad block, so it also works with pointer input.
        // After 0.5 seconds PressButton("Delete") empties the number and resets both timer fields,
        // so it fires once per hold.
        if (startTimer)
        {
            pressedTimer += Time.deltaTime;
            if(pressedTimer > 0.5f)
            {
                PressButton("Delete");
            }
        }
        if(currentOpenMessage != null)
        {
            // For these two message IDs only, scrolling the message's scrollbar to a value of 0.1
            // or less grants the knowledge. The state check makes this happen once.
            if(currentOpenMessage.messageID == TextLineID.carla00 || currentOpenMessage.messageID == TextLineID.carla03)
            {
                if (manager.storyPlayer.knowsAboutCancer.state == false)
                {
                    if (textMessageScrollbar.value <= 0.1f)
                    {
                        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.knowsAboutCancer);
                    }
                }
            }
        }
    }

    private void SetCurrentSelectableMessage(int messageIndex)
    {
        // An out-of-range index, such as 0 on an empty list, gives a null selectable instead of
        // throwing.
        currentMessageIndex = messageIndex;
        messageListButton = messageListButtons.Count > currentMessageIndex ?
            messageListButtons[currentMessageIndex] : null;
    }


    public Selectable GetUISelectable()
    {
        // Returns the element gamepad selection should land on: keypad 5 for the dial, the tracked
        // list button for messages, and the sender button for an open message. The incoming-call
        // panel gets null.
        if (currentMenu == menuDial)
        {
            return keypad5Button;
        }
        else if (currentMenu == menuMessages)
        {
            return messageListButton;
        }
        else if (currentMenu == menuMessageDisplay)
        {
            return messageSenderButton;
        }
        else
        {
            return null;
        }
    }

    private bool IsPhoneBeingHeld()
    {
        // The phone counts as held only when the player's current idle object carries the same
        // Obj_Properties_Class as this phone's parent.
        return playerInteractions.currentPlayerIdleObject != null &&
            playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>() == currentParentObjectProperties;
    }

    // Move the content panel in the opposite direction of the new selection
    // This is accomplished by reading the position of the current selected 
    // button in relative 
    void UpdateScroll()
    {
        // Acts only when something is selected and it is a direct child of the content panel, so
        // selections elsewhere never move the list.
        GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
        if (selectedObject == null)
        {
            return;
        }
        if (selectedObject.transform.parent != contentPanel.transform)
        {
            return;
        }

        RectTransform rectTransform = selectedObject.GetComponent<RectTransform>();
        // The button's position is taken in the scroll rect's local space and compared against
        // half the scroll rect's height on each side.
        Vector2 pos = (Vector2)scrollRect.transform.InverseTransformPoint(rectTransform.position);

        float rectHeight = rectTransform.rect.height;
        float viewportHeight = scrollRect.GetComponent<RectTransform>().rect.height * 0.5f;

        float paddingHeight = buttonPadding * 0.5f;

        // Example: a viewport of 400 gives a limit of 200. A button 80 high with 15 padding at y
        // 230 moves the content down by 87.5. The correction repeats every frame until the button
        // is back inside the limits.
        if (pos.y > viewportHeight)
        {
            contentPanel.localPosition = new Vector2(contentPanel.localPosition.x,
                contentPanel.localPosition.y - rectHeight - paddingHeight);
        }

        // This is the mirror case. A button below the lower limit moves the content up by one
        // button height plus half the padding.
        if (pos.y < -viewportHeight)
        {
            contentPanel.localPosition = new Vector2(contentPanel.localPosition.x,
                contentPanel.localPosition.y + rectHeight + paddingHeight);
        }
    }

    public void DisplayPhoneContactList(bool state)
    {
        //we want to show the phone is open and display the player's contact list to dial

        if (state)
        {
            // The contact list is shown only when the player has at least one contact. The phone's
            // transform is recorded so the dialog display knows which phone opened it.
            if (manager.storyPlayer.contactList.Count > 0)
            {
                manager.storyPlayer.displayContactListPhone = currentParentObjectProperties.transform;
                manager.dialogDisplay.DisplayPhoneContactList(manager.storyPlayer.contactList);
            }
        }

        //we want to revert back to the normal dialog box.
        else
        {
            // The list is ended only if a phone had opened it, so calling this with false
            // repeatedly is harmless.
            if (manager.storyPlayer.displayContactListPhone != null)
            {
                manager.storyPlayer.displayContactListPhone = null;
                manager.dialogDisplay.EndDisplayContactList();
            }
        }

        if (state)
        {
            // The phone becomes active even when no contact list was shown. That is what enables
            // the gamepad handling in Update.
            manager.phoneManager.activePlayerPhone = this;
            // Set the gamepad mode to UI and select the relevant object
            manager.inputManager.SetGamePadMode(Input_Manager.GamePadMode.UI);
            Selectable selectedObject = GetUISelectable();
            // Selects the element for the current menu. A null selectable clears the selection.
            EventSystem.current.SetSelectedGameObject(selectedObject != null ? selectedObject.gameObject : null);
        }
        else
        {
            manager.phoneManager.activePlayerPhone = null;
        }
    }

    public void ToggleMenu(GameObject selectedMenu)
    {
        currentMenu = selectedMenu;
        if (selectedMenu == menuDial)
        {
            menuDial.SetActive(true);
            buttonDialImage.color = enabledColor;

            menuMessages.SetActive(false);
            buttonMessagesImage.color = disabledColor;

            menuMessageDisplay.SetActive(false);

            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PHONE: ToggleMenu(menuDial)");
        }
        else if (selectedMenu == menuMessages)
        {
            // With a message still open, only the display panel is turned on. menuMessages is
            // neither activated nor hidden, and currentMenu stays menuMessages.
            if (currentOpenMessage != null && currentOpenMessage.messageID != TextLineID.None)
            {
                menuMessageDisplay.SetActive(true);
            }
            else
            {
                menuMessages.SetActive(true);
                menuMessageDisplay.SetActive(false);
                currentOpenMessage = null;
            }
            buttonMessagesImage.color = enabledColor;
            menuDial.SetActive(false);
            buttonDialImage.color = disabledColor;

            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PHONE: ToggleMenu(menuMessages)");
        }
        else if (selectedMenu == menuMessageDisplay)
        {
            menuMessages.SetActive(false);
            menuMessageDisplay.SetActive(true);
        }
        else if (menuIncomingCall)
        {
            menuIncomingCall.SetActive(true);
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PHONE: ToggleMenu(menuIncomingCall)");
        }

        // Selection is refreshed only in gamepad UI mode. It is cleared first so the target is
        // selected afresh even when it did not change.
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad &&
            manager.inputManager.gamePadMode == Input_Manager.GamePadMode.UI)
        {
            Selectable selectedObject = GetUISelectable();
            EventSystem.current.SetSelectedGameObject(null);
            if (selectedObject != null)
            {
                EventSystem.current.SetSelectedGameObject(selectedObject.gameObject);
            }
        }

    }

    public void MessageOpen(TextLineID selectedMessageTitle)
    {
        // Searches by ID and tracks the found index for list navigation. If nothing matches,
        // currentOpenMessage keeps its previous value.
        foreach (Phone_Manager.TextMessage tm in currentPhone.textMessageList)
        {
            if (tm.messageID == selectedMessageTitle)
            {
                currentOpenMessage = tm;
                SetCurrentSelectableMessage(currentPhone.textMessageList.IndexOf(tm));
                break;
            }
        }

        // Opening any message from this sender grants the matching knowledge once.
        if(currentOpenMessage.sender.contactID == TextLineID.contactCopWife)
        {
            if(manager.storyPlayer.knowsAboutCarla.state == false)
            {
                manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.knowsAboutCarla);
            }
        }

        UpdateCurrentOpenMessageDisplay();
        // The message is marked read on the shared message object, so the flag stays with the
        // phone's list.
        currentOpenMessage.isRead = true;
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PHONE: ToggleMenu(menuMessageDisplay): " + selectedMessageTitle);
        ToggleMenu(menuMessageDisplay);
    }
    public void UpdateCurrentOpenMessageDisplay()
    {
        // Fills the display from the open message: a "From: " line with the localized sender name,
        // the raw number, and the localized body and date.
        menuMessageDisplaySender.text = "From: " + ToolsDialog.GetTextLineFromID(currentOpenMessage.sender.displayPhoneName).GetActiveLanguageLineFromGamePrefs();
        menuMessageDisplayNumber.text = currentOpenMessage.sender.phoneNumber;
        menuMessageDisplayText.text = ToolsDialog.GetTextLineFromID(currentOpenMessage.message).GetActiveLanguageLineFromGamePrefs();
        menuMessageDisplayDate.text = ToolsDialog.GetTextLineFromID(currentOpenMessage.date).GetActiveLanguageLineFromGamePrefs();
    }

    public void MessageInputDialNumber()
    {
        // Numbers equal to "Unknown" are not copied. Otherwise the number is placed in the dial
        // field and the dial tab opens, but no call is placed.
        if (currentOpenMessage.sender.phoneNumber != "Unknown")
        {
            inputNumber.text = currentOpenMessage.sender.phoneNumber;
            ToggleMenu(menuDial);
        }
    }
    public void MessageDelete()
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PHONE: MessageDelete(" + currentOpenMessage.messageID + ")");
        // The break right after Remove matters. Continuing a foreach over a list that was just
        // changed throws an InvalidOperationException.
        foreach (Phone_Manager.TextMessage tm in currentPhone.textMessageList)
        {
            if (tm.messageID == currentOpenMessage.messageID)
            {
                currentPhone.textMessageList.Remove(currentOpenMessage);
                break;
            }
        }

        // Matches the preview by object name, which holds the message ID's enum name.
        foreach (Transform child in messageListParent.transform)
        {
            if (child.name == currentOpenMessage.messageID.ToString())
            {
                child.gameObject.GetComponent<Button>().onClick.RemoveListener(() =>
                {
                    MessageOpen(currentOpenMessage.messageID);
                });
                instantiatedMessagesList.Remove(child.gameObject);
                // Removing the button before rebuilding navigation keeps the deleted preview out
                // of the explicit navigation, even though Destroy only takes effect at the end of
                // the frame.
                messageListButtons.Remove(child.gameObject.GetComponent<Button>());
                Destroy(child.gameObject);
            }
        }
        RenmeVia.UIHelpers.CreateExplicitLinearNavigation(messageListButtons, false);
        // Selection returns to the first message, then the view goes back to the list with no
        // message open.
        SetCurrentSelectableMessage(0);
        MessageGoBack();
    }
    public void MessageGoBack()
    {
        currentOpenMessage = null;
        ToggleMenu(menuMessages);
    }
    public void MessageGoTo(string selectedAction)
    {
        // If the open message is not in the list, the index stays 0 and the steps are taken from
        // the first message.
        int tmIndex = 0;
        foreach (Phone_Manager.TextMessage tm in currentPhone.textMessageList)
        {
            if (tm.messageID == currentOpenMessage.messageID)
            {
                tmIndex = currentPhone.textMessageList.IndexOf(tm);
                break;
            }
        }

        if (selectedAction == "Next")
        {
            // Steps stop at the ends. Example: with three messages and index 2, "Next" does
            // nothing, while "Previous" opens index 1. Any string other than these two is ignored.
            if (tmIndex < currentPhone.textMessageList.Count - 1)
            {
                MessageOpen(currentPhone.textMessageList[tmIndex + 1].messageID);
                SetCurrentSelectableMessage(tmIndex + 1);
            }
        }
        else if (selectedAction == "Previous")
        {
            if (tmIndex > 0)
            {
                MessageOpen(currentPhone.textMessageList[tmIndex - 1].messageID);
                SetCurrentSelectableMessage(tmIndex - 1);
            }
        }
    }
    public void StartPressedTimer()
    {
        // Only arms the timer. Update then counts up while this stays true.
        startTimer = true;
    }
    public void PressButton(string selectedButton)
    {
        string currentNumber = inputNumber.text;
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PHONE: PressButton(" + selectedButton + ")");
        if (selectedButton == "Clear")
        {
            // Clear removes one character. At length 5 or 9 the last character follows a dash, so
            // the dash goes too. Example: "555-1" becomes "555".
            if (currentNumber.Length > 0)
            {
                if (currentNumber.Length == 5 || currentNumber.Length == 9)
                {
                    currentNumber = currentNumber.Substring(0, currentNumber.Length - 1);
                }
                currentNumber = currentNumber.Substring(0, currentNumber.Length - 1);
            }
        }
        else if (selectedButton == "Delete")
        {
            // Delete empties the whole number. This is also what the hold timer triggers.
            currentNumber = "";
        }
        else
        {
            // Before the 4th and 8th characters a dash is inserted, so typed digits build
            // "555-123-4567". The length limit of 12 stops input after that form.
            if(currentNumber.Length == 3 || currentNumber.Length == 7)
            {
                currentNumber += "-";
            }
            if (currentNumber.Length < 12)
            {
                currentNumber += selectedButton;
            }
        }
        inputNumber.text = currentNumber;
        // Every press stops and resets the hold timer.
        startTimer = false;
        pressedTimer = 0f;
    }
    public void DialNumber()
    {
        // An empty field only logs a message, so no dialog is stored and no call starts.
        if (string.IsNullOrEmpty(inputNumber.text))
        {
            Debug.Log("No number dialed");
            return;
        }
        TextLineID contactID = TextLineID.None;
        actorDialog phoneCallDialog = null;
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PHONE: DialNumber(" + inputNumber.text + ")");
        //call a special '911' number for anybody with the services
        //911
        if (inputNumber.text == "000" ||
            inputNumber.text == "100" ||
            inputNumber.text == "101" ||
            inputNumber.text == "102" ||
            inputNumber.text == "103" ||
            inputNumber.text == "106" ||
            inputNumber.text == "108" ||
            inputNumber.text == "110" ||
            inputNumber.text == "111" ||
            inputNumber.text == "112" ||
            inputNumber.text == "115" ||
            inputNumber.text == "119" ||
            inputNumber.text == "122" ||
            inputNumber.text == "133" ||
            inputNumber.text == "150" ||
            inputNumber.text == "171" ||
            inputNumber.text == "190" ||
            inputNumber.text == "150" ||
            inputNumber.text == "999")
        {
            // Each listed short code is replaced with "911" before the contact search, so all of
            // them reach whichever contact carries that number.
            inputNumber.text = "911";
        }
        //search if the number is in the list of contacts
        foreach (Phone_Manager.Contact contact in manager.phoneManager.currentContactList)
        {
            // A matching number sets the contact ID. A contact the player did not have is added
            // and the game is saved, except the contactCopWife contact, which is held back until
            // its knowledge flag is true.
            if (inputNumber.text == contact.phoneNumber)
            {
                contactID = contact.contactID;
                if (!manager.storyPlayer.contactList.Contains(contact))
                {
                    // Carla's phone number is obscured until the player knows their wife is having an affair
                    if (contact.contactID != TextLineID.contactCopWife ||
                        manager.storyPlayer.knowsAboutCarla.state == true)
                    {
                        Debug.Log("ADDED NEW CONTACT: " + contact.displayPhoneName);
                        manager.storyPlayer.contactList.Add(contact);
                        manager.worldInteractions.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);
                    }
                }
            }
        }
        // This is for when the player calls a valid Indigo number which should not ring back
        // Any behavior that the player will see when calling one of these numbers is contained within
        // the invalid number dialog, not the general 'This is temporarily unavailable'
        bool isValidIndiIgoNumber = false;
        switch (contactID)
        {
            case TextLineID.contactPlayer:
                phoneCallDialog = manager.dialogManager.genericVoiceMail;
                break;
            case TextLineID.contactCopFriend:
                phoneCallDialog = manager.dialogManager.policeStationUnavailable;
                break;
            case TextLineID.contactEmergency:
                // The emergency contact gets the valid dialog once any one of the three story
                // flags is true. Otherwise it gets the start dialog.
                if (manager.storyPlayer.knowsAboutRestart.state ||
                    manager.storyPlayer.knowsAboutCop.state ||
                    manager.storyWife.sarahIsDead.state)
                {
                    phoneCallDialog = manager.dialogManager.call911Valid;
                }
                else
                {
                    phoneCallDialog = manager.dialogManager.call911Start;
                }
                break;
            case TextLineID.contactCopWife:
                // The checks run in order of priority: the won't-talk flag, then a call made from
                // the cop's phone, then the unavailable flag, and only then the normal start
                // dialog.
                if(manager.storyCop.carlaWontTalkWithPlayer.state == true)
                {
                    phoneCallDialog = manager.dialogManager.startDialogCopWife_carlaWontTalkWithPlayer;
                }
                else if(currentPhone == manager.phoneManager.copPhone)
                {
                    phoneCallDialog = manager.dialogManager.carlaIsUnavailable_HarrisPhone;
                }
                else if (manager.storyCop.carlaIsUnavailable.state == true)
                {
                    phoneCallDialog = manager.dialogManager.carlaIsUnavailable_WifePhone;
                }
                else
                {
                    phoneCallDialog = manager.dialogManager.startDialogCopWife;
                }
                break;
            default:
                // Strip out all non-digit characters and determine if the
                // user has entered a 10-digit phone number. If that is the case, 
                // then flag this as a valid indIIgo number and don't ring back
                string digitsInString = inputNumber.text;
                // Dashes are stripped before testing, so a full keypad entry like "555-123-4567"
                // counts as ten digits. Unmatched numbers still get the generic invalid-number
                // dialog.
                digitsInString = digitsInString.Replace("-", string.Empty);

                if (digitsInString.All(char.IsDigit) && digitsInString.Length == 10)
                {
                    isValidIndiIgoNumber = true;
                }
                
                phoneCallDialog = manager.dialogManager.callInvalidNumber;
                break;
        }
        if (isValidIndiIgoNumber)
        {
            // The comparison uses the dashed text as typed. A matching entry swaps in its own
            // dialog, and any other ten-digit number keeps the generic invalid-number dialog.
            switch (inputNumber.text)
            {
                case "319-555-0915":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_NathanGary;
                    break;
                case "421-555-0189":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_SteveGreen;
                    break;
                case "415-555-9164":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_KelseyHansen;
                    break;
                case "662-555-0127":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_CJ;
                    break;
                case "307-555-6969":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_StevenLerner;
                    break;
                case "415-555-2228":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_JonMcElroy;
                    break;
                case "135-555-0103":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_AddisonDeBolt;
                    break;
                case "215-555-9467":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_DanaHall;
                    break;
                case "415-555-6600":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_RonCarmel;
                    break;
                case "875-555-1185":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_LunaAntonio;
                    break;
                case "415-555-9318":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_MyleneFortier;
                    break;
                case "213-555-2889":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_NealeHemrajani;
                    break;
                case "650-555-6160":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_Nascone;
                    break;
                case "907-555-2221":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_OrsiSpanyol;
                    break;
                case "661-555-2965":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_KennedyDelToro;
                    break;
                case "805-555-7424":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_RichardCambier;
                    break;
                case "244-555-1974":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_PabloForsolloza;
                    break;
                case "211-555-2111":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_DaveyWreden;
                    break;
                case "732-555-1110":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_MatthewKean;
                    break;
                case "039-555-0110":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_AgostinoSimonetta;
                    break;
                case "818-555-1530":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_StephenBell;
                    break;
                case "333-555-9999":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_SunderRaj;
                    break;
                case "333-555-1983":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_KellyWallick;
                    break;
                case "412-555-0312":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_MarcStraight;
                    break;
                case "450-555-4885":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_ClioThisdele;
                    break;
                case "559-555-1278":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_DavidWatts;
                    break;
                case "256-555-1017":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_MichaelFelker;
                    break;
                case "107-555-2021":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_MariaArlete;
                    break;
                case "216-555-2921":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_JasonGriffith;
                    break;
                case "440-555-1014":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_MaxKaufmann;
                    break;
                case "707-555-0422":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_JeffLegaspi;
                    break;
                case "805-555-1018":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_AshleyLambert;
                    break;
                case "425-555-0905":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_MiguelVicente;
                    break;
                case "242-555-0182":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_KaiDeVilliers;
                    break;
                case "001-555-0100":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_SeanGoncalves;
                    break;
                case "510-555-6369":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_ChrisCharla;
                    break;
                case "423-555-2012":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_LucasPope;
                    break;
                case "330-555-1600":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_DiogoVasconcelos;
                    break;
                case "272-555-1002":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_FredericoSousa;
                    break;
                case "604-555-0426":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_BrianBarbosa;
                    break;
                case "364-555-0101":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_CoreyJones;
                    break;
                case "310-555-3114":
                    phoneCallDialog = manager.dialogManager.callInvalidNumber_SidGanji;
                    break;
                default:
                    break;
            }
        }

        // The field is cleared and the dialog stored on the parent's phone variables before
        // AnswerPhoneCall, which reads it from there.
        inputNumber.text = "";
        currentParentObjectProperties.phoneVariables.phoneCallDialog = phoneCallDialog;
        AnswerPhoneCall();
    }
    public void StopPhoneRing()
    {
        // Only a ringing phone is touched, so calling this on a silent phone does nothing.
        if(currentParentObjectProperties.phoneVariables.isRinging)
        {
            // Full stop on the audio event instead of letting it auto-timeout
            ToolsAudio.StopAudioEvent(currentParentObjectProperties.phoneVariables.audioInstance, true);

            // Play the "phone off sfx" through its instance so that the audio file can only play one at a time
            currentParentObjectProperties.phoneVariables.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(currentParentObjectProperties.phoneVariables.audioObjectEventPath, TrackID.InventoryHighlight, currentParentObjectProperties.phoneVariables.audioInstance.parentGameObject);

            // Turn off the phone state and clear data
            currentParentObjectProperties.phoneVariables.isRinging = false;
            // Clears the caller number and hides the incoming-call panel along with the ringing
            // flag.
            menuIncomingDisplayNumber.text = "";
            menuIncomingCall.SetActive(false);

            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PHONE: StopPhoneRing()");
        }
    }
    public void AnswerPhoneCall()
    {
        // The actor who takes the call is whatever holds the phone. That container must carry both
        // Player_Interactions and Player_Properties.
        Transform actorTransform = currentParentObjectProperties.pickUpProperties.objParentContainer;
        Player_Interactions actorInteractions = actorTransform.GetComponent<Player_Interactions>();
        Player_Properties actorProperties = actorTransform.GetComponent<Player_Properties>();
        actorDialog phoneCallDialog = currentParentObjectProperties.phoneVariables.phoneCallDialog;

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "PHONE: AnswerPhoneCall(" + actorTransform.name + ")");

        // Ringing is stopped first. Its off sound is then replaced by the on sound through the
        // same audio instance field.
        StopPhoneRing();

        //play the phone on sfx
        currentParentObjectProperties.phoneVariables.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(currentParentObjectProperties.phoneVariables.audioObjectEventPath, TrackID.InventoryHighlight, currentParentObjectProperties.phoneVariables.audioInstance.parentGameObject);
        
        //tell the player interactions who has them on the phone
        actorInteractions.activePhonecallPhone = currentParentObjectProperties.transform;

        //and stop the player if they're currently interacting with something else, it will override idle actions, but not active location or active obj actions
        if(actorTransform == manager.actorPlayer)
        {
            // The player's current actions are stopped only when the holder is the player object.
            playerInteractions.StopAllActions();
        }

        //in the v3 we don't need to run a talk to action because the dialog is automatically generated and we don't need cop/wife to 'run to' the player
        //and then initiate a new action

        ToolsActions.AddAction(actorProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, phoneCallDialog);
    }

}
