/// <summary>
/// The state of the flower at the end of a loop, kept in the save game so the next loop's flower grows (or dies) from it.
/// </summary>
[System.Serializable]
public class FlowerSettings
{
    /// <summary>
    /// False by default, with every other field at its zero value.
    /// </summary>
    public bool isValid;
    public Obj_Properties_Class.PlantState plantState;
    public Obj_Properties_Class.FlowerState flowerState;
    public int waterLevel;
    public int loopsWithoutWater;
}
