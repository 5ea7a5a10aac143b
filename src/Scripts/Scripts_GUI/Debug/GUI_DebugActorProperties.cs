/*
 * Builds a debug panel listing actor properties. For each active entry in the knowledge manager's
 * actor content, it creates a tab and records the tab's toggle and content area in an
 * ActorKnowledgeContainer, then fills every tab once. A tab's list is cleared and rebuilt whenever
 * its toggle changes, and GenerateAllKnowledgeLists rebuilds all of them. While a tab's toggle is
 * on, only properties that are set or have a positive total are shown; when it is off, all of them
 * are shown. Buttons are made by ToolsDebug and added to allActorPropertyButtons.
 */
using static Constants;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUI_DebugActorProperties : MonoBehaviour
{
    public Manager manager;
    public GameObject actorAreaPrefab;
    public GameObject categorySeparatorTextPrefab;
    public GameObject knowledgeButtonPrefab;
    public GameObject knowledgeRestartButtonPrefab;
    public Transform anchorParent;

    /// <summary>
    /// Holds one container per active actor tab, filled in Start; GenerateAllKnowledgeLists walks
    /// this list.
    /// </summary>
    List<ActorKnowledgeContainer> activeActorKnowledgeLists = new List<ActorKnowledgeContainer>();
    public List<KnowledgeButton> allActorPropertyButtons = new List<KnowledgeButton>();

    void Awake()
    {

        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
    }

    void Start()
    {
        GenerateAllKnowledgeList();

    }

    void GenerateAllKnowledgeList()
    {
        foreach (var actorContent in manager.knowledgeManager.allActorsContent)
        {
            if (actorContent.isActive)
            {
                var selectedActorContainer = new ActorKnowledgeContainer();
                selectedActorContainer.actorContent = actorContent;

                var newActorKnowledgeTab = Instantiate(actorAreaPrefab);
                newActorKnowledgeTab.transform.SetParent(anchorParent, false);
                newActorKnowledgeTab.name = actorContent.actor.ToString();

                // Child parts are found by matching transform names, so the prefab must use the
                // names ActorName, Toggle, ScrollView and Content; a child with any other name is
                // skipped.
                var allChildTransforms = newActorKnowledgeTab.GetComponentsInChildren<Transform>();
                foreach (Transform tr in allChildTransforms)
                {

                    if (tr.name == "ActorName")
                    {
                        tr.GetComponent<Text>().text = actorContent.actor.ToString();
                    }
                    else if (tr.name == "Toggle")
                    {
                        var actorDisplayToggle = tr.GetComponent<Toggle>();
                        // isOn is set before the listener is attached, so this does not trigger a
                        // rebuild; the first fill happens in GenerateAllKnowledgeLists.
                        actorDisplayToggle.isOn = true;
                        selectedActorContainer.toggleButton = actorDisplayToggle;

                        // The listener ignores the passed value and rebuilds from
                        // toggleButton.isOn, using the container captured for this tab.
                        actorDisplayToggle.onValueChanged.AddListener((a) => GenerateActorKnowledgeList(selectedActorContainer));
                    }
                    else if (tr.name == "ScrollView")
                    {
                        tr.GetComponent<LayoutElement>().minHeight = 1000;
                    }
                    else if (tr.name == "Content")
                    {
                        selectedActorContainer.contentParentTransform = tr;
                    }
                }
                activeActorKnowledgeLists.Add(selectedActorContainer);
            }
        }

    
        GenerateAllKnowledgeLists();
    }

    public void GenerateAllKnowledgeLists()
    {
        foreach (var actorKnowledgeList in activeActorKnowledgeLists)
        {
            GenerateActorKnowledgeList(actorKnowledgeList);
        }
    }

    void GenerateActorKnowledgeList(ActorKnowledgeContainer selectedList)
    {
        // Clearing the old rows first keeps repeated rebuilds from stacking duplicate rows in the
        // content area.
        foreach (Transform GO in selectedList.contentParentTransform)
        {
            Destroy(GO.gameObject);
        }
        // The World entry skips the GLOBAL and CUSTOM sections and so never reads an actor
        // transform; every actor, World included, gets a STORY section.
        if (selectedList.actorContent.actor != Manager.Actors.World)
        {
            var actorTransform = selectedList.actorContent.actorTransform;
            Player_Properties playerProperties = actorTransform.GetComponent<Player_Properties>();

            InstantiateActorPropertyListButtons("GLOBAL", selectedList.contentParentTransform, playerProperties.globalProperties, selectedList.toggleButton.isOn);
            InstantiateActorPropertyListButtons("CUSTOM", selectedList.contentParentTransform, playerProperties.customProperties, selectedList.toggleButton.isOn);
        }
        InstantiateActorPropertyListButtons("STORY", selectedList.contentParentTransform, selectedList.actorContent.storyActorPropertyList, selectedList.toggleButton.isOn);
    }

    void GenerateCategoryTextPrefab(Transform parentContent, string categoryName)
    {
        var knowledgeTitle = Instantiate(categorySeparatorTextPrefab);
        knowledgeTitle.transform.SetParent(parentContent, false);
        knowledgeTitle.transform.GetChild(0).GetComponent<Text>().text = categoryName;
    }

    void InstantiateActorPropertyListButtons(string categoryTitle, Transform contentParentTransform, List<ActorProperty> selectedActorPropertyList, bool activeOnly)
    {
        List<ActorProperty> filteredPropertyList = new List<ActorProperty>();
        for (var i = 0; i < selectedActorPropertyList.Count; i++)
        {
            var actorProperty = selectedActorPropertyList[i];
            // A property passes when the filter is off, or it is set, or its total is above zero:
            // with the filter on, state false and total 0 is dropped, while state false and total
            // 3 is kept.
            if (!activeOnly || (activeOnly && actorProperty.state) || (activeOnly && actorProperty.total > 0))
            {
                filteredPropertyList.Add(actorProperty);
            }
        }

        // An empty category gets no separator title, so hidden categories leave no header behind.
        if (filteredPropertyList.Count > 0)
        {
            GenerateCategoryTextPrefab(contentParentTransform, categoryTitle);
            foreach (var actorProperty in filteredPropertyList)
            {
                ToolsDebug.CreateActorPropertyButton(actorProperty, contentParentTransform, allActorPropertyButtons, knowledgeButtonPrefab, manager);
            }
        }
    }


}
