/*
 * Builds and manages a debug pop-up for one selected world object, filling it with controls that
 * read and change that object's state at runtime. CreateObjectPropertiesLabel places the panel at
 * the pointer, sets the header, wires the three window buttons and then calls
 * CreateObjectMenuOptions. That method clears the previous controls and chooses a control set from
 * the object's tag, its object class and its usable type. The Create* helpers instantiate prefabs
 * under buttonParent and record each instance in currentlyActiveObjects, which is the only list
 * the next rebuild destroys. RefreshCurrentLabel reruns the rebuild for the stored object, so it
 * depends on manager having been set by an earlier CreateObjectPropertiesLabel call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// One instance backs one pop-up panel; every control it creates acts directly on the object
/// captured when the menu was built.
/// </summary>
public class GUI_DebugObjects : MonoBehaviour {

	/// <summary>
	/// Found by tag in CreateObjectPropertiesLabel and read later, at click time, by most control
	/// callbacks.
	/// </summary>
	private Manager manager;

	/// <summary>
	/// The object the panel describes, kept so the refresh button can rebuild controls for the same
	/// target.
	/// </summary>
	public GameObject parentGameObject;

	public Text selectedObjectDisplayName;
	public Button closeWindow;
	public Button closeAllWindows;
	public Button refreshObjectProperties;

	/// <summary>
	/// Layout parent for every generated control; the prefabs below are instantiated into it in the
	/// order the rebuild creates them.
	/// </summary>
	public Transform buttonParent;
	public GameObject buttonPrefab;
	public GameObject togglePrefab;
	public GameObject dropdownPrefab;
	public GameObject labelPrefab;
	public GameObject inputFieldIntPrefab;
	public GameObject inputFieldTextPrefab;

	/// <summary>
	/// Every generated root object since the last rebuild, so the next rebuild can remove all of
	/// them.
	/// </summary>
	private List<GameObject> currentlyActiveObjects = new List<GameObject>();

	/// <summary>
	/// Only the control list is rebuilt; the header text set in CreateObjectPropertiesLabel stays
	/// as it was.
	/// </summary>
	public void RefreshCurrentLabel () {
		CreateObjectMenuOptions(parentGameObject);
	}

	/// <summary>
	/// Centres the panel horizontally on the pointer and moves it down by the screen height, then
	/// up 55 units.
	/// </summary>
	public void CenterLabelOnMouse () {
		// Example: pointer (400, 300), panel width 200 and screen height 1080 give (400 - 100, 300
		// - 1080 + 55) = (300, -725).
		Vector2 moveTo = new Vector2(Input_Manager.inputPlayerAction.aspectRatioPosition.x - this.GetComponent<RectTransform>().rect.width / 2, Input_Manager.inputPlayerAction.aspectRatioPosition.y - Screen.height + 55);
		this.GetComponent<RectTransform>().anchoredPosition = moveTo;
	}

	public void CreateObjectPropertiesLabel (GameObject selectedWorldObject) {

		// Must be set before any callback runs, because the callbacks below and those built in
		// CreateObjectMenuOptions read manager only when they fire.
		manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();

		CenterLabelOnMouse();
		// Stored before the rebuild so the refresh button targets this object.
		parentGameObject = selectedWorldObject;

		// For an object named Mug with tag Object, class PickUp and usable type Mug, the header
		// reads "Mug [Object]", then "PickUp: Mug" on a second line.
		selectedObjectDisplayName.text = selectedWorldObject.name + " [" + selectedWorldObject.tag + "]";

		if (selectedWorldObject.tag == "Object") {
			Obj_Properties_Class objectProperties = selectedWorldObject.GetComponent<Obj_Properties_Class>();
			// Objects without their own Obj_Properties_Class are expected to carry an
			// Obj_Properties_Pointer; if neither component exists, the property access that
			// follows throws.
			if (objectProperties == null) {
				objectProperties = selectedWorldObject.GetComponent<Obj_Properties_Pointer>().parentObjectProperties;
			}
			selectedObjectDisplayName.text = selectedObjectDisplayName.text + "\n" + objectProperties.objectClass.ToString() + ": " + objectProperties.usableType.ToString();
		}

		// The delegate captures selectedWorldObject, so GUI_Debug gets both this panel and the
		// world object it belongs to; the canvas type is reset after the panel is removed.
		closeWindow.onClick.AddListener(delegate {
			manager.guiDebug.DeleteObjectPropertiesLabel(this.transform.gameObject, selectedWorldObject.transform);
			Inventory_Manager.currentCanvasType = PointerEventsController.CanvasType.None;
		});

		// Closes every property panel through GUI_Debug, not just this one, and resets the canvas
		// type the same way.
		closeAllWindows.onClick.AddListener(delegate {
			manager.guiDebug.DeleteAllObjectPropertiesLabels();
			Inventory_Manager.currentCanvasType = PointerEventsController.CanvasType.None;
		});

		refreshObjectProperties.onClick.AddListener(delegate {
			RefreshCurrentLabel ();
		});

		// Called after the header and window buttons are set, so the generated controls are the
		// only part that depends on the selected object.
		CreateObjectMenuOptions(selectedWorldObject);

		// Forces a layout pass so the panel's size reflects the new controls in the same frame.
		Canvas.ForceUpdateCanvases();
	}

	private void CreateObjectMenuOptions (GameObject selectedObject) {

		// Destroy only takes effect at the end of the frame, so each old control is deactivated
		// first to hide it and drop it from layout at once.
		for (int i = currentlyActiveObjects.Count - 1; i >= 0; i--) {
			GameObject createdObject = currentlyActiveObjects[i];
			createdObject.SetActive(false);
			GameObject.Destroy(createdObject);
		}
		// Emptied only after all old controls are handled, leaving the list ready for the controls
		// created next.
		currentlyActiveObjects.Clear();

		// A null object leaves an empty menu, because the clearing above has already run.
		if (selectedObject != null) {
			// Only the tags Object and Character get controls; any other tag ends with an empty
			// menu.
			if (selectedObject.tag == "Object") {
				Obj_Properties_Class objectProperties = selectedObject.GetComponent<Obj_Properties_Class>();
				if (objectProperties == null) {
					objectProperties = selectedObject.GetComponent<Obj_Properties_Pointer>().parentObjectProperties;
				}

				// The class chain runs first; the painting check after it applies to any class.
				if (objectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp) {
					// Moves the object straight into the player actor's inventory.
					CreateButton("PICK UP").onClick.AddListener(delegate { ToolsActors.PlaceInActorInventoryImmediately(selectedObject.transform, manager.actorPlayer); });

					// Toggles write back to the property field directly; isOn was set in
					// CreateToggle before this listener existed, so building the menu fires no
					// callback.
					CreateToggle("canZoomInObject", objectProperties.pickUpProperties.canZoomInObject).onValueChanged.AddListener((state) => { objectProperties.pickUpProperties.canZoomInObject = state; });

					if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Mug) {
						// Sets the flag, then calls UpdateMugPillsState so the object reflects the
						// new value.
						CreateToggle("hasSleepingPills", objectProperties.mugVariables.hasSleepingPills).onValueChanged.AddListener((value) => {
							objectProperties.mugVariables.hasSleepingPills = value;
							objectProperties.UpdateMugPillsState(value);
						});

						// Options are filled from the enum in declaration order, so the option
						// index is used as the enum value; this holds only if the enum's values
						// run 0, 1, 2 and so on.
						Dropdown mugStateDropdown = CreateDropDown("currentState");
						mugStateDropdown.options.Clear();
						foreach (Obj_Properties_Class.mugVariablesClass.mugStates eValue in Enum.GetValues(typeof(Obj_Properties_Class.mugVariablesClass.mugStates))) {
							mugStateDropdown.options.Add(new Dropdown.OptionData() { text = eValue.ToString() });
						}
						// Set before the listener is added, so showing the current state does not
						// call UpdateMugContentState.
						mugStateDropdown.value = (int)objectProperties.mugVariables.currentState;
						// Writes the chosen state first, then passes that stored state to
						// UpdateMugContentState.
						mugStateDropdown.onValueChanged.AddListener((value) => {
							objectProperties.mugVariables.currentState = (Obj_Properties_Class.mugVariablesClass.mugStates)value;
							objectProperties.UpdateMugContentState (objectProperties.mugVariables.currentState);
						});
					} else if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Plate) {
						// Same index-to-enum mapping and order as the mug dropdown, here driving
						// UpdatePlateState.
						Dropdown plateStateDropdown = CreateDropDown("currentState");
						plateStateDropdown.options.Clear();
						foreach (Obj_Properties_Class.plateClass.plateStates eValue in Enum.GetValues(typeof(Obj_Properties_Class.plateClass.plateStates))) {
							plateStateDropdown.options.Add(new Dropdown.OptionData() { text = eValue.ToString() });
						}
						plateStateDropdown.value = (int)objectProperties.plateVariables.currentState;
						plateStateDropdown.onValueChanged.AddListener((value) => {
							objectProperties.plateVariables.currentState = (Obj_Properties_Class.plateClass.plateStates)value;
							objectProperties.UpdatePlateState (objectProperties.plateVariables.currentState);
						});
					} else if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Book) {
						// Each button triggers one book animation directly, with no check of the
						// book's current state.
						CreateButton("OPEN").onClick.AddListener(delegate { objectProperties.TriggerBookAnim(Obj_Properties_Class.BookAnimation.Open); });
						CreateButton("CLOSE").onClick.AddListener(delegate { objectProperties.TriggerBookAnim(Obj_Properties_Class.BookAnimation.Close); });
						CreateButton("PAGE").onClick.AddListener(delegate { objectProperties.TriggerBookAnim(Obj_Properties_Class.BookAnimation.PageTurn); });
					} else if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Present) {
						// SetPresentState(false) is shown as the baby clothes version and true as
						// the present.
						CreateButton("SET BabyClothes").onClick.AddListener(delegate { objectProperties.SetPresentState(false); });
						CreateButton("SET Present").onClick.AddListener(delegate { objectProperties.SetPresentState(true); });
					} else if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Knife) {
						// Flips the current blood flag, so each press reverses the state shown.
						CreateButton("SET Blood").onClick.AddListener(delegate { objectProperties.knifeVariables.SetBloodState(!objectProperties.knifeVariables.hasBlood); });
					} else if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Handcuffs) {
						CreateButton("State(TRUE)").onClick.AddListener(delegate { objectProperties.handcuffVariables.SetHandcuffState(true); });
						CreateButton("State(FALSE)").onClick.AddListener(delegate { objectProperties.handcuffVariables.SetHandcuffState(false); });
						CreateButton("Destoryed").onClick.AddListener(delegate { objectProperties.RemoveObjectFromWorld(); });

						// These labels are snapshots taken during the rebuild; the refresh button
						// must be pressed to see values that changed afterwards.
						CreateLabel("boneLeftWrist parent: " + objectProperties.handcuffVariables.boneLeftWrist.parent.ToString());
						CreateLabel("boneRightWrist parent: " + objectProperties.handcuffVariables.boneRightWrist.parent.ToString());
						CreateLabel("handcuffDefault: " + objectProperties.handcuffVariables.handcuffDefault.activeSelf.ToString());
						CreateLabel("colliderInventory: " + objectProperties.handcuffVariables.colliderInventory.enabled.ToString());
						CreateLabel("handcuffSkinned: " + objectProperties.handcuffVariables.handcuffSkinned.activeSelf.ToString());
						CreateLabel("colliderHands: " + objectProperties.handcuffVariables.colliderHands.enabled.ToString());
					}
				} else if (objectProperties.objectClass == Obj_Properties_Class.objectClassList.Door) {
					// Results go only to the console log, in upper case, for example "Actor in
					// Move Area: TRUE".
					CreateButton("Actor in Safe Area?").onClick.AddListener(delegate { Debug.Log("Actor in Safe Area: " + objectProperties.doorProperties.IsPosInsideDoorSafeArea(manager.actorPlayer.position).ToString().ToUpper()); });
					CreateButton("Actor in Move Area?").onClick.AddListener(delegate { Debug.Log("Actor in Move Area: " + objectProperties.doorProperties.IsActorInsideDoorMoveArea(manager.actorPlayer).ToString().ToUpper()); });
					// The Normal variants pass an elevator animation explicitly; the Fast variants
					// call the overload without one.
					CreateButton("OPEN (Normal)").onClick.AddListener(delegate { objectProperties.doorProperties.SetDoorState(PlayerActionParameter.Open, Obj_Properties_Class.DoorAnimation.ElevatorOpen, manager.sfxInteractions); });
					CreateButton("CLOSE (Normal)").onClick.AddListener(delegate { objectProperties.doorProperties.SetDoorState(PlayerActionParameter.Close, Obj_Properties_Class.DoorAnimation.ElevatorClose, manager.sfxInteractions); });
					CreateButton("OPEN (Fast)").onClick.AddListener(delegate { objectProperties.doorProperties.SetDoorState(PlayerActionParameter.Open, manager.sfxInteractions); });
					CreateButton("CLOSE (Fast)").onClick.AddListener(delegate { objectProperties.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions); });

					// Buttons in this block are only added for doors that are not automatic.
					if (objectProperties.doorProperties.isAutomatic == false) {
						CreateButton("OPEN (Fast)").onClick.AddListener(delegate { objectProperties.doorProperties.SetDoorState(PlayerActionParameter.Open, manager.sfxInteractions); });
						CreateButton("CLOSE (Fast)").onClick.AddListener(delegate { objectProperties.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions); });

						// Lock controls are only offered when the door has a lock object.
						if (objectProperties.doorProperties.doorLockObject != null) {
							// These act through the door with the Default trigger mode.
							CreateButton("UNLOCK").onClick.AddListener(delegate { objectProperties.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions); });
							CreateButton("LOCK").onClick.AddListener(delegate { objectProperties.doorProperties.LockDoor(Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions); });

								// These act on the lock object itself with the Remote trigger
								// mode; true unlocks and false locks, as the labels show.
								CreateButton("UNLOCK (Lock)").onClick.AddListener(delegate { objectProperties.doorProperties.doorLockObject.boltLockProperties.SetBoltLock(true, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions); });
								CreateButton("LOCK (Lock)").onClick.AddListener(delegate { objectProperties.doorProperties.doorLockObject.boltLockProperties.SetBoltLock(false, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions); });

							CreateButton("BREAK (Lock)").onClick.AddListener(delegate { objectProperties.doorProperties.doorLockObject.boltLockProperties.BreakBoltLock(); });
						}

						// Queues the action on the player's actor content with this door as
						// target, so it goes through the normal action system.
						CreateButton("Player UseKey").onClick.AddListener(delegate { ToolsActions.AddAction(manager.actorPlayerProperties.currentActorContent, ActionID.UseKeyLockAction, objectProperties.transform); });
						CreateButton("Player BREAK Door").onClick.AddListener(delegate { ToolsActions.AddAction(manager.actorPlayerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Break, objectProperties.transform); });
					}
				} else if (objectProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock) {
					// Breaks the bolt lock directly, without queuing a player action.
					CreateButton("BREAK BoltLock").onClick.AddListener(delegate { objectProperties.boltLockProperties.BreakBoltLock(); });
				} else if (objectProperties.objectClass == Obj_Properties_Class.objectClassList.Static) {
					if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Flower) {
						// The label shows the value from when the menu was built and is rewritten
						// from the stored value after each edit.
						InputField newInputFieldLoops = CreateInputFieldInt("Loops without water [" + objectProperties.flowerVariables.loopsWithoutWater + "]:");
						newInputFieldLoops.text = objectProperties.flowerVariables.loopsWithoutWater.ToString();
						// Invalid text such as "abc" empties the field and leaves
						// loopsWithoutWater unchanged, so the rewritten label still shows the old
						// number.
						newInputFieldLoops.onEndEdit.AddListener(delegate {
							int tempValue = 0;
							if (int.TryParse(newInputFieldLoops.text, out tempValue) == true) {
								objectProperties.flowerVariables.loopsWithoutWater = tempValue;
							} else {
								newInputFieldLoops.text = "";
							}
							// The label is a sibling of the nested InputField under the prefab
							// root created by CreateInputFieldInt, so it is reached through the
							// field's parent.
							newInputFieldLoops.transform.parent.Find("Label").GetComponent<Text>().text = "Loops without water [" + objectProperties.flowerVariables.loopsWithoutWater + "]:";
						});

						InputField newInputFieldWater = CreateInputFieldInt("Water Level [" + objectProperties.flowerVariables.waterLevel + "]:");
						newInputFieldWater.text = objectProperties.flowerVariables.waterLevel.ToString();
						// Same parse, write or clear pattern as the loops field, applied to
						// waterLevel.
						newInputFieldWater.onEndEdit.AddListener(delegate {
							int tempValue = 0;
							if (int.TryParse(newInputFieldWater.text, out tempValue) == true) {
								objectProperties.flowerVariables.waterLevel = tempValue;
							} else {
								newInputFieldWater.text = "";
							}
							newInputFieldWater.transform.parent.Find("Label").GetComponent<Text>().text = "Water Level [" + objectProperties.flowerVariables.waterLevel + "]:";
						});

						InputField newInputFieldEndTotal = CreateInputFieldInt("Flower Totals");
						// Starts from the count of completed endings in the player story.
						newInputFieldEndTotal.text = ToolsKnowledge.GetTotalCompletedEndings(manager.storyPlayer).ToString();
						newInputFieldEndTotal.onEndEdit.AddListener(delegate {
							int tempValue = 0;
							// A parsed, non-negative value above 3 is lowered to 3, so typing 7
							// passes 3 to UpdateMeshes; text that fails the check empties the
							// field.
							if (int.TryParse(newInputFieldEndTotal.text, out tempValue) == true && tempValue >= 0) {
								if (tempValue > 3) {
									tempValue = 3;
								}
							} else {
								newInputFieldEndTotal.text = "";
							}

							objectProperties.flowerVariables.UpdateMeshes(tempValue);
						});

						// Dropdown index maps straight to the PlantState enum, as with the other
						// enum dropdowns.
						Dropdown plantStateDropdown = CreateDropDown("PLANT State");
						plantStateDropdown.options.Clear();
						foreach (Obj_Properties_Class.PlantState eValue in Enum.GetValues(typeof(Obj_Properties_Class.PlantState))) {
							plantStateDropdown.options.Add(new Dropdown.OptionData() { text = eValue.ToString() });
						}
						plantStateDropdown.value = (int)objectProperties.flowerVariables.plantState;
						plantStateDropdown.onValueChanged.AddListener((value) => {
							objectProperties.flowerVariables.plantState = (Obj_Properties_Class.PlantState)value;
							int tempValue = 0;
							// An empty totals field falls back to the completed endings count;
							// otherwise its text is parsed as is, so "2" gives UpdateMeshes(2).
							if (string.IsNullOrEmpty(newInputFieldEndTotal.text) == true) {
								tempValue = ToolsKnowledge.GetTotalCompletedEndings(manager.storyPlayer);
							} else {
								int.TryParse(newInputFieldEndTotal.text, out tempValue);
							}
							objectProperties.flowerVariables.UpdateMeshes(tempValue);
						});

						Dropdown flowerStateDropdown = CreateDropDown("FLOWER State");
						flowerStateDropdown.options.Clear();
						foreach (Obj_Properties_Class.FlowerState eValue in Enum.GetValues(typeof(Obj_Properties_Class.FlowerState))) {
							flowerStateDropdown.options.Add(new Dropdown.OptionData() { text = eValue.ToString() });
						}
						flowerStateDropdown.value = (int)objectProperties.flowerVariables.flowerState;
						// Same recount as the plant dropdown, so a mesh update always uses the
						// current totals field.
						flowerStateDropdown.onValueChanged.AddListener((value) => {
							objectProperties.flowerVariables.flowerState = (Obj_Properties_Class.FlowerState)value;
							int tempValue = 0;
							if (string.IsNullOrEmpty(newInputFieldEndTotal.text) == true) {
								tempValue = ToolsKnowledge.GetTotalCompletedEndings(manager.storyPlayer);
							} else {
								int.TryParse(newInputFieldEndTotal.text, out tempValue);
							}
							objectProperties.flowerVariables.UpdateMeshes(tempValue);
						});

						// Calls BreakPlantPot directly on the flower variables.
						CreateButton("Break Vase").onClick.AddListener(delegate {
							objectProperties.flowerVariables.BreakPlantPot();
						});
					} else if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Switch) {
						// Both buttons use the Remote trigger mode and pass the manager's
						// interaction sound source.
						CreateButton("OFF").onClick.AddListener(delegate { objectProperties.UpdateSwitchState(false, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions); });
						CreateButton("ON").onClick.AddListener(delegate { objectProperties.UpdateSwitchState(true, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions); });
					} else if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Audio) {
						// Reverses the current playing state, applies it, then writes the same
						// value to the story world's radio flag so the two stay in step.
						CreateButton("SWITCH").onClick.AddListener(delegate {
							bool tempState = !objectProperties.audioProperties.isPlaying;
							objectProperties.audioProperties.SetAudioState(tempState);
							manager.storyWorld.radioIsPlaying.state = tempState;
						});
					}
				} else if (objectProperties.objectClass == Obj_Properties_Class.objectClassList.Container) {
					// Container controls are only added for the ventilation grid object ID.
					if (objectProperties.baseDescription.objectID == ObjectID.VentilationGrid) {
						CreateButton("UNLOCK").onClick.AddListener(delegate { objectProperties.containerProperties.OpenVentilationGrid(objectProperties.baseDescription); });
					}
				}

				// Needs the first painting slot set; each version button is then added only for a
				// slot that holds a painting.
				if (objectProperties.usableType == Obj_Properties_Class.usableTypeList.Painting && objectProperties.paintingVariables.painting01 != null) {
					if (objectProperties.paintingVariables.painting01 != null) {
						CreateButton("Version 1").onClick.AddListener(delegate { objectProperties.paintingVariables.SetPaintingState(1); });
					}
					if (objectProperties.paintingVariables.painting02 != null) {
						CreateButton("Version 2").onClick.AddListener(delegate { objectProperties.paintingVariables.SetPaintingState(2); });
					}
					if (objectProperties.paintingVariables.painting03 != null) {
						CreateButton("Version 3").onClick.AddListener(delegate { objectProperties.paintingVariables.SetPaintingState(3); });
					}
					if (objectProperties.paintingVariables.painting04 != null) {
						CreateButton("Version 4").onClick.AddListener(delegate { objectProperties.paintingVariables.SetPaintingState(4); });
					}
				}
			} else if (selectedObject.tag == "Character") {
				// Both components are read from the selected character; controls below act on that
				// actor, not on the player unless the player was chosen.
				Player_Properties selectedActorProperties = selectedObject.GetComponent<Player_Properties>();
				Player_Interactions selectedActorInteractions = selectedObject.GetComponent<Player_Interactions>();

				// These options go through GUI_Debug, which takes the actor's transform and an
				// option value.
				CreateButton("Clear Action Queue").onClick.AddListener(delegate { manager.guiDebug.TriggerActorDebugOption(selectedObject.transform, GUI_Debug.ActorDebugOption.ClearActionQueue); });

				CreateButton("Cancel Active Action").onClick.AddListener(delegate { manager.guiDebug.TriggerActorDebugOption(selectedObject.transform, GUI_Debug.ActorDebugOption.CancelActivePlayerAction); });


				CreateButton("is Shot").onClick.AddListener(delegate { manager.guiDebug.TriggerActorDebugOption(selectedObject.transform, GUI_Debug.ActorDebugOption.IsShotAction); });
				CreateButton("is Handcuffed").onClick.AddListener(delegate { manager.guiDebug.ActorHandcuffedByCop(selectedObject.transform); });

				CreateButton("Trigger Ragdoll").onClick.AddListener(delegate { selectedActorProperties.ragdoll.TriggerRagdollAction(); });

				// Picks a fixed test line by actor: the Wife gets reactAaronCloset03, the Cop gets
				// giveCopNewspaper_knowsNothing and any other actor gets the default; it cancels
				// the current active action.
				CreateButton("Say Line").onClick.AddListener(delegate {
					ActorLineID lineDebug = ActorLineID.giveWifeNewspaper_unconscious;
					if (selectedActorProperties.actor == Manager.Actors.Wife) {
						lineDebug = ActorLineID.reactAaronCloset03;
					} else if (selectedActorProperties.actor == Manager.Actors.Cop) {
						lineDebug = ActorLineID.giveCopNewspaper_knowsNothing;
					}
					ToolsActions.AddAction(selectedActorProperties.currentActorContent, ActionID.SayLineAction, lineDebug, ActionAddType.CancelCurrentActive);
				});

				CreateLabel("BLOOD:");
				CreateButton("Default").onClick.AddListener(delegate { selectedActorProperties.CreateBloodEmitter(Bone_Properties.BoneType.Torso, BloodEmitterType.Default, false); });
				CreateButton("Pooling").onClick.AddListener(delegate { selectedActorProperties.CreateBloodEmitter(Bone_Properties.BoneType.Torso, BloodEmitterType.Pool, false); });
				CreateButton("Spurt").onClick.AddListener(delegate { selectedActorProperties.CreateBloodEmitter(Bone_Properties.BoneType.Torso, BloodEmitterType.Spurt, false); });
				CreateButton("Punch").onClick.AddListener(delegate { selectedActorProperties.CreateBloodEmitter(Bone_Properties.BoneType.Head, BloodEmitterType.Punch, false); });

				CreateLabel("Force Talk State:");
				// Option index maps straight to TalkState; the value is written to
				// forcedDebugTalkState with no further call.
				Dropdown actorTalkDropdown = CreateDropDown("TalkState");
				actorTalkDropdown.options.Clear();
				foreach (TalkState eValue in Enum.GetValues(typeof(TalkState))) {
					actorTalkDropdown.options.Add(new Dropdown.OptionData() { text = eValue.ToString() });
				}
				actorTalkDropdown.value = (int)selectedActorProperties.forcedDebugTalkState;
				actorTalkDropdown.onValueChanged.AddListener((value) => {
					selectedActorProperties.forcedDebugTalkState = (TalkState)value;
				});

				// Unlike Say Line, this queues behind the active action.
				CreateButton("ConfessWatchLocation").onClick.AddListener(delegate {
					DialogLine lineDebug = manager.storyCop.ConfessWatchLocationDialogLine(selectedActorProperties.actor);
					ToolsActions.AddAction(selectedActorProperties.currentActorContent, ActionID.SayLineAction, lineDebug, ActionAddType.QueueCurrentActive);
				});

				// Finds the IdleStory story in the actor's story list, resets the task named by
				// its master step, then triggers that story through the task manager.
				CreateButton("Idle STORY").onClick.AddListener(delegate {
					string idleStory = "IdleStory";
					ToolsTasks.GetTaskFromString(ToolsTasks.GetStoryFromString(idleStory, selectedActorProperties.currentActorContent.storyList).masterStoryStep.contentName, selectedActorProperties.currentActorContent.taskList).ResetTask();
					manager.taskManager.UpdateStory(selectedActorProperties.currentActorContent, idleStory, UpdateStoryType.StoryTrigger);
				});

				// Initial state comes from the actor's isInvisible flag; changes go through
				// SetActorIsInvisible, not a direct field write.
				CreateToggle("isInvisible", selectedActorProperties.isInvisible.state).onValueChanged.AddListener((state) => { selectedActorProperties.SetActorIsInvisible(state); });
			}
		}
	}

	/// <summary>
	/// Parents with worldPositionStays false so the prefab's local layout values are kept under
	/// buttonParent; the caption is set on the prefab's "Text" child.
	/// </summary>
	private Button CreateButton (string buttonName) {
		GameObject createdButton = Instantiate(buttonPrefab);
		createdButton.transform.SetParent(buttonParent, false);
		createdButton.name = buttonName;
		createdButton.transform.Find("Text").GetComponent<Text>().text = buttonName;
		// Registered so the next rebuild destroys it.
		currentlyActiveObjects.Add(createdButton);
		return createdButton.GetComponent<Button>();
	}

	private GameObject CreateLabel (string labelName) {
		GameObject createdLabel = Instantiate(labelPrefab);
		createdLabel.transform.SetParent(buttonParent, false);
		createdLabel.name = labelName;
		// Unlike the other helpers, the text is set on the label prefab's root.
		createdLabel.GetComponent<Text>().text = labelName;
		currentlyActiveObjects.Add(createdLabel);
		return createdLabel;
	}

	private Toggle CreateToggle (string toggleName, bool initialState) {
		GameObject createdToggle = Instantiate(togglePrefab);
		createdToggle.transform.SetParent(buttonParent, false);
		createdToggle.name = toggleName;
		createdToggle.transform.Find("Label").GetComponent<Text>().text = toggleName;
		currentlyActiveObjects.Add(createdToggle);
		// Set before the Toggle is returned, so the caller's listener is not fired by the initial
		// state.
		createdToggle.GetComponent<Toggle>().isOn = initialState;
		return createdToggle.GetComponent<Toggle>();
	}

	private Dropdown CreateDropDown (string dropDownName) {
		GameObject createdDropDown = Instantiate(dropdownPrefab);
		createdDropDown.transform.SetParent(buttonParent, false);
		createdDropDown.name = dropDownName;
		createdDropDown.transform.Find("Label").GetComponent<Text>().text = dropDownName;
		currentlyActiveObjects.Add(createdDropDown);
		return createdDropDown.GetComponent<Dropdown>();
	}

	private InputField CreateInputFieldInt (string inputFieldName) {
		GameObject createdInputField = Instantiate(inputFieldIntPrefab);
		createdInputField.transform.SetParent(buttonParent, false);
		createdInputField.name = inputFieldName;
		// Returns the nested InputField child, while the root that holds the field and its label
		// is what gets tracked for destruction.
		InputField tempInputField = createdInputField.transform.Find("InputField").GetComponent<InputField>();
		createdInputField.transform.Find("Label").GetComponent<Text>().text = inputFieldName;
		// The placeholder is emptied, so an empty field shows no hint text.
		tempInputField.placeholder.GetComponent<Text>().text = "";
		currentlyActiveObjects.Add(createdInputField);
		return tempInputField;
	}
}
