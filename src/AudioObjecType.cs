using System;

/// <summary>Type of FMOD emitters.</summary>
public enum AudioObjecType
{
    /// <summary>
    /// None is 0, so an emitter left unset has no type.
    /// </summary>
    None,
    ActorLine, // Head
    SfxWorld, // Inside smaller world objects (pills, candle, ect), can't be modified by doors opening
    Ambience, // Sounds that are very far away from everything
    Footsteps,
    RoomTone, // Wind sound
    MusicWorld,
    InventoryWorld,
    StingsWorld,
    Cutscene,
    MusicMenu,
    SfxMenu,
}
