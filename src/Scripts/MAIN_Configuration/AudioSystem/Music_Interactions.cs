/*
 * Runs the game's music through FMOD event instances. Three long-lived instances (menu, world
 * layers, inventory) are created and started once in InitializeMusicInteractions. Stings and menu
 * or cutscene one-shots are created on demand and tracked in lists. Outside the Start scene, each
 * frame MusicManager decides which long-lived instance plays by pausing the others, based on
 * cutscene, main-menu and in-game pause state. Stings are recorded in playedStingEvents so most
 * play only once until Initialize or Reset clears the record. How a sting is stopped depends on
 * why stopping was asked for. Awake must fetch Manager before any other method runs, since every
 * method dereferences it.
 */
using FMODUnity;
using FMOD.Studio;
using UnityEngine;
using System.Collections.Generic;


public class Music_Interactions : MonoBehaviour
{
    // CLASS //
    private Manager manager;

    // MAIN MENU //
    public List<SingleAudioInstance> mainMenuOneShotEventInstancesList = new List<SingleAudioInstance>();

    // MUSIC STINGS //
    public List<SingleAudioInstance> musicStingsOneShotEventInstancesList = new List<SingleAudioInstance>();

    // CUTSCENE STINGS //
    public List<SingleAudioInstance> cutsceneStingsOneShotEventInstancesList = new List<SingleAudioInstance>();

    /// <summary>
    /// Stings already triggered since the last clear. PlayOneShotMusicStingEvent refuses repeats
    /// except the two office intro stings. For "_Set" events the set value is recorded here, not
    /// the variant it resolves to.
    /// </summary>
    private List<MusicStingEvent> playedStingEvents = new List<MusicStingEvent>();

    // FMOD //
    [Header("FMOD Properties")]
    public AudioObject loadGameMusicInstance;
    public AudioObject musicMenuEventInstance;
    public AudioObject cutscenesEventInstance;
    /// <summary>
    /// Holds one FMOD parameter per Manager.currentLocation name and per MusicLayers name.
    /// UpdateWorldMusicTracks sets at most one of them to 1 each frame.
    /// </summary>
    public AudioObject musicWorldEventInstance;
    public AudioObject musicInventoryEventInstance;

    public Manager.currentLocation currentMusicLocation;
    /// <summary>
    /// Each member name is written as an FMOD parameter name on the world instance. Every member is
    /// zeroed each frame, so a new member adds one more parameter write. None and Main_Locations
    /// are zeroed but never raised here.
    /// </summary>
    public enum MusicLayers
    {
        None,
        FastForward,
        FastForward_Speech,

        Main_Locations
    }

    // ============================================================================================ //
    // AWAKE //
    public void Awake()
    {
        manager = GetComponent<Manager>();
    }

    // ============================================================================================ //
    // INITILIZE //
    public void InitializeMusicInteractions()
    {
        // The menu instance goes into the menu master list. The world and inventory instances both
        // go into the world master list as MusicWorld, so the loops below that filter on
        // StingsWorld never touch them.
        musicMenuEventInstance = ToolsAudio.CreateAudioEventInstance(ToolsAudio.eventMusicMainMenu, manager.musicMenuAudioEventInstances, AudioObjecType.MusicMenu);

        musicWorldEventInstance = ToolsAudio.CreateAudioEventInstance(ToolsAudio.musicLayersEventPath, manager.musicWorldAudioEventInstances, AudioObjecType.MusicWorld);

        musicInventoryEventInstance = ToolsAudio.CreateAudioEventInstance(ToolsAudio.musicInventoryEventPath, manager.musicWorldAudioEventInstances, AudioObjecType.MusicWorld);

        playedStingEvents.Clear();

        // Pause states and parameters are applied before the three instances are started.
        MusicManager();

        ToolsAudio.PlayAudioEvent(musicWorldEventInstance);
        ToolsAudio.PlayAudioEvent(musicInventoryEventInstance);

        ToolsAudio.PlayAudioEvent(musicMenuEventInstance);

        // Runs after start so the world music timeline is aligned with the story clock.
        musicWorldEventInstance.MatchTimelinePosition(Story_World.worldTime);
    }

    // ============================================================================================ //
    // RESET LEVEL //
    public void ResetMusicInteractions()
    {
        // The record is cleared first, so stings from before the reset can trigger again.
        // ResetLevel then keeps the protected stings listed in StopAllMusicEventStings.
        playedStingEvents.Clear();

        StopAllMusicEventStings(StingStoppingType.ResetLevel);
    }

    // ============================================================================================ //
    // UPDATE //
    private void Update()
    {
        // The Start scene gets no music management and no one-shot list upkeep.
        if (ToolsScenes.activeSceneType != SceneType.Start)
        {
            MusicManager();

            // Each one-shot list is passed to ToolsAudio together with a Manager master list.
            // Cutscene and menu one-shots share the menu master list.
            ToolsAudio.ManageSingleAudioInstanceList(mainMenuOneShotEventInstancesList, manager.musicMenuAudioEventInstances);
            ToolsAudio.ManageSingleAudioInstanceList(cutsceneStingsOneShotEventInstancesList, manager.musicMenuAudioEventInstances);
            ToolsAudio.ManageSingleAudioInstanceList(musicStingsOneShotEventInstancesList, manager.musicWorldAudioEventInstances);
        }
    }

    // ============================================================================================ //
    // MUSIC STINGS //
    public void StopAllActiveCutsceneStings()
    {
        // Only Cutscene-typed instances in the menu list are stopped, which are the ones
        // PlayOneShotCutsceneEventInstance creates.
        foreach (AudioObject selectedInstance in manager.musicMenuAudioEventInstances)
        {
            if (selectedInstance.audioType == AudioObjecType.Cutscene)
            {
                ToolsAudio.StopAudioEvent(selectedInstance, true);
            }
        }
    }

    /// <summary>
    /// Only StingsWorld instances are affected, not the long-lived world or inventory music.
    /// </summary>
    public void SetMusicStingsPausedState(bool isPaused)
    {
        foreach (AudioObject selectedInstance in manager.musicWorldAudioEventInstances)
        {
            if (selectedInstance.audioType == AudioObjecType.StingsWorld)
            {
                SetSelectedStingPausedState(selectedInstance, isPaused);
            }
        }
    }

    /// <summary>
    /// When unpausing, it reads the state first and writes only if the instance is paused. When
    /// pausing, it writes unconditionally.
    /// </summary>
    public void SetSelectedStingPausedState(AudioObject audioInstance, bool isPaused)
    {
        if (isPaused == false)
        {
            audioInstance.eventInstance.getPaused(out bool pausedState);

            if (pausedState == true)
            {
                audioInstance.eventInstance.setPaused(isPaused);
            }
        }
        else
        {
            audioInstance.eventInstance.setPaused(isPaused);
        }
    }
    
    /// <summary>
    /// Case by case: CurrentStingHasFinished and ResetLevel keep nine protected stings and stop the
    /// rest. StartingNewMusicSting stops everything except the two office intros. Any other stop
    /// type stops every sting. For example, ResetLevel with World_Loop_End playing keeps it, but
    /// Wife_Handcuffed is stopped.
    /// </summary>
    public void StopAllMusicEventStings(StingStoppingType selectedStopType)
    {
        foreach (AudioObject selectedInstance in manager.musicWorldAudioEventInstances)
        {
            if (selectedInstance.audioType == AudioObjecType.StingsWorld)
            {
                // Maps the instance's event path back to its enum, so the checks below compare
                // enum values.
                MusicStingEvent selectedSting = ToolsAudio.GetMusicStingFromPath(selectedInstance.eventPath);

                if (selectedStopType == StingStoppingType.CurrentStingHasFinished ||
                    selectedStopType == StingStoppingType.ResetLevel)
                {
                    // The `continue` leaves these instances running and skips the final stop
                    // check.
                    if (selectedSting == MusicStingEvent.Player_FindsHeIsTheKiller ||
                        selectedSting == MusicStingEvent.Player_Restart_ExitOffice_Dream)
                    {
                        continue;
                    }

                    if (selectedSting == MusicStingEvent.World_Apartment_Office_Intro ||
                        selectedSting == MusicStingEvent.World_ApartmentAlone_Office_Intro ||

                        selectedSting == MusicStingEvent.World_OfficeEndSequence_UseRevolver_Dream ||
                        selectedSting == MusicStingEvent.World_OfficeEndSequence_UseRevolver_Real ||

                        selectedSting == MusicStingEvent.World_Loop_End ||

                        selectedSting == MusicStingEvent.World_OfficeEndSequence_AaronBeAlone_Before ||
                        selectedSting == MusicStingEvent.World_OfficeEndSequence_AaronBeAlone_After)
                    {
                        continue;
                    }
                }

                // Only true when starting a new sting and this instance is one of the office
                // intros. In that case the intro is left playing under the new sting.
                if (selectedStopType != StingStoppingType.StartingNewMusicSting ||
                    (selectedSting != MusicStingEvent.World_Apartment_Office_Intro &&
                    selectedSting != MusicStingEvent.World_ApartmentAlone_Office_Intro))
                {
                    InternalStopMusicEventSting(selectedInstance);
                }
            }
        }
    }

    /// <summary>
    /// Every StingsWorld instance whose path matches is stopped, so several copies of the same
    /// sting all stop.
    /// </summary>
    public void StopOneShotMusicEventSting(MusicStingEvent musicEvent)
    {
        foreach (AudioObject selectedInstance in manager.musicWorldAudioEventInstances)
        {
            if (selectedInstance.audioType == AudioObjecType.StingsWorld)
            {
                if (selectedInstance.eventPath == ToolsAudio.GetPathFromMusicSting(musicEvent))
                {
                    InternalStopMusicEventSting(selectedInstance);
                }
            }
        }
    }

    /// <summary>
    /// Logs the stop both to the log file and to the GUI debug timeline, then stops the event with
    /// ALLOWFADEOUT so it fades rather than cutting off.
    /// </summary>
    private void InternalStopMusicEventSting(AudioObject audioInstance)
    {
        string debugMessage = "Stopped Music STING: " + audioInstance.eventPath;
        ToolsLogs.GenericWriteLogHeading(LogLineType.Audio, debugMessage);
        manager.guiDebug.AddStringToDialogTimeline(debugMessage, LogLineType.Audio);

        ToolsAudio.StopAudioEvent(audioInstance, FMOD.Studio.STOP_MODE.ALLOWFADEOUT, true);
    }

    public void PlayOneShotMusicStingEvent(MusicStingEvent musicEvent)
    {
        // The two office intros bypass the repeat check and can retrigger any number of times.
        if (playedStingEvents.Contains(musicEvent) == true &&
            musicEvent != MusicStingEvent.World_Apartment_Office_Intro &&
            musicEvent != MusicStingEvent.World_ApartmentAlone_Office_Intro)
        {
            Utilities.LogWarning(("PlayOneShotMusicStingEvent(" + musicEvent.ToString() + ") is being called AGAIN! Is this on purpose? Skipping this sting trigger."));
            return;
        }
        else
        {
            playedStingEvents.Add(musicEvent);
        }

        // The stings listed here play on top of whatever is already playing. Every other sting
        // first stops the current stings with StartingNewMusicSting.
        if (musicEvent != MusicStingEvent.World_Apartment_Office_Intro &&
            musicEvent != MusicStingEvent.World_ApartmentAlone_Office_Intro &&
            musicEvent != MusicStingEvent.Wife_Handcuffed &&
            musicEvent != MusicStingEvent.Wife_Handcuffed_Alone &&
            musicEvent != MusicStingEvent.Player_FindsHeIsTheKiller &&
            musicEvent != MusicStingEvent.World_Loop_End)
        {
            StopAllMusicEventStings(StingStoppingType.StartingNewMusicSting);
        }
        
        // The "_Set" events are groups, resolved to one concrete sting by the current save game.
        if (musicEvent == MusicStingEvent.Cop_Arrival_Intro_Set ||
            musicEvent == MusicStingEvent.Cop_Interrogates_Set ||
            musicEvent == MusicStingEvent.Wife_SaysHi_Set ||
            musicEvent == MusicStingEvent.Cop_Electrocuted_Set ||
            musicEvent == MusicStingEvent.Player_KnifeAttack_Wife_Set ||
            musicEvent == MusicStingEvent.Wife_Drugged_GoingToNap_Set ||
            musicEvent == MusicStingEvent.World_Dinner_Start_Set ||
            musicEvent == MusicStingEvent.Cop_Interrogates_Both_SuffocatesPlayer_Set)
        {
            musicEvent = Manager.currentSaveGame.GetActiveMusicStingFromEventSet(musicEvent);

            // The save game is written to disk right after the variant is resolved.
            manager.worldInteractions.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);
        }

        string debugMessage = "Playing Music STING: " + musicEvent.ToString();
        manager.guiDebug.AddStringToDialogTimeline(debugMessage, LogLineType.Audio);
        ToolsLogs.GenericWriteLogHeading(LogLineType.Audio, debugMessage);

        // Registered as StingsWorld in both the sting list and the world master list. That is the
        // type the stop and pause loops filter on.
        AudioObject selectedAudioInstance = ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromMusicSting(musicEvent), TrackID.WorldMusicLayers, (ObjectType)999, 0, null, Vector3.zero, null, PlayerActions.Idle, false, musicStingsOneShotEventInstancesList, manager.musicWorldAudioEventInstances, AudioObjecType.StingsWorld);


        // A sting triggered during a cutscene, while the main menu camera is active, or while
        // fast-forwarding (including paused mid fast-forward) starts out paused.
        if (manager.timelineManager.inCutscene == true ||
            manager.cameraController.currentActiveGameCamDuringMenu == manager.cameraController.mainMenuCam ||
            manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SpeedingUpTime ||
            (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Paused &&
            manager.actorPlayerInteractions.currentPlayerActionAtPausedState == PlayerActions.SpeedingUpTime))
        {
            SetSelectedStingPausedState(selectedAudioInstance, true);
        }
    }
    
    // ============================================================================================ //
    // ONE SHOTS EVENTS //
    public AudioObject PlayOneShotMenuEventInstance(OneShotEvent selectedOneShot)
    {
        // Any menu one-shot with the same path is stopped first, so repeated clicks do not stack
        // copies.
        RemoveDuplicateMenuAudioInstance(selectedOneShot);

        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.GetPathFromMenuOneShotEvent(selectedOneShot), TrackID.None, ObjectType.None, Manager.Actors.None, null, Vector3.zero, null, PlayerActions.Idle, false, mainMenuOneShotEventInstancesList, manager.musicMenuAudioEventInstances, AudioObjecType.SfxMenu);
    }

    public AudioObject PlayOneShotCutsceneEventInstance(string eventName)
    {
        // The path joins the timeline stings folder and the name with "/". The Cutscene type is
        // what lets StopAllActiveCutsceneStings find it later.
        return ToolsAudio.InternalPlaySingleAudioEventInstance(ToolsAudio.eventTimelineSequencesStings + "/" + eventName, TrackID.None, ObjectType.None, Manager.Actors.None, null, Vector3.zero, null, PlayerActions.Idle, false, mainMenuOneShotEventInstancesList, manager.musicMenuAudioEventInstances, AudioObjecType.Cutscene);
    }

    private void RemoveDuplicateMenuAudioInstance(OneShotEvent newOneShot)
    {
        // If several entries share the path, only the last one found is removed.
        SingleAudioInstance duplicateOneShot = null;
        if (mainMenuOneShotEventInstancesList.Count > 0)
        {
            foreach (SingleAudioInstance selectedInstance in mainMenuOneShotEventInstancesList)
            {
                if (selectedInstance.eventPath == ToolsAudio.GetPathFromMenuOneShotEvent(newOneShot))
                {
                    duplicateOneShot = selectedInstance;
                }
            }
        }

        if (duplicateOneShot != null)
        {
            // Stops the duplicate and removes it from both its one-shot list and the menu master
            // list.
            ToolsAudio.StopAudioEvent(duplicateOneShot.audioInstance, true);
            mainMenuOneShotEventInstancesList.Remove(duplicateOneShot);
            manager.musicMenuAudioEventInstances.Remove(duplicateOneShot.audioInstance);
        }
    }

    // ============================================================================================ //
    // MUSIC - SET CORRECT MUSIC TRACK //
    public void MusicManager()
    {
        // Cutscene wins over main menu, and main menu wins over gameplay. A cutscene pauses world
        // and menu music but leaves the inventory instance as it is.
        if (manager.timelineManager.inCutscene == true)
        {
            musicWorldEventInstance.eventInstance.setPaused(true);
            musicMenuEventInstance.eventInstance.setPaused(true);
        }
        else if (manager.worldInteractions.showingMainMenu == true)
        {
            musicWorldEventInstance.eventInstance.setPaused(true);

            DefineMenuMusicTracks();
        }
        else
        {
            musicMenuEventInstance.eventInstance.setPaused(true);

            UpdateWorldMusicTracks();
        }
    }

    private void DefineMenuMusicTracks()
    {
        // The pause state is read before the parameter write, so it reflects the state on entry.
        musicMenuEventInstance.eventInstance.getPaused(out bool eventPausedState);

        // Sets trackID to 1 when backToReality is set, otherwise 0.
        if (Manager.currentSaveGame.backToReality == true)
        {
            musicMenuEventInstance.eventInstance.setParameterByName("trackID", 1);
        }
        else
        {
            musicMenuEventInstance.eventInstance.setParameterByName("trackID", 0);
        }

        // Unpauses only if needed, so calling this every frame does not repeat the write.
        if (eventPausedState == true)
        {
            musicMenuEventInstance.eventInstance.setPaused(false);
        }
    }

    public void UpdateWorldMusicTracks()
    {
        // Without active player content, both world and inventory music are paused in the else
        // branch.
        if (manager.actorPlayerProperties != null && manager.actorPlayerProperties.currentActorContent != null && manager.actorPlayerProperties.currentActorContent.isActive)
        {
            // The in-game pause swaps layers: inventory music plays and world music is paused.
            if (manager.worldInteractions.inGamePaused == true)
            {
                musicWorldEventInstance.eventInstance.setPaused(true);
                musicInventoryEventInstance.eventInstance.setPaused(false);
            }
            else
            {
                musicWorldEventInstance.eventInstance.setPaused(false);
                musicInventoryEventInstance.eventInstance.setPaused(true);

                musicWorldEventInstance.eventInstance.setVolume(1);

                // All location and layer parameters are zeroed before exactly one is set to 1
                // below, so only one layer is raised at a time.
                foreach (Manager.currentLocation selectedInstance in System.Enum.GetValues(typeof(Manager.currentLocation)))
                {
                    musicWorldEventInstance.eventInstance.setParameterByName(selectedInstance.ToString(), 0);
                }
                foreach (MusicLayers selectedLayer in System.Enum.GetValues(typeof(MusicLayers)))
                {
                    musicWorldEventInstance.eventInstance.setParameterByName(selectedLayer.ToString(), 0);
                }

                // Any time scale other than the default selects a fast-forward layer instead of a
                // location.
                if (manager.worldInteractions.timeScaleCurrent != manager.worldInteractions.timeScaleDefault)
                {
                    // This picks FastForward when the main menu camera is current and
                    // FastForward_Speech otherwise.
                    if (manager.cameraController.currentActiveCam == manager.cameraController.mainMenuCam)
                    {
                        musicWorldEventInstance.eventInstance.setParameterByName(MusicLayers.FastForward.ToString(), 1);
                    }
                    else
                    {
                        musicWorldEventInstance.eventInstance.setParameterByName(MusicLayers.FastForward_Speech.ToString(), 1);
                    }
                }
                else
                {
                    if (manager.actorPlayerProperties != null && manager.actorPlayerProperties.currentActorContent.isActive)
                    {
                        // currentMusicLocation is a field, so the last hotspot location carries
                        // over between frames.
                        currentMusicLocation = manager.actorPlayerProperties.currentHotspot.location;
                    }

                    // Exterior and ExteriorHall share the Outside layer. For example, an
                    // ExteriorHall hotspot sets "Outside" to 1.
                    if (currentMusicLocation == Manager.currentLocation.Exterior ||
                        currentMusicLocation == Manager.currentLocation.ExteriorHall)
                    {
                        currentMusicLocation = Manager.currentLocation.Outside;
                    }

                    musicWorldEventInstance.eventInstance.setParameterByName(currentMusicLocation.ToString(), 1);
                }
            }
        }
        else
        {
            musicWorldEventInstance.eventInstance.setPaused(true);
            musicInventoryEventInstance.eventInstance.setPaused(true);
        }
    }
}
