/*
 * Stores a Manager camera location on a scene object, editable in the inspector.
 */
using UnityEngine;

public class RoomAssociation : MonoBehaviour {
    public Manager.currentLocation cameraLocation;
}
