// The host's part: the frame loop the Unity player would run. Registers the scenes, starts at the
// Preloader, as the installed game does (or with --editor at the LevelEditor scene), and runs 30
// frames a second.
//   dotnet run --project example -- [SECONDS] [--prefs=FILE] [--fresh] [--editor]
using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

static class Program
{
	public static void Main(string[] args)
	{
		float seconds = 10f;
		string prefs = null;
		bool fresh = false;
		bool editor = false;
		foreach (string arg in args)
		{
			if (arg.StartsWith("--prefs=")) prefs = arg.Substring("--prefs=".Length);
			else if (arg == "--fresh") fresh = true;
			else if (arg == "--editor") editor = true;
			else seconds = float.Parse(arg, CultureInfo.InvariantCulture);
		}
		if (prefs != null || fresh) Scenes.UsePrefs(prefs ?? ObscuredPrefs.filePath, fresh);
		Scenes.Register();
		SceneManager.sceneLoaded += (scene, mode) => {
			PreloaderDataHolder preloaded = Object.FindObjectOfType<PreloaderDataHolder>();
			Debug.Log("Scene loaded: " + scene.buildIndex + " " + scene.name + (preloaded ? " (" + preloaded.items.Count + " preloaded assets kept)" : ""));
		};
		if (editor) Scenes.StartEditor();
		else Scenes.Start();
		Engine.Run(seconds, 1f / 30f);
		// The Unity player writes the prefs when the app quits.
		ObscuredPrefs.Save();
		Debug.Log("Stopped after " + seconds + " s (" + Time.frameCount + " frames) in " + SceneManager.GetActiveScene().name
			+ ": launches " + GameManager.GetGameLaunchedTimesCount() + ", hints " + GameManager.GetHintsCount()
			+ ", diamonds " + GameManager.GetDiamondsCount()
			+ ", World1 " + (GameManager.IsWorldUnlocked("World1") ? "unlocked" : "locked") + ", exceptions " + Engine.exceptions.Count);
	}
}
