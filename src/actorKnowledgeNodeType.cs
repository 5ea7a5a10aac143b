/*
 * Actor knowledge node actions (unlock, remove, update), with None at zero.
 */
#pragma warning disable 108
public enum actorKnowledgeNodeType {
	None = 0,
	Unlock = 1,
	Remove = 2,
	Update = 3
}
