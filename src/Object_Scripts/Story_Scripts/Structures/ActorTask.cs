/*
 * One actor task bound to a taskMethod delegate, with progress counters, interruption bookkeeping
 * and its own monitor triggers. Every delegate-taking constructor names the task after the
 * delegate's method, starts step at 1 and adds the task to the given list. ResetTask restores that
 * fresh state and resets the monitor triggers.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ActorTask
{
	public string taskName;
	public taskMethod taskAction;
	public int parentStoryStepId;
	public DialogLine description = new DialogLine();
	// Those are used when a story/task is interrupted but the player still wants to control the character again
	public string interruptedParentStory;
	public int storyReferenceStoredStepId;
	public List<PlayerAction> interruptedGlobalActions = new List<PlayerAction>();
	public bool resetTask;
	public bool isStarted;
	public bool isComplete;
	public int total;
	public int step;

	//This is used for tasks that use multiple monitors (pending-time, etc), so we can start regardless previous tasks finished or not
	public List<StoryTrigger> monitorTriggerList = new List<StoryTrigger>();

	public ActorTask()
	{
		step = 1;
	}

	public ActorTask(taskMethod selectedTask, List<ActorTask> selectedTaskList)
	{
		// Drops the first two characters of the method name, so "xyWalk" becomes "Walk"; a name
		// shorter than two characters makes Remove throw.
		taskName = selectedTask.Method.Name.Remove(0, 2);
		step = 1;
		taskAction = selectedTask;
		selectedTaskList.Add(this);
	}

	public ActorTask(taskMethod selectedTask, List<ActorTask> selectedTaskList, DialogLine taskDescription)
	{
		taskName = selectedTask.Method.Name.Remove(0, 2);
		step = 1;
		this.description = taskDescription;
		taskAction = selectedTask;
		selectedTaskList.Add(this);
	}


	public ActorTask(taskMethod selectedTask, string extraParameter, List<ActorTask> selectedTaskList)
	{
		taskName = selectedTask.Method.Name.Remove(0, 2);
		step = 1;
		taskAction = selectedTask;

		// Only the exact string "resetTask" sets the flag; any other value is ignored.
		if (extraParameter == "resetTask")
			resetTask = true;

		selectedTaskList.Add(this);
	}

	public ActorTask(taskMethod selectedTask, string extraParameter, List<ActorTask> selectedTaskList, DialogLine taskDescription)
	{
		taskName = selectedTask.Method.Name.Remove(0, 2);
		step = 1;
		this.description = taskDescription;
		taskAction = selectedTask;

		if (extraParameter == "resetTask")
			resetTask = true;

		selectedTaskList.Add(this);
	}
	public void ResetTask()
	{
		interruptedParentStory = null;
		// This is the same invalid id that ActorContent uses to mean no stored step.
		storyReferenceStoredStepId = ToolsTasks.invalidNodeId;
		interruptedGlobalActions.Clear();
		isStarted = false;
		isComplete = false;
		total = 0;
		step = 1;

		foreach (StoryTrigger currentTrigger in monitorTriggerList)
			currentTrigger.ResetValues();
	}
}
