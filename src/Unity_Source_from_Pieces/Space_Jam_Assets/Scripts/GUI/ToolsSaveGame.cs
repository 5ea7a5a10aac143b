// The player's preferences: loaded from disk at boot, applied one setting at a time to the engine and the managers, reset to default.
using System;
using System.Collections;
using UnityEngine;

public static class ToolsSaveGame
{
    /// <summary>
    /// ApplyAllGamePreferences applies the settings in this order, so Resolution comes before
    /// FullScreen and Quality before HighDef. A SettingsType left out of this array is never
    /// applied when preferences are loaded or reset.
    /// </summary>
    static readonly SettingsType[] allPreferenceSettings =
    {
        SettingsType.Resolution, SettingsType.FullScreen, SettingsType.Quality, SettingsType.AntiAliasing, SettingsType.HighDef,
        SettingsType.Brightness, SettingsType.Volume, SettingsType.Subtitles, SettingsType.Language, SettingsType.CursorSensitivity,
        SettingsType.Vibration, SettingsType.Blood, SettingsType.HasShownLowFrameRatePopUp
    };

    // The engine's own quality and screen resolution at the start, before the player's preferences change them: the defaults.
    static int defaultQualityLevel;
    /// <summary>
    /// Both values are assigned only in LoadAndSetGamePrefs, and RestoreGamePrefsToDefault reads
    /// them.
    /// </summary>
    static Resolution defaultResolution;

    #region Apply
    public static void ApplySelectedGamePreference(SettingsType settingsType, GamePrefs gamePrefs)
    {
        // The Manager is looked up on every call and may be null, for example at boot. Each case
        // that needs it checks for null and otherwise does nothing.
        Manager manager = GetManager();

        switch (settingsType)
        {
            case SettingsType.Resolution:
                // A resolution with zero width or height, as the parameterless ScreenResolution
                // constructor gives, leaves the screen unchanged. SetResolution receives only a
                // full-screen flag (true for any mode but Windowed), so the exact mode is set on
                // the next line.
                if (gamePrefs.screenResolution != null && gamePrefs.screenResolution.width > 0 && gamePrefs.screenResolution.height > 0)
                {
                    Screen.SetResolution(gamePrefs.screenResolution.width, gamePrefs.screenResolution.height, gamePrefs.fullscreenMode != FullScreenMode.Windowed);
                    Screen.fullScreenMode = gamePrefs.fullscreenMode;
                }
                break;
            case SettingsType.FullScreen:
                Screen.fullScreenMode = gamePrefs.fullscreenMode;
                // The main menu's screen-mode check runs only while that menu is active and
                // enabled.
                if (manager != null && manager.guiMainMenu != null && manager.guiMainMenu.isActiveAndEnabled)
                    manager.guiMainMenu.RunScreenModeSwapCheck();
                break;
            case SettingsType.Quality:
                // A negative level means it was never set. The true argument also applies the
                // expensive quality changes.
                if (gamePrefs.qualityLevel >= 0)
                    QualitySettings.SetQualityLevel(gamePrefs.qualityLevel, true);
                ApplyCamerasQualitySettings(manager);
                break;
            case SettingsType.HighDef:
                ApplyCamerasQualitySettings(manager);
                break;
            case SettingsType.AntiAliasing:
                // Only selectors present in the scene at the time of this call are updated.
                foreach (RenmeVia.PostProcessingProfileSelector selector in UnityEngine.Object.FindObjectsOfType<RenmeVia.PostProcessingProfileSelector>())
                    selector.OnAntiAliasingChanged(gamePrefs.antiAliasing);
                break;
            case SettingsType.Brightness:
                Screen.brightness = gamePrefs.brightness;
                break;
            case SettingsType.Volume:
                // Before FMOD is initialized, the volume stays only in the preferences.
                if (FMODUnity.RuntimeManager.IsInitialized)
                    FMODUnity.RuntimeManager.GetBus("Bus:/Master").setVolume(gamePrefs.volume);
                break;
            case SettingsType.Subtitles:
                // Dialog_Display reads enableSubtitles each time it shows a line.
                break;
            case SettingsType.Language:
                if (manager != null && manager.guiMainMenu != null)
                    manager.guiMainMenu.UpdateAllActiveGameLanguage();
                break;
            case SettingsType.CursorSensitivity:
                if (manager != null && manager.inputManager != null)
                    manager.inputManager.SetCursorSensitivity(gamePrefs.cursorSensitivity);
                break;
            case SettingsType.Vibration:
                if (manager != null && manager.inputManager != null)
                    manager.inputManager.gamepadVibration = gamePrefs.vibration;
                break;
            case SettingsType.Blood:
                if (manager != null)
                {
                    // Only emitters in activeBloodEmitterList are affected: each emitter's
                    // parentSolver GameObject is shown or hidden, and emitters without a solver
                    // are skipped.
                    foreach (BloodEmitter emitter in manager.activeBloodEmitterList)
                    {
                        if (emitter.parentSolver != null)
                            emitter.parentSolver.gameObject.SetActive(gamePrefs.enableBlood);
                    }
                }
                break;
            case SettingsType.HasShownLowFrameRatePopUp:
                if (manager != null)
                    manager.HasShownLowFrameRatePopUp = gamePrefs.hasShownLowFpsPopup;
                break;
        }
    }

    // The cameras take the quality once the level setup has made them all (Camera_Controller.InitializeCameraController
    // gives it to them then); a quality read back while the menu is built waits for that.
    static void ApplyCamerasQualitySettings(Manager manager)
    {
        if (manager != null && manager.oneTimeGameLevelLoadSetupIsComplete && manager.cameraController != null)
            manager.cameraController.SetAllCamerasQualitySettings();
    }

    static void ApplyAllGamePreferences(GamePrefs gamePrefs)
    {
        foreach (SettingsType settingsType in allPreferenceSettings)
            ApplySelectedGamePreference(settingsType, gamePrefs);
    }
    #endregion

    #region Load & Reset
    // Loads the preferences (or starts from the defaults, written at once), applies them all, then calls back.
    public static IEnumerator LoadAndSetGamePrefs(Action onGamePrefsLoaded)
    {
        // These values must be read before any preference is applied, or they would hold the
        // player's settings instead of the engine's. Every call overwrites them.
        defaultQualityLevel = QualitySettings.GetQualityLevel();
        defaultResolution = Screen.currentResolution;

        AsyncLoadDataOperation<GamePrefs> loadGamePrefs = PlatformInterface.Instance().LoadGamePrefsFromDiskAsync();

        // The coroutine polls once per frame until the platform load completes.
        while (!loadGamePrefs.isDone)
            yield return null;

        // Null data is treated as having no saved preferences. A new GamePrefs takes
        // Screen.currentResolution in its constructor.
        bool isNewGamePrefs = loadGamePrefs.data == null;
        Manager.currentGamePrefs = isNewGamePrefs ? new GamePrefs() : loadGamePrefs.data;

        // This replaces -1 with the engine's level, so the saved file and the Quality case hold a
        // real level.
        if (Manager.currentGamePrefs.qualityLevel < 0)
            Manager.currentGamePrefs.qualityLevel = QualitySettings.GetQualityLevel();

        ApplyAllGamePreferences(Manager.currentGamePrefs);

        // Only new preferences are written here, so the file exists after the first boot; loaded
        // preferences are not rewritten.
        if (isNewGamePrefs)
            PlatformInterface.Instance().SaveGamePrefsToDiskAsync(Manager.currentGamePrefs);

        // The callback runs only after every setting has been applied.
        if (onGamePrefsLoaded != null)
            onGamePrefsLoaded();
    }

    // Every preference back to its default, the engine's start quality and resolution included (a low-framerate pop-up already shown stays shown), applied, saved and shown.
    public static void RestoreGamePrefsToDefault()
    {
        GamePrefs defaultGamePrefs = new GamePrefs();
        // The constructor would take the current, player-changed resolution, so the values
        // captured at load replace it.
        defaultGamePrefs.qualityLevel = defaultQualityLevel;
        defaultGamePrefs.screenResolution = new ScreenResolution(defaultResolution);
        defaultGamePrefs.hasShownLowFpsPopup = Manager.currentGamePrefs != null && Manager.currentGamePrefs.hasShownLowFpsPopup;

        Manager.currentGamePrefs = defaultGamePrefs;
        ApplyAllGamePreferences(defaultGamePrefs);
        // The save is started but not awaited, and the menus are refreshed right away.
        PlatformInterface.Instance().SaveGamePrefsToDiskAsync(defaultGamePrefs);

        // The settings menus show them.
        Manager manager = GetManager();
        if (manager != null && manager.guiMainMenu != null)
        {
            // The basic and advanced settings panels are refreshed separately.
            manager.guiMainMenu.RefreshUISettings(manager.guiMainMenu.settingsSelectablelDic);
            manager.guiMainMenu.RefreshUISettings(manager.guiMainMenu.advancedSelectablelDic);
        }
    }
    #endregion

    static Manager GetManager()
    {
        // The Manager is found through the object tagged "PlayerInputReader"; the result is null
        // when no such object exists.
        GameObject managerObject = GameObject.FindWithTag("PlayerInputReader");
        return managerObject != null ? managerObject.GetComponent<Manager>() : null;
    }
}
