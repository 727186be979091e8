using UnityEngine;

public class PostLoadingScreen : MonoBehaviour
{
	public GameObject go;
	
	void OnEnable()
	{
		// Skipped on a restart or an editor run; the screen removes itself before showing go. The
		// restart flag is used up here, so the next load from the menu shows go again.
		if (LevelManager.isRestarting || LevelManager.runningFromEditor)
		{
			LevelManager.isRestarting = false;
			Destroy(gameObject);
			return;
		}
		
		go.SetActive(true);
	}
}
