/*
 * Serialized trigger aimed at an actor property or, with isActorKnowledge, a knowledge entry, with
 * entry and exit targets; ResetValues clears only the total counter.
 */
using UnityEngine;

[System.Serializable]
public class StoryTrigger
{
	public string name;
	public bool isOneShot;
	public int total;
	public ActorProperty targetActorProperty;
	public ActorKnowledge targetActorKnowledge;
	public Manager.Actors targetActorKnowledgeActor;
	public bool isActorKnowledge;
	public bool desiredtargetState;
	public StoryTriggerType entryType;
	public string entryName;
	public StoryTriggerType exitType;
	public string exitName;
	public int exitId;

	public void ResetValues()
	{
		total = 0;
	}
}
