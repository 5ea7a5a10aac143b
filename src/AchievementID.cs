using UnityEngine;

/// <summary>ID of all achievements.</summary>
public enum AchievementID
{
    /// <summary>
    /// The only member is 1, so default(AchievementID), which is 0, matches no named member.
    /// </summary>
    TEST = 1
}
