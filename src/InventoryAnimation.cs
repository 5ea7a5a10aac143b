/// <summary>Name of all inventory UI (object icons) animations.</summary>
public enum InventoryAnimation
{
    /// <summary>
    /// Close is 0 and the default; Open_01 to Open_03 are 1 to 3.
    /// </summary>
    Close,
    Open_01,
    Open_02,
    Open_03,
    Highlight,
}
