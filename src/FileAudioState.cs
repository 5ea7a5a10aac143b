using UnityEngine;

public enum FileAudioState
{
    /// <summary>
    /// None (0) is distinct from NotRecorded (1), and an unset state is None.
    /// </summary>
    None,
    NotRecorded,
    Recorded, // Original in the game reached this state
}
