/// <summary>Animator layer ID.</summary>
public enum AnimLayer
{
    /// <summary>
    /// These run 0 to 4 by position and only match the Animator's layers while both keep the same
    /// order.
    /// </summary>
    BaseLayer,
    TorsoLayer,
    HandLayer,
    Torso_NoHead_Layer,
    ArmsOnlyLayer,
}
