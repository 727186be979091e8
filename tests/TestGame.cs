using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a new install in the example's scenes; the engine stand-in is static, like
/// Unity, so each test begins from a reset engine and an empty prefs file.
/// </summary>
public static class TestGame
{
	public static void Fresh()
	{
		Engine.Reset();
		Scenes.UsePrefs(Path.Combine(Path.GetTempPath(), "game-tests-prefs.json"), true);
		ResetProcessStatics();
		Scenes.Register();
	}

	/// <summary>
	/// The game's process statics at the values a new process starts with: the launch counter not
	/// yet raised, no rating asked, no level running or restarting.
	/// </summary>
	public static void ResetProcessStatics()
	{
		typeof(GameManager).GetField("increasedLaunchCounter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(GameFinishedScreen_WellDone).GetField("lastOpenTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		GameManager.currentLevelTries = 1;
		MainMenu.returnToMap = false;
		LevelManager.runningFromEditor = true;
		LevelManager.isRestarting = false;
	}

	public static void StartAtMenu()
	{
		Fresh();
		Scenes.Start();
		Engine.Run(8f, Host.frameTime);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// On the main menu: Play opens the maps and slides to them.
	/// </summary>
	public static void OpenMaps()
	{
		PersistentManager<MenusManager>.findSelf.OnPlayButtonClicked();
		Host.Frames(30);
	}

	/// <summary>
	/// On the main menu: Play, then the map's button (an open map loads its level).
	/// </summary>
	public static void PlayFromMap(string map)
	{
		OpenMaps();
		GameObject.Find("Map_" + map).GetComponent<MapButton>().OnClick();
		Host.Frames(2);
	}

	/// <summary>
	/// A new install reaches a map as the player does: Play and map 01 on the main menu, then each
	/// map before it won with three stars and "Next" on its completed screen.
	/// </summary>
	public static void ReachMap(string map)
	{
		StartAtMenu();
		PlayFromMap("01");
		while (LevelManager.self.loadedLevel != map)
		{
			Win();
			GameUI.self.OnNextLevelButtonClick();
			Host.Frames(2);
		}
		Assert.Equal("LevelLoader", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Places every bar piece at a screen point (holding the first for `hold` seconds), waits out the
	/// balance countdown and lets the level-completed screen play its steps.
	/// </summary>
	public static DragableObject[] Win(float hold = 0f)
	{
		ObjectUIHandle[] handles = Handles();
		DragableObject[] pieces = new DragableObject[handles.Length];
		for (int i = 0; i < handles.Length; i++)
			pieces[i] = Place(handles[i], new Vector2(540f, 900f), i == 0 ? hold : 0f);
		Engine.Run(8f, Host.frameTime);
		Assert.True(GameUI.self.levelCompletedScreen.activeSelf);
		Engine.Run(3f, Host.frameTime);
		return pieces;
	}

	/// <summary>
	/// A purchase the test pays for: the store stand-in pays only inside this call.
	/// </summary>
	public static void Paid(System.Action purchase)
	{
		StandInStore.paying = true;
		try
		{
			purchase();
			Host.Frames(3);
		}
		finally { StandInStore.paying = false; }
	}

	/// <summary>
	/// The out-of-diamonds popup's free diamonds: a rewarded video watched to the end pays 100.
	/// </summary>
	public static void WatchVideoForDiamonds()
	{
		ShopManager.ShowPopup_OutOfDiamonds();
		PersistentManager<ShopManager>.findSelf.outOfDiamondsPopup.OnFreeDiamondsClicked();
		Host.Frames(3);
	}

	public static ObjectUIHandle[] Handles()
	{
		return GameUI.self.objectsBar.objectsRoot.GetComponentsInChildren<ObjectUIHandle>();
	}

	/// <summary>
	/// Drags the handle's piece down from the bar, holds it for `hold` seconds, and lets it go at a
	/// screen point.
	/// </summary>
	public static DragableObject Place(ObjectUIHandle handle, Vector2 at, float hold = 0f)
	{
		DragableObject piece = Host.DragFromBar(handle);
		if (hold > 0f)
			Engine.Run(hold, Host.frameTime);
		Host.MovePointer(at);
		Host.Release(at);
		return piece;
	}

	public static void NoExceptions()
	{
		Assert.Empty(Engine.exceptions);
	}
}
