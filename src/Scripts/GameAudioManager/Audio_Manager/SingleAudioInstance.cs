/*
 * Wraps an AudioObject as a tracked one-shot: construction reads the FMOD event's path into
 * eventPath, records the actor's Player_Interactions and action when an actor is given, then
 * appends itself to the caller's list.
 */
using System.Collections.Generic;

[System.Serializable]
public class SingleAudioInstance {
    public string eventPath;
    public AudioObject audioInstance;
    public Player_Interactions parentActorInteractions;
    public PlayerActions triggerPlayerAction;

    /// <summary>
    /// With no actor, parentActorInteractions and triggerPlayerAction keep their defaults.
    /// </summary>
    public SingleAudioInstance(AudioObject audioInstance, List<SingleAudioInstance> oneShotInstanceList) {
        CreateSingleAudioInstance(audioInstance, null, PlayerActions.Idle, oneShotInstanceList);
    }

    public SingleAudioInstance(AudioObject audioInstance, UnityEngine.Transform parentActor, PlayerActions triggerPlayerAction, List<SingleAudioInstance> oneShotInstanceList) {
        CreateSingleAudioInstance(audioInstance, parentActor, triggerPlayerAction, oneShotInstanceList);
    }

    void CreateSingleAudioInstance(AudioObject selectedAudioInstance, UnityEngine.Transform parentActor, PlayerActions triggerPlayerAction, List<SingleAudioInstance> oneShotInstanceList) {
        // The path is read from the instance's description, not copied from AudioObject.eventPath.
        selectedAudioInstance.eventInstance.getDescription(out FMOD.Studio.EventDescription oneshotEventDescription);
        oneshotEventDescription.getPath(out eventPath);
        audioInstance = selectedAudioInstance;
        if (parentActor != null) {
            parentActorInteractions = parentActor.GetComponent<Player_Interactions>();
            this.triggerPlayerAction = triggerPlayerAction;
        }

        // Adding itself to the list happens inside the constructor.
        oneShotInstanceList.Add(this);
    }
}
