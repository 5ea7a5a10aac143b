// Stand-in for Unity's Mecanim animation API (Animator, AnimatorStateInfo, RuntimeAnimatorController,
// AnimationClip, Motion, HumanBodyBones). Nothing is posed or drawn. The Animator stores its parameters,
// per-layer weights and a current (and, during a cross-fade, next) state per layer; Play/CrossFade change the
// state; after the scripts' Update, normalizedTime advances by Time.deltaTime * speed / length, raising the clip's
// events (the controller's `events` table) that it passes, while the state plays (not once a cross-fade leaves it). No root motion.
// The state machine graph of a controller asset is not here: the host gives a RuntimeAnimatorController its
// entry state, clip lengths and a `transitions` callback that picks the next state from the parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Motion : Object { }

	public class AnimationClip : Motion
	{
		/// <summary>Length in seconds (the host sets it on its placeholder clips).</summary>
		public float length { get; set; } = 1f;
		public bool isLooping { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];

		// ---- the host's description of the controller asset (not part of Unity's API) ----
		/// <summary>State entered by each layer when the controller is assigned (full path or short name).</summary>
		public string[] entryStates = new string[0];
		/// <summary>Layer names, used to build full paths from short state names (default "Base Layer").</summary>
		public string[] layerNames = { "Base Layer" };
		/// <summary>Float parameter that multiplies the playback speed of every state (e.g. "MotionSpeed").</summary>
		public string speedParameter;
		/// <summary>Called each frame per layer outside a transition: returns the state to cross-fade into, or null.
		/// It reads the parameters with GetBool/GetInteger/... and consumes triggers with ResetTrigger.</summary>
		public Func<Animator, int, string> transitions;
		/// <summary>Length in seconds of the cross-fades started by `transitions`.</summary>
		public float transitionDuration = 0.1f;
		/// <summary>Raised when a layer starts entering a state (what a StateMachineBehaviour's OnStateEnter sees).</summary>
		public Action<Animator, AnimatorStateInfo, int> onStateEnter;
		/// <summary>The animation events of a state's clip, by the state's full path: each at its normalized time calls the
		/// function by name, with its int parameter, on the scripts beside the Animator (null or empty: none).</summary>
		public Func<string, AnimationEvent[]> events;
		/// <summary>The root motion of a state's clip, by the state's full path: how far the root moves, in its own space,
		/// over the whole clip (null or zero: in place).</summary>
		public Func<string, Vector3> motions;

		internal AnimationClip FindClip(int shortNameHash)
		{
			if (animationClips != null)
				foreach (AnimationClip clip in animationClips)
					if (clip != null && Animator.StringToHash(clip.name) == shortNameHash)
						return clip;
			return null;
		}
	}

	/// <summary>An event of a clip: at that normalized time the engine calls the function on the Animator's GameObject.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public AnimationEvent() { }
		public AnimationEvent(float time, string functionName, int intParameter = 0) { this.time = time; this.functionName = functionName; this.intParameter = intParameter; }
	}

	public struct AnimatorStateInfo
	{
		internal int m_FullPath, m_ShortName;
		internal float m_Time, m_Length, m_Speed, m_Multiplier;
		internal bool m_Loop;

		public int fullPathHash { get { return m_FullPath; } }
		public int shortNameHash { get { return m_ShortName; } }
		public float normalizedTime { get { return m_Time; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public float speedMultiplier { get { return m_Multiplier; } }
		public bool loop { get { return m_Loop; } }
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_FullPath || hash == m_ShortName;
		}
	}

	public enum HumanBodyBones
	{
		Hips, RightUpperLeg, LeftFoot, RightFoot, Spine, Neck, Head, RightShoulder, LeftUpperArm, RightUpperArm,
		LeftLowerArm, RightLowerArm, LeftHand, RightHand, RightIndexProximal
	}

	/// <summary>Advanced by the frame loop after the scripts' Update (EngineUpdate), then calls OnAnimatorMove.</summary>
	public class Animator : Behaviour
	{
		class StateRef { public int full, shortName; public float time, raised; }
		class Layer
		{
			public StateRef current = new StateRef(), next;
			public float weight, fade, fadeDuration;
		}
		class Runtime
		{
			public Animator owner;
			public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
			public readonly Dictionary<int, int> ints = new Dictionary<int, int>();
			public readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();   // bools and triggers
			public readonly Dictionary<int, Layer> layers = new Dictionary<int, Layer>();
		}

		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
		static uint[] s_Crc;

		RuntimeAnimatorController m_Controller;
		Runtime m_Runtime;

		public float speed = 1f;
		public bool applyRootMotion;

		// Instantiate copies fields: a clone gets its own runtime state, as a fresh Animator does.
		Runtime R
		{
			get
			{
				if (m_Runtime == null || m_Runtime.owner != this)
					m_Runtime = new Runtime { owner = this };
				return m_Runtime;
			}
		}

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; R.layers.Clear(); }
		}

		#region Hashes
		/// <summary>CRC-32 of the name: stable across runs; the name is remembered to resolve states from hashes.</summary>
		public static int StringToHash(string name)
		{
			if (name == null) name = "";
			if (s_Crc == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				s_Crc = table;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
				crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			int hash = unchecked((int)(crc ^ 0xFFFFFFFFu));
			lock (s_Names) s_Names[hash] = name;
			return hash;
		}

		/// <summary>The full path a hash was made from (null: never seen).</summary>
		static string NameOf(int hash)
		{
			lock (s_Names) return s_Names.TryGetValue(hash, out string name) ? name : null;
		}

		StateRef Resolve(int hash, int layer)
		{
			string name = NameOf(hash);
			if (name == null) return new StateRef { full = hash, shortName = hash };
			return Resolve(name, layer);
		}

		StateRef Resolve(string name, int layer)
		{
			if (name.IndexOf('.') < 0)
			{
				string[] names = m_Controller != null ? m_Controller.layerNames : null;
				string layerName = names != null && layer < names.Length ? names[layer] : (layer == 0 ? "Base Layer" : "Layer " + layer);
				return new StateRef { full = StringToHash(layerName + "." + name), shortName = StringToHash(name) };
			}
			return new StateRef { full = StringToHash(name), shortName = StringToHash(name.Substring(name.LastIndexOf('.') + 1)) };
		}
		#endregion

		#region Parameters
		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { R.floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return R.floats.TryGetValue(id, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { R.ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int v; return R.ints.TryGetValue(id, out v) ? v : 0; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { R.bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return R.bools.TryGetValue(id, out v) && v; }
		public void SetTrigger(string name) { SetBool(StringToHash(name), true); }
		public void SetTrigger(int id) { SetBool(id, true); }
		public void ResetTrigger(string name) { SetBool(StringToHash(name), false); }
		public void ResetTrigger(int id) { SetBool(id, false); }
		#endregion

		#region Layers and states
		Layer GetLayer(int index)
		{
			if (index < 0) index = 0;
			Layer layer;
			if (!R.layers.TryGetValue(index, out layer))
			{
				layer = new Layer { weight = index == 0 ? 1f : 0f };
				R.layers[index] = layer;
				string[] entries = m_Controller != null ? m_Controller.entryStates : null;
				if (entries != null && index < entries.Length && !string.IsNullOrEmpty(entries[index]))
				{
					layer.current = Resolve(entries[index], index);
					Entered(layer.current, index);
				}
			}
			return layer;
		}

		public void SetLayerWeight(int layerIndex, float weight) { GetLayer(layerIndex).weight = weight; }
		public float GetLayerWeight(int layerIndex) { return GetLayer(layerIndex).weight; }

		float LengthOf(StateRef s)
		{
			AnimationClip clip = m_Controller != null ? m_Controller.FindClip(s.shortName) : null;
			return clip != null && clip.length > 0f ? clip.length : 1f;
		}

		AnimatorStateInfo Info(StateRef s)
		{
			if (s == null) return default(AnimatorStateInfo);
			AnimationClip clip = m_Controller != null ? m_Controller.FindClip(s.shortName) : null;
			return new AnimatorStateInfo
			{
				m_FullPath = s.full, m_ShortName = s.shortName, m_Time = s.time, m_Length = LengthOf(s),
				m_Speed = 1f, m_Multiplier = SpeedMultiplier(), m_Loop = clip != null && clip.isLooping
			};
		}

		float SpeedMultiplier()
		{
			return m_Controller != null && !string.IsNullOrEmpty(m_Controller.speedParameter) ? GetFloat(m_Controller.speedParameter) : 1f;
		}

		void Entered(StateRef s, int layer)
		{
			if (m_Controller != null && m_Controller.onStateEnter != null)
				m_Controller.onStateEnter(this, Info(s), layer);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(GetLayer(layerIndex).current); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return Info(GetLayer(layerIndex).next); }
		public bool IsInTransition(int layerIndex) { return GetLayer(layerIndex).next != null; }

		void Play(StateRef target, int layerIndex, float normalizedTime)
		{
			Layer layer = GetLayer(layerIndex);
			bool same = target == null || target.full == layer.current.full;
			if (target != null && !same) layer.current = target;
			layer.next = null;
			if (!float.IsNegativeInfinity(normalizedTime)) layer.current.time = normalizedTime;
			else if (!same) layer.current.time = 0f;
			if (!same) Entered(layer.current, Math.Max(layerIndex, 0));
		}

		/// <summary>stateNameHash 0 keeps the current state and only sets its time.</summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(stateNameHash == 0 ? null : Resolve(stateNameHash, Math.Max(layer, 0)), layer, normalizedTime);
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(Resolve(stateName, Math.Max(layer, 0)), layer, normalizedTime);
		}

		void CrossFade(StateRef target, float seconds, int layerIndex, float normalizedOffset)
		{
			Layer layer = GetLayer(layerIndex);
			target.time = float.IsNegativeInfinity(normalizedOffset) ? 0f : normalizedOffset;
			if (seconds <= 0f)
			{
				layer.current = target;
				layer.next = null;
			}
			else
			{
				layer.next = target;
				layer.fade = 0f;
				layer.fadeDuration = seconds;
			}
			Entered(target, Math.Max(layerIndex, 0));
		}

		public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
		{
			StateRef s = Resolve(stateHashName, Math.Max(layer, 0));
			CrossFade(s, fixedTransitionDuration, layer, fixedTimeOffset / LengthOf(s));
		}

		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
		{
			CrossFadeInFixedTime(StringToHash(stateName), fixedTransitionDuration, layer, fixedTimeOffset);
		}

		/// <summary>The duration is a fraction of the current state's length.</summary>
		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
		{
			CrossFade(Resolve(stateHashName, Math.Max(layer, 0)), normalizedTransitionDuration * LengthOf(GetLayer(layer).current), layer, normalizedTimeOffset);
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
		{
			CrossFade(StringToHash(stateName), normalizedTransitionDuration, layer, normalizedTimeOffset);
		}
		#endregion

		#region Body and root motion
		/// <summary>The child transform named after the bone (exactly, or ending in it after ':', ' ' or '_'), else null.</summary>
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			return FindBone(transform, humanBoneId.ToString());
		}

		static Transform FindBone(Transform parent, string bone)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				string n = child.name;
				if (n == bone || (n.EndsWith(bone, StringComparison.Ordinal) && ":_ ".IndexOf(n[n.Length - bone.Length - 1]) >= 0))
					return child;
				Transform found = FindBone(child, bone);
				if (found != null) return found;
			}
			return null;
		}

		// Root motion: the base layer's state moves the root by its clip's motion as its time passes (no turns).
		Vector3 m_DeltaPosition;
		public Vector3 deltaPosition { get { return m_DeltaPosition; } }
		public Quaternion deltaRotation { get { return Quaternion.identity; } }
		public Vector3 rootPosition { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rootRotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>No MatchTarget runs here, so no target match is ever in progress.</summary>
		public bool isMatchingTarget { get { return false; } }
		#endregion

		#region Frame update
		// The state's time moves on; the events of its clip that the time passes are raised, once per loop of the clip
		// (a time set back by Play, as a synced door is, does not raise them again), while the state plays: a state
		// being left in a cross-fade raises none.
		void Advance(StateRef state, float step, bool playing)
		{
			float from = Math.Max(state.time, state.raised);
			state.time += step;
			if (state.time <= from) return;
			state.raised = state.time;
			if (!playing || m_Controller == null || m_Controller.events == null || step <= 0f) return;
			string name = NameOf(state.full);
			if (name == null) return;
			AnimationEvent[] clipEvents = m_Controller.events(name);
			if (clipEvents == null) return;
			foreach (AnimationEvent e in clipEvents)
			{
				float at = Mathf.Floor(from) + e.time;
				if (at < from || (at == from && from > 0f)) at += 1f;
				if (at > state.time || (at >= 1f && !IsLoop(state))) continue;
				RaiseEvent(e);
			}
		}

		Vector3 RootMotion(StateRef state, float before)
		{
			if (m_Controller == null || m_Controller.motions == null) return Vector3.zero;
			string name = NameOf(state.full);
			if (name == null) return Vector3.zero;
			float done = IsLoop(state) ? state.time - before : Mathf.Clamp01(state.time) - Mathf.Clamp01(before);
			return transform.rotation * (m_Controller.motions(name) * done);
		}

		bool IsLoop(StateRef state)
		{
			AnimationClip clip = m_Controller != null ? m_Controller.FindClip(state.shortName) : null;
			return clip != null && clip.isLooping;
		}

		void RaiseEvent(AnimationEvent e)
		{
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
			{
				if (!script.isActiveAndEnabled) continue;
				MethodInfo m = null;
				for (Type t = script.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(int) }, null)
						?? t.GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try { m.Invoke(script, m.GetParameters().Length == 1 ? new object[] { e.intParameter } : null); }
				catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			}
		}

		internal override void EngineUpdate()
		{
			if (!isActiveAndEnabled) return;
			GetLayer(0);
			if (m_Controller != null && m_Controller.entryStates != null)
				for (int i = 1; i < m_Controller.entryStates.Length; i++) GetLayer(i);
			float dt = Time.deltaTime * speed;
			float multiplier = SpeedMultiplier();
			foreach (int index in new List<int>(R.layers.Keys))
			{
				Layer layer = R.layers[index];
				float before = layer.current.time;
				Advance(layer.current, dt * multiplier / LengthOf(layer.current), layer.next == null);
				if (index == 0) m_DeltaPosition = RootMotion(layer.current, before);
				if (layer.next != null)
				{
					Advance(layer.next, dt * multiplier / LengthOf(layer.next), true);
					layer.fade += dt;
					if (layer.fade >= layer.fadeDuration)
					{
						layer.current = layer.next;
						layer.next = null;
					}
				}
				else if (m_Controller != null && m_Controller.transitions != null)
				{
					string target = m_Controller.transitions(this, index);
					if (!string.IsNullOrEmpty(target))
						CrossFade(Resolve(target, index), m_Controller.transitionDuration, index, 0f);
				}
			}
			// The engine then lets scripts beside the Animator take over root motion.
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
			{
				if (!script.isActiveAndEnabled) continue;
				MethodInfo m = script.GetType().GetMethod("OnAnimatorMove", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try { m.Invoke(script, null); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}
		#endregion
	}
}
