// Stands in for Hx Volumetric Lighting (asset store): the camera script and its image effect. Nothing is
// drawn; the game only switches them on and off (Behaviour.enabled).
using UnityEngine;

public class HxVolumetricCamera : MonoBehaviour
{
}

public class HxVolumetricImageEffect : MonoBehaviour
{
}
