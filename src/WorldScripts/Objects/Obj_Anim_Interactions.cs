using UnityEngine;

/// <summary>
/// Sits next to the Animator of an animated object (door, bolt lock): the receiver of that animation's events, which
/// the engine calls by name. Its sound events start the object's FMOD event (Obj_Properties_Class's path for it) on the
/// track the clip names.
/// </summary>
public class Obj_Anim_Interactions : MonoBehaviour
{
	public void PlayObjectAudioEvent(int trackID)
	{
		Obj_Properties_Class objProperties = GetComponentInParent<Obj_Properties_Class>();
		Manager manager = GameObject.FindWithTag("PlayerInputReader") != null ? GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>() : null;
		if (objProperties == null || manager == null || manager.sfxInteractions == null)
			return;
		manager.sfxInteractions.PlayObjectWorldEventInstance(ToolsAudio.GetObjectEventPath(objProperties), (TrackID)trackID, gameObject);
	}
}
