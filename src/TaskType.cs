/*
 * Task kinds: None, or ResumeStoredTask at one.
 */
#pragma warning disable 108
public enum TaskType {
	None = 0,
	ResumeStoredTask = 1
}
