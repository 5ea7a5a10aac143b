/// <summary>
/// Describes the different ways in which the game can be paused.
/// </summary>
public enum PauseType
{
    MenuPause = 0,
    /// <summary>
    /// InGamePause and StartSequence take the implicit values 1 and 2. Inserting a member before
    /// them shifts those values.
    /// </summary>
    InGamePause,
    StartSequence,
    ManagerPause = 3,
}
