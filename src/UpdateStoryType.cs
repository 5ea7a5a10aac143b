/*
 * What prompts a story update: a trigger, a reference, or a dialog.
 */
#pragma warning disable 108
public enum UpdateStoryType {
	StoryTrigger = 0,
	StoryReference = 1,
	Dialog = 2
}
