/*
 * Drives the wife's scripted behaviour as a set of step-driven routines. Each routine reads and
 * advances currentTask.step on the actor content held in playerProperties. A routine usually
 * ignores step 0, queues actions, dialog sequences or knowledge at step 1 and later steps through
 * ToolsActions.AddAction and playerInteractions.GenerateActionSequenceFromDialog, then bumps the
 * step so the same batch is not queued twice. At its last step it either calls
 * manager.taskManager.TaskComplete or simply holds. Choices come from story flags on this class,
 * manager.storyPlayer and manager.storyCop, and several routines set flags that others read; a few
 * keep or reset their step, so each call repeats their work.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Story_Wife : MonoBehaviour
{
    #region sequences
    /// <summary>
    ///  <para>Wife reacts to Aaron proving she is innocent.</para>
    /// </summary>
    public void DoKnowsSheIsInnocent()
    {
        // Step 0 leaves the wife idle, step 1 queues the optional confession talk and the music
        // sting, and step 2 queues the whole reaction. Step 3 holds with nothing to do, so this
        // routine never completes the task itself and relies on other code to end it.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:

                break;

            // The follow-up talk about Sarah's confession is queued when at least one of the two
            // explained flags on the player story is set; either flag alone is enough, and with
            // neither the step still advances.
            case 1: // (Find if player has heard about Wife Backstory)
                if (manager.storyPlayer.explainedCopMotivationsOnce.state || manager.storyPlayer.explainedAboutCopAndSarahFatherOnce.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.sarahConfessionAfter);
                }
                // heardConfession.total must equal exactly 1, so the sting plays for the first
                // counted confession and is skipped when the count is 0, 2 or higher.
                if (manager.storyPlayer.heardConfession.total == 1)
                {
                    // Check we have not previously heard the Swell music sting in this restart
                    manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_Confession_AaronProvesInnocence);
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2: // Wife reaction
                // The seating logic has three outcomes. Not sitting gives the need-to-sit line
                // plus a sit-down on the couch. Sitting somewhere other than the couch gives only
                // the sit-down on the couch. Sitting on the couch gives the stressed reaction
                // instead of any sit-down.
                if (playerProperties.currentPlayerState != Player_Properties.PlayerStates.SittingDown)
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.needToSitDownRestart);

                if (playerProperties.currentPlayerState != Player_Properties.PlayerStates.SittingDown ||
                   (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && playerInteractions.currentSitObject != manager.apartmentManager.objCouch.transform))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);
                }
                else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_GetStressedSet);
                }
                // Everything after the seating is queued in a fixed order: a 5 second wait, the
                // first innocence line, the optional cop part, then the general and end sequences.
                // The cop-specific lines therefore always play before the shared sequences.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 5f, manager.actorPlayer);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.knowSheIsInnocent01);
                // With heardAboutCop set, a 4 second wait, the second innocence line and the
                // cop-specific dialog sequence are inserted. Without it the routine goes straight
                // from the first line to the general and end sequences.
                if (heardAboutCop.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 4f, manager.actorPlayer);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.knowSheIsInnocent02);
                    playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.knowsSheIsInnocentSequence_knowsAboutCop, manager.actorPlayer);
                }
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.knowsSheIsInnocentSequence, manager.actorPlayer);
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.knowsSheIsInnocentEndSequence, manager.actorPlayer);
                // Moving to step 3 stops the large batch above from being queued again on the next
                // call.
                playerProperties.currentActorContent.currentTask.step++;

                break;

            case 3: // Wait for Wife task to finish
                break;
        }
    }
    /// <summary>
    /// Has the wife tell the cop she is innocent and records that claim on the cop's story. She
    /// then either leaves the couch for the outside-reaction waypoint or turns to face the cop.
    /// There is no step 0 case, so any step other than 1 or 2 does nothing, and step 3 is left in
    /// place without completing the task.
    /// </summary>
    public void DoReasonWithCop()
    {
        int step = playerProperties.currentActorContent.currentTask.step;
        switch (step)
        {
            case 1: // Ask cop politley to stop
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.wifeIsInnocent);
                // The knowledge goes to the cop's story at once, even though the spoken line is
                // only queued. Code reading manager.storyCop sees the claim from this step on.
                manager.knowledgeInteractions.GetKnowledge(manager.storyCop.wifeSaysSheIsInnocent);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2: // if wife is on the couch, go to the waypoint, otherwise look at the cop
                {
                    // determine the closest point
                    List<Transform> objTransWaypoints = new List<Transform>();
                    // Only pivot entries 0 and 1 are read, so the couch's sitProperties list must
                    // hold at least two pivots.
                    objTransWaypoints.Add(manager.apartmentManager.objCouch.sitProperties.sitPivotList[0].objPivot); // cushion left
                    objTransWaypoints.Add(manager.apartmentManager.objCouch.sitProperties.sitPivotList[1].objPivot); // cushion right

                    Vector3 wifePosition = manager.actorWifeProperties.actorNavMeshPivotPosRef.position;
                    Transform closestCouchPoint = ToolsObject.GetClosestTransform(wifePosition, objTransWaypoints);

                    // The 0.1 tolerance decides whether she counts as seated. With her navmesh
                    // pivot 0.05 from the nearer cushion pivot she walks to
                    // waypointReactCopOutside. At 0.3 away she stays where she is and only looks
                    // at the cop.
                    if (Vector3.Distance(wifePosition, closestCouchPoint.position) <= 0.1f)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointReactCopOutside);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.actorCop);
                    }

                    playerProperties.currentActorContent.currentTask.step += 1;
                }
                break;
        }
    }
    /// <summary>
    /// Queues, in one batch at step 1, a 3 second wait, the panic line aimed at the cop, a 5 second
    /// wait and the watch-reaction dialog sequence. It then moves to step 2, which no case handles,
    /// so the task is not completed here.
    /// </summary>
    public void DoReactToAaronGivingCopTheWatch()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 3f, manager.actorPlayer);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.panicAtAaronHandcuffed02);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 5f, manager.actorPlayer);
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.reactToAaronGivingWatchSequence, manager.actorPlayer);

                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }
    /// <summary>
    /// Wife listens to Aaron confess about his past.
    /// </summary>
    public void DoWatchAaronConfess()
    {
        // At the end of case 2 the step is set back to 2. Once standing has begun, every later
        // call queues another round of approach, waiting line and 5 second wait, and the loop ends
        // only when the step is changed elsewhere.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0: // not yet started
                break;

            case 1: // just started, stand up
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2: // continue standing up, move closer to Aaron if not close enough
                // She only walks when she is more than 1 unit from Aaron; at 1 unit or closer,
                // just the line and the wait are queued.
                if (Vector3.Distance(manager.actorWife.position, manager.actorPlayer.position) > 1f)
                {
                    // stop one unit away from Aaron, on a valid floor position
                    Vector3 dirToWife = manager.actorWife.position - manager.actorPlayer.position;
                    Vector3 stopPoint = manager.actorPlayer.position + (dirToWife.normalized * 1f);
                    Vector3 floorPoint = ToolsActors.GetValidFloorPosFromPoint(manager, manager.actorWifeProperties, stopPoint);
                    // The reused actorFloorWaypoint transform is moved to the snapped point and
                    // handed to the go-to action; DoKnifeAttacked repositions this same transform.
                    playerProperties.actorFloorWaypoint.position = floorPoint;
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, playerProperties.actorFloorWaypoint);
                }
                // say a waiting line unless already in dialog, then wait
                if (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.InDialog)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.waitConfession_Random));
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 5f, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step = 2;
                break;
        }
    }
    /// <summary>
    /// Force Aaron out of the apartment.
    /// </summary>
    public void DoForceAaronOut()
    {
        // Step 1 generates the force-out dialog sequence and step 2 completes the task, so
        // completion comes on the call after the sequence is queued.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.forceAaronOutOfApartmentSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// Ask aaron for watch
    /// </summary>
    public void DoAskAaronForWatch()
    {
        // Step 1 grants the ask-for-watch knowledge and queues the line. Step 2 generates the ask
        // sequence and sets the step back to 2, so the sequence is generated again on each call
        // until the step is changed elsewhere.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                manager.knowledgeInteractions.GetKnowledge(wifeAskAaronForWatch);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.askAaronForWatch);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.askAaronForWatchSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step = 2;
                break;
        }
    }
    /// <summary>
    /// Wife asks cop to wait or that Aaron should give it to him.
    /// </summary>
    public void DoAskCopToWait()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, ActorLineID.askCopWait);
                // The cop's leave-house flag takes effect immediately for other story code, while
                // the line to the cop is only queued. Step 2 then completes the task.
                manager.storyCop.copDecidesToLeaveHouse.state = true;
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// Get pocket watch from vent in bathroom
    /// </summary>
    public void DoGrabWatchFromWorld()
    {
        // Each of steps 1 to 3 queues at most one action and always advances, so the routine
        // completes on its fourth call after start. Where the watch sits and whether it is visible
        // are checked again at each step rather than remembered.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1: // move to object
                // The watch counts as reachable when its parent container is still the bathroom
                // vent or the wife has line of sight to it. Otherwise she walks to the vent
                // itself.
                if (manager.apartmentManager.objPocketWatch.pickUpProperties.objParentContainer == manager.apartmentManager.objVent_Bathroom.transform || playerProperties.LineOfSight(manager.apartmentManager.objPocketWatch.transform))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.objPocketWatch.transform);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.objVent_Bathroom.transform);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2: // unlock container
                // Unlocking is queued only while the vent is the watch's parent container, passing
                // Sarah's house keys object as the second argument. A watch already out of the
                // vent skips this step.
                if (manager.apartmentManager.objPocketWatch.pickUpProperties.objParentContainer == manager.apartmentManager.objVent_Bathroom.transform)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UnlockContainerAction, manager.apartmentManager.objVent_Bathroom.transform, manager.apartmentManager.objHouseKeysSarah.transform);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3: // pickup from vent
                // If the watch has left the vent and is out of sight, no pickup is queued. The
                // step still advances and step 4 completes the task without the watch.
                if (manager.apartmentManager.objPocketWatch.pickUpProperties.objParentContainer == manager.apartmentManager.objVent_Bathroom.transform || playerProperties.LineOfSight(manager.apartmentManager.objPocketWatch.transform))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPocketWatch.transform);
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 4: // finished
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// Give up on trying to give Cop Watch.
    /// </summary>
    public void DoGiveUpGiveWatch()
    {
        // Step 1 queues the ask sequence, a 6 second wait and the give-up sequence in that order.
        // Step 2 marks the cop as tired of waiting and moves to step 3, which is not handled, so
        // the task stays open here.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;
                
            case 1: // Bring up asking for the watch dialogue
                // The asked flag is set before any of the queued dialog has run.
                askedAaronToGiveWatchToCop.state = true;
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.askAaronForWatchSequence, manager.actorPlayer);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 6f, manager.actorPlayer);
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.giveUpGiveWatchSequence, manager.actorPlayer);

                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2: // Cop is tired of waiting for the watch
                manager.storyCop.tiredOfWaitingForWatch.state = true;
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }
    /// <summary>
    /// Wife gives the watch to the cop.
    /// </summary>
    public void DoGiveWatchToCop()
    {
        // Step 1 starts the talk with the cop and step 2 completes the task on the following call.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1: // Talk to the cop
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.sarahRedeemsHarris);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// Wife speak with cop
    /// </summary>
    public void DoWifeFinalDialogWithCop()
    {
        // Step 1 starts the final talk with the cop and step 2 queues the impressed line after it.
        // Step 3 has no case, so completion is left to other code.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1: // Start interacting with Cop
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.finalDialogWithCop);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2: // Wife reaction
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.wifeImpressed);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }
    /// <summary>
    /// Wife speak with Aaron
    /// </summary>
    public void DoConclusionWithAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1: // Wife reaction
                // The stand-up is added to manager.actorPlayerProperties' content with
                // CancelCurrentActive, replacing whatever is active there. The spoken line goes to
                // playerProperties' content as usual.
                ToolsActions.AddAction(manager.actorPlayerProperties.currentActorContent, ActionID.StandUpInteraction, ActionAddType.CancelCurrentActive);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.wifeImpressed);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.whatDoWeDoNow);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3: // End the day with the restart redeemed result
                // The day ends with restartRedeemedAll straight from this step, one call after the
                // whatDoWeDoNow talk was queued. Step 4 has no case.
                manager.storyPlayer.EndDayResult(manager.storyPlayer.restartRedeemedAll);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;
        }
    }
    /// <summary>
    /// React to finding Aaron in the closet
    /// </summary>
    public void DoReactToAaronInCloset()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0: // not yet started
                break;

            case 1:
                if (playerProperties.currentActorContent.currentTask.total > 1)
                {
                    playerProperties.PlayActorEmotionLine(manager.GetActorSingleLineFromSet(ActorLineID.WifeReact_Laughing_Set));
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactAaronCloset01);
                }
                else if (isScaredAboutPast.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactAaronCloset02);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactAaronCloset03);
                }
                else if (believesInRestart.state)
                {
                    if (knowsSheIsInnocent.state)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactAaronCloset04); // wife proud of aaron
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactAaronCloset05);
                    }
                }
                else
                {
                    playerProperties.PlayActorEmotionLine(manager.GetActorSingleLineFromSet(ActorLineID.WifeReact_Laughing_Set));
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactAaronCloset06);
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2: // Wait for Player to finish reacting in the closet
                // The closet flag is set on the call after the lines were queued, just before the
                // task completes.
                seeAaronHideAndStayInClosetCoolDown.state = true;
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// React to player breaking the flower vase in the kitchen.
    /// </summary>
    public void DoReactToBrokenFlower()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // Both branches speak toward the vase's transform; only the non-believing branch
                // adds the askAboutVase talk with Aaron.
                if (believesInRestart.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objFlowerVase.transform, ActorLineID.reactToBrokenVase_believesRestart);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objFlowerVase.transform, ActorLineID.reactToBrokenVase);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.askAboutVase);
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// React to Aaron using his phone
    /// </summary>
    public void DoReactToAaronUsingPhone()
    {
        int step = playerProperties.currentActorContent.currentTask.step;

        switch (step)
        {
            case 0:
                break;

            case 1: // wait
                // Each phone use is counted in total while state is cleared. The flag can then be
                // raised again for the next use, and total keeps the running count.
                hearAaronUsingPhone.total += 1;
                hearAaronUsingPhone.state = false; // turn off flag
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2: // react
                // This test and the one in step 3 are exact opposites, so each run gets either a
                // random reaction line here or the trust line in step 3, never both. On the third
                // use total is 3, so the random line plays here even if she trusts Aaron.
                if ((hearAaronUsingPhone.total > 2) || !(knowsSheIsInnocent.state || believesInRestart.state))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.reactToAaronUsingPhone_Random));
                }
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3: // talk to aaron about what was said on the phone
                actorDialog reactAaronWithCop = null; // can use a little cop reaction depending on what's said with aaron's phone

                // The dialog-to-reaction mapping below is reached only when the trust line was not
                // chosen. A phone dialog matching none of the listed ones leaves reactAaronWithCop
                // null, and nothing is queued.
                if (hearAaronUsingPhone.total <= 2 && (knowsSheIsInnocent.state || believesInRestart.state))
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.ReactToAaronUsingPhone_TrustAaron);
                }
                // Set up reaction if any known dialog is reacted to
                else if (reactToAaronUsingPhoneDialog == manager.dialogManager.call911_SarahIsKiller)
                {
                    reactAaronWithCop = manager.dialogManager.wifeReactPhone_SarahIsKiller;
                }
                else if (reactToAaronUsingPhoneDialog == manager.dialogManager.startDialogCopWife ||
                         reactToAaronUsingPhoneDialog == manager.dialogManager.explainSituation_Arrest ||
                         reactToAaronUsingPhoneDialog == manager.dialogManager.askIfSheCanHelp || 
                         reactToAaronUsingPhoneDialog == manager.dialogManager.explainAaronIsKiller || 
                         reactToAaronUsingPhoneDialog == manager.dialogManager.explainCopMotivations)
                {
                    reactAaronWithCop = manager.dialogManager.wifeReactPhone_DialogCopWife;
                }
                else if (reactToAaronUsingPhoneDialog == manager.dialogManager.call911_AskForHelp)
                {
                    reactAaronWithCop = manager.dialogManager.wifeReactPhone_askForHelp;
                }
                else if (reactToAaronUsingPhoneDialog == manager.dialogManager.call911_ExplainAboutDayRestart)
                {
                    reactAaronWithCop = manager.dialogManager.wifeReactPhone_ExplainAboutDayRestart;
                }

                // Add reaction
                if (reactAaronWithCop != null)
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, reactAaronWithCop);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 4: // wait for player to finish reacting
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    #region Dancing
    /// <summary>
    /// Aaron and Sarah react hearing music for the first time.
    /// </summary>
    public void DoReactToMusic()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.apartmentManager.objRadio.transform, PlayerActionAnims.Reaction_WifeSurprisedSet);

                // The surprised reaction toward the radio is always queued. The walk and the
                // spoken lines follow only when isScaredAboutPast is false.
                if (!isScaredAboutPast.state)
                {
                    // She walks to the radio only when her current hotspot is not the kitchen;
                    // from the kitchen she speaks where she stands.
                    if (playerProperties.currentHotspot.location != Manager.currentLocation.Kitchen)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.objRadio.transform);
                    }
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objRadio.transform, ActorLineID.reactToMusic01);
                    if (believesInRestart.state)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objRadio.transform, ActorLineID.reactToMusic02);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.apartmentManager.objRadio.transform, ActorLineID.reactToMusic03);
                    }
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                // The player gains knowsSarahWantToDance at completion even when the scared branch
                // skipped every spoken line.
                manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.knowsSarahWantToDance);
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Prepare to dance with Aaron: play the radio and ask him to dance.
    /// </summary>
    public void DoPrepareToDanceWithAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1:
                // This runs before the radio check, so any pending wish for water is cancelled
                // whenever dance preparation starts.
                if (wantsToGetWater.state)
                {
                    wantsToGetWater.state = false; // Turn this off so it is not used later
                    wantsToGetWater.total = 20;    // Do not allow ever again
                }
                // The radio is started only if it is not already playing, and the dance request
                // only if wantsToDanceWithAaron is still false. A run where both already hold
                // queues nothing and just advances.
                if (!manager.apartmentManager.objRadio.audioProperties.isPlaying)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseRadioAction, PlayerActionParameter.Play, manager.apartmentManager.objRadio.transform);
                }

                if (!wantsToDanceWithAaron.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.askAaronToDance);
                }
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// Wait for Aaron to catch up to the living room.
    /// </summary>
    public void DoWaitingToDanceWithAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1:
                // She first walks to the dance start waypoint; the waiting dialog is generated on
                // the next call, then the task completes on the call after that.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointWifeDanceStart);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                playerInteractions.GenerateActionSequenceFromDialog(manager.dialogManager.waitingToDanceSequence, manager.actorPlayer);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// Dance with Aaron.
    /// </summary>
    public void DoDanceWithAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1:
                // The dance-start knowledge is granted at once, before the join-to-dance talk has
                // played.
                manager.knowledgeInteractions.GetKnowledge(startDanceWithAaron);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.startDialogWife_joinSarahToDance);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                // The dance action is queued onto manager.actorPlayerProperties' content with the
                // wife as its target. Step 3 then holds without completing the task.
                ToolsActions.AddAction(manager.actorPlayerProperties.currentActorContent, ActionID.DanceAction, manager.actorWife);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 3:
                break;
        }
    }
    /// <summary>
    /// Give up on trying to dance with Aaron
    /// </summary>
    public void DoGiveUpDancing()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // The refusal knowledge is granted when the talk is queued, and step 2 completes
                // the task on the next call.
                manager.knowledgeInteractions.GetKnowledge(aaronRefusedDancing);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.aaronDoesNotDance);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// Gave up on unsuccessful dancing with wife.
    /// </summary>
    public void DoEndDancing()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // Step 1 queues the missed-dancing talk and step 2 completes the task.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.sarahMissedDancing);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    #endregion Dancing

    #region Love
    /// <summary>
    /// Wait for Aaron to get in bed to make love with Wife.
    /// </summary>
    public void DoWaitingToMakeLove()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1: // Talk to Aaron, then go to the bed
                // The talk is queued before the walk, so she speaks to Aaron first and then heads
                // to the bed waypoint.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.youHaveChanged);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointMakeLoveWife);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 2:
                // The waiting sit-down at the bed is queued one call after the walk.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownMakeLoveWaitAction, manager.apartmentManager.waypointMakeLoveWife);
                playerProperties.currentActorContent.currentTask.step += 1;
                break;

            case 3: // Remind player that wants to make love, if too many times let task complete
                // Step 3 re-grants the love-start knowledge and re-sets waitingForAaronInBed on
                // every pass, because the step is not advanced until the reminder limit is passed.
                manager.knowledgeInteractions.GetKnowledge(startLoveWithAaron);
                waitingForAaronInBed.state = true;
                // Reminders repeat until the count exceeds 3. Starting from a total of 0, passes
                // at 0, 1, 2 and 3 each queue a reminder, and the pass at 4 moves to step 4. The
                // total is not reset here, so a later run starting above 3 skips reminders
                // entirely.
                if (waitingToMakeLove.total > 3)
                {
                    playerProperties.currentActorContent.currentTask.step += 1;
                    break;
                }
                // Each reminder round queues a 5 second wait, a random love line and a 3 second
                // wait before the count is raised.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 5.0f, manager.actorPlayer);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.letsMakeLove_Random));
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 3.0f, manager.actorPlayer);
                waitingToMakeLove.total += 1; // increase count
                break;

            case 4: // Aaron refused, task finished
                // Step 4 records the refusal and completes the task.
                manager.knowledgeInteractions.GetKnowledge(aaronRefusedLove);
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    /// <summary>
    /// Make love with Aaron.
    /// </summary>
    public void DoMakeLoveWithAaron()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1:
                // Step 1 only advances to 2, which has no case, so this routine queues no actions.
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }
    #endregion Love
    #endregion
    #region Misc
    /// <summary>
    /// Long sequence for intro of bedroom event.
    /// </summary>
    public void DoLongSequence()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1:
                // The reaction is queued on manager.actorWifeProperties' content at
                // waypointWifeStart, while the step read and advanced is the one on
                // playerProperties.
                ToolsActions.AddAction(manager.actorWifeProperties.currentActorContent, ActionID.ReactionAction, manager.apartmentManager.waypointWifeStart, PlayerActionAnims.Restart_ExitOfficeDream_Wife);
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }
    #endregion Misc

    #region Knife Attack
    /// <summary>
    /// React to player being knife attacked.
    /// </summary>
    public void DoKnifeAttacked()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 0:
                break;

            case 1:
                // The attacked flag is cleared as soon as the reaction starts, whether or not a
                // waypoint is available.
                isKnifeAttacked.state = false;

                // If target waypoint is missing, skip this
                if (manager.storyPlayer.targetKnifeAttackWaypoint == null)
                {
                    // A missing waypoint only logs an error. The step below still advances, so the
                    // routine moves on with nothing queued.
                    Utilities.LogError("Story Wife - DoKnifeAttacked() is MISSING player's targetKnifeAttackWaypoint (set to null!). Skipping task");
                }
                else // Walk to wypoint to be attacked
                {
                    // Calculate desired waypoint
                    Vector3 goToWaypoint = manager.storyPlayer.targetKnifeAttackWaypoint.transform.position + manager.storyPlayer.targetKnifeAttackWaypoint.transform.forward * 0.5f;
                    // The target is half a unit in front of the attack waypoint. With the waypoint
                    // at (2,0,0) facing (0,0,1) she goes to (2,0,0.5). LookAt turns the floor
                    // waypoint back toward (2,0,0), so AlignToWaypoint leaves her facing it.
                    playerProperties.actorFloorWaypoint.position = goToWaypoint;
                    playerProperties.actorFloorWaypoint.LookAt(manager.storyPlayer.targetKnifeAttackWaypoint.transform);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, PlayerActionParameter.AlignToWaypoint, playerProperties.actorFloorWaypoint);
                }
                // No case handles step 2, so completion is left to other code.
                playerProperties.currentActorContent.currentTask.step++;
                break;
        }
    }
    /// <summary>
    /// Player cancels walking into bathroom while being attacked.
    /// </summary>
    public void DoKnifeAttackedCancel()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                // The cancel flag is cleared at step 1 and the task completes at step 2.
                isKnifeAttackedCancelled.state = false;
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }
    #endregion Knife Attack

    /// <summary>
    /// Wife is idling in living room, have restart Idle moment.
    /// </summary>
    public void DoIdleMomentsIntro()
    {
        // readWaitingTotal is shared with DoIdleMomentsCouchIntro and is reset only when one of
        // the two routines completes.
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1: // Start reading a book
                if (playerInteractions.currentPlayerIdle != PlayerActionIdles.Reading)
                {
                    // The sit and read actions are queued again on every pass through step 1 until
                    // the current idle becomes Reading.
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReadBookAction, manager.apartmentManager.objBookWife.transform);
                }
                // Only step 1 adds Time.deltaTime. Step 2 adds nothing and sends the step back to
                // 1, so time is counted on alternate calls. With a steady deltaTime of 0.02,
                // reaching 6 takes 300 passes through step 1, 600 calls in all.
                readWaitingTotal += Time.deltaTime;
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2: // Wait until enough reading time has elapsed
                if (readWaitingTotal >= 6f) // allow 6 seconds of reading
                {
                    readWaitingTotal = 0f;
                    manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                }
                else
                {
                    playerProperties.currentActorContent.currentTask.step = 1;
                }
                break;
        }
    }

    /// <summary>
    /// Completes the task when endIdleMoment is set. Otherwise it stops any reading, starts the
    /// keys talk and moves to step 2, which no case handles, so the task then waits for other code.
    /// </summary>
    public void DoIdleMomentsStart()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (endIdleMoment.state) // if end of living room idle flag has triggered, complete task
                {
                    manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                }
                else
                {
                    if (playerInteractions.currentPlayerIdle == PlayerActionIdles.Reading)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopReadingAction, playerInteractions.currentPlayerIdleObject);
                    }
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.idleMoment_Keys);
                    playerProperties.currentActorContent.currentTask.step++;
                }
                break;
        }
    }
    /// <summary>
    /// Runs the same read-and-count loop as DoIdleMomentsIntro on the same readWaitingTotal. Time
    /// counted in one routine carries into the other if neither completed.
    /// </summary>
    public void DoIdleMomentsCouchIntro()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1: // Start reading a book
                if (playerInteractions.currentPlayerIdle != PlayerActionIdles.Reading)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReadBookAction, manager.apartmentManager.objBookWife.transform);
                }
                readWaitingTotal += Time.deltaTime;
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2: // Wait until enough reading time has elapsed
                if (readWaitingTotal >= 6f) // allow 6 seconds of reading
                {
                    readWaitingTotal = 0f;
                    manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                }
                else
                {
                    playerProperties.currentActorContent.currentTask.step = 1;
                }
                break;
        }
    }
    /// <summary>
    /// Stops any reading and starts the secrets talk at step 1; step 2 completes the task on the
    /// following call.
    /// </summary>
    public void DoIdleMomentsCouch()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            case 1:
                if (playerInteractions.currentPlayerIdle == PlayerActionIdles.Reading)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopReadingAction, playerInteractions.currentPlayerIdleObject);
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorPlayer, manager.dialogManager.idleMoment_Secrets);
                playerProperties.currentActorContent.currentTask.step++;
                break;

            case 2: // Task can complete
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

}
