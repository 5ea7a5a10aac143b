/*
 * Drives the inventory overlay: a player slot panel that slides out from the top, and a bottom
 * panel for the wife's or cop's items while an actor is searched. It also handles mouse, gamepad,
 * drag and selection input for both panels. Each frame UpdateInventoryManager reads input,
 * RefreshInventoryCanvasDisplay decides whether the overlay may be shown, and
 * AutomaticInventoryStateDisplay opens or closes it depending on whether input is over the
 * inventory area. PlayerInventoryStateTransitionManager then watches the animated panel position
 * to finish each transition. InitializeInventoryManager must run before any other member, because
 * every method goes through the stored manager and the slot lists it fills.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using System.Collections.Generic;
using RenmeVia;

public class Inventory_Manager : MonoBehaviour
{
    /// <summary>
    /// Set once in InitializeInventoryManager; nearly every method reaches the camera, input,
    /// navigation and audio systems through it, so calls made before initialization fail.
    /// </summary>
    private Manager manager;

    public Canvas inventoryCanvas;
    public Animator inventoryPlayerAnimator;
    /// <summary>
    /// Its anchoredPosition.y is driven by the inventory animator and is read as the open/close
    /// progress of the top panel; its local space also defines the top panel hit test.
    /// </summary>
    public RectTransform inventoryButtonPlayerRectTransform;
    /// <summary>
    /// Bottom (NPC) panel rect: moved to y 200 when the search panel opens and to 0 when it closes,
    /// and used for the bottom panel hit test.
    /// </summary>
    public RectTransform inventoryButtonNPCRectTransform;
    public Image inventoryPlayerArrow;

    public Camera cameraInventory;

    public Transform UI_Top;
    public Transform UI_Bottom;

    private PostProcessingBehaviour inventoryPostProcessing;

    /// <summary>
    /// Recomputed every UpdateInventoryManager call; true opens the inventory through
    /// AutomaticInventoryStateDisplay and false closes it.
    /// </summary>
    public bool inputOverInventoryArea = false;

    /// <summary>
    /// Static and shared with the pointer events code; set to Inventory here when the pointer is
    /// over a panel, and reset to None when the inventory is force-closed or hidden.
    /// </summary>
    public static PointerEventsController.CanvasType currentCanvasType = PointerEventsController.CanvasType.None;
    public static PointerEventsController.CanvasTypeDetail currentCanvasTypeDetail = PointerEventsController.CanvasTypeDetail.None;

    public GameObject tutorialText02a;
    public GameObject tutorialText03;

    public GameObject playerUI;
    public GameObject wifeUI;
    public GameObject copUI;

    /// <summary>
    /// Player, wife and cop slots, filled once from the children of their UI roots; the wife and
    /// cop slots stay disabled until ToggleBottomMenu picks one of the lists.
    /// </summary>
    private List<GUI_InventorySlot> itemSlots = new List<GUI_InventorySlot>();
    private List<GUI_InventorySlot> wifeItemSlots = new List<GUI_InventorySlot>();
    private List<GUI_InventorySlot> copItemSlots = new List<GUI_InventorySlot>();
    /// <summary>
    /// Every slot's Selectable in player, wife, cop order; this order becomes the explicit linear
    /// navigation chain built in UpdateSlots.
    /// </summary>
    private List<Selectable> slotSelectables = new List<Selectable>();

    public PlayerInventoryState currentInventoryState = PlayerInventoryState.Disabled;

    /// <summary>
    /// True when a gamepad input opened or took over the inventory; it is ORed into
    /// inputOverInventoryArea so the panel stays open without a pointer over it.
    /// </summary>
    private bool controllerOpened = false;
    /// <summary>
    /// Aliases wifeItemSlots or copItemSlots while the bottom panel shows that actor, null
    /// otherwise.
    /// </summary>
    private List<GUI_InventorySlot> activeBottomSlots;

    public bool inventoryCanvasIsBeingDisplayed { get; private set; }
    public bool bottomPanelIsOpen { get; private set; }

    /// <summary>
    /// Slot the gamepad cursor was placed on by HandleSlotSelect; cleared whenever the stick moves
    /// away, the inventory closes, or input switches to mouse.
    /// </summary>
    public GUI_InventorySlot selectedSlot;
    public GUI_InventorySlot draggedSlot;
    /// <summary>
    /// Slot to select once the opening animation finishes, taking priority over the default
    /// first-slot selection in PlayerInventoryStateTransitionManager.
    /// </summary>
    private GUI_InventorySlot queueSelectSlot;

    /// <summary>
    /// Overwritten by TriggerInventoryTransitionToEnabled with 200, 350 or 500 depending on item
    /// count; the panel counts as fully open once its y reaches the negative of this value.
    /// </summary>
    public float topPanelOpenHeight = 200f;
    /// <summary>
    /// Closed position of the top panel; the closing transition only completes when the animated y
    /// equals this value exactly.
    /// </summary>
    public float topPanelCloseHeight = -50f;

    /// <summary>
    /// Local y the UI_Top transform is moved to during initialization.
    /// </summary>
    private float menuTop_HidePos = 1.3f;

    /// <summary>
    /// Must be called once before any per-frame update. Setting the state to Enabled before the
    /// forced close makes TriggerInventoryTransitionToDisabled play the Close animation and store
    /// ForcedTransitionToDisabled; from Disabled it would treat the call as a no-op transition and
    /// change nothing.
    /// </summary>
    public void InitializeInventoryManager(Manager selectedManager)
    {
        this.manager = selectedManager;
        // Subscribed once here; a second call would subscribe again and run the handler twice per
        // mode change.
        this.manager.inputManager.InputModeChanged += this.OnInputModeChanged;

        // Slots are gathered player first, then wife, then cop, which fixes the order of
        // slotSelectables and therefore the navigation chain.
        this.InitializeSlots(this.playerUI, this.itemSlots);
        this.InitializeSlots(this.wifeUI, this.wifeItemSlots);
        this.InitializeSlots(this.copUI, this.copItemSlots);

        // Only the slot components are disabled, not their GameObjects; ToggleBottomMenu
        // re-enables the list for the searched actor.
        this.ToggleSlots(this.wifeItemSlots, false);
        this.ToggleSlots(this.copItemSlots, false);

        this.inventoryCanvas.worldCamera = cameraInventory;

        this.UI_Top.localPosition = new Vector3(this.UI_Top.localPosition.x, menuTop_HidePos, this.UI_Top.localPosition.z);

        this.currentInventoryState = PlayerInventoryState.Enabled;
        this.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled);
        // Fetched after the forced close above; the close call does not use it, and the post
        // processing toggles later skip it when it is null.
        this.inventoryPostProcessing = this.cameraInventory.GetComponent<PostProcessingBehaviour>();
        if (this.inventoryPostProcessing == null)
        {
            Debug.LogWarning("[InitializeInventoryManager] Unable to find inventory post processing");
        }

        this.RefreshInventoryCanvasDisplay();
        // Closing the bottom panel also runs UpdateSlots, which builds the first navigation chain
        // over all collected slots.
        this.ToggleBottomMenu(false);
    }

    /// <summary>
    /// True while the overlay is shown and either the inventory is not fully closed or an item is
    /// still being dragged out of a slot.
    /// </summary>
    public bool IsOpenOrDraggingItem()
    {
        return manager.inventoryManager.inventoryCanvasIsBeingDisplayed &&
        (currentInventoryState != PlayerInventoryState.Disabled || draggedSlot != null);
    }

    /// <summary>
    /// Only a switch to mouse while the overlay is shown and the bottom panel is closed does any
    /// cleanup. In every other case the handler returns, after refocusing a slot when a gamepad
    /// takes over an open search panel.
    /// </summary>
    private void OnInputModeChanged(Input_Manager.InputMode mode)
    {
        if(!this.inventoryCanvasIsBeingDisplayed || mode != Input_Manager.InputMode.Mouse || this.bottomPanelIsOpen)
        {
            if(this.bottomPanelIsOpen && mode == Input_Manager.InputMode.Gamepad)
            {
                SelectFirstSlot();
            }
            return;
        }

        // An inventory the gamepad opened, or one with an item held, is force-closed because the
        // mouse hover logic would not keep it open.
        if(this.controllerOpened || this.draggedSlot != null)
        {
            this.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled);
            this.controllerOpened = false;
        }
        this.ReleaseDraggedItem();
        this.selectedSlot = null;
    }

    /// <summary>
    /// Converts the raw pointer position into the player button rect's local space through the
    /// inventory camera; any point at or above the rect's pivot line (local y &gt;= 0) counts as
    /// over the top panel.
    /// </summary>
    private bool IsPointerOverTopPanel()
    {
        Vector2 localPointerPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            this.inventoryButtonPlayerRectTransform,
            Input_Manager.inputPlayerAction.rawPosition,
            this.cameraInventory,
            out localPointerPosition);
        return localPointerPosition.y >= 0f;
    }

    /// <summary>
    /// Same test as the top panel but against the NPC rect, and always false while the bottom panel
    /// is closed.
    /// </summary>
    private bool IsPointerOverBottomPanel()
    {
        if (!this.bottomPanelIsOpen) return false;

        Vector2 localPointerPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            this.inventoryButtonNPCRectTransform,
            Input_Manager.inputPlayerAction.rawPosition,
            this.cameraInventory,
            out localPointerPosition);
        return localPointerPosition.y >= 0f;
    }

    /// <summary>
    /// Empty slots are ignored. For an occupied slot, the virtual cursor is moved to the screen
    /// position of the item's collider center as seen by the inventory camera, so the pointer sits
    /// on the item.
    /// </summary>
    public void HandleSlotSelect(GUI_InventorySlot slot)
    {
        if (slot.objectProperties != null)
        {
            this.selectedSlot = slot;

            Vector3 targetLocalPos = manager.cameraController.inventoryCam.WorldToScreenPoint(slot.objectProperties.basicProperties.mainCollider.bounds.center);
            manager.inputManager.cursorPosition = targetLocalPos;

            EventSystem.current.sendNavigationEvents = true;
        }
    }

    /// <summary>
    /// Refreshes every slot list and then rebuilds navigation over all slot selectables.
    /// ToggleBottomMenu calls this each time the bottom panel changes.
    /// </summary>
    public void UpdateSlots()
    {
        this.RefreshSlots(this.itemSlots);
        this.RefreshSlots(this.wifeItemSlots);
        this.RefreshSlots(this.copItemSlots);

        UIHelpers.CreateExplicitLinearNavigation(slotSelectables, true);
    }

    /// <summary>
    /// Runs only with the search panel open under gamepad control, and not while the player hovers
    /// an object with no slot selected; it then puts focus on the first occupied slot again.
    /// </summary>
    public void NotifyNPCItemRemoved()
    {
        if(!this.bottomPanelIsOpen || Input_Manager.currentInputMode != Input_Manager.InputMode.Gamepad ||
        (manager.actorPlayerNavigation.hoverObject != null && selectedSlot == null))
        {
            return;
        }

        this.SelectFirstSlot();
    }

    /// <summary>
    /// Puts the dragged world object back, clears the pending click and stops UI navigation before
    /// forgetting the slot. Doing nothing when no slot is dragged lets callers use it without
    /// checking first.
    /// </summary>
    private void ReleaseDraggedItem()
    {
        if (this.draggedSlot == null) return;

        this.manager.actorPlayerNavigation.DragSelectedObjectResetPosition();
        this.manager.actorPlayerNavigation.ResetMouseClick();
        EventSystem.current.sendNavigationEvents = false;

        this.draggedSlot.ResetAnimation();
        this.draggedSlot = null;
    }

    /// <summary>
    /// Fills the given list from the parent's child slots, wires each slot back to this manager and
    /// appends its selectable to the shared navigation list. A null parent or list is skipped.
    /// </summary>
    private void InitializeSlots(GameObject parent, List<GUI_InventorySlot> list)
    {
        if (parent != null && list != null)
        {
            // The Unity list overload writes the results into the given list rather than
            // allocating a new one, so the field keeps its identity.
            parent.GetComponentsInChildren(list);

            foreach (GUI_InventorySlot slot in list)
            {
                slot.inventoryManager = this;
                this.slotSelectables.Add(slot.selectable);
            }
        }
    }

    /// <summary>
    /// Enables or disables only the slot components, leaving their GameObjects as they are.
    /// </summary>
    private void ToggleSlots(List<GUI_InventorySlot> slots, bool state)
    {
        if (slots != null)
        {
            foreach (GUI_InventorySlot slot in slots)
            {
                slot.enabled = state;
            }
        }
    }

    /// <summary>
    /// Calls Refresh on every slot so each one shows its current contents.
    /// </summary>
    private void RefreshSlots(List<GUI_InventorySlot> slots)
    {
        if (slots != null)
        {
            foreach (GUI_InventorySlot slot in slots)
            {
                slot.Refresh();
            }
        }
    }

    /// <summary>
    /// Gamepad only and only for occupied slots. Clearing the selection before setting it makes the
    /// EventSystem send selection events again even when the slot was already selected, since
    /// SetSelectedGameObject ignores a repeat of the current object.
    /// </summary>
    private void SelectAndPlaceCursorOnSlot(GUI_InventorySlot slot)
    {
        if (Input_Manager.currentInputMode != Input_Manager.InputMode.Gamepad ||
        slot == null || slot.objectProperties == null)
        {
            return;
        }

        Vector3 targetLocalPos = manager.cameraController.inventoryCam.WorldToScreenPoint(slot.objectProperties.basicProperties.mainCollider.bounds.center);
        manager.inputManager.cursorPosition = targetLocalPos;

        var eventSystem = EventSystem.current;
        if (eventSystem != null)
        {
            eventSystem.SetSelectedGameObject(null);
            eventSystem.SetSelectedGameObject(slot.gameObject);
        }
    }

    /// <summary>
    /// While the search panel is open, the first occupied bottom slot wins. Otherwise the first
    /// player slot is selected even if empty, so itemSlots must not be empty.
    /// </summary>
    private void SelectFirstSlot()
    {
        if (this.bottomPanelIsOpen && this.activeBottomSlots != null)
        {
            GUI_InventorySlot firstBottomSlot = FindFirstAvailableSlot(this.activeBottomSlots);
            if (firstBottomSlot != null)
            {
                EventSystem.current.SetSelectedGameObject(firstBottomSlot.gameObject);
                return;
            }
        }
        EventSystem.current.SetSelectedGameObject(this.itemSlots[0].gameObject);
    }

    /// <summary>
    /// Returns the first slot holding an object, scanning in list order, or null for a null list or
    /// one with only empty slots.
    /// </summary>
    private GUI_InventorySlot FindFirstAvailableSlot(List<GUI_InventorySlot> slotList)
    {
        if (slotList != null)
        {
            foreach (GUI_InventorySlot listedSlot in slotList)
            {
                if (listedSlot.objectProperties != null) return listedSlot;
            }
        }

        return null;
    }

    /// <summary>
    /// Finds where a dragged item's slot hands focus next. The right shoulder or stick right
    /// returns the right neighbour and is checked first, left input returns the left neighbour, and
    /// no drag or no horizontal input returns null.
    /// </summary>
    private Selectable GetProceedingSelectable()
    {
        if (this.draggedSlot == null)
        {
            return null;
        }

        if (manager.inputManager.inputShoulderRight.triggerDown || manager.inputManager.moveVector.x > 0)
        {
            return this.draggedSlot.selectable.navigation.selectOnRight;
        }
        
        if (manager.inputManager.inputShoulderLeft.triggerDown || manager.inputManager.moveVector.x < 0)
        {
            return this.draggedSlot.selectable.navigation.selectOnLeft;
        }

        return null;
    }

    /// <summary>
    /// Per-frame entry point. The gamepad part handles drag, open, close and selection rules only
    /// while the overlay is shown; after that the overlay visibility is refreshed and, for an
    /// active player with free input, the hover-driven open/close and the transition bookkeeping
    /// run.
    /// </summary>
    public void UpdateInventoryManager()
    {
        this.inputOverInventoryArea = this.IsInputInInventoryArea();

        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
        {
            if(this.inventoryCanvasIsBeingDisplayed)
            {
                // Letting go of the action button ends the slot drag here without
                // ReleaseDraggedItem, so the dragged object's position is not reset.
                if(!Input_Manager.inputPlayerAction.state && this.draggedSlot != null)
                {
                    this.draggedSlot = null;
                }

                // Back while dragging from a closed or closing inventory drops the item and forces
                // the inventory fully shut.
                if (manager.inputManager.inputBackButton.triggerDown && this.draggedSlot != null)
                {
                    if(this.currentInventoryState == PlayerInventoryState.Disabled || this.currentInventoryState == PlayerInventoryState.TransitionToDisabled)
                    {
                        this.ReleaseDraggedItem();
                        this.selectedSlot = null;
                        this.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled);
                    }
                }
                
                if (this.currentInventoryState == PlayerInventoryState.Disabled) // inventory is closed
                {
                    if (manager.actorPlayerNavigation.playerInputEnabled && (manager.inputManager.inputShoulderLeft.triggerDown || manager.inputManager.inputShoulderRight.triggerDown ||
                    !Mathf.Approximately(manager.inputManager.moveVector.sqrMagnitude, 0f)) && manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction !=
                    PlayerActions.StartObservePickUpObject)
                    {
                        // A drag in progress is cancelled, and the slot next to it in the pushed
                        // direction is queued so it gets focus once the panel has opened.
                        if(this.draggedSlot != null)
                        {
                            Selectable proceedingSelectable = this.GetProceedingSelectable();
                            if(proceedingSelectable != null)
                            {
                                this.queueSelectSlot = proceedingSelectable.GetComponent<GUI_InventorySlot>();
                            }
                            this.ReleaseDraggedItem();
                        }
                        // No controller opening while the idle object is a phone; every other idle
                        // object, or none, allows it.
                        if (manager.actorPlayerInteractions.currentPlayerIdleObject == null
                        || manager.actorPlayerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>() == null
                        || manager.actorPlayerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().usableType
                        != Obj_Properties_Class.usableTypeList.Phone)
                        {
                            EventSystem.current.sendNavigationEvents = true;
                            this.controllerOpened = true;
                            EventSystem.current.SetSelectedGameObject(null);
                        }
                    }
                }
                else if (this.currentInventoryState == PlayerInventoryState.Enabled || this.currentInventoryState == PlayerInventoryState.TransitionToEnabled) // inventory is open
                {
                    // Navigation can start dragging a world object without a slot; the player slot
                    // holding that object becomes draggedSlot. Wife and cop slots are not
                    // searched.
                    if(manager.actorPlayerNavigation.draggedSelectedObject != null && this.draggedSlot == null)
                    {
                        Obj_Properties_Class draggedObject = manager.actorPlayerNavigation.draggedSelectedObject.GetComponent<Obj_Properties_Class>();
                        foreach(GUI_InventorySlot slot in this.itemSlots)
                        {
                            if(slot.objectProperties == draggedObject)
                            {
                                this.draggedSlot = slot;
                                break;
                            }
                        }
                    }

                    bool ignoreSelectionReset = false;

                    // Holding action on a selected object that is not yet dragged turns off UI
                    // navigation, so the selection reset below must not steal the input.
                    if (Input_Manager.inputPlayerAction.state && manager.actorPlayerNavigation.selectedObject != null
                    && manager.actorPlayerNavigation.draggedSelectedObject == null)
                    {
                        EventSystem.current.sendNavigationEvents = false;
                        ignoreSelectionReset = true;
                    }

                    if(this.currentInventoryState == PlayerInventoryState.Enabled && !ignoreSelectionReset)
                    {
                        if(manager.inputManager.inputShoulderLeft.triggerDown || manager.inputManager.inputShoulderRight.triggerDown ||
                        !Mathf.Approximately(manager.inputManager.moveVector.sqrMagnitude, 0f))
                        {
                            // With nothing selected, the first gamepad input in an open inventory
                            // takes focus instead of moving. It picks the slot next to a dragged
                            // item, or else the first slot, and the next controller move event is
                            // skipped.
                            if(this.selectedSlot == null)
                            {
                                EventSystem.current.sendNavigationEvents = true;
                                this.manager.inputManager.SkipControllerNextMoveEvent();
                                if(!this.bottomPanelIsOpen) this.controllerOpened = true;
                                if(this.draggedSlot != null)
                                {
                                    Selectable proceedingSelectable = this.GetProceedingSelectable();
                                    if(proceedingSelectable != null)
                                    {
                                        EventSystem.current.SetSelectedGameObject(proceedingSelectable.gameObject);
                                    }
                                    this.ReleaseDraggedItem();
                                }
                                else
                                {
                                    this.SelectFirstSlot();
                                }
                            }
                        }
                    }

                    // With only the top panel open, back, releasing the main menu or exit-cutscene
                    // buttons, or any vertical stick movement first drops a dragged item; with
                    // nothing dragged, the same input force-closes the inventory and clears all
                    // selection state.
                    if (!this.bottomPanelIsOpen)
                    {
                        if (manager.inputManager.inputBackButton.triggerDown || manager.inputManager.inputToggleMainMenu.triggerUp 
                        || manager.inputManager.inputToggleExitCutscene.triggerUp || !Mathf.Approximately(manager.inputManager.moveVector.y, 0f))
                        {
                            if(this.currentInventoryState == PlayerInventoryState.Enabled)
                            {
                                if (this.draggedSlot != null)
                                {
                                    ReleaseDraggedItem();
                                }
                                else
                                {
                                    this.controllerOpened = false;
                                    this.inputOverInventoryArea = false;
                                    currentCanvasType = PointerEventsController.CanvasType.None;
                                    this.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled);
                                    this.selectedSlot = null;
                                    EventSystem.current.SetSelectedGameObject(null);
                                    EventSystem.current.sendNavigationEvents = false;
                                }
                            }
                        }
                    }

                    // Back during an actor search (without a secondary selection) stops the
                    // player's current actions instead of closing the panel directly.
                    if (this.bottomPanelIsOpen &&
                    manager.inputManager.inputBackButton.triggerDown &&
                    !manager.actorPlayerNavigation.secondarySelection)
                    {
                        manager.actorPlayerNavigation.ResetMouseClick();
                        manager.actorPlayerInteractions.StopAllActions();
                    }

                    // Moving the analog stick while a slot is selected hands control back from the
                    // slot to the world: selection, controller ownership and UI navigation are all
                    // dropped.
                    if (this.selectedSlot != null)
                    {
                        if (!Mathf.Approximately(manager.inputManager.GetAnalogStickAxis().sqrMagnitude, 0f))
                        {
                            this.selectedSlot.ResetAnimation();
                            this.selectedSlot = null;
                            this.controllerOpened = false;
                            EventSystem.current.sendNavigationEvents = false;
                            EventSystem.current.SetSelectedGameObject(null);
                        }
                    }
                }
                else if (this.currentInventoryState == PlayerInventoryState.TransitionToDisabled || 
                this.currentInventoryState == PlayerInventoryState.ForcedTransitionToDisabled)
                {
                    // While closing, releasing action clears the controller and drag state so
                    // nothing carries over to the next opening.
                    if(Input_Manager.inputPlayerAction.triggerUp)
                    {
                        this.controllerOpened = false;
                        this.ReleaseDraggedItem();
                        this.selectedSlot = null;
                    }
                }
            }

            // The hover test runs only in gamepad mode and also marks currentCanvasType as
            // Inventory when it succeeds; controllerOpened keeps the area counted as hovered
            // without any pointer.
            this.inputOverInventoryArea |= this.IsPointerOverTopOrBottomPanel() || this.controllerOpened;
        }

        this.RefreshInventoryCanvasDisplay();

        // Automatic opening and closing needs free player input, no main menu or debug overlays,
        // and a pointer inside the screen rectangle. The transition bookkeeping below still runs
        // without them, so started animations can complete.
        if (manager.actorPlayerProperties.currentActorContent.isActive && this.inventoryCanvasIsBeingDisplayed)
        {
            if (manager.actorPlayerNavigation.playerInputEnabled &&
            !manager.worldInteractions.showingMainMenu &&
            !manager.guiDebug.showDebugUI &&
            !manager.guiDebug.showDialogDebugUI &&
            !manager.guiDebug.showLogMarkerDebugUI &&
            Input_Manager.inputPlayerAction.aspectRatioPosition.x >= 0 && Input_Manager.inputPlayerAction.aspectRatioPosition.x <= Screen.width &&
            Input_Manager.inputPlayerAction.aspectRatioPosition.y <= Screen.height && Input_Manager.inputPlayerAction.aspectRatioPosition.y >= 0)
            {
                // The open-your-inventory tutorial step counts as completed the first frame the
                // inventory is fully open with input over it.
                if (manager.storyPlayer.inTutorialMode &&
                manager.apartmentManager.tutorialToDisplay == manager.apartmentManager.Tutorial_OpenYourInventory_02a &&
                !manager.apartmentManager.Tutorial_OpenYourInventory_02a.isCompleted &&
                this.currentInventoryState == PlayerInventoryState.Enabled &&
                this.inputOverInventoryArea)
                {
                    manager.apartmentManager.Tutorial_OpenYourInventory_02a.isCompleted = true;
                    manager.apartmentManager.ManageTutorialDisplayUpdate();
                }
                // During an actor search the panels are driven by UpdateActorSearchInventory, so
                // hover-based open/close is skipped.
                if (manager.actorPlayerInteractions.currentPlayerIdle != PlayerActionIdles.SearchingActor &&
                manager.cameraController.searchActorCamTargetActor == null)
                {
                    this.AutomaticInventoryStateDisplay();
                }
            }

            this.PlayerInventoryStateTransitionManager();
        }
    }

    /// <summary>
    /// Starts from the scene and cutscene blockers: without one of them the overlay may show. Each
    /// later check can hide it again and set a reason flag, so a false result always comes with at
    /// least one flag and the else branch runs only when newState is true.
    /// </summary>
    public void RefreshInventoryCanvasDisplay()
    {
        bool newState = false;

        bool notOpenForChallengeMode = true;
        bool notOpenForTutorial = false;
        // Office or main menu scenes, level setup, the main menu, a running cutscene or one being
        // waited for all block the overlay; notOpenForChallengeMode mirrors this value.
        bool notOpenForLeaveCloset = ToolsScenes.activeSceneType == SceneType.Office ||
        ToolsScenes.activeSceneType == SceneType.MainMenu || this.manager.isStartingNewLevelSetup ||
        this.manager.worldInteractions.showingMainMenu || this.manager.timelineManager.inCutscene ||
        this.manager.worldInteractions.waitingForCutscene != TimelineSequences.None;
        bool notOpenForAutomaticAction = false;

        if(!notOpenForLeaveCloset)
        {
            newState = true;
            notOpenForChallengeMode = false;
        }

        // In the apartment tutorial, before the player is inside and has picked up the keys, the
        // inventory stays hidden.
        if(ToolsScenes.activeSceneType == SceneType.Apartment && !Manager.currentSaveGame.gotInsideApartment &&
        this.manager.storyPlayer.inTutorialMode && !this.manager.apartmentManager.tutorial_pickedUpKeys)
        {
            notOpenForTutorial = true;
            newState = false;
        }

        if(this.manager.actorPlayerInteractions != null && this.manager.actorPlayerInteractions.activeActionInteraction != null)
        {
            // Speeding up time, a dialog outside an actor search, and the closet, sleep or
            // wait-for-cop stories all hide the overlay.
            if(this.manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SpeedingUpTime ||
            (this.manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog &&
            this.manager.actorPlayerInteractions.currentPlayerIdle != PlayerActionIdles.SearchingActor) ||
            this.manager.actorPlayerProperties.currentActorContent.currentStory == this.manager.storyPlayer.WaitInClosetStory ||
            this.manager.actorPlayerProperties.currentActorContent.currentStory == this.manager.storyPlayer.FallAsleepStory ||
            this.manager.actorPlayerProperties.currentActorContent.currentStory == this.manager.storyPlayer.WaitForCopStory)
            {
                newState = false;
                notOpenForAutomaticAction = true;
            }
        }

        // Skipped during level setup: the apartment's main menu camera, or observing a picked-up
        // object outside the secondary camera, hides the overlay.
        if(!this.manager.isStartingNewLevelSetup)
        {
            if((ToolsScenes.activeSceneType == SceneType.Apartment &&
            this.manager.cameraController.currentActiveCam == this.manager.cameraController.mainMenuCam) ||
            (this.manager.actorPlayerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject
            && this.manager.cameraController.currentActiveCam != this.manager.cameraController.secondaryCam))
            {
                newState = false;
                notOpenForAutomaticAction = true;
            }
        }

        // An active phone, observing an object through the secondary camera, or looking through
        // the peephole's detail camera also hides it.
        if(this.manager.phoneManager.activePlayerPhone != null ||
        (
            this.manager.actorPlayerInteractions != null && this.manager.cameraController != null &&
            (
                (this.manager.actorPlayerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject &&
                this.manager.cameraController.currentActiveCam == this.manager.cameraController.secondaryCam) ||
                (
                    this.manager.objPeephole != null &&
                    this.manager.actorPlayerInteractions.currentPlayerIdle == PlayerActionIdles.UsingStaticObject &&
                    this.manager.cameraController.currentActiveCam == this.manager.cameraController.secondaryCam &&
                    this.manager.cameraController.activeSecondaryCamRef == this.manager.objPeephole.basicProperties.detailCam
                )
            )
        ))
        {
            newState = false;
            notOpenForAutomaticAction = true;
        }

        if(!newState && (notOpenForTutorial || notOpenForChallengeMode || notOpenForAutomaticAction))
        {
            // The inventory camera and canvas are turned off together, and the shared canvas type
            // is released if it pointed at the inventory.
            this.manager.cameraController.inventoryCam.enabled = false;
            this.inventoryCanvas.enabled = false;
            if (currentCanvasType == PointerEventsController.CanvasType.Inventory) currentCanvasType = PointerEventsController.CanvasType.None;
        }
        else
        {
            // While the camera controller is in the middle of enabling another camera, the
            // inventory camera and canvas are left as they are. The display flag below still
            // becomes true, so they may switch on a frame later.
            if(this.manager.cameraController.currentCameraBeingEnabled == null)
            {
                this.manager.cameraController.inventoryCam.enabled = true;
                this.inventoryCanvas.enabled = true;
            }
        }

        this.inventoryCanvasIsBeingDisplayed = newState;
        this.inventoryPlayerArrow.enabled = newState;
    }

    /// <summary>
    /// True when the pointer's aspect-ratio position lies above AspectUtility.screenHeight or when
    /// the shared canvas type is currently Inventory.
    /// </summary>
    public bool IsInputInInventoryArea()
    {
        bool isOutOfBoundsY = false;
        bool outcomeOverInventoryArea = false;

        if(Input_Manager.inputPlayerAction.aspectRatioPosition.y > AspectUtility.screenHeight)
        {
            isOutOfBoundsY = true;
        }

        if(isOutOfBoundsY || currentCanvasType == PointerEventsController.CanvasType.Inventory)
        {
            outcomeOverInventoryArea = true;
        }

        return outcomeOverInventoryArea;
    }

    /// <summary>
    /// Only tests while the overlay is shown and fully open. When the top panel is hit it is
    /// reported as the detail even if the bottom panel is also under the pointer; a miss leaves the
    /// shared canvas values untouched.
    /// </summary>
    private bool IsPointerOverTopOrBottomPanel()
    {
        if(this.inventoryCanvasIsBeingDisplayed && currentInventoryState == PlayerInventoryState.Enabled)
        {
            bool isOverTopPanel = this.IsPointerOverTopPanel();
            bool isOverBottomPanel = this.IsPointerOverBottomPanel();
            if (isOverTopPanel || isOverBottomPanel)
            {
                currentCanvasType = PointerEventsController.CanvasType.Inventory;
                currentCanvasTypeDetail = isOverTopPanel ?
                PointerEventsController.CanvasTypeDetail.Inventory_TopPanel :
                PointerEventsController.CanvasTypeDetail.Inventory_BottomPanel;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hover state machine. Closed plus hover opens; open or opening without hover starts a normal
    /// close; a normal close is reversed by hover unless a secondary selection is active. A forced
    /// close is never reversed here and must reach Disabled first.
    /// </summary>
    private void AutomaticInventoryStateDisplay()
    {
        if (this.currentInventoryState == PlayerInventoryState.Disabled && this.inputOverInventoryArea)
        {
            this.TriggerInventoryTransitionToEnabled();
        }
        else if (this.currentInventoryState == PlayerInventoryState.Enabled && !this.inputOverInventoryArea)
        {
            this.TriggerInventoryTransitionToDisabled(PlayerInventoryState.TransitionToDisabled);
        }
        else if (this.currentInventoryState == PlayerInventoryState.TransitionToEnabled && !this.inputOverInventoryArea)
        {
            this.TriggerInventoryTransitionToDisabled(PlayerInventoryState.TransitionToDisabled);
        }
        else if (this.currentInventoryState == PlayerInventoryState.TransitionToDisabled && this.inputOverInventoryArea &&
        !manager.actorPlayerNavigation.secondarySelection)
        {
            this.TriggerInventoryTransitionToEnabled();
        }
    }

    /// <summary>
    /// Completes transitions by watching the animated top panel y. Opening finishes at
    /// -topPanelOpenHeight: with a height of 200, gamepad focus moves to the first slot once y
    /// reaches -180 (90% of the way), and the state becomes Enabled at -200.
    /// </summary>
    private void PlayerInventoryStateTransitionManager()
    {
        if (this.currentInventoryState == PlayerInventoryState.TransitionToEnabled)
        {
            if(this.inventoryButtonPlayerRectTransform.anchoredPosition.y <=
            -this.topPanelOpenHeight + (this.topPanelOpenHeight * 0.1) &&
            Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad &&
            this.controllerOpened && this.queueSelectSlot == null)
            {
                // This runs on every frame of the last 10% of the slide, placing the cursor on the
                // first slot before the panel is fully out; a queued slot suppresses it.
                this.SelectAndPlaceCursorOnSlot(this.itemSlots[0]);
            }
            if (this.inventoryButtonPlayerRectTransform.anchoredPosition.y <= -this.topPanelOpenHeight)
            {
                this.currentInventoryState = PlayerInventoryState.Enabled;
                // A queued slot, from a drag or a search panel, is selected only when the panel is
                // fully open. The next controller move is skipped so the same input does not move
                // straight past it.
                if(this.queueSelectSlot != null)
                {
                    this.SelectAndPlaceCursorOnSlot(this.queueSelectSlot);
                    this.manager.inputManager.SkipControllerNextMoveEvent();
                    this.queueSelectSlot = null;
                }
                this.ToggleInventoryPostProcessing(true);
            }
        }
        else if (this.currentInventoryState == PlayerInventoryState.ForcedTransitionToDisabled || this.currentInventoryState == PlayerInventoryState.TransitionToDisabled)
        {
            // Exact float equality: the close only completes if the animation leaves y at exactly
            // topPanelCloseHeight. Reaching it turns off post processing and compacts the player's
            // items.
            if (this.inventoryButtonPlayerRectTransform.anchoredPosition.y == this.topPanelCloseHeight)
            {
                this.currentInventoryState = PlayerInventoryState.Disabled;
                this.ToggleInventoryPostProcessing(false);
                this.OrderPlayerInventoryItems();
            }
        }
    }

    /// <summary>
    /// Does nothing when the inventory camera had no post processing component at initialization.
    /// </summary>
    private void ToggleInventoryPostProcessing(bool enable)
    {
        if (this.inventoryPostProcessing != null)
        {
            this.inventoryPostProcessing.enabled = enable;
        }
    }

    /// <summary>
    /// Both triggers are reset first so a trigger left over from an earlier call cannot fire a
    /// second transition; the integer parameter picks the animation the trigger plays.
    /// </summary>
    private void TriggerInventoryAnimation(InventoryAnimation selectedAnimation, bool isImmediate = false)
    {
        this.inventoryPlayerAnimator.ResetTrigger("DoAnim");
        this.inventoryPlayerAnimator.ResetTrigger("DoAnimImmediate");
        this.inventoryPlayerAnimator.SetInteger("InventoryAnimation", (int)selectedAnimation);

        if (isImmediate)
        {
            this.inventoryPlayerAnimator.SetTrigger("DoAnimImmediate");
        }
        else
        {
            this.inventoryPlayerAnimator.SetTrigger("DoAnim");
        }
    }

    /// <summary>
    /// Calling this while already Enabled skips the animation and keeps the state, but still
    /// reorders items, recomputes the panel height, plays the sound and pauses the world.
    /// </summary>
    public void TriggerInventoryTransitionToEnabled(bool isImmediate = false)
    {
        bool isExitCutscene = false;
        if (this.currentInventoryState == PlayerInventoryState.Enabled)
        {
            isExitCutscene = true;
        }

        this.OrderPlayerInventoryItems();

        // During an actor search the searched actor's items are added. For example, 10 player
        // items plus 7 searched items gives 17, which is over 16, so the 500 height and Open_03
        // are chosen; 9 to 16 items use 350 and Open_02, and 8 or fewer use 200 and Open_01.
        int totalInventoryItems = this.manager.actorPlayerProperties.currentInventory.Count;
        if (this.manager.actorPlayerInteractions.currentPlayerIdle == PlayerActionIdles.SearchingActor)
        {
            // The idle object during a search is expected to carry Player_Properties.
            totalInventoryItems += this.manager.actorPlayerInteractions.currentPlayerIdleObject.GetComponent<Player_Properties>().currentInventory.Count;
        }
        
        InventoryAnimation selectedAnimation = InventoryAnimation.Open_01;

        if (totalInventoryItems > 16)
        {
            this.topPanelOpenHeight = 500f;
            selectedAnimation = InventoryAnimation.Open_03;
        }
        else if (totalInventoryItems > 8)
        {
            this.topPanelOpenHeight = 350f;
            selectedAnimation = InventoryAnimation.Open_02;
        }
        else
        {
            this.topPanelOpenHeight = 200f;
            selectedAnimation = InventoryAnimation.Open_01;
        }

        if (!isExitCutscene)
        {
            this.TriggerInventoryAnimation(selectedAnimation, isImmediate);
        }
        
        // The slide-out sound is skipped for immediate openings and while a secondary selection is
        // active.
        if (!manager.actorPlayerNavigation.secondarySelection && !isImmediate)
        {
            this.manager.sfxInteractions.inventoryEventInstance =
            this.manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.InventorySlideOut);
        }

        // Opening pauses the world, except during an actor search.
        if(this.manager.actorPlayerInteractions.currentPlayerIdle != PlayerActionIdles.SearchingActor &&
        this.manager.cameraController.searchActorCamTargetActor == null)
        {
            this.manager.worldInteractions.PauseWorld(PauseType.InGamePause);
        }

        if (!isExitCutscene)
        {
            this.currentInventoryState = PlayerInventoryState.TransitionToEnabled;
        }
    }

    /// <summary>
    /// Closing from Disabled counts as a no-op transition: no animation and no state change, though
    /// the canvas reset, sound and unpause rules below still apply.
    /// </summary>
    public void TriggerInventoryTransitionToDisabled(PlayerInventoryState selectedState, bool isImmediate = false)
    {
        bool isExitCutscene = false;

        if (selectedState == PlayerInventoryState.ForcedTransitionToDisabled &&
        this.currentInventoryState == PlayerInventoryState.Disabled ||
        selectedState == PlayerInventoryState.TransitionToDisabled &&
        this.currentInventoryState == PlayerInventoryState.Disabled)
        {
            isExitCutscene = true;
        }

        if (!isExitCutscene)
        {
            this.TriggerInventoryAnimation(InventoryAnimation.Close, isImmediate);
        }

        // Only a forced close releases the shared canvas type right away.
        if (selectedState == PlayerInventoryState.ForcedTransitionToDisabled)
        {
            currentCanvasType = PointerEventsController.CanvasType.None;
        }

        // Forced and immediate closes are silent, as is any close during a secondary selection.
        if (selectedState != PlayerInventoryState.ForcedTransitionToDisabled && !manager.actorPlayerNavigation.secondarySelection
        && !isImmediate)
        {
            this.manager.sfxInteractions.inventoryEventInstance =
            this.manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventInventory, TrackID.InventorySlideIn);
        }

        // A normal close during a secondary selection keeps the world paused; every other close
        // unpauses it.
        if(selectedState != PlayerInventoryState.TransitionToDisabled ||
        !this.manager.actorPlayerNavigation.secondarySelection)
        {
            this.manager.worldInteractions.UnPauseWorld(PauseType.InGamePause);
        }

        if (!isExitCutscene)
        {
            this.currentInventoryState = selectedState;
        }
    }

    /// <summary>
    /// Plays the highlight animation and sound without changing the inventory state.
    /// </summary>
    public void HighlightNewInventoryItem()
    {
        this.TriggerInventoryAnimation(InventoryAnimation.Highlight);
        this.manager.sfxInteractions.inventoryEventInstance =
        this.manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventInventory, TrackID.InventoryHighlight);
    }

    /// <summary>
    /// Starting a search opens the bottom panel for the target and opens the inventory immediately;
    /// stopping closes both immediately with a forced close. Any other action only updates the
    /// actor's inventory render properties.
    /// </summary>
    public void UpdateActorSearchInventory(Transform targetActor, ActionID targetAction)
    {
        if(targetAction == ActionID.SearchActorAction)
        {
            ToggleBottomMenu(true, targetActor);
            this.manager.inventoryManager.TriggerInventoryTransitionToEnabled(true);
        }
        else if(targetAction == ActionID.StopSearchActorAction)
        {
            ToggleBottomMenu(false);
            this.manager.inventoryManager.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled, true);
        }

        ToolsActors.UpdateSelectedActorInventoryRenderProperties(targetActor);
    }

    /// <summary>
    /// Switching to the main menu camera, or to the main camera while not coming from the search
    /// camera, force-closes both panels.
    /// </summary>
    public void UpdateMenuPlacement(Camera selectedCamera)
    {
        if (selectedCamera == this.manager.cameraController.mainMenuCam)
        {
            ToggleBottomMenu(false);
            this.manager.inventoryManager.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled);
        }
        else if (selectedCamera == this.manager.cameraController.mainCam &&
        this.manager.cameraController.currentActiveCam != this.manager.cameraController.searchActorCam)
        {
            ToggleBottomMenu(false);
            this.manager.inventoryManager.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled);
        }
    }

    /// <summary>
    /// Opening with a target shows the cop or wife slots, or none for any other actor, and queues
    /// the first occupied bottom slot, falling back to the first player slot. Opening without a
    /// target keeps the previous slot list. Either way navigation is rebuilt at the end.
    /// </summary>
    public void ToggleBottomMenu(bool state, Transform targetActor = null)
    {
        if(state)
        {
            if(targetActor != null)
            {
                // The target must carry Player_Properties.
                Player_Properties actorProperties = targetActor.GetComponent<Player_Properties>();
                if (actorProperties.currentActorContent.actor == Manager.Actors.Cop)
                {
                    this.activeBottomSlots = this.copItemSlots;
                }
                else if (actorProperties.currentActorContent.actor == Manager.Actors.Wife)
                {
                    this.activeBottomSlots = this.wifeItemSlots;
                }
                else
                {
                    this.activeBottomSlots = null;
                }

                if(this.activeBottomSlots != null)
                {
                    this.ToggleSlots(this.activeBottomSlots, true);
                    GUI_InventorySlot firstSlot = this.FindFirstAvailableSlot(this.activeBottomSlots);
                    if (firstSlot != null)
                    {
                        this.queueSelectSlot = firstSlot;
                    }
                    else
                    {
                        this.queueSelectSlot = this.itemSlots[0];
                    }
                }
            }
            // The NPC panel is placed at y 200 when shown and back at 0 when hidden.
            this.inventoryButtonNPCRectTransform.anchoredPosition =
            new Vector2(this.inventoryButtonNPCRectTransform.anchoredPosition.x, 200f);
        }
        else if(!state)
        {
            if(this.activeBottomSlots != null)
            {
                this.ToggleSlots(this.activeBottomSlots, false);
                this.activeBottomSlots = null;
            }
            this.inventoryButtonNPCRectTransform.anchoredPosition =
            new Vector2(this.inventoryButtonNPCRectTransform.anchoredPosition.x, 0f);
        }

        this.bottomPanelIsOpen = state;
        this.inventoryButtonNPCRectTransform.gameObject.SetActive(state);
        this.UpdateSlots();
    }

    /// <summary>
    /// Compacts the player's items toward the front of the UI slots, one move per pass. Each pass
    /// finds the first empty slot and moves the next occupied slot after it into that hole, then
    /// restarts from the hole. Ordering ends when a pass reaches the last slot without moving
    /// anything.
    /// </summary>
    public void OrderPlayerInventoryItems()
    {
        int firstEmptyIndex = 0;
        bool isDetectingEmptySlot = false;
        bool isFinishedOrdering = false;

        // Example with slots A, empty, empty, B, C: the first pass moves B to index 1, the second
        // moves C to index 2, and the third finds only empty slots after index 2 and stops, giving
        // A, B, C, empty, empty. Each pass relies on GetInventorySlotObject seeing a moved object
        // in its new slot.
        while (!isFinishedOrdering)
        {
            for (int i = 0; i < manager.actorPlayerProperties.totalPlayerUI_Slots.Count; i++)
            {
                if (i >= firstEmptyIndex)
                {
                    Obj_Properties_Class slotObject = ToolsActors.GetInventorySlotObject(
                        manager.actorPlayerProperties.totalPlayerUI_Slots[i], manager.actorPlayerProperties.currentInventory);
                    
                    if (!isDetectingEmptySlot)
                    {
                        if (slotObject == null)
                        {
                            firstEmptyIndex = i;
                            isDetectingEmptySlot = true;
                        }
                    }
                    else
                    {
                        if (slotObject != null)
                        {
                            // UpdatePickUpParent re-parents the object onto the empty UI slot,
                            // which is how the move is recorded.
                            slotObject.GetComponent<Obj_Properties_Class>().UpdatePickUpParent(
                                manager.actorPlayerProperties.totalPlayerUI_Slots[firstEmptyIndex]);
                            isDetectingEmptySlot = false;
                            break;
                        }
                    }
                }

                // Reached only on a pass that did not break early, so a pass that moved an item
                // always leads to another pass.
                if (i == manager.actorPlayerProperties.totalPlayerUI_Slots.Count - 1)
                {
                    isFinishedOrdering = true;
                }
            }
        }
    }
}
