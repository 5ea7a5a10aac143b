// Stands in for Unity UI's UnityEngine.EventSystems: the EventSystem (current, selection with OnSelect/OnDeselect sent
// to the handlers), event data, handler interfaces, ExecuteEvents and the input modules. No graphic raycast runs here:
// pointer events reach the UI through UIHost (the host's "ui NAME"), the way the EventSystem would deliver them.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	// The engine loop sends no messages to the stand-ins themselves: these hooks run only when a subclass of the
	// game overrides them (and calls base); the stand-ins do their per-frame work in EngineUpdate.
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public enum MoveDirection { Left, Up, Right, Down, None }

	public abstract class AbstractEventData
	{
		protected bool m_Used;
		public virtual void Reset() => m_Used = false;
		public virtual void Use() => m_Used = true;
		public virtual bool used => m_Used;
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public BaseInputModule currentInputModule => m_EventSystem != null ? m_EventSystem.currentInputModule : null;
		public GameObject selectedObject
		{
			get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
			set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; }
	}

	/// <summary>
	/// Holds only part of Unity's members: there are no raycast results and no drag fields.
	/// </summary>
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public InputButton button { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 scrollDelta { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject lastPress { get; set; }
		public bool eligibleForClick { get; set; }
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public List<GameObject> hovered = new List<GameObject>();
		public override string ToString() => "<button: " + button + ", position: " + position + ", enter: " + (pointerEnter != null ? pointerEnter.name : "null") + ", press: " + (pointerPress != null ? pointerPress.name : "null") + ">";
	}

	#region Handler interfaces
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
	#endregion

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			if (data is T t) return t;
			throw new ArgumentException("Invalid type: " + (data == null ? "null" : data.GetType().Name) + " passed to event expecting " + typeof(T).Name);
		}

		public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
		public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
		public static readonly EventFunction<IScrollHandler> scrollHandler = (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d));
		public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
		public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);
		public static readonly EventFunction<IUpdateSelectedHandler> updateSelectedHandler = (h, d) => h.OnUpdateSelected(d);
		public static readonly EventFunction<IMoveHandler> moveHandler = (h, d) => h.OnMove(ValidateEventData<AxisEventData>(d));
		public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);
		public static readonly EventFunction<ICancelHandler> cancelHandler = (h, d) => h.OnCancel(d);

		// The components of target that take events of type T: enabled behaviours and plain components.
		static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			var list = new List<T>();
			if (target == null || !target.activeInHierarchy) return list;
			foreach (Component c in target.GetComponents<Component>())
				if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
			return list;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			var handlers = Handlers<T>(target);
			foreach (T h in handlers)
			{
				try { functor(h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return handlers.Count > 0;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}
	}

	/// <summary>
	/// Fewer members than Unity's EventSystem: there is no RaycastAll, isFocused or
	/// pixelDragThreshold, so nothing here finds objects under a screen point.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;
		// The EventSystem in use: the one last made current, else the first active and enabled one in the loaded scenes.
		public static EventSystem current
		{
			get
			{
				if (s_Current == null || !s_Current.isActiveAndEnabled)
					foreach (EventSystem es in FindObjectsOfType<EventSystem>()) if (es.isActiveAndEnabled) { s_Current = es; break; }
				return s_Current != null && s_Current.isActiveAndEnabled ? s_Current : null;
			}
			set => s_Current = value;
		}

		[SerializeField] GameObject m_FirstSelected;
		GameObject m_CurrentSelected;
		BaseInputModule m_CurrentInputModule;
		bool m_Started;

		/// <summary>
		/// Stored only: nothing here reads it. In Unity, StandaloneInputModule checks it before it
		/// sends move, submit and cancel events to the selection.
		/// </summary>
		public bool sendNavigationEvents = true;
		public bool alreadySelecting { get; private set; }
		public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
		public GameObject currentSelectedGameObject => m_CurrentSelected;
		public BaseInputModule currentInputModule => m_CurrentInputModule;

		public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (alreadySelecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
			if (selected == m_CurrentSelected) return;
			alreadySelecting = true;
			try
			{
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
				m_CurrentSelected = selected;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			}
			finally { alreadySelecting = false; }
		}

		public bool IsPointerOverGameObject() => IsPointerOverGameObject(PointerInputModule.kMouseLeftId);
		public bool IsPointerOverGameObject(int pointerId) => m_CurrentInputModule != null && m_CurrentInputModule.IsPointerOverGameObject(pointerId);

		// The first active module on this object takes the input; a change deactivates the old one, activates the new.
		bool ChangeModule()
		{
			BaseInputModule next = null;
			foreach (BaseInputModule m in GetComponents<BaseInputModule>())
				if (m.IsActive() && m.IsModuleSupported() && m.ShouldActivateModule()) { next = m; break; }
			if (next == m_CurrentInputModule) return false;
			if (m_CurrentInputModule != null) m_CurrentInputModule.DeactivateModule();
			m_CurrentInputModule = next;
			if (next != null) next.ActivateModule();
			return true;
		}

		// The EventSystem's Update: the first frame selects firstSelectedGameObject; then the modules update, the
		// first active one takes the input and processes it (from the frame after a change of module, as in Unity).
		internal override void EngineUpdate()
		{
			if (current != this) return;
			if (!m_Started) { m_Started = true; if (m_FirstSelected != null && m_CurrentSelected == null) SetSelectedGameObject(m_FirstSelected); }
			foreach (BaseInputModule m in GetComponents<BaseInputModule>())
				if (m.IsActive()) m.UpdateModule();
			if (!ChangeModule() && m_CurrentInputModule != null) m_CurrentInputModule.Process();
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		EventSystem m_EventSystem;
		protected EventSystem eventSystem => m_EventSystem != null ? m_EventSystem : (m_EventSystem = GetComponent<EventSystem>());

		public abstract void Process();
		public virtual void UpdateModule() { m_EventSystem = GetComponent<EventSystem>(); }
		public virtual bool IsModuleSupported() => true;
		public virtual bool ShouldActivateModule() => enabled && gameObject.activeInHierarchy;
		public virtual void ActivateModule() { m_EventSystem = GetComponent<EventSystem>(); }
		public virtual void DeactivateModule() { m_EventSystem = GetComponent<EventSystem>(); }
		public virtual bool IsPointerOverGameObject(int pointerId) => false;

		/// <summary>
		/// Unity's module keeps one BaseEventData and one AxisEventData and resets them before each
		/// use. Here every call makes a new object, so data kept from an earlier event is not
		/// changed by later ones.
		/// </summary>
		protected virtual BaseEventData GetBaseEventData() => new BaseEventData(eventSystem);

		protected virtual AxisEventData GetAxisEventData(float x, float y, float moveDeadZone) =>
			new AxisEventData(eventSystem) { moveVector = new Vector2(x, y), moveDir = DetermineMoveDirection(x, y, moveDeadZone) };

		protected static MoveDirection DetermineMoveDirection(float x, float y) => DetermineMoveDirection(x, y, 0.6f);
		protected static MoveDirection DetermineMoveDirection(float x, float y, float deadZone)
		{
			if (new Vector2(x, y).sqrMagnitude < deadZone * deadZone) return MoveDirection.None;
			if (Mathf.Abs(x) > Mathf.Abs(y)) return x > 0 ? MoveDirection.Right : MoveDirection.Left;
			return y > 0 ? MoveDirection.Up : MoveDirection.Down;
		}

		// Sends OnPointerExit to the hovered objects that newEnterTarget is not under, OnPointerEnter to its new ones.
		protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
		{
			var chain = new List<GameObject>();
			for (Transform t = newEnterTarget != null ? newEnterTarget.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
			foreach (GameObject old in currentPointerData.hovered.ToArray())
				if (old != null && !chain.Contains(old)) ExecuteEvents.Execute(old, currentPointerData, ExecuteEvents.pointerExitHandler);
			currentPointerData.pointerEnter = newEnterTarget;
			foreach (GameObject go in chain)
				if (!currentPointerData.hovered.Contains(go)) ExecuteEvents.Execute(go, currentPointerData, ExecuteEvents.pointerEnterHandler);
			currentPointerData.hovered = chain;
		}
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		public const int kMouseLeftId = -1;
		public const int kMouseRightId = -2;
		public const int kMouseMiddleId = -3;
		public const int kFakeTouchesId = -4;

		protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

		protected bool GetPointerData(int id, out PointerEventData data, bool create)
		{
			if (m_PointerData.TryGetValue(id, out data) || !create) return false;
			data = new PointerEventData(eventSystem) { pointerId = id };
			m_PointerData.Add(id, data);
			return true;
		}

		protected PointerEventData GetLastPointerEventData(int id) { m_PointerData.TryGetValue(id, out PointerEventData data); return data; }
		protected void RemovePointerData(PointerEventData data) => m_PointerData.Remove(data.pointerId);

		public override bool IsPointerOverGameObject(int pointerId) { PointerEventData d = GetLastPointerEventData(pointerId); return d != null && d.pointerEnter != null; }

		protected void ClearSelection()
		{
			foreach (PointerEventData d in m_PointerData.Values) HandlePointerExitAndEnter(d, null);
			m_PointerData.Clear();
			if (eventSystem != null) eventSystem.SetSelectedGameObject(null, GetBaseEventData());
		}

		protected void DeselectIfSelectionChanged(GameObject currentOverGo, BaseEventData pointerEvent)
		{
			GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(currentOverGo);
			if (eventSystem != null && selectHandler != eventSystem.currentSelectedGameObject) eventSystem.SetSelectedGameObject(null, pointerEvent);
		}

		public override void DeactivateModule() { base.DeactivateModule(); ClearSelection(); }

		#region Host-driven pointer (UIHost)
		// Moves the pointer onto go (null: onto nothing) and sends the enter/exit events.
		public void HostHover(GameObject go, Vector2 position)
		{
			GetPointerData(kMouseLeftId, out PointerEventData data, true);
			data.position = position;
			HandlePointerExitAndEnter(data, go);
		}

		// Press and release on go as the mouse module does: hover, deselect if needed, down, up, click. True if a handler took the click.
		public bool HostClick(GameObject go, Vector2 position, PointerEventData.InputButton button)
		{
			HostHover(go, position);
			var data = new PointerEventData(eventSystem) { pointerId = kMouseLeftId - (int)button, button = button, position = position, pressPosition = position, eligibleForClick = true, clickCount = 1, clickTime = Time.unscaledTime };
			data.pointerEnter = go;
			data.hovered = GetLastPointerEventData(kMouseLeftId).hovered;
			DeselectIfSelectionChanged(go, data);
			GameObject press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
			GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
			data.pointerPress = press != null ? press : click;
			data.rawPointerPress = go;
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			bool clicked = click != null && (data.pointerPress == click) && ExecuteEvents.Execute(click, data, ExecuteEvents.pointerClickHandler);
			data.lastPress = data.pointerPress;
			data.pointerPress = null;
			return clicked;
		}
		#endregion
	}

	/// <summary>
	/// forceModuleActive, the axis and button names and the repeat settings are only stored. The
	/// module keeps the base ShouldActivateModule, so it activates whenever it is enabled and
	/// active in the hierarchy. Unity's module also needs forceModuleActive or some input first: a
	/// submit or cancel button, an axis, a mouse move or press, or a touch.
	/// </summary>
	public class StandaloneInputModule : PointerInputModule
	{
		public string horizontalAxis = "Horizontal";
		public string verticalAxis = "Vertical";
		public string submitButton = "Submit";
		public string cancelButton = "Cancel";
		public float inputActionsPerSecond = 10f;
		public float repeatDelay = 0.5f;
		public bool forceModuleActive;

		public override void ActivateModule()
		{
			base.ActivateModule();
			if (eventSystem == null) return;
			GameObject toSelect = eventSystem.currentSelectedGameObject;
			if (toSelect == null) toSelect = eventSystem.firstSelectedGameObject;
			eventSystem.SetSelectedGameObject(toSelect, GetBaseEventData());
		}

		// Pointer and navigation input come from UIHost; each frame the selection gets its update event.
		public override void Process() => SendUpdateEventToSelectedObject();

		protected bool SendUpdateEventToSelectedObject()
		{
			if (eventSystem == null || eventSystem.currentSelectedGameObject == null) return false;
			BaseEventData data = GetBaseEventData();
			ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
			return data.used;
		}
	}
}
