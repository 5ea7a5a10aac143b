using UnityEngine;

/// <summary>
/// Added at runtime to each actor's model, next to its Animator: the receiver of the model's animation events.
/// No member of it is called by the scripts; animation events are not raised here.
/// </summary>
public class Anim_Interactions : MonoBehaviour
{
}
