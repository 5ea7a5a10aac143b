using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Hotspot
{
    public Manager.currentLocation location;
    public List<Manager.currentLocation> connectedLocations;
    // mirror of the enum location, as string... set on start as a function of
    // 'Location'
    public string name;
    public Obj_Properties_Class lightSwitch;
    public Obj_Properties_Class hotspotWindow;
    // the object that the camera should look towards when this hotspot is viewed
    public Transform cameraTarget;
    // (ex: there are two objects that all need to receive the projected shadow, as part of the hotspot camera composition - such that it says within the would-be frame )
    public List<Transform> shadowMeshTargets;
    // also, some shadow coming out the window, that we don't want to collecc upon anything unecessarily (i.e. render more, as a 2nd overdraw consideration, for performance)
    public GameObject shadowBlocker;
    // will the system automatically turn on the shadow swizzle plane - if in the
    // specified location
    public bool shadowPlaneActive;
    public Hotspot()
    {
        // A new entry starts at None, and name is taken from it so the two agree.
        this.location = Manager.currentLocation.None;
        // name only copies location here; changing location later does not update name, so the two
        // can drift apart.
        this.name = this.location.ToString();
    }
}
