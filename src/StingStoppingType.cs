/*
 * Reasons a music sting stops: a sequence, a new sting, a reset, or its end.
 */
#pragma warning disable 108
public enum StingStoppingType {
	StartingSequence = 0,
	StartingNewMusicSting = 1,
	ResetLevel = 2,
	CurrentStingHasFinished = 3,
}
