/*
 * Story states Null, End, Panic, Reaction and Global, numbered zero to four.
 */
#pragma warning disable 108
public enum StoryState {
	Null = 0,
	End = 1,
	Panic = 2,
	Reaction = 3,
	Global = 4
}
