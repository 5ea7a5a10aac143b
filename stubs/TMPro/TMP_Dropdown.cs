// Stands in for TextMeshPro's TMP_Dropdown: options, value (clamped, onValueChanged), caption refresh, and Show/Hide,
// which opens the options as a "Dropdown List" child of Toggles ("Item i: text") that the host can click.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
	{
		public class OptionData
		{
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
			public string text { get; set; }
			public Sprite image { get; set; }
		}
		[Serializable] public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] TMP_Text m_CaptionText, m_ItemText;
		List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;
		GameObject m_List;
		public DropdownEvent onValueChanged = new DropdownEvent();

		public TMP_Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
		public TMP_Text itemText { get => m_ItemText; set => m_ItemText = value; }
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
				(go, label) => go.AddComponent<TextMeshProUGUI>().text = label);
		}
		/// <summary>
		/// Hide destroys the open list at once in this stub; TextMeshPro's TMP_Dropdown fades the
		/// list out and destroys it after a short delay, so it can still exist for a moment after
		/// Hide.
		/// </summary>
		public void Hide() { if (m_List == null) return; UnityEngine.Object.Destroy(m_List); m_List = null; if (IsActive()) Select(); }

		public virtual void OnPointerClick(PointerEventData eventData) => Show();
		public virtual void OnSubmit(BaseEventData eventData) => Show();
		public virtual void OnCancel(BaseEventData eventData) => Hide();
	}
}
