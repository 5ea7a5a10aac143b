// The host's hand on the UI stand-ins (no Unity counterpart): it finds a UI object by name or shown label and delivers
// a click, hover, submit, move, scroll or typed text the way the EventSystem and its input module would deliver the
// player's mouse/pad input. TextChanged reports every Text / TMP text that changes, for the host to print.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public static class UIHost
	{
		public static event Action<Component, string> TextChanged;
		internal static void RaiseTextChanged(Component source, string text) => TextChanged?.Invoke(source, text);

		// The text a UI object shows: its own or its first child's Text / TMP text ("" when none).
		public static string LabelOf(GameObject go)
		{
			if (go == null) return "";
			Text t = go.GetComponentInChildren<Text>();
			if (t != null) return t.text;
			TMPro.TMP_Text tmp = go.GetComponentInChildren<TMPro.TMP_Text>();
			return tmp != null ? tmp.text : "";
		}

		// An active selectable named so, else one whose label reads so (case and spaces aside), else any active GameObject by name or path.
		public static GameObject Find(string nameOrText)
		{
			if (string.IsNullOrEmpty(nameOrText)) return null;
			Selectable[] all = Selectable.allSelectablesArray;
			foreach (Selectable s in all)
				if (s.name == nameOrText) return s.gameObject;
			string wanted = nameOrText.Trim();
			foreach (Selectable s in all)
				if (string.Equals(LabelOf(s.gameObject).Trim(), wanted, StringComparison.OrdinalIgnoreCase)) return s.gameObject;
			return GameObject.Find(nameOrText);
		}

		static PointerInputModule Module()
		{
			EventSystem es = EventSystem.current;
			if (es == null) return null;
			if (es.currentInputModule is PointerInputModule m) return m;
			foreach (PointerInputModule pm in es.GetComponents<PointerInputModule>())
				if (pm.IsActive()) return pm;
			return null;
		}

		// Where the object is on screen: the centre of its rect through its canvas' camera, else its position.
		public static Vector2 ScreenPointOf(GameObject go)
		{
			if (!(go.transform is RectTransform rt)) return new Vector2(go.transform.position.x, go.transform.position.y);
			var corners = new Vector3[4];
			rt.GetWorldCorners(corners);
			Canvas canvas = go.GetComponentInParent<Canvas>();
			return RectTransformUtility.WorldToScreenPoint(canvas != null ? canvas.worldCamera : null, (corners[0] + corners[2]) * 0.5f);
		}

		// The pointer moves onto go (null: off the UI): OnPointerExit / OnPointerEnter go to the objects left and entered.
		public static void Hover(GameObject go)
		{
			PointerInputModule m = Module();
			if (m != null) m.HostHover(go, go != null ? ScreenPointOf(go) : Vector2.zero);
		}

		// The raycaster finds an object through the graphics it shows that are raycast targets (the host's placeholders
		// that show none are taken as hit).
		static bool TakesRaycasts(GameObject go)
		{
			Graphic[] shown = go.GetComponentsInChildren<Graphic>();
			if (shown.Length == 0) return true;
			foreach (Graphic g in shown)
				if (g.raycastTarget) return true;
			return false;
		}

		// A mouse click on go as the EventSystem delivers it. False when go is inactive, shows no raycast target, nothing took the click or it hit a non-interactable selectable.
		public static bool Click(GameObject go, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
		{
			if (go == null || !go.activeInHierarchy || !TakesRaycasts(go)) return false;
			Vector2 pos = ScreenPointOf(go);
			GameObject handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
			Selectable sel = handler != null ? handler.GetComponent<Selectable>() : null;
			bool taken;
			PointerInputModule m = Module();
			if (m != null) taken = m.HostClick(go, pos, button);
			else
			{
				var data = new PointerEventData(EventSystem.current) { button = button, position = pos, pointerEnter = go, eligibleForClick = true, clickCount = 1 };
				ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
				taken = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler) != null;
			}
			return taken && (sel == null || sel.IsInteractable());
		}
		public static bool Click(string nameOrText) => Click(Find(nameOrText));

		public static void Select(GameObject go) { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(go); }

		static bool Navigating(out EventSystem es)
		{
			es = EventSystem.current;
			return es != null && es.sendNavigationEvents && es.currentSelectedGameObject != null;
		}

		// The pad's Submit / Cancel on the selected object (only while the EventSystem sends navigation events).
		public static bool Submit() => Navigating(out EventSystem es) && ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.submitHandler);
		public static bool Cancel() => Navigating(out EventSystem es) && ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.cancelHandler);

		// The pad's stick/d-pad: a move event to the selected object, which navigates to its neighbour.
		public static bool Move(MoveDirection dir)
		{
			if (!Navigating(out EventSystem es) || dir == MoveDirection.None) return false;
			Vector2 v = dir == MoveDirection.Left ? Vector2.left : dir == MoveDirection.Right ? Vector2.right : dir == MoveDirection.Up ? Vector2.up : Vector2.down;
			return ExecuteEvents.Execute(es.currentSelectedGameObject, new AxisEventData(es) { moveDir = dir, moveVector = v }, ExecuteEvents.moveHandler);
		}

		public static bool Scroll(GameObject go, Vector2 delta) =>
			go != null && ExecuteEvents.ExecuteHierarchy(go, new PointerEventData(EventSystem.current) { scrollDelta = delta }, ExecuteEvents.scrollHandler) != null;

		// Types text into the InputField on go and ends the edit (Enter), so onValueChanged and onEndEdit fire.
		public static bool Type(GameObject go, string text)
		{
			InputField field = go != null ? go.GetComponentInChildren<InputField>() : null;
			if (field == null || !field.IsActive() || !field.IsInteractable()) return false;
			Select(field.gameObject);
			field.ActivateInputField();
			field.text = text;
			field.DeactivateInputField();
			return true;
		}
	}
}
