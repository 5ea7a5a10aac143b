/// <summary>Image of the thunderbolt in seconds of GameSave.Time.time.</summary>
public enum EventsTiming
{
    Start, // 0
    StormFar = 100, // 100
    SongStart = 230, // 230
    CopEnterHouse = 270, // 270
    CarlaCall = 272, // 272
    StormStarts = 285, // 285
    BigThunder = 360, // 360
    PoliceArrival = 510, // 510
    ScaledApartmentLoopTime = 600,
    /// <summary>
    /// This is the only negative value; every other value rises from Start at 0.
    /// </summary>
    OfficeLoopTime = -120,

}
