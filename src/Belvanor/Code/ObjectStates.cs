/// <summary>
/// The different types of object states the game can have.
/// </summary>
public enum ObjectStates
{
    /// <summary>
    /// None is 0, so a field that is never set reads as None, not Empty.
    /// </summary>
    None = 0,
    Empty = 1,
    Full = 2,
    ActorBody = 3,
    Locked = 4,
}
