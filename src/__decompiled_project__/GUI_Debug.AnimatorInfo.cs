/*
 * Draws IMGUI labels for an actor's Animator: its enabled flag and speed, the base layer's current
 * state (path hash, normalized time, length), the next base state while a transition runs, and the
 * torso layer's current state. The Animator is reached through the actor's AnimController, and
 * only a notice is drawn when either is missing. GUILayout calls work only while Unity runs OnGUI.
 */
using UnityEngine;

public partial class GUI_Debug : MonoBehaviour
{
	// Debug panel: the state of the actor's animator (base and torso layers, transition, speed)
	private void DisplayAnimatorInfo(Transform selectedActor)
	{
		AnimController animController = selectedActor.GetComponent<AnimController>();
		GUILayout.Space(5f);
		GUILayout.Label("ANIMATOR STATUS (" + selectedActor.name + "):");
		if (animController == null || animController.anim == null)
		{
			GUILayout.Label("    No Animator!");
			GUILayout.Space(5f);
			return;
		}

		Animator anim = animController.anim;
		AnimatorStateInfo baseState = anim.GetCurrentAnimatorStateInfo((int)AnimLayer.BaseLayer);
		GUILayout.Label("    enabled: " + anim.enabled + " speed: " + anim.speed);
		// The integer part of normalizedTime counts completed loops, so a looping state can show
		// values above 1.00.
		GUILayout.Label("    BASE state: " + baseState.fullPathHash + " time: " + baseState.normalizedTime.ToString("0.00") + " length: " + baseState.length.ToString("0.00"));
		if (anim.IsInTransition((int)AnimLayer.BaseLayer))
		{
			AnimatorStateInfo nextState = anim.GetNextAnimatorStateInfo((int)AnimLayer.BaseLayer);
			GUILayout.Label("    -> NEXT state: " + nextState.fullPathHash + " time: " + nextState.normalizedTime.ToString("0.00"));
		}
		AnimatorStateInfo torsoState = anim.GetCurrentAnimatorStateInfo((int)AnimLayer.TorsoLayer);
		GUILayout.Label("    TORSO state: " + torsoState.fullPathHash + " time: " + torsoState.normalizedTime.ToString("0.00"));
		GUILayout.Space(5f);
	}
}
