using UnityEngine;

/// <summary>
/// A slot of a drop surface or container reserved for one kind of object (its custom place).
/// </summary>
public class Slot_Custom : MonoBehaviour
{
    public ObjectID objectIDReference;
}
