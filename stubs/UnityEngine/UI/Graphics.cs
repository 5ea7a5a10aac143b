// Stands in for Unity UI's graphics (Graphic, MaskableGraphic, Image, RawImage, Text) and TextAnchor. Nothing is drawn:
// colors, sprites, textures and texts are stored; a Text whose text changes raises UIHost.TextChanged for the host.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		Color m_CrossFadeColor = Color.white;

		public virtual Color color { get => m_Color; set => m_Color = value; }
		public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
		// The tint that CrossFadeColor/CrossFadeAlpha leave on the rendered graphic (Unity keeps it on the CanvasRenderer); fades complete at once.
		public Color crossFadeColor => m_CrossFadeColor;

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			if (useRGB) { m_CrossFadeColor.r = targetColor.r; m_CrossFadeColor.g = targetColor.g; m_CrossFadeColor.b = targetColor.b; }
			if (useAlpha) m_CrossFadeColor.a = targetColor.a;
		}
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => m_CrossFadeColor.a = alpha;
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		float m_FillAmount = 1f;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;
		public Texture texture { get => m_Texture; set => m_Texture = value; }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		public virtual string text
		{
			get => m_Text;
			set
			{
				string v = value ?? "";
				if (v == m_Text) return;
				m_Text = v;
				UIHost.RaiseTextChanged(this, v);
			}
		}
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
	}
}
