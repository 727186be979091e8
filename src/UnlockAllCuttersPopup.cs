using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the localized price for unlocking all cutters and starts that purchase.
/// </summary>
public class UnlockAllCuttersPopup : ManagedWindow
{
	public Text priceText;
	
	public void SetPriceText(string localizedPriceString)
	{
		priceText.text = localizedPriceString;
	}
	
	public void OnBuyButtonClicked()
	{
		Purchaser.BuyItem_AllCutters();
	}
}
