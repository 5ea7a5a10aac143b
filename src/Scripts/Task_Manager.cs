using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Drives each actor's stories and tasks: picks a trigger, switches story or step, starts tasks,
/// and keeps interrupted tasks in interruptedTasksList so they can be resumed last-in, first-out.
/// </summary>
public class Task_Manager : MonoBehaviour
{
    /// <summary>
    /// Counts down each property's timer by the world delta time. When a timer reaches zero or
    /// below, the property's state flips, it is marked expired and it leaves the list. An empty
    /// list does nothing.
    /// </summary>
    public void ManageExpireActorPropertyList(List<ActorProperty> expireActorPropertyList)
    {
        if (expireActorPropertyList.Count > 0)
        {
            // Walks backwards so that RemoveAt(i) only shifts entries that have already been
            // visited.
            for (int i = expireActorPropertyList.Count - 1; i >= 0; i--)
            {
                ActorProperty expiredActorProperty = expireActorPropertyList[i];
                expiredActorProperty.total -= World_Interactions.worldDeltaTime;

                if (expiredActorProperty.total <= 0)
                {
                    expiredActorProperty.state = !expiredActorProperty.state;
                    // Clamps an overshoot to zero. For example, 0.05 left with a delta of 0.1
                    // would give -0.05, which is stored as 0.
                    expiredActorProperty.total = 0;
                    expiredActorProperty.isExpired = true;
                    expireActorPropertyList.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// World always evaluates triggers. Other actors need no action blocker, an interruptible
    /// action, and a current story that is not End. The Wife also needs to be out of dialog, unless
    /// the cop is inside the apartment or the cop's exit-elevator story has started.
    /// </summary>
    public void ManageActorTriggerList(ActorContent actorContent, Manager manager)
    {
        if (actorContent.actor == Manager.Actors.World || (actorContent.playerInteractions.currentBlockActionsBlocker == null &&
                                     (actorContent.actor != Manager.Actors.Wife || actorContent.playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.InDialog ||
                                      (manager.storyCop.copInsideApartment.state || manager.storyCop.ExitElevatorStory.isStarted)) &&
                                     ToolsActors.CanActionBeInterrupted(actorContent.playerProperties,actorContent.playerInteractions) && actorContent.currentStory.parentState != StoryState.End))
        {
            List<StoryTrigger> validTriggers = new List<StoryTrigger>();

            // The order is global, then story, then task. validTriggers[0] is the fallback, so a
            // global trigger wins any tie that no rule below settles.
            validTriggers.AddRange(GetValidStoryTrigger(actorContent, actorContent.globalTriggerList));
            validTriggers.AddRange(GetValidStoryTrigger(actorContent, actorContent.currentStory.monitorTriggerList));
            validTriggers.AddRange(GetValidStoryTrigger(actorContent, actorContent.currentTask.monitorTriggerList));

            //Only update the story if we identified a valid trigger
            if (validTriggers.Count > 0)
            {
                StoryTrigger validStoryTrigger = validTriggers[0];

                if (validTriggers.Count != 1)
                {
                    string triggerNames = "";
                    for (int i = 0; i < validTriggers.Count; i++)
                    {
                        triggerNames += validTriggers[i].name;
                        if (i < validTriggers.Count - 1) { triggerNames += ", "; }
                    }
                    string logLine = "WARNING: There are " + validTriggers.Count + " valid Triggers! (" + triggerNames + ").";

                    string triggerExceptionLogLine = "";
                    // The loop stops at the first trigger, in list order, that fits any case
                    // below. List position therefore decides between triggers, and the case order
                    // only ranks the cases within one trigger.
                    foreach (StoryTrigger trigger in validTriggers)
                    {
                        //check for control stories first
                        if (trigger.entryType == StoryTriggerType.Global && trigger.entryName == StoryState.End.ToString())
                        {
                            triggerExceptionLogLine = "Using " + trigger.name + " since its a END Story.";
                            validStoryTrigger = trigger;
                            break;
                        }

                        if (trigger.entryType == StoryTriggerType.Global && trigger.entryName == StoryState.Panic.ToString())
                        {
                            triggerExceptionLogLine = "Using " + trigger.name + " since its a PANIC Story.";
                            validStoryTrigger = trigger;
                            break;
                        }


                        if (trigger.entryType == StoryTriggerType.Global && trigger.entryName == StoryState.Reaction.ToString())
                        {
                            triggerExceptionLogLine = "Using " + trigger.name + " since its a REACTION Story.";
                            validStoryTrigger = trigger;
                            break;
                        }


                        //Check to see if this is a valid trigger for the task... priority over Story to fall in line with Schedule Driven assumptions
                        if (trigger.entryType == StoryTriggerType.ActorTask && trigger.entryName == actorContent.currentTask.taskName)
                        {
                            triggerExceptionLogLine = "Using " + trigger.name + " since it belongs to the current TASK.";
                            validStoryTrigger = trigger;
                            break;
                        }

                        //Only if there isnt an associate trigger Check if this is a valid trigger for the story 
                        if (trigger.entryType == StoryTriggerType.Story && trigger.entryName == actorContent.currentStory.title)
                        {
                            triggerExceptionLogLine = "Using " + trigger.name + " since it belongs to the current STORY.";
                            validStoryTrigger = trigger;
                            break;
                        }
                    }

                    // No trigger fit a case, so the first collected trigger is used.
                    if (string.IsNullOrEmpty(triggerExceptionLogLine))
                    {
                        triggerExceptionLogLine += "Using the first one : " + validTriggers[0].name;
                    }

                    TaskManagerWriteLogHeading(actorContent, LogLineType.Narrative, logLine + triggerExceptionLogLine);
                }


                UseStoryTrigger(validStoryTrigger, actorContent,manager);
                validTriggers.Clear();
            }
        }
    }

    public void TaskManagerWriteLogHeading(ActorContent actorContent, LogLineType logLineType, string logLine)
    {
        if (actorContent.actor == Manager.Actors.World)
        {
            ToolsLogs.WorldWriteLogHeading(logLineType, actorContent, logLine);
        }
        else
        {
            ToolsLogs.WriteActorLog(actorContent, logLineType, logLine);
        }
    }

    /// <summary>
    /// Returns the triggers that may fire now, in the order of triggerList. The result is empty if
    /// none qualify.
    /// </summary>
    public List<StoryTrigger> GetValidStoryTrigger(ActorContent actorContent, List<StoryTrigger> triggerList)
    {
        //Get a list of valid triggers. If there are more than one in the list, use the first one.
        List<StoryTrigger> validStoryTriggerList = new List<StoryTrigger>();
        foreach (StoryTrigger storyTrigger in triggerList)
        {

            //Check to see if the targeted worldProperty state matches the desired state of the trigger. This is the only requirement, so if it does... we. have. a story!
            if ((!storyTrigger.isActorKnowledge && storyTrigger.targetActorProperty.state == storyTrigger.desiredtargetState) ||
                (storyTrigger.isActorKnowledge && storyTrigger.targetActorKnowledge.state == storyTrigger.desiredtargetState))
            {
                // A one-shot trigger fires only while total is 0. UseStoryTrigger increments
                // total, so after one use it is never valid again.
                if ((storyTrigger.isOneShot && storyTrigger.total == 0) || storyTrigger.isOneShot == false)
                {
                    bool skipWasteCheck = false;

                    //END story triggers are always kept
                    if (storyTrigger.entryType == StoryTriggerType.Global && storyTrigger.entryName == StoryState.End.ToString())
                    {
                        skipWasteCheck = true;
                    }

                    //PANIC story triggers are always kept
                    if (storyTrigger.entryType == StoryTriggerType.Global && storyTrigger.entryName == StoryState.Panic.ToString())
                    {
                        skipWasteCheck = true;
                    }

                    //REACTION story triggers are kept unless the actor is in a PANIC story
                    if (storyTrigger.entryType == StoryTriggerType.Global && storyTrigger.entryName == StoryState.Reaction.ToString() &&
                        (actorContent.currentStory.parentState != StoryState.Panic))
                    {
                        skipWasteCheck = true;
                    }


                    //GLOBAL story triggers are kept unless the actor is in a PANIC or REACTION story
                    if (storyTrigger.entryType == StoryTriggerType.Global && storyTrigger.entryName == StoryState.Global.ToString() && !(
                       actorContent.currentStory.parentState == StoryState.Panic ||
                       actorContent.currentStory.parentState == StoryState.Reaction
                    )
                    )
                    {
                        skipWasteCheck = true;
                    }


                    //Eliminate triggers that are not going to do anything and are a "waste"
                    if (!skipWasteCheck &&
                        !((storyTrigger.entryType == StoryTriggerType.Story && ToolsTasks.GetStoryFromString(storyTrigger.entryName, actorContent.storyList) == actorContent.currentStory) ||
                            (storyTrigger.entryType == StoryTriggerType.ActorTask && ToolsTasks.GetTaskFromString(storyTrigger.entryName, actorContent.taskList) == actorContent.currentTask)))
                    {
                        continue;
                    }

                    //Dump out of storyReferenceStoredStepId in case I need to reset it since we are going to Exit or Update Stories
                    if (actorContent.storyReferenceStoredStepId != ToolsTasks.invalidNodeId)
                    {
                        StoryStep test = ToolsTasks.GetStoryStepFromId(actorContent.storyReferenceStoredStepId, actorContent.storyStepList);
                    }

                    //Eliminate triggers that are trying to exit the current story or task - this may cause unexpected interruptions
                    if (storyTrigger.exitType == StoryTriggerType.Story && storyTrigger.exitName == actorContent.currentStory.title)
                    {
                        continue;
                    }

                    if (storyTrigger.exitType == StoryTriggerType.ActorTask && storyTrigger.exitName == actorContent.currentTask.taskName)
                    {
                        continue;
                    }

                    validStoryTriggerList.Add(storyTrigger);
                }
            }
        }

        return validStoryTriggerList;
    }

    /// <summary>
    /// Fires the chosen trigger. A Story exit switches the story by name; any other exit runs the
    /// story step found by exitId.
    /// </summary>
    private void UseStoryTrigger(StoryTrigger storyTrigger, ActorContent actorContent,Manager manager)
    {
        // This is counted before anything else, so a one-shot trigger is already excluded on the
        // next evaluation.
        storyTrigger.total++;

        string triggerLogLine = storyTrigger.name + " is valid(" + storyTrigger.desiredtargetState.ToString().ToUpper() + "). Starting " + storyTrigger.exitType.ToString() + ": " + storyTrigger.exitName;
        TaskManagerWriteLogHeading(actorContent, LogLineType.Trigger, triggerLogLine);

        //Remove any dialog exceptions because the story is no longer valid
        if (actorContent.dialogAssignedStory != null && !string.IsNullOrEmpty(actorContent.dialogAssignedStory.title))
        {
            TaskManagerWriteLogHeading(actorContent, LogLineType.Trigger, "Deleting dialogAssignedStory " + actorContent.dialogAssignedStory.title + " since it's no longer valid.");
            actorContent.dialogAssignedStory = null;
            actorContent.dialogAssignedStory = null;

        }

        //Decide whether to start a new STORY or execute a STORYSTEP and go from there...
        if (storyTrigger.exitType == StoryTriggerType.Story)
        {
            Story newStory = ToolsTasks.GetStoryFromString(storyTrigger.exitName, actorContent.storyList);
            // The Wife's busy tasks are reset against the new story before UpdateStory replaces
            // the current task.
            if (actorContent.actor == Manager.Actors.Wife)
            {
                // this is about wife and busy tasks. The new story reset what wife was doing
                manager.storyWife.ResetBusyTasks(newStory); 
            }
            UpdateStory(actorContent, storyTrigger.exitName, UpdateStoryType.StoryTrigger);
        }
        else
        {
            StoryStep newStep = ToolsTasks.GetStoryStepFromId(storyTrigger.exitId, actorContent.storyStepList);
            ExecuteStoryStep(newStep, actorContent);
        }
    }

    /// <summary>
    /// Makes newStoryName current and starts the task named by its master story step. The current
    /// task is stored for later resumption only when the new story has storeAndUpdate and one of
    /// the cases below holds.
    /// </summary>
    public void UpdateStory(ActorContent actorContent, string newStoryName, UpdateStoryType updateStoryType)
    {
        //Get new story - set it's parent - Get it's task - set the new task
        Story newStory = ToolsTasks.GetStoryFromString(newStoryName, actorContent.storyList);
        ActorTask newTask = ToolsTasks.GetTaskFromString(newStory.masterStoryStep.contentName, actorContent.taskList);

        string updateStoryDebugMessage = "";
        bool storeDebugMessageSet = false;


        //Only stories with the STORE AND UPDATE flag set ever store the current task. All other tasks are 'atomic'.
        if (newStory.storeAndUpdate) 
        {
            // The current task is stored when a Global story starts, when a Reaction story
            // interrupts a non-Reaction story or a Reaction story without storeAndUpdate, and when
            // a Panic story interrupts a non-Panic story. Panic never stacks on Panic.
            if (
                (newStory.parentState == StoryState.Global) ||
                (newStory.parentState == StoryState.Reaction && actorContent.currentStory.parentState == StoryState.Reaction && actorContent.currentStory.storeAndUpdate == false) ||
                (newStory.parentState == StoryState.Reaction && actorContent.currentStory.parentState != StoryState.Reaction) ||
                (newStory.parentState == StoryState.Panic && actorContent.currentStory.parentState != StoryState.Panic)
                )
            {
                //Only want to store updated task if we are in a global story, or another special story
                if (updateStoryType != UpdateStoryType.StoryReference && actorContent.currentTask != actorContent.IdleTask)
                {
                    //Don't store and resume a "doesNotResume" story...
                    if (actorContent.currentStory.doesNotResumeIfInterrupted)
                    {
                        updateStoryDebugMessage = "NEW STORY (with StoreAndUpdate) " + newStory.title + " with masterTask " + newTask.taskName + "()" + " but NOT STORING " + actorContent.currentTask.taskName + "" +
                                                  " since its 'doesNotResume'.";
                        if (actorContent.storyReferenceStoredStepId != ToolsTasks.invalidNodeId && updateStoryType == UpdateStoryType.StoryTrigger)
                        {
                            StoryStep test = ToolsTasks.GetStoryStepFromId(actorContent.storyReferenceStoredStepId, actorContent.storyStepList);
                            updateStoryDebugMessage += "\nWARNING: currentStory contains a storyReferenceStoredStepId: " + test.contentName +
                                                       " this is an ERROR!";
                        }
                    }
                    else
                    {
                        //if we are interrupting a parent story, CURRENTSTORY still points to the story that is trying to start and CURRENTTASK points to the task we are trying to interrupt (that is why we are busy updating BELOWHERE)
                        //Since UpdateTask() will write over the informatio and we need to remember this for when we resume the interrupted task, backup more narrative location data here
                        if (actorContent.storyReferenceStoredStepId != ToolsTasks.invalidNodeId && updateStoryType == UpdateStoryType.StoryTrigger)
                        {
                            actorContent.currentTask.storyReferenceStoredStepId = actorContent.storyReferenceStoredStepId;
                            actorContent.storyReferenceStoredStepId = ToolsTasks.invalidNodeId;
                        }
                        // StoreCurrentTask records currentStory.title as the parent to resume. It
                        // must therefore run before currentStory is replaced further down.
                        StoreCurrentTask(actorContent);
                        updateStoryDebugMessage = "NEW STORY (with StoreAndUpdate) "+ newStory.title + " with masterTask " + newTask.taskName + "()" + " and interrupting and STORING " + actorContent.currentTask.taskName + ".";
                    }
                    storeDebugMessageSet = true;
                }
            }
        }

        if (!storeDebugMessageSet)
        {
            if (updateStoryType == UpdateStoryType.StoryTrigger)
            {
                updateStoryDebugMessage = "NEW STORY " + newStory.title + " with masterTask " + newTask.taskName + "().";
            }
            else
            {
                updateStoryDebugMessage = "REFERENCE STORY " + newStory.title + " with masterTask " +  newTask.taskName + "().";
                if (newStory.storeAndUpdate)
                {
                    if (newStory.isStarted)
                    {
                        updateStoryDebugMessage += "\nWARNING: Reference Story is StoreAndUpdate AND isStarted! This is very likely a mistake!";
                    }
                    else
                    {
                        updateStoryDebugMessage += "\nWARNING: Reference Story (" + newStory.title + ") is StoreAndUpdate! Are you sure this is correct?";

                    }
                }
            }
        }

        // A dialog that restarts an already started story resumes that story's stored task
        // instead, except in the Office scene, where the task starts over.
        if (updateStoryType == UpdateStoryType.Dialog && newStory.isStarted)
        {
            if (ToolsScenes.activeSceneType == SceneType.Office)
            {
                updateStoryDebugMessage = "DIALOG TRIGGERED STORY " + newStory.title + " with masterTask " + newTask.taskName + "()." + " EXCEPTION: Since its the OFFICE, we start the task from the beginning.";
                TaskManagerWriteLogHeading(actorContent, LogLineType.Narrative, updateStoryDebugMessage);
            }

            else
            {
                ActorTask resumeTask = null;
                // Takes the first match in list order, which is the oldest stored task for this
                // story.
                foreach (ActorTask interruptedTask in actorContent.interruptedTasksList)
                {
                    if (interruptedTask.interruptedParentStory == newStoryName)
                    {
                        resumeTask = interruptedTask;
                        break;
                    }
                }
                if (resumeTask != null)
                {
                    updateStoryDebugMessage = "DIALOG TRIGGERED STORY " + newStory.title + " with masterTask " + newTask.taskName + "()." + " Story is already in progress, so resuming task " + resumeTask.taskName;
                    TaskManagerWriteLogHeading(actorContent, LogLineType.Narrative, updateStoryDebugMessage);

                    UpdateInterruptedTask(actorContent, resumeTask);
                    // Returns early because UpdateInterruptedTask sets currentStory and the task
                    // itself. isStarted is already true here.
                    return;
                }

            }
        }

        //Write debug message out
        TaskManagerWriteLogHeading(actorContent, LogLineType.Narrative, updateStoryDebugMessage);
        // isStarted is read above for the Dialog resume case and for the reference-story warnings.
        newStory.isStarted = true;
        actorContent.currentStory = newStory;

        UpdateTask(actorContent, newTask);
    }

    private void DeleteInterruptedTaskList(ActorContent actorContent)
    {
        // Clears both the pending reference step and every stored task.
        actorContent.storyReferenceStoredStepId = ToolsTasks.invalidNodeId;
        actorContent.interruptedTasksList.Clear();
    }

    /// <summary>
    /// Pushes the current task onto interruptedTasksList together with its parent story title and
    /// its storable global actions. World never stores tasks.
    /// </summary>
    private void StoreCurrentTask(ActorContent actorContent)
    {

        if (actorContent.actor == Manager.Actors.World)
        {
            Debug.LogError("ERROR: World is trying to do a StoreCurrentTask()! (currentStory: " + actorContent.currentStory.title + "/ currentTask: " + actorContent.currentTask.taskName +")");
            return;
        }


        //If the user was animating, adding the active action to the list ensures TO stop the animation when the task/goto completes
        actorContent.playerInteractions.AddActiveActionToStart();

        //See if the interrupted task has any global actions that also need to be stored
        actorContent.currentTask.interruptedGlobalActions.Clear();

        // A resetTask task restarts at step 1 in UpdateTask, so its in-progress global actions are
        // not kept.
        if (actorContent.currentTask.resetTask == false)
        {
            if (actorContent.playerInteractions.globalActions.Count > 0)
            {
                List<PlayerAction> interruptedActionList = new List<PlayerAction>();
                for (int i = 0; i < actorContent.playerInteractions.globalActions.Count; i++)
                {
                    // Only actions flagged storeIfInterrupted are kept. The stored list may end up
                    // empty.
                    if (actorContent.playerInteractions.globalActions[i].storeIfInterrupted) interruptedActionList.Add(actorContent.playerInteractions.globalActions[i]);
                }

                actorContent.currentTask.interruptedGlobalActions = interruptedActionList;
            }
        }

        actorContent.currentTask.interruptedParentStory = actorContent.currentStory.title;
        actorContent.interruptedTasksList.Add(actorContent.currentTask);
    }

    /// <summary>
    /// Makes selectedTask current and runs its delegate. Switching to a different task stops or
    /// clears queued actions unless skipClearActionQueue is set.
    /// </summary>
    public void UpdateTask(ActorContent actorContent, ActorTask selectedTask)
    {
        if (actorContent.actor != Manager.Actors.World)
        {
            ToolsLogs.WriteActorLog(actorContent, LogLineType.Detail, " - UpdateTask(" + selectedTask.taskName + ") " + ToolsObject.GetSelectedActionDetails(actorContent.playerInteractions.activeAction, actorContent.playerInteractions.activeActionInteraction));


            string logLine = "Starting Task " + selectedTask.taskName + "().";
            TaskManagerWriteLogHeading(actorContent, LogLineType.Narrative, logLine);
            if (actorContent.currentTask != selectedTask && actorContent.playerProperties.skipClearActionQueue == false)
            {
                // The Player, an actor with an active action, or an actor on a goto gets a full
                // StopAllActions. Other actors only lose their global actions.
                if (actorContent.actor == Manager.Actors.Player ||
                actorContent.playerInteractions.activeAction.actionName != ActionID.None || actorContent.playerInteractions.currentPlayerIdle == PlayerActionIdles.OnGoto)
                {
                    actorContent.playerInteractions.StopAllActions();
                }
                else
                {
                    actorContent.playerInteractions.ClearGlobalActions();
                }
            }

            //Reset this just in case its set. We need a way to remember that it does not need to be reset for TaskCompletion
            actorContent.playerProperties.skipClearActionQueue = false;
        }

        //does this story need resetting in case it is already in progress
        foreach (ActorTask storyTask in actorContent.taskList)
        {
            if (storyTask.resetTask) storyTask.step = 1;
        }

        //Make sure to set the front flag if this is the first ever run of this task
        if (selectedTask.total == 0)
        {
            selectedTask.isStarted = true;
        }

        //If we are at the beginning of a task, update the total if this task is NOT the Idle task (which makes metrics useless)
        if (selectedTask.step == 1 && selectedTask != actorContent.IdleTask)
        {
            selectedTask.total++;
        }



        actorContent.currentTask = selectedTask;

        //Remove this current task from the interrupted tasks list...
        if (actorContent.interruptedTasksList.Contains(selectedTask))
        {
            actorContent.interruptedTasksList.Remove(selectedTask);
        }

        //Found a unique case where the player interrupts one of the crimcam cutscenes, which has unique global actions. Now, when we resume the task, we restore the global actions...
        if (actorContent.actor != Manager.Actors.World)
        {
            // Restored global actions replace the current ones, and the method returns before
            // taskAction runs, so the task delegate is not called on this path.
            if (actorContent.currentTask.interruptedGlobalActions.Count > 0)
            {
                actorContent.playerInteractions.globalActions =
                    Utilities.ActionListDeepCopy(actorContent.currentTask.interruptedGlobalActions);
                actorContent.currentTask.interruptedGlobalActions.Clear();
                return;
            }

        }

        //Now start the new Task...
        if (selectedTask.taskAction != null)
        {
            // The delegate runs last, after currentTask is set, because it may itself call
            // TaskComplete or UpdateStory.
            selectedTask.taskAction();
        }
        else
        {
            Debug.LogError("UpdateTask(): ERROR, Task '" + selectedTask.taskName + "' belonging to '" +
                           actorContent.actor + " is missing delegate task()");
        }
    }

    public void TaskComplete(ActorContent actorContent)
    {
        // Finds the story step that launched the current task.
        StoryStep currentStoryStep = ToolsTasks.GetStoryStepFromId(actorContent.currentTask.parentStoryStepId, actorContent.storyStepList);

        //No More next steps!
        if (currentStoryStep.nextStoryStepContent == StoryStepContent.NONE)
        {
            Story parentStory = ToolsTasks.GetStoryFromString(currentStoryStep.parentStoryName, actorContent.storyList);
            //Check for a GLOBAL story that ran out of StorySteps. Shouldnt happen and may need to swtich to listing story in ERROR CASCADING since its not going anywhere...
            if (parentStory.parentState == StoryState.Global && actorContent.actor != Manager.Actors.World)
            {
                Debug.LogError("TaskComplete(" + actorContent.name + ") ERROR: Task " + actorContent.currentTask.taskName +
                               " doesn't have any Steps after and its a GLOBAL state task!");
                return;
            }

            string logLine = "End of Task " + actorContent.currentTask.taskName + " from " + parentStory.parentState.ToString().ToUpper() +
                       " state. No more StorySteps, so resuming stored Task.";
            TaskManagerWriteLogHeading(actorContent, LogLineType.Narrative, logLine);


            ResumeStoredTask(actorContent);
        }
        else
        {
            string logLine = "End of Task " + actorContent.currentTask.taskName + "()." + " Moving to NEXT StoryStep " +
                             currentStoryStep.nextStoryStepContent.ToString() + ": " + currentStoryStep.nextStoryStepName;
            TaskManagerWriteLogHeading(actorContent, LogLineType.Narrative, logLine);

            //Execute next story step...
            StoryStep nextStep = ToolsTasks.GetStoryStepFromId(currentStoryStep.nextStoryStepId, actorContent.storyStepList);
            ExecuteStoryStep(nextStep, actorContent);
        }
    }


    //Entry point to performing actions, whether it's starting a task or ending one or whatever else I decide to incorporate into a storyStep (tasks, jumps, etc)
    void ExecuteStoryStep(StoryStep storyStep, ActorContent actorContent)
    {
        //Make sure we update the parentStory to the one this storyStep is saying it belongs to.... since this is the only place it's getting updated
        actorContent.currentStory = ToolsTasks.GetStoryFromString(storyStep.parentStoryName, actorContent.storyList);

        //Branch based on content type
        switch (storyStep.content)
        {
            // currentStory was just set from the step's parent story. Each case may recurse into
            // ExecuteStoryStep.
            case StoryStepContent.ActorTask:
                UpdateTask(actorContent, ToolsTasks.GetTaskFromString(storyStep.contentName, actorContent.taskList));
                break;

            // If a reference story is pending, execution continues at the step after the one that
            // referenced it. Otherwise the stored task resumes.
            case StoryStepContent.ExitStory:

                //Found a potential error where someone could call a story via Reference... and then call the ExitStory but never return to the previous task.
                if (actorContent.storyReferenceStoredStepId != ToolsTasks.invalidNodeId)
                {
                    StoryStep storedStep = ToolsTasks.GetStoryStepFromId(actorContent.storyReferenceStoredStepId,
                        actorContent.storyStepList);
                    StoryStep nextStep = ToolsTasks.GetStoryStepFromId(storedStep.nextStoryStepId,
                        actorContent.storyStepList);
                    // Cleared before the recursive call so that the next step does not see the
                    // reference again.
                    actorContent.storyReferenceStoredStepId = ToolsTasks.invalidNodeId;

                    TaskManagerWriteLogHeading(actorContent, LogLineType.Narrative, "ExitStory End of Referenced STORY " +
                                                                               actorContent.currentStory.title +
                                                                               ". Returning to storedStep " + storedStep.contentName + " in STORY " + storedStep.parentStoryName + ".");
                    ExecuteStoryStep(nextStep, actorContent);
                }
                else
                {
                    ResumeStoredTask(actorContent);
                }

                break;

            // The step branches on a boolean: knowledge comes from the Knowledge_Manager on this
            // GameObject, and properties come from the actor's story property list.
            case StoryStepContent.ActorPropertySplit:
                bool actorPropertyState;
                if (storyStep.isActorKnowledge)
                {
                    actorPropertyState = ToolsKnowledge.GetActorKnowledgeByString(storyStep.actorPropertyName, GetComponent<Knowledge_Manager>().allActorKnowledge).state;
                }
                else
                {
                    actorPropertyState = ToolsKnowledge.GetActorPropertyByString(storyStep.actorPropertyName, actorContent.storyActorPropertyList).state;
                }


                StoryStep selectedStoryStep;
                if (actorPropertyState)
                {
                    selectedStoryStep = ToolsTasks.GetStoryStepFromId(storyStep.trueNameId, actorContent.storyStepList);
                }
                else
                {
                    selectedStoryStep = ToolsTasks.GetStoryStepFromId(storyStep.falseNameId, actorContent.storyStepList);
                }

                TaskManagerWriteLogHeading(actorContent, LogLineType.Narrative, "ActorPropertySplit(isActorKnowledge[" + storyStep.isActorKnowledge.ToString() + "]) " + storyStep.actorPropertyName + " is " + actorPropertyState.ToString().ToUpper() + " so execute " +
                                                                  selectedStoryStep.content + ": " +
                                                                  selectedStoryStep.contentName);

                ExecuteStoryStep(selectedStoryStep, actorContent);
                break;

            case StoryStepContent.StoryReference:

                // A reference step with a next step records its id so that ExitStory returns after
                // it. This is allowed only for storeAndUpdate stories. Otherwise an error is
                // logged and the break skips UpdateStory.
                Story newStory = ToolsTasks.GetStoryFromString(storyStep.contentName, actorContent.storyList);
                if (storyStep.nextStoryStepContent != StoryStepContent.NONE)
                {
                    //Check to see if storyStep is EXIT and the new story is not STOREANDUPDATE (this is an error in authoring as a match of an entered and an exit step should be atomic and not update/mark story as started)
                    if (!newStory.storeAndUpdate)
                    {
                        Debug.LogError("ERROR: ExecuteStoryStep() " + actorContent.actor.ToString() + ", Story(" + actorContent.currentStory.title + "), StoryStep(" + storyStep.content + ") is starting Story(" +
                                       newStory.title + ") with EXIT step that is NOT StoreAndUpdate!");
                        break;
                    }

                    actorContent.storyReferenceStoredStepId = storyStep.id;

                }


                // StoryReference as the update type means UpdateStory never stores the current
                // task.
                UpdateStory(actorContent, storyStep.contentName, UpdateStoryType.StoryReference);
                break;

        }
    }

    /// <summary>
    /// Resumes the most recently stored task. If none is stored, the actor falls back to IdleStory
    /// and IdleTask.
    /// </summary>
    public void ResumeStoredTask(ActorContent actorContent)
    {
        //If there are no more interrupted tasks left, revert to the Idle story and task.
        if (actorContent.interruptedTasksList.Count == 0)
        {
            actorContent.currentStory = ToolsTasks.GetStoryFromString("IdleStory", actorContent.storyList);
            UpdateTask(actorContent, actorContent.IdleTask);
                // This logs after UpdateTask, so currentTask already names the Idle task.
                Debug.LogWarning(actorContent.actor.ToString() + "'s currenTask[" + actorContent.currentTask.taskName + "] is resuming NULL task! (reverting to IdleTask)");

        }
        else
        {
            // The last entry is the most recently stored task.
            ActorTask resumeTask = actorContent.interruptedTasksList[actorContent.interruptedTasksList.Count - 1];
            UpdateInterruptedTask(actorContent, resumeTask);
        }
    }

    /// <summary>
    /// Restores the task's parent story and pending reference step, removes the task from the
    /// stored list, then resumes it.
    /// </summary>
    private void UpdateInterruptedTask(ActorContent actorContent, ActorTask interruptedTask)
    {
        //Restore all local variables from the story the task was parent to, and resume that task from the point it was stopped.

        if (actorContent.actor == Manager.Actors.World)
        {
            Utilities.LogError("World is trying to do a UpdateInterruptedTask(" + interruptedTask.taskName + ")! (currentStory: " + actorContent.currentStory.title + "/ currentTask: " + actorContent.currentTask.taskName + ")");
            return;
        }

        if (interruptedTask == null)
        {
            Utilities.LogError("UpdateInterruptedTask(" + actorContent.actor +
                           ")  interruptedTask is NULL, forcing revert to IdleTask!");
            UpdateTask(actorContent,actorContent.IdleTask);
            return;
        }


        //Restore the previously stored story and references
        actorContent.currentStory = ToolsTasks.GetStoryFromString(interruptedTask.interruptedParentStory, actorContent.storyList);
        actorContent.storyReferenceStoredStepId = interruptedTask.storyReferenceStoredStepId;

        ToolsLogs.WriteActorLog(actorContent,"NARRATIVE: Resuming interrupted TASK " + interruptedTask.taskName + " from parent STORY " + interruptedTask.interruptedParentStory + ".");

        //Remove this interruptedTask from the list
        actorContent.interruptedTasksList.Remove(interruptedTask);

        //Exception for crimcam or other unique contraints that require storage of Global Actions
        if (interruptedTask.interruptedGlobalActions.Count > 0)
        {
            actorContent.playerInteractions.globalActions = Utilities.ActionListDeepCopy(interruptedTask.interruptedGlobalActions);
            interruptedTask.interruptedGlobalActions.Clear();
            actorContent.playerInteractions.CancelActiveAction();
            actorContent.currentTask = interruptedTask;
        }
        else
        {
            //Finally, resume the actual task...
            UpdateTask(actorContent, interruptedTask);
        }
    }



}
