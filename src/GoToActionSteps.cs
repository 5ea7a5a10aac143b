/// <summary>For internal usage (GoToAction).</summary>
public enum GoToActionSteps
{
    /// <summary>
    /// None is 0; Start through EndGoTo are 1 to 4 in declared order.
    /// </summary>
    None,
    Start,
    MoveAgent,
    StoppingAgent,
    EndGoTo,
}
