/*
 * Who may act on something, from disabled through public; @public escapes the C# keyword.
 */
#pragma warning disable 108
namespace EasyFeedback.APIs {
	public enum AccessibilityLevel {
		disabled = 0,
		members = 1,
		observers = 2,
		org = 3,
		@public = 4
	}
}
