/*
 * Property keys for graph nodes and edges, numbered zero to fourteen without gaps.
 */
#pragma warning disable 108
public enum graphProperties {
	nodegraphics = 0,
	StepType = 1,
	ScriptTitle = 2,
	stepResult = 3,
	stepDuration = 4,
	selectedActor = 5,
	NodeType = 6,
	knowledgeAvailability = 7,
	isDebug = 8,
	isReset = 9,
	StoreUpdate = 10,
	oneShot = 11,
	isActorKnowledge = 12,
	priority = 13,
	edgegraphics = 14
}
