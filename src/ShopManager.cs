using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Opens the shop on its tabs and fills and opens the shop's popups. The popups are children of
/// the manager, so they survive scene loads with it.
/// </summary>
public class ShopManager : PersistentManager<ShopManager>
{
	[Header("Sklep")]
	public ManagedWindow shopWindow;
	public Shop cuttersShop;
	public Shop musicShop;
	public OutOfDiamondsPopup diamondsShop;

	[Header("Ceny")]
	public int worldUnlockCost = 300;
	public int mapUnlockCost = 100;

	/// <summary>
	/// Game launches between two showings of the special offer in the main menu.
	/// </summary>
	public int specialOfferInterval = 5;

	[Header("Popups")]
	public BuyItemPopup buyItemPopup;
	public NoAdsPopup noAdsPopup;
	public OutOfDiamondsPopup outOfDiamondsPopup;
	public RemoveAllAdsPopup removeAllAdsPopup;
	public UnlockAllLevelsPopup unlockAllLevelsPopup;
	public UnlockAllCuttersPopup unlockAllCuttersPopup;
	public UnlockAllMusicPopup unlockAllMusicPopup;
	public SpecialOfferPopup specialOfferPopup;
	public RestorePurchasesPopup restorePurchasesPopup;
	public RateThisAppPopup rateThisAppPopup;
	public UnlockLevelPopup unlockLevelPopup;
	public NotEnoughStarsPopup notEnoughStarsPopup;
	public NotEnoughStarsPopup skipLevelUnlockWorldPopup;
	public JoinOnFacebook joinOnFacebookPopup;
	public GameObject unlockedChickenPopup;
	public GameObject unlockedMusicPopup;

	public override void Initialize()
	{
		base.Initialize();
		cuttersShop.RefreshItems();
		musicShop.RefreshItems();

		// The special offer comes back every specialOfferInterval launches, in the main menu, while
		// no part of it is owned.
		int launches = GameManager.GetGameLaunchedTimesCount();
		if (GameManager.IsMainMenuLoaded() && SpecialOfferPartsUnlocked() == 0 && launches >= GameManager.GetSpecialOfferNextTime())
		{
			GameManager.SetSpecialOfferNextTime(launches + specialOfferInterval);
			ShowPopup_SpecialOffer();
		}
	}

	void OpenTab(GameObject tab)
	{
		shopWindow.gameObject.SetActive(true);
		cuttersShop.gameObject.SetActive(tab == cuttersShop.gameObject);
		musicShop.gameObject.SetActive(tab == musicShop.gameObject);
		diamondsShop.gameObject.SetActive(tab == diamondsShop.gameObject);
	}

	public void Open()
	{
		OpenTab(cuttersShop.gameObject);
	}

	public void OpenCuttersShop()
	{
		OpenTab(cuttersShop.gameObject);
	}

	public void OpenMusicShop()
	{
		OpenTab(musicShop.gameObject);
	}

	public void OpenDiamondsShop()
	{
		OpenTab(diamondsShop.gameObject);
	}

	/// <summary>
	/// Shows the item on the cutters tab; choose also picks it, as a click on it would.
	/// </summary>
	public void OpenCuttersShopAt(Przecinak item, bool choose)
	{
		OpenTab(cuttersShop.gameObject);
		if (choose)
			cuttersShop.ChooseItem(item);
		else
			cuttersShop.ShowItem(item);
	}

	public void OpenMusicShopAt(MusicItem item, bool choose)
	{
		OpenTab(musicShop.gameObject);
		if (choose)
			musicShop.ChooseItem(item);
		else
			musicShop.ShowItem(item);
	}

	/// <summary>
	/// The parts of the special offer: no ads, all levels, all cutters and all music.
	/// </summary>
	public static int SpecialOfferPartsUnlocked()
	{
		int parts = 0;
		if (GameManager.IsItemUnlocked(PrefsPath.noAdsKey))
			parts++;
		if (GameManager.IsItemUnlocked(PrefsPath.allLevelsKey))
			parts++;
		if (GameManager.IsItemUnlocked(PrefsPath.allCuttersKey))
			parts++;
		if (GameManager.IsItemUnlocked(PrefsPath.allMusicKey))
			parts++;
		return parts;
	}

	/// <summary>
	/// The popup shows a copy of the item, since BuyItemPopup takes the item under its anchor.
	/// </summary>
	public static void ShowPopup_BuyNewItem(PurchaseableItem item, Shop shop, bool selectOnBuy)
	{
		BuyItemPopup popup = findSelf.buyItemPopup;
		popup.targetShop = shop;
		popup.selectOnBuy = selectOnBuy;
		PurchaseableItem copy = Instantiate(item);
		popup.AttachItem(copy);
		copy.RefreshStatus();
		popup.gameObject.SetActive(true);
	}

	public static void ShowPopup_OutOfDiamonds()
	{
		findSelf.outOfDiamondsPopup.gameObject.SetActive(true);
	}

	public static void ShowPopup_RemoveAllAds()
	{
		findSelf.removeAllAdsPopup.gameObject.SetActive(true);
	}

	/// <summary>
	/// Opens only while the app has not been rated.
	/// </summary>
	public static void ShowPopup_RateThisApp()
	{
		if (ObscuredPrefs.GetInt(PrefsPath.appRated, 0) == 0)
			findSelf.rateThisAppPopup.gameObject.SetActive(true);
	}

	public static GameObject ShowPopup_UnlockedChicken()
	{
		findSelf.unlockedChickenPopup.SetActive(true);
		return findSelf.unlockedChickenPopup;
	}

	public static GameObject ShowPopup_UnlockedMusic()
	{
		findSelf.unlockedMusicPopup.SetActive(true);
		return findSelf.unlockedMusicPopup;
	}

	public static GameObject ShowPopup_SpecialOffer()
	{
		findSelf.specialOfferPopup.gameObject.SetActive(true);
		return findSelf.specialOfferPopup.gameObject;
	}

	public static GameObject ShowPopup_JoinOnFacebook(MusicItem item)
	{
		findSelf.joinOnFacebookPopup.SetTargetMusicItem(item);
		findSelf.joinOnFacebookPopup.gameObject.SetActive(true);
		return findSelf.joinOnFacebookPopup.gameObject;
	}

	public static void ShowPopup_UnlockLevel(string levelName, bool autoLoad)
	{
		UnlockLevelPopup popup = findSelf.unlockLevelPopup;
		popup.SetLevelName(levelName);
		popup.SetTargetLevel(levelName);
		popup.autoLoad = autoLoad;
		popup.gameObject.SetActive(true);
	}

	public static void ShowPopup_NotEnoughStars(GameWorld world, int stars, bool autoLoad)
	{
		ShowWorldPopup(findSelf.notEnoughStarsPopup, world, stars, autoLoad);
	}

	public static void ShowPopup_SkipLevelUnlockWorld(GameWorld world, bool autoLoad)
	{
		ShowWorldPopup(findSelf.skipLevelUnlockWorldPopup, world, GameManager.GetTotalStarsCount(), autoLoad);
	}

	static void ShowWorldPopup(NotEnoughStarsPopup popup, GameWorld world, int stars, bool autoLoad)
	{
		popup.SetWorldName(world.name);
		popup.SetStars(stars, world.requiredStars);
		popup.SetTargetWorld(world.id);
		popup.autoLoad = autoLoad;
		popup.gameObject.SetActive(true);
	}

	public static void CloseAllPopups()
	{
		ShopManager shop = findSelf;
		shop.buyItemPopup.gameObject.SetActive(false);
		shop.noAdsPopup.gameObject.SetActive(false);
		shop.outOfDiamondsPopup.gameObject.SetActive(false);
		shop.removeAllAdsPopup.gameObject.SetActive(false);
		shop.unlockAllLevelsPopup.gameObject.SetActive(false);
		shop.unlockAllCuttersPopup.gameObject.SetActive(false);
		shop.unlockAllMusicPopup.gameObject.SetActive(false);
		shop.specialOfferPopup.gameObject.SetActive(false);
		shop.restorePurchasesPopup.gameObject.SetActive(false);
		shop.rateThisAppPopup.gameObject.SetActive(false);
		shop.unlockLevelPopup.gameObject.SetActive(false);
		shop.notEnoughStarsPopup.gameObject.SetActive(false);
		shop.skipLevelUnlockWorldPopup.gameObject.SetActive(false);
		shop.joinOnFacebookPopup.gameObject.SetActive(false);
		shop.unlockedChickenPopup.SetActive(false);
		shop.unlockedMusicPopup.SetActive(false);
	}
}
