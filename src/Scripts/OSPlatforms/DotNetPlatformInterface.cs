/*
 * Gives the desktop build its file locations, startup and achievement storage. The save,
 * preferences and achievement files share one base name under Application.persistentDataPath, so
 * overriding that name moves all three. Init sets the physics timestep and then calls StartInit,
 * whose base version marks startup as finished at once. Achievements are a JSON list of names that
 * is read in full and written back whenever a new name is awarded.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The desktop platform: no sign-in, files under Application.persistentDataPath, achievements kept in a file beside the save.
public class DotNetPlatformInterface : PlatformInterface {
    bool initFinished = false;

    #region Saving + IO

    /// <summary>
    /// Overridable base name: the save, prefs and achievements paths all build on it, e.g.
    /// "savegame" gives savegame.json, savegame_prefs.json and savegame_achievements.json.
    /// </summary>
    protected virtual string GetSaveGameName() {
        return "savegame";
    }

    protected override string GetSaveGameFilePath() {
        return Path.Combine(Application.persistentDataPath, GetSaveGameName() + ".json");
    }

    protected override string GetGamePrefsFilePath() {
        return Path.Combine(Application.persistentDataPath, GetSaveGameName() + "_prefs.json");
    }

    protected string GetAchievementsFilePath() {
        return Path.Combine(Application.persistentDataPath, GetSaveGameName() + "_achievements.json");
    }

    #endregion

    #region Init
    protected virtual float FixedDeltaTime => 0.02f;

    /// <summary>
    /// The fixed timestep is set before StartInit, so it is in place before any init work runs.
    /// </summary>
    protected override void Init() {
        Time.fixedDeltaTime = FixedDeltaTime;
        StartInit();
    }

    /// <summary>
    /// initFinished is private and only this method sets it, so an override that doesn't call the
    /// base leaves FinishedInit returning false.
    /// </summary>
    protected virtual void StartInit() {
        initFinished = true;
    }

    public override bool FinishedInit() {
        return initFinished;
    }

    public override PlatformGraphicsSetting GetPlatformGraphicsSetting() {
        // systemMemorySize is in megabytes: 4096 gives DesktopLow, 16384 gives DesktopHigh, and a
        // reported 0 (unknown) also falls to DesktopHigh.
        return SystemInfo.systemMemorySize > 0 && SystemInfo.systemMemorySize < 8192 ? PlatformGraphicsSetting.DesktopLow : PlatformGraphicsSetting.DesktopHigh;
    }

    #endregion

    #region Folders
    public override string GetLogFolder() {
        return Path.Combine(Application.persistentDataPath, "Logs");
    }

    public override string GetScreenshotFolder() {
        return Path.Combine(Application.persistentDataPath, "Screenshots");
    }

    public override string GetGraphImportFolder() {
        return Path.Combine(Application.persistentDataPath, "GraphImport");
    }
    #endregion

    #region Achivements/Stats

    public List<string> GetAwardedAchievements() {
        // A null result from ReadJsonFile becomes an empty list, so callers can always Contains or
        // Add on it.
        return ReadJsonFile<List<string>>(GetAchievementsFilePath()) ?? new List<string>();
    }

    /// <summary>
    /// Names already in the file are skipped, so the list holds each achievement once and an award
    /// that repeats causes no write.
    /// </summary>
    public override void AwardAchievement(string trophyName) {
        List<string> awarded = GetAwardedAchievements();
        if (awarded.Contains(trophyName)) {
            return;
        }
        awarded.Add(trophyName);
        WriteJsonFile(GetAchievementsFilePath(), awarded);
        Debug.Log("Achievement awarded: " + trophyName);
    }

    #endregion
}
