// Stands in for Unity UI's selectables: Selectable (interactable, navigation, colors, Select, FindSelectableOn*, the
// select/pointer/move handlers), Navigation, ColorBlock, Button, Toggle, Slider, Scrollbar, Dropdown and InputField.
// Values are stored and the events invoked as in Unity: Button.onClick on a click or submit when active and
// interactable, Toggle.isOn changes invoke onValueChanged, Slider/Scrollbar values are clamped, a Dropdown shows its
// options as a "Dropdown List" child of Toggles, an InputField raises onEndEdit when editing ends.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct Navigation
	{
		[Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
		public Mode mode { get; set; }
		/// <summary>
		/// Stored only: FindSelectable never reads it, unlike Unity, which wraps to the far side
		/// when nothing lies in the asked direction.
		/// </summary>
		public bool wrapAround { get; set; }
		public Selectable selectOnUp { get; set; }
		public Selectable selectOnDown { get; set; }
		public Selectable selectOnLeft { get; set; }
		public Selectable selectOnRight { get; set; }
		public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color selectedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }
		public static ColorBlock defaultColorBlock => new ColorBlock
		{
			normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f), pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
			selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
		};
	}

	public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		// The active and enabled selectables of the loaded scenes.
		public static Selectable[] allSelectablesArray => Array.FindAll(FindObjectsOfType<Selectable>(), s => s.IsActive());

		[SerializeField] Navigation m_Navigation = Navigation.defaultNavigation;
		[SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] Graphic m_TargetGraphic;
		[SerializeField] bool m_Interactable = true;
		bool m_Hovered, m_Pressed, m_Selected;

		public Navigation navigation { get => m_Navigation; set => m_Navigation = value; }
		public ColorBlock colors { get => m_Colors; set { m_Colors = value; DoStateTransition(true); } }
		public Graphic targetGraphic { get => m_TargetGraphic != null ? m_TargetGraphic : (m_TargetGraphic = GetComponent<Graphic>()); set { m_TargetGraphic = value; DoStateTransition(true); } }
		public bool interactable
		{
			get => m_Interactable;
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				EventSystem es = EventSystem.current;
				if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
				DoStateTransition(true);
			}
		}

		/// <summary>
		/// Unity also returns false when a parent CanvasGroup blocks interaction. No CanvasGroup is
		/// consulted here, so this is the interactable flag alone.
		/// </summary>
		public virtual bool IsInteractable() => m_Interactable;

		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es == null || es.alreadySelecting) return;
			es.SetSelectedGameObject(gameObject);
		}

		// The tint that Unity's ColorTint transition puts on the target graphic for the current state.
		protected void DoStateTransition(bool instant)
		{
			Graphic g = targetGraphic;
			if (g == null) return;
			Color c = !IsInteractable() ? m_Colors.disabledColor : m_Pressed ? m_Colors.pressedColor : m_Selected ? m_Colors.selectedColor : m_Hovered ? m_Colors.highlightedColor : m_Colors.normalColor;
			g.CrossFadeColor(c * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
		}

		#region Navigation
		// The nearest active, interactable selectable in direction dir (world space), scored as Unity does: dot / distance².
		public Selectable FindSelectable(Vector3 dir)
		{
			dir = dir.normalized;
			// Unity measures from the point on this rect's edge facing dir to each candidate's
			// rect center. Here both ends are transform positions, so results can differ for large
			// or off-center rects.
			Vector3 pos = transform.position;
			Selectable best = null;
			float bestScore = float.NegativeInfinity;
			foreach (Selectable sel in allSelectablesArray)
			{
				if (sel == this || sel == null || !sel.IsInteractable() || sel.navigation.mode == Navigation.Mode.None || !sel.IsActive()) continue;
				Vector3 v = sel.transform.position - pos;
				float dot = Vector3.Dot(dir, v);
				if (dot <= 0f) continue;
				float score = dot / v.sqrMagnitude;
				if (score > bestScore) { bestScore = score; best = sel; }
			}
			return best;
		}

		Selectable FindOn(Navigation.Mode axis, Selectable explicitTarget, Vector3 localDir)
		{
			if (m_Navigation.mode == Navigation.Mode.Explicit) return explicitTarget;
			return (m_Navigation.mode & axis) != 0 ? FindSelectable(transform.rotation * localDir) : null;
		}
		public virtual Selectable FindSelectableOnLeft() => FindOn(Navigation.Mode.Horizontal, m_Navigation.selectOnLeft, Vector3.left);
		public virtual Selectable FindSelectableOnRight() => FindOn(Navigation.Mode.Horizontal, m_Navigation.selectOnRight, Vector3.right);
		public virtual Selectable FindSelectableOnUp() => FindOn(Navigation.Mode.Vertical, m_Navigation.selectOnUp, Vector3.up);
		public virtual Selectable FindSelectableOnDown() => FindOn(Navigation.Mode.Vertical, m_Navigation.selectOnDown, Vector3.down);

		public virtual void OnMove(AxisEventData eventData)
		{
			Selectable next = eventData.moveDir switch
			{
				MoveDirection.Left => FindSelectableOnLeft(),
				MoveDirection.Right => FindSelectableOnRight(),
				MoveDirection.Up => FindSelectableOnUp(),
				MoveDirection.Down => FindSelectableOnDown(),
				_ => null
			};
			if (next != null && next.IsActive()) eventData.selectedObject = next.gameObject;
		}
		#endregion

		#region Pointer and selection events
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			EventSystem es = EventSystem.current;
			if (IsInteractable() && m_Navigation.mode != Navigation.Mode.None && es != null) es.SetSelectedGameObject(gameObject, eventData);
			m_Pressed = true;
			DoStateTransition(false);
		}
		public virtual void OnPointerUp(PointerEventData eventData) { if (eventData.button != PointerEventData.InputButton.Left) return; m_Pressed = false; DoStateTransition(false); }
		public virtual void OnPointerEnter(PointerEventData eventData) { m_Hovered = true; DoStateTransition(false); }
		public virtual void OnPointerExit(PointerEventData eventData) { m_Hovered = false; DoStateTransition(false); }
		public virtual void OnSelect(BaseEventData eventData) { m_Selected = true; DoStateTransition(false); }
		public virtual void OnDeselect(BaseEventData eventData) { m_Selected = false; DoStateTransition(false); }
		#endregion
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

		void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
		/// <summary>
		/// After a submit, Unity also shows the pressed tint for the fade duration; here the tint
		/// is left as it is.
		/// </summary>
		public virtual void OnSubmit(BaseEventData eventData) => Press();
	}

	/// <summary>
	/// No ToggleGroup or checkmark graphic: a change of isOn sets the flag and invokes the callback
	/// only. Unity also updates the group and fades the graphic.
	/// </summary>
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;

		public bool isOn { get => m_IsOn; set => Set(value, true); }
		public void SetIsOnWithoutNotify(bool value) => Set(value, false);
		void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (sendCallback) onValueChanged.Invoke(value);
		}

		void InternalToggle() { if (IsActive() && IsInteractable()) isOn = !isOn; }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
		public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] bool m_WholeNumbers;

		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
		public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, true); } }
		public virtual float value { get => m_Value; set => Set(value, true); }
		public float normalizedValue
		{
			get => Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.Clamp01((m_Value - m_MinValue) / (m_MaxValue - m_MinValue));
			set => this.value = m_MinValue + (m_MaxValue - m_MinValue) * Mathf.Clamp01(value);
		}
		public virtual void SetValueWithoutNotify(float input) => Set(input, false);

		protected virtual void Set(float input, bool sendCallback)
		{
			float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (sendCallback) onValueChanged.Invoke(v);
		}

		// Left/right steps the value by a tenth of its range (1 for whole numbers), as a horizontal slider does.
		public override void OnMove(AxisEventData eventData)
		{
			bool left = eventData.moveDir == MoveDirection.Left, right = eventData.moveDir == MoveDirection.Right;
			// Unity steps only when FindSelectableOnLeft/Right returns null, in any navigation
			// mode. Here Automatic mode always steps. There is no direction or vertical axis, so
			// up and down always go to base navigation.
			if (!(left || right) || !IsActive() || !IsInteractable() || navigation.mode != Navigation.Mode.Automatic && (left ? FindSelectableOnLeft() : FindSelectableOnRight()) != null)
			{
				base.OnMove(eventData);
				return;
			}
			float step = m_WholeNumbers ? 1f : (m_MaxValue - m_MinValue) * 0.1f;
			Set(m_Value + (right ? step : -step), true);
		}
	}

	/// <summary>
	/// No numberOfSteps, direction or OnMove override: a move event only changes the selection.
	/// Unity's Scrollbar instead steps its value when no selectable lies that way.
	/// </summary>
	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		[SerializeField] float m_Value, m_Size = 0.2f;
		public float value { get => m_Value; set { float v = Mathf.Clamp01(value); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); } }
		public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
	}

	public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
	{
		public class OptionData
		{
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(Sprite image) { this.image = image; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
			public string text { get; set; }
			public Sprite image { get; set; }
		}
		[Serializable] public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] Text m_CaptionText, m_ItemText;
		List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;
		GameObject m_List;
		public DropdownEvent onValueChanged = new DropdownEvent();

		public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
		public Text itemText { get => m_ItemText; set => m_ItemText = value; }
		public List<OptionData> options { get => m_Options; set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); } }
		public int value { get => m_Value; set => Set(value, true); }
		public bool IsExpanded => m_List != null;
		public void SetValueWithoutNotify(int input) => Set(input, false);

		void Set(int input, bool sendCallback)
		{
			if (input == m_Value || m_Options.Count == 0) return;
			m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
			RefreshShownValue();
			if (sendCallback) onValueChanged.Invoke(m_Value);
		}

		public void RefreshShownValue()
		{
			if (m_CaptionText != null) m_CaptionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
		}
		public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
		public void AddOptions(List<string> options) { foreach (string s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
		public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }

		public void Show()
		{
			if (!IsActive() || !IsInteractable() || m_List != null) return;
			m_List = DropdownList.Build(this, m_Options.ConvertAll(o => o.text), m_Value, i => { value = i; Hide(); },
				(go, label) => go.AddComponent<Text>().text = label);
		}
		/// <summary>
		/// Unity fades the list out, destroys it after the fade and removes the blocker it put
		/// behind the list. Here Object.Destroy is called right away, and no blocker is ever made.
		/// </summary>
		public void Hide() { if (m_List == null) return; Object.Destroy(m_List); m_List = null; if (IsActive()) Select(); }

		public virtual void OnPointerClick(PointerEventData eventData) => Show();
		public virtual void OnSubmit(BaseEventData eventData) => Show();
		public virtual void OnCancel(BaseEventData eventData) => Hide();
	}

	// The expanded list of a Dropdown/TMP_Dropdown: a child "Dropdown List" holding one Toggle "Item i: text" per option.
	// The pad moves from item to item only (down/right to the next, up/left to the one before): past the ends it stays.
	internal static class DropdownList
	{
		internal static GameObject Build(Selectable owner, List<string> texts, int value, Action<int> pick, Action<GameObject, string> addLabel)
		{
			var list = new GameObject("Dropdown List");
			list.transform.SetParent(owner.transform, false);
			Toggle current = null, previous = null;
			for (int i = 0; i < texts.Count; i++)
			{
				var item = new GameObject("Item " + i + ": " + texts[i]);
				item.transform.SetParent(list.transform, false);
				item.transform.localPosition = new Vector3(0f, -20f * (i + 1), 0f); // one row under the other, below the dropdown (pad navigation finds the next row down)
				var label = new GameObject("Item Label");
				label.transform.SetParent(item.transform, false);
				addLabel(label, texts[i] ?? "");
				Toggle toggle = item.AddComponent<Toggle>();
				toggle.SetIsOnWithoutNotify(i == value);
				int index = i;
				toggle.onValueChanged.AddListener(_ => pick(index));
				toggle.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = previous, selectOnLeft = previous };
				if (previous != null)
				{
					Navigation before = previous.navigation;
					before.selectOnDown = before.selectOnRight = toggle;
					previous.navigation = before;
				}
				previous = toggle;
				if (i == value) current = toggle;
			}
			if (current != null) current.Select();
			return list;
		}
	}

	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] Text m_TextComponent;
		[SerializeField] Graphic m_Placeholder;
		[SerializeField] string m_Text = "";
		[SerializeField] int m_CharacterLimit;
		bool m_HasFocus;

		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }
		public Graphic placeholder { get => m_Placeholder; set => m_Placeholder = value; }
		public int characterLimit { get => m_CharacterLimit; set { m_CharacterLimit = Math.Max(0, value); SetText(m_Text, true); } }
		public bool isFocused => m_HasFocus;
		public string text { get => m_Text; set => SetText(value, true); }
		public void SetTextWithoutNotify(string input) => SetText(input, false);

		void SetText(string input, bool sendCallback)
		{
			string v = input ?? "";
			if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
			if (m_TextComponent != null) m_TextComponent.text = v;
			if (m_Placeholder != null) m_Placeholder.enabled = v.Length == 0;
			if (v == m_Text) return;
			m_Text = v;
			if (sendCallback) onValueChanged.Invoke(v);
		}

		/// <summary>
		/// Unity gives the field focus in its next LateUpdate, so isFocused stays false until then.
		/// Here it is true at once, and no key input is ever read.
		/// </summary>
		public void ActivateInputField() { if (IsActive() && IsInteractable()) m_HasFocus = true; }
		// Ends editing: the field loses focus and onEndEdit gets the text, as when the player presses Enter or clicks away.
		public void DeactivateInputField()
		{
			if (!m_HasFocus) return;
			m_HasFocus = false;
			onEndEdit.Invoke(m_Text);
		}

		public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
		public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
		public virtual void OnSubmit(BaseEventData eventData) { if (!m_HasFocus) ActivateInputField(); }
	}
}
