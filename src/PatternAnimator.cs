/*
 * Scrolls a RawImage's UV rectangle every frame to animate a pattern. One static texture, set
 * through SetPatternTexture, is shared by all instances.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PatternAnimator : MonoBehaviour
{
	public RawImage img;
	public float speed = 1f;
	public Vector2 direction = new Vector2(0f, -1f);
	
	/// <summary>
	/// Set once for all instances. Each instance picks it up on its next enable.
	/// </summary>
	static Texture2D texture;
	
	public static void SetPatternTexture(Texture2D patternTexture)
	{
		texture = patternTexture;
	}
	
	IEnumerator Animate()
	{
		while (true)
		{
			Rect rect = img.uvRect;
			
			// Moves the UV offset by speed units per second along direction, so the default moves
			// the pattern 1 UV unit down each second at speed 1.
			rect.x += direction.x * Time.deltaTime * speed;
			rect.y += direction.y * Time.deltaTime * speed;
			
			img.uvRect = rect;
			yield return null;
		}
	}
	
	void OnEnable()
	{
		// Coroutines survive a component-only disable, so stopping them first keeps a single
		// Animate loop running.
		StopAllCoroutines();
		StartCoroutine(Animate());
		
		if (texture)
		{
			img.texture = texture;
		}
	}
}
