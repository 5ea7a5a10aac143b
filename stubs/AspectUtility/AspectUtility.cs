// Stands in for AspectUtility (a community script that letterboxes the main camera to a fixed aspect ratio):
// the size in pixels of the main camera's viewport rect on the screen, and the mouse position inside it.
using UnityEngine;

public static class AspectUtility
{
	static Rect Viewport
	{
		get
		{
			Camera cam = Camera.main;
			Rect r = cam != null ? cam.rect : new Rect(0f, 0f, 1f, 1f);
			return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
		}
	}

	public static int screenWidth => Mathf.RoundToInt(Viewport.width);

	public static int screenHeight => Mathf.RoundToInt(Viewport.height);

	public static Vector3 mousePosition
	{
		get
		{
			Rect v = Viewport;
			Vector3 m = Input.mousePosition;
			return new Vector3(m.x - v.x, m.y - v.y, m.z);
		}
	}
}
