using UnityEngine;
using Spine.Unity;

/// <summary>
/// The level-completed logo: plays its "in" animation once, then loops the idle one.
/// </summary>
public class SkeletonLogoController : MonoBehaviour {

	public SkeletonAnimation skeletonAnimation;
	public string inAnimationName = "in";
	public string idleAnimationName = "idle";

	/// <summary>
	/// Returns the length of the "in" animation in seconds, so the caller can wait for its end.
	/// </summary>
	public float PlayInAnimation(){
		return skeletonAnimation.AnimationState.SetAnimation (0, inAnimationName, false).Animation.Duration;
	}

	public void PlayIdleAnimation(){
		skeletonAnimation.AnimationState.SetAnimation (0, idleAnimationName, true);
	}
}
