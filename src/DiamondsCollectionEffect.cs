using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Diamonds of one star on the level-completed screen: shows how many the star gives and
/// collects them one by one into the diamonds counter.
/// </summary>
public class DiamondsCollectionEffect : MonoBehaviour {

	public int totalDiamonds;
	public Text diamondsText;
	public DiamondsTextUpdater diamondsUpdater;
	public float collectInterval = .1f;

	public void PlayAnimation(int count)
	{
		StopAllCoroutines();
		StartCoroutine(Collect(count));
	}

	/// <summary>
	/// Each collected diamond raises the counter's offset by one, so after the last one the counter
	/// shows the real total again.
	/// </summary>
	IEnumerator Collect(int count)
	{
		diamondsText.text = ("+" + totalDiamonds).Replace('0', 'O');
		for (int i = 0; i < count; i++)
		{
			yield return new WaitForSeconds(collectInterval);
			diamondsUpdater.SetOffset(diamondsUpdater.GetOffset() + 1);
			diamondsUpdater.UpdateCounter();
		}
	}
}
