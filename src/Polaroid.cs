/*
 * Shares a photo with watermarks stamped on it. SetPhoto stores the texture. OnClicked copies it,
 * blends each watermark into the copy pixel by pixel and passes the result with the description
 * text to the social manager. The displayed photo is not changed.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WatermarkEntry
{
	public Texture2D texture;
	public WatermarkLocation position;
	public Vector2 offset;
}

public class Polaroid : MonoBehaviour
{
	public RawImage img;
	
	Texture2D myTexture;
	
	public WatermarkEntry[] watermarks;
	
	[TextArea]
	public string description = "Let’s Find the Balance! Check this cool physical puzzle game for free: www.game-link.example/puzzle";
	
	/// <summary>
	/// Blends source over destination by the source alpha, with alpha 1 in the result. For example,
	/// source (1,0,0,0.25) over destination (0,0,1) gives (0.25,0,0.75).
	/// </summary>
	Color BlendColors (Color src, Color dst)
	{
		return new Color(0f, 0f, 0f, 1f)
		{
			r = src.r * src.a + dst.r * (1f - src.a),
			g = src.g * src.a + dst.g * (1f - src.a),
			b = src.b * src.a + dst.b * (1f - src.a)
		};
	}
	
	void ApplyWatermakrs (Texture2D dstTexture)
	{
		foreach (WatermarkEntry w in watermarks)
		{
			Texture2D watermarkTexture = w.texture;
			
			// A location other than the two handled ones leaves the watermark at the bottom-left
			// corner with the offset ignored.
			int startX = 0;
			int startY = 0;
			
			// BottomRight is offset from the right and bottom edges; texture rows start at the bottom.
			if (w.position == WatermarkLocation.BottomRight)
			{
				// For example, a 1080-wide photo, a 200-wide watermark and an offset.x of 20 give
				// startX 860.
				startX = (dstTexture.width - watermarkTexture.width) - (int)w.offset.x;
				startY = (int)w.offset.y;
			}
			
			if (w.position == WatermarkLocation.TopRight)
			{
				startX = (dstTexture.width - watermarkTexture.width) - (int)w.offset.x;
				startY = (dstTexture.height - watermarkTexture.height) - (int)w.offset.y;
			}
			
			for (int x = 0; x < watermarkTexture.width; x++)
			{
				for (int y = 0; y < watermarkTexture.height; y++)
				{
					Color blended = BlendColors(watermarkTexture.GetPixel(x, y), dstTexture.GetPixel(x + startX, y + startY));
					
					dstTexture.SetPixel(x + startX, y + startY, blended);
				}
			}
		}
		
		// One Apply after all watermarks uploads every SetPixel change together.
		dstTexture.Apply();
	}
	
	public void SetPhoto(Texture2D photo)
	{
		img.texture = photo;
		myTexture = photo;
	}
	
	public void OnClicked()
	{
		if (img.texture != null)
		{
			// Works on a copy so the displayed texture keeps no watermarks. GetPixels needs the
			// source texture to be readable.
			Texture2D workTexture = new Texture2D(myTexture.width, myTexture.height, myTexture.format, false);
			
			workTexture.SetPixels(myTexture.GetPixels());
			workTexture.Apply();
			
			ApplyWatermakrs(workTexture);
			
			PersistentManager<SocialManager>.findSelf.ShareTexture(description, workTexture);
		}
		else
		{
			Debug.LogWarning("Polaroid texture is null!");
		}
	}
}
