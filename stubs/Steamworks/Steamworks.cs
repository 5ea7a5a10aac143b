// Stands in for Steamworks.NET (SteamUserStats) and its sample SteamManager component. No Steam client runs
// here, so SteamManager.Initialized stays false; the stats calls work on an in-memory set of achievements
// that lives as long as the program (nothing reaches Steam).
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		static readonly HashSet<string> achieved = new HashSet<string>();

		/// <summary>
		/// Returns true for any name here; Steam returns false for an achievement it does not know.
		/// </summary>
		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = achieved.Contains(pchName);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			achieved.Add(pchName);
			return true;
		}

		public static bool StoreStats() => true;

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			if (bAchievementsToo) achieved.Clear();
			return true;
		}
	}
}

public class SteamManager : MonoBehaviour
{
	/// <summary>Whether the Steam API came up; never here, as no Steam client runs.</summary>
	public static bool Initialized { get; private set; }

	void Awake()
	{
		Initialized = false;
		Debug.Log("[Steamworks.NET] No Steam client: SteamManager stays uninitialized.");
	}
}
