using System;

/// <summary>Enum to indicate if an actor is master or slave in the context of lovemaking.</summary>
public enum ActorType
{
    /// <summary>
    /// None is 0, so an actor left unset is neither Master nor Slave.
    /// </summary>
    None,
    Master,
    Slave,
}
