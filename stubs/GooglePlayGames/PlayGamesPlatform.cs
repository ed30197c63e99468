// Stand-in for Google Play Games services: local sign-in, leaderboards (best score each) and achievements.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		readonly LocalUser user = new LocalUser();
		readonly Dictionary<string, long> best = new Dictionary<string, long>();
		string defaultBoard;

		public ILocalUser localUser { get { return user; } }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void SetDefaultLeaderboardForUI(string id) { defaultBoard = id; }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			if (!best.TryGetValue(board, out old) || score > old) best[board] = score;
			Console.WriteLine("[leaderboard] " + board + " " + score);
			// Reports here always succeed at once without a network call, unlike the real service,
			// where they can fail.
			if (callback != null) callback(true);
		}

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			Console.WriteLine("[achievement] " + id);
			if (callback != null) callback(true);
		}

		public void ShowLeaderboardUI()
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, long> kv in best) parts.Add(kv.Key + " " + kv.Value);
			Console.WriteLine("[leaderboard] show " + defaultBoard + ": " + (parts.Count > 0 ? string.Join(", ", parts) : "no scores"));
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				if (!authenticated) Console.WriteLine("[sign-in] local player signed in");
				authenticated = true;
				// Sign-in here always succeeds, unlike the real service, where it can fail or the
				// player can cancel it.
				callback(true);
			}
		}
	}
}
