/*
 * Holds one actor's runtime story state: identity and scene references, knowledge and trophy
 * lists, stories, steps, global triggers, tasks, properties, and the story and task assigned
 * through dialog. The constructor registers the new instance in the caller's list. ResetContent
 * returns the actor to idle by resetting every task, knowledge entry, property, global trigger and
 * story, then looking up "IdleStory" and "IdleTask" by name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ActorContent
{
	#region Base Template (These Elements has to defined immediatly!)
	public string name;
	public Manager.Actors actor;
	public bool isActive;
	public string filename;
	public Transform actorTransform;
	public Player_Interactions playerInteractions;
	public Player_Properties playerProperties;
	public AnimController animController;
	#endregion

	#region Knowledge
	public List<ActorKnowledge> actorKnowledgeList;
	public List<ActorKnowledge> actorTrophyList;
	#endregion

	#region Story
	public List<Story> storyList = new List<Story>();
	public List<StoryStep> storyStepList = new List<StoryStep>();
	public List<StoryTrigger> globalTriggerList = new List<StoryTrigger>();
	// Fow when interrupting external story, restored to the character later
	public Story currentStory;
	/// <summary>
	/// Holds ToolsTasks.invalidNodeId when no interrupted step is stored; both the constructor and
	/// ResetContent set it.
	/// </summary>
	public int storyReferenceStoredStepId;
	#endregion

	#region Tasks
	public List<ActorTask> taskList = new List<ActorTask>();
	public ActorTask currentTask;

	// Fow interruptions
	public List<ActorTask> interruptedTasksList;
	#endregion

	#region  Property
	public List<ActorProperty> storyActorPropertyList = new List<ActorProperty>();
	#endregion

	#region Dialog Assigned
	public Story dialogAssignedStory;
	public ActorTask dialogAssignedTask;
	public ActorTask IdleTask;
	public TaskType dialogAssignedTaskType;
	#endregion

	/// <summary>
	/// The name is the enum value's text, and the object adds itself to parentList, so constructing
	/// it is enough to register it.
	/// </summary>
	public ActorContent(Manager.Actors selectedActor, string selectedFilename, List<ActorContent> parentList)
	{
		name = selectedActor.ToString();
		filename = selectedFilename;
		actor = selectedActor;
		storyReferenceStoredStepId = ToolsTasks.invalidNodeId;

		actorKnowledgeList = new List<ActorKnowledge>();
		actorTrophyList = new List<ActorKnowledge>();

		interruptedTasksList = new List<ActorTask>();

		parentList.Add(this);
	}

	#region Reset
	public void ResetContent()
	{
		isActive = false;

		// This loop variable shadows the currentTask field; the field itself is assigned after the
		// loops.
		foreach (ActorTask currentTask in this.taskList)
			currentTask.ResetTask();

		foreach (ActorKnowledge selectedActorKnowledge in this.actorKnowledgeList)
			selectedActorKnowledge.ResetValues();

		foreach (ActorProperty currentProperty in storyActorPropertyList)
			currentProperty.ResetValues();

		foreach (StoryTrigger currentGlobalTrigger in globalTriggerList)
			currentGlobalTrigger.ResetValues();

		foreach (Story currentStory in storyList)
			currentStory.ResetValues();

		currentStory = ToolsTasks.GetStoryFromString("IdleStory", storyList);
		storyReferenceStoredStepId = ToolsTasks.invalidNodeId;

		// IdleTask is looked up first, so currentTask and dialogAssignedTask both point at the
		// same idle task object.
		IdleTask = ToolsTasks.GetTaskFromString("IdleTask", taskList);
		currentTask = this.IdleTask;
		interruptedTasksList.Clear();

		dialogAssignedStory = null;
		dialogAssignedTask = this.IdleTask;
		dialogAssignedTaskType = TaskType.None;
	}
	#endregion
}
