/*
 * Rain intensity levels, plus a Paused state at value three.
 */
#pragma warning disable 108
public enum RainState {
	None = 0,
	Medium = 1,
	High = 2,
	Paused = 3
}
