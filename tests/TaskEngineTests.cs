using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The story engine shared by all actors (J16): Task_Manager's trigger rules and story steps, over an actor's
// content shaped as TaskImporter and Knowledge_Manager build it from a story graph, and ToolsTasks' look-ups.
public class TaskEngineTests : IDisposable {
	readonly Task_Manager taskManager;
	readonly ActorContent world;
	readonly List<string> tasksRun = new List<string>();

	// Graph node ids: TaskImporter gives each step the id of its node, from 0.
	const int IdleStep = 0, StormFarStep = 1, PoliceSplitStep = 2, PoliceArrivalStep = 3, BigThunderStep = 4,
		RestartStep = 5, FlashBackRefStep = 6, BackToRealityStep = 7, FlashBackStep = 8, FlashBackExitStep = 9;

	public TaskEngineTests() {
		EngineLoop.Reset();
		GameObject content = new GameObject("Content_Manager");
		// The engine's code finds the content object by this tag.
		content.tag = "ContentManager";
		Knowledge_Manager knowledgeManager = content.AddComponent<Knowledge_Manager>();
		taskManager = content.AddComponent<Task_Manager>();

		// The World actor: its actor properties, story steps, stories, tasks and the trigger targets, as
		// Knowledge_Manager.BuildAllActorStaticContent/BuildAllActorDynamicContent leave them (each task's action,
		// bound there to Story_World.Do<Task>, here records that the task ran).
		world = new ActorContent(Manager.Actors.World, "Story_World.graphml", knowledgeManager.allActorsContent);
		foreach (string property in new[] { "policeCalled", "stormIsNear", "timeIsUp", "wifeScreams", "thunderNear" })
			new ActorProperty(property, world.storyActorPropertyList);

		Step(IdleStep, "IdleStory", StoryStepContent.ActorTask, "IdleTask");
		Step(StormFarStep, "StormStory", StoryStepContent.ActorTask, "StormFar", PoliceSplitStep, StoryStepContent.ActorPropertySplit);
		StoryStep split = Step(PoliceSplitStep, "StormStory", StoryStepContent.ActorPropertySplit, "policeCalled");
		// Step sets only the step's content name, so the split gets its property and both branch
		// targets here: true goes to PoliceArrival, false to BigThunder.
		split.actorPropertyName = "policeCalled";
		split.trueNameId = PoliceArrivalStep;
		split.falseNameId = BigThunderStep;
		Step(PoliceArrivalStep, "StormStory", StoryStepContent.ActorTask, "PoliceArrival");
		Step(BigThunderStep, "StormStory", StoryStepContent.ActorTask, "BigThunder");
		Step(RestartStep, "RestartStory", StoryStepContent.ActorTask, "RestartDay", FlashBackRefStep, StoryStepContent.StoryReference);
		Step(FlashBackRefStep, "RestartStory", StoryStepContent.StoryReference, "FlashBackStory", BackToRealityStep, StoryStepContent.ActorTask);
		Step(BackToRealityStep, "RestartStory", StoryStepContent.ActorTask, "BackToReality");
		Step(FlashBackStep, "FlashBackStory", StoryStepContent.ActorTask, "FlashBack_Start", FlashBackExitStep, StoryStepContent.ExitStory);
		Step(FlashBackExitStep, "FlashBackStory", StoryStepContent.ExitStory, "ExitStory");

		Story("IdleStory", StoryState.Global, IdleStep);
		Story("StormStory", StoryState.Global, StormFarStep);
		Story("RestartStory", StoryState.End, RestartStep);
		Story("FlashBackStory", StoryState.Global, FlashBackStep).storeAndUpdate = true;
		// The Panic and Reaction stories exist only for their state, so their master steps can
		// share one task step. ShelterStory and StartledStory are the ones entered, because a
		// trigger that would start the running story is dropped. Entering PanicStory itself would
		// hide the Panic trigger.
		Story("PanicStory", StoryState.Panic, BigThunderStep);
		Story("ReactionStory", StoryState.Reaction, BigThunderStep);
		Story("ShelterStory", StoryState.Panic, BigThunderStep);
		Story("StartledStory", StoryState.Reaction, BigThunderStep);

		// Only ActorTask steps get a task. Each task is named after its step's content, which is
		// how the tests look tasks up by name.
		foreach (StoryStep step in world.storyStepList.Where(s => s.content == StoryStepContent.ActorTask)) {
			string taskName = step.contentName;
			world.taskList.Add(new ActorTask { taskName = taskName, parentStoryStepId = step.id, taskAction = () => tasksRun.Add(taskName) });
		}

		// This runs after the steps, stories and tasks exist, so it resets the content the tests
		// use.
		world.ResetContent();
	}

	public void Dispose() => EngineLoop.Reset();

	/// <summary>
	/// A step left with invalidNodeId as its next is the last of its story.
	/// </summary>
	StoryStep Step(int id, string story, StoryStepContent content, string contentName, int next = ToolsTasks.invalidNodeId, StoryStepContent nextContent = StoryStepContent.NONE) {
		StoryStep step = new StoryStep { id = id, parentStoryName = story, content = content, contentName = contentName,
			nextStoryStepId = next, nextStoryStepContent = nextContent, nextStoryStepName = "" };
		world.storyStepList.Add(step);
		return step;
	}

	Story Story(string title, StoryState state, int masterStep) {
		Story story = new Story { title = title, parentState = state, masterStoryStep = world.storyStepList.Find(s => s.id == masterStep) };
		world.storyList.Add(story);
		return story;
	}

	// TaskImporter.BuildActorTriggerNode: a trigger under a state node (or under none, "Global") has entryType State
	// and the state's name; under a story or a task, that story's or task's name. Its exit is the node it points to.
	StoryTrigger Trigger(string property, StoryTriggerType entryType, string entryName, string exitStory, bool oneShot = false) {
		// Each trigger fires when its property becomes true. Its exitId is the exit story's master
		// step, and an unknown story title throws here.
		return new StoryTrigger {
			name = property, isOneShot = oneShot, desiredtargetState = true, entryType = entryType, entryName = entryName,
			exitType = StoryTriggerType.Story, exitName = exitStory,
			exitId = world.storyList.Find(s => s.title == exitStory).masterStoryStep.id,
			targetActorProperty = world.storyActorPropertyList.Find(p => p.name == property)
		};
	}

	ActorProperty Property(string name) => world.storyActorPropertyList.Find(p => p.name == name);

	void EnterStory(string title) {
		world.currentStory = ToolsTasks.GetStoryFromString(title, world.storyList);
	}

	// J16: a graph trigger fires when its property reaches the desired state and starts its story; a one-shot trigger
	// is used once per loop (the loop's reset makes it usable again).
	[Fact]
	public void GlobalTriggerStartsItsStoryOncePerLoop() {
		StoryTrigger storm = Trigger("stormIsNear", StoryTriggerType.State, "Global", "StormStory", oneShot: true);
		world.globalTriggerList.Add(storm);

		// The property is still false, so nothing runs.
		taskManager.ManageActorTriggerList(world, null);
		Assert.Empty(tasksRun);

		Property("stormIsNear").state = true;
		taskManager.ManageActorTriggerList(world, null);
		Assert.Equal("StormStory", world.currentStory.title);
		Assert.Equal(new[] { "StormFar" }, tasksRun);
		Assert.True(world.currentStory.isStarted);

		// The one-shot has been used, so the property, still true, does not start StormStory again
		// and the actor falls back to Idle.
		taskManager.ResumeStoredTask(world);
		taskManager.ManageActorTriggerList(world, null);
		Assert.Equal("IdleStory", world.currentStory.title);
		Assert.Equal(new[] { "StormFar", "IdleTask" }, tasksRun);

		// The loop's reset makes the one-shot usable again. The property is then set again so it
		// can fire.
		world.ResetContent();
		Property("stormIsNear").state = true;
		taskManager.ManageActorTriggerList(world, null);
		Assert.Equal("StormFar", tasksRun.Last());
	}

	// J16: an End trigger is always heard, Panic too; Reaction is not heard in a Panic story; Global only in a Global story.
	// Among several valid triggers, the control story (End) is the one used.
	[Fact]
	public void HigherStoryStatesShutOutLowerTriggers() {
		List<StoryTrigger> triggers = new List<StoryTrigger> {
			Trigger("stormIsNear", StoryTriggerType.State, "Global", "StormStory"),
			Trigger("timeIsUp", StoryTriggerType.State, "End", "RestartStory"),
			Trigger("thunderNear", StoryTriggerType.State, "Panic", "PanicStory"),
			Trigger("wifeScreams", StoryTriggerType.State, "Reaction", "ReactionStory"),
		};
		foreach (StoryTrigger trigger in triggers)
			trigger.targetActorProperty.state = true;
		// The names are sorted so that only which triggers are heard is checked, not their order.
		string[] Heard() => taskManager.GetValidStoryTrigger(world, triggers).Select(t => t.entryName).OrderBy(n => n).ToArray();

		EnterStory("ShelterStory");
		Assert.Equal(new[] { "End", "Panic" }, Heard());
		EnterStory("StartledStory");
		Assert.Equal(new[] { "End", "Panic", "Reaction" }, Heard());
		EnterStory("IdleStory");
		Assert.Equal(new[] { "End", "Global", "Panic", "Reaction" }, Heard());

		// Only the Global and End triggers are registered. End wins, and only the trigger used has
		// its total counted: 0 for Global, 1 for End.
		world.globalTriggerList.AddRange(triggers.Take(2));
		taskManager.ManageActorTriggerList(world, null);
		Assert.Equal("RestartStory", world.currentStory.title);
		Assert.Equal(new[] { "RestartDay" }, tasksRun);
		Assert.Equal(0, triggers[0].total);
		Assert.Equal(1, triggers[1].total);
	}

	// A trigger under a story or a task is heard only while that story or task runs, one under a piece of knowledge
	// waits for that knowledge; a trigger that would start the story already running is not used.
	[Fact]
	public void TriggersWaitForTheirOwnStoryTaskOrKnowledge() {
		StoryTrigger inStorm = Trigger("policeCalled", StoryTriggerType.Story, "StormStory", "PanicStory");
		StoryTrigger inStormFar = Trigger("policeCalled", StoryTriggerType.ActorTask, "StormFar", "ReactionStory");
		StoryTrigger restartsStorm = Trigger("policeCalled", StoryTriggerType.State, "Global", "StormStory");
		ActorKnowledge knowsAboutCop = new ActorKnowledge("knowsAboutCop", new List<ActorKnowledge>());
		StoryTrigger onKnowledge = Trigger("policeCalled", StoryTriggerType.State, "Global", "PanicStory");
		onKnowledge.isActorKnowledge = true;
		onKnowledge.targetActorKnowledge = knowsAboutCop;
		List<StoryTrigger> triggers = new List<StoryTrigger> { inStorm, inStormFar, restartsStorm, onKnowledge };
		Property("policeCalled").state = true;

		// No knowledge yet and StormStory not running, so only the Global trigger is valid.
		Assert.Equal(new[] { restartsStorm }, taskManager.GetValidStoryTrigger(world, triggers));

		knowsAboutCop.state = true;
		EnterStory("StormStory");
		// The task is set directly, so no task action runs.
		world.currentTask = ToolsTasks.GetTaskFromString("StormFar", world.taskList);
		// StormStory now runs, so the trigger that would restart it drops out.
		Assert.Equal(new[] { inStorm, inStormFar, onKnowledge }, taskManager.GetValidStoryTrigger(world, triggers));
	}

	// J16: a finished task moves to the next story step; a property split takes the branch of the property's state;
	// after the last step the actor goes back to its Idle story.
	[Fact]
	public void FinishedTasksFollowTheStepsThroughASplitBackToIdle() {
		taskManager.UpdateStory(world, "StormStory", UpdateStoryType.StoryTrigger);
		// This is set after StormFar started. The split reads the property only when its step is
		// reached.
		Property("policeCalled").state = true;

		taskManager.TaskComplete(world);
		Assert.Equal("PoliceArrival", world.currentTask.taskName);

		taskManager.TaskComplete(world);
		Assert.Equal("IdleStory", world.currentStory.title);
		Assert.Same(world.IdleTask, world.currentTask);
		Assert.Equal(new[] { "StormFar", "PoliceArrival", "IdleTask" }, tasksRun);
		Assert.Equal(1, ToolsTasks.GetTaskFromString("StormFar", world.taskList).total);
	}

	// J16: a story reference runs the referenced story; its ExitStory comes back to the step after the reference.
	[Fact]
	public void StoryReferenceReturnsToTheStepAfterIt() {
		taskManager.UpdateStory(world, "RestartStory", UpdateStoryType.StoryTrigger);
		taskManager.TaskComplete(world);
		Assert.Equal("FlashBackStory", world.currentStory.title);
		// The stored id is the reference step itself, and its next step, BackToReality, is where
		// ExitStory returns.
		Assert.Equal(FlashBackRefStep, world.storyReferenceStoredStepId);

		taskManager.TaskComplete(world);
		Assert.Equal("RestartStory", world.currentStory.title);
		Assert.Equal(ToolsTasks.invalidNodeId, world.storyReferenceStoredStepId);
		Assert.Equal(new[] { "RestartDay", "FlashBack_Start", "BackToReality" }, tasksRun);
	}

	// ToolsTasks: stories, tasks and triggers by name, steps by node id (node 0 included); nothing for an unknown name
	// or for invalidNodeId; a story is in progress while it runs or while one of its tasks waits to resume.
	[Fact]
	public void LookupsFindByNameOrNodeIdAndNothingForInvalidNodeId() {
		StoryTrigger storm = Trigger("stormIsNear", StoryTriggerType.State, "Global", "StormStory");
		world.globalTriggerList.Add(storm);
		Story stormStory = ToolsTasks.GetStoryFromString("StormStory", world.storyList);

		Assert.Equal(StormFarStep, stormStory.masterStoryStep.id);
		Assert.Equal(PoliceArrivalStep, ToolsTasks.GetTaskFromString("PoliceArrival", world.taskList).parentStoryStepId);
		Assert.Same(storm, ToolsTasks.GetTriggerFromString("stormIsNear", world.globalTriggerList));
		Assert.Equal("IdleTask", ToolsTasks.GetStoryStepFromId(IdleStep, world.storyStepList).contentName);
		// Node 0 is found while invalidNodeId gives null, so invalidNodeId is not 0.
		Assert.Null(ToolsTasks.GetStoryStepFromId(ToolsTasks.invalidNodeId, world.storyStepList));
		Assert.Null(ToolsTasks.GetStoryFromString("NoSuchStory", world.storyList));
		Assert.Null(ToolsTasks.GetTaskFromString("NoSuchTask", world.taskList));

		Assert.False(ToolsTasks.IsStoryInProgress(stormStory, world));
		ActorTask stormFar = ToolsTasks.GetTaskFromString("StormFar", world.taskList);
		stormFar.interruptedParentStory = "StormStory";
		world.interruptedTasksList.Add(stormFar);
		Assert.True(ToolsTasks.IsStoryInProgress(stormStory, world));
	}
}
