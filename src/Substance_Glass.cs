using UnityEngine;
using SVGImporter;

/// <summary>
/// Glass piece: drawn with the custom blocks material in its own palette colour.
/// </summary>
public class Substance_Glass : Substance {

	/// <summary>
	/// Palette UV of the colour (x,y) and of the wall colour (z,w), set from the bar handle.
	/// </summary>
	public Vector4 color;

	public override void Initialize ()
	{
		// Each piece gets its own copy so the colour does not change the shared material.
		Material glassMaterial = Instantiate (PersistentManager<SubstanceManager>.findSelf.customBlocksMaterialSprite);
		glassMaterial.SetVector ("colorPaletteUV", color);
		foreach (SVGRenderer svgRenderer in GetComponentsInChildren<SVGRenderer> ()) {
			svgRenderer.transparentMaterial = glassMaterial;
		}
	}
}
