/*
 * Trigger kinds for a story update.
 */
#pragma warning disable 108
public enum StoryTriggerType {
	State = 0,
	Story = 1,
	ActorTask = 2,
	/// <summary>
	/// Global shares zero with State, so the two compare equal.
	/// </summary>
	Global = State,
}
