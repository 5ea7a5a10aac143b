/*
 * Ways to talk: default, remotely, or by giving an object.
 */
#pragma warning disable 108
public enum TalkToType {
	Default = 0,
	TalkToRemotely = 1,
	GiveObject = 2
}
