/*
 * Pocket watch sequences: none, observe-watch shake, or click shake.
 */
#pragma warning disable 108
public enum PocketWatchSequences {
	None = 0,
	ObserveWatchShake = 1,
	ClickShake = 2
}
