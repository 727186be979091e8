using System;

/// <summary>
/// What every ad network provider offers: cached interstitials and rewarded videos.
/// </summary>
public interface IAdsProvider
{
	void CacheInterstitial();

	bool ShowInterstitial(Action OnClosed);

	void CacheVideo();

	bool ShowVideo(Action OnFinishedWatching, Action OnClosed);
}
