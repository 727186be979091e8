/*
 * Sets up one item in the objects bar. Awake links the item to the drag spawner on the same
 * object. Initialize gives the item a palette UV, its own material copy and a substance icon. The
 * chosen UV is stored in myCustomBlockColor and handed to the drag spawner, so objects dragged out
 * match the bar item's colours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class ObjectUIHandle : MonoBehaviour {

	public Image model;
	public SubstanceType substance;
	public UIOnDragInstantiateDragableObject dragInstantiate;
	public SVGImage substanceIcon;
	public SVGImage svgModel;
	public ColorPalette colorPalette;
	public float createObjectScale = 1.0f;

	public Vector4 myCustomBlockColor = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);

	private float minimumWidth = 225.0f;

	public List<DragableObject> createdObjects = new List<DragableObject> ();

	DragableObject FindObjectBySubstance(SubstanceType type){
		// Picks the first created object whose name ends with the substance's suffix, or null when
		// none does.
		DragableObject found = createdObjects.Find (x => x.name.EndsWith (SubstanceManager.substanceSufixMapping [type]));
		return found;
	}

	private void Awake () {
		dragInstantiate = GetComponent<UIOnDragInstantiateDragableObject> ();
		dragInstantiate.uiHandle = this;
	}

	public void Initialize(){
		Vector2 color1; //niescienna
		Vector2 color2;//sciana
		PersistentManager<SubstanceManager>.self.customBlocksColorPalette.GetRandomColorUV(out color1, out color2, PersistentManager<SubstanceManager>.self.customBlocksColorPalette.colorsCount - 1);
		myCustomBlockColor = new Vector4 (color1.x, color1.y, color2.x, color2.y);
		dragInstantiate.myCustomBlockColor = myCustomBlockColor;
		dragInstantiate.createdObjectScale = 1.0f; //resetowanie skali
		dragInstantiate.objectToSpawn = FindObjectBySubstance (substance); //ustawianie odpowiednio prefabu do stworzenia na dragu
		// The material is copied so setting this item's palette UV leaves the SVG model's shared
		// material alone.
		Material modelMaterial = Instantiate(svgModel.material);
		if (substance != SubstanceType.Magnetic) {
			// Glass keeps the random palette colour on a fresh copy of the UI block material.
			// Other substances use a fixed cell in steps of 1/5 at y 0.5: index 2 gives x = 2 *
			// 0.2 + 0.1 = 0.5.
			if (substance == SubstanceType.Glass) {
				Destroy (modelMaterial);
				modelMaterial = Instantiate (PersistentManager<SubstanceManager>.self.customBlocksMaterialUI);
				modelMaterial.SetVector ("colorPaletteUV", new Vector4 (myCustomBlockColor.x, myCustomBlockColor.y, myCustomBlockColor.x, myCustomBlockColor.y));
			} else {
				var index = SubstanceManager.substanceIndexMappings [substance];
				Vector4 newCustomBlockColor = new Vector4 ();
				float offset = (1.0f / 5.0f);
				newCustomBlockColor.x = index * offset + offset / 2.0f;
				newCustomBlockColor.y = 0.5f;
				newCustomBlockColor.z = index * offset + offset / 2.0f;
				newCustomBlockColor.w = 0.5f;
				myCustomBlockColor = newCustomBlockColor;
				modelMaterial.SetVector ("colorPaletteUV", newCustomBlockColor);
			}
		} else {
			// Magnetic spans two neighbouring cells, its own index for x and the one before for z:
			// index 3 gives x = 0.7 and z = 0.5.
			var index = SubstanceManager.substanceIndexMappings [substance];
			var index2 = index - 1;
			Vector4 newCustomBlockColor2 = new Vector4 ();
			float offset2 = (1.0f / 5.0f);
			newCustomBlockColor2.x = index * offset2 + offset2 / 2.0f;
			newCustomBlockColor2.y = 0.5f;
			newCustomBlockColor2.z = index2 * offset2 + offset2 / 2.0f;
			newCustomBlockColor2.w = 0.5f;
			modelMaterial.SetVector ("colorPaletteUV", newCustomBlockColor2);
			myCustomBlockColor = newCustomBlockColor2;
		}
		svgModel.material = modelMaterial;
		substanceIcon.vectorGraphics = SubstanceManager.substanceIconMappings [substance];
		substanceIcon.SetNativeSize ();
		substanceIcon.rectTransform.anchoredPosition = new Vector2 (0, -40);
		Vector2 size = (transform as RectTransform).sizeDelta;
		// The item's width follows the model's width but never drops below minimumWidth (225).
		size.x = Mathf.Max (svgModel.rectTransform.sizeDelta.x, minimumWidth);
		(transform as RectTransform).sizeDelta = size;
		if (substance == SubstanceType.Glass) {
			substanceIcon.gameObject.SetActive (false);
		}
	}

}
