/*
 * Tracks the wife's dinner items and reaction dialog lines, and runs her idle-moment and
 * busy-object tasks as small step machines. Each Do... handler reads
 * playerProperties.currentActorContent.currentTask.step. A call at step 1 queues actions through
 * ToolsActions.AddAction and increments the step, and a later call at the higher step completes
 * the task or raises a flag. currrentWaitObject and the busy-wait flags are shared between the
 * reaction handlers and ResetBusyTasks, which clears any wait that a newly assigned story would
 * leave behind.
 */
using UnityEngine;
using System.Collections.Generic;
using RenmeVia;

public partial class Story_Wife : MonoBehaviour
{
    /// <summary>
    /// Holds the four dinner objects and four lists of dinner items, plus whether the mood comment
    /// has been made; Reset returns all of it to empty so a new dinner round starts with nothing
    /// carried over.
    /// </summary>
    [System.Serializable]
    public class DinnerManagement
    {
        public Obj_Properties_Class objDinnerGlass;
        public Obj_Properties_Class objDinnerPlate;
        public Obj_Properties_Class objDinnerSpoon;
        public Obj_Properties_Class objDinnerSeat;
        public List<Obj_Properties_Class> dinnerItemsOutOfPlace = new List<Obj_Properties_Class>();
        public List<Obj_Properties_Class> dinnerItemsAlreadySet = new List<Obj_Properties_Class>();
        public List<Obj_Properties_Class> dinnerItemsSetByWife = new List<Obj_Properties_Class>();
        public List<Obj_Properties_Class> currentDinnerItems = new List<Obj_Properties_Class>();
        public bool commentedOnMood;
        /// <summary>
        /// Empties the lists rather than replacing them, so any code holding a reference to a list
        /// sees it cleared.
        /// </summary>
        public void Reset()
        {
            dinnerItemsOutOfPlace.Clear();
            dinnerItemsAlreadySet.Clear();
            dinnerItemsSetByWife.Clear();
            currentDinnerItems.Clear();

            objDinnerGlass = null;
            objDinnerPlate = null;
            objDinnerSpoon = null;
            objDinnerSeat = null;

            commentedOnMood = false; 
        }
    }
    /// <summary>
    /// One instance is kept for the story and reused through Reset rather than rebuilt.
    /// </summary>
    public DinnerManagement dinnerObjectsManagement = new DinnerManagement();

    [System.Serializable]
    public class WifeRandomReactionDialog
    {
        /// <summary>
        /// Name of the dialog these lines belong to, copied from the actorDialog passed to the
        /// constructor.
        /// </summary>
        public string selectedDialogName;
        /// <summary>
        /// 1-based positions among the script's text lines only, not indexes into scriptStepsList.
        /// </summary>
        public List<int> availableLines;
        /// <summary>
        /// Numbers every TextLine step of the dialog's active script in order and skips all other
        /// step types; for steps [TextLine, other, TextLine, TextLine] the result is [1, 2, 3].
        /// </summary>
        public WifeRandomReactionDialog(actorDialog selectedDialog, Manager manager)
        {
            selectedDialogName = selectedDialog.dialogName;
            Script tempScript = ToolsDialog.GetDialogActiveScript(selectedDialog, manager.clonedAllScriptsList);
            // Starting at 1 makes the first text line number 1, and the counter only advances on
            // text lines, so the list is always 1..N with no gaps.
            int tempCounter = 1;

            availableLines = new List<int>();
            foreach (ScriptStep scriptStep in tempScript.scriptStepsList)
            {
                if (scriptStep.stepType == StepType.TextLine)
                {
                    availableLines.Add(tempCounter);
                    tempCounter++;
                }
            }
        }
    }
    /// <summary>
    /// One entry per reaction dialog, each listing the line numbers that dialog offers.
    /// </summary>
    public List<WifeRandomReactionDialog> allAvailableReactionDialogues = new List<WifeRandomReactionDialog>();


    /// <summary>
    /// Step 1 queues six actions in this order: walk to the bathroom door, close it, bolt it,
    /// unlock the bathroom vent with the house keys, pick up the pocket watch, and reopen the door.
    /// The door is shut and bolted before the vent is opened and unbolted only after the watch is
    /// taken.
    /// </summary>
    public void DoIdleMoments_GrabWatch()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            // Step 1
            case 1:
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.doorBathroom.doorProperties.triggerEntry);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Close, manager.apartmentManager.doorBathroom.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Close, manager.apartmentManager.doorBathroom.doorProperties.doorLockObject.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UnlockContainerAction, manager.apartmentManager.objVent_Bathroom.transform, manager.apartmentManager.objHouseKeysSarah.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, manager.apartmentManager.objPocketWatch.transform);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorBathroom.transform);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            // Step 2
            case 2:
                // Step 2 only raises the prepare-to-leave flag and does not complete the task or
                // move the step, so every later call at step 2 sets the same flag again.
                manager.storyPlayer.idleMoment_PrepareToLeaveHouse.state = true;
                break;
        }
    }

    /// <summary>
    /// Step 1 plays the end sting and queues the exit reaction toward the front door; step 2
    /// completes the task.
    /// </summary>
    public void DoIdleMoments_LeaveHouse()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            // Step 1
            case 1:
                manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Wife_IdleMoment_End);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.apartmentManager.doorFront.transform, PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Wife);
                playerProperties.currentActorContent.currentTask.step++;
                break;
            // Step 2
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }


    /// <summary>
    /// Handles step 1 only and moves to step 2, so any later call does nothing in this method.
    /// </summary>
    public void DoIdleMomentsEnd()
    {
        // First Action
        if (playerProperties.currentActorContent.currentTask.step == 1)
        {
            // The bathroom door is opened only when the current hotspot is in the bathroom, before
            // she turns to look at the player.
            if (playerProperties.currentHotspot.location == Manager.currentLocation.Bathroom)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, manager.apartmentManager.doorBathroom.transform);
            }
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtTargetInteraction, manager.actorPlayer);
            playerProperties.currentActorContent.currentTask.step++;
        }
    }


    /// <summary>
    /// Step 1 picks one of two reactions from currrentWaitObject, and step 2 completes the task.
    /// When the player is the object, is asleep and time runs at the default scale, she waits 2
    /// seconds and then says a line chosen by currentTask.total. For example, total 2 gives
    /// reactBusyObject02, while total 5 gives a 2-second and then a 3-second wait with no line.
    /// </summary>
    public void DoReactToBusyObject()
    {
        switch (playerProperties.currentActorContent.currentTask.step)
        {
            // Step 1
            case 1:
                // Set before any action is queued, so an interruption of the wait-for-object story
                // does not bring it back.
                WaitForObjectStory.doesNotResumeIfInterrupted = true;

                if (currrentWaitObject == manager.actorPlayer && manager.storyPlayer.isSleeping.state && manager.worldInteractions.timeScaleCurrent == manager.worldInteractions.timeScaleDefault)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 2f);
                    if (playerProperties.currentActorContent.currentTask.total == 1)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBusyObject01);
                    }
                    else if (playerProperties.currentActorContent.currentTask.total == 2)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBusyObject02);
                    }
                    else if (playerProperties.currentActorContent.currentTask.total == 3)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer, ActorLineID.reactBusyObject03);
                    }
                    else
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 3f);
                    }
                }
                else if (currrentWaitObject.tag == "Object")
                {
                    Obj_Properties_Class tempObjectClass = currrentWaitObject.GetComponent<Obj_Properties_Class>();
                    actorDialog tempDialog = manager.dialogManager.reactToBusyObjectSequence;

                    // Containers, static objects and drop surfaces use the static-object dialog;
                    // every other object class keeps the default busy-object dialog.
                    if (tempObjectClass.objectClass == Obj_Properties_Class.objectClassList.Container || tempObjectClass.objectClass == Obj_Properties_Class.objectClassList.Static || tempObjectClass.objectClass == Obj_Properties_Class.objectClassList.DropSurface)
                    {
                        tempDialog = manager.dialogManager.reactToBusyStaticObjectSequence;
                    }

                    // Only the first script name of the dialog's default group is used.
                    Script tempScript = ToolsDialog.GetScriptFromTitle(tempDialog.defaultScriptGroup.scriptNamesList[0], manager.clonedAllSequencesScriptList);

                    Transform tempBlockingMe = null;
                    // Checks each static pivot in list order and stops at the first one where an
                    // actor other than the wife stands; if none is found, tempBlockingMe stays
                    // null and is passed on as null.
                    foreach (Transform tempPivot in tempObjectClass.basicProperties.staticPivotList)
                    {
                        tempBlockingMe = ToolsActors.FindActorsAtSelectedPos(manager.actorWife, manager.allActiveSceneActors, tempPivot.position);
                        if (tempBlockingMe != null)
                        {
                            break;
                        }
                    }

                    playerInteractions.GenerateActionSequenceFromScript(tempDialog, tempScript, tempBlockingMe);
                }

                // Advances on every path through step 1, including when nothing was queued.
                playerProperties.currentActorContent.currentTask.step++;
                break;

            // Step 2
            case 2:
                manager.taskManager.TaskComplete(playerProperties.currentActorContent);
                break;
        }
    }

    /// <summary>
    /// Turns on the living-room switch first unless that switch is itself the object she is waiting
    /// for, then sits on the couch; only step 1 is handled.
    /// </summary>
    public void DoWaitForObject()
    {
        // Action 1 : Sit on couch wait for object
        if (playerProperties.currentActorContent.currentTask.step == 1)
        {
            if (currrentWaitObject != manager.apartmentManager.switchLivingRoom.transform)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, PlayerActionParameter.On, manager.apartmentManager.switchLivingRoom.transform);
            }
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SitDownAction, manager.apartmentManager.objCouch.transform);
            playerProperties.currentActorContent.currentTask.step++;
        }
    }

    /// <summary>
    /// Three independent checks run, one for each wait. Each one cancels its wait only when that
    /// wait is active and the new story is not the story that handles it, so reassigning the same
    /// story keeps its state. The busy-object wait is cleared inline here, and the other two are
    /// cleared through their reset methods.
    /// </summary>
    public void ResetBusyTasks(Story newAssignedStory)
    {
        if (waitingForBusyDoor.state)
        {
            if (newAssignedStory != ReactToBusyDoorStory)
            {
                ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "ResetBusyTasks() Cancelling ReactToBusyDoorStory() 'waitingForBusyDoor' since a new Story has been started!");
                ResetReactToBusyDoorTask();
            }
        }

        if (objectIsBusy.state)
        {
            if (newAssignedStory != WaitForObjectStory)
            {
                ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "ResetBusyTasks() Cancelling WaitForObjectStory() 'objectIsBusy' since a new Story has been started!");
                currrentWaitObject = null;
                objectIsBusy.state = false;
            }
        }

        if (waitingForActorInPath.state)
        {
            if (newAssignedStory != ReactToActorInPathStory)
            {
                ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "ResetBusyTasks() Cancelling ReactToActorInPathStory() 'waitingForActorInPath' since a new Story has been started!");

                ResetWaitForActorInPath();                
            }
        }
    }

    /// <summary>
    /// Clears the blocking actor and its position and marks the actor-in-path story as not started
    /// together with its flag, so that story's started state is cleared along with the wait.
    /// </summary>
    public void ResetWaitForActorInPath()
    {
        playerProperties.actorBlockingPath = null;
        playerProperties.actorBlockingPathPosition = Vector3.zero;
        ReactToActorInPathStory.isStarted = false;
        waitingForActorInPath.state = false;
    }

}
