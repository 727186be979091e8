using UnityEngine;

/// <summary>
/// Pop-in: each time it is enabled, scales the object from startScale to endScale over
/// animationTime.
/// </summary>
public class AnimationScale : MonoBehaviour {

	public Vector3 startScale = Vector3.zero;
	public Vector3 endScale = Vector3.one;
	public float animationTime = 0.2f;

	private float time = 0f;

	void OnEnable(){
		time = 0f;
		transform.localScale = startScale;
	}

	void Update(){
		if (time < animationTime) {
			time = Mathf.MoveTowards (time, animationTime, Time.deltaTime);
			transform.localScale = Vector3.Lerp (startScale, endScale, time / animationTime);
		}
	}

	public void SkipAnimation(){
		time = animationTime;
		transform.localScale = endScale;
	}
}
