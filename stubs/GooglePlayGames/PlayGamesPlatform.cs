// Stand-in for Google Play Games for Unity (PlayGamesPlatform, PlayGamesClientConfiguration): a
// plain sign-in stand-in over the engine stand-in's UnityEngine.Social (which signs a local player
// in at once). As with the real plug-in, Social and PlayGamesPlatform.Instance agree: the local
// user is Social.localUser, and achievements reported here and the leaderboard UI land in Social's
// records (Social.reportedProgress, Social.leaderboardUIShown). Nothing goes to Google.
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
