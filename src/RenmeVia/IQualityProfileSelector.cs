/*
 * Generic interface for a reference type T, exposing one read-only value per platform and quality
 * tier plus DefaultSetting.
 */
using UnityEngine;

namespace RenmeVia
{
    /// <summary>
    /// All the platforms that are supported
    /// </summary>
    public interface IQualityProfileSelector<T> where T:class
    {

        /// <summary>
        /// Only getters are declared, so each implementer decides where every value comes from.
        /// </summary>
        T DefaultSetting { get; }

        T DesktopHigh { get; }

        T DesktopLow { get; }

        T IosHigh { get; }

        T IosLow { get; }

        T XboxOne { get; }

        T XboxOneX { get; }

        T XboxOneX4K { get; }

        T Scarlett { get; }

        T Scarlett4K { get; }

        T SwitchDocked { get; }

        T SwitchUndocked { get; }
    }
}
