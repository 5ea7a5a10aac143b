/// <summary>State of an actor's emotions (for certain actions).</summary>
public enum EmotionalState
{
    /// <summary>
    /// None is 0, so an unset state is None.
    /// </summary>
    None,
    Crying,
    Breathing,
    HummingDinner,
}
