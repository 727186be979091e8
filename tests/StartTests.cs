/*
 * Checks how a new install starts: the trip from the preloader to the main menu, what a first run
 * unlocks, selects and counts, and that a manager created and found before Initialize survives a
 * scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartGoesFromPreloaderToMenuAndUnlocksTheFirstRunItems()
	{
		TestGame.StartAtMenu();
		GameManager gm = PersistentManager<GameManager>.self;
		// The first cutter and first music in GameManager's lists are unlocked and selected; only
		// level 01 of World1 opens, with one hint and a launch count of 2.
		Assert.True(GameManager.IsItemUnlocked(gm.przecinaki[0].shopID));
		Assert.True(GameManager.IsItemSelected(gm.przecinaki[0].shopID));
		Assert.True(GameManager.IsItemUnlocked(gm.musicItems[0].shopID));
		Assert.True(GameManager.IsItemSelected(gm.musicItems[0].shopID));
		Assert.True(GameManager.IsWorldUnlocked("World1"));
		Assert.True(GameManager.IsLevelUnlocked("01"));
		Assert.False(GameManager.IsLevelUnlocked("02"));
		Assert.Equal(1, GameManager.GetHintsCount());
		Assert.Equal(2, GameManager.GetGameLaunchedTimesCount());
		TestGame.NoExceptions();
	}

	[Fact]
	public void AManagerFoundBeforeItsInitializeIsStillKeptAcrossScenes()
	{
		TestGame.Fresh();
		CameraEffectsManager effects = new GameObject("CameraEffectsManager").AddComponent<CameraEffectsManager>();
		// The manager is found before Initialize runs; Unity's overloaded != null reports a
		// destroyed object as null, so the last assert shows it outlived loading Preloader.
		Assert.Same(effects, CameraEffectsManager.findSelf);
		effects.Initialize();
		SceneManager.LoadScene("Preloader");
		Host.Frames(1);
		Assert.Equal("Preloader", SceneManager.GetActiveScene().name);
		Assert.True(effects != null);
	}
}
