using UnityEngine;

/// <summary>
/// A music track sold in the shop; the selected one is played by SoundManager.
/// </summary>
public class MusicItem : PurchaseableItem
{
	public AudioClip musicClip;
	public GameObject lockedIcon;

	public override void SetStatusLocked()
	{
		if (lockedIcon)
			lockedIcon.SetActive(true);
	}

	public override void SetStatusUnlocked()
	{
		if (lockedIcon)
			lockedIcon.SetActive(false);
	}
}
