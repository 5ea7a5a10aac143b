/*
 * Log upload contexts: resume, restart, new game and debug.
 */
#pragma warning disable 108
public enum UploadLogType {
	Resume = 0,
	Restart = 1,
	NewGame = 2,
	Debug = 3
}
