using UnityEngine;

/// <summary>
/// A pack of hints sold for diamonds; it is never unlocked, each purchase adds hintsAmount hints.
/// </summary>
public class HintItem : PurchaseableItem
{
	public int hintsAmount = 3;

	public override bool Purchase()
	{
		if (GameManager.RemoveDiamonds(shopDiamondsCost))
		{
			GameManager.AddHints(hintsAmount);
			return true;
		}
		return false;
	}
}
