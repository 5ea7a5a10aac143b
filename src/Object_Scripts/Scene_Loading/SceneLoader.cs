/*
 * Runs the startup loading screen as a chain of Unity coroutines. Start picks a title word, then
 * DoInitSequence brings up FMOD audio, the platform layer, the PersistentData and MainMenu scenes,
 * the manager prefabs and the save game. A prefs-loading callback then hands off to
 * LoadInitialScene, which loads the chosen main and static scenes. Each stage reports through
 * SetLoadingPercentage, which shows the number and fades random title letters as thresholds pass.
 * Update fades queued letters one at a time, so the letters left spell the picked word until the
 * final sequence fades them too and shows the prompt.
 */
using System.Collections;
using System.Collections.Generic;
using RenmeVia;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
	/// <summary>
	/// Instantiated once FMOD setup starts; the instance is later handed to the Manager and moved
	/// into the PersistentData scene.
	/// </summary>
	public GameObject audioListenerPrefab;

	/// <summary>
	/// Shows the whole-number loading percentage; it is hidden when the press-to-continue prompt
	/// appears.
	/// </summary>
	public TextMeshProUGUI loadProgress;

	public Transform titleParent;

	/// <summary>
	/// Title letters as set in the editor; indexes in the Word_ lists refer to positions here.
	/// BuildTitleWordList moves the picked word's letters out, and the progress bar fades what is
	/// left.
	/// </summary>
	public List<TextMeshProUGUI> titleTextObjects;
	/// <summary>
	/// Letters of the picked word, added in descending index order; they fade only in the final
	/// sequence.
	/// </summary>
	private List<TextMeshProUGUI> remainingWordsList = new List<TextMeshProUGUI>();

	// Word Lists
	// P.S: I tried to put the words array in the editor, but it seems that Nested List are not an option available, it'll require wrappers
	// x------>
	// | Adx
	// v
	// y
	// Y
	private List<int>
	// Letter  EVENT
	// 0       _____
	// 1       _____
	Word_EVENT = new List<int>() { 2, 4, 5,		  8, 10 },
	// 2       XVXVV
	// 3       _____
	// 4       _____
	// happy coincidence, MINUS is a word and EVENT too, same index location, sharing the same transition for the 'E' letter

	// Letter  MINUS
	// 0       _____
	// 1       _____
	Word_MINUS = new List<int>() { 6, 7, 8, 9,	12 },
	// 2       _____
	// 3       _____
	// 4       VXXXV

	// Letter  TWINS
	// 0       XX___
	// 1       XX___
	Word_TWINS = new List<int>() { 0, 1,   7, 8, 12 },
	// 2       _____
	// 3       X____
	// 4       VXXXV

	// Letter  VENUS
	// 0       ____X
	// 1       _X___
	Word_VENUS = new List<int>() { 4, 5, 8, 9, 12 },
	// 2       _____
	// 3       X____
	// 4       VXXXV

	// Letter  LENS
	// 0       _____
	// 1       X____
	Word_LENS = new List<int>() { 3, 5, 8, 12 },
	// 2       _____
	// 3       _____
	// 4       VXXXV

	// Letter  LIES
	// 0       _____
	// 1       X____
	Word_LIES = new List<int>() { 3, 7, 11, 12 },
	// 2       _____
	// 3       _____
	// 4       VXXXV

	// Letter  MINE
	// 0       _____
	// 1       _____
	Word_MINE = new List<int>() { 6, 7, 8, 11 },
	// 2       _____
	// 3       _____
	// 4       X_XXV

	// Letter  MUTE
	// 0       _____
	// 1       _____
	Word_MUTE = new List<int>() { 6, 9, 10, 11 },
	// 2       _____
	// 3       _____
	// 4       X__XV

	// Letter  EVEN
	// 0       _____
	// 1       _____
	Word_EVEN = new List<int>() { 2, 4, 5, 8 },
	// 2       XVXVV
	// 3       _____
	// 4       _____

	// Letter  TEEN
	// 0       ____V
	// 1       _____
	Word_TEEN = new List<int>() { 0, 2, 5, 8 },
	// 2       _XV_V
	// 3       _____
	// 4       _____

	// Letter  LIE
	// 0       _____
	// 1       X____
	Word_LIE = new List<int>() { 3, 7, 11 },
	// 2       _____
	// 3       _____
	// 4       VXV_V

	// Letter  TEN
	// 0       ____V
	// 1       _____
	Word_TEN = new List<int>() { 0, 5, 8 };

	/// <summary>
	/// Kept inactive until LoadInitialScene finishes.
	/// </summary>
	public Transform pressAnyKeyParent;

	public TextMeshProUGUI pressAnyKeyText;


	/// <summary>
	/// Assigned in DoInitSequence from the Player_Input_Reader prefab; stays null until then, which
	/// OnDestroy checks before unsubscribing.
	/// </summary>
	private Manager manager;

	/// <summary>
	/// Share of the bar per loading stage; all shares add up to 1.0 (0.02 + 0.18 + 0.02 + 0.02 +
	/// 0.03 + 0.08 + 0.12 + 0.01 + 0.01 + 0.41 + 0.1).
	/// </summary>
	const float fmodListenerPercent = 0.02f;
	const float fmodInitPercent = 0.18f;
	private const float fmodBankLoadPercent = 0.02f;
	const float platformInitPercent = 0.02f;
	const float persistentDataPercent = 0.03f;
	const float mainMenuPercent = 0.08f;
	const float managersPercent = 0.12f;
	const float initialLoadPercent = 0.01f;
	const float prefsLoadPercent = 0.01f;
	const float mainScenePercent = 0.41f;
	const float finalSequencePercent = 0.1f;

	/// <summary>
	/// Sum of finished stage shares; a running stage shows this plus its partial share, then adds
	/// its full share here.
	/// </summary>
	float currentLoadBaseline = 0.0f;

	#region Slider Nicetiess
	/// <summary>
	/// Count of letters the bar must fade, taken after the picked word's letters were moved out.
	/// </summary>
	private int totalLettersToRemove;
	/// <summary>
	/// Progress spacing between fades, spread over the first 90% of loading; for example 10 letters
	/// give 0.09, so letters go at 9%, 18%, and so on up to 90%.
	/// </summary>
	private float letterGapPercentage;
	/// <summary>
	/// Letters faded by progress so far; the next threshold is letterGapPercentage times this plus
	/// one.
	/// </summary>
	private int totalLettersRemoved;
	/// <summary>
	/// FIFO queue of fading letters; only the first entry fades each frame, and LoadInitialScene
	/// waits for the queue to empty.
	/// </summary>
	private List<TextMeshProUGUI> letterGoingToBlack = new List<TextMeshProUGUI>();
	#endregion

	#region Title Word Buildering
	/// <summary>
	/// Picks one of three words at random, moves its letters from titleTextObjects into
	/// remainingWordsList, then sets the fade spacing. Reverse works in place on the Word_ field
	/// itself.
	/// </summary>
	private void BuildTitleWordList()
	{
		List<List<int>> easySelectionWords = new List<List<int>>()
		{
			Word_LIES,
			Word_MINE,
			Word_TEN
		};

		int selectedWord = Random.Range(0, easySelectionWords.Count);

		// Remove from the highest index down, so the remaining indexes stay valid
		easySelectionWords[selectedWord].Reverse();

		// Example with Word_TEN {0,5,8}: it is reversed to {8,5,0}, so index 8 goes first and 5
		// and 0 still point at their editor positions.
		foreach (int indexToRemove in easySelectionWords[selectedWord])
		{
			remainingWordsList.Add(titleTextObjects[indexToRemove]);
			titleTextObjects.RemoveAt(indexToRemove);
		}

		// If no letters are left, the float division yields infinity, but SetLoadingPercentage
		// returns early on an empty list, so the gap is never used.
		totalLettersToRemove = titleTextObjects.Count;
		letterGapPercentage = 0.9f / totalLettersToRemove;
		totalLettersRemoved = 0;
	}
	#endregion

	#region Init Methods
	/// <summary>
	/// BuildTitleWordList must run before the first SetLoadingPercentage call. With
	/// letterGapPercentage still 0, the 0% report would already meet the first threshold and fade a
	/// letter.
	/// </summary>
	private void Start()
	{
		Cursor.visible = false;

		// Pick randomly what words to use in the title (from word combination lists)
		BuildTitleWordList();

		pressAnyKeyParent.gameObject.SetActive(false);
		// GameObject.Find returns null when no active object has that name, and SetActive would
		// then throw.
		GameObject.Find("AP_Logo").SetActive(false);

		loadProgress.text = "0%";

		StartCoroutine(DoInitSequence());
	}

	/// <summary>
	/// The manager is still null if the loader is destroyed before the managers stage, so the guard
	/// skips the unsubscribe.
	/// </summary>
	private void OnDestroy()
	{
		if (manager != null)
		{
			manager.inputManager.InputModeChanged -= OnInputTypeChange;
		}
	}

	/// <summary>
	/// Keeps the prompt text matched to the input device; it is subscribed once the Manager exists.
	/// </summary>
	void OnInputTypeChange(Input_Manager.InputMode inputType)
	{
		UpdatePressToContinueText(inputType);
	}

	private void Update()
	{
		// Advances the letter fade once per frame.
		MakeLetterGoBlack();
	}

	/// <summary>
	/// Each stage yields frame by frame while creeping the bar within its share, then adds the
	/// share to the baseline. It ends by starting LoadAndSetGamePrefs, whose callback starts
	/// LoadInitialScene, so this coroutine returns before the main scene load begins.
	/// </summary>
	private IEnumerator DoInitSequence()
	{
		currentLoadBaseline = 0.0f;

		SetLoadingPercentage(currentLoadBaseline);
		// One frame passes so the 0% state is drawn before instantiation work starts.
		yield return null;

		GameObject audioListener = Instantiate(audioListenerPrefab);
		audioListener.name = "AudioListener";

		currentLoadBaseline += fmodListenerPercent;
		SetLoadingPercentage(currentLoadBaseline);

		// FMOD init has no progress value, so the bar creeps 1% per second of waiting and caps at
		// the 0.18 share after 18 seconds.
		float timer = 0.0f;
		while (!FMODUnity.RuntimeManager.IsInitialized)
		{
			yield return null;
			timer += Time.deltaTime;
			SetLoadingPercentage(currentLoadBaseline + Mathf.Min(timer * 0.01f, fmodInitPercent));
		}

		currentLoadBaseline += fmodInitPercent;
		SetLoadingPercentage(currentLoadBaseline);

		// Preload all banks in "Settings -> Banks" and "Settings -> Mater Bank"
		FMODUnity.Settings settings = FMODUnity.Settings.Instance;

		// Each master bank is loaded together with its ".strings" bank.
		foreach (string bank in settings.MasterBanks)
		{
			FMODUnity.RuntimeManager.LoadBank(bank + ".strings", false);
			FMODUnity.RuntimeManager.LoadBank(bank);
		}

		foreach (string bank in settings.Banks)
		{
			FMODUnity.RuntimeManager.LoadBank(bank, false);
		}

		timer = 0.0f;
		// This uses the same timed creep as the init wait, capped at the 0.02 share, which is
		// reached after 2 seconds.
		while (FMODUnity.RuntimeManager.AnyBankLoading())
		{
			yield return null;
			timer += Time.deltaTime;
			SetLoadingPercentage(currentLoadBaseline + Mathf.Min(timer * 0.01f, fmodBankLoadPercent));
		}

		currentLoadBaseline += fmodBankLoadPercent;
		SetLoadingPercentage(currentLoadBaseline);

		// Loading music starts once banks are loaded; the instance is passed to the Manager's
		// music interactions later.
		AudioObject loadGameMusicInstance = ToolsAudio.CreateAudioEventInstance(ToolsAudio.eventMusicLoadingScreen, AudioObjecType.MusicMenu);
		ToolsAudio.PlayAudioEvent(loadGameMusicInstance);

		PlatformInterface.InitPlatform();

		// The bar does not move while this waits; the platform share is added only after init
		// finishes.
		while (!PlatformInterface.Instance().FinishedInit())
		{
			yield return null;
		}

		currentLoadBaseline += platformInitPercent;
		SetLoadingPercentage(currentLoadBaseline);

		#region PersitentData
		// Additive loads keep this loader scene alive next to the new scenes.
		var asyncPersData = SceneManager.LoadSceneAsync("PersistentData", LoadSceneMode.Additive);

		while (!asyncPersData.isDone)
		{
			yield return null;
			// Progress runs toward 1, so the bar creeps up to the 0.03 share; Clamp01 only bounds
			// the partial value.
			SetLoadingPercentage(currentLoadBaseline + Mathf.Clamp01(asyncPersData.progress * persistentDataPercent));
		}

		yield return asyncPersData;
		currentLoadBaseline += persistentDataPercent;
		SetLoadingPercentage(currentLoadBaseline);

		// With PersistentData active, objects created afterwards, such as Content_Manager and
		// Player_Input_Reader, go into that scene instead of the loader scene.
		SceneManager.SetActiveScene(SceneManager.GetSceneByName("PersistentData"));

		var asyncMenu = SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Additive);

		while (!asyncMenu.isDone)
		{
			yield return null;
			SetLoadingPercentage(currentLoadBaseline + Mathf.Clamp01(asyncMenu.progress * mainMenuPercent));
		}

		yield return asyncMenu;
		currentLoadBaseline += mainMenuPercent;
		SetLoadingPercentage(currentLoadBaseline);
		#endregion

		#region TíTLE MANAGERS
		// The managers share is shown in steps: up to 80% while Content_Manager loads, 90% once
		// Player_Input_Reader is loaded, and full after the input modules are set up.
		ResourceRequest contentManageRequest = Resources.LoadAsync("Prefabs/Managers/Content_Manager");

		while (!contentManageRequest.isDone)
		{
			yield return null;
			// For example, progress 0.5 shows baseline + 0.5 × 0.12 × 0.8 = baseline + 0.048.
			SetLoadingPercentage(currentLoadBaseline + Mathf.Clamp01(contentManageRequest.progress * managersPercent * 0.8f));
		}

		yield return contentManageRequest;

		SetLoadingPercentage(currentLoadBaseline + managersPercent * 0.8f);

		GameObject contentManagerObject = (GameObject)Instantiate(contentManageRequest.asset);
		contentManagerObject.name = "Content_Manager";

		ResourceRequest playerInputReaderRequest = Resources.LoadAsync("Prefabs/Managers/Player_Input_Reader");

		// This waits for the load without moving the bar.
		yield return playerInputReaderRequest;

		SetLoadingPercentage(currentLoadBaseline + managersPercent * 0.9f);

		GameObject manageObject = (GameObject)Instantiate(playerInputReaderRequest.asset);
		manageObject.name = "Player_Input_Reader";

		manager = manageObject.GetComponent<Manager>();
		// This subscription pairs with the unsubscribe in OnDestroy.
		manager.inputManager.InputModeChanged += OnInputTypeChange;
		manager.isSceneLoader = true;
		manager.musicInteractions.loadGameMusicInstance = loadGameMusicInstance;
		manager.audioListener = audioListener;

		// The listener was instantiated before PersistentData became active, so it is moved there
		// explicitly.
		ToolsObject.MoveToPersistentDataScene(manager.audioListener);

		if (Manager.activePlatform == ActivePlatform.Windows)
		{
			// Create Steam Game Object
			GameObject steamManager = new GameObject("SteamManager");
			steamManager.AddComponent<SteamManager>();
		}

		// Setup Defaut and Custom InputModules
		// Defaut
		StandaloneInputModule standaloneInputModule = manager.GetComponent<StandaloneInputModule>();
		// Both modules are stored on the input manager; the standard one starts enabled and the
		// controller one disabled.
		manager.inputManager.standaloneInputModule = standaloneInputModule;

		// Custom for GAMEPAD
		ControllerInputModule controllerInputModule = manager.gameObject.AddComponent<ControllerInputModule>();
		manager.inputManager.controllerInputModule = controllerInputModule;
		controllerInputModule.manager = manager;
		controllerInputModule.enabled = false;

		standaloneInputModule.enabled = true;

		// Adds the full share although 90% of it is already shown, so the bar jumps the last 10%
		// here.
		currentLoadBaseline += managersPercent;
		SetLoadingPercentage(currentLoadBaseline);
		yield return null;
		#endregion

		#region Saves & Prefs
		// The save loads asynchronously and is polled each frame without moving the bar.
		AsyncLoadDataOperation<NewSaveGameFile> loadSaveGame = PlatformInterface.Instance().LoadDefaultSaveGameFileFromDiskAsync();

		while (!loadSaveGame.isDone)
			yield return null;

		currentLoadBaseline += initialLoadPercent;
		SetLoadingPercentage(currentLoadBaseline);

		yield return null;

		Manager.currentSaveGame = loadSaveGame.data;

		// With no save on disk the data is null, and a fresh save is built from the
		// Content_Manager component.
		if (Manager.currentSaveGame == null)
		{
			Debug.LogWarning("There is no saved game, creating a NEW one!");

			Manager.currentSaveGame = new NewSaveGameFile(contentManagerObject.GetComponent<Content_Manager>());

		}

		// Startup continues inside this callback, after prefs have loaded.
		StartCoroutine(ToolsSaveGame.LoadAndSetGamePrefs(() =>
		{
			PlatformInterface.Instance().CreateLogFile(Manager.currentSaveGame);

			currentLoadBaseline += prefsLoadPercent;
			SetLoadingPercentage(currentLoadBaseline);

			// Non-debug builds clear all three debug flags, so the office debug start and the
			// skipped waits in LoadInitialScene apply only in debug builds.
			if (!Debug.isDebugBuild)
			{
				manager.debugMode = false;
				manager.debugFromElevator = false;
				manager.debugFromOffice = false;
			}
			StartCoroutine(LoadInitialScene(manager));

		}));
		#endregion
	}

	/// <summary>
	/// Chooses the main and static scenes from save flags and debug options and loads them
	/// additively with the last 0.51 of the bar. It then runs the title letter finale and shows the
	/// prompt.
	/// </summary>
	IEnumerator LoadInitialScene(Manager manager)
	{
		if (Debug.isDebugBuild)
			// just to make sure setting values have been
			// loaded
			yield return new WaitForSeconds(1.0f);

		#region Scenes To Load
		// These are defaults that later checks override. The office check comes last, so
		// debugFromOffice or backToReality wins over loadingApartmentAlone.
		string sceneToLoad = "Apartment_02";
		string sceneStaticToLoad = "Apartment_Static";
		manager.selectedMainSceneToLoad = SceneType.Apartment;

		if (Manager.currentSaveGame.loadingApartmentAlone)
		{
			sceneToLoad = "Apartment_Alone";
			sceneStaticToLoad = "Apartment_Alone_Static";
			manager.selectedMainSceneToLoad = SceneType.ApartmentAlone;
		}

		if (manager.debugFromOffice || Manager.currentSaveGame.backToReality)
		{
			sceneToLoad = "Office";
			sceneStaticToLoad = "Library_Static";
			manager.selectedMainSceneToLoad = SceneType.Office;
		}
		#endregion

		#region Loading Main Scenes
		// Counts the two scenes loaded below.
		manager.totalScenesLoading = manager.totalScenesLoading + 2;
		manager.isLoadingNewLevel = true;

		ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "LoadInitialScene(" + sceneToLoad + ")");

		var asyncMain = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Additive);
		// Unity's scene load progress stops at 0.9 until activation, so dividing by 0.9 maps it
		// onto the full 0.41 share; for example, progress 0.45 shows baseline + 0.205.
		while (asyncMain.progress < 0.9f)
		{
			SetLoadingPercentage(currentLoadBaseline + Mathf.Clamp01(asyncMain.progress / 0.9f * mainScenePercent));
			yield return null;
		}

		// Waits for activation to complete.
		yield return asyncMain;
		currentLoadBaseline += mainScenePercent;
		SetLoadingPercentage(currentLoadBaseline);

		var asyncStatic = SceneManager.LoadSceneAsync(sceneStaticToLoad, LoadSceneMode.Additive);
		while (!asyncStatic.isDone)
		{
			yield return null;

			// Applies the same 0.9 scaling to the 0.1 final share.
			SetLoadingPercentage(currentLoadBaseline + Mathf.Clamp01(asyncStatic.progress / 0.9f * finalSequencePercent));
		}

		yield return asyncStatic;
		currentLoadBaseline += finalSequencePercent;
		SetLoadingPercentage(currentLoadBaseline);
		#endregion

		// When all silder are full
		RemoveRemainingTitleLetters(titleTextObjects);

		// Debug starts skip these waits, so their letters keep fading in Update after the prompt
		// appears.
		if (!manager.debugMode && !manager.debugFromElevator && !manager.debugFromOffice)
		{
			// The queue empties only as MakeLetterGoBlack finishes each letter.
			while (letterGoingToBlack.Count > 0)
				yield return null;

			yield return new WaitForSeconds(0.8f);
		}

		// Final touches
		RemoveRemainingTitleLetters(remainingWordsList);

		if (!manager.debugMode && !manager.debugFromElevator && !manager.debugFromOffice)
		{
			while (letterGoingToBlack.Count > 0)
				yield return null;

			// Waits finalSequencePercent read as seconds, which is 0.1.
			yield return new WaitForSeconds(finalSequencePercent);
		}

		manager.cameraController.TurnOffAllCameras();

		// Uses the current mode, so the prompt is correct even if no change event fired during
		// loading.
		UpdatePressToContinueText(Input_Manager.currentInputMode);

		loadProgress.gameObject.SetActive(false);
		pressAnyKeyParent.gameObject.SetActive(true);
	}
	#endregion

	#region Methods
	/// <summary>
	/// Shows the floor of the clamped value, so 0.479 becomes "47 %". At most one letter goes per
	/// call, so a jump past several thresholds fades one now and the rest on later calls.
	/// </summary>
	void SetLoadingPercentage(float percentage)
	{
		loadProgress.text = string.Format("{0} %", Mathf.Floor(Mathf.Clamp01(percentage) * 100f));

		// Stops fading once every non-word letter is queued, and skips the infinite gap when the
		// list started empty.
		if (titleTextObjects.Count == 0)
			return;

		if (percentage >= letterGapPercentage * (totalLettersRemoved + 1))
		{
			RemoveRandomTitleLetter(titleTextObjects);

			totalLettersRemoved++;
		}
	}

	/// <summary>
	/// Unlisted modes fall back to the keyboard text.
	/// </summary>
	void UpdatePressToContinueText(Input_Manager.InputMode inputMode)
	{
		TextLineID pressToContinueTextID = TextLineID.Setting_PressToContinue;

		switch (inputMode)
		{
			case Input_Manager.InputMode.Keyboard:
				pressToContinueTextID = TextLineID.Setting_PressToContinue;
				break;
			case Input_Manager.InputMode.Gamepad:
				pressToContinueTextID = TextLineID.Setting_PressToContinue_Controller;
				break;
			case Input_Manager.InputMode.Touch:
				pressToContinueTextID = TextLineID.Setting_PressToContinue_Touch;
				break;
			default:
				pressToContinueTextID = TextLineID.Setting_PressToContinue;
				break;
		}


		// The text comes in the language stored in game prefs, so prefs must already be loaded.
		string pressToContinueString = ToolsDialog.GetTextLineFromID(pressToContinueTextID).GetActiveLanguageLineFromGamePrefs();

		pressAnyKeyText.text = "- " + pressToContinueString + " -";
	}
	#endregion

	#region Title Methods
	/// <summary>
	/// Alpha drops by deltaTime × 9, capped at 0.25 per frame, so a letter takes at least four
	/// frames and about seven at 60 fps. It leaves the queue only once alpha reaches 0.
	/// </summary>
	void MakeLetterGoBlack()
	{
		// Title Letter Fade Out
		if (letterGoingToBlack.Count > 0)
		{
			TextMeshProUGUI currentLetter = letterGoingToBlack[0];
			Color color = currentLetter.color;
			color.a -= Mathf.Min(Time.deltaTime * 9, 0.25f);
			currentLetter.color = color;

			if (currentLetter.color.a <= 0f)
				letterGoingToBlack.RemoveAt(0);
		}
	}

	void RemoveRandomTitleLetter(List<TextMeshProUGUI> targetTextList)
	{
		if (targetTextList.Count == 0)
			return;

		// Random.Range with int arguments excludes the upper bound, so every index it returns is
		// valid.
		int letterToRemoveId = Random.Range(0, targetTextList.Count);

		TextMeshProUGUI letterTextObject = targetTextList[letterToRemoveId];

		letterGoingToBlack.Add(letterTextObject);
		targetTextList.Remove(letterTextObject);
	}

	/// <summary>
	/// Queues every letter still in the list without removing any of them from it.
	/// </summary>
	void RemoveRemainingTitleLetters(List<TextMeshProUGUI> targetTextList)
	{
		foreach (TextMeshProUGUI letterTextObject in targetTextList)
			letterGoingToBlack.Add(letterTextObject);
	}
	#endregion
}
