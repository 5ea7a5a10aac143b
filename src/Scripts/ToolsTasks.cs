// Look-ups over an actor's story content (stories, steps, tasks, triggers) and the timed actor properties.
using System.Collections.Generic;
using UnityEngine;

public static class ToolsTasks
{
    // Story graph node ids start at 0: -1 marks "no node".
    public const int invalidNodeId = -1;

    #region Look-ups
    public static Story GetStoryFromString(string storyName, List<Story> storyList)
    {
        Story story = storyList == null ? null : storyList.Find(item => item.title == storyName);
        if (story == null)
            Debug.LogWarning("GetStoryFromString(" + storyName + "): no such Story!");
        return story;
    }

    public static ActorTask GetTaskFromString(string taskName, List<ActorTask> taskList)
    {
        ActorTask task = taskList == null ? null : taskList.Find(item => item.taskName == taskName);
        if (task == null)
            Debug.LogWarning("GetTaskFromString(" + taskName + "): no such ActorTask!");
        return task;
    }

    public static StoryTrigger GetTriggerFromString(string triggerName, List<StoryTrigger> triggerList)
    {
        StoryTrigger trigger = triggerList == null ? null : triggerList.Find(item => item.name == triggerName);
        if (trigger == null)
            Debug.LogWarning("GetTriggerFromString(" + triggerName + "): no such StoryTrigger!");
        return trigger;
    }

    public static StoryStep GetStoryStepFromId(int stepId, List<StoryStep> stepList)
    {
        StoryStep step = (stepId == invalidNodeId || stepList == null) ? null : stepList.Find(item => item.id == stepId);
        if (step == null && stepId != invalidNodeId)
            Debug.LogWarning("GetStoryStepFromId(" + stepId + "): no such StoryStep!");
        return step;
    }
    #endregion

    #region State
    // A story is in progress while it is the actor's current story, or while one of its tasks waits to be resumed.
    public static bool IsStoryInProgress(Story story, ActorContent actorContent)
    {
        if (story == null || actorContent == null)
            return false;

        if (actorContent.currentStory == story)
            return true;

        return actorContent.interruptedTasksList != null && actorContent.interruptedTasksList.Exists(task => task.interruptedParentStory == story.title);
    }

    // Sets the property to the given state for a time; Task_Manager.ManageExpireActorPropertyList flips it back when the time runs out.
    public static void SetExpireActorProperty(List<ActorProperty> expireList, ActorProperty actorProperty, float duration, bool state)
    {
        actorProperty.state = state;
        actorProperty.total = duration;
        actorProperty.isSetToExpire = true;
        actorProperty.isExpired = false;

        if (!expireList.Contains(actorProperty))
            expireList.Add(actorProperty);
    }
    #endregion
}
