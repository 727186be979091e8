/*
 * Runs the win and lose flow of a level and keeps the player's saved progress. Initialize wires
 * the events. Items created from the UI bar start the level timer. Confirmed items fill the
 * progress bar, and once all are confirmed Countdown starts the CountdownTimer, whose finish calls
 * OnCountdownFinished to freeze the scene, pay diamonds through ResolveStars and show the summary
 * screen. A DropDetector report about any item other than the held one leads to
 * GameOverCoordinator instead. Diamonds, hints, stars, unlocks, selections, the launch count and
 * play time live in ObscuredPrefs under PrefsPath prefixes plus an id, and many getters write a
 * default when the key is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Utils;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Derives from PersistentManager, and the static helpers below reach the instance's cutter and
/// music lists through its self and findSelf accessors.
/// </summary>
public class GameManager : PersistentManager<GameManager>
{
	[Header("Sklep")]
	public HintItem hintPack;

	public MapUnlock mapItem;

	[Header("Misc")]
	public Material svgRendererFixMaterial;

	public static System.Action OnGameFinished;

	/// <summary>
	/// Static, so it keeps its value across scene reloads. It starts at 1, rises by one on each
	/// game over, and is sent with the finish and hint analytics events.
	/// </summary>
	public static int currentLevelTries = 1;

	/// <summary>
	/// Awake sorts these by shopDiamondsCost, so index 0 is the cheapest one. The first run unlocks
	/// it, and the fallbacks return it.
	/// </summary>
	public List<Przecinak> przecinaki = new List<Przecinak>();

	/// <summary>
	/// Maps each cutter's name to the cutter and its index in the sorted list. Initialize rebuilds
	/// it, and Add throws if two cutters share a name.
	/// </summary>
	private Dictionary<string, KeyValuePair<Przecinak, int>> przecinakiDict = new Dictionary<string, KeyValuePair<Przecinak, int>>();

	public List<MusicItem> musicItems = new List<MusicItem>();

	/// <summary>
	/// Same layout as przecinakiDict, built from musicItems.
	/// </summary>
	private Dictionary<string, KeyValuePair<MusicItem, int>> musicItemsDict = new Dictionary<string, KeyValuePair<MusicItem, int>>();

	public DropDetector dropDetector;

	[Header("Win Conditions")]
	public float balanceTimeToWin = 3f;

	public float groupVelocityThreshold = 1f;

	[Header("Other")]
	public float timeSpentInGameUpdateInterval = 1f;

	/// <summary>
	/// Receives the new stored total of seconds in game each time TimeInGameUpdater adds an
	/// interval.
	/// </summary>
	public Action<float> OnTimeSpentInGameUpdate;

	public string facebookProfileURL = "https://social.example/game-page/";

	/// <summary>
	/// Set once the countdown ends with no drops. While it is set, a later drop shows no failure
	/// screen and does not count as a try.
	/// </summary>
	private bool won;

	private PlayerController playerController;

	/// <summary>
	/// A set, so confirming the same object twice counts only once toward the progress bar and the
	/// win check.
	/// </summary>
	private HashSet<DragableObject> itemsConfirmed = new HashSet<DragableObject>();

	private bool paused;

	/// <summary>
	/// Any nonzero value stops OnCountdownFinished from awarding the win.
	/// </summary>
	private int itemsDropped;

	/// <summary>
	/// Only the first creation of a level starts the TimeManager clock.
	/// </summary>
	private int itemsCreated;

	/// <summary>
	/// Captured in Initialize and restored by SetPauseState(false) after a pause has set both time
	/// values to zero.
	/// </summary>
	private float defaultFixedDeltaTime;

	private float defaultTimeScale;

	/// <summary>
	/// Static, so the launch count rises at most once per process even if Initialize runs again.
	/// </summary>
	private static bool increasedLaunchCounter = false;

	/// <summary>
	/// The object whose confirmation completed the set. A collision of this object ends Countdown's
	/// waiting early.
	/// </summary>
	private DragableObject lastConfirmedObject;

	private bool countdownCollision;

	public void ResetLevelTries()
	{
		currentLevelTries = 1;
	}

	private void ResetVariables()
	{
		itemsDropped = 0;
		itemsCreated = 0;
		won = false;
		paused = false;
		itemsConfirmed.Clear();
	}

	/// <summary>
	/// Scales a prize by about the cube root of the level number. For level 8 this gives 1.99999
	/// rather than exactly 2, so a base of 10 floors to 19.
	/// </summary>
	private float PrizeMultiplier(int levelIndex)
	{
		return Mathf.Pow(levelIndex, 0.33333f);
	}

	/// <summary>
	/// The prize depends only on the change against the stored record. With diamondsForStars
	/// {10,20,30} and multiplier 1, a record of 1 and a result of 3 give 30-10=20, split into
	/// {6,6,8}, because the remainder goes to the last star. Replaying for 2 stars against a record
	/// of 3 pays 20/3=6 as {3,3}, and newStars becomes -1.
	/// </summary>
	private int[] ResolveStars(out bool newRecord, out int newStars, out int newDiamonds)
	{
		int levelStarsRecord = GetLevelStarsRecord(LevelManager.self.loadedLevel);
		int currentStarsCount = TimeManager.findSelf.GetCurrentStarsCount();
		// The index is zero-based, and +1 keeps the first level's multiplier at 1 instead of 0.
		int index = LevelManager.findSelf.GetLevelIndex(LevelManager.levelToLoad) + 1;
		float prizeMultiplier = PrizeMultiplier(index);
		int oldPrize = 0;
		if (levelStarsRecord > 0)
		{
			oldPrize = Mathf.FloorToInt(LevelManager.findSelf.diamondsForStars[levelStarsRecord - 1] * prizeMultiplier);
		}
		// Zero stars pay nothing.
		int newPrize = currentStarsCount > 0 ? Mathf.FloorToInt(LevelManager.findSelf.diamondsForStars[currentStarsCount - 1] * prizeMultiplier) : 0;
		int prize = 0;
		if (newPrize > oldPrize)
		{
			prize = newPrize - oldPrize;
		}
		else
		{
			prize = newPrize / 3;
		}
		// The array has one entry per earned star, so zero stars give an empty array and nothing
		// is added.
		int[] diamondsPerStar = new int[currentStarsCount];
		int distributed = 0;
		for (int i = 0; i < currentStarsCount; i++)
		{
			diamondsPerStar[i] = prize / currentStarsCount;
			distributed += diamondsPerStar[i];
		}
		if (distributed < prize)
		{
			diamondsPerStar[diamondsPerStar.Length - 1] += prize - distributed;
		}
		newRecord = currentStarsCount > levelStarsRecord;
		// The record is written only after the prize was computed from the old value.
		if (newRecord)
		{
			SetLevelStarsRecord(LevelManager.self.loadedLevel, currentStarsCount);
		}
		newStars = currentStarsCount - levelStarsRecord;
		newDiamonds = prize;
		return diamondsPerStar;
	}

	/// <summary>
	/// Called by CountdownTimer.OnFinished. A drop recorded during the countdown (itemsDropped &gt;
	/// 0) cancels the whole win.
	/// </summary>
	private void OnCountdownFinished()
	{
		if (itemsDropped == 0)
		{
			won = true;
			// Every body becomes static, so the finished structure stays still for the snapshot
			// and the summary.
			Rigidbody2D[] bodies = FindObjectsOfType<Rigidbody2D>();
			for (int i = 0; i < bodies.Length; i++)
			{
				bodies[i].bodyType = RigidbodyType2D.Static;
			}
			bool newRecord = false;
			int newStars = 0;
			int newDiamonds = 0;
			int[] diamondsPerStar = ResolveStars(out newRecord, out newStars, out newDiamonds);
			// The entries sum to the prize from ResolveStars, so the total paid equals
			// newDiamonds.
			foreach (int diamonds in diamondsPerStar)
			{
				AddDiamonds(diamonds);
			}
			int levelIndex = LevelManager.findSelf.GetLevelIndex(LevelManager.levelToLoad);
			// Read before SetLevelFinished, so LEVEL_FINISHED analytics fires only on the first
			// completion.
			bool finishedBefore = IsLevelFinished(LevelManager.levelToLoad);
			SetLevelFinished(LevelManager.levelToLoad);
			LevelManager.findSelf.UnlockMapIfPossible(levelIndex + 1);
			// A level that is the last map of a world unlocks that world's achievement. The number
			// comes from the id text after "World", and numbers outside 1–8 keep the world 1
			// default. The break stops after the first matching world.
			foreach (GameWorld gameWorld in LevelManager.self.gameWorlds)
			{
				if (gameWorld.maps[gameWorld.maps.Count - 1] == LevelManager.levelToLoad)
				{
					string achievementID = "ACHIEVEMENT_ID_WORLD_1";
					switch (int.Parse(gameWorld.id.Substring("World".Length)))
					{
					case 1:
						achievementID = "ACHIEVEMENT_ID_WORLD_1";
						break;
					case 2:
						achievementID = "ACHIEVEMENT_ID_WORLD_2";
						break;
					case 3:
						achievementID = "ACHIEVEMENT_ID_WORLD_3";
						break;
					case 4:
						achievementID = "ACHIEVEMENT_ID_WORLD_4";
						break;
					case 5:
						achievementID = "ACHIEVEMENT_ID_WORLD_5";
						break;
					case 6:
						achievementID = "ACHIEVEMENT_ID_WORLD_6";
						break;
					case 7:
						achievementID = "ACHIEVEMENT_ID_WORLD_7";
						break;
					case 8:
						achievementID = "ACHIEVEMENT_ID_WORLD_8";
						break;
					}
					SocialManager.findSelf.UnlockAchievement(achievementID);
					break;
				}
			}
			SocialManager.findSelf.SubmitLeaderboardScore_Levels();
			SocialManager.findSelf.SubmitLeaderboardScore_Stars();
			if (!finishedBefore)
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("levelID", LevelManager.levelToLoad);
				dictionary.Add("time", TimeManager.findSelf.timeElapsed);
				dictionary.Add("tries", currentLevelTries);
				Analytics.CustomEvent("LEVEL_FINISHED", dictionary);
			}
			StartCoroutine(WonCoordinator(diamondsPerStar, newRecord, newStars, newDiamonds));
		}
	}

	/// <summary>
	/// Waits one second of scaled time and then frames every Dropable or Stand collider. The bounds
	/// also start at the first found collider's position. The snapshot radius is the extents length
	/// plus a margin of 1, so extents (3,4) give 5+1=6.
	/// </summary>
	private IEnumerator WonCoordinator(int[] diamondsData, bool newRecord, int newStars, int newDiamonds)
	{
		yield return new WaitForSeconds(1f);
		GameUI.findSelf.countdownTimer.gameObject.SetActive(false);
		Collider2D[] colliders = FindObjectsOfType<Collider2D>();
		Bounds bounds = new Bounds(colliders[0].transform.position, Vector3.zero);
		foreach (Collider2D collider2D in colliders)
		{
			if (collider2D.tag == "Dropable" || collider2D.tag == "Stand")
			{
				bounds.Encapsulate(collider2D.bounds);
			}
		}
		Vector2 extents = bounds.extents;
		float margin = 1f;
		if (IsScreenshotEnabled())
		{
			Texture2D polaroidPhoto = CameraManager.screenshotCapturer.TakeSnapshot(bounds.center, extents.magnitude + margin);
			GameUI.self.levelCompletedScreen.GetComponent<GameFinishedScreen_WellDone>().SetPolaroidPhoto(polaroidPhoto);
		}
		// Summary data is set before the screen is activated.
		GameUI.self.levelCompletedScreen.GetComponent<GameFinishedScreen_WellDone>().InitializeSummaryData(diamondsData, newRecord, newStars, newDiamonds);
		GameUI.self.levelCompletedScreen.SetActive(true);
	}

	/// <summary>
	/// Stores each cutter's list index next to it for GetSelectedCutterIndex. It must run after
	/// Awake's sort so the indices match the sorted order.
	/// </summary>
	private void InitializeCuttersDict()
	{
		przecinakiDict.Clear();
		for (int i = 0; i < przecinaki.Count; i++)
		{
			Przecinak przecinak = przecinaki[i];
			przecinakiDict.Add(przecinak.name, new KeyValuePair<Przecinak, int>(przecinak, i));
		}
	}

	private void InitializeMusicItemsDict()
	{
		musicItemsDict.Clear();
		for (int i = 0; i < musicItems.Count; i++)
		{
			MusicItem musicItem = musicItems[i];
			musicItemsDict.Add(musicItem.name, new KeyValuePair<MusicItem, int>(musicItem, i));
		}
	}

	protected override void Awake()
	{
		base.Awake();
		przecinaki.Sort((Przecinak x, Przecinak y) => x.shopDiamondsCost.CompareTo(y.shopDiamondsCost));
		musicItems.Sort((MusicItem x, MusicItem y) => x.shopDiamondsCost.CompareTo(y.shopDiamondsCost));
	}

	/// <summary>
	/// Can run more than once on the same instance, so each subscription below is removed before it
	/// is added, to avoid duplicate handlers.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		InitializeCuttersDict();
		InitializeMusicItemsDict();
		int gameLaunchedTimesCount = GetGameLaunchedTimesCount();
		// On the very first run the key does not exist yet, so GetGameLaunchedTimesCount writes
		// and returns 1. The increment below then makes later runs read 2 or more.
		if (gameLaunchedTimesCount == 1)
		{
			print("First game run, unlocking basic stuff...");
			UnlockItem(przecinaki[0].shopID);
			SetItemSelected(przecinaki[0].shopID, true);
			UnlockItem(musicItems[0].shopID);
			SetItemSelected(musicItems[0].shopID, true);
			UnlockWorld(LevelManager.findSelf.gameWorlds[0].id);
			SetHintsCount(1);
			// Schedules the special offer for the launch one interval from now.
			SetSpecialOfferNextTime(PersistentManager<ShopManager>.findSelf.specialOfferInterval + 1);
		}
		if (!increasedLaunchCounter)
		{
			IncreaseGameLaunchedTimesCount();
			increasedLaunchCounter = true;
		}
		print("Game launched " + GetGameLaunchedTimesCount() + " times");
		// Assignment rather than +=, so this is the timer's only finish handler.
		CountdownTimer.OnFinished = OnCountdownFinished;
		countdownCollision = false;
		// Cancels any Countdown, win or game-over coroutine from the previous level before the
		// play-time updater restarts.
		StopAllCoroutines();
		StartCoroutine(TimeInGameUpdater());
		ResetVariables();
		// The cached reference means this handler is attached once. OnDisable removes it.
		if (playerController == null)
		{
			playerController = FindObjectOfType<PlayerController>();
			playerController.OnNewObjectConfirmed += OnNewObjectConfirmed;
		}
		UIOnDragInstantiate<DragableObject>.OnObjectCreated -= OnNewObjectCreated;
		UIOnDragInstantiate<DragableObject>.OnObjectCreated += OnNewObjectCreated;
		DragableObject.OnCollisionEnter -= OnDragableCollision;
		DragableObject.OnCollisionEnter += OnDragableCollision;
		Application.targetFrameRate = 60;
		defaultFixedDeltaTime = Time.fixedDeltaTime;
		defaultTimeScale = Time.timeScale;
		dropDetector = FindObjectOfType<DropDetector>();
		if (dropDetector)
		{
			dropDetector.OnItemDropped -= ItemDropped;
			dropDetector.OnItemDropped += ItemDropped;
		}
	}

	/// <summary>
	/// Repeats Initialize's drop-detector binding, for when a different DropDetector is in the
	/// scene.
	/// </summary>
	public void UpdateGroundDetectorReference()
	{
		dropDetector = FindObjectOfType<DropDetector>();
		if (dropDetector)
		{
			dropDetector.OnItemDropped -= ItemDropped;
			dropDetector.OnItemDropped += ItemDropped;
		}
	}

	private void OnNewObjectCreated(DragableObject dragable, UIOnDragInstantiate<DragableObject> creator)
	{
		if (itemsCreated == 0)
		{
			TimeManager.self.StartCounting();
		}
		// Picks one of variations 1 to 4 of the selection sound.
		SoundManager.PlayRandomSoundVariation("03_select_from_top_bar", 1, 4, false);
		itemsCreated++;
	}

	private void OnNewObjectConfirmed(DragableObject dragable)
	{
		itemsConfirmed.Add(dragable);
		dragable.uiHandle.gameObject.SetActive(false);
		// Confirmed share as a percentage, so 3 of 4 objects show 75.
		GameUI.self.progressBar.SetValue((float)itemsConfirmed.Count / GameUI.self.objectsBar.GetObjectsCount() * 100f);
		// The last confirmation starts the countdown, hides the hints and stops the level clock.
		// Earlier confirmations only recolor the camera.
		if (itemsConfirmed.Count == GameUI.self.objectsBar.GetObjectsCount())
		{
			StartCoroutine(Countdown());
			if (GameUI.findSelf.hintWidget)
			{
				GameUI.findSelf.hintWidget.SetActive(false);
			}
			if (LevelManager.findSelf.hintContent)
			{
				LevelManager.findSelf.hintContent.gameObject.SetActive(false);
			}
			lastConfirmedObject = dragable;
			countdownCollision = false;
			TimeManager.self.StopCounting();
		}
		else
		{
			CameraColorChanger.self.ChangeColor(dragable.myColor);
		}
	}

	private void OnDragableCollision(DragableObject dragable)
	{
		if (lastConfirmedObject == dragable)
		{
			countdownCollision = true;
		}
	}

	/// <summary>
	/// Also restores the default time values, so leaving while paused does not leave time stopped.
	/// </summary>
	private void OnDisable()
	{
		playerController.OnNewObjectConfirmed -= OnNewObjectConfirmed;
		DragableObject.OnCollisionEnter -= OnDragableCollision;
		SetPauseState(false);
	}

	public void GoToNextlevel()
	{
		// Reloads the active scene by its build index.
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
	}

	/// <summary>
	/// Zero timeScale and zero fixedDeltaTime stop both frame-scaled time and physics steps.
	/// Unpausing restores the values captured in Initialize.
	/// </summary>
	public void SetPauseState(bool state)
	{
		if (state)
		{
			Time.timeScale = 0f;
			Time.fixedDeltaTime = 0f;
		}
		else
		{
			Time.fixedDeltaTime = defaultFixedDeltaTime;
			Time.timeScale = defaultTimeScale;
		}
		paused = state;
	}

	public void TogglePause()
	{
		SetPauseState(!paused);
	}

	/// <summary>
	/// Destroys only the DragableObject components, so pieces stay in the scene but can no longer
	/// be dragged. The dropped object explodes and its SVG renderers are hidden. The drop count
	/// rises even after a win, but the failure screen and try count apply only before a win.
	/// </summary>
	private IEnumerator GameOverCoordinator(GameObject otherGO)
	{
		DragableObject[] dragables = FindObjectsOfType<DragableObject>();
		otherGO.GetComponent<ColorToCube>().Explode();
		foreach (DragableObject dragable in dragables)
		{
			UnityEngine.Object.Destroy(dragable);
		}
		foreach (SVGImporter.SVGRenderer svgRenderer in otherGO.transform.GetComponentsInChildren<SVGImporter.SVGRenderer>())
		{
			svgRenderer.enabled = false;
		}
		itemsDropped++;
		SoundManager.PlayRandomSoundVariation("10_damage_blocks", 1, 3, false);
		if (!won)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("levelID", LevelManager.levelToLoad);
			dictionary.Add("time", TimeManager.findSelf.timeElapsed);
			Analytics.CustomEvent("GAME_OVER", dictionary);
			currentLevelTries++;
			yield return new WaitForSeconds(1f);
			GameUI.self.levelFailedScreen.SetActive(true);
		}
	}

	/// <summary>
	/// The dropped collider becomes a trigger so it no longer rests on anything.
	/// </summary>
	private void ItemDropped(Collider2D other)
	{
		other.isTrigger = true;
		GameObject droppedObject = other.gameObject;
		GameObject heldObject = null;
		if (playerController.GetCurrentDragableObject() != null)
		{
			heldObject = playerController.GetCurrentDragableObject().gameObject;
		}
		// A drop of the object the player is holding is ignored, apart from hiding the countdown
		// timer.
		if (droppedObject != heldObject)
		{
			// Stopping all coroutines cancels a running Countdown, so a win cannot start.
			// GameOverCoordinator starts afterwards and is not cancelled.
			StopAllCoroutines();
			StartCoroutine(TimeInGameUpdater());
			GameUI.findSelf.countdownTimer.gameObject.SetActive(false);
			if (GameUI.findSelf.hintWidget)
			{
				GameUI.findSelf.hintWidget.SetActive(false);
			}
			if (LevelManager.findSelf.hintContent)
			{
				LevelManager.findSelf.hintContent.RestoreRenderersState();
				LevelManager.findSelf.hintContent.gameObject.SetActive(false);
			}
			StartCoroutine(GameOverCoordinator(droppedObject));
			TimeManager.self.StopCounting();
		}
		GameUI.findSelf.countdownTimer.gameObject.SetActive(false);
	}

	/// <summary>
	/// Waits until the last confirmed object collides or 3 seconds of scaled time pass, whichever
	/// is first. It then waits another 0.5 s and starts the on-screen timer on the player's
	/// rigidbody group. The timer's finish reaches OnCountdownFinished.
	/// </summary>
	private IEnumerator Countdown()
	{
		float timeOut = 3f;
		float curTime = 0f;
		while (!countdownCollision && curTime < timeOut)
		{
			curTime += Time.deltaTime;
			yield return null;
		}
		// Cleared so a collision during the wait does not carry over to the next countdown.
		countdownCollision = false;
		yield return new WaitForSeconds(0.5f);
		GameUI.findSelf.countdownTimer.transform.parent.gameObject.SetActive(true);
		GameUI.findSelf.countdownTimer.gameObject.SetActive(true);
		GameUI.findSelf.countdownTimer.rbdGroup = PlayerController.findSelf.rigidbodyGroup;
		GameUI.findSelf.countdownTimer.StartCounting();
	}

	public static void SetAchievementUnlockedLocal(string achievementID)
	{
		ObscuredPrefs.SetInt(PrefsPath.achievementUnlocked + achievementID, 1);
	}

	public static bool IsAchievementUnlockedLocal(string achievementID)
	{
		return ObscuredPrefs.GetInt(PrefsPath.achievementUnlocked + achievementID) == 1;
	}

	public static void SetSpecialOfferNextTime(int totalRunsCount)
	{
		ObscuredPrefs.SetInt(PrefsPath.showSpecialOfferNextTime, totalRunsCount);
	}

	/// <summary>
	/// Returns -1 when no time was ever scheduled.
	/// </summary>
	public static int GetSpecialOfferNextTime()
	{
		return ObscuredPrefs.GetInt(PrefsPath.showSpecialOfferNextTime, -1);
	}

	public static void SetScreenshotEnabled(bool enabled)
	{
		ObscuredPrefs.SetInt(PrefsPath.optionsScreenshot, enabled ? 1 : 0);
	}

	/// <summary>
	/// A missing key is stored as 1, so screenshots are on by default.
	/// </summary>
	public static bool IsScreenshotEnabled()
	{
		if (!ObscuredPrefs.HasKey(PrefsPath.optionsScreenshot))
		{
			ObscuredPrefs.SetInt(PrefsPath.optionsScreenshot, 1);
		}
		return ObscuredPrefs.GetInt(PrefsPath.optionsScreenshot) == 1;
	}

	/// <summary>
	/// Marks the world and by default its first map. UnlockLevel calls back here with false, so the
	/// two methods recurse only one step. In the main menu, every MapsRegion is rebuilt to show the
	/// change.
	/// </summary>
	public static void UnlockWorld(string worldID, bool unlockFirstMap = true)
	{
		ObscuredPrefs.SetInt(PrefsPath.worldUnlocked + worldID, 1);
		GameWorld gameWorld = LevelManager.GetGameWorld(worldID);
		if (unlockFirstMap)
		{
			UnlockLevel(gameWorld.maps[0]);
		}
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu")
		{
			MapsRegion[] regions = FindObjectsOfType<MapsRegion>();
			for (int i = 0; i < regions.Length; i++)
			{
				regions[i].InitializeMaps();
			}
		}
	}

	public static bool IsWorldUnlocked(string worldName)
	{
		// A missing key is stored as 0, meaning locked.
		if (!ObscuredPrefs.HasKey(PrefsPath.worldUnlocked + worldName))
		{
			ObscuredPrefs.SetInt(PrefsPath.worldUnlocked + worldName, 0);
		}
		return ObscuredPrefs.GetInt(PrefsPath.worldUnlocked + worldName) == 1;
	}

	public static bool IsMainMenuLoaded()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu";
	}

	/// <summary>
	/// Stores the no-ads flag as a shop item and closes the shop popups. In the main menu it
	/// reinitializes the menus so ad-related UI updates.
	/// </summary>
	public static void UnlockNoAds()
	{
		print("UnlockNoAds");
		UnlockItem(PrefsPath.noAdsKey);
		ShopManager.CloseAllPopups();
		PersistentManager<ShopManager>.findSelf.removeAllAdsPopup.gameObject.SetActive(false);
		if (IsMainMenuLoaded())
		{
			PersistentManager<MainMenu>.findSelf.Initialize();
			PersistentManager<MenusManager>.findSelf.Initialize();
		}
	}

	public static bool IsNoAdsEnabled()
	{
		return IsItemUnlocked(PrefsPath.noAdsKey);
	}

	/// <summary>
	/// Each UnlockLevel also unlocks its world. The world loop passes false because the levels were
	/// already unlocked.
	/// </summary>
	public static void UnlockAllLevels()
	{
		print("UnlockAllLevels");
		UnlockItem(PrefsPath.allLevelsKey);
		ShopManager.CloseAllPopups();
		foreach (JSONLevel level in LevelManager.GetAllLevels())
		{
			UnlockLevel(level.name);
		}
		foreach (GameWorld gameWorld in LevelManager.findSelf.gameWorlds)
		{
			UnlockWorld(gameWorld.id, false);
		}
		if (IsMainMenuLoaded())
		{
			MapsRegion[] regions = FindObjectsOfType<MapsRegion>();
			for (int i = 0; i < regions.Length; i++)
			{
				regions[i].InitializeMaps();
			}
			PersistentManager<MenusManager>.findSelf.Initialize();
			PersistentManager<MapsManager>.findSelf.Initialize();
		}
		PersistentManager<ShopManager>.findSelf.unlockAllLevelsPopup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Stores a flag for the whole bundle as well as an unlock for each cutter, then reinitializes
	/// the shop to show the change.
	/// </summary>
	public static void UnlockAllCutters()
	{
		print("Unlocking All Cutters");
		UnlockItem(PrefsPath.allCuttersKey);
		foreach (Przecinak przecinak in PersistentManager<GameManager>.self.przecinaki)
		{
			UnlockItem(przecinak.shopID);
		}
		PersistentManager<ShopManager>.findSelf.unlockAllCuttersPopup.gameObject.SetActive(false);
		PersistentManager<ShopManager>.findSelf.Initialize();
	}

	public static void UnlockAllMusic()
	{
		print("Unlocking all music");
		UnlockItem(PrefsPath.allMusicKey);
		foreach (MusicItem musicItem in PersistentManager<GameManager>.self.musicItems)
		{
			UnlockItem(musicItem.shopID);
		}
		PersistentManager<ShopManager>.findSelf.unlockAllMusicPopup.gameObject.SetActive(false);
		PersistentManager<ShopManager>.findSelf.Initialize();
	}

	public static void UnlockAllStuff()
	{
		UnlockAllCutters();
		UnlockAllMusic();
		ShopManager.CloseAllPopups();
	}

	/// <summary>
	/// Grants the four purchases in one call. Each one closes popups and refreshes its own UI.
	/// </summary>
	public static void UnlockSpecialOffer()
	{
		print("UnlockSpecialOffer");
		UnlockNoAds();
		UnlockAllCutters();
		UnlockAllMusic();
		UnlockAllLevels();
		ShopManager.CloseAllPopups();
	}

	public static int GetHintsCount()
	{
		if (!ObscuredPrefs.HasKey(PrefsPath.hintsCount))
		{
			ObscuredPrefs.SetInt(PrefsPath.hintsCount, 0);
		}
		return ObscuredPrefs.GetInt(PrefsPath.hintsCount);
	}

	public static void SetHintsCount(int count)
	{
		ObscuredPrefs.SetInt(PrefsPath.hintsCount, count);
	}

	/// <summary>
	/// All or nothing: with 2 hints, a request for 3 returns false and leaves 2. The HINT_USED
	/// event fires only when hints are taken.
	/// </summary>
	public static bool RemoveHint(int count)
	{
		int hintsCount = GetHintsCount();
		if (hintsCount >= count)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("levelID", LevelManager.levelToLoad);
			dictionary.Add("time", TimeManager.findSelf.timeElapsed);
			dictionary.Add("tries", currentLevelTries);
			Analytics.CustomEvent("HINT_USED", dictionary);
			SetHintsCount(hintsCount - count);
			return true;
		}
		return false;
	}

	public static void AddHints(int count)
	{
		int hintsCount = GetHintsCount();
		SetHintsCount(hintsCount + count);
	}

	/// <summary>
	/// The default is 1, not 0, which is what the first-run check in Initialize relies on.
	/// </summary>
	public static int GetGameLaunchedTimesCount()
	{
		if (!ObscuredPrefs.HasKey(PrefsPath.timesGameWasLaunched))
		{
			ObscuredPrefs.SetInt(PrefsPath.timesGameWasLaunched, 1);
		}
		return ObscuredPrefs.GetInt(PrefsPath.timesGameWasLaunched);
	}

	public static void IncreaseGameLaunchedTimesCount()
	{
		int gameLaunchedTimesCount = GetGameLaunchedTimesCount();
		ObscuredPrefs.SetInt(PrefsPath.timesGameWasLaunched, gameLaunchedTimesCount + 1);
	}

	/// <summary>
	/// Any nonzero stored value counts as unlocked. A missing key reads as the library's default of
	/// 0 and is not written.
	/// </summary>
	public static bool IsItemUnlocked(string id)
	{
		string key = PrefsPath.itemUnlocked + id;
		return ObscuredPrefs.GetInt(key) != 0;
	}

	/// <summary>
	/// Saved at once, unlike most other setters here.
	/// </summary>
	public static void UnlockItem(string id)
	{
		string key = PrefsPath.itemUnlocked + id;
		ObscuredPrefs.SetInt(key, 1);
		ObscuredPrefs.Save();
	}

	public static bool IsItemSelected(string id)
	{
		string key = PrefsPath.selectedItem + id;
		if (!ObscuredPrefs.HasKey(key))
		{
			ObscuredPrefs.SetInt(key, 0);
		}
		return ObscuredPrefs.GetInt(key) == 1;
	}

	public static void SetItemSelected(string id, bool state)
	{
		ObscuredPrefs.SetInt(PrefsPath.selectedItem + id, state ? 1 : 0);
	}

	public static void UnselectAllMusicItems()
	{
		foreach (MusicItem musicItem in PersistentManager<GameManager>.findSelf.musicItems)
		{
			SetItemSelected(musicItem.shopID, false);
		}
	}

	public static void UnselectAllCutters()
	{
		foreach (Przecinak przecinak in PersistentManager<GameManager>.findSelf.przecinaki)
		{
			SetItemSelected(przecinak.shopID, false);
		}
	}

	/// <summary>
	/// With no stored choice, the name of the cheapest cutter is saved and returned.
	/// </summary>
	public static string GetSelectedCutterID()
	{
		if (!ObscuredPrefs.HasKey(PrefsPath.cutterSelected))
		{
			ObscuredPrefs.SetString(PrefsPath.cutterSelected, PersistentManager<GameManager>.self.przecinaki[0].name);
		}
		return ObscuredPrefs.GetString(PrefsPath.cutterSelected);
	}

	/// <summary>
	/// Returns the position in the sorted list, or 0 when the stored name matches no cutter.
	/// </summary>
	public static int GetSelectedCutterIndex()
	{
		string selectedCutterID = GetSelectedCutterID();
		if (PersistentManager<GameManager>.self.przecinakiDict.ContainsKey(selectedCutterID))
		{
			return PersistentManager<GameManager>.self.przecinakiDict[selectedCutterID].Value;
		}
		return 0;
	}

	public static void SetSelectedCutterID(string id)
	{
		ObscuredPrefs.SetString(PrefsPath.cutterSelected, id);
	}

	public static string GetSelectedMusicID()
	{
		if (!ObscuredPrefs.HasKey(PrefsPath.musicSelected))
		{
			ObscuredPrefs.SetString(PrefsPath.musicSelected, string.Empty);
		}
		return ObscuredPrefs.GetString(PrefsPath.musicSelected);
	}

	public static void SetSelectedMusicID(string id)
	{
		ObscuredPrefs.SetString(PrefsPath.musicSelected, id);
	}

	/// <summary>
	/// A level never finished has a record of 0, which is written on first read.
	/// </summary>
	public static int GetLevelStarsRecord(string name)
	{
		string key = PrefsPath.starsRecord + name;
		if (!ObscuredPrefs.HasKey(key))
		{
			ObscuredPrefs.SetInt(key, 0);
		}
		return ObscuredPrefs.GetInt(key);
	}

	public static void SetLevelStarsRecord(string name, int record)
	{
		ObscuredPrefs.SetInt(PrefsPath.starsRecord + name, record);
	}

	public static void SetLevelTimeRecord(string name, float record)
	{
		ObscuredPrefs.SetFloat(PrefsPath.timeRecord + name, record);
	}

	public static float GetLevelTimeRecord(string name)
	{
		string key = PrefsPath.timeRecord + name;
		if (!ObscuredPrefs.HasKey(key))
		{
			ObscuredPrefs.SetFloat(key, 0f);
		}
		return ObscuredPrefs.GetFloat(key);
	}

	/// <summary>
	/// Sums the best stars over all levels, and creates a 0 record for any level not yet read.
	/// </summary>
	public static int GetTotalStarsCount()
	{
		int total = 0;
		foreach (JSONLevel level in LevelManager.findSelf.jsonlevels)
		{
			total += GetLevelStarsRecord(level.name);
		}
		return total;
	}

	public static int GetTotalFinishedLevelsCount()
	{
		int total = 0;
		foreach (JSONLevel level in LevelManager.findSelf.jsonlevels)
		{
			if (IsLevelFinished(level.name))
			{
				total++;
			}
		}
		return total;
	}

	/// <summary>
	/// Reads with a default of 0 and writes nothing when the key is missing.
	/// </summary>
	public static bool IsLevelFinished(string name)
	{
		string key = PrefsPath.levelFinished + name;
		return ObscuredPrefs.GetInt(key, 0) == 1;
	}

	public static void SetLevelFinished(string name)
	{
		string key = PrefsPath.levelFinished + name;
		ObscuredPrefs.SetInt(key, 1);
	}

	public static bool IsLevelUnlocked(string name)
	{
		string key = PrefsPath.levelUnlocked + name;
		if (!ObscuredPrefs.HasKey(key))
		{
			ObscuredPrefs.SetInt(key, 0);
		}
		return ObscuredPrefs.GetInt(key) == 1;
	}

	/// <summary>
	/// Unlocks the level's world without its first map. A level that belongs to no world only gets
	/// its own key.
	/// </summary>
	public static void UnlockLevel(string name)
	{
		string key = PrefsPath.levelUnlocked + name;
		GameWorld gameWorld = LevelManager.FindGameWorldByMapName(name);
		if (gameWorld != null)
		{
			UnlockWorld(gameWorld.id, false);
		}
		ObscuredPrefs.SetInt(key, 1);
	}

	/// <summary>
	/// Clears only the level flag, and its world stays unlocked.
	/// </summary>
	public static void LockLevel(string name)
	{
		string key = PrefsPath.levelUnlocked + name;
		ObscuredPrefs.SetInt(key, 0);
	}

	public static int GetDiamondsCount()
	{
		if (!ObscuredPrefs.HasKey(PrefsPath.diamondsCount))
		{
			ObscuredPrefs.SetInt(PrefsPath.diamondsCount, 0);
		}
		return ObscuredPrefs.GetInt(PrefsPath.diamondsCount);
	}

	public static void SetDiamondsCount(int count)
	{
		ObscuredPrefs.SetInt(PrefsPath.diamondsCount, count);
	}

	public static void AddDiamonds(int count)
	{
		int diamondsCount = GetDiamondsCount();
		SetDiamondsCount(diamondsCount + count);
	}

	/// <summary>
	/// Subtracts only when the balance covers the whole amount, and returns whether it did.
	/// </summary>
	public static bool RemoveDiamonds(int count)
	{
		int diamondsCount = GetDiamondsCount();
		if (diamondsCount >= count)
		{
			SetDiamondsCount(diamondsCount - count);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Picks uniformly among the selected cutters, since Random.Range with ints excludes the upper
	/// bound. If none is selected, it falls back to the cheapest one.
	/// </summary>
	public Przecinak GetRandomSelectedCutter()
	{
		List<Przecinak> list = new List<Przecinak>();
		foreach (Przecinak przecinak in przecinaki)
		{
			if (IsItemSelected(przecinak.shopID))
			{
				list.Add(przecinak);
			}
		}
		if (list.Count == 0)
		{
			return przecinaki[0];
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Same selection rule as GetRandomSelectedCutter, applied to music items.
	/// </summary>
	public MusicItem GetRandomSelectedMusicItem()
	{
		List<MusicItem> list = new List<MusicItem>();
		foreach (MusicItem musicItem in musicItems)
		{
			if (IsItemSelected(musicItem.shopID))
			{
				list.Add(musicItem);
			}
		}
		if (list.Count == 0)
		{
			return musicItems[0];
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	private void UpdateTimeSpent(float time)
	{
		// Listeners get the new total before it is stored.
		float timeInGameTotal = ObscuredPrefs.GetFloat(PrefsPath.timeInGameTotal, 0f) + time;
		if (OnTimeSpentInGameUpdate != null)
		{
			OnTimeSpentInGameUpdate(timeInGameTotal);
		}
		ObscuredPrefs.SetFloat(PrefsPath.timeInGameTotal, timeInGameTotal);
	}

	/// <summary>
	/// Counts in unscaled time, so play time keeps growing while paused. It always adds a whole
	/// interval and drops any overshoot: with a 1 s interval and 0.3 s frames, time goes 0.7, 0.4,
	/// 0.1, -0.2, then 1 s is added and the timer resets to 1.
	/// </summary>
	private IEnumerator TimeInGameUpdater()
	{
		float time = timeSpentInGameUpdateInterval;
		while (true)
		{
			while (time > 0f)
			{
				time -= Time.unscaledDeltaTime;
				yield return null;
			}
			UpdateTimeSpent(timeSpentInGameUpdateInterval);
			time = timeSpentInGameUpdateInterval;
		}
	}

	public float GetTotalTimeInGame()
	{
		return ObscuredPrefs.GetFloat(PrefsPath.timeInGameTotal, 0f);
	}
}
