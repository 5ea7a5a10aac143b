/*
 * Wraps FMOD Studio for the game: it builds event paths from enums and object data, and creates
 * AudioObject wrappers around event instances, optionally registering them in caller-owned lists.
 * It also plays instances attached to a GameObject or at a point, and stops or releases them. The
 * usual order is CreateAudioEventInstance, then setting parameters such as trackID or Actors, then
 * PlayAudioEvent, which starts the instance. Room occlusion is derived by listing the doors
 * between an instance's hotspot and the player's hotspot and checking whether any is closed.
 * Dialogue lines pass their key to FMOD as a pinned GCHandle in user data, which
 * DialogueEventCallback turns into a programmer sound.
 */
using FMOD.Studio;
using FMODUnity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

public class ToolsAudio
{
    /// <summary>
    /// Prefix for one-shot events; GetPathFromOneShotEvent appends the enum name to it, so the enum
    /// names must match the event names in the bank.
    /// </summary>
    private static string oneShotEventPath = "event:/Sfx/OneShot/";
    /// <summary>
    /// Prefix for object sounds; GetObjectEventPath appends the object class, a slash and the
    /// object ID.
    /// </summary>
    public static string objectsEventPath = "event:/Sfx/Objects/";
    public static string ambienceEventPath = "event:/Sfx/Ambience/";
    /// <summary>
    /// Used in both directions: GetPathFromMusicSting appends the sting name, and
    /// GetMusicStingFromPath strips this exact prefix off to parse the name back.
    /// </summary>
    public static string musicStingsEventPath = "event:/Sfx/Music/Stings/";
    public static string eventMenuSoundsPath = "event:/Music/Menu/";

    /// <summary>
    /// Dialogue events that play a programmer sound; the actual audio is chosen at runtime by
    /// DialogueEventCallback from the key stored in user data.
    /// </summary>
    public static string whispersDialogEventPath = "event:/Sfx/Characters/WhispersGuide";
    public static string dialogLineEventPath = "event:/Sfx/Characters/DialogLine";
    public static string dialogLineLocalEventPath = "event:/Sfx/Characters/DialogLine_Local";
    public static string eventActorReactionsPath = "event:/Sfx/Characters/Reactions";
    public static string musicLayersEventPath = "event:/Sfx/Music/MusicLayers";
    public static string musicInventoryEventPath = "event:/Sfx/Music/Inventory";
    public static string eventTimelineSequencesStings = "event:/Music/TimelineSequences";

    public static string eventRadioMusic = "event:/Sfx/Music/RadioSongs";
    public static string eventFootsteps = "event:/Sfx/Characters/Footsteps";
    public static string eventInventory = "event:/Sfx/UI/Inventory";
    public static string eventCursor = "event:/Sfx/UI/Cursor";
    
    public static string eventMusicMainMenu = "event:/Music/Music_Menu";
    public static string eventMusicLoadingScreen = "event:/Music/Music_Loading";
    public static string eventMusicLoadingScreenLogo = "event:/Music/Music_Logo";

    /// <summary>
    /// Bus paths for GetAudioBusState and MuteSelectedAudioBus; muting busWorld through
    /// MuteSelectedAudioBus also mutes busVO.
    /// </summary>
    public static string busVO = "Bus:/Master/WorldVO";
    public static string busWorld = "Bus:/Master/WorldSfx";
    public static string busMusic = "Bus:/Master/WorldMusic";
    public static string busMenu = "Bus:/Master/Menu";

    /// <summary>
    /// Delegate handed to setCallback by the dialogue play methods. Because a static field holds
    /// it, the delegate object stays reachable while native FMOD code may still call it.
    /// </summary>
    public static EVENT_CALLBACK dialogueCallback;

    /// <summary>
    /// Releases every instance in the list. FMOD destroys a released instance once it has stopped.
    /// The list itself is not cleared, so its entries keep their now-released handles.
    /// </summary>
    public static void ReleaseAudioObjectListInstances(List<AudioObject> selectedAudioObjectList)
    {
        foreach (AudioObject audioInstance in selectedAudioObjectList)
        {
            audioInstance.eventInstance.release();
        }
    }
    /// <summary>
    /// Looks up a fixed set of nine full event paths and reports every missing one in a single
    /// error log. Prefix paths such as oneShotEventPath are not in the set, because they are not
    /// complete events.
    /// </summary>
    public static void CheckIfEventPathsAreValid()
    {
        List<string> pathList = new List<string>();
        pathList.Add(whispersDialogEventPath);
        pathList.Add(dialogLineEventPath);
        pathList.Add(dialogLineLocalEventPath);
        pathList.Add(musicLayersEventPath);
        pathList.Add(musicInventoryEventPath);
        pathList.Add(eventRadioMusic);
        pathList.Add(eventFootsteps);
        pathList.Add(eventInventory);
        pathList.Add(eventMusicMainMenu);

        string erroMessage = "";
        int errorCount = 0;
        foreach (string selectedEventPath in pathList)
        {
            try
            {
                // GetEventDescription throws EventNotFoundException for an unknown path; the
                // returned description is discarded, since only the exception matters here.
                RuntimeManager.GetEventDescription(selectedEventPath);
            }
            catch (EventNotFoundException)
            {
                errorCount = errorCount + 1;
                erroMessage = erroMessage + "FMOD Invalid path: " + selectedEventPath + "\n";
            }

        }
        if (errorCount > 0)
        {
            Debug.LogError("CheckIfEventPathsAreValid() Found " + errorCount + " invalid paths:" + "\n" + erroMessage);
        }
        else
        {
            Debug.Log("CheckIfEventPathsAreValid() No errors found!");
        }

    }
    /// <summary>
    /// Returns the event's full length in seconds: FMOD reports milliseconds, so 2500 ms becomes
    /// 2.5. A null AudioObject gives 0.
    /// </summary>
    public static float GetAudioEventLength(AudioObject selectedAudio)
    {
        float selectedLength = 0;
        if (selectedAudio != null)
        {
            EventDescription eventDescription;
            selectedAudio.eventInstance.getDescription(out eventDescription);
            int fullEventLength;
            eventDescription.getLength(out fullEventLength);
            selectedLength = fullEventLength / 1000f;
        }
        return selectedLength;
    }
    /// <summary>
    /// Validates the line's audioKeyName with the string overload, including its comma-separated
    /// form.
    /// </summary>
    public static bool IsAudioKeyValid(DialogLine selectedLine)
    {
        return IsAudioKeyValid(selectedLine.audioKeyName);
    }
    /// <summary>
    /// A key may be a comma-separated list, and every part must be found in FMOD's audio tables
    /// through getSoundInfo. For "A,B", A is checked first; if it fails the loop stops and B is
    /// never looked up. Parts are not trimmed, so "A, B" tests " B" with a leading space.
    /// </summary>
    public static bool IsAudioKeyValid(string key)
    {
        bool isKeyValid = true;
        string[] arrayOfKeys = key.Split(',');
        foreach (string targetKey in arrayOfKeys)
        {
            if (RuntimeManager.StudioSystem.getSoundInfo(targetKey, out FMOD.Studio.SOUND_INFO info) != FMOD.RESULT.OK)
            {
                isKeyValid = false;
                break;
            }

        }
        return isKeyValid;
    }
    /// <summary>
    /// Drops everything up to and including the first slash: "Folder/Line_01" gives "Line_01", and
    /// "a/b/c" gives "b/c". With no slash, IndexOf returns -1 and Substring(0) returns the whole
    /// string.
    /// </summary>
    public static string GetAudioKeyNameWithoutFolderPath(string audioKeyName)
    {
        var firstIndex = audioKeyName.IndexOf("/");
        audioKeyName = audioKeyName.Substring(firstIndex + 1);
        return audioKeyName;
    }
    /// <summary>
    /// Scans the whole library without breaking, so if several entries share the name, the last
    /// match wins. A result of 0 is treated as "not found" and logged, so an entry whose stored
    /// length is 0 also triggers the error.
    /// </summary>
    public static float GetAudioDialogLineLength(string filename, List<DialogLineLength> audioDialogLineLengthLibrary)
    {
        float selectedLength = 0;
        string finalKey = GetAudioKeyNameWithoutFolderPath(filename);
        foreach (DialogLineLength dialogLine in audioDialogLineLengthLibrary)
        {
            if (finalKey == dialogLine.name)
            {
                selectedLength = dialogLine.length;
            }
        }
        if (selectedLength == 0)
        {
            Utilities.LogError("GetDialogLineLength(" + finalKey + "): Dialog was NOT FOUND! (Did you rememeber to IMPORT the new lines in FMOD to generate the XML and 'Build FMOD Audio Length Dic'?)");
        }
        return selectedLength;
    }
    /// <summary>
    /// Estimates display time from the text in the active language instead of from audio: 0.07 s
    /// per character plus 2 s. A 50-character line gives 0.07 × 50 + 2 = 5.5 s, and an empty line
    /// gives the 2 s minimum.
    /// </summary>
    public static float GetAudioDialogLineStringLength(DialogLine dialogLine, List<DialogLineLength> audioDialogLineLengthLibrary)
    {
        float selectedLength = 0;
        string localLine = dialogLine.GetActiveLanguageLineFromGamePrefs();
        selectedLength = (0.07f * localLine.Length) + 2f;
        if (selectedLength == 0)
        {
            Utilities.LogError("GetDialogLineLength(" + dialogLine.audioKeyName + "): Dialog was NOT FOUND! (Did you rememeber to IMPORT the new lines in FMOD to generate the XML and 'Build FMOD Audio Length Dic'?)");
        }
        return selectedLength;
    }

    /// <summary>
    /// Occluded means at least one door on the path between the instance's hotspot and the player's
    /// current hotspot is closed. If both are in the same location, the door list is empty and the
    /// result is false. The closet door is always left out here, because ignoreClosetDoor is passed
    /// as true.
    /// </summary>
    public static bool IsAudioInstanceRoomOccluded(Manager manager, Hotspot instanceHotspot, bool isDoorInstance)
    {
        bool roomOcclusionState = false;

        List<Obj_Properties_Class> connectionDoorList = GetAudioConnectionDoors(manager, instanceHotspot.location, manager.actorPlayerProperties.currentHotspot.location, true);
        
        if (connectionDoorList.Count > 0)
        {
            if (isDoorInstance)
            {
                // For a door's own sound, the door standing at the instance's location is skipped,
                // so a closed door does not muffle itself.
                foreach (Obj_Properties_Class doorProperties in connectionDoorList)
                {
                    if (doorProperties.doorProperties.location != instanceHotspot.location && doorProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
                    {
                        return true;
                    }
                }
            }
            else
            {
                foreach (Obj_Properties_Class doorProperties in connectionDoorList)
                {
                    if (doorProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
                    {
                        return true;
                    }
                }
            }
        }
        return roomOcclusionState;
    }

    /// <summary>
    /// Sets the event's roomOcclusion parameter to 1 or 0 from IsAudioInstanceRoomOccluded.
    /// Instances flagged noRoomOcclusion and stopped instances are left alone.
    /// </summary>
    public static void UpdateAudioObjectRoomOcclusion(AudioObject audioInstance, Manager manager)
    {
        if (!audioInstance.noRoomOcclusion)
        {

            PLAYBACK_STATE instancePlayer;
            audioInstance.eventInstance.getPlaybackState(out instancePlayer);

            if (instancePlayer != PLAYBACK_STATE.STOPPED)
            {
                // An attached parent GameObject's current position takes precedence over the
                // stored position, since attached sounds move with their object.
                Vector3 objPos = audioInstance.position;
                if (audioInstance.parentGameObject != null)
                {
                    objPos = audioInstance.parentGameObject.transform.position;
                }
                Hotspot objHotspot = ToolsObject.GetSelectedPosHotspot(objPos);
                // With no valid hotspot the method logs and returns early, and the parameter keeps
                // its previous value.
                if (objHotspot.location == Manager.currentLocation.None)
                {

                    string debugPos = audioInstance.position.ToString();
                    if (audioInstance.parentGameObject != null)
                    {
                        debugPos = "Parent: " + audioInstance.parentGameObject.name;
                    }
                    Debug.LogError("IsAudioInstanceRoomOccluded(" + audioInstance.eventPath + "): ERROR: Instance is " + instancePlayer + " and doesn't have a VALID  hotspot! (" + debugPos + ")." +
                        "If it's a CITY object (that has no HOTSPOT),  make sure to set it as audioInstance.noRoomOcclusion = TRUE when creating it!");
                    return;
                }
                bool isInstanceOccluded = IsAudioInstanceRoomOccluded(manager, objHotspot, audioInstance.isDoor);

                float roomOcclusionValue;
                audioInstance.eventInstance.getParameterByName("roomOcclusion", out roomOcclusionValue);

                if (isInstanceOccluded)
                {
                    audioInstance.eventInstance.setParameterByName("roomOcclusion", 1f);
                }
                else
                {
                    audioInstance.eventInstance.setParameterByName("roomOcclusion", 0f);
                }
            }
        }
    }
    /// <summary>
    /// Matches an instance to world time. Pitch follows the given time scale, so 0.5 halves the
    /// pitch. Timeline-dependent instances are also sought to Story_World.worldTime, and occlusion
    /// is refreshed last.
    /// </summary>
    public static void SetAudioInstanceToWorldProperties(float selectedTimeScale, AudioObject audioInstance, Manager manager)
    {
        audioInstance.eventInstance.setPitch(selectedTimeScale);
        if (audioInstance.isTimelineDependent)
        {
            audioInstance.MatchTimelinePosition(Story_World.worldTime);
        }

        UpdateAudioObjectRoomOcclusion(audioInstance, manager);
    }
    /// <summary>
    /// Returns the doors a sound crosses between two locations, using a hand-coded layout. The
    /// outside group is Elevator, Outside, Exterior and ExteriorHall, and the apartment rooms are
    /// Kitchen, Bedroom, Closet and Bathroom. Kitchen has no door of its own, and the front door
    /// separates the two groups. In an Apartment scene, Elevator to Bathroom gives elevator door,
    /// front door, bathroom door. The door objects come from apartmentManager when the active scene
    /// is Apartment and from apartmentAloneManager otherwise. Equal locations, and locations
    /// outside both groups, give an empty list.
    /// </summary>
    public static List<Obj_Properties_Class> GetAudioConnectionDoors(Manager manager, Manager.currentLocation startHotspot, Manager.currentLocation endHotspot, bool ignoreClosetDoor)
    {
        List<Obj_Properties_Class> finalDoorList = new List<Obj_Properties_Class>();

        if (startHotspot != endHotspot)
        {
            // Starting outside: a trip to the Elevator crosses only the elevator door. Between two
            // other outside locations, such as Outside to Exterior, the list stays empty unless
            // the start is the Elevator.
            if (startHotspot == Manager.currentLocation.Elevator || startHotspot == Manager.currentLocation.Outside || startHotspot == Manager.currentLocation.Exterior || startHotspot == Manager.currentLocation.ExteriorHall)
            {
                if (endHotspot == Manager.currentLocation.Elevator)
                {
                    finalDoorList.Add(manager.objElevatorDoor);
                }
                else
                {
                    if (startHotspot == Manager.currentLocation.Elevator)
                    {
                        finalDoorList.Add(manager.objElevatorDoor);
                    }
                    // Entering the apartment always crosses the front door first, then the target
                    // room's own door; the closet door is skipped when ignoreClosetDoor is set.
                    if (endHotspot == Manager.currentLocation.Kitchen || endHotspot == Manager.currentLocation.Bedroom || endHotspot == Manager.currentLocation.Closet || endHotspot == Manager.currentLocation.Bathroom)
                    {
                        if (ToolsScenes.activeSceneType == SceneType.Apartment)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorFront);
                            if (endHotspot == Manager.currentLocation.Bedroom)
                            {
                                finalDoorList.Add(manager.apartmentManager.doorBedroom);
                            }
                            if (endHotspot == Manager.currentLocation.Closet && !ignoreClosetDoor)
                            {
                                finalDoorList.Add(manager.apartmentManager.doorCloset);
                            }
                            if (endHotspot == Manager.currentLocation.Bathroom)
                            {
                                finalDoorList.Add(manager.apartmentManager.doorBathroom);
                            }
                        }
                        else
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorFront);
                            if (endHotspot == Manager.currentLocation.Bedroom)
                            {
                                finalDoorList.Add(manager.apartmentAloneManager.doorBedroom);
                            }
                            if (endHotspot == Manager.currentLocation.Closet && !ignoreClosetDoor)
                            {
                                finalDoorList.Add(manager.apartmentAloneManager.doorCloset);
                            }
                            if (endHotspot == Manager.currentLocation.Bathroom)
                            {
                                finalDoorList.Add(manager.apartmentAloneManager.doorBathroom);
                            }
                        }
                    }
                }
            }
            else if (startHotspot == Manager.currentLocation.Kitchen || startHotspot == Manager.currentLocation.Bedroom || startHotspot == Manager.currentLocation.Closet || startHotspot == Manager.currentLocation.Bathroom)
            {
                // Leaving the apartment: the start room's door, then the front door, then the
                // elevator door if the Elevator is the destination.
                if (endHotspot == Manager.currentLocation.Outside || endHotspot == Manager.currentLocation.Exterior || endHotspot == Manager.currentLocation.ExteriorHall || endHotspot == Manager.currentLocation.Elevator)
                {
                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                    {
                        if (startHotspot == Manager.currentLocation.Bedroom)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorBedroom);
                        }
                        if (startHotspot == Manager.currentLocation.Closet && !ignoreClosetDoor)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorCloset);
                        }
                        if (startHotspot == Manager.currentLocation.Bathroom)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorBathroom);
                        }
                        finalDoorList.Add(manager.apartmentManager.doorFront);
                    }
                    else
                    {
                        if (startHotspot == Manager.currentLocation.Bedroom)
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorBedroom);
                        }
                        if (startHotspot == Manager.currentLocation.Closet && !ignoreClosetDoor)
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorCloset);
                        }
                        if (startHotspot == Manager.currentLocation.Bathroom)
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorBathroom);
                        }
                        finalDoorList.Add(manager.apartmentAloneManager.doorFront);
                    }
                    if (endHotspot == Manager.currentLocation.Elevator)
                    {
                        finalDoorList.Add(manager.objElevatorDoor);
                    }
                }
                else
                {
                    // Room to room stays inside the apartment, so the front door is not added;
                    // Bedroom to Bathroom gives the bedroom door plus the bathroom door, and
                    // Kitchen to Bedroom gives only the bedroom door.
                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                    {
                        if (startHotspot == Manager.currentLocation.Bedroom)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorBedroom);
                        }
                        if (startHotspot == Manager.currentLocation.Closet && !ignoreClosetDoor)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorCloset);
                        }
                        if (startHotspot == Manager.currentLocation.Bathroom)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorBathroom);
                        }

                        if (endHotspot == Manager.currentLocation.Bedroom)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorBedroom);
                        }
                        if (endHotspot == Manager.currentLocation.Closet && !ignoreClosetDoor)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorCloset);
                        }
                        if (endHotspot == Manager.currentLocation.Bathroom)
                        {
                            finalDoorList.Add(manager.apartmentManager.doorBathroom);
                        }
                    }
                    else
                    {
                        if (startHotspot == Manager.currentLocation.Bedroom)
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorBedroom);
                        }
                        if (startHotspot == Manager.currentLocation.Closet && !ignoreClosetDoor)
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorCloset);
                        }
                        if (startHotspot == Manager.currentLocation.Bathroom)
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorBathroom);
                        }

                        if (endHotspot == Manager.currentLocation.Bedroom)
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorBedroom);
                        }
                        if (endHotspot == Manager.currentLocation.Closet && !ignoreClosetDoor)
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorCloset);
                        }
                        if (endHotspot == Manager.currentLocation.Bathroom)
                        {
                            finalDoorList.Add(manager.apartmentAloneManager.doorBathroom);
                        }
                    }
                }
            }
        }
        return finalDoorList;
    }
    /// <summary>
    /// Programmer-sound callback for the dialogue events. The attribute lets native FMOD call this
    /// static method on ahead-of-time compiled platforms. User data holds a GCHandle to the key
    /// string set by the play methods. The switch handles three callback types and always returns
    /// OK, so FMOD never sees an error from it.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(EVENT_CALLBACK))]
    public static FMOD.RESULT DialogueEventCallback(EVENT_CALLBACK_TYPE type, IntPtr instancePtr, IntPtr parameterPtr)
    {
        IntPtr stringPtr;
        FMOD.Studio.EventInstance instance = new FMOD.Studio.EventInstance(instancePtr);
        // A failed getUserData is only logged; execution continues and converts whatever pointer
        // came back into a handle.
        FMOD.RESULT result = instance.getUserData(out stringPtr);
        if (result != FMOD.RESULT.OK)
        {
            Debug.LogError("Timeline Callback error: " + result);
        }

        GCHandle stringHandle = GCHandle.FromIntPtr(stringPtr);
        String dialogueKey = stringHandle.Target as String;

        switch (type)
        {
            // Resolves the key through FMOD's audio tables, creates the sound from the returned
            // name or data, mode and extra info, and hands FMOD the sound handle and subsound
            // index. If either lookup fails, the properties are left unchanged.
            case EVENT_CALLBACK_TYPE.CREATE_PROGRAMMER_SOUND:
                {
                    var parameter = (PROGRAMMER_SOUND_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(PROGRAMMER_SOUND_PROPERTIES));
                    FMOD.Studio.SOUND_INFO dialogueInfo;
                    if (RuntimeManager.StudioSystem.getSoundInfo(dialogueKey, out dialogueInfo) == FMOD.RESULT.OK)
                    {
                        FMOD.Sound dialogueSound;
                        if (RuntimeManager.CoreSystem.createSound(dialogueInfo.name_or_data, dialogueInfo.mode, ref dialogueInfo.exinfo, out dialogueSound) == FMOD.RESULT.OK)
                        {
                            parameter.sound = dialogueSound.handle;
                            parameter.subsoundIndex = dialogueInfo.subsoundindex;
                            // PtrToStructure produced a copy of the struct, so the edited copy has
                            // to be written back into FMOD's memory for FMOD to see the sound.
                            Marshal.StructureToPtr(parameter, parameterPtr, false);
                        }
                    }
                }
                break;
            // Releases the sound created above once FMOD no longer needs it, rebuilding the Sound
            // wrapper from the raw handle stored in the properties.
            case EVENT_CALLBACK_TYPE.DESTROY_PROGRAMMER_SOUND:
                {
                    var parameter = (PROGRAMMER_SOUND_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(PROGRAMMER_SOUND_PROPERTIES));
                    FMOD.Sound sound = new FMOD.Sound();
                    sound.handle = parameter.sound;
                    sound.release();
                }
                break;
            // DESTROYED is the last callback an instance receives, so the key's GCHandle,
            // allocated when the line was played, is freed here and must not be used afterwards.
            case EVENT_CALLBACK_TYPE.DESTROYED:
                stringHandle.Free();
                break;
        }
        return FMOD.RESULT.OK;
    }
    /// <summary>
    /// Timeline callback whose user data is a GCHandle to a TimelineInfo. It records the name of
    /// the last marker passed and the current music bar, so other code can read musical position
    /// from that object.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(EVENT_CALLBACK))]
    public static FMOD.RESULT BeatEventCallback(EVENT_CALLBACK_TYPE type, IntPtr instancePtr, IntPtr parameterPtr)
    {
        IntPtr timelineInfoPtr;
        FMOD.Studio.EventInstance instance = new FMOD.Studio.EventInstance(instancePtr);
        FMOD.RESULT result = instance.getUserData(out timelineInfoPtr);

        if (result != FMOD.RESULT.OK)
        {
            Debug.LogError("Timeline Callback error: " + result);
        }

        GCHandle timelineHandle = GCHandle.FromIntPtr(timelineInfoPtr);
        // The cast throws if the handle's target is not a TimelineInfo, so this callback only
        // suits instances whose user data was set that way.
        TimelineInfo timelineInfo = (TimelineInfo)timelineHandle.Target;

        switch (type)
        {
            case EVENT_CALLBACK_TYPE.TIMELINE_MARKER:
                {
                    var parameter = (TIMELINE_MARKER_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(TIMELINE_MARKER_PROPERTIES));
                    timelineInfo.lastMarker = parameter.name;
                }
                break;
            case EVENT_CALLBACK_TYPE.TIMELINE_BEAT:
                {
                    var parameter = (TIMELINE_BEAT_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(TIMELINE_BEAT_PROPERTIES));
                    timelineInfo.currentMusicBar = parameter.bar;
                }
                break;
        }
        return FMOD.RESULT.OK;
    }
    /// <summary>
    /// Builds the object sound path from class and ID. Doors gain a suffix: "Elevator" for a door
    /// located at the Elevator, otherwise "Sliding" for sliding doors, and the elevator check wins.
    /// A sliding door of class Door with ID Door01 gives "event:/Sfx/Objects/Door/Door01Sliding".
    /// </summary>
    public static string GetObjectEventPath(Obj_Properties_Class objProperties)
    {
        string fullObjIDpath = objectsEventPath + objProperties.objectClass + "/" + objProperties.baseDescription.objectID;
        if (objProperties.objectClass == Obj_Properties_Class.objectClassList.Door)
        {
            if (objProperties.doorProperties.location == Manager.currentLocation.Elevator)
            {
                fullObjIDpath = fullObjIDpath + "Elevator";
            }
            else if (objProperties.doorProperties.isSlidingDoor)
            {
                fullObjIDpath = fullObjIDpath + "Sliding";
            }
        }
        return fullObjIDpath;
    }
    /// <summary>
    /// Creates an instance that is not registered in any list.
    /// </summary>
    public static AudioObject CreateAudioEventInstance(string eventRef, AudioObjecType audioType)
    {
        return InternalCreateAudioEventInstance(eventRef, null, audioType);
    }
    /// <summary>
    /// Resolves the path from the object's class and ID before creating and registering the
    /// instance.
    /// </summary>
    public static AudioObject CreateAudioEventInstance(Obj_Properties_Class objProperties, List<AudioObject> parentInstanceList, AudioObjecType audioType)
    {
        string finalEventPath = GetObjectEventPath(objProperties);
        return InternalCreateAudioEventInstance(finalEventPath, parentInstanceList, audioType);
    }
    public static AudioObject CreateAudioEventInstance(string eventRef, List<AudioObject> parentInstanceList, AudioObjecType audioType)
    {
        return InternalCreateAudioEventInstance(eventRef, parentInstanceList, audioType);
    }
    /// <summary>
    /// Always returns a new AudioObject, even on failure, so callers get no null. The instance is
    /// added to parentInstanceList only after CreateInstance succeeds, because an
    /// EventNotFoundException skips the Add. eventPath is taken from the event description rather
    /// than copied from eventRef. An invalid instance, whether missing or created without an
    /// initialized RuntimeManager, is logged rather than thrown.
    /// </summary>
    private static AudioObject InternalCreateAudioEventInstance(string eventRef, List<AudioObject> parentInstanceList, AudioObjecType audioType)
    {
        AudioObject eventAudioInstance = new AudioObject();
        eventAudioInstance.audioType = audioType;
        EventInstance selectedFmodInstance = new EventInstance();
        if (RuntimeManager.IsInitialized)
        {
            try
            {
                selectedFmodInstance = RuntimeManager.CreateInstance(eventRef);
                eventAudioInstance.eventInstance = selectedFmodInstance;
                FMOD.Studio.EventDescription eventDescription;
                eventAudioInstance.eventInstance.getDescription(out eventDescription);
                string description;
                eventDescription.getPath(out description);
                eventAudioInstance.eventPath = description;

                if (parentInstanceList != null)
                {
                    parentInstanceList.Add(eventAudioInstance);
                }
            }
            catch (EventNotFoundException)
            {
                Debug.LogWarning("InternalCreateAudioEventInstance() There is no fmod event for " + eventRef + "!");
            }
            if (!eventAudioInstance.eventInstance.isValid())
            {
                Debug.LogError("InternalCreateAudioEventInstance() " + eventRef + " instanced is NOT VALID!");
            }
            
        }
        else
        {
            Utilities.LogError("InternalCreateAudioEventInstance(" + eventRef + "): RuntimeManager is NOT initialized!");
        }
        return eventAudioInstance;
    }
    /// <summary>
    /// Sets trackID before starting, so the event begins on that track; the enum's integer value is
    /// passed as the parameter value.
    /// </summary>
    public static void PlayAudioEvent(AudioObject selectedInstance, TrackID trackID)
    {
        selectedInstance.eventInstance.setParameterByName("trackID", (int)trackID);

        InternalPlayAudioEvent(selectedInstance, Vector3.zero, null);
    }
    /// <summary>
    /// Same as the trackID overload, but the instance is attached to parentObject and follows it.
    /// </summary>
    public static void PlayAudioEvent(AudioObject selectedInstance, TrackID trackID, GameObject parentObject)
    {
        selectedInstance.eventInstance.setParameterByName("trackID", (int)trackID);
        InternalPlayAudioEvent(selectedInstance, Vector3.zero, parentObject);
    }
    public static void PlayAudioEvent(AudioObject selectedInstance)
    {
        InternalPlayAudioEvent(selectedInstance, Vector3.zero, null);
    }
    public static void PlayAudioEvent(AudioObject selectedInstance, GameObject parentObject)
    {
        InternalPlayAudioEvent(selectedInstance, Vector3.zero, parentObject);
    }
    /// <summary>
    /// The only overload that passes an explicit point; Vector3.zero means "no point" in
    /// InternalPlayAudioEvent.
    /// </summary>
    public static void PlayAudioEvent(AudioObject selectedInstance, Vector3 targetPos, GameObject parentObject)
    {
        InternalPlayAudioEvent(selectedInstance, targetPos, parentObject);
    }
    /// <summary>
    /// Positions and starts an instance. The current roomOcclusion parameter is cached in
    /// audioInstance.roomOcclusion first. Placement has three tiers: attach to parentObject if
    /// given, else use targetPos if it is not Vector3.zero, else nothing. A 3D event with neither
    /// logs an error. Because zero is the "no point" value, a sound cannot be placed exactly at the
    /// world origin through targetPos.
    /// </summary>
    private static void InternalPlayAudioEvent(AudioObject audioInstance, Vector3 targetPos, GameObject parentObject)
    {
        audioInstance.eventInstance.getParameterByName("roomOcclusion", out audioInstance.roomOcclusion);
        FMOD.Studio.EventDescription eventDescription;
        audioInstance.eventInstance.getDescription(out eventDescription);
        string description;
        eventDescription.getPath(out description);
        
        if (parentObject != null)
        {
            audioInstance.parentGameObject = parentObject;
            if (RuntimeManager.IsInitialized)
            {
                // AttachInstanceToGameObject makes RuntimeManager keep the instance's 3D
                // attributes in step with the transform, and with the Rigidbody velocity when one
                // exists.
                RuntimeManager.AttachInstanceToGameObject(audioInstance.eventInstance, parentObject.GetComponent<Transform>(), parentObject.GetComponent<Rigidbody>());
            }
            else
            {
                Utilities.LogError("InternalPlayAudioEvent(" + audioInstance.eventPath + "): Skipping AttachInstanceToGameObject(" + parentObject.name + ") since RuntimeManager is NOT initialized!");
            }
            
        }
        else if (targetPos != Vector3.zero)
        {
            audioInstance.position = targetPos;
            audioInstance.eventInstance.set3DAttributes(RuntimeUtils.To3DAttributes(targetPos));
        }
        else
        {
            bool isPosTargetInstance;
            eventDescription.is3D(out isPosTargetInstance);
            if (isPosTargetInstance)
            {
                Debug.LogError("PlayAudioEvent(" + description + ") No parentSource OR targetPos defined! (Check if its correct!)");
            }
        }

        // Only actor lines, world effects and footsteps follow Time.timeScale; music and UI keep
        // normal pitch.
        if (audioInstance.audioType == AudioObjecType.ActorLine || audioInstance.audioType == AudioObjecType.SfxWorld || audioInstance.audioType == AudioObjecType.Footsteps)
        {
            audioInstance.eventInstance.setPitch(Time.timeScale);
        }

        audioInstance.eventInstance.start();
    }
    /// <summary>
    /// Stops with the given mode, such as fade-out or immediate, and optionally releases the
    /// instance.
    /// </summary>
    public static void StopAudioEvent(AudioObject audioInstance, FMOD.Studio.STOP_MODE stopMode, bool destroyInstance)
    {
        InternalStopAudioEvent(audioInstance, stopMode, destroyInstance);
    }
    /// <summary>
    /// Stops immediately; use the other overload to let the event fade out.
    /// </summary>
    public static void StopAudioEvent(AudioObject audioInstance, bool destroyInstance)
    {
        InternalStopAudioEvent(audioInstance, STOP_MODE.IMMEDIATE, destroyInstance);
    }
    /// <summary>
    /// A null AudioObject is ignored. When destroyInstance is set, the instance is released and its
    /// handle cleared, so later isValid checks on it return false and further calls on it do
    /// nothing useful.
    /// </summary>
    private static void InternalStopAudioEvent(AudioObject audioInstance, FMOD.Studio.STOP_MODE stopMode, bool destroyInstance)
    {
        if (audioInstance != null)
        {

            PLAYBACK_STATE instancePlayer;
            audioInstance.eventInstance.getPlaybackState(out instancePlayer);
            
            audioInstance.eventInstance.stop(stopMode);
            if (destroyInstance)
            {
                audioInstance.eventInstance.release();
                audioInstance.eventInstance.clearHandle();
            }
        }
    }
    /// <summary>
    /// Cleans up tracked one-shot instances. Only instances still in parentAudioEventList are
    /// considered, and paused ones are skipped. A stopped instance is released; a playing one whose
    /// actor's current action no longer matches its trigger action is stopped immediately and
    /// released. At most one entry is removed per call, because removing from a list during foreach
    /// would break the enumeration; repeated calls drain the rest.
    /// </summary>
    public static void ManageSingleAudioInstanceList(List<SingleAudioInstance> selectedOneShotInstanceList, List<AudioObject> parentAudioEventList)
    {
        if (selectedOneShotInstanceList.Count > 0)
        {
            foreach (SingleAudioInstance audioInstance in selectedOneShotInstanceList)
            {
                if (parentAudioEventList.Contains(audioInstance.audioInstance))
                {
                    bool destroyInstance = false;

                    PLAYBACK_STATE instancePlayer;
                    audioInstance.audioInstance.eventInstance.getPlaybackState(out instancePlayer);
                    bool isPaused;
                    audioInstance.audioInstance.eventInstance.getPaused(out isPaused);

                    if (!isPaused)
                    {
                        if (instancePlayer == PLAYBACK_STATE.STOPPED)
                        {
                            destroyInstance = true;
                            audioInstance.audioInstance.eventInstance.release();
                        }
                        else if (audioInstance.parentActorInteractions != null && audioInstance.parentActorInteractions.activeActionInteraction.activePlayerAction != audioInstance.triggerPlayerAction)
                        {
                            destroyInstance = true;
                            StopAudioEvent(audioInstance.audioInstance, true);
                        }

                        if (destroyInstance)
                        {
                            // Both lists are updated, keeping the tracked one-shot and its
                            // AudioObject registration consistent.
                            selectedOneShotInstanceList.Remove(audioInstance);
                            parentAudioEventList.Remove(audioInstance.audioInstance);
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Logs path, GUID, live instance count, timeline position in milliseconds, both volume values
    /// and the 3D position for one instance, as a diagnostic aid.
    /// </summary>
    public static void DebugFmodInstance(EventInstance selectedInstance)
    {
        int selectedInstanceTime;
        float selectedInstanceVolumeA;
        float selectedInstanceVolumeB;

        FMOD.Studio.EventDescription eventDescription;
        selectedInstance.getDescription(out eventDescription);
        string description;
        eventDescription.getPath(out description);
        Guid selectedId;
        eventDescription.getID(out selectedId);
        int instanceCount;
        eventDescription.getInstanceCount(out instanceCount);

        selectedInstance.getTimelinePosition(out selectedInstanceTime);
        selectedInstance.getVolume(out selectedInstanceVolumeA, out selectedInstanceVolumeB);
        FMOD.ATTRIBUTES_3D selInstance3Dpos;
        selectedInstance.get3DAttributes(out selInstance3Dpos);
        Debug.Log("FMOD " + description + ": time:" + selectedInstanceTime + " Volume:(" + selectedInstanceVolumeA + "/" + selectedInstanceVolumeB + ")" + "\n" +
            "id:" + selectedId + " / instanceCount:" + instanceCount + "\n" +
            "pos: (" + selInstance3Dpos.position.x + ", " + selInstance3Dpos.position.y + ", " + selInstance3Dpos.position.z + ")");
        
    }
    /// <summary>
    /// Appends the enum name to the stings prefix; for a sting named Foo the path is
    /// musicStingsEventPath plus "Foo".
    /// </summary>
    public static string GetPathFromMusicSting(MusicStingEvent musicStingEvent)
    {
        string oneShotEvent = musicStingsEventPath + musicStingEvent.ToString();
        if (string.IsNullOrEmpty(oneShotEvent))
        {
            Utilities.LogError("GetPathFromOneShotEvent() No ObjectID OR OneShotEvent defined!");
        }
        return oneShotEvent;
    }
    /// <summary>
    /// Inverse of GetPathFromMusicSting. The stings prefix is removed by ordinal comparison if
    /// present, and the rest is parsed case-insensitively. An unknown name logs and returns
    /// MusicStingEvent.None. Enum.Parse also accepts numeric text, so "3" yields value 3.
    /// </summary>
    public static MusicStingEvent GetMusicStingFromPath(string eventPath)
    {
        MusicStingEvent musicStingEvent = MusicStingEvent.None;
        var musicStingAsStringFromPath = eventPath.StartsWith(musicStingsEventPath, StringComparison.Ordinal) ? eventPath.Substring(musicStingsEventPath.Length) : eventPath;
        try
        {
            musicStingEvent = (MusicStingEvent)System.Enum.Parse(typeof(MusicStingEvent), musicStingAsStringFromPath, true);
        }
        catch (Exception e)
        {
            Debug.LogError("PlaySfx(" + musicStingAsStringFromPath + ") Clip name does NOT exist in the MusicStingEvent Enum list! ERROR:" + e);
        }
        return musicStingEvent;
    }

    /// <summary>
    /// Parses a TrackID case-insensitively. An unknown name logs twice: once from the exception and
    /// once because the result is still None. Explicitly passing "None" logs once.
    /// </summary>
    public static TrackID GetTrackIDFromString(string trackIDAsString)
    {
        TrackID trackID = TrackID.None;
        try
        {
            trackID = (TrackID)System.Enum.Parse(typeof(TrackID), trackIDAsString, true);
        }
        catch (Exception e)
        {
            Debug.LogError("PlaySfx(" + trackIDAsString + ") Clip name does NOT exist in the TrackID Enum list! ERROR:" + e);
        }
        if (trackID == TrackID.None)
        {
            Debug.LogError("PlaySfx(" + trackIDAsString + ") Clip name does NOT exist in the TrackID Enum list! ERROR:");
        }


        return trackID;
    }
    /// <summary>
    /// Case-insensitive parse; an unknown name logs and returns OneShotEvent.None.
    /// </summary>
    public static OneShotEvent GetOneShotEventFromString(string oneShotEventAsString)
    {
        OneShotEvent oneShotEvent = OneShotEvent.None;
        try
        {
            oneShotEvent = (OneShotEvent)System.Enum.Parse(typeof(OneShotEvent), oneShotEventAsString, true);
        }
        catch (Exception)
        {
            Debug.LogError("PlaySfx(" + oneShotEventAsString + ") Clip name does NOT exist in the OneShotEvent Enum list! ERROR:");
        }


        return oneShotEvent;
    }
    /// <summary>
    /// Converts the enum to its name and uses the string overload, so the actorReaction redirect
    /// applies here too.
    /// </summary>
    public static string GetPathFromOneShotEvent(OneShotEvent oneShotEvent)
    {
        return GetPathFromOneShotEvent(oneShotEvent.ToString());
    }

    /// <summary>
    /// Most one-shots live under oneShotEventPath plus their name, but actorReaction is redirected
    /// to the shared reactions event, whose variant is chosen by parameters.
    /// </summary>
    public static string GetPathFromOneShotEvent(string oneShotEventAsString)
    {
        string oneShotEvent = oneShotEventPath + oneShotEventAsString;

        if (oneShotEventAsString == OneShotEvent.actorReaction.ToString())
        {
            oneShotEvent = eventActorReactionsPath;
        }

        if (string.IsNullOrEmpty(oneShotEvent))
        {
            Utilities.LogError("GetPathFromOneShotEvent() No ObjectID OR OneShotEvent defined!");
        }
        return oneShotEvent;
    }
    /// <summary>
    /// Menu sounds use the same enum names under the menu path instead of the one-shot folder.
    /// </summary>
    public static string GetPathFromMenuOneShotEvent(OneShotEvent oneShotEvent)
    {
        string finalEvent = eventMenuSoundsPath + oneShotEvent.ToString();
        if (string.IsNullOrEmpty(finalEvent))
        {
            Utilities.LogError("GetPathFromOneShotEvent() No ObjectID OR OneShotEvent defined!");
        }
        return finalEvent;
    }
    /// <summary>
    /// Enum-typed front end that casts every value to int for the overload below.
    /// </summary>
    public static AudioObject InternalPlaySingleAudioEventInstance(string eventPath, 
        TrackID trackID, 
        ObjectType objectType, 
        Manager.Actors parentActor, 
        GameObject parentObject, 
        Vector3 selectedPos, 
        Transform targetActor, 
        PlayerActions targetAction,
        bool noRoomOcclusion,
        List<SingleAudioInstance> oneShotEventInstancesList,
        List<AudioObject> parentAudioEventInstanceList,
        AudioObjecType audioType)
    {
        return InternalPlaySingleAudioEventInstance(eventPath, (int) trackID, (int) objectType, (int)parentActor, parentObject, 
            selectedPos, targetActor, targetAction, 
            noRoomOcclusion, oneShotEventInstancesList, parentAudioEventInstanceList, audioType);
    }
    /// <summary>
    /// Creates, configures and starts a tracked one-shot. The special values 999999999 for trackID,
    /// 999 for objectType and 0 for parentActor mean "leave that parameter unset". If either list
    /// is null, nothing is created and null is returned.
    /// </summary>
    public static AudioObject InternalPlaySingleAudioEventInstance(string eventPath, 
        int trackID,
        int objectType,
        int parentActor, 
        GameObject parentObject, 
        Vector3 selectedPos,
        Transform targetActor, 
        PlayerActions targetAction,
        bool noRoomOcclusion,
        List<SingleAudioInstance> oneShotEventInstancesList,
        List<AudioObject> parentAudioEventInstanceList,
        AudioObjecType audioType)
    {

        if (oneShotEventInstancesList == null || parentAudioEventInstanceList == null)
        {
            Debug.LogError("InternalPlayOneShotEventInstance() ERROR: Missing variables!");
            return null;
        }



        // Registers the new instance in parentAudioEventInstanceList, which
        // ManageSingleAudioInstanceList later checks membership against.
        AudioObject audioInstance = CreateAudioEventInstance(eventPath, parentAudioEventInstanceList, audioType);

        if (trackID != 999999999)
        {
            audioInstance.eventInstance.setParameterByName("trackID", (int)trackID);
        }
        if (objectType != 999)
        {
            audioInstance.eventInstance.setParameterByName("ObjectType", (int)objectType);
        }
        if (parentActor != 0)
        {
            audioInstance.eventInstance.setParameterByName("Actors", (int)parentActor);
        }

        // Positioned sounds get the caller's noRoomOcclusion flag, and their SingleAudioInstance
        // also carries the target actor and action. Unpositioned sounds keep the AudioObject's
        // default flag.
        if (parentObject != null || selectedPos != Vector3.zero)
        {
            audioInstance.noRoomOcclusion = noRoomOcclusion;
            SingleAudioInstance loopingInstance = new SingleAudioInstance(audioInstance, targetActor, targetAction, oneShotEventInstancesList);

        }
        else
        {
            SingleAudioInstance loopingInstance = new SingleAudioInstance(audioInstance, oneShotEventInstancesList);
        }

        // Started only after all parameters are set, so the event plays its first frame with them.
        PlayAudioEvent(audioInstance, selectedPos, parentObject);
        return audioInstance;
        
    }
    /// <summary>
    /// Returns true when the bus is muted, not when it is active.
    /// </summary>
    public static bool GetAudioBusState(string selectedBusPath)
    {
        bool isSelectedAudioMuted;
        RuntimeManager.GetBus(selectedBusPath).getMute(out isSelectedAudioMuted);
        return isSelectedAudioMuted;
    }
    /// <summary>
    /// Muting or unmuting busWorld also applies the same state to busVO, so voice follows world
    /// sound; other buses change alone.
    /// </summary>
    public static void MuteSelectedAudioBus(string selectedBus, bool state)
    {
        if (RuntimeManager.IsInitialized)
        {
            MuteSpecificAudioBus(selectedBus, state);
            if (selectedBus == busWorld)
            {
                MuteSpecificAudioBus(busVO, state);
            }
        }
        else
        {
            Utilities.LogError("MuteSelectedAudioBus(" + selectedBus + "): Skipping SET MUTE since RuntimeManager is NOT initialized!");
        }
    }
    /// <summary>
    /// setMute is called only when the state actually differs from the current one.
    /// </summary>
    private static void MuteSpecificAudioBus(string selectedBus, bool state)
    {
        bool isSelectedAudioMuted;
        Bus audioBus = RuntimeManager.GetBus(selectedBus);
        audioBus.getMute(out isSelectedAudioMuted);
        if (isSelectedAudioMuted != state)
        {
            audioBus.setMute(state);
        }
    }
    /// <summary>
    /// Probes the resources folder for targetKey_A, _B and so on, stopping at the first missing
    /// letter, so variants must be lettered without gaps. If any exist, the base key joins the pool
    /// and one entry is picked uniformly: with _A and _B present and _C missing, A, B and the base
    /// key each have a one-in-three chance.
    /// </summary>
    public static string GetRandomAudioClipDialogVariation(string targetKey)
    {
        string finalKey = targetKey;
        List<string> allRandomAvailableKeys = new List<string>();
        foreach (char letter in "ABCDEFGHIJKLMNOPQRSTUVWXYZ")
        {
            string keyToTest = targetKey + "_" + letter;
            AudioClip testClip = Resources.Load("TEMP/Scripts/" + keyToTest, typeof(AudioClip)) as AudioClip;
            if (testClip != null)
            {
                allRandomAvailableKeys.Add(keyToTest);
            }
            else
            {
                break;
            }
        }
        if (allRandomAvailableKeys.Count > 0)
        {
            allRandomAvailableKeys.Add(targetKey);
            int randomPick = new System.Random().Next(allRandomAvailableKeys.Count);
            finalKey = allRandomAvailableKeys[randomPick];
        }
        return finalKey;
    }
    /// <summary>
    /// Same lettered probe as above, but checked against FMOD's audio tables. The returned list
    /// never includes the base key itself and is empty when _A is missing.
    /// </summary>
    public static List<string> GetAllRandomKeyVariations(string targetKey)
    {
        List<string> allRandomAvailableKeys = new List<string>();
        foreach (char letter in "ABCDEFGHIJKLMNOPQRSTUVWXYZ")
        {
            string keyToTest = targetKey + "_" + letter;
            if(RuntimeManager.StudioSystem.getSoundInfo(keyToTest, out FMOD.Studio.SOUND_INFO info) == FMOD.RESULT.OK)
            {
                allRandomAvailableKeys.Add(keyToTest);
            }
            else
            {
                break;
            }
        }

        return allRandomAvailableKeys;
    }
    /// <summary>
    /// Adds the base key to the found variants and picks one uniformly; with no variants the key is
    /// returned unchanged.
    /// </summary>
    public static string GetRandomKeyVariation(string targetKey)
    {
        string finalKey = targetKey;
        List<string> allRandomAvailableKeys = GetAllRandomKeyVariations(targetKey);
        if (allRandomAvailableKeys.Count > 0)
        {
            allRandomAvailableKeys.Add(targetKey);
            int randomPick = new System.Random().Next(allRandomAvailableKeys.Count);
            finalKey = allRandomAvailableKeys[randomPick];
        }
        return finalKey;
    }
    /// <summary>
    /// Plays a whisper line through the whispers event, attached to headBone. An invalid key
    /// returns a fresh AudioObject holding only selectedKey, with no playing instance. A valid key
    /// is pinned in a GCHandle and passed as user data for DialogueEventCallback, which frees it
    /// when the instance is destroyed.
    /// </summary>
    public static AudioObject PlayWhisperLine(string key, GameObject headBone, List<AudioObject> worldAudioEventInstances)
    {
        AudioObject dialogAudioObject = new AudioObject();
        dialogAudioObject.selectedKey = key;

        if (IsAudioKeyValid(key))
        {
            AudioObject audioObj = CreateAudioEventInstance(whispersDialogEventPath, worldAudioEventInstances, AudioObjecType.ActorLine);
            GCHandle stringHandle = GCHandle.Alloc(key, GCHandleType.Pinned);
            audioObj.eventInstance.setUserData(GCHandle.ToIntPtr(stringHandle));
            // Registering for every callback type lets the dialogue callback see the
            // programmer-sound and DESTROYED events; types outside its switch are ignored.
            audioObj.eventInstance.setCallback(dialogueCallback, FMOD.Studio.EVENT_CALLBACK_TYPE.ALL);
            PlayAudioEvent(audioObj, headBone);
            dialogAudioObject = audioObj;
        }

        return dialogAudioObject;
    }
    /// <summary>
    /// Like PlayWhisperLine, but isLocalLine selects the local dialogue event. The Actors parameter
    /// is set to the speaking actor before the line starts.
    /// </summary>
    public static AudioObject PlayDialogLine(string key, GameObject headBone, Manager.Actors parentLineActor, List<AudioObject> worldAudioEventInstances, bool isLocalLine = false)
    {
        AudioObject dialogAudioObject = new AudioObject();
        dialogAudioObject.selectedKey = key;

        if (IsAudioKeyValid(key))
        {
            AudioObject audioObj;
            if (isLocalLine)
            {
                 audioObj = CreateAudioEventInstance(dialogLineLocalEventPath, worldAudioEventInstances, AudioObjecType.ActorLine);
            }
            else
            {
                 audioObj = CreateAudioEventInstance(dialogLineEventPath, worldAudioEventInstances, AudioObjecType.ActorLine);
            }
            GCHandle stringHandle = GCHandle.Alloc(key, GCHandleType.Pinned);
            audioObj.eventInstance.setUserData(GCHandle.ToIntPtr(stringHandle));
            audioObj.eventInstance.setCallback(dialogueCallback, FMOD.Studio.EVENT_CALLBACK_TYPE.ALL);
            audioObj.eventInstance.setParameterByName("Actors", (int)parentLineActor);
            PlayAudioEvent(audioObj, headBone);
            dialogAudioObject = audioObj;
        }
        return dialogAudioObject;
    }
    /// <summary>
    /// Plays a dialogue line without registering it in any list, so nothing in this class tracks or
    /// releases it afterwards; the handle and callback setup is the same as PlayDialogLine.
    /// </summary>
    public static AudioObject PlayDebugDialogLine(string key, GameObject headBone)
    {
        AudioObject dialogAudioObject = new AudioObject();
        if (IsAudioKeyValid(key))
        {
            AudioObject audioObj = CreateAudioEventInstance(dialogLineEventPath, AudioObjecType.ActorLine);
            GCHandle stringHandle = GCHandle.Alloc(key, GCHandleType.Pinned);
            audioObj.eventInstance.setUserData(GCHandle.ToIntPtr(stringHandle));
            audioObj.eventInstance.setCallback(dialogueCallback, FMOD.Studio.EVENT_CALLBACK_TYPE.ALL);

            PlayAudioEvent(audioObj, headBone);
            dialogAudioObject = audioObj;
        }
        return dialogAudioObject;
    }
}
