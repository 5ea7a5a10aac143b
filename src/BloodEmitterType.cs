using System;

/// <summary>Type of blood emitter (in prefab), used by ActorBlood.</summary>
public enum BloodEmitterType
{
    /// <summary>
    /// Default is 0, so an emitter left unset counts as Default.
    /// </summary>
    Default,
    Pool,
    Spurt,
    Punch,
    Drip,
}
