/*
 * Each frame, turns pointer, touch and gamepad input into a hover target, a selection, an
 * inventory drag and queued actions for the controlled actor. Update first recomputes
 * playerInputEnabled, picks the camera to cast from and flags gun or knife targeting. It then
 * calls DefineHoverObject to fill the hover fields and applies scene-specific hover redirects
 * before PlayerInputUpdate reads the trigger. On trigger down the hover fields are copied into the
 * selected fields, a held inventory item is dragged and snapped to slots, and on release
 * DefineTriggerUpAction routes to MouseLeftClick for a plain click or ClickAndDrag for a drag,
 * both queuing actions through ToolsActions.AddAction. The hover and selected fields,
 * secondarySelection, mouseButtonDown, snappedObjectSlot and draggedSelectedObject carry state
 * between these steps, while OnGUI can swap playerProperties and playerInteractions to another
 * actor so that every later step acts on that actor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using RenmeVia;
using RenmeVia.Vibration;
using static Floor_Reference;

public class Player_Navigation : MonoBehaviour
{
    /// <summary>
    /// Found in Awake through the object tagged PlayerInputReader. Almost every decision below
    /// reads cameras, inventory state, story flags or scene managers through it.
    /// </summary>
    private Manager manager;

    /// <summary>
    /// Taken from this GameObject in Awake, but OnGUI reassigns it to the wife's or cop's
    /// properties while debug control of that actor is on. Everything after that acts on the
    /// reassigned actor.
    /// </summary>
    private Player_Properties playerProperties;

    /// <summary>
    /// Paired with playerProperties and reassigned together with it in OnGUI. Action queries, queue
    /// edits and cancellations go through this reference.
    /// </summary>
    private Player_Interactions playerInteractions;

    [Header("Hover Object")]
    public Transform hoverObject; //The last object we hovered over
    /// <summary>
    /// Written by DefineHoverObject every frame and then possibly redirected in Update. A null
    /// value means nothing usable lies under the pointer, and the release logic treats that case as
    /// clicking empty space.
    /// </summary>
    public Collider hoverCollider;
    /// <summary>
    /// Derived from hoverPosition through ToolsObject.GetSelectedPosHotspot at the end of each
    /// hover pass. It is recomputed even when hoverObject is null, so it can describe the previous
    /// frame's position.
    /// </summary>
    public Manager.currentLocation hoverLocation;
    /// <summary>
    /// Not always the raw hit point: it is moved to a closed door's nearest trigger when the hit
    /// lies in that door's safe area, and to a valid floor position when the hit collider is tagged
    /// Floor.
    /// </summary>
    public Vector3 hoverPosition;

    [Header("Selected Object")]
    public Transform selectedObject; //The object we are selecting/dragging/dropping
    /// <summary>
    /// Copied from hoverObject on an accepted trigger down and cleared by ResetMouseClick.
    /// MouseLeftClick and FindValidFloorPosition also overwrite it with the final target, so after
    /// a click it can differ from what was pressed.
    /// </summary>
    public Collider selectedCollider;
    /// <summary>
    /// Copied from hoverLocation on trigger down. MouseLeftClick reads it to decide whether a floor
    /// click targets the closet, and FindValidFloorPosition recomputes it from the adjusted
    /// position.
    /// </summary>
    public Manager.currentLocation selectedLocation;
    /// <summary>
    /// Set from hoverPosition on trigger down, then replaced in MouseLeftClick with the hover
    /// position at release time. That value is moved again by actor avoidance before it becomes the
    /// walk waypoint.
    /// </summary>
    public Vector3 selectedPosition;

    [Header("Mouse Raycasting")]
    public float holdClickTime;
    /// <summary>
    /// True while an item from the actor's own inventory UI is being dragged. It makes the release
    /// call ClickAndDrag instead of MouseLeftClick, turns on gun or knife targeting in Update,
    /// changes hover redirects, and ResetMouseClick clears it.
    /// </summary>
    public bool secondarySelection;
    /// <summary>
    /// Update sets it each frame before DefineHoverObject runs. It is the inventory camera while
    /// the pointer is over the inventory area and the active world camera otherwise.
    /// DefineHoverObject does nothing while it is null.
    /// </summary>
    public Camera currentHoverCam;
    /// <summary>
    /// Recomputed at the start of every active Update by SetPlayerInputEnabledState. When it is
    /// false, releases go to the per-action switch in PlayerInputUpdate instead of
    /// DefineTriggerUpAction, and no drag starts.
    /// </summary>
    public bool playerInputEnabled;


    public RaycastHit hit;
    public bool mouseValid;
    /// <summary>
    /// Holds the hit chosen this frame, either the closest snappable sphere-cast hit or the plain
    /// raycast hit. Its collider tag decides how DefineHoverObject classifies the hover.
    /// </summary>
    public RaycastHit mouseRaycastHit;
    /// <summary>
    /// Capacity of the reusable sphere-cast buffer. SphereCastNonAlloc writes at most this many
    /// hits, so any further hits in a frame are never considered for snapping.
    /// </summary>
    const int MaxMouseRaycastHits = 20;
    RaycastHit[] mouseRaycastResults = new RaycastHit[MaxMouseRaycastHits];
    /// <summary>
    /// Radius of the gamepad pointer sphere cast. A larger value lets the cursor snap to snappable
    /// objects farther from the exact ray.
    /// </summary>
    public float GamePadSnapRadius = 0.01f;

    [Header("Mouse Input")]
    public bool mouseButtonDown;
    /// <summary>
    /// Time.fixedTime of the last accepted press. A new press counts only when more than 0.3
    /// seconds have passed since it. ResetLastMouseButtonDownTime can push it forward to block
    /// presses.
    /// </summary>
    public float getMouseButtonDownTime;
    /// <summary>
    /// Written by CheckIfStopCurrentPlayerActions. CheckIfStopCurrentPlayerActionIdle declares a
    /// local of the same name and leaves this field untouched.
    /// </summary>
    bool stopCurrentPlayerActions;
    /// <summary>
    /// Cleared and recomputed in every active Update. It is true only while a gun from the player
    /// actor's inventory is being dragged in the main or search camera, and it switches the raycast
    /// mask to actors.
    /// </summary>
    public bool isChoosingGunTarget;
    /// <summary>
    /// Recomputed each Update like the gun flag, but for a knife. DefineHoverObject then casts
    /// against the player mask instead of the actor mask.
    /// </summary>
    public bool isChoosingKnifeTarget;
    /// <summary>
    /// When true, DefineHoverObject casts against maskMouseRaycastPlayer, the same mask used for
    /// knife targeting and for the handcuffed-on-the-floor case.
    /// </summary>
    public bool isInputSelectedDebugObject;

    /// <summary>
    /// The pointer's screen position projected through the inventory camera at UIPlaneDistance. It
    /// is refreshed every frame while a selection is held and is the drag target and the point used
    /// for inventory slot searches.
    /// </summary>
    public Vector3 mouseInputUIWorldPos;

    /// <summary>
    /// Touch only. Set when a touch press did not start on an item in the actor's own inventory.
    /// The selection is dropped at once, and on release the hover under the finger becomes the
    /// selection.
    /// </summary>
    public bool isTouchHovering = false;
    /// <summary>
    /// The world slot the dragged item last snapped to. The controller vibrates only when this
    /// changes, so hovering over one slot vibrates once rather than every frame.
    /// </summary>
    public Transform lastSnappedSlot;

    /// <summary>
    /// Gamepad only. PlayerInputUpdate swaps it with the current screen point each frame, so the UI
    /// world position is taken from the point stored on the previous pass.
    /// </summary>
    Vector3 lastMouseScreenPos;
    /// <summary>
    /// The object the gamepad cursor is snapped to. When the same object wins again, the cursor is
    /// not re-snapped. ClearGamePadSnap resets it whenever a frame produces no snap.
    /// </summary>
    Transform gamePadSnapObject;

    /// <summary>
    /// Seconds between this trigger down and the previous accepted press. It is recorded on every
    /// trigger down, including presses that are rejected as too soon.
    /// </summary>
    public float lastClickTimeDifference;

    /// <summary>
    /// Set on the first drag frame of an own-inventory item and cleared by ResetMouseClick.
    /// DragSelectedObjectResetPosition uses it to return the item to its slot or leave it in a new
    /// one.
    /// </summary>
    public Transform draggedSelectedObject;
    [Header("Drag Selected Object")]
    public float UIPlaneDistance = 3.4f;
    /// <summary>
    /// Upward lift added to the dragged item while the inventory camera is the hover camera.
    /// worldDragobjectOffset is used with other cameras.
    /// </summary>
    public float UIDragObjectOffset = 0.1f; //value found through trial
    public float worldDragobjectOffset;
    /// <summary>
    /// Added to both x and z of the pointer's UI world position when placing a dragged item that
    /// has not snapped.
    /// </summary>
    public float targetOffset = 0.04f;
    /// <summary>
    /// An NPC inventory slot is chosen only when it lies closer than this to the pointer's UI world
    /// position.
    /// </summary>
    private float snapObjectToInventoryMaxDistance = 0.3f;
    /// <summary>
    /// A floor click closer than this to the actor queues no walk unless the actor is in a
    /// non-default state or the target lies in another hotspot.
    /// </summary>
    private float minimumClickToMoveDistance = 0.35f;

    /// <summary>
    /// Set true in DragSelectedObject when the item sits in a slot, and cleared at the start of
    /// each drag frame and in ResetMouseClick.
    /// </summary>
    bool smoothSnap = false;
    /// <summary>
    /// Rebuilt by DefineSnappedUIObjectSlot on every drag frame. Its selectedSlot is the placement
    /// used for slot snapping, the drop position in ClickAndDrag and the reparenting in
    /// DragSelectedObjectResetPosition.
    /// </summary>
    public SnappedObjectSlot snappedObjectSlot;
    /// <summary>
    /// Updated to currentHoverCam in DragSelectedObject whenever the hover camera changes.
    /// </summary>
    Camera previousCamera;

    [System.Serializable]
    public class PlayerSelection
    {
        public Transform selectedObject;
        public Collider collider;
        public Manager.currentLocation location;
        public Vector3 position;
    }

    [System.Serializable]
    public class SnappedObjectSlot
    {
        public Transform selectedSlotParent;
        public Transform selectedSlot;

        public Transform activeSlotParent;
        public Transform activeSlot;

        /// <summary>
        /// Either argument may be null. DefineSnappedUIObjectSlot passes two nulls when no slot
        /// qualifies, and code that checks selectedSlot against null reads that as not snapped.
        /// </summary>
        public SnappedObjectSlot(Transform selectedSlotParentRef, Transform selectedSlotRef)
        {
            selectedSlotParent = selectedSlotParentRef;
            selectedSlot = selectedSlotRef;

            activeSlotParent = selectedSlotParentRef;
            activeSlot = selectedSlotRef;
        }

        /// <summary>
        /// Drops every slot reference so the next drag starts unsnapped. ResetMouseClick calls it
        /// on each release.
        /// </summary>
        public void Clear()
        {
            selectedSlotParent = null;
            selectedSlot = null;

            activeSlotParent = null;
            activeSlot = null;
        }
    }

    /// <summary>
    /// Requires an object tagged PlayerInputReader that carries a Manager component. The two player
    /// components must sit on this same GameObject.
    /// </summary>
    public void Awake()
    {
        playerProperties = GetComponent<Player_Properties>();
        playerInteractions = GetComponent<Player_Interactions>();
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
    }

    /// <summary>
    /// Hover starts on this actor's own transform and collider, so the first frames compare against
    /// a non-null object. Other hold-time values are set through the per-press checks.
    /// </summary>
    public void Start()
    {
        hoverObject = transform;
        hoverCollider = transform.GetComponent<Collider>();
        holdClickTime = 0.35f;
    }

    /// <summary>
    /// Decides playerInputEnabled in three stages. First, the active action and animation must be
    /// on an allow list. Then two vetoes can revoke that. Finally a set of global story, camera,
    /// fade and debug conditions must all hold. Any failure falls through to false at the end. The
    /// result controls whether releases run DefineTriggerUpAction and whether drags can start.
    /// </summary>
    void SetPlayerInputEnabledState()
    {
        PlayerActions activePlayerAction = playerInteractions.activeActionInteraction.activePlayerAction;
        PlayerActionAnims activeActionAnim = playerInteractions.activeActionInteraction.activeActionAnim;

        bool canReceiveInput = false;
        // The allow list covers idle-like actions (Paused, None, WaitForActor), walking to
        // anything but the actor that blocks actions, the two handcuffed get-up animations, the
        // four self-stab animations, the listed interruptible actions, and GenericAction or
        // StartObservePickUpObject unless their animation is one of the named present, drinking,
        // phone-reaction or present-observing ones. InDialog or SayingLine, for example, are not
        // listed, so input stays disabled and clicks reach the per-action switch in
        // PlayerInputUpdate.
        if (activePlayerAction == PlayerActions.Paused ||
            activePlayerAction == PlayerActions.None ||
            activePlayerAction == PlayerActions.WaitForActor ||
            (activePlayerAction == PlayerActions.GoingTo && playerInteractions.currentBlockActionsActor != playerInteractions.activeAction.selectedObject) ||
            (activePlayerAction == PlayerActions.StandingUp &&
                (activeActionAnim == PlayerActionAnims.GetUpHandcuffed || activeActionAnim == PlayerActionAnims.GetUpHandcuffed_Slow)) ||
            (activePlayerAction == PlayerActions.KnifeAttack &&
                (activeActionAnim == PlayerActionAnims.KnifeAttack_Self_01 ||
                activeActionAnim == PlayerActionAnims.KnifeAttack_Self_02 ||
                activeActionAnim == PlayerActionAnims.KnifeAttack_Self_03 ||
                activeActionAnim == PlayerActionAnims.KnifeAttack_Self_04)) ||
            activePlayerAction == PlayerActions.SittingDown ||
            activePlayerAction == PlayerActions.UsingSwitch ||
            activePlayerAction == PlayerActions.UsingDoor ||
            activePlayerAction == PlayerActions.HandcuffReleasing ||
            activePlayerAction == PlayerActions.UsingBoltLock ||
            activePlayerAction == PlayerActions.DroppingObject ||
            activePlayerAction == PlayerActions.FireGunSelf ||
            activePlayerAction == PlayerActions.PickingObject ||
            activePlayerAction == PlayerActions.OpeningContainer ||
            activePlayerAction == PlayerActions.UnlockContainer ||
            (activePlayerAction == PlayerActions.GenericAction &&
                activeActionAnim != PlayerActionAnims.OpenPresentSet &&
                activeActionAnim != PlayerActionAnims.OpenPresent_Standing &&
                activeActionAnim != PlayerActionAnims.OpenPresent_SitTable &&
                activeActionAnim != PlayerActionAnims.OpenPresent_SitTable_Grab &&
                activeActionAnim != PlayerActionAnims.DrinkWater &&
                activeActionAnim != PlayerActionAnims.DrinkWater_SitTable_DropSurface &&
                activeActionAnim != PlayerActionAnims.DrinkWater_SitTable_Inventory &&
                activeActionAnim != PlayerActionAnims.DrinkWater_SitChair &&
                activeActionAnim != PlayerActionAnims.DrinkWater_SitCouchRight &&
                activeActionAnim != PlayerActionAnims.DrinkWater_Sit_CouchLeft &&
                activeActionAnim != PlayerActionAnims.DrinkWater_Sit_CouchLeft_DropSideTable &&
                activeActionAnim != PlayerActionAnims.DrinkWater_Sit_CouchLeft_PickDropSideTable &&
                activeActionAnim != PlayerActionAnims.FillMug_Drink_DropOnSurface &&
                activeActionAnim != PlayerActionAnims.Reaction_EndPhoneCall_Standing &&
                activeActionAnim != PlayerActionAnims.Reaction_EndPhoneCall_Table &&
                activeActionAnim != PlayerActionAnims.Reaction_EndPhoneCall_Chair &&
                activeActionAnim != PlayerActionAnims.Reaction_EndPhoneCall_CouchRight &&
                activeActionAnim != PlayerActionAnims.Reaction_EndPhoneCall_Couch_Left) ||
            (activePlayerAction == PlayerActions.StartObservePickUpObject &&
                activeActionAnim != PlayerActionAnims.ObserveStandingPresent &&
                activeActionAnim != PlayerActionAnims.ObserveCouchLeftPresent &&
                activeActionAnim != PlayerActionAnims.ObserveCouchRightPresent &&
                activeActionAnim != PlayerActionAnims.ObserveChairPresent &&
                activeActionAnim != PlayerActionAnims.ObserveSittingTablePresent &&
                activeActionAnim != PlayerActionAnims.ObserveSittingTablePresent_Grab))
        {
            canReceiveInput = true;
        }

        if (canReceiveInput)
        {
            // Even an allowed state is vetoed while the head of the global queue is the
            // end-phone-call reaction set. Only index 0 is checked, and only when the queue is not
            // empty.
            if (playerInteractions.globalActions.Count > 0 &&
                playerInteractions.globalActions[0].actionName == ActionID.ReactionAction &&
                playerInteractions.globalActions[0].selectedActionAnim == PlayerActionAnims.Reaction_EndPhoneCallSet)
            {
                canReceiveInput = false;
            }

            // Lying on the floor without handcuffs anywhere other than the bedroom also disables
            // input.
            if (playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom &&
                playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor &&
                playerProperties.isHandcuffed.state == false)
            {
                canReceiveInput = false;
            }
        }

        // Global gates: no actor blocking actions and no locked actor, no attack result on the
        // player actor, the named story not started, no cutscene, the player actor's task equal to
        // its idle task, not unconscious, not restarting, no dance pending, the fade fully
        // transparent (alpha exactly 0) and no debug overlay shown. The attack and task checks
        // read manager.actorPlayerProperties, not playerProperties, so they stay on that actor
        // even under OnGUI control swaps.
        if (canReceiveInput &&
            playerInteractions.currentBlockActionsBlocker == null &&
            playerInteractions.currentLockedActor == null &&
            manager.actorPlayerProperties.currentAttackedResult == default &&
            manager.storyFather.KilledByAaronStory.isStarted == false &&
            manager.timelineManager.inCutscene == false &&
            manager.actorPlayerProperties.currentActorContent.currentTask == manager.actorPlayerProperties.currentActorContent.IdleTask &&
            playerProperties.isUnconscious.state == false &&
            manager.storyPlayer.isRestarting.state == false &&
            manager.storyWife.readyToStartDancing.state == false &&
            manager.fade.fadeImage.color.a == 0f &&
            manager.guiDebug.showDebugUI == false &&
            manager.guiDebug.showDialogDebugUI == false &&
            manager.guiDebug.showLogMarkerDebugUI == false)
        {
            // The audio and music debug panels block input only while enabled without their
            // allowPlayerInput flag.
            if (manager.guiDebug.showAudioDebug.isEnabled == false || manager.guiDebug.debugAudio.allowPlayerInput)
            {
                if (manager.guiDebug.showMusicDebug.isEnabled == false || manager.guiDebug.debugMusic.allowPlayerInput)
                {
                    // Damage is an inclusive limit: 3 keeps input enabled, while 3.5 disables it.
                    // A pending press-any-key prompt disables input as well.
                    if (manager.readyToPressKeyToContinue == false && playerProperties.damage <= 3f)
                    {
                        playerInputEnabled = true;
                        return;
                    }
                }
            }
        }

        // Reached whenever any stage above fails, including every state not on the allow list.
        playerInputEnabled = false;
    }

	/// <summary>
	/// Forgets the snapped object and tells the input manager the cursor is free, so the next snap
	/// to the same object re-positions the cursor.
	/// </summary>
	private void ClearGamePadSnap()
    {
        gamePadSnapObject = null;
        manager.inputManager.SetCurorSnapped(false, Vector3.zero);
    }

    /// <summary>
    /// Fills hoverObject, hoverPosition, hoverCollider and hoverLocation for this frame, and leaves
    /// them untouched while currentHoverCam is null. Touch input over the inventory canvas picks
    /// the nearest inventory item by distance. Everything else casts from the hover camera through
    /// the pointer, optionally snapping the gamepad cursor, and classifies the hit by collider tag.
    /// Update runs it before PlayerInputUpdate so that a press sees this frame's hover.
    /// </summary>
    public void DefineHoverObject()
    {
        if (currentHoverCam != null)
        {
            // Touch over the inventory area uses a nearest-item search instead of physics, and
            // this branch never sets hoverLocation from a raycast hit.
            if (Input_Manager.currentInputMode == Input_Manager.InputMode.Touch && Inventory_Manager.currentCanvasType == PointerEventsController.CanvasType.Inventory && manager.inventoryManager.inputOverInventoryArea)
            {
                // The player's own inventory is searched by default. An NPC inventory canvas
                // switches the search to the actor currently being searched or used.
                Transform targetActor = transform;

                if (Inventory_Manager.currentCanvasTypeDetail == PointerEventsController.CanvasTypeDetail.InventoryNPC)
                {
                    targetActor = playerInteractions.currentPlayerIdleObject;
                }

                Player_Properties actorProperties = targetActor.GetComponent<Player_Properties>();
                // The raw touch position is placed on the inventory plane at UIPlaneDistance, then
                // converted to world space through the inventory camera.
                Vector3 inventorySearchPoint = new Vector3(Input_Manager.inputPlayerAction.rawPosition.x, Input_Manager.inputPlayerAction.rawPosition.y, UIPlaneDistance);
                Vector3 inventorySearchWorldPoint = manager.cameraController.inventoryCam.ScreenToWorldPoint(inventorySearchPoint);

                // Linear scan for the inventory object whose position is closest to the touch
                // point. Squared distances avoid square roots. An empty inventory leaves
                // closestObject null and clears the hover.
                float closestDist = float.MaxValue;
                Transform closestObject = null;
                foreach (Obj_Properties_Class inventoryObjProperties in actorProperties.currentInventory)
                {
                    float thisDist;
                    Vector3 diff = inventorySearchWorldPoint - inventoryObjProperties.gameObject.transform.position;
                    thisDist = diff.sqrMagnitude;
                    if (thisDist < closestDist)
                    {
                        closestDist = thisDist;
                        closestObject = inventoryObjProperties.gameObject.transform;
                    }
                }

                //Consider the object close enough to use
                //0.175f * 0.175f gives the max distance that would return a sucessfull raycast (it is a square sided spherecast but the engine is doing this check as a circle)
                //0.030624999f is the value * 0.175f (so we do not have to use sqrt, this should save some operations)
                if (closestObject != null && closestDist < 0.030624999f)
                {
                    hoverObject = closestObject;
                    hoverPosition = hoverObject.transform.position;
                    hoverCollider = hoverObject.GetComponent<Collider>();
                    hoverLocation = ToolsObject.GetSelectedPosHotspot(hoverPosition).location;
                }
                else
                {
                    hoverObject = null;
                }
            }
            else
            {
                // Mask choice: the player mask for debug selection, knife targeting, or a
                // handcuffed conscious actor on the floor who is not dragging. The actor mask is
                // used for gun targeting, and the default mask in every other case.
                LayerMask raycastLayerMask = manager.maskMouseRaycastDefault;
                if (isInputSelectedDebugObject || isChoosingKnifeTarget || (secondarySelection == false && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && playerProperties.isHandcuffed.state == true && playerProperties.isUnconscious.state == false))
                {
                    raycastLayerMask = manager.maskMouseRaycastPlayer;
                }
                else if (isChoosingGunTarget)
                {
                    raycastLayerMask = manager.maskMouseRaycastActors;
                }

                // The ray always starts at the hover camera, which is the inventory camera while
                // the pointer is over the inventory area.
                Ray mouseRaycast = currentHoverCam.ScreenPointToRay(Input_Manager.inputPlayerAction.rawPosition);
                // useGeneralRaycast stays true unless the gamepad snap finds an object, and
                // isDefaultResult decides whether the previous snap is cleared.
                bool useGeneralRaycast = true;
                bool foundValidRaycastHit = false;

                bool isDefaultResult = true;

                // Snapping runs only for a gamepad in pointer mode, with nothing held and the main
                // camera active. Zoomed views, inventory views and drags all use the plain
                // raycast.
                if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad &&
                    manager.inputManager.gamePadMode == Input_Manager.GamePadMode.Pointer &&
                    Input_Manager.inputPlayerAction != null &&
                    selectedObject == null && //We are not dragging something
                    manager.cameraController.currentActiveCam == manager.cameraController.mainCam) //We are not zoomed in or over the inventory
                {
                    // A thin sphere cast catches objects near the ray. Up to 20 hits within 100
                    // units are written into the shared buffer, and resultCount bounds the loop
                    // below.
                    int resultCount = Physics.SphereCastNonAlloc(mouseRaycast, GamePadSnapRadius, mouseRaycastResults, 100.0f, raycastLayerMask);
                    foundValidRaycastHit = resultCount > 0;
                    if (foundValidRaycastHit)
                    {
                        Transform closestValidObject = null;
                        Obj_Properties_Class closestValidObjectProperties = null;
                        float closestValidObjectDistance = float.MaxValue;
                        int closestValidObjectIndex = -1;
                        for (int i = 0; i < resultCount; i++)
                        {
                            // Hits are ranked by how close the contact point is to its collider's
                            // bounds center, not by distance from the camera. An object hit near
                            // its middle wins over one hit at its edge.
                            Vector3 diff = mouseRaycastResults[i].point - mouseRaycastResults[i].collider.bounds.center;
                            float thisDist = diff.sqrMagnitude;

                            if (thisDist < closestValidObjectDistance)
                            {
                                Transform objectTransform;
                                Obj_Properties_Class objectProperties;
                                // Only hits that resolve to a snappable interactive object can
                                // win. A closer non-snappable hit is skipped and does not block a
                                // farther snappable one.
                                if (IsObjectSnappable(mouseRaycastResults[i].collider.gameObject, out objectTransform, out objectProperties))
                                {
                                    closestValidObjectIndex = i;
                                    closestValidObjectDistance = thisDist;
                                    closestValidObject = objectTransform;
                                    closestValidObjectProperties = objectProperties;
                                }
                            }
                        }

                        if (closestValidObjectIndex >= 0)
                        {
                            mouseRaycastHit = mouseRaycastResults[closestValidObjectIndex];

                            // The same winner as last frame keeps the existing snap without moving
                            // the cursor again, so the player can still nudge the pointer within
                            // it.
                            if (closestValidObject == gamePadSnapObject)
                            {
                                isDefaultResult = false;
                                useGeneralRaycast = false;
                            }
                            else
                            {
                                gamePadSnapObject = closestValidObject;

                                isDefaultResult = false;
                                useGeneralRaycast = false;

                                // A new winner moves the cursor to the screen projection of its
                                // main collider's center and records it as the snap object.
                                Vector3 cursorSnapScreenPos = manager.cameraController.currentActiveCam.WorldToScreenPoint(closestValidObjectProperties.basicProperties.mainCollider.bounds.center);
                                manager.inputManager.SetCurorSnapped(true, cursorSnapScreenPos);
                            }
                        }
                    }
                }

                // Any frame without a snap result clears the snap, including every mouse and touch
                // frame and gamepad frames with nothing snappable.
                if (isDefaultResult)
                {
                    ClearGamePadSnap();
                }

                // Runs when no snap object was found, overwriting mouseRaycastHit with the first
                // hit along the ray within 100 units.
                if (useGeneralRaycast)
                {
                    foundValidRaycastHit = Physics.Raycast(mouseRaycast, out mouseRaycastHit, 100, raycastLayerMask);
                }

                if (foundValidRaycastHit)
                {
                    Debug.DrawLine(mouseRaycast.origin, mouseRaycastHit.point, new Color(0f, 0.2f, 1f, 1f), 0f, true);
                    // A bone hit stands for its character, so the hover becomes the root of the
                    // hierarchy while the collider and point stay the exact bone hit.
                    if (mouseRaycastHit.collider.tag == "Bone")
                    {
                        hoverObject = mouseRaycastHit.transform.root;
                        hoverPosition = mouseRaycastHit.point;
                        hoverCollider = mouseRaycastHit.collider;
                    }
                    else if (mouseRaycastHit.collider.tag == "Collision")
                    {
                        // A collision surface whose normal points exactly up gives no hover. Walls
                        // and other non-upward faces remain clickable.
                        if (mouseRaycastHit.normal == Vector3.up) //Check if mouseRaycast is hitting the collision above the hallways (when the player is on top apartment)
                        {
                            hoverObject = null;
                        }
                        else
                        {
                            hoverObject = mouseRaycastHit.collider.transform;
                            hoverPosition = mouseRaycastHit.point;
                            hoverCollider = mouseRaycastHit.collider;

                            // When the hit lies inside a closed door's safe area, the hover
                            // position moves to that door's nearest trigger. Only the first
                            // matching door is used.
                            if (manager != null)
                            {
                                if (manager.allDoorsList.Count > 0)
                                {
                                    foreach (Obj_Properties_Class door in manager.allDoorsList)
                                    {
                                        if (door.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
                                        {
                                            if (door.doorProperties.IsPosInsideDoorSafeArea(hoverPosition))
                                            {
                                                Transform doorTrigger = door.doorProperties.GetClosestDoorTriggerToPos(hoverPosition);
                                                hoverPosition = doorTrigger.position;
                                                break; //We found our door, lets leave the loop.
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (mouseRaycastHit.collider.tag == "Object")
                    {
                        // Tagged object parts resolve to their owning interactive object. The
                        // result is null when that object is marked not interactive or no
                        // properties component is found.
                        hoverObject = GetObjectFromRaycastHit(mouseRaycastHit.collider.gameObject);
                        hoverPosition = mouseRaycastHit.point;
                        hoverCollider = mouseRaycastHit.collider;
                    }
                    else
                    {
                        hoverObject = mouseRaycastHit.collider.transform;
                        hoverPosition = mouseRaycastHit.point;
                        hoverCollider = mouseRaycastHit.collider;
                    }

                    // Checked on the resolved hover collider, so only hits tagged Floor have their
                    // point replaced by a valid floor position for this actor.
                    if (hoverCollider.tag == "Floor")
                    {
                        hoverPosition = ToolsActors.GetValidFloorPosFromPoint(manager, playerProperties, hoverPosition);
                    }
                }
                else
                {
                    hoverObject = null;
                }
                // With no hit, hoverObject is null but the location is still computed from the
                // last stored hoverPosition.
                hoverLocation = ToolsObject.GetSelectedPosHotspot(hoverPosition).location;
            }
        }
    }

    /// <summary>
    /// Maps a hit GameObject to the transform that owns its Obj_Properties_Class, either on the hit
    /// object itself or through an Obj_Properties_Pointer to a parent. It returns null, logging an
    /// error, when neither component exists. It also returns null without logging when the resolved
    /// object is flagged notInteractive.
    /// </summary>
    Transform GetObjectFromRaycastHit(GameObject selectedHit)
    {
        Transform chosenTransform = null;
        Obj_Properties_Class tempHoverProperties = selectedHit.GetComponent<Obj_Properties_Class>();
        if (tempHoverProperties == null)
        {
            //New object setup for script on the root of the character
            Obj_Properties_Pointer objPointerProperties = selectedHit.GetComponent<Obj_Properties_Pointer>();
            if (objPointerProperties == null)
            {
                Debug.LogError("ERROR: " + selectedHit.transform.name + " child of " + selectedHit.transform.root.name + " is tagged as object but can't find the objPropertiesComponent OR the objPropertiesPointer!");
            }
            else
            {
                tempHoverProperties = objPointerProperties.parentObjectProperties;
            }
        }

        if (tempHoverProperties != null)
        {
            if (tempHoverProperties.notInteractive == false)
            {
                chosenTransform = tempHoverProperties.transform;
            }
        }
        else
        {
            Debug.LogError("ERROR: Could not find a valid Hover object for the " + selectedHit.transform.name + " child of " + selectedHit.transform.root.name + "!");
        }

        return chosenTransform;
    }

    /// <summary>
    /// True only for objects the gamepad cursor may snap to: a pickup resting on a drop surface,
    /// any bolt lock, or a static peephole or switch. The out values stay null unless it returns
    /// true, and anything not tagged Object fails at once.
    /// </summary>
    bool IsObjectSnappable(GameObject testObj, out Transform snapObj, out Obj_Properties_Class objProperties)
    {
        snapObj = null;
        objProperties = null;

        if (testObj.tag != "Object")
        {
            return false;
        }

		Transform objectParent = GetObjectFromRaycastHit(testObj);
		if (objectParent == null)
		{
			return false;
		}

		Obj_Properties_Class objProperty = objectParent.GetComponent<Obj_Properties_Class>();

        if (objProperty != null)
        {
            if ((objProperty.objectClass == Obj_Properties_Class.objectClassList.PickUp && objProperty.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface) ||
                objProperty.objectClass == Obj_Properties_Class.objectClassList.BoltLock ||
                (objProperty.objectClass == Obj_Properties_Class.objectClassList.Static && (objProperty.usableType == Obj_Properties_Class.usableTypeList.Peephole || objProperty.usableType == Obj_Properties_Class.usableTypeList.Switch)))
            {
                snapObj = objectParent;
                objProperties = objProperty;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Works out whether a new selection should interrupt the current activity. It starts at true,
    /// and the rules below can clear it: a handcuffed stand-up with a floor or collision selection,
    /// walking, or a selection tied to the current idle object. Nothing happens when selectedObject
    /// is null, and StopAllActions runs only when state is true.
    /// </summary>
    public void CheckIfStopCurrentPlayerActions(bool state)
    {
        stopCurrentPlayerActions = true;

        if (selectedObject != null)
        {
            bool isSelectedObject = selectedObject.tag == "Object";
            bool isSelectedFloor = selectedObject.tag == "Floor";
            bool isSelectedCollider = selectedObject.tag == "Collision";

            bool isHoverObject = hoverObject != null && hoverObject.tag == "Object";

            Obj_Properties_Class targetObjProperties = isSelectedObject ? selectedObject.GetComponent<Obj_Properties_Class>() : null;
            Obj_Properties_Class hoverObjProperties = isHoverObject ? hoverObject.GetComponent<Obj_Properties_Class>() : null;

            Obj_Properties_Class.objectClassList targetObjectClass = targetObjProperties != null ? targetObjProperties.objectClass : Obj_Properties_Class.objectClassList.Invalid;

            // With no idle activity, only a handcuffed stand-up given a floor or collision target,
            // or any walk in progress, is protected from stopping.
            if (playerInteractions.currentPlayerIdle == PlayerActionIdles.None)
            {
                //If the player is in the middle of an unlock animation and the selected is still the current player then dont cancel the animation
                if ((isSelectedCollider || isSelectedFloor) && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && playerProperties.isHandcuffed.state == true)
                {
                    stopCurrentPlayerActions = false;
                }
                //I made this so we can unlock objects without the pointer hovering over the objects
                if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
                {
                    stopCurrentPlayerActions = false;
                }
            }
            else
            {
                switch (playerInteractions.currentPlayerIdle)
                {
                    // Using a container: dragging an inventory or container item back onto the
                    // container or into the inventory area keeps the idle. So does selecting the
                    // container itself or one of its contents.
                    case PlayerActionIdles.UsingContainer:
                        if (isSelectedObject)
                        {
                            if (secondarySelection == true)
                            {
                                if (targetObjProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI ||
                                    targetObjProperties.pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject)
                                {
                                    if (hoverObject == playerInteractions.currentPlayerIdleObject ||
                                        (hoverObject == null && manager.inventoryManager.inputOverInventoryArea == true))
                                    {
                                        stopCurrentPlayerActions = false;
                                        // This break leaves the whole switch, so the checks later
                                        // in the same case are skipped once the drag rule has
                                        // decided.
                                        break;
                                    }
                                }
                            }

                            if (selectedObject == playerInteractions.currentPlayerIdleObject ||
                                targetObjProperties.pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject)
                            {
                                stopCurrentPlayerActions = false;
                            }
                        }
                        break;

                    // Searching an actor: dropping an inventory item into the inventory area or
                    // onto an item of the searched actor keeps the search. So does selecting the
                    // searched actor or one of its items.
                    case PlayerActionIdles.SearchingActor:
                        if (secondarySelection == true && isSelectedObject)
                        {
                            if (targetObjProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI)
                            {
                                if ((hoverObject == null && manager.inventoryManager.inputOverInventoryArea == true) ||
                                    (isHoverObject && hoverObjProperties.pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject))
                                {
                                    stopCurrentPlayerActions = false;
                                    break;
                                }
                            }
                        }

                        if (selectedObject == playerInteractions.currentPlayerIdleObject ||
                            (isSelectedObject && targetObjProperties.pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject))
                        {
                            stopCurrentPlayerActions = false;
                        }
                        break;

                    // Observing a pickup: selecting the observed object keeps the observation. The
                    // phone and manual-clock test only logs a message.
                    case PlayerActionIdles.ObservePickUpObject:
                        if (selectedObject == playerInteractions.currentPlayerIdleObject)
                        {
                            Obj_Properties_Class idleObjectProperties = playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();

                            if (idleObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Phone && playerInteractions.activePhonecallPhone == null ||
                                (idleObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Clock && idleObjectProperties.clockVariables.clockManager.currentClockMode == ClockModes.Manual))
                            {
                                Debug.Log("Using phone UI.");
                            }

                            stopCurrentPlayerActions = false;
                        }
                        break;

                    case PlayerActionIdles.UsingStaticObject:
                        if (selectedObject == playerInteractions.currentPlayerIdleObject)
                        {
                            stopCurrentPlayerActions = false;
                        }
                        break;
                }
            }

            // Only with state true does the decision lead to StopAllActions. A false state only
            // sets the field.
            if (state == true && stopCurrentPlayerActions == true)
            {
                playerInteractions.StopAllActions();
            }
        }
    }

    /// <summary>
    /// Variant of the check above that returns its verdict instead of acting on it.
    /// DefineTriggerUpAction calls it when an idle is active to decide whether to cancel that idle.
    /// Unlike the other method it has no rule for the no-idle case, toggles observation off only on
    /// a plain click, and in SearchingActor accepts a hovered item only when it is also in the
    /// actor UI.
    /// </summary>
    public bool CheckIfStopCurrentPlayerActionIdle()
    {
        bool stopCurrentPlayerActions = true;
		if (selectedObject != null)
		{
			bool isSelectedObject = selectedObject.tag == "Object";
			bool isHoverObject = hoverObject != null && hoverObject.tag == "Object";

			Obj_Properties_Class targetObjProperties = isSelectedObject ? selectedObject.GetComponent<Obj_Properties_Class>() : null;
			Obj_Properties_Class hoverObjProperties = isHoverObject ? hoverObject.GetComponent<Obj_Properties_Class>() : null;


			switch (playerInteractions.currentPlayerIdle)
			{
				case PlayerActionIdles.UsingContainer:
					if (isSelectedObject)
					{
						if (secondarySelection == true)
						{
							if (targetObjProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI ||
								targetObjProperties.pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject)
							{
								if (hoverObject == playerInteractions.currentPlayerIdleObject ||
									(hoverObject == null && manager.inventoryManager.inputOverInventoryArea == true))
								{
									stopCurrentPlayerActions = false;
									break;
								}
							}
						}

						if (selectedObject == playerInteractions.currentPlayerIdleObject ||
							targetObjProperties.pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject)
						{
							stopCurrentPlayerActions = false;
						}
					}
					break;

				case PlayerActionIdles.SearchingActor:
					if (secondarySelection == true && isSelectedObject)
					{
						if (targetObjProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI)
						{
							if ((hoverObject == null && manager.inventoryManager.inputOverInventoryArea == true) ||
								(isHoverObject && hoverObjProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI && hoverObjProperties.pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject))
							{
								stopCurrentPlayerActions = false;
								break;
							}
						}
					}

					if (selectedObject == playerInteractions.currentPlayerIdleObject ||
						(isSelectedObject && targetObjProperties.pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject))
					{
						stopCurrentPlayerActions = false;
					}
					break;

				case PlayerActionIdles.ObservePickUpObject:
					// A second plain click on the observed object returns false, keeping the idle
					// so that the queued action can toggle the observation off. During a drag the
					// result stays true.
					if (selectedObject == playerInteractions.currentPlayerIdleObject && secondarySelection == false) //Allows the player to toggle off observing the pick up object 
					{
						stopCurrentPlayerActions = false;
					}
					break;

				case PlayerActionIdles.UsingStaticObject:
					if (selectedObject == playerInteractions.currentPlayerIdleObject)
					{
						stopCurrentPlayerActions = false;
					}
					break;
			}
		}
		return stopCurrentPlayerActions;
    }

    /// <summary>
    /// Moving the press time to now makes PlayerInputUpdate ignore presses for the next 0.3
    /// seconds.
    /// </summary>
    public void ResetLastMouseButtonDownTime()
    {
        getMouseButtonDownTime = Time.fixedTime;
    }

    /// <summary>
    /// Per-frame driver, active only while the actor's content is active. The order matters: input
    /// state, camera, targeting flags, the hover raycast, hover redirects, and finally the press
    /// and release handling and inventory update. The late handling therefore sees the redirected
    /// hover of this same frame.
    /// </summary>
    void Update()
    {
        if (playerProperties.currentActorContent.isActive)
        {
            SetPlayerInputEnabledState();

            // The pointer over the inventory area casts from the inventory camera, so inventory
            // items can be hovered. Otherwise the active world camera is used.
            if (manager.inventoryManager.inputOverInventoryArea)
            {
                currentHoverCam = manager.cameraController.inventoryCam;
            }
            else
            {
                currentHoverCam = manager.cameraController.currentActiveCam;
            }

            // Targeting flags are cleared every frame and set again only while a world-view drag
            // of the player actor's own gun or knife is held. Releasing or moving over the
            // inventory ends targeting.
            isChoosingGunTarget = false;
            isChoosingKnifeTarget = false;
            if (secondarySelection == true && selectedObject != null && selectedObject.tag == "Object" && currentHoverCam != manager.cameraController.inventoryCam)
            {
				if (manager.cameraController.currentActiveCam == manager.cameraController.mainCam ||
                   manager.cameraController.currentActiveCam == manager.cameraController.searchActorCam)
				{
					Obj_Properties_Class objProperties = selectedObject.GetComponent<Obj_Properties_Class>();
					if (objProperties.pickUpProperties.objParentContainer == manager.actorPlayer)
					{
						if (objProperties.usableType == Obj_Properties_Class.usableTypeList.Gun)
						{
							isChoosingGunTarget = true;
						}
						if (objProperties.usableType == Obj_Properties_Class.usableTypeList.Knife)
						{
							isChoosingKnifeTarget = true;
						}
					}
				}
            }

            //Update before real input so player can click items in the inventory
            Transform prevHoverObject = hoverObject;
            DefineHoverObject();

            // Touch has no hover cursor, so a sound marks each newly touched interactive object of
            // the listed classes and usable types.
            if (Input_Manager.currentInputMode == Input_Manager.InputMode.Touch && 
                hoverObject != null && 
                hoverObject != prevHoverObject && 
                hoverObject.tag == "Object")
            {
                Obj_Properties_Class hoverObjectProperties = hoverObject.GetComponent<Obj_Properties_Class>();

                if (hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp ||
                    hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Sit ||
                    hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Container ||
                    hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Door ||
                    hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock ||
                    (hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Static &&
                    (  hoverObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Phone ||
                       hoverObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Peephole ||
                       hoverObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Switch ||
                       hoverObjectProperties.usableType == Obj_Properties_Class.usableTypeList.ToiletFlush))
                )
                {
                    // Items removed from the world or held in a hand make no hover sound.
                    if (hoverObjectProperties.pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.RemovedFromWorld &&
                        hoverObjectProperties.pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.ActorHand
                       )
                    {
                        manager.sfxInteractions.PlaySingleAudioInventoryEventInstance(ToolsAudio.eventCursor, TrackID.CursorHoverItem);
                    }
                }
            }

            // Scene-specific redirects of the hover, applied before input handling so presses and
            // releases act on the redirected object.
            if (hoverObject != null)
            {
                if (ToolsScenes.activeSceneType == SceneType.Apartment)
                {
                    if (secondarySelection == true)
                    {
                        // While dragging, the toilet flush stands for its parent toilet, so the
                        // dragged item targets the toilet.
                        if (hoverObject.tag == "Object" && hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.Static && hoverObject.GetComponent<Obj_Properties_Class>().baseDescription.objectID == ObjectID.ToiletFlush)
                        {
                            hoverObject = hoverObject.GetComponent<Obj_Properties_Class>().toiletFlushVariables.parentToilet.transform;
                        }
                        else if ((playerInteractions.currentPlayerIdle != PlayerActionIdles.UsingContainer ||
                                 playerInteractions.currentPlayerIdleObject != manager.apartmentManager.objDrawer.transform) &&
                            hoverObject == manager.apartmentManager.objDrawer.transform)
                        {
                            hoverObject = manager.apartmentManager.objDrawerDropSurface.transform;
                        }
                    }
                    else if (hoverObject == manager.apartmentManager.objDrawerDropSurface.transform)
                    {
                        hoverObject = manager.apartmentManager.objDrawer.transform;
                    }

                    // On the main camera the bathroom vent redirects to the cabinet.
                    if (hoverObject == manager.apartmentManager.objVent_Bathroom.transform && manager.cameraController.currentActiveCam == manager.cameraController.mainCam)
                    {
                        hoverObject = manager.apartmentManager.objCabinet.transform;
                    }
                    else
                    {
                        Obj_Properties_Class hoverObjectProperties = hoverObject.tag == "Object" ? hoverObject.GetComponent<Obj_Properties_Class>() : null;

                        // Pickups inside a container cannot be hovered outside the secondary
                        // camera. The exception is the container currently being opened or closed,
                        // whose pickups redirect the hover to the container itself.
                        if (hoverObjectProperties != null && hoverObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp && hoverObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container &&
                            manager.cameraController.currentActiveCam != manager.cameraController.secondaryCam)
                        {
                            if ((playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.OpeningContainer ||
                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.ClosingContainer) &&
                                playerInteractions.activeAction.selectedObject != null &&
                                hoverObjectProperties.pickUpProperties.objParentContainer == playerInteractions.activeAction.selectedObject)
                            {
                                //Actively opening or closing the drawer and while doing so wants to interact with the contents (not the drawerDropSurface in front)
                                //Allows the player to interact with the pickupable contents in front of the drawer without having to wait for it to open
                                hoverObject = playerInteractions.activeAction.selectedObject;
                            }
                            else
                            {
                                hoverObject = null;
                            }
                        }
                    }

                }
                else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
                {
                    // Outside the apartment in this scene only the front door stays hoverable.
                    // Hovers located outside or in the bedroom, closet or kitchen are cleared, and
                    // other locations are left as they are.
                    if (playerProperties.isInsideApartment.state == false) //Player is not inside the apartment
                    {
                        //Here the player can ONLY interact with the door handle, block any other action
                        if (hoverObject != manager.apartmentAloneManager.doorFront.transform)
                        {
                            if (hoverLocation == Manager.currentLocation.ExteriorBuilding ||
                                hoverLocation == Manager.currentLocation.Bedroom ||
                                hoverLocation == Manager.currentLocation.Closet ||
                                hoverLocation == Manager.currentLocation.Kitchen)
                                hoverObject = null;
                        }
                    }
                }
            }

            // No press or release handling and no inventory update while the main menu, any debug
            // overlay, or the debug or skip-dialog canvas is active. The hover computed above is
            // kept.
            if (manager.worldInteractions.showingMainMenu == false &&
                manager.guiDebug.showDebugUI == false &&
                manager.guiDebug.showDialogDebugUI == false &&
                manager.guiDebug.showLogMarkerDebugUI == false &&
                Inventory_Manager.currentCanvasType != PointerEventsController.CanvasType.Debug &&
                Inventory_Manager.currentCanvasType != PointerEventsController.CanvasType.SkipDialog)
            {
                //Update real input after so player clicking items in inventory doesnt overwrite their hoverObject
                if (playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.InDialog ||
                    playerInteractions.currentConversation == null ||
                    playerInteractions.currentConversation.currentDialogInteractions.currentState != DialogStates.DisplayingReplies)
                {
                    PlayerInputUpdate();
                    manager.inventoryManager.UpdateInventoryManager();
                }
            }
        }
    }

    /// <summary>
    /// Runs in Unity's GUI pass, possibly several times per frame. Each pass points
    /// playerProperties and playerInteractions at the wife or cop when its debug control flag is on
    /// and that actor exists, and back at the player actor otherwise. Update then acts on whichever
    /// actor was chosen.
    /// </summary>
    void OnGUI()
    {
        if (playerProperties.currentActorContent.isActive == true)
        {
            if (manager.inputManager.inputControlWife.state == true && manager.actorWifeProperties != null)
            {
                GUI.Label(new Rect(AspectUtility.screenWidth - 200, 20, 200, 30), "CONTROLLING WIFE!");
                playerProperties = manager.actorWifeProperties;
                playerInteractions = manager.actorWifeInteractions;
            }
            else if (manager.inputManager.inputControlCop.state == true && manager.actorCopProperties != null)
            {
                GUI.Label(new Rect(AspectUtility.screenWidth - 200, 20, 200, 30), "CONTROLLING COP!");
                playerProperties = manager.actorCopProperties;
                playerInteractions = manager.actorCopInteractions;
            }
            else
            {
                playerProperties = manager.actorPlayerProperties;
                playerInteractions = manager.actorPlayerInteractions;
            }
        }
    }

    /// <summary>
    /// Handles the trigger for this frame in three phases. A press copies the hover into the
    /// selection. Gamepad special cases follow. While a selection is held or back is released, the
    /// method updates dragging, and on release it dispatches the action and resets the click. Apart
    /// from the gamepad UI-mode early return, every path ends with guiObject.TriggerUpdates.
    /// </summary>
    void PlayerInputUpdate()
    {
        bool mouseButtonDownThisFrame = false;
        if (Input_Manager.inputPlayerAction.triggerDown)
        {
            float timeSinceMouseButtonDown = Time.fixedTime - getMouseButtonDownTime;
            lastClickTimeDifference = timeSinceMouseButtonDown;
            // A press counts only more than 0.3 s after the last accepted one and while nothing is
            // held. Pressing 0.2 s after the last accepted press is ignored, but it is still
            // recorded in lastClickTimeDifference.
            if (timeSinceMouseButtonDown > 0.3f && mouseButtonDown == false)
            {
                mouseButtonDownThisFrame = true;
                // A press over nothing still counts as this frame's press for dialog skipping, but
                // it selects nothing, so the held block below does not run.
                if (hoverObject != null)
                {
                    selectedObject = hoverObject;
                    selectedCollider = hoverCollider;
                    selectedPosition = hoverPosition;
                    selectedLocation = hoverLocation;
                    mouseButtonDown = true;
                    getMouseButtonDownTime = Time.fixedTime;
                }
            }
        }

        //If we always have a selectedObject whilst using gamepad as the mode, then we can just clear as the last thing we did is tap even if we didnt get it triggered up this frame.
        //We don't want a case where our first tap actual trigger was on a UI element, but then we tap again and move the cursor over a selectable element and increment the selection
        //Cases where the UI should be snapping to an object, but suddenly stops moving the cursor.
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad && manager.inputManager.gamePadMode == Input_Manager.GamePadMode.UI)
        {
            if (mouseButtonDown)
            {
                ResetMouseClick();
                manager.guiObject.TriggerUpAction();
            }

            return;
        }

        // A fresh press during an apartment dialog skips the current line.
        if (mouseButtonDownThisFrame)
        {
            if (ToolsScenes.activeSceneType == SceneType.Apartment && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
            {
                playerInteractions.currentConversation.currentDialogInteractions.SkipDialogLineAction();
            }
        }

        // The gamepad back button leaves an idle activity shown in the secondary camera. It does
        // not apply while observing is already stopping, during a phone call, or while the
        // inventory is open or an item is being dragged.
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad &&
            manager.inputManager.inputBackButton.triggerDown &&
            playerInteractions.currentPlayerIdle != PlayerActionIdles.None &&
            manager.cameraController.currentActiveCam == manager.cameraController.secondaryCam &&
            playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.StopObservePickUpObject &&
            manager.phoneManager.activePlayerPhone == null &&
            manager.inventoryManager.IsOpenOrDraggingItem() == false &&
            draggedSelectedObject == null)
        {
            ResetMouseClick();
            playerInteractions.StopAllActions();
        }

        bool isGamePadBackUp = false;
        bool isCancelTriggerUp = false;
        // Only in gamepad non-UI mode can the back button end a selection. isCancelTriggerUp is
        // true when input is enabled and the current action is not Paused, walking, a generic
        // action or None.
        if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad && manager.inputManager.gamePadMode != Input_Manager.GamePadMode.UI)
        {
            isGamePadBackUp = manager.inputManager.inputBackButton.triggerUp;

            bool canDisplayCancelButton = false;
            PlayerActions currentAction = playerInteractions.activeActionInteraction.activePlayerAction;
            if (playerInputEnabled &&
                currentAction != PlayerActions.Paused &&
                currentAction != PlayerActions.GoingTo &&
                currentAction != PlayerActions.GoingToLocked &&
                currentAction != PlayerActions.GenericAction &&
                currentAction != PlayerActions.None)
            {
                canDisplayCancelButton = true;
            }
            isCancelTriggerUp = canDisplayCancelButton;
        }

        //Clear the selected data as soon as the trigger is released, even if something does not get started off the item we just released on
        if (mouseButtonDown || isGamePadBackUp)
        {
            // Back-release frames skip the pointer projection and drag update.
            if (isGamePadBackUp == false)
            {
                Vector3 inventorySearchPoint = new Vector3(Input_Manager.inputPlayerAction.rawPosition.x, Input_Manager.inputPlayerAction.rawPosition.y, UIPlaneDistance);

                // In gamepad mode the point used is the one stored on the previous pass, and the
                // current point is saved for the next one, so the UI world position lags by one
                // pass.
                if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
                {
                    Vector3 temp = inventorySearchPoint;
                    inventorySearchPoint = lastMouseScreenPos;
                    lastMouseScreenPos = temp;
                }

                mouseInputUIWorldPos = manager.cameraController.inventoryCam.ScreenToWorldPoint(inventorySearchPoint);

                // Drag handling needs input enabled and no touch hover. On touch, isTouchHovering
                // stops later frames of the same press from reading the selection that was just
                // cleared.
                if (playerInputEnabled == true && isTouchHovering == false)
                {
                    Obj_Properties_Class selectedObjectPropertyComponent = selectedObject.GetComponent<Obj_Properties_Class>();
                    bool isHoveringAnInventoryItem = selectedObject.tag == "Object" &&
                        selectedObjectPropertyComponent.objectClass == Obj_Properties_Class.objectClassList.PickUp &&
                        selectedObjectPropertyComponent.pickUpProperties.objParentContainer == transform &&
                        selectedObjectPropertyComponent.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI;

                    // A drag starts or continues when the held object is in this actor's own
                    // inventory UI, the pointer is no longer over it, no dialog is active and
                    // prove-restart mode is off. secondarySelection then stays true, and the slot
                    // and item position update every frame.
                    if (manager.storyWife.proveRestartMode.state == false &&
                        hoverObject != selectedObject &&
                        playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.InDialog &&
                        isHoveringAnInventoryItem)
                    {
                        secondarySelection = true;
                        DefineSnappedUIObjectSlot();
                        DragSelectedObject();
                    }
                    else
                    {
                        // A touch press that did not start on an own inventory item drops the
                        // selection and waits for release, where the object under the finger is
                        // selected instead.
                        if(Input_Manager.currentInputMode == Input_Manager.InputMode.Touch && isHoveringAnInventoryItem == false)
                        {
                            selectedObject = null;
                            selectedCollider = null;
                            isTouchHovering = true;
                        }
                        secondarySelection = false;
                    }
                }
            }

            // mouseCancel covers a trigger release or a gamepad back release that is allowed to
            // cancel. A back release that is not allowed to cancel still ends the selection
            // without an action.
            bool gamePadCancel = isGamePadBackUp && isCancelTriggerUp;
            bool mouseCancel = gamePadCancel || Input_Manager.inputPlayerAction.triggerUp;
            if (mouseCancel || isGamePadBackUp)
            {
                // A touch press without a drag selects whatever is under the finger at release.
                if (isTouchHovering && hoverObject != null)
                {
                    selectedObject = hoverObject;
                    selectedCollider = hoverCollider;
                    selectedPosition = hoverPosition;
                    selectedLocation = hoverLocation;
                    mouseButtonDown = true;
                }
                isTouchHovering = false;

                // Every trigger release settles a dragged item, either back into its slot or into
                // the actor slot it was dropped on, before any action runs.
                if (mouseCancel)
                {
                    DragSelectedObjectResetPosition();
                }

                // With input enabled the release runs the normal click or drag logic. The
                // gamePadCancel flag stops a back-button release from clicking.
                if (playerInputEnabled && mouseCancel)
                {
                    DefineTriggerUpAction(gamePadCancel);
                }
                else
                {
                    // With input disabled or a bare back release, the release only affects the
                    // current non-interactive action: it skips lines, exits dialogs or gives up a
                    // story beat. The cases with only a break do nothing.
                    switch (playerInteractions.activeActionInteraction.activePlayerAction)
                    {
                        case PlayerActions.GoingTo:
                            break;

                        case PlayerActions.DancingStartPartner:
                        case PlayerActions.DancingStart:
                            break;

                        case PlayerActions.GenericAction:
                            break;

                        case PlayerActions.MakeLove:
                            break;

                        case PlayerActions.DescribePickUpObject:
                            // Clicking the object being described skips to the next line, and
                            // clicking anything else ends the description and stops all actions.
                            if (selectedObject == playerInteractions.currentPlayerIdleObject)
                            {
                                GetComponent<Dialog_Interactions>().SkipDialogLineAction();
                            }
                            else
                            {
                                playerInteractions.dialogInteractions.ExitDialog();
                                playerInteractions.StopAllActions();
                            }
                            break;

                        case PlayerActions.InDialog:
                            if (playerInteractions.currentConversation != null && (playerInteractions.currentConversation.currentDialogInteractions == null || playerInteractions.currentConversation.currentDialogInteractions.currentDialog == null))
                            {
                                Utilities.LogError("ERROR: PLAYER PlayerActions.InDialog BUT currentDialog = null!");
                            }
                            else
                            {

                                // A click during the wife's idle moment starts the interruption,
                                // unless the interrupt story has begun or the moment has ended.
                                if (manager.storyWife.idleMomentStart.state == true &&
                                    manager.storyPlayer.IdleMomentsInterruptStory.isStarted == false &&
                                    manager.storyWife.endIdleMoment.state == false)
                                {
                                    manager.storyPlayer.InterruptIdleMoment();
                                }
                                else if (playerInteractions.currentConversation != null && playerInteractions.currentConversation.currentDialogInteractions != null && (playerInteractions.currentConversation.currentDialogInteractions.currentDialog.dialogName == "tellAboutDinner" || playerInteractions.currentConversation.currentDialogInteractions.currentDialog.dialogName == "tellAboutDinner_sarahStressedOut" || playerInteractions.currentConversation.currentDialogInteractions.currentDialog.dialogName == "wifeKissAaron") &&
                                    manager.storyPlayer.knowsAboutDinner.state == true && manager.storyPlayer.restartDay.total > 3
                                    )
								{
                                    // The dinner dialog that has reached script position 1 grants
                                    // the two dinner knowledge entries before exiting.
                                    if (playerInteractions.currentConversation.currentDialogInteractions.currentDialog.dialogName == "tellAboutDinner" && playerInteractions.currentConversation.currentDialogInteractions.currentScript.scriptPosition >= 1)
                                    {
                                        manager.knowledgeInteractions.GetKnowledge(manager.storyWife.toldAaronAboutDinner);
                                        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.knowsAboutDinner);
                                    }

                                    ToolsDialog.UpdateDialogActiveScript(manager.dialogManager.defaultExitDialog, manager.dialogManager.aaronInterruptSarah_exitDialog);
                                    playerInteractions.currentConversation.currentDialogInteractions.ExitDialog();
                                }
                            }
                            break;

                        case PlayerActions.SayingLine:
                            playerInteractions.StopSayLineAction();
                            break;

                        case PlayerActions.SayingSingleThought:
                            playerInteractions.SkipSaySingleThought();
                            break;

                        case PlayerActions.Idle:
                            // Clicking while idle in the knife-attack story, without a knife
                            // attack action active, sets the give-up flag and ends the wife's
                            // attacked story.
                            if (playerProperties.currentActorContent.currentStory == manager.storyPlayer.KnifeAttackWifeStory &&
                            playerInteractions.activeAction.actionName != ActionID.KnifeAttackAction)
                            {
                                manager.storyPlayer.knifeAttackWifeGiveUp.state = true;
                                manager.storyWife.KnifeAttackedStory.isStarted = false;
                            }
                            break;
                    }
                }
                // Every release ends the selection, whether or not an action was started.
                ResetMouseClick();

                // The GUI trigger-up is skipped for back-button releases, so back never counts as
                // a UI click.
                if (isGamePadBackUp == false)
                {
                    manager.guiObject.TriggerUpAction();
                }
            }
        }

        // Runs every frame that gets past the gamepad UI-mode return, whether or not anything was
        // pressed.
        manager.guiObject.TriggerUpdates();
    }

    /// <summary>
    /// Clears all drag and selection state after a release or a gamepad back. Hover fields are left
    /// alone because the next raycast rewrites them.
    /// </summary>
    public void ResetMouseClick()
    {
        smoothSnap = false;
        draggedSelectedObject = null;
        snappedObjectSlot.Clear();
        selectedObject = null;
        secondarySelection = false;
        mouseButtonDown = false;
    }

    /// <summary>
    /// Picks the slot the dragged item would snap to this frame and always stores a new
    /// SnappedObjectSlot, with nulls when nothing qualifies. Over an empty inventory area only
    /// another actor's inventory can receive the item. Over a container in use or a drop surface,
    /// the free slot nearest the hover point is chosen.
    /// </summary>
    void DefineSnappedUIObjectSlot()
    {
        Transform snapSlot = null;
        Transform snapSlotParent = null;

        if (hoverObject != null || manager.inventoryManager.inputOverInventoryArea)
        {
            if (hoverObject == null && manager.inventoryManager.inputOverInventoryArea)
            {
                // Assumes the selected object has Obj_Properties_Class, which holds because only
                // own inventory pickups reach a drag.
                Transform currentParentSlot = selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentSlot;
                Transform targetActor = transform;

                if (Inventory_Manager.currentCanvasTypeDetail == PointerEventsController.CanvasTypeDetail.InventoryNPC)
                {
                    targetActor = playerInteractions.currentPlayerIdleObject;
                }

                // The slot search always runs, but the result is used only for another actor's
                // inventory within 0.3 of the pointer. The player's own inventory never gets a
                // slot from this branch.
                Transform closestActorSlot = ToolsActors.GetClosestDraggableActorSlot(targetActor, currentParentSlot, mouseInputUIWorldPos);
                if (targetActor != transform && Vector3.Distance(closestActorSlot.position, mouseInputUIWorldPos) < snapObjectToInventoryMaxDistance)
                {
                    snapSlot = closestActorSlot;
                    snapSlotParent = targetActor;
                }
            }
            else if ((playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer && hoverObject == playerInteractions.currentPlayerIdleObject) ||
                     (hoverObject.tag == "Object" && hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.DropSurface))
            {
                List<Transform> availableSlots = ToolsObject.GetAvailableSlotList(selectedObject, hoverObject);
                if (availableSlots.Count > 0)
                {
                    // Among the slots the object accepts, the one closest to the hover point wins
                    // by squared distance. An empty list leaves the item unsnapped.
                    snapSlot = availableSlots.OrderBy(t => (hoverPosition - t.position).sqrMagnitude).First();
                    snapSlotParent = hoverObject;
                }
            }
        }

        snappedObjectSlot = new SnappedObjectSlot(snapSlotParent, snapSlot);
    }

    /// <summary>
    /// Moves an own-inventory pickup under the pointer during a drag, snapping it into the chosen
    /// slot when there is one. It also sets the layer it is drawn on and vibrates the gamepad when
    /// it snaps to a new world slot. Other objects, or frames without mouseButtonDown, are left
    /// alone.
    /// </summary>
    void DragSelectedObject()
    {
        if (currentHoverCam != previousCamera)
        {
            previousCamera = currentHoverCam;
        }

        if (mouseButtonDown && selectedObject.tag == "Object")
        {
            Obj_Properties_Class selectedObjectProperties = selectedObject.GetComponent<Obj_Properties_Class>();
            if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp &&
                selectedObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI &&
                selectedObjectProperties.pickUpProperties.objParentContainer == transform)
            {
                // The first drag frame records the item so the release can put it back even if the
                // selection changes.
                if (draggedSelectedObject == null)
                {
                    draggedSelectedObject = selectedObject;
                }

                // The item's colliders are turned off while dragging so the pointer raycast passes
                // through it to whatever lies beneath.
                if (secondarySelection)
                {
                    selectedObjectProperties.SetCollidersState(false);
                }

                // A larger lift is used over the inventory camera than over the world view.
                float dragOffset;
                if (currentHoverCam == manager.cameraController.inventoryCam)
                {
                    dragOffset = UIDragObjectOffset;
                }
                else
                {
                    dragOffset = worldDragobjectOffset;
                }

                // Follows the pointer, offset by targetOffset on x and z and by the lift on y,
                // keeps its slot's rotation, and uses layer 17 unless it snaps into a world slot.
                Vector3 targetPosition = new Vector3(mouseInputUIWorldPos.x + targetOffset, mouseInputUIWorldPos.y + dragOffset, mouseInputUIWorldPos.z + targetOffset);
                Quaternion targetRotation = selectedObjectProperties.pickUpProperties.objParentSlot.rotation;
                int targetLayer = 17;
                smoothSnap = false;

                if (snappedObjectSlot.selectedSlot != null)
                {
                    // Over the inventory area with the inventory in its default state, the item
                    // rests on the slot position plus the lift.
                    if (manager.inventoryManager.inputOverInventoryArea && manager.inventoryManager.currentInventoryState == default(PlayerInventoryState))
                    {
                        targetPosition = snappedObjectSlot.selectedSlot.position + new Vector3(0f, dragOffset, 0f);
                        targetRotation = snappedObjectSlot.selectedSlot.rotation;
                        smoothSnap = true;
                    }
                    else if (manager.inventoryManager.currentInventoryState == PlayerInventoryState.Disabled &&
                             hoverObject != null &&
                             ((playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer && hoverObject == playerInteractions.currentPlayerIdleObject) ||
                             (hoverObject.tag == "Object" && hoverObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.DropSurface)))
                    {
                        targetPosition = snappedObjectSlot.selectedSlot.position;
                        targetRotation = snappedObjectSlot.selectedSlot.rotation;
                        targetLayer = 11;
                        smoothSnap = true;

                        // The vibration fires once per new slot. lastSnappedSlot is cleared when
                        // no slot is chosen, so returning to the same slot vibrates again.
                        if (lastSnappedSlot != snappedObjectSlot.selectedSlot)
                        {
                            lastSnappedSlot = snappedObjectSlot.selectedSlot;
                            manager.inputManager.VibrateController(VibrationEventType.DraggedItemSnaps);
                        }
                    }
                }
                else
                {
                    lastSnappedSlot = null;
                }

                selectedObject.position = targetPosition;
                selectedObject.rotation = targetRotation;
                selectedObjectProperties.SetPickUpObjectLayer(targetLayer);
            }
        }
    }

    /// <summary>
    /// Settles the dragged item at release. It goes back to its own slot with layer 17 and
    /// colliders on when nothing was snapped, when it was snapped into its own slot, or when it was
    /// snapped into an object slot of a drop surface or container, which the queued drop action
    /// handles. A snap into another slot owned by the player actor moves it there at once.
    /// </summary>
    public void DragSelectedObjectResetPosition()
    {
        if (draggedSelectedObject != null)
        {
            Obj_Properties_Class draggedObjectProperties = draggedSelectedObject.GetComponent<Obj_Properties_Class>();
            Transform parentSlot = draggedObjectProperties.pickUpProperties.objParentSlot;

            if (snappedObjectSlot.selectedSlot == null ||
                snappedObjectSlot.selectedSlot == parentSlot ||
                (snappedObjectSlot.selectedSlot.tag == "Slot_Object" &&
                (snappedObjectSlot.selectedSlotParent.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.DropSurface ||
                snappedObjectSlot.selectedSlotParent.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.Container)))
            {
                draggedObjectProperties.SnapToParentSlot(parentSlot);
                draggedObjectProperties.SetPickUpObjectLayer(17);
                draggedObjectProperties.SetCollidersState(true);
            }
            else if (snappedObjectSlot.selectedSlotParent == manager.actorPlayer)
            {
                selectedObject.GetComponent<Obj_Properties_Class>().UpdatePickUpParent(snappedObjectSlot.selectedSlot);
            }
        }
    }

	/// <summary>
	/// Runs on a trigger release with input enabled and decides what the release does. It tries a
	/// chain of special cases first: nothing under the pointer, elevator, gun over the inventory,
	/// peephole, office scene, restart proof, toilet flush, opening a container and the handcuffed
	/// stand-up. Then it clears the queue and calls ClickAndDrag or MouseLeftClick. Finally it
	/// de-duplicates the queue and decides whether the current action or idle gives way.
	/// </summary>
	public void DefineTriggerUpAction(bool isCancelTriggerUp)
	{
		bool selectedObjectIsObject = selectedObject != null && selectedObject.tag == "Object";
		bool selectedObjectIsFloor = selectedObject != null && selectedObject.tag == "Floor";
		bool selectedObjectIsCollider = selectedObject != null && selectedObject.tag == "Collision";
		bool hoverObjectIsObject = hoverObject != null && hoverObject.tag == "Object";

		Obj_Properties_Class selectedObjectProperties = selectedObjectIsObject ? selectedObject.GetComponent<Obj_Properties_Class>() : null;
		Obj_Properties_Class hoverObjectProperties = hoverObjectIsObject ? hoverObject.GetComponent<Obj_Properties_Class>() : null;

		Obj_Properties_Class idleObjectProperties = playerInteractions.currentPlayerIdleObject != null ? playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>() : null;

		Obj_Properties_Class.objectClassList selectedObjectClass = selectedObjectProperties != null ? selectedObjectProperties.objectClass : Obj_Properties_Class.objectClassList.Invalid;

		// A plain click on nothing does nothing. A drag released on nothing closes the inventory,
		// except while searching an actor, where it falls through so the item can still move into
		// a slot.
		if (hoverObject == null && secondarySelection == false ||
			secondarySelection == true && hoverObject == null && playerInteractions.currentPlayerIdle != PlayerActionIdles.SearchingActor)
		{
			if (secondarySelection == true)
			{
				manager.inventoryManager.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled, false);
			}
		}
		else if (playerProperties.currentHotspot.location == Manager.currentLocation.ExteriorHall && hoverLocation == Manager.currentLocation.Elevator)
		{
			//Do nothing
		}
		else if (secondarySelection == true && selectedObjectIsObject && selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Gun && selectedObjectProperties.pickUpProperties.objParentContainer == manager.actorPlayer && hoverObjectIsObject && hoverObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI)
		{
			//Do nothing
		}
		else if (manager.objPeephole != null && playerInteractions.currentPlayerIdleObject == manager.objPeephole.transform && playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingStaticObject)
		{
			//Stop using the peephole because the player is now clicking it but not on the ground or a valid object to interact with. Use this to stop the player using the static object. 
			playerInteractions.StopAllActions();
		}
		else if (ToolsScenes.activeSceneType == SceneType.Office)
		{
			// In the office only three targets react, and only while the father story grants
			// control: the wall clock toggles its camera, the book responds, and the father says a
			// random line. Everything else is ignored.
			if (manager.storyFather.aaronHasControl == true)
			{
				if (selectedObject == manager.officeManager.wallClock.transform)
				{
					manager.storyFather.OfficeClockCamToggle();
				}
				else if (selectedObject == manager.officeManager.objBookFather.transform)
				{
					//if the player has already heard the book quote then Aaron says something completely different
					if (manager.storyPlayer.learnedAboutBookQuote.state == true)
					{
						manager.actorPlayer.GetComponent<Dialog_Interactions>().EndDisplayReplies();
						manager.storyFather.selectedAaronDialogReply = manager.dialogManager.talkAboutBook_learnedAboutBookQuote;
						manager.storyFather.aaronStartedReplyToFather.state = true;
					}
					else
					{
						ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.talkAboutBook_Random));
					}
				}
				else if (selectedObject == manager.actorFather)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.startDialogFather_Random));
				}
			}
		}
		else
		{

			// Releasing over the inventory area or after a drag closes the inventory, except while
			// searching an actor. On gamepad, UI navigation events are turned off as well.
			if (manager.inventoryManager.inputOverInventoryArea || secondarySelection == true)
			{
				if (playerInteractions.currentPlayerIdle != PlayerActionIdles.SearchingActor)
				{
					manager.inventoryManager.TriggerInventoryTransitionToDisabled(PlayerInventoryState.ForcedTransitionToDisabled, false);
					if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
					{
						EventSystem.current.sendNavigationEvents = false;
					}
				}
			}

			// In prove-restart mode, a click on a static object, pickup, seat or locked container
			// is used as the proof, and nothing else happens.
			if (manager.storyWife.proveRestartMode.state == true && selectedObjectIsObject == true)
			{
				if (selectedObjectClass == Obj_Properties_Class.objectClassList.Static || selectedObjectClass == Obj_Properties_Class.objectClassList.PickUp || selectedObjectClass == Obj_Properties_Class.objectClassList.Sit || (selectedObjectClass == Obj_Properties_Class.objectClassList.Container && selectedObjectProperties.containerProperties.isLocked))
				{
					ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Proving restart with: " + ToolsObject.GetObjectName(selectedObject, ToolsObject.NameType.LogLine));
					manager.storyPlayer.ProveRestart();
					return;
				}
			}

			// While using the toilet seat or tank, clicking the flush uses it directly. A flush
			// that is not running with items inside plays a laugh first.
			if (playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer && selectedObjectIsObject == true && selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.ToiletFlush)
			{
				if (idleObjectProperties.baseDescription.objectID == ObjectID.ToiletSeat || idleObjectProperties.baseDescription.objectID == ObjectID.ToiletTank)
				{
					if (selectedObjectProperties.toiletFlushVariables.isFlushing == false && selectedObjectProperties.toiletFlushVariables.parentToilet.containerProperties.currentChildren.Count > 0)
					{
						//flushing drops children
						playerProperties.PlayActorEmotionLine(ActorLineID.actorFunnyLaugh);
					}
					selectedObjectProperties.UseToiletFlush();
					return;
				}
			}

			// Clicking the container again while it is still opening cancels the idle instead of
			// queuing an exit.
			if (playerInteractions.activeAction.actionName == ActionID.UseContainerAction && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.OpeningContainer && playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer && selectedObject == playerInteractions.currentPlayerIdleObject)
			{
				playerInteractions.CancelActivePlayerActionIdle(IdleTaskCancelType.LineUp);
				return;
			}

			// Everything below is skipped only when there is no idle, the actor is handcuffed, the
			// target is floor or collision and a stand-up is running. Such a click is ignored so
			// the stand-up finishes.
			if (playerInteractions.currentPlayerIdle != PlayerActionIdles.None || playerProperties.isHandcuffed.state == false || (selectedObjectIsCollider || selectedObjectIsFloor) == false || playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.StandingUp)
			{
				// In the secondary camera, clicking floor, collision, or another drop surface or
				// static object leaves the idle activity.
				if (playerInteractions.currentPlayerIdle != PlayerActionIdles.None && manager.cameraController.currentActiveCam == manager.cameraController.secondaryCam &&
					((selectedObjectIsCollider || selectedObjectIsFloor) ||
					(selectedObjectIsObject && selectedObject != playerInteractions.currentPlayerIdleObject && (selectedObjectClass == Obj_Properties_Class.objectClassList.DropSurface || selectedObjectClass == Obj_Properties_Class.objectClassList.Static))))
				{
					playerInteractions.StopAllActions();
				}
				else if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.KnifeAttack &&
						(playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_01 ||
						playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_02 ||
						playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_03 ||
						playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_04))
				{
					//Stop the actor from stabbing herself
					playerInteractions.StopAllActions();
				}
				else if (playerInteractions.currentPlayerIdle == PlayerActionIdles.Eating)
				{
					playerInteractions.StopAllActions();
				}
				else if (playerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject && selectedObject == playerInteractions.currentPlayerIdleObject &&
					(idleObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Phone && playerInteractions.activePhonecallPhone == null ||
					(idleObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Clock && idleObjectProperties.clockVariables.clockManager.currentClockMode == ClockModes.Manual)))
				{
					if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone && idleObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Clock)
					{
						if (idleObjectProperties.clockVariables.clockManager.hoveringMinuteHand == false &&
							idleObjectProperties.clockVariables.clockManager.hasManualControl == false &&
							idleObjectProperties.clockVariables.clockManager.desiredManualHandAngle != -12f)
						{
							selectedObjectProperties.clockVariables.PlaySequence(PocketWatchSequences.ClickShake);
							manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.WatchSequence_QuickShake, gameObject, AudioObjecType.SfxWorld);
						}
					}
					Debug.Log("Using phone UI.");
				}
				else if (ToolsScenes.activeSceneType == SceneType.Apartment && playerInteractions.activeAction.actionName == ActionID.UseDoorAction && (playerInteractions.activeAction.selectedObject == manager.apartmentManager.doorNeighborLeft.transform || playerInteractions.activeAction.selectedObject == manager.apartmentManager.doorNeighborRight.transform))
				{
					//Leave the pointer action active as we are using the next door (This is so Sarah can break out)
				}
				else if (playerProperties.currentPlayerState != Player_Properties.PlayerStates.OnTheFloor ||
                    !playerProperties.isHandcuffed.state ||
                    (!selectedObjectIsFloor && !(selectedObjectIsObject && selectedObjectClass == Obj_Properties_Class.objectClassList.DropSurface)))
				{
					// The queue is emptied first, so the new click or drag replaces anything
					// queued before.
					playerInteractions.ClearGlobalActions();

                    if (secondarySelection == true)
					{
						ClickAndDrag(selectedObject, hoverObject);
					}
					else
					{
                        // A gamepad cancel release does not become a click.
                        if(isCancelTriggerUp == false)
                            MouseLeftClick(hoverObject);
					}
					//Remove any actions from the queue that are the same as the one we just added to it.
					if (playerInteractions.currentPlayerIdle == PlayerActionIdles.None)
					{
						bool removedAnActionThisFrame = false;
						while (playerInteractions.globalActions.Count > 0)
						{
							PlayerAction queuedAction = playerInteractions.globalActions[0];
							if (playerInteractions.activeAction.IsActionEqual(queuedAction))
							{
								Debug.Log("Removing same action from queue(" + queuedAction.actionName + ")");
								playerInteractions.RemoveFirstActionFromQueue();
								removedAnActionThisFrame = true;
							}
							else
							{
								break;
							}
						}

						// When nothing was a duplicate, the code decides whether the active action
						// gives way to the new queue. Walking, matching drops and pickups, and a
						// stand-up followed by a walk let the active action finish, while an
						// unlock is cancelled.
						if (removedAnActionThisFrame == false)
						{
							//Interaction player/globalActions
							PlayerActions activePlayerAction = playerInteractions.activeActionInteraction.activePlayerAction;
							ActionID globalActionsAction = playerInteractions.globalActions.Count > 0 ? playerInteractions.globalActions[0].actionName : ActionID.None;

							if (activePlayerAction == PlayerActions.GoingTo)
							{
								//Do nothing and let the action finish
							}
							else if (activePlayerAction == PlayerActions.UnlockContainer)
							{
								playerInteractions.CancelUnlockContainer();
							}
							else if (activePlayerAction == PlayerActions.DroppingObject && globalActionsAction == ActionID.DropObjectAction)
							{
								//Do nothing and let the action finish
							}
							else if (activePlayerAction == PlayerActions.PickingObject && globalActionsAction == ActionID.PickUpObjectAction)
							{
								//Do nothing and let the action finish
							}
							else if (activePlayerAction == PlayerActions.StandingUp && globalActionsAction == ActionID.GoToWaypointAction)
							{
								Debug.Log("Waiting for StandUp to end.");
							}
							else if (activePlayerAction == PlayerActions.FireGunSelf)
							{
								// A self-shot can be cancelled only while the animator is not
								// blending and is in one of the three listed start states. At any
								// other point the click has no effect.
								AnimatorStateInfo animState = playerInteractions.animController.anim.GetCurrentAnimatorStateInfo(0);
								bool inTransition = playerInteractions.animController.anim.IsInTransition(0);
								if (inTransition == false && (animState.fullPathHash == manager.animationManager.suicide_Fail_Start || animState.fullPathHash == manager.animationManager.suicide_Success_Start || animState.fullPathHash == manager.animationManager.suicide_Success_02_Start))
								{
									playerInteractions.ClearGlobalActions();
									playerInteractions.StopUsingGunAction();
								}
							}
							else
							{
                                // A click in the closet camera leaves the closet view unless the
                                // queue now starts with a spoken line or thought.
                                if (ToolsScenes.activeSceneType == SceneType.Apartment && manager.cameraController.currentActiveCam == manager.cameraController.secondaryCam && manager.cameraController.activeSecondaryCamRef == manager.apartmentManager.cameraCloset)
                                {
                                    if (globalActionsAction != ActionID.SaySingleThoughtAction && globalActionsAction != ActionID.SayLineAction)
                                    {
                                        manager.apartmentManager.SetClosetCameraState(false);
                                    }                                    
                                }
                                // Bolt-lock and door actions and the handcuffed get-up are never
                                // cancelled here. Other active actions, or a blocking actor, lead
                                // to a cancel or a reversal.
                                if (playerInteractions.activeAction.actionName != ActionID.None ||
									playerInteractions.currentBlockActionsActor != null)
								{
									if (playerInteractions.activeAction.actionName != ActionID.UseBoltLockAction &&
										playerInteractions.activeAction.actionName != ActionID.UseDoorAction &&
										(activePlayerAction != PlayerActions.StandingUp || (playerInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.GetUpHandcuffed && playerInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.GetUpHandcuffed_Slow)))//This checks that the active action is related to the waypoint
                                    {
										if (playerInteractions.activeAction.actionName == ActionID.SitDownAction)
										{
											// Sitting down can reverse into a stand-up only at
											// animation states accepted for reversal. At other
											// points the sit continues.
											if (playerInteractions.IsCurrentAnimStateValidForReverseAnim(playerInteractions.animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash))
											{
												//We are at a valid point in the sit down anim so the player can stand up instead
												PlayerAction standUpAction = new PlayerAction();
												standUpAction.actionName = ActionID.StandUpAction;
												playerInteractions.StandUpAction(standUpAction);
											}
										}
										else
										{
											//The actor is busy doing something that the they should not get interrupted from eg:swap containers
											Debug.Log("CancelActiveAction (" + playerInteractions.activeAction.actionName + ")");
											playerInteractions.CancelActiveAction();
										}
									}
								}
							}
						}
					}
					else
					{
						// With an idle active, the idle rule set decides whether it is cancelled
						// in favour of the new queue.
						if (CheckIfStopCurrentPlayerActionIdle())
						{
							playerInteractions.CancelActivePlayerActionIdle(IdleTaskCancelType.LineUp);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Queues the actions for a plain click on targetObject, branching by its tag: Floor and
	/// Collision walk, Object acts by object class, and Character talks, searches or stands up.
	/// targetObject must not be null. The target point is the hover position at release, which then
	/// passes through collision resolution, actor avoidance and the walk threshold before becoming
	/// the floor waypoint.
	/// </summary>
	public void MouseLeftClick(Transform targetObject)
    {
        selectedObject = targetObject;
        selectedPosition = hoverPosition;
        // In tutorial mode the first floor click and the first object click complete their
        // tutorial steps.
        if (manager.storyPlayer.inTutorialMode == true)
        {
            if (selectedObject.tag == "Floor" && manager.apartmentManager.Tutorial_PressToMove_01.isCompleted == false)
            {
                manager.apartmentManager.Tutorial_PressToMove_01.isCompleted = true;
            }
            if (selectedObject.tag == "Object" && manager.apartmentManager.Tutorial_UseInteractiveObject_02.isCompleted == false)
            {
                manager.apartmentManager.Tutorial_UseInteractiveObject_02.isCompleted = true;
            }
        }

        if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)
        {
            //If we are trying to assign a valid new action whilst we are trying to stop a force move (so we return to the idle when the animation finishes) then lets cancel the force move so we go to the new assigned action instead of returning to the original action before we did the stop move because the state changed.
            if (playerProperties.activeActorFloorRef != null)
            {
                if (playerProperties.activeActorFloorRef.refTrigger != null)
                {
                    playerInteractions.ClearGlobalActions();
                }
            }
        }

        if (selectedObject.tag == "Floor" || selectedObject.tag == "Collision")
        {
            if (selectedObject.tag == "Collision")
            {
                // A collision click is ignored while sitting or lying down. Otherwise
                // FindValidFloorPosition turns it into a reachable target and may change
                // selectedObject to an object below.
                if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown ||
                    playerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown)
                {
                    return;
                }

                FindValidFloorPosition(selectedPosition);
            }
            else if (selectedObject.tag == "Floor")
            {

                //We have to check if the player is about to walk through another Actor. In this case we can't trigger the group (unlock) animation as it relies on all the actors finishing the movement around the same time. If someone is doing something else, they will go to that destination and not be in time for the animation.
                foreach (Transform actor in manager.allActiveSceneActors)
                {
                    if (actor != transform)
                    {
                        //Make sure no other actor teleports through the player too
                        Player_Properties actorProperties = actor.GetComponent<Player_Properties>();
                        if (actorProperties.activeActorFloorRef != null && actorProperties.activeActorFloorRef.referenceType != Floor_Reference.FloorRefType.KnifeAttack) // If there was an action and it was special, don't bother with any checks, carry on with the story
                        {
                            if (actorProperties.activeActorFloorRef.isCurrentlyActive)
                            {
                                if (Utilities.IsPointInPolygon4(actorProperties.activeActorFloorRef.GenerateShape(), new Vector2(selectedPosition.x, selectedPosition.z)))
                                {
                                    PlayerAction goToOtherActor = new PlayerAction();
                                    goToOtherActor.actionName = ActionID.None;
                                    goToOtherActor.goToParentAction = new PlayerActionParent();
                                    selectedPosition = playerInteractions.GetSelectedActorGoToPos(goToOtherActor, actor, false);
                                }
                            }
                        }
                    }
                }
            }

            if (ToolsScenes.activeSceneType == SceneType.Apartment)
            {
                // Walking into the closet targets the closet door's entry trigger. When another
                // actor stands at that trigger the actor says a thought and no walk is queued.
                if (selectedLocation == Manager.currentLocation.Closet)
                {
                    Transform actorInTheWay = ToolsActors.FindActorsAtSelectedPos(transform, manager.allActiveSceneActors, manager.apartmentManager.doorCloset.doorProperties.triggerEntry.position);
                    if (actorInTheWay != null)
                    {
                        //Use the normal goTo action from the player, not the closet trigger
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.useClosetNoSpace);
                        return;
                    }
                    else
                    {
                        selectedPosition = manager.apartmentManager.doorCloset.doorProperties.triggerEntry.position;
                    }
                }
            }

            // The target is pushed at least 0.7 times agentRadiusDistance away from each actor in
            // the default state other than the player actor. With a radius of 0.5 that is 0.35.
            foreach (Transform actor in manager.allActiveSceneActors)
            {
                if (actor != manager.actorPlayer)
                {
                    Player_Properties actorProperties = actor.GetComponent<Player_Properties>();
                    if (actorProperties.currentPlayerState == default(Player_Properties.PlayerStates))
                    {
                        selectedPosition = ToolsObject.GetPosAtMinimumDistanceFromSelectedPos(selectedPosition, actor.position, ((float)ToolsActors.agentRadiusDistance * 0.7f)); //ensure we don't move through a sleeping actor or someone's wife. This prevented them from being able to stand up again if they were not flat to the floor
                    }
                }
            }

            playerProperties.actorFloorWaypoint.position = selectedPosition;
            // No walk while searching an actor. Otherwise the walk is queued when the target is at
            // least 0.35 away, the actor's state is not default, or the target lies in another
            // hotspot. A click 0.2 away in the same hotspot while standing queues nothing.
            if (playerInteractions.currentPlayerIdle != PlayerActionIdles.SearchingActor && (Vector3.Distance(transform.position, playerProperties.actorFloorWaypoint.position) >= minimumClickToMoveDistance || playerProperties.currentPlayerState != default(Player_Properties.PlayerStates) || playerProperties.currentHotspot.location != ToolsObject.GetSelectedPosHotspot(playerProperties.actorFloorWaypoint.position).location))
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, playerProperties.actorFloorWaypoint);
            }
        }
        else if (selectedObject.tag == "Object")
        {
            Obj_Properties_Class selectedObjectProperties = selectedObject.GetComponent<Obj_Properties_Class>();

            // Seated at a table with a full plate and not yet eating, clicking the carried spoon,
            // the table's spoon, or the full bowl on the plate starts eating and nothing else is
            // queued.
            if (playerInteractions.currentPlayerIdle != PlayerActionIdles.Eating &&
                playerInteractions.currentSitObject != null &&
                playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table &&
                playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.plateTrigger.childCount > 0 &&
                playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.plateTrigger.GetChild(0).GetComponent<Obj_Properties_Class>().plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Full)
            {
                if ((selectedObjectProperties.baseDescription.objectID == ObjectID.Spoon && playerProperties.currentInventory.Contains(selectedObjectProperties))
                    ||
                    (selectedObjectProperties.baseDescription.objectID == ObjectID.Spoon &&
                        playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.spoonTrigger.childCount > 0 &&
                        selectedObjectProperties.pickUpProperties.objParentSlot == playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.spoonTrigger)
                    ||
                    (selectedObjectProperties.baseDescription.objectID == ObjectID.Bowl &&
                        selectedObjectProperties.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Full &&
                        selectedObjectProperties.pickUpProperties.objParentSlot == playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.plateTrigger))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.EatMealAction, selectedObject);
                    return;
                }
            }

            if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Sit)
            {
                // Beds: in the apartment the actor joins the wife if she lies in the make-love
                // state, or else walks to the bed and either sits or refuses once fast travel has
                // ended. Other scenes always refuse.
                if (selectedObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Bed)
                {
                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                    {
                        if (manager.actorWifeProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown &&
                            manager.actorWifeProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownMakeLove)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownMakeLoveStartAction, GetClosestMakeLoveTrigger(), manager.actorWife);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, selectedObject);

                            if (manager.storyPlayer.noMoreFastTravel.state == true)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, selectedObject, PlayerActionAnims.Reaction_NotDoingThatSet);
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, selectedObject);
                            }
                        }
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, selectedObject, PlayerActionAnims.Reaction_NotDoingThatSet);
                    }
                }
                else if (selectedObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Table && selectedObjectProperties.sitProperties.chairValidToSit == false)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_NotDoingThatSet);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, selectedObjectProperties.transform);
                }
            }
            else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Container)
            {
                // A locked container acts as a static object. Using the ventilation grid again
                // while already using it says a locked line instead.
                if (selectedObjectProperties.containerProperties.isLocked == true)
                {
                    //Do the Static object use action for locked containers, we don't have an action to do that and have unlocked the container yet
                    if (selectedObjectProperties.baseDescription.objectID == ObjectID.VentilationGrid && playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingStaticObject && selectedObject == playerInteractions.currentPlayerIdleObject)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.useVentilation_Locked);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseStaticObjectAction, selectedObject);
                    }
                }
                else if (playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer &&
                         selectedObject == playerInteractions.currentPlayerIdleObject)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseContainerAction, selectedObject, PlayerActionParameter.Exit);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseContainerAction, selectedObject, PlayerActionParameter.Enter);
                }
            }
            else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Static)
            {
                // A switch or radio toggles to the opposite of its current state. In the alone
                // scene a light switch also adds a thought.
                if (selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Switch)
                {
                    if (selectedObjectProperties.switchProperties.switchActive)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.Off, selectedObject);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, selectedObject);
                    }

					if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
					{ 
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.useLightswitch);
                    }

                }
                else if (selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Audio)
                {
                    if (selectedObjectProperties.audioProperties.isPlaying == true)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseRadioAction, PlayerActionParameter.Stop, selectedObject);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseRadioAction, PlayerActionParameter.Play, selectedObject);
                    }
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseStaticObjectAction, selectedObject);
                }
            }
            else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.DropSurface)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, selectedObject);
            }
            else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp)
            {
                // Items in this actor's inventory are observed, or used if already observed. A
                // knife or gun clicked without dragging draws a refusal.
                if (selectedObjectProperties.pickUpProperties.objParentContainer == transform)
                {
                    if (selectedObjectProperties.pickUpProperties.canZoomInObject)
                    {
                        if (playerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject && playerInteractions.currentPlayerIdleObject == selectedObject)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UsePickUpObjectAction, selectedObject);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ObservePickUpObjectAction, selectedObject);
                        }
                    }
                    else
                    {
                        if (secondarySelection == false &&
                            (selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Knife ||
                            selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Gun))
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_ThatMakesNoSenseSet);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UsePickUpObjectAction, selectedObject);
                        }
                    }
                }
                else if (playerInteractions.currentSitObject != null &&
                         playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table &&
                         playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.glassTrigger.childCount > 0 &&
                         playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.glassTrigger.GetChild(0).GetComponent<Obj_Properties_Class>().mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full &&
                         playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.glassTrigger.GetChild(0) == selectedObject.transform
                        )
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UsePickUpObjectAction, selectedObject);
                }
                else if (ToolsScenes.activeSceneType == SceneType.Apartment && selectedObject == manager.apartmentManager.objBookWife.transform && manager.apartmentManager.objBookWife.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorHand && manager.apartmentManager.objBookWife.pickUpProperties.objParentContainer == manager.actorWife)
                {
                    //Ask for the book
                    if (manager.storyWife.askedWifeAboutBook.state == true)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.askedWifeAboutBook_After);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.grabBookWife);
                    }
                }
                else
                {
                    // Other pickups are picked up. Some story objects also start observing after
                    // the pickup, exiting an open container first, and in the apartment a
                    // description dialog follows.
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, selectedObject);
                    bool pickUpEventStarted = false;
                    actorDialog pickUpDialog = null;
                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                    {
                        // The newspaper clipping is described before the photo date is seen, or
                        // again once the three listed facts are known but innocence cannot yet be
                        // proven.
                        if (selectedObject == manager.apartmentManager.objPaperClipping.transform && (manager.storyPlayer.sawPolaroidDate.state == false || (manager.storyPlayer.sawPolaroidDate.state == true && manager.storyPlayer.knowsCopMurderVersion.state == true && manager.storyPlayer.heardConfession.state == true && manager.storyPlayer.canProveSarahInnocence.state == false)))
                        {
                            pickUpEventStarted = true;
                            pickUpDialog = manager.dialogManager.analyseNewspaper;
                        }
                        else if (selectedObject == manager.apartmentManager.objPocketWatch.transform && (manager.storyPlayer.lookedAtPocketWatch.state == false || (manager.storyPlayer.livedOfficeFlashback.state == true && manager.storyPlayer.livedOfficeFlashback.total <= 2)))
                        {
                            pickUpEventStarted = true;
                            pickUpDialog = manager.dialogManager.analysePocketWatch;
                            if (manager.apartmentManager.objPocketWatch.clockVariables.audioVoiceInstanceIsActive)
                            {
                                pickUpDialog = manager.dialogManager.analysePocketWatchStopped;
                            }
                        }
                    }
                    else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
                    {
                        if (selectedObject == manager.apartmentAloneManager.objPocketWatch.transform)
                        {
                            pickUpEventStarted = true;
                        }
                    }

                    if (pickUpEventStarted == true)
                    {
                        if (playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseContainerAction, playerInteractions.currentPlayerIdleObject, PlayerActionParameter.Exit);
                        }
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ObservePickUpObjectAction, selectedObject);
                        if (ToolsScenes.activeSceneType == SceneType.Apartment)
                        {
                            if (pickUpDialog != null)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DescribePickUpObjectAction, pickUpDialog);
                            }
                        }
                    }
                }
            }
            else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Door)
            {
                // Automatic doors are only walked to, at the trigger nearest the actor. Other
                // doors toggle by state, and a door in any other state queues nothing.
                if (selectedObjectProperties.doorProperties.isAutomatic == true)
                {
                    Transform closestTrigger = selectedObjectProperties.doorProperties.GetClosestDoorTriggerToPos(transform.position);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, closestTrigger);
                }
                else if (selectedObjectProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Open)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, selectedObject);
                }
                else if (selectedObjectProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, selectedObject);
                }
            }
            else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock)
            {
                if (selectedObjectProperties.boltLockProperties.isOpen == true)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Close, selectedObject);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Open, selectedObject);
                }
            }
        }
        else if (selectedObject.tag == "Character")
        {
            // Characters are ignored while outside. The actor itself reacts only in the
            // handcuffed-on-the-floor case at the end.
            if (selectedObject != transform &&
               playerProperties.currentHotspot.location != Manager.currentLocation.Outside)
            {
                // An unconscious actor is searched. While already searching that actor, a second
                // click says a line describing its condition.
                if (selectedObject.GetComponent<Player_Properties>().isUnconscious.state)
                {
                    if (playerInteractions.currentPlayerIdle == PlayerActionIdles.SearchingActor && playerInteractions.currentPlayerIdleObject == selectedObject)
                    {
                        //Player can interact with yourself as subject
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, selectedObject, GetUnconsciousDialogLine(selectedObject.GetComponent<Player_Properties>()));
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SearchActorAction, selectedObject);
                    }
                }
                else if (manager.storyPlayer.hiddenInCloset.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, ActorLineID.Reaction_ThatWontWork_01);
                    return;
                }
                else
                {
                    // The wife's response follows the first story condition that holds, in order:
                    // restart proof, dance, waiting to make love, waiting for the cop,
                    // interrogation, crying in the bathroom, and finally the default talk.
                    if (selectedObject == manager.actorWife)
                    {
                        if (manager.storyWife.proveRestartMode.state)
                        {
                            manager.storyPlayer.ProveRestart();
                        }
                        else if (manager.storyWife.wantsToDanceWithAaron.state && !manager.storyWife.aaronRefusedDancing.state &&
                                 !manager.storyWife.danceWithAaronComplete.state && !manager.storyWife.heardCopRingDoorbell.state)
                        {
                            if (playerProperties.currentHotspot.location == Manager.currentLocation.Kitchen && manager.actorWifeProperties.currentHotspot.location == Manager.currentLocation.Kitchen)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointPlayerDanceStart);
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, selectedObject, manager.dialogManager.startDialogWife_joinSarahToDance_tooFar);
                            }
                        }
                        else if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.WaitingToMakeLoveStory)
                        {
                            if (manager.actorWifeProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown && manager.actorWifeProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownMakeLove)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownMakeLoveStartAction, GetClosestMakeLoveTrigger(), manager.actorWife);
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, selectedObject, manager.dialogManager.startDialogWife_joinSarahToMakeLove);
                            }
                        }
                        else if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.WaitForCopArrivalStory)
						{
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, selectedObject, manager.dialogManager.startDialogWife_waitForCopArrival);
                        }
                        else if (manager.storyCop.isInterrogatingAaron.state)
                        {
                            // During an interrogation, clicking the wife talks to the cop,
                            // choosing the reasoning or interrogation dialog by the cop's story.
                            if (manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.ReactToSarahInnocenceStory || manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.BelieveSarahInnocenceStory || manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.CheckPhotoInFridgeStory)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogWife_Reasoning);
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogWife_Interrogation);
                            }
                        }
                        else if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.CryInBathroomStory)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.startDialogWife_cryInBathroom);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, selectedObject, manager.dialogManager.startDialogWife);
                        }
                    }
                    else if (selectedObject == manager.actorCop)
                    {
                        if (manager.actorCopProperties.isHandcuffed.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogCop);
                        }
                        else if (manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.ReactToSarahInnocenceStory || manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.BelieveSarahInnocenceStory)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogWife_Reasoning);
                        }
                        else if (manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.CheckPhotoInFridgeStory)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogCop_Interrogation);
                        }
                        else if (manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.WaitForAaronToConfessStory)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogCop_ConfessToCop);
                        }
                        else if (manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.MakeDealWithAaronStory)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogCop_waitingForWatch);
                        }
                        else if (manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.WaitForAaronToBringPhoneStory)
                        {
                            if (manager.storyCop.playerHasPhone.state)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogCop_playerHasPhone);
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogCop_waitingForPhone);
                            }
                        }
                        else if (manager.actorCopProperties.isBusy.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorCop, PlayerActionAnims.Reaction_ActorBusy, ActionAddType.Start);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogCop_Interrogation);
                        }
                    }
                    else if (selectedObject == manager.actorFather)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.startDialogFather_Random));
                    }
                }
            }
            else if (selectedObject == transform && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && playerProperties.isHandcuffed.state == true && playerProperties.isUnconscious.state == false)
            {
                //Add in the StandUpInteraction to the queue and trigger it with the removing action from anywhere
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
            }
        }
    }

    /// <summary>
    /// Returns whichever of the bed's first two sit pivots or the wife's make-love waypoint lies
    /// closest to this actor. The bed's pivot list needs at least two entries.
    /// </summary>
    Transform GetClosestMakeLoveTrigger()
    {
        List<Transform> validMakeLoveTriggers = new List<Transform>();
        validMakeLoveTriggers.Add(manager.apartmentManager.objBed.sitProperties.sitPivotList[0].objPivot);
        validMakeLoveTriggers.Add(manager.apartmentManager.objBed.sitProperties.sitPivotList[1].objPivot);
        validMakeLoveTriggers.Add(manager.apartmentManager.waypointMakeLoveWife);

        return ToolsObject.GetClosestTransform(transform.position, validMakeLoveTriggers);
    }

    /// <summary>
    /// Picks the line describing why an actor is unconscious, checked in priority order. For the
    /// wife: shot, electrocuted, drugged, stabbed. For the cop: dead, electrocuted. Any other actor
    /// or state logs an error and looks up ActorLineID.None.
    /// </summary>
    public DialogLine GetUnconsciousDialogLine(Player_Properties selectedActorProperties)
    {
        ActorLineID actorLine = ActorLineID.None;
        if (selectedActorProperties.isUnconscious.state)
        {
            if (selectedActorProperties.actor == Manager.Actors.Wife)
            {
                if (selectedActorProperties.isShot.state)
                {
                    actorLine = ActorLineID.wifeUnconsciousIsShot;
                }
                else if (selectedActorProperties.isElectrocuted.state)
                {
                    actorLine = ActorLineID.wifeUnconsciousIsElectrocuted;
                }
                else if (selectedActorProperties.isDruggedOut.state)
                {
                    actorLine = ActorLineID.wifeUnconsciousIsDruggedOut;
                }
                else if (selectedActorProperties.isStabbed.state)
                {
                    actorLine = ActorLineID.wifeUnconsciousIsStabbed;
                }
            }
            else if (selectedActorProperties.actor == Manager.Actors.Cop)
            {
                if (selectedActorProperties.isDead.state)
                {
                    actorLine = ActorLineID.copUnconsciousIsDead;
                }
                else if (selectedActorProperties.isElectrocuted.state)
                {
                    actorLine = ActorLineID.copUnconsciousIsElectrocuted;
                }
            }
        }

        if (actorLine == ActorLineID.None)
        {
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "GetUnconsciousDescription() ERROR: Could not find valid description for this actor!");
        }
        return ToolsDialog.GetDialogLineFromID(actorLine);
    }

    /// <summary>
    /// Queues the actions for a drag that ends with firstObject, the dragged item, over
    /// secondObject, the hover at release, which may be null. Only pickups do anything. Dropping on
    /// a character shoots, stabs, gives or combines. A null target can move the item into a snapped
    /// inventory slot, a floor target is ignored, and an object target drops, unlocks or combines.
    /// </summary>
    public void ClickAndDrag(Transform firstObject, Transform secondObject)
    {
        // firstObject must carry Obj_Properties_Class, since its component is read before the tag
        // is checked.
        Obj_Properties_Class firstObjectProperties = firstObject.GetComponent<Obj_Properties_Class>();
        if (firstObject.tag == "Object" && firstObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp)
        {
            // A gun from this actor's inventory dropped on a character fires at the exact hover
            // collider and point, which may be a bone. A dead target only draws a thought.
            if (firstObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Gun &&
                firstObjectProperties.pickUpProperties.objParentContainer == transform &&
                secondObject != null && secondObject.tag == "Character")
            {
                Player_Properties secondObjectProperties = secondObject.GetComponent<Player_Properties>();
                if (secondObjectProperties.isDead.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, secondObject, ActorLineID.stabWifeUnconscious);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.FireGunAction, firstObject, hoverCollider.transform, hoverPosition);
                }
            }
            else if (secondObject == null)
            {
                // Released over empty inventory space, the item moves into the snapped slot. With
                // no slot nothing happens, because the release already returned it to its own
                // slot.
                if (manager.inventoryManager.inputOverInventoryArea == true && snappedObjectSlot.selectedSlot != null)
                {
                    firstObjectProperties.UpdatePickUpParent(snappedObjectSlot.selectedSlot);
                }
            }
            else if (secondObject.tag != "Floor")
            {
                Obj_Properties_Class secondObjectProperties;
                if (secondObject.tag == "Character")
                {
                    // Dropping on yourself with a knife while handcuffed cuts free. Any other item
                    // acts as a plain click on that item.
                    if (secondObject == transform)
                    {
						if (manager.storyPlayer.inTutorialMode)
						{
                            manager.apartmentManager.Tutorial_CombineItems_04.isCompleted = true;
                        }
                        if (firstObjectProperties.baseDescription.objectID == ObjectID.Knife && playerProperties.isHandcuffed.state == true)
                        {
                            //Let Player cut themselves free of the handcuffs
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffReleaseAction, firstObject, secondObject);
                        }
                        else
                        {
                            MouseLeftClick(firstObject);
                        }
                    }
                    else if (secondObject == manager.actorWife &&
                        manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.WaitingToMakeLoveStory)
                    {
                        if (manager.actorWifeProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown && manager.actorWifeProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownMakeLove)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.startDialogWife_joinSarahToDance_tooFar_LivingRoom);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.startDialogWife_joinSarahToMakeLove);
                        }
                    }
                    else if (firstObjectProperties.baseDescription.objectID == ObjectID.Knife)
                    {
                        // A knife on the wife: an unconscious or dead wife draws a thought, the
                        // first try starts a dialog, a busy or handcuffed wife draws a reaction,
                        // and otherwise the knife-attack story flag is set instead of queuing an
                        // action.
                        if (secondObject == manager.actorWife)
                        {
                            if (manager.actorWifeProperties.isUnconscious.state || manager.actorWifeProperties.isDead.state)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, secondObject, ActorLineID.stabWifeUnconscious);
                            }
                            else if (manager.storyPlayer.triedToStabSarah.state == false)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.actorWife);
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.knifeAttack_Wife_01);
                            }
                            else if (manager.actorWifeProperties.isBusy.state || manager.actorWifeProperties.isHandcuffed.state)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorWife, PlayerActionAnims.Reaction_ActorBusy, ActionAddType.Start);
                            }
                            else
                            {
                                manager.storyPlayer.knifeAttackWife.state = true;
                            }
                        }
                        else
                        {
                            // A knife dropped on any other character queues a knife attack on that
                            // character.
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.KnifeAttackAction, firstObject, secondObject);
                        }
                    }
                    else if (secondObject == manager.actorWife && manager.storyWife.isConfessingHerPast.state == true &&
                        firstObjectProperties.baseDescription.objectID != ObjectID.Watch &&
                        firstObjectProperties.baseDescription.objectID != ObjectID.Newspaper &&
                        firstObjectProperties.baseDescription.objectID != ObjectID.Revolver &&
                        firstObjectProperties.baseDescription.objectID != ObjectID.Knife)
                    {
                        //give object that is not watch to wife during confession (she asks about it)
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, firstObject, manager.actorWife, manager.dialogManager.giveObjectToWife_isConfessingHerPast);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CombineObjectWithActorAction, firstObject, secondObject);
                    }
                }
                else if (secondObject.tag == "Object")
                {
                    secondObjectProperties = secondObject.GetComponent<Obj_Properties_Class>();

                    // A child collider of an object resolves to its owning object through
                    // Obj_Properties_Pointer, so later checks use the parent.
                    if (secondObjectProperties == null) //It's a child of an object
                    {
                        secondObjectProperties = secondObject.GetComponent<Obj_Properties_Pointer>().parentObjectProperties;
                        secondObject = secondObjectProperties.transform;
                    }

                    // While searching an actor, combining with one of that actor's items first
                    // takes the item, then stops the search, then combines. The three actions run
                    // in that order.
                    if (playerInteractions.currentPlayerIdle == PlayerActionIdles.SearchingActor &&
                        secondObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp &&
                        secondObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI &&
                        secondObjectProperties.pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, secondObject);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopSearchActorAction);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CombineObjectsAction, firstObject, secondObject);
                    }
                    else
                    {
                        //Update the object position before doing anything as the drag and drop system changes it
                        if (snappedObjectSlot.selectedSlot != null &&
                            ((playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer &&
                            secondObject == playerInteractions.currentPlayerIdleObject) ||
                            secondObjectProperties.objectClass == Obj_Properties_Class.objectClassList.DropSurface))
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DropObjectAction, firstObject, secondObject, snappedObjectSlot.selectedSlot.position);
                        }
                        else if (firstObjectProperties.baseDescription.objectID == ObjectID.Keys &&
                                (secondObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Static && secondObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Peephole ||
                                secondObjectProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock))
                        {
                            if (secondObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Peephole)
                            {
                                secondObject = secondObjectProperties.peepHoleProperties.parentDoorObject.transform;
                            }
                            else
                            {
                                secondObject = secondObjectProperties.boltLockProperties.parentDoorProperties.transform;
                            }
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CombineObjectsAction, firstObject, secondObject);
                        }
                        else
                        {
                            // A target lying inside the container in use is picked up at once, so
                            // the combine that follows acts on an item in hand.
                            if (playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer &&
                                secondObject.tag == "Object" &&
                                secondObject.GetComponent<Obj_Properties_Class>().pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container &&
                                secondObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer == playerInteractions.currentPlayerIdleObject)
                            {
                                playerInteractions.PickUpObjectImmediately(secondObject);
                            }
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CombineObjectsAction, firstObject, secondObject);
                        }
                    }

					if (manager.storyPlayer.inTutorialMode)
					{
						manager.apartmentManager.Tutorial_CombineItems_04.isCompleted = true;
					}
				}
            }
        }
    }

    /// <summary>
    /// Resolves a clicked collision point to something reachable by casting down from it with the
    /// default mask. An object below sets the selection to that object and a reachable point near
    /// it. Floor or collision below gives a valid floor position. A miss changes nothing. The final
    /// position is then checked against the nav mesh, and only an error is logged when it lies
    /// outside.
    /// </summary>
    public void FindValidFloorPosition(Vector3 selectedPos)
    {
        RaycastHit hitPCheck = ToolsObject.RaycastDown(selectedPos, manager.maskMouseRaycastDefault);

        Debug.DrawLine(selectedPos, hitPCheck.point, Color.magenta, 1, false);
        if (hitPCheck.collider != null)
        {
            if (hitPCheck.collider.tag == "Object" || hitPCheck.collider.tag == "Floor" || hitPCheck.collider.tag == "Collision")
            {
                // An object below replaces the clicked collision as the selection, so
                // MouseLeftClick continues with that object's position.
                if (hitPCheck.collider.tag == "Object")
                {
                    selectedObject = GetObjectFromRaycastHit(hitPCheck.collider.gameObject);
                    selectedCollider = hitPCheck.collider;

                    // The height is dropped to 0 before the nearest nav mesh point and door
                    // triggers are looked up.
                    Vector3 flatHitPoint = new Vector3(hitPCheck.point.x, 0, hitPCheck.point.z);
                    Vector3 localCloseNavPoint = ToolsActors.GetClosestValidNavMeshPos(flatHitPoint); // Get local point from the hit point
                    Obj_Properties_Class selectedObjectProperties = hitPCheck.collider.GetComponent<Obj_Properties_Class>();
                    if (selectedObjectProperties == null)
                    {
                        selectedObjectProperties = hitPCheck.collider.GetComponent<Obj_Properties_Pointer>().parentObjectProperties;
                    }

                    // A door, or a bolt lock through its parent door, targets the door trigger
                    // nearest the hit.
                    if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Door)
                    {
                        selectedPosition = selectedObjectProperties.doorProperties.GetClosestDoorTriggerToPos(flatHitPoint).position;
                    }
                    else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock)
                    {
                        Obj_Properties_Class parentDoor = selectedObjectProperties.boltLockProperties.parentDoorProperties;
                        selectedPosition = parentDoor.doorProperties.GetClosestDoorTriggerToPos(flatHitPoint).position;
                    }
                    else if (ToolsObject.GetSelectedPosHotspot(localCloseNavPoint).location == playerProperties.currentHotspot.location)
                    {
                        selectedPosition = localCloseNavPoint;
                    }
                    else
                    {
                        // A container uses its first static pivot, so its static pivot list must
                        // not be empty.
                        if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Container)
                        {
                            selectedPosition = selectedObjectProperties.basicProperties.staticPivotList[0].position;
                        }
                        else
                        {
                            // A pickup borrows the pivots of the object it rests on. Without such
                            // a parent the position falls back to the origin and an error is
                            // logged.
                            if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp)
                            {
                                Transform parentTransform = selectedObjectProperties.pickUpProperties.objParentContainer;
                                if(parentTransform != null && parentTransform.tag == "Object")
                                {
                                    selectedObjectProperties = parentTransform.GetComponent<Obj_Properties_Class>();
                                }
								else
								{
                                    selectedPosition = Vector3.zero;
                                    Utilities.LogError("FindValidFloorPosition() " + selectedObjectProperties.name + "(type  " + selectedObjectProperties.objectClass + ")  has no objPivot!");
                                }
                            }


                            // Seat pivots or static pivots are collected by class. Other classes
                            // add none and keep the position set earlier.
                            List<Vector3> objPivots = new List<Vector3>();
                            if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Sit)
                            {
                                foreach (Obj_Properties_Class.sitPivotProperties objPivot in selectedObjectProperties.sitProperties.sitPivotList)
                                {
                                    objPivots.Add(objPivot.objPivot.position);
                                }
                            }
                            else if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.Static || selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.DropSurface)
                            {
                                foreach (Transform objPivot in selectedObjectProperties.basicProperties.staticPivotList)
                                {
                                    objPivots.Add(objPivot.position);
                                }
                            }


                            if (objPivots.Count > 0)
                            {
                                // The pivot nearest the flattened hit point wins by squared
                                // distance.
                                selectedPosition = objPivots.OrderBy(t => (flatHitPoint - t).sqrMagnitude).First();
                            }

                        }
                    }
                    selectedLocation = ToolsObject.GetSelectedPosHotspot(selectedPosition).location;
                }
                else
                {
                    selectedObject = hitPCheck.collider.transform;
                    selectedCollider = hitPCheck.collider;
                    selectedPosition = ToolsActors.GetValidFloorPosFromPoint(manager, playerProperties, hitPCheck.point);
                    selectedLocation = ToolsObject.GetSelectedPosHotspot(hitPCheck.point).location;
                }
            }
        }

        {
            // Only a log for targets off the nav mesh. The position is still used as computed.
            bool posInNavMesh = ToolsActors.IsPosInsideNavMesh(selectedPosition);
            if (posInNavMesh == false)
            {
                Debug.LogError("Selected position is invalid! selectedObj: " + selectedObject.name);
            }
        }
    }
}
