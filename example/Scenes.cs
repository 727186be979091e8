// The host's part: the game's four scenes as the Unity editor would hold them, built in code with the
// game's own classes and their Inspector values, registered in build order: 0 "Preloader",
// 1 "MainMenu", 2 "LevelLoader", 3 "LevelEditor" (the level designer's scene).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;
using SVGImporter;

/// <summary>
/// Each Build method makes the objects of one scene and fills the game components' fields in code.
/// The helpers at the end (UI, Img, Label, Popup, PopupWith, Entry, Child, AddManager) give every
/// UI object a RectTransform with an explicit size, and give every image the blank sprite and
/// material from Prefabs. Prefabs.Build must therefore have run before any builder or helper is
/// used.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Builds the prefabs into the Resources table, sets the store's prices and registers the scenes in
	/// build order. Call it after Engine.Reset (which clears both).
	/// </summary>
	public static void Register()
	{
		// Prefabs.Build runs first because the builders read its static fields (blankSprite,
		// ground, cutters, editorPalette and so on), and BuildMainMenu loads a piece from the
		// Resources table that Build fills.
		Prefabs.Build();
		// Each product the Purchaser names gets a display string and the same amount as a decimal
		// in USD. The m suffix keeps the amounts exact, so 2.99m stays 2.99.
		StandInStore.SetPrice(Purchaser.productNoAds, "$2.99", 2.99m, "USD");
		StandInStore.SetPrice(Purchaser.productDiamonds0300, "$0.99", 0.99m, "USD");
		StandInStore.SetPrice(Purchaser.productDiamonds1000, "$2.99", 2.99m, "USD");
		StandInStore.SetPrice(Purchaser.productDiamonds3000, "$6.99", 6.99m, "USD");
		StandInStore.SetPrice(Purchaser.productSpecialOffer, "$4.99", 4.99m, "USD");
		StandInStore.SetPrice(Purchaser.productAllCutters, "$1.99", 1.99m, "USD");
		StandInStore.SetPrice(Purchaser.productAllLevels, "$2.99", 2.99m, "USD");
		StandInStore.SetPrice(Purchaser.productAllMusic, "$1.99", 1.99m, "USD");
		// The order of these four calls gives the build indices 0 to 3. The LevelEditor's builder
		// relies on its index being 3, and Program's sceneLoaded log prints it.
		SceneManager.AddScene("Preloader", BuildPreloader);
		SceneManager.AddScene("MainMenu", BuildMainMenu);
		SceneManager.AddScene("LevelLoader", BuildLevelLoader);
		SceneManager.AddScene("LevelEditor", BuildLevelEditor);
	}

	/// <summary>
	/// Chooses the prefs file (ObscuredPrefs keeps progress there); fresh empties it, as a new install.
	/// </summary>
	public static void UsePrefs(string file, bool fresh)
	{
		// The path must be set before anything reads prefs, which is why Program calls UsePrefs
		// before Register and Start.
		ObscuredPrefs.filePath = file;
		// filePath is assigned first, so DeleteAll empties the newly chosen file and leaves the
		// previous one alone.
		if (fresh)
			ObscuredPrefs.DeleteAll();
	}

	/// <summary>
	/// Starts the game as the player would: at the Preloader scene.
	/// </summary>
	public static void Start()
	{
		// This needs Register to have been called, since the scene is looked up by the name
		// AddScene gave it.
		SceneManager.LoadSceneNow("Preloader");
	}

	/// <summary>
	/// Starts at the level editor's scene instead, to design levels.
	/// </summary>
	public static void StartEditor()
	{
		// This path skips the Preloader, so its asset list is never loaded; the LevelEditor scene
		// builds its own GameSystems.
		SceneManager.LoadSceneNow("LevelEditor");
	}

	// ---------------------------------------------------------------- scene 0: Preloader

	static void BuildPreloader()
	{
		// The Preloader scene holds only a camera, a canvas, a loading bar and the Preloader
		// component; it has no GameSystems and no EventSystem.
		MainCamera();
		GameObject canvas = MakeCanvas("Canvas");
		// The asset list is a ScriptableObject made in code and holds Resources paths. The piece
		// paths follow Prefabs.PiecePath: "Block_01_M_UI" splits into Block and 01, giving
		// "Dragables/Block/Block_01/Block_01_M_UI".
		PreloaderAssetsList list = ScriptableObject.CreateInstance<PreloaderAssetsList>();
		list.name = "PreloaderAssetsList";
		list.list = new[] {
			"JSONLevels/01", "JSONLevels/02", "JSONLevels/03", "JSONLevels/04",
			"Special/Tutorial1", "Special/Tutorial2",
			"Dragables/Block/Block_01/Block_01_M_UI", "Dragables/Block/Block_02/Block_02_S_UI",
			"Dragables/Block/Block_01/Block_01_M_wood", "Dragables/Stand/Stand_01/Stand_01_L_wood",
			"Music/music_relax", "Patterns/Pattern01",
		};
		GameObject bar = UI(canvas.transform, "Bar", 500f, 40f);
		Img(bar.transform, "Background", 500f, 40f);
		// The filler starts at the bar's full 500 by 40, and only its RectTransform is handed to
		// the Preloader.
		RectTransform filler = Img(bar.transform, "Filler", 500f, 40f).rectTransform;
		// A zero-size UI object only carries the Preloader component; nothing is drawn on it.
		Preloader preloader = UI(canvas.transform, "Preloader", 0f, 0f).AddComponent<Preloader>();
		preloader.filler = filler;
		preloader.resourcesToLoad = list;
		// The info text starts empty.
		preloader.infoText = Label(canvas.transform, "InfoText", "");
	}

	// ---------------------------------------------------------------- scene 1: MainMenu

	static void BuildMainMenu()
	{
		// BuildGameSystems runs before anything else here, so its managers exist before the menu's
		// own components are added.
		BuildGameSystems();
		MainCamera();
		EventSystemObject();

		// The menu canvas gets the scrolling pattern first, so the pattern is the canvas's first
		// child.
		GameObject canvas = MakeCanvas("MainMenuCanvas");
		Background(canvas.transform);

		// The home screen and the maps window side by side in one sliding content.
		RectTransform sliding = UI(canvas.transform, "SlidingContent", 2160f, 1920f).GetComponent<RectTransform>();
		// The sliding content is 2160 wide, with Home at x 0 and MapsWindow anchored 1080 to the
		// right. Moving the content to menus.mapPosition (-1080, 0) therefore brings the maps into
		// the 1080-wide view, and homePosition (0, 0) brings Home back.
		GameObject home = UI(sliding, "Home", 1080f, 1920f);
		Label(home.transform, "Title", "Find the Balance");
		Img(home.transform, "PlayButton", 300f, 120f);
		Img(home.transform, "ShopButton", 150f, 150f);
		// Only the NoAds button is kept in a variable, because MenusManager is given it below.
		GameObject noAdsButton = Img(home.transform, "NoAdsButton", 150f, 150f).gameObject;
		// StarsUpdater and DiamondsTextUpdater each get a Text child that starts empty.
		StarsUpdater stars = UI(home.transform, "Stars", 200f, 60f).AddComponent<StarsUpdater>();
		stars.text = Label(stars.transform, "Text", "");
		DiamondsTextUpdater diamonds = UI(home.transform, "Diamonds", 200f, 60f).AddComponent<DiamondsTextUpdater>();
		diamonds.text = Label(diamonds.transform, "Text", "");
		// The Image is added to the same object as the ImageGIF and then set as its target. The
		// two frames are the same blank sprite, shown at a frame rate of 2.
		ImageGIF gif = UI(home.transform, "AnimatedLogo", 300f, 300f).AddComponent<ImageGIF>();
		gif.targetGraphic = gif.gameObject.AddComponent<Image>();
		gif.targetGraphic.material = Prefabs.blankMaterial;
		gif.frames = new[] { Prefabs.blankSprite, Prefabs.blankSprite };
		gif.frameRate = 2;
		// PlatformDependantImage gets one sprite per platform and the Image it sets.
		PlatformDependantImage storeBadge = UI(home.transform, "StoreBadge", 200f, 80f).AddComponent<PlatformDependantImage>();
		storeBadge.targetImage = storeBadge.gameObject.AddComponent<Image>();
		storeBadge.iOS = Prefabs.blankSprite;
		storeBadge.android = Prefabs.blankSprite;
		// Three state sprites, plus a Filler child that starts at width 0 and height 40.
		ProgressBar_Sprite worldProgress = UI(home.transform, "WorldProgress", 300f, 40f).AddComponent<ProgressBar_Sprite>();
		worldProgress.img = worldProgress.gameObject.AddComponent<Image>();
		worldProgress.states = new[] { Prefabs.blankSprite, Prefabs.blankSprite, Prefabs.blankSprite };
		worldProgress.filler = Img(worldProgress.transform, "Filler", 0f, 40f).rectTransform;
		// The spawner's piece comes from the Resources table: PiecePath("Block_02_S_wood") gives
		// "Dragables/Block/Block_02/Block_02_S_wood", which Prefabs.Build registered.
		UIButtonSpawner spawner = UI(home.transform, "BlockSpawnerButton", 150f, 150f).AddComponent<UIButtonSpawner>();
		spawner.objectToSpawn = Resources.Load<GameObject>(Prefabs.PiecePath("Block_02_S_wood"));
		// A BeginDrag on the button calls StartDragging. The lambda captures the spawner and
		// ignores the event data.
		spawner.gameObject.AddComponent<EventTrigger>().triggers.Add(Entry(EventTriggerType.BeginDrag, data => spawner.StartDragging()));
		Clouds(home.transform);

		MapsWindow mapsWindow = UI(sliding, "MapsWindow", 1080f, 1920f).AddComponent<MapsWindow>();
		// Anchored at x 1080, the window sits just right of Home inside the sliding content.
		mapsWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(1080f, 0f);
		// The maps content is 4000 tall with a maxDrag of 2600. The easing curve runs from 0 to 1
		// over one unit of time.
		Scroller scroller = UI(mapsWindow.transform, "MapsContent", 1080f, 4000f).AddComponent<Scroller>();
		scroller.easing = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		scroller.maxDrag = 2600f;
		// A vertical drag on the maps scrolls them by the pointer's movement since the last event.
		scroller.gameObject.AddComponent<EventTrigger>().triggers.Add(Entry(EventTriggerType.Drag, data => scroller.Scroll(((PointerEventData)data).delta.y)));
		// MapsManager sits on the canvas rather than inside the maps window, so it stays active
		// when the window is turned off below.
		MapsManager mapsManager = UI(canvas.transform, "MapsManager", 0f, 0f).AddComponent<MapsManager>();
		mapsManager.initializeOnAwake = true;
		// Each world from Worlds() gets one region, parented to the scroller's content so it
		// scrolls with it. Worlds builds a new list on every call, so these GameWorld objects are
		// separate from the ones LevelManager gets.
		foreach (GameWorld world in Worlds())
			mapsManager.regions.Add(Region(scroller.transform, world));
		// The window is turned off only after its regions are built and listed, so the menu scene
		// starts on Home.
		mapsWindow.gameObject.SetActive(false);

		// MenusManager is given the maps window, the NoAds button and the sliding content with its
		// two positions.
		MenusManager menus = UI(canvas.transform, "MenusManager", 0f, 0f).AddComponent<MenusManager>();
		menus.initializeOnAwake = true;
		menus.mapsWindow = mapsWindow;
		menus.noAdsButton = noAdsButton;
		menus.slidingContent = sliding;
		menus.homePosition = Vector2.zero;
		menus.mapPosition = new Vector2(-1080f, 0f);

		MainMenu mainMenu = UI(canvas.transform, "MainMenu", 0f, 0f).AddComponent<MainMenu>();
		mainMenu.initializeOnAwake = true;
	}

	/// <summary>
	/// A world's region on the map: a MapButton per map with its three looks, stars and marker.
	/// </summary>
	static MapsRegion Region(Transform parent, GameWorld world)
	{
		// Region objects are named from the world id, so World1 gives "Region_World1".
		MapsRegion region = UI(parent, "Region_" + world.id, 1080f, 1200f).AddComponent<MapsRegion>();
		region.worldID = world.id;
		Label(region.transform, "WorldName", world.name);
		// Each map id becomes a MapButton named "Map_" plus the id. World1's maps "01" and "02"
		// give Map_01 and Map_02, added to mapButtons in the order of world.maps.
		foreach (string map in world.maps)
		{
			MapButton button = UI(region.transform, "Map_" + map, 200f, 200f).AddComponent<MapButton>();
			button.mapNameText = Label(button.transform, "Name", map);
			button.openState = Img(button.transform, "Open", 200f, 200f).gameObject;
			button.unlockableState = Img(button.transform, "Unlockable", 200f, 200f).gameObject;
			button.lockedState = Img(button.transform, "Locked", 200f, 200f).gameObject;
			button.currentMarker = Img(button.transform, "Current", 60f, 60f).gameObject;
			// There are always exactly three star objects, named Star1 to Star3.
			button.stars = new GameObject[3];
			for (int i = 0; i < 3; i++)
				button.stars[i] = Img(button.transform, "Star" + (i + 1), 40f, 40f).gameObject;
			region.mapButtons.Add(button);
		}
		return region;
	}

	/// <summary>
	/// Clouds drifting along a closed path on the home screen.
	/// </summary>
	static void Clouds(Transform parent)
	{
		// The path root holds four points that form a loop around the centre: left, top, right,
		// bottom.
		GameObject clouds = UI(parent, "Clouds", 1080f, 400f);
		GameObject path = UI(clouds.transform, "CloudPath", 0f, 0f);
		Vector2[] points = { new Vector2(-600f, 0f), new Vector2(0f, 100f), new Vector2(600f, 0f), new Vector2(0f, -100f) };
		for (int i = 0; i < points.Length; i++)
			UI(path.transform, "Point" + i, 0f, 0f).GetComponent<RectTransform>().anchoredPosition = points[i];
		// The two clouds start at path indices 1 and 2, so they begin at different points; both
		// move at speed 40.
		for (int i = 0; i < 2; i++)
		{
			FollowPath cloud = Img(clouds.transform, "Cloud" + (i + 1), 200f, 100f).gameObject.AddComponent<FollowPath>();
			cloud.pathRoot = path.transform;
			cloud.currentIndex = 1 + i;
			cloud.speed = 40f;
		}
		// FollowPathCoordinator is added after both clouds exist under the clouds object.
		clouds.AddComponent<FollowPathCoordinator>();
	}

	// ---------------------------------------------------------------- scene 2: LevelLoader

	static void BuildLevelLoader()
	{
		// Like the menu, the LevelLoader scene builds its GameSystems before its camera and UI.
		BuildGameSystems();
		Camera camera = MainCamera();
		EventSystemObject();
		// CameraRescaler and CameraColorChanger share the main camera's object. The colour changer
		// gets its gradient image and curve below.
		camera.gameObject.AddComponent<CameraRescaler>();
		CameraColorChanger colorChanger = camera.gameObject.AddComponent<CameraColorChanger>();

		LevelSettings settings = new GameObject("LevelSettings").AddComponent<LevelSettings>();
		// Three star time limits in seconds: 60, 40 and 20.
		settings.timeForStars = new[] { 60f, 40f, 20f };

		// The background canvas is made before the game canvas. The gradient is its first child,
		// and the pattern from Background comes after it.
		GameObject background = MakeCanvas("BackgroundCanvas");
		colorChanger.backgroundImage = Img(background.transform, "Gradient", 1080f, 1920f);
		colorChanger.smoothing = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		Background(background.transform);

		GameObject canvas = MakeCanvas("Canvas");
		// GameUI lives on the game canvas itself, and each widget built below is assigned to one
		// of its fields.
		GameUI gameUI = canvas.AddComponent<GameUI>();
		gameUI.canvas = canvas.GetComponent<Canvas>();

		// The objects bar, between the pause and hint buttons at the top: its content lays the handles
		// out and scrolls; a sideways drag on the bar scrolls it too.
		ObjectsBar bar = UI(canvas.transform, "ObjectsBar", 700f, 250f).AddComponent<ObjectsBar>();
		// barRect is the bar itself, 700 wide, while the Objects content is 1080 wide. The handles
		// laid out there can therefore run past the bar's edges.
		bar.barRect = bar.GetComponent<RectTransform>();
		bar.scroller = UI(bar.transform, "Objects", 1080f, 250f).AddComponent<ScrollableHorizontalLayout>();
		bar.objectsRoot = bar.scroller.transform;
		// The bar's StartDrag and PerformDrag are passed as method groups, taking the
		// BaseEventData the trigger sends. Host.ScrollBar sends these events to a handle.
		EventTrigger barTrigger = bar.gameObject.AddComponent<EventTrigger>();
		barTrigger.triggers.Add(Entry(EventTriggerType.BeginDrag, bar.StartDrag));
		barTrigger.triggers.Add(Entry(EventTriggerType.Drag, bar.PerformDrag));
		gameUI.objectsBar = bar;

		// maxLen matches the bar's width of 520, and the filler starts at width 0.
		ProgressBar progress = UI(canvas.transform, "ProgressBar", 520f, 30f).AddComponent<ProgressBar>();
		progress.filler = Img(progress.transform, "Filler", 0f, 30f).rectTransform;
		progress.maxLen = 520f;
		gameUI.progressBar = progress;

		GameObject sliderObject = UI(canvas.transform, "RotationSlider", 800f, 60f);
		Slider slider = sliderObject.AddComponent<Slider>();
		// The slider runs from -180 to 180 and starts at 0. Its changes reach RotationSlider only
		// through the listener added next.
		slider.minValue = -180f;
		slider.maxValue = 180f;
		slider.value = 0f;
		RotationSlider rotation = sliderObject.AddComponent<RotationSlider>();
		slider.onValueChanged.AddListener(rotation.OnValueChangedInternal);
		gameUI.rotationSlider = rotation;

		TimeWidget time = UI(canvas.transform, "TimeWidget", 300f, 80f).AddComponent<TimeWidget>();
		time.preText = Label(time.transform, "Seconds", "O");
		time.postText = Label(time.transform, "Hundredths", "OO");
		time.starsRoot = UI(time.transform, "Stars", 150f, 50f).transform;
		// Three star images are placed under starsRoot; the active and inactive star sprites are
		// both the blank sprite.
		for (int i = 0; i < 3; i++)
			Img(time.starsRoot, "Star" + (i + 1), 50f, 50f);
		time.starActive = Prefabs.blankSprite;
		time.starNotActive = Prefabs.blankSprite;
		gameUI.timeWidget = time;

		gameUI.levelName = Label(canvas.transform, "LevelName", "");

		// The countdown timer is a child of a panel that starts inactive. Its components therefore
		// get no Update calls until the panel is shown.
		GameObject countdownPanel = UI(canvas.transform, "CountdownPanel", 400f, 400f);
		CountdownTimer countdown = UI(countdownPanel.transform, "CountdownTimer", 400f, 400f).AddComponent<CountdownTimer>();
		countdown.counterText = Label(countdown.transform, "Counter", "");
		countdownPanel.SetActive(false);
		gameUI.countdownTimer = countdown;

		// The hint button is an Image with the Hint component and a count label; GameUI is given
		// the button's GameObject.
		Hint hint = Img(canvas.transform, "HintButton", 150f, 150f).gameObject.AddComponent<Hint>();
		hint.countText = Label(hint.transform, "Count", "");
		gameUI.hintWidget = hint.gameObject;

		// Each of these three popups is a label on an 800 by 600 object that starts inactive.
		gameUI.finishedAllLevelsPopup = Popup(canvas.transform, "FinishedAllLevelsPopup", "You finished all levels!");
		gameUI.hintAvialablePopup = Popup(canvas.transform, "HintAvailablePopup", "Stuck? Use a hint!");
		gameUI.dangerWoodFire = Popup(canvas.transform, "DangerWoodFirePopup", "Careful: fire burns wood!");

		// The pause panel is the in-game settings window: closing it resumes the game.
		GameObject pause = UI(canvas.transform, "PausePanel", 1080f, 1920f);
		// PausePanel and SettingsPanel share one full-screen object that starts inactive. Its
		// three toggle marks are children.
		pause.AddComponent<PausePanel>();
		SettingsPanel settingsPanel = pause.AddComponent<SettingsPanel>();
		settingsPanel.musicX = Img(pause.transform, "MusicX", 80f, 80f).gameObject;
		settingsPanel.sfxX = Img(pause.transform, "SfxX", 80f, 80f).gameObject;
		settingsPanel.screenshotX = Img(pause.transform, "ScreenshotX", 80f, 80f).gameObject;
		pause.SetActive(false);
		gameUI.pausePanel = pause;

		// LevelCompletedScreen returns the screen already inactive, and GameUI keeps its
		// GameObject.
		gameUI.levelCompletedScreen = LevelCompletedScreen(canvas.transform).gameObject;
		// The failed screen uses the base GameFinishedScreen with only a title label, and starts
		// inactive.
		GameFinishedScreen failed = UI(canvas.transform, "LevelFailedScreen", 1080f, 1920f).AddComponent<GameFinishedScreen>();
		Label(failed.transform, "Title", "Oops!");
		failed.gameObject.SetActive(false);
		gameUI.levelFailedScreen = failed.gameObject;

		// A plain panel shown once a level is loaded from the menu (not on a restart).
		GameObject postLoading = UI(canvas.transform, "PostLoadingScreen", 0f, 0f);
		// The panel is turned off before PostLoadingScreen is added and back on after its go field
		// is set. Unity delays Awake on a component added to an inactive object until the object
		// is activated, so the component first wakes with go already assigned.
		postLoading.SetActive(false);
		postLoading.AddComponent<PostLoadingScreen>().go = Popup(postLoading.transform, "PostLoadingPanel", "");
		postLoading.SetActive(true);

		// Drawn above everything else: the spawned cutters.
		gameUI.topMostCanvas = MakeCanvas("TopMostCanvas").GetComponent<Canvas>();
	}

	// ---------------------------------------------------------------- scene 3: LevelEditor

	/// <summary>
	/// The level designer's scene: the ground as a level has it, the LevelEditor with its container,
	/// and a palette entry for each piece and stand; dragging an entry places a copy. GameSystems
	/// initializes no manager here (scene 3); the editor needs only the SubstanceManager's templates
	/// and palette, which it finds in the scene.
	/// </summary>
	static void BuildLevelEditor()
	{
		// The ground prefab is instantiated directly, with its GROUND_LEVEL tag and trigger at y
		// -9, so the editor scene has the floor a level has.
		BuildGameSystems();
		MainCamera();
		EventSystemObject();
		GameObject.Instantiate(Prefabs.ground);
		// Placed pieces go under EditorContainer, a root object kept apart from the palette
		// canvas.
		LevelEditor editor = new GameObject("LevelEditor").AddComponent<LevelEditor>();
		editor.container = new GameObject("EditorContainer").transform;
		// The palette is a 1080 by 200 strip on its own EditorCanvas.
		Transform palette = UI(MakeCanvas("EditorCanvas").transform, "Palette", 1080f, 200f).transform;
		// editorPalette holds 12 templates: 4 substances each for Block_01_M, Block_02_S and
		// Stand_01_L. The stand templates are separate assets that carry a Stand with
		// spawnSubstance false.
		foreach (DragableObject template in Prefabs.editorPalette)
		{
			GameObject entry = Img(palette, "Palette_" + template.name, 100f, 100f).gameObject;
			// The EventTrigger is added before the LevelEditorUIHandle, and the handle is given
			// the template it copies.
			entry.AddComponent<EventTrigger>();
			entry.AddComponent<LevelEditorUIHandle>().objectToInstantiate = template;
		}
	}

	/// <summary>
	/// The level-completed screen with its logo, time, stars (each with its diamonds and skeleton),
	/// counters and polaroid.
	/// </summary>
	static GameFinishedScreen_WellDone LevelCompletedScreen(Transform parent)
	{
		// The screen's background is an SVGImage using the blank SVG.
		GameFinishedScreen_WellDone screen = UI(parent, "LevelCompletedScreen", 1080f, 1920f).AddComponent<GameFinishedScreen_WellDone>();
		Transform t = screen.transform;
		screen.background = UI(t, "Background", 1080f, 1920f).AddComponent<SVGImage>();
		screen.background.vectorGraphics = Prefabs.blankSvg;

		GameObject logo = UI(t, "Logo", 600f, 300f);
		// The logo object carries both the SkeletonLogoController and the SkeletonAnimation that
		// the controller drives.
		SkeletonLogoController logoController = logo.AddComponent<SkeletonLogoController>();
		logoController.skeletonAnimation = logo.AddComponent<SkeletonAnimation>();
		screen.logoController = logoController;

		screen.levelNameText = Label(t, "LevelName", "");
		// The time widget groups the elapsed-time label and the new-record marker, so the screen
		// can show or hide them together.
		screen.timeWidget = UI(t, "Time", 300f, 80f);
		screen.timeElapsedText = Label(screen.timeWidget.transform, "TimeElapsed", "");
		screen.newRecordTime = Img(screen.timeWidget.transform, "NewRecordTime", 100f, 50f).gameObject;

		// A single DiamondsTextUpdater serves as the screen's diamondsUpdater, gives its text as
		// diamondsOverall, and is the counter every star's collection effect points at.
		DiamondsTextUpdater diamondsUpdater = UI(t, "DiamondsOverall", 200f, 60f).AddComponent<DiamondsTextUpdater>();
		diamondsUpdater.text = Label(diamondsUpdater.transform, "Text", "");
		screen.diamondsUpdater = diamondsUpdater;
		screen.diamondsOverall = diamondsUpdater.text;
		// Only the StarsUpdater's text is handed to the screen, as starsOverall.
		StarsUpdater starsUpdater = UI(t, "StarsOverall", 200f, 60f).AddComponent<StarsUpdater>();
		starsUpdater.text = Label(starsUpdater.transform, "Text", "");
		screen.starsOverall = starsUpdater.text;
		screen.newStarsText = Label(t, "NewStars", "");
		screen.newDiamondsText = Label(t, "NewDiamonds", "");
		screen.newRecordStars = Img(t, "NewRecordStars", 100f, 50f).gameObject;
		// statsColor is an opaque yellow-orange (1, 0.85, 0.2).
		screen.statsColor = new Color(1f, 0.85f, 0.2f, 1f);

		// A star: child 0 its diamonds (collected into the counter), child 1 its skeleton.
		screen.stars = new GameObject[3];
		// Each star adds its Diamonds child before its Skeleton, which keeps the child 0 and 1
		// order. The effect, the skeleton and the star itself all start inactive.
		for (int i = 0; i < 3; i++)
		{
			GameObject star = UI(t, "Star" + (i + 1), 150f, 150f);
			DiamondsCollectionEffect effect = UI(star.transform, "Diamonds", 100f, 50f).AddComponent<DiamondsCollectionEffect>();
			effect.diamondsText = Label(effect.transform, "Text", "");
			effect.diamondsUpdater = diamondsUpdater;
			effect.gameObject.SetActive(false);
			GameObject skeleton = UI(star.transform, "Skeleton", 150f, 150f);
			skeleton.AddComponent<SkeletonAnimation>();
			skeleton.SetActive(false);
			star.SetActive(false);
			screen.stars[i] = star;
		}

		// The 512 by 512 photo matches the ScreenshotCapturer's photoSize of 512 set in
		// BuildGameSystems.
		Polaroid polaroid = UI(t, "Polaroid", 600f, 700f).AddComponent<Polaroid>();
		polaroid.img = UI(polaroid.transform, "Photo", 512f, 512f).AddComponent<RawImage>();
		// There is one watermark: a blank 128 by 32 texture, placed at the bottom right with a 16
		// by 16 offset.
		Texture2D watermark = new Texture2D(128, 32);
		watermark.name = "Watermark";
		polaroid.watermarks = new[] {
			new WatermarkEntry { texture = watermark, position = WatermarkLocation.BottomRight, offset = new Vector2(16f, 16f) },
		};
		screen.polaroid = polaroid;

		// The screen is turned off only after all its parts are built.
		screen.gameObject.SetActive(false);
		return screen;
	}

	// ---------------------------------------------------------------- the managers

	public static List<GameWorld> Worlds()
	{
		// World1 needs 0 stars and World2 needs 3. Both use the same ground prefab. Maps 01 to 04
		// match the JSONLevels paths the Preloader lists.
		return new List<GameWorld> {
			new GameWorld { id = "World1", name = "Meadow", requiredStars = 0, groundLevels = new[] { Prefabs.ground }, maps = new List<string> { "01", "02" } },
			new GameWorld { id = "World2", name = "Volcano", requiredStars = 3, groundLevels = new[] { Prefabs.ground }, maps = new List<string> { "03", "04" } },
		};
	}

	/// <summary>
	/// The GameSystems root with its managers (MainMenu, LevelLoader and LevelEditor each hold one;
	/// the first survives, a later copy destroys itself). The substance manager comes first, since
	/// building a level reads its palette and materials.
	/// </summary>
	static void BuildGameSystems()
	{
		// Every manager below is a named child of this root, made through AddManager.
		GameObject root = new GameObject("GameSystems");
		root.AddComponent<GameSystems>();
		Transform r = root.transform;

		// Besides its materials, palette and icons, the substance manager's own object carries the
		// four substance components.
		SubstanceManager substances = AddManager<SubstanceManager>(r);
		substances.customBlocksMaterialSprite = Prefabs.customBlocksMaterialSprite;
		substances.customBlocksMaterialUI = Prefabs.customBlocksMaterialUI;
		substances.customBlocksColorPalette = Prefabs.colorPalette;
		substances.woodIcon = Prefabs.woodIcon;
		substances.fireIcon = Prefabs.fireIcon;
		substances.magneticIcon = Prefabs.magneticIcon;
		substances.glassIcon = Prefabs.glassIcon;
		// The substance templates: one component of each kind, copied onto pieces and stands.
		substances.gameObject.AddComponent<Substance_Wood>().burnTime = 1f;
		// Fire, Magnetic and Glass keep their default values; only Wood has a value set, a
		// burnTime of 1.
		substances.gameObject.AddComponent<Substance_Fire>();
		substances.gameObject.AddComponent<Substance_Magnetic>();
		substances.gameObject.AddComponent<Substance_Glass>();

		// The cutters and music items are copied into new lists, so changes to the manager's lists
		// leave Prefabs' lists as they are.
		GameManager game = AddManager<GameManager>(r);
		game.hintPack = Prefabs.hintPack;
		game.mapItem = Prefabs.mapItem;
		game.svgRendererFixMaterial = Prefabs.blankMaterial;
		game.przecinaki = new List<Przecinak>(Prefabs.cutters);
		game.musicItems = new List<MusicItem>(Prefabs.musicItems);
		// The win time is 3 and the group velocity threshold is 1.
		game.balanceTimeToWin = 3f;
		game.groupVelocityThreshold = 1f;

		// LevelManager gets its own list from Worlds(). diamondsForStars gives 2, 5 and 10 for
		// one, two and three stars.
		LevelManager levels = AddManager<LevelManager>(r);
		levels.patterns = new[] { Prefabs.patternTexture };
		levels.hintTemplatePrefab = Prefabs.hintTemplate;
		levels.gameWorlds = Worlds();
		levels.diamondsForStars = new[] { 2, 5, 10 };

		// Music and SFX each get an AudioSource on a child of the sound manager, and the SFX clips
		// are copied into a new list.
		SoundManager sound = AddManager<SoundManager>(r);
		sound.musicSource = new GameObject("Music").AddComponent<AudioSource>();
		sound.musicSource.transform.SetParent(sound.transform, false);
		sound.sfxSource = new GameObject("SFX").AddComponent<AudioSource>();
		sound.sfxSource.transform.SetParent(sound.transform, false);
		sound.sfxClips = new List<AudioClip>(Prefabs.sfxClips);

		// The game's Inputs turns the mouse into a touch; it lives with the touches manager.
		TouchesManager touches = AddManager<TouchesManager>(r);
		// Inputs is added to the TouchesManager's object, so the two share a GameObject.
		touches.gameObject.AddComponent<Inputs>();
		AddManager<PlayerController>(r);
		AddManager<TimeManager>(r);

		// Each provider entry pairs a name and its component with a weight and a priority per ad
		// kind. Applovin has the top interstitial priority (2) and Unity the top video priority
		// (2), and these two are also the fallbacks set below.
		AdsManager ads = AddManager<AdsManager>(r);
		AdsProviderApplovin applovin = Child(ads.transform, "AdsProviderApplovin").AddComponent<AdsProviderApplovin>();
		applovin.sdkKey = "YOUR_APPLOVIN_SDK_KEY";
		AdsProviderChartboost chartboost = Child(ads.transform, "AdsProviderChartboost").AddComponent<AdsProviderChartboost>();
		AdsProviderUnity unityAds = Child(ads.transform, "AdsProviderUnity").AddComponent<AdsProviderUnity>();
		unityAds.appStoreGameID = "1000000";
		unityAds.playStoreGameID = "1000001";
		ads.providers = new List<AdsManager.ProviderEntry> {
			new AdsManager.ProviderEntry { name = "Applovin", intersitialWeight = 2f, videoWeight = 1f, intersitialPriority = 2, videoPriority = 1, provider = applovin },
			new AdsManager.ProviderEntry { name = "Chartboost", intersitialWeight = 1f, videoWeight = 1f, intersitialPriority = 1, videoPriority = 0, provider = chartboost },
			new AdsManager.ProviderEntry { name = "Unity", intersitialWeight = 1f, videoWeight = 2f, intersitialPriority = 0, videoPriority = 2, provider = unityAds },
		};
		ads.intersitialFallbackProvider = applovin;
		ads.videoFallbackProvider = unityAds;

		AddManager<SocialManager>(r);
		// BuildShop adds the ShopManager under the same root, after SocialManager and before
		// GiftsManager.
		BuildShop(r);

		GiftsManager gifts = AddManager<GiftsManager>(r);
		// The gifts are found by GameObject name, which Item sets from the first column of
		// cutterData and musicData. Find returns null if no item has that name.
		gifts.chicken = Prefabs.cutters.Find(x => x.name == "Przecinak_Chicken");
		gifts.music = Prefabs.musicItems.Find(x => x.name == "Music_Rock");
		gifts.facebookMusic = Prefabs.musicItems.Find(x => x.name == "Music_Facebook");

		// The screenshot camera matches the main camera: orthographic, size 9.6, at z -10. A size
		// of 9.6 means 19.2 units of height, or 100 pixels per unit on a 1920-pixel-tall screen.
		CameraManager cameras = AddManager<CameraManager>(r);
		Camera photoCamera = Child(cameras.transform, "ScreenshotCamera").AddComponent<Camera>();
		photoCamera.orthographic = true;
		photoCamera.orthographicSize = 9.6f;
		photoCamera.transform.position = new Vector3(0f, 0f, -10f);
		ScreenshotCapturer capturer = photoCamera.gameObject.AddComponent<ScreenshotCapturer>();
		capturer.captureCamera = photoCamera;
		capturer.photoSize = 512;
		// The capturer is handed to CameraManager as sc, and the destructibles camera as
		// desRenCam.
		cameras.sc = capturer;
		cameras.desRenCam = Child(cameras.transform, "DestructiblesCamera").AddComponent<Camera>();
		cameras.desRenCam.orthographic = true;

		// The Purchaser is added last, after every other manager exists.
		AddManager<Purchaser>(r);
	}

	/// <summary>
	/// The shop window with its tabs and every popup, under the ShopManager so they survive scene
	/// loads with it.
	/// </summary>
	static void BuildShop(Transform systems)
	{
		// A world unlock costs 300, a map unlock 100, and the special offer interval is 5.
		ShopManager shop = AddManager<ShopManager>(systems);
		shop.worldUnlockCost = 300;
		shop.mapUnlockCost = 100;
		shop.specialOfferInterval = 5;
		Transform canvas = MakeCanvas("ShopCanvas").transform;
		// The shop canvas is parented under the ShopManager, so the window and popups stay with
		// the manager's object.
		canvas.SetParent(shop.transform, false);

		// The shared widgets bar holds the diamonds counter, and the buy popup is given it.
		GameObject sharedWidgets = UI(canvas, "SharedWidgets", 1080f, 150f);
		DiamondsTextUpdater diamonds = UI(sharedWidgets.transform, "Diamonds", 200f, 60f).AddComponent<DiamondsTextUpdater>();
		diamonds.text = Label(diamonds.transform, "Text", "");

		// The shop window holds both shop tabs and a diamonds popup, and starts inactive.
		ManagedWindow window = UI(canvas, "ShopWindow", 1080f, 1920f).AddComponent<ManagedWindow>();
		shop.shopWindow = window;
		shop.cuttersShop = ShopTab(window.transform, "CuttersShop", true);
		shop.musicShop = ShopTab(window.transform, "MusicShop", false);
		shop.diamondsShop = DiamondsPopup(window.transform, "DiamondsShop");
		window.gameObject.SetActive(false);

		// The buy popup has cost and name labels and an anchor for the item on show, and starts
		// inactive.
		BuyItemPopup buy = UI(canvas, "BuyItemPopup", 800f, 1000f).AddComponent<BuyItemPopup>();
		buy.costText = Label(buy.transform, "Cost", "");
		buy.itemNameText = Label(buy.transform, "ItemName", "");
		buy.itemAnchor = UI(buy.transform, "ItemAnchor", 300f, 300f).GetComponent<RectTransform>();
		buy.sharedWidgets = sharedWidgets;
		shop.buyItemPopup = buy;
		buy.gameObject.SetActive(false);
		// One OutOfDiamondsPopup serves both the shop and the buy popup; the buy popup holds its
		// GameObject.
		shop.outOfDiamondsPopup = DiamondsPopup(canvas, "OutOfDiamondsPopup");
		buy.outOfDiamondsPopup = shop.outOfDiamondsPopup.gameObject;

		// Each all-in-one purchase popup gets a Price label that starts empty.
		shop.noAdsPopup = PopupWith<NoAdsPopup>(canvas, "NoAdsPopup");
		shop.noAdsPopup.priceText = Label(shop.noAdsPopup.transform, "Price", "");
		shop.removeAllAdsPopup = PopupWith<RemoveAllAdsPopup>(canvas, "RemoveAllAdsPopup");
		shop.removeAllAdsPopup.priceText = Label(shop.removeAllAdsPopup.transform, "Price", "");
		shop.unlockAllLevelsPopup = PopupWith<UnlockAllLevelsPopup>(canvas, "UnlockAllLevelsPopup");
		shop.unlockAllLevelsPopup.priceText = Label(shop.unlockAllLevelsPopup.transform, "Price", "");
		shop.unlockAllCuttersPopup = PopupWith<UnlockAllCuttersPopup>(canvas, "UnlockAllCuttersPopup");
		shop.unlockAllCuttersPopup.priceText = Label(shop.unlockAllCuttersPopup.transform, "Price", "");
		shop.unlockAllMusicPopup = PopupWith<UnlockAllMusicPopup>(canvas, "UnlockAllMusicPopup");
		shop.unlockAllMusicPopup.priceText = Label(shop.unlockAllMusicPopup.transform, "Price", "");

		// The special offer popup gets labels for the offer price, the full price and the
		// discount, plus a cross-out line.
		SpecialOfferPopup offer = PopupWith<SpecialOfferPopup>(canvas, "SpecialOfferPopup");
		offer.priceOffer = Label(offer.transform, "PriceOffer", "");
		offer.priceOverall = Label(offer.transform, "PriceOverall", "");
		offer.offText = Label(offer.transform, "Off", "");
		offer.crossout = Img(offer.transform, "Crossout", 200f, 10f).gameObject;
		shop.specialOfferPopup = offer;

		// The restore popup holds a success text and a failure text as GameObjects.
		RestorePurchasesPopup restore = PopupWith<RestorePurchasesPopup>(canvas, "RestorePurchasesPopup");
		restore.textSuccessful = Label(restore.transform, "Successful", "Purchases restored").gameObject;
		restore.textFailed = Label(restore.transform, "Failed", "Nothing to restore").gameObject;
		shop.restorePurchasesPopup = restore;

		RateThisAppPopup rate = PopupWith<RateThisAppPopup>(canvas, "RateThisAppPopup");
		rate.androidUrl = "https://play.example/store/apps/details?id=com.example.game";
		rate.iosUrl = "https://apps.example/app/id000000000";
		shop.rateThisAppPopup = rate;

		// The unlock-level popup gets a label for the level's name.
		UnlockLevelPopup unlockLevel = PopupWith<UnlockLevelPopup>(canvas, "UnlockLevelPopup");
		unlockLevel.levelNameText = Label(unlockLevel.transform, "LevelName", "");
		shop.unlockLevelPopup = unlockLevel;
		// The not-enough-stars popup and the skip-level popup use the same NotEnoughStarsPopup
		// component, with the same three labels.
		shop.notEnoughStarsPopup = WorldPopup(canvas, "NotEnoughStarsPopup");
		shop.skipLevelUnlockWorldPopup = WorldPopup(canvas, "SkipLevelUnlockWorldPopup");

		shop.joinOnFacebookPopup = PopupWith<JoinOnFacebook>(canvas, "JoinOnFacebookPopup");
		// Both gift popups are plain text popups that start inactive.
		shop.unlockedChickenPopup = Popup(canvas, "UnlockedChickenPopup", "You unlocked the chicken cutter!");
		shop.unlockedMusicPopup = Popup(canvas, "UnlockedMusicPopup", "You unlocked a new track!");
	}

	/// <summary>
	/// A tab builds new items from cutterData or musicData under its Items child. These share their
	/// values with Prefabs.cutters and Prefabs.musicItems but are separate objects.
	/// </summary>
	static Shop ShopTab(Transform parent, string name, bool cutters)
	{
		Shop tab = UI(parent, name, 1080f, 1500f).AddComponent<Shop>();
		Transform list = UI(tab.transform, "Items", 1080f, 1200f).transform;
		if (cutters)
			foreach (object[] c in Prefabs.cutterData)
				tab.items.Add(Prefabs.Cutter(list, c));
		else
			foreach (object[] m in Prefabs.musicData)
				tab.items.Add(Prefabs.Music(list, m));
		// The unlock button has three state objects. The cost label sits inside the locked state,
		// so it shows only with that state.
		ShopButton button = UI(tab.transform, "UnlockButton", 300f, 120f).AddComponent<ShopButton>();
		button.stateLocked = Img(button.transform, "Locked", 300f, 120f).gameObject;
		button.costText = Label(button.stateLocked.transform, "Cost", "");
		button.stateUnlocked = Label(button.transform, "Select", "SELECT").gameObject;
		button.stateSelected = Label(button.transform, "Selected", "SELECTED").gameObject;
		tab.unlockButton = button;
		return tab;
	}

	/// <summary>
	/// Three empty cost labels, one for each diamond pack.
	/// </summary>
	static OutOfDiamondsPopup DiamondsPopup(Transform parent, string name)
	{
		OutOfDiamondsPopup popup = PopupWith<OutOfDiamondsPopup>(parent, name);
		popup.cost0300 = Label(popup.transform, "Cost0300", "");
		popup.cost1000 = Label(popup.transform, "Cost1000", "");
		popup.cost3000 = Label(popup.transform, "Cost3000", "");
		return popup;
	}

	/// <summary>
	/// The popup gets empty labels for the world name, the progress and the cost.
	/// </summary>
	static NotEnoughStarsPopup WorldPopup(Transform parent, string name)
	{
		NotEnoughStarsPopup popup = PopupWith<NotEnoughStarsPopup>(parent, name);
		popup.worldNameText = Label(popup.transform, "WorldName", "");
		popup.progressText = Label(popup.transform, "Progress", "");
		popup.costText = Label(popup.transform, "Cost", "");
		return popup;
	}

	// ---------------------------------------------------------------- building blocks

	static T AddManager<T>(Transform parent) where T : Component
	{
		// The child is named after the component type, so AddManager<SoundManager> makes a child
		// called SoundManager.
		return Child(parent, typeof(T).Name).AddComponent<T>();
	}

	static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the new child's local transform, which places it at the parent's
		// origin.
		go.transform.SetParent(parent, false);
		return go;
	}

	static void EventSystemObject()
	{
		// The EventSystem object carries a StandaloneInputModule; Host reads EventSystem.current
		// when it builds pointer events.
		GameObject go = new GameObject("EventSystem");
		go.AddComponent<EventSystem>();
		go.AddComponent<StandaloneInputModule>();
	}

	static Camera MainCamera()
	{
		// The MainCamera tag makes this the camera Camera.main finds. The camera sits at z -10,
		// orthographic with size 9.6.
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 9.6f;
		go.AddComponent<AudioListener>();
		return camera;
	}

	static GameObject MakeCanvas(string name)
	{
		// Every canvas is sized to the 1080 by 1920 screen.
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
		go.AddComponent<Canvas>();
		return go;
	}

	/// <summary>
	/// The scrolling background pattern (LevelManager picks the texture).
	/// </summary>
	static void Background(Transform parent)
	{
		// The pattern is a RawImage showing Prefabs.patternTexture, animated at speed 0.05.
		PatternAnimator pattern = UI(parent, "Pattern", 1080f, 1920f).AddComponent<PatternAnimator>();
		pattern.img = pattern.gameObject.AddComponent<RawImage>();
		pattern.img.texture = Prefabs.patternTexture;
		pattern.speed = 0.05f;
	}

	public static GameObject UI(Transform parent, string name, float width, float height)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		// A null parent leaves the object at the scene root; Prefabs.Item passes null when it
		// builds prefabs.
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		return go;
	}

	public static Image Img(Transform parent, string name, float width, float height)
	{
		Image image = UI(parent, name, width, height).AddComponent<Image>();
		// Every Img uses the shared blank sprite and material, so each one needs Prefabs.Build to
		// have run first.
		image.sprite = Prefabs.blankSprite;
		image.material = Prefabs.blankMaterial;
		return image;
	}

	public static Text Label(Transform parent, string name, string text)
	{
		// Labels are always 300 by 60, whatever their text.
		Text label = UI(parent, name, 300f, 60f).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject Popup(Transform parent, string name, string text)
	{
		GameObject popup = UI(parent, name, 800f, 600f);
		Label(popup.transform, "Text", text);
		// Text popups start inactive, so each one is hidden until something shows it.
		popup.SetActive(false);
		return popup;
	}

	static T PopupWith<T>(Transform parent, string name) where T : Component
	{
		GameObject popup = UI(parent, name, 800f, 1000f);
		T component = popup.AddComponent<T>();
		// The popup is turned off only after its component is added, and the caller then fills the
		// component's fields.
		popup.SetActive(false);
		return component;
	}

	static EventTrigger.Entry Entry(EventTriggerType id, UnityEngine.Events.UnityAction<BaseEventData> call)
	{
		// The entry maps one event type to one listener. The callback takes the raw BaseEventData,
		// which callers cast when they need pointer data.
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = id;
		entry.callback.AddListener(call);
		return entry;
	}
}
