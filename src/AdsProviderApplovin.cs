using System;
using UnityEngine;

/// <summary>
/// Concrete implementation of the AppLovin ads network.
/// </summary>
public class AdsProviderApplovin : AdsProvider
{
    [Header("Applovin")]
    public string sdkKey = "YOUR_APPLOVIN_SDK_KEY";

    /// <summary>
    /// These flags are set only by SDK events; each Cache call resets them to false until a LOADED
    /// event arrives, and showing a video resets videoLoaded.
    /// </summary>
    private bool videoLoaded = false;
    private bool intersitialLoaded = false;

    /// <summary>
    /// The external on interstitial closed calls.
    /// </summary>
    private Action externalOnInterstitialClosedCalls;

    /// <summary>
    /// The external on video eligible for reward calls.
    /// </summary>
    private Action externalOnVideoEligibleForRewardCalls;
    private Action externalOnVideoClosedCalls;

    void OnEnable()
    {
        AppLovin.SetSdkKey(sdkKey);
        AppLovin.InitializeSdk();
        // The SDK sends events to this GameObject by name, and they arrive in
        // onAppLovinEventReceived. Renaming the object breaks delivery.
        AppLovin.SetUnityAdListener(gameObject.name);
    }

    private bool currentVideoApproved = false;

    /// <summary>
    /// The events are matched with Contains and checked in order. REWARDREJECTED is checked on its
    /// own, before the else-if chain, so a message can clear the approval and also match a later
    /// branch.
    /// </summary>
    void onAppLovinEventReceived(string data)
    {
        print("Applovin: new event: " + data);

        if(data.Contains("REWARDREJECTED"))
        {
            currentVideoApproved = false;
        }

        if (data.Contains("LOADEDINTER"))
        {
            // An interstitial ad was successfully loaded.
            intersitialLoaded = true;
        }
        else if (data.Contains("LOADEDREWARDED"))
        {
            // An rewarded video was successfully loaded.
            videoLoaded = true;
        }
        else if (data.Contains("HIDDENINTER"))
        {
            // An interstitial was closed.
            CallOnInterstitialClosed();
        }
        else if (data.Contains("REWARDAPPROVED"))
        {
            // The rewarded video ad was viewed completely and the user should be rewarded.
            currentVideoApproved = true;
        }
        else if (data.Contains("USERCLOSEDEARLY"))
        {
            // The rewarded video was closed before it was finished and the user should not be rewarded.
            currentVideoApproved = false;
        }
        else if (data.Contains("HIDDENREWARDED"))
        {
            // The rewarded video was closed.
            if (currentVideoApproved)
            {
                // The reward callback runs before the close callback, so callers see the reward
                // before the close.
                CallOnVideoEligible();
                currentVideoApproved = false;
            }

            CallOnVideoClosed();
        }
    }

    public override void CacheInterstitial()
    {
        print("Applovin: Caching interstitial");

        // Request to preload an interstitial ad.
        intersitialLoaded = false;
        AppLovin.PreloadInterstitial();
    }

    public override void CacheVideo()
    {
        print("Applovin: Caching video");

        // Request to preload a rewarded video.
        videoLoaded = false;
        AppLovin.LoadRewardedInterstitial();
    }

    /// <summary>
    /// Shows an ad if there's one available.
    /// </summary>
    /// <returns><c>true</c>, if interstitial was shown, <c>false</c> otherwise.</returns>
    public override bool ShowInterstitial(Action OnClosed)
    {
        // Check if a preloaded ad is available.
        if (AppLovin.HasPreloadedInterstitial() && intersitialLoaded)
        {
            print("Applovin: Show Intersitial");

            RegisterOnInterstitialClosedCallback(OnClosed);

            // Show the preloaded interstitial ad.
            AppLovin.ShowInterstitial();
            return true;
        }
        else
        {
            print("Applovin: Error! Intersitial not preloaded yet");
            return false;
        }
    }

    /// <summary>
    /// Shows an ad if there's one available.
    /// </summary>
    /// <returns><c>true</c>, if video was shown, <c>false</c> otherwise.</returns>
    public override bool ShowVideo(Action OnFinishedWatching, Action OnClosed)
    {
        if (videoLoaded)
        {
            // Resets approval so a verdict from an earlier video cannot reward this one.
            currentVideoApproved = false;
            print("Applovin: Showing video");
            RegisterVideoEligibleCallback(OnFinishedWatching);
            RegisterVideoClosedCallback(OnClosed);

            // A loaded video is shown once; the next show needs a new CacheVideo.
            videoLoaded = false;
            AppLovin.ShowRewardedInterstitial();
            return true;
        }
        else
        {
            print("Applovin: Video not ready yet!");
            return false;
        }
    }
}
