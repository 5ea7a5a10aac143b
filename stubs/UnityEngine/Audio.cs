// Stand-in for Unity's AudioClip and UnityEngine.Audio.AudioResource. The game's sound goes through FMOD;
// these are only the asset types that Resources.Load is asked for (a placeholder made by the host, or null).
namespace UnityEngine.Audio
{
	public class AudioResource : Object { }
}

namespace UnityEngine
{
	public class AudioClip : Audio.AudioResource
	{
		public float length { get; set; }
	}
}
