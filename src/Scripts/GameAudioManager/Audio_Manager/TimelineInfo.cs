using System.Linq;
using System.Runtime.InteropServices;

//sets up structure of data we expect from real time music
[StructLayout(LayoutKind.Sequential)]
public class TimelineInfo
{
    /// <summary>
    /// Sequential layout fixes field order for marshalling, so reordering fields changes the native
    /// layout.
    /// </summary>
    public int currentMusicBar = 0;
    public FMOD.StringWrapper lastMarker = new FMOD.StringWrapper();
}
