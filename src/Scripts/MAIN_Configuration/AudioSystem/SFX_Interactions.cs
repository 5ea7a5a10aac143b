/*
 * Plays and maintains world sound effects through ToolsAudio. Every Play method forwards to
 * InternalPlaySingleAudioEventInstance with fixed defaults for the arguments it does not take.
 * Each instance is recorded in worldSingleAudioInstancesEventList and in a Manager master list:
 * the world list for most sounds, the music-world list for inventory sounds. Each frame, Update
 * hands the one-shot list to ToolsAudio against both master lists. It then sets each ambient
 * instance's roomID by whether its location matches the player's hotspot, and during normal play
 * refreshes room occlusion on every world instance. Awake must fetch Manager before Update or any
 * Play method runs.
 */
using FMOD.Studio;
using UnityEngine;
using System.Collections.Generic;
using FMODUnity;

public class SFX_Interactions : MonoBehaviour
{
    // CLASS //
    private Manager manager;

    // SINGLE SHOT INSTANCES //
    public List<SingleAudioInstance> worldSingleAudioInstancesEventList = new List<SingleAudioInstance>();

    // WORLD SFX //
    public AudioObject inventoryEventInstance;

    // ============================================================================================ //
    // AWAKE //
    public void Awake()
    {
        manager = GetComponent<Manager>();
    }

    // ============================================================================================ //
    // START //
    public void Start()
    {
        // Storing the delegate in a static field keeps it referenced for as long as FMOD might
        // call it.
        ToolsAudio.dialogueCallback = new EVENT_CALLBACK(ToolsAudio.DialogueEventCallback);
    }

    // ============================================================================================ //
    // UPDATE //
    public void Update()
    {
        // The one-shot list is passed against both master lists because inventory sounds are
        // registered in the music-world list.
        ToolsAudio.ManageSingleAudioInstanceList(worldSingleAudioInstancesEventList, manager.worldAudioEventInstances);
        ToolsAudio.ManageSingleAudioInstanceList(worldSingleAudioInstancesEventList, manager.musicWorldAudioEventInstances);

        UpdateLocationDependentWorldAmbientAudioInstances();
        UpdateWorldAudioInstances();
    }

    // ============================================================================================ //
    // MANAGE SFX //
    public void UpdateWorldAudioInstances()
    {
        // Occlusion is only refreshed in gameplay: not in the Start scene, main menu, cutscenes or
        // level setup, and only while the story actor content is active.
        if (ToolsScenes.activeSceneType != SceneType.Start && manager.worldInteractions.showingMainMenu == false && manager.timelineManager.inCutscene == false && manager.isStartingNewLevelSetup == false && manager.storyWorld.currentActorContent.isActive == true)
        {
            foreach (AudioObject selectedInstance in manager.worldAudioEventInstances)
            {
                ToolsAudio.UpdateAudioObjectRoomOcclusion(selectedInstance, manager);
            }
        }
    }

    public void UpdateLocationDependentWorldAmbientAudioInstances()
    {
        // Skipped when the ambient list is null or empty, or while the world is paused.
        if (manager.worldAmbientAudioEventInstances != null && manager.worldAmbientAudioEventInstances.Count > 0 && manager.worldInteractions.worldIsPaused == false)
        {
            foreach (AudioEventInstance selectedInstance in manager.worldAmbientAudioEventInstances)
            {
                // Instances with location None are never switched.
                if (selectedInstance.audioObjectInstance.instanceLocation != Manager.currentLocation.None)
                {
                    // The current roomID is read so it is only written when it must change. For
                    // example, an ambient sound in the player's room reading 0 is set to 1, and
                    // one reading 1 is left alone.
                    selectedInstance.audioObjectInstance.eventInstance.getParameterByName("roomID", out _, out float roomOcclusionLevelCurrent);

                    if (selectedInstance.audioObjectInstance.instanceLocation != manager.actorPlayerProperties.currentHotspot.location && roomOcclusionLevelCurrent != 0)
                    {
                        selectedInstance.audioObjectInstance.eventInstance.setParameterByName("roomID", 0);
                    }
                    else if (selectedInstance.audioObjectInstance.instanceLocation == manager.actorPlayerProperties.currentHotspot.location && roomOcclusionLevelCurrent != 1)
                    {
                        selectedInstance.audioObjectInstance.eventInstance.setParameterByName("roomID", 1);
                    }
                }
            }
        }
    }
    
    // ============================================================================================ //
    // PLAY AUDIO EVENTS - CREATE FMOD EVENT INSTANCE FROM EVENT PATH STRING //
    public AudioObject PlaySingleAudioInventoryEventInstance(string eventPath, TrackID trackID)
    {
        // Inventory sounds are typed InventoryWorld and registered in the music-world master list,
        // not the world list.
        return ToolsAudio.InternalPlaySingleAudioEventInstance(eventPath, trackID, ObjectType.None, Manager.Actors.None, null, Vector3.zero, null, PlayerActions.Idle, false, worldSingleAudioInstancesEventList, manager.musicWorldAudioEventInstances, AudioObjecType.InventoryWorld);
    }

    /// <summary>
    /// The PlayObjectWorldEventInstance overloads differ only in which of track, object type,
    /// parent object, position and target actor/action they pass. All are typed SfxWorld and use
    /// the default room occlusion setting.
    /// </summary>
    public AudioObject PlayObjectWorldEventInstance(string audioObjectEventPath, TrackID trackID, GameObject parentObject)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(audioObjectEventPath, trackID, ObjectType.None, Manager.Actors.None, parentObject, Vector3.zero, null, PlayerActions.Idle, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, AudioObjecType.SfxWorld);
    }

    public AudioObject PlayObjectWorldEventInstance(string audioObjectEventPath, TrackID trackID, GameObject parentObject, Transform targetActor, PlayerActions targetAction)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(audioObjectEventPath, trackID, ObjectType.None, Manager.Actors.None, parentObject, Vector3.zero, targetActor, targetAction, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, AudioObjecType.SfxWorld);
    }

    public AudioObject PlayObjectWorldEventInstance(string audioObjectEventPath, GameObject parentObject)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(audioObjectEventPath, TrackID.None, ObjectType.None, Manager.Actors.None, parentObject, Vector3.zero, null, PlayerActions.Idle, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, AudioObjecType.SfxWorld);
    }

    public AudioObject PlayObjectWorldEventInstance(string audioObjectEventPath, TrackID trackID, ObjectType objectType, GameObject parentObject)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(audioObjectEventPath, trackID, objectType, Manager.Actors.None, parentObject, Vector3.zero, null, PlayerActions.Idle, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, AudioObjecType.SfxWorld);
    }

    /// <summary>
    /// Places the sound at a fixed position with no parent object.
    /// </summary>
    public AudioObject PlayObjectWorldEventInstance(string audioObjectEventPath, TrackID trackID, ObjectType objectType, Vector3 selectedPos)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(audioObjectEventPath, trackID, objectType, Manager.Actors.None, null, selectedPos, null, PlayerActions.Idle, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, AudioObjecType.SfxWorld);
    }

    // ============================================================================================ //
    // PLAY ONE SHOT EVENT INSTANCE //
    public AudioObject PlayOneShotWorldEventInstance(OneShotEvent oneShotEvent, GameObject parentObject, bool noRoomOcclusion)
    {
        // Only this overload and the position-based ones taking noRoomOcclusion let the caller
        // change the occlusion flag.
        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromOneShotEvent(oneShotEvent), TrackID.None, ObjectType.None, Manager.Actors.None, parentObject, Vector3.zero, null, PlayerActions.Idle, noRoomOcclusion, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, AudioObjecType.SfxWorld);
    }

    /// <summary>
    /// The caller chooses the audio type, so these instances may not be SfxWorld even though they
    /// sit in the world list.
    /// </summary>
    public AudioObject PlayOneShotReactionEventInstance(OneShotEvent oneShotEvent, TrackID trackID, GameObject parentObject, AudioObjecType selectedAudioType)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromOneShotEvent(oneShotEvent), trackID, ObjectType.None, Manager.Actors.None, parentObject, Vector3.zero, null, PlayerActions.Idle, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, selectedAudioType);
    }

    public AudioObject PlayOneShotWorldEventInstance(OneShotEvent oneShotEvent, Vector3 selectedPos, bool noRoomOcclusion, AudioObjecType selectedAudioType)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromOneShotEvent(oneShotEvent), TrackID.None, ObjectType.None, Manager.Actors.None, null, selectedPos, null, PlayerActions.Idle, noRoomOcclusion, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, selectedAudioType);
    }

    public AudioObject PlayOneShotWorldEventInstance(OneShotEvent oneShotEvent, Vector3 selectedPos, AudioObjecType selectedAudioType)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromOneShotEvent(oneShotEvent), TrackID.None, ObjectType.None, Manager.Actors.None, null, selectedPos, null, PlayerActions.Idle, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, selectedAudioType);
    }

    public AudioObject PlayOneShotWorldEventInstance(string oneShotEventPath, Vector3 selectedPos, bool noRoomOcclusion, AudioObjecType selectedAudioType)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(oneShotEventPath, TrackID.None, ObjectType.None, Manager.Actors.None, null, selectedPos, null, PlayerActions.Idle, noRoomOcclusion, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, selectedAudioType);
    }

    /// <summary>
    /// The only overload that passes a parent actor. The path is looked up from an event name
    /// string instead of the OneShotEvent enum.
    /// </summary>
    public AudioObject PlayOneShotWorldEventInstance(string oneShotEventName, Manager.Actors parentActor, GameObject parentObject, AudioObjecType selectedAudioType)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromOneShotEvent(oneShotEventName), TrackID.None, ObjectType.None, parentActor, parentObject, Vector3.zero, null, PlayerActions.Idle, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, selectedAudioType);
    }

    public AudioObject PlayOneShotWorldEventInstance(OneShotEvent oneShotEvent, GameObject parentObject, AudioObjecType selectedAudioType)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromOneShotEvent(oneShotEvent), TrackID.None, ObjectType.None, Manager.Actors.None, parentObject, Vector3.zero, null, PlayerActions.Idle, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, selectedAudioType);
    }

    /// <summary>
    /// These overloads pass a target actor and action, which every other method leaves as null and
    /// Idle.
    /// </summary>
    public AudioObject PlayOneShotWorldEventInstance(OneShotEvent oneShotEvent, Vector3 selectedPos, Transform targetActor, PlayerActions targetAction, AudioObjecType selectedAudioType)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromOneShotEvent(oneShotEvent), TrackID.None, ObjectType.None, Manager.Actors.None, null, selectedPos, targetActor, targetAction, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, selectedAudioType);
    }

    public AudioObject PlayOneShotWorldEventInstance(string oneShotEventName, Vector3 selectedPos, Transform targetActor, PlayerActions targetAction, AudioObjecType selectedAudioType)
    {
        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromOneShotEvent(oneShotEventName), TrackID.None, ObjectType.None, Manager.Actors.None, null, selectedPos, targetActor, targetAction, false, worldSingleAudioInstancesEventList, manager.worldAudioEventInstances, selectedAudioType);
    }
}
