using System;

/// <summary>Type of cancellation/stopping to employ when cancelling an idle task.</summary>
public enum IdleTaskCancelType
{
    /// <summary>
    /// Immediate is 0, so an unset field holds Immediate.
    /// </summary>
    Immediate,
    LineUp,
}
