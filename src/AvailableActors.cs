/// <summary>Name of recorded actor voices.</summary>
public enum AvailableActors
{
    /// <summary>
    /// None is 0; the recorded voices are 1 to 6 in declared order.
    /// </summary>
    None,
    Player,
    Wife,
    Cop,
    Father_Real,
    Father_Dream,
    Player_Young,
}
