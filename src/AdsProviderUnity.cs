using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Concrete implementation of the UnityAds network.
/// </summary>
public class AdsProviderUnity : AdsProvider
{
    [Header("UnityAds")]
    public string appStoreGameID;
    public string playStoreGameID;

    void OnEnable()
    {
        // The store's own ID is passed. The false argument turns test mode off.
#if UNITY_IOS
        Advertisement.Initialize(appStoreGameID, false);
#else
        Advertisement.Initialize(playStoreGameID, false);
#endif
    }

    /// <summary>
    /// Left empty on purpose: this network shows rewarded videos without an explicit cache step.
    /// </summary>
    public override void CacheInterstitial()
    {
    }

    public override void CacheVideo()
    {
    }

    /// <summary>
    /// Interstitials are not shown through this network.
    /// </summary>
    /// <returns>Always <c>false</c>.</returns>
    public override bool ShowInterstitial(Action OnClosed)
    {
        return false;
    }

    void AdvertisementShowCallback(ShowResult result)
    {
        // A failed or skipped video runs only the close callback. A finished video runs the reward
        // callback, then the close callback.
        if (result == ShowResult.Failed || result == ShowResult.Skipped)
        {
            CallOnVideoClosed();
        }
        else
        {
            CallOnVideoEligible();
            CallOnVideoClosed();
        }
    }

    public override bool ShowVideo(Action OnFinishedWatching, Action OnClosed)
    {
        if (Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions showOptions = new ShowOptions();
            showOptions.resultCallback = AdvertisementShowCallback;

            RegisterVideoEligibleCallback(OnFinishedWatching);
            RegisterVideoClosedCallback(OnClosed);

            Advertisement.Show("rewardedVideo", showOptions);

            return true;
        }
        else
        {
            return false;
        }
    }
}
