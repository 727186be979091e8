/*
 * Shows one purchasable item for confirmation and buys it with diamonds. AttachItem must run
 * first: it moves the item under the anchor, fills in the cost and name, and keeps it as the
 * active item. OnBuyItemClicked then calls the item's Purchase, unlocks it in the target shop and,
 * with selectOnBuy, makes it the only selected item of its kind. The shared widgets stay hidden
 * for as long as the popup is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItemPopup : ManagedWindow
{
	public Text costText;
	public Text itemNameText;	
	public GameObject sharedWidgets;
	public GameObject outOfDiamondsPopup;
	public RectTransform itemAnchor;

	public bool selectOnBuy;
	
	PurchaseableItem activeItem;
	public Shop targetShop;
	
	void ClearItems()
	{
		// Destroy takes effect at the end of the frame, so the old children still sit under the
		// anchor until then.
		for (int i = itemAnchor.childCount - 1; i >= 0; i--)
			Destroy(itemAnchor.GetChild(i).gameObject);
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		sharedWidgets.SetActive(false);
		SoundManager.PlayRandomSoundVariation("15_buying_item", 1, 4, false, 1f);
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		sharedWidgets.SetActive(true);
	}
	
	void SetCostText(string text)
	{
		costText.text = text;
	}
	
	void SetItemNameText(string text)
	{
		itemNameText.text = text;
	}
	
	public void OnBuyItemClicked()
	{
		if (activeItem)
		{
			// A false result from Purchase leaves the popup open and shows the out-of-diamonds
			// popup instead.
			if (activeItem.Purchase())
			{
				if (targetShop)
				{
					targetShop.UnlockItem(activeItem.shopID);
					
					if (selectOnBuy)
					{
						// unselect previous music items if there were any
						if (activeItem.GetType() == typeof(MusicItem) || activeItem.GetType().IsSubclassOf(typeof(MusicItem)))
						{
							GameManager.UnselectAllMusicItems();
						}
						
						if (activeItem.GetType() == typeof(Przecinak) || activeItem.GetType().IsSubclassOf(typeof(Przecinak)))
						{
							GameManager.UnselectAllCutters();
						}
						
						targetShop.unlockButton.SetStateSelected();
						GameManager.SetItemSelected(activeItem.shopID, true);
					}
				}
				
				gameObject.SetActive(false);
			}
			else
			{
				ShopManager.ShowPopup_OutOfDiamonds();
			}
		}
	}
	
	public void AttachItem(PurchaseableItem item)
	{
		ClearItems();
		
		item.showcase = true;
		item.rectTransform.SetParent(itemAnchor, false);
		item.rectTransform.localScale = item.popupScale;
		item.rectTransform.anchoredPosition = item.shopAnchoredPosition;
		// Makes the attached item draw above the rest of the popup.
		item.SetSortingOrder(2002);
		activeItem = item;
		
		SetCostText(item.shopDiamondsCost.ToString());
		SetItemNameText(item.shopName);
	}
}
