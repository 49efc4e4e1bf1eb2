// Stand-in for Google Play Games' PlayGamesPlatform: Activate makes it the Social platform. No Google Play
// service is reachable here, so its local user's sign-in is refused (the callback gets false).
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		/// <summary>Writes the platform's steps to the log when set.</summary>
		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: activated");
			return Instance;
		}

		readonly SignedOutUser user = new SignedOutUser();

		public ILocalUser localUser { get { return user; } }

		public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

		class SignedOutUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public string userName { get { return ""; } }
			public string id { get { return ""; } }

			public void Authenticate(Action<bool> callback)
			{
				if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: sign-in failed: no Google Play Games service");
				callback?.Invoke(false);
			}
		}
	}
}
