using UnityEngine;

/// <summary>
/// Sits next to the Animator of an animated object (door, bolt lock): the receiver of that animation's events.
/// The objects only check that it is there; animation events are not raised here.
/// </summary>
public class Obj_Anim_Interactions : MonoBehaviour
{
}
