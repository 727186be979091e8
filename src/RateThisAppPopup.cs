/*
 * Opens the store page and stores in ObscuredPrefs that the app was rated.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RateThisAppPopup : ManagedWindow
{
	[Header("URLS")]
	public string androidUrl;
	public string iosUrl;
	
	public void OnRateButtonClicked()
	{
		Application.OpenURL(androidUrl);
		ObscuredPrefs.SetInt(PrefsPath.appRated, 1);
	}
}
