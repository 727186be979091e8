using System;
using UnityEngine;

/// <summary>
/// Base class that our actual ad providers will derive from.
/// </summary>
public abstract class AdsProvider : MonoBehaviour, IAdsProvider
{
    /// <summary>
    /// Caches the interstitial.
    /// </summary>
    abstract public void CacheInterstitial();

    /// <summary>
    /// Shows the interstitial in case there is one cached.
    /// </summary>
    /// <returns><c>true</c>, if interstitial was shown, <c>false</c> otherwise.</returns>
    abstract public bool ShowInterstitial(Action OnClosed);

    /// <summary>
    /// Each callback slot holds one delegate. Registering a new one replaces the old, and each
    /// Call* method runs it at most once and then clears it.
    /// </summary>
    private Action externalOnInterstitialClosedCalls;

    /// <summary>
    /// Handles and dispatches calls for when an interstitial was closed.
    /// </summary>
    protected void RegisterOnInterstitialClosedCallback(Action callback)
    {
        externalOnInterstitialClosedCalls = callback;
    }

    /// <summary>
    /// Caches the video.
    /// </summary>
    abstract public void CacheVideo();

    /// <summary>
    /// Shows the video in case there is one cached.
    /// </summary>
    /// <returns><c>true</c>, if video was shown, <c>false</c> otherwise.</returns>
    abstract public bool ShowVideo(Action OnFinishedWatching, Action OnClosed);

    private Action externalOnVideoEligibleForRewardCalls;
    private Action externalOnVideoClosedCalls;

    /// <summary>
    /// Handles and dispatches calls for when a video's end criteria was met.
    /// </summary>
    protected void RegisterVideoEligibleCallback(Action callback)
    {
        externalOnVideoEligibleForRewardCalls = callback;
    }

    /// <summary>
    /// Handles and dispatches calls for when a video was closed.
    /// </summary>
    protected void RegisterVideoClosedCallback(Action callback)
    {
        externalOnVideoClosedCalls = callback;
    }

    /// <summary>
    /// Calls the external on interstitial closed calls.
    /// </summary>
    protected void CallOnInterstitialClosed()
    {
        if(externalOnInterstitialClosedCalls != null)
        {
            externalOnInterstitialClosedCalls();
            // Cleared after the call, so a repeated SDK event does not run the caller twice.
            externalOnInterstitialClosedCalls = null;
        }
    }

    /// <summary>
    /// Calls the external on video eligible calls.
    /// </summary>
    protected void CallOnVideoEligible()
    {
        if(externalOnVideoEligibleForRewardCalls != null)
        {
            externalOnVideoEligibleForRewardCalls();
            externalOnVideoEligibleForRewardCalls = null;
        }
    }

    /// <summary>
    /// Calls the external on video closed calls.
    /// </summary>
    protected void CallOnVideoClosed()
    {
        if(externalOnVideoClosedCalls != null)
        {
            externalOnVideoClosedCalls();
            externalOnVideoClosedCalls = null;
        }
    }
}
