// Stand-in for the Chartboost SDK (Chartboost, CBLocation, CBImpressionError): a cache request loads at once, a show
// plays to the end and reports closed (rewarded: completed, then dismissed) through its static events on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		static readonly Dictionary<string, CBLocation> byName = new Dictionary<string, CBLocation>();
		readonly string name;

		CBLocation(string name) { this.name = name; }

		public static CBLocation locationFromName(string name)
		{
			name = name ?? "";
			CBLocation location;
			if (!byName.TryGetValue(name, out location)) byName[name] = location = new CBLocation(name);
			return location;
		}

		public override string ToString() { return name; }
	}

	public enum CBImpressionError
	{
		Internal,
		InternetUnavailable,
		NoAdFound,
		SessionNotStarted,
		TooManyConnections,
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;

		/// <summary>Stand-in only (host-side record): every ad shown, as "interstitial:Location"
		/// or "rewarded:Location", oldest first.</summary>
		public static readonly List<string> shown = new List<string>();

		static bool autoCache = true;

		public static void setAutoCacheAds(bool autoCacheAds) { autoCache = autoCacheAds; }

		public static void cacheInterstitial(CBLocation location)
		{
			StandInCallbacks.Later(() =>
			{
				StandInCallbacks.Set("chartboost:interstitial:" + location, true);
				if (didCacheInterstitial != null) didCacheInterstitial(location);
			});
		}

		public static bool hasInterstitial(CBLocation location) { return StandInCallbacks.Has("chartboost:interstitial:" + location); }

		public static void showInterstitial(CBLocation location)
		{
			if (!hasInterstitial(location))
			{
				StandInCallbacks.Later(() => { if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound); });
				return;
			}
			StandInCallbacks.Set("chartboost:interstitial:" + location, false);
			shown.Add("interstitial:" + location);
			Debug.Log("Chartboost (stand-in): interstitial shown at " + location);
			StandInCallbacks.Later(() =>
			{
				if (didDismissInterstitial != null) didDismissInterstitial(location);
				if (autoCache) cacheInterstitial(location);
			});
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			StandInCallbacks.Later(() =>
			{
				StandInCallbacks.Set("chartboost:video:" + location, true);
				if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
			});
		}

		public static bool hasRewardedVideo(CBLocation location) { return StandInCallbacks.Has("chartboost:video:" + location); }

		public static void showRewardedVideo(CBLocation location)
		{
			if (!hasRewardedVideo(location))
			{
				StandInCallbacks.Later(() => { if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound); });
				return;
			}
			StandInCallbacks.Set("chartboost:video:" + location, false);
			shown.Add("rewarded:" + location);
			Debug.Log("Chartboost (stand-in): rewarded video shown at " + location);
			StandInCallbacks.Later(() =>
			{
				// The reward is always 1 in this stub, unlike the Chartboost SDK, which passes the
				// reward amount configured for the rewarded video.
				if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
				if (didDismissRewardedVideo != null) didDismissRewardedVideo(location);
				if (autoCache) cacheRewardedVideo(location);
			});
		}
	}
}
