/// <summary>
/// Whenever there is an error in a script's contents while importing it, this enum is used to specify which type of error it is.
/// </summary>
public enum LanguageErrorType
{
    /// <summary>
    /// None is 0, so a field of this type that is never set reads as None.
    /// </summary>
    None = 0,
    /// <summary>
    /// The script being imported is missing.
    /// </summary>
    MissingScript = 1,
    /// <summary>
    /// The script contains an unexpected amount of entries.
    /// </summary>
    ScriptCount = 2,
    /// <summary>
    /// The script being imported contains unexpected steps.
    /// </summary>
    ScriptSteps = 3,
}
