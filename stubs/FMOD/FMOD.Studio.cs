// Stands in for the FMOD Studio API (namespace FMOD.Studio): events, their instances, buses and the studio
// system. Nothing is heard. Handles point into the tables of Simulation below, so copies of a struct share one
// instance as in FMOD. An instance keeps its parameters, volume, pitch, pause, 3D position and user data;
// start() makes it PLAYING, stop() STOPPED; its timeline runs on Time.unscaledTime (times pitch, not while
// paused) and it stops by itself at the end of its event's length (length 0: it plays until stopped). The
// callbacks the code registers are called with the types in its mask: CREATE_PROGRAMMER_SOUND on start (the
// sound made there gives the event its length), DESTROY_PROGRAMMER_SOUND on stop, TIMELINE_BEAT and
// TIMELINE_MARKER as the timeline passes them, DESTROYED when a released instance is stopped.
// Events and sound keys come from FMODUnity.RuntimeManager (DefineEvent, DefineSound).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace FMOD.Studio
{
	/// <summary>
	/// Only PLAYING and STOPPED exist here, and STOPPED has a different number than in FMOD, which
	/// also reports STARTING, STOPPING and SUSTAINING.
	/// </summary>
	public enum PLAYBACK_STATE { PLAYING, STOPPED }

	public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

	/// <summary>
	/// These flag values are not FMOD's, and FMOD's other callback types, such as CREATED, STARTED
	/// and STOPPED, are absent.
	/// </summary>
	[Flags]
	public enum EVENT_CALLBACK_TYPE : uint
	{
		CREATE_PROGRAMMER_SOUND = 0x1,
		DESTROY_PROGRAMMER_SOUND = 0x2,
		TIMELINE_MARKER = 0x4,
		TIMELINE_BEAT = 0x8,
		DESTROYED = 0x10,
		ALL = 0xFFFFFFFF,
	}

	public delegate RESULT EVENT_CALLBACK(EVENT_CALLBACK_TYPE type, IntPtr _event, IntPtr parameters);

	public struct PARAMETER_ID
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct PROGRAMMER_SOUND_PROPERTIES
	{
		public IntPtr sound;
		public int subsoundIndex;
	}

	public struct SOUND_INFO
	{
		public IntPtr name_or_data;
		public MODE mode;
		public CREATESOUNDEXINFO exinfo;
		public int subsoundindex;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct TIMELINE_BEAT_PROPERTIES
	{
		public int bar;
		public int beat;
		public int position;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct TIMELINE_MARKER_PROPERTIES
	{
		public StringWrapper name;
		public int position;
	}

	public struct EventDescription
	{
		public IntPtr handle;

		RESULT Get(out Simulation.Description d) => Simulation.descriptions.TryGetValue(handle, out d) ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;

		public RESULT getPath(out string path) { RESULT r = Get(out var d); path = d?.path; return r; }
		public RESULT getID(out Guid id) { RESULT r = Get(out var d); id = d?.id ?? Guid.Empty; return r; }
		public RESULT getLength(out int length) { RESULT r = Get(out var d); length = d?.lengthMs ?? 0; return r; }
		public RESULT is3D(out bool is3D) { RESULT r = Get(out var d); is3D = d != null && d.is3D; return r; }
		public RESULT getInstanceCount(out int count) { RESULT r = Get(out var d); count = d?.instanceCount ?? 0; return r; }
	}

	public struct EventInstance
	{
		public IntPtr handle;

		public EventInstance(IntPtr ptr) { handle = ptr; }

		Simulation.Instance Data => handle != IntPtr.Zero && Simulation.instances.TryGetValue(handle, out var i) ? i : null;

		public bool isValid() => Data != null;
		public void clearHandle() { handle = IntPtr.Zero; }

		public RESULT getDescription(out EventDescription description)
		{
			var i = Data;
			description = new EventDescription { handle = i != null ? i.desc.handle : IntPtr.Zero };
			return i != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}

		public RESULT start()
		{
			var i = Data; if (i == null) return RESULT.ERR_INVALID_HANDLE;
			Simulation.Start(i);
			return RESULT.OK;
		}

		/// <summary>
		/// The mode is ignored, so both modes stop at once; in FMOD, ALLOWFADEOUT lets fade-outs
		/// play first.
		/// </summary>
		public RESULT stop(STOP_MODE mode)
		{
			var i = Data; if (i == null) return RESULT.ERR_INVALID_HANDLE;
			Simulation.Sync();
			Simulation.Stop(i);
			return RESULT.OK;
		}

		/// <summary>Frees the instance once it has stopped (at once when it isn't playing).</summary>
		public RESULT release()
		{
			var i = Data; if (i == null) return RESULT.ERR_INVALID_HANDLE;
			i.releaseRequested = true;
			if (!i.playing) Simulation.Destroy(i);
			return RESULT.OK;
		}

		public RESULT getPlaybackState(out PLAYBACK_STATE state)
		{
			Simulation.Sync();
			var i = Data;
			state = i != null && i.playing ? PLAYBACK_STATE.PLAYING : PLAYBACK_STATE.STOPPED;
			return i != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}

		public RESULT getPaused(out bool paused) { var i = Data; paused = i != null && i.paused; return Res(i); }

		public RESULT setPaused(bool paused)
		{
			Simulation.Sync();
			var i = Data; if (i != null) i.paused = paused;
			return Res(i);
		}

		public RESULT getVolume(out float volume, out float finalvolume)
		{
			var i = Data;
			// finalvolume only repeats the set volume; in FMOD it is the combined volume after
			// automation and modulation.
			volume = finalvolume = i != null ? i.volume : 0f;
			return Res(i);
		}

		public RESULT setVolume(float volume) { var i = Data; if (i != null) i.volume = volume; return Res(i); }

		public RESULT setPitch(float pitch)
		{
			Simulation.Sync();
			var i = Data; if (i != null) i.pitch = pitch;
			return Res(i);
		}

		public RESULT getParameterByName(string name, out float value) => getParameterByName(name, out value, out _);

		/// <summary>
		/// An unknown parameter name reads as 0 with OK here; FMOD returns ERR_EVENT_NOTFOUND.
		/// </summary>
		public RESULT getParameterByName(string name, out float value, out float finalvalue)
		{
			var i = Data;
			value = 0f;
			if (i != null) i.parameters.TryGetValue(name, out value);
			finalvalue = value;
			return Res(i);
		}

		/// <summary>
		/// Any name is stored, and ignoreseekspeed is ignored, so a value takes effect at once;
		/// FMOD rejects names the event does not define and applies seek speed unless told not to.
		/// </summary>
		public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
		{
			var i = Data; if (i != null) i.parameters[name] = value;
			return Res(i);
		}

		public RESULT getTimelinePosition(out int position)
		{
			Simulation.Sync();
			var i = Data;
			position = i != null ? (int)i.positionMs : 0;
			return Res(i);
		}

		public RESULT setTimelinePosition(int position)
		{
			Simulation.Sync();
			var i = Data; if (i != null) i.positionMs = Math.Max(0, position);
			return Res(i);
		}

		public RESULT getUserData(out IntPtr userdata) { var i = Data; userdata = i != null ? i.userData : IntPtr.Zero; return Res(i); }
		public RESULT setUserData(IntPtr userdata) { var i = Data; if (i != null) i.userData = userdata; return Res(i); }

		public RESULT setCallback(EVENT_CALLBACK callback, EVENT_CALLBACK_TYPE callbackmask = EVENT_CALLBACK_TYPE.ALL)
		{
			var i = Data;
			if (i != null) { i.callback = callback; i.callbackMask = callbackmask; }
			return Res(i);
		}

		public RESULT get3DAttributes(out ATTRIBUTES_3D attributes)
		{
			Simulation.Sync();
			var i = Data;
			attributes = i != null ? i.attributes : default;
			return Res(i);
		}

		public RESULT set3DAttributes(ATTRIBUTES_3D attributes) { var i = Data; if (i != null) i.attributes = attributes; return Res(i); }

		static RESULT Res(Simulation.Instance i) => i != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
	}

	public struct Bus
	{
		public IntPtr handle;

		public RESULT getMute(out bool mute) { bool ok = Simulation.buses.TryGetValue(handle, out var b); mute = ok && b.mute; return ok ? RESULT.OK : RESULT.ERR_INVALID_HANDLE; }
		public RESULT setMute(bool mute) { if (!Simulation.buses.TryGetValue(handle, out var b)) return RESULT.ERR_INVALID_HANDLE; bool changed = b.mute != mute; b.mute = mute; if (changed) Simulation.busChanged?.Invoke(b.path, b.volume, b.mute); return RESULT.OK; }
		public RESULT getVolume(out float volume) { bool ok = Simulation.buses.TryGetValue(handle, out var b); volume = ok ? b.volume : 0f; return ok ? RESULT.OK : RESULT.ERR_INVALID_HANDLE; }
		public RESULT setVolume(float volume) { if (!Simulation.buses.TryGetValue(handle, out var b)) return RESULT.ERR_INVALID_HANDLE; bool changed = b.volume != volume; b.volume = volume; if (changed) Simulation.busChanged?.Invoke(b.path, b.volume, b.mute); return RESULT.OK; }
	}

	/// <summary>The studio system (RuntimeManager.StudioSystem): audio-table keys and global parameters.</summary>
	public struct System
	{
		public IntPtr handle;

		/// <summary>OK for a key of the audio tables (RuntimeManager.DefineSound); name_or_data is the key as a native string.</summary>
		public RESULT getSoundInfo(string key, out SOUND_INFO info)
		{
			info = default;
			if (key == null || !Simulation.soundKeys.ContainsKey(key)) return RESULT.ERR_EVENT_NOTFOUND;
			// Only name_or_data is filled in, and mode, exinfo and subsoundindex stay at their
			// defaults; FMOD fills them from the bank's audio table.
			info.name_or_data = StringWrapper.Intern(key);
			return RESULT.OK;
		}

		public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
		{
			Simulation.globalParameters[name] = value;
			return RESULT.OK;
		}
	}

	/// <summary>The state behind the handles, and the timeline clock.</summary>
	internal static class Simulation
	{
		internal sealed class Description
		{
			public IntPtr handle;
			public string path;
			public Guid id;
			public int lengthMs;
			public bool is3D;
			public float beatsPerMinute;
			public IDictionary<string, int> markers;
			public int instanceCount;
		}

		internal sealed class Instance
		{
			public IntPtr handle;
			public Description desc;
			public readonly Dictionary<string, float> parameters = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
			public float volume = 1f, pitch = 1f;
			public bool paused, playing, releaseRequested;
			public double positionMs;
			public IntPtr userData;
			public EVENT_CALLBACK callback;
			public EVENT_CALLBACK_TYPE callbackMask;
			public ATTRIBUTES_3D attributes;
			public UnityEngine.Transform attachedTo;
			public IntPtr programmerSound;
			public int soundLengthMs;
		}

		internal sealed class BusState { public string path; public bool mute; public float volume = 1f; }

		internal static readonly Dictionary<string, Description> eventsByPath = new Dictionary<string, Description>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<IntPtr, Description> descriptions = new Dictionary<IntPtr, Description>();
		internal static readonly Dictionary<IntPtr, Instance> instances = new Dictionary<IntPtr, Instance>();
		internal static readonly Dictionary<string, IntPtr> busesByPath = new Dictionary<string, IntPtr>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<IntPtr, BusState> buses = new Dictionary<IntPtr, BusState>();
		internal static readonly Dictionary<string, int> soundKeys = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, float> globalParameters = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
		internal static Action<string, string> started;
		internal static Action<string, float, bool> busChanged;

		static long nextHandle;
		static float lastTime = float.NaN;

		internal static IntPtr NewHandle() => new IntPtr(++nextHandle);

		internal static Description Define(string path, int lengthMs, bool is3D, float beatsPerMinute, IDictionary<string, int> markers)
		{
			if (!eventsByPath.TryGetValue(path, out var d))
			{
				// The id is an MD5 hash of the lower-cased path, not the GUID stored in a bank, so
				// it will not match FMOD's id for the same event.
				d = new Description { handle = NewHandle(), path = path, id = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(path.ToLowerInvariant()))) };
				eventsByPath[path] = d;
				descriptions[d.handle] = d;
			}
			d.lengthMs = Math.Max(0, lengthMs);
			d.is3D = is3D;
			d.beatsPerMinute = beatsPerMinute;
			d.markers = markers;
			return d;
		}

		internal static IntPtr Bus(string path)
		{
			if (!busesByPath.TryGetValue(path, out IntPtr h))
			{
				busesByPath[path] = h = NewHandle();
				buses[h] = new BusState { path = path };
			}
			return h;
		}

		internal static EventInstance Create(Description d)
		{
			var i = new Instance { handle = NewHandle(), desc = d };
			instances[i.handle] = i;
			d.instanceCount++;
			return new EventInstance(i.handle);
		}

		internal static void Start(Instance i)
		{
			Sync();
			if (i.playing) Stop(i);
			i.playing = true;
			i.positionMs = 0;
			i.soundLengthMs = 0;
			string soundKey = null;
			// The programmer-sound callback runs once, at start; in FMOD it runs when a programmer
			// instrument on the timeline is triggered.
			if (Wants(i, EVENT_CALLBACK_TYPE.CREATE_PROGRAMMER_SOUND))
			{
				var props = Call(i, EVENT_CALLBACK_TYPE.CREATE_PROGRAMMER_SOUND, new PROGRAMMER_SOUND_PROPERTIES());
				if (props.sound != IntPtr.Zero && Sound.live.TryGetValue(props.sound, out var s))
				{
					i.programmerSound = props.sound;
					i.soundLengthMs = s.lengthMs;
					soundKey = s.key;
				}
			}
			started?.Invoke(i.desc.path, soundKey);
		}

		internal static void Stop(Instance i)
		{
			if (!i.playing) return;
			i.playing = false;
			if (i.programmerSound != IntPtr.Zero)
			{
				var props = new PROGRAMMER_SOUND_PROPERTIES { sound = i.programmerSound };
				i.programmerSound = IntPtr.Zero;
				if (Wants(i, EVENT_CALLBACK_TYPE.DESTROY_PROGRAMMER_SOUND)) Call(i, EVENT_CALLBACK_TYPE.DESTROY_PROGRAMMER_SOUND, props);
				else new Sound { handle = props.sound }.release();
			}
			if (i.releaseRequested) Destroy(i);
		}

		internal static void Destroy(Instance i)
		{
			if (!instances.ContainsKey(i.handle)) return;
			if (Wants(i, EVENT_CALLBACK_TYPE.DESTROYED)) Invoke(i, EVENT_CALLBACK_TYPE.DESTROYED, IntPtr.Zero);
			instances.Remove(i.handle);
			i.desc.instanceCount--;
		}

		/// <summary>Runs every playing timeline up to Time.unscaledTime.</summary>
		internal static void Sync()
		{
			// Timelines advance, and beat, marker and end callbacks fire, only when some call
			// reaches Sync, on the caller's thread; FMOD advances them in its own update, whether
			// or not the game queries the instance.
			float now = UnityEngine.Time.unscaledTime;
			float dt = float.IsNaN(lastTime) ? 0f : now - lastTime;
			lastTime = now;
			foreach (var i in new List<Instance>(instances.Values))
			{
				if (i.attachedTo != null)
				{
					UnityEngine.Vector3 p = i.attachedTo.position;
					i.attributes.position = new VECTOR { x = p.x, y = p.y, z = p.z };
				}
				if (i.playing && !i.paused && dt > 0f) Advance(i, dt * 1000.0 * i.pitch);
			}
		}

		static void Advance(Instance i, double ms)
		{
			double from = i.positionMs, to = from + ms;
			int length = i.soundLengthMs > 0 ? i.soundLengthMs : i.desc.lengthMs;
			bool ends = length > 0 && to >= length;
			if (ends) to = length;
			i.positionMs = to;
			if (i.desc.beatsPerMinute > 0f && Wants(i, EVENT_CALLBACK_TYPE.TIMELINE_BEAT))
			{
				double beatMs = 60000.0 / i.desc.beatsPerMinute;
				// Beats come from one fixed tempo, with four beats to a bar; FMOD follows the
				// tempo and time-signature markers on the event's timeline.
				for (long k = (long)Math.Ceiling(from / beatMs); k * beatMs < to && i.playing; k++)
					Call(i, EVENT_CALLBACK_TYPE.TIMELINE_BEAT, new TIMELINE_BEAT_PROPERTIES { bar = (int)(k / 4) + 1, beat = (int)(k % 4) + 1, position = (int)(k * beatMs) });
			}
			if (i.desc.markers != null && Wants(i, EVENT_CALLBACK_TYPE.TIMELINE_MARKER))
				foreach (var m in i.desc.markers)
					if (m.Value >= from && m.Value < to && i.playing)
						Call(i, EVENT_CALLBACK_TYPE.TIMELINE_MARKER, new TIMELINE_MARKER_PROPERTIES { name = new StringWrapper(StringWrapper.Intern(m.Key)), position = m.Value });
			if (ends) Stop(i);
		}

		static bool Wants(Instance i, EVENT_CALLBACK_TYPE type) => i.callback != null && (i.callbackMask & type) != 0;

		/// <summary>Calls the instance's callback with the properties in native memory, and returns them as it left them.</summary>
		static T Call<T>(Instance i, EVENT_CALLBACK_TYPE type, T props) where T : struct
		{
			IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
			try
			{
				Marshal.StructureToPtr(props, p, false);
				Invoke(i, type, p);
				return Marshal.PtrToStructure<T>(p);
			}
			finally { Marshal.FreeHGlobal(p); }
		}

		static void Invoke(Instance i, EVENT_CALLBACK_TYPE type, IntPtr parameters)
		{
			try { i.callback(type, i.handle, parameters); }
			catch (Exception e) { UnityEngine.Debug.LogException(e); }
		}
	}
}
