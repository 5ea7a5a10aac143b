/*
 * Draws an immediate-mode debug panel for FMOD audio owned by a Manager. Toggles choose which of
 * the Manager's instance lists to show, filters narrow the rows by type, playback state or
 * validity, and a readout shows the mute state of the music, world and menu buses. ShowAudioDebug
 * uses GUILayout, so it must be called during a Unity GUI pass. Each call rereads the toggles,
 * recomputes filteringIsEnabled and hands each chosen list to one of three list methods. Those
 * methods copy the matching entries, sort them by event path and draw one row each through
 * GetAudioObjectDetails, whose columns line up with AudioObjectListHeader. SetIsolatedAudioValues
 * uses the isolate toggles to mute every type in the world and world-music lists except the chosen
 * ones, or to restore them all.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;
using System.Collections.Generic;


/// <summary>
/// Needs a Manager on the same GameObject; every list shown and every volume changed here belongs
/// to that Manager.
/// </summary>
public class GUI_DebugAudio : MonoBehaviour
{
    // MANAGERS:
    Manager manager;

    // DATA LISTS:
    List<AudioObject> invalidAudioObjects = new List<AudioObject>();
    /// <summary>
    /// True when at least one of the four type filters is ticked. ShowAudioDebug sets it before any
    /// list is drawn, and ShowAudioObjectListDetails reads it, so that method relies on the value
    /// from the latest panel pass.
    /// </summary>
    bool filteringIsEnabled;

    /// <summary>
    /// Only drawn and toggled in this class; nothing here reads it to gate input.
    /// </summary>
    public bool allowPlayerInput;

    //TOGGLES:
    bool showWorldAmbient;
    bool showWorldSounds;
    bool showWorldOneShotEvents;
    bool showOtherSounds;
    bool showAllInvalid;
    bool showPlayingOnly;
    bool showDialogOnly;
    bool showAmbienceOnly;
    bool showSfxOnly;
    bool showFootstepsOnly;

    /// <summary>
    /// The isolate toggles change no volume on their own; they are applied only when the SET button
    /// is pressed.
    /// </summary>
    bool isolateRoomTone;
    bool isolateAmbience;
    public bool isolateMusic;
    bool isolateSfx;
    bool isolateVO;
    bool isolateInventory;
    bool isolateStings;
    bool isolateFootsteps;

    Vector2 scrollPosition;

    // FORMATTING:
    int tabSpaceWidth = 20;
    int objectTypeWidth = 100;
    int isValidWidth = 100;
    int playBackWidth = 100;
    int isPausedWidth = 100;
    int volumeWidth = 100;
    int roomOcclusionWidth = 80;
    int parentObjectWidth = 200;
    int displayNameWidth = 350;
    int oneShotActorNameWidth = 260;


    /// <summary>
    /// Fetches the Manager once; if none is attached, the first count read in ShowAudioDebug
    /// throws.
    /// </summary>
    public void Awake()
    {
        manager = GetComponent<Manager>();
    }

    /// <summary>
    /// Rebuilds the whole panel from the current field values on every call, so the counts in the
    /// labels always reflect the lists at that moment.
    /// </summary>
    public void ShowAudioDebug()
    {
        GUILayout.Space(15);
        GUILayout.BeginHorizontal();
           

            GUILayout.BeginVertical();
                GUILayout.Space(75);
                GUILayout.Label("AUDIO DEBUG");

                allowPlayerInput = GUILayout.Toggle(allowPlayerInput, "Allow Player Input");

                // These counts are read on every pass, even while their sections are hidden.
                showWorldAmbient = GUILayout.Toggle(showWorldAmbient, "Show World Ambient (" + manager.worldAmbientAudioEventInstances.Count + ")");
                showWorldOneShotEvents = GUILayout.Toggle(showWorldOneShotEvents, "Show World SINGLE AUDIO Instances ("+ manager.sfxInteractions.worldSingleAudioInstancesEventList.Count + ")");
                showWorldSounds = GUILayout.Toggle(showWorldSounds, "Show WORLD Instances (" + manager.worldAudioEventInstances.Count + ")");
                showOtherSounds = GUILayout.Toggle(showOtherSounds, "Show MUSIC Instances (" + (manager.musicMenuAudioEventInstances.Count + manager.musicWorldAudioEventInstances.Count) + ")");
                
                GUILayout.EndVertical();

            GUILayout.BeginVertical();
                GUILayout.Label("FILTERS:");
                showAllInvalid = GUILayout.Toggle(showAllInvalid, "Show ALL INVALID");
                showPlayingOnly = GUILayout.Toggle(showPlayingOnly, "Show PLAYING only");
                showDialogOnly = GUILayout.Toggle(showDialogOnly, "Dialogues");
                showAmbienceOnly = GUILayout.Toggle(showAmbienceOnly, "Ambience");
                showSfxOnly = GUILayout.Toggle(showSfxOnly, "SFX");
                showFootstepsOnly = GUILayout.Toggle(showFootstepsOnly, "Footsteps");
                
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
                GUILayout.Label("BUS STATE (isMuted): ");

                GUILayout.Space(10);
                // Bus states are queried live through ToolsAudio each pass and printed as they
                // come back.
                GUILayout.Label("MUSIC: " + ToolsAudio.GetAudioBusState(ToolsAudio.busMusic).ToString());
                GUILayout.Label("WORLD: " + ToolsAudio.GetAudioBusState(ToolsAudio.busWorld).ToString());
                GUILayout.Label("MENU: " + ToolsAudio.GetAudioBusState(ToolsAudio.busMenu).ToString());

            GUILayout.EndVertical();
            
            GUILayout.BeginVertical();
                GUILayout.Label("ISOLATE AUDIO");
                GUILayout.Space(10);
                GUILayout.BeginHorizontal();
                    // GUILayout.Button returns true only in the pass that handles the click, so
                    // isolation is applied once per click, not every frame.
                    if (GUILayout.Button("SET Isolated Audio"))
                    {
                        SetIsolatedAudioValues(true);
                    }
                    GUILayout.Space(10);
                    if (GUILayout.Button("RESET Isolated Audio"))
                    {
                        SetIsolatedAudioValues(false);
                    }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                    GUILayout.BeginVertical();
                        isolateRoomTone = GUILayout.Toggle(isolateRoomTone, "Room Tone");
                        isolateAmbience = GUILayout.Toggle(isolateAmbience, "Ambience (PS_)");
                        isolateMusic = GUILayout.Toggle(isolateMusic, "Music (World)");
                    GUILayout.EndVertical();

                    GUILayout.BeginVertical();
                        isolateSfx = GUILayout.Toggle(isolateSfx, "SFX");
                        isolateVO = GUILayout.Toggle(isolateVO, "Actor Lines");
                        isolateFootsteps = GUILayout.Toggle(isolateFootsteps, "Footsteps");
                        isolateInventory = GUILayout.Toggle(isolateInventory, "Inventory");
                        isolateStings = GUILayout.Toggle(isolateStings, "Stings");
                    GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        // The header sits outside the scroll view so it stays in place while the rows scroll
        // inside the fixed 1800 by 700 area, which always shows a vertical bar.
        AudioObjectListHeader();

        GUILayout.Space(10);

        scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true, GUILayout.Width(1800), GUILayout.Height(700));

        // With no type filter ticked, every type passes; ticking any of them switches to type
        // filtering. This has to run before the list calls below, which read the flag.
        if (showDialogOnly == true || showAmbienceOnly == true || showSfxOnly == true || showFootstepsOnly == true)
        {
            filteringIsEnabled = true;
        }
        else
        {
            filteringIsEnabled = false;
        }

        // Invalid mode covers the world, menu music and world music lists; ambient and
        // single-audio lists are not checked here.
        if (showAllInvalid == true)
        {
            GUILayout.Space(15);
            GUILayout.Label("INVALID Audio Objects: ");
            ShowAudioObjectListDetails(manager.worldAudioEventInstances, showPlayingOnly, showAllInvalid);
            ShowAudioObjectListDetails(manager.musicMenuAudioEventInstances, showPlayingOnly, showAllInvalid);
            ShowAudioObjectListDetails(manager.musicWorldAudioEventInstances, showPlayingOnly, showAllInvalid);
        }

        if (showWorldAmbient == true)
        {
            GUILayout.Space(15);
            GUILayout.Label("WORLD AMBIENT Event Instances (" + manager.worldAmbientAudioEventInstances.Count + "): ");
            ShowAudioInstanceListDetails(manager.worldAmbientAudioEventInstances, showPlayingOnly);
        }

        if (showWorldOneShotEvents == true)
        {
            GUILayout.Space(15);
            GUILayout.Label("WORLD ONE SHOT Objects (" + manager.sfxInteractions.worldSingleAudioInstancesEventList.Count + "): ");
            ShowAudioOneShotInstanceDetails(manager.sfxInteractions.worldSingleAudioInstancesEventList, showPlayingOnly);
        }

        if (showWorldSounds == true)
        {
            GUILayout.Space(15);
            GUILayout.Label("WORLD Audio Objects (" + manager.worldAudioEventInstances.Count + "): ");
            ShowAudioObjectListDetails(manager.worldAudioEventInstances, showPlayingOnly);
        }
        if (showOtherSounds == true)
        {
            GUILayout.Space(15);
            GUILayout.Label("MENU Audio Objects (" + manager.musicMenuAudioEventInstances.Count + "): ");
            ShowAudioObjectListDetails(manager.musicMenuAudioEventInstances, showPlayingOnly);
            GUILayout.Space(15);
            GUILayout.Label("MUSIC Audio Objects (" + manager.musicWorldAudioEventInstances.Count + "): ");
            ShowAudioObjectListDetails(manager.musicWorldAudioEventInstances, showPlayingOnly);
        }

        GUILayout.EndScrollView();

    }


    /// <summary>
    /// Normal listing with invalid mode off, so only the type and playing filters decide which rows
    /// appear.
    /// </summary>
    void ShowAudioObjectListDetails(List<AudioObject> audioObjectList, bool playingOnly)
    {
        ShowAudioObjectListDetails(audioObjectList, playingOnly, false);
    }

    void AudioObjectListHeader()
    {
        GUILayout.BeginHorizontal();
            GUILayout.Label("", GUILayout.Width(tabSpaceWidth));
            GUILayout.Label("TYPE", GUILayout.Width(objectTypeWidth));
            GUILayout.Label("VALID", GUILayout.Width(isValidWidth));
            GUILayout.Label("STATE", GUILayout.Width(playBackWidth));
            GUILayout.Label("PAUSE", GUILayout.Width(isPausedWidth));
            GUILayout.Label("VOL", GUILayout.Width(volumeWidth));
            GUILayout.Label("OCL", GUILayout.Width(roomOcclusionWidth));
            GUILayout.Label("PARENT", GUILayout.Width(parentObjectWidth));
            GUILayout.Label("ACTOR", GUILayout.Width(oneShotActorNameWidth));
            GUILayout.Label("NAME", GUILayout.Width(displayNameWidth));
            GUILayout.Label("PATH");
        GUILayout.EndHorizontal();
    }


    /// <summary>
    /// The order of tests matters. The type filter sets the flag first, playingOnly can then only
    /// clear it, and when showInvalid is true the last test overwrites both, so in invalid mode
    /// only validity counts. Example: SFX filter and playingOnly on, a stopped SfxWorld object
    /// passes the type test and is then dropped; with showInvalid it would appear only if its
    /// instance is no longer valid.
    /// </summary>
    void ShowAudioObjectListDetails(List<AudioObject> audioObjectList, bool playingOnly, bool showInvalid)
    {

        List<AudioObject> tempAudioObjects = new List<AudioObject>();

        foreach (AudioObject instance in audioObjectList)
        {
            // Playback state is read for every entry, even when playingOnly is false.
            instance.eventInstance.getPlaybackState(out PLAYBACK_STATE playState);

            bool addAudioObject = false;

            if (filteringIsEnabled == true)
            {
                if ((instance.audioType == AudioObjecType.ActorLine && showDialogOnly)
                    || (instance.audioType == AudioObjecType.Ambience && showAmbienceOnly)
                    || (instance.audioType == AudioObjecType.SfxWorld && showSfxOnly)
                    || (instance.audioType == AudioObjecType.Footsteps && showFootstepsOnly)) addAudioObject = true;
            }
            else addAudioObject = true;

            if (playingOnly == true && playState != FMOD.Studio.PLAYBACK_STATE.PLAYING) addAudioObject = false;

            if (showInvalid == true) addAudioObject = !instance.eventInstance.isValid();

            if(addAudioObject == true) tempAudioObjects.Add(instance);
        }

        if (tempAudioObjects.Count > 0)
        {
            // Sorts the temporary copy, leaving the Manager's list order untouched; string.Compare
            // is culture-sensitive and puts a null path before any string.
            tempAudioObjects.Sort((x, y) => string.Compare(x.eventPath, y.eventPath));

            foreach (AudioObject a in tempAudioObjects)
            {
                GUILayout.BeginHorizontal();

                // selectedKey fills the NAME column; these objects have no actor, so the ACTOR
                // column shows N/A.
                GetAudioObjectDetails(a.selectedKey, "N/A", a);

                GUILayout.EndHorizontal();
            }
        }
    }

    /// <summary>
    /// Single-audio instances are filtered only by playback state; the type filters and invalid
    /// mode do not apply to this list.
    /// </summary>
    void ShowAudioOneShotInstanceDetails(List<SingleAudioInstance> oneShotAudioEventInstanceList, bool playingOnly)
    {

        List<SingleAudioInstance> sortedList = new List<SingleAudioInstance>();

        foreach (SingleAudioInstance instance in oneShotAudioEventInstanceList)
        {

            instance.audioInstance.eventInstance.getPlaybackState(out PLAYBACK_STATE playState);

            // The empty branch skips entries that are not playing when playingOnly is set; every
            // other entry is kept.
            if (playingOnly == true && playState != FMOD.Studio.PLAYBACK_STATE.PLAYING) { }
            else sortedList.Add(instance);

        }

        if (sortedList.Count > 0)
        {
            sortedList.Sort((x, y) => string.Compare(x.audioInstance.eventPath, y.audioInstance.eventPath));

            foreach (SingleAudioInstance a in sortedList)
            {
                GUILayout.BeginHorizontal();

                    string name = "";
                    // The actor label reads "(actor): action" from the Player_Properties component
                    // on the interaction object, which must carry one; with no interaction object
                    // it reads "(None): None".
                    if (a.parentActorInteractions != null)
                    {
                        string printedActorName = a.parentActorInteractions.GetComponent<Player_Properties>().actor.ToString();

                        name = "(" + printedActorName + "): " + a.triggerPlayerAction.ToString();
                    }
                    else
                    {
                        name = "(None): None";
                    }


                    GetAudioObjectDetails("N/A", name, a.audioInstance);

                GUILayout.EndHorizontal();
            }
        }
    }

    /// <summary>
    /// Ambient entries wrap an AudioObject in audioObjectInstance and supply their own name for the
    /// NAME column; only the playing filter applies.
    /// </summary>
    void ShowAudioInstanceListDetails(List<AudioEventInstance> audioEventInstanceList, bool playingOnly)
    {
        // SORT LIST:
        List<AudioEventInstance> sortedList = new List<AudioEventInstance>();

        foreach(AudioEventInstance instance in audioEventInstanceList)
        {
           
            instance.audioObjectInstance.eventInstance.getPlaybackState(out PLAYBACK_STATE playState);

            if (playingOnly == true && playState != FMOD.Studio.PLAYBACK_STATE.PLAYING) { }
            else sortedList.Add(instance);

        }

        if (sortedList.Count > 0)
        {
            sortedList.Sort((x, y) => string.Compare(x.audioObjectInstance.eventPath, y.audioObjectInstance.eventPath));

            foreach (AudioEventInstance a in sortedList)
            {
               GUILayout.BeginHorizontal();
                
                GetAudioObjectDetails(a.name, "N/A", a.audioObjectInstance);
               
               GUILayout.EndHorizontal();
            }
        }
    }

    /// <summary>
    /// Draws the cells of one row; the caller owns the surrounding horizontal group. Every value is
    /// queried live from the FMOD instance on each pass.
    /// </summary>
    void GetAudioObjectDetails(string displayName, string oneShotActorName, AudioObject audioObject)
    {
        // Null or empty labels become N/A so the fixed-width columns are never left blank.
        if (string.IsNullOrEmpty(displayName)) displayName = "N/A";
        if (string.IsNullOrEmpty(oneShotActorName)) oneShotActorName = "N/A";

        bool isValid = audioObject.eventInstance.isValid();
        string printedValid = isValid.ToString();

        audioObject.eventInstance.getPlaybackState(out PLAYBACK_STATE playState);
        string printedPlayState = playState.ToString().ToLower();

        audioObject.eventInstance.getPaused(out bool paused);
        string printedPaused = paused.ToString();

        // Prints the first and second out values of getVolume in that order, one decimal each,
        // e.g. "1.0 | 0.5".
        audioObject.eventInstance.getVolume(out float finalVolume, out float initialVolume);
        string printedVolumes = finalVolume.ToString("0.0") + " | " + initialVolume.ToString("0.0");

        // The live roomOcclusion parameter only decides the row colour below; the OCL column
        // prints the AudioObject's own roomOcclusion field.
        audioObject.eventInstance.getParameterByName("roomOcclusion", out float occlusionValue);
        string printedOcclusion = audioObject.roomOcclusion.ToString();

        string eventPath = audioObject.eventPath;

        // Drops the first seven characters of the path; string.Remove throws for a path shorter
        // than that, so any non-empty path must be at least seven characters long.
        if (!string.IsNullOrEmpty(eventPath)) eventPath = eventPath.Remove(0,7);
        else eventPath = "None";

        string parentObjectName = "None";

        if(audioObject.parentGameObject != null)
        {
           parentObjectName = audioObject.parentGameObject.name;
        }

        // The colour is saved and restored so the tint affects this row only. Red for an invalid
        // instance is set last and wins over yellow for an occlusion parameter equal to 1.
        UnityEngine.Color originalGUIColor = GUI.contentColor;
        if (occlusionValue == 1) GUI.contentColor = Color.yellow;
        if (!isValid) GUI.contentColor = Color.red;

        string objectTypeText = audioObject.audioType.ToString();

        GUILayout.Label("", GUILayout.Width(tabSpaceWidth));
        GUILayout.Label(objectTypeText, GUILayout.Width(objectTypeWidth));
        GUILayout.Label(printedValid, GUILayout.Width(isValidWidth));
        GUILayout.Label(printedPlayState, GUILayout.Width(playBackWidth));
        GUILayout.Label(printedPaused, GUILayout.Width(isPausedWidth));
        GUILayout.Label(printedVolumes, GUILayout.Width(volumeWidth));
        GUILayout.Label(printedOcclusion, GUILayout.Width(roomOcclusionWidth));
        GUILayout.Label(parentObjectName, GUILayout.Width(parentObjectWidth));
        GUILayout.Label(oneShotActorName, GUILayout.Width(oneShotActorNameWidth));
        GUILayout.Label(displayName, GUILayout.Width(displayNameWidth));
        GUILayout.Label(eventPath);

        GUI.contentColor = originalGUIColor;
    }

    /// <summary>
    /// With true, every instance in the world and world-music lists is first muted, then raised to
    /// 1.0 if its type matches a ticked isolate toggle; e.g. with only Footsteps ticked, footsteps
    /// play at full volume and every other type in those lists stays at 0. Menu music and ambient
    /// instances are never touched. With false, the toggles are cleared and every instance in both
    /// lists goes back to 1.0.
    /// </summary>
    public void SetIsolatedAudioValues(bool useValues)
    {
        if(useValues == true)
        {
            foreach(AudioObject a in manager.worldAudioEventInstances)
            {
                a.eventInstance.setVolume(0.0f);

                if (isolateRoomTone == true && a.audioType == AudioObjecType.RoomTone) a.eventInstance.setVolume(1.0f);
                if (isolateAmbience == true && a.audioType == AudioObjecType.Ambience) a.eventInstance.setVolume(1.0f);
                if (isolateSfx == true && a.audioType == AudioObjecType.SfxWorld) a.eventInstance.setVolume(1.0f);
                if (isolateVO == true && a.audioType == AudioObjecType.ActorLine) a.eventInstance.setVolume(1.0f);
                if (isolateFootsteps == true && a.audioType == AudioObjecType.Footsteps) a.eventInstance.setVolume(1.0f);
            }

            // In this list only the music, inventory and sting types can be raised; the world-list
            // toggles have no effect here.
            foreach (AudioObject a in manager.musicWorldAudioEventInstances)
            {
                a.eventInstance.setVolume(0.0f);
                
                if (isolateMusic == true && a.audioType == AudioObjecType.MusicWorld) a.eventInstance.setVolume(1.0f);
                if (isolateInventory == true && a.audioType == AudioObjecType.InventoryWorld) a.eventInstance.setVolume(1.0f);
                if (isolateStings == true && a.audioType == AudioObjecType.StingsWorld) a.eventInstance.setVolume(1.0f);
            }
        }
        else
        {
            // RESET BOOLS:
            isolateRoomTone = false;
            isolateRoomTone = false;
            isolateAmbience = false;
            isolateMusic = false;
            isolateSfx = false;
            isolateStings = false;
            isolateVO = false;
            isolateInventory = false;
            isolateFootsteps = false;

            // The reset sets 1.0 whatever volume each instance had before isolation, overriding
            // any other volume set on these instances.
            foreach (AudioObject a in manager.worldAudioEventInstances)
            {
                a.eventInstance.setVolume(1.0f);
                
            }

            foreach (AudioObject a in manager.musicWorldAudioEventInstances)
            {
                a.eventInstance.setVolume(1.0f);
            }
        }
    }

}
