// Stand-in for Steamworks.NET's SteamUserStats (the player's Steam achievements): SetAchievement unlocks an
// achievement locally and StoreStats sends the unlocked ones on, here to a file in the game's data folder
// (Application.persistentDataPath/steam-achievements.txt, one name a line) that lasts between runs as the
// player's Steam record does. GetAchievement reads an achievement's state back.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		static readonly HashSet<string> unstored = new HashSet<string>();

		static string StoreFile { get { return Path.Combine(Application.persistentDataPath, "steam-achievements.txt"); } }

		static HashSet<string> Stored()
		{
			return File.Exists(StoreFile) ? new HashSet<string>(File.ReadAllLines(StoreFile).Where(l => l.Length > 0)) : new HashSet<string>();
		}

		/// <summary>Unlocks the achievement for this player; it is kept once StoreStats is called.</summary>
		public static bool SetAchievement(string pchName)
		{
			if (string.IsNullOrEmpty(pchName)) return false;
			unstored.Add(pchName);
			return true;
		}

		/// <summary>Sends the achievements unlocked since the last call to the player's record.</summary>
		public static bool StoreStats()
		{
			HashSet<string> stored = Stored();
			foreach (string name in unstored.Where(n => !stored.Contains(n)))
			{
				stored.Add(name);
				Debug.Log("Steam achievement stored: " + name);
			}
			unstored.Clear();
			Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
			File.WriteAllLines(StoreFile, stored.OrderBy(n => n));
			return true;
		}

		/// <summary>Whether the achievement is unlocked for this player, stored or not yet.</summary>
		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = unstored.Contains(pchName) || Stored().Contains(pchName);
			return true;
		}
	}
}
