using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Balance check: counts GameManager.balanceTimeToWin while the placed pieces move slower than
/// GameManager.groupVelocityThreshold, starts over whenever they move faster, then calls OnFinished.
/// </summary>
public class CountdownTimer : MonoBehaviour {

	public static Action OnFinished;

	public RigidbodyGroup rbdGroup;

	public Text counterText;

	public void StartCounting(){
		StopAllCoroutines ();
		StartCoroutine (Counting ());
	}

	IEnumerator Counting(){
		float timeToWin = PersistentManager<GameManager>.findSelf.balanceTimeToWin;
		float velocityThreshold = PersistentManager<GameManager>.findSelf.groupVelocityThreshold;
		float time = 0f;
		while (time < timeToWin) {
			if (rbdGroup.GetVelocity () > velocityThreshold) {
				time = 0f;
			} else {
				time += Time.deltaTime;
			}
			SetCounterText (timeToWin - time);
			yield return null;
		}
		if (OnFinished != null)
			OnFinished ();
	}

	void SetCounterText(float secondsLeft){
		counterText.text = Mathf.CeilToInt (Mathf.Max (secondsLeft, 0f)).ToString ().Replace ('0', 'O');
	}
}
