using System.Collections.Generic;
using System.Linq;

public partial class Story_Wife : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Runs every frame. The first block only picks a vent while none is tracked, so a second vent
    /// opened meanwhile is ignored. Each vent needs the wife somewhere she could notice it. For the
    /// bathroom grid that is the bathroom, or the kitchen or closet with the bathroom door open.
    /// For the entry grid it is the kitchen or closet, or the bathroom or bedroom with that room's
    /// door open. For the bedroom grid it is the bedroom, or elsewhere with the bedroom door open
    /// and the player actor in sight.
    /// </summary>
    void VentBeingOpenByPlayerManager()
    { 
       
        // If there is no vent being opened (we don't care if anything else is being unlocked or there is another vent being opened if one is already open).
        if (currentVentBeingOpen == null)
        {
            // If the player is unlocking a container.
            if (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.UnlockContainer &&
                 // The container has a lock.
                manager.actorPlayerInteractions.activeAction.selectedObject.GetComponent<Obj_Properties_Class>().containerProperties.isLocked &&
                // The actor is not acting odd.
              confessedHerPast.state == false
                //Player is not panicking.
                && playerProperties.isStressed.state == false

              )
            {
                // If the unlocking is for the bathroom vent.
                if (manager.actorPlayerInteractions.activeAction.selectedObject == manager.apartmentManager.objVent_Bathroom.transform &&
                    (
                    (playerProperties.currentHotspot.location == Manager.currentLocation.Bathroom) ||
                    ((playerProperties.currentHotspot.location == Manager.currentLocation.Kitchen || playerProperties.currentHotspot.location == Manager.currentLocation.Closet) && manager.apartmentManager.doorBathroom.doorProperties.doorState == Obj_Properties_Class.DoorState.Open)
                    ))
                {
                    // The tracked vent is stored as its Obj_Properties_Class, which is what the
                    // lock checks further down read.
                    currentVentBeingOpen = manager.actorPlayerInteractions.activeAction.selectedObject.GetComponent<Obj_Properties_Class>();
                }
                // If the unlocking is for the entry vent.
                if (manager.actorPlayerInteractions.activeAction.selectedObject == manager.apartmentManager.objVent_Entry.transform &&
                    ((playerProperties.currentHotspot.location == Manager.currentLocation.Bathroom && manager.apartmentManager.doorBathroom.doorProperties.doorState == Obj_Properties_Class.DoorState.Open) ||
                    (playerProperties.currentHotspot.location == Manager.currentLocation.Kitchen || playerProperties.currentHotspot.location == Manager.currentLocation.Closet) ||
                    (playerProperties.currentHotspot.location == Manager.currentLocation.Bedroom && manager.apartmentManager.doorBedroom.doorProperties.doorState == Obj_Properties_Class.DoorState.Open)))
                {
                    currentVentBeingOpen = manager.actorPlayerInteractions.activeAction.selectedObject.GetComponent<Obj_Properties_Class>();
                }
                // If the unlocking is for the bedroom vent.
                if (manager.actorPlayerInteractions.activeAction.selectedObject == manager.apartmentManager.objVent_Bedroom.transform &&
                    (playerProperties.currentHotspot.location == Manager.currentLocation.Bedroom || (playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom && manager.apartmentManager.doorBedroom.doorProperties.doorState == Obj_Properties_Class.DoorState.Open
                    && playerProperties.actorsInSight.Contains(manager.actorPlayer))))
                {
                    currentVentBeingOpen = manager.actorPlayerInteractions.activeAction.selectedObject.GetComponent<Obj_Properties_Class>();
                }
            }
        }

        // If there is no vent being opened.
        if (currentVentBeingOpen == null || 
            // If an IgnoreVentOpeningStory started
            IgnoreVentOpeningStory.isStarted || 
            // If a cop rang the doorbell, the cop might spawn. Not a good idea to comment on this.
            manager.storyCop.copRangDoorbell.state ||
            // the story on the return to the apartment.
            ReturnToApartmentStory.isStarted)
        {
            // While no vent is tracked or a suppressing story or the cop doorbell is active, all
            // three vent flags are cleared again on every call.
            hearVentBeingOpen.state = false;
            ventIsUnlocked.state = false;
            aaronStoppedUsingVent.state = false;

            // If a vent is being opened but the "don't know he's using the vent" is enabled then reset it!
            if (IgnoreVentOpeningStory.isStarted == true)
            {
                // Only IgnoreVentOpeningStory drops the tracked vent here. The cop doorbell and
                // ReturnToApartmentStory just mute the flags, so the reaction can resume when they
                // end.
                currentVentBeingOpen = null;
            }
        }
        //Else if there is a vent being opened and there is a vent open story:
        else if (currentVentBeingOpen != null)
        {   
            // KNOWLEDGE
            // If the wife hasn't heard that a vent is being opened, she will hear it:
            {
                // Hearing is set first and then overridden, so while LookForAaronStory is in
                // progress she never hears the vent. Keep this order.
                hearVentBeingOpen.state = true;
                // However if it's the Aaron that's acting like deaf story she won't hear it.
                if (ToolsTasks.IsStoryInProgress(LookForAaronStory, playerProperties.currentActorContent))
                {
                    hearVentBeingOpen.state = false;
                }
            }
            // EVENTS
            // If the unlocking is NOT for the ventilation grid or the vent is already unlocked, setup that she becomes aware that the player is using it
            if (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.UnlockContainer ||
                manager.actorPlayerInteractions.activeAction.selectedObject.GetComponent<Obj_Properties_Class>().baseDescription.objectID != ObjectID.VentilationGrid ||
                !currentVentBeingOpen.containerProperties.isLocked)
            {
                // If the vent is unlocked
                if (!currentVentBeingOpen.containerProperties.isLocked)
                {
                    // This block runs once the player is no longer unlocking a ventilation grid,
                    // or the tracked vent has become unlocked. An unlocked vent means the player
                    // got it open.
                    ventIsUnlocked.state = true;
                }
                else
                {
                    // Reached only when the player stopped unlocking but the tracked vent is still
                    // locked, meaning he gave up before finishing.
                    aaronStoppedUsingVent.state = true;
                }
            }
        }
    }

    /// <summary>
    /// heardFirstThunder is granted on every thunder, before any of the filters below, even while
    /// the player is being drugged.
    /// </summary>
    public void ReactionToThunder()
    {
        // This knowledge is recorded even when the rest of the reaction is skipped.
        manager.knowledgeInteractions.GetKnowledge(heardFirstThunder);

        // During the story startDrug, the wife may be called to sit by the table to dialog with Aaron.
        // Sometimes the potiton of the call collide with a playerInteraction and the story crash.
        // Story startDrug should may be be reviewed but for now I have added a quick fix in HeardThunder to avoid stories crashes.
        if (playerProperties.isGettingDrugged.state == false)
        {
            // If the wife is waiting for the thrunder to sound and that it didn't come yet - nothing else should be considered!
            if (waitingForThunder.state == true)
            {
                // The return keeps heardThunder from being set while she is waiting for the
                // thunder, so the waiting story gets the thunder and the generic reaction does
                // not.
                waitingForThunderHeardThunder.state = true;
                return;
            }

            //Only react to this if she's in the apartment and nothing more important is going on.
            if (playerProperties.isInsideApartment.state == true
                && believesInRestart.state == false
                && playerProperties.isStressed.state == false
                && playerProperties.isUnconscious.state == false
                && knowsYouKilledAbraham.state == false
                && playerInteractions.currentBlockActionsBlocker == null
                && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.InDialog
                && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingElectrocuted
                && proveRestartMode.state == false
                && playerProperties.currentActorContent.currentStory.parentState != StoryState.Panic
                && playerProperties.currentActorContent.currentStory != GivePresentToAaronStory
                && playerProperties.currentActorContent.currentStory != ComplaintLightLivingRoomStory
                && playerProperties.currentActorContent.currentStory != ComplaintLightBedroomStory
                && playerProperties.currentActorContent.currentStory != ComplaintChairBedroomStory
                && playerProperties.currentActorContent.currentStory != ComplaintAboutDinnerStory
                && playerProperties.currentActorContent.currentStory != CancelHaveDinnerStory
                && playerProperties.currentActorContent.currentStory != WhereYouGoingStory
                && playerProperties.currentActorContent.currentStory != WaitForAaronToGetUpStory
                && playerProperties.currentActorContent.currentStory != MissingPresentTalkAaronStory
                && playerProperties.currentActorContent.currentStory != PrepareToDanceWithAaronStory
                && playerProperties.currentActorContent.currentStory != DanceWithAaronStory
                && playerProperties.currentActorContent.currentStory != ReactToAaronUsingPhoneStory
                && playerProperties.currentActorContent.currentStory != IdleMomentsCouchStory
                && playerProperties.currentActorContent.currentStory != AaronElectrocutedStory
                && playerProperties.currentActorContent.currentStory != KnifeAttackedStory
                && playerProperties.currentActorContent.currentStory != LookForAaronStory
                && manager.actorCopProperties.currentActorContent.currentStory != manager.storyCop.IntroductionToSarahStory)
            {
                // if the player is in the bedroom and is turning the switch on, ignore this thunder:
                if (!(playerProperties.currentHotspot.location == Manager.currentLocation.Bedroom
                && playerInteractions.activeAction != null
                && playerInteractions.activeAction.actionName == ActionID.UseSwitchAction
                && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.UsingSwitch
                && playerInteractions.activeAction.extraParameter == PlayerActionParameter.On))
                {
                    // heardThunder goes through the expiring-property list with a value of 5
                    // instead of being set directly. Turning on the bedroom switch in the same
                    // moment suppresses it.
                    ToolsTasks.SetExpireActorProperty(playerProperties.expiredActorPropertyList, heardThunder, 5, true);
                }
            }
        }
    }

    //ActorKnowledgeManager is called on Update from Manager.
    void ActorKnowledgeManager()
    {
        // The wife state of stress
        if (playerProperties.currentActorContent.currentStory.parentState == StoryState.Panic || 
            playerProperties.currentActorContent.currentStory == ReactToDoorbellStory ||
            playerProperties.currentActorContent.currentStory == AnswerDoorStory)
        {
            // Within a panic-state or doorbell story, AaronElectrocutedStory keeps her unstressed
            // until aaronUpFromElectrocution is set.
            if (playerProperties.currentActorContent.currentStory == AaronElectrocutedStory && aaronUpFromElectrocution.state == false)
            {
                playerProperties.isStressed.state = false;
            }
            else
            {
                // isStressed is recomputed from the current story on every call, before the checks
                // below. The doorbell and drug checks later in this method therefore read this
                // frame's value.
                playerProperties.isStressed.state = true;
            }
        }
        else
        {
            // Any story outside panic and the two doorbell stories clears the stress flag.
            playerProperties.isStressed.state = false;
        }

        // If the player wakes up from the bed while the wife is in the bed then state that "she got up from the bed while waiting to make love".
        if (playerProperties.currentActorContent.currentStory == WaitingToMakeLoveStory && playerProperties.currentPlayerState == Player_Properties.PlayerStates.GettingUp && waitingForAaronInBed.state == true)
        {
            // Knowledge - she get that Aaron refused to make love.
            manager.knowledgeInteractions.GetKnowledge(aaronRefusedLove);

            // Events
            gotUpWhileWaitingToMakeLove.state = true;
        }

        //Knowledge - Aaron always mention that she's accused of murder - both to cover for her and sometimes he even said it was because she cheated on him. He even forced her to confess in some way so these have to be overwritten below depending on if she has confessed or not.
        if (knowsSheIsAccusedOfMurder.state == true || aaronMentionedHerPast.state == true || confrontedAboutHerPast.state == true || confessedHerPast.state == true)
        {
            // If the wife hasn't confessed and she hasn't been enlightened by the player (kind of instinctuial she'll keep trusting Aaron) then be scared about the past.
            if (isScaredAboutPast.state == false && knowsSheIsInnocent.state == false)
            {
                // Guarded by knowsSheIsInnocent, so this grant and the clearing just below never
                // undo each other frame after frame.
                manager.knowledgeInteractions.GetKnowledge(isScaredAboutPast);
            }
        }

        //Events - if she's scared of her past yet she got enlightened then she shouldn't anymore!
        if (isScaredAboutPast.state == true && knowsSheIsInnocent.state == true)
        {
            //Events
            isScaredAboutPast.state = false;
        }

        // isConfessingHerPast latches. It is set while she has confessed and is not yet innocent,
        // and it is only cleared once she knows she is innocent. If confessedHerPast turns false
        // on its own, the flag stays true.
        if (confessedHerPast.state == true && knowsSheIsInnocent.state == false)
        {
            isConfessingHerPast.state = true;
        }
        else if (isConfessingHerPast.state == true && knowsSheIsInnocent.state == true)
        {
            isConfessingHerPast.state = false;
        }

        //Knowledge If the bathroom vent was opened and the wife doesn't know it, she will find out.
        if (currentVentBeingOpen == manager.apartmentManager.objVent_Bathroom && currentVentBeingOpen.containerProperties.isLocked == false)
        {
            // Runs on every frame while the tracked vent is the bathroom one and is unlocked.
            // There is no state check on sawAaronOpenBathroomVent before the grant.
            manager.knowledgeInteractions.GetKnowledge(sawAaronOpenBathroomVent);
        }

        //Knowledge - player has watch
        if (playerProperties.currentInventory.Contains(manager.apartmentManager.objPocketWatch))
        {
            // wifeHasWatch and wifeHasPresent mirror the wife's own inventory (playerProperties)
            // every frame. They go false again as soon as the item leaves it.
            wifeHasWatch.state = true;
        }
        else
        {
            wifeHasWatch.state = false;
        }

        //Knowledge - player has present
        if (playerProperties.currentInventory.Contains(manager.apartmentManager.objPresent))
        {
            wifeHasPresent.state = true;
        }
        else
        {
            wifeHasPresent.state = false;
        }

        //Knowledge - player has polaroid
        if (playerProperties.currentInventory.Contains(manager.apartmentManager.objPaperClipping) && wifeHasPolaroid.state == false)
        {
            // The polaroid knowledge is granted once and never cleared here, even if the item
            // leaves her inventory.
            manager.knowledgeInteractions.GetKnowledge(wifeHasPolaroid);
        }

        //Knowledge - wife know the position of the watch
        if (manager.apartmentManager.objPocketWatch.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container ||
            manager.apartmentManager.objPocketWatch.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface ||
            manager.apartmentManager.objPocketWatch.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.World)
        {
            // The watch counts as lying in the world when it is in a container, on a drop surface
            // or loose. Any other parent type, such as an actor's hand, gives false.
            worldHasWatch.state = true;
        }
        else
        {
            worldHasWatch.state = false;
        }

        //Player hass watch
        if (manager.actorPlayerProperties.currentInventory.Contains(manager.apartmentManager.objPocketWatch))
        {
            // playerHasWatch reads manager.actorPlayerProperties, not playerProperties, so it
            // tracks the other actor's inventory. Keep the two sources apart.
            playerHasWatch.state = true;
        }
        else
        {
            playerHasWatch.state = false;
        }

        // Confess about her past
        if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog && playerInteractions.currentConversation != null && playerInteractions.currentConversation.currentDialogInteractions != null && playerInteractions.currentConversation.currentDialogInteractions.currentDialog == manager.dialogManager.sarahLongConfession)
        {
            // All three null checks must pass before currentDialog is read. Being in dialog alone
            // is not enough; only the sarahLongConfession dialog counts.
            isConfessingToAaron.state = true;
        }
        else
        {
            isConfessingToAaron.state = false;
        }

        //Events - If the wife is awar of that a cop is home, stop any npc behavior that would make sense if she was unaware - such as asking the player to leave!
        //check if isConfessingToAaron to avoid a conlict !
        if (manager.storyCop.copRangDoorbell.state && knowsCopIsHome.state == false && ToolsTasks.IsStoryInProgress(LeaveBathroomForCopStory, playerProperties.currentActorContent) == false
            //it is checked that isConfessingToAaron.state is false, hence no risk to mess up she's buddyng into the cop...
            && isConfessingToAaron.state == false &&
            // out of precaution - there are also her reaction in responce to away noises... 
            playerProperties.isStressed.state == false)
        {
            // isConfessingToAaron and isStressed were both refreshed earlier in this call, so this
            // doorbell check never uses last frame's values.
            heardCopRingDoorbell.state = true;

            //Story - "WontAnswerDoor": if she's been told that a cop is actually coming and she's  to be aware that there is a cop ringing the doorbell. Will not let the player open. Only exception will be if she later on is told who it is.
            if (heardAboutCop.state == true
                //If the cop has said hello stop
                && manager.storyCop.copSaidHello.state == false && knowsYouKilledAbraham.state == false &&
                // and that she knows the truth - or that she states to know it - regardless what is true...wontAnswerDoor state would be ignored if it is based on false knowledge.
                (believesInRestart.state == true || (knowsSheIsAccusedOfMurder.state == true && knowsSheIsInnocent.state == false)))
            {
                // wontAnswerDoor needs her to have heard about the cop, the cop not yet to have
                // said hello, and a belief in either the restart or in being accused and not
                // innocent. That belief may be false; only what she believes matters here.
                manager.knowledgeInteractions.GetKnowledge(wontAnswerDoor);
            }
        }

        //Knows the player was unable to fetch the Watch from the world (Hence she knows that the watch was taken and speculated that it might be aaron...)
        if (
            // If the wife don't already know that there is a cop coming
            knowsCopIsHome.state == false &&
            // If the wife isn't in GetPresentStory
            playerProperties.currentActorContent.currentStory != GetPresentStory &&
           //and that the present is out in the openworld, Hence the wife doesn't assume that the present has been stolen (which is raised a line of curiosity) but that it was merely moved around.
           manager.apartmentManager.objPresent.pickUpProperties.objParentContainer != manager.apartmentManager.objDrawer.transform &&

           //If the wife is curious about the state of the present and Aaron is unaware of her intension to discover it: Hence if the wife talked to Aaron about the present, she know that it's been taken.
           GivePresentToAaronStory.isStarted == false &&
           //If the wife has not mentioned it yet
           mentionedBabyClothes.state == false
           //If the wife doesn't know that it's been taken
           && knowsAaronTookPresent.state == false
            //If the wife have invested her faith in Abrahams tale of the restart, then why would they care about the watch?
            && believesInRestartPresent.state == false
            //If the player have been able to recover the watch, then never mind this story.
            && foundTheWatchInTheWorld.state == false
            //if npc and player are in the same location
            && playerProperties.currentHotspot.location == manager.actorPlayerProperties.currentHotspot.location)
        {
            //and if the player is interested in the present...
            if (playerProperties.LineOfSight(manager.apartmentManager.objPresent.transform)
                || (manager.actorPlayerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject
                && manager.actorPlayerInteractions.currentPlayerIdleObject == manager.apartmentManager.objPresent.transform
                && manager.actorPlayerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorHand))
            {
                // seePresentOutsideDrawer is only ever set here, never cleared. It needs both
                // actors in the same location, the present outside the drawer, and the player
                // either seeing it or observing it in hand.
                seePresentOutsideDrawer.state = true;
            }
        }

        // The wife knows that she's dead
        if (playerProperties.isDead.state == true && sarahIsDead.state == false)
        {
            // The sarahIsDead guard keeps this knowledge from being re-granted every frame after
            // death.
            manager.knowledgeInteractions.GetKnowledge(sarahIsDead);
        }

        // The wife knows that the player believes in the restart
        if (believesInRestartOnce.state == false)
        {
            if (believesInRestartPresent.state == true || believesInRestartWeather.state == true || believesInRestartWatch.state == true)
            {
                // Any one of the three restart beliefs is enough to set believesInRestartOnce.
                // After that the outer guard skips this block for good.
                manager.knowledgeInteractions.GetKnowledge(believesInRestartOnce);
            }
        }

        //Sentence - If the wife's aware of Abraham facing a murder charge for his wife and that the player is believing in the restart. Hence, Abraham actually have a reason to kill he would in that case have to be Abraham's wife - which might be a behavior that the wife should respond to
        if (sarahStressedOut.state == false)
        {
            // The sarahStressedOut guard makes the music sting play once. The knowledge is granted
            // right after the sting in the same pass, and that closes the guard.
            if (heardAboutCop.state == true || heardAboutDayRestart.state == true || aaronMentionedHerPast.state == true || knowsSheIsAccusedOfMurder.state == true)
            {
                //Music - Indicate that the wife is stressed out.
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_Stressed);

                manager.knowledgeInteractions.GetKnowledge(sarahStressedOut);
            }
        }

        //Sentence - if the wife say something negative about the events
        if (complainedAboutDinner.state == true || complainedAboutPills.state == true || complainedAboutWaiting.state == true || complainedAboutPresent.state == true || complainedAboutChair.state == true || complainedAboutDinnerItemsAgain.state == true ||
            isScaredAboutPast.state == true || sadAboutPregnancy.state == true || aaronRefusedDancing.state == true || knowsAaronTookPresent.state == true || sawAaronElectrocuted.state == true || aaronConfessedToWife.state == true)
        {
            // Same one-shot pattern as above. Any single complaint or sad event plays the sting
            // and grants gaveUpDinner exactly once.
            if (gaveUpDinner.state == false)
            {
                //Music - Indicate that the wife is stressed out.
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_Stressed);

                manager.knowledgeInteractions.GetKnowledge(gaveUpDinner);
            }
        }

        // If the player is groggy, make the wife aware of it and make her stop her stress out story.
        if (wantsToSleep.state == false &&
            // if there is no cop about to ring
            knowsCopIsHome.state == false &&

            // if the player is getting drugged
            playerProperties.isGettingDrugged.state == true &&
            // if the amount of air that has been injected to player is below a certain threshold
            playerProperties.isGettingDrugged.total < 40 &&
            //if the player isn't stressed
            playerProperties.isStressed.state == false &&
            //and if the player is inside the apartment
            playerProperties.isInsideApartment.state == true
            )
        {
            // once she sees the player getting drugged, inform her she wants to sleep! She loose hope to see Aaron dancing which is the condition for the EgoRelease and BodyRelease of drugs! Hence she is aware that in this case she'll fall asleep...
            manager.knowledgeInteractions.GetKnowledge(wantsToSleep);

            //Hence, she has also given up considering dancing although she still would love to pull Aaron away from that odd habbit of closing drawers.
            readyToStartDancing.state = false;
        }

        // if the wife's consider she's done preparing dinner and that she's selected a sitting place 
        if (PrepareDinnerStory.isStarted == true && DinnerWithAaronStory.isStarted == false && dinnerObjectsManagement.objDinnerSeat == null)
        {
            // The missing-item check only runs between the start of PrepareDinnerStory and the
            // start of DinnerWithAaronStory, and only while no dinner seat is chosen. Items she is
            // holding count as present. If two items are missing and she holds one, the count is 1
            // and missingDinnerItems stays true.
            List<Obj_Properties_Class> checkMissingItems = GetMissingItemsToPrepare();

            // Then remove items from the checkMissingItems list that the player is holding.
            checkMissingItems.RemoveAll(x => playerProperties.currentInventory.Contains(x));

            // If there are still items missing - state that the wife needs something.
            if (checkMissingItems.Count > 0)
            {
                missingDinnerItems.state = true;
            }
            else // else, no items are missing.
            {
                missingDinnerItems.state = false;
            }
        }
        else
        {
            // At any other time the flag is forced false, so it never outlives dinner preparation.
            missingDinnerItems.state = false;
        }
    }

    /// <summary>
    /// Step 1 queues a talk with the giveUpDinner dialog. Step 2 only advances to 3, and nothing
    /// here completes the task.
    /// </summary>
    public void DoDebugTask()
    {
        // Debug task, not meant for in-game usage.
        if (playerProperties.currentActorContent.currentTask.step == 1)
        {
            // debug code:
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.giveUpDinner);
            playerProperties.currentActorContent.currentTask.step += 1;
        }
        else if (playerProperties.currentActorContent.currentTask.step == 2)
        {
            // debug code:
            playerProperties.currentActorContent.currentTask.step += 1;
        }
    }

    public void DoIdleTask()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;
    }

    public void DoWaitInBathroom()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;

        if (currentStep == 1)
        {
            // The wait lasts exactly as long as the humming line is displayed, so she finishes
            // humming before the task moves on.
            float idleTime = playerProperties.PlayActorEmotionLine(ActorLineID.actorWifeHumming).totalDisplayDuration;
            //Action - let her do her stuff a little and wait until she's done with whattever she's doing...
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, idleTime);

            // Each Do* method handles one step per call. Advancing the step right after queuing
            // keeps the same actions from being queued again on the next call.
            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 2)
        {
            manager.taskManager.TaskComplete(playerProperties.currentActorContent);
        }
    }

    public void DoLeaveBathroom()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;

        if (currentStep == 1)
        {
            // Stops the humming started in DoWaitInBathroom before she acts.
            playerProperties.StopActorEmotionLine();
            //Actions - then unlock the bathroom!
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Open, manager.apartmentManager.doorBathroom.doorProperties.doorLockObject.transform);
            // The bolt lock is queued before the door so the door is opened only after the bolt is
            // drawn.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorBathroom.transform);

            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 2)
        {
            //Actions
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.Off, manager.apartmentManager.switchBathroom.transform);
            //Action - go to the bathroom exit
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointBathroomExit);

            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 3)
        {
            manager.taskManager.TaskComplete(playerProperties.currentActorContent);
        }
    }

    public void DoLeaveBathroomInRush()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;
        if (currentStep == 1)
        {
            // Cuts any emotion line still playing so the surprised reaction and the spoken line
            // are not overlapped by humming.
            playerProperties.StopActorEmotionLine();
            // React
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorPlayer, PlayerActionAnims.Reaction_WifeSurprisedSet);


            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 2)
        {
            //Say
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.leaveBathroom);

            //Open lock and door for bathroom
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Open, manager.apartmentManager.doorBathroom.doorProperties.doorLockObject.transform);
            // Unlike DoLeaveBathroom, the rushed exit leaves the light on and does not walk to the
            // exit waypoint.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorBathroom.transform);

            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 3)
        {
            manager.taskManager.TaskComplete(playerProperties.currentActorContent);
        }
    }

    public void DoReactToThunder()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;

        if (currentStep == 1)
        {
            // Do not repeat the action of rattling down the blinds if it was interrupted before default end.
            ReactToThunderStory.doesNotResumeIfInterrupted = true;

            // React towards the window.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, playerProperties.currentHotspot.hotspotWindow.transform, PlayerActionAnims.Reaction_WifeSurprisedSet);

            // She's not really happy about this.
            if (isScaredAboutPast.state == false)
            {
                // If she is scared about her past, she reacts to the window without saying the
                // thunder line.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, ActorLineID.reactThunder02);
            }

            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 2)
        {
            manager.taskManager.TaskComplete(playerProperties.currentActorContent);
        }
    }

    public void DoSetupLivingRoomToRead()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;
        // default if there is no active story
        if (currentStep == 1)
        {
            //Actions
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchLivingRoom.transform);

            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 2)
        {
            manager.taskManager.TaskComplete(playerProperties.currentActorContent);
        }
    }

    //The wife want to sit and read for a while...
    public void DoReadInLivingRoom()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;

        // When she is already reading, sitting down and picking up the book are skipped, so a
        // resumed task does not restart the reading.
        if (currentStep == 1)
        {
            //If the wife isn't currently reading
            if (playerInteractions.currentPlayerIdle != PlayerActionIdles.Reading)
            {
                //When she enter she selected the couch to sit on when the book started (Re-evaluate this if she should sit somewhere else than were she entered from and considering that this action might also be used as a default - which would mean that she always needs to enter the couch to start reading...)
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);

                //Actions - grab the wifes book and start reading it!
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReadBookAction, manager.apartmentManager.objBookWife.transform);
            }
            // Step 2 sends the task back to step 1, so this task never completes on its own and
            // keeps her reading until something else takes over.
            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 2)
        {
            //Repeat reading - if something else happens let the players game align with the wifes idle (ie read on).
            playerProperties.currentActorContent.currentTask.step = 1;
        }
    }

    //Idle In living room
    public void DoRelaxInLivingRoom()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;

        if (currentStep == 1)
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchLivingRoom.transform);
            // The light switch is queued before sitting down, so the living room is lit before she
            // settles on the couch.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);
            playerProperties.currentActorContent.currentTask.step++;
        }
    }

    //Checking if she has found any glass for some water
    //Check for glass of water. Between the player and the couch.
    Obj_Properties_Class GetClosestValidGlassOfWater()
    {
        // Picks a mug in priority order. First a mug already in her inventory, with Sarah's mug
        // checked before Aaron's. Next the closest visible mug. Last the closest mug on a drop
        // surface. Returns null when none qualifies.
        Obj_Properties_Class returnVal = null;

        System.Collections.Generic.List<Obj_Properties_Class> tempOrderableList = new System.Collections.Generic.List<Obj_Properties_Class>();
        tempOrderableList.Add(manager.apartmentManager.objMugSarah);
        tempOrderableList.Add(manager.apartmentManager.objMugAaron);

        System.Collections.Generic.List<Obj_Properties_Class> result1 = new System.Collections.Generic.List<Obj_Properties_Class>();
        System.Collections.Generic.List<Obj_Properties_Class> result2 = new System.Collections.Generic.List<Obj_Properties_Class>();

        foreach (Obj_Properties_Class mugToDrink in tempOrderableList)
        {
            //[1] any mug that's in the character hand
            if (playerProperties.currentInventory.Contains(mugToDrink))
            {
                returnVal = mugToDrink;
                // The break stops the scan at the first held mug. The visibility and surface lists
                // are only used when no mug is held.
                break;
            }
            if (playerProperties.LineOfSight(mugToDrink.transform))
            {
                result1.Add(mugToDrink);
            }
            if (mugToDrink.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
            {
                result2.Add(mugToDrink);
            }
            //[2] Any mug that the player can see -> result1.
            //[3] Any mug that's on a drop surface -> result2
        }

        if (returnVal == null)
        {
            foreach (Obj_Properties_Class mugToDrink in tempOrderableList)
            {
                if (playerProperties.LineOfSight(mugToDrink.transform))
                {
                    result1.Add(mugToDrink);
                }
                if (mugToDrink.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
                {
                    result2.Add(mugToDrink);
                }
                //[2] Any mug that the player can see -> result1.
                //[3] Any mug that's on a drop surface -> result2
            }

            if (result1.Count > 0)
            {
                // Distance is squared from her pelvis bone. Squaring keeps the order without a
                // square root: distances 2 and 3 become 4 and 9 and rank the same way. A mug
                // listed twice still yields the same closest one.
                returnVal = result1.OrderBy(t => (t.transform.position - manager.actorWifeProperties.bonePelvis.position).sqrMagnitude).First();
            }
        }

        // In the kitchen, mugs that are only on a drop surface are never picked.
        if (returnVal == null &&
            playerProperties.currentHotspot.location != Manager.currentLocation.Kitchen  //drop surface for a mug: kitchen table -> too convenient! :)
            && result2.Count > 0)
        {
            returnVal = result2.OrderBy(t => (t.transform.position - manager.actorWifeProperties.bonePelvis.position).sqrMagnitude).First();
        }

        return returnVal;
    }

    //Check for glass of water. Between the player and the couch.
    public void DoCheckForGlassWater()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;

        if (currentStep == 1)
        {
            // A mug on the coffee table or held by her, while she sits on the couch's left side,
            // jumps straight to step 3 and skips the kitchen walk of step 2.
            selectedGlassWaterObj = GetClosestValidGlassOfWater();

            if (selectedGlassWaterObj != null)
            {
                //If the mug is on the coffee table or with the wife
                if ((selectedGlassWaterObj.pickUpProperties.objParentContainer == manager.apartmentManager.objCoffeeTable.transform || selectedGlassWaterObj.pickUpProperties.objParentContainer == manager.actorWife))
                {
                    // When she sits on the left side then she's rather close to the table and just fetch the glass from there.
                    if (playerInteractions.currentSitObject != null && playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Couch && playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(manager.actorWife).objPivot.name == "TriggerLeftSide")
                    {
                        playerProperties.currentActorContent.currentTask.step = 3;
                        return;
                    }
                }
            }
            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 2)
        {
            // Step 2 picks again. With no mug found she walks to the sink area and says her line,
            // and selectedGlassWaterObj stays null, so step 3 reserves nothing.
            selectedGlassWaterObj = GetClosestValidGlassOfWater();
            if (selectedGlassWaterObj == null)
            {
                //Action - turn on the lights!
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchLivingRoom.transform);

                //Action - go to the kitchen
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointLookAtSinkArea);

                //Then tell that there might be a mug of water for Aaron...
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objKitchenTable.transform, ActorLineID.checkForWater);
            }
            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 3)
        {
            //If there is something that need to be fetched
            if (selectedGlassWaterObj != null)
            {
                // The player cannot pick up the reserved mug until ResetSelectedGlassWater clears
                // this, so every path that drops the mug must go through that method.
                hasSelectedGlassOfWater.state = true;

                //also leek the mug, so the player don't pick it up while the wife is fetching it
                selectedGlassWaterObj.pickUpProperties.pickUpImpossibleForPlayer = true;
            }
            manager.taskManager.TaskComplete(playerProperties.currentActorContent);
        }
    }

    // Grab the glass of water
    public void DoGrabGlassWater()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;

        if (currentStep == 1)
        {
            //If the mug is on the coffee table or with the wife
            if ((selectedGlassWaterObj.pickUpProperties.objParentContainer == manager.apartmentManager.objCoffeeTable.transform || selectedGlassWaterObj.pickUpProperties.objParentContainer == manager.actorWife))
            {
                // When she sits on the left side then she's rather close to the table and just fetch the glass from there.
                if (playerInteractions.currentSitObject != null && playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Couch && playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(manager.actorWife).objPivot.name == "TriggerLeftSide")
                {
                    // On the couch's left side a full mug needs no fetching or filling, so the
                    // task completes at once. A mug that is not full skips the walk and goes to
                    // the pickup step.
                    if (selectedGlassWaterObj.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                    {
                        manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                    }
                    else
                    {
                        playerProperties.currentActorContent.currentTask.step++;
                    }
                    return;
                }
            }

            //Action - go pick up
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, selectedGlassWaterObj.transform);
            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 2)
        {
            //if the object hasn't been destroyed:
            if (selectedGlassWaterObj != null && playerProperties.LineOfSight(selectedGlassWaterObj.transform))
            {
                //Action - pick up glass of water
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, selectedGlassWaterObj.transform);
            }
            else
            {
                ResetSelectedGlassWater();
                //give her a line to say that "Maybe we don't have any drinks in the living room. I'll have a check for it in the kitchen"
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objKitchenTable.transform, ActorLineID.honeyReactionWater);
            }
            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 3)
        {
            //If she's holding the mug
            if (selectedGlassWaterObj != null && playerProperties.currentInventory.Contains(selectedGlassWaterObj))
            {
                //Action - fill the mug with water
                if (selectedGlassWaterObj.mugVariables.currentState != Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                {
                    // Only a mug that is not full is combined with the kitchen sink to fill it. A
                    // full mug she holds is left as it is.
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.CombineObjectsAction, selectedGlassWaterObj.transform, manager.apartmentManager.objKitchenSink.transform);
                }
            }
            else
            {
                //If she had selected a mug but isn't holding it:
                if (hasSelectedGlassOfWater.state == true)
                {
                    // If step 2 already reset the selection, hasSelectedGlassOfWater is false, so
                    // the same line is not said a second time here.
                    ResetSelectedGlassWater();
                    //Say something about it
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objKitchenTable.transform, ActorLineID.honeyReactionWater);
                }
            }
            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 4)
        {
            manager.taskManager.TaskComplete(playerProperties.currentActorContent);
        }
    }

    public void ResetSelectedGlassWater()
    {
        // The flag is cleared even without a selected mug. The mug is unlocked for the player
        // before the reference is dropped.
        hasSelectedGlassOfWater.state = false;
        if (selectedGlassWaterObj != null)
        {
            selectedGlassWaterObj.pickUpProperties.pickUpImpossibleForPlayer = false;
            selectedGlassWaterObj = null;
        }
    }

    // Drink glass of water
    public void DoDrinkGlassWater()
    {
        int currentStep = playerProperties.currentActorContent.currentTask.step;

        if (currentStep == 1)
        {
            if (selectedGlassWaterObj == null)
            {
                // The log message names the wife's actor, which tells which actor reached drinking
                // without a selected mug.
                Utilities.LogError("DoDrinkGlassWater(" + manager.actorWife.name + "): Missing currentGlassWater!!");
            }

            //Action - drink the glass of water
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UsePickUpObjectAction, selectedGlassWaterObj.transform);
            playerProperties.currentActorContent.currentTask.step++;
        }
        else if (currentStep == 2)
        {
            manager.taskManager.TaskComplete(playerProperties.currentActorContent);
        }
    }


}
