using UnityEngine;

/// <summary>
/// On the floor collider of a room (layer 12): the hotspot (location, camera target, shadow blockers...) of that room.
/// Registers itself with the Manager on Awake.
/// </summary>
public class Hotspot_Properties : MonoBehaviour
{
	public Hotspot hotspot = new Hotspot();

	void Awake()
	{
		if (hotspot == null)
			hotspot = new Hotspot();
		hotspot.name = hotspot.location.ToString();

		GameObject managerObject = GameObject.FindWithTag("PlayerInputReader");
		if (managerObject != null)
			managerObject.GetComponent<Manager>().onAwakeHotspotList.Add(this);
	}
}
