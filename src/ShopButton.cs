using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The action button of a shop tab, for the item shown: the cost of a locked item, "select" for
/// an unlocked one, "selected" for the one in use. Exactly one state shows at a time.
/// </summary>
public class ShopButton : MonoBehaviour
{
	public GameObject stateLocked;
	public GameObject stateUnlocked;
	public GameObject stateSelected;
	public Text costText;

	void SetState(GameObject state)
	{
		stateLocked.SetActive(state == stateLocked);
		stateUnlocked.SetActive(state == stateUnlocked);
		stateSelected.SetActive(state == stateSelected);
	}

	public void SetStateLocked(int cost)
	{
		costText.text = cost.ToString();
		SetState(stateLocked);
	}

	public void SetStateUnlocked()
	{
		SetState(stateUnlocked);
	}

	public void SetStateSelected()
	{
		SetState(stateSelected);
	}
}
