// Stand-in for Unity services: UnityEngine.Analytics (CustomEvent logs and records), UnityEngine.Advertisements
// (Unity Ads: a show plays to the end and reports Finished on the next frame), UnityEngine.SocialPlatforms and
// UnityEngine.Social (a sign-in stand-in: the local player signs in at once; scores, achievement progress and opened
// UIs are recorded). Host-visible records (cleared by Engine.Reset):
//   Analytics.sentEvents                       (name, data) of every CustomEvent
//   Advertisement.shownPlacements              placement ids passed to Show; Advertisement.nextResult sets the result
//   Social.reportedScores / reportedProgress   leaderboard id -> last score; achievement id -> percent
//   Social.achievementsUIShown / leaderboardUIShown   how many times each UI was opened
//   Social.authenticateSucceeds                set false to make sign-in fail
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2, TooManyItems = 3, SizeLimitReached = 4, TooManyRequests = 5, InvalidData = 6, UnsupportedPlatform = 7 }

    public static class Analytics
    {
        /// <summary>Host-visible record of every CustomEvent: (event name, data or null).</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> sentEvents = new List<KeyValuePair<string, IDictionary<string, object>>>();
        public static bool enabled { get; set; } = true;
        public static bool limitUserTracking { get; set; }
        public static bool deviceStatsEnabled { get; set; } = true;

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, (IDictionary<string, object>)null);
        }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> copy = eventData == null ? null : new Dictionary<string, object>(eventData);
            sentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, copy));
            List<string> parts = new List<string>();
            if (copy != null) foreach (KeyValuePair<string, object> kv in copy) parts.Add(kv.Key + "=" + kv.Value);
            Console.WriteLine("Analytics.CustomEvent: " + customEventName + (parts.Count > 0 ? " {" + string.Join(", ", parts) + "}" : ""));
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult CustomEvent(string customEventName, Vector3 position)
        {
            return CustomEvent(customEventName, new Dictionary<string, object> { { "x", position.x }, { "y", position.y }, { "z", position.z } });
        }
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            return CustomEvent("transaction", new Dictionary<string, object> { { "productId", productId }, { "amount", amount }, { "currency", currency } });
        }
        public static AnalyticsResult SetUserId(string userId) { return AnalyticsResult.Ok; }
        public static AnalyticsResult FlushEvents() { return AnalyticsResult.Ok; }

        internal static void ResetState() { sentEvents.Clear(); }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }
    public enum PlacementState { Ready, NotAvailable, Disabled, Waiting, NoFill }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static class Advertisement
    {
        static bool s_Initialized;
        static bool s_Showing;
        /// <summary>Host-visible record of the placements shown.</summary>
        public static readonly List<string> shownPlacements = new List<string>();
        /// <summary>Host-settable: the result the next shows report (Finished by default).</summary>
        public static ShowResult nextResult = ShowResult.Finished;
        public static string gameId { get; private set; }
        public static bool testMode { get; private set; }

        public static bool isInitialized { get { return s_Initialized; } }
        public static bool isSupported { get { return true; } }
        public static bool isShowing { get { return s_Showing; } }
        public static bool debugMode { get; set; }
        public static string version { get { return "standin"; } }

        public static void Initialize(string gameId) { Initialize(gameId, false); }
        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
            s_Initialized = true;
        }
        public static bool IsReady() { return s_Initialized && !s_Showing; }
        public static bool IsReady(string placementId) { return s_Initialized && !s_Showing; }
        public static PlacementState GetPlacementState(string placementId) { return IsReady(placementId) ? PlacementState.Ready : PlacementState.NotAvailable; }

        public static void Show() { Show(null, null); }
        public static void Show(ShowOptions showOptions) { Show(null, showOptions); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Action<ShowResult> cb = showOptions != null ? showOptions.resultCallback : null;
            if (!s_Initialized || s_Showing)
            {
                Console.WriteLine("Advertisement.Show(" + placementId + "): not ready");
                if (cb != null) cb(ShowResult.Failed);
                return;
            }
            s_Showing = true;
            shownPlacements.Add(placementId);
            Console.WriteLine("Advertisement.Show(" + placementId + ")");
            ShowResult result = nextResult;
            Engine.Schedule(() =>
            {
                s_Showing = false;
                if (cb != null) cb(result);
            }, 1);
        }

        internal static void ResetState()
        {
            s_Initialized = false;
            s_Showing = false;
            shownPlacements.Clear();
            nextResult = ShowResult.Finished;
            gameId = null;
            testMode = false;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }

    public struct Range
    {
        public int from;
        public int count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IAchievement
    {
        void ReportProgress(Action<bool> callback);
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
    }

    public interface IAchievementDescription
    {
        string id { get; set; }
        string title { get; }
        string achievedDescription { get; }
        string unachievedDescription { get; }
        bool hidden { get; }
        int points { get; }
    }

    public interface IScore
    {
        void ReportScore(Action<bool> callback);
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
        bool loading { get; }
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
        string title { get; }
    }

    /// <summary>A local player that signs in at once (unless authenticateSucceeds is false). Reusable by other
    /// platform stand-ins (e.g. Google Play Games).</summary>
    public class LocalPlayerStandIn : ILocalUser
    {
        bool m_Authenticated;
        public bool authenticateSucceeds = true;
        public int authenticateCalls;
        public string userName { get; set; } = "Player";
        public string id { get; set; } = "local-player";
        public bool isFriend { get { return false; } }
        public UserState state { get { return m_Authenticated ? UserState.Online : UserState.Offline; } }
        public Texture2D image { get { return null; } }
        public IUserProfile[] friends { get { return new IUserProfile[0]; } }
        public bool authenticated { get { return m_Authenticated; } }
        public bool underage { get { return false; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticateCalls++;
            m_Authenticated = authenticateSucceeds;
            Console.WriteLine("Social: local user " + (m_Authenticated ? "signed in" : "failed to sign in"));
            if (callback != null) callback(m_Authenticated);
        }
        public void Authenticate(Action<bool, string> callback) { Authenticate(ok => { if (callback != null) callback(ok, ok ? null : "sign-in failed"); }); }
        public void LoadFriends(Action<bool> callback) { if (callback != null) callback(m_Authenticated); }
        public void SignOut() { m_Authenticated = false; }
    }

    public class AchievementStandIn : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return percentCompleted >= 100.0; } }
        public bool hidden { get; set; }
        public DateTime lastReportedDate { get; set; }
        public void ReportProgress(Action<bool> callback) { Social.ReportProgress(id, percentCompleted, callback); }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void LoadAchievements(Action<IAchievement[]> callback);
        IAchievement CreateAchievement();
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static LocalPlayerStandIn s_LocalUser = new LocalPlayerStandIn();
        static ISocialPlatform s_Active;

        /// <summary>Host-visible records.</summary>
        public static readonly Dictionary<string, long> reportedScores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double>();
        public static int achievementsUIShown { get; private set; }
        public static int leaderboardUIShown { get; private set; }

        /// <summary>The platform calls go to when one is set (e.g. PlayGamesPlatform.Activate()); null = the built-in stand-in.</summary>
        public static ISocialPlatform Active { get { return s_Active; } set { s_Active = value; } }

        public static ILocalUser localUser { get { return s_Active != null ? s_Active.localUser : s_LocalUser; } }
        /// <summary>The built-in local player (host-side, to set authenticateSucceeds or the name).</summary>
        public static LocalPlayerStandIn localPlayerStandIn { get { return s_LocalUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (s_Active != null) { s_Active.ReportScore(score, board, callback); return; }
            bool ok = s_LocalUser.authenticated;
            if (ok) reportedScores[board ?? ""] = score;
            Console.WriteLine("Social.ReportScore(" + score + ", " + board + ")" + (ok ? "" : ": not signed in"));
            if (callback != null) callback(ok);
        }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (s_Active != null) { s_Active.ReportProgress(achievementID, progress, callback); return; }
            bool ok = s_LocalUser.authenticated;
            if (ok) reportedProgress[achievementID ?? ""] = progress;
            Console.WriteLine("Social.ReportProgress(" + achievementID + ", " + progress + ")" + (ok ? "" : ": not signed in"));
            if (callback != null) callback(ok);
        }
        public static void ShowAchievementsUI()
        {
            if (s_Active != null) { s_Active.ShowAchievementsUI(); return; }
            achievementsUIShown++;
            Console.WriteLine("Social.ShowAchievementsUI");
        }
        public static void ShowLeaderboardUI()
        {
            if (s_Active != null) { s_Active.ShowLeaderboardUI(); return; }
            leaderboardUIShown++;
            Console.WriteLine("Social.ShowLeaderboardUI");
        }
        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (s_Active != null) { s_Active.LoadAchievements(callback); return; }
            List<IAchievement> r = new List<IAchievement>();
            foreach (KeyValuePair<string, double> kv in reportedProgress) r.Add(new AchievementStandIn { id = kv.Key, percentCompleted = kv.Value });
            if (callback != null) callback(r.ToArray());
        }
        public static IAchievement CreateAchievement() { return s_Active != null ? s_Active.CreateAchievement() : new AchievementStandIn(); }
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            if (s_Active != null) { s_Active.LoadScores(leaderboardID, callback); return; }
            if (callback != null) callback(new IScore[0]);
        }

        internal static void ResetState()
        {
            s_LocalUser = new LocalPlayerStandIn();
            s_Active = null;
            reportedScores.Clear();
            reportedProgress.Clear();
            achievementsUIShown = 0;
            leaderboardUIShown = 0;
        }
    }
}
