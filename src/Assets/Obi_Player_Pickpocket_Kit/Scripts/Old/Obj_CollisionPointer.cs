/*
 * Caches the Manager on the object tagged PlayerInputReader and logs an error when no parent
 * properties object is assigned.
 */
using UnityEngine;

public class Obj_CollisionPointer : MonoBehaviour
{
    public Obj_Properties_Class parentObjProperties;

    private Manager manager;

    private void Awake()
    {
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();

        if (parentObjProperties == null)
        {
            Debug.LogError("Obj_CollisionPasser for " + transform.name + " doesn't have a parentObjProperties assigned!");
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
    }
}
