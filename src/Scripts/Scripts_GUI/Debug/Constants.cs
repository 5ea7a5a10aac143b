/// <summary>
/// Shared constants of the debug GUIs (imported with "using static"; the actor debug GUIs take none of them yet).
/// </summary>
public static class Constants
{
}
