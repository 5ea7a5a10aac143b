using UnityEngine;

/// <summary>
/// A placed ambient sound of the level (fridge, neighbours, rain at a window...): the Manager starts and stops it by its ID
/// at this object's position. Registers itself with the Manager on Awake.
/// </summary>
public class AudioEventInstance : MonoBehaviour
{
    public AudioEventInstanceID eventID;
    public bool noRoomOcclusion;
    public AudioObject audioObjectInstance = new AudioObject();

    void Awake()
    {
        if (audioObjectInstance == null)
            audioObjectInstance = new AudioObject();

        audioObjectInstance.eventPath = ToolsAudio.ambienceEventPath + eventID.ToString();
        audioObjectInstance.position = transform.position;
        audioObjectInstance.noRoomOcclusion = noRoomOcclusion;

        GameObject managerObject = GameObject.FindWithTag("PlayerInputReader");
        if (managerObject != null)
            managerObject.GetComponent<Manager>().onAwakeWorldAmbientAudioEventInstances.Add(this);
    }
}
