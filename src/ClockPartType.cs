/// <summary>Designates a part to be driven by a clock.</summary>
public enum ClockPartType
{
    /// <summary>
    /// None is 0, the value of any unset field.
    /// </summary>
    None,
    HandSeconds,
    HandMinutes,
    Ring,
}
