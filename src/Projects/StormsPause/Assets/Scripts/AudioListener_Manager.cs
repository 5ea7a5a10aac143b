using UnityEngine;

/// <summary>
/// On the audio listener: the listener follows the head of the actor it belongs to (the player), facing the way the main camera looks.
/// </summary>
public class AudioListener_Manager : MonoBehaviour
{
    public Player_Properties parentActorProperties;

    void LateUpdate()
    {
        if (parentActorProperties == null)
            return;

        Transform head = parentActorProperties.boneHead != null ? parentActorProperties.boneHead : parentActorProperties.transform;
        transform.position = head.position;

        Camera mainCamera = Camera.main;
        transform.rotation = mainCamera != null ? mainCamera.transform.rotation : parentActorProperties.transform.rotation;
    }
}
