// The host's part: the prefabs and art assets the Unity editor would hold, built in code. Pieces, their
// bar handles and the tutorials go into the Resources table under the paths LevelManager asks for;
// the ground, the hint overlay and the shop items are prefabs the scenes' Inspector fields point at.
// Missing art is a blank placeholder (a plain Sprite, Texture2D, Material, SVGAsset or AudioClip).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;
using SVGImporter;

public static class Prefabs
{
	// Shapes the level files use, as group, index and size: "Block_01_M_wood" is group Block, index 01,
	// size M, substance wood. Every shape has a piece for each substance; its bar handle lists them.
	static readonly string[][] shapes = {
		new[] { "Block", "01", "M", "2", "1" },
		new[] { "Block", "02", "S", "1", "1" },
		new[] { "Stand", "01", "L", "4", "1" },
	};
	public static readonly string[] substances = { "wood", "fire", "magnetic", "glass" };

	// Placeholder art.
	public static Sprite blankSprite;
	public static Texture2D blankTexture;
	public static Material blankMaterial;
	public static SVGAsset blankSvg;
	public static Texture2D patternTexture;

	// Shared assets of the managers.
	public static ColorPalette colorPalette;
	public static Material customBlocksMaterialSprite;
	public static Material customBlocksMaterialUI;
	public static SVGAsset woodIcon, fireIcon, magneticIcon, glassIcon;
	public static List<AudioClip> musicClips;
	public static List<AudioClip> sfxClips;

	// Prefabs the scenes point at.
	public static GameObject ground;
	public static HintContent hintTemplate;
	public static List<Przecinak> cutters;
	public static List<MusicItem> musicItems;
	public static HintItem hintPack;
	public static MapUnlock mapItem;
	// The level editor's palette: every piece, and every stand with its Stand as LevelEditor.Load
	// gives stands.
	public static List<DragableObject> editorPalette;

	// Shop items: name, shopID, shop name, cost. The cheapest of each kind is given on the first run;
	// the chicken and the second track are the play-time gifts, the last track the Facebook one.
	public static readonly object[][] cutterData = {
		new object[] { "Przecinak_Classic", "cutter_classic", "Classic", 0 },
		new object[] { "Przecinak_Saw", "cutter_saw", "Saw", 200 },
		new object[] { "Przecinak_Chicken", "cutter_chicken", "Chicken", 500 },
	};
	public static readonly object[][] musicData = {
		new object[] { "Music_Relax", "music_relax", "Relax", 0 },
		new object[] { "Music_Rock", "music_rock", "Rock", 300 },
		new object[] { "Music_Facebook", "music_facebook", "Facebook", 1000 },
	};

	public static string PiecePath(string name)
	{
		string[] p = name.Split('_');
		return "Dragables/" + p[0] + "/" + p[0] + "_" + p[1] + "/" + name;
	}

	/// <summary>
	/// Makes the placeholder art and the shared assets, builds every prefab and fills the Resources
	/// table. Engine.Reset clears the table, so this runs again after each reset.
	/// </summary>
	public static void Build()
	{
		blankTexture = new Texture2D(4, 4);
		blankTexture.name = "Blank";
		blankSprite = Sprite.Create(blankTexture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		blankSprite.name = "Blank";
		blankMaterial = new Material(Shader.Find("UI/Default"));
		blankMaterial.name = "Blank";
		blankSvg = Svg("Blank");
		patternTexture = new Texture2D(8, 8);
		patternTexture.name = "Pattern01";

		// Five palette columns, one colour each, in SubstanceManager.substanceIndexMappings order.
		Texture2D paletteTexture = new Texture2D(5, 1);
		paletteTexture.name = "CustomBlocksPalette";
		paletteTexture.SetPixels(new[] {
			new Color(0.76f, 0.55f, 0.33f, 1f), new Color(0.93f, 0.33f, 0.18f, 1f), new Color(0.35f, 0.35f, 0.8f, 1f),
			new Color(0.85f, 0.2f, 0.3f, 1f), new Color(0.6f, 0.85f, 0.95f, 1f) });
		paletteTexture.Apply();
		colorPalette = ScriptableObject.CreateInstance<ColorPalette>();
		colorPalette.name = "CustomBlocksPalette";
		colorPalette.texture = paletteTexture;
		colorPalette.colorsCount = 5;
		colorPalette.rowsCount = 1;
		customBlocksMaterialSprite = new Material(Shader.Find("Custom/BlocksSprite"));
		customBlocksMaterialUI = new Material(Shader.Find("Custom/BlocksUI"));
		woodIcon = Svg("WoodIcon");
		fireIcon = Svg("FireIcon");
		magneticIcon = Svg("MagneticIcon");
		glassIcon = Svg("GlassIcon");

		// One music clip per music item, named as its shopID (SoundManager finds it so).
		musicClips = new List<AudioClip>();
		foreach (object[] m in musicData)
		{
			AudioClip clip = AudioClip.Create((string)m[1], 44100, 2, 44100, false);
			musicClips.Add(clip);
			Resources.Add("Music/" + m[1], clip);
		}
		sfxClips = new List<AudioClip>();
		foreach (string sfx in new[] { "03_select_from_top_bar_1", "03_select_from_top_bar_2", "03_select_from_top_bar_3", "03_select_from_top_bar_4",
			"06_well_done_1", "06_well_done_2", "07_stars_1", "07_stars_2", "08_stars_counter_1", "08_stars_counter_2",
			"10_damage_blocks_1", "10_damage_blocks_2", "10_damage_blocks_3", "12_disappear_star",
			"15_buying_item_1", "15_buying_item_2", "15_buying_item_3", "15_buying_item_4" })
			sfxClips.Add(AudioClip.Create(sfx, 4410, 1, 44100, false));
		Resources.Add("Patterns/Pattern01", patternTexture);

		// Pieces and their bar handles.
		editorPalette = new List<DragableObject>();
		foreach (string[] shape in shapes)
		{
			string baseName = shape[0] + "_" + shape[1] + "_" + shape[2];
			Vector2 size = new Vector2(float.Parse(shape[3]), float.Parse(shape[4]));
			List<DragableObject> variants = new List<DragableObject>();
			foreach (string substance in substances)
			{
				string name = baseName + "_" + substance;
				GameObject piece = Resources.AddPrefab(PiecePath(name), () => Piece(name, size));
				variants.Add(piece.GetComponent<DragableObject>());
				editorPalette.Add(shape[0] != "Stand" ? variants[variants.Count - 1] : Engine.BuildAsset(() => {
					GameObject stand = Piece(name, size);
					stand.AddComponent<Stand>().spawnSubstance = false;
					return stand.GetComponent<DragableObject>();
				}));
			}
			string uiName = baseName + "_UI";
			Resources.AddPrefab(PiecePath(uiName), () => BarHandle(uiName, size, variants));
		}

		Resources.AddPrefab("Special/Tutorial1", () => Tutorial("Tutorial1", "Drag a piece from the bar down onto the stand"));
		Resources.AddPrefab("Special/Tutorial2", () => Tutorial("Tutorial2", "Fire burns wood"));

		ground = Engine.BuildAsset(() => Ground());
		hintTemplate = Engine.BuildAsset(() => HintTemplate());

		cutters = new List<Przecinak>();
		foreach (object[] c in cutterData)
			cutters.Add(Engine.BuildAsset(() => Cutter(null, c)));
		musicItems = new List<MusicItem>();
		foreach (object[] m in musicData)
			musicItems.Add(Engine.BuildAsset(() => Music(null, m)));
		hintPack = Engine.BuildAsset(() => {
			HintItem h = Item<HintItem>(null, "HintPack", "hint_pack", "3 Hints", 50);
			h.hintsAmount = 3;
			return h;
		});
		mapItem = Engine.BuildAsset(() => Item<MapUnlock>(null, "MapUnlock", "map_unlock", "Map", 100));
	}

	static SVGAsset Svg(string name)
	{
		SVGAsset svg = ScriptableObject.CreateInstance<SVGAsset>();
		svg.name = name;
		return svg;
	}

	/// <summary>
	/// A piece: DragableObject with its body, box collider, break-up and pop-in, drawn by an
	/// SVGRenderer child.
	/// </summary>
	static GameObject Piece(string name, Vector2 size)
	{
		GameObject go = new GameObject(name);
		go.tag = "Dropable";
		DragableObject dragable = go.AddComponent<DragableObject>();
		go.AddComponent<Rigidbody2D>();
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		ColorToCube cubes = go.AddComponent<ColorToCube>();
		cubes.cubeGraphics = blankSvg;
		go.AddComponent<AnimationScale>();
		GameObject graphics = new GameObject("Graphics");
		graphics.transform.SetParent(go.transform, false);
		graphics.transform.localScale = new Vector3(size.x, size.y, 1f);
		SVGRenderer svgRenderer = graphics.AddComponent<SVGRenderer>();
		svgRenderer.vectorGraphics = blankSvg;
		dragable.svgRenderer = svgRenderer;
		return go;
	}

	/// <summary>
	/// A bar handle: the model image (first child), the SVG model and the substance icon; dragging it
	/// down spawns the piece of its substance from createdObjects.
	/// </summary>
	static GameObject BarHandle(string name, Vector2 size, List<DragableObject> variants)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		((RectTransform)go.transform).sizeDelta = new Vector2(225f, 200f);
		ObjectUIHandle handle = go.AddComponent<ObjectUIHandle>();
		UIOnDragInstantiateDragableObject drag = go.AddComponent<UIOnDragInstantiateDragableObject>();
		go.AddComponent<EventTrigger>();

		// 150 pixels a unit: a handle is as wide as its model, at least 225 (ObjectUIHandle).
		Image model = Scenes.Img(go.transform, "Model", 150f * size.x, 150f * size.y);
		SVGImage svgModel = Scenes.UI(go.transform, "SVGModel", 150f * size.x, 150f * size.y).AddComponent<SVGImage>();
		svgModel.vectorGraphics = blankSvg;
		svgModel.material = blankMaterial;
		SVGImage icon = Scenes.UI(go.transform, "SubstanceIcon", 40f, 40f).AddComponent<SVGImage>();
		icon.material = blankMaterial;

		handle.model = model;
		handle.svgModel = svgModel;
		handle.substanceIcon = icon;
		handle.colorPalette = colorPalette;
		handle.dragInstantiate = drag;
		handle.createdObjects = variants;
		drag.colorPalette = colorPalette;
		drag.uiHandle = handle;
		drag.objectToSpawn = variants[0];
		return go;
	}

	static GameObject Tutorial(string name, string text)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.AddComponent<GameTutorial>();
		Scenes.Label(go.transform, "Text", text);
		return go;
	}

	/// <summary>
	/// The world's ground: a wide trigger at the bottom whose DropDetector reports fallen pieces.
	/// </summary>
	static GameObject Ground()
	{
		GameObject go = new GameObject("Ground");
		go.tag = "GROUND_LEVEL";
		go.transform.position = new Vector3(0f, -9f, 0f);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(40f, 1f);
		box.isTrigger = true;
		go.AddComponent<DropDetector>();
		SVGRenderer svgRenderer = go.AddComponent<SVGRenderer>();
		svgRenderer.vectorGraphics = blankSvg;
		return go;
	}

	static HintContent HintTemplate()
	{
		GameObject go = new GameObject("HintContent");
		HintContent hint = go.AddComponent<HintContent>();
		GameObject background = new GameObject("Background");
		background.transform.SetParent(go.transform, false);
		SVGRenderer bg = background.AddComponent<SVGRenderer>();
		bg.vectorGraphics = blankSvg;
		bg.sortingLayerName = "TopMost";
		bg.sortingOrder = 30000;
		GameObject container = new GameObject("Container");
		container.transform.SetParent(go.transform, false);
		hint.background = background.transform;
		hint.container = container.transform;
		return hint;
	}

	static T Item<T>(Transform parent, string name, string id, string shopName, int cost) where T : PurchaseableItem
	{
		GameObject go = Scenes.UI(parent, name, 200f, 200f);
		T item = go.AddComponent<T>();
		item.shopID = id;
		item.shopName = shopName;
		item.shopDiamondsCost = cost;
		item.popupScale = new Vector3(1.5f, 1.5f, 1f);
		item.shopAnchoredPosition = Vector2.zero;
		return item;
	}

	/// <summary>
	/// A cutter (Przecinak) with its Spine skeleton; the same values serve the prefab and the shop's item.
	/// </summary>
	public static Przecinak Cutter(Transform parent, object[] data)
	{
		Przecinak cutter = Item<Przecinak>(parent, (string)data[0], (string)data[1], (string)data[2], (int)data[3]);
		GameObject skeleton = Scenes.UI(cutter.transform, "Skeleton", 200f, 200f);
		cutter.skelAnimation = skeleton.AddComponent<SkeletonAnimation>();
		return cutter;
	}

	public static MusicItem Music(Transform parent, object[] data)
	{
		MusicItem item = Item<MusicItem>(parent, (string)data[0], (string)data[1], (string)data[2], (int)data[3]);
		item.musicClip = musicClips.Find(x => x.name == (string)data[1]);
		item.lockedIcon = Scenes.Img(item.transform, "Locked", 50f, 50f).gameObject;
		return item;
	}
}
