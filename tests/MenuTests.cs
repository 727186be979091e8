/*
 * Covers the main menu, the map window, map and world unlocks, the shop popups, moving between
 * levels, settings and sound. The helpers reach the persistent managers through findSelf. Looks
 * turns a map button into text, All gives that text for maps 01 to 04 in order, and BackToMap
 * leaves a level for the map and waits 30 frames.
 */
using UnityEngine;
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
		// The open state is checked before unlockable, and locked is used when neither is active.
		// A * is added when the current marker shows, for example "open*".
		return (b.openState.activeSelf ? "open" : b.unlockableState.activeSelf ? "unlockable" : "locked") + (b.currentMarker.activeSelf ? "*" : "");
	}
	/// <summary>
	/// Always four entries, from map 01 to map 04.
	/// </summary>
	static string[] All() { return new[] { Looks("01"), Looks("02"), Looks("03"), Looks("04") }; }
	static GameUI UI { get { return GameUI.findSelf; } }
	static void BackToMap() { UI.GoToMap(); Host.Frames(30); }

	[Fact]
	public void MainMenuOpensTheMapAndTheShopAndReturnsHome()
	{
		TestGame.StartAtMenu();
		TestGame.OpenMaps();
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

	/// <summary>
	/// At the start only 01 is open; the others can be bought. A win in 25 s gives two stars, which
	/// opens 02 but is not enough for World2, whose popup shows 2/3. A three-star replay opens 03
	/// and spends no diamonds.
	/// </summary>
	[Fact]
	public void MapsShowTheirStateAndOfferWhatFits()
	{
		TestGame.StartAtMenu();
		TestGame.OpenMaps();
		Assert.Equal(new[] { "open*", "unlockable", "unlockable", "unlockable" }, All());
		Map("02").OnClick();
		Assert.True(Shop.unlockLevelPopup.IsOpen());
		Assert.Equal("02", Shop.unlockLevelPopup.targetLevel);
		// autoLoad is false when the popup is opened from the map, and true when it is opened from
		// a level.
		Assert.False(Shop.unlockLevelPopup.autoLoad);
		ShopManager.CloseAllPopups();
		Map("01").OnClick();
		Host.Frames(2);
		Assert.Equal("LevelLoader", SceneManager.GetActiveScene().name);
		Assert.Equal("01", LevelManager.self.loadedLevel);
		TestGame.Win(25f);
		BackToMap();
		Assert.Equal(new[] { "open", "open*", "unlockable", "unlockable" }, All());
		Assert.True(Map("01").stars[1].activeSelf);
		Assert.False(Map("01").stars[2].activeSelf);
		Map("03").OnClick();
		Assert.Equal("2/3", Shop.notEnoughStarsPopup.progressText.text);
		Assert.False(Shop.notEnoughStarsPopup.autoLoad);
		ShopManager.CloseAllPopups();
		// Replayed for three stars, the stars reach World2's requiredStars.
		Map("01").OnClick();
		Host.Frames(2);
		TestGame.Win();
		BackToMap();
		int diamonds = GameManager.GetDiamondsCount();
		Map("03").OnClick();
		Assert.False(Shop.notEnoughStarsPopup.IsOpen());
		Assert.Equal(new[] { "open", "open", "open*", "unlockable" }, All());
		Assert.Equal(diamonds, GameManager.GetDiamondsCount());
		TestGame.NoExceptions();
	}

	/// <summary>
	/// Buying World2 from map 03 with diamonds from three videos opens 03 but leaves 02 unlockable.
	/// After that, 04 is offered as a map to buy, not as a world that needs stars.
	/// </summary>
	[Fact]
	public void AWorldBoughtPastALockedMapOpensOnlyItsFirstMap()
	{
		TestGame.StartAtMenu();
		TestGame.OpenMaps();
		for (int i = 0; i < 3; i++)
			TestGame.WatchVideoForDiamonds();
		Map("03").OnClick();
		Shop.notEnoughStarsPopup.OnBuyButtonClicked();
		Assert.Equal(new[] { "open", "unlockable", "open*", "unlockable" }, All());
		Map("04").OnClick();
		Assert.Equal("04", Shop.unlockLevelPopup.targetLevel);
		Assert.False(Shop.notEnoughStarsPopup.IsOpen());
		TestGame.NoExceptions();
	}

	[Fact]
	public void FromALevelNextSkipAndBackToTheMap()
	{
		// Winning each map in 45 s leaves a star total of 2, so Next on 02 meets World2's popup
		// showing 2/3, with autoLoad set because it was opened from a level.
		TestGame.ReachMap("01");
		TestGame.Win(45f);
		UI.OnNextLevelButtonClick();
		Host.Frames(2);
		Assert.Equal("02", LevelManager.self.loadedLevel);
		TestGame.Win(45f);
		UI.OnNextLevelButtonClick();
		Assert.Equal("2/3", Shop.notEnoughStarsPopup.progressText.text);
		Assert.True(Shop.notEnoughStarsPopup.autoLoad);
		UI.OnSkipButtonClicked();
		Assert.True(Shop.skipLevelUnlockWorldPopup.IsOpen());
		ShopManager.CloseAllPopups();
		BackToMap();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.True(Menus.mapsWindow.IsOpen());
		Assert.Equal(Menus.mapPosition, Menus.slidingContent.anchoredPosition);
		TestGame.NoExceptions();
	}

	[Fact]
	public void NextAndSkipFollowTheWorldAndTheLastMap()
	{
		TestGame.ReachMap("01");
		// Skip on a map that is not finished offers a purchase and unlocks nothing. Once the map
		// is won, Skip loads 02 directly. Three more wins with Next reach 04; the last win shows
		// the all-levels popup and the game stays on 04.
		UI.OnSkipButtonClicked();
		Assert.True(Shop.unlockLevelPopup.IsOpen());
		Assert.True(Shop.unlockLevelPopup.autoLoad);
		Assert.False(GameManager.IsLevelUnlocked("02"));
		ShopManager.CloseAllPopups();
		TestGame.Win();
		UI.OnSkipButtonClicked();
		Host.Frames(2);
		Assert.Equal("02", LevelManager.self.loadedLevel);
		for (int i = 0; i < 3; i++)
		{
			TestGame.Win();
			UI.OnNextLevelButtonClick();
			Host.Frames(2);
		}
		Assert.True(GameManager.IsWorldUnlocked("World2"));
		Assert.Equal("04", LevelManager.self.loadedLevel);
		Assert.True(UI.finishedAllLevelsPopup.activeSelf);
		UI.GoToMainMenu();
		Host.Frames(2);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		// GoToMainMenu returns with the map window closed, unlike GoToMap.
		Assert.False(Menus.mapsWindow.IsOpen());
		TestGame.NoExceptions();
	}

	[Fact]
	public void DiamondsUnlockAMapAndAWorldOnTheMap()
	{
		TestGame.StartAtMenu();
		TestGame.OpenMaps();
		Map("02").OnClick();
		Shop.unlockLevelPopup.OnBuyButtonClicked();
		Assert.True(Shop.outOfDiamondsPopup.IsOpen());
		TestGame.WatchVideoForDiamonds();
		Map("02").OnClick();
		Shop.unlockLevelPopup.OnBuyButtonClicked();
		// After the video, the unlock leaves 0 diamonds, so it spent every diamond the player had.
		Assert.Equal(0, GameManager.GetDiamondsCount());
		Assert.False(Shop.unlockLevelPopup.IsOpen());
		Assert.Equal("open*", Looks("02"));
		Map("03").OnClick();
		Shop.notEnoughStarsPopup.OnBuyButtonClicked();
		Assert.True(Shop.outOfDiamondsPopup.IsOpen());
		Assert.False(GameManager.IsWorldUnlocked("World2"));
		TestGame.Paid(() => Shop.outOfDiamondsPopup.BuyDiamonds1000());
		Shop.notEnoughStarsPopup.OnBuyButtonClicked();
		// The world costs 300: the 1000 bought minus 300 leaves 700. Bought from the map, it loads
		// nothing, so the scene is still MainMenu.
		Assert.Equal(700, GameManager.GetDiamondsCount());
		Assert.Equal("open*", Looks("03"));
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		TestGame.NoExceptions();
	}

	[Fact]
	public void DiamondPopupsFromALevelLoadWhatTheyUnlock()
	{
		// The same purchases made from inside a level load what they unlock: map 02, and then 03
		// through the skip-level world popup, leaving 700 diamonds.
		TestGame.ReachMap("01");
		UI.OnSkipButtonClicked();
		Shop.unlockLevelPopup.OnBuyButtonClicked();
		Assert.True(Shop.outOfDiamondsPopup.IsOpen());
		Assert.False(GameManager.IsLevelUnlocked("02"));
		TestGame.WatchVideoForDiamonds();
		UI.OnSkipButtonClicked();
		Shop.unlockLevelPopup.OnBuyButtonClicked();
		Host.Frames(2);
		Assert.Equal("02", LevelManager.self.loadedLevel);
		UI.OnSkipButtonClicked();
		Shop.skipLevelUnlockWorldPopup.OnBuyButtonClicked();
		TestGame.Paid(() => Shop.outOfDiamondsPopup.BuyDiamonds1000());
		Shop.skipLevelUnlockWorldPopup.OnBuyButtonClicked();
		Host.Frames(2);
		Assert.Equal("03", LevelManager.self.loadedLevel);
		Assert.Equal(700, GameManager.GetDiamondsCount());
		TestGame.NoExceptions();
	}

	[Fact]
	public void SettingsToggleSoundAndScreenshotsRestoreAndResume()
	{
		TestGame.ReachMap("01");
		GameUI ui = GameUI.findSelf;
		SettingsPanel settings = ui.pausePanel.GetComponent<SettingsPanel>();
		SoundManager sound = GameSystems.soundManager;
		// Settings are changed while paused, with timeScale at 0. The three toggles show their X
		// marks, mute both sources and save musicEnabled as 0, the default being 1. A muted effect
		// adds no one-shot. Closing the panel resumes the game.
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
		// With nothing bought, the restore shows its failed text after two frames.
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
		// The playing clip is named by the first music item's shopID.
		Assert.Equal(PersistentManager<GameManager>.self.musicItems[0].shopID, sound.musicSource.clip.name);
		Assert.True(sound.musicSource.isPlaying);
		SoundManager.PlayRandomSoundVariation("10_damage_blocks", 1, 3);
		Assert.StartsWith("10_damage_blocks_", sound.sfxSource.lastPlayedClip.name);
		SoundManager.ToggleMusic();
		LevelManager.self.RestartLevel();
		Host.Frames(2);
		Assert.True(sound.musicSource.mute);
		Assert.False(sound.sfxSource.mute);
		// Music stays muted through the restart and the track is not started again, so playCount
		// is still 1.
		Assert.Equal(1, sound.musicSource.playCount);
		string id = PersistentManager<GameManager>.self.musicItems[1].shopID;
		TestGame.Paid(() => Shop.unlockAllMusicPopup.OnBuyButtonClicked());
		// With all music bought, choosing the second item in the music shop makes the next restart
		// play that clip.
		Shop.OpenMusicShopAt((MusicItem)Shop.musicShop.items.Find(x => x.shopID == id), true);
		LevelManager.self.RestartLevel();
		Host.Frames(2);
		Assert.Equal(id, sound.musicSource.clip.name);
		TestGame.Paid(() => Purchaser.findSelf.RestorePurchases());
		Assert.True(Shop.restorePurchasesPopup.textSuccessful.activeSelf);
		TestGame.NoExceptions();
	}

	[Fact]
	public void DraggingTheMapsScrollsThemWithinMaxDrag()
	{
		TestGame.StartAtMenu();
		TestGame.OpenMaps();
		Scroller maps = Menus.mapsWindow.GetComponentInChildren<Scroller>();
		RectTransform content = maps.GetComponent<RectTransform>();
		Host.DragVertically(maps.gameObject, -100f);
		Host.Frames(10);
		// A −100 px drag moves the content by −100 × dragDistanceMultiplier. A −5000 px drag stops
		// at −maxDrag, and +9000 px stops at 0.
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
		// The panel appears after a level is loaded from the map, and again after the next load
		// from the map. It does not appear after a restart.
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
