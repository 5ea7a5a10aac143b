using UnityEngine;

/// <summary>
/// Current state of the player's action. Clone copies all three fields, so one instance can be
/// saved and later restored from another.
/// </summary>
[System.Serializable]
public class PlayerInteraction
{
    // Current Player Action
    public PlayerActions activePlayerAction;                    // The current player action - including all the major actions in a type of enum
    public PlayerActionAnims activeActionAnim;                  // The current side action's animation - actions are collated in an array and an int key is assigned
    public GoToActionSteps activeGoToActionStep;                // The active GoTo Action Step - split in 3 segments

    #region ACTIVE VARIABLES CLEAR & CLONE
    // CLEAR active player interaction variables
    public void Clear()
    {
        // The cleared state is Idle rather than a None value.
        activePlayerAction = PlayerActions.Idle;
        activeActionAnim = PlayerActionAnims.None;
        activeGoToActionStep = GoToActionSteps.None;
    }

    public void Clone(PlayerInteraction selectedInteraction)
    {
        activePlayerAction = selectedInteraction.activePlayerAction;
        activeActionAnim = selectedInteraction.activeActionAnim;
        activeGoToActionStep = selectedInteraction.activeGoToActionStep;
    }
    #endregion
}
