/// <summary>ID for certain SFX events.</summary>
public enum AudioEventInstanceID
{
    None,
    #region World
    AmbienceApartment,
    ThunderFar,
    ThunderClose,
    ThunderStormStart,
    NeighbourTV,
    NeighbourBaby,
    RainWindow,
    AmbienceApartmentRain,
    AmbienceApartmentRainBack,
    FridgeHumming,
    #endregion World
    #region RoomTone
    /// <summary>
    /// The explicit 12 leaves 11 unnamed after FridgeHumming at 10, and the two members that follow
    /// count up to 14.
    /// </summary>
    BED_RoomTone = 12,
    BED_Alone_RoomTone,
    BED_Office_RoomTone,
    #region WithSarah
    /// <summary>
    /// Each room block starts at a multiple of ten (20, 30, 40, 50). C# silently allows duplicate
    /// values, so a block that grows past the next anchor would share numbers with it.
    /// </summary>
    PS_Bathroom_Neighbor = 20,
    PS_Bathroom_Pipes,
    PS_Bathroom_Window,
    PS_LivingRoom_Corridor = 30,
    PS_LivingRoom_Window,
    PS_Bedroom_Window = 40,
    PS_Bedroom_Neighbor_Left,
    PS_Bedroom_Neighbor_Bottom,
    PS_Closet_Wall_Left = 50,
    #endregion WithSarah
    #region AloneMode
    /// <summary>
    /// Each AloneMode member is its WithSarah counterpart plus 100, because members after an
    /// explicit anchor count up by one: PS_Alone_Bathroom_Pipes is 121, PS_Bathroom_Pipes 21.
    /// </summary>
    PS_Alone_Bathroom_Neighbor = 120,
    PS_Alone_Bathroom_Pipes,
    PS_Alone_Bathroom_Window,
    PS_Alone_LivingRoom_Corridor = 130,
    PS_Alone_LivingRoom_Window,
    PS_Alone_Bedroom_Window = 140,
    PS_Alone_Bedroom_Neighbor_Left,
    PS_Alone_Bedroom_Neighbor_Bottom,
    PS_Alone_Closet_Wall_Left = 150,
    #endregion AloneMode
    #region Office
    PS_Office_Top = 200,
    PS_Office_Left,
    PS_Office_Right,
    PS_Office_Bottom,
    #endregion Office
    #endregion RoomTone
}
