/*
 * Serializable holder of one name string for each of eight label colours, one field per colour.
 */
#pragma warning disable 108
using System;

namespace EasyFeedback.APIs {
	[Serializable]
	public struct LabelNames {
		public string green;
		public string yellow;
		public string orange;
		public string red;
		public string purple;
		public string blue;
		public string sky;
		public string lime;
	}
}
