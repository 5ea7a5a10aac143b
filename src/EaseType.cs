using UnityEngine;

/// <summary>Common easing functions of Leanp.</summary>
public enum EaseType
{
    None,
    Linear,
    EaseIn,
    EaseOut,
    /// <summary>
    /// _none is another name for None, both 0, so turning 0 into text may give either name.
    /// </summary>
    _none = None,
}
