using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The objects (renderers) of a scene to hide per room when the camera is in that room; the apartment manager gathers these lists.
/// </summary>
public class HideForCameraManager : MonoBehaviour
{
	public List<Object> objectListBathroom = new List<Object>();
	public List<Object> objectListBedroom = new List<Object>();
	public List<Object> objectListBedroomFlower = new List<Object>();
	public List<Object> objectListCloset = new List<Object>();
	public List<Object> objectListKitchen = new List<Object>();
	public List<Object> objectListOutside = new List<Object>();
}
