/*
 * Builds a debug panel of per-actor knowledge tabs under anchorParent. Awake finds the Manager,
 * then Start adds one tab for each active scene actor, followed by one restart tab. Each actor tab
 * gets a filter toggle and knowledge and trophy buttons made through ToolsDebug. All of those
 * buttons collect in the shared allKnowledgeButtons list, which the toggle filters.
 */
using static Constants;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUI_DebugActorKnowledge : MonoBehaviour
{
    public Manager manager;
    public GameObject actorAreaPrefab;
    public GameObject knowledgeButtonPrefab;
    public GameObject knowledgeRestartButtonPrefab;
    public Transform anchorParent;

    /// <summary>
    /// This list is shared by every actor tab, so a toggle's filter call receives buttons from all
    /// actors, not only its own; the actor is passed separately so the filter can tell them apart.
    /// </summary>
    public List<KnowledgeButton> allKnowledgeButtons = new List<KnowledgeButton>();

    void Awake()
    {
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
    }

    void Start()
    {
        
        foreach (var actorTransform in manager.allActiveSceneActors)
        {
            CreateKnowledgeTab(actorTransform);
        }
        // The null call comes last, so the restart tab is appended after all the actor tabs under
        // the anchor.
        CreateKnowledgeTab(null);

    }

    void CreateKnowledgeTab(Transform selectedActor)
    {
        var selectedActorName = "RestartKnowledge";
        var selectedActorDisplayName = "RESTART KNOWLEDGE";
        if (selectedActor != null)
        {
            selectedActorName = selectedActor.name;
            selectedActorDisplayName = selectedActor.name.ToUpper();
        }
        var newActorKnowledgeTab = Instantiate(actorAreaPrefab);

        // Passing false keeps the prefab's local layout values instead of preserving its world
        // position, which is what a UI element placed under a layout parent needs.
        newActorKnowledgeTab.transform.SetParent(anchorParent, false);
        newActorKnowledgeTab.name = selectedActorName; //specific for actorName
        newActorKnowledgeTab.transform.Find("Editor_ActorNameArea/ActorName").GetComponent<Text>().text = selectedActorDisplayName;
        newActorKnowledgeTab.transform.Find("ScrollView").GetComponent<LayoutElement>().minHeight = 1000;
        var knowledgeContentParent = newActorKnowledgeTab.transform.Find("ScrollView/Viewport/Content");

        // The restart tab shows only its title: its toggle is hidden and the method returns before
        // any buttons are made.
        if (selectedActor == null)
        {
            newActorKnowledgeTab.transform.Find("Editor_ActorNameArea/Toggle").gameObject.SetActive(false);
            return;
        }

        var selectedActorProperties = selectedActor.GetComponent<Player_Properties>();
        var displayFilterableToggle = newActorKnowledgeTab.transform.Find("Editor_ActorNameArea/Toggle").GetComponent<Toggle>();

        displayFilterableToggle.onValueChanged.AddListener((state) => ToolsDebug.SetKnowledgeDisplayFilter(selectedActorProperties.actor, state, allKnowledgeButtons));

        foreach (var actorKnowledge in selectedActorProperties.currentActorContent.actorKnowledgeList)
        {
            // Only Normal knowledge gets a button here; other restart types are left out, while
            // every trophy below is listed without filtering.
            if(actorKnowledge.restartKnowledgeType == KnowledgeType.Normal){
                ToolsDebug.CreateKnowledgeButton(actorKnowledge, knowledgeContentParent, allKnowledgeButtons, knowledgeButtonPrefab, manager);

            }
        }

        for (var i = 0; i < selectedActorProperties.currentActorContent.actorTrophyList.Count; i++)
        {
            ToolsDebug.CreateKnowledgeButton(selectedActorProperties.currentActorContent.actorTrophyList[i], knowledgeContentParent, allKnowledgeButtons, knowledgeButtonPrefab, manager);

        }
    }



}
