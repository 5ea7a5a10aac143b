/*
 * Ways text is shown: dialog lines, emotions, single lines and thoughts.
 */
#pragma warning disable 108
public enum TextDisplayType {
	None = 0,
	DialogLine = 1,
	DialogEmotion = 2,
	SingleLine = 3,
	ActorEmotion = 4,
	ActorEmotionText = 5,
	Thought = 6
}
