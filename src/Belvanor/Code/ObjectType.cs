/// <summary>
/// Describes how an actor can interact with an in-game object.
/// </summary>
public enum ObjectType
{
    /// <summary>
    /// None is 999, not 0, so a field that is never set reads as Plant.
    /// </summary>
    None = 999,
    Plant = 0,
    Fridge = 1,
    Drawer = 2,
    MedicineCabinet = 3,
    Toilet = 4,
    Clothes = 5,
    Ventilation = 6,
    Body = 7,
    Inventory = 8,
    Wood = 9,
    Wood_Cloth = 10,
    Observe = 11,
    Flushed = 12,
}
