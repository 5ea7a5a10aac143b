/*
 * Counted statistics: word count, dialog word count and script count.
 */
#pragma warning disable 108
public enum StatType {
	WordCount = 0,
	DialogWordCount = 1,
	ScriptCount = 2
}
