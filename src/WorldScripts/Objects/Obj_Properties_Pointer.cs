using UnityEngine;

/// <summary>
/// On a collider (or a custom slot) that is a child of an object: points a click, a hover or a ray that hits it at the object it belongs to.
/// </summary>
public class Obj_Properties_Pointer : MonoBehaviour
{
    public Obj_Properties_Class parentObjectProperties;

    void Awake()
    {
        if (parentObjectProperties == null)
            parentObjectProperties = GetComponentInParent<Obj_Properties_Class>();

        if (parentObjectProperties == null)
            Debug.LogError(transform.name + " has an Obj_Properties_Pointer but no parent Obj_Properties_Class!");
    }
}
