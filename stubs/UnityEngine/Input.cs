// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase.
// Here: the host sets the held keys, mouse buttons, mouse position, axes and touches (SetKey, SetMouseButton,
// SetMousePosition, SetAxis, SetTouches) at any time; EngineLoop.Step takes them at the start of a frame and
// computes the Down/Up edges against the previous frame, so GetKeyDown is true in exactly one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5,
		Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Set = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Prev = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
		static Touch[] s_SetTouches = new Touch[0], s_Touches = new Touch[0];
		static Vector3 s_SetMouse, s_Mouse, s_MouseDelta;

		#region Host side
		public static void SetKey(KeyCode key, bool down) { if (down) s_Set.Add(key); else s_Set.Remove(key); }
		public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
		public static void SetMousePosition(Vector3 position) => s_SetMouse = position;
		public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;
		public static void SetTouches(params Touch[] touches) => s_SetTouches = touches ?? new Touch[0];
		/// <summary>Releases every key and button and zeroes the axes.</summary>
		public static void ReleaseAll() { s_Set.Clear(); s_Axes.Clear(); s_SetTouches = new Touch[0]; }

		internal static void BeginFrame()
		{
			s_Held.Clear(); s_Held.UnionWith(s_Set);
			s_MouseDelta = s_SetMouse - s_Mouse;
			s_Mouse = s_SetMouse;
			s_Touches = s_SetTouches;
		}
		internal static void EndFrame() { s_Prev.Clear(); s_Prev.UnionWith(s_Held); }
		internal static void ResetAll() { ReleaseAll(); s_Held.Clear(); s_Prev.Clear(); s_Touches = new Touch[0]; }
		#endregion

		#region Unity API
		public static bool GetKey(KeyCode key) => s_Held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_Held.Contains(key) && !s_Prev.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !s_Held.Contains(key) && s_Prev.Contains(key);
		public static bool GetKey(string name) => GetKey(Parse(name));
		public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
		public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		// "Mouse X" / "Mouse Y", unless the host sets them: the mouse's move since the last frame (Unity's default sensitivity, 0.1).
		public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v
			: string.Equals(axisName, "Mouse X", StringComparison.OrdinalIgnoreCase) ? s_MouseDelta.x * 0.1f
			: string.Equals(axisName, "Mouse Y", StringComparison.OrdinalIgnoreCase) ? s_MouseDelta.y * 0.1f : 0f;
		/// <summary>
		/// Gives only -1, 0 or 1 (the sign of GetAxis) in this stub. Unity's GetAxisRaw returns the
		/// unsmoothed axis value, which need not be a whole number for a joystick or the mouse
		/// axes.
		/// </summary>
		public static float GetAxisRaw(string axisName) => Math.Sign(GetAxis(axisName));
		public static bool anyKey => s_Held.Count > 0;
		public static bool anyKeyDown => s_Held.Any(k => !s_Prev.Contains(k));
		public static Vector3 mousePosition => s_Mouse;
		/// <summary>
		/// Always true in this stub. Unity reports whether a mouse device is actually present.
		/// </summary>
		public static bool mousePresent => true;
		public static int touchCount => s_Touches.Length;
		public static Touch[] touches => (Touch[])s_Touches.Clone();
		public static Touch GetTouch(int index) => s_Touches[index];

		/// <summary>Unity's key names: "a", "1", "[1]", "space", "left shift", "escape", "return", "enter", "up", "f1", "mouse 0"...</summary>
		static KeyCode Parse(string name)
		{
			var n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter; case "left ctrl": return KeyCode.LeftControl; case "right ctrl": return KeyCode.RightControl;
			}
			if (Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k)) return k;
			throw new ArgumentException($"Input Key named: {name} is unknown");
		}
		#endregion
	}
}
