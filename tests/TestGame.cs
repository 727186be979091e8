using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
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
		Engine.exceptions.Clear();
		Scenes.UsePrefs(Path.Combine(Path.GetTempPath(), "game-tests-prefs.json"), true);
		// A new process would start with the launch counter not yet raised.
		typeof(GameManager).GetField("increasedLaunchCounter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		GameManager.currentLevelTries = 1;
		MainMenu.returnToMap = false;
		Scenes.Register();
	}

	public static void StartAtMenu()
	{
		Fresh();
		Scenes.Start();
		Engine.Run(8f, Host.frameTime);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	public static void StartAtLevel(string map)
	{
		Fresh();
		Scenes.StartAtLevel(map);
		Host.Frames(2);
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
