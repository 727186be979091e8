using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using ChartboostSDK;
using VoxelBusters.NativePlugins;
using Xunit;

public class AdsSocialTests
{
	/// <summary>
	/// Shorthand for the persistent AdsManager instance that every test here calls.
	/// </summary>
	static AdsManager Ads { get { return PersistentManager<AdsManager>.self; } }

	/// <summary>
	/// The ad and sharing records are cleared after the map is reached, so anything shown while
	/// getting there is not counted by the assertions that follow.
	/// </summary>
	static void Start(string map)
	{
		TestGame.ReachMap(map);
		AppLovin.shown.Clear();
		Chartboost.shown.Clear();
		Sharing.shared.Clear();
	}

	/// <summary>
	/// Counts interstitial shows on AppLovin and Chartboost only; Unity Ads videos go to
	/// Advertisement.shownPlacements and are not included.
	/// </summary>
	static int AdsShown()
	{
		return AppLovin.shown.Count + Chartboost.shown.Count;
	}

	[Fact]
	public void LevelCompletedShowsAnInterstitialOnceItsCooldownHasPassed()
	{
		Start("01");
		Engine.Run(181f, 1f);
		TestGame.Win();
		Assert.Equal(new[] { "interstitial" }, AppLovin.shown);
		Assert.True(GameUI.self.levelCompletedScreen.activeSelf);
		TestGame.NoExceptions();
	}

	[Fact]
	public void InterstitialKeepsItsCooldownsGivesWayToTheRemoveAdsPromptAndStopsWithNoAds()
	{
		Start("01");
		Engine.Run(4f, Host.frameTime);
		// Elapsed time traced: refused at 4 s, shown at 64 s, then an immediate second request is
		// refused at both the gameover and the well-done location, and the well-done one is shown
		// again at 184 s.
		Assert.False(Ads.ShowInterstitial(null, AdsManager.INTERSITIAL_LOCATION_GAMEOVER));
		Engine.Run(60f, 1f);
		Assert.True(Ads.ShowInterstitial(null, AdsManager.INTERSITIAL_LOCATION_GAMEOVER));
		Assert.False(Ads.ShowInterstitial(null, AdsManager.INTERSITIAL_LOCATION_GAMEOVER));
		Assert.False(Ads.ShowInterstitial(null, AdsManager.INTERSITIAL_LOCATION_WELLDONE));
		Engine.Run(120f, 1f);
		Assert.True(Ads.ShowInterstitial(null, AdsManager.INTERSITIAL_LOCATION_WELLDONE));
		Assert.Equal(2, AdsShown());

		// At 900 s the prompt takes the ad's place; closing it asks for the ad.
		Engine.Run(720f, 2f);
		RemoveAllAdsPopup prompt = ShopManager.findSelf.removeAllAdsPopup;
		Assert.True(Ads.ShowInterstitial(null, AdsManager.INTERSITIAL_LOCATION_WELLDONE));
		Assert.True(prompt.gameObject.activeSelf);
		Assert.Equal(2, AdsShown());
		// Closing the prompt brings the withheld ad, so the count goes from 2 to 3.
		prompt.OnCloseButtonClicked();
		Assert.Equal(3, AdsShown());

		// Buying no-ads from the prompt shows no ad, then or later.
		Host.Frames(3);
		ShopManager.ShowPopup_RemoveAllAds();
		TestGame.Paid(() => prompt.OnBuyButtonClicked());
		Assert.True(GameManager.IsNoAdsEnabled());
		// With no-ads bought, even a request with an empty location is refused and the count stays
		// at 3.
		Assert.False(Ads.ShowInterstitial(null, string.Empty));
		Assert.Equal(3, AdsShown());
		TestGame.NoExceptions();
	}

	/// <summary>
	/// Weights are set by provider index, 0 AppLovin, 1 Chartboost and 2 Unity Ads as the tests use
	/// them; the private InitializeWeightSpans is then invoked by reflection so the roll works from
	/// the new weights.
	/// </summary>
	static void SetInterstitialWeights(params float[] weights)
	{
		for (int i = 0; i < weights.Length; i++)
			Ads.providers[i].intersitialWeight = weights[i];
		typeof(AdsManager).GetMethod("InitializeWeightSpans", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ads, null);
	}

	[Fact]
	public void AfterEachCloseAProviderIsRolledByWeightAndTheFallbackServesForOneWithNothing()
	{
		Start("01");
		Engine.Run(4f, Host.frameTime);
		AdsProvider applovin = Ads.providers[0].provider, chartboost = Ads.providers[1].provider;
		Assert.Same(applovin, Ads.intersitialActiveProvider);

		// Weights 0, 1, 0 leave Chartboost as the only choice, but the roll happens only after the
		// shown ad closes, so this first show still goes to AppLovin and the one after the three
		// frames goes to Chartboost.
		SetInterstitialWeights(0f, 1f, 0f);
		Assert.True(Ads.ShowInterstitial(null, string.Empty));
		Host.Frames(3);
		Assert.Same(chartboost, Ads.intersitialActiveProvider);
		Assert.True(Ads.ShowInterstitial(null, string.Empty));
		Assert.Equal(new[] { "interstitial:HomeScreen" }, Chartboost.shown);

		// Unity Ads serves no interstitials: the fallback (AppLovin) does.
		SetInterstitialWeights(0f, 0f, 1f);
		Host.Frames(3);
		Assert.Same(Ads.providers[2].provider, Ads.intersitialActiveProvider);
		Assert.True(Ads.ShowInterstitial(null, string.Empty));
		Assert.Equal(2, AppLovin.shown.Count);

		// With no weight at all, the roll falls back on the priorities.
		SetInterstitialWeights(0f, 0f, 0f);
		Host.Frames(3);
		Assert.Same(applovin, Ads.intersitialActiveProvider);
		TestGame.NoExceptions();
	}

	[Fact]
	public void FreeDiamondsButtonShowsAVideoThatPays100WhenWatched()
	{
		Start("01");
		Engine.Run(4f, Host.frameTime);
		int diamonds = GameManager.GetDiamondsCount();
		ShopManager.ShowPopup_OutOfDiamonds();
		OutOfDiamondsPopup popup = ShopManager.findSelf.outOfDiamondsPopup;
		popup.OnFreeDiamondsClicked();
		Assert.False(popup.gameObject.activeSelf);
		Host.Frames(3);
		Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shownPlacements);
		Assert.Equal(diamonds + 100, GameManager.GetDiamondsCount());

		// Each network reports a watched video's close too; AppLovin shows a loaded video only once.
		bool closed = false;
		// The close callback runs only after frames pass; AppLovin then shows its cached video
		// once, and a second show without a new CacheVideo is refused.
		Assert.True(Ads.providers[2].provider.ShowVideo(null, () => closed = true));
		AdsProvider applovin = Ads.providers[0].provider;
		applovin.CacheVideo();
		Host.Frames(3);
		Assert.True(closed);
		Assert.True(applovin.ShowVideo(null, null));
		Host.Frames(3);
		Assert.False(applovin.ShowVideo(null, null));
		TestGame.NoExceptions();
	}

	[Fact]
	public void SkippedVideoPaysNothingAndBlocksASecondRequestUntilClosed()
	{
		Start("01");
		Engine.Run(4f, Host.frameTime);
		int diamonds = GameManager.GetDiamondsCount();
		OutOfDiamondsPopup popup = ShopManager.findSelf.outOfDiamondsPopup;
		// A skipped result pays nothing, and while that video is open a further ShowVideo request
		// is refused.
		Advertisement.nextResult = ShowResult.Skipped;
		popup.OnFreeDiamondsClicked();
		Assert.False(Ads.ShowVideo(null, null));
		Host.Frames(3);
		Assert.Equal(diamonds, GameManager.GetDiamondsCount());

		// The next video comes from whichever provider was rolled, and pays.
		Advertisement.nextResult = ShowResult.Finished;
		ShopManager.ShowPopup_OutOfDiamonds();
		popup.OnFreeDiamondsClicked();
		Assert.False(popup.gameObject.activeSelf);
		Host.Frames(3);
		Assert.Equal(diamonds + 100, GameManager.GetDiamondsCount());
		TestGame.NoExceptions();
	}

	[Fact]
	public void FinishingAWorldReportsItsAchievementOnceWithTheScoresAndTheViewsOpen()
	{
		Start("02");
		TestGame.Win();
		// Winning map 02 completes world 1: its achievement is reported at 100 and unlocked
		// locally, and the levels board gets 2 and the stars board the total star count.
		Assert.Equal(100.0, Social.reportedProgress["ACHIEVEMENT_ID_WORLD_1"]);
		Assert.True(GameManager.IsAchievementUnlockedLocal("ACHIEVEMENT_ID_WORLD_1"));
		Assert.Equal(2L, Social.reportedScores["ftb_levels"]);
		Assert.Equal((long)GameManager.GetTotalStarsCount(), Social.reportedScores["ftb_stars"]);
		// With the records cleared, unlocking the same achievement again reports nothing, since it
		// is already unlocked locally.
		Social.reportedProgress.Clear();
		SocialManager.self.UnlockAchievement("ACHIEVEMENT_ID_WORLD_1");
		Assert.Empty(Social.reportedProgress);
		SocialManager.self.ShowAchievements();
		SocialManager.self.ShowLeaderboards();
		Assert.Equal(1, Social.achievementsUIShown);
		Assert.Equal(1, Social.leaderboardUIShown);
		TestGame.NoExceptions();
	}

	[Fact]
	public void WithoutSignInNothingIsReportedOrRememberedUntilALaterSignIn()
	{
		// The sign-in at start fails.
		TestGame.Fresh();
		LocalPlayerStandIn player = (LocalPlayerStandIn)Social.localUser;
		player.authenticateSucceeds = false;
		Scenes.Start();
		Engine.Run(8f, Host.frameTime);
		SocialManager social = SocialManager.self;
		social.UnlockAchievement("ACHIEVEMENT_ID_WORLD_2");
		social.SubmitLeaderboardScore_Stars();
		social.ShowAchievements();
		social.ShowLeaderboards();
		Assert.False(GameManager.IsAchievementUnlockedLocal("ACHIEVEMENT_ID_WORLD_2"));
		Assert.Empty(Social.reportedProgress);
		Assert.Empty(Social.reportedScores);
		Assert.Equal(0, Social.achievementsUIShown + Social.leaderboardUIShown);

		// After a successful sign-in, the same unlock that was dropped before is now reported at
		// 100.
		player.authenticateSucceeds = true;
		social.Authenticate();
		social.UnlockAchievement("ACHIEVEMENT_ID_WORLD_2");
		Assert.Equal(100.0, Social.reportedProgress["ACHIEVEMENT_ID_WORLD_2"]);
		TestGame.NoExceptions();
	}

	[Fact]
	public void PolaroidSharesTheLevelPhotoWithTheWatermarkAtTheBottomRight()
	{
		Start("01");
		TestGame.Win();
		Engine.Run(5f, Host.frameTime);
		Polaroid polaroid = GameUI.self.levelCompletedScreen.GetComponent<GameFinishedScreen_WellDone>().polaroid;
		Assert.True(polaroid.gameObject.activeSelf);
		Texture2D mark = polaroid.watermarks[0].texture;
		// The watermark is filled white so that where it lands in the shared image can be found by
		// colour.
		mark.SetPixels(Enumerable.Repeat(Color.white, mark.width * mark.height).ToArray());
		polaroid.OnClicked();

		ShareSheet sheet = Sharing.lastSheet;
		Assert.Equal(polaroid.description, sheet.Text);
		Texture2D photo = (Texture2D)polaroid.img.texture, shared = sheet.image;
		Assert.Equal(photo.width, shared.width);
		// Offset 16 from the right and bottom edges (texture rows start at the bottom).
		int right = shared.width - 16, bottom = 16;
		Assert.Equal(Color.white, shared.GetPixel(right - 1, bottom));
		Assert.Equal(Color.white, shared.GetPixel(right - mark.width, bottom + mark.height - 1));
		Assert.NotEqual(Color.white, shared.GetPixel(right, bottom));
		Assert.NotEqual(Color.white, shared.GetPixel(right - 1, bottom - 1));
		Assert.NotEqual(Color.white, shared.GetPixel(right - mark.width - 1, bottom));
		Assert.NotEqual(Color.white, shared.GetPixel(right - 1, bottom + mark.height));
		Assert.NotEqual(Color.white, photo.GetPixel(right - 1, bottom));
		TestGame.NoExceptions();
	}
}
