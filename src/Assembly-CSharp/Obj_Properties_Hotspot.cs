/// <summary>
/// The hotspot locations as the object properties name them (the same values as Manager.currentLocation).
/// </summary>
public static class Obj_Properties_Hotspot
{
	public static class location
	{
		public const Manager.currentLocation Bathroom = Manager.currentLocation.Bathroom;
	}
}
