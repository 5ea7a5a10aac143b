/// <summary>
/// The logs that occur in our game are all associated with a type of log line, based on what type of event has occurred.
/// When new logs are broadcast, one of these types is used to categorise them.
/// </summary>
public enum LogLineType
{
    /// <summary>
    /// Action is 0, so a log line type that is never set defaults to Action.
    /// </summary>
    Action = 0,
    Dialog = 1,
    Detail = 2,
    Animation = 3,
    Narrative = 4,
    Trigger = 5,
    Knowledge = 6,
    Manager = 7,
    GoTo = 8,
    Cutscene = 9,
    Marker = 10,
    Audio = 11,
}
