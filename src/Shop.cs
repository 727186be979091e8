using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A shop tab (cutters or music). Choosing an item shows it on unlockButton: an unlocked item is
/// selected, a locked one opens the buy popup.
/// </summary>
public class Shop : MonoBehaviour
{
	public List<PurchaseableItem> items = new List<PurchaseableItem>();
	public ShopButton unlockButton;

	PurchaseableItem currentItem;

	/// <summary>
	/// Refreshes each item's locked or unlocked look and the button.
	/// </summary>
	public void RefreshItems()
	{
		foreach (PurchaseableItem item in items)
			item.RefreshStatus();

		if (currentItem == null)
			currentItem = items[0];
		RefreshButton();
	}

	void RefreshButton()
	{
		if (!GameManager.IsItemUnlocked(currentItem.shopID))
			unlockButton.SetStateLocked(currentItem.shopDiamondsCost);
		else if (GameManager.IsItemSelected(currentItem.shopID))
			unlockButton.SetStateSelected();
		else
			unlockButton.SetStateUnlocked();
	}

	public void ShowItem(PurchaseableItem item)
	{
		currentItem = item;
		RefreshButton();
	}

	public void ChooseItem(PurchaseableItem item)
	{
		ShowItem(item);
		OnUnlockButtonClicked();
	}

	public void OnUnlockButtonClicked()
	{
		if (GameManager.IsItemUnlocked(currentItem.shopID))
			SelectItem(currentItem);
		else
			ShopManager.ShowPopup_BuyNewItem(currentItem, this, true);
	}

	/// <summary>
	/// One music item and one cutter are in use at a time; the name is the id GameManager keeps
	/// for the selected cutter and music.
	/// </summary>
	void SelectItem(PurchaseableItem item)
	{
		if (item is MusicItem)
		{
			GameManager.UnselectAllMusicItems();
			GameManager.SetSelectedMusicID(item.name);
		}
		if (item is Przecinak)
		{
			GameManager.UnselectAllCutters();
			GameManager.SetSelectedCutterID(item.name);
		}
		GameManager.SetItemSelected(item.shopID, true);
		unlockButton.SetStateSelected();
	}

	public void UnlockItem(string id)
	{
		PurchaseableItem item = items.Find(x => x.shopID == id);
		item.SetStatusUnlocked();
		RefreshButton();
	}
}
