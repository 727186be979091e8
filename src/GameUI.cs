/*
 * Drives the in-game HUD. It holds the scene's UI widgets and turns button clicks into calls on
 * the persistent level, game, shop and player managers. Awake sets the static self, and findSelf
 * falls back to a scene search while it is empty. The restart, menu and map actions share an
 * isLoading flag, so a second click during a load is ignored. Update refreshes the level name
 * label every frame from the level manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

using UnityEngine.SceneManagement;

public class GameUI : MonoBehaviour
{
	public static GameUI self;
	private bool isLoading;

	/// <summary>
	/// Returns the cached instance and searches the scene only when none is cached yet; the search
	/// result is cached too, even when it is null.
	/// </summary>
	public static GameUI findSelf
	{
		get
		{
			if(self != null)
			{
				return self;
			}

			self = FindObjectOfType<GameUI>();
			return self;
		}
	}

	public ObjectsBar objectsBar;
	public ProgressBar progressBar;
	public RotationSlider rotationSlider;
	public Canvas canvas; 
	public Canvas topMostCanvas;
	public TimeWidget timeWidget;
	public Text levelName;
	public CountdownTimer countdownTimer;
	public GameObject hintWidget;
	public GameObject finishedAllLevelsPopup;
	public GameObject hintAvialablePopup;
	public GameObject dangerWoodFire;

	[Header("Panels")]
	public GameObject pausePanel;

	[Header("Game-Finished-Screens")]
	public GameObject levelCompletedScreen;
	public GameObject levelFailedScreen;

	void OnEnable()
	{
		countdownTimer.gameObject.SetActive( false );
	}

	void UpdateReferences()
	{
		progressBar = transform.GetComponentInChildren<ProgressBar>();

		objectsBar = FindObjectOfType<ObjectsBar>();

		rotationSlider = transform.GetComponentInChildren<RotationSlider>();

		canvas = transform.GetComponentInChildren<Canvas>();
	}
	
	void Awake () 
	{
		self = this;
		UpdateReferences();
	}

	public void OnNextLevelButtonClick()
	{
		// When the loaded level is the last one, the popup is shown instead of a load. With
		// levelsCount 30, index 29 shows the popup and index 28 loads the next level.
		int currentIndex =PersistentManager<LevelManager>.self.GetLevelIndex(PersistentManager<LevelManager>.self.loadedLevel);
		if(currentIndex==PersistentManager<LevelManager>.self.levelsCount-1)
		{
			ShowFinishedAllLevelsPopup();
			return;
		}

		PersistentManager<LevelManager>.self.LoadNextLevel();
	}
	public void OnSkipButtonClicked()
	{
		PersistentManager<LevelManager>.self.SkipCurrentLevel();	
	}

	public void SpawnSelectedPrzecinak(Vector2 position)
	{
		Przecinak p = Instantiate(PersistentManager<GameManager>.findSelf.przecinaki[GameManager.GetSelectedCutterIndex()]);
		// Parenting with worldPositionStays false keeps the prefab's local settings under the top
		// canvas; the next line then places it at the given world point.
		p.transform.SetParent(topMostCanvas.transform, false);
		p.transform.position = position;
	}

	public void SpawnRandomCutter(Vector2 position)
	{
		Przecinak random_cutter_prz = PersistentManager<GameManager>.findSelf.GetRandomSelectedCutter();
		Przecinak p = Instantiate(random_cutter_prz);
		p.transform.SetParent(topMostCanvas.transform, false);
		p.transform.position = position;
	}

	public void OnPrevLevelButtonClick()
	{
		// Clamped so scene 0 is never reached: from build index 1 the result 0 becomes 1, which
		// reloads the same scene.
		int prevLevelIndex = SceneManager.GetActiveScene().buildIndex - 1;

		if(prevLevelIndex < 1)prevLevelIndex = 1;

		SceneManager.LoadScene (prevLevelIndex);

	}

	public void OnRestartLevelButtonClick()
	{
		// isLoading is never cleared in this class, so after one load request this instance
		// ignores further restart, menu and map requests.
		if(isLoading)
			return;
		isLoading = true;
		LevelManager.isRestarting = true;
	    MainMenuLoadingScreen.LoadMap(LevelManager.levelToLoad, 2);
	}
   
   /// <summary>
   /// Counts unscaled frame time, so the wait still advances while Time.timeScale is zero. It then
   /// runs the action once if it is not null.
   /// </summary>
   private IEnumerator Invoker(float delay, Action action)
	{
		float time = 0.0f;
		while(time < delay)
		{
			time += Time.unscaledDeltaTime;
			yield return null;
		}
		
		if(action != null)
			action();
	}
	
	private void InvokeDelayed(float delay, Action action)
	{
		StartCoroutine(Invoker(delay, action));
	}

	void LoadMainMenu()
	{
		PersistentManager<GameManager>.self.SetPauseState(false);
		LevelManager.levelToLoad = "1"; //Clear manual level loading

		SceneManager.LoadScene(0);
	}
    
    public void GoToMainMenu()
    {
		if(isLoading)
			return;
	    // GoToMainMenu and GoToMap make the same load call and differ only in the returnToMap flag
	    // they leave for MainMenu.
	    MainMenu.returnToMap=false;
		isLoading = true;
		MainMenuLoadingScreen.LoadMap("01", 1 );
    }

	public void GoToMap()
	{
		if(isLoading)
			return;
		MainMenu.returnToMap=true;
		isLoading = true;
		MainMenuLoadingScreen.LoadMap("01", 1 );
	}
    
	public void OnPauseButtonClick()
	{
		PersistentManager<GameManager>.self.SetPauseState (true);

		pausePanel.SetActive (true);
	}
	public void OnWatchToSkipButtonClick()
	{
		OnNextLevelButtonClick();
	}
	public void OnMusicButtonClicked()
	{
	}
	public void OnSFXButtonClicked()
	{
	}
	public void OnShopButtonClicked(GameObject opener)
	{
		PersistentManager<ShopManager>.self.Open();
	}

	public void OnResumeButtonClicked()
	{
		PersistentManager<GameManager>.self.SetPauseState (false);

		pausePanel.SetActive (false);
	}

	void Update()
	{
		SetLevelNameText (PersistentManager<LevelManager>.findSelf.parsedLevelName);
	}

	public void SetLevelNameText(string text)
	{
		levelName.text = text;
	}

	public void OnRewindButtonClicked()
	{
		PersistentManager<PlayerController>.findSelf.RewindLastMove();
	}

	public void OpenOpenDiamondsShop()
	{
		PersistentManager<ShopManager>.findSelf.OpenDiamondsShop();
	}

	public void ShowFinishedAllLevelsPopup()
	{
		finishedAllLevelsPopup.SetActive(true);
	}
	public void ShowHintAvialablePopup()
	{
		hintAvialablePopup.SetActive(true);
	}
}
