/// <summary>When an action is done animating.</summary>
public enum ActionAnimationState
{
    /// <summary>
    /// None comes last, at 5, so an unset field holds StartAction (0), not None.
    /// </summary>
    StartAction,        // Start animating
    EndAction,          // Done animating
    AtIdle,             // Done animating, and is in the ideal position
    Interrupted,        // Interrupted during animation
    ForcedToIdle,       // Forced to idle position
    None,
}
