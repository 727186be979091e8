/*
 * Shows a time split into whole seconds and hundredths. It also shows star icons that follow
 * TimeManager's current star count. Update polls that count, and on each change it plays a sound
 * and repaints the icons.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class TimeWidget : MonoBehaviour {
	public Text preText, postText;
	public Transform starsRoot;
	public Sprite starNotActive, starActive;
	/// <summary>
	/// Starting at 3 means no repaint or sound happens until the count first differs from 3.
	/// </summary>
	private int lastStarsCount = 3;

	public void SetValue(float seconds){
		// E.g. 7.456 formats as "7.46", giving preText "7" and postText "46".
		var splitted = seconds.ToString("0.00", CultureInfo.InvariantCulture).Split('.');
		this.preText.text = splitted[0].Replace('0', 'O');
		this.postText.text = splitted[1].Substring(0, 2).Replace('0', 'O');;
	}

	void SetStarsCount(int count){
		// The clamp keeps counts outside 0..childCount from indexing past the icons.
		count = Mathf.Clamp(count, 0, starsRoot.childCount);
		for (int i = 0; i < count; i++){
			starsRoot.GetChild(i).GetComponent<Image>().sprite = starActive;
		}
		for (int i = count; i < starsRoot.childCount; i++){
			starsRoot.GetChild(i).GetComponent<Image>().sprite = starNotActive;
		}
	}

	void Update(){
		int starsCount = TimeManager.findSelf.GetCurrentStarsCount();
		if (lastStarsCount != starsCount){
			lastStarsCount = starsCount;

			SoundManager.Play("12_disappear_star", .5f, true);

			SetStarsCount(starsCount);
		}
	}
}
