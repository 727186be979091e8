/*
 * Sells no-ads at a localized price. Closing the popup by any means shows an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAllAdsPopup : ManagedWindow
{
	public Text priceText;

	public void SetPriceText(string localizedPriceString)
	{
		// The price text is optional here. Without it the price is simply not shown.
		if (priceText)
		{
			priceText.text = localizedPriceString;
		}
	}
	
	public void OnBuyButtonClicked()
	{
		Purchaser.BuyItem_NoAds();
	}
	
	public void OnCloseButtonClicked()
	{
		gameObject.SetActive(false);
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		PersistentManager<AdsManager>.findSelf.ShowInterstitial(null, string.Empty);
	}
}
