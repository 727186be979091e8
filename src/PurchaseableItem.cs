using UnityEngine;

/// <summary>
/// An item of the shop bought with diamonds; whether it is unlocked is kept in the prefs under
/// shopID (GameManager.IsItemUnlocked).
/// </summary>
public class PurchaseableItem : MonoBehaviour
{
	[Header("Sklep")]
	public string shopID;
	public string shopName;
	public int shopDiamondsCost;

	[Header("Popup")]
	public Vector3 popupScale = Vector3.one;
	public Vector2 shopAnchoredPosition;

	/// <summary>
	/// Set on the copy shown in the buy popup; a showcased item always shows its unlocked look.
	/// </summary>
	public bool showcase;

	public RectTransform rectTransform
	{
		get { return GetComponent<RectTransform>(); }
	}

	/// <summary>
	/// Takes the diamonds and unlocks the item; false when there are not enough diamonds.
	/// </summary>
	public virtual bool Purchase()
	{
		if (GameManager.RemoveDiamonds(shopDiamondsCost))
		{
			GameManager.UnlockItem(shopID);
			return true;
		}
		return false;
	}

	public virtual void SetStatusLocked()
	{
	}

	public virtual void SetStatusUnlocked()
	{
	}

	public void RefreshStatus()
	{
		if (showcase || GameManager.IsItemUnlocked(shopID))
			SetStatusUnlocked();
		else
			SetStatusLocked();
	}

	public void SetSortingOrder(int order)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
			r.sortingOrder = order;
	}
}
