/*
 * Shows the localized no-ads price and starts that purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoAdsPopup : ManagedWindow
{
	public Text priceText;
	
	public void BuyNoAds()
	{
		Purchaser.BuyItem_NoAds();
	}
	
	public void SetPrice(string priceString)
	{
		priceText.text = priceString;
	}
}
