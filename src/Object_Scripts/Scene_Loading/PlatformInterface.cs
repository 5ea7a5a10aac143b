// The platform layer: savegame, preferences, log file, folders and achievements, as files under
// Application.persistentDataPath. InitPlatform creates the implementation for the machine the game runs on.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

public abstract class PlatformInterface : MonoBehaviour
{
	static PlatformInterface instance;

	// Set from the debug quality menu: replaces the platform's own graphics setting.
	public static PlatformGraphicsSetting? QualityOverride;

	// On low-end settings the main menu camera drops its anti-aliasing while the elevator is rendered.
	public static bool ElevatorPerformanceBoost
	{
		get
		{
			if (!IsInstanceValid())
				return false;

			switch (instance.GetActiveGraphicsSetting())
			{
				case PlatformGraphicsSetting.DesktopLow:
				case PlatformGraphicsSetting.iOSLow:
				case PlatformGraphicsSetting.XboxOne:
				case PlatformGraphicsSetting.SwitchDocked:
				case PlatformGraphicsSetting.SwitchUndocked:
					return true;
				default:
					return false;
			}
		}
	}

	string logFilePath;

	#region Instance
	public static void InitPlatform()
	{
		if (IsInstanceValid())
			return;

		GameObject platformObject = new GameObject("PlatformInterface");
		DontDestroyOnLoad(platformObject);

		if (OperatingSystem.IsIOS())
		{
			Manager.activePlatform = ActivePlatform.iOS;
			instance = platformObject.AddComponent<PlatformiOS>();
		}
		else
		{
			// Every desktop build runs as the Windows (Steam) build does.
			Manager.activePlatform = ActivePlatform.Windows;
			instance = platformObject.AddComponent<DotNetPlatformInterface>();
		}

		instance.Init();
	}

	public static PlatformInterface Instance()
	{
		if (!IsInstanceValid())
			Debug.LogError("PlatformInterface.Instance(): InitPlatform() was not called!");
		return instance;
	}

	public static bool IsInstanceValid()
	{
		return instance != null;
	}
	#endregion

	#region Platform
	protected abstract void Init();
	public abstract bool FinishedInit();
	public abstract PlatformGraphicsSetting GetPlatformGraphicsSetting();
	public abstract string GetLogFolder();
	public abstract string GetScreenshotFolder();
	public abstract string GetGraphImportFolder();
	public abstract void AwardAchievement(string trophyName);
	protected abstract string GetSaveGameFilePath();
	protected abstract string GetGamePrefsFilePath();

	public PlatformGraphicsSetting GetActiveGraphicsSetting()
	{
		return QualityOverride ?? GetPlatformGraphicsSetting();
	}

	// Desktop cursors are drawn at their own size; touch platforms scale them up.
	public virtual float GetCursorScale()
	{
		return Manager.activePlatform == ActivePlatform.iOS ? 2.0f : 1.0f;
	}
	#endregion

	#region Savegame & Preferences
	public AsyncLoadDataOperation<NewSaveGameFile> LoadDefaultSaveGameFileFromDiskAsync()
	{
		string filePath = GetSaveGameFilePath();
		return new AsyncLoadDataOperation<NewSaveGameFile>(() => ReadJsonFile<NewSaveGameFile>(filePath));
	}

	public void SaveGameFileToDiskAsync(NewSaveGameFile saveGame)
	{
		WriteJsonFile(GetSaveGameFilePath(), saveGame);
	}

	public AsyncLoadDataOperation<GamePrefs> LoadGamePrefsFromDiskAsync()
	{
		string filePath = GetGamePrefsFilePath();
		return new AsyncLoadDataOperation<GamePrefs>(() => ReadJsonFile<GamePrefs>(filePath));
	}

	public void SaveGamePrefsToDiskAsync(GamePrefs gamePrefs)
	{
		WriteJsonFile(GetGamePrefsFilePath(), gamePrefs);
	}
	#endregion

	#region Log
	// A new log file per session; ToolsLogs appends its lines to it.
	public void CreateLogFile(NewSaveGameFile saveGame)
	{
		string folder = GetLogFolder();
		Directory.CreateDirectory(folder);
		logFilePath = Path.Combine(folder, "Log_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".txt");
		File.WriteAllText(logFilePath, "");

		string buildDescription = "";
		GameObject contentManagerObject = GameObject.FindWithTag("ContentManager");
		if (contentManagerObject != null && contentManagerObject.GetComponent<Content_Manager>() != null)
			buildDescription = contentManagerObject.GetComponent<Content_Manager>().buildDescription;

		bool resuming = saveGame != null && saveGame.gotInsideApartment;
		ToolsLogs.WriteLogHeading(buildDescription, "DAY " + (saveGame != null ? saveGame.GetPlayerKnowledgeTotal("restartDay") : 0), resuming ? ToolsLogs.WriteLogType.ResumeGame : ToolsLogs.WriteLogType.NewGame);
	}

	public string GetLogFilePath()
	{
		return logFilePath ?? Path.Combine(GetLogFolder(), "Log.txt");
	}
	#endregion

	#region Files
	// Public fields are written as JSON; references to engine objects (cameras, transforms) are not part of a file.
	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
	{
		IncludeFields = true,
		WriteIndented = true,
		TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SkipEngineObjects } }
	};

	static void SkipEngineObjects(JsonTypeInfo typeInfo)
	{
		if (typeInfo.Kind != JsonTypeInfoKind.Object)
			return;

		for (int i = typeInfo.Properties.Count - 1; i >= 0; i--)
		{
			if (typeof(UnityEngine.Object).IsAssignableFrom(typeInfo.Properties[i].PropertyType))
				typeInfo.Properties.RemoveAt(i);
		}
	}

	protected static T ReadJsonFile<T>(string filePath) where T : class
	{
		if (!File.Exists(filePath))
			return null;

		return JsonSerializer.Deserialize<T>(File.ReadAllText(filePath), jsonOptions);
	}

	// Written through a temporary file, so a crash never leaves half a file behind.
	protected static void WriteJsonFile<T>(string filePath, T content)
	{
		string folder = Path.GetDirectoryName(filePath);
		if (!string.IsNullOrEmpty(folder))
			Directory.CreateDirectory(folder);

		string tempPath = filePath + ".tmp";
		File.WriteAllText(tempPath, JsonSerializer.Serialize(content, jsonOptions));
		File.Move(tempPath, filePath, true);
	}
	#endregion
}
