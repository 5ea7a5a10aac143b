// Stands in for FMOD for Unity (namespace FMODUnity): RuntimeManager, Settings, RuntimeUtils and
// EventNotFoundException. The runtime is initialized at once; a bank "loads" over one frame; events are made
// from paths through the Studio stand-in (FMOD.Studio.cs), buses keep mute and volume. Nothing is heard.
// For the host and tests: RuntimeManager.EventStarted reports each event that starts (path, and the audio-table
// key of its programmer sound or null), RuntimeManager.BusChanged each change of a bus's volume or mute; DefineEvent / DefineSound declare events and voice keys. Paths that
// were not defined are taken as events of the loaded banks (AcceptAnyEventPath): they play
// DefaultEventLengthMs, or until stopped when they begin with one of LoopingEventPaths.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
	public class EventNotFoundException : Exception
	{
		public string Path;

		public EventNotFoundException(string path) : base("[FMOD] Event not found: " + path) { Path = path; }
	}

	public class RuntimeManager : MonoBehaviour
	{
		#region Stand-in controls (host, tests)
		public static event Action<string, string> EventStarted
		{
			add { Simulation.started += value; }
			remove { Simulation.started -= value; }
		}

		/// <summary>Reports a bus whose volume or mute changes (path, volume, mute).</summary>
		public static event Action<string, float, bool> BusChanged
		{
			add { Simulation.busChanged += value; }
			remove { Simulation.busChanged -= value; }
		}

		public static bool AcceptAnyEventPath = true;
		public static int DefaultEventLengthMs = 2000;
		public static readonly List<string> LoopingEventPaths = new List<string>
		{
			"event:/Music/Music_", "event:/Sfx/Music/MusicLayers", "event:/Sfx/Music/Inventory", "event:/Sfx/Music/RadioSongs", "event:/Sfx/Ambience/",
		};

		/// <summary>Declares an event: its length in ms (0: plays until stopped), 3D, tempo for beat callbacks, markers (name → ms).</summary>
		public static void DefineEvent(string path, int lengthMs, bool is3D = false, float beatsPerMinute = 0f, IDictionary<string, int> markers = null)
		{
			Simulation.Define(path, lengthMs, is3D, beatsPerMinute, markers);
		}

		/// <summary>Declares a key of the audio tables (a voice line) and the length of its sound in ms.</summary>
		public static void DefineSound(string key, int lengthMs)
		{
			Simulation.soundKeys[key] = lengthMs;
		}
		#endregion

		static readonly HashSet<string> loadedBanks = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, int> loadingBanks = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		public static bool IsInitialized => true;

		public static FMOD.Studio.System StudioSystem => new FMOD.Studio.System { handle = new IntPtr(1) };

		public static FMOD.System CoreSystem => new FMOD.System { handle = new IntPtr(1) };

		public static void LoadBank(string bankName, bool loadSamples = false)
		{
			if (!loadedBanks.Contains(bankName)) loadingBanks[bankName] = Time.frameCount;
		}

		public static bool AnyBankLoading()
		{
			foreach (var bank in new List<string>(loadingBanks.Keys))
				if (loadingBanks[bank] < Time.frameCount) { loadingBanks.Remove(bank); loadedBanks.Add(bank); }
			return loadingBanks.Count > 0;
		}

		public static EventDescription GetEventDescription(string path)
		{
			if (string.IsNullOrEmpty(path)) throw new EventNotFoundException(path);
			if (!Simulation.eventsByPath.TryGetValue(path, out var d))
			{
				if (!AcceptAnyEventPath || !path.StartsWith("event:/", StringComparison.OrdinalIgnoreCase)) throw new EventNotFoundException(path);
				bool loops = LoopingEventPaths.Exists(p => path.StartsWith(p, StringComparison.OrdinalIgnoreCase));
				d = Simulation.Define(path, loops ? 0 : DefaultEventLengthMs, false, 0f, null);
			}
			return new EventDescription { handle = d.handle };
		}

		public static EventInstance CreateInstance(string path)
		{
			GetEventDescription(path);
			Simulation.Sync();
			return Simulation.Create(Simulation.eventsByPath[path]);
		}

		public static Bus GetBus(string path)
		{
			return new Bus { handle = Simulation.Bus(path) };
		}

		/// <summary>The instance follows the transform's position from now on.</summary>
		public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidBody)
		{
			if (!Simulation.instances.TryGetValue(instance.handle, out var i)) return;
			i.attachedTo = transform;
			if (transform != null) i.attributes = RuntimeUtils.To3DAttributes(transform.position);
		}
	}

	public class Settings : ScriptableObject
	{
		static Settings instance;

		public List<string> MasterBanks = new List<string> { "Master" };
		public List<string> Banks = new List<string>();

		public static Settings Instance => instance ??= CreateInstance<Settings>();
	}

	public static class RuntimeUtils
	{
		public static FMOD.ATTRIBUTES_3D To3DAttributes(Vector3 pos)
		{
			return new FMOD.ATTRIBUTES_3D { position = new FMOD.VECTOR { x = pos.x, y = pos.y, z = pos.z } };
		}
	}
}
