using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

// The gamepad's UI input module, enabled by Input_Manager in place of the StandaloneInputModule while a gamepad is used.
// While the EventSystem sends navigation events (Input_Manager's UI mode) the pad's UI axes move the selection, repeating
// while held, and Submit submits the selected object; all read from the Rewired player of Input_Manager.
public class ControllerInputModule : PointerInputModule
{
    public Manager manager;

    [Header("Rewired actions")]
    public string horizontalAxis = "UI Horizontal";
    public string verticalAxis = "UI Vertical";
    public string submitButton = "Submit";

    [Header("Navigation")]
    public float moveDeadZone = 0.6f;
    public float repeatDelay = 0.5f;
    public float inputActionsPerSecond = 8.0f;

    private Player player;
    private bool skipNextMoveEvent;
    private MoveDirection lastMoveDirection = MoveDirection.None;
    private float nextMoveTime;

    private EventSystem CurrentEventSystem
    {
        get { return eventSystem != null ? eventSystem : EventSystem.current; }
    }

    public override void Process()
    {
        EventSystem system = CurrentEventSystem;
        if (system == null || !system.sendNavigationEvents)
        {
            lastMoveDirection = MoveDirection.None;
            return;
        }

        if (player == null)
        {
            player = ReInput.players.GetPlayer(0);
            if (player == null)
                return;
        }

        GameObject selected = system.currentSelectedGameObject;
        if (selected != null)
        {
            ExecuteEvents.Execute(selected, new BaseEventData(system), ExecuteEvents.updateSelectedHandler);
        }

        if (!SendMoveEvent(system))
        {
            SendSubmitEvent(system);
        }
    }

    // One move when the stick leaves the dead zone, then repeats while it is held in the same direction.
    private bool SendMoveEvent(EventSystem system)
    {
        Vector2 move = new Vector2(player.GetAxisRaw(horizontalAxis), player.GetAxisRaw(verticalAxis));
        AxisEventData axisData = new AxisEventData(system);
        axisData.moveVector = move;
        axisData.moveDir = DetermineMoveDirection(move.x, move.y, moveDeadZone);

        if (axisData.moveDir == MoveDirection.None)
        {
            lastMoveDirection = MoveDirection.None;
            return false;
        }

        float time = Time.unscaledTime;
        bool isRepeat = axisData.moveDir == lastMoveDirection;
        if (isRepeat && time < nextMoveTime)
        {
            return false;
        }

        nextMoveTime = time + (isRepeat ? 1.0f / inputActionsPerSecond : repeatDelay);
        lastMoveDirection = axisData.moveDir;

        if (skipNextMoveEvent)
        {
            skipNextMoveEvent = false;
            return false;
        }

        if (system.currentSelectedGameObject == null)
        {
            return false;
        }

        ExecuteEvents.Execute(system.currentSelectedGameObject, axisData, ExecuteEvents.moveHandler);
        return axisData.used;
    }

    private bool SendSubmitEvent(EventSystem system)
    {
        if (system.currentSelectedGameObject == null || !player.GetButtonDown(submitButton))
        {
            return false;
        }

        BaseEventData data = new BaseEventData(system);
        ExecuteEvents.Execute(system.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
        return data.used;
    }

    // The objects under the pointer lose their hover (and a selection made by hovering), so that the pad's selection is the only one.
    public void DeselectUnderPointer()
    {
        EventSystem system = CurrentEventSystem;
        foreach (PointerEventData pointerData in m_PointerData.Values)
        {
            if (system != null && pointerData.pointerEnter != null && system.currentSelectedGameObject == ExecuteEvents.GetEventHandler<ISelectHandler>(pointerData.pointerEnter))
            {
                system.SetSelectedGameObject(null, pointerData);
            }
            HandlePointerExitAndEnter(pointerData, null);
        }
        m_PointerData.Clear();
    }

    // Scrolls the scroll view (or whatever handles scrolling) from the object up, as a mouse wheel would.
    public void SendScrollEvent(Vector2 scrollDelta, GameObject scrollGameObject)
    {
        if (scrollGameObject == null)
        {
            return;
        }

        PointerEventData scrollData = new PointerEventData(CurrentEventSystem);
        scrollData.scrollDelta = scrollDelta;
        ExecuteEvents.ExecuteHierarchy(scrollGameObject, scrollData, ExecuteEvents.scrollHandler);
    }

    // The stick's next move is ignored: used after the code itself selected an object for the pad.
    public void SkipNextMoveEvent()
    {
        skipNextMoveEvent = true;
    }
}
