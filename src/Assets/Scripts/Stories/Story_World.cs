/*
 * Runs world-level events: a world clock, timed storm flags, and step-driven tasks for scene
 * starts, storms, police arrival and departure, and flashbacks. Update runs only while
 * currentActorContent is set and active. It lets the task manager handle the trigger list, counts
 * down any pending wait, advances the clock, and in the apartment raises storm flags once
 * worldTime passes fixed thresholds. Each task handles currentTask.step and increments it, then
 * either invokes taskAction at once or starts a WaitAction whose countdown invokes taskAction when
 * it runs out. InitializeScript must run before Update, because it looks up the Manager and
 * creates the properties Update reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenmeVia;
using Vibration = RenmeVia.Vibration;

//The world interactions

public class Story_World : MonoBehaviour {

    #region NON-STORY VARIABLES
    /// <summary>
    /// Found by the "PlayerInputReader" tag in InitializeScript and null until then, so every
    /// method that uses it relies on initialization having run first.
    /// </summary>
    private Manager manager;
    #endregion NON-STORY VARIABLES


    [Header("World Properties")]
    public ActorContent currentActorContent;

    [Header("World Knowledge")]
    public ActorKnowledge preparedLightSwitch;
    public ActorKnowledge blewLightSwitch;
    public ActorKnowledge radioIsPlaying;
    public ActorKnowledge isSpecialSongPlaying;
    public ActorKnowledge presentIsOpen;
    public ActorKnowledge playerCalledCops;
    public ActorKnowledge copsHaveArrived;
    /// <summary>
    /// Copied from the front door's lock state on every active Update in the Apartment scene.
    /// </summary>
    public ActorKnowledge frontDoorLocked;
    public ActorKnowledge watchIsFlushed;
    public ActorKnowledge startDramaticThunder;

    [Header("Custom properties")]
    public ActorProperty worldTimeStarted;
    public ActorProperty enableFlickerLights;
    /// <summary>
    /// Static seconds counter shared by every instance; the office scene starts it below zero.
    /// </summary>
    public static float worldTime = 0f;
    /// <summary>
    /// Static copy of worldTime; every branch shown sets it equal to worldTime after the clock
    /// changes.
    /// </summary>
    public static float scaledWorldTime = 0f;

    /// <summary>
    /// state marks a countdown in progress, and total holds the seconds left.
    /// </summary>
    public ActorProperty waitingAction;

    /// <summary>
    /// Coroutines held here are stopped and the list emptied in ResetCopLightsCoroutines.
    /// </summary>
    List<IEnumerator> copLightsCoroutines = new List<IEnumerator>();

    [Header("WORLD Story ActorProperty")]
    public ActorProperty startApartmentAlone;
    public ActorProperty startDebugStory;
    public ActorProperty startDebugAloneStory;
    public ActorProperty startFirstDayIntro;
    public ActorProperty startFirstDayIntroAlone;
    public ActorProperty startFlashback;
    public ActorProperty startFlashbackDebug;
    public ActorProperty startRestartDayNew;
    public ActorProperty startRestartDayOngoing;
    /// <summary>
    /// Set by Update once worldTime passes 360 seconds in the apartment.
    /// </summary>
    public ActorProperty timingBigThunder;
    /// <summary>
    /// Flag read through this property; the handlers shown never set it.
    /// </summary>
    public ActorProperty timingPoliceArrival;
    public ActorProperty setPoliceDeparture;
    /// <summary>
    /// Set by Update once worldTime passes 100 seconds in the apartment.
    /// </summary>
    public ActorProperty timingStormFar;
    /// <summary>
    /// Set by Update after 285 seconds, but only outside debug mode.
    /// </summary>
    public ActorProperty timingStormStart;

    [Header("WORLD STORY Nodes")]
    public Story ApartmentAloneStory;
    public Story BigThunderStory;
    public Story DebugStory;
    public Story DebugAloneStory;
    public Story DramaticThunderStory;
    public Story ElevatorIntroStory;
    public Story ElevatorIntroAloneStory;
    public Story FirstDayIntroStory;
    public Story FirstDayIntroAloneStory;
    public Story FlashBackDebugStory;
    public Story FlashBackStartStory;
    public Story IdleStory;
    public Story PoliceArrivalStory;
    public Story PoliceDepartureStory;
    public Story RestartDayNewStory;
    public Story RestartDayOngoingStory;
    public Story StormFarStory;
    public Story StormStartStory;

    #region RESET VARIABLES
    //This function is called after exiting a story, to ensure variables are reset to default.
    void ResetCustomVariables()
    {
        // Stops any running cop-light coroutines.
        ResetCopLightsCoroutines();
    }
    #endregion RESET VARIABLES

    #region INTIALIZATION
    /// <summary>
    /// The Manager lookup comes first, and ResetCustomVariables needs no Manager. The three
    /// properties are then replaced with new named instances, which discards whatever they held
    /// before.
    /// </summary>
    public void InitializeScript()
    {
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        ResetCustomVariables();
        worldTimeStarted = new ActorProperty("worldTimeStarted");
        enableFlickerLights = new ActorProperty("enableFlickerLights");
        waitingAction = new ActorProperty("waitingAction");
    }
    #endregion INTIALIZATION

    #region WORLD TIME
    /// <summary>
    /// In the office the clock starts at -120, then gets -15 more if the office flashback was lived
    /// or -33 more if not, giving -135 or -153. Every other scene starts at 0, and the apartment
    /// also switches the thunder lighting off. scaledWorldTime is then set to match.
    /// </summary>
    public void SetInitialWorldTime()
    {
        if (ToolsScenes.activeSceneType == SceneType.Office)
        {
            worldTime = -120f;

            if (manager.storyPlayer.livedOfficeFlashback.state)
            {
                worldTime += -15f;
            }
            else
            {
                worldTime += -33f;
            }
        }
        else
        {
            if (ToolsScenes.activeSceneType == SceneType.Apartment)
            {
                SetThunderLightingState(false);
            }

            worldTime = 0f;
        }

        scaledWorldTime = worldTime;
    }

    /// <summary>
    /// Adds World_Interactions.worldDeltaTime each active frame, with scene rules. In the office,
    /// time is pinned to 0 while the back-to-reality story flag is set. In ApartmentAlone the clock
    /// wraps to 0 once it passes 60: 59.98 plus 0.04 gives 60.02, which resets it to 0. Other
    /// scenes count up without a limit.
    /// </summary>
    void WorldTimeUpdate()
    {
        if (ToolsScenes.activeSceneType == SceneType.Office)
        {
            if (manager.storyFather.startBackToRealityStory.state)
            {
                //We do not update the time
                worldTime = 0f;
            }
            else
            {
                worldTime += World_Interactions.worldDeltaTime;
            }
            scaledWorldTime = worldTime;
        }
        else //Real World
        {
            worldTime += World_Interactions.worldDeltaTime;

            if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
            {
                if (worldTime > 60f)
                {
                    //We reset the time, unlike the normal apartment
                    worldTime = 0f;
                }
                scaledWorldTime = worldTime;
            }
            else
            {
                scaledWorldTime = worldTime;
            }
        }     
    }
    #endregion WORLD TIME


    #region STORY CONTROLLER
    public void Update()
    {
        if (currentActorContent != null)
        {
            if (currentActorContent.isActive)
            {
                // The trigger list is processed every active frame, before the wait countdown and
                // the clock update.
                manager.taskManager.ManageActorTriggerList(currentActorContent, manager);

                if (waitingAction.state)
                {
                    // Runs only while a WaitAction countdown is in progress.
                    WaitUpdate();
                }

                if (worldTimeStarted.state)
                {
                    WorldTimeUpdate();
                }

                if (ToolsScenes.activeSceneType == SceneType.Apartment)
                {
                    // Refreshed every frame so the knowledge always follows the door's current
                    // lock state.
                    frontDoorLocked.state = manager.apartmentManager.doorFront.doorProperties.isLocked;

                    // These thresholds only set flags to true and never clear them, so each stays
                    // raised once reached; the flag names match the StormFar, StormStart and
                    // BigThunder stories.
                    if (worldTime > 100f)
                    {
                        timingStormFar.state = true;
                    }

                    if (worldTime > 285f)
                    {
                        // In debug mode the storm-start flag is never raised by the clock, however
                        // large worldTime grows.
                        if (!manager.debugMode)
                        {
                            timingStormStart.state = true;
                        }                             
                    }


                    if (worldTime > 360f)
                    {
                        timingBigThunder.state = true;
                    }
                }
            }
        }  
    }
    #endregion STORY CONTROLLER


    /// <summary>
    /// Starts a countdown of selectedTime seconds without invoking anything. Callers increment the
    /// step right after, so the next case runs when the countdown invokes taskAction.
    /// </summary>
    void WaitAction(float selectedTime)
    {
        waitingAction.state = true;
        waitingAction.total = selectedTime;
        ToolsLogs.WorldWriteLogHeading(LogLineType.Action, currentActorContent, "Waiting for " + selectedTime + " seconds.");
    }
    /// <summary>
    /// Subtracts the world delta each frame and, at zero or below, clears the wait before invoking
    /// taskAction. With 0.1 seconds and a delta of 0.04, the total goes 0.06, 0.02, -0.02, so the
    /// task runs on the third frame. Clearing first lets the invoked step start a new wait without
    /// it being wiped.
    /// </summary>
    void WaitUpdate()
    {
        waitingAction.total -= World_Interactions.worldDeltaTime;
        if (waitingAction.total <= 0f)
        {
            waitingAction.state = false;
            waitingAction.total = 0f;
            currentActorContent.currentTask.taskAction.Invoke();
        }
    }

    
    /// <summary>
    /// A single step that sets up the apartment for debugging and completes at once. It fades in,
    /// starts the clock, gives the player the house keys, bolts the bathroom, switches the living
    /// room on, starts ambient audio and places the wife in the living room.
    /// </summary>
    public void DoDebugTask()
    {
        // First Action
        if (currentActorContent.currentTask.step == 1)
        {
            Fade.use.Alpha(Fade.FadeType.FadeToScene, 0.5f);
            
            worldTimeStarted.state = true; 
            ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objHouseKeys.transform, manager.actorPlayer);
            manager.apartmentManager.doorBathroom.doorProperties.doorLockObject.boltLockProperties.SetBoltLock(true, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
            manager.apartmentManager.switchLivingRoom.UpdateSwitchState(true, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);
            manager.apartmentManager.StartApartmentAmbientAudio();
            ToolsActors.SnapActorToTransform(manager.actorWife, manager.apartmentManager.waypointLivingRoom);
            if (manager.debugMode)
            {
                // Only in debug mode, the wife's "wantsToWelcomeAaron" trigger gets a total of 1.
                ToolsTasks.GetTriggerFromString("wantsToWelcomeAaron", manager.actorWifeProperties.currentActorContent.globalTriggerList).total = 1;
            }

            // debugFromElevator starts the player at the elevator. Otherwise the player starts at
            // the house entry, the cop is placed at the player-start waypoint and the elevator
            // doors are forced closed.
            if (manager.debugFromElevator)
            {
                ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentManager.waypointElevatorStart);
            }
            else
            {
                ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentManager.waypointHouseEntry);
                ToolsActors.SnapActorToTransform(manager.actorCop, manager.apartmentManager.waypointPlayerStart);
                manager.SetElevatorDoors(Obj_Properties_Class.DoorState.ForceClosed);
            }

            manager.taskManager.TaskComplete(currentActorContent);
        }
    }

    /// <summary>
    /// The idle story's task does nothing.
    /// </summary>
    public void DoIdleTask()
    {
    }

    /// <summary>
    /// Starts the clock, raises the player's first-day story flag and completes.
    /// </summary>
    public void DoFirstDayIntro()
    {
        // First Action
        if (currentActorContent.currentTask.step == 1)
        {
            worldTimeStarted.state = true;
            manager.storyPlayer.startFirstDayStory.state = true;
            manager.taskManager.TaskComplete(currentActorContent);
        }
    }

    /// <summary>
    /// Step 1 places the player at the entry. If the last restart knowledge has a total of 1 and is
    /// the betray or confess restart, it plays the Apartment_Start timeline and leaves step 2 for a
    /// later invocation of the task. In every other case it increments the step and invokes
    /// taskAction directly, so step 2 runs within the same call.
    /// </summary>
    public void DoRestartDayOngoing()
    {
        switch (currentActorContent.currentTask.step)
        {
            // Step 1
            case 1:
                ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentManager.waypointHouseEntry);

                if (manager.knowledgeManager.lastRestartKnowledge.total == 1)
                {
                    if (manager.knowledgeManager.lastRestartKnowledge == manager.storyPlayer.restartBetrayWife || manager.knowledgeManager.lastRestartKnowledge == manager.storyPlayer.restartConfessWife)
                    {
                        manager.timelineManager.StartSequence(TimelineSequences.Apartment_Start);
                        currentActorContent.currentTask.step++;
                    }
                    else
                    {
                        currentActorContent.currentTask.step++;
                        currentActorContent.currentTask.taskAction.Invoke();
                    }
                }
                else
                {
                    currentActorContent.currentTask.step++;
                    currentActorContent.currentTask.taskAction.Invoke();
                }
                break;

            // Step 2
            case 2:
                // Step 2 runs the ongoing-day world setup and completes the task.
                manager.storyPlayer.OnGoingDayWorldSetup();
                manager.taskManager.TaskComplete(currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Like DoRestartDayOngoing, except the Apartment_Start timeline always plays and step 2 always
    /// waits for a later invocation of the task.
    /// </summary>
    public void DoRestartDayNew()
    {
        switch (currentActorContent.currentTask.step)
        {
            // Step 1
            case 1:
                ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentManager.waypointHouseEntry);
                manager.timelineManager.StartSequence(TimelineSequences.Apartment_Start);
                currentActorContent.currentTask.step++;
                break;

            // Step 2
            case 2:
                manager.storyPlayer.OnGoingDayWorldSetup();
                manager.taskManager.TaskComplete(currentActorContent);
                break;
        }
    }

    /// <summary>
    /// A lightning flicker timed through WaitAction: on for 0.1 seconds, off for 0.1, on with
    /// medium rain for 0.1, then off for 1 second. Step 5 then plays the far thunder, vibrates the
    /// controller and has the wife react. About 1.3 seconds pass between the first flash and the
    /// thunder.
    /// </summary>
    public void DoStormFar()
    {
        switch (currentActorContent.currentTask.step)
        {
            // Step 1:
            case 1:
                manager.apartmentManager.UpdateWindowDescription(ActorLineID.StormGettingCloser);
                SetThunderLightingState(true);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 2:
            case 2:
                SetThunderLightingState(false);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 3:
            case 3:
                SetThunderLightingState(true);
                manager.apartmentManager.SetRainState(RainState.Medium);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 4:
            case 4:
                SetThunderLightingState(false);
                WaitAction(1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 5:
            case 5:
                manager.SetAudioAmbientInstance(AudioEventInstanceID.ThunderFar);
                manager.inputManager.VibrateController(Vibration.VibrationEventType.Thunder_Far);

                // The storm knowledge is granted only if the player does not have it yet.
                if (!manager.storyPlayer.knowsAboutStorm.state)
                {
                    manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.knowsAboutStorm);
                }
                manager.storyWife.ReactionToThunder();

                manager.taskManager.TaskComplete(currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Sound, vibration and window text come first, then the flash pattern on, off with heavy rain,
    /// and on again, 0.1 seconds each. Step 4 switches the lighting off and completes with no wait.
    /// </summary>
    public void DoStormStart()
    {
        switch (currentActorContent.currentTask.step)
        {
            // Step 1
            case 1:
                manager.apartmentManager.UpdateWindowDescription(ActorLineID.StormHeavyRain);
                manager.SetAudioAmbientInstance(AudioEventInstanceID.ThunderStormStart);
                manager.inputManager.VibrateController(Vibration.VibrationEventType.ThunderStorm_Start);

                SetThunderLightingState(true);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 2
            case 2:
                manager.apartmentManager.SetRainState(RainState.High);
                SetThunderLightingState(false);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 3
            case 3:
                SetThunderLightingState(true);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 4
            case 4:
                SetThunderLightingState(false);
                manager.taskManager.TaskComplete(currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Enables or disables every light in lightThunderList and swaps RenderSettings.skybox between
    /// the thunder and default skyboxes, so the lights and the sky change together.
    /// </summary>
    private void SetThunderLightingState(bool state)
    {
        if (state)
        {
            foreach (Light l in manager.apartmentManager.lightThunderList)
            {
                l.enabled = true;
            }
            RenderSettings.skybox = manager.apartmentManager.skyboxThunder;
        }
        else
        {
            foreach (Light l in manager.apartmentManager.lightThunderList)
            {
                l.enabled = false;
            }
            RenderSettings.skybox = manager.apartmentManager.skyboxDefault;
        }
    }

    #region BIG THUNDER STORY
    /// <summary>
    /// Two 0.1-second flashes with a 0.1-second gap between them. The close-thunder sound and
    /// vibration come at step 4, after the last flash ends, about 0.3 seconds in.
    /// </summary>
    public void DoBigThunder()
    {
        switch (currentActorContent.currentTask.step)
        {
            // Step 1
            case 1:
                SetThunderLightingState(true);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 2
            case 2:
                SetThunderLightingState(false);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 3
            case 3:
                SetThunderLightingState(true);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 4
            case 4:
                SetThunderLightingState(false);
                manager.SetAudioAmbientInstance(AudioEventInstanceID.ThunderClose);
                manager.inputManager.VibrateController(Vibration.VibrationEventType.Thunder_Close);
                manager.taskManager.TaskComplete(currentActorContent);
                break;
        }
    }
    #endregion BIG THUNDER STORY

    #region DRAMATIC THUNDER STORY
    /// <summary>
    /// Runs the same four steps as DoBigThunder: two flashes, then close thunder.
    /// </summary>
    public void DoDramaticThunder()
    {
        switch (currentActorContent.currentTask.step)
        {
            // Step 1
            case 1:
                SetThunderLightingState(true);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 2
            case 2:
                SetThunderLightingState(false);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 3
            case 3:
                SetThunderLightingState(true);
                WaitAction(0.1f);
                currentActorContent.currentTask.step += 1;
                break;

            // Step 4
            case 4:
                SetThunderLightingState(false);
                manager.SetAudioAmbientInstance(AudioEventInstanceID.ThunderClose);
                manager.inputManager.VibrateController(Vibration.VibrationEventType.Thunder_Close);
                manager.taskManager.TaskComplete(currentActorContent);
                break;
        }
    }
    #endregion DRAMATIC THUNDER STORY

    /// <summary>
    /// Sets the static cop-arrival state before triggering the cop car's arrival, then completes at
    /// once.
    /// </summary>
    public void DoPoliceArrival()
    {
        // First Action
        if (currentActorContent.currentTask.step == 1)
        {
            Apartment_Manager.copsArrivalState = true;
            manager.apartmentManager.copCarManager.TriggerCarArrival(false);
            manager.taskManager.TaskComplete(currentActorContent);
        }
    }

    /// <summary>
    /// Triggers the cop car's departure and completes the task in the same call.
    /// </summary>
    public void DoPoliceDeparture()
    {
        // First Action
        if (currentActorContent.currentTask.step == 1)
        {
            manager.apartmentManager.copCarManager.TriggerCarDeparture();
            manager.taskManager.TaskComplete(currentActorContent);
        }
    }


    #region COP LIGHTS

    /// <summary>
    /// Stops each stored coroutine and then clears the list, so no stopped coroutine is stopped
    /// again on a later reset.
    /// </summary>
    void ResetCopLightsCoroutines()
    {
        foreach (IEnumerator thisCoroutine in copLightsCoroutines)
        {
            StopCoroutine(thisCoroutine);
        }
        copLightsCoroutines.Clear();
    }

    #endregion COP LIGHTS

    /// <summary>
    /// Starts the clock and office ambience, sets the fade plane opaque and then black, fades into
    /// the scene over 5 seconds and raises the father's interrogation story flag. It neither
    /// increments the step nor completes the task.
    /// </summary>
    public void DoFlashBack_Start()
    {
        // First Action
        if (currentActorContent.currentTask.step == 1)
        {
            worldTimeStarted.state = true;
            manager.officeManager.StartOfficeAmbience();
            Fade.use.SetFadePlane(Fade.FadePlaneStatus.Opaque);
            Fade.use.SetFadePlane(Fade.FadePlaneStatus.Black);
            Fade.use.Alpha(Fade.FadeType.FadeToScene, 5f);
            manager.storyFather.startInterrogateAaronOfficeStory.state = true;
        }
    }

    /// <summary>
    /// Starts office ambience and the clock, fades in over 0.5 seconds and completes.
    /// </summary>
    public void DoFlashBack_DebugTask()
    {
        // First Action
        if (currentActorContent.currentTask.step == 1)
        {
            manager.officeManager.StartOfficeAmbience();
            worldTimeStarted.state = true; 
            Fade.use.Alpha(Fade.FadeType.FadeToScene, 0.5f);

            manager.taskManager.TaskComplete(currentActorContent);
        }
    }

    /// <summary>
    /// The ApartmentAlone version of DoFirstDayIntro, raising the player's alone-story flag
    /// instead.
    /// </summary>
    public void DoFirstDayIntroAlone()
    {
        // First Action
        if (currentActorContent.currentTask.step == 1)
        {
            worldTimeStarted.state = true;
            manager.storyPlayer.startFirstDayAloneStory.state = true;
            manager.taskManager.TaskComplete(currentActorContent);
        }
    }

    /// <summary>
    /// Step 1 sets up the alone apartment, then increments the step and invokes taskAction
    /// directly, so step 2 runs within the same call. Step 2 starts the clock, fades in, starts the
    /// apartment ambience and completes the task.
    /// </summary>
    public void DoDebugAloneTask()
    {
        switch (currentActorContent.currentTask.step)
        {
            // Step 1
            case 1:
                ToolsActors.SnapActorToTransform(manager.actorPlayer, manager.apartmentAloneManager.waypointHouseEntry);
                ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentAloneManager.objHouseKeys.transform, manager.actorPlayer);
                // The apartment blocker is turned off and the corridor blocker turned on.
                manager.apartmentAloneManager.blockerApartment.gameObject.SetActive(false);
                manager.apartmentAloneManager.blockerCorridor.gameObject.SetActive(true);
                manager.apartmentAloneManager.doorFront.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Remote,manager.sfxInteractions);
                manager.apartmentAloneManager.doorBathroom.doorProperties.doorLockObject.boltLockProperties.SetBoltLock(true, Obj_Properties_Class.ObjectTriggerMode.Remote, manager.sfxInteractions);

                currentActorContent.currentTask.step++;
                currentActorContent.currentTask.taskAction.Invoke();
                break;
                
            // Step 2
            case 2:
                worldTimeStarted.state = true;
                Fade.use.Alpha(Fade.FadeType.FadeToScene, 0.5f);
                manager.SetAudioAmbientInstance(AudioEventInstanceID.AmbienceApartment);

                manager.taskManager.TaskComplete(currentActorContent);
                break;
        }
    }
}
