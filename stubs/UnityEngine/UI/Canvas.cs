// Stands in for Unity UI's Canvas, CanvasScaler, RectTransformUtility, ScrollRect, LayoutElement and LayoutRebuilder.
// Settings are stored; RectTransformUtility does the screen/rect math through the RectTransform and, when given one,
// the camera (a null camera is a screen-space-overlay canvas: world units are pixels). No layout groups exist here.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public delegate void WillRenderCanvases();
		public static event WillRenderCanvases willRenderCanvases;
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public float scaleFactor { get; set; } = 1f;
		// Raises willRenderCanvases, as Unity does before it brings the canvases' layout up to date.
		public static void ForceUpdateCanvases() => willRenderCanvases?.Invoke();
	}

	public static class RectTransformUtility
	{
		public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
		{
			if (cam != null) return cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
			return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			Ray ray = ScreenPointToRay(cam, screenPoint);
			Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
			if (!plane.Raycast(ray, out float enter)) return false;
			worldPoint = ray.GetPoint(enter);
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
			Vector3 local = rect.InverseTransformPoint(world);
			localPoint = new Vector2(local.x, local.y);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
			ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			Vector3 s = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(s.x, s.y);
		}
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		[SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		[SerializeField] float m_MatchWidthOrHeight;
		public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
		public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = Mathf.Clamp01(value); }
	}

	public class LayoutElement : UIBehaviour
	{
		public float minWidth { get; set; } = -1f;
		public float minHeight { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
	}

	public static class LayoutRebuilder
	{
		// Unity recomputes the layout groups under layoutRoot; there are none among the stand-ins, so every
		// RectTransform keeps the position and size it was given. A missing root is reported as in Unity.
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			if (layoutRoot == null) Debug.LogError("LayoutRebuilder.ForceRebuildLayoutImmediate: layoutRoot is null");
		}
	}

	public class ScrollRect : UIBehaviour, IScrollHandler
	{
		[SerializeField] RectTransform m_Content;
		[SerializeField] Scrollbar m_VerticalScrollbar;
		Vector2 m_NormalizedPosition = Vector2.up;
		public RectTransform content { get => m_Content; set => m_Content = value; }
		public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public float scrollSensitivity { get; set; } = 1f;
		public Vector2 normalizedPosition { get => m_NormalizedPosition; set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
		public float horizontalNormalizedPosition { get => m_NormalizedPosition.x; set => m_NormalizedPosition.x = Mathf.Clamp01(value); }
		public float verticalNormalizedPosition
		{
			get => m_NormalizedPosition.y;
			set { m_NormalizedPosition.y = Mathf.Clamp01(value); if (m_VerticalScrollbar != null) m_VerticalScrollbar.value = m_NormalizedPosition.y; }
		}

		// A wheel/stick scroll moves the view by scrollDelta * scrollSensitivity pixels of the content.
		public virtual void OnScroll(PointerEventData data)
		{
			if (!IsActive()) return;
			float height = m_Content != null ? Mathf.Max(1f, m_Content.rect.height) : 1f;
			float width = m_Content != null ? Mathf.Max(1f, m_Content.rect.width) : 1f;
			if (vertical) verticalNormalizedPosition += data.scrollDelta.y * scrollSensitivity / height;
			if (horizontal) horizontalNormalizedPosition -= data.scrollDelta.x * scrollSensitivity / width;
		}
	}
}
