/*
 * Builds and drives an in-game debug canvas. The Manager is looked up in Awake, and Start then
 * walks every RectTransform under the canvas, including inactive ones, filling each specially
 * named child with generated controls: menu tabs, debug toggles, restart-knowledge buttons,
 * cutscene and dialogue pickers, story-beat buttons, actor actions, per-actor story/task/object
 * pickers, action-history entries and a time-scale slider. Each generated control gets a listener
 * closure that calls one of the handler methods below. Most handlers toggle the debug canvas off
 * through manager.guiDebug before acting on the Manager's subsystems. RefreshAllDebugOptions pulls
 * game state back into the controls when the canvas is shown again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class GUI_DebugCanvas : MonoBehaviour
{

    /// <summary>
    /// Start fills this list in a fixed order: main, knowledge, properties, action history,
    /// quality. EnableSelectedTab then shows exactly one of these menus.
    /// </summary>
    public List<GameObject> allPossibleMenus = new List<GameObject>();
    /// <summary>
    /// Maps each active scene actor's transform to the empty history Text created for it under
    /// Anchor_ActionHistory.
    /// </summary>
    Dictionary<Transform, Text> allActionHistoryTexts = new Dictionary<Transform, Text>();
    /// <summary>
    /// Links each DebugOption to its generated Toggle, so RefreshAllDebugOptions can copy isEnabled
    /// back into the UI.
    /// </summary>
    Dictionary<DebugOption, Toggle> allDebugOptions = new Dictionary<DebugOption, Toggle>();
    /// <summary>
    /// Maps each generated restart button root to its knowledge, so
    /// RefreshRestartButtonsToKnowledge can recolor the buttons without searching again.
    /// </summary>
    public Dictionary<GameObject, ActorKnowledge> allRestartKnowledgeButtons = new Dictionary<GameObject, ActorKnowledge>();
    Manager manager;
    GUI_DebugActorKnowledge debugActorKnowledge;
    GUI_DebugActorProperties debugActorProperties;
    public GameObject genericDebugButtonPrefab, actorActionHistoryTextPrefab, toggleDebugPrefab, actorScriptSelectPrefab, restartButtonPrefab;
    Slider timeScaleSliderComponent;
    Text timeScaleTextComponent;

    /// <summary>
    /// Holds the running story-beat enumerator, so DoStoryBeat can stop it before starting another.
    /// </summary>
    IEnumerator debugCoroutine;
    
    /// <summary>
    /// Holds the SelectActor button of every actor entry, so SetSelectedActorButton can reset their
    /// colors before highlighting one.
    /// </summary>
    List<Button> allAvailableActorsButtons;
    /// <summary>
    /// Target of the actor debug actions; it stays null until a non-World actor is picked, and
    /// until then DoActorDebugOption does nothing.
    /// </summary>
    Transform currentlySelectedActor;
    Text currentlySelectedActorText;

    void Awake()
    {
        // The Manager component on the PlayerInputReader-tagged object; Start reads many of its
        // members, so it must exist before Start runs.
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        allAvailableActorsButtons = new List<Button>();
    }

    void Start()
    {

        // We get all references to components we need.
        RectTransform[] allChildren = GetComponentsInChildren<RectTransform>(true);
        // The true argument also returns inactive children, so controls are built even for menus
        // that start hidden. Each branch below matches one child by exact name.
        foreach (RectTransform child in allChildren)
        {
            if (child.name == ("Menus"))
            {
                // Transform.Find returns null for a missing path, so a misnamed menu throws at
                // .gameObject here.
                GameObject actorProperties = child.transform.Find("Menu_ActorProperties").gameObject;
                debugActorProperties = actorProperties.GetComponent<GUI_DebugActorProperties>();
                GameObject actorKnowledge = child.transform.Find("Menu_Knowledge").gameObject;
                debugActorKnowledge = actorKnowledge.GetComponent<GUI_DebugActorKnowledge>();
                allPossibleMenus.Add(child.transform.Find("Menu_Main").gameObject);
                allPossibleMenus.Add(actorKnowledge);
                allPossibleMenus.Add(actorProperties);
                allPossibleMenus.Add(child.transform.Find("Menu_ActionHistory").gameObject);
                allPossibleMenus.Add(child.transform.Find("Menu_Quality").gameObject);
            }
            else if (child.name == ("DebugOptions"))
            {
                // Creates one toggle per DebugOption; the locals declared inside the loop give
                // every listener closure its own option and toggle.
                for (int i = 0; i < manager.guiDebug.debugOptionsList.Count; i++)
                {
                    DebugOption selectedDebugOption = manager.guiDebug.debugOptionsList[i];
                    Toggle toggleButtonComponent = null;
                    GameObject newToggleButton = Instantiate(toggleDebugPrefab);
                    newToggleButton.transform.SetParent(child, false);
                    newToggleButton.name = selectedDebugOption.name;
                    toggleButtonComponent = newToggleButton.GetComponent<Toggle>();
                    RectTransform[] allNewChildren = newToggleButton.GetComponentsInChildren<RectTransform>();
                    foreach (RectTransform newChild in allNewChildren)
                    {
                        // Only the descendant named Label receives the option name; other child
                        // texts keep their prefab content.
                        if (newChild.name == "Label")
                        {
                            newChild.GetComponent<Text>().text = selectedDebugOption.name;
                        }
                    }

                    newToggleButton.GetComponent<Toggle>().onValueChanged.AddListener(delegate {
                        UpdateSelectedDebugOption(selectedDebugOption, toggleButtonComponent);
                    });
                    // Setting isOn after the listener is added means that, if this changes the
                    // toggle's state, UpdateSelectedDebugOption runs at once with the stored
                    // value.
                    toggleButtonComponent.isOn = selectedDebugOption.isEnabled;
                    allDebugOptions[selectedDebugOption] = toggleButtonComponent;
                }
            }
            else if (child.name == ("RestartKnowledge"))
            {
                Transform otherGroup = child.Find("Other");
                Transform apartmentGroup = child.Find("Apartment");
                Transform apartmentAloneGroup = child.Find("ApartmentAlone");
                Transform officeGroup = child.Find("Office");
                // Every knowledge of the current player actor is checked, but NotRestartPrimary
                // and Trophy types get no button. The rest go to the Other group unless they match
                // one of the story player's named restarts.
                for (int i = 0; i < manager.actorPlayerProperties.currentActorContent.actorKnowledgeList.Count; i++)
                {
                    ActorKnowledge actorKnowledge = manager.actorPlayerProperties.currentActorContent.actorKnowledgeList[i];
                    Transform parent = otherGroup;
                    if (actorKnowledge.restartKnowledgeType != KnowledgeType.NotRestartPrimary && actorKnowledge.restartKnowledgeType != KnowledgeType.Trophy)
                    {

                        GameObject rk = Instantiate(restartButtonPrefab);
                        rk.name = actorKnowledge.name;

                        // Sorts buttons into scene groups: forget-everything and exit-office go to
                        // Apartment, flashback-office and back-to-reality to Office, be-alone and
                        // exit-apartment-alone to ApartmentAlone.
                        if (actorKnowledge == manager.storyPlayer.restartForgetEverything || actorKnowledge == manager.storyPlayer.restartExitOffice)
                        {
                            parent = apartmentGroup;
                        }
                        else if (actorKnowledge == manager.storyPlayer.restartFlashbackOffice || actorKnowledge == manager.storyPlayer.restartBackToReality)
                        {
                            parent = officeGroup;
                        }
                        else if (actorKnowledge == manager.storyPlayer.restartBeAlone || actorKnowledge == manager.storyPlayer.restartExitApartmentAlone)
                        {
                            parent = apartmentAloneGroup;
                        }
                        rk.transform.SetParent(parent,false);
                        allRestartKnowledgeButtons[rk] = actorKnowledge;
                        foreach (Transform buttonChild in rk.transform)
                        {
                            if (buttonChild.name == "Knowledge")
                            {
                                // RemoveAllListeners clears only listeners added from script, not
                                // persistent ones set in the editor, before the restart action is
                                // attached.
                                buttonChild.GetComponent<Button>().onClick.RemoveAllListeners();
                                buttonChild.GetComponent<Button>().onClick.AddListener(delegate { ForceDayRestart(actorKnowledge); });
                                buttonChild.GetChild(0).GetComponent<Text>().text = actorKnowledge.name;
                            }
                            else if (buttonChild.name == "Total")
                            {
                                InputField mainInputField = buttonChild.GetComponent<InputField>();
                                mainInputField.text = actorKnowledge.total.ToString();
                                mainInputField.onEndEdit.RemoveAllListeners();
                                // The total is applied only when editing ends, not on each
                                // keystroke.
                                mainInputField.onEndEdit.AddListener(delegate { UpdateRestartKnowledgeTotal(buttonChild, actorKnowledge,mainInputField); });

                            }
                        }
                        // This runs inside the loop, so every button created so far is recolored
                        // again each time a new one is added.
                        RefreshRestartButtonsToKnowledge();
                    }
                }
            }

            else if (child.name == ("Editors"))
            {
                foreach (Transform menuChild in child.transform)
                {
                    if (menuChild.name == ("CutsceneEditor"))
                    {
                        // Only direct children of Editors named CutsceneEditor or DialogueEditor
                        // are filled; any other child is left as it is.
                        GenerateCutsceneEditor(menuChild);
                    }
                    else if (menuChild.name == ("DialogueEditor"))
                    {
                        GenerateDialogEditor(menuChild);
                    }
                }
            }

            else if (child.name == ("StoryBeats"))
            {
                // Enum.GetValues returns the members in ascending value order, so buttons appear
                // in that order.
                List<GUI_Debug.StoryBeat> allStoryBeats = Enum.GetValues(typeof(GUI_Debug.StoryBeat)).Cast<GUI_Debug.StoryBeat>().ToList();

                for (int i = 0; i < allStoryBeats.Count; i++)
                {
                    GUI_Debug.StoryBeat selectedStoryBeat = allStoryBeats[i];
                    // && binds tighter than ||, so values below 10 show in every scene type, 11 to
                    // 199 only in Apartment, 200 to 299 only in ApartmentAlone and 300 to 399 only
                    // in Office. For example, beat 250 appears only in ApartmentAlone, and a value
                    // of exactly 10 never appears.
                    if ((int)selectedStoryBeat < 10 || ToolsScenes.activeSceneType == SceneType.Apartment && (int)selectedStoryBeat > 10 && (int)selectedStoryBeat < 200 || ToolsScenes.activeSceneType == SceneType.ApartmentAlone && (int)selectedStoryBeat >= 200 && (int)selectedStoryBeat < 300 || ToolsScenes.activeSceneType == SceneType.Office && (int)selectedStoryBeat >= 300 && (int)selectedStoryBeat < 400)
                    {
                        GameObject newStoryBeatDebugOption = Instantiate(genericDebugButtonPrefab);
                        newStoryBeatDebugOption.transform.SetParent(child, false);
                        newStoryBeatDebugOption.name = selectedStoryBeat.ToString();
                        newStoryBeatDebugOption.GetComponent<Button>().onClick.AddListener(delegate
                        {
                            DoStoryBeat(selectedStoryBeat);
                        });
                        // The break keeps only the first descendant Text named Text, in case the
                        // prefab holds more than one.
                        Text[] allWords = newStoryBeatDebugOption.GetComponentsInChildren<Text>();
                        foreach (Text word in allWords)
                        {
                            if (word.name == "Text")
                            {
                                word.GetComponent<Text>().text = selectedStoryBeat.ToString();
                                break;
                            }
                        }
                    }
                }
            }

            else if (child.name == ("ActorActions"))
            {

                currentlySelectedActorText = child.transform.Find("Title/Text").GetComponent<Text>();
                // Placeholder title until SetSelectedActorButton writes the chosen actor.
                currentlySelectedActorText.text = "SELECT AN ACTOR FIRST";
                    // Every ActorDebugOption gets a button in ActionList; the actions run against
                    // currentlySelectedActor, not against a fixed actor.
                    List<GUI_Debug.ActorDebugOption> allSelectedAlterOptions = Enum.GetValues(typeof(GUI_Debug.ActorDebugOption)).Cast<GUI_Debug.ActorDebugOption>().ToList();
                Transform selectedParent = child.transform.Find("ActionList");
                for (int i = 0; i < allSelectedAlterOptions.Count; i++)
                {
                    GUI_Debug.ActorDebugOption selectedActorDebugOption = allSelectedAlterOptions[i];
                    GameObject newStoryBeatDebugOption = Instantiate(genericDebugButtonPrefab);
                    newStoryBeatDebugOption.transform.SetParent(selectedParent, false);
                    newStoryBeatDebugOption.name = selectedActorDebugOption.ToString();
                    newStoryBeatDebugOption.GetComponent<Button>().onClick.AddListener(delegate
                    {
                        DoActorDebugOption(selectedActorDebugOption);
                    });
                    Text[] allWords = newStoryBeatDebugOption.GetComponentsInChildren<Text>();
                    foreach (Text word in allWords)
                    {
                        if (word.name == "Text")
                        {
                            word.GetComponent<Text>().text = selectedActorDebugOption.ToString();
                            break;
                        }
                    }
                }
            }

            else if (child.name == ("StorySelect"))
            {
                // Creates one selector block per actor content, holding a select button, a story
                // picker, a task picker and, except for World, an object picker.
                foreach (ActorContent selectedActorContent in manager.knowledgeManager.allActorsContent)
                {
                    GameObject stList = Instantiate(actorScriptSelectPrefab);
                    stList.transform.SetParent(child, false);
                    stList.name = selectedActorContent.actor.ToString() + "_ScriptSelect";
                    Button setSelectedActorButton = stList.transform.Find("SelectActor").GetComponent<Button>();
                    stList.transform.Find("SelectActor/Text").GetComponent<Text>().text = selectedActorContent.actor.ToString();
                    allAvailableActorsButtons.Add(setSelectedActorButton);
                    // The closure captures this iteration's button and content, so each select
                    // button identifies its own actor.
                    setSelectedActorButton.onClick.AddListener(delegate { SetSelectedActorButton(setSelectedActorButton, selectedActorContent); });

                    Dropdown storyDropdownComponent = stList.transform.Find("DropDownGroup/MainSelect/StorySelect/StoryLayout/Dropdown").GetComponent<Dropdown>();
                    Button storyLoadButton = stList.transform.Find("DropDownGroup/MainSelect/StorySelect/StoryLayout/LoadStory").GetComponent<Button>();
                    // Options are added only when stories exist, because the label line indexes
                    // options[value] and would fail on an empty list.
                    if (selectedActorContent.storyList.Count > 0)
                    {
                        foreach (Story selectedStory in selectedActorContent.storyList)
                        {
                            storyDropdownComponent.options.Add(new Dropdown.OptionData()
                            {
                                text = (selectedStory.title)
                            });
                        }
                        foreach (Transform buttonChild in storyDropdownComponent.transform)
                        {
                            if (buttonChild.name == "Label")
                            {
                                // We change it to the first element of the list.
                                buttonChild.GetComponent<Text>().text = storyDropdownComponent.GetComponent<Dropdown>().options[storyDropdownComponent.GetComponent<Dropdown>().value].text;
                            }
                        }
                    }

                    storyLoadButton.onClick.RemoveAllListeners();
                    // The load button reads the dropdown's current value when it is clicked, not
                    // when it was built.
                    storyLoadButton.onClick.AddListener(delegate { ExecuteSelectedStory(storyDropdownComponent,selectedActorContent); });

                    Dropdown taskDropdownComponent = stList.transform.Find("DropDownGroup/MainSelect/TaskSelect/TaskLayout/Dropdown").GetComponent<Dropdown>();
                    Button taskLoadButton = stList.transform.Find("DropDownGroup/MainSelect/TaskSelect/TaskLayout/LoadTask").GetComponent<Button>();
                    if (selectedActorContent.storyList.Count > 0)
                    {
                        foreach (ActorTask selectedTask in selectedActorContent.taskList)
                        {
                            taskDropdownComponent.options.Add(new Dropdown.OptionData()
                            {
                                text = (selectedTask.taskName)
                            });
                        }
                        foreach (Transform buttonChild in taskDropdownComponent.transform)
                        {
                            if (buttonChild.name == "Label")
                            {
                                // We change it to the first element of the list.
                                buttonChild.GetComponent<Text>().text = taskDropdownComponent.GetComponent<Dropdown>().options[taskDropdownComponent.GetComponent<Dropdown>().value].text;
                            }
                        }
                    }

                    taskLoadButton.onClick.RemoveAllListeners();
                    // Task load reads the task dropdown at click time and resolves the task by its
                    // displayed name.
                    taskLoadButton.onClick.AddListener(delegate { ExecuteSelectedTask(taskDropdownComponent, selectedActorContent); });

                    // If Actor is World..
                    if (selectedActorContent.actor == Manager.Actors.World)
                    {
                        // World actors cannot receive objects, so the object picker is removed.
                        // Destroy is deferred until the end of the frame.
                        Destroy(stList.transform.Find("DropDownGroup/ObjectSelect").gameObject);
                    }
                    else
                    {

                        Dropdown objectDropDownComponent = stList.transform.Find("DropDownGroup/ObjectSelect/ObjectLayout/Dropdown").GetComponent<Dropdown>();
                        Button getObjectButton = stList.transform.Find("DropDownGroup/ObjectSelect/ObjectLayout/GetObject").GetComponent<Button>();
                        // We get the complete object list.
                        foreach (Obj_Properties_Class objectInfo in manager.allPickUpObjectsList)
                        {
                            // Remove(0, 4) drops the first four characters of the object name, and
                            // throws for names shorter than four characters.
                            string element = (objectInfo).name.Remove(0, 4).ToUpper();
                            objectDropDownComponent.options.Add(new Dropdown.OptionData()
                            {
                                text = element
                            });
                        }
                        foreach (Transform buttonChild in objectDropDownComponent.transform)
                        {
                            if (buttonChild.name == "Label")
                            {
                                // We change it to the first element of the list.
                                buttonChild.GetComponent<Text>().text = objectDropDownComponent.GetComponent<Dropdown>().options[objectDropDownComponent.GetComponent<Dropdown>().value].text;
                            }
                        }

                        // GetSelectedObject uses the dropdown index straight into
                        // allPickUpObjectsList, which works because the options above were added
                        // in that list's order.
                        getObjectButton.onClick.AddListener(delegate { GetSelectedObject(objectDropDownComponent, selectedActorContent); });
                    }

                }
            }

            else if (child.name == ("Anchor_ActionHistory"))
            {
                // One history entry is created per active scene actor, and its Text_History is
                // cleared and stored in allActionHistoryTexts under the actor's transform.
                foreach (Transform actor in manager.allActiveSceneActors)
                {
                    GameObject ah = Instantiate(actorActionHistoryTextPrefab);
                    ah.transform.SetParent(child, false);
                    ah.name = actor.name;
                    Transform[] allChildren1 = ah.GetComponentsInChildren<Transform>();
                    foreach (Transform child1 in allChildren1)
                    {
                        if (child1.name == "ActorName")
                        {
                            child1.GetComponent<Text>().text = actor.name;
                        }
                        else if (child1.name == "Text_History")
                        {
                            Text selectText = child1.GetComponent<Text>();
                            selectText.text = "";
                            allActionHistoryTexts[actor] = selectText;
                        }
                    }
                }
                // This break leaves the outer scan of allChildren, so any named child that comes
                // after this anchor in hierarchy order is not processed.
                break;
            }

            else if (child.name == ("TimeScaleSlider"))
            {
                // Now we check if it has any UI components.
                Slider sliderComponent = null;
                Text textComponent = null;
                RectTransform[] allNewChildren = child.GetComponentsInChildren<RectTransform>();
                foreach (RectTransform newChild in allNewChildren)
                {
                    if (newChild.name == "Slider")
                    {
                        sliderComponent = newChild.GetComponent<Slider>();
                    }
                    else if (newChild.name == "Text")
                    {
                        textComponent = newChild.GetComponent<Text>();
                    }
                }
                // The slider and its label are cached so RefreshTimeScaleSlider can later push the
                // stored game value back into them.
                sliderComponent.onValueChanged.AddListener(delegate { SetTimeScaleSlider(sliderComponent, textComponent); });
                timeScaleSliderComponent = sliderComponent;
                timeScaleTextComponent = textComponent;
            }



        }
    }

   /// <summary>
   /// Colors the restartDay knowledge's button yellow and every other restart button white, marking
   /// the restart that ForceDayRestart refuses to run.
   /// </summary>
   void RefreshRestartButtonsToKnowledge() {
        foreach (KeyValuePair<GameObject,ActorKnowledge> actorKnowledge in allRestartKnowledgeButtons)
        {
            GameObject rk = actorKnowledge.Key;
            ActorKnowledge ak = actorKnowledge.Value;
            foreach (Transform rkChild in rk.transform)
            {
                if (rkChild.name == "Knowledge")
                {
                    if (ak != manager.storyPlayer.restartDay)
                    {
                        ((Graphic)rkChild.GetComponent<Image>()).color = Color.white;
                    }
                    else
                    {
                        ((Graphic)rkChild.GetComponent<Image>()).color = Color.yellow;
                    }
                }
            }
        }
    }

    void ForceDayRestart(ActorKnowledge selectedKnowledge) {
        // Clicking the knowledge already set as restartDay does nothing; otherwise the canvas is
        // closed and the day ends with that knowledge as its result.
        if (selectedKnowledge != manager.storyPlayer.restartDay) {
            manager.guiDebug.ToggleInGameDebugCanvas();
            manager.storyPlayer.EndDayResult(selectedKnowledge);
        }
    }

    void UpdateRestartKnowledgeTotal(Transform selectedInputField, ActorKnowledge selectedKnowledge, InputField selectedInput)
    {
        Debug.Log(selectedInputField.name+"/"+selectedKnowledge.name+"/"+selectedInput.text);
        // int.Parse throws for text that is not a whole number, such as an empty field; on success
        // the knowledge's total is overwritten directly.
        selectedKnowledge.total = int.Parse(selectedInput.text);
        selectedInputField.GetComponent<InputField>().text = selectedInput.text;
    }

    /// <summary>
    /// Activates the given menu and deactivates all others; passing an object not in
    /// allPossibleMenus hides every menu.
    /// </summary>
    public void EnableSelectedTab(GameObject selectedMenu)
    {
        foreach (GameObject menu in allPossibleMenus)
        {
            if (menu == selectedMenu)
            {
                menu.SetActive(true);
            }
            else
            {
                menu.SetActive(false);
            }
        }
    }

    public void SetTimeScaleSlider(Slider selectedSlider, Text selectedText)
    {
        // The float slider value is truncated to int before it is stored in worldInteractions, so
        // 1.7 becomes 1.
        manager.worldInteractions.timeScaleDebugSliderValue = (int)selectedSlider.value;
        RefreshTimeScaleSliderLabel(manager.worldInteractions.timeScaleDebugSliderValue);
    }


    // DIALOG EDITOR METHODS

    void GenerateDialogEditor(Transform menuChild)
    {
        // The Dropdown and LoadDialog children are found by name; the load button is wired only
        // when the cloned dialog list has entries.
        Dropdown dropdownComponent = menuChild.Find("Dropdown").GetComponent<Dropdown>();
        Button loadButton = menuChild.Find("LoadDialog").GetComponent<Button>();

        // We get the complete dialog list.
        if (manager.clonedAllDialogList.Count > 0)
        {
            foreach (actorDialog dialog in manager.clonedAllDialogList)
            {

                // Options are listed by dialogName; ExecuteSelectedDialog later looks the dialog
                // up again by this same text.
                dropdownComponent.options.Add(new Dropdown.OptionData()
                {
                    text = (dialog.dialogName)
                });
            }

            foreach (Transform buttonChild in dropdownComponent.transform)
            {
                if (buttonChild.name == "Label")
                {
                    // We change it to the first element of the list.
                    buttonChild.GetComponent<Text>().text = dropdownComponent.GetComponent<Dropdown>().options[dropdownComponent.GetComponent<Dropdown>().value].text;
                }
            }

            loadButton.onClick.RemoveAllListeners();
            loadButton.onClick.AddListener(delegate { ExecuteSelectedDialog(dropdownComponent); });

        }
    }

    public void ExecuteSelectedDialog(Dropdown dropdownComponent)
    {
        // Resolves the selected dialog by its display name in the cloned list. If no match comes
        // back, the canvas is still toggled but nothing is queued.
        actorDialog dia = ToolsDialog.GetActorDialogFromString(dropdownComponent.options[dropdownComponent.value].text, manager.clonedAllDialogList); ;
        // We reverse the debug screen enabled, so we don't have problems with the auto pausing.
        manager.guiDebug.ToggleInGameDebugCanvas();

        // We CLEARE the action queue FIRST.
        if (dia != null)
        {
            // The player's queue is cleared first, so the talk action added next is the only
            // pending action; it targets manager.actorWife with the chosen dialog.
            manager.actorPlayerInteractions.ClearActionQueue();
            ToolsActions.AddAction(manager.actorPlayerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, dia);
        }

    }

    // CUTSCENE EDITOR METHODS

    void GenerateCutsceneEditor(Transform menuChild)
    {
        // The cutscene list is built from the TimelineSequences member names, so each option's
        // text parses back to its enum value.
        Dropdown dropdownComponent = menuChild.Find("Dropdown").GetComponent<Dropdown>();
        Button loadButton = menuChild.Find("LoadCutscene").GetComponent<Button>();

        // We get the complete cutscene list.
        foreach (TimelineSequences seq in Enum.GetValues(typeof(TimelineSequences)))
        {
            dropdownComponent.options.Add(new Dropdown.OptionData()
            {
                text = (seq.ToString())
            });
        }

        foreach (Transform buttonChild in dropdownComponent.transform)
        {
            if (buttonChild.name == "Label")
            {
                // We change it to the first element of the list.
                buttonChild.GetComponent<Text>().text = dropdownComponent.GetComponent<Dropdown>().options[dropdownComponent.GetComponent<Dropdown>().value].text;
            }
        }

        loadButton.onClick.RemoveAllListeners();
        loadButton.onClick.AddListener(delegate { StartSelectedSequence(dropdownComponent); });
    }

    void StartSelectedSequence(Dropdown dropdownComponent)
    {
        // Enum.Parse turns the option text back into the sequence; this works because each option
        // was built from seq.ToString().
        TimelineSequences seq = (TimelineSequences)Enum.Parse(typeof(TimelineSequences), dropdownComponent.options[dropdownComponent.value].text);
        // We reverse the debug screen enabled, so we don't have problems with the auto pausing.
        manager.guiDebug.ToggleInGameDebugCanvas();
        manager.timelineManager.StartSequence(seq);
    }

    public void ExecuteSelectedRestartKnowledge(Button dropdownComponent)
    {
    }

    // STORY EDITOR METHODS

    public void ExecuteSelectedStory(Dropdown dropdownComponent, ActorContent actorContent)
    {
        // The story is identified by its title. Its master step's contentName names a task, which
        // is reset before UpdateStory fires the story as a StoryTrigger.
        string stName = dropdownComponent.options[dropdownComponent.value].text;
        // We reverse the debug screen enabled, so we don't have problems with the auto pausing.
        manager.guiDebug.ToggleInGameDebugCanvas();
        // WE RESET THE TASK FIRST.
        ToolsTasks.GetTaskFromString(ToolsTasks.GetStoryFromString(stName, actorContent.storyList).masterStoryStep.contentName, actorContent.taskList).ResetTask();
        manager.taskManager.UpdateStory(actorContent, stName,UpdateStoryType.StoryTrigger);

    }

    public void ExecuteSelectedTask(Dropdown dropdownComponent, ActorContent actorContent)
    {
        // The task is looked up by its displayed name. Its parent story step is then found by id,
        // and that step's parent story becomes the actor's currentStory before the task is reset
        // and updated.
        ActorTask task = ToolsTasks.GetTaskFromString(dropdownComponent.options[dropdownComponent.value].text, actorContent.taskList);
        StoryStep parentStep = ToolsTasks.GetStoryStepFromId(task.parentStoryStepId, actorContent.storyStepList);
        actorContent.currentStory = ToolsTasks.GetStoryFromString(parentStep.parentStoryName, actorContent.storyList);
        task.ResetTask();
        // We reverse the debug screen enabled, so we don't have problems with the auto pausing.
        manager.guiDebug.ToggleInGameDebugCanvas();
        manager.taskManager.UpdateTask(actorContent, task);
       
    }

    public void GetSelectedObject(Dropdown dropdownComponent, ActorContent actorContent)
    {
        Transform selectedComponent = null;
       // The dropdown index is used directly as a list index; an out-of-range index throws rather
       // than yielding null.
       selectedComponent = manager.allPickUpObjectsList[dropdownComponent.value].transform;

        // We check if we have the component, just one more layer of protection.
        if (selectedComponent!= null)
        {
            // We reverse the debug screen enabled, so we don't have problems with the auto pausing.
            manager.guiDebug.ToggleInGameDebugCanvas();
            // The object goes into the actor's inventory only when GetFreeActorSlot returns a
            // slot; otherwise the canvas is closed and nothing is placed.
            if (ToolsActors.GetFreeActorSlot(actorContent.actorTransform,Vector3.zero)!=null) {
                ToolsActors.PlaceInActorInventoryImmediately(selectedComponent, actorContent.actorTransform);
            }
            // For the player with a Handcuffs-type object, a properties label is also created
            // through guiDebug.
            if (actorContent.actor == Manager.Actors.Player && selectedComponent.GetComponent<Obj_Properties_Class>().usableType == Obj_Properties_Class.usableTypeList.Handcuffs)
            {
                manager.guiDebug.CreateObjectPropertiesLabel(selectedComponent);
            }
        } else
        {
            Debug.LogError("Object " + dropdownComponent.options[dropdownComponent.value].text + " doesn't exist!");
        }

    }

    /// <summary>
    /// Writes the stored game value into the slider; if this changes the slider, its listener also
    /// runs SetTimeScaleSlider, and the label is then refreshed directly here in either case.
    /// </summary>
    public void RefreshTimeScaleSlider()
    {
        // We get sthe current slider value.
        timeScaleSliderComponent.value = (float)manager.worldInteractions.timeScaleDebugSliderValue;
        RefreshTimeScaleSliderLabel((int)timeScaleSliderComponent.value);
    }

    void RefreshTimeScaleSliderLabel(int selectedValue) {
        // Now we change the value in the worldInteractions, so we change the game time.
        manager.worldInteractions.SetDebugTimeScale(manager.worldInteractions.timeScaleDebugSliderValue);
        string sliderLabelText = "";
        // Values 0, 1 and 2 map to SLOW, DEFAULT and FAST; any other value keeps only the
        // bracketed part.
        if (selectedValue == 0)
        {
            sliderLabelText = "Debug timeScale: SLOW";
        }
        else if (selectedValue == 1)
        {
            sliderLabelText = "Debug timeScale: DEFAULT";
        }
        else if (selectedValue == 2)
        {
            sliderLabelText = "Debug timeScale: FAST";
        }
        // timeScaleDebug is read after SetDebugTimeScale, so the brackets show the time scale just
        // applied.
        sliderLabelText = sliderLabelText + " [" + manager.worldInteractions.timeScaleDebug + "]";
        timeScaleTextComponent.text = sliderLabelText;
    }


    // ALL REFRESH METHODS

    public void RefreshAllDebugOptions()
    {
        // Pushes each option's isEnabled into its toggle; a changed toggle fires
        // UpdateSelectedDebugOption, which writes the same value back.
        foreach (KeyValuePair<DebugOption, Toggle> debugToggle in allDebugOptions)
        {
            debugToggle.Value.isOn = debugToggle.Key.isEnabled;
        }

        // The knowledge menu buttons, the actor-properties lists, the restart buttons and the
        // slider are refreshed here too, so every panel matches the current game state.
        ToolsDebug.RefreshButtonsToKnowledge(debugActorKnowledge.allKnowledgeButtons, manager);
        // We refresh all the lists of the actor player properties, this will refresh actor objects properties and knowledges.
        debugActorProperties.GenerateAllKnowledgeLists();
        // We refresh the special button knowledge list.
        RefreshRestartButtonsToKnowledge();
        RefreshTimeScaleSlider();

    }

    void UpdateSelectedDebugOption(DebugOption selectedDebugOption, Toggle toggleButton)
    {
        // isEnabled always follows the toggle. Options marked isButton also invoke isButtonAction
        // with the new on/off state.
        selectedDebugOption.isEnabled = toggleButton.isOn;
        if (selectedDebugOption.isButton)
        {
            selectedDebugOption.isButtonAction(toggleButton.isOn);
        }
    }

    // LEVEL SELECT

    public void LoadSelectedLevel(int selectedLevel)
    {
        string selectedScene = "";
        // Only levels 0, 1 and 2 map to a scene name.
        switch (selectedLevel)
        {

            case (0):
                selectedScene = "Apartment_02";
                break;
            case (1):
                selectedScene = "Office";
                break;
            case (2):
                selectedScene = "Apartment_Alone";
                break;

        }
        // We close the debug and proceed to load the level.
        manager.guiDebug.ToggleInGameDebugCanvas();
        SceneManager.LoadScene(selectedScene);
    }

    void DoStoryBeat(GUI_Debug.StoryBeat selectedBeat)
    {
        // We reverse the debug screen enabled, so we don't have problems with the auto pausing.
        manager.guiDebug.ToggleInGameDebugCanvas();

        // A story beat still running is stopped, and its flag cleared, before the new one starts,
        // so two beats never run from this canvas at once.
        if (manager.guiDebug.storyBeatActive)
        {
            StopCoroutine(debugCoroutine);
            manager.guiDebug.storyBeatActive = false;
        }
        // The enumerator is kept in debugCoroutine, and this component runs it, so the next call
        // can stop it.
        debugCoroutine = manager.guiDebug.TriggerStoryBeat(selectedBeat);
        StartCoroutine(debugCoroutine);
    }

    void DoActorDebugOption(GUI_Debug.ActorDebugOption selectedBeat)
    {
        // Without a selected actor, nothing happens and the canvas stays open.
        if (currentlySelectedActor != null)
        {
            // We reverse the debug screen enabled, so we don't have problems with the auto pausing.
            manager.guiDebug.ToggleInGameDebugCanvas();
            manager.guiDebug.TriggerActorDebugOption(currentlySelectedActor, selectedBeat);
        }
    }

    public void SetSelectedActorButton(Button selectedButton, ActorContent actorContent)
    {
        // World entries cannot be selected. For other actors, every select button's normal color
        // is reset to black, the chosen one turns red, and the title and currentlySelectedActor
        // are updated.
        if (actorContent.actor != Manager.Actors.World)
        {
            foreach (Button scriptSelectButton in allAvailableActorsButtons)
            {
                ColorBlock cb = scriptSelectButton.GetComponent<Button>().colors;
                cb.normalColor = Color.black;
                scriptSelectButton.GetComponent<Button>().colors = cb;
            }
            ColorBlock cb2 = selectedButton.GetComponent<Button>().colors;
            cb2.normalColor = Color.red;
            selectedButton.GetComponent<Button>().colors = cb2;
            currentlySelectedActorText.text = "SELECTED ACTOR = " + actorContent.actor.ToString();
            currentlySelectedActor = actorContent.actorTransform;
        }
    }


}
