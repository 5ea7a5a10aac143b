/// <summary>
/// Five dialog line kinds, None 0 through PickUpCombination 4; unassigned fields read None.
/// </summary>
public enum DialogLineType
{
    None,
    Script,
    SingleLine,
    ObjectList,
    PickUpCombination,
}
