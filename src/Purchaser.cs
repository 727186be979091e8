/*
 * Sets up Unity IAP with eight products, offers static entry points that start a purchase, and
 * hands each confirmed purchase to GameManager. The store controller and extension provider are
 * set only in OnInitialized, and until then IsInitialized is false, so buying and restoring just
 * log and stop. The order is Initialize, then InitializePurchasing, then the store's asynchronous
 * answer in OnInitialized, which puts localized prices on the ShopManager popups through
 * SetPrices. Rewards come only from ProcessPurchase, whether the purchase started from a buy call
 * or from a restore.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through Unity IAP. A product is granted only in ProcessPurchase, which the
/// store calls for a paid (or restored) purchase; a failed one grants nothing.
/// </summary>
public class Purchaser : PersistentManager<Purchaser>, IStoreListener
{
	/// <summary>
	/// Null until OnInitialized runs; Initialize checks it to decide whether to start the store,
	/// and IsInitialized needs both fields set.
	/// </summary>
	private IStoreController m_StoreController;
	private IExtensionProvider m_StoreExtensionProvider;

	public const string productNoAds = "com.example.game.noads";
	public const string productDiamonds0300 = "com.example.game.diamonds0300";
	public const string productDiamonds1000 = "com.example.game.diamonds1000";
	public const string productDiamonds3000 = "com.example.game.diamonds3000";
	public const string productSpecialOffer = "com.example.game.specialoffer";
	public const string productAllCutters = "com.example.game.allcutters";
	public const string productAllLevels = "com.example.game.alllevels";
	public const string productAllMusic = "com.example.game.allmusic";

	public override void Initialize()
	{
		base.Initialize();
		// The store is started once; Initialize runs again on every scene load.
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		// The diamond packs are consumable so they can be bought again; the other five are
		// non-consumable and can be restored.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(productNoAds, ProductType.NonConsumable);
		builder.AddProduct(productDiamonds0300, ProductType.Consumable);
		builder.AddProduct(productDiamonds1000, ProductType.Consumable);
		builder.AddProduct(productDiamonds3000, ProductType.Consumable);
		builder.AddProduct(productSpecialOffer, ProductType.NonConsumable);
		builder.AddProduct(productAllCutters, ProductType.NonConsumable);
		builder.AddProduct(productAllLevels, ProductType.NonConsumable);
		builder.AddProduct(productAllMusic, ProductType.NonConsumable);
		// Returns at once; the result arrives later in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Stays false after a failed initialization, because OnInitializeFailed sets neither field.
	/// </summary>
	public static bool IsInitialized()
	{
		return findSelf.m_StoreController != null && findSelf.m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Each wrapper only starts the purchase for its product id; the reward is granted later in
	/// ProcessPurchase.
	/// </summary>
	public static void BuyItem_NoAds() { findSelf.BuyProductID(productNoAds); }
	public static void BuyItem_Diamonds0300() { findSelf.BuyProductID(productDiamonds0300); }
	public static void BuyItem_Diamonds1000() { findSelf.BuyProductID(productDiamonds1000); }
	public static void BuyItem_Diamonds3000() { findSelf.BuyProductID(productDiamonds3000); }
	public static void BuyItem_SpecialOffer() { findSelf.BuyProductID(productSpecialOffer); }
	public static void BuyItem_AllCutters() { findSelf.BuyProductID(productAllCutters); }
	public static void BuyItem_AllLevels() { findSelf.BuyProductID(productAllLevels); }
	public static void BuyItem_AllMusic() { findSelf.BuyProductID(productAllMusic); }

	void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			// An id the store does not know, or one it marks as unavailable, is only logged and
			// the player sees nothing.
			if (product != null && product.availableToPurchase)
			{
				Debug.Log("Purchasing product asychronously: '" + product.definition.id + "'");
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	/// <summary>
	/// Restores the non-consumables (the store calls ProcessPurchase for each) and tells the
	/// result on the restore popup.
	/// </summary>
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			ShowRestoreResult(false);
			return;
		}

		Debug.Log("RestorePurchases started ...");
		// The restore goes through the Apple extension; the callback's bool only picks the popup
		// text, while the restored products come in through ProcessPurchase.
		var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
		apple.RestoreTransactions((result) => {
			Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			ShowRestoreResult(result);
		});
	}

	/// <summary>
	/// One popup serves both outcomes; only its text differs.
	/// </summary>
	void ShowRestoreResult(bool successful)
	{
		RestorePurchasesPopup popup = PersistentManager<ShopManager>.findSelf.restorePurchasesPopup;
		if (successful)
			popup.SetTextSuccessful();
		else
			popup.SetTextFailed();
		popup.gameObject.SetActive(true);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		// Prices are written only here, once the store is ready, so before this the popups keep
		// the text they already had.
		SetPrices();
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Called only from SetPrices after OnInitialized, so the controller is set; the id must be one
	/// of those added in InitializePurchasing.
	/// </summary>
	ProductMetadata Metadata(string productId)
	{
		return m_StoreController.products.WithID(productId).metadata;
	}

	string Price(string productId)
	{
		return Metadata(productId).localizedPriceString;
	}

	/// <summary>
	/// Puts the store's prices on the popups; the special offer is priced against its four parts
	/// bought one by one.
	/// </summary>
	void SetPrices()
	{
		ShopManager shop = PersistentManager<ShopManager>.findSelf;
		shop.noAdsPopup.SetPrice(Price(productNoAds));
		shop.removeAllAdsPopup.SetPriceText(Price(productNoAds));
		shop.unlockAllLevelsPopup.SetPriceText(Price(productAllLevels));
		shop.unlockAllCuttersPopup.SetPriceText(Price(productAllCutters));
		shop.unlockAllMusicPopup.SetPriceText(Price(productAllMusic));

		// The out-of-diamonds popup and the diamonds tab share a type, so both get the same three
		// prices.
		foreach (OutOfDiamondsPopup diamonds in new OutOfDiamondsPopup[] { shop.outOfDiamondsPopup, shop.diamondsShop })
		{
			diamonds.SetPrice_0300(Price(productDiamonds0300));
			diamonds.SetPrice_1000(Price(productDiamonds1000));
			diamonds.SetPrice_3000(Price(productDiamonds3000));
		}

		SpecialOfferPopup offer = shop.specialOfferPopup;
		offer.SetPrice_Offer(Price(productSpecialOffer));
		// For example, an offer at 9.99 and parts adding up to 19.96 give SetOffPct about 1 -
		// 0.5005 = 0.4995.
		decimal offerPrice = Metadata(productSpecialOffer).localizedPrice;
		decimal overallPrice = Metadata(productNoAds).localizedPrice + Metadata(productAllLevels).localizedPrice
			+ Metadata(productAllCutters).localizedPrice + Metadata(productAllMusic).localizedPrice;
		// Without prices from the store there is nothing to cross out.
		if (overallPrice > offerPrice)
		{
			// The sum is written with two decimals and the offer's currency code, such as "19.96
			// USD", so the four parts are taken to share that currency.
			offer.SetPrice_Overall(overallPrice.ToString("0.00") + " " + Metadata(productSpecialOffer).isoCurrencyCode);
			offer.SetOffPct(1m - offerPrice / overallPrice);
			offer.ShowOffPrices();
		}
		else
		{
			offer.HideOffPrices();
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string id = args.purchasedProduct.definition.id;
		Debug.Log("ProcessPurchase: PASS. Product: '" + id + "'");

		// Each id is compared with ordinal equality; the five non-consumables call their
		// GameManager unlock, and the packs add a fixed number of diamonds.
		if (String.Equals(id, productNoAds, StringComparison.Ordinal))
		{
			GameManager.UnlockNoAds();
		}
		else if (String.Equals(id, productAllLevels, StringComparison.Ordinal))
		{
			GameManager.UnlockAllLevels();
		}
		else if (String.Equals(id, productAllCutters, StringComparison.Ordinal))
		{
			GameManager.UnlockAllCutters();
		}
		else if (String.Equals(id, productAllMusic, StringComparison.Ordinal))
		{
			GameManager.UnlockAllMusic();
		}
		else if (String.Equals(id, productSpecialOffer, StringComparison.Ordinal))
		{
			GameManager.UnlockSpecialOffer();
		}
		else if (String.Equals(id, productDiamonds0300, StringComparison.Ordinal))
		{
			GameManager.AddDiamonds(300);
		}
		else if (String.Equals(id, productDiamonds1000, StringComparison.Ordinal))
		{
			GameManager.AddDiamonds(1000);
		}
		else if (String.Equals(id, productDiamonds3000, StringComparison.Ordinal))
		{
			GameManager.AddDiamonds(3000);
		}
		else
		{
			Debug.Log("ProcessPurchase: FAIL. Unrecognized product: '" + id + "'");
		}

		// Complete is returned for every id, recognised or not, so the store treats the
		// transaction as finished and does not deliver it again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// Only logs; nothing is granted and no popup is shown.
		Debug.Log("OnPurchaseFailed: FAIL. Product: '" + product.definition.id + "', PurchaseFailureReason: " + failureReason);
	}
}
