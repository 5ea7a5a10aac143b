// Stands in for a third-party lens image effect (chromatic aberration and distortion) on the secondary camera.
// Nothing is drawn; the game only switches it on and off for the peephole view (Behaviour.enabled).
using UnityEngine;

public class LensCAAndDistortion : MonoBehaviour
{
}
