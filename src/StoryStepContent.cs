/*
 * Serializable kinds of content in a story step.
 */
#pragma warning disable 108
using System;

[Serializable]
public enum StoryStepContent {
	None = 0,
	ActorPropertySplit = 1,
	ActorTask = 2,
	StoryReference = 3,
	ExitStory = 4,
	/// <summary>
	/// NONE equals None, so either spelling gives zero.
	/// </summary>
	NONE = None,
}
