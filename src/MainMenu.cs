/*
 * Main menu entry that forwards Play and Shop clicks to MenusManager; on enable it clears
 * runningFromEditor and jumps straight to the map when returnToMap is set.
 */
using UnityEngine;

public class MainMenu : PersistentManager<MainMenu>
{
	public static bool returnToMap = false;

    public void StartGame()
    {
        MenusManager.findSelf.OnPlayButtonClicked();
    }

    public void OnShopButtonClicked()
    {
        MenusManager.findSelf.OpenShop();
    }

    void OnEnable()
    {
        LevelManager.runningFromEditor = false;

        if (returnToMap)
            MenusManager.findSelf.SlideToMapInstant();
    }


}
