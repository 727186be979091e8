using UnityEngine;

/// <summary>
/// Base of the level-completed and level-failed screens: opening one reports the game as finished.
/// </summary>
public class GameFinishedScreen : ManagedWindow {

	protected override void OnEnable(){
		base.OnEnable ();
		if (GameManager.OnGameFinished != null) {
			GameManager.OnGameFinished ();
		}
	}
}
