/*
 * Drives the shop through a whole game started at the main menu and checks what each action leaves
 * on screen and in saved state: tabs and popups opening and closing, buying and selecting with
 * diamonds, store-priced popups, restore results, time-based gifts and the rate prompt. Each test
 * starts through TestGame.StartAtMenu or ReachMap, which reset the static engine and the prefs, so
 * nothing carries over from an earlier test. Real-money purchases succeed only inside
 * TestGame.Paid, so a bare call shows a purchase being refused. Every test ends with NoExceptions
 * to catch errors raised during the run.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Both properties look the manager up on every access, so a test that relaunches reads the
	/// current manager and not a reference kept from before.
	/// </summary>
	static ShopManager Shop { get { return PersistentManager<ShopManager>.findSelf; } }
	static GameManager Game { get { return PersistentManager<GameManager>.findSelf; } }

	/// <summary>
	/// Finds the tab's item by shopID and casts it to the expected item type; a wrong type throws
	/// InvalidCastException.
	/// </summary>
	static T Item<T>(Shop tab, string id) where T : PurchaseableItem
	{
		return (T)tab.items.Find(x => x.shopID == id);
	}

	// A new process over the same prefs: the launch counter goes up once more.
	static void Relaunch()
	{
		// Unlike TestGame.Fresh, no prefs file is chosen or cleared, so saved progress survives,
		// while resetting the process statics lets GameManager raise the launch counter again.
		Engine.Reset();
		TestGame.ResetProcessStatics();
		Scenes.Register();
		Scenes.Start();
		// Eight seconds of frames take the preloader through to the main menu, as in StartAtMenu.
		Engine.Run(8f, Host.frameTime);
	}

	[Fact]
	public void ShopManagerOpensTabsAndPopupsAndClosesThem()
	{
		TestGame.StartAtMenu();
		ShopManager shop = Shop;
		MusicItem rock = Item<MusicItem>(shop.musicShop, "music_rock");
		// On a new install rock still shows its lock icon and relax does not.
		Assert.True(rock.lockedIcon.activeSelf);
		Assert.False(Item<MusicItem>(shop.musicShop, "music_relax").lockedIcon.activeSelf);

		shop.Open();
		Assert.True(shop.shopWindow.gameObject.activeSelf);
		Assert.True(shop.cuttersShop.gameObject.activeSelf);
		Assert.False(shop.musicShop.gameObject.activeSelf);
		// Each tab call hides the tab shown before it, as the cutters assert after this shows.
		shop.OpenDiamondsShop();
		Assert.True(shop.diamondsShop.gameObject.activeSelf);
		Assert.False(shop.cuttersShop.gameObject.activeSelf);
		// The music tab opens at the still-locked rock item, so its unlock button shows the locked
		// state and a cost of 300.
		shop.OpenMusicShopAt(rock, false);
		Assert.True(shop.musicShop.gameObject.activeSelf);
		Assert.True(shop.musicShop.unlockButton.stateLocked.activeSelf);
		Assert.Equal("300", shop.musicShop.unlockButton.costText.text);

		// ShowPopup calls do not close the popups already open, so all of these are still active
		// when the asserts run.
		Assert.True(ShopManager.ShowPopup_UnlockedChicken().activeSelf);
		Assert.True(ShopManager.ShowPopup_SpecialOffer().activeSelf);
		ShopManager.ShowPopup_OutOfDiamonds();
		ShopManager.ShowPopup_RemoveAllAds();
		GameWorld world = LevelManager.self.gameWorlds[1];
		ShopManager.ShowPopup_NotEnoughStars(world, 2, false);
		// The progress text is the stars passed in over the world's required stars, so 2 gives
		// "2/" followed by requiredStars.
		Assert.Equal("2/" + world.requiredStars, shop.notEnoughStarsPopup.progressText.text);
		ShopManager.ShowPopup_UnlockLevel("03", false);
		// The level id gets a "Level " prefix, so "03" reads "Level 03".
		Assert.Equal("Level 03", shop.unlockLevelPopup.levelNameText.text);
		Assert.True(shop.outOfDiamondsPopup.gameObject.activeSelf);
		Assert.True(shop.removeAllAdsPopup.gameObject.activeSelf);
		// CloseAllPopups hides every popup opened above, including the two whose objects were
		// returned.
		ShopManager.CloseAllPopups();
		Assert.False(shop.unlockedChickenPopup.activeSelf);
		Assert.False(shop.specialOfferPopup.gameObject.activeSelf);
		Assert.False(shop.outOfDiamondsPopup.gameObject.activeSelf);
		Assert.False(shop.removeAllAdsPopup.gameObject.activeSelf);
		Assert.False(shop.notEnoughStarsPopup.gameObject.activeSelf);
		Assert.False(shop.unlockLevelPopup.gameObject.activeSelf);

		// The paid music bundle removes rock's lock icon and counts as one part of the special
		// offer.
		TestGame.Paid(() => shop.unlockAllMusicPopup.OnBuyButtonClicked());
		Assert.False(rock.lockedIcon.activeSelf);
		Assert.Equal(1, ShopManager.SpecialOfferPartsUnlocked());
		TestGame.NoExceptions();
	}

	[Fact]
	public void SpecialOfferShowsInTheMenuEveryIntervalLaunchesWhileNoPartIsOwned()
	{
		TestGame.StartAtMenu();
		Assert.False(Shop.specialOfferPopup.gameObject.activeSelf);
		// StartAtMenu already leaves the launch counter at 2, and the offer is scheduled for
		// launch 6, so it stays hidden at this menu.
		Assert.Equal(2, GameManager.GetGameLaunchedTimesCount());
		Assert.Equal(6, GameManager.GetSpecialOfferNextTime());
		// Shown at launch 6 (next at 11); all music bought at 7 keeps it hidden when due at 11.
		for (int launch = 3; launch <= 11; launch++)
		{
			// Each pass is one more launch over the same prefs, so the loop variable equals the
			// launch counter.
			Relaunch();
			Assert.Equal(launch == 6, Shop.specialOfferPopup.gameObject.activeSelf);
			// The bundle is bought after launch 7's check, so a part is owned from launch 8 on.
			if (launch == 7)
				TestGame.Paid(() => Shop.unlockAllMusicPopup.OnBuyButtonClicked());
		}
		// The offer was due but skipped at 11, and the next time was not moved past 11.
		Assert.Equal(11, GameManager.GetSpecialOfferNextTime());
		TestGame.NoExceptions();
	}

	[Fact]
	public void ChoosingInTheShopSelectsOrBuysWithDiamonds()
	{
		TestGame.StartAtMenu();
		// A known balance: 1000 minus the saw's 200 leaves the 800 asserted below.
		TestGame.Paid(() => Shop.diamondsShop.BuyDiamonds1000());
		Shop cutters = Shop.cuttersShop;
		Przecinak saw = Item<Przecinak>(cutters, "cutter_saw");
		Shop.OpenCuttersShopAt(saw, true);
		BuyItemPopup popup = Shop.buyItemPopup;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("200", popup.costText.text);
		Assert.Equal("Saw", popup.itemNameText.text);

		// Buying closes the popup, unlocks and selects the saw, and the classic cutter stops being
		// selected.
		popup.OnBuyItemClicked();
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(800, GameManager.GetDiamondsCount());
		Assert.True(GameManager.IsItemUnlocked("cutter_saw"));
		Assert.True(GameManager.IsItemSelected("cutter_saw"));
		Assert.False(GameManager.IsItemSelected("cutter_classic"));
		Assert.True(cutters.unlockButton.stateSelected.activeSelf);

		// Rock costs 300, leaving 500 diamonds, and buying it selects it too.
		Shop.OpenMusicShopAt(Item<MusicItem>(Shop.musicShop, "music_rock"), true);
		popup.OnBuyItemClicked();
		Assert.True(GameManager.IsItemSelected("music_rock"));
		// Relax is already owned, so opening it selects it directly, deselects rock and shows no
		// buy popup.
		Shop.OpenMusicShopAt(Item<MusicItem>(Shop.musicShop, "music_relax"), true);
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(GameManager.IsItemSelected("music_relax"));
		Assert.False(GameManager.IsItemSelected("music_rock"));
		Assert.True(Shop.musicShop.unlockButton.stateSelected.activeSelf);

		// The 500 left are not enough: the out-of-diamonds popup opens, nothing is unlocked and
		// the balance stays 500.
		Shop.OpenMusicShopAt(Item<MusicItem>(Shop.musicShop, "music_facebook"), true);
		popup.OnBuyItemClicked();
		Assert.True(Shop.outOfDiamondsPopup.gameObject.activeSelf);
		Assert.False(GameManager.IsItemUnlocked("music_facebook"));
		Assert.Equal(500, GameManager.GetDiamondsCount());
		TestGame.NoExceptions();
	}

	[Fact]
	public void InALevelTheHintPackBuysHintsAndTheChosenCuttersSpawn()
	{
		// The hint button shows from map 04; the free hint is spent, then a restart shows it again.
		TestGame.ReachMap("04");
		// This click spends the one free hint, leaving 0.
		Object.FindObjectOfType<Hint>().OnHintButtonClicked();
		Assert.Equal(0, GameManager.GetHintsCount());
		GameUI.self.OnRestartLevelButtonClick();
		// Two frames let the restarted level load before the hint button is looked up again.
		Host.Frames(2);
		// With no hints left, the click opens the buy popup for the hint pack.
		Object.FindObjectOfType<Hint>().OnHintButtonClicked();
		Assert.True(Shop.buyItemPopup.gameObject.activeSelf);
		TestGame.Paid(() => Shop.diamondsShop.BuyDiamonds0300());
		// The balance is read after paying, so the check below holds whatever the diamond pack
		// grants.
		int diamonds = GameManager.GetDiamondsCount();
		Shop.buyItemPopup.OnBuyItemClicked();
		// The hint pack gives 3 hints for 50 diamonds.
		Assert.Equal(3, GameManager.GetHintsCount());
		Assert.Equal(diamonds - 50, GameManager.GetDiamondsCount());
		Assert.False(Shop.buyItemPopup.gameObject.activeSelf);

		// Bought in the popup, then chosen: only the choice sets the selected cutter id.
		Przecinak saw = Item<Przecinak>(Shop.cuttersShop, "cutter_saw");
		// The first open shows the buy popup for the unowned saw; the second, with the saw owned,
		// chooses it.
		Shop.OpenCuttersShopAt(saw, true);
		Shop.buyItemPopup.OnBuyItemClicked();
		Shop.OpenCuttersShopAt(saw, true);
		// The selected spawn goes at the origin and the random one at (1, 1); both are asserted to
		// carry the saw's id.
		GameUI.self.SpawnSelectedPrzecinak(Vector2.zero);
		GameUI.self.SpawnRandomCutter(Vector2.one);
		Przecinak[] spawned = GameUI.self.topMostCanvas.GetComponentsInChildren<Przecinak>();
		Assert.Equal(2, spawned.Length);
		Assert.All(spawned, p => Assert.Equal("cutter_saw", p.shopID));
		Assert.Equal(new Vector3(1f, 1f, 0f), spawned[1].transform.position);
		TestGame.NoExceptions();
	}

	[Fact]
	public void PurchaserPricesThePopupsAndGrantsOnlyPaidPurchases()
	{
		TestGame.StartAtMenu();
		ShopManager shop = Shop;
		// Prices come from the purchaser once it is initialized at startup; 9.96 equals 2.99 +
		// 2.99 + 1.99 + 1.99, and the offer at 4.99 shows a crossed-out overall price and "50%
		// OFF".
		Assert.True(Purchaser.IsInitialized());
		Assert.Equal("$2.99", shop.noAdsPopup.priceText.text);
		Assert.Equal("$2.99", shop.removeAllAdsPopup.priceText.text);
		Assert.Equal("$2.99", shop.unlockAllLevelsPopup.priceText.text);
		Assert.Equal("$1.99", shop.unlockAllCuttersPopup.priceText.text);
		Assert.Equal("$1.99", shop.unlockAllMusicPopup.priceText.text);
		Assert.Equal("$6.99", shop.outOfDiamondsPopup.cost3000.text);
		Assert.Equal("$0.99", shop.diamondsShop.cost0300.text);
		Assert.Equal("$4.99", shop.specialOfferPopup.priceOffer.text);
		Assert.Equal("9.96 USD", shop.specialOfferPopup.priceOverall.text);
		Assert.Equal("50%\nOFF", shop.specialOfferPopup.offText.text);
		Assert.True(shop.specialOfferPopup.crossout.activeSelf);

		// Outside Paid these purchases are refused: after three frames no-ads is still off and the
		// balance stays 0.
		shop.noAdsPopup.BuyNoAds();
		shop.outOfDiamondsPopup.BuyDiamonds1000();
		Host.Frames(3);
		Assert.False(GameManager.IsNoAdsEnabled());
		Assert.Equal(0, GameManager.GetDiamondsCount());

		TestGame.Paid(() => shop.outOfDiamondsPopup.BuyDiamonds1000());
		TestGame.Paid(() => shop.unlockAllLevelsPopup.OnBuyButtonClicked());
		// After the three paid purchases the offer's contents are owned and
		// SpecialOfferPartsUnlocked reports 4.
		TestGame.Paid(() => shop.specialOfferPopup.BuySpecialOffer());
		Assert.Equal(1000, GameManager.GetDiamondsCount());
		Assert.True(GameManager.IsLevelUnlocked("04"));
		Assert.True(GameManager.IsNoAdsEnabled());
		Assert.True(GameManager.IsItemUnlocked("cutter_chicken"));
		Assert.True(GameManager.IsItemUnlocked("music_facebook"));
		Assert.Equal(4, ShopManager.SpecialOfferPartsUnlocked());
		TestGame.NoExceptions();
	}

	[Fact]
	public void RestorePurchasesReportsFailureUnpaidAndSuccessPaid()
	{
		TestGame.StartAtMenu();
		RestorePurchasesPopup popup = Shop.restorePurchasesPopup;
		// Unpaid, the restore fails and shows only the failure text; inside Paid the same call
		// shows only the success text.
		Purchaser.findSelf.RestorePurchases();
		Host.Frames(3);
		Assert.True(popup.gameObject.activeSelf);
		Assert.True(popup.textFailed.activeSelf);
		Assert.False(popup.textSuccessful.activeSelf);
		TestGame.Paid(() => Purchaser.findSelf.RestorePurchases());
		Assert.True(popup.textSuccessful.activeSelf);
		Assert.False(popup.textFailed.activeSelf);
		TestGame.NoExceptions();
	}

	[Fact]
	public void AfterALevelGiftsUnlockTheChickenThenTheMusic()
	{
		TestGame.ReachMap("01");
		// The chicken comes after 420 s in the game, the music after 900 s; no ad takes their turn.
		TestGame.Paid(() => Shop.noAdsPopup.BuyNoAds());
		// 420 s of play reaches the chicken's time before the first win; the next level's 480 s
		// brings the total to 900 for the music.
		Engine.Run(420f, 0.5f);
		TestGame.Win();
		Assert.True(GameManager.IsItemUnlocked("cutter_chicken"));
		Assert.True(Shop.unlockedChickenPopup.activeSelf);
		Assert.False(GameManager.IsItemUnlocked("music_rock"));
		// Hidden by hand so the second win's popup check starts from a hidden popup.
		Shop.unlockedChickenPopup.SetActive(false);

		GameUI.self.OnNextLevelButtonClick();
		Engine.Run(480f, 0.5f);
		TestGame.Win();
		Assert.True(GameManager.IsItemUnlocked("music_rock"));
		Assert.True(Shop.unlockedMusicPopup.activeSelf);
		TestGame.NoExceptions();
	}

	[Fact]
	public void GiftsOfferTheSpecialOfferByTimeWhileNoPartIsOwnedThenFacebook()
	{
		TestGame.StartAtMenu();
		GiftsManager gifts = GiftsManager.findSelf;
		// Both timed gifts are pushed far out so that only the special offer and the Facebook gift
		// can come up.
		gifts.timeToUnlockChicken = gifts.timeToUnlockMusic = 1e6f;
		Engine.Run(600f, 1f);
		// EvaluateGifts is a coroutine, run here on the shop's MonoBehaviour; after 600 s with no
		// part owned it shows the special offer.
		Shop.StartCoroutine(gifts.EvaluateGifts());
		Assert.True(Shop.specialOfferPopup.gameObject.activeSelf);
		Shop.specialOfferPopup.gameObject.SetActive(false);
		Host.Frames(2);
		// One gift popup was counted, and the Facebook popup was not shown beside the offer.
		Assert.Equal(1, gifts.GetLastGiftPopupsCount());
		Assert.False(Shop.joinOnFacebookPopup.gameObject.activeSelf);

		// After 130 s more the Facebook gift comes up instead of the offer.
		Engine.Run(130f, 1f);
		Shop.StartCoroutine(gifts.EvaluateGifts());
		Assert.False(Shop.specialOfferPopup.gameObject.activeSelf);
		Assert.True(Shop.joinOnFacebookPopup.gameObject.activeSelf);
		// Liking unlocks the Facebook music and opens the game's facebookProfileURL.
		Shop.joinOnFacebookPopup.OnLikeButtonClicked();
		Assert.True(GameManager.IsItemUnlocked("music_facebook"));
		Assert.Equal(Game.facebookProfileURL, Application.lastOpenedURL);

		// Due again, but a part (no ads) is owned now.
		TestGame.Paid(() => Shop.noAdsPopup.BuyNoAds());
		// 1200 s later a gift is due, but with no-ads owned no popup is counted and the offer
		// stays hidden.
		Engine.Run(1200f, 1f);
		Shop.StartCoroutine(gifts.EvaluateGifts());
		Assert.Equal(0, gifts.GetLastGiftPopupsCount());
		Assert.False(Shop.specialOfferPopup.gameObject.activeSelf);
		TestGame.NoExceptions();
	}

	[Fact]
	public void RateThisAppOpensTheStorePageAndIsNotAskedAgain()
	{
		TestGame.StartAtMenu();
		RateThisAppPopup rate = Shop.rateThisAppPopup;
		ShopManager.ShowPopup_RateThisApp();
		Assert.True(rate.gameObject.activeSelf);
		// Rating opens the popup's androidUrl; after closing, asking again keeps the popup hidden.
		rate.OnRateButtonClicked();
		Assert.Equal(rate.androidUrl, Application.lastOpenedURL);
		ShopManager.CloseAllPopups();
		ShopManager.ShowPopup_RateThisApp();
		Assert.False(rate.gameObject.activeSelf);
		TestGame.NoExceptions();
	}
}
