/*
 * Holds the per-level time limits for stars, reachable through a static self that Awake sets.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour {

	public static LevelSettings self;

	public float[] timeForStars = new float[]{ 60.0f, 40.0f, 20.0f };

	private void Awake ()
	{
		self = this;
	}


}
