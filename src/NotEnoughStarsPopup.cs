/*
 * Offers to unlock a world for diamonds when the player lacks the stars for it. The caller fills
 * in the name, the star progress and the target world. On a successful purchase the popup either
 * loads the world's first map or refreshes the main menu's map regions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NotEnoughStarsPopup : ManagedWindow
{
	public Text worldNameText;
	public Text progressText;
	public Text costText;
	
	string targetWorld = string.Empty;
	
	public bool autoLoad = true;

	public void SetWorldName(string worldName)
	{
		worldNameText.text = "World\n" + worldName;
	}

	public void SetStars(int current, int required)
	{
		progressText.text = current + "/" + required;
	}

	public void SetTargetWorld(string worldName)
	{
		targetWorld = worldName;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// The cost is read again on each enable, so it follows the shop manager's current value.
		costText.text = PersistentManager<ShopManager>.findSelf.worldUnlockCost.ToString();
	}

	public void OnBuyButtonClicked()
	{
		// RemoveDiamonds returns false when diamonds are short, and then only the out-of-diamonds
		// popup is shown.
		if (GameManager.RemoveDiamonds(PersistentManager<ShopManager>.findSelf.worldUnlockCost))
		{
			GameManager.UnlockWorld(targetWorld, true);
			gameObject.SetActive(false);
			
			GameWorld newWorld = LevelManager.GetGameWorld(targetWorld);
			
			if (newWorld != null)
			{
				if (autoLoad)
				{
					// The world's first map is loaded.
					MainMenuLoadingScreen.LoadMap(newWorld.maps[0], 2);
				}
				else if (SceneManager.GetActiveScene().name == "MainMenu")
				{
					// Without auto-loading, the main menu's regions are rebuilt so they show the
					// newly unlocked world.
					MapsRegion[] maps = FindObjectsOfType<MapsRegion>();
					
					foreach (MapsRegion map in maps)
						map.InitializeMaps();
				}
			}
		}
		else
		{
			ShopManager.ShowPopup_OutOfDiamonds();
		}
	}
}
