/*
 * Chooses which ad network shows each interstitial and rewarded video, and limits how often they
 * appear. Initialize must run first: it picks the highest-priority provider for each ad kind, lays
 * the providers' weights end to end into spans, starts both per-location cooldowns and starts a
 * delayed pre-caching coroutine. ShowInterstitial and ShowVideo store the caller's callbacks in
 * fields and pass the manager's own handlers to the active provider. When the provider reports
 * back, those handlers run the stored callback, roll a new provider by weight and cache its next
 * ad. Interstitials fall back to a fixed provider, and a flag blocks a second video until the
 * first reports closed or finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Responsible for managing Ads.
/// Initializes our providers, and chooses between them.
/// </summary>
public class AdsManager : PersistentManager<AdsManager>
{
    /// <summary>
    /// One configured network. Its weights drive the random pick made after each ad, and its
    /// priorities drive the initial pick and the pick used when the random roll finds nothing.
    /// </summary>
    [Serializable]
    public class ProviderEntry
    {
        public string name;

        [Header("Weights")]
        public float intersitialWeight;
        public float videoWeight;
        [Header("Priorities")]
        public int intersitialPriority;
        public int videoPriority;
        [Header("References")]
        public AdsProvider provider;

        /// <summary>
        /// Filled by InitializeWeightSpans and null until then, so the weighted lookups need
        /// Initialize to have run.
        /// </summary>
        public WeightSpan intersitialWeightSpan;
        public WeightSpan videoWeightSpan;
    }

    public class WeightSpan
    {
        public float min, max;

        public WeightSpan(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Half-open range [min, max), so neighbouring spans share a boundary without overlapping
        /// and a zero-width span contains nothing. For example, span 2..5 contains 2 and 4.9 but
        /// not 5.
        /// </summary>
        public bool Contains(float x)
        {
            return x >= min && x < max;
        }
    }

    /// <summary>
    /// List of available networks.
    /// </summary>
    public List<ProviderEntry> providers = new List<ProviderEntry>();

    [Header("Timings")]
    /// <summary>
    /// Minimum time (in seconds) between showing two consecutive video interstitials.
    /// </summary>
    public float intersitialMinimumDelayGameOver = 60;
    /// <summary>
    /// Cooldown in seconds for the well-done location, applied the same way as the game-over delay.
    /// </summary>
    public float intersitialMinimumDelayWellDone = 180;

    /// <summary>
    /// Seconds between remove-all-ads popups, measured on Time.time. When a popup is due, it
    /// replaces an interstitial.
    /// </summary>
    public float removeAllAdsPopupInterval = 900;

    /// <summary>
    /// Time (in seconds) to wait between video ads.
    /// </summary>
    public float timeBetweenVideoUses = 120;

    /// <summary>
    /// Absolute Time.time deadlines; an interstitial at a location is allowed once Time.time
    /// reaches its value.
    /// </summary>
    private float nextIntersitialTimeGameOver = 0, nextIntersitialTimeWellDone = 0;
    private float nextRemoveAllAdsPopup = 0;

    /// <summary>
    /// Location IDs are compared by value in IsNextIntersitialTime and UpdateNextIntersitialTime,
    /// and any other ID has no cooldown.
    /// </summary>
    public const string INTERSITIAL_LOCATION_GAMEOVER = "oaisjd9siaidas";
    public const string INTERSITIAL_LOCATION_WELLDONE = "vn23ujd23ijkqs";

    /// <summary>
    /// Guards Initialize so that a repeated call does not re-roll providers, restart caching or
    /// reset the timers.
    /// </summary>
    private bool initialized = false;

    /// <summary>
    /// Fallback network for intersitials, HAS TO SUPPORT INTERSITIALS!
    /// </summary>
    [Header("References")]
    public AdsProvider intersitialFallbackProvider;
    public AdsProvider videoFallbackProvider;

    /// <summary>
    /// Current intersitial and video providers we are using.
    /// </summary>
    public AdsProvider intersitialActiveProvider, videoActiveProvider;

    /// <summary>
    /// Caller callbacks from the latest show request; each new request overwrites the previous
    /// ones.
    /// </summary>
    private Action OnIntersitialClosedEx, OnVideoClosedEx, OnVideoFinishedEx;

    /// <summary>
    /// Is video cooldown in place, used to decide if we should wait the video or not.
    /// </summary>
    private bool waitingForVideo = false;

    /// <summary>
    /// How much time is left until the next video.
    /// </summary>
    private float timeUntilVideoAvialable = 0;

    /// <summary>
    /// Nothing assigns it or starts DelayedVideoUnlocker, so timeUntilVideoAvialable stays 0.
    /// </summary>
    private Coroutine videoUnlocker;

    /// <summary>
    /// An empty providers list throws at providers[0] in the priority lookups. Both cooldowns start
    /// counting from the call, so with the default values no interstitial shows for the first 60 or
    /// 180 seconds.
    /// </summary>
    public override void Initialize()
    {
        Debug.Log("INITIATING ADS MANAGER");

        base.Initialize();

        if (!initialized)
        {
            // Roll the initial active providers
            intersitialActiveProvider = GetHighestPriorityIntersitialProvider();
            videoActiveProvider = GetHighestPriorityVideoProvider();

            StartCoroutine(DelayedAdsCaching());

            // The spans are only read by the random picks made after an ad closes, so building
            // them after the initial priority pick is enough.
            InitializeWeightSpans();

            initialized = true;

            UpdateNextIntersitialTime(INTERSITIAL_LOCATION_GAMEOVER);
            UpdateNextIntersitialTime(INTERSITIAL_LOCATION_WELLDONE);

            // This deadline is counted from Time.time zero, unlike UpdateNextPopupTime, which adds
            // the interval to the current time.
            nextRemoveAllAdsPopup = removeAllAdsPopupInterval;
        }
    }

    /// <summary>
    /// Waits 3 seconds, then asks every provider to cache an interstitial, one provider per frame.
    /// That step is skipped when no-ads is on, but the active video provider caches a video in
    /// either case.
    /// </summary>
    IEnumerator DelayedAdsCaching()
    {
        yield return new WaitForSeconds(3);

        if (!GameManager.IsNoAdsEnabled())
        {
            foreach (ProviderEntry provider in providers)
            {
                provider.provider.CacheInterstitial();
                yield return null;
            }
        }

        videoActiveProvider.CacheVideo();
    }

    /// <summary>
    /// Counts down on unscaled time, so a timeScale of 0 does not stall it.
    /// </summary>
    IEnumerator DelayedVideoUnlocker(float time)
    {
        timeUntilVideoAvialable = time;

        while (timeUntilVideoAvialable > 0)
        {
            timeUntilVideoAvialable -= Time.unscaledDeltaTime;
            yield return null;
        }

        // If we reach here, that means we actually finished countdown instead of 
        // stopping it manually.
        OnVideoFinishedEx = null;
        OnVideoClosedEx = null;
    }

    public float GetTimeUntilVideoAvialable()
    {
        return timeUntilVideoAvialable;
    }

    /// <summary>
    /// Lays the weights end to end in list order. For example, weights 2, 0 and 3 give spans [0,2),
    /// [2,2) and [2,5), and the zero-weight entry can never be picked.
    /// </summary>
    private void InitializeWeightSpans()
    {
        float spanBegIntersitial = 0;
        float spanBegVideo = 0;
        for (int i = 0; i < providers.Count; i++)
        {
            ProviderEntry provider = providers[i];
            provider.intersitialWeightSpan = new WeightSpan(spanBegIntersitial, spanBegIntersitial + provider.intersitialWeight);
            spanBegIntersitial += provider.intersitialWeight;

            provider.videoWeightSpan = new WeightSpan(spanBegVideo, spanBegVideo + provider.videoWeight);
            spanBegVideo += provider.videoWeight;
        }
    }

    /// <summary>
    /// The sum is also the upper end of the last span, which makes it the range for the random
    /// roll.
    /// </summary>
    private float GetTotalProvidersIntersitialWeight()
    {
        float result = 0;
        foreach (ProviderEntry provider in providers)
        {
            result += provider.intersitialWeight;
        }

        return result;
    }

    private float GetTotalVideoWeight()
    {
        float result = 0;
        foreach (ProviderEntry provider in providers)
        {
            result += provider.videoWeight;
        }

        return result;
    }

    /// <summary>
    /// Linear scan where the strict &gt; keeps the earliest entry on ties.
    /// </summary>
    private AdsProvider GetHighestPriorityIntersitialProvider()
    {
        ProviderEntry maxPriorityProvider = providers[0];
        for (int i = 1; i < providers.Count; i++)
        {
            if (providers[i].intersitialPriority > maxPriorityProvider.intersitialPriority)
            {
                maxPriorityProvider = providers[i];
            }
        }

        return maxPriorityProvider.provider;
    }

    private AdsProvider GetHighestPriorityVideoProvider()
    {
        ProviderEntry maxPriorityProvider = providers[0];
        for (int i = 1; i < providers.Count; i++)
        {
            if (providers[i].videoPriority > maxPriorityProvider.videoPriority)
            {
                maxPriorityProvider = providers[i];
            }
        }

        return maxPriorityProvider.provider;
    }

    /// <summary>
    /// Returns the first entry whose span holds the weight, or null when no span does.
    /// </summary>
    private AdsProvider FindProviderWithIntersitialWeight(float weight)
    {
        ProviderEntry result = providers.Find(x => x.intersitialWeightSpan.Contains(weight));
        return result != null ? result.provider : null;
    }

    private AdsProvider FindProviderWithVideoWeight(float weight)
    {
        ProviderEntry result = providers.Find(x => x.videoWeightSpan.Contains(weight));
        return result != null ? result.provider : null;
    }

    private AdsProvider GetRandomIntersitialProvider()
    {
        // Unity's float Random.Range can return the upper bound itself, which lies outside every
        // half-open span. A total weight of 0 rolls 0, which also matches no span. Both cases fall
        // through to the highest-priority provider.
        float weight = Random.Range(0.0f, GetTotalProvidersIntersitialWeight());
        AdsProvider result = FindProviderWithIntersitialWeight(weight);

        if (result != null)
        {
            return result;
        }
        else
        {
            return GetHighestPriorityIntersitialProvider();
        }
    }

    private AdsProvider GetRandomVideoProvider()
    {
        float weight = Random.Range(0.0f, GetTotalVideoWeight());
        AdsProvider result = FindProviderWithVideoWeight(weight);

        if (result != null)
        {
            return result;
        }
        else
        {
            return GetHighestPriorityVideoProvider();
        }
    }

    /// <summary>
    /// An unknown ID is never throttled.
    /// </summary>
    private bool IsNextIntersitialTime(string id)
    {
        if(id == INTERSITIAL_LOCATION_GAMEOVER)
        {
            return Time.time >= nextIntersitialTimeGameOver;
        }
        else if(id == INTERSITIAL_LOCATION_WELLDONE)
        {
            return Time.time >= nextIntersitialTimeWellDone;
        }

        return true;
    }

    private bool IsNextPopupTime()
    {
        return Time.time >= nextRemoveAllAdsPopup;
    }

    private void UpdateNextPopupTime()
    {
        nextRemoveAllAdsPopup = Time.time + removeAllAdsPopupInterval;
    }

    private void UpdateNextIntersitialTime(string id)
    {
        if (id == INTERSITIAL_LOCATION_GAMEOVER)
        {
            nextIntersitialTimeGameOver = Time.time + intersitialMinimumDelayGameOver;
        }
        else if (id == INTERSITIAL_LOCATION_WELLDONE)
        {
            nextIntersitialTimeWellDone = Time.time + intersitialMinimumDelayWellDone;
        }
    }

    /// <summary>
    /// Runs the caller's callback first, then re-rolls and caches ads on both the new active
    /// provider and the fallback. An exception from the callback is logged and skips the re-roll.
    /// </summary>
    private void OnIntersitialClosed()
    {
        try
        {
            print("AdsManager: OnIntersitialClosed");

            if (OnIntersitialClosedEx != null)
            {
                OnIntersitialClosedEx();
            }

            intersitialActiveProvider = GetRandomIntersitialProvider();
            print("AdsManager: Changing intersitial provider to " + intersitialActiveProvider.name);

            intersitialActiveProvider.CacheInterstitial();
            intersitialFallbackProvider.CacheInterstitial();
        }
        catch (Exception ex)
        {
            Debug.LogError("AdsManager: Error => " + ex.ToString());
        }
    }

    /// <summary>
    /// The finally block clears waitingForVideo even when the callback or caching throws, so a
    /// failure cannot leave videos blocked.
    /// </summary>
    private void OnVideoClosed()
    {
        try
        {
            print("AdsManager: OnVideoClosed");

            if (OnVideoClosedEx != null)
            {
                OnVideoClosedEx();
            }

            videoActiveProvider = GetRandomVideoProvider();
            videoActiveProvider.CacheVideo();
        }
        catch (Exception ex)
        {
            Debug.LogError("AdsManager: Error => " + ex.ToString());
        }
        finally
        {
            waitingForVideo = false;
        }
    }

    /// <summary>
    /// The Applovin and Unity providers call this before OnVideoClosed for a rewarded view, so a
    /// full view re-rolls and caches twice.
    /// </summary>
    private void OnVideoFinished()
    {
        try
        {
            print("AdsManager: OnVideoFinished Ex=" + OnVideoFinishedEx);

            if (OnVideoFinishedEx != null)
            {
                OnVideoFinishedEx();
            }

            videoActiveProvider = GetRandomVideoProvider();
            print("AdsManager: Changing video provider to " + videoActiveProvider.name);

            videoActiveProvider.CacheVideo();
        }
        catch (Exception ex)
        {
            Debug.LogError("AdsManager: Error => " + ex.ToString());
        }
        finally
        {
            waitingForVideo = false;
        }
    }

    /// <summary>
    /// Shows an interstitial if there is one cached.
    /// </summary>
    public bool ShowInterstitial(Action OnClosed, string locationID)
    {
        // When no-ads is on, the method returns false and the callback is never stored or run.
        if (GameManager.IsNoAdsEnabled())
        {
            return false;
        }

        print("ShowInterstitial: at location=" + locationID);

        if (IsNextIntersitialTime(locationID))
        {
            try
            {
                // A due popup takes the place of the ad. The method returns true, the location
                // cooldown is not advanced, and OnClosed is neither stored nor run.
                if (IsNextPopupTime())
                {
                    ShopManager.ShowPopup_RemoveAllAds();
                    UpdateNextPopupTime();
                    return true;
                }

                print("AdsManager: ShowInterstitial [" + intersitialActiveProvider.ToString() + "]");
                OnIntersitialClosedEx = OnClosed;

                // The cooldown is advanced before the show attempt, so even if both providers
                // fail, this location stays blocked for the full delay.
                UpdateNextIntersitialTime(locationID);

                // The active provider is tried first and the fallback second. Both get the same
                // closing handler, so the stored callback runs whichever one shows.
                if (!intersitialActiveProvider.ShowInterstitial(OnIntersitialClosed))
                {
                    if (intersitialFallbackProvider.ShowInterstitial(OnIntersitialClosed))
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("AdsManager: Error => " + ex.ToString());
            }
        }
        else
        {
            print("ShowInterstitial: is not time to show, next time is ");
        }

        return false;
    }

    /// <summary>
    /// Shows a video if there is one cached.
    /// </summary>
    public bool ShowVideo(Action OnFinishedWatching, Action OnClosed, bool skipWaiting = false)
    {
        // skipWaiting lets a caller show a video even while an earlier one has not reported back.
        if (!waitingForVideo || skipWaiting)
        {
            try
            {
                print("AdsManager: ShowVideo [" + videoActiveProvider.ToString() + "]");
                OnVideoFinishedEx = OnFinishedWatching;
                OnVideoClosedEx = OnClosed;

                // Unlike interstitials, a failed video show does not try a fallback provider.
                if (!videoActiveProvider.ShowVideo(OnVideoFinished, OnVideoClosed))
                {
                    waitingForVideo = false;
                    return false;
                }
                else
                {
                    // Stays true until OnVideoClosed or OnVideoFinished clears it.
                    waitingForVideo = true;

                    if (videoUnlocker != null)
                    {
                        StopCoroutine(videoUnlocker);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("AdsManager: Error => " + ex.ToString());
            }
        }
        else
        {
            print("AdsManager: too many WatchVideo tries.");
        }

        return false;
    }
}
