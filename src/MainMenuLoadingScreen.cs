using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene by build index with the map to play: 1 is the main menu, 2 the "LevelLoader" scene,
/// which builds LevelManager.levelToLoad.
/// </summary>
public static class MainMenuLoadingScreen {

	public static void LoadMap(string map, int sceneIndex){
		LevelManager.levelToLoad = map;
		// Unpauses first, as GameUI.LoadMainMenu does: GameManager.Initialize takes the time scale of
		// the moment as its default, so a load from the pause panel would start the scene frozen.
		PersistentManager<GameManager>.findSelf.SetPauseState (false);
		SceneManager.LoadScene (sceneIndex);
	}
}
