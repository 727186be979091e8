// Stand-in for Google Play Games (PlayGamesPlatform, PlayGamesClientConfiguration): a sign-in stand-in over the engine's
// UnityEngine.Social, whose records get the achievements and leaderboard UI. Nothing goes to Google.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled;

		PlayGamesClientConfiguration configuration;

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance.configuration = configuration;
		}

		public static PlayGamesPlatform Activate()
		{
			if (DebugLogEnabled) Debug.Log("PlayGamesPlatform (stand-in): activated");
			return Instance;
		}

		public ILocalUser localUser { get { return Social.localUser; } }

		/// <summary>Records the progress in Social.reportedProgress; calls back true if signed in.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Social.ReportProgress(achievementID, progress, callback);
		}

		/// <summary>Counted in Social.leaderboardUIShown.</summary>
		public void ShowLeaderboardUI()
		{
			Social.ShowLeaderboardUI();
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}
