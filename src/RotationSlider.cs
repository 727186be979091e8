/*
 * Maps a Slider value in degrees to a z rotation of objectToRotate and forwards each value to
 * OnValueChanged. AddAngle shifts the slider and wraps into the −180..180 range. Setting
 * slider.value fires the slider's change event, which is expected to reach OnValueChangedInternal.
 */
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;
using System;

public class RotationSlider : MonoBehaviour {

	private Slider slider;

	public Transform objectToRotate;

	public Action<float> OnValueChanged;

    void Awake() {
		slider = GetComponent<Slider> ();
    }

	public void OnValueChangedInternal(float value){
		if (objectToRotate){
			// Negates the value, so rotation runs opposite to the sign of the slider value.
			objectToRotate.rotation = Quaternion.Euler (0, 0, -value);
		}

		if (OnValueChanged != null)
			OnValueChanged(value);
	}

	public void AddAngle(float angle){
		var val = slider.value + angle;

		// Only one wrap is applied, e.g. 170 + 30 = 200 becomes −160; a step over 360 degrees
		// stays out of range.
		if (val < -180f){
			val += 360;
		}
		if (val > 180f){
			val -= 360;
		}
		slider.value = val;
	}

	public void Reset(){
		slider.value = 0f;
	}

}
