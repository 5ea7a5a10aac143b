/*
 * Builds and refreshes a debug panel of buttons for actor knowledge and actor properties. Each
 * create method instantiates a prefab row with a "KnowledgeName" button and a "Total" input field,
 * wires clicks to a toggle and edits to a total parser, registers the row in a shared
 * KnowledgeButton list, and draws it once. The toggle and parse handlers change the data and
 * redraw their row. RefreshButtonsToKnowledge redraws every registered row, and
 * SetKnowledgeDisplayFilter hides or shows knowledge rows for one actor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class KnowledgeButton
{
    public string buttonName;
    public GameObject knowledgeButton;

    public ActorKnowledge selectedKnowledge;
    public ActorProperty selectedActorProperty;
    public bool isActorProperty;

    public KnowledgeButton(GameObject parentButton, ActorKnowledge targetKnowledge, List<KnowledgeButton> parentList)
    {
        isActorProperty = false;

        buttonName = targetKnowledge.name;
        knowledgeButton = parentButton;
        selectedKnowledge = targetKnowledge;
        // The constructor adds itself to the caller's list, so a bare `new KnowledgeButton(...)`
        // is enough to register a row.
        parentList.Add(this);
    }

    public KnowledgeButton(GameObject parentButton, ActorProperty targetActorProperty, List<KnowledgeButton> parentList)
    {
        isActorProperty = true;

        buttonName = targetActorProperty.name;
        knowledgeButton = parentButton;
        selectedActorProperty = targetActorProperty;
        parentList.Add(this);
    }
}

[Serializable]
public class ActorKnowledgeContainer
{
    public Toggle toggleButton;
    public ActorContent actorContent;
    public Transform contentParentTransform;
}

public class ToolsDebug
{
    /// <summary>
    /// The prefab must have children named "KnowledgeName", holding both a Button and a Text, and
    /// "Total", holding an InputField, or the lookups below fail.
    /// </summary>
    public static void CreateKnowledgeButton(ActorKnowledge selectedKnowledge, Transform knowledgeParentTransform, List<KnowledgeButton> allKnowledgeButtons, GameObject knowledgeButtonPrefab, Manager manager)
    {
        GameObject newKnowledgeButton = MonoBehaviour.Instantiate(knowledgeButtonPrefab);
        newKnowledgeButton.name = selectedKnowledge.name;
        // Passing false keeps the prefab's local layout instead of its world position under the UI
        // parent.
        newKnowledgeButton.transform.SetParent(knowledgeParentTransform, false);

        Button newKnowledgeButtonKnowledgeButton = newKnowledgeButton.transform.Find("KnowledgeName").GetComponent<Button>();
        InputField mainInputField = newKnowledgeButton.transform.Find("Total").GetComponent<InputField>();

        newKnowledgeButtonKnowledgeButton.GetComponent<Text>().text = selectedKnowledge.name;
        // Runtime listeners are cleared first so the row responds only to the handler added next.
        newKnowledgeButtonKnowledgeButton.onClick.RemoveAllListeners();
        // The delegate captures this row, its knowledge and the manager, so every click acts on
        // the same entry.
        newKnowledgeButtonKnowledgeButton.onClick.AddListener(delegate { ToggleKnowledge(newKnowledgeButton, selectedKnowledge, manager); });

        mainInputField.text = selectedKnowledge.total.ToString();
        mainInputField.onEndEdit.RemoveAllListeners();
        mainInputField.onEndEdit.AddListener(delegate { UpdateKnowledgeTotal(mainInputField, selectedKnowledge); });

        new KnowledgeButton(newKnowledgeButton, selectedKnowledge, allKnowledgeButtons);
        // Overwrites the plain name and total set above with the state-dependent colours and text.
        UpdateKnowledgeButtonDisplay(newKnowledgeButton, selectedKnowledge, manager);
    }

    /// <summary>
    /// Only None and Trophy knowledge reacts to clicks; any other type just gets redrawn. Turning
    /// on goes through manager.knowledgeInteractions.GetKnowledge, while turning off is done here:
    /// None also resets total to 0, Trophy keeps its total.
    /// </summary>
    public static void ToggleKnowledge(GameObject selectedButton, ActorKnowledge selectedKnowledge, Manager manager)
    {
        if (selectedKnowledge.restartKnowledgeType == KnowledgeType.None)
        {
            if (selectedKnowledge.state == false)
            {
                manager.knowledgeInteractions.GetKnowledge(selectedKnowledge);
            }
            else
            {
                selectedKnowledge.state = false;
                selectedKnowledge.total = 0;
            }
        }
        else if (selectedKnowledge.restartKnowledgeType == KnowledgeType.Trophy)
        {
            if (selectedKnowledge.state == false)
            {
                manager.knowledgeInteractions.GetKnowledge(selectedKnowledge);
            }
            else
            {
                selectedKnowledge.state = false;
            }
        }

        UpdateKnowledgeButtonDisplay(selectedButton, selectedKnowledge, manager);
    }

    public static void UpdateKnowledgeButtonDisplay(GameObject selectedButtonGameObject, ActorKnowledge selectedKnowledge, Manager manager)
    {
        Button buttonButton = selectedButtonGameObject.transform.Find("KnowledgeName").GetComponent<Button>();
        InputField mainInputField = selectedButtonGameObject.transform.Find("Total").GetComponent<InputField>();

        // Types other than None and Trophy are shown by text colour, yellow for the story player's
        // current restart day and white otherwise, with ": " appended to the name.
        if (selectedKnowledge.restartKnowledgeType != KnowledgeType.None && selectedKnowledge.restartKnowledgeType != KnowledgeType.Trophy)
        {
            if (selectedKnowledge != manager.storyPlayer.restartDay)
            {
                buttonButton.GetComponent<Text>().color = Color.white;
            }
            else
            {
                buttonButton.GetComponent<Text>().color = Color.yellow;
            }
            
            buttonButton.GetComponent<Text>().text = selectedKnowledge.name + ": ";
        }
        else
        {
            // For None and Trophy, resetState takes priority: cyan if set, otherwise grey when off
            // and white when on.
            ColorBlock colors = buttonButton.colors;
            colors.normalColor = Color.white;

            if(selectedKnowledge.resetState == true)
            {
                colors.normalColor = Color.cyan;
            }
            else if (selectedKnowledge.state == false)
            {
                colors.normalColor = Color.grey;
            }

            buttonButton.colors = colors;
            buttonButton.GetComponent<Text>().text = selectedKnowledge.name;
        }

        mainInputField.text = selectedKnowledge.total.ToString();
    }

    public static void UpdateKnowledgeTotal(InputField selectedInputField, ActorKnowledge selectedKnowledge)
    {
        // int.Parse throws on text that is not a whole number, leaving the total unchanged; valid
        // input is written back in normal form, so "007" becomes "7".
        selectedKnowledge.total = int.Parse(selectedInputField.text);
        selectedInputField.text = selectedKnowledge.total.ToString();
        Debug.Log(selectedKnowledge.name + ":" + selectedKnowledge.total);
    }

    public static void CreateActorPropertyButton(ActorProperty selectedActorProperty, Transform knowledgeParentTransform, List<KnowledgeButton> allActorPropertyButtons, GameObject knowledgeButtonPrefab, Manager manager)
    {
        GameObject newActorPropertyButton = MonoBehaviour.Instantiate(knowledgeButtonPrefab);
        newActorPropertyButton.name = selectedActorProperty.name;
        newActorPropertyButton.transform.SetParent(knowledgeParentTransform, false);

        Button newActorPropertyGameObjectButton = newActorPropertyButton.transform.Find("KnowledgeName").GetComponent<Button>();
        InputField mainInputField = newActorPropertyButton.transform.Find("Total").GetComponent<InputField>();

        newActorPropertyGameObjectButton.GetComponent<Text>().text = selectedActorProperty.name;
        newActorPropertyGameObjectButton.onClick.RemoveAllListeners();
        // Unlike knowledge rows, property rows toggle without the manager, so the delegate
        // captures only the row and its property.
        newActorPropertyGameObjectButton.onClick.AddListener(delegate { ToggleActorProperty(newActorPropertyButton, selectedActorProperty); });

        mainInputField.text = selectedActorProperty.total.ToString();
        mainInputField.onEndEdit.RemoveAllListeners();
        mainInputField.onEndEdit.AddListener(delegate { UpdateActorPropertyTotal(mainInputField, selectedActorProperty); });

        new KnowledgeButton(newActorPropertyButton, selectedActorProperty, allActorPropertyButtons);
        UpdateActorPropertyButtonDisplay(newActorPropertyButton, selectedActorProperty);
    }

    /// <summary>
    /// Turning on loads defaultTotal and turning off zeroes the total; with defaultTotal 3 the
    /// total goes 0 to 3 and then back to 0.
    /// </summary>
    public static void ToggleActorProperty(GameObject selectedButton, ActorProperty selectedActorProperty)
    {
        selectedActorProperty.state = !selectedActorProperty.state;

        if (selectedActorProperty.state == true)
        {
            selectedActorProperty.total = selectedActorProperty.defaultTotal;
        }
        else
        {
            selectedActorProperty.total = 0;
        }

        UpdateActorPropertyButtonDisplay(selectedButton, selectedActorProperty);
    }

    public static void UpdateActorPropertyTotal(InputField selectedInputField, ActorProperty selectedActorProperty)
    {
        // Same parsing rule as UpdateKnowledgeTotal: bad text throws before the total is assigned.
        selectedActorProperty.total = int.Parse(selectedInputField.text);
        selectedInputField.text = selectedActorProperty.total.ToString();
        Debug.Log(selectedActorProperty.name + ":" + selectedActorProperty.total);
    }

    public static void UpdateActorPropertyButtonDisplay(GameObject selectedButtonGameObject, ActorProperty selectedActorProperty)
    {
        Button buttonButton = selectedButtonGameObject.transform.Find("KnowledgeName").GetComponent<Button>();
        InputField mainInputField = selectedButtonGameObject.transform.Find("Total").GetComponent<InputField>();

        ColorBlock colors = buttonButton.GetComponent<Button>().colors;
        // Grey is the fallback, reached when the property is off with a total of 0 or less.
        colors.normalColor = Color.grey;

        // Off with a positive total is marked cyan; the toggle always zeroes the total, so this
        // arises from a total typed into the field.
        if (selectedActorProperty.state == false && selectedActorProperty.total > 0)
        {
            colors.normalColor = Color.cyan;
        }
        else if (selectedActorProperty.state == true)
        {
            colors.normalColor = Color.white;
        }

        buttonButton.GetComponent<Button>().colors = colors;

        // The label shows the boolean state in brackets, as in "[True] name".
        string buttonDisplayText = "[" + selectedActorProperty.state.ToString() + "] " + selectedActorProperty.name;

        buttonButton.GetComponent<Text>().text = buttonDisplayText;
        mainInputField.text = selectedActorProperty.total.ToString();
    }

    public static void RefreshButtonsToKnowledge(List<KnowledgeButton> allKnowledgeButtons, Manager manager)
    {
        foreach (KnowledgeButton knowledgeButton in allKnowledgeButtons)
        {
            // Dispatches on isActorProperty because each row holds only one of the two data
            // references.
            if (knowledgeButton.isActorProperty == true)
            {
                UpdateActorPropertyButtonDisplay(knowledgeButton.knowledgeButton, knowledgeButton.selectedActorProperty);
            }
            else
            {
                UpdateKnowledgeButtonDisplay(knowledgeButton.knowledgeButton, knowledgeButton.selectedKnowledge, manager);
            }
        }
    }

    /// <summary>
    /// Shows either all Knowledge data or just active knowledge
    /// </summary>
    public static void SetKnowledgeDisplayFilter(Manager.Actors selectedActor, bool state, List<KnowledgeButton> allKnowledgeButtons)
    {
        // Only rows of the given actor with None or Trophy knowledge are touched. With state true,
        // rows are hidden but never re-shown: a resetState row hides when its total is 0, any
        // other hides when its knowledge is off. With state false, every matching row is made
        // visible again.
        foreach (KnowledgeButton knowledgeButton in allKnowledgeButtons)
        {
            if (knowledgeButton.selectedKnowledge.actorParent == selectedActor)
            {
                if (knowledgeButton.selectedKnowledge.restartKnowledgeType == KnowledgeType.None || knowledgeButton.selectedKnowledge.restartKnowledgeType == KnowledgeType.Trophy)
                {
                    if (state == true)
                    {
                        if(knowledgeButton.selectedKnowledge.resetState == true)
                        {
                            if(knowledgeButton.selectedKnowledge.total == 0)
                            {
                                knowledgeButton.knowledgeButton.SetActive(false);
                            }
                        }
                        else
                        {
                            if (knowledgeButton.selectedKnowledge.state == false)
                            {
                                knowledgeButton.knowledgeButton.SetActive(false);
                            }
                        }            
                    }
                    else
                    {
                        knowledgeButton.knowledgeButton.SetActive(true);
                    }
                }
            }
        }
    }
}
