/*
 * Talk moods from neutral to angry.
 */
#pragma warning disable 108
public enum TalkState {
	None = 0,
	Neutral = 1,
	Stressed = 2,
	Angry = 3,
	/// <summary>
	/// NULL equals None, so both are zero.
	/// </summary>
	NULL = None,
}
