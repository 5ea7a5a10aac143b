using UnityEngine;
using System.Collections.Generic;

public class TaskImporter : MonoBehaviour
{
    public List<graphNodeData> stateNodes = new List<graphNodeData>();
    public List<graphNodeData> storyNodes = new List<graphNodeData>();
    public List<graphNodeData> storyTriggerNodes = new List<graphNodeData>();
    public List<graphNodeData> storyStepNodes = new List<graphNodeData>();
    public List<graphNodeData> allAvailableNodes = new List<graphNodeData>();

    public List<graphEdgeData> storyMasterTaskEdges = new List<graphEdgeData>();
    public List<graphEdgeData> actorPropertySplitEdges = new List<graphEdgeData>();
    public List<graphEdgeData> allOtherEdges = new List<graphEdgeData>();
    public List<graphEdgeData> allAvailableEdges = new List<graphEdgeData>();


    void ResetLists()
    {
        stateNodes.Clear();
        storyNodes.Clear();
        storyTriggerNodes.Clear();
        storyStepNodes.Clear();
        allAvailableNodes.Clear();
        storyMasterTaskEdges.Clear();
        actorPropertySplitEdges.Clear();
        allOtherEdges.Clear();
        allAvailableEdges.Clear();
    }

    // ACTIONS -------------------------------------------------------------------------------
    // ACTORS STORIES ------------------------------------------------------------------------

    public void CreateActorStoryFromGraphMLFile(string fileName, ActorContent actorContent)
    {
        ResetLists();
        Graphml parsedXml = Graphml.Load(fileName, GetComponent<Content_Manager>());

        if (parsedXml != null)
        {
            ToolsImporter.LogMessage("---------------------- GRAPH START [" + fileName + "] ----------------------------\n");

            // Get XML Keys information (defines Node and Edge types)
            Dictionary<string, graphProperties> allGraphKeys = ToolsImporter.DefineGraphKeys(parsedXml.Key);
            List<Node> allNodes = parsedXml.Graph.Node;
            List<Edge> allEdges = parsedXml.Graph.Edge;

            // Build all Node List
            foreach (Node nn in allNodes)
            {
                graphNodeData resultNode = ToolsImporter.DefineSelectedNodeData(nn, allGraphKeys, ScriptDialogFile.None, AvailableLanguagesAbbreviation.en_US);

                if (resultNode != null && resultNode.isDebug == false && resultNode.nodeType != NodeType.Beat)
                {
                    // Split Nodes by type
                    if (resultNode.nodeType == NodeType.State)
                    {
                        stateNodes.Add(resultNode);
                    }
                    else if (resultNode.nodeType == NodeType.Story)
                    {
                        storyNodes.Add(resultNode);
                    }
                    else if (resultNode.nodeType == NodeType.Trigger)
                    {
                        storyTriggerNodes.Add(resultNode);
                    }
                    else
                    {
                        storyStepNodes.Add(resultNode);
                    }

                    // let's have a list with all Nodes for easy access
                    allAvailableNodes.Add(resultNode);
                }
            }

            ToolsImporter.CheckForNodeListNameDuplicates(storyNodes);

            List<graphNodeData> actorTaskNodes = new List<graphNodeData>();
            foreach (graphNodeData nn in storyStepNodes)
            {
                if (nn.nodeType == NodeType.ActorTask)
                {
                    actorTaskNodes.Add(nn);
                }
            }
            ToolsImporter.CheckForNodeListNameDuplicates(actorTaskNodes);
            // Build all Edge List
            foreach (Edge ee in allEdges)
            {
                graphEdgeData resultEdge = ToolsImporter.DefineSelectedEdgeData(ee, allAvailableNodes, allGraphKeys);

                if (resultEdge.childType != NodeType.Debug && resultEdge.childType != NodeType.none && resultEdge.parentType != NodeType.Debug && resultEdge.parentType != NodeType.none)
                {
                    // Split Edges by type
                    if (resultEdge.parentType == NodeType.Story && resultEdge.childType == NodeType.ActorTask)
                    {
                        storyMasterTaskEdges.Add(resultEdge);
                    }
                    else if (resultEdge.parentType == NodeType.ActorPropertySplit)
                    {
                        actorPropertySplitEdges.Add(resultEdge);
                    }
                    else
                    {
                        allOtherEdges.Add(resultEdge);
                    }

                    // let's have a list with all Edges for easy access
                    allAvailableEdges.Add(resultEdge);
                }
            }
            // ------------------------------------------------------------

            // Get ActorKnowledge
            actorContent.storyActorPropertyList = ToolsImporter.BuildStoryActorPropertyList(storyTriggerNodes, storyStepNodes);
            actorContent.storyActorPropertyList.Sort(delegate (ActorProperty x, ActorProperty y) { return string.Compare(x.name, y.name); });

            // Build master Story Steps List (used by Stories)
            BuildStoryStepNodeList(storyStepNodes, actorContent);
            // Build Actor Stories
            BuildActorStoryList(actorContent);

            // GlobalTriggers
            List<StoryTrigger> allGlobalTriggerStory = new List<StoryTrigger>();

            foreach (graphNodeData trigNode in storyTriggerNodes)
            {
                StoryTrigger storyTrigger = BuildActorTriggerNode(trigNode);

                if (storyTrigger.entryType == StoryTriggerType.State)
                {
                    // It's a Global Trigger
                    allGlobalTriggerStory.Add(storyTrigger);
                }
            }
            allGlobalTriggerStory.Sort(delegate (StoryTrigger x, StoryTrigger y) { return string.Compare(x.name, y.name); });
            actorContent.globalTriggerList = allGlobalTriggerStory;

            ToolsImporter.LogMessage("\n---------------------- GRAPH END ----------------------------\n");
        }
        

        //Opens import error log-----------------------------------------------------
        if (ToolsImporter.foundErrors)
        {
            System.Diagnostics.Process.Start(ToolsImporter.errorLogFile);
            ToolsImporter.foundErrors = false;
#if UNITY_STANDALONE
            Application.Quit();
#endif
        }
        else
        {
            Debug.Log("Import STORY " + fileName + ": " + "No errors found!");
        }
    }



    void BuildStoryStepNodeList(List<graphNodeData> storyStepNodes, ActorContent actorContent)
    {
        foreach (graphNodeData selectedNode in storyStepNodes)
        {
            StoryStep selectedStoryStep = new StoryStep();
            selectedStoryStep.id = selectedNode.id;
            selectedStoryStep.contentName = selectedNode.nodeText;
            selectedStoryStep.content = (StoryStepContent)System.Enum.Parse(typeof(StoryStepContent), selectedNode.nodeType.ToString());
            selectedStoryStep.parentStoryName = ToolsImporter.GetSelectedNodeParentStory(selectedNode, allAvailableEdges, allAvailableNodes);


            // Next Step Content
            // make sure this step informs us what should we do next
            List<graphNodeData> allConnectedNodes = ToolsImporter.GetAllEdgeChildNodes(selectedNode, allOtherEdges, storyStepNodes, false);
            if (allConnectedNodes == null || allConnectedNodes.Count == 0)
            {
                selectedStoryStep.nextStoryStepContent = StoryStepContent.None;
                selectedStoryStep.nextStoryStepName = "";
            }
            else if (allConnectedNodes.Count != 1)
            {
                string names = "";
                foreach (graphNodeData nextStep in allConnectedNodes)
                {
                    names += nextStep.nodeText + ", ";
                }
                ToolsImporter.LogError("ERROR: StoryStep Node " + selectedStoryStep.contentName + " of type " + selectedStoryStep.content.ToString() + " has " + allConnectedNodes.Count + " connected nodes! (it should only have one!) (" + names + ")");
            }
            else
            {
                selectedStoryStep.nextStoryStepContent = (StoryStepContent)System.Enum.Parse(typeof(StoryStepContent), allConnectedNodes[0].nodeType.ToString());
                selectedStoryStep.nextStoryStepName = allConnectedNodes[0].nodeText;
                selectedStoryStep.nextStoryStepId = allConnectedNodes[0].id;
            }


            // Step Type
            switch (selectedNode.nodeType)
            {
                //ActorKnowledge AKA ActorPropertySplit Node
                case NodeType.ActorPropertySplit:
                    selectedStoryStep.actorPropertyName = selectedNode.nodeText;

                    if (selectedNode.isActorKnowledge)
                    {
                        selectedStoryStep.isActorKnowledge = selectedNode.isActorKnowledge;
                        selectedStoryStep.actorKnowledgeActor = selectedNode.selectedActor;
                    }




                    List<graphEdgeData> allResultConnectedEdges = ToolsImporter.GetAllConnectedEdges(selectedNode, actorPropertySplitEdges, false);
                    if (allResultConnectedEdges.Count != 2)
                    {
                        ToolsImporter.LogError("ActorKnowledgeSplit Node '" + selectedNode.nodeText + " has  " + allResultConnectedEdges.Count + " connected nodes! (It can only have 2)");
                    }
                    else
                    {

                        foreach(graphEdgeData edge in allResultConnectedEdges)
                        {
                            graphNodeData childNode = ToolsImporter.GetNodeByID(edge.target, storyStepNodes);
                            
                            if(edge.state == true)
                            {
                                selectedStoryStep.trueNameId = childNode.id;
                                selectedStoryStep.trueType = (StoryStepContent)System.Enum.Parse(typeof(StoryStepContent), childNode.nodeType.ToString());
                                selectedStoryStep.trueName = childNode.nodeText;
                            }
                            else if(edge.state == false)
                            {
                                selectedStoryStep.falseNameId = childNode.id;
                                selectedStoryStep.falseType = (StoryStepContent)System.Enum.Parse(typeof(StoryStepContent), childNode.nodeType.ToString());
                                selectedStoryStep.falseName = childNode.nodeText;
                            }
                        }
                    }
                    break;

                case NodeType.ActorTask:
                    BuildActorTaskNodes(selectedNode, actorContent.taskList);
                    break;

                case NodeType.StoryReference:
                    // only used as a reference for elsewhere
                    break;

                case NodeType.Trigger:
                    // this simply continues the flow to the next task
                    break;

                case NodeType.ActorStory:
                    break;

                case NodeType.ExitStory:
                    // this doesn't need anything
                    break;
            }

            actorContent.storyStepList.Add(selectedStoryStep);
        }

        actorContent.storyStepList.Sort(delegate (StoryStep x, StoryStep y) { return string.Compare(x.contentName, y.contentName); });

        actorContent.taskList.Sort(delegate (ActorTask x, ActorTask y) { return string.Compare(x.taskName, y.taskName); });
    }
    void BuildActorTaskNodes(graphNodeData selectedNode, List<ActorTask> selectedActorTaskList)
    {
        ActorTask selectedTask = new ActorTask();
        selectedTask.parentStoryStepId = selectedNode.id;
        selectedTask.taskName = selectedNode.nodeText;
        selectedTask.resetTask = selectedNode.isReset;
        selectedTask.step = 1;

        selectedTask.monitorTriggerList = GenerateChildrenStoryTriggersList(selectedNode);
        selectedActorTaskList.Add(selectedTask);
    }


    void BuildActorStoryList(ActorContent actorContent)
    {
        bool resultHasIdle = false;

        foreach (graphNodeData selectedStoryNode in storyNodes)
        {
            Story selectedStory = new Story();
            selectedStory.title = selectedStoryNode.nodeText;
            selectedStory.storeAndUpdate = selectedStoryNode.storeAndUpdate;
            selectedStory.parentState = ToolsImporter.GetSelectedNodeParentState(selectedStoryNode, allAvailableEdges, allAvailableNodes);


            // Get Story Master Task (Trigger List and Step List)
            List<graphNodeData> masterTaskNode = ToolsImporter.GetAllEdgeChildNodes(selectedStoryNode, storyMasterTaskEdges, storyStepNodes, false);
            if (masterTaskNode == null || masterTaskNode.Count != 1)
            {
                ToolsImporter.LogError("Story Node " + selectedStory.title + " has 0 OR more than one connected task!");
            }
            else
            {
                foreach (StoryStep ss in actorContent.storyStepList)
                {
                    if (ss.contentName == masterTaskNode[0].nodeText)
                    {
                        selectedStory.masterStoryStep = ss;
                        break;
                    }
                }

                if (selectedStory.masterStoryStep == null)
                {
                    ToolsImporter.LogError("Story Node " + selectedStory.title + " could not find MASTER task!");
                }

            }


            // Monitor Triggers
            // Get Story Triggers
            selectedStory.monitorTriggerList = GenerateChildrenStoryTriggersList(selectedStoryNode);
            // END ACTOR STORIES--------------------------------


            actorContent.storyList.Add(selectedStory);
            if (selectedStory.title == "IdleStory" && selectedStory.masterStoryStep != null && selectedStory.masterStoryStep.contentName == "IdleTask") resultHasIdle = true;

        }

        if (resultHasIdle == false)
        {
            ToolsImporter.LogError("ERROR: " + actorContent.actor + " is missing the IdleStory and IdleTask!");
        }

        actorContent.storyList.Sort(delegate (Story x, Story y) { return string.Compare(x.title, y.title); });
    }


    List<StoryTrigger> GenerateChildrenStoryTriggersList(graphNodeData selectedNode)
    {
        List<StoryTrigger> selectedStoryTriggers = new List<StoryTrigger>();
        List<graphNodeData> selectedStoryTriggerNodes = ToolsImporter.GetAllEdgeChildNodes(selectedNode, allAvailableEdges, storyTriggerNodes, false);
        if (selectedStoryTriggerNodes != null)
        {
            foreach (graphNodeData trigNode in selectedStoryTriggerNodes)
            {
                StoryTrigger storyTrigger = BuildActorTriggerNode(trigNode);
                selectedStoryTriggers.Add(storyTrigger);
            }
        }

        return selectedStoryTriggers;
    }



    StoryTrigger BuildActorTriggerNode(graphNodeData selectedNode)
    {
        StoryTrigger storyTrigger = new StoryTrigger();
        storyTrigger.name = selectedNode.nodeText;
        storyTrigger.isOneShot = selectedNode.oneShot;
        storyTrigger.desiredtargetState = selectedNode.stepResult;
        storyTrigger.isActorKnowledge = selectedNode.isActorKnowledge;
        storyTrigger.targetActorKnowledgeActor = selectedNode.selectedActor;
        if (storyTrigger.isActorKnowledge && storyTrigger.targetActorKnowledgeActor == Manager.Actors.None)
        {
            ToolsImporter.LogError("StoryTrigger Node: " + selectedNode.nodeText + " is ActorKnowledge but doesn't have an actor assigned!");
        }


        // Parent - what monitors this trigger
        List<graphNodeData> selectedParentResult = ToolsImporter.GetAllEdgeParentNodes(selectedNode, allAvailableEdges, allAvailableNodes);
        if (selectedParentResult == null || selectedParentResult.Count == 0)
        {
            storyTrigger.entryType = StoryTriggerType.State;
            storyTrigger.entryName = "Global";
        }
        else if (selectedParentResult.Count != 1)
        {
           ToolsImporter.LogError("ActorPropertySplit Node: " + selectedNode.nodeText + " has " + selectedParentResult.Count + " parent nodes! (It must have just 1)");
        }
        else
        {
            storyTrigger.entryName = selectedParentResult[0].nodeText;

            if (selectedParentResult[0].nodeType == NodeType.State)
            {
                storyTrigger.entryType = StoryTriggerType.State;
            }
            else if (selectedParentResult[0].nodeType == NodeType.Story)
            {
                storyTrigger.entryType = StoryTriggerType.Story;
            }
            else if (selectedParentResult[0].nodeType == NodeType.ActorTask)
            {
                storyTrigger.entryType = StoryTriggerType.ActorTask;
            }
            else
            {
                //ERROR - external triggers are always monitored by a State/Story/ActorTask
                ToolsImporter.LogError("Story Trigger Node: " + selectedNode.nodeText + " parent is invalid (type of " + selectedParentResult[0].nodeType.ToString() + ")");
            }
        }


        // Child - what happens because of this trigger
        List<graphNodeData> allConnectedResultNodes = ToolsImporter.GetAllEdgeChildNodes(selectedNode, allAvailableEdges, allAvailableNodes, false);
        if (allConnectedResultNodes == null || allConnectedResultNodes.Count == 0 || allConnectedResultNodes.Count != 1)
        {
            int count = 0;
            if (allConnectedResultNodes != null)
            {
                count = allConnectedResultNodes.Count;
            }
            ToolsImporter.LogError("Story Trigger Node: " + selectedNode.nodeText + " has " + count + " child nodes! (It must have only 1)");
        }
        else
        {
            if (allConnectedResultNodes[0].nodeType == NodeType.Story)
            {
                storyTrigger.exitType = StoryTriggerType.Story;
            }
            else if (allConnectedResultNodes[0].nodeType == NodeType.ActorPropertySplit)
            {
                storyTrigger.exitType = StoryTriggerType.ActorTask;
            }
            else if (allConnectedResultNodes[0].nodeType == NodeType.ActorTask
                  || allConnectedResultNodes[0].nodeType == NodeType.StoryReference
                  || allConnectedResultNodes[0].nodeType == NodeType.ExitStory)
            {
                // This is a text-reference to the task in another actor
                storyTrigger.exitType = StoryTriggerType.ActorTask;
            }
            else
            {
                ToolsImporter.LogError("ActorPropertySplit Node: " + selectedNode.nodeText + " child is invalid (type of   " + allConnectedResultNodes[0].nodeType.ToString() + ")");
            }

            storyTrigger.exitName = allConnectedResultNodes[0].nodeText;
            storyTrigger.exitId = allConnectedResultNodes[0].id;
        }

        return storyTrigger;
    }
}
