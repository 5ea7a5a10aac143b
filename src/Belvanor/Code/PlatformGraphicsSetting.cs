/// <summary>
/// Describes the default graphics settings per platform.
/// </summary>
public enum PlatformGraphicsSetting
{
    /// <summary>
    /// Default is 0, so a setting that is never assigned reads as Default.
    /// </summary>
    Default = 0,
    DesktopHigh = 1,
    DesktopLow = 2,
    iOSHigh = 3,
    iOSLow = 4,
    XboxOne = 5,
    XboxOneX = 6,
    XboxOneX4K = 7,
    Scarlett = 8,
    Scarlett4K = 9,
    SwitchDocked = 10,
    SwitchUndocked = 11
}
