// Stand-in for the Google Play Games plug-in (sign-in): a local platform that signs in at once and records what is reported.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		public static bool DebugLogEnabled;

		// What reached the service while signed in, and how often the leaderboard opened.
		public static readonly List<(string id, double progress)> reportedProgress = new List<(string, double)>();
		public static readonly List<(string board, long score)> reportedScores = new List<(string, long)>();
		public static int leaderboardShown;

		static PlayGamesPlatform instance;
		readonly PlayGamesUser user = new PlayGamesUser();

		public static PlayGamesPlatform Activate() {
			if (instance == null) instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportProgress(string id, double progress, Action<bool> callback) {
			if (user.authenticated) reportedProgress.Add((id, progress));
			callback(user.authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (user.authenticated) reportedScores.Add((board, score));
			callback(user.authenticated);
		}

		public void ShowLeaderboardUI() {
			if (!user.authenticated) return;
			leaderboardShown++;
			Debug.Log("Play Games: leaderboard opened");
		}
	}

	class PlayGamesUser : ILocalUser {
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			callback(true);
		}
	}
}
