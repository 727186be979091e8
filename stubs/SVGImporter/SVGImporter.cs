// Stand-in for the SVG Importer plug-in (SVGAsset, SVGImage, SVGRenderer): a renderer stand-in
// that draws nothing; the components only hold their fields.
using UnityEngine;
using UnityEngine.UI;

namespace SVGImporter
{
	/// <summary>An imported vector graphic; only its name is kept.</summary>
	public class SVGAsset : ScriptableObject
	{
	}

	/// <summary>UI graphic showing an SVGAsset (colour, material and rectTransform from MaskableGraphic).</summary>
	public class SVGImage : MaskableGraphic
	{
		public SVGAsset vectorGraphics;
	}

	/// <summary>Scene renderer of an SVGAsset.</summary>
	public class SVGRenderer : MonoBehaviour
	{
		public SVGAsset vectorGraphics;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material transparentMaterial;
	}
}
