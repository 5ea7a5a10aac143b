/// <summary>
/// Contains all the knowledge types that exist in the game.
/// Whenever a knowledge update is triggered, it contains an instance of this enum to specify which specific knowledge has been updated.
/// </summary>
public enum KnowledgeType
{
    None = 0,

    Trophy = 1,

    // Restart scenes:
    RestartDay = 2,
    RestartDrugged = 3,
    RestartExitApartment = 4,
    RestartExitApartmentAlone = 5,
    RestartElectrocuted = 6,
    RestartBeatUp = 7,
    RestartSuffocated = 8,
    RestartHeadButted = 9,
    RestartShotHimself = 10,
    RestartShotByWife = 11,
    RestartShotByCop = 12,
    RestartForgetEverything = 13,
    RestartOutOfTime = 14,
    RestartRedeemedAll = 15,
    RestartFlashbackOffice = 16,
    RestartExitOffice = 17,
    RestartBackToReality = 18,
    RestartIdleMoment = 19,
    RestartBetrayWife = 20,
    RestartConfessWife = 21,
    RestartLieWife = 22,
    RestartBeAlone = 23,
    /// <summary>
    /// Normal and NotRestartPrimary are aliases of None, so all three equal 0 and compare equal.
    /// ToString may print any of the three names for that value.
    /// </summary>
    Normal = None,
    NotRestartPrimary = None,
}
