// The screen resolution kept in the preferences: a serializable copy of a UnityEngine.Resolution.
using UnityEngine;

[System.Serializable]
public class ScreenResolution
{
    public int width;
    public int height;
    public int refreshRate;

    public ScreenResolution()
    {
    }

    public ScreenResolution(Resolution resolution)
    {
        width = resolution.width;
        height = resolution.height;
        refreshRate = resolution.refreshRate;
    }
}
