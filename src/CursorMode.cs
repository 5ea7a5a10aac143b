using System;

/// <summary>Type of mouse cursor.</summary>
public enum CursorMode
{
    None,
    Default,
    Interactive,
    PickUp,
    Dialog,
    Dialog_FastForward,
    Target,
    /// <summary>
    /// Invalid is pinned at 10 and Target is 6, leaving 7 to 9 free, so three new members fit
    /// before Invalid without sharing its value.
    /// </summary>
    Invalid = 10,
}
