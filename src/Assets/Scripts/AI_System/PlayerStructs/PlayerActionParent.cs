/*
 * Holds the key fields of a parent action: its name, two target Transforms, dialog, position and
 * extra parameter. The default constructor makes an empty record with ActionID.None. The other two
 * copy these fields from a PlayerAction or from another parent record, so the Transforms are
 * shared with the source rather than duplicated.
 */
using UnityEngine;

[System.Serializable]
public class PlayerActionParent
{
    public ActionID actionName;
    public Transform selectedObject;
    public Transform secondaryObject;
    public actorDialog selectedDialog;
    public Vector3 selectedPosition;
    public PlayerActionParameter extraParameter;

    public PlayerActionParent()
    {
        actionName = ActionID.None;
        selectedObject = null;
        secondaryObject = null;
        selectedDialog = null;
        selectedPosition = Vector3.zero;
        extraParameter = PlayerActionParameter.None;
    }

    public PlayerActionParent(PlayerAction referenceAction)
    {
        actionName = referenceAction.actionName;
        selectedObject = referenceAction.selectedObject;
        secondaryObject = referenceAction.secondaryObject;
        selectedDialog = referenceAction.selectedDialog;
        selectedPosition = referenceAction.selectedPosition;
        extraParameter = referenceAction.extraParameter;
    }
    public PlayerActionParent(PlayerActionParent referenceParentAction)
    {
        actionName = referenceParentAction.actionName;
        selectedObject = referenceParentAction.selectedObject;
        secondaryObject = referenceParentAction.secondaryObject;
        selectedDialog = referenceParentAction.selectedDialog;
        selectedPosition = referenceParentAction.selectedPosition;
        extraParameter = referenceParentAction.extraParameter;
    }
}
