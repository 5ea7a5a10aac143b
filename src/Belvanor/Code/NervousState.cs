/// <summary>
/// The game supports different 'nervous states' that the player can be in.
/// </summary>
public enum NervousState
{
    /// <summary>
    /// None is 0, the value held when no nervous state is set.
    /// </summary>
    None = 0,
    Suicide = 1,
    KnifeAttackWife = 2,
}
