/*
 * Sells one level for diamonds. The caller sets the display name and the target level. A
 * successful purchase unlocks the level and either loads it or refreshes the main menu's map
 * regions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnlockLevelPopup : ManagedWindow
{
	public Text levelNameText;
	
	public string targetLevel = string.Empty;
	public bool autoLoad = true;

	public void SetLevelName(string levelName)
	{
		levelNameText.text = "Level " + levelName;
	}

	public void SetTargetLevel(string levelName)
	{
		targetLevel = levelName;
	}

	public void OnBuyButtonClicked()
	{
		// With no target level set, the button does nothing.
		if (targetLevel != string.Empty)
		{
			// The cost comes from mapUnlockCost, and a false result from RemoveDiamonds leads to
			// the out-of-diamonds popup.
			if (GameManager.RemoveDiamonds(PersistentManager<ShopManager>.findSelf.mapUnlockCost))
			{
				GameManager.UnlockLevel(targetLevel);
				gameObject.SetActive(false);

				if (autoLoad)
				{
					MainMenuLoadingScreen.LoadMap(targetLevel, 2);
				}
				else if (SceneManager.GetActiveScene().name == "MainMenu")
				{
					// Rebuilds each map region so the newly unlocked level shows in the menu.
					MapsRegion[] maps = FindObjectsOfType<MapsRegion>();

					foreach (MapsRegion map in maps)
						map.InitializeMaps();
				}
			}
			else
			{
				ShopManager.ShowPopup_OutOfDiamonds();
			}
		}
	}
}
