// Stands in for VHS Pro (asset store), the camera's VHS image effect. Nothing is drawn; the game only
// switches it on and off (Behaviour.enabled).
using UnityEngine;

public class postVHSPro : MonoBehaviour
{
}
