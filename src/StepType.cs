/*
 * Serializable kinds of script step, covering dialog titles and text lines, audio, animations,
 * waits, actor knowledge changes, and control flow between dialogs and scripts, numbered zero to
 * twenty-four without gaps.
 */
#pragma warning disable 108
using System;

[Serializable]
public enum StepType {
	None = 0,
	ScriptTitle = 1,
	DialogTitle = 2,
	EndOfDialog = 3,
	TextLine = 4,
	TextLineEmotion = 5,
	PlayAudio = 6,
	PlayAudioOverlap = 7,
	ActorStory = 8,
	ResumeStoredTask = 9,
	ActorKnowledgeChange = 10,
	ActorKnowledgeChangeImmediately = 11,
	PlayAnimOwner = 12,
	PlayAnimJoiner = 13,
	Wait = 14,
	ExecuteScriptActorKnowledge = 15,
	RemoveCurrentDialog = 16,
	GoToDialog = 17,
	UpdateCurrentDialogScript = 18,
	ExecuteScript = 19,
	DialogExitScript = 20,
	DialogNeverAvailable = 21,
	ScriptEnd = 22,
	PlayerAction = 23,
	DoesNotGreyOut = 24
}
