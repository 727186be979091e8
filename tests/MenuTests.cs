using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class MenuTests
{
	static ShopManager Shop { get { return PersistentManager<ShopManager>.findSelf; } }
	static MenusManager Menus { get { return PersistentManager<MenusManager>.findSelf; } }
	static MapButton Map(string map) { return GameObject.Find("Map_" + map).GetComponent<MapButton>(); }
	static string Looks(string map)
	{
		MapButton b = Map(map);
		return (b.openState.activeSelf ? "open" : b.unlockableState.activeSelf ? "unlockable" : "locked") + (b.currentMarker.activeSelf ? "*" : "");
	}
	static void OpenMap() { PersistentManager<MainMenu>.findSelf.StartGame(); Host.Frames(30); }

	[Fact]
	public void MainMenuOpensTheMapAndTheShopAndReturnsHome()
	{
		TestGame.StartAtMenu();
		OpenMap();
		Assert.True(Menus.mapsWindow.IsOpen());
		Assert.Equal(Menus.mapPosition, Menus.slidingContent.anchoredPosition);
		PersistentManager<MainMenu>.findSelf.OnShopButtonClicked();
		Assert.True(Shop.shopWindow.IsOpen());
		Menus.mapsWindow.Close();
		Host.Frames(30);
		Assert.False(Menus.mapsWindow.IsOpen());
		Assert.Equal(Menus.homePosition, Menus.slidingContent.anchoredPosition);
		TestGame.NoExceptions();
	}

	[Fact]
	public void MapsShowTheirStateAndOfferWhatFits()
	{
		TestGame.StartAtMenu();
		GameManager.SetLevelStarsRecord("01", 2);
		OpenMap();
		Assert.Equal(new[] { "open*", "unlockable", "unlockable", "unlockable" }, new[] { Looks("01"), Looks("02"), Looks("03"), Looks("04") });
		Assert.True(Map("01").stars[1].activeSelf);
		Assert.False(Map("01").stars[2].activeSelf);
		Map("03").OnClick();
		Assert.True(Shop.notEnoughStarsPopup.IsOpen());
		Assert.Equal("2/3", Shop.notEnoughStarsPopup.progressText.text);
		Assert.False(Shop.notEnoughStarsPopup.autoLoad);
		Map("02").OnClick();
		Assert.True(Shop.unlockLevelPopup.IsOpen());
		Assert.Equal("02", Shop.unlockLevelPopup.targetLevel);
		Assert.False(Shop.unlockLevelPopup.autoLoad);
		Map("01").OnClick();
		Host.Frames(2);
		Assert.Equal("LevelLoader", SceneManager.GetActiveScene().name);
		Assert.Equal("01", LevelManager.self.loadedLevel);
		TestGame.NoExceptions();
	}

	[Fact]
	public void MapsOfAnOpenWorldAfterALockedMapAreLocked()
	{
		TestGame.StartAtMenu();
		OpenMap();
		GameManager.UnlockWorld("World2", false);
		Assert.Equal(new[] { "open*", "unlockable", "locked", "locked" }, new[] { Looks("01"), Looks("02"), Looks("03"), Looks("04") });
		Map("03").OnClick();
		Assert.False(Shop.unlockLevelPopup.IsOpen());
		Assert.False(Shop.notEnoughStarsPopup.IsOpen());
		TestGame.NoExceptions();
	}

	[Fact]
	public void FromALevelNextSkipAndBackToTheMap()
	{
		TestGame.ReachMap("01");
		GameUI.findSelf.OnNextLevelButtonClick();
		Host.Frames(2);
		Assert.Equal("02", LevelManager.self.loadedLevel);
		Assert.True(GameManager.IsLevelUnlocked("02"));
		GameUI.findSelf.OnNextLevelButtonClick();
		Assert.True(Shop.notEnoughStarsPopup.IsOpen());
		Assert.True(Shop.notEnoughStarsPopup.autoLoad);
		GameUI.findSelf.OnSkipButtonClicked();
		Assert.True(Shop.skipLevelUnlockWorldPopup.IsOpen());
		ShopManager.CloseAllPopups();
		GameUI.findSelf.GoToMap();
		Host.Frames(2);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.True(Menus.mapsWindow.IsOpen());
		Assert.Equal(Menus.mapPosition, Menus.slidingContent.anchoredPosition);
		TestGame.NoExceptions();
	}

	[Fact]
	public void NextAndSkipFollowTheWorldAndTheLastMap()
	{
		TestGame.ReachMap("01");
		GameUI.findSelf.OnSkipButtonClicked();
		Assert.True(Shop.unlockLevelPopup.IsOpen());
		Assert.True(Shop.unlockLevelPopup.autoLoad);
		Assert.False(GameManager.IsLevelUnlocked("02"));
		GameManager.UnlockLevel("02");
		GameUI.findSelf.OnSkipButtonClicked();
		Host.Frames(2);
		Assert.Equal("02", LevelManager.self.loadedLevel);
		GameManager.SetLevelStarsRecord("01", 3);
		GameUI.findSelf.OnNextLevelButtonClick();
		Host.Frames(2);
		Assert.Equal("03", LevelManager.self.loadedLevel);
		Assert.True(GameManager.IsWorldUnlocked("World2"));
		LevelManager.self.LoadLevel("04");
		Host.Frames(2);
		GameUI.findSelf.OnNextLevelButtonClick();
		Assert.True(GameUI.findSelf.finishedAllLevelsPopup.activeSelf);
		GameUI.findSelf.GoToMainMenu();
		Host.Frames(2);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.False(Menus.mapsWindow.IsOpen());
		TestGame.NoExceptions();
	}

	[Fact]
	public void DiamondsUnlockAMapAndAWorldOnTheMap()
	{
		TestGame.StartAtMenu();
		OpenMap();
		GameManager.AddDiamonds(150);
		Map("02").OnClick();
		Shop.unlockLevelPopup.OnBuyButtonClicked();
		Assert.Equal(50, GameManager.GetDiamondsCount());
		Assert.False(Shop.unlockLevelPopup.IsOpen());
		Assert.Equal("open*", Looks("02"));
		Map("03").OnClick();
		Shop.notEnoughStarsPopup.OnBuyButtonClicked();
		Assert.True(Shop.outOfDiamondsPopup.IsOpen());
		Assert.False(GameManager.IsWorldUnlocked("World2"));
		GameManager.AddDiamonds(250);
		Shop.notEnoughStarsPopup.OnBuyButtonClicked();
		Assert.Equal(0, GameManager.GetDiamondsCount());
		Assert.Equal("open*", Looks("03"));
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		TestGame.NoExceptions();
	}

	[Fact]
	public void DiamondPopupsFromALevelLoadWhatTheyUnlock()
	{
		TestGame.ReachMap("01");
		GameManager.AddDiamonds(99);
		GameUI.findSelf.OnSkipButtonClicked();
		Shop.unlockLevelPopup.OnBuyButtonClicked();
		Assert.True(Shop.outOfDiamondsPopup.IsOpen());
		Assert.False(GameManager.IsLevelUnlocked("02"));
		GameManager.AddDiamonds(301);
		Shop.unlockLevelPopup.OnBuyButtonClicked();
		Host.Frames(2);
		Assert.Equal("02", LevelManager.self.loadedLevel);
		GameUI.findSelf.OnSkipButtonClicked();
		Shop.skipLevelUnlockWorldPopup.OnBuyButtonClicked();
		Host.Frames(2);
		Assert.Equal("03", LevelManager.self.loadedLevel);
		Assert.Equal(0, GameManager.GetDiamondsCount());
		TestGame.NoExceptions();
	}

	[Fact]
	public void SettingsToggleSoundAndScreenshotsRestoreAndResume()
	{
		TestGame.ReachMap("01");
		GameUI ui = GameUI.findSelf;
		SettingsPanel settings = ui.pausePanel.GetComponent<SettingsPanel>();
		SoundManager sound = GameSystems.soundManager;
		ui.OnPauseButtonClick();
		Assert.Equal(0f, Time.timeScale);
		settings.ToggleMusic();
		settings.ToggleSFX();
		settings.ToggleScreenshot();
		Assert.True(settings.musicX.activeSelf && settings.sfxX.activeSelf && settings.screenshotX.activeSelf);
		Assert.True(sound.musicSource.mute && sound.sfxSource.mute);
		Assert.Equal(0, ObscuredPrefs.GetInt(PrefsPath.musicEnabled, 1));
		Assert.False(GameManager.IsScreenshotEnabled());
		SoundManager.Play("12_disappear_star", 1f, false);
		Assert.Empty(sound.sfxSource.oneShots);
		settings.RestorePurchases();
		Host.Frames(2);
		Assert.True(Shop.restorePurchasesPopup.textFailed.activeSelf);
		settings.Close();
		Assert.False(ui.pausePanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		TestGame.NoExceptions();
	}

	[Fact]
	public void SoundPlaysTheSelectedMusicAndNamedEffectsAndKeepsItsStates()
	{
		TestGame.ReachMap("01");
		SoundManager sound = GameSystems.soundManager;
		Assert.Equal(PersistentManager<GameManager>.self.musicItems[0].shopID, sound.musicSource.clip.name);
		Assert.True(sound.musicSource.isPlaying);
		SoundManager.PlayRandomSoundVariation("10_damage_blocks", 1, 3);
		Assert.StartsWith("10_damage_blocks_", sound.sfxSource.lastPlayedClip.name);
		SoundManager.ToggleMusic();
		LevelManager.self.RestartLevel();
		Host.Frames(2);
		Assert.True(sound.musicSource.mute);
		Assert.False(sound.sfxSource.mute);
		Assert.Equal(1, sound.musicSource.playCount);
		GameManager gm = PersistentManager<GameManager>.self;
		GameManager.SetItemSelected(gm.musicItems[0].shopID, false);
		GameManager.SetItemSelected(gm.musicItems[1].shopID, true);
		LevelManager.self.RestartLevel();
		Host.Frames(2);
		Assert.Equal(gm.musicItems[1].shopID, sound.musicSource.clip.name);
		StandInStore.paying = true;
		try
		{
			PersistentManager<Purchaser>.findSelf.RestorePurchases();
			Host.Frames(2);
			Assert.True(Shop.restorePurchasesPopup.textSuccessful.activeSelf);
		}
		finally { StandInStore.paying = false; }
		TestGame.NoExceptions();
	}

	[Fact]
	public void DraggingTheMapsScrollsThemWithinMaxDrag()
	{
		TestGame.StartAtMenu();
		OpenMap();
		Scroller maps = Menus.mapsWindow.GetComponentInChildren<Scroller>();
		RectTransform content = maps.GetComponent<RectTransform>();
		Host.DragVertically(maps.gameObject, -100f);
		Host.Frames(10);
		Assert.Equal(-100f * maps.dragDistanceMultiplier, content.anchoredPosition.y, 3);
		Host.DragVertically(maps.gameObject, -5000f);
		Host.Frames(10);
		Assert.Equal(-maps.maxDrag, content.anchoredPosition.y, 3);
		Host.DragVertically(maps.gameObject, 9000f);
		Host.Frames(10);
		Assert.Equal(0f, content.anchoredPosition.y, 3);
		TestGame.NoExceptions();
	}

	[Fact]
	public void ThePostLoadingPanelShowsAfterALoadFromTheMenuNotAfterARestart()
	{
		TestGame.StartAtMenu();
		TestGame.PlayFromMap("01");
		Assert.NotNull(GameObject.Find("PostLoadingPanel"));
		GameUI.findSelf.OnRestartLevelButtonClick();
		Host.Frames(2);
		Assert.Null(GameObject.Find("PostLoadingPanel"));
		GameUI.findSelf.GoToMap();
		Host.Frames(2);
		TestGame.PlayFromMap("01");
		Assert.NotNull(GameObject.Find("PostLoadingPanel"));
		TestGame.NoExceptions();
	}
}
