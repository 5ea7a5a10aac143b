/*
 * Describes one queued player action: its ActionID plus the objects, position, text, time, dialog,
 * audio event and animation it acts on. Every constructor that takes an ActionID goes through
 * InternalPlayerAction, which draws a fresh ID from the static Manager.actionIDCounter and derives
 * the two helper bools from the action name. Clone copies another action along with its ID, while
 * CloneAndResetActiveProperties copies it under a newly drawn ID; both leave isActive false.
 * IsActionEqual compares content only, so copies can be matched whatever their IDs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerAction
{
    /// <summary>
    /// Kept in step with actionName as its ToString text by InternalPlayerAction and both clone
    /// methods; Clear sets it to an empty string.
    /// </summary>
    public string actionNameAsString;

    // Action variables
    public ActionID actionName = ActionID.None;
    public bool isActive = false;
    /// <summary>
    /// Stays 0 after the parameterless constructor and after Clear; otherwise it holds the counter
    /// value drawn when the action was built or cloned with a reset.
    /// </summary>
    public int uniqueActionID = 0;
    public ActionGlobalProperties actionProperties;
    public PlayerActionParameter extraParameter = PlayerActionParameter.None;
    public PlayerActionParent goToParentAction;

    // Action permanent variable
    public Transform selectedObject = null;
    public Transform secondaryObject = null;
    public Vector3 selectedPosition = Vector3.zero;
    public string selectedText = null;
    public float selectedTime = 0.0f;
    public actorDialog selectedDialog = null;
    /// <summary>
    /// The constructors overwrite this default with their argument, so the two shorter constructors
    /// leave it null.
    /// </summary>
    public DialogLine dialogLine = new DialogLine();
    public OneShotEvent selectedAudioEvent = OneShotEvent.None;
    public PlayerActionAnims selectedActionAnim = PlayerActionAnims.None;

    // Parent Action Helper Bools
    public bool storeIfInterrupted = false;
    public bool doesntRequireGoTo = false;

    #region INITIALIZE OVERRIDES
    
    /// <summary>
    /// Draws no ID and derives no helper bools; every field keeps its initializer value.
    /// </summary>
    public PlayerAction() { }

    /// <summary>
    /// Only the action name is set; the object, dialog and event fields stay empty and
    /// extraParameter is None.
    /// </summary>
    public PlayerAction(ActionID selectedActionName)
    {
        InternalPlayerAction(selectedActionName, null, null, Vector3.zero, null, "", 
            0.0f, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None);
    }
    public PlayerAction(ActionID selectedActionName, PlayerActionParameter extraParameter, Transform selectedObject)
    {
        InternalPlayerAction(selectedActionName, selectedObject, null, Vector3.zero, null, "", 0.0f,
            null, OneShotEvent.None, PlayerActionAnims.None, extraParameter);
    }
    public PlayerAction(ActionID selectedActionName, Transform selectedObject, Transform secondaryObject, Vector3 selectedPosition,
        DialogLine selectedDialogLine, string selectedText, float selectedTime, actorDialog selectedDialog, OneShotEvent selectedAudioEvent,
        PlayerActionAnims selectedActionAnim, PlayerActionParameter extraParameter)
    {
        InternalPlayerAction(selectedActionName, selectedObject, secondaryObject, selectedPosition, selectedDialogLine, selectedText, selectedTime, selectedDialog,
            selectedAudioEvent, selectedActionAnim, extraParameter);
    }
    #endregion

    // Add New Player Action to the Action List
    void InternalPlayerAction(ActionID selectedActionName, Transform selectedObject, Transform secondaryObject, Vector3 selectedPosition, DialogLine selectedDialogLine, string selectedText, float selectedTime, actorDialog selectedDialog, OneShotEvent selectedAudioEvent, PlayerActionAnims selectedActionAnim, PlayerActionParameter extraParameter)
    {
        // Add up to the general Action ID
        Manager.actionIDCounter++;
        // Pre-incrementing the shared counter gives each new action the next value: a counter at
        // 41 becomes 42, and the action takes 42.
        uniqueActionID = Manager.actionIDCounter;
        
        // Cache the Name of the Action in C# & Lua
        actionNameAsString = selectedActionName.ToString();
        // actionName must be assigned before the next two calls, because both switch on this field
        // rather than on the argument; swapping the order would derive the bools from the previous
        // name.
        actionName = selectedActionName;
        storeIfInterrupted = StoreIfInterrupted();
        doesntRequireGoTo = DoesNotRequireGoTo();

        // Optional variables
        this.extraParameter = extraParameter;

        // The Variable for the Action
        this.selectedObject = selectedObject;
        this.secondaryObject = secondaryObject;
        this.selectedPosition = selectedPosition;
        dialogLine = selectedDialogLine;
        this.selectedText = selectedText;
        this.selectedTime = selectedTime;
        this.selectedDialog = selectedDialog;
        this.selectedAudioEvent = selectedAudioEvent;
        this.selectedActionAnim = selectedActionAnim;
        // Each new action starts with its own empty parent record, whose actionName is
        // ActionID.None.
        goToParentAction = new PlayerActionParent();
    }

    #region ACTIVE VARIABLES CLEAR & CLONE3
    // CLEAR PlayerAction's variables
    public void Clear()
    {
        // Returns the action to an empty state with ID 0; doesntRequireGoTo keeps its value, and
        // dialogLine becomes null rather than a new DialogLine.
        actionNameAsString = "";
        actionName = ActionID.None;
        isActive = false;
        uniqueActionID = 0;
        storeIfInterrupted = false;
        extraParameter = PlayerActionParameter.None;
        // A fresh parent object is assigned, so clearing this action does not alter a parent
        // record that a clone still shares.
        goToParentAction = new PlayerActionParent();
        selectedObject = null;
        secondaryObject = null;
        selectedPosition = Vector3.zero;
        dialogLine = null;
        selectedText = null;
        selectedTime = 0.0f;
        selectedDialog = null;
        selectedAudioEvent = OneShotEvent.None;
        selectedActionAnim = PlayerActionAnims.None;
    }

    // CLONE including unique ActionID, not including isActive. 
    public void Clone(PlayerAction selectedAction)
    {
        // The name string is rebuilt from the source's actionName rather than copied from its
        // actionNameAsString.
        actionNameAsString = selectedAction.actionName.ToString();
        actionName = selectedAction.actionName;
        uniqueActionID = selectedAction.uniqueActionID;
        storeIfInterrupted = selectedAction.storeIfInterrupted;
        doesntRequireGoTo = selectedAction.doesntRequireGoTo;
        extraParameter = selectedAction.extraParameter;
        // goToParentAction, dialogLine and the Transforms are copied as references, so the clone
        // and the source share the same parent record afterwards.
        goToParentAction = selectedAction.goToParentAction;
        selectedObject = selectedAction.selectedObject;
        secondaryObject = selectedAction.secondaryObject;
        selectedPosition = selectedAction.selectedPosition;
        dialogLine = selectedAction.dialogLine;
        selectedText = selectedAction.selectedText;
        selectedTime = selectedAction.selectedTime;
        selectedDialog = selectedAction.selectedDialog;
        selectedAudioEvent = selectedAction.selectedAudioEvent;
        selectedActionAnim = selectedAction.selectedActionAnim;
        // isActive is forced false even when the source is active, so the copy starts inactive.
        isActive = false;
    }

    // CLONE and Reset only ActiveProperties. If this is the primary ActivePlayerAction being added to the Queue. If not, use Clone()
    public void CloneAndResetActiveProperties(PlayerAction selectedAction)
    {
        actionNameAsString = selectedAction.actionName.ToString();
        actionName = selectedAction.actionName;
        // Unlike Clone, this draws a new ID, so the copy no longer matches the source by
        // uniqueActionID.
        Manager.actionIDCounter++;
        uniqueActionID = Manager.actionIDCounter;
        storeIfInterrupted = selectedAction.storeIfInterrupted;
        doesntRequireGoTo = selectedAction.doesntRequireGoTo;
        extraParameter = selectedAction.extraParameter;
        goToParentAction = selectedAction.goToParentAction;
        selectedObject = selectedAction.selectedObject;
        secondaryObject = selectedAction.secondaryObject;
        selectedPosition = selectedAction.selectedPosition;
        dialogLine = selectedAction.dialogLine;
        selectedText = selectedAction.selectedText;
        selectedTime = selectedAction.selectedTime;
        selectedDialog = selectedAction.selectedDialog;
        selectedAudioEvent = selectedAction.selectedAudioEvent;
        selectedActionAnim = selectedAction.selectedActionAnim;
        isActive = false;
    }
    #endregion

    // Explicitly states DoesNotRequireGoToAction
    public bool DoesNotRequireGoTo()
    {
        bool doesntRequireGoToAction = false;

        // Returns true only for the six listed actions; every other ActionID, None included, gives
        // false.
        switch (actionName)
        { 
            case ActionID.FireGunAction:
            case ActionID.PlayAudioAction:
            case ActionID.HandcuffReleaseAction:
            case ActionID.SayLineAction:
            case ActionID.SaySingleThoughtAction:
            case ActionID.UsePickUpObjectAction:
                doesntRequireGoToAction = true;
                break;
            default:
                break;
        }
        return doesntRequireGoToAction;
    }

    public bool StoreIfInterrupted()
    {
        // Starts true, so any ActionID not listed below counts as one to store when interrupted.
        // SayLineAction and SaySingleThoughtAction are also in DoesNotRequireGoTo, so they skip
        // the go-to and are not stored.
        bool isInterruptible = true;

        switch (actionName)
        { 
            case ActionID.GoToAction:
            case ActionID.StopGoToAction:
            case ActionID.StandUpAction:
            case ActionID.DodgeDoorAction:
            case ActionID.DodgeActorAction:
            case ActionID.FaceEachOtherAction:
            case ActionID.LockActorAction:
            case ActionID.WaitForDoorToMoveAction:
            case ActionID.WaitForDoorAction:
            case ActionID.SayLineAction:
            case ActionID.SaySingleThoughtAction:
            case ActionID.SortObjectCombinationAction:
            case ActionID.GroupSelectedActions:
            case ActionID.DescribePickUpObjectAction:
            case ActionID.UpdatePlayerStoryAction:
            case ActionID.PassOutAction:
            case ActionID.SpeedUpTimeAction:
            case ActionID.AlignToTargetAction:
            case ActionID.LookAtPositionAction:
            case ActionID.LookAtTargetAction:
            case ActionID.WaitForActorAction:
            case ActionID.ReactionAction:
            case ActionID.UseContainerAction:
                isInterruptible = false;
                break;
            default:
                break;
        }

        return isInterruptible;
    }

    public bool IsActionEqual(PlayerAction newAction)
    {
        // Compares content fields only; uniqueActionID, isActive, actionNameAsString,
        // goToParentAction and the helper bools are ignored, so an action and its
        // CloneAndResetActiveProperties copy compare equal. Vector3 == treats near-equal positions
        // as equal, while selectedTime must match exactly.
        if (actionName == newAction.actionName
            && extraParameter == newAction.extraParameter
            && selectedObject == newAction.selectedObject
            && secondaryObject == newAction.secondaryObject
            && selectedPosition == newAction.selectedPosition
            && dialogLine == newAction.dialogLine
            && selectedText == newAction.selectedText
            && selectedTime == newAction.selectedTime
            && selectedDialog == newAction.selectedDialog
            && selectedAudioEvent == newAction.selectedAudioEvent
            && selectedActionAnim == newAction.selectedActionAnim)
            return true;
        return false;
    }
}
