using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The level editor in the example's LevelEditor scene (its palette entries place pieces and stands)
/// and the older GameLevel format.
/// </summary>
public class EditorTests
{
	static readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-editor");

	/// <summary>
	/// A new install started at the editor's scene, as the example's --editor option does.
	/// </summary>
	static LevelEditor StartEditor()
	{
		TestGame.Fresh();
		Scenes.StartEditor();
		Host.Frames(1);
		return LevelEditor.findSelf;
	}

	static GameObject Palette(string name)
	{
		return GameObject.Find("Palette_" + name);
	}

	static DragableObject Piece(string name)
	{
		return Resources.Load<DragableObject>(Prefabs.PiecePath(name));
	}

	/// <summary>
	/// Presses on the palette entry and begins the drag there, as the EventSystem does.
	/// </summary>
	static void BeginDrag(GameObject entry, Vector2 at)
	{
		Input.PressMouse(at);
		ExecuteEvents.Execute(entry, new PointerEventData(EventSystem.current) { position = at }, ExecuteEvents.beginDragHandler);
	}

	static DragableObject DragAndDrop(GameObject entry, Vector2 from, Vector2 to)
	{
		BeginDrag(entry, from);
		Host.MovePointer(to);
		Host.Release(to);
		Transform c = LevelEditor.findSelf.container;
		return c.GetChild(c.childCount - 1).GetComponent<DragableObject>();
	}

	static Vector3 World(Vector2 screen)
	{
		Vector3 p = Camera.main.ScreenToWorldPoint(screen);
		p.z = 0f;
		return p;
	}

	[Fact]
	public void EditorPlacesPiecesSavesALevelTheGameLoadsAndLoadsItBack()
	{
		LevelEditor editor = StartEditor();
		// The piece is created at the pointer with its substance and the editor moves it.
		BeginDrag(Palette("Block_01_M_fire"), new Vector2(540f, 900f));
		DragableObject piece = editor.container.GetChild(0).GetComponent<DragableObject>();
		Assert.Equal("Block_01_M_fire", piece.name);
		Assert.NotNull(piece.GetComponent<Substance_Fire>());
		Host.MovePointer(new Vector2(700f, 1000f));
		Assert.Equal(World(new Vector2(700f, 1000f)), piece.transform.position);
		Host.Release(new Vector2(700f, 1000f));
		Host.MovePointer(new Vector2(100f, 100f));
		Assert.Equal(World(new Vector2(700f, 1000f)), piece.transform.position);

		DragableObject stand = DragAndDrop(Palette("Stand_01_L_wood"), new Vector2(540f, 900f), new Vector2(540f, 500f));
		Host.Frames(10);
		piece.GetComponent<LevelEditorDragableObject>().SetFlips(true, false);
		stand.GetComponent<LevelEditorDragableObject>().SetFlips(false, true);
		Assert.Equal(new Vector3(-1f, 1f, 1f), piece.transform.localScale);

		Directory.CreateDirectory(Path.Combine(dir, "JSONLevels"));
		string file = Path.Combine(dir, "JSONLevels", "01.json");
		editor.Save(file);

		// A new game with the saved file as its level 01 plays it like a shipped level.
		try
		{
			Resources.folder = dir;
			TestGame.StartAtMenu();
			TestGame.PlayFromMap("01");
		}
		finally { Resources.folder = null; }
		ObjectUIHandle handle = GameUI.self.objectsBar.objectsRoot.GetChild(0).GetComponent<ObjectUIHandle>();
		Assert.Equal(1, GameUI.self.objectsBar.GetObjectsCount());
		Assert.Equal("Block_01_M_UI", handle.name);
		Assert.Equal(SubstanceType.Fire, handle.substance);
		Assert.True(handle.dragInstantiate.flipX);
		GameObject placedStand = GameObject.FindGameObjectWithTag("Stand");
		Assert.Equal(World(new Vector2(540f, 500f)), placedStand.transform.position);
		Assert.Equal(-1f, placedStand.transform.localScale.y);

		// Loading the file puts its pieces back into a new editor.
		editor = StartEditor();
		editor.Load(file);
		Assert.Equal(2, editor.container.childCount);
		DragableObject loaded = editor.GetAllDragableObjects()[0];
		Assert.Equal("Block_01_M_fire", loaded.name);
		Assert.Equal(World(new Vector2(700f, 1000f)), loaded.transform.position);
		Assert.True(loaded.GetComponent<LevelEditorDragableObject>().flipX);
		Assert.NotNull(loaded.GetComponent<Substance_Fire>());
		Stand loadedStand = editor.GetAllStands()[0];
		Assert.True(loadedStand.GetComponent<LevelEditorDragableObject>().flipY);
		Assert.Equal(-1f, loadedStand.transform.localScale.y);
		TestGame.NoExceptions();
	}

	[Fact]
	public void EditorFlipsSavesAndLoadsFollowTheirRules()
	{
		LevelEditor editor = StartEditor();
		DragableObject piece = DragAndDrop(Palette("Block_02_S_glass"), new Vector2(540f, 900f), new Vector2(540f, 700f));
		Host.Frames(10);
		LevelEditorDragableObject flips = piece.GetComponent<LevelEditorDragableObject>();
		// Setting the same flips again does not mirror twice; clearing one mirrors it back.
		flips.SetFlips(true, true);
		flips.SetFlips(true, true);
		Assert.Equal(new Vector3(-1f, -1f, 1f), piece.transform.localScale);
		flips.SetFlips(false, true);
		Assert.Equal(new Vector3(1f, -1f, 1f), piece.transform.localScale);

		// Saving twice does not duplicate the entries; the ground is stored too.
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, "rules.json");
		editor.Save(file);
		editor.Save(file);
		JSONLevel level = JSONLevel.LoadFromFile(file);
		Assert.Equal("rules", level.name);
		Assert.Single(level.dragableObjectEntries);
		Assert.Empty(level.standEntries);
		Assert.Equal(GameObject.FindGameObjectWithTag("GROUND_LEVEL").transform.position, level.ground.position);

		// Loading replaces what the container held; a file without a camera size keeps the default.
		File.WriteAllText(file, "{\"dragableObjectEntries\":[{\"name\":\"Block_01_M_wood\"}]}");
		editor.cameraSize = 5f;
		editor.Load(file);
		Host.Frames(1);
		Assert.Equal(9.6f, editor.cameraSize);
		Assert.Equal("Block_01_M_wood", Assert.Single(editor.GetAllDragableObjects()).name);
		Assert.True(piece == null);

		// A template whose name carries no known substance fails on the drag.
		DragableObject stone = Object.Instantiate(Piece("Block_02_S_wood"));
		stone.name = "Block_02_S_stone";
		Palette("Block_02_S_wood").GetComponent<LevelEditorUIHandle>().objectToInstantiate = stone;
		BeginDrag(Palette("Block_02_S_wood"), new Vector2(540f, 900f));
		Assert.IsType<System.Collections.Generic.KeyNotFoundException>(Assert.Single(Engine.exceptions));
	}

	[Fact]
	public void OlderLevelFormatFillsTheBarAndPlacesItsSceneObjects()
	{
		TestGame.StartAtMenu();
		TestGame.PlayFromMap("01");
		GameLevel level = ScriptableObject.CreateInstance<GameLevel>();
		level.dragableObjects.Add(new DragableObjectEntry(Resources.Load<ObjectUIHandle>(Prefabs.PiecePath("Block_01_M_UI")), SubstanceType.Glass));
		level.dragableObjects.Add(new DragableObjectEntry(null, SubstanceType.Wood));
		level.sceneObjects.Add(new SceneObjectEntry { prefab = Piece("Block_02_S_wood").gameObject, position = new Vector3(1f, 2f, 0f), rotation = new Vector3(0f, 0f, 90f) });
		level.stands.Add(new StandEntry { stand = Piece("Stand_01_L_wood").gameObject, substance = SubstanceType.Fire });

		// Entries without a handle are skipped; the handle spawns its entry's substance.
		LevelManager.findSelf.InitializeObjectsBar(level);
		Host.Frames(1);
		Assert.Equal(1, GameUI.self.objectsBar.GetObjectsCount());
		ObjectUIHandle handle = GameUI.self.objectsBar.objectsRoot.GetChild(0).GetComponent<ObjectUIHandle>();
		Assert.Equal(SubstanceType.Glass, handle.substance);
		DragableObject piece = Host.DragFromBar(handle);
		Assert.Equal("Block_01_M_glass", piece.name.Replace("(Clone)", ""));
		Assert.NotNull(piece.GetComponent<Substance_Glass>());

		Transform container = new GameObject("LevelContainer").transform;
		level.CreateSceneObjects(container);
		Host.Frames(1);
		Assert.Equal(2, container.childCount);
		Transform sceneObject = container.GetChild(0);
		Assert.Equal(new Vector3(1f, 2f, 0f), sceneObject.position);
		Assert.Equal(90f, sceneObject.rotation.eulerAngles.z, 3);
		Stand stand = container.GetChild(1).GetComponent<Stand>();
		Assert.NotNull(stand.GetComponent<Substance_Fire>());
		TestGame.NoExceptions();
	}
}
