// Stands in for the FMOD Core API (namespace FMOD): result codes, vectors, 3D attributes, native strings and
// sounds. Nothing is heard: a Sound made by System.createSound is a handle that remembers its source key and
// length, which the Studio stand-in (FMOD.Studio.cs) uses as the length of a programmer sound.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FMOD
{
	public enum RESULT
	{
		OK,
		ERR_INVALID_HANDLE,
		ERR_INVALID_PARAM,
		ERR_EVENT_NOTFOUND,
	}

	[Flags]
	public enum MODE : uint
	{
		DEFAULT = 0,
	}

	public struct VECTOR
	{
		public float x, y, z;
	}

	public struct ATTRIBUTES_3D
	{
		public VECTOR position;
	}

	/// <summary>Extra info for createSound; the stand-in needs none of it.</summary>
	public struct CREATESOUNDEXINFO
	{
	}

	/// <summary>A pointer to a native UTF-8 string, as FMOD hands names to callbacks.</summary>
	public struct StringWrapper
	{
		private IntPtr nativeUtf8Ptr;

		public StringWrapper(IntPtr ptr) { nativeUtf8Ptr = ptr; }

		public static implicit operator string(StringWrapper w) => w.nativeUtf8Ptr == IntPtr.Zero ? "" : Marshal.PtrToStringUTF8(w.nativeUtf8Ptr);

		public override string ToString() => this;

		static readonly Dictionary<string, IntPtr> interned = new Dictionary<string, IntPtr>();

		/// <summary>A native copy of the string that lives as long as the program (names of keys and markers).</summary>
		internal static IntPtr Intern(string s)
		{
			lock (interned)
			{
				if (!interned.TryGetValue(s, out IntPtr p))
					interned[s] = p = Marshal.StringToCoTaskMemUTF8(s);
				return p;
			}
		}
	}

	public struct Sound
	{
		public IntPtr handle;

		internal sealed class Data { public string key; public int lengthMs; }
		internal static readonly Dictionary<IntPtr, Data> live = new Dictionary<IntPtr, Data>();
		static long next;

		internal static IntPtr Create(string key, int lengthMs)
		{
			IntPtr h = new IntPtr(global::System.Threading.Interlocked.Increment(ref next));
			lock (live) live[h] = new Data { key = key, lengthMs = lengthMs };
			return h;
		}

		public RESULT release()
		{
			lock (live) return live.Remove(handle) ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}
	}

	/// <summary>The core system (RuntimeManager.CoreSystem).</summary>
	public struct System
	{
		public IntPtr handle;

		/// <summary>Makes a sound from a name (a native UTF-8 string, as SOUND_INFO.name_or_data gives it).</summary>
		public RESULT createSound(IntPtr name_or_data, MODE mode, ref CREATESOUNDEXINFO exinfo, out Sound sound)
		{
			sound = default;
			if (name_or_data == IntPtr.Zero) return RESULT.ERR_INVALID_PARAM;
			string key = Marshal.PtrToStringUTF8(name_or_data);
			if (!FMOD.Studio.Simulation.soundKeys.TryGetValue(key, out int length)) return RESULT.ERR_EVENT_NOTFOUND;
			sound.handle = Sound.Create(key, length);
			return RESULT.OK;
		}
	}
}
