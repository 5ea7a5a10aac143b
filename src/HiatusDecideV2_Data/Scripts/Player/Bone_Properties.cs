using UnityEngine;

/// <summary>
/// Sits on every hit collider of an actor's body: which bone it is, and what part of the body (for shots, blood and reactions).
/// </summary>
public class Bone_Properties : MonoBehaviour
{
    public enum BoneType
    {
        Error,
        Head,
        Neck,
        Torso,
        Back,
        Arm,
        Leg
    }

    [System.Serializable]
    public class BoneObject
    {
        public Transform bone;
        public BoneType boneType = BoneType.Error;
    }

    public BoneObject thisBone = new BoneObject();

    void Awake()
    {
        if (thisBone == null)
            thisBone = new BoneObject();
        if (thisBone.bone == null)
            thisBone.bone = transform;
    }
}
