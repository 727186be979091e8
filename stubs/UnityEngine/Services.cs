// Stand-in for Unity services: Analytics (CustomEvent logs; sentEvents), Advertisements (a show finishes on the next
// frame; shownPlacements, nextResult), SocialPlatforms and Social (a local player signs in at once; reportedScores,
// reportedProgress, achievementsUIShown, leaderboardUIShown). Engine.Reset clears these records.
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
		/// <summary>
		/// Always returns Ok and only records and logs the event, unlike the real Analytics, which
		/// can return other results such as NotInitialized or TooManyItems.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Dictionary<string, object> copy = eventData == null ? null : new Dictionary<string, object>(eventData);
			sentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, copy));
			List<string> parts = new List<string>();
			if (copy != null) foreach (KeyValuePair<string, object> kv in copy) parts.Add(kv.Key + "=" + kv.Value);
			Console.WriteLine("Analytics.CustomEvent: " + customEventName + (parts.Count > 0 ? " {" + string.Join(", ", parts) + "}" : ""));
			return AnalyticsResult.Ok;
		}

		internal static void ResetState() { sentEvents.Clear(); }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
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
		public static void Initialize(string gameId, bool testMode)
		{
			Advertisement.gameId = gameId;
			Advertisement.testMode = testMode;
			s_Initialized = true;
		}
		/// <summary>
		/// Any placement counts as ready once Initialize has run and no show is open, unlike the
		/// real service, which reports ready only after an ad has loaded for that placement.
		/// </summary>
		public static bool IsReady(string placementId) { return s_Initialized && !s_Showing; }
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
	public interface IUserProfile
	{
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
	}

	/// <summary>A local player that signs in at once (unless authenticateSucceeds is false). Reusable by other
	/// platform stand-ins (e.g. Google Play Games).</summary>
	public class LocalPlayerStandIn : ILocalUser
	{
		bool m_Authenticated;
		public bool authenticateSucceeds = true;
		public int authenticateCalls;
		public bool authenticated { get { return m_Authenticated; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticateCalls++;
			m_Authenticated = authenticateSucceeds;
			Console.WriteLine("Social: local user " + (m_Authenticated ? "signed in" : "failed to sign in"));
			if (callback != null) callback(m_Authenticated);
		}
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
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

		public static ILocalUser localUser { get { return s_Active != null ? s_Active.localUser : s_LocalUser; } }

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
