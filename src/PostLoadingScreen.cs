using UnityEngine;

public class PostLoadingScreen : MonoBehaviour
{
	public GameObject go;
	
	void OnEnable()
	{
		// Skipped on a restart or an editor run; the screen removes itself before showing go.
		if (LevelManager.isRestarting || LevelManager.runningFromEditor)
		{
			Destroy(gameObject);
			return;
		}
		
		go.SetActive(true);
	}
}
