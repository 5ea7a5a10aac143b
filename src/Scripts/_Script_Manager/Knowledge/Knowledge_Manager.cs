/*
 * Turns each actor's story graph into runtime data and binds it to that actor's Story_ component
 * by reflection. ActorKnowledge is one named flag with a counter and trigger bookkeeping.
 * BuildAllActorStaticContent must run first: it recreates allActorsContent and has TaskImporter
 * fill each entry from a graphml file. BuildAllActorDynamicContent then, for each actor, binds
 * task methods, knowledge, properties and stories to component fields. It then resolves every
 * trigger's target across all actors and collects all knowledge into one name-sorted list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Reflection;

[Serializable]
public class ActorKnowledge
{
	public string name;
	public bool state;
	public Manager.Actors actorParent;
	public bool resetState;
	public KnowledgeType restartKnowledgeType;
	public int total;
	public int triggerLoop;
	public float triggerTime;
	public string triggerLog;
	[NonSerialized]
	public Camera frameCamera;
	public float frameDuration;
	
	public ActorKnowledge()
	{
		triggerLog = "000-000";
	}
	
	/// <summary>
	/// Clears only the runtime progress fields; name, actorParent, resetState, restartKnowledgeType
	/// and the frame settings are kept.
	/// </summary>
	public void ResetValues()
	{
		state = false;
		total = 0;
		triggerLoop = 0;
		triggerTime = 0.0f;
		triggerLog = "000-000";
	}
	
	/// <summary>
	/// Copies just the five progress fields that ResetValues clears, leaving this object's identity
	/// fields as they are.
	/// </summary>
	public void CloneForUpdate(ActorKnowledge selectedMasterKnowledge)
	{
		state = selectedMasterKnowledge.state;
		total = selectedMasterKnowledge.total;
		triggerLoop = selectedMasterKnowledge.triggerLoop;
		triggerTime = selectedMasterKnowledge.triggerTime;
		triggerLog = selectedMasterKnowledge.triggerLog;
	}
	
	/// <summary>
	/// Copies identity and progress fields but not frameCamera or frameDuration.
	/// </summary>
	public void Clone(ActorKnowledge selectedMasterKnowledge)
	{
		name = selectedMasterKnowledge.name;
		state = selectedMasterKnowledge.state;
		actorParent = selectedMasterKnowledge.actorParent;
		resetState = selectedMasterKnowledge.resetState;
		restartKnowledgeType = selectedMasterKnowledge.restartKnowledgeType;
		total = selectedMasterKnowledge.total;
		triggerLoop = selectedMasterKnowledge.triggerLoop;
		triggerTime = selectedMasterKnowledge.triggerTime;
		triggerLog = selectedMasterKnowledge.triggerLog;
	}

	/// <summary>
	/// Every constructor appends the new object to selectedList, so a list is built by constructing
	/// into it.
	/// </summary>
	public ActorKnowledge(KnowledgeType selectedRestartType, List<ActorKnowledge> selectedList)
	{
		name = selectedRestartType.ToString();
		// The name is the enum member with a lowercase first letter, e.g. KnowledgeType.RestartDay
		// gives restartDay.
		name = char.ToLowerInvariant(name[0]) + name.Substring(1);
		triggerLog = "000-000";
		state = false;

		restartKnowledgeType = selectedRestartType;

		selectedList.Add(this);
	}
	
	public ActorKnowledge(KnowledgeType selectedRestartType, string selectedName, int totalTrophyPoints, List<ActorKnowledge> selectedList)
	{
		name = selectedName;
		restartKnowledgeType = selectedRestartType;
		// total carries the trophy point value here; the other constructors leave it at 0.
		total = totalTrophyPoints;
		
		triggerLog = "000-000";
		state = false;

		selectedList.Add(this);
	}
	
	public ActorKnowledge(string selectedName, List<ActorKnowledge> selectedList, bool hasResetState)
	{
		name = selectedName;
		state = false;

		restartKnowledgeType = KnowledgeType.None;
		
		triggerLog = "000-000";
		
		// Only this constructor sets resetState; the others leave it false.
		resetState = hasResetState;

		selectedList.Add(this);
	}

	public ActorKnowledge(string selectedName, List<ActorKnowledge> selectedList)
	{
		name = selectedName;
		state = false;

		restartKnowledgeType = KnowledgeType.None;
		
		triggerLog = "000-000";

		selectedList.Add(this);
	}
}

public class Knowledge_Manager : MonoBehaviour
{
	//	ACTOR CONTENT
	[Header("Actor Content")]
	public List<ActorKnowledge> allActorKnowledge = new List<ActorKnowledge>();
	/// <summary>
	/// One entry per actor, recreated by BuildAllActorStaticContent and read by every later build
	/// step.
	/// </summary>
	public List<ActorContent> allActorsContent = new List<ActorContent>();
	/// <summary>
	/// Player knowledge whose restart type is not None, Trophy or RestartDay, appended during the
	/// dynamic build.
	/// </summary>
	public List<ActorKnowledge> allRestartKnowledgeList = new List<ActorKnowledge>();
	public ActorKnowledge lastRestartKnowledge;
	
    /// <summary>
    /// Recreates the five actor entries, then has TaskImporter populate each from its graphml file
    /// in list order.
    /// </summary>
    public void BuildAllActorStaticContent()
	{
		allActorsContent.Clear();
		new ActorContent(Manager.Actors.Player, "Story_Player.graphml", allActorsContent);
		new ActorContent(Manager.Actors.Wife, "Story_Wife.graphml", allActorsContent);
		new ActorContent(Manager.Actors.Cop, "Story_Cop.graphml", allActorsContent);
		new ActorContent(Manager.Actors.Father, "Story_Father.graphml", allActorsContent);
        new ActorContent(Manager.Actors.World, "Story_World.graphml", allActorsContent);

		foreach(ActorContent content in allActorsContent)
		{
			GetComponent<TaskImporter>().CreateActorStoryFromGraphMLFile(content.filename, content);
			if(content.actor == Manager.Actors.Wife)
			{
				// For the Wife only, each task's description becomes the DialogLine whose
				// audioKeyName equals the task name. With several matches the last one wins, and
				// with none the description is left unchanged.
				foreach(ActorTask task in content.taskList)
				{
					foreach(DialogLine dialogLine in GetComponent<Object_Manager>().availableTextLines)
					{
						if(dialogLine.audioKeyName == task.taskName)
						{
							task.description = dialogLine;
						}
					}
				}
			}
		}
	}
	
	public void BuildAllActorDynamicContent()
	{
		foreach(ActorContent content in allActorsContent)
		{
			// Each actor is paired with its own Story_ component type and instance. An actor
			// outside these five cases gets no pairing but still has its knowledge stamped below.
			switch(content.actor)
			{
				case Manager.Actors.Player:
					BuildSingleActorDynamicContent(content, typeof(Story_Player), GetComponent<Story_Player>() as MonoBehaviour);
				
					// Only the Player has a trophy list, and its trophies are tagged with the
					// Player as parent.
					foreach(ActorKnowledge knowledge in content.actorTrophyList)
					{
						knowledge.actorParent = content.actor;
					}
				break;
				case Manager.Actors.Wife:
					BuildSingleActorDynamicContent(content, typeof(Story_Wife), GetComponent<Story_Wife>() as MonoBehaviour);
				break;
				case Manager.Actors.Cop:
					BuildSingleActorDynamicContent(content, typeof(Story_Cop), GetComponent<Story_Cop>() as MonoBehaviour);
				break;
				case Manager.Actors.Father:
					BuildSingleActorDynamicContent(content, typeof(Story_Father), GetComponent<Story_Father>() as MonoBehaviour);
				break;
				case Manager.Actors.World:
					BuildSingleActorDynamicContent(content, typeof(Story_World), GetComponent<Story_World>() as MonoBehaviour);
				break;
			}
			
			// Stamping happens after the build because non-Player knowledge lists were just
			// rebuilt from the component's fields.
			foreach(ActorKnowledge knowledge in content.actorKnowledgeList)
			{
				knowledge.actorParent = content.actor;
			}
		}
		
		// Trigger targets are resolved in a separate pass because a trigger may point at another
		// actor's knowledge, which must already be paired.
		foreach(ActorContent content in allActorsContent)
		{
			AssignTargetPropertyToAllTriggerNodes(content);
		}
		
		allActorKnowledge.Clear();
		foreach(ActorContent content in allActorsContent)
		{
			foreach(ActorKnowledge knowledge in content.actorKnowledgeList)
			{
				allActorKnowledge.Add(knowledge);
			}
		}
		
		// OrderBy is stable, so entries with equal names keep actor order.
		allActorKnowledge = allActorKnowledge.OrderBy(t => t.name).ToList();
	}
	
	void BuildSingleActorDynamicContent(ActorContent actorContent, Type myClass, MonoBehaviour handler)
	{
		// The Player's knowledge and trophies come from Story_Player's own builder methods, while
		// every other actor's knowledge list is wiped and refilled from its component's fields.
		if(actorContent.actor == Manager.Actors.Player)
		{
			GetComponent<Story_Player>().BuildActorKnowledge(actorContent.actorKnowledgeList);
			GetComponent<Story_Player>().BuildActorTrophyList(actorContent.actorTrophyList);

			foreach(ActorKnowledge knowledge in actorContent.actorKnowledgeList)
			{
				if(knowledge.restartKnowledgeType != KnowledgeType.None && 
				knowledge.restartKnowledgeType != KnowledgeType.Trophy &&
				knowledge.restartKnowledgeType != KnowledgeType.RestartDay)
				{
					allRestartKnowledgeList.Add(knowledge);
				}
			}
		}
		

		DefineActorTaskListMethods(actorContent, handler);
		
		if(actorContent.actor != Manager.Actors.Player)
		{
			//	Wipe previous generation
			actorContent.actorKnowledgeList.Clear();
			PairActorKnowledgeVariables(actorContent.actorKnowledgeList, myClass, handler);
		}

		PairActorTriggerVariables(actorContent, myClass, handler);
		PairActorStoryVariables(actorContent, myClass, handler);
	}
	
	/// <summary>
	/// Collects the value of every public field of type ActorKnowledge on handler, renames each
	/// object to its field name, then sorts by name. Each such field must hold an instance, since a
	/// null value fails when its name is set.
	/// </summary>
	public void PairActorKnowledgeVariables(List<ActorKnowledge> actorKnowledgeList, Type myClass, MonoBehaviour handler)
	{
		foreach(FieldInfo field in myClass.GetFields())
		{
			if(field.FieldType == typeof(ActorKnowledge))
			{
				ActorKnowledge knowledge = (ActorKnowledge)field.GetValue(handler);
				knowledge.name = field.Name;
				actorKnowledgeList.Add(knowledge);
			}
		}
		
		actorKnowledgeList.Sort((x, y) => string.Compare(x.name, y.name));
	}
	
	void PairActorTriggerVariables(ActorContent actorContent, Type myClass, MonoBehaviour handler)
	{
		foreach(ActorProperty actorProperty in actorContent.storyActorPropertyList)
		{
			// Each graphml property needs a same-named public field on the component, which is
			// then set to the shared ActorProperty object; a missing field is logged and skipped.
			FieldInfo field = myClass.GetField(actorProperty.name);
			if(field == null)
			{
				Debug.LogError("PairActorTriggerVariables(): ERROR: " + myClass + " does not contain graphML actorProperty " +
				actorProperty.name + " (did you Build STATIC content with latest changes?)");
			}
			else
			{
				field.SetValue(handler, actorProperty);
			}
		}
	}
	
	void AssignTargetPropertyToAllTriggerNodes(ActorContent actorContent)
	{
		// Covers the actor's global triggers plus the monitor triggers of each story and each
		// task.
		AssignTargetPropertyToStoryTriggerNodes(actorContent.globalTriggerList, actorContent);
		
		foreach(Story storyContent in actorContent.storyList)
		{
			AssignTargetPropertyToStoryTriggerNodes(storyContent.monitorTriggerList, actorContent);
		}
		
		foreach(ActorTask taskContent in actorContent.taskList)
		{
			AssignTargetPropertyToStoryTriggerNodes(taskContent.monitorTriggerList, actorContent);
		}
	}
	
	void AssignTargetPropertyToStoryTriggerNodes(List<StoryTrigger> triggerList, ActorContent selectedActorContent)
	{
		if(triggerList.Count > 0)
		{
			foreach(StoryTrigger trigger in triggerList)
			{
				if(trigger.isActorKnowledge == true)
				{
					// The target list comes from the actor entry matching
					// targetActorKnowledgeActor; with several matches the last one is used, and
					// within it the first knowledge with the trigger's name wins.
					List<ActorKnowledge> targetActorKnowledgeList = null;
					
					foreach(ActorContent actorContent in allActorsContent)
					{
						if(actorContent.actor == trigger.targetActorKnowledgeActor)
						{
							targetActorKnowledgeList = actorContent.actorKnowledgeList;
						}
					}
					
					if(targetActorKnowledgeList == null)
					{
						Debug.LogError("ERROR: Story_" + selectedActorContent.actor + " could not find actorKnowledgeList for " +
						trigger.targetActorKnowledgeActor + " with knowledge " + trigger.name + "! (entryName: " + trigger.entryName + "[" + trigger.entryType.ToString() + "] - exitName - " + trigger.exitName + "[" + trigger.exitType.ToString() + "] )");
					}
					else
					{
						foreach(ActorKnowledge actorKnowledge in targetActorKnowledgeList)
						{
							if(trigger.name == actorKnowledge.name)
							{
								trigger.targetActorKnowledge = actorKnowledge;
								break;
							}
						}
					}
				}
				else
				{
					// Non-knowledge triggers are matched only against this actor's own properties,
					// and the first name match wins.
					foreach(ActorProperty actorProperty in selectedActorContent.storyActorPropertyList)
					{
						if(trigger.name == actorProperty.name)
						{
							trigger.targetActorProperty = actorProperty;
							break;
						}
					}
				}
				
				// Resolution is checked by an empty name on the target rather than by null, so
				// this check also runs after the missing-list error above.
				if(trigger.isActorKnowledge == true)
				{
					if(string.IsNullOrEmpty(trigger.targetActorKnowledge.name))
					{
						Debug.LogError("ERROR: Story_" + selectedActorContent.actor + " could not find ActorKnowledge [" + trigger.targetActorKnowledgeActor + "] " +
						trigger.name + " from TRIGGER! (entryName: " + trigger.entryName + "[" + trigger.entryType.ToString() + "] - exitName - " + trigger.exitName + "[" + trigger.exitType.ToString() + "] )");
					}
				}
				else
				{
					if(string.IsNullOrEmpty(trigger.targetActorProperty.name))
					{
						Debug.LogError("ERROR: Story_" + selectedActorContent.actor + " could not find ActorProperty: " +
						trigger.name + " from TRIGGER! (entryName: " + trigger.entryName + "[" + trigger.entryType.ToString() + "] - exitName - " + trigger.exitName + "[" + trigger.exitType.ToString() + "] )");
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Copies each graphml story into the component's own Story object named by its title, then
	/// replaces storyList with those component-owned objects. Stories without a matching field are
	/// dropped from storyList.
	/// </summary>
	void PairActorStoryVariables(ActorContent actorContent, Type myClass, MonoBehaviour handler)
	{
		List<Story> updateActorStoryList = new List<Story>();
		
		foreach(Story masterActorStory in actorContent.storyList)
		{		
			FieldInfo field = myClass.GetField(masterActorStory.title);
			if(field == null)
			{
				Debug.LogError("PairActorStoryVariables(): ERROR: " + myClass + " does not contain graphML actorProperty " +
				masterActorStory.title + " (did you Build STATIC content with latest changes?)");
			}
			else
			{
				Story localActorStory = (Story)field.GetValue(handler);
				localActorStory.Clone(masterActorStory);
				updateActorStoryList.Add(localActorStory);
			}
		}
		
		actorContent.storyList = updateActorStoryList;
	}
	
	void DefineActorTaskListMethods(ActorContent actorContent, MonoBehaviour handler)
	{
		foreach(ActorTask task in actorContent.taskList)
		{
			// A task named X is bound to a public method DoX on the handler's runtime type. The
			// method must match the taskMethod delegate signature, and a missing method is logged
			// and the task left unbound.
			string thisTaskMethod = "Do" + task.taskName;
			MethodInfo method = (handler.GetType()).GetMethod(thisTaskMethod);

			if(method != null)
			{
				task.taskAction = (taskMethod)Delegate.CreateDelegate(typeof(taskMethod), handler, method);
				if(task.taskAction == null)
				{
					Debug.LogError(task.taskName + " taskAction is null");
				}
			}
			else
			{
				Debug.LogError("DefineActorTaskListMethods() ERROR: " + actorContent.actor + " could not find method " + thisTaskMethod + "." );
			}
		}
	}
}
