using System;

/// <summary>Type of handcuff actions available to the player (or cop).</summary>
public enum FloorRefHandcuffSelectionType
{
    /// <summary>
    /// Handcuffing_All is 0, so an unset field holds it; there is no None.
    /// </summary>
    Handcuffing_All,
    Handcuffing_WifeInterrogation,
    PassOut,
}
