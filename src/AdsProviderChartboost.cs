/*
 * Adapts Chartboost's static SDK to the AdsProvider contract. OnEnable resolves the two location
 * names to CBLocation objects, turns off automatic caching and subscribes seven handlers to SDK
 * events, and OnDisable removes the same seven. The show methods register the caller's callbacks
 * with the base class before showing, and the dismiss and completion events later fire them
 * through the base's one-shot Call methods. Load failures and successful caches are only logged.
 */
using System;
using ChartboostSDK;
using UnityEngine;

/// <summary>
/// Concrete implementation of the Chartboost ads network.
/// </summary>
public class AdsProviderChartboost : AdsProvider
{
    [Header("Chartboost")]
    public string interstitialLocationName = "HomeScreen";
    public string videoLocationName = "HomeScreen";

    private CBLocation interstitialLocation;
    private CBLocation videoLocation;

    private bool interstitialCached = false;

    void OnEnable()
    {
        interstitialLocation = CBLocation.locationFromName(interstitialLocationName);
        videoLocation = CBLocation.locationFromName(videoLocationName);

        // With auto caching off, a shown ad is gone until the next explicit cache call, which
        // AdsManager makes after each close.
        Chartboost.setAutoCacheAds(false);

        Chartboost.didCacheInterstitial += OnInterstitialCached;
        Chartboost.didDismissInterstitial += OnInterstitialDismissed;
        Chartboost.didFailToLoadInterstitial += FailedToLoadInterstitial;
        Chartboost.didCacheRewardedVideo += OnVideoCached;
        Chartboost.didFailToLoadRewardedVideo += OnFailedLoadVideo;
        Chartboost.didCompleteRewardedVideo += OnVideoEligibleForReward;
        Chartboost.didDismissRewardedVideo += OnVideoClosed;
    }

    private void OnFailedLoadVideo(CBLocation location, CBImpressionError error)
    {
        print("Chartboost: failed to load rewarded video at location " + location + "Error:\n" + error.ToString());
    }

    /// <summary>
    /// Mirrors OnEnable, so a disable/enable cycle does not subscribe the handlers twice and fire
    /// the callbacks twice.
    /// </summary>
    void OnDisable()
    {
        Chartboost.didCacheInterstitial -= OnInterstitialCached;
        Chartboost.didDismissInterstitial -= OnInterstitialDismissed;
        Chartboost.didFailToLoadInterstitial -= FailedToLoadInterstitial;
        Chartboost.didCacheRewardedVideo -= OnVideoCached;
        Chartboost.didFailToLoadRewardedVideo -= OnFailedLoadVideo;
        Chartboost.didCompleteRewardedVideo -= OnVideoEligibleForReward;
        Chartboost.didDismissRewardedVideo -= OnVideoClosed;
    }

    void FailedToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.LogError("Failed to load Interstitial at " + location + ".\nError: " + error);
    }

    void OnInterstitialCached(CBLocation location)
    {
        print("Cached new interstitial at location: " + location);
    }

    void OnVideoCached(CBLocation location)
    {
        print("Cached new video at location: " + location);
    }

    void OnInterstitialDismissed(CBLocation location)
    {
        CallOnInterstitialClosed();
    }

    /// <summary>
    /// The counter argument is ignored; completion alone triggers the reward callback.
    /// </summary>
    void OnVideoEligibleForReward(CBLocation location, int counter)
    {
        CallOnVideoEligible();
    }

    void OnVideoClosed(CBLocation location)
    {
        CallOnVideoClosed();
    }

    public override void CacheInterstitial()
    {
        Chartboost.cacheInterstitial(interstitialLocation);
    }

    public override bool ShowInterstitial(Action OnClosed)
    {
        // Callbacks are registered only when an ad is present, so a failed show leaves any earlier
        // registration in place.
        if (Chartboost.hasInterstitial(interstitialLocation))
        {
            RegisterOnInterstitialClosedCallback(OnClosed);
            Chartboost.showInterstitial(interstitialLocation);
            return true;
        }
        else
        {
            print("Cant show Interstitial, not cached yet!");
            return false;
        }
    }

    public override void CacheVideo()
    {
        Chartboost.cacheRewardedVideo(videoLocation);
    }

    public override bool ShowVideo(Action OnFinishedWatching, Action OnClosed)
    {
        if (Chartboost.hasRewardedVideo(videoLocation))
        {
            RegisterVideoEligibleCallback(OnFinishedWatching);
            RegisterVideoClosedCallback(OnClosed);

            Chartboost.showRewardedVideo(videoLocation);
            return true;
        }
        else
        {
            // A miss starts a cache request so that a later attempt may succeed, but this call
            // still returns false.
            CacheVideo();
            print("Video is not ready yet");
            return false;
        }
    }
}
