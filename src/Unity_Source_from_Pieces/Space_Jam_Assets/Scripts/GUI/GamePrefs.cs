// The player's preferences (display, audio, language, controls), saved apart from the savegame by PlatformInterface.
using UnityEngine;

[System.Serializable]
public class GamePrefs
{
    [Header("DISPLAY")]
    public ScreenResolution screenResolution;
    public FullScreenMode fullscreenMode = FullScreenMode.FullScreenWindow;
    public int qualityLevel = -1; // -1 = never set, the engine's current level is taken on load
    public bool antiAliasing = true;
    public bool highDef = true;
    public float brightness = 0.5f;

    [Header("AUDIO / TEXT")]
    public float volume = 1.0f;
    public bool enableSubtitles = true;
    public bool enableVoiceActing = true;
    public AvailableLanguages selectedLanguage = AvailableLanguages.English;

    [Header("CONTROLS")]
    public float cursorSensitivity = 0.5f;
    public bool vibration = true;

    [Header("CONTENT")]
    public bool enableBlood = true;
    public bool hasShownLowFpsPopup;

    public GamePrefs()
    {
        screenResolution = new ScreenResolution(Screen.currentResolution);
    }
}
