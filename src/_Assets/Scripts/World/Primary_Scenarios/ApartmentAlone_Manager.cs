/*
 * Prepares the scenario where the player is alone in the apartment, using scene objects assigned
 * in the inspector. Awake finds the shared Manager and gives it this scene's shadow-plane targets;
 * the other methods depend on it. SetApartmentAloneInitialState sets doors, locks, the pocket
 * watch and the keys first, then places the player, then hides two inventory tutorial texts.
 * StartApartmentAloneAmbientAudio starts the ambient sound loops for each room.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApartmentAlone_Manager : MonoBehaviour
{
    private Manager manager;

    [Header("SUN VARIABLES")]
    public Color sunStartColor;
    public Color sunEndColor;
    public Color ambientStartColor;
    public Color ambientEndColor;
    public Color worldAmbientStartColor;
    public Color worldAmbientEndColor;

    [Header("LIGHTS")]
    public Light lightWorldAmbient;

    [Header("LIGHT SWITCHES")]
    public Obj_Properties_Class switchLivingRoom;

    [Header("CAMERAS")]
    public Camera cameraElevator;

    [Header("BATHROOM")]
    public Obj_Properties_Class objPocketWatch;
    public Obj_Properties_Class objVent_Bathroom;

    [Header("DOORS")]
    public Obj_Properties_Class doorFront;
    public Obj_Properties_Class doorBathroom;
    public Obj_Properties_Class doorBedroom;
    public Obj_Properties_Class doorCloset;
    public Obj_Properties_Class doorElevator;

    [Header("STORY ELEMENTS")]
    public Obj_Properties_Class objHouseKeys;

    [Header("WORLD TRIGGERS")]
    public Transform waypointHouseEntry;
    public Transform waypointElevatorStart;
    public Transform waypointPlayerStart;

    [Header("HOTSPOTS")]
    public Transform hotspotEntry;
    public Transform hotspotOutside;

    [Header("MISC")]
    public Transform blockerCorridor;
    public Transform blockerApartment;
    /// <summary>
    /// Handed to the Manager in Awake; the list reference is shared rather than copied, so changes
    /// to it are seen on both sides.
    /// </summary>
    public List<Transform> shadowPlaneCollisionTargets;

    public void Awake()
    {
        // Needs a GameObject tagged PlayerInputReader that carries a Manager; without one, this
        // line throws.
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        manager.currentShadowPlaneCollisionTargets = shadowPlaneCollisionTargets;
    }

    public void SetApartmentAloneInitialState()
    {
        SetObjectsInitialState();
        SetActorsInitialState();

        ResetInventoryTutorials();
    }

    private void ResetInventoryTutorials()
    {
        manager.inventoryManager.tutorialText02a.SetActive(false);
        manager.inventoryManager.tutorialText03.SetActive(false);
    }

    /// <summary>
    /// Doors are set open or closed first, then locks and bolts, each in Remote mode with the
    /// shared sfx helper.
    /// </summary>
    public void SetObjectsInitialState()
    {
        // Four doors start closed and only the bedroom door starts open.
        doorBathroom.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
        doorFront.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
        doorCloset.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
        doorElevator.doorProperties.SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
        doorBedroom.doorProperties.SetDoorState(PlayerActionParameter.Open, manager.sfxInteractions);

        // The pocket watch is placed under the bathroom vent object.
        objPocketWatch.UpdatePickUpParent(objVent_Bathroom);

        // The bathroom ends locked and bolted, and the front door ends unlocked and unbolted.
        doorBathroom.doorProperties.LockDoor(Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
        doorFront.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
        doorFront.doorProperties.doorLockObject.boltLockProperties.SetBoltLock(false, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
        doorBathroom.doorProperties.doorLockObject.boltLockProperties.SetBoltLock(true, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);

        objHouseKeys.keyVariables.SetKeyModel(Obj_Properties_Class.keySetType.SparePlain);
    }

    private void SetActorsInitialState()
    {
        // The house keys go straight into the player's inventory.
        ToolsActors.PlaceInActorInventoryImmediately(objHouseKeys.transform, manager.actorPlayer);
        // By default the player starts at the elevator waypoint with the corridor blocker off and
        // the apartment blocker on.
        Transform actorStartTransform = waypointElevatorStart;
        blockerCorridor.gameObject.SetActive(false);
        blockerApartment.gameObject.SetActive(true);
        // Debug mode moves the start to the house entry waypoint instead.
        if (manager.debugMode)
        {
            actorStartTransform = waypointHouseEntry;
            if (manager.debugFromElevator) blockerCorridor.gameObject.SetActive(false);
        }
        ToolsActors.SnapActorToTransform(manager.actorPlayer, actorStartTransform, true);
    }

    public void StartApartmentAloneAmbientAudio()
    {
        // The living-room window loop is registered under the Kitchen location. Only the two
        // bathroom neighbor and pipes loops pass true as the third argument.
        manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Alone_LivingRoom_Window, true, false, Manager.currentLocation.Kitchen);
        manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Alone_Bathroom_Neighbor, true, true, Manager.currentLocation.Bathroom);
        manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Alone_Bathroom_Pipes, true, true, Manager.currentLocation.Bathroom);
        manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Alone_Bathroom_Window, true, false, Manager.currentLocation.Bathroom);
        manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Alone_Bedroom_Window, true, false, Manager.currentLocation.Bedroom);
    }
}
