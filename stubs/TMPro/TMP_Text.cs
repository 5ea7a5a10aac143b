// Stands in for TextMeshPro's text components (TMP_Text, TextMeshProUGUI) and FontStyles. Nothing is rendered: text,
// font, sizes and style are stored; a text that changes raises UnityEngine.UI.UIHost.TextChanged for the host to print.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	[Flags]
	public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4 }

	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] protected string m_text = "";
		[SerializeField] protected TMP_FontAsset m_fontAsset;
		[SerializeField] protected float m_fontSize = 36f, m_fontSizeMin = 18f, m_fontSizeMax = 72f;

		public virtual string text
		{
			get => m_text;
			set
			{
				string v = value ?? "";
				if (v == m_text) return;
				m_text = v;
				UIHost.RaiseTextChanged(this, v);
			}
		}
		public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
		public float fontSize { get => m_fontSize; set => m_fontSize = value; }
		public float fontSizeMin { get => m_fontSizeMin; set => m_fontSizeMin = value; }
		public float fontSizeMax { get => m_fontSizeMax; set => m_fontSizeMax = value; }
		public bool enableAutoSizing { get; set; }
		public FontStyles fontStyle { get; set; }
		public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }
	}

	public class TextMeshProUGUI : TMP_Text { }
}
