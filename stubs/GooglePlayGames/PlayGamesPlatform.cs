// Stand-in for Google Play Games for Unity (PlayGamesPlatform, PlayGamesClientConfiguration): a
// plain sign-in stand-in. Its local player is the engine stand-in's Social.localUser (what
// Activate() routes Social to in the real plug-in), which signs in locally; achievements reported
// through ReportProgress and the opened UIs are recorded for the host. Nothing goes to Google.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled;

        /// <summary>Stand-in only (host-side record): achievement id to the progress reported.</summary>
        public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        /// <summary>Stand-in only (host-side record): how often each UI was opened.</summary>
        public static int leaderboardUIShown, achievementsUIShown;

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

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            if (DebugLogEnabled) Debug.Log("PlayGamesPlatform (stand-in): achievement " + achievementID + " progress " + progress);
            if (callback != null) callback(true);
        }

        public void ShowLeaderboardUI()
        {
            leaderboardUIShown++;
            Debug.Log("PlayGamesPlatform (stand-in): leaderboard UI opened");
        }

        public void ShowAchievementsUI()
        {
            achievementsUIShown++;
            Debug.Log("PlayGamesPlatform (stand-in): achievements UI opened");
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
