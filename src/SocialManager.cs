/*
 * Wraps native sharing and Google Play Games: sharing an image through a share sheet, signing in,
 * reporting achievements and leaderboard scores, and opening their UIs. Initialize waits one
 * second in a coroutine and then authenticates, activating Play Games as the Social platform.
 * Every report and UI call checks the authenticated flag first and only logs a warning when it is
 * false. The flag comes from the sign-in callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using VoxelBusters.NativePlugins;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialManager : PersistentManager<SocialManager> {

	private bool authenticated;
	public string topStarsLeaderboardID = "ftb_stars";
	public string topLevelsLeaderboardID = "ftb_levels";

	public List<string> finishedAchievements = new List<string>();

	public void ShareTexture(string caption, Texture2D texture){
		ShareSheet shareSheet = new ShareSheet ();
		shareSheet.Text = caption;
		shareSheet.AttachImage (texture);
		NPBinding.UI.SetPopoverPointAtLastTouchPosition ();
		NPBinding.Sharing.ShowView (shareSheet, delegate(eShareResult _result) {
			print("Finished sharing " + caption + "\n" + _result);
		});
	}

	/// <summary>
	/// Replaces finishedAchievements with the returned ids; a null or empty result leaves the
	/// previous list as it was.
	/// </summary>
	private void OnAchievementsLoaded(IAchievement[] achievements){
		if (achievements == null || achievements.Length == 0) {
			Debug.LogWarning ("No achievements found");
		} else {
			if (finishedAchievements == null)
				finishedAchievements = new List<string> ();
			finishedAchievements.Clear ();
			foreach (IAchievement ach in achievements) {
				print ("Loaded achievement: " + ach.id);
				finishedAchievements.Add (ach.id);
			}
		}
	}

	private IEnumerator DelayedAchievementsLoad(){
		yield return new WaitForSeconds (1.0f);
	}

	private void OnAuthenticationFinished (bool success){
		print ("===================================== OnAuthenticationFinished success=" + success + "=====================================");
		// Once the flag is true it stays true, so a later failed callback does not clear it.
		if (!authenticated) {
			authenticated = success;
		}
	}

	public void Authenticate(){
		// Skips the Play Games setup and sign-in entirely when already authenticated.
		if (!authenticated) {
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ().Build();	
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate ();

			print ("===================================== SocialManager authenticating =====================================");
			Social.localUser.Authenticate (PersistentManager<SocialManager>.findSelf.OnAuthenticationFinished);
		} else {
			print ("Authenticate: Allready authenticated!");
		}
	}

	private void OnReportProgressFinished(bool success){
		print ("OnReportProgressFinished success=" + success);
	}

	private void OnSubmitScoreFinished(bool success){
		print ("OnSubmitScoreFinished success=" + success);
	}

	public void UnlockAchievement(string achievementID){
		print ("UNLOCKING ACHIEVEMENT: " + achievementID);
		if (authenticated) {
			// The local flag is written before reporting, so a repeat call for the same id only
			// warns, whatever the report's outcome was.
			if (!GameManager.IsAchievementUnlockedLocal (achievementID)) {
				GameManager.SetAchievementUnlockedLocal (achievementID);
				PlayGamesPlatform.Instance.ReportProgress (achievementID, 100.0f, PersistentManager<SocialManager>.findSelf.OnReportProgressFinished);
			} else {
				Debug.LogWarning ("Achievement with ID=" + achievementID + " allready unlocked.");
			}
		} else {
			Debug.LogWarning ("UnlockAchievement: authenticated = FALSE");
		}
	}

	/// <summary>
	/// Scores are longs; the two methods below submit the total stars and the finished-level count
	/// to the boards named by the ID fields.
	/// </summary>
	public void SubmitScore(string boardID, long score){
		if (authenticated) {
			Social.ReportScore (score, boardID, PersistentManager<SocialManager>.findSelf.OnSubmitScoreFinished);
		} else {
			Debug.LogWarning ("SubmitScore authenticated=FALSE");
		}
	}

	public void SubmitLeaderboardScore_Stars(){
		SubmitScore (topStarsLeaderboardID, GameManager.GetTotalStarsCount ());
	}

	public void SubmitLeaderboardScore_Levels(){
		SubmitScore (topLevelsLeaderboardID, GameManager.GetTotalFinishedLevelsCount ());
	}

	public void ShowAchievements(){
		if (authenticated) {
			Social.ShowAchievementsUI ();
		} else {
			Debug.LogWarning ("ShowAchievements authenticated=FALSE");
		}
	}

	public void ShowLeaderboards(){
		if (authenticated) {
			// Leaderboards also need Play Games' own local user to be signed in, in addition to
			// this class's flag.
			if (PlayGamesPlatform.Instance.localUser.authenticated) {
				PlayGamesPlatform.Instance.ShowLeaderboardUI ();
			} else {
				Debug.LogWarning ("(===================================== ShowLeaderboards PlayGamesPlatform.Instance.localUser.authenticated=FALSE =====================================");
			}
		} else {
			Debug.LogWarning ("(===================================== ShowLeaderboards authenticated=FALSE =====================================");
		}
	}

	private IEnumerator DelayedInit(){
		yield return new WaitForSeconds (1f);
		Authenticate ();
	}

	public override void Initialize ()
	{
		base.Initialize ();
		// base.Initialize registers the singleton first; sign-in then follows one second later
		// through DelayedInit.
		StartCoroutine (DelayedInit ());
	}
}
