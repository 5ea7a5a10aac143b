/*
 * Serialized node of a story graph: its content, the next step's id, content and name, plus fields
 * used by actor-property, knowledge or condition steps, whose true and false branches each have a
 * type, name and id.
 */
using UnityEngine;

[System.Serializable]
public class StoryStep
{
	public string contentName;
	public StoryStepContent content;

	public int nextStoryStepId;
	public StoryStepContent nextStoryStepContent;
	public string nextStoryStepName;

	public string parentStoryName;
	public int id;

	//Actor Type
	public string actorPropertyName;

	//Knowledge Type
	public Manager.Actors actorKnowledgeActor;
	public bool isActorKnowledge;

	//Condition Type
	public StoryStepContent trueType;
	public string trueName;
	public int trueNameId;
	public StoryStepContent falseType;
	public string falseName;
	public int falseNameId;
}
