/*
 * Drives finished levels, failed levels, restarts, substance reactions, hints and pause, then
 * checks the saved progress in GameManager, the screens on GameUI, and what was sent to Analytics,
 * Social and AppLovin. Each test reaches a map with TestGame.ReachMap, acts through the TestGame
 * and Host helpers or by calling UI handlers directly, and moves time forward with Host.Frames or
 * Engine.Run before it asserts. Each test ends with TestGame.NoExceptions.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using SVGImporter;
using Xunit;

/// <summary>
/// Winning, failing and restarting, substances, hints, pause.
/// </summary>
public class LevelOutcomeTests
{
	/// <summary>
	/// Screen point in pixels where every piece is released, so the pieces of a test all land on
	/// the same spot and stack.
	/// </summary>
	static readonly Vector2 stack = new Vector2(540f, 900f);

	static void Restart()
	{
		// The three frames give the rebuilt level time to appear before the caller asserts on it.
		GameUI.self.OnRestartLevelButtonClick();
		Host.Frames(3);
	}

	static int Sent(string name)
	{
		// Counts every recorded event with this key, so an event sent once per finished map counts
		// once for each map.
		return Analytics.sentEvents.Count(e => e.Key == name);
	}

	static GameFinishedScreen_WellDone Screen()
	{
		return GameUI.self.levelCompletedScreen.GetComponent<GameFinishedScreen_WellDone>();
	}

	/// <summary>
	/// Runs the win under a culture whose decimal separator is a comma, so any time or number text
	/// built from the current culture would pick up a comma and fail the patterns checked below.
	/// </summary>
	[Fact]
	public void WinningTheLastMapOfAWorldPaysUnlocksTheNextWorldAndPlaysTheCompletedScreen()
	{
		// On a device whose decimal separator is a comma.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		// The try/finally puts the earlier culture back even when an assertion throws, so later
		// tests are not run under the comma culture.
		comma.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture = comma;
		try { WinTheLastMapOfWorld1(); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	static void WinTheLastMapOfWorld1()
	{
		TestGame.ReachMap("02");
		DragableObject[] pieces = TestGame.Win();
		// A win makes every placed piece Static.
		Assert.All(pieces, p => Assert.Equal(RigidbodyType2D.Static, p.GetComponent<Rigidbody2D>().bodyType));
		// Three stars on the second map: 10 diamonds times 2^(1/3), paid as 4 a star, after 01's 10.
		Assert.Equal(22, GameManager.GetDiamondsCount());
		Assert.Equal(3, GameManager.GetLevelStarsRecord("02"));
		Assert.True(GameManager.IsLevelFinished("02"));
		Assert.True(GameManager.IsWorldUnlocked("World2") && GameManager.IsLevelUnlocked("03"));
		Assert.Equal(100.0, Social.reportedProgress["ACHIEVEMENT_ID_WORLD_1"]);
		// Two maps are finished and each has three stars, which gives the 2 levels and 6 stars
		// reported here.
		Assert.Equal(2, Social.reportedScores["ftb_levels"]);
		Assert.Equal(6, Social.reportedScores["ftb_stars"]);
		Assert.Equal(2, Sent("LEVEL_FINISHED"));

		GameFinishedScreen_WellDone screen = Screen();
		Assert.Equal("LVL 2", screen.levelNameText.text);
		// Minutes, a colon, two seconds characters and a trailing s, using only 1–9 and O; a comma
		// or a decimal part would not match.
		Assert.Matches("^[1-9O]+:[1-9O]{2}s$", screen.timeElapsedText.text);
		Assert.Matches("^[1-9O]+$", GameUI.self.timeWidget.postText.text);
		// Each star object and its second child must be active, and each star's effect must show
		// the +4 paid for that star.
		Assert.All(screen.stars, s => {
			Assert.True(s.activeSelf && s.transform.GetChild(1).gameObject.activeSelf);
			Assert.Equal("+4", s.GetComponentInChildren<DiamondsCollectionEffect>().diamondsText.text);
		});
		// An offset of 0 with the text at 22 means the diamond counter already shows the full new
		// total.
		Assert.Equal(0, screen.diamondsUpdater.GetOffset());
		Assert.Equal("22", screen.diamondsUpdater.text.text);
		Assert.True(screen.newRecordStars.activeSelf);
		Assert.True(screen.polaroid.gameObject.activeSelf);
		Assert.Equal(512, screen.polaroid.img.texture.width);

		// A piece falling after the win is no failure.
		Host.DropOnGround(pieces[0]);
		// After the win, a piece reaching the ground within 40 frames opens no failed screen and
		// sends no GAME_OVER.
		Host.Frames(40);
		Assert.False(GameUI.self.levelFailedScreen.activeSelf);
		Assert.Equal(0, Sent("GAME_OVER"));
		TestGame.NoExceptions();
	}

	/// <summary>
	/// The first win sets a time record. A restart and a 200 s win earn 0 stars, so no diamonds are
	/// paid and both records stay the same. By then 200 s have passed, which is more than the 180 s
	/// cooldown, so the interstitial is shown.
	/// </summary>
	[Fact]
	public void ASlowRepeatWithNoStarPaysNothingKeepsTheTimeRecordAndTheWellDoneAdWaitsItsCooldown()
	{
		TestGame.ReachMap("01");
		// Clearing the list means only ads shown during this test are checked.
		AppLovin.shown.Clear();
		TestGame.Win();
		float record = GameManager.GetLevelTimeRecord("01");
		Assert.True(record > 0f);
		Assert.True(Screen().newRecordTime.activeSelf);
		// The well-done location's cooldown (180 s from start) has not passed yet.
		Assert.Empty(AppLovin.shown);

		Restart();
		TestGame.Win(200f);
		Assert.Equal(0, TimeManager.self.GetCurrentStarsCount());
		Assert.Equal(10, GameManager.GetDiamondsCount());
		Assert.Equal(3, GameManager.GetLevelStarsRecord("01"));
		Assert.Equal(record, GameManager.GetLevelTimeRecord("01"));
		Assert.False(Screen().newRecordTime.activeSelf);
		Assert.DoesNotContain(Screen().stars, s => s.activeSelf);
		Assert.Equal(new[] { "interstitial" }, AppLovin.shown);
		TestGame.NoExceptions();
	}

	[Fact]
	public void AfterTenMinutesTheCompletedScreenGivesTheChickenThenAsksForARating()
	{
		TestGame.ReachMap("01");
		TestGame.Paid(() => ShopManager.findSelf.noAdsPopup.BuyNoAds());
		// 610 s in 0.5 s steps takes the install past ten minutes before the win.
		Engine.Run(610f, 0.5f);
		TestGame.Win();
		ShopManager shop = ShopManager.findSelf;
		Assert.True(shop.unlockedChickenPopup.activeSelf);
		Assert.True(GameManager.IsItemUnlocked(GiftsManager.findSelf.chicken.shopID));
		Assert.False(shop.rateThisAppPopup.gameObject.activeSelf);
		// The rating popup stays hidden until the chicken popup is closed; two frames later it
		// appears.
		shop.unlockedChickenPopup.SetActive(false);
		Host.Frames(2);
		Assert.True(shop.rateThisAppPopup.gameObject.activeSelf);
		Assert.True(Screen().polaroid.gameObject.activeSelf);
		TestGame.NoExceptions();
	}

	/// <summary>
	/// A piece that is only held, not yet placed, can touch the ground without effect. A placed
	/// piece touching the ground is destroyed and breaks into cubes of its colour. It also sends
	/// one GAME_OVER and raises the try count, and the failed screen opens only after more frames.
	/// </summary>
	[Fact]
	public void ADroppedPieceExplodesEndsTheLevelAndRestartBuildsItAgain()
	{
		TestGame.ReachMap("01");
		Assert.False(GameUI.self.hintWidget.activeSelf);
		ObjectUIHandle[] handles = TestGame.Handles();
		DragableObject placed = TestGame.Place(handles[0], stack);
		GameObject placedObject = placed.gameObject;
		Color color = placed.myColor;
		DragableObject held = Host.DragFromBar(handles[1]);
		// A piece still held reaching the ground ends nothing.
		Host.DropOnGround(held);
		Host.Frames(40);
		Assert.False(GameUI.self.levelFailedScreen.activeSelf);

		Host.DropOnGround(placed);
		Host.Frames(1);
		// The placed piece's object is destroyed within one frame of reaching the ground.
		Assert.True(placedObject == null && held == null && held.gameObject != null);
		SVGRenderer[] cubes = Object.FindObjectsOfType<SVGRenderer>().Where(r => r.name == "Cube").ToArray();
		// 32 fragments named Cube, each with the colour of the piece that was dropped.
		Assert.Equal(32, cubes.Length);
		Assert.All(cubes, c => Assert.Equal(color, c.color));
		Assert.Equal(1, Sent("GAME_OVER"));
		Assert.Equal(2, GameManager.currentLevelTries);
		Host.Frames(30);
		// The failed screen is not shown at once; it opens after 30 more frames.
		Assert.True(GameUI.self.levelFailedScreen.activeSelf);

		Restart();
		Assert.False(GameUI.self.levelFailedScreen.activeSelf);
		// The restart fills the bar with both handles again and leaves no piece in the scene.
		Assert.Equal(2, TestGame.Handles().Length);
		Assert.Empty(Object.FindObjectsOfType<DragableObject>());
		TestGame.NoExceptions();
	}

	[Fact]
	public void FireBurnsWoodAfterTheTemplatesBurnTimeAndTheWarningShowsOncePerInstall()
	{
		TestGame.ReachMap("03");
		Assert.True(GameUI.self.dangerWoodFire.activeSelf);
		// The template is changed before any piece exists, so only pieces created after this line
		// copy the 2 s burn time.
		SubstanceManager.findSelf.GetComponent<Substance_Wood>().burnTime = 2f;
		ObjectUIHandle[] handles = TestGame.Handles();
		DragableObject fire = TestGame.Place(handles[0], stack);
		DragableObject wood = TestGame.Place(handles[1], stack);
		Assert.NotNull(fire.GetComponent<Substance_Fire>());
		Assert.Equal(2f, wood.GetComponent<Substance_Wood>().burnTime);
		GameObject stand = GameObject.FindGameObjectWithTag("Stand");
		Host.Collide(fire.gameObject, wood.gameObject);
		Host.Collide(fire.gameObject, stand);
		// The stand took the template's 1 s when the level was built, the piece 2 s when created.
		Host.Frames(35);
		// After 35 frames the stand, which uses the shorter time, has burned; the wood piece is
		// still there.
		Assert.True(stand == null && wood != null);
		Host.Frames(30);
		// After 30 more frames the wood piece has burned as well. The fire piece stays, and the
		// burn leaves cubes behind.
		Assert.True(wood == null && fire != null);
		Assert.Contains(Object.FindObjectsOfType<SVGRenderer>(), r => r.name == "Cube");

		LevelManager.findSelf.RestartLevel();
		Host.Frames(3);
		Assert.Equal(2, TestGame.Handles().Length);
		// After the restart the wood-and-fire warning stays hidden, because it is shown only once
		// per install.
		Assert.False(GameUI.self.dangerWoodFire.activeSelf);
		TestGame.NoExceptions();
	}

	[Fact]
	public void AGlassPieceTakesItsHandlesColour()
	{
		TestGame.ReachMap("02");
		ObjectUIHandle handle = TestGame.Handles().First(h => h.substance == SubstanceType.Glass);
		DragableObject glass = TestGame.Place(handle, stack);
		Vector4 color = handle.dragInstantiate.myCustomBlockColor;
		Assert.Equal(color, glass.GetComponent<Substance_Glass>().color);
		Material material = glass.svgRenderer.transparentMaterial;
		// The piece has its own material and does not write its colour into the shared
		// customBlocksMaterialSprite, so other blocks keep theirs.
		Assert.NotSame(SubstanceManager.findSelf.customBlocksMaterialSprite, material);
		Assert.Equal(color, material.GetVector("colorPaletteUV"));
		TestGame.NoExceptions();
	}

	/// <summary>
	/// On map 04 the popup offers a hint. A click uses it: the count drops to 0, the overlay opens
	/// and the widget hides. A piece reaching the ground closes the overlay. After a restart there
	/// is no popup, and with no hints left the click opens the buy popup for the hint pack.
	/// </summary>
	[Fact]
	public void TheHintButtonTakesAHintAndShowsTheOverlayOrOffersTheHintPack()
	{
		TestGame.ReachMap("04");
		Assert.True(GameUI.self.hintAvialablePopup.activeSelf);
		GameUI.self.hintWidget.GetComponent<Hint>().OnHintButtonClicked();
		Assert.Equal(0, GameManager.GetHintsCount());
		Assert.True(LevelManager.findSelf.hintContent.gameObject.activeSelf);
		Assert.False(GameUI.self.hintWidget.activeSelf);
		Host.DropOnGround(TestGame.Place(TestGame.Handles()[0], stack));
		Assert.False(LevelManager.findSelf.hintContent.gameObject.activeSelf);

		Restart();
		Assert.False(GameUI.self.hintAvialablePopup.activeSelf);
		GameUI.self.hintWidget.GetComponent<Hint>().OnHintButtonClicked();
		BuyItemPopup buy = ShopManager.findSelf.buyItemPopup;
		Assert.True(buy.gameObject.activeSelf);
		Assert.Equal(GameManager.self.hintPack.shopName, buy.itemNameText.text);
		Assert.False(LevelManager.findSelf.hintContent.gameObject.activeSelf);
		TestGame.NoExceptions();
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestoresIt()
	{
		TestGame.ReachMap("01");
		// The drag starts the level clock, so an unchanged timeElapsed below shows the pause
		// stopped a running clock.
		Host.DragFromBar(TestGame.Handles()[0]);
		// Saved before pausing so the test can check that resume restores this exact value.
		float fixedDelta = Time.fixedDeltaTime;
		GameUI.self.OnPauseButtonClick();
		float elapsed = TimeManager.self.timeElapsed;
		Host.Frames(10);
		Assert.True(GameUI.self.pausePanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, Time.fixedDeltaTime);
		Assert.Equal(elapsed, TimeManager.self.timeElapsed);

		GameUI.self.OnResumeButtonClicked();
		Host.Frames(10);
		Assert.False(GameUI.self.pausePanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(fixedDelta, Time.fixedDeltaTime);
		Assert.True(TimeManager.self.timeElapsed > elapsed);
		TestGame.NoExceptions();
	}
}
