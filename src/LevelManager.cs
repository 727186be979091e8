/*
 * Builds a playable level from JSON data loaded out of Resources and handles moving between
 * levels. Initialize parses every TextAsset under JSONLevels into jsonlevels. Outside the MainMenu
 * scene it then calls Load for the level named by the static levelToLoad. Load fills the objects
 * bar with draggable UI handles, builds a hidden hint of the intended placements, spawns static
 * stands and swaps in a random ground for the level's world. Navigation methods set levelToLoad
 * and reload a scene, so static fields carry the choice across loads. Next and previous level
 * lookups index into jsonlevels order, while gameWorlds groups map names for unlocking.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A single instance through PersistentManager; static members reach it through findSelf, which
/// looks the object up when self is still unset, or through self directly.
/// </summary>
public class LevelManager : PersistentManager<LevelManager> {

	public string m_levelToLoad;

	[Header("Patterny w Tle")]
	public Texture2D[] patterns;

	[Header("Levels Internal")]
	public string pathToLevels = "Levels/";
	public string pathToScenes = "_Scenes_/Levels";
	public List<JSONLevel> jsonlevels = new List<JSONLevel>();
	public bool autoLoadOnInitialize = true;

	[Header("Ustawienia Diamentow")]
	public int[] diamondsForStars = new int[] { 2, 5, 10 };

	[Header("Hint")]
	public HintContent hintTemplatePrefab;
	public HintContent hintContent;

	/// <summary>
	/// Set at the end of Load; SkipCurrentLevel and LoadNextLevel find the current level's position
	/// in jsonlevels by this name.
	/// </summary>
	private string lastLoadedLevel = "1";

	public string loadedLevel{
		get{
			return lastLoadedLevel;
		}
	}

	[Header("Worlds Settings")]
	public List<GameWorld> gameWorlds = new List<GameWorld>();

	/// <summary>
	/// Returns -1 when no JSON level has this name; the index follows jsonlevels order, not the
	/// order of maps in gameWorlds.
	/// </summary>
	public int GetLevelIndex(string name){
		return jsonlevels.FindIndex (x => x.name == name);
	}

	public static bool runningFromEditor = true;
	/// <summary>
	/// Static so the choice survives a scene reload; Initialize passes it to Load.
	/// </summary>
	public static string levelToLoad = "08";
	public static int currentRandomSeed = 1337;
	public static int currentLevelRestartCount = 0;

	public static bool isRestarting = false;

	/// <summary>
	/// Numeric names lose leading zeros, e.g. "08" parses to 8 and becomes "LVL 8"; a name that
	/// does not parse is returned unchanged.
	/// </summary>
	public string parsedLevelName{
		get{
			int ret = 0;
			if (int.TryParse (levelToLoad, out ret)) {
				return "LVL " + ret;
			}
			return levelToLoad;
		}
	}

	/// <summary>
	/// Sums the map names over all worlds rather than counting jsonlevels; UnlockMapIfPossible,
	/// SkipCurrentLevel and LoadNextLevel use this value as their upper index bound.
	/// </summary>
	public int levelsCount{
		get{
			int ret = 0;
			foreach (GameWorld world in gameWorlds) {
				ret += world.maps.Count;
			}
			return ret;
		}
	}

	/// <summary>
	/// Walks worlds and their maps from the last backwards, so the first unlocked hit is the
	/// furthest one; returns "01" when none is unlocked.
	/// </summary>
	public static string GetLastUnlockedMap(){
		for(int i = LevelManager.findSelf.gameWorlds.Count -1; i >= 0 ; i--){ //od ostatniego swiata
			for (int j = LevelManager.findSelf.gameWorlds [i].maps.Count - 1; j >= 0; j--) { //od ostatniej mapy
				string currentLevelName = LevelManager.findSelf.gameWorlds [i].maps [j];
				if (GameManager.IsLevelUnlocked (currentLevelName)) {
					return currentLevelName;
				}
			}
		}
		return "01";
	}

	Transform levelContainer;

	/// <summary>
	/// Clearing first keeps repeated Initialize calls from adding duplicates. Each level takes its
	/// TextAsset's file name as its name, which Load, GetLevelIndex and the navigation methods
	/// match against.
	/// </summary>
	private void InitializeJSONLevels(){
		jsonlevels.Clear ();
		TextAsset[] loadedJsons = Resources.LoadAll<TextAsset>("JSONLevels/");
		foreach (TextAsset json in loadedJsons) {
			JSONLevel level = JSONLevel.LoadFromString (json.text);
			level.name = json.name;
			jsonlevels.Add (level);
		}
	}

	public static JSONLevel[] GetAllLevels(){
		return self.jsonlevels.ToArray ();
	}

	/// <summary>
	/// The index follows jsonlevels order, the same order GetLevelIndex returns.
	/// </summary>
	public static JSONLevel GetLevel(int index){
		Debug.Log ("Returning levellllll" + index);
		return findSelf.jsonlevels [index];
	}

	public override void Initialize ()
	{
		base.Initialize ();
		InitializeJSONLevels ();
		// In MainMenu no level is built; elsewhere Load runs only after InitializeJSONLevels,
		// because it looks the level up in jsonlevels.
		if (autoLoadOnInitialize) {
			if (SceneManager.GetActiveScene ().name != "MainMenu") {
				Load (levelToLoad);
			}
		}
		// A background pattern is picked at random on each Initialize; the int overload of
		// Random.Range excludes its upper bound, so any index from 0 to patterns.Length - 1 can
		// come out.
		PatternAnimator.SetPatternTexture (patterns[UnityEngine.Random.Range (0, patterns.Length)]);
	}

	private void ClearTransform(Transform trans){
		// Destroys every child of trans while leaving trans itself in place.
		for (int i = trans.childCount -1; i >= 0; i--) {
			Destroy (trans.GetChild (i).gameObject);
		}
	}

	public void AssignNewRandomSeed(){
		// The int overload of Random.Range excludes its upper bound, so int.MaxValue itself is
		// never drawn.
		currentRandomSeed = UnityEngine.Random.Range (int.MinValue, int.MaxValue);
	}

	/// <summary>
	/// Fills the bar from a GameLevel's draggable entries and skips entries without a uiHandle;
	/// does nothing when findSelf finds no GameUI.
	/// </summary>
	public void InitializeObjectsBar(GameLevel level){
		if (GameUI.findSelf) {
			GameUI.self.objectsBar.Clear (); //czyszczenie paska
			foreach (DragableObjectEntry entry in level.GetDragableObjects()) {
				if (entry.uiHandle != null) {
					ObjectUIHandle newObject = Instantiate (entry.uiHandle);
					newObject.substance = entry.substance;
					newObject.GetComponent<UIOnDragInstantiateDragableObject> ().InitializeColors ();
					newObject.createObjectScale = entry.GetRealScale ();
					// The drag spawner's scale is only set while playing; createObjectScale on the
					// handle is set either way.
					if (Application.isPlaying) {
						newObject.dragInstantiate.createdObjectScale = entry.GetRealScale ();
					}
					newObject.Initialize ();
					GameUI.self.objectsBar.Add (newObject.gameObject);
				}
			}
		}
	}

	private void InitializeSceneObjects(GameLevel level){
		level.CreateSceneObjects (levelContainer);
	}

	/// <summary>
	/// DestroyImmediate removes the old container at once, so the new "LevelContainer" never exists
	/// alongside it.
	/// </summary>
	private void ResetLevelContainer(){
		if (levelContainer) {
			DestroyImmediate (levelContainer.gameObject);
		}
		GameObject containerObj = new GameObject ();
		containerObj.name = "LevelContainer";
		levelContainer = containerObj.transform;
	}

	private ObjectUIHandle FindUIHandle(string dragableName){
		// The name is split on '_' and its last part replaced by "UI": "Wood_Plank_01" yields
		// "Wood_Plank_UI", loaded from "Dragables/Wood/Wood_Plank/Wood_Plank_UI". For a two-part
		// name, parsedName[1] has already become "UI" before the path is built.
		string[] parsedName = dragableName.Split (new char[] { '_' }); //Wood_01
		parsedName [parsedName.Length - 1] = "UI";
		string fixedPathName = string.Join ("_", parsedName);
		string path = "Dragables/" + parsedName[0] + "/" + parsedName[0] + "_" + parsedName[1] + "/" + fixedPathName;
		ObjectUIHandle handle = Instantiate(Resources.Load<ObjectUIHandle>(path)); //znajdywanie UI handla
		handle.name = fixedPathName;
		return handle;
	}

	private DragableObject FindDragableObject(string dragableName, bool instance = true){
		// Uses the same folder scheme as FindUIHandle but keeps the full name as the file:
		// "Wood_Plank_01" loads "Dragables/Wood/Wood_Plank/Wood_Plank_01". With instance false,
		// the loaded prefab itself is returned.
		string[] parsedName = dragableName.Split (new char[] { '_' }); //Substance_objectType
		string path = "Dragables/" + parsedName[0] + "/" + parsedName[0] + "_" + parsedName[1] + "/" + dragableName;
		DragableObject dragable = Resources.Load<DragableObject> (path);
		if (instance) {
			dragable = Instantiate(dragable);
			dragable.name = dragableName;
		}
		return dragable;
	}

	/// <summary>
	/// Makes a display-only copy inside hintContent. Physics, collider and ColorToCube are removed,
	/// and DragableObject is removed last. The copy is drawn on the "TopMost" layer with its own
	/// material carrying colorUVs.
	/// </summary>
	private void AddDragableToHint(DragableObject dragable, Vector3 position, Vector3 scale, Vector3 rotation, Vector4 colorUVs){
		DragableObject instantiated = Instantiate (dragable);

		hintContent.AddToContainer (instantiated.transform);

		instantiated.transform.position = position;
		instantiated.transform.localScale = scale;
		instantiated.transform.rotation = Quaternion.Euler (rotation);

		Destroy (instantiated.GetComponent<Rigidbody2D> ());
		Destroy (instantiated.GetComponent<Collider2D> ());
		Destroy (instantiated.GetComponent<ColorToCube> ());
		AnimationScale anim = instantiated.GetComponent<AnimationScale> ();
		// The scale animation grows the copy from a quarter of its scale to full, e.g. a flipped
		// (-1, 1, 1) starts at (-0.25, 0.25, 0.25).
		anim.startScale = scale / 4.0f;
		anim.endScale = scale;

		instantiated.svgRenderer.sortingLayerName = "TopMost";
		instantiated.svgRenderer.sortingOrder = 30001;
		// Instantiating gives each hint object its own material, so setting colorPaletteUV leaves
		// SubstanceManager's shared material unchanged.
		Material customBlocks = Instantiate (PersistentManager<SubstanceManager>.self.customBlocksMaterialSprite);
		customBlocks.SetVector ("colorPaletteUV", colorUVs);
		instantiated.svgRenderer.transparentMaterial = customBlocks;

		Destroy (instantiated.GetComponent<DragableObject> ());
	}

	/// <summary>
	/// Needs jsonlevels filled, plus a GameUI, a main camera with CameraRescaler,
	/// hintTemplatePrefab, a "GROUND_LEVEL" object and a world that lists levelName. An unknown
	/// levelName leaves level null.
	/// </summary>
	public void Load(string levelName){
		Debug.Log ("LOGING LEVEL: " + levelName);
		JSONLevel level = jsonlevels.Find (x => x.name == levelName);

		GameUI.findSelf.objectsBar.Clear (); //czyszczenie paska
		
		// The camera is rescaled before the hint is sized, because the hint takes its size from
		// the camera's orthographic size and aspect.
		Camera.main.GetComponent<CameraRescaler> ().SetCameraScale (level.cameraSize);

		hintContent = Instantiate (hintTemplatePrefab);
		// This is the full visible area, e.g. orthographic size 5 at aspect 1.5 gives 15 by 10
		// world units, centred on the camera.
		hintContent.SetSize (new Vector2 (Camera.main.orthographicSize * 2.0f * Camera.main.aspect, Camera.main.orthographicSize * 2.0f), Camera.main.transform.position);

		// Collects the substances offered in the bar; the fire-and-wood warning below reads it.
		HashSet<SubstanceType> substances = new HashSet<SubstanceType> ();

		foreach (LevelObjectEntry jsonDragable in level.dragableObjectEntries) { //dodawanie itemow do paska
			ObjectUIHandle uiHandle = FindUIHandle (jsonDragable.name); 
			uiHandle.substance = SubstanceManager.suffixToSubstance [ObjectsNameParser.GetObjectSubstance(jsonDragable.name)]; //ustawianie prawidlowej substancji
			uiHandle.dragInstantiate.InitializeColors();
			uiHandle.dragInstantiate.createdObjectScale = 1.0f; //resetowanie skali
			uiHandle.createObjectScale = 1.0f;
			uiHandle.dragInstantiate.flipX = jsonDragable.flipX;
			uiHandle.dragInstantiate.flipY = jsonDragable.flipY;
			// Hint copies get a ±1 scale from the flip flags, while the bar handle's own current
			// scale is negated below.
			Vector3 localScale = new Vector3(jsonDragable.flipX ? -1 : 1, jsonDragable.flipY ? -1 : 1, 1);
			if (jsonDragable.flipX) {
				Vector3 uiHandleScale = uiHandle.transform.localScale;
				uiHandleScale.x *= -1;
				uiHandle.transform.localScale = uiHandleScale;
			}
			if (jsonDragable.flipY){
				Vector3 uiHandleScale = uiHandle.transform.localScale;
				uiHandleScale.y *= -1;
				uiHandle.transform.localScale = uiHandleScale;
			}
			// This is the prefab, not an instance: AddDragableToHint makes its own copy from it.
			DragableObject objToInstantiateOnDrag = FindDragableObject(jsonDragable.name, false);
			uiHandle.dragInstantiate.objectToSpawn = objToInstantiateOnDrag; //ustawianie odpowiednio prefabu do stworzenia na dragu
			// Initialize picks myCustomBlockColor, so it must run before AddDragableToHint reads
			// that colour for the hint copy.
			uiHandle.Initialize();
			AddDragableToHint (objToInstantiateOnDrag, jsonDragable.position, localScale, jsonDragable.rotation, uiHandle.myCustomBlockColor);
			GameUI.findSelf.objectsBar.Add (uiHandle.gameObject);
			substances.Add (uiHandle.substance);
		}
		hintContent.gameObject.SetActive (false);
		// Levels "01" and "03" keep the bar in JSON order; they are also the two that load a
		// tutorial below.
		if (levelName != "01" && levelName != "03") {
			GameUI.findSelf.objectsBar.RandomizeObjectsPositions ();
		}

		// Each stand becomes a fixed scene piece. It is tagged "Stand" and given a solid collider
		// and a static body. Its drag components are removed, and a substance component of the
		// type named in the entry is added and filled from that substance's template.
		foreach (LevelObjectEntry standEntry in level.standEntries) { //dodawanie standow na scene
			DragableObject dragable = FindDragableObject (standEntry.name, true);
			dragable.transform.position = standEntry.position;
			dragable.transform.rotation = Quaternion.Euler (standEntry.rotation);
			dragable.tag = "Stand";
			// The scale animation is finished first so the stand keeps its final scale once the
			// component is gone.
			dragable.GetComponent<AnimationScale> ().SkipAnimation();
			dragable.GetComponent<Collider2D>().isTrigger = false;
			Destroy (dragable.GetComponent<AnimationScale> ());
			GameObject gameObject = dragable.gameObject;
			Stand stand = gameObject.AddComponent<Stand> ();
			stand.spawnSubstance = false;
			if (standEntry.flipX) {
				Vector3 dragableScale = dragable.transform.localScale;
				dragableScale.x *= -1;
				dragable.transform.localScale = dragableScale;
			}
			if (standEntry.flipY){
				Vector3 dragableScale = dragable.transform.localScale;
				dragableScale.y *= -1;
				dragable.transform.localScale = dragableScale;
			}
			gameObject.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
			// Destroy only takes effect at the end of the frame; DestroyImmediate removes these
			// components now, before the Substance component is added.
			DestroyImmediate (gameObject.GetComponent<AnimationScale> ());
			DestroyImmediate (gameObject.GetComponent<ColorToCube> ());
			Substance substance = (Substance)gameObject.AddComponent (SubstanceManager.GetSubstanceComponent (SubstanceManager.suffixToSubstance [ObjectsNameParser.GetObjectSubstance(standEntry.name)])); //dodajemy odpowiedni component substance
			SubstanceManager.CopyParameters (SubstanceManager.GetSubstanceTemplate (SubstanceManager.suffixToSubstance [ObjectsNameParser.GetObjectSubstance (standEntry.name)]), substance);
			substance.Initialize ();
			// DragableObject goes last, after the substance has been set up and initialised.
			DestroyImmediate (gameObject.GetComponent<DragableObject> ());
		}

		if (levelName == "01") {
			LoadTutorial1 ();
		} else if (levelName == "03"){
			LoadTutorial2 ();
		}

		// The fire-and-wood warning shows only once: the pref flag becomes 1 the first time a
		// level's bar holds both substances.
		if (ObscuredPrefs.GetInt (PrefsPath.dangerFireWood, 0) == 0) {
			if (substances.Contains (SubstanceType.Fire) && substances.Contains (SubstanceType.Wood)) {
				GameUI.findSelf.dangerWoodFire.SetActive (true);
				ObscuredPrefs.SetInt (PrefsPath.dangerFireWood, 1);
			}
		}

		// The current GROUND_LEVEL object is replaced with a random ground prefab from the level's
		// world, and GameManager then refreshes its reference to it. world is null if no world
		// lists the level.
		GameWorld world = FindGameWorldByMapName (level.name);
		GameObject groundLevel = GameObject.FindGameObjectWithTag ("GROUND_LEVEL");
		DestroyImmediate (groundLevel);
		Instantiate (world.groundLevels [UnityEngine.Random.Range (0, world.groundLevels.Length)]);
		GameManager.findSelf.UpdateGroundDetectorReference ();
		// SkipCurrentLevel and LoadNextLevel locate the next level from this name.
		lastLoadedLevel = levelName;
		currentLevelRestartCount = 0;
	}

	private void LoadTutorial1(){
		string tutorialPath = "Special/Tutorial1";
		GameObject tutorial = Resources.Load<GameObject> (tutorialPath);
		if (tutorial) {
			Instantiate (tutorial);
		}
	}

	private void LoadTutorial2(){
		string tutorialPath = "Special/Tutorial2";
		GameObject tutorial = Resources.Load<GameObject> (tutorialPath);
		if (tutorial) {
			Instantiate (tutorial);
		}
	}

	/// <summary>
	/// Returns null when no world has this id.
	/// </summary>
	public static GameWorld GetGameWorld(string worldID){
		return LevelManager.findSelf.gameWorlds.Find (x => x.id == worldID);
	}

	/// <summary>
	/// Returns the first world whose maps contain mapName, or null.
	/// </summary>
	public static GameWorld FindGameWorldByMapName(string mapName){
		foreach (GameWorld world in LevelManager.findSelf.gameWorlds) {
			if (world.maps.IndexOf (mapName) != -1) {
				return world;
			}
		}
		return null;
	}

	public bool IsPreviousWorldUnlocked(GameWorld world){
		int worldIndex = gameWorlds.IndexOf (world);
		// For the first world, or one not in the list (index -1), the clamp makes it check world 0
		// itself: 0 - 1 = -1 and -1 - 1 = -2 both clamp to 0.
		int previouseWorldIndex = Mathf.Clamp (worldIndex - 1, 0, gameWorlds.Count - 1);
		return GameManager.IsWorldUnlocked (gameWorlds[previouseWorldIndex].id);
	}

	public static bool IsPreviousLevelUnlocked(string levelName){
		int levelIndex = findSelf.GetLevelIndex (levelName);
		if (levelIndex == -1)
			return false;
		// The first level checks itself: index 0 clamps to 0, while index 5 checks 4.
		levelIndex = Mathf.Clamp (levelIndex - 1, 0, findSelf.jsonlevels.Count);
		return GameManager.IsLevelUnlocked (findSelf.jsonlevels [levelIndex].name);
	}

	//Returns true when unlocking is success
	public bool UnlockMapIfPossible(int index){
		print ("unlocking map index=" + index);
		if (index >= 0 && index < levelsCount) {
			string nextMapName = jsonlevels [index].name;
			GameWorld world = FindGameWorldByMapName (nextMapName);
			if (world != null) {
				if (GameManager.IsWorldUnlocked (world.id)) { //gracz ma juz dostep do leveli w worldzie	
					GameManager.UnlockLevel (jsonlevels [index].name);
					return true;
				} else {
					if (GameManager.GetTotalStarsCount () >= world.requiredStars) { //gracz ma wystarczajaco gwiazdek wiec odblokowujemy
						GameManager.UnlockWorld (world.id, true);
						GameManager.UnlockLevel (jsonlevels [index].name);
						return true;
					}
				}
			} else {
				print ("WORLD FOR MAP " + nextMapName + " IS NULL");
			}
		} else {
			print ("WORLD MAP WRONG INDEX");
		}
		return false;
	}

	/// <summary>
	/// Takes the next level in jsonlevels order. It reloads LevelLoader with that level if it is
	/// already unlocked. Otherwise it shows a shop popup to unlock the level or, when its world is
	/// still locked, the world. Nothing happens if the current level is not found or is the last.
	/// </summary>
	public void SkipCurrentLevel(){		
		JSONLevel current = jsonlevels.Find (x => x.name == lastLoadedLevel);
		int index = jsonlevels.IndexOf (current);
		if (index >= 0) { //Found
			index++;
			if (index >= levelsCount) {
				print ("index > levels count! (" + index + ")");
				return;
			}
			if (GameManager.IsLevelUnlocked (jsonlevels [index].name)) {
				levelToLoad = jsonlevels [index].name;
				SceneManager.LoadScene ("LevelLoader");
			} else {
				string nextMapName = jsonlevels [index].name;
				GameWorld world = FindGameWorldByMapName (nextMapName);
				if (world != null) {
					if (GameManager.IsWorldUnlocked (world.id)) {
						ShopManager.ShowPopup_UnlockLevel (jsonlevels [index].name, true);
					} else {
						ShopManager.ShowPopup_SkipLevelUnlockWorld (world, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets the level tries first. It then unlocks the next level if it can and loads it with a
	/// new seed through the loading screen. If unlocking fails, the not-enough-stars popup shows
	/// the current star total.
	/// </summary>
	public void LoadNextLevel(){
		PersistentManager<GameManager>.findSelf.ResetLevelTries();
		JSONLevel current = jsonlevels.Find (x => x.name == lastLoadedLevel);
		int index = jsonlevels.IndexOf (current);
		if (index >= 0) { //Found
			index++;
			if (index >= levelsCount) {
				print ("index > levels count! (" + index + ")");
				return;
			}

			if (UnlockMapIfPossible (index)) {
				AssignNewRandomSeed ();
				levelToLoad = jsonlevels [index].name;
				MainMenuLoadingScreen.LoadMap (levelToLoad, 2);
			} else {
				string nextMapName = jsonlevels [index].name;
				GameWorld world = FindGameWorldByMapName (nextMapName);
				ShopManager.ShowPopup_NotEnoughStars (world, GameManager.GetTotalStarsCount (), true);
			}
		}
	}

	/// <summary>
	/// This and both restart methods reload the LevelLoader scene; the static levelToLoad and
	/// restart counter carry the state across it.
	/// </summary>
	public void LoadLevel(string levelName){
		levelToLoad = levelName;
		SceneManager.LoadScene ("LevelLoader");
	}

	public void RestartLevelWithCounter(){
		currentLevelRestartCount++;
		SceneManager.LoadScene ("LevelLoader");
	}

	/// <summary>
	/// True sets the count to 0; false increments it, as RestartLevelWithCounter does.
	/// </summary>
	public void RestartLevel(bool resetCounter = false){
		if (!resetCounter) {	
			currentLevelRestartCount++;
		} else {
			currentLevelRestartCount = 0;
		}
		SceneManager.LoadScene ("LevelLoader");
	}

	private void OnEnable() {
		// Logs the inspector field m_levelToLoad, not the static levelToLoad that Initialize
		// passes to Load.
		Debug.Log ("Setting new id: " + m_levelToLoad + " " + Time.time);
	}
}
