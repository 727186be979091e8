using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sells three diamond packs through Purchaser and shows their localized prices. It also offers a
/// rewarded video worth free diamonds.
/// </summary>
public class OutOfDiamondsPopup : ManagedWindow {
    public Text cost0300;
    public Text cost1000;
    public Text cost3000;

    public void BuyDiamonds0300() {
        Purchaser.BuyItem_Diamonds0300();
    }

    public void BuyDiamonds1000() {
        Purchaser.BuyItem_Diamonds1000();
    }

    public void BuyDiamonds3000() {
        Purchaser.BuyItem_Diamonds3000();
    }

    void OnFinishedWatchingVideo()
	{
		// Called by the ads manager as the video's reward callback, so diamonds are added only
		// through that call.
		GameManager.AddDiamonds(100);
		print("adding 100 diamonds");
	}

	public void OnFreeDiamondsClicked()
	{
		// All shop popups close only when ShowVideo reports that a video was shown. Otherwise this
		// popup stays open.
		bool shown = PersistentManager<AdsManager>.findSelf.ShowVideo(OnFinishedWatchingVideo, null, false);
		
		if (shown)
		{
			ShopManager.CloseAllPopups();
		}
	}

    public void SetPrice_0300(string priceString) {
        cost0300.text = priceString;
    }

    public void SetPrice_1000(string priceString) {
        cost1000.text = priceString;
    }

    public void SetPrice_3000(string priceString) {
        cost3000.text = priceString;
    }
}
