/*
 * Turns parsed GraphML node and edge records into graphNodeData and graphEdgeData objects, checks
 * them, and offers text searches over the script, dialog and story data already loaded into the
 * managers. DefineGraphKeys first maps each data key id to a graphProperties value.
 * DefineSelectedNodeData and DefineSelectedEdgeData use that map to decode each node and edge.
 * Edges must be built after the nodes, because each edge looks up its two end nodes by id. The
 * graph helpers then walk parents and children through those integer ids. Problems go through
 * LogError, which sets the shared static foundErrors flag and appends to errorLogFile, a file that
 * is created on first use in the graph import folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class ToolsImporter
{
    /// <summary>
    /// Chooses whether LogMessage also sends the text to the Unity console as an error. Both kinds
    /// are written to the log file.
    /// </summary>
    public enum ImportMessageType
    {
        Message,
        Error
    }

    /// <summary>
    /// Full path of the import log. It stays null until LogMessage or CreateNewErrorLogFile first
    /// runs, and then it is kept for the rest of the session.
    /// </summary>
    public static string errorLogFile;
    /// <summary>
    /// Set to true by every LogError call that is compiled in. Nothing in this class ever resets it
    /// to false.
    /// </summary>
    public static bool foundErrors;

    /// <summary>
    /// Builds a fixed list of story graph file names. A new story graph is only picked up if its
    /// name is added here.
    /// </summary>
    public static List<string> GenerateStoryFileNameList()
    {
        List<string> fileNames = new List<string>();

        fileNames.Add("Story_Wife.graphml");
        fileNames.Add("Story_Cop.graphml");
        fileNames.Add("Story_Father.graphml");
        fileNames.Add("Story_Player.graphml");
        fileNames.Add("Story_World.graphml");

        return fileNames;
    }

    /// <summary>
    /// Builds a fixed list of dialog graph file names, grouped as player dialogs, per-actor
    /// dialogs, sequence dialogs and phone calls.
    /// </summary>
    public static List<string> GenerateDialogFileNameList()
    {
        List<string> fileNames = new List<string>();

        fileNames.Add("Dialog_Player.graphml");
        fileNames.Add("Dialog_Player_Wife.graphml");
        fileNames.Add("Dialog_Player_Cop.graphml");

        fileNames.Add("Dialog_Wife.graphml");
        fileNames.Add("Dialog_Cop.graphml");
        fileNames.Add("Dialog_Father.graphml");

        fileNames.Add("Dialog_Wife_Sequences.graphml");
        fileNames.Add("Dialog_Cop_Sequences.graphml");
        fileNames.Add("Dialog_Father_Sequences.graphml");
        fileNames.Add("Dialog_Player_Sequences.graphml");

        fileNames.Add("Dialog_PhoneCalls.graphml");

        return fileNames;
    }

    /// <summary>
    /// Maps a node's actor text to a Manager.Actors value. The match is on the enum name and is
    /// case-sensitive.
    /// </summary>
    public static Manager.Actors GetNodeSelectedActor(Node selectedNode, string nodeText)
    {
        Manager.Actors selectedActor = Manager.Actors.None;

        // actor name as selectedActor
        try
        {
            // Enum.Parse throws on a name it does not know. The catch logs the error and leaves
            // the value at None, so the check below logs it a second time.
            selectedActor = (Manager.Actors) System.Enum.Parse(typeof(Manager.Actors), nodeText);
        }
        catch (Exception e)
        {
            LogError("Invalid actor name Property in -  NodeId: " + selectedNode.Id + " / nodeText: " + nodeText + " ! (" + e + ")");
        }

        // Text that is literally "None" parses without an exception, but it still counts as an
        // invalid actor here.
        if (selectedActor == Manager.Actors.None)
            LogError("Invalid actor name Property in Node: " + nodeText + " !");

        return selectedActor;
    }

    /// <summary>
    /// Finds the NodeType whose name equals the text exactly. It returns None and logs nothing when
    /// there is no match; DefineSelectedNodeData reports that case for non-debug nodes.
    /// </summary>
    public static NodeType GetNodeTypeFromString(string nodeText)
    {
        NodeType selectedNodeType = NodeType.None;

        foreach (NodeType nType in Enum.GetValues(typeof(NodeType)))
        {
            if (nType.ToString() == nodeText)
            {
                selectedNodeType = nType;
                break;
            }
        }

        return selectedNodeType;
    }

    /// <summary>
    /// Accepts only "true", "TRUE", "false" and "FALSE". Any other spelling, such as "True", is
    /// logged as an error and read as false.
    /// </summary>
    public static bool GetBoolFromDataString(string nodeText)
    {
        if (nodeText == "true" || nodeText == "TRUE")
            return true;
        else if (nodeText == "false" || nodeText == "FALSE")
            return false;
        else
        {
            LogError("GetNodeStepResult(" + nodeText + ") Invalid stepResult value!");
            return false;
        }
    }

    /// <summary>
    /// Builds the lookup from GraphML key id to graphProperties that every node and edge decode
    /// relies on. A key matches when its attribute name or its yfiles type equals an enum name. For
    /// example, a key with id "d6" and yfiles type "nodegraphics" maps d6 to nodegraphics.
    /// </summary>
    public static Dictionary<string, graphProperties> DefineGraphKeys(List<Key> selectedKeyList) 
    {
        Dictionary<string, graphProperties> graphPropertyIDs = new Dictionary<string, graphProperties>();

        foreach (Key dataKey in selectedKeyList)
        {
            foreach (graphProperties graphProperty in Enum.GetValues(typeof(graphProperties)))
            {
                // The first enum value that matches wins, and keys with no match are left out.
                // Later data entries that use those keys are then skipped silently.
                if (graphProperty.ToString() == dataKey.AttrName || graphProperty.ToString() == dataKey.YfilesType)
                {
                    // If the same key id appears twice in the list, the later key overwrites the
                    // earlier entry.
                    graphPropertyIDs[dataKey.Id] = (graphProperty);
                    break;
                }
            }
        }

        return graphPropertyIDs;
    }

    /// <summary>
    /// Exact, case-sensitive match against the StepType names. Unknown text and the literal text
    /// "None" both end as None and are logged.
    /// </summary>
    public static StepType GetStepTypeFromString(string selectedString)
    {
        StepType selectedStepType = StepType.None;

        foreach (StepType sType in Enum.GetValues(typeof(StepType)))
        {
            if (sType.ToString() == selectedString)
            {
                selectedStepType = sType;
                break;
            }
        }

        if (selectedStepType == StepType.None)
            LogError("GetNodeStepType(" + selectedString + ") stepType undefined!");

        return selectedStepType;
    }

    /// <summary>
    /// Decodes one GraphML node into a graphNodeData. It fills fields from the node's data entries,
    /// then splits the label text into lines to read type-specific flags. It returns null only when
    /// a non-debug node has no label text. parentFileType and selectedLanguage are used only by the
    /// actorDialogReference rules and in their error messages.
    /// </summary>
    public static graphNodeData DefineSelectedNodeData(Node selectedNode, Dictionary<string, graphProperties> graphPropertiesIDs, ScriptDialogFile parentFileType = ScriptDialogFile.None, AvailableLanguagesAbbreviation selectedLanguage = AvailableLanguagesAbbreviation.en_US)
    {
        graphNodeData nodeNodeData = new graphNodeData();

        // Removes the first character of the node id and parses the rest. For example, "n12"
        // becomes 12. An id whose remainder is not a plain integer, such as "n0::n1", makes
        // int.Parse throw.
        nodeNodeData.id = int.Parse(selectedNode.Id.Remove(0, 1));

        foreach (Data nodeData in selectedNode.Data)
        {
            graphProperties nodeProperty;
            // Data entries whose key was not mapped by DefineGraphKeys are ignored.
            if (graphPropertiesIDs.TryGetValue(nodeData.Key, out nodeProperty))
            {
                switch (nodeProperty)
                {
                    case graphProperties.isDebug:
                        nodeNodeData.isDebug = GetBoolFromDataString(nodeData.Text);
                        break;

                    case graphProperties.selectedActor:
                        nodeNodeData.selectedActor = GetNodeSelectedActor(selectedNode, nodeData.Text);
                        break;

                    case graphProperties.StepType:
                        nodeNodeData.stepType = GetStepTypeFromString(nodeData.Text);
                        break;

                    case graphProperties.stepResult:
                        nodeNodeData.stepResult = GetBoolFromDataString(nodeData.Text);
                        break;
                    
                    case graphProperties.stepDuration:
                        // The invariant culture makes "1.5" parse the same way whatever the
                        // machine's locale is.
                        nodeNodeData.stepDuration = float.Parse(nodeData.Text, System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case graphProperties.NodeType:
                        nodeNodeData.nodeType = GetNodeTypeFromString(nodeData.Text);
                        break;

                    case graphProperties.isReset:
                        nodeNodeData.isReset = GetBoolFromDataString(nodeData.Text);
                        break;

                    case graphProperties.StoreUpdate:
                        nodeNodeData.storeAndUpdate = GetBoolFromDataString(nodeData.Text);
                        break;

                    case graphProperties.oneShot:
                        nodeNodeData.oneShot = GetBoolFromDataString(nodeData.Text);
                        break;

                    case graphProperties.isActorKnowledge:
                        nodeNodeData.isActorKnowledge = GetBoolFromDataString(nodeData.Text);
                        break;

                    case graphProperties.priority:
                        // This int.Parse uses the current culture and throws on text that is not
                        // numeric.
                        nodeNodeData.priority = int.Parse(nodeData.Text);
                        break;

                    // The visible label is the text of the first NodeLabel of either a generic
                    // node or a shape node. If neither is present, nodeText keeps its previous
                    // value.
                    case graphProperties.nodegraphics:
                        if (nodeData.GenericNode != null)
                            nodeNodeData.nodeText = nodeData.GenericNode.NodeLabel[0].Text;
                        else if (nodeData.ShapeNode != null)
                            nodeNodeData.nodeText = nodeData.ShapeNode.NodeLabel[0].Text;

                        break;
                    default:
                        break;
                }
            }
        }

        // Debug nodes skip every check and line split below and are returned as decoded.
        if (!nodeNodeData.isDebug)
        {
            if (nodeNodeData.nodeType == NodeType.None)
                LogError("The selected '" + nodeNodeData.nodeText + "' has an INVALID Node type!");

            if (string.IsNullOrEmpty(nodeNodeData.nodeText))
            {
                LogError("Node ID:" + nodeNodeData.id + " is EMPTY!");
                // Callers must expect null here. This is the only path that returns no object.
                return null;
            }

            // Splits on CR and LF separately, so "Name\r\nTOPIC" gives three parts with an empty
            // middle one, while "Name\nTOPIC" gives two.
            string[] childParentString = nodeNodeData.nodeText.Split(new char[] {'\r', '\n'});

            switch (nodeNodeData.nodeType)
            {
                // A trigger label is "Name" plus an optional boolean line. For example,
                // "DoorOpen\nFALSE" sets the text to DoorOpen and stepResult to false. Any other
                // line count keeps the whole text and sets stepResult to true.
                case NodeType.Trigger:

                    if (childParentString.Length == 2)
                    {
                        nodeNodeData.nodeText = childParentString[0];
                        nodeNodeData.stepResult = GetBoolFromDataString(childParentString[1]);
                    }
                    else
                        nodeNodeData.stepResult = true;
                    break;

                // An actorKnowledge label must be "Name\nUNLOCK", "Name\nREMOVE" or
                // "Name\nUPDATE". The first line becomes both nodeText and selectedActorKnowledge.
                case NodeType.actorKnowledge:
                    if (childParentString.Length == 2)
                    {
                        nodeNodeData.nodeText = childParentString[0];
                        nodeNodeData.selectedActorKnowledge = nodeNodeData.nodeText;
                        nodeNodeData.actorKnowledgeType = GetActorKnowledgeNodeTypeFromString(childParentString[1]);
                    }
                    else
                        LogError("Node " + nodeNodeData.nodeText + " of type actorKnowledge, does not contain a second line for knowledge availability! (e.g. UNLOCK/REMOVE)");

                    break;

                // A dialog label with one line is returned as it is. With two or three lines, the
                // first line is the dialog name and each later line must be TOPIC or NOPARENT. For
                // example, "Greeting\nTOPIC\nNOPARENT" sets both flags.
                case NodeType.actorDialog:
                    if (childParentString.Length == 1)
                        return nodeNodeData;
                    else if (childParentString.Length == 2 || childParentString.Length == 3)
                    {
                        for (int i = 0; i < childParentString.Length; i++)
                        {
                            if (i == 0)
                                nodeNodeData.nodeText = childParentString[i];
                            else
                            {
                                if (childParentString[i] == "TOPIC")
                                    nodeNodeData.isTopic = true;
                                else if (childParentString[i] == "NOPARENT")
                                    nodeNodeData.dontGoToParent = true;
                                else
                                    LogError("actorKnowledge Node " + nodeNodeData.nodeText + " has invalid Property: " + childParentString[1]);
                            }
                        }
                    }
                    else
                    {
                        // Four or more lines are logged, and the node is returned with its unsplit
                        // text.
                        LogError("actorKnowledge Node " + nodeNodeData.nodeText + " has incorrect text formatting!");
                        return nodeNodeData;
                    }

                    break;

                // For en_US the label must have two lines with "REFERENCE" on the second. Other
                // languages may also use a single line that ends in REFERENCE.
                case NodeType.actorDialogReference:
                    if (childParentString.Length == 2)
                    {
                        nodeNodeData.nodeText = childParentString[0];
                        if (childParentString[1] != "REFERENCE")
                            LogError("Node " + nodeNodeData.nodeText + " of type actorDialogReference has invalid second line text: " + childParentString[1]);
                    }
                    else if (selectedLanguage == AvailableLanguagesAbbreviation.en_US)
                    {
                        LogError("Node " + nodeNodeData.nodeText + " of type actorDialogReference, does not contain a second line with REFERENCE tag! FILE: " + parentFileType.ToString() + " LANGUAGE: " + selectedLanguage.ToString().ToUpper());
                    }
                    else if (childParentString[0].EndsWith("REFERENCE"))
                    {
                        // Replace removes every occurrence of REFERENCE, not only the one at the
                        // end. For example, "GoodbyeREFERENCE" becomes "Goodbye".
                        nodeNodeData.nodeText = childParentString[0].Replace("REFERENCE", "");
                    }
                    else
                    {
                        LogError("Node " + nodeNodeData.nodeText + " of type actorDialogReference, does not the word REFERENCE tag! FILE: " + parentFileType.ToString() + " LANGUAGE: " + selectedLanguage.ToString().ToUpper());
                    }

                    break;
            }
        }

        return nodeNodeData;
    }

    /// <summary>
    /// Maps the second label line of an actorKnowledge node. Only the exact upper-case words
    /// UNLOCK, REMOVE and UPDATE are accepted; anything else logs and returns None.
    /// </summary>
    public static actorKnowledgeNodeType GetActorKnowledgeNodeTypeFromString(string nodeText)
    {
        actorKnowledgeNodeType selectedNodeType = actorKnowledgeNodeType.None;

        if (nodeText == "UNLOCK")
            selectedNodeType = actorKnowledgeNodeType.Unlock;
        else if (nodeText == "REMOVE")
            selectedNodeType = actorKnowledgeNodeType.Remove;
        else if (nodeText == "UPDATE")
            selectedNodeType = actorKnowledgeNodeType.Update;
        else
            LogError("GetActorKnowledgeNodeTypeFromString() '" + nodeText + "' is a invalid actorKnowledgeNodeType value!");

        return selectedNodeType;
    }

    /// <summary>
    /// Checks only ScriptStep nodes, and only for a missing step type or a missing or wrong actor.
    /// Every other node type passes with no message.
    /// </summary>
    public static void CheckNodeDataForErrors(graphNodeData selectedNode, List<ActorContent> allActorsContent, List<ActorKnowledge> allActorKnowledge) 
    {
        // Label used in the messages, for example "Hello [ScriptStep] 12".
        string nodeID = selectedNode.nodeText + " [" + selectedNode.nodeType + "] " + selectedNode.id;

        if(selectedNode.nodeType == NodeType.ScriptStep)
            switch (selectedNode.stepType)
            {
                case StepType.None:
                    LogError("CheckNodeDataForErrors(" + nodeID + " ) is missing a StepType!");
                    break;

                // Knowledge steps need an actor, and that actor must be the parent actor of the
                // knowledge named by nodeText, as found in allActorKnowledge.
                case StepType.ActorKnowledgeChange:
                case StepType.ActorKnowledgeChangeImmediately:
                case StepType.ExecuteScriptActorKnowledge:
                    if (selectedNode.selectedActor == Manager.Actors.None)
                        LogError("CheckNodeDataForErrors(" + nodeID + " ) is missing a selectedActor!");
                    else if(ToolsKnowledge.GetActorKnowledgeByString(selectedNode.nodeText, allActorKnowledge).actorParent != selectedNode.selectedActor)
                        LogError("ExecuteScriptActorKnowledge node '" + nodeID + "' has the wrong actor '" + selectedNode.selectedActor + "' assigned!");
                    break;

                // Text, audio and resume steps only need some actor to be set.
                case StepType.TextLine:
                case StepType.TextLineEmotion:
                case StepType.PlayAudio:
                case StepType.PlayAudioOverlap:
                case StepType.ResumeStoredTask:
                    if(selectedNode.selectedActor == Manager.Actors.None)
                        LogError("CheckNodeDataForErrors(" + nodeID + " ) is missing a selectedActor!");
                    break;

                case StepType.ActorStory:
                    break;

                case StepType.ScriptTitle:
                    break;

                case StepType.EndOfDialog:
                    break;

                case StepType.DialogTitle:
                    break;

                case StepType.PlayAnimOwner:
                    break;

                case StepType.PlayAnimJoiner:
                    break;

                case StepType.Wait:
                    break;

                case StepType.RemoveCurrentDialog:
                    break;

                case StepType.GoToDialog:
                    break;

                case StepType.UpdateCurrentDialogScript:
                    break;

                case StepType.ExecuteScript:
                    break;

                case StepType.DialogExitScript:
                    break;

                case StepType.DialogNeverAvailable:
                    break;
            }
    }

    /// <summary>
    /// Resolves the folder that holds the import log. In the editor it is a GraphImport folder
    /// beside the project's Assets folder; in a build the path comes from PlatformInterface. The
    /// folder is created if it does not exist.
    /// </summary>
    public static string DefineGraphImportFolderPath()
    {
        string folderPath = "";

        if (Application.isEditor)
            folderPath = Application.dataPath + "/../GraphImport";
        else
            folderPath = PlatformInterface.Instance().GetGraphImportFolder();

        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
            Debug.Log("CheckAndCreateSelectedFileToDisk(): CREATED NEW LOG FOLDER: " + folderPath);
        }

        return folderPath;
    }

    /// <summary>
    /// Points errorLogFile at graphML_Errors.txt in the import folder and empties it. A call at the
    /// start of an import therefore clears the previous run's messages.
    /// </summary>
    public static void CreateNewErrorLogFile()
    {
        errorLogFile = DefineGraphImportFolderPath() + "/graphML_Errors.txt";
        File.WriteAllText(errorLogFile, "");
    }


    /// <summary>
    /// Appends one entry to the log file, and also prints errors to the Unity console. The writer
    /// is opened and closed on each call, so every entry reaches disk before the method returns.
    /// </summary>
    public static void LogMessage(string selectedLogMessage, ImportMessageType messageType)
    {
        if (messageType == ImportMessageType.Error)
            Debug.LogError(selectedLogMessage);

        // The first message of a session creates the file. Because that also empties it, a file
        // left from an earlier session is cleared as well.
        if (errorLogFile == null)
            CreateNewErrorLogFile();

        StreamWriter errorLogWriter = new StreamWriter(errorLogFile, true);
        // WriteLine adds its own line break after the extra "\n", so entries are separated by a
        // blank line.
        errorLogWriter.WriteLine(selectedLogMessage + "\n");
        errorLogWriter.Close();
    }

    /// <summary>
    /// With Conditional, the compiler drops calls to this method when UNITY_STANDALONE is not
    /// defined where they are made. In that case nothing is logged and foundErrors is never set.
    /// </summary>
    [Conditional("UNITY_STANDALONE")]
    public static void LogError(string selectedLogMessage)
    {
        LogMessage(selectedLogMessage, ImportMessageType.Error);
        foundErrors = true;
    }

    /// <summary>
    /// Same conditional removal as LogError. The two-argument overload above is not conditional and
    /// always runs.
    /// </summary>
    [Conditional("UNITY_STANDALONE")]
    public static void LogMessage(string selectedLogMessage)
    {
        LogMessage(selectedLogMessage, ImportMessageType.Message);
    }

    /// <summary>
    /// Reports nodeText values that occur more than once and returns them. The list must be
    /// non-empty, because its first element supplies the type name used in each message.
    /// </summary>
    public static List<string> CheckForNodeListNameDuplicates(List<graphNodeData> selectedNodeList)
    {
        string nodeListType = selectedNodeList[0].nodeType.ToString();
        List<string> selectedNodeNames = new List<string>();

        foreach (var nodeData in selectedNodeList)
        {
            selectedNodeNames.Add(nodeData.nodeText);
        }

        var selectedDuplicates = Utilities.GetDuplicatesFromStringList(selectedNodeNames);
        foreach (var duplicate in selectedDuplicates)
        {
            LogError("DUPLICATE " + nodeListType + ": " + duplicate + ".");
        }

        return selectedDuplicates;
    }

    /// <summary>
    /// Decodes one GraphML edge into a graphEdgeData, with end ids, label, boolean state, parent
    /// and child types and names, and a unique name. allAvailableNodes should already hold the
    /// decoded nodes, or the type and name fields stay unset.
    /// </summary>
    public static graphEdgeData DefineSelectedEdgeData(Edge selectedEdge, List<graphNodeData> allAvailableNodes, Dictionary<string, graphProperties> graphPropertiesIDs)
    {
        graphEdgeData storedEdge = new graphEdgeData();

        // Ids are stripped the same way as node ids, so "n3" becomes 3.
        storedEdge.source = int.Parse(selectedEdge.Source.Remove(0, 1));
        storedEdge.target = int.Parse(selectedEdge.Target.Remove(0, 1));

        foreach (Data nodeData in selectedEdge.Data)
        {
            graphProperties nodeProperty;
            if (graphPropertiesIDs.TryGetValue(nodeData.Key, out nodeProperty))
            {
                if (nodeProperty == graphProperties.edgegraphics)
                {
                    // Any non-empty label is read as a boolean. A label that is not TRUE or FALSE
                    // is therefore logged by GetBoolFromDataString, and its state is set to false.
                    if (nodeData.PolyLineEdge.EdgeLabel != null)
                    {
                        storedEdge.label = nodeData.PolyLineEdge.EdgeLabel.Text;

                        if (!string.IsNullOrEmpty(storedEdge.label))
                            storedEdge.state = GetBoolFromDataString(storedEdge.label);
                    }
                }
            }
        }

        foreach (graphNodeData nodeData in allAvailableNodes)
        {
            // The target node gives the child fields. Because of the else below, a node that is
            // both source and target of the edge sets only the child fields.
            if (nodeData.id == storedEdge.target)
            {
                NodeType childType;
                if (nodeData.nodeType == NodeType.ScriptStep)
                {
                    // A ScriptTitle step counts as a ScriptStep child, unless its parent is an
                    // ExecuteScriptActorKnowledge step; then it counts as an
                    // ExecuteScriptActorKnowledge child. All other ScriptStep children get None.
                    if (nodeData.stepType == StepType.ScriptTitle)
                    {
                        childType = NodeType.ScriptStep;
                        foreach (graphNodeData parentData in allAvailableNodes)
                        {
                            if (parentData.id == storedEdge.source && parentData.nodeType == NodeType.ScriptStep && parentData.stepType == StepType.ExecuteScriptActorKnowledge)
                            {
                                childType = NodeType.ExecuteScriptActorKnowledge;
                                break;
                            }
                        }
                    }
                    else
                        childType = NodeType.None;
                }
                else
                    childType = nodeData.nodeType;

                storedEdge.childType = childType;
                storedEdge.childNodeName = nodeData.nodeText;
            }
            else if (nodeData.id == storedEdge.source)
            {
                storedEdge.parentType = nodeData.nodeType;
                storedEdge.parentNodeName = nodeData.nodeText;
            }
        }

        // Split edges carry the branch in their name. For example, 12 to 15 labelled TRUE becomes
        // "12_TRUE_15" and other edges become "12_15", so both branches of one split get distinct
        // names.
        if (storedEdge.parentType == NodeType.ActorPropertySplit)
        {
            // Only upper-case TRUE or FALSE is accepted here, although GetBoolFromDataString also
            // accepts lower-case.
            if (storedEdge.label != "FALSE" && storedEdge.label != "TRUE")
                LogError("ActorPropertySplit Edge with parent " + storedEdge.parentNodeName + " is missing a TRUE/FALSE label!");

            storedEdge.name = storedEdge.source + "_" + storedEdge.label + "_" + storedEdge.target;
        }
        else
            storedEdge.name = storedEdge.source + "_" + storedEdge.target;

        return storedEdge;
    }

    /// <summary>
    /// Collects the outgoing edges of parentNode and can remove them from the source list.
    /// </summary>
    public static List<graphEdgeData> GetAllConnectedEdges(graphNodeData parentNode, List<graphEdgeData> selectedEdgeList, bool deleteFoundEdges)
    {
        List<graphEdgeData> foundEdgeList = new List<graphEdgeData>();

        // Walking backwards keeps RemoveAt from shifting entries that have not been visited yet.
        // As a result, the found edges come back in reverse list order.
        for (int i = selectedEdgeList.Count - 1; i >= 0; i--)
        {
            graphEdgeData selectedEdge = selectedEdgeList[i];

            if (selectedEdge.source == parentNode.id)
            {
                foundEdgeList.Add(selectedEdge);

                if (deleteFoundEdges)
                    selectedEdgeList.RemoveAt(i);
            }
        }

        return foundEdgeList;
    }

    /// <summary>
    /// Resolves the nodes on the source side of every edge that enters selectedNode. It returns
    /// null for an empty edge list, when there are no incoming edges, or when none of those sources
    /// are found. Only the first and last of these cases are logged.
    /// </summary>
    public static List<graphNodeData> GetAllEdgeParentNodes(graphNodeData selectedNode, List<graphEdgeData> selectedEdgeList, List<graphNodeData> nodeSearchList)
    {
        List<graphNodeData> edgeConnectedNodeNames = new List<graphNodeData>();
        List<int> edgeConnectedNodeIDs = new List<int>();

        if (selectedEdgeList.Count == 0)
        {
            LogError("GetAllEdgeConnectedNodes(" + selectedNode.nodeText + ") edgeList is empty!");
            return null;
        }
        else
        {
            // GetAllEdgeSourceIDs matches on edge targets, so this yields the parents of
            // selectedNode.
            edgeConnectedNodeIDs = GetAllEdgeSourceIDs(selectedNode.id, selectedEdgeList);
            if (edgeConnectedNodeIDs.Count > 0)
            {
                foreach (int edgeConnectedNodeID in edgeConnectedNodeIDs)
                {
                    graphNodeData foundNode = GetNodeByID(edgeConnectedNodeID, nodeSearchList);
                    if (foundNode != null)
                        edgeConnectedNodeNames.Add(foundNode);
                }

                if (edgeConnectedNodeNames.Count == 0)
                {
                    LogError("GetAllEdgeConnectedNodes(" + selectedNode.nodeText + ") Node HAS edges but could not find matching NODES for them!");
                    return null;
                }
                else
                    return edgeConnectedNodeNames;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Returns the source id of every edge whose target is the given id. Parallel edges give
    /// repeated ids.
    /// </summary>
    public static List<int> GetAllEdgeSourceIDs(int sourceNodeID, List<graphEdgeData> selectedEdgeList)
    {
        List<int> edgeTargetNodeIDS = new List<int>();

        foreach (graphEdgeData edgeData in selectedEdgeList)
        {
            if (edgeData.target == sourceNodeID)
            {
                edgeTargetNodeIDS.Add(edgeData.source);
            }
        }

        return edgeTargetNodeIDS;
    }

    /// <summary>
    /// Resolves the target nodes of every edge that leaves parentNode. It returns null without
    /// logging when there are no outgoing edges or none of the targets are found.
    /// </summary>
    public static List<graphNodeData> GetAllEdgeChildNodes(graphNodeData parentNode, List<graphEdgeData> selectedEdgeList, List<graphNodeData> nodeSearchList, bool deleteFoundEdges)
    {
        List<graphNodeData> edgeConnectedNodeNames = new List<graphNodeData>();
        List<int> edgeConnectedNodeIDs = new List<int>();
        List<graphEdgeData> foundEdgeList = new List<graphEdgeData>();

        if (selectedEdgeList.Count == 0)
        {
            LogError("GetAllEdgeConnectedNodes(" + parentNode.nodeText + ") edgeList is empty!");
            return null;
        }
        else
        {
            foreach (graphEdgeData edgeData in selectedEdgeList)
            {
                if (edgeData.source == parentNode.id)
                {
                    edgeConnectedNodeIDs.Add(edgeData.target);
                    foundEdgeList.Add(edgeData);
                }
            }

            if (edgeConnectedNodeIDs.Count > 0)
            {
                foreach (int edgeConnectedNodeID in edgeConnectedNodeIDs)
                {
                    graphNodeData foundNode = GetNodeByID(edgeConnectedNodeID, nodeSearchList);
                    if (foundNode != null)
                        edgeConnectedNodeNames.Add(foundNode);
                }

                if (edgeConnectedNodeNames.Count > 0)
                {
                    // Edges are removed only when at least one child was found. All matched edges
                    // are removed, including any whose target node was missing.
                    if (deleteFoundEdges)
                    {
                        foreach (graphEdgeData foundEdge in foundEdgeList)
                        {
                            selectedEdgeList.Remove(foundEdge);
                        }
                    }
                    return edgeConnectedNodeNames;
                }

                else
                    return null;
            }
            else
                return null;
        }
    }

    /// <summary>
    /// Walks up single-parent links until it reaches a State node, and parses that node's text as a
    /// StoryState. For example, Step, then Story, then State "Act1" gives StoryState.Act1 if such a
    /// name exists; otherwise Enum.Parse throws.
    /// </summary>
    public static StoryState GetSelectedNodeParentState(graphNodeData selectedNode, List<graphEdgeData> selectedEdgeList, List<graphNodeData> nodeSearchList)
    {
        List<graphNodeData> edgeParentNodes = GetAllEdgeParentNodes(selectedNode, selectedEdgeList, nodeSearchList);
        // A node with no parents belongs to the Global state.
        if (edgeParentNodes == null || edgeParentNodes.Count == 0)
            return StoryState.Global;
        else if (edgeParentNodes.Count > 1)
        {
            // More than one parent anywhere on the chain is logged, and the result is
            // StoryState.Null.
            LogError("STORY Node: " + selectedNode.nodeText + " has  " + edgeParentNodes.Count + " parent nodes! (It must have ONLY 1)");
            return StoryState.Null;
        }
        else
        {
            graphNodeData parentNode = edgeParentNodes[0];

            if (parentNode.nodeType == NodeType.State)
                return (StoryState)Enum.Parse(typeof(StoryState), parentNode.nodeText);
            else
                return GetSelectedNodeParentState(parentNode, selectedEdgeList, nodeSearchList);
        }
    }

    /// <summary>
    /// Walks up parent links until it reaches a Story node and returns that node's text. When a
    /// node has several parents, only the first is followed.
    /// </summary>
    public static string GetSelectedNodeParentStory(graphNodeData selectedNode, List<graphEdgeData> selectedEdgeList, List<graphNodeData> nodeSearchList)
    {
        List<graphNodeData> edgeParentNodes = GetAllEdgeParentNodes(selectedNode, selectedEdgeList, nodeSearchList);
        if (edgeParentNodes == null || edgeParentNodes.Count == 0)
        {
            // A node with no parent ends the walk with null. The same walk may already have been
            // logged by GetAllEdgeParentNodes.
            LogError("Node: " + selectedNode.nodeText + " is missing a parent Node!");
            return null;
        }
        else
        {
            graphNodeData parentNode = edgeParentNodes[0];

            if (parentNode.nodeType == NodeType.Story)
                return parentNode.nodeText;
            else
                return GetSelectedNodeParentStory(parentNode, selectedEdgeList, nodeSearchList);
        }
    }

    /// <summary>
    /// Linear search that returns the first node with the id, or null.
    /// </summary>
    public static graphNodeData GetNodeByID(int selectedID, List<graphNodeData> selectedNodeList)
    {
        for (int i = 0; i < selectedNodeList.Count; i++)
        {
            graphNodeData node = selectedNodeList[i];

            if (node.id == selectedID)
            {
                return node;
            }
        }

        return null;
    }

    /// <summary>
    /// Works on the raw GraphML Node and Edge records, using their string ids. It returns the
    /// targets of selectedNode's outgoing edges in nodeList order, or null if there are none.
    /// </summary>
    public static List<Node> GetEdgeConnectedNodes(Node selectedNode, List<Edge> edgeList, List<Node> nodeList)
    {
        List<Node> edgeConnectedNodeNames = new List<Node>();
        List<string> edgeConnectedNodeIDs = new List<string>();

        foreach (Edge edge in edgeList)
        {
            if (edge.Source == selectedNode.Id)
            {
                edgeConnectedNodeIDs.Add(edge.Target);
            }
        }

        if (edgeConnectedNodeIDs.Count > 0)
        {
            foreach (Node node in nodeList)
            {
                if (edgeConnectedNodeIDs.Contains(node.Id))
                {
                    edgeConnectedNodeNames.Add(node);
                }
            }

            if (edgeConnectedNodeNames.Count > 0)
                return edgeConnectedNodeNames;
            else
                return null;
        }
        else
            return null;
    }

    /// <summary>
    /// Gathers the actor property names used by story trigger nodes and split steps, leaving out
    /// the ones marked as actor knowledge. Each name is included once.
    /// </summary>
    public static List<ActorProperty> BuildStoryActorPropertyList(List<graphNodeData> storyTriggerNodes, List<graphNodeData> storyStepNodes)
    {
        List<ActorProperty> allActorProperties = new List<ActorProperty>();
        List<string> allFoundPropertyNames = new List<string>();

        foreach (var triggerNode in storyTriggerNodes)
        {
            if(!triggerNode.isActorKnowledge)
                allFoundPropertyNames.Add(triggerNode.nodeText);
        }

        foreach (var stepNode in storyStepNodes)
        {
            if(stepNode.nodeType == NodeType.ActorPropertySplit && !stepNode.isActorKnowledge)
                allFoundPropertyNames.Add(stepNode.nodeText);
        }

        // The HashSet removes repeated names, but the resulting order is not tied to the input
        // order.
        List<string> removedDuplicates= new HashSet<string>(allFoundPropertyNames).ToList();

        foreach (var duplicate in removedDuplicates)
        {
            // The result list is handed to each ActorProperty constructor. This method never adds
            // to it itself, so its contents come from that constructor.
            new ActorProperty(duplicate, allActorProperties);
        }

        return allActorProperties;
    }

    /// <summary>
    /// Lists every step of the given type across the preset scripts as text lines, or returns null
    /// when there is none. The reported value depends on the step type.
    /// </summary>
    public static string FindNodesOfStepType(StepType selectedType, GameObject contentManagerInstance)
    {
        List<Script> allScriptList = contentManagerInstance.GetComponent<Dialog_Manager>().presetAllScriptsList;

        string stepMatches = "";
        foreach (Script scriptData in allScriptList)
        {
            for (int i = 0; i < scriptData.scriptStepsList.Count; i++)
            {
                ScriptStep scriptDataStepData = scriptData.scriptStepsList[i];
                if (scriptDataStepData.stepType == selectedType)
                {
                    string selectedResult = scriptDataStepData.textLine;
                    // Audio steps report the audio name and animation steps report the animation,
                    // because their textLine does not carry the value being searched.
                    if (scriptDataStepData.stepType == StepType.PlayAudio || scriptDataStepData.stepType == StepType.PlayAudioOverlap)
                        selectedResult = scriptDataStepData.selectedAudioName;
                    else if (scriptDataStepData.stepType == StepType.PlayAnimJoiner || scriptDataStepData.stepType == StepType.PlayAnimOwner)
                        selectedResult = scriptDataStepData.stepSelectedAnim.ToString();

                    stepMatches += "ScriptStep (" + i + ") [" + scriptDataStepData.stepType + "]: [" + scriptData.parentDialogFile + "] " + scriptData.scriptTitle + " (" + scriptDataStepData.stepActor + "): " + selectedResult + "\n";
                }
            }
        }

        if (string.IsNullOrEmpty(stepMatches))
            return null;

        return stepMatches;
    }

    /// <summary>
    /// Lists every preset script step whose actor equals selectedActor, or returns null when there
    /// is none.
    /// </summary>
    public static string FindNodesWithActor(Manager.Actors selectedActor, GameObject contentManagerInstance)
    {
        List<Script> allScriptList = contentManagerInstance.GetComponent<Dialog_Manager>().presetAllScriptsList;

        string stepMatches = "";

        foreach (Script scriptData in allScriptList)
        {
            foreach (ScriptStep scriptDataStepData in scriptData.scriptStepsList)
            {
                if (scriptDataStepData.stepActor == selectedActor)
                {
                    stepMatches += "SCRIPT STEP [" + scriptDataStepData.stepType + "]: [" + scriptData.parentDialogFile + "] " + scriptData.scriptTitle + " - " + scriptDataStepData.stepActor + " - " + scriptDataStepData.textLine + "\n";
                }
            }
        }
        
        if (string.IsNullOrEmpty(stepMatches))
            return null;

        return stepMatches;
    }
    

    /// <summary>
    /// Searches regular and sequence scripts, and optionally dialog names, for selectedString. It
    /// returns the joined match lines or null. Only step types whose filter state is true are
    /// searched, so an all-off filter finds no script steps.
    /// </summary>
    public static string FindSelectedStringInStaticData(string selectedString, GameObject contentManagerInstance, List<StepTypeFilter> selectedStepTypes, bool exactMatch, bool includeDialogs, Manager.Actors selectedActor)
    {
        List<Script> allScriptList = contentManagerInstance.GetComponent<Dialog_Manager>().presetAllScriptsList;
        List<Script> allSequenceScriptlist = contentManagerInstance.GetComponent<Dialog_Manager>().presetAllSequencesScriptList;
        List<actorDialog> allDialogList = contentManagerInstance.GetComponent<Dialog_Manager>().presetAllDialogList;
        List<actorDialog> allSequenceDialogList = contentManagerInstance.GetComponent<Dialog_Manager>().presetAllSequencesList;

        List<string> validStepTypes = new List<string>();
        string stepMatches = "";

        foreach (var stepFilter in selectedStepTypes)
        {
            // Step types are compared by their names as strings.
            if (stepFilter.state)
                validStepTypes.Add(stepFilter.selectedStep.ToString());
        }

        stepMatches += GetPropertyMatchOnScriptList(allScriptList, selectedString, validStepTypes, exactMatch, selectedActor);
        stepMatches += GetPropertyMatchOnScriptList(allSequenceScriptlist, selectedString, validStepTypes, exactMatch, selectedActor);

        if (includeDialogs)
        {
            stepMatches += GetPropertyMatchOnDialogList(allDialogList, selectedString, exactMatch);
            stepMatches += GetPropertyMatchOnDialogList(allSequenceDialogList, selectedString, exactMatch);
        }

        if (string.IsNullOrEmpty(stepMatches))
            return null;

        return stepMatches;
    }
    
    /// <summary>
    /// Matches dialog names. A partial match uses case-sensitive Contains, and an exact match uses
    /// string equality.
    /// </summary>
    private static string GetPropertyMatchOnDialogList(List<actorDialog> selectedDialogList, string selectedString, bool exactMatch)
    {
        string stepMatches = "";
            foreach (actorDialog dialogData in selectedDialogList)
            {
                if ((!exactMatch && dialogData.dialogName.Contains(selectedString)) || (exactMatch && dialogData.dialogName == selectedString))
                {
                    stepMatches += "ACTOR DIALOG [" + dialogData.dialogName + " (" + dialogData.parentDialogFile + ") ]\n";
                }
            }

            return stepMatches;
    }

    /// <summary>
    /// Checks each step against three filters: allowed type, text match, and actor, where None
    /// means any actor. The text compared is the same per-type value that FindNodesOfStepType
    /// reports.
    /// </summary>
    private static string GetPropertyMatchOnScriptList(List<Script> selectedScriptList, string selectedString, List<string> validStepTypes, bool exactMatch, Manager.Actors selectedActor = Manager.Actors.None)
    {
        string stepMatches = "";
        foreach (Script scriptData in selectedScriptList)
        {
            for (int i = 0; i < scriptData.scriptStepsList.Count; i++)
            {
                ScriptStep scriptDataStepData = scriptData.scriptStepsList[i];
                string selectedResult = scriptDataStepData.textLine;
                if (scriptDataStepData.stepType == StepType.PlayAudio || scriptDataStepData.stepType == StepType.PlayAudioOverlap)
                    selectedResult = scriptDataStepData.selectedAudioName;
                else if (scriptDataStepData.stepType == StepType.PlayAnimJoiner || scriptDataStepData.stepType == StepType.PlayAnimOwner)
                    selectedResult = scriptDataStepData.stepSelectedAnim.ToString();

                if (validStepTypes.Contains(scriptDataStepData.stepType.ToString()))
                    if ((!exactMatch && selectedResult.Contains(selectedString)) || (exactMatch && selectedResult == selectedString))
                        if (selectedActor == Manager.Actors.None || (selectedActor != Manager.Actors.None && scriptDataStepData.stepActor == selectedActor))
                            stepMatches += "SCRIPT STEP [" + scriptDataStepData.stepType + "]: [" + scriptData.parentDialogFile + "] " + scriptData.scriptTitle + "_ID_" + i.ToString("00") + " - " + scriptDataStepData.stepActor + " - " + selectedResult + "\n";
            }
        }

        return stepMatches;
    }

    /// <summary>
    /// Finds where a property or knowledge name is used: as exact textLine in preset scripts (not
    /// sequence scripts), optionally in dialog knowledge lists, update groups and child names, and
    /// optionally in actor story split steps and triggers. It returns null when nothing matches.
    /// </summary>
    public static string FindSelectedPropertyVariableInStaticData(string selectedPropertyName, GameObject contentManagerInstance, List<StepTypeFilter> selectedStepTypes, bool includeDialogs, bool includeStory)
    {
        List<Script> allScriptList = contentManagerInstance.GetComponent<Dialog_Manager>().presetAllScriptsList;
        List<actorDialog> allDialogList = contentManagerInstance.GetComponent<Dialog_Manager>().presetAllDialogList;

        List<string> validStepTypes = new List<string>();
        string stepMatches = "";

        foreach (var stepFilter in selectedStepTypes)
        {
            if(stepFilter.state)
                validStepTypes.Add(stepFilter.selectedStep.ToString());
        }

        foreach (Script scriptData in allScriptList)
        {
            foreach (ScriptStep scriptDataStepData in scriptData.scriptStepsList)
            {
                // Only the textLine is compared here, unlike the string search, so audio and
                // animation names are not matched.
                if (validStepTypes.Contains(scriptDataStepData.stepType.ToString()))
                {
                    if (scriptDataStepData.textLine == selectedPropertyName)
                        stepMatches += "SCRIPT STEP [" + scriptDataStepData.stepType + "]: " + scriptData.scriptTitle + " (" + scriptData.parentDialogFile + ")  - " + scriptDataStepData.stepActor + " - " + scriptDataStepData.textLine + "\n";
                }
            }
        }

        if (includeDialogs)
        {
            foreach (actorDialog dialogData in allDialogList)
            {
                foreach (string availableKnowledge in dialogData.availableKnowledgeList)
                {
                    if (availableKnowledge == selectedPropertyName)
                        stepMatches += "DIALOG [AvailableKnowledgeList]: " + dialogData.dialogName + " (" + dialogData.parentDialogFile + ")  contains " + selectedPropertyName + "\n";
                }

                foreach (string unavailableKnowledge in dialogData.unavailableKnowledgeList)
                {
                    if (unavailableKnowledge == selectedPropertyName)
                        stepMatches += "DIALOG [UnavailableKnowledgeList] : " + dialogData.dialogName + " (" + dialogData.parentDialogFile + ") contains " + selectedPropertyName + "\n";
                }

                foreach (ScriptGroup updateScriptGroup in dialogData.actorKnowledgeScriptGroups)
                {
                    if (updateScriptGroup.parentKnowledge == selectedPropertyName)
                        stepMatches += "DIALOG [UPDATE]: " + dialogData.dialogName + " (" + dialogData.parentDialogFile + ")  - " + updateScriptGroup.scriptGroupName + " contains " + selectedPropertyName + "\n";
                }

                foreach (string childDialogName in dialogData.childrenDialogNames)
                {
                    if (childDialogName == selectedPropertyName)
                        stepMatches += "DIALOG [CHILDREN]: " + dialogData.dialogName + " (" + dialogData.parentDialogFile + ")  has child " + selectedPropertyName + "\n";
                }
            }
        }

        // The story data comes from Knowledge_Manager, not Dialog_Manager. It covers each actor's
        // split steps, global triggers and the monitor triggers of every story.
        if (includeStory)
        {
            foreach (ActorContent actorContent in contentManagerInstance.GetComponent<Knowledge_Manager>().allActorsContent)
            {
                foreach (StoryStep actorStoryStep in actorContent.storyStepList)
                {
                    if (actorStoryStep.content == StoryStepContent.ActorPropertySplit && actorStoryStep.actorPropertyName == selectedPropertyName)
                        stepMatches += "STORY [ActorPropertySplit]: " + actorContent.actor.ToString().ToUpper() + " with node: " + actorStoryStep.contentName + "[" + actorStoryStep.id + "] child of " + actorStoryStep.parentStoryName + " contains " + selectedPropertyName + "\n";
                }

                foreach (StoryTrigger actorWorldTrigger in actorContent.globalTriggerList)
                {
                    if (actorWorldTrigger.name == selectedPropertyName)
                        stepMatches += "STORY [Trigger]: " + actorContent.actor.ToString().ToUpper() + " globalTriggerList Trigger with ENTRY [" + actorWorldTrigger.entryName + "] and EXIT[" + actorWorldTrigger.exitName + "], matches " + selectedPropertyName + "\n";
                }

                foreach (Story actorStory in actorContent.storyList)
                {
                    foreach (StoryTrigger actorStoryTrigger in actorStory.monitorTriggerList)
                    {
                        if (actorStoryTrigger.name == selectedPropertyName)
                            stepMatches += "STORY [Trigger]: " + actorContent.actor.ToString().ToUpper() + " in " + actorStory.title + " monitorTriggerList Trigger with ENTRY [" + actorStoryTrigger.entryName + "] and EXIT[" + actorStoryTrigger.exitName + "], matches " + selectedPropertyName + "\n";
                    }
                }
            }
        }

        if (string.IsNullOrEmpty(stepMatches))
            return null;

        return stepMatches;
    }
}
