/*
 * Unlocks a music item and opens the game manager's Facebook profile URL when the like button is
 * pressed.
 */
using UnityEngine;

public class JoinOnFacebook : MonoBehaviour
{
	MusicItem itemToUnlock;

	public void OnLikeButtonClicked()
	{
		// Nothing happens until SetTargetMusicItem has been called.
		if (itemToUnlock != null)
		{
			GameManager.UnlockItem(itemToUnlock.shopID);
			Application.OpenURL(PersistentManager<GameManager>.findSelf.facebookProfileURL);
		}
	}
	
	public void SetTargetMusicItem(MusicItem item)
	{
		itemToUnlock = item;
	}
}
