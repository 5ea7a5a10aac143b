/*
 * Each frame while actorIsActive, rebuilds the candidate shadow surfaces from defaultTargets plus
 * the shadow targets of each cached door that is not Closed. It then casts a ray to each candidate
 * from scanHeight above the actor. InitializeScript must first be given the level's doors to fill
 * that cache; doors with no shadow targets are left out.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the player: casts rays from the actor to the surfaces that may receive its projected shadow
/// (the level's default targets, plus the shadow parts of the doors that are open) and keeps those in sight.
/// </summary>
public class ShadowRayScanForTargets : MonoBehaviour
{
    public bool actorIsActive;
    public List<Transform> defaultTargets = new List<Transform>();
    public List<Transform> currentTargets = new List<Transform>();
    public List<Transform> targetsInSight = new List<Transform>();
    public float scanHeight = 1.5f;

    /// <summary>
    /// Holds each door's own target list rather than a copy, so later changes to that list show up
    /// here.
    /// </summary>
    private Dictionary<Obj_Properties_Class, List<Transform>> doorShadowTargets = new Dictionary<Obj_Properties_Class, List<Transform>>();

    public void InitializeScript(List<Obj_Properties_Class> allDoors)
    {
        doorShadowTargets.Clear();
        foreach (Obj_Properties_Class door in allDoors)
        {
            if (door != null && door.doorProperties.shadowMeshTargets != null && door.doorProperties.shadowMeshTargets.Count > 0)
                doorShadowTargets[door] = door.doorProperties.shadowMeshTargets;
        }

        RefreshTargets();
        targetsInSight.Clear();
    }

    private void RefreshTargets()
    {
        currentTargets.Clear();
        if (defaultTargets != null)
            currentTargets.AddRange(defaultTargets);

        foreach (KeyValuePair<Obj_Properties_Class, List<Transform>> doorTargets in doorShadowTargets)
        {
            // Any door state other than Closed adds the door's targets, not only a fully open
            // door.
            if (doorTargets.Key != null && doorTargets.Key.doorProperties.doorState != Obj_Properties_Class.DoorState.Closed)
                currentTargets.AddRange(doorTargets.Value);
        }
    }

    void Update()
    {
        // Cleared before the active check, so an inactive actor has no targets in sight.
        targetsInSight.Clear();
        if (!actorIsActive)
            return;

        RefreshTargets();
        Vector3 origin = transform.position + Vector3.up * scanHeight;

        foreach (Transform target in currentTargets)
        {
            if (target == null)
                continue;

            Vector3 direction = target.position - origin;
            RaycastHit hit;
            // The ray stops at the target's distance. A hit on the target itself, or on anything
            // under the actor's own root, does not block it, but a hit on a child of the target
            // does.
            bool blocked = Physics.Raycast(new Ray(origin, direction.normalized), out hit, direction.magnitude, ~0)
                && hit.transform != target && hit.transform.root != transform.root;

            if (!blocked)
                targetsInSight.Add(target);
        }
    }
}
