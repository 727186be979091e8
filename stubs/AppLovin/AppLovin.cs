// Stand-in for the AppLovin Unity plug-in: a preload loads at once, a show plays to the end. It answers on a later
// frame by SendMessage("onAppLovinEventReceived", event) to the listener object found by name. No ad is fetched.
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
	/// <summary>Stand-in only (host-side record): every ad shown ("interstitial" or "rewarded")
	/// and every event sent, oldest first.</summary>
	public static readonly List<string> shown = new List<string>();
	public static readonly List<string> events = new List<string>();

	static string listenerName;

	public static void SetSdkKey(string sdkKey) { }

	public static void InitializeSdk() { }

	public static void SetUnityAdListener(string gameObjectName) { listenerName = gameObjectName; }

	public static void PreloadInterstitial()
	{
		StandInCallbacks.Later(() => { StandInCallbacks.Set("applovin:interstitial", true); Send("LOADEDINTER"); });
	}

	public static bool HasPreloadedInterstitial() { return StandInCallbacks.Has("applovin:interstitial"); }

	public static void ShowInterstitial()
	{
		if (!HasPreloadedInterstitial()) { Debug.LogWarning("AppLovin (stand-in): no interstitial preloaded"); return; }
		StandInCallbacks.Set("applovin:interstitial", false);
		shown.Add("interstitial");
		Debug.Log("AppLovin (stand-in): interstitial shown");
		StandInCallbacks.Later(() => Send("HIDDENINTER"));
	}

	public static void LoadRewardedInterstitial()
	{
		StandInCallbacks.Later(() => { StandInCallbacks.Set("applovin:rewarded", true); Send("LOADEDREWARDED"); });
	}

	public static void ShowRewardedInterstitial()
	{
		if (!StandInCallbacks.Has("applovin:rewarded")) { Debug.LogWarning("AppLovin (stand-in): no rewarded video loaded"); return; }
		StandInCallbacks.Set("applovin:rewarded", false);
		shown.Add("rewarded");
		Debug.Log("AppLovin (stand-in): rewarded video shown");
		StandInCallbacks.Later(() => { Send("REWARDAPPROVED"); Send("HIDDENREWARDED"); });
	}

	static void Send(string eventName)
	{
		events.Add(eventName);
		var listener = listenerName == null ? null : GameObject.Find(listenerName);
		if (listener == null)
		{
			Debug.LogWarning("AppLovin (stand-in): no listener object '" + listenerName + "' for " + eventName);
			return;
		}
		listener.SendMessage("onAppLovinEventReceived", eventName);
	}
}
