/*
 * A purchasable item drawn as a Spine skeleton. Locked items show as a dark, 60% opaque tint.
 * Unlocked items use plain white, which leaves the skeleton's colors as they are.
 */
using UnityEngine;
using Spine.Unity;

public class Przecinak : PurchaseableItem
{
	public SkeletonAnimation skelAnimation;
	
	void OnEnable()
	{
		if (skelAnimation)
		{
			skelAnimation.tintBlack = true;
		}
	}
	
	public override void SetStatusLocked ()
	{
		if (skelAnimation)
		{
			skelAnimation.tintBlack = true;
			skelAnimation.skeleton.SetColor(new Color(0f, 0f, 0f, 0.6f));
		}
	}

	public override void SetStatusUnlocked ()
	{
		if (skelAnimation)
		{
			skelAnimation.tintBlack = true;
			skelAnimation.skeleton.SetColor(new Color(1f, 1f, 1f, 1f));
		}
	}
}
