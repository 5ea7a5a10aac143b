// Stands in for Unity's immediate-mode GUI (GUI, GUILayout, GUIContent, GUIStyle, GUISkin, GUIUtility) as OnGUI code
// calls it. Nothing is drawn: each label, box, button, toggle and text field of a frame is recorded in GUIRecord for
// the host to print; a button or toggle counts as clicked only in the frame after the host called GUIRecord.Press with
// its text; toggles, text fields and scroll views otherwise return the value they were given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// What OnGUI drew, frame by frame, and the presses the host asks for (no Unity counterpart).
	public static class GUIRecord
	{
		public struct Item
		{
			public string kind, text;
			public int depth; // how many areas / horizontal / vertical / scroll groups it sits in
			public override string ToString() => new string(' ', 2 * depth) + kind + ": " + text;
		}

		static int s_Frame = -1, s_Depth;
		static List<Item> s_Items = new List<Item>();
		static List<string> s_Pending = new List<string>(), s_Pressing = new List<string>();
		static GUIRecord() { EngineLoop.BeforeGUI += BeginFrame; }

		// The items drawn in the latest frame's OnGUI calls, in drawing order, and that frame's Time.frameCount.
		public static IReadOnlyList<Item> Drawn => s_Items;
		public static int DrawnFrame => s_Frame;

		// The next frame's Button / Toggle whose text is label (or starts with it) reports a click, once.
		public static void Press(string label) { if (!string.IsNullOrEmpty(label)) s_Pending.Add(label); }

		// A new frame's GUI pass (EngineLoop.BeforeGUI): a fresh record, and the presses asked for take effect.
		static void BeginFrame()
		{
			s_Frame = Time.frameCount;
			s_Items = new List<Item>();
			s_Depth = 0;
			s_Pressing = s_Pending;
			s_Pending = new List<string>();
		}

		internal static void Add(string kind, string text) { s_Items.Add(new Item { kind = kind, text = text ?? "", depth = s_Depth }); }
		internal static void Nest(int step) { s_Depth = Math.Max(0, s_Depth + step); }

		internal static bool Pressed(string text)
		{
			text = text ?? "";
			int i = s_Pressing.FindIndex(p => p == text);
			if (i < 0) i = s_Pressing.FindIndex(p => text.StartsWith(p, StringComparison.Ordinal));
			if (i < 0) return false;
			s_Pressing.RemoveAt(i);
			return true;
		}
	}

	public class GUIContent
	{
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public string text { get; set; } = "";
	}

	public class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { name = other.name; fontSize = other.fontSize; } }
		// A style name stands for the current skin's style of that name.
		public static implicit operator GUIStyle(string str) => GUI.skin.GetStyle(str);
		public string name { get; set; } = "";
		public int fontSize { get; set; }

		// The size the content needs: a fixed-pitch estimate of its widest line and its line count, plus padding.
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content?.text ?? "").Split('\n');
			int widest = 0;
			foreach (string l in lines) widest = Math.Max(widest, l.Length);
			float size = fontSize > 0 ? fontSize : 12f;
			return new Vector2(widest * size * 0.6f + 8f, lines.Length * size * 1.3f + 6f);
		}
	}

	public sealed class GUISkin : ScriptableObject
	{
		readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();
		// The named style of the skin; one is made (plain) the first time a name is asked for.
		public GUIStyle GetStyle(string styleName)
		{
			styleName = styleName ?? "";
			if (!m_Styles.TryGetValue(styleName, out GUIStyle style)) m_Styles[styleName] = style = new GUIStyle { name = styleName };
			return style;
		}
	}

	public sealed class GUILayoutOption
	{
		internal enum Type { Width, Height }
		internal readonly Type type;
		internal readonly float value;
		internal GUILayoutOption(Type type, float value) { this.type = type; this.value = value; }
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}

	public static class GUI
	{
		static GUISkin s_Skin, s_DefaultSkin;
		public static GUISkin skin
		{
			get => s_Skin != null ? s_Skin : (s_DefaultSkin != null ? s_DefaultSkin : (s_DefaultSkin = new GUISkin { name = "GameSkin" }));
			set => s_Skin = value;
		}
		public static Color contentColor { get; set; } = Color.white;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void Label(Rect position, string text) => GUIRecord.Add("label", text);
		public static void Label(Rect position, string text, GUIStyle style) => GUIRecord.Add("label", text);
		public static void Box(Rect position, string text) => GUIRecord.Add("box", text);
		public static bool Button(Rect position, string text) { GUIRecord.Add("button", text); return GUIRecord.Pressed(text); }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) => new GUILayoutOption(GUILayoutOption.Type.Width, width);
		public static GUILayoutOption Height(float height) => new GUILayoutOption(GUILayoutOption.Type.Height, height);

		public static void Label(string text, params GUILayoutOption[] options) => GUIRecord.Add("label", text);
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUIRecord.Add("label", text);
		public static bool Button(string text, params GUILayoutOption[] options) { GUIRecord.Add("button", text); return GUIRecord.Pressed(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			bool result = GUIRecord.Pressed(text) ? !value : value;
			GUIRecord.Add("toggle", (result ? "[x] " : "[ ] ") + text);
			return result;
		}
		public static string TextField(string text, params GUILayoutOption[] options) { GUIRecord.Add("textfield", text); return text; }

		// Layout groups only nest: the recorded items keep their drawing order and depth.
		public static void Space(float pixels) { }
		public static void BeginArea(Rect screenRect) => GUIRecord.Nest(1);
		public static void BeginArea(Rect screenRect, GUIStyle style) => GUIRecord.Nest(1);
		public static void EndArea() => GUIRecord.Nest(-1);
		public static void BeginHorizontal(params GUILayoutOption[] options) => GUIRecord.Nest(1);
		public static void EndHorizontal() => GUIRecord.Nest(-1);
		public static void BeginVertical(params GUILayoutOption[] options) => GUIRecord.Nest(1);
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) => GUIRecord.Nest(1);
		public static void EndVertical() => GUIRecord.Nest(-1);
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { GUIRecord.Nest(1); return scrollPosition; }
		public static void EndScrollView() => GUIRecord.Nest(-1);
	}
}
