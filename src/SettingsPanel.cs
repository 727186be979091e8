/*
 * Settings window whose toggles flip sound, music and screenshot options and show an X mark for
 * each one that is off. OnEnable syncs the marks to the stored states. Close resumes the game
 * through GameUI rather than running the base Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : ManagedWindow {

	public GameObject musicX, sfxX, screenshotX;

	public void ToggleSFX(){
		var state = SoundManager.ToggleSFX ();
		// The toggle returns the new state, where 0 means off, so the X shows after switching off.
		sfxX.SetActive(state == 0);
	}

	public void ToggleMusic(){
		var state = SoundManager.ToggleMusic ();
		musicX.SetActive(state == 0);
	}

	public void ToggleScreenshot(){
		var state = GameManager.IsScreenshotEnabled();
		GameManager.SetScreenshotEnabled(!state);
		// state is the value before toggling, e.g. true means screenshots are now off, so the X
		// shows.
		screenshotX.SetActive(state); // inversed logic of states
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		// Each mark is null-checked, so a panel without some marks still opens.
		if (musicX)
			musicX.SetActive (SoundManager.GetMusicState () == 0);
		if (sfxX)
			sfxX.SetActive(SoundManager.GetSFXState () == 0);
		if (screenshotX)
			screenshotX.SetActive (GameManager.IsScreenshotEnabled () == false);
	}

    public void RestorePurchases()
    {
        Purchaser.findSelf.RestorePurchases();
    }

	public override void Close ()
	{
        GameUI.findSelf.OnResumeButtonClicked();
	}
}
