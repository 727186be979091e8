using UnityEngine;
using SVGImporter;

/// <summary>
/// Breaks the piece into small cubes of its palette colour that fly apart, and removes the piece.
/// </summary>
public class ColorToCube : MonoBehaviour {

	/// <summary>
	/// Palette UV of the piece's colour (x,y), set by the bar handle.
	/// </summary>
	public Vector4 paletteUV;
	public SVGAsset cubeGraphics;
	public float cubeSize = 0.25f;
	public int maxCubesPerSide = 8;
	public float explosionSpeed = 4.0f;

	public void Explode(){
		Color color = PersistentManager<SubstanceManager>.findSelf.customBlocksColorPalette.GetColor (new Vector2 (paletteUV.x, paletteUV.y));
		Bounds bounds = GetComponent<Collider2D> ().bounds;
		int columns = Mathf.Clamp (Mathf.CeilToInt (bounds.size.x / cubeSize), 1, maxCubesPerSide);
		int rows = Mathf.Clamp (Mathf.CeilToInt (bounds.size.y / cubeSize), 1, maxCubesPerSide);
		for (int x = 0; x < columns; x++) {
			for (int y = 0; y < rows; y++) {
				Vector3 position = new Vector3 (bounds.min.x + (x + 0.5f) * bounds.size.x / columns, bounds.min.y + (y + 0.5f) * bounds.size.y / rows, transform.position.z);
				GameObject cube = new GameObject ();
				cube.name = "Cube";
				cube.transform.position = position;
				cube.transform.localScale = new Vector3 (cubeSize, cubeSize, 1f);
				SVGRenderer cubeRenderer = cube.AddComponent<SVGRenderer> ();
				cubeRenderer.vectorGraphics = cubeGraphics;
				cubeRenderer.color = color;
				Rigidbody2D body = cube.AddComponent<Rigidbody2D> ();
				// Each cube flies away from the piece's centre.
				Vector2 direction = (Vector2)(position - bounds.center);
				body.velocity = direction.normalized * explosionSpeed;
			}
		}
		Destroy (gameObject);
	}
}
