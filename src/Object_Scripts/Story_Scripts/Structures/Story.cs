/*
 * A story's title, state, root step and monitor triggers; ResetValues clears the started flag and
 * resets each trigger.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Story
{
	public string title;
	public StoryState parentState;
	public bool storeAndUpdate;
	public bool doesNotResumeIfInterrupted;
	public bool isStarted;
	public StoryStep masterStoryStep;
	public List<StoryTrigger> monitorTriggerList = new List<StoryTrigger>();

	/// <summary>
	/// Copies references, so the clone shares masterStoryStep and the same monitorTriggerList
	/// object, and resetting either story resets those triggers for both.
	/// doesNotResumeIfInterrupted is not copied.
	/// </summary>
	public void Clone(Story referenceStory)
	{
		this.title = referenceStory.title;
		this.parentState = referenceStory.parentState;
		this.storeAndUpdate = referenceStory.storeAndUpdate;
		this.isStarted = referenceStory.isStarted;
		this.masterStoryStep = referenceStory.masterStoryStep;
		this.monitorTriggerList = referenceStory.monitorTriggerList;
	}

	public void ResetValues()
	{
		isStarted = false;

		foreach (StoryTrigger currentTrigger in monitorTriggerList)
			currentTrigger.ResetValues();
	}

}
