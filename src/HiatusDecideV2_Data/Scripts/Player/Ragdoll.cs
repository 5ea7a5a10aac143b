using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Added at runtime to each actor's model: lets the body fall as a ragdoll (animator off, bone rigidbodies under physics)
/// and puts it back under the animator when cancelled.
/// </summary>
public class Ragdoll : MonoBehaviour
{
    public bool isActive;
    public float ragdollActiveTimer;

    private Animator actorAnimator;
    private List<Rigidbody> boneRigidbodies = new List<Rigidbody>();

    void Awake()
    {
        actorAnimator = GetComponent<Animator>();
        boneRigidbodies.Clear();
        boneRigidbodies.AddRange(GetComponentsInChildren<Rigidbody>());
    }

    void Update()
    {
        if (isActive)
            ragdollActiveTimer += Time.deltaTime;
    }

    public void TriggerRagdollAction()
    {
        isActive = true;
        ragdollActiveTimer = 0f;
        SetRagdollPhysics(true);
    }

    public void CancelRagdollAction()
    {
        SetRagdollPhysics(false);
        isActive = false;
    }

    public void ResetRagdollVariables()
    {
        isActive = false;
        ragdollActiveTimer = 0f;
    }

    private void SetRagdollPhysics(bool ragdollState)
    {
        if (actorAnimator != null)
            actorAnimator.enabled = !ragdollState;

        foreach (Rigidbody boneRigidbody in boneRigidbodies)
        {
            if (boneRigidbody != null)
                boneRigidbody.isKinematic = !ragdollState;
        }
    }
}
