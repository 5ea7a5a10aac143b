using System;

/// <summary>State of the DialogManager.</summary>
[Serializable]
public enum DialogStates
{
    Idle, // not specifically displaying or doing anything, usually when ExitDialog or PlayerResponse has been displayed.
    ShowTextLine,  // displaying text line (loaded from action or script, but any displayed text goes here)
    /// <summary>
    /// Pinned at 3, which leaves 2 unused; the next three states follow as 4 to 6, and 7 stays
    /// free.
    /// </summary>
    ShowAudioClip = 3, // playing voice
    Waiting, // maybe waiting for response or mimics Idle state, mostly used in coroutines to check overflow and not let it go further
    DisplayingReplies, // displayed replies
    DisplayingRepliesOffice,
    PlayingAnimation = 8, // playing cutscene, what could be in an animated_master_#_# action
    /// <summary>
    /// A new field starts as Idle (0), not NotStarted (9).
    /// </summary>
    NotStarted = 9,
}
