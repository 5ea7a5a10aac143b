// Stands in for Unity Standard Assets' ScreenSpaceAmbientOcclusion image effect. Nothing is drawn; the game
// only switches it off on low quality (Behaviour.enabled).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ScreenSpaceAmbientOcclusion : MonoBehaviour
	{
	}
}
