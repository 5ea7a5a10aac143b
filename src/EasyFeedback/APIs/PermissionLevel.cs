/*
 * Visibility levels org, private and public, numbered zero to two; @ escapes the keywords.
 */
#pragma warning disable 108
namespace EasyFeedback.APIs {
	public enum PermissionLevel {
		org = 0,
		@private = 1,
		@public = 2
	}
}
