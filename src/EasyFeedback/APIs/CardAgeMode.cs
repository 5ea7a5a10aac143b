/*
 * Two card aging modes: regular is zero and pirate is one.
 */
#pragma warning disable 108
namespace EasyFeedback.APIs {
	public enum CardAgeMode {
		regular = 0,
		pirate = 1
	}
}
