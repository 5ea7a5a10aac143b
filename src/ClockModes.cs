/// <summary>State of the clock.</summary>
public enum ClockModes
{
    /// <summary>
    /// GameTime is 0 and therefore the default; there is no None member.
    /// </summary>
    GameTime,
    GameTimeNegative,
    Cutscene,
    Manual,
    Stopped,
}
