/*
 * Serializable wrapper that carries a single boolean in its _value field.
 */
#pragma warning disable 108
using System;

namespace EasyFeedback.APIs {
	[Serializable]
	public struct Subscribed {
		public bool _value;
	}
}
