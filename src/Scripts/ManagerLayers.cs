/// <summary>Layers that the Camera_Controller moves the ceilings between (the main camera's and the one its ambient occlusion ignores).</summary>
public enum ManagerLayers
{
	gameObject = 0,
	IgnoreAO = 31
}
