using UnityEngine;

public class Obj_Hotspot : MonoBehaviour
{
    public Transform hotspotEntry;
    public Transform hotspotExit;
    public string actionDescription;
    

    public void OnDrawGizmos()
    {
        // Unity looks up this icon file by name in the Assets/Gizmos folder.
        Gizmos.DrawIcon(transform.position, "Gizmo_Test.tif");
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
