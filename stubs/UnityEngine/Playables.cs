// Stand-in for UnityEngine.Playables (PlayableDirector, PlayableAsset, PlayState, DirectorWrapMode) and
// UnityEngine.Timeline.TimelineAsset. Here: nothing is animated; a director advances its time each frame while
// playing, and at the end of its asset's duration stops (raising `stopped`), loops or holds per its wrap mode.
// Stop raises `stopped` at once. The host gives a timeline its length with TimelineAsset.fixedDuration, and its signals
// (SignalEmitter markers) that the director sends, as its time passes them, to the SignalReceivers on its GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
	public enum PlayState { Paused = 0, Playing = 1 }
	public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }
	public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

	public abstract class PlayableAsset : ScriptableObject
	{
		public virtual double duration => 0.0;
	}

	public class PlayableDirector : Behaviour
	{
		[NonSerialized] bool m_AwakeDone;
		PlayState m_State;

		public PlayableAsset playableAsset { get; set; }
		public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
		public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
		public bool playOnAwake { get; set; } = true;
		public double time { get; set; }
		public double initialTime { get; set; }
		public double duration => playableAsset != null ? playableAsset.duration : 0.0;
		public PlayState state => m_State;

		public event Action<PlayableDirector> played;
		public event Action<PlayableDirector> paused;
		public event Action<PlayableDirector> stopped;

		public void Play() { m_AwakeDone = true; m_State = PlayState.Playing; played?.Invoke(this); }
		public void Play(PlayableAsset asset) { playableAsset = asset; time = initialTime; Play(); }
		public void Play(PlayableAsset asset, DirectorWrapMode mode) { extrapolationMode = mode; Play(asset); }
		public void Pause() { if (m_State != PlayState.Playing) return; m_State = PlayState.Paused; paused?.Invoke(this); }
		public void Resume() { if (m_State == PlayState.Playing) return; m_State = PlayState.Playing; played?.Invoke(this); }
		public void Stop()
		{
			bool wasPlaying = m_State == PlayState.Playing;
			m_State = PlayState.Paused;
			time = initialTime;
			if (wasPlaying) stopped?.Invoke(this);
		}

		internal override void EngineUpdate()
		{
			if (!m_AwakeDone) { m_AwakeDone = true; if (playOnAwake && playableAsset != null) Play(); }
			if (m_State != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual) return;
			double before = time;
			time += timeUpdateMode == DirectorUpdateMode.GameTime ? Time.deltaTime : Time.unscaledDeltaTime;
			if (playableAsset is Timeline.TimelineAsset timeline)
				foreach (Timeline.SignalEmitter marker in timeline.markers)
					if (marker.time >= before && marker.time < time)
						foreach (Timeline.SignalReceiver receiver in GetComponents<Timeline.SignalReceiver>()) receiver.Notify(marker.asset);
			double d = duration;
			if (time < d) return;
			switch (extrapolationMode)
			{
				case DirectorWrapMode.Loop: time = d > 0 ? time % d : 0; break;
				case DirectorWrapMode.Hold: time = d; break;
				default: Stop(); break;
			}
		}
	}
}

namespace UnityEngine.Timeline
{
	public class TimelineAsset : Playables.PlayableAsset
	{
		/// <summary>The length of the timeline, in seconds (the host sets it; there are no tracks here).</summary>
		public double fixedDuration { get; set; }
		public override double duration => fixedDuration;
		/// <summary>The signals of its marker track.</summary>
		public List<SignalEmitter> markers { get; } = new List<SignalEmitter>();
	}

	public class SignalAsset : ScriptableObject { }

	public class SignalEmitter
	{
		public double time;
		public SignalAsset asset;
	}

	/// <summary>Runs the reaction bound to each signal it is sent.</summary>
	public class SignalReceiver : MonoBehaviour
	{
		readonly Dictionary<SignalAsset, Events.UnityEvent> m_Reactions = new Dictionary<SignalAsset, Events.UnityEvent>();
		public void AddReaction(SignalAsset asset, Events.UnityEvent reaction) => m_Reactions[asset] = reaction;
		public void Notify(SignalAsset asset) { if (m_Reactions.TryGetValue(asset, out Events.UnityEvent reaction)) reaction.Invoke(); }
	}
}
