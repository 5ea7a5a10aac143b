/*
 * Builds an in-game debug panel that lists dialogue scripts filtered by recording state, search
 * text, actors and source dialog file, shows the steps of a chosen script, and plays their audio
 * lines. InitializeDialogueDebug must run first: it computes the per-script stats and report,
 * wires the filter toggles, dropdowns and buttons, then calls GenerateScriptButtonList, which
 * destroys and rebuilds the script buttons whenever a filter changes. Choosing a script runs
 * SelectScript, then SetCurrentActiveScript, then GenerateScriptStepsList, which rebuilds one row
 * per step. Playback shares currentAudioObject, currentScriptStepID and the two play flags:
 * PlaySingleDialogLine starts a line, Update polls it, and EndSingleDialogLinePlay clears the
 * highlight and, in whole-sequence mode, moves on to the next step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Most child lookups in this class go by GameObject name ("Label", "Text_Total", "Button_Step" and
/// so on), so renaming a child inside a prefab silently skips the branch that fills or wires it.
/// </summary>
public class GUI_Debug_Dialogue : MonoBehaviour
{
	/// <summary>
	/// Pairs a display title with a UI Toggle, sets the toggle's starting state and rewrites its
	/// label text. The filter code reads toggleComponent.isOn every time the list is rebuilt, so
	/// the toggle is the only place the filter state lives.
	/// </summary>
	[System.Serializable]
	public class ToggleOption
	{
		public string title;
		public Toggle toggleComponent;

		/// <summary>
		/// Leaves the label unchanged when name is empty, because the empty info string alone gives
		/// neither branch any text to write.
		/// </summary>
		public ToggleOption(string name, bool startState, Toggle button)
		{
			InternalToggleOption(name, startState, button, "");
		}

		public ToggleOption(string name, bool startState, Toggle button, string toggleTextInfo)
		{
			InternalToggleOption(name, startState, button, toggleTextInfo);
		}

		/// <summary>
		/// Sets isOn before any listener exists, because InitializeDialogueDebug adds the rebuild
		/// listeners only after all options are built, so this initial value never triggers a list
		/// rebuild.
		/// </summary>
		private void InternalToggleOption(string name, bool startState, Toggle button, string toggleTextInfo)
		{
			title = name;
			toggleComponent = button;
			toggleComponent.isOn = startState;

			bool nameHasText = !string.IsNullOrEmpty(name);
			bool infoHasText = !string.IsNullOrEmpty(toggleTextInfo);

			// With both strings empty, the label keeps its prefab text untouched.
			if (nameHasText || infoHasText)
			{
				// Hack, change Child to shorter string
				foreach (RectTransform childRect in toggleComponent.transform)
				{
					if (childRect.name == "Label")
					{
						// Name only replaces the label, info only appends " (info)" to the
						// existing prefab text, and both give "name (info)". For example, "No
						// Audio" with info "12" becomes "No Audio (12)".
						if (nameHasText && !infoHasText)
						{
							childRect.GetComponent<Text>().text = name;
						}
						else if (!nameHasText && infoHasText)
						{
							Text toggleText = childRect.GetComponent<Text>();
							toggleText.text += " (" + toggleTextInfo + ")";
						}
						else if (nameHasText && infoHasText)
						{
							childRect.GetComponent<Text>().text = name + " (" + toggleTextInfo + ")";
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Holds the data of one step row in the selected-script panel. scriptStepID is the step's
	/// index in the script, and it also matches the row's position in allScriptStepLines, so
	/// playback uses it to index that list.
	/// </summary>
	[System.Serializable]
	public class ScriptStepDebugButton
	{
		public string scriptTitle;
		public int scriptStepID;
		public StepType stepType;
		public Manager.Actors lineActor;
		public DialogLine selectedStepDialogLine;
		public Image isActiveImage;
		/// <summary>
		/// Stores the highlight colour copied from the prefab's Image_Active, because the image
		/// itself is cleared to transparent until its line plays.
		/// </summary>
		public Color isActiveColor;
		public GameObject parentLineObject;
	}

	/// <summary>
	/// Found in Awake and used for the cloned script, sequence and dialog lists, the audio length
	/// table, actor colours and the head bone that debug audio plays from.
	/// </summary>
	private Manager manager;

	public AllScriptStatsReport scriptReport;

	/// <summary>
	/// One entry per script, sequence or single line, filled by InitializeDialogueDebug and walked
	/// in full by every GenerateScriptButtonList call.
	/// </summary>
	public List<ScriptDialogStats> allScriptsStats = new List<ScriptDialogStats>();
	/// <summary>
	/// Script button instances this panel owns; each rebuild destroys them all and clears the list
	/// before creating new ones.
	/// </summary>
	private List<GameObject> allScriptButtons = new List<GameObject>();
	/// <summary>
	/// Step rows for the selected script, in step order; each rebuild destroys their GameObjects.
	/// Playback reads and indexes this list by currentScriptStepID.
	/// </summary>
	private List<ScriptStepDebugButton> allScriptStepLines = new List<ScriptStepDebugButton>();

	[Header("PREFABS")]
	public GameObject scriptButtonPrefab;
	public GameObject scriptLinePrefab;
	public GameObject filterButtonPrefab;
	public GameObject playButtonPrefab;

	[Header("SECTIONS")]
	public GameObject headerSelectedScripts;

	[Header("SCRIPTS")]
	public GameObject scriptButtonsParent;
	public GameObject lineButtonsParent;
	public GameObject scriptSearchFilterGroupParent_A;
	public GameObject scriptSearchFilterGroupParent_B;
	public GameObject scriptSearchFilterGroupParent_C;
	public GameObject scriptSearchFilterGroupParent_D;
	public GameObject scriptSearchButtonsGroupParent;

	public Text scriptSelectTitle;

	[Header("SCRIPT STEPS")]
	public Text selectedScriptBarText;
	public GameObject selectedScriptFilterGroupParent;

	[Header("COLORS")]
	public Color nodeActorDialog;
	public Color nodeDefaultOrange;
	public Color nodeAnimation;
	public Color nodePlayerAction;

	[Header("BUTTONS")]
	public Text scriptParentFileText;
	public Text scriptAudioStateText;
	public Text scriptTotalDurationText;
	public Text scriptTotalStepsText;

	public InputField scriptSearchInputField;
	public string searchString = "";
	public Button scriptSearchFilterButton;
	public Button scriptSearchClearButton;
	public Button playAllLinesButton;
	public Button stopPlayLinesButton;

	public Dropdown dropDownSelectLanguage;
	public AvailableLanguages currentSelectedLanguage;

	[Header("FILTERS - SCRIPTS")]
	public ToggleOption showToRecord;
	public ToggleOption showIsRecorded;
	public ToggleOption showIsIncomplete;

	public ToggleOption ignoreMissingTextEmotions;
	public ToggleOption ignoreMissingPhoneLines;
	public ToggleOption ignoreDynamicReplies;

	public ToggleOption showLineTypeByState;
	/// <summary>
	/// Holds the audio state picked in the Toggle_ScriptState dropdown; it only filters while
	/// showLineTypeByState is on.
	/// </summary>
	public FileAudioState showScriptByStateFilter;

	public ToggleOption showPlayerLines;
	public ToggleOption showCopLines;
	public ToggleOption showWifeLines;
	public ToggleOption showPhoneLines;

	public ToggleOption showDialogCop;
	public ToggleOption showDialogCopSequences;
	public ToggleOption showDialogFather;
	public ToggleOption showDialogFatherSequences;
	public ToggleOption showDialogPhoneCalls;
	public ToggleOption showDialogPlayer;
	public ToggleOption showDialogPlayerCop;
	public ToggleOption showDialogPlayerSequences;
	public ToggleOption showDialogPlayerWife;
	public ToggleOption showDialogWife;
	public ToggleOption showDialogWifeSequences;

	/// <summary>
	/// Off: a script is shown when each of its actors is among the ticked actors. On: it is shown
	/// when it contains every ticked actor.
	/// </summary>
	public ToggleOption actorExactMatch;

	/// <summary>
	/// Collects every script-list filter option so SetAllFilters can set them together and each
	/// gets a rebuild listener. toggleShowAllNodes is kept out of this list because it only affects
	/// the step panel.
	/// </summary>
	private List<ToggleOption> allToggleOptions = new List<ToggleOption>();

	[Header("FILTERS - STEPS")]
	public ToggleOption togglePlayWholeSequence;
	public ToggleOption togglePlayNextSequence;
	public ToggleOption toggleShowAllNodes;

	[Header("MISC")]
	private AudioObject currentAudioObject;

	/// <summary>
	/// True while one line is playing; Update polls the audio only while this is set.
	/// </summary>
	public bool isPlayingSingleDialogLine = false;
	/// <summary>
	/// When true, finishing a line starts the next step instead of stopping, which lets
	/// EndSingleDialogLinePlay chain through the whole script.
	/// </summary>
	public bool playingWholeSequence = false;
	/// <summary>
	/// Counts down from the clip's length each frame, so playback also ends if the audio event
	/// never reports STOPPED.
	/// </summary>
	public float totalAudioDisplayDuration;
	public bool hasBeenInitialized = false;

	public Script currentSelectedScript;
	/// <summary>
	/// Index of the step row that is playing or was played last. PlaySingleDialogLine sets it, and
	/// EndSingleDialogLinePlay uses it to clear that row's highlight and then steps it forward.
	/// </summary>
	private int currentScriptStepID;

	/// <summary>
	/// Reports unassigned Inspector references with a single error but carries on, so a missing one
	/// fails later with a null reference at its first use.
	/// </summary>
	private void Awake()
	{
		if (headerSelectedScripts == null
			|| scriptButtonsParent == null
			|| lineButtonsParent == null
			|| scriptSelectTitle == null
			|| selectedScriptBarText == null
			|| scriptSearchInputField == null
			|| scriptSearchFilterButton == null
			|| scriptSearchClearButton == null
			|| playAllLinesButton == null
			|| stopPlayLinesButton == null
			|| dropDownSelectLanguage == null
			|| scriptSearchFilterGroupParent_A == null
			|| scriptSearchFilterGroupParent_B == null
			|| scriptSearchFilterGroupParent_C == null
			|| scriptSearchFilterGroupParent_D == null
			|| scriptSearchButtonsGroupParent == null
			|| scriptTotalDurationText == null
			|| scriptTotalStepsText == null
			|| selectedScriptFilterGroupParent == null
			|| scriptParentFileText == null
			|| scriptAudioStateText == null)
		{
			Debug.LogError("Missing Editor assigned components!");
		}

		// Needs a GameObject tagged PlayerInputReader that carries a Manager component when this
		// object awakes.
		manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
	}

	/// <summary>
	/// Maps a dialog file to its filter option, returning null for any value not listed, such as
	/// SingleLine.
	/// </summary>
	private ToggleOption GetToggleOptionFromDialogFile(ScriptDialogFile selectedFile)
	{
		if (selectedFile == ScriptDialogFile.DialogCop)
		{
			return showDialogCop;
		}
		else if (selectedFile == ScriptDialogFile.DialogCopSequences)
		{
			return showDialogCopSequences;
		}
		else if (selectedFile == ScriptDialogFile.DialogFather)
		{
			return showDialogFather;
		}
		else if (selectedFile == ScriptDialogFile.DialogFatherSequences)
		{
			return showDialogFatherSequences;
		}
		else if (selectedFile == ScriptDialogFile.DialogPhoneCalls)
		{
			return showDialogPhoneCalls;
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayer)
		{
			return showDialogPlayer;
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayerCop)
		{
			return showDialogPlayerCop;
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayerSequences)
		{
			return showDialogPlayerSequences;
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayerWife)
		{
			return showDialogPlayerWife;
		}
		else if (selectedFile == ScriptDialogFile.DialogWife)
		{
			return showDialogWife;
		}
		else if (selectedFile == ScriptDialogFile.DialogWifeSequences)
		{
			return showDialogWifeSequences;
		}

		return null;
	}

	/// <summary>
	/// Returns the report's count list for a file. BuildDialogFileFilter reads index 0 as the
	/// total, 1 as recorded, 2 as incomplete and 3 as to-record. Any file value not listed gives
	/// null, and indexing that would throw.
	/// </summary>
	private List<int> GetScriptReportFileTotalFromDialogFile(ScriptDialogFile selectedFile, AllScriptStatsReport selectedReport)
	{
		if (selectedFile == ScriptDialogFile.DialogCop)
		{
			return selectedReport.totalDialogCop;
		}
		else if (selectedFile == ScriptDialogFile.DialogCopSequences)
		{
			return selectedReport.totalDialogCopSequences;
		}
		else if (selectedFile == ScriptDialogFile.DialogFather)
		{
			return selectedReport.totalDialogFather;
		}
		else if (selectedFile == ScriptDialogFile.DialogFatherSequences)
		{
			return selectedReport.totalDialogFatherSequences;
		}
		else if (selectedFile == ScriptDialogFile.DialogPhoneCalls)
		{
			return selectedReport.totalDialogPhoneCalls;
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayer)
		{
			return selectedReport.totalDialogPlayer;
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayerCop)
		{
			return selectedReport.totalDialogPlayerCop;
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayerSequences)
		{
			return selectedReport.totalDialogPlayerSequences;
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayerWife)
		{
			return selectedReport.totalDialogPlayerWife;
		}
		else if (selectedFile == ScriptDialogFile.DialogWife)
		{
			return selectedReport.totalDialogWife;
		}
		else if (selectedFile == ScriptDialogFile.DialogWifeSequences)
		{
			return selectedReport.totalDialogWifeSequences;
		}

		return null;
	}

	/// <summary>
	/// Creates the option for one file, starting ticked, stores it in its matching field and adds
	/// it to allToggleOptions. The three separate if-chains behave like one chain because each enum
	/// value matches only one branch.
	/// </summary>
	private void GenerateToggleFromScriptDialogFile(ScriptDialogFile selectedFile, RectTransform childRect)
	{
		if (selectedFile == ScriptDialogFile.DialogCop)
		{
			showDialogCop = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogCop);
		}
		else if (selectedFile == ScriptDialogFile.DialogCopSequences)
		{
			showDialogCopSequences = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogCopSequences);
		}
		else if (selectedFile == ScriptDialogFile.DialogFather)
		{
			showDialogFather = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogFather);
		}
		else if (selectedFile == ScriptDialogFile.DialogFatherSequences)
		{
			showDialogFatherSequences = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogFatherSequences);
		}

		if (selectedFile == ScriptDialogFile.DialogPhoneCalls)
		{
			showDialogPhoneCalls = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogPhoneCalls);
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayer)
		{
			showDialogPlayer = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogPlayer);
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayerCop)
		{
			showDialogPlayerCop = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogPlayerCop);
		}
		else if (selectedFile == ScriptDialogFile.DialogPlayerSequences)
		{
			showDialogPlayerSequences = new ToggleOption("Dialog_Player_Sequences", true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogPlayerSequences);
		}

		if (selectedFile == ScriptDialogFile.DialogPlayerWife)
		{
			showDialogPlayerWife = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogPlayerWife);
		}
		else if (selectedFile == ScriptDialogFile.DialogWife)
		{
			showDialogWife = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogWife);
		}
		else if (selectedFile == ScriptDialogFile.DialogWifeSequences)
		{
			showDialogWifeSequences = new ToggleOption(selectedFile.ToString(), true, childRect.GetComponent<Toggle>());
			allToggleOptions.Add(showDialogWifeSequences);
		}
	}

	/// <summary>
	/// Creates one row under filter group D holding the file's toggle and its four counts, each
	/// shown as "-" when the count is zero.
	/// </summary>
	private void BuildDialogFileFilter(ScriptDialogFile selectedFile)
	{
		GameObject newFilterButton = Instantiate(filterButtonPrefab);
		newFilterButton.transform.SetParent(scriptSearchFilterGroupParent_D.transform, false);
		newFilterButton.name = selectedFile.ToString();

		foreach (RectTransform childRect in newFilterButton.transform)
		{
			if (childRect.name == "Toggle_FilterOption")
			{
				GenerateToggleFromScriptDialogFile(selectedFile, childRect);
			}
			else if (childRect.name == "Text_Total")
			{
				// Index 0 of the report list is the file's total; a zero total shows "-" instead
				// of "0".
				int totalCount = GetScriptReportFileTotalFromDialogFile(selectedFile, scriptReport)[0];
				string countText = totalCount.ToString();
				if (totalCount == 0)
				{
					countText = "-";
				}

				childRect.GetComponent<Text>().text = countText;
			}
			else if (childRect.name == "Text_ToRecord")
			{
				int totalCount = GetScriptReportFileTotalFromDialogFile(selectedFile, scriptReport)[3];
				string countText = totalCount.ToString();
				if (totalCount == 0)
				{
					countText = "-";
				}

				childRect.GetComponent<Text>().text = countText;
			}
			else if (childRect.name == "Text_Recorded")
			{
				int totalCount = GetScriptReportFileTotalFromDialogFile(selectedFile, scriptReport)[1];
				string countText = totalCount.ToString();
				if (totalCount == 0)
				{
					countText = "-";
				}

				childRect.GetComponent<Text>().text = countText;
			}
			else if (childRect.name == "Text_Incomplete")
			{
				int totalCount = GetScriptReportFileTotalFromDialogFile(selectedFile, scriptReport)[2];
				string countText = totalCount.ToString();
				if (totalCount == 0)
				{
					countText = "-";
				}

				childRect.GetComponent<Text>().text = countText;
			}
		}
	}

	/// <summary>
	/// Runs once per component, guarded by hasBeenInitialized, and later calls do nothing. It must
	/// run before any rebuild, because GenerateScriptButtonList reads toggle fields that are only
	/// created here.
	/// </summary>
	public void InitializeDialogueDebug()
	{
		if (hasBeenInitialized == false)
		{
			// Stats are computed first because the report built from them supplies the counts
			// shown on the toggle labels below.
			allScriptsStats = ToolsDialog.BuildAllScripListsStats();
			scriptReport = new AllScriptStatsReport(allScriptsStats);

			// Scripts Filters
			foreach (RectTransform childRect in scriptSearchFilterGroupParent_A.transform)
			{
				if (childRect.name == "Toggle_ToRecord")
				{
					showToRecord = new ToggleOption("No Audio", true, childRect.GetComponent<Toggle>(), scriptReport.totalMissingScripts.ToString());
					allToggleOptions.Add(showToRecord);
				}
				else if (childRect.name == "Toggle_Recorded")
				{
					showIsRecorded = new ToggleOption("Full Audio", true, childRect.GetComponent<Toggle>(), scriptReport.totalRecordedScripts.ToString());
					allToggleOptions.Add(showIsRecorded);
				}
				else if (childRect.name == "Toggle_Incomplete")
				{
					showIsIncomplete = new ToggleOption("Partial Audio", true, childRect.GetComponent<Toggle>(), scriptReport.totalIncompleteScripts.ToString());
					allToggleOptions.Add(showIsIncomplete);
				}
			}

			foreach (RectTransform childRect in scriptSearchFilterGroupParent_B.transform)
			{
				if (childRect.name == "Toggle_TextEmotion")
				{
					// Setting OFF by default to hide exceptions
					ignoreMissingTextEmotions = new ToggleOption("Text Emotions", false, childRect.GetComponent<Toggle>());
					allToggleOptions.Add(ignoreMissingTextEmotions);
				}
				else if (childRect.name == "Toggle_PhoneLines")
				{
					// Setting OFF by default to hide exceptions
					ignoreMissingPhoneLines = new ToggleOption("Phone Lines", false, childRect.GetComponent<Toggle>());
					allToggleOptions.Add(ignoreMissingPhoneLines);
				}
				else if (childRect.name == "Toggle_DynamicReplies")
				{
					ignoreDynamicReplies = new ToggleOption("Dynamic Replies", true, childRect.GetComponent<Toggle>());
					allToggleOptions.Add(ignoreDynamicReplies);
				}
				else if (childRect.name == "Toggle_ScriptState")
				{
					// An empty name leaves this toggle's prefab label as it is; the dropdown
					// beside it picks which audio state to match.
					showLineTypeByState = new ToggleOption("", false, childRect.GetComponent<Toggle>());
					allToggleOptions.Add(showLineTypeByState);

					Dropdown dropDownFileAudioState = childRect.transform.Find("Dropdown").GetComponent<Dropdown>();
					dropDownFileAudioState.options.Clear();

					// Populate Dropdown Options
					foreach (System.Enum fileAudioState in System.Enum.GetValues(typeof(FileAudioState)))
					{
						dropDownFileAudioState.options.Add(new Dropdown.OptionData { text = fileAudioState.ToString() });
					}

					// Set before the listener is attached, so this first assignment does not start
					// a rebuild.
					dropDownFileAudioState.value = (int)FileAudioState.Recorded;
					showScriptByStateFilter = FileAudioState.Recorded;

					dropDownFileAudioState.onValueChanged.AddListener(delegate (int value)
					{
						showScriptByStateFilter = (FileAudioState)value;
						GenerateScriptButtonList();
					});
				}
			}

			// Main Actors
			showPlayerLines = new ToggleOption("PLAYER", true
				, scriptSearchFilterGroupParent_C.transform.Find("Group_Horizontal/Group_Vertical_01/Toggle_Player").GetComponent<Toggle>()
				, scriptReport.totalPlayerLines.ToString());
			allToggleOptions.Add(showPlayerLines);

			showCopLines = new ToggleOption("COP", true
				, scriptSearchFilterGroupParent_C.transform.Find("Group_Horizontal/Group_Vertical_01/Toggle_Cop").GetComponent<Toggle>()
				, scriptReport.totalCopLines.ToString());
			allToggleOptions.Add(showCopLines);

			showWifeLines = new ToggleOption("WIFE", true
				, scriptSearchFilterGroupParent_C.transform.Find("Group_Horizontal/Group_Vertical_02/Toggle_Wife").GetComponent<Toggle>()
				, scriptReport.totalWifeLines.ToString());
			allToggleOptions.Add(showWifeLines);

			showPhoneLines = new ToggleOption("PHONE", true
					, scriptSearchFilterGroupParent_C.transform.Find("Group_Horizontal/Group_Vertical_02/Toggle_Phone").GetComponent<Toggle>()
					, scriptReport.totalPhoneLines.ToString());
			allToggleOptions.Add(showPhoneLines);

			actorExactMatch = new ToggleOption("", false, scriptSearchFilterGroupParent_C.transform.Find("Group_Horizontal/Group_Vertical_03/Toggle_ExactMatch").GetComponent<Toggle>());
			allToggleOptions.Add(actorExactMatch);

			// All Scripts Dialog Files
			foreach (ScriptDialogFile dialogFile in System.Enum.GetValues(typeof(ScriptDialogFile)))
			{
				if (dialogFile != ScriptDialogFile.SingleLine)
				{
					BuildDialogFileFilter(dialogFile);
				}
			}

			// Add Events
			foreach (ToggleOption filterOption in allToggleOptions)
			{
				filterOption.toggleComponent.onValueChanged.AddListener(delegate { GenerateScriptButtonList(); });
			}

			foreach (RectTransform childRect in scriptSearchButtonsGroupParent.transform)
			{
				if (childRect.name == "Button_ClearAll")
				{
					childRect.GetComponent<Button>().onClick.AddListener(delegate { SetAllFilters(false); });
				}
				else if (childRect.name == "Button_SelectAll")
				{
					childRect.GetComponent<Button>().onClick.AddListener(delegate { SetAllFilters(true); });
				}
			}

			// Focus out of Input Field
			scriptSearchInputField.onEndEdit.AddListener(delegate
			{
				UpdateSearchString(scriptSearchInputField.text);
				GenerateScriptButtonList();
			});
			scriptSearchFilterButton.onClick.AddListener(delegate
			{
				if (string.IsNullOrEmpty(searchString) == false)
				{
					GenerateScriptButtonList();
				}
			});

			scriptSearchClearButton.onClick.AddListener(delegate { ClearSearchFilter(); });

			playAllLinesButton.onClick.AddListener(delegate { PlaySelectedScriptAllSingleLines(); });
			stopPlayLinesButton.onClick.AddListener(delegate { ButtonStopPlayingAudioLines(); });

			// Populate Dropdown Options
			dropDownSelectLanguage.options.Clear();
			foreach (System.Enum language in System.Enum.GetValues(typeof(AvailableLanguages)))
			{
				dropDownSelectLanguage.options.Add(new Dropdown.OptionData { text = language.ToString() });
			}

			// Set before the listener is attached, so matching the saved game language does not
			// run the reload below.
			dropDownSelectLanguage.value = (int)Manager.currentGamePrefs.selectedLanguage;

			// Listen for Dropdown updates
			dropDownSelectLanguage.onValueChanged.AddListener(delegate (int value)
			{
				currentSelectedLanguage = (AvailableLanguages)value;

				UpdateScriptDisplayLanguage();
			});

			// Script Options
			foreach (RectTransform childRect in selectedScriptFilterGroupParent.transform)
			{
				if (childRect.name == "Toggle_ShowAllNodes")
				{
					toggleShowAllNodes = new ToggleOption("Show All Nodes", false, childRect.GetComponent<Toggle>());
					toggleShowAllNodes.toggleComponent.onValueChanged.AddListener(delegate
					{
						RefreshActiveScriptStepList();
					});
				}
			}

			// The selected-script header stays hidden until a script is chosen in
			// SetCurrentActiveScript.
			headerSelectedScripts.SetActive(false);
			GenerateScriptButtonList();
			hasBeenInitialized = true;
		}
	}

	/// <summary>
	/// Polls audio only after setup and only while a line is playing; everything else here is
	/// driven by UI events.
	/// </summary>
	private void Update()
	{
		if (hasBeenInitialized)
		{
			if (isPlayingSingleDialogLine)
			{
				SingleDialogLinePlayUpdate();
			}
		}
	}

	/// <summary>
	/// Destroys all script buttons, then runs each stat through checks in turn: audio state, search
	/// text, recording state, ignored lines, actors and dialog file. Each check runs only while the
	/// stat is still visible, and a stat left visible gets a button from BuildScriptStatLine.
	/// </summary>
	private void GenerateScriptButtonList()
	{
		if (allScriptsStats == null)
		{
			Debug.LogError("Script list has to be generated first!");
			return;
		}

		foreach (GameObject scriptButton in allScriptButtons)
		{
			Destroy(scriptButton);
		}

		allScriptButtons.Clear();

		foreach (ScriptDialogStats scriptStat in allScriptsStats)
		{
			bool shouldDisplay = true;

			if (showLineTypeByState.toggleComponent.isOn)
			{
				if (scriptStat.fileRecordedState != showScriptByStateFilter)
				{
					shouldDisplay = false;
				}
			}

			// Search Input Field
			if (shouldDisplay)
			{
				// Matching ignores case and looks for the text anywhere in the title: "cop"
				// matches "Intro_Cop_01".
				if (string.IsNullOrEmpty(searchString) == false)
				{
					if (scriptStat.scriptTitle.ToLower().Contains(searchString.ToLower()) == false)
					{
						shouldDisplay = false;
					}
				}
			}

			// Recording State
			if (shouldDisplay)
			{
				bool recordingStateAllowed = false;

				// Non-single-line stats pass when a ticked state fits: No Audio with every line
				// missing, Full Audio with every line recorded, or Partial Audio when neither is
				// true.
				if (scriptStat.parentType != ScriptDialogStatParent.SingleLine)
				{
					if (showToRecord.toggleComponent.isOn && scriptStat.allAudioLinesMissing == true)
					{
						recordingStateAllowed = true;
					}
					else if (showIsRecorded.toggleComponent.isOn && scriptStat.allAudioLinesRecorded == true)
					{
						recordingStateAllowed = true;
					}
					else if (showIsIncomplete.toggleComponent.isOn && (!scriptStat.allAudioLinesRecorded && !scriptStat.allAudioLinesMissing))
					{
						recordingStateAllowed = true;
					}
				}

				// Double check for single lines (essentially sequences)
				if (recordingStateAllowed == false)
				{
					// Single lines have only a recorded flag, so only No Audio and Full Audio can
					// let them through.
					if (scriptStat.parentType == ScriptDialogStatParent.SingleLine)
					{
						if (showToRecord.toggleComponent.isOn && scriptStat.singleLineRecorded == false)
						{
							recordingStateAllowed = true;
						}
						else if (showIsRecorded.toggleComponent.isOn && scriptStat.singleLineRecorded == true)
						{
							recordingStateAllowed = true;
						}
					}
				}

				if (recordingStateAllowed == false)
				{
					shouldDisplay = false;
				}
			}

			// Ignore Missing 
			if (shouldDisplay)
			{
				// This block runs only for stats passing as partial or no-audio, and only when the
				// emotion or phone ignore toggle is on; the dynamic-reply toggle alone never
				// enters it.
				if ((showIsIncomplete.toggleComponent.isOn && !scriptStat.allAudioLinesRecorded && !scriptStat.allAudioLinesMissing)
					|| (showToRecord.toggleComponent.isOn && scriptStat.allAudioLinesMissing))
				{
					if (ignoreMissingTextEmotions.toggleComponent.isOn || ignoreMissingPhoneLines.toggleComponent.isOn)
					{
						List<ScriptStep> scriptSteps = new List<ScriptStep>();
						if (scriptStat.parentType == ScriptDialogStatParent.Script)
						{
							scriptSteps = ToolsDialog.GetScriptFromTitle(scriptStat.scriptTitle, manager.clonedAllScriptsList).scriptStepsList;
						}
						else if (scriptStat.parentType == ScriptDialogStatParent.Sequence)
						{
							scriptSteps = ToolsDialog.GetScriptFromTitle(scriptStat.scriptTitle, manager.clonedAllSequencesScriptList).scriptStepsList;
						}
						else
						{
							Debug.LogError("ScriptStat " + scriptStat.scriptTitle + "(" + scriptStat.parentType + ") is not valid!");
						}

						int totalMissingLinesCount = 0;
						int totalEmotionLinesCount = 0;
						int totalPhoneLinesCount = 0;
						int totalDynamicLines = 0;

						for (int i = 0; i < scriptStat.missingAudioLinesSteps.Count; i++)
						{
							// The missing-step list holds indexes into the script's step list, so
							// that list has to come from the same script the stats were built
							// from.
							ScriptStep currentScriptStep = scriptSteps[scriptStat.missingAudioLinesSteps[i]];

							if (currentScriptStep.stepType == StepType.TextLineEmotion)
							{
								totalEmotionLinesCount++;
							}

							if (currentScriptStep.stepActor == Manager.Actors.Phone)
							{
								totalPhoneLinesCount++;
							}

							if (currentScriptStep.textLine == "DYNAMIC REPLY")
							{
								totalDynamicLines++;
							}

							totalMissingLinesCount++;
						}

						// Hides the script when one ticked ignore category accounts for every
						// missing line. For example, 3 missing lines that are all emotion lines
						// are hidden while Text Emotions is on.
						if ((ignoreMissingTextEmotions.toggleComponent.isOn && totalMissingLinesCount == totalEmotionLinesCount)
							|| (ignoreMissingPhoneLines.toggleComponent.isOn && totalMissingLinesCount == totalPhoneLinesCount)
							|| (ignoreDynamicReplies.toggleComponent.isOn && totalMissingLinesCount == totalDynamicLines))
						{
							shouldDisplay = false;
						}


						// Final Check Ignore Total
						int totalIgnore = 0;

						if (ignoreMissingTextEmotions.toggleComponent.isOn)
						{
							totalIgnore += totalEmotionLinesCount;
						}

						if (ignoreMissingPhoneLines.toggleComponent.isOn)
						{
							totalIgnore += totalPhoneLinesCount;
						}

						if (ignoreDynamicReplies.toggleComponent.isOn)
						{
							totalIgnore += totalDynamicLines;
						}

						// If missing lines are ONLY because of being ignored, don't show
						if (totalIgnore == totalMissingLinesCount)
						{
							shouldDisplay = false;
						}
					}
				}
			}

			// Actors Check
			if (shouldDisplay)
			{
				List<Manager.Actors> allTogglesActorList = new List<Manager.Actors>();

				if (showPlayerLines.toggleComponent.isOn)
				{
					allTogglesActorList.Add(Manager.Actors.Player);
				}

				if (showWifeLines.toggleComponent.isOn)
				{
					allTogglesActorList.Add(Manager.Actors.Wife);
				}

				if (showCopLines.toggleComponent.isOn)
				{
					allTogglesActorList.Add(Manager.Actors.Cop);
					allTogglesActorList.Add(Manager.Actors.Father);
				}

				if (showPhoneLines.toggleComponent.isOn)
				{
					allTogglesActorList.Add(Manager.Actors.Phone);
				}

				// Example with Player and Wife ticked and a script whose actors are only Player:
				// exact match finds Wife not in the script and hides it, while the default test
				// finds the script's only actor among the ticked ones and shows it.
				if (actorExactMatch.toggleComponent.isOn == true)
				{
					shouldDisplay = !allTogglesActorList.Except(scriptStat.activeActors).Any();
				}
				else
				{
					shouldDisplay = (scriptStat.activeActors.Intersect(allTogglesActorList).Count() == scriptStat.activeActors.Count());
				}
			}

			// Filter Check
			if (shouldDisplay && scriptStat.parentType != ScriptDialogStatParent.SingleLine)
			{
				if ((showDialogCop.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogCop)
					|| (showDialogCopSequences.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogCopSequences)
					|| (showDialogFather.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogFather)
					|| (showDialogFatherSequences.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogFatherSequences)
					|| (showDialogPhoneCalls.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogPhoneCalls)
					|| (showDialogPlayer.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogPlayer)
					|| (showDialogPlayerCop.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogPlayerCop)
					|| (showDialogPlayerSequences.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogPlayerSequences)
					|| (showDialogPlayerWife.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogPlayerWife)
					|| (showDialogWife.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogWife)
					|| (showDialogWifeSequences.toggleComponent.isOn && scriptStat.parentScriptFile == ScriptDialogFile.DialogWifeSequences)
					)
				{
					// Current Script Stat has been set to show within the filters
				}
				else
				{
					shouldDisplay = false;
				}
			}

			if (shouldDisplay)
			{
				BuildScriptStatLine(scriptStat);
			}
		}

		// Shows how many buttons were built out of all scripts plus single lines, for example
		// "SCRIPT SELECT (12 of 140):".
		scriptSelectTitle.text = ("SCRIPT SELECT (" + allScriptButtons.Count + " of " + (scriptReport.totalScriptsCount + scriptReport.totalSingleLinesCount) + "):");

		RefreshCanvas();
	}

	/// <summary>
	/// Builds one script button wired to select or play that stat. Single lines are refused with an
	/// error and get no button.
	/// </summary>
	private void BuildScriptStatLine(ScriptDialogStats scriptStat)
	{
		if (scriptStat.parentType == ScriptDialogStatParent.SingleLine)
		{
			Debug.LogError("BuildScriptStatLine() ERROR: Building SINGLE LINE for " + scriptStat.scriptTitle + ", that should not be possible!");
			return;
		}

		GameObject newScriptButton = Instantiate(scriptButtonPrefab);
		newScriptButton.transform.SetParent(scriptButtonsParent.transform, false);
		newScriptButton.name = scriptStat.scriptTitle;
		allScriptButtons.Add(newScriptButton);

		foreach (RectTransform childRect in newScriptButton.transform)
		{
			if (childRect.name == "Text_Total")
			{
				// The line count is recorded plus missing steps, padded to two digits, so 7 shows
				// as "07".
				int totalLines = scriptStat.recordedAudioLinesSteps.Count + scriptStat.missingAudioLinesSteps.Count;
				childRect.GetComponent<Text>().text = totalLines.ToString("00");
			}
			else if (childRect.name == "Button_ScriptTitle")
			{
				childRect.GetComponent<Button>().onClick.AddListener(delegate { SelectScript(scriptStat); });
				childRect.transform.GetChild(0).GetComponent<Text>().text = scriptStat.scriptTitle;

				// Icon Color 
				Color iconColor = new Color(0.9056604f, 0.4428022f, 0.004271993f);

				if (scriptStat.allAudioLinesMissing)
				{
					iconColor = Color.red;
				}
				else if (scriptStat.allAudioLinesRecorded)
				{
					iconColor = new Color(0f, 0.6981132f, 0f);
				}

				childRect.transform.GetChild(0).GetComponent<Text>().color = iconColor;
			}
			else if (childRect.name == "Button_PlayScript")
			{
				// With no recorded line there is nothing to play, so the play button is hidden
				// instead of wired.
				if (scriptStat.allAudioLinesMissing)
				{
					childRect.gameObject.SetActive(false);
				}
				else
				{
					childRect.GetComponent<Button>().onClick.AddListener(delegate { PlaySelectedScript(scriptStat); });
				}
			}
		}
	}

	private void UpdateSearchString(string newSearchString)
	{
		searchString = newSearchString;
	}

	private void ClearSearchFilter()
	{
		scriptSearchInputField.text = "";
		searchString = "";
		GenerateScriptButtonList();
	}

	/// <summary>
	/// Setting isOn fires each toggle's own rebuild listener when its state changes, and one more
	/// rebuild runs at the end. This also flips the audio-state and exact-match toggles, which are
	/// in the same list.
	/// </summary>
	private void SetAllFilters(bool desiredState)
	{
		foreach (ToggleOption filterOption in allToggleOptions)
		{
			filterOption.toggleComponent.isOn = desiredState;
		}

		GenerateScriptButtonList();
	}

	/// <summary>
	/// Looks up the title only in the cloned main script list, so sequence or single-line titles
	/// end in the error branch and leave the selection unchanged.
	/// </summary>
	private void SelectScript(string selectedScriptTitle)
	{
		Script foundScript = ToolsDialog.GetScriptFromTitle(selectedScriptTitle, manager.clonedAllScriptsList);
		if (foundScript == null)
		{
			Debug.LogError("SelectScript(" + selectedScriptTitle + "): Script was NOT FOUND! (is it a single line or sequence?)");
		}
		else
		{
			SetCurrentActiveScript(foundScript);
		}

		Debug.Log("Script was SELECTED " + selectedScriptTitle);
	}

	/// <summary>
	/// Stops playback first when a line from a different script is playing, so the highlight reset
	/// in EndSingleDialogLinePlay runs against the old rows before GenerateScriptStepsList destroys
	/// them.
	/// </summary>
	private void SetCurrentActiveScript(Script selectedScript)
	{
		if (isPlayingSingleDialogLine && selectedScript.scriptTitle != currentSelectedScript.scriptTitle)
		{
			playingWholeSequence = false;
			EndSingleDialogLinePlay();
		}

		currentSelectedScript = selectedScript;
		headerSelectedScripts.SetActive(true);
		GenerateScriptStepsList(selectedScript);
		RefreshActiveScriptStepList();
	}

	/// <summary>
	/// Single lines have no script of their own, so one is made with a single TextLine step. Its
	/// title must be an ActorLineID name, because Enum.Parse throws otherwise. Sequences and
	/// scripts are looked up in their own cloned lists.
	/// </summary>
	private void SelectScript(ScriptDialogStats selectedScriptStat)
	{
		Script selectedScript = new Script();

		if (selectedScriptStat.parentType == ScriptDialogStatParent.SingleLine)
		{
			ScriptStep initialStep = new ScriptStep();
			initialStep.stepType = StepType.TextLine;
			initialStep.stepActor = selectedScriptStat.activeActors[0];
			ActorLineID parsedLineID = (ActorLineID)System.Enum.Parse(typeof(ActorLineID), selectedScriptStat.scriptTitle);
			initialStep.dialogLine = ToolsDialog.GetDialogLineFromID(parsedLineID, manager.clonedAllSequencesScriptList);

			selectedScript.scriptTitle = selectedScriptStat.scriptTitle;
			selectedScript.scriptStepsList.Add(initialStep);
		}
		else if (selectedScriptStat.parentType == ScriptDialogStatParent.Sequence)
		{
			selectedScript = ToolsDialog.GetScriptFromTitle(selectedScriptStat.scriptTitle, manager.clonedAllSequencesScriptList);
		}
		else if (selectedScriptStat.parentType == ScriptDialogStatParent.Script)
		{
			selectedScript = ToolsDialog.GetScriptFromTitle(selectedScriptStat.scriptTitle, manager.clonedAllScriptsList);
		}

		if (selectedScript == null)
		{
			Debug.LogError("SelectScript(" + selectedScriptStat.scriptTitle + "): Script was NOT FOUND! (is it a single line or sequence?)");
		}
		else
		{
			// Lazy but quick! Copies script name to clipboards, so it can be used in unity to start the script
			GUIUtility.systemCopyBuffer = selectedScript.scriptTitle;
			SetCurrentActiveScript(selectedScript);
		}

		Debug.Log("Script was SELECTED " + selectedScriptStat.scriptTitle);
	}

	/// <summary>
	/// Replaces every step row with new ones for the given script. Along the way it sums known
	/// audio durations, colours each row by line or step type, wires the jump and play buttons, and
	/// finally fills the summary texts.
	/// </summary>
	private void GenerateScriptStepsList(Script selectedScript)
	{
		selectedScriptBarText.text = selectedScript.scriptTitle;
		float totalSeconds = 0f;
		int totalLinesCount;

		// Clear Old
		foreach (ScriptStepDebugButton oldButtons in allScriptStepLines)
		{
			Destroy(oldButtons.parentLineObject);
		}

		allScriptStepLines.Clear();

		// Generate New List
		for (int i = 0; i < selectedScript.scriptStepsList.Count; i++)
		{
			// selectedStep is declared inside the loop, so each click listener below keeps its own
			// step and does not see the last one.
			ScriptStep selectedStep = selectedScript.scriptStepsList[i];

			// Create new line, parent and populate line data
			GameObject newScriptLine = Instantiate(scriptLinePrefab);
			newScriptLine.transform.SetParent(lineButtonsParent.transform, false);
			newScriptLine.name = selectedScript.scriptTitle;

			ScriptStepDebugButton newDebugButton = new ScriptStepDebugButton();
			newDebugButton.parentLineObject = newScriptLine;
			newDebugButton.stepType = selectedStep.stepType;
			newDebugButton.scriptStepID = i;

			newDebugButton.lineActor = selectedStep.stepActor;
			newDebugButton.selectedStepDialogLine = selectedStep.dialogLine;

			allScriptStepLines.Add(newDebugButton);

			// Build New Script Line 
			foreach (RectTransform childRect in newScriptLine.transform)
			{
				if (childRect.name == "Image_Active")
				{
					// Keeps the prefab's colour as the highlight colour and hides the image until
					// PlaySingleDialogLine shows it.
					newDebugButton.isActiveImage = childRect.GetComponent<Image>();
					newDebugButton.isActiveColor = newDebugButton.isActiveImage.color;
					newDebugButton.isActiveImage.color = Color.clear;
				}
				else if (childRect.name == "Text_ID")
				{
					childRect.GetComponent<Text>().text = i.ToString("00");
				}
				else if (childRect.name == "Text_Duration")
				{
					string infoText = "";
					// Audio Duration for Dialog Lines
					if (selectedStep.stepType == StepType.TextLine || selectedStep.stepType == StepType.TextLineEmotion)
					{
						// Only text steps with a valid audio key add to totalSeconds; other steps
						// leave their duration text empty.
						if (ToolsAudio.IsAudioKeyValid(selectedStep.dialogLine))
						{
							float currentAudioDuration = ToolsAudio.GetAudioDialogLineLength(selectedStep.dialogLine.audioKeyName, manager.dialogManager.allDialogAudioLength);
							totalSeconds += currentAudioDuration;
							infoText = currentAudioDuration.ToString("0.##") + " secs";
						}
					}

					childRect.GetComponent<Text>().text = infoText;
				}
				else if (childRect.name == "SelectedLine")
				{
					Transform buttonParent = childRect.Find("Button_Step");
					if (buttonParent != null)
					{
						// Clicking a step copies its dialog line's audio key to the system
						// clipboard.
						buttonParent.GetComponent<Button>().onClick.AddListener(delegate { GUIUtility.systemCopyBuffer = selectedStep.dialogLine.audioKeyName; });

						// Change Color Based on Line Type
						if (selectedStep.dialogLine.lineType == DialogLineType.SingleLine)
						{
							buttonParent.GetComponent<Image>().color = manager.dialogDisplay.GetActorTextColor(selectedStep.stepActor);

							buttonParent.GetChild(0).GetComponent<Text>().text = selectedStep.dialogLine.GetActiveLanguageLine(currentSelectedLanguage);
						}
						else
						{
							// Set default color first
							Color parentButtonColor = nodeDefaultOrange;

							string displayLineText = selectedStep.stepType.ToString();

							// Non-dialog nodes are centered
							buttonParent.GetChild(0).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;

							// Start of script, show script title
							if (selectedStep.stepType == StepType.ScriptTitle)
							{
								displayLineText = selectedScript.scriptTitle;
							}
							else if (selectedStep.stepType == StepType.DialogTitle)
							{
								displayLineText = "\"" + selectedStep.textLine + "\"";
							}
							else if (selectedStep.stepType == StepType.TextLine || selectedStep.stepType == StepType.TextLineEmotion)
							{
								parentButtonColor = manager.dialogDisplay.GetActorTextColor(selectedStep.stepActor);
								displayLineText = selectedStep.dialogLine.GetActiveLanguageLine(currentSelectedLanguage);
								// Dialog lines are aligned left
								buttonParent.GetChild(0).GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
							}
							else if (selectedStep.stepType == StepType.RemoveCurrentDialog
							|| selectedStep.stepType == StepType.DialogNeverAvailable
							|| selectedStep.stepType == StepType.EndOfDialog)
							{
								parentButtonColor = Color.white;
							}
							else if (selectedStep.stepType == StepType.PlayAnimOwner || selectedStep.stepType == StepType.PlayAnimJoiner)
							{
								parentButtonColor = nodeAnimation;
							}
							else if (selectedStep.stepType == StepType.ExecuteScriptActorKnowledge)
							{
								parentButtonColor = manager.dialogDisplay.GetActorTextColor(selectedStep.stepActor);
								// Shows the knowledge text, the expected result and the script to
								// run, and a click jumps to that script, which is named in
								// extraTextLine.
								displayLineText = selectedStep.textLine + " (" + selectedStep.stepResult + ")" + "\n" + selectedStep.extraTextLine;

								buttonParent.GetComponent<Button>().onClick.AddListener(delegate
								{
									SelectScript(selectedStep.extraTextLine);
								});
							}
							else if (selectedStep.stepType == StepType.UpdateCurrentDialogScript ||
									 selectedStep.stepType == StepType.ExecuteScript ||
									 selectedStep.stepType == StepType.DialogExitScript)
							{
								buttonParent.GetComponent<Button>().onClick.AddListener(delegate
								{
									SelectScript(selectedStep.textLine);
								});

								displayLineText = displayLineText + "\n" + selectedStep.textLine;
							}
							else if (selectedStep.stepType == StepType.ActorKnowledgeChange ||
									selectedStep.stepType == StepType.ActorKnowledgeChangeImmediately ||
									selectedStep.stepType == StepType.ResumeStoredTask ||
									selectedStep.stepType == StepType.ActorStory)
							{
								parentButtonColor = manager.dialogDisplay.GetActorTextColor(selectedStep.stepActor);
								displayLineText = displayLineText + "\n" + selectedStep.textLine;
							}
							else if (selectedStep.stepType == StepType.Wait)
							{
								parentButtonColor = Color.grey;
							}
							else if (selectedStep.stepType == StepType.PlayerAction)
							{
								parentButtonColor = nodePlayerAction;
							}
							else if (selectedStep.stepType == StepType.GoToDialog)
							{
								parentButtonColor = nodeActorDialog;
								displayLineText = displayLineText + "\n" + selectedStep.textLine;

								buttonParent.GetComponent<Button>().onClick.AddListener(delegate
								{
									actorDialog foundActorDialog = ToolsDialog.GetActorDialogFromString(selectedStep.textLine, manager.clonedAllDialogList);

									// Jumps to the first script of the dialog named in textLine,
									// looked up in the cloned dialog list.
									SelectScript(foundActorDialog.activeScriptGroup.scriptNamesList[0]);
								});
							}

							// Set color first
							buttonParent.GetComponent<Image>().color = parentButtonColor;
							// Then change button text
							buttonParent.GetChild(0).GetComponent<Text>().text = displayLineText;
						}
					}

					// Instantiate button to play each line
					if (selectedStep.stepType == StepType.TextLine || selectedStep.stepType == StepType.TextLineEmotion)
					{
						if (ToolsAudio.IsAudioKeyValid(selectedStep.dialogLine))
						{
							// Adds one play button for the base key and one for each random
							// variation; each plays exactly its own key, not a random pick.
							InstantiatePlayButton(childRect.transform, selectedStep.dialogLine.audioKeyName, newDebugButton);

							string[] allRandomKeys = ToolsAudio.GetAllRandomKeyVariations(selectedStep.dialogLine.audioKeyName).ToArray();
							foreach (string randomVariation in allRandomKeys)
							{
								InstantiatePlayButton(childRect.transform, randomVariation, newDebugButton);
							}
						}
					}
				}
			}
		}

		totalLinesCount = 0;
		foreach (ScriptStepDebugButton item in allScriptStepLines)
		{
			if (item.stepType == StepType.TextLine
				|| item.stepType == StepType.TextLineEmotion)
			{
				totalLinesCount++;
			}
		}

		scriptParentFileText.text = selectedScript.parentDialogFile.ToString();
		scriptAudioStateText.text = selectedScript.scriptAudioState.ToString();
		scriptTotalDurationText.text = totalSeconds.ToString("0.##") + " secs";
		// Shows dialog lines over all steps, for example "4/10" for 4 text steps in a 10-step
		// script.
		scriptTotalStepsText.text = totalLinesCount + "/" + allScriptStepLines.Count().ToString();

		RefreshCanvas();
	}

	/// <summary>
	/// Creates a play button named after the key; clicking it turns off whole-sequence mode and
	/// plays that key.
	/// </summary>
	private void InstantiatePlayButton(Transform parentObject, string selectedAudioKeyName, ScriptStepDebugButton debugButton)
	{
		GameObject playButton = Instantiate(playButtonPrefab);
		playButton.transform.SetParent(parentObject, false);
		playButton.name = selectedAudioKeyName;

		playButton.GetComponent<Button>().onClick.AddListener(delegate
		{
			ButtonScriptStepPlay(debugButton, selectedAudioKeyName);
		});
	}

	/// <summary>
	/// Turns off whole-sequence mode before ending playback, so closing the panel stops the audio
	/// without starting the next line.
	/// </summary>
	public void CloseDialogCanvas()
	{
		scriptSearchInputField.DeactivateInputField();
		playingWholeSequence = false;
		EndSingleDialogLinePlay();
	}

	/// <summary>
	/// Forces an immediate layout pass on the script list, then turns its parent off and on so its
	/// children go through being enabled again after the buttons change.
	/// </summary>
	public void RefreshCanvas()
	{
		Canvas.ForceUpdateCanvases();
		LayoutRebuilder.ForceRebuildLayoutImmediate(scriptButtonsParent.GetComponent<RectTransform>());

		scriptButtonsParent.SetActive(false);
		scriptButtonsParent.SetActive(true);
	}

	/// <summary>
	/// Hides every non-dialog step unless Show All Nodes is on; rows are only hidden, never
	/// destroyed, so toggling back needs no rebuild.
	/// </summary>
	private void RefreshActiveScriptStepList()
	{
		foreach (ScriptStepDebugButton item in allScriptStepLines)
		{
			bool shouldDisplay = true;

			if (toggleShowAllNodes.toggleComponent.isOn == false)
			{
				if (item.stepType != StepType.TextLine && item.stepType != StepType.TextLineEmotion)
				{
					shouldDisplay = false;
				}
			}

			item.parentLineObject.SetActive(shouldDisplay);
		}

		RefreshCanvas();
	}

	/// <summary>
	/// Starts from the first step row, so a script must be selected and have at least one step.
	/// Non-dialog steps are skipped as PlaySingleDialogLine ends them at once.
	/// </summary>
	private void PlaySelectedScriptAllSingleLines()
	{
		playingWholeSequence = true;
		PlaySingleDialogLine(allScriptStepLines[0], "");
	}

	private void PlaySelectedScript(ScriptDialogStats selectedScriptStat)
	{
		currentScriptStepID = 0;
		SelectScript(selectedScriptStat);
		PlaySelectedScriptAllSingleLines();
		Debug.Log("Playing script " + selectedScriptStat.scriptTitle);
	}

	/// <summary>
	/// Plays one row's line and highlights it. Any step that is not a text line, or whose key is
	/// invalid, goes straight to EndSingleDialogLinePlay, which either stops or moves on to the
	/// next step.
	/// </summary>
	private void PlaySingleDialogLine(ScriptStepDebugButton selectedButtonLine, string selectedVariation)
	{
		// Stop any currently playing lines
		StopActiveDialogLineAudio();

		string keyToPlay = selectedVariation;
		bool playingNextRandomVariation = false;

		// If no specific variation is selected, always play next varation
		if (string.IsNullOrEmpty(selectedVariation))
		{
			keyToPlay = selectedButtonLine.selectedStepDialogLine.audioKeyName;
			playingNextRandomVariation = true;
		}

		if (selectedButtonLine.stepType == StepType.TextLine || selectedButtonLine.stepType == StepType.TextLineEmotion)
		{
			if (ToolsAudio.IsAudioKeyValid(keyToPlay))
			{
				// Highlight as playing
				selectedButtonLine.isActiveImage.color = selectedButtonLine.isActiveColor;
				isPlayingSingleDialogLine = true;

				// Recorded so EndSingleDialogLinePlay clears this row's highlight and, in sequence
				// mode, continues from the step after it.
				currentScriptStepID = selectedButtonLine.scriptStepID;

				if (playingNextRandomVariation)
				{
					keyToPlay = ToolsAudio.GetRandomKeyVariation(selectedButtonLine.selectedStepDialogLine.audioKeyName);
				}

				currentAudioObject = ToolsAudio.PlayDebugDialogLine(keyToPlay, manager.actorPlayerProperties.boneHead.gameObject);
				totalAudioDisplayDuration = ToolsAudio.GetAudioDialogLineLength(keyToPlay, manager.dialogManager.allDialogAudioLength);

				Debug.Log("Playing DialogLine " + keyToPlay);
				return;
			}
		}

		EndSingleDialogLinePlay();
	}

	/// <summary>
	/// Ends the line when FMOD reports STOPPED or the countdown from the clip length reaches zero,
	/// whichever comes first.
	/// </summary>
	private void SingleDialogLinePlayUpdate()
	{
		FMOD.Studio.PLAYBACK_STATE audioPlayState;
		currentAudioObject.eventInstance.getPlaybackState(out audioPlayState);
		totalAudioDisplayDuration -= Time.deltaTime;

		if (audioPlayState == FMOD.Studio.PLAYBACK_STATE.STOPPED || totalAudioDisplayDuration <= 0f)
		{
			totalAudioDisplayDuration = 0f;
			EndSingleDialogLinePlay();
		}
	}

	/// <summary>
	/// Stops the audio, clears the current row's highlight and moves the index forward. With 5 rows
	/// and index 3 it becomes 4, and 4 + 1 &gt; 5 is false, so step 4 plays. From 4 it becomes 5,
	/// and 6 &gt; 5 is true, so the index resets to 0 and playback stops.
	/// </summary>
	private void EndSingleDialogLinePlay()
	{
		StopActiveDialogLineAudio();
		isPlayingSingleDialogLine = false;

		// Guards indexing when no script has been selected yet, because the row list is then
		// empty.
		if (allScriptStepLines.Count > 0)
		{
			allScriptStepLines[currentScriptStepID].isActiveImage.color = Color.clear;
		}

		currentScriptStepID++;

		if (playingWholeSequence == false || (currentScriptStepID + 1) > allScriptStepLines.Count)
		{
			currentScriptStepID = 0;
			return;
		}

		// Each skipped non-dialog step calls back into this method without waiting a frame, so a
		// run of them is walked through in one go.
		PlaySingleDialogLine(allScriptStepLines[currentScriptStepID], "");
	}

	/// <summary>
	/// Clears the reference after stopping so a second call does nothing.
	/// </summary>
	private void StopActiveDialogLineAudio()
	{
		if (currentAudioObject != null)
		{
			ToolsAudio.StopAudioEvent(currentAudioObject, true);
			currentAudioObject = null;
		}
	}

	private void ButtonStopPlayingAudioLines()
	{
		playingWholeSequence = false;
		EndSingleDialogLinePlay();

		Debug.Log("Stopped playing audio lines!");
	}

	/// <summary>
	/// Reloads the selected script by title so its rows are rebuilt in the new language. Because
	/// that lookup covers only the main script list, a selected sequence or single line is not
	/// rebuilt, and an error is logged instead.
	/// </summary>
	private void UpdateScriptDisplayLanguage()
	{
		SelectScript(currentSelectedScript.scriptTitle);
	}

	/// <summary>
	/// Manual plays from a row button always cancel whole-sequence mode, so only that one line
	/// plays.
	/// </summary>
	private void ButtonScriptStepPlay(ScriptStepDebugButton selectedButtonLine, string selectedVariation)
	{
		playingWholeSequence = false;
		PlaySingleDialogLine(selectedButtonLine, selectedVariation);
	}
}
