/*
 * Loads a listed set of Resources assets in a shuffled order, then loads the main menu scene while
 * filling a progress bar. Asset loading covers the first assetsProgressMultiplier of the bar and
 * the scene load covers the rest. Loaded assets are kept in a PreloaderDataHolder that survives
 * scene loads. Devices under 512 MB of memory skip asset loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Preloader : MonoBehaviour
{
	public RectTransform filler;
	public PreloaderAssetsList resourcesToLoad;
	public Text infoText;
	
	public float maxFillerWidth = 500f;
	
	public int assetsPerFrame = 5;
	public float assetsProgressMultiplier = 0.6f;	// оставшиеся 40% выделяются на загрузку сцены
	public int randomSeed = 1337;
	
	void OnEnable()
	{
		// The filler's design width replaces the inspector value, so progress 1 means full width.
		maxFillerWidth = filler.sizeDelta.x;
	}
	
	void SetProgress(float pct)
	{
		Vector2 v = filler.sizeDelta;
		filler.sizeDelta = new Vector2(maxFillerWidth * pct, v.y);
	}
	
	IEnumerator Loader()
	{
		// SystemInfo.systemMemorySize is given in megabytes.
		if (SystemInfo.systemMemorySize >= 512)
		{
			GameObject dataHolder = new GameObject();
			PreloaderDataHolder holderComponent = dataHolder.AddComponent<PreloaderDataHolder>();
			
			// Keeps the holder, and with it the references to the loaded assets, alive across the
			// scene change.
			DontDestroyOnLoad(dataHolder);
			
			List<string> errors = new List<string>();
			
			int assetsLoaded = 0;
			
			List<string> lst 	= new List<string>(resourcesToLoad.list);
			List<string> randomed 	= new List<string>();
			
			// The fixed seed gives the same shuffled order on every run.
			System.Random randomizer = new System.Random(randomSeed);
			
			// Picks a random remaining entry each pass. The result is a random permutation of the
			// list.
			while (lst.Count > 0)
			{
				int id = randomizer.Next(0, lst.Count);
				
				randomed.Add(lst[id]);
				lst.RemoveAt(id);
			}
			
			foreach (string asset in randomed)
			{
				infoText.text = asset;
				
				assetsLoaded += 1;
				
				Object loadedAsset = Resources.Load(asset);
				
				holderComponent.AddItem(loadedAsset);
				
				// For example, with 30 listed assets, after 15 loads the bar is at 15/30 × 0.6 =
				// 0.3.
				SetProgress((float)assetsLoaded / (float)resourcesToLoad.list.Length * assetsProgressMultiplier);
				
				if (loadedAsset == null)
				{
					errors.Add(asset);
				}
				
				if (loadedAsset != null)
				{
					// Yields a frame after every assetsPerFrame loads or after any audio clip.
					// Failed loads never yield.
					if (assetsLoaded % assetsPerFrame == 0 || loadedAsset.GetType() == typeof(AudioClip))
					{
						yield return null;
					}
				}
			}
			
			foreach (string s in errors)
			{
				print(s);
			}
		}
		else
		{
			infoText.text = "LOW MEMORY DEVICE, CANT PRELOAD DATAZ";
			Debug.LogWarning("Low memory device, skipping preloading data");
			
			yield return new WaitForSeconds(1f);
		}
		
		AsyncOperation loader = SceneManager.LoadSceneAsync("MainMenu");
		// With activation held off, progress stops at 0.9. The loop then allows activation, so the
		// bar ends near 0.6 + 0.9 × 0.4 = 0.96 before the scene switches.
		loader.allowSceneActivation = false;
		
		infoText.text = "Loading Scene";
		
		while (!loader.isDone)
		{
			SetProgress(assetsProgressMultiplier + loader.progress * (1f - assetsProgressMultiplier));
			
			if (loader.progress >= 0.9f)
				loader.allowSceneActivation = true;
			
			yield return null;
		}
	}
	
	void Start()
	{
		StartCoroutine(Loader());
	}
}
