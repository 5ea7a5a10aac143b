using System;

public enum CombinationType
{
    /// <summary>
    /// None is 0, so an unset combination has no type; the others follow as 1 to 4.
    /// </summary>
    None,
    Line, // generic line to be played at end of coversation, usually for moving conversation along or responses
    Action, // does action for user
    Random, // goes through list of specified lines and plays each, then randomizes them, not atomic on linesAll can also be exceptions when conditions are specified (if some object gets closer)
    Reaction,
}
