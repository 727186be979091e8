using UnityEngine;

/// <summary>
/// Palette texture: colorsCount columns, one colour each; with two rows the bottom row is the
/// colour and the top row its wall shade. Shaders read a colour through the UV of its cell.
/// </summary>
[CreateAssetMenuAttribute]
public class ColorPalette : ScriptableObject {

	public Texture2D texture;
	public int colorsCount = 5;
	public int rowsCount = 1;

	Vector2 GetColorUV(int index, int row){
		return new Vector2 ((index + 0.5f) / colorsCount, (row + 0.5f) / rowsCount);
	}

	/// <summary>
	/// UV of the colour (x,y) and of its wall shade (z,w).
	/// </summary>
	public Vector4 GetColor4(int index){
		Vector2 color = GetColorUV (index, 0);
		Vector2 wall = GetColorUV (index, rowsCount - 1);
		return new Vector4 (color.x, color.y, wall.x, wall.y);
	}

	/// <summary>
	/// Picks a colour from 0 to maxIndex (inclusive) and gives the UVs of the colour and its wall
	/// shade.
	/// </summary>
	public void GetRandomColorUV(out Vector2 color, out Vector2 wallColor, int maxIndex){
		int index = UnityEngine.Random.Range (0, maxIndex + 1);
		color = GetColorUV (index, 0);
		wallColor = GetColorUV (index, rowsCount - 1);
	}

	/// <summary>
	/// The colour of the texture cell at a palette UV.
	/// </summary>
	public Color GetColor(Vector2 uv){
		int x = Mathf.Clamp (Mathf.FloorToInt (uv.x * texture.width), 0, texture.width - 1);
		int y = Mathf.Clamp (Mathf.FloorToInt (uv.y * texture.height), 0, texture.height - 1);
		return texture.GetPixel (x, y);
	}
}
