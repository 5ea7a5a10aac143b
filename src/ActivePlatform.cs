/*
 * Names game platforms; None is 0, so an unassigned field reads None.
 */
using UnityEngine;

/// <summary>Game platform.</summary>
public enum ActivePlatform
{
    None,
    Windows,
    XboxOne,
    PS4,
    NintendoSwitch,
    iOS,
}
