/*
 * Shows the special offer with its price, the crossed-out overall price and the discount, and
 * starts that purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferPopup : ManagedWindow
{
	public Text priceOffer;
	public Text priceOverall;
	public Text offText;
	public GameObject crossout;
	
	public void BuySpecialOffer()
	{
		Purchaser.BuyItem_SpecialOffer();
	}
	
	public void SetPrice_Offer(string priceString)
	{
		priceOffer.text = priceString;
	}
	
	public void SetPrice_Overall(string priceString)
	{
		priceOverall.text = priceString;
	}
	
	public void SetOffPct(decimal pct)
	{
		// Takes a fraction and rounds it to a whole percent, so 0.35 shows as "35%" with "OFF" on
		// the next line.
		offText.text = (pct * 100m).ToString("0") + "%\nOFF";
	}
	
	/// <summary>
	/// The overall price and its cross-out line are shown or hidden together.
	/// </summary>
	public void ShowOffPrices()
	{
		priceOverall.gameObject.SetActive(true);
		crossout.SetActive(true);
	}
	
	public void HideOffPrices()
	{
		priceOverall.gameObject.SetActive(false);
		crossout.SetActive(false);
	}
}
