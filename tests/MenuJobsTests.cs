using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// J4-J9 and J36's language change, each played from the program's start (the host, SceneLoad, the main menu) with an
// input script, checked on what the game shows (the printout), writes (savegame_prefs.json) and logs (Logs/).
public class MenuJobsTests {
	/// <summary>
	/// Space at 5 s, then 10 s more: the intro starts about 7 s after the key and runs 2 s, so by 9
	/// s it is over and the first menu is up.
	/// </summary>
	const string ToMenu = "wait 5\nkey Space\nwait 10\n";

	/// <summary>
	/// Read from disk on every call, so each assertion sees what the game last wrote.
	/// </summary>
	static JsonElement Prefs(string data) => JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "savegame_prefs.json"))).RootElement;

	// The game's own session logs (one file per start), in order.
	static string GameLog(string data) => string.Concat(Directory.GetFiles(Path.Combine(data, "Logs"), "Log_*.txt").OrderBy(f => f).Select(File.ReadAllText));



	[Fact]
	public void J4_EscSkipsTheIntroAndTheMenuKeyPausesPlay() {
		string data = BootTests.NewDataFolder();
		// Escape comes 7.8 s after Space, inside the intro's window of about 7 s to 9 s.
		string output = BootTests.Run(data, "wait 5\nkey Space\nwait 7.8\nkey Escape\nwait 0.1\nwait 2\n"
			+ "ui Continue\nwait 3\nclick Floor_Outside\nkey Mouse1\nwait 8\nkey Mouse1\nwait 8\nkey Mouse1\nwait 1\nui Continue\nwait 1\n"
			+ "pad Pause\nwait 0.5\npad Pause\nwait 1\n");

		// Esc while the intro plays (it starts about 7 s after the key, after the logo, and runs 2 s here) stops it at once,
		// and the first menu shows.
		Assert.Contains("STARTED 'intro_Default'", output.Substring(0, output.IndexOf("> key Escape")));
		Assert.Contains("STOPPED 'intro_Default'", BootTests.AfterStep(output, "wait 0.1"));
		Assert.Contains("menu: MainMenu [CONTINUE | SETTINGS | QUIT]", BootTests.AfterStep(output, "wait 0.1"));

		// In play the right mouse button opens the menu (its sound) and pauses the world: the walk to the hall, a few
		// seconds long, goes on only once the same button has closed the menu again. The menu's Continue closes it too.
		string paused = BootTests.AfterStep(output, "wait 8"), resumed = BootTests.AfterStep(output, "wait 8", last: true);
		Assert.Contains("sound: event:/Music/Menu/Menu_Open", paused);
		Assert.Contains("menu: MainMenu [CONTINUE | SETTINGS | QUIT]", paused);
		Assert.DoesNotContain("ACTION END: GoingTo", paused);
		Assert.Contains("sound: event:/Music/Menu/Menu_Close", resumed);
		Assert.Contains("menu closed", resumed);
		Assert.Contains("ACTION END: GoingTo", resumed);
		Assert.Contains("menu closed", BootTests.AfterStep(output, "ui Continue", last: true));
		// The pad's Pause button does the same.
		Assert.Contains("menu: MainMenu [CONTINUE | SETTINGS | QUIT]", BootTests.AfterStep(output, "wait 0.5"));
		Assert.Contains("menu closed", BootTests.AfterStep(output, "wait 1", last: true));
		// Four showings: the first menu after Escape, the first and third Mouse1 presses, and the
		// pad's first Pause.
		Assert.Equal(4, BootTests.Count(GameLog(data), "[MANAGER] - ShowMainMenu()"));
		Assert.DoesNotContain("exception: ", output);
	}

	[Fact]
	public void J4_AWalkPausedByTheMenuHoldsUnderItAndEndsAfterIt() {
		string data = BootTests.NewDataFolder();
		string output = BootTests.Run(data, ToMenu + "ui Continue\nwait 3\nclick PlantVase\nwait 1.5\nkey Mouse1\nwait 3\nkey Mouse1\nwait 8\n");

		// The walk to the plant, 1.5 s in when the menu opens, stands still under it (no step of its animation, no end);
		// closed again, the walk goes on, ends, and the plant's close-up opens.
		string paused = BootTests.AfterStep(output, "wait 3", last: true), resumed = BootTests.AfterStep(output, "wait 8");
		Assert.Contains("menu: MainMenu [CONTINUE | SETTINGS | QUIT]", paused);
		Assert.DoesNotContain("SetActionAnimState", paused);
		Assert.DoesNotContain("ACTION END", paused);
		Assert.Contains("ACTION END: GoingTo", resumed);
		Assert.Contains("ACTION END: OpeningContainer", resumed);
		Assert.DoesNotContain("exception: ", output);
	}

	[Fact]
	public void J5_DisplaySettingsReachThePreferencesAndAResolutionRevertsUnlessKept() {
		string data = BootTests.NewDataFolder();
		// A resolution the screen does not offer, left in the preferences.
		File.WriteAllText(Path.Combine(data, "savegame_prefs.json"), "{ \"screenResolution\": { \"width\": 1000, \"height\": 700, \"refreshRate\": 60 } }");
		string output = BootTests.Run(data, ToMenu + "ui Options\n"
			+ "ui 1280 x 720\nui Item 0: 1280 x 720\n"          // the one already shown: nothing to change
			+ "ui 1280 x 720\nui Item 2: 1920 x 1080\nui Keep changes\n"
			+ "ui 1920 x 1080\nui Item 1: 1600 x 900\nwait 16\n"  // not answered: back to the kept one after 15 s
			+ "ui High\nui Item 1: Low\n"
			+ "ui Borderless window\nui Item 2: Windowed\n"
			+ "keys LeftAlt Return\nkeys LeftAlt Return\nwait 1\n"
			+ "ui Advanced\nslide Brightness 0.8\nui OPTION_Anti-aliasing/Toggle_Layout/Toggle\nui Back\nwait 1\n");

		Assert.Contains("warning: [GUI_MainMenu] Could not find the resolution so setting to the first found resolution", output);
		Assert.DoesNotContain("pop-up:", BootTests.AfterStep(output, "ui Item 0: 1280 x 720"));
		Assert.Contains("pop-up: PopUp_DisplaySettings [Revert | Keep changes]", BootTests.AfterStep(output, "ui Item 2: 1920 x 1080"));
		Assert.Contains("pop-up closed: PopUp_DisplaySettings", BootTests.AfterStep(output, "ui Keep changes"));
		Assert.Contains("pop-up: PopUp_DisplaySettings", BootTests.AfterStep(output, "ui Item 1: 1600 x 900"));
		string timedOut = BootTests.AfterStep(output, "wait 16");
		Assert.Contains("text Label: 1920 x 1080", timedOut);
		Assert.Contains("pop-up closed: PopUp_DisplaySettings", timedOut);
		// Alt+Enter steps through the display modes: windowed -> borderless window -> fullscreen.
		Assert.Contains("text Label: Borderless window", BootTests.AfterStep(output, "keys LeftAlt Return"));
		Assert.Contains("text Label: Fullscreen", BootTests.AfterStep(output, "keys LeftAlt Return", last: true));
		Assert.DoesNotContain("exception: ", output);

		JsonElement prefs = Prefs(data);
		Assert.Equal(1920, prefs.GetProperty("screenResolution").GetProperty("width").GetInt32());
		Assert.Equal(1080, prefs.GetProperty("screenResolution").GetProperty("height").GetInt32());
		Assert.Equal(0, prefs.GetProperty("fullscreenMode").GetInt32()); // ExclusiveFullScreen
		// The value is the list index chosen: Item 1 is Low; 0 is High, the default in J6.
		Assert.Equal(1, prefs.GetProperty("qualityLevel").GetInt32());
		Assert.Equal(0.8, prefs.GetProperty("brightness").GetDouble(), 3);
		Assert.False(prefs.GetProperty("antiAliasing").GetBoolean());
	}

	[Fact]
	public void J5_ASavedQualityReadsBackOnTheNextStart() {
		string data = BootTests.NewDataFolder();
		// Only qualityLevel is written; the resolution and window mode the menu shows are the
		// defaults.
		File.WriteAllText(Path.Combine(data, "savegame_prefs.json"), "{ \"qualityLevel\": 1 }");
		string output = BootTests.Run(data, ToMenu + "ui Options\nui Back\nui Continue\nwait 3\n");

		// Low, chosen in an earlier start, is what the menu shows, and the game plays on with it.
		Assert.Contains("menu: Options [1920 x 1080 | Low | Borderless window |", BootTests.AfterStep(output, "ui Options"));
		Assert.Contains("menu: MainMenu [CONTINUE | SETTINGS | QUIT]", BootTests.AfterStep(output, "ui Back"));
		Assert.Contains("camera: Camera_Main", BootTests.AfterStep(output, "wait 3"));
		Assert.DoesNotContain("exception: ", output);
		Assert.Equal(1, Prefs(data).GetProperty("qualityLevel").GetInt32());
	}

	[Fact]
	public void J6_ResetSettingsBringsBackTheDefaultQualityAndResolution() {
		string data = BootTests.NewDataFolder();
		File.WriteAllText(Path.Combine(data, "savegame_prefs.json"),
			"{ \"qualityLevel\": 1, \"screenResolution\": { \"width\": 1280, \"height\": 720, \"refreshRate\": 60 }, \"volume\": 0.3 }");
		string output = BootTests.Run(data, ToMenu + "ui Options\nui Advanced\nui Reset settings\nui Yes\nui Back\n");

		Assert.Contains("menu: Options [1280 x 720 | Low |", BootTests.AfterStep(output, "ui Options"));
		Assert.Contains("menu: Options [1920 x 1080 | High |", BootTests.AfterStep(output, "ui Back"));
		Assert.DoesNotContain("exception: ", output);
		JsonElement prefs = Prefs(data);
		Assert.Equal(0, prefs.GetProperty("qualityLevel").GetInt32());
		Assert.Equal(1920, prefs.GetProperty("screenResolution").GetProperty("width").GetInt32());
		Assert.Equal(1080, prefs.GetProperty("screenResolution").GetProperty("height").GetInt32());
		Assert.Equal(1.0, prefs.GetProperty("volume").GetDouble(), 3);
	}

	[Fact]
	public void J6_LanguageSubtitlesVolumeAreKeptThenResetAndTheSaveDeleted() {
		string data = BootTests.NewDataFolder();
		string first = BootTests.Run(data, ToMenu + "ui Settings\n"
			+ "ui English\nui Item 1: Français\n"
			+ "ui Français\nui Item 1: Français\n"                // the same language again: nothing changes
			+ "ui Français\nui Item 10: 日本語\n"
			+ "ui OPTION_Subtitles/Toggle_Layout/Toggle\nslide 音量 0.3\nui 戻る\nwait 1\n");

		// J36: the menus are re-localized at once, from the lines' language fields.
		Assert.Contains("text Controls: Commandes", BootTests.AfterStep(first, "ui Item 1: Français"));
		Assert.Equal(1, BootTests.Count(first, "text Controls: Commandes"));
		Assert.Contains("text Text: 字幕", BootTests.AfterStep(first, "ui Item 10: 日本語"));
		Assert.Contains("menu: MainMenu [続ける | 設定 | 終了]", BootTests.AfterStep(first, "ui 戻る"));
		JsonElement prefs = Prefs(data);
		// The index of the item picked, Item 10.
		Assert.Equal(10, prefs.GetProperty("selectedLanguage").GetInt32()); // Japanese
		Assert.False(prefs.GetProperty("enableSubtitles").GetBoolean());
		Assert.Equal(0.3, prefs.GetProperty("volume").GetDouble(), 3);

		// The next start reads them back; reset restores the defaults; "No" keeps the save, "Yes" deletes it and starts over.
		string second = BootTests.Run(data, ToMenu + "ui 設定\nui 詳細設定\nui セーブデータを削除\nui いいえ\nui 設定をリセット\nui はい\n"
			+ "ui Delete saved game\nui YES\nwait 10\n");
		Assert.Contains("menu: MainMenu [続ける | 設定 | 終了]", second);
		Assert.Contains("menu: AdvancedOptions [セーブデータを削除 | 設定をリセット | 戻る]", BootTests.AfterStep(second, "ui いいえ"));
		Assert.Contains("menu: AdvancedOptions [Delete saved game | Reset settings | BACK]", BootTests.AfterStep(second, "ui はい"));
		string restarted = BootTests.AfterStep(second, "ui YES") + BootTests.AfterStep(second, "wait 10", last: true);
		Assert.Contains("STARTED 'intro_Default'", restarted);
		Assert.Contains("menu: MainMenu [CONTINUE | SETTINGS | QUIT]", restarted);
		// GameLog covers both runs; the restart is logged once in total.
		Assert.Equal(1, BootTests.Count(GameLog(data), "RESTART GAME"));
		Assert.DoesNotContain("exception: ", first + second);
		prefs = Prefs(data);
		Assert.Equal(0, prefs.GetProperty("selectedLanguage").GetInt32());
		Assert.True(prefs.GetProperty("enableSubtitles").GetBoolean());
		Assert.Equal(1.0, prefs.GetProperty("volume").GetDouble(), 3);
	}

	[Fact]
	public void J7_QuitYesEndsTheProgram() {
		string data = BootTests.NewDataFolder();
		string output = BootTests.Run(data, ToMenu + "key Mouse1\nwait 0.5\nui NO\nui Quit\nui Yes\nwait 5\nui Continue\n");

		// The menu key on the first menu asks to quit; No goes back; Quit then Yes ends the game, and no later step runs.
		Assert.Equal(2, BootTests.Count(output, "menu: QuitGame [YES | NO]"));
		Assert.Contains("menu: MainMenu [CONTINUE | SETTINGS | QUIT]", BootTests.AfterStep(output, "ui NO"));
		Assert.Contains("quit: the game closed (Application.Quit)", output);
		// Script steps are echoed as "> ..."; the missing echo shows the run stopped at the quit.
		Assert.DoesNotContain("> ui Continue", output);
		Assert.Contains("QUIT GAME", GameLog(data));
		Assert.DoesNotContain("exception: ", output);
	}

	[Fact]
	public void J8_ThePadDisconnectPopUpAndTheLowFrameratePopUpOnceInTheHallway() {
		string data = BootTests.NewDataFolder();
		string output = BootTests.Run(data, ToMenu + "lag 8 10\n"
			+ "connect Xbox\nconnect PlayStation\ndisconnect\ndisconnect\nwait 1\nconnect Switch\nwait 1\ndisconnect\nui ButtonA\nwait 1\n"
			+ "ui Continue\nwait 15\nlag 8 10\nui ButtonA\nwait 1\nlag 8 10\n");

		// Low framerate is only looked for in the tutorial hallway: 10 s at 8 fps in the menu show nothing; in the hallway
		// the pop-up shows, once, and the preferences remember it.
		string[] lags = output.Split("\n> lag 8 10\n").Skip(1).ToArray();
		Assert.DoesNotContain("pop-up: PopUp_LowFramerate", lags[0]);
		Assert.Contains("sound: event:/Sfx/Music/Stings/World_Apartment_TutorialArea", BootTests.AfterStep(output, "wait 15"));
		Assert.Contains("pop-up: PopUp_LowFramerate [Continue]", lags[1]);
		Assert.Contains("text Title: Low framerate detected", lags[1]);
		Assert.DoesNotContain("pop-up: PopUp_LowFramerate", lags[2]);
		Assert.True(Prefs(data).GetProperty("hasShownLowFpsPopup").GetBoolean());
		// A pad unplugged while another is left: no pop-up; the last one: the pop-up; a pad plugged in, or Continue, closes it.
		Assert.Equal(3, BootTests.Count(output, "\n> disconnect\n"));
		string[] disconnects = output.Split("\n> disconnect\n").Skip(1).ToArray();
		// Xbox and PlayStation are plugged in: the first unplug leaves one, and the second removes
		// the last one.
		Assert.DoesNotContain("pop-up:", disconnects[0]);
		Assert.Contains("pop-up: PopUp_DisconnectedController [Continue]", disconnects[1]);
		Assert.Contains("text Title: Controller disconnected", disconnects[1]);
		Assert.Contains("pop-up closed: PopUp_DisconnectedController", BootTests.AfterStep(output, "connect Switch"));
		Assert.Contains("pop-up: PopUp_DisconnectedController", disconnects[2]);
		Assert.Contains("pop-up closed: PopUp_DisconnectedController", BootTests.AfterStep(output, "ui ButtonA"));
		Assert.DoesNotContain("exception: ", output);
	}

	[Fact]
	public void J9_ThePadMovesTheMenuSelectionAndTheControllerTypeSwapsTheIcons() {
		string data = BootTests.NewDataFolder();
		string output = BootTests.Run(data, ToMenu + "connect PlayStation\n"
			+ "pad UI Vertical -1\npad UI Vertical -1\npad Submit\n"                    // to SETTINGS, open it
			+ "pad UI Vertical 1\npad UI Vertical 1\npad Submit\npad Submit\n"          // up to CONTROLS, open, BACK
			+ "pad UI Vertical 1\npad Submit\n"                                         // ADVANCED
			+ "pad UI Vertical 1\npad UI Vertical 1\npad UI Vertical 1\npad Submit\n"   // up to vibration: off
			+ "pad UI Vertical 1\npad UI Horizontal 1\npad UI Horizontal 1\npad Back\n" // cursor sensitivity up twice
			+ "connect Xbox\npad UI Vertical 1\npad UI Vertical 1\npad Submit\npad Back\n"
			+ "connect Pad\nmouse 600 400\nwait 1\n");

		Assert.Contains("controller: Playstation", BootTests.AfterStep(output, "connect PlayStation"));
		Assert.Contains("input mode: Gamepad", output);
		Assert.Contains("selected: SETTINGS", output);
		Assert.Contains("menu: Controls [BACK] icons: actionButton_PS", output);
		Assert.Contains("text Text_02: Tutorial line02 controller", output);
		// In gamepad mode the advanced settings show cursor sensitivity and vibration.
		Assert.Contains("text Text: Cursor sensitivity", output);
		Assert.Contains("selected: Toggle", output);
		Assert.Contains("controller: XboxOne", BootTests.AfterStep(output, "connect Xbox"));
		// Searched only from the Xbox step on, so the PlayStation icons shown earlier cannot
		// satisfy it.
		Assert.Contains("menu: Controls [BACK] icons: actionButton_Xbox", output.Substring(output.IndexOf("> connect Xbox")));
		// A pad the game does not know by its hardware id, and the mouse moved: back to the keyboard and mouse.
		Assert.Contains("controller: Unknown", BootTests.AfterStep(output, "connect Pad"));
		Assert.Contains("input mode: Keyboard", BootTests.AfterStep(output, "mouse 600 400"));

		JsonElement prefs = Prefs(data);
		Assert.False(prefs.GetProperty("vibration").GetBoolean());
		Assert.Equal(0.7, prefs.GetProperty("cursorSensitivity").GetDouble(), 3);
	}

	// J36: the content is built with every language; French chosen in the menu, the wife's line for the keys given to her
	// is her dialog file's French copy's.
	[Fact]
	public void J36_TheWifeSpeaksTheLanguageChosenInTheMenu() {
		// After French is chosen, the menu's back button reads "Retour".
		string output = BootTests.Run(BootTests.NewDataFolder(), ToMenu + "ui Settings\nui English\nui Item 1: Français\nui Retour\nui Continue\nwait 15\n"
			+ "click Floor_Outside\nwait 5\n" + PlayJobsTests.KeysOpenTheFrontDoor + "drag HouseKeys ACTOR_WIFE\nwait 16\n");

		// The last "wait 16" is the one after the keys are handed to the wife.
		string give = BootTests.AfterStep(output, "wait 16", last: true);
		Assert.Contains("text Text: J'ai mes propres clés, chéri.", give);
		Assert.DoesNotContain("I have my own keys, honey.", give);
		Assert.DoesNotContain("exception: ", output);
	}
}
