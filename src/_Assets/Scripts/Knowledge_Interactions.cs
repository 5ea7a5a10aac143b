/*
 * Records each knowledge item an actor gains and carries out what follows from it. GetKnowledge is
 * the entry point, and trophy items take their own short path. A trophy's state is set and the
 * award and save are made only the first time, then room-painting sets and Steam achievements are
 * checked. Other items may set their state, are logged while still unknown, then chain follow-up
 * knowledge, refresh the dialog and sequence script groups, and stamp their first trigger.
 * Follow-ups are gained by calling GetKnowledge again, so every chained item runs the same path
 * before the caller finishes. Awake must run first, because every method reads the Manager it
 * fetches.
 */
using UnityEngine;

public class Knowledge_Interactions : MonoBehaviour
{
    /// <summary>
    /// Manager on the same GameObject; every story knowledge object and the music, save and world
    /// helpers are reached through it.
    /// </summary>
    private Manager manager;
    private void Awake()
    {
        manager = GetComponent<Manager>();
    }
    public void GetKnowledge(ActorKnowledge selectedKnowledge)
    {
        // Trophy knowledge returns early, so it never reaches the log, the dependency chain, the
        // script-group refresh or the trigger stamp, and its total is never incremented.
        if (selectedKnowledge.restartKnowledgeType == KnowledgeType.Trophy)
        {
            // The award and save happen only on the first grant; repeat calls still re-run the
            // painting-set check and the Steam check below.
            if (!selectedKnowledge.state)
            {
                selectedKnowledge.state = true;
                PlatformInterface.Instance().AwardAchievement(selectedKnowledge.name);
                manager.worldInteractions.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);
            }
            // This may call GetKnowledge on a whole-room painting trophy before SetAchievements
            // runs for the current piece, so the room trophy reaches Steam through its own nested
            // call.
            UpdateTrophyKnowledgeDependencies(selectedKnowledge);
            SetAchievements(selectedKnowledge);
            return;
        }

        // This runs before the state check, so the sting plays on every call for this item, not
        // just the first.
        if (selectedKnowledge == manager.storyPlayer.confessedMurderToWife)
            manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Player_ConfessMurderToWife);

        if (!selectedKnowledge.state)
        {
            // Reset items and restart-type items stay false, so each later call passes the check
            // above again and logs again.
            if (!selectedKnowledge.resetState && selectedKnowledge.restartKnowledgeType == KnowledgeType.Normal)
            {
                selectedKnowledge.state = true;
            }
            // The total shown is the count before this call's increment, so a first grant logs
            // "(0)".
            string logString = "GetKnowledge(" + selectedKnowledge.actorParent.ToString().ToUpper() + "): " + selectedKnowledge.name + " (" + selectedKnowledge.total + ") ";
            if (selectedKnowledge.resetState)
            {
                logString += "[isReset] ";
            }
            if (selectedKnowledge.restartKnowledgeType != KnowledgeType.Normal)
            {
                logString += "[isRestartKnowledge] ";
            }
            logString += "- DAY " + manager.storyPlayer.restartDay.total + " ";
            // For these four home-detection items, the log adds both actors' hotspot locations and
            // world positions.
            if (selectedKnowledge == manager.storyCop.copKnowsAaronIsHome)
            {
                logString += "- Cop [" + manager.actorCopProperties.currentHotspot.location + "]" + manager.actorCop.transform.position + " / Player [" + manager.actorPlayerProperties.currentHotspot.location + "]" + manager.actorPlayer.transform.position;
            }
            else if (selectedKnowledge == manager.storyCop.copKnowsSarahIsHome)
            {
                logString += "- Cop [" + manager.actorCopProperties.currentHotspot.location + "]" + manager.actorCop.transform.position + " / Wife [" + manager.actorWifeProperties.currentHotspot.location + "]" + manager.actorWife.transform.position;
            }
            else if (selectedKnowledge == manager.storyWife.knowsCopIsHome)
            {
                logString += "- Wife [" + manager.actorWifeProperties.currentHotspot.location + "]" + manager.actorWife.transform.position + " / Cop [" + manager.actorCopProperties.currentHotspot.location + "]" + manager.actorCop.transform.position;
            }
            else if (selectedKnowledge == manager.storyWife.wifeKnowsAaronIsHome)
            {
                logString += "- Wife [" + manager.actorWifeProperties.currentHotspot.location + "]" + manager.actorWife.transform.position + " / Player [" + manager.actorPlayerProperties.currentHotspot.location + "]" + manager.actorPlayer.transform.position;
            }
            ToolsLogs.GenericWriteLogHeading(LogLineType.Knowledge, logString);
        }
        // Dependencies run even when the item was already known. Any chained GetKnowledge calls
        // finish before this item's script groups are refreshed.
        UpdateKnowledgeDependencies(selectedKnowledge);
        // The refresh runs twice: first on the cloned dialog list with its scripts, then on the
        // cloned sequence list with its sequence scripts.
        ToolsKnowledge.UpdateDialogScriptGroupFromKnowledge(selectedKnowledge, manager.clonedAllDialogList, manager.allActiveSceneActors, manager.clonedAllScriptsList, manager.knowledgeManager.allActorKnowledge);
        ToolsKnowledge.UpdateDialogScriptGroupFromKnowledge(selectedKnowledge, manager.clonedAllSequencesList, manager.allActiveSceneActors, manager.clonedAllSequencesScriptList, manager.knowledgeManager.allActorKnowledge);
        // The stamp is made only on the first call ever. ResetKnowledge leaves total untouched, so
        // a reset item keeps its original stamp.
        if (selectedKnowledge.total == 0)
        {
            selectedKnowledge.triggerLoop = manager.storyPlayer.restartDay.total;
            selectedKnowledge.triggerTime = Story_World.worldTime;
            // The cast drops the fraction. On restart day 2 at world time 45.7, triggerLog becomes
            // "002-045". PadLeft only pads, so a value of 1234 stays "1234".
            int worldTimeInt = (int)selectedKnowledge.triggerTime;
            selectedKnowledge.triggerLog = selectedKnowledge.triggerLoop.ToString().PadLeft(3, '0') + "-" + worldTimeInt.ToString().PadLeft(3, '0');
        }
        // The total counts every call, including repeats where state was already true.
        selectedKnowledge.total++;
    }
    /// <summary>
    /// Mirrors only the twelve listed trophies to Steam, using the knowledge name as the
    /// achievement name. The individual painting pieces are not in the list, so they never reach
    /// Steam.
    /// </summary>
    private void SetAchievements(ActorKnowledge selectedKnowledge)
    {
        if (selectedKnowledge == manager.storyPlayer.trophyForgetEverything
            || selectedKnowledge == manager.storyPlayer.trophyBackToReality
            || selectedKnowledge == manager.storyPlayer.trophyBeAlone
            || selectedKnowledge == manager.storyPlayer.trophyLoopEndConfessWife
            || selectedKnowledge == manager.storyPlayer.trophyLoopEndBetrayWife
            || selectedKnowledge == manager.storyPlayer.trophyLoopEndMakeLove
            || selectedKnowledge == manager.storyPlayer.trophyPaintingBedroom
            || selectedKnowledge == manager.storyPlayer.trophyPaintingLivingRoom
            || selectedKnowledge == manager.storyPlayer.trophyPaintingKitchen
            || selectedKnowledge == manager.storyPlayer.trophyWaterPlant
            || selectedKnowledge == manager.storyPlayer.trophyIdleMoment
            || selectedKnowledge == manager.storyPlayer.trophyGrowAllFlowers
            )
        {
            // This runs only on the Windows platform with Steam initialised; elsewhere the method
            // does nothing.
            if (Manager.activePlatform == ActivePlatform.Windows && SteamManager.Initialized)
            {
                // The unlock status is read first, so SetAchievement and StoreStats run only for
                // achievements not yet unlocked.
                Steamworks.SteamUserStats.GetAchievement(selectedKnowledge.name, out bool alreadyAchieved);
                if (!alreadyAchieved)
                {
                    Steamworks.SteamUserStats.SetAchievement(selectedKnowledge.name);
                    Steamworks.SteamUserStats.StoreStats();
                }
            }
        }
    }
    /// <summary>
    /// Clears only the state flag; total and the trigger stamp are kept. The game is then saved at
    /// once so the cleared flag persists.
    /// </summary>
    public void ResetKnowledge(ActorKnowledge selectedKnowledge)
    {
        selectedKnowledge.state = false;
        manager.worldInteractions.SaveCurrentGameStateToSelectedSaveGameAndSaveToDisk(Manager.currentSaveGame);
    }
    /// <summary>
    /// Grants a whole-room painting trophy once every piece of that room is known.
    /// </summary>
    private void UpdateTrophyKnowledgeDependencies(ActorKnowledge selectedKnowledge)
    {
        if (selectedKnowledge.restartKnowledgeType == KnowledgeType.Trophy)
        {
            if (selectedKnowledge == manager.storyPlayer.trophyPaintingBedroom_01
                || selectedKnowledge == manager.storyPlayer.trophyPaintingBedroom_02
                || selectedKnowledge == manager.storyPlayer.trophyPaintingBedroom_03
                )
            {
                // The current piece's state was already set in GetKnowledge before this check. So
                // with bedroom pieces 01 and 02 known, gaining 03 makes all three true and grants
                // trophyPaintingBedroom.
                if (manager.storyPlayer.trophyPaintingBedroom_01.state
                    && manager.storyPlayer.trophyPaintingBedroom_02.state
                    && manager.storyPlayer.trophyPaintingBedroom_03.state
                    )
                {
                    GetKnowledge(manager.storyPlayer.trophyPaintingBedroom);
                }
            }
            else if (selectedKnowledge == manager.storyPlayer.trophyPaintingLivingRoom_01
                    || selectedKnowledge == manager.storyPlayer.trophyPaintingLivingRoom_02
                    || selectedKnowledge == manager.storyPlayer.trophyPaintingLivingRoom_03
                    || selectedKnowledge == manager.storyPlayer.trophyPaintingLivingRoom_04
                    )
            {
                // The living room needs four pieces, where the bedroom and kitchen need three.
                if (manager.storyPlayer.trophyPaintingLivingRoom_01.state
                    && manager.storyPlayer.trophyPaintingLivingRoom_02.state
                    && manager.storyPlayer.trophyPaintingLivingRoom_03.state
                    && manager.storyPlayer.trophyPaintingLivingRoom_04.state
                    )
                {
                    GetKnowledge(manager.storyPlayer.trophyPaintingLivingRoom);
                }
            }
            else if (selectedKnowledge == manager.storyPlayer.trophyPaintingKitchen_01
                    || selectedKnowledge == manager.storyPlayer.trophyPaintingKitchen_02
                    || selectedKnowledge == manager.storyPlayer.trophyPaintingKitchen_03
                    )
            {
                if (manager.storyPlayer.trophyPaintingKitchen_01.state
                    && manager.storyPlayer.trophyPaintingKitchen_02.state
                    && manager.storyPlayer.trophyPaintingKitchen_03.state
                    )
                {
                    GetKnowledge(manager.storyPlayer.trophyPaintingKitchen);
                }
            }
        }
    }
    /// <summary>
    /// Maps a gained item to at most one follow-up item, granted through GetKnowledge, so
    /// follow-ups can chain further. For example, carlaIsSaved grants redeemedAll. Unguarded
    /// branches call on every pass, which raises the follow-up's total each time.
    /// </summary>
    private void UpdateKnowledgeDependencies(ActorKnowledge selectedKnowledge)
    {
        if (selectedKnowledge == manager.storyWife.believesInRestartWatch)
        {
            if (!manager.storyPlayer.provedRestartWatch.state)
            {
                GetKnowledge(manager.storyPlayer.provedRestartWatch);
            }
        }
        else if (selectedKnowledge == manager.storyWife.isKilledByCop)
        {
            GetKnowledge(manager.storyPlayer.sawSarahDie);
        }
        else if (selectedKnowledge == manager.storyWife.sawAaronPutPillsInMug)
        {
            GetKnowledge(manager.storyWife.sarahStressedOut);
        }
        else if (selectedKnowledge == manager.storyWife.toldAaronAboutPregnancy)
        {
            if (!manager.storyPlayer.knowsAboutPregnancy.state)
            {
                GetKnowledge(manager.storyPlayer.knowsAboutPregnancy);
            }
        }
        else if (selectedKnowledge == manager.storyWife.knowsYouKilledAbraham)
        {
            // These two items can trigger each other. Gaining one sets its own state before
            // dependencies run, so when the other's nested call checks back, the first is already
            // true and the recursion stops after one step.
            if (manager.storyWife.knowsBrotherIsKiller.state && !manager.storyWife.knowsYouAreHerBrother.state)
            {
                GetKnowledge(manager.storyWife.knowsYouAreHerBrother);
            }
        }
        else if (selectedKnowledge == manager.storyWife.knowsYouAreHerBrother)
        {
            if (manager.storyWife.knowsBrotherIsKiller.state && !manager.storyWife.knowsYouKilledAbraham.state)
            {
                GetKnowledge(manager.storyWife.knowsYouKilledAbraham);
            }
        }
        else if (selectedKnowledge == manager.storyCop.caughtSarahOutside)
        {
            if (manager.storyWife.knowsYouKilledAbraham.state)
            {
                GetKnowledge(manager.storyWife.heardAboutCop);
            }
        }
        else if (selectedKnowledge == manager.storyPlayer.electrocutedCop
            || selectedKnowledge == manager.storyPlayer.electrocutedHimself)
        {
            if (!manager.storyPlayer.survivedElectrocution.state)
            {
                GetKnowledge(manager.storyPlayer.survivedElectrocution);
            }
        }
        else if (selectedKnowledge == manager.storyCop.carlaIsSaved)
        {
            GetKnowledge(manager.storyPlayer.redeemedAll);
        }
        else if (selectedKnowledge == manager.storyCop.carlaWontTalkWithPlayer)
        {
            GetKnowledge(manager.storyCop.carlaIsUnavailable);
        }
        else if (selectedKnowledge == manager.storyPlayer.livedOfficeFlashback)
        {
            GetKnowledge(manager.storyPlayer.setInnerRing);
        }

        // Every active scene actor's Transform must carry Player_Properties. Each nested
        // GetKnowledge call repeats this refresh, so a chain refreshes names once per item.
        foreach (Transform actorTransform in manager.allActiveSceneActors)
        {
            actorTransform.GetComponent<Player_Properties>().UpdateActorNameString();
        }
    }

    /// <summary>
    /// Grants canProveSarahInnocence once the polaroid date, the confession and the cop's version
    /// are all known. The last condition keeps it from being granted twice.
    /// </summary>
    public void CheckUnlockPolaroidKnowledge()
    {
        if (manager.storyPlayer.sawPolaroidDate.state && manager.storyPlayer.heardConfession.state && manager.storyPlayer.knowsCopMurderVersion.state && !manager.storyPlayer.canProveSarahInnocence.state)
        {
            GetKnowledge(manager.storyPlayer.canProveSarahInnocence);

        }
    }
}
