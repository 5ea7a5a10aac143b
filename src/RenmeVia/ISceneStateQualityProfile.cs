using System.Collections.Generic;
using UnityEngine;

namespace RenmeVia
{
    /// <summary>
    /// default(Room) and an unset Room field equal CurrentCameraLocation, the first member at 0.
    /// </summary>
    public enum Room : int
    {
        /// <summary>
        /// E.g, current camera is in closet
        /// </summary>
        CurrentCameraLocation,
        Bathroom,
        Bedroom,
        Closet,
        Kitchen,
        Outside,
    }

    /// <summary>
    /// Controls which quality profile setting is applied depending on the scene state
    /// At any time, the "ActiveSceneState" is the current scene state according to game logic
    /// The list of scene states can have multiple conditions on when it can be valid or not
    /// In this way the it can change according to external changes 
    /// E.g: Room is in daylight or not in daylight
    /// </summary>
    public interface ISceneStateQualityProfile<out TSetting, TConditionPair> 
        where TSetting:class 
        where TConditionPair:QualityProfileConditionsPair<TSetting>
    {

        TSetting Default { get; }
        /// <summary>
        /// The list is mutable, so callers can add or remove pairs without replacing it.
        /// </summary>
        List<TConditionPair> Settings { get;  }

    }
}
