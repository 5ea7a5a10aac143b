// Stand-in for the player-side statics of Unity core: Application, Debug (+ LogType), Screen, Resolution,
// FullScreenMode, Cursor, CursorMode, QualitySettings (+ AnisotropicFiltering, ShadowQuality,
// ShadowResolution), SystemInfo, ScreenCapture, ScalableBufferManager, Random, the inspector attributes and
// AOT.MonoPInvokeCallbackAttribute. Here: settings are stored and read back; Debug writes to the console and
// raises Application.logMessageReceived (the host's hook); the host sets the paths with Application.SetPaths.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event Action quitting;

		static string s_DataPath = Path.Combine(AppContext.BaseDirectory, "Game_Data");
		static string s_PersistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RenmeVia", "Game");

		/// <summary>Host: where the game's data folder and its save folder are.</summary>
		public static void SetPaths(string dataPath, string persistentDataPath)
		{
			if (dataPath != null) s_DataPath = dataPath;
			if (persistentDataPath != null) s_PersistentPath = persistentDataPath;
		}
		/// <summary>True once the game has called Quit; the host stops its loop then.</summary>
		public static bool quitRequested { get; private set; }

		public static string dataPath => s_DataPath;
		public static string persistentDataPath => s_PersistentPath;
		public static string streamingAssetsPath => Path.Combine(s_DataPath, "StreamingAssets");
		/// <summary>
		/// Always false here; Unity gives true when the code runs inside the editor.
		/// </summary>
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isFocused => true;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		/// <summary>
		/// Settable here, with a fixed default; Unity's version is read-only and comes from the
		/// player settings.
		/// </summary>
		public static string version { get; set; } = "1.0";
		public static void Quit() => Quit(0);
		/// <summary>
		/// The exit code is ignored and the program does not exit: only the first call sets
		/// quitRequested and raises quitting, whereas Unity's player closes.
		/// </summary>
		public static void Quit(int exitCode)
		{
			if (quitRequested) return;
			quitRequested = true;
			quitting?.Invoke();
		}
		internal static void ResetQuit() => quitRequested = false;
		internal static void RaiseLog(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);
	}

	public static class Debug
	{
		/// <summary>Host: whether log lines are also written to the console (on by default).</summary>
		public static bool echoToConsole { get; set; } = true;
		/// <summary>
		/// Settable here and false by default; Unity's isDebugBuild is read-only, set by the kind
		/// of build and true in the editor.
		/// </summary>
		public static bool isDebugBuild { get; set; }
		public static bool developerConsoleVisible { get; set; }

		static void Write(LogType type, object message, string stack = "")
		{
			var text = message?.ToString() ?? "Null";
			if (echoToConsole)
				Console.WriteLine(type == LogType.Log ? text : (type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ") + text);
			Application.RaiseLog(text, stack, type);
		}

		public static void Log(object message) => Write(LogType.Log, message);
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		public static void LogException(Exception exception, Object context) => LogException(exception);

		/// <summary>Nothing is drawn here: the lines are only for the editor's scene view.</summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
	}

	#region Screen and display
	public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
	}

	public static class Screen
	{
		static int s_Width = 1920, s_Height = 1080;
		static FullScreenMode s_Mode = FullScreenMode.FullScreenWindow;
		/// <summary>
		/// A fixed list of four modes, each at 60 Hz; Unity's Screen.resolutions lists the modes
		/// the display supports.
		/// </summary>
		static readonly Resolution[] s_Resolutions =
		{
			new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1600, height = 900, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 }, new Resolution { width = 2560, height = 1440, refreshRate = 60 },
		};

		public static int width => s_Width;
		public static int height => s_Height;
		public static float dpi => 96f;
		public static Resolution[] resolutions => (Resolution[])s_Resolutions.Clone();
		public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };
		public static bool fullScreen { get => s_Mode != FullScreenMode.Windowed; set => s_Mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
		public static FullScreenMode fullScreenMode { get => s_Mode; set => s_Mode = value; }
		public static int sleepTimeout { get; set; }
		public static float brightness { get; set; } = 1f;
		public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) => SetResolution(width, height, fullscreen);
		public static void SetResolution(int width, int height, FullScreenMode mode, int preferredRefreshRate = 0)
		{
			// Applies at once, with each side at least 1; Unity applies a resolution change when
			// the current frame ends.
			s_Width = Math.Max(1, width); s_Height = Math.Max(1, height); s_Mode = mode;
		}
	}

	public enum CursorMode { Auto = 0, ForceSoftware = 1 }
	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class ScreenCapture
	{
		/// <summary>Nothing is rendered, so no image is written; the path asked for is kept.</summary>
		public static string lastCapturePath { get; private set; }
		public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);
		public static void CaptureScreenshot(string filename, int superSize) { lastCapturePath = filename; Debug.Log("Screenshot requested: " + filename); }
	}

	public static class ScalableBufferManager
	{
		public static float widthScaleFactor { get; private set; } = 1f;
		public static float heightScaleFactor { get; private set; } = 1f;
		public static void ResizeBuffers(float widthScale, float heightScale)
		{
			widthScaleFactor = Math.Clamp(widthScale, 0.05f, 1f);
			heightScaleFactor = Math.Clamp(heightScale, 0.05f, 1f);
		}
	}
	#endregion

	#region Quality and system
	public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }
	public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }
	public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }

	public sealed class QualitySettings : Object
	{
		// The game's own quality levels (its settings menu offers High, then Low).
		static int s_Level = 0;
		public static string[] names { get; } = { "High", "Low" };
		public static int GetQualityLevel() => s_Level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => s_Level = Math.Clamp(index, 0, names.Length - 1);
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static int masterTextureLimit { get; set; }
		public static int pixelLightCount { get; set; } = 4;
		public static bool realtimeReflectionProbes { get; set; } = true;
		public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
		public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
		public static int vSyncCount { get; set; } = 1;
	}

	public static class SystemInfo
	{
		public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		/// <summary>
		/// The figure is what the .NET garbage collector reports as available to it, which can
		/// differ from the physical RAM size that Unity reports.
		/// </summary>
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
	}

	/// <summary>Unity's Random: one seeded generator (InitState makes runs repeatable).</summary>
	public static class Random
	{
		static System.Random s_Rng = new System.Random();
		public static void InitState(int seed) => s_Rng = new System.Random(seed);
		/// <summary>
		/// Taken from NextDouble, so 1 is never returned, while Unity's value can be 1; the
		/// sequence for a given seed also differs from Unity's.
		/// </summary>
		public static float value => (float)s_Rng.NextDouble();
		/// <summary>
		/// The maximum is never reached here, though Unity treats it as inclusive.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)s_Rng.NextDouble() * (maxInclusive - minInclusive);
		public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? s_Rng.Next(minInclusive, maxExclusive) : minInclusive;
	}
	#endregion

	#region Attributes (inspector hints; they change nothing at run time)
	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() : this(8f) { } public SpaceAttribute(float height) { this.height = height; } }
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	/// <summary>Marks a non-public field as serialized: Instantiate copies it into the clone.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
	#endregion
}

namespace AOT
{
	/// <summary>Marks a static method that native code calls back (FMOD callbacks); nothing to do on .NET.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute { public MonoPInvokeCallbackAttribute(Type type) { } }
}
