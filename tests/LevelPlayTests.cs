/*
 * Plays a level: building it from its file, dragging pieces out of the bar, turning them with the
 * rotation slider, and placing them. Also covers the progress bar, the clock and its stars, the
 * balance countdown, scrolling the bar, picking a piece up again and rewinding. Pointer positions
 * are screen pixels, and Camera.main turns them into world points where needed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

public class LevelPlayTests
{
	/// <summary>
	/// Screen point in pixels where pieces are released, so successive pieces land at the same
	/// place.
	/// </summary>
	static readonly Vector2 center = new Vector2(540f, 900f);

	static Slider RotationSlider()
	{
		return GameUI.self.rotationSlider.GetComponent<Slider>();
	}

	[Fact]
	public void LoadBuildsTheNamedLevelFromItsFile()
	{
		TestGame.ReachMap("04");
		ObjectUIHandle[] handles = TestGame.Handles();
		// Names of the prefabs the handles spawn, sorted so the order of the bar does not matter.
		Assert.Equal(new[] { "Block_01_M_magnetic", "Block_02_S_glass", "Block_02_S_wood" }, handles.Select(h => h.dragInstantiate.objectToSpawn.name).OrderBy(n => n));
		ObjectUIHandle wood = handles.Single(h => h.substance == SubstanceType.Wood);
		// Each substance has a column in the palette texture: index × 0.2 + 0.1. For example, an
		// index of 2 gives 0.5, and the UV would then be (0.5, 0.5, 0.5, 0.5).
		float column = SubstanceManager.substanceIndexMappings[SubstanceType.Wood] * 0.2f + 0.1f;
		Assert.Equal(new Vector4(column, 0.5f, column, 0.5f), wood.myCustomBlockColor);
		HintContent hint = LevelManager.self.hintContent;
		Assert.False(hint.gameObject.activeSelf);
		// The hint's three children are built with the level but stay hidden until a hint is
		// taken.
		Assert.Equal(3, hint.container.childCount);
		GameObject stand = GameObject.FindGameObjectWithTag("Stand");
		Assert.Equal(RigidbodyType2D.Static, stand.GetComponent<Rigidbody2D>().bodyType);
		Assert.IsType<Substance_Magnetic>(stand.GetComponent<Substance>());
		// The stand is Static, magnetic and has no DragableObject, so it cannot be dragged.
		Assert.Null(stand.GetComponent<DragableObject>());
		GameObject ground = GameObject.FindGameObjectWithTag("GROUND_LEVEL");
		// The level's ground holds the DropDetector that GameManager uses.
		Assert.Same(ground.GetComponent<DropDetector>(), PersistentManager<GameManager>.self.dropDetector);
		Assert.Equal(10f, Camera.main.orthographicSize);
		Assert.Equal("LVL 4", GameUI.self.levelName.text);
		TestGame.NoExceptions();
	}

	[Fact]
	public void DraggingDownFromTheBarCreatesAPieceThatFollowsTurnsAndIsPlaced()
	{
		TestGame.ReachMap("01");
		ObjectUIHandle handle = TestGame.Handles()[0];
		DragableObject piece = Host.DragFromBar(handle);
		Rigidbody2D body = piece.GetComponent<Rigidbody2D>();
		Assert.Same(handle, piece.uiHandle);
		Assert.Equal(handle.dragInstantiate.myCustomBlockColor, piece.paletteUV);
		Assert.IsType<Substance_Wood>(piece.GetComponent<Substance>());
		Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
		Host.MovePointer(new Vector2(300f, 600f));
		Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(300f, 600f, 0f));
		// Only x and y are compared; the cast drops the z that ScreenToWorldPoint returns.
		Assert.Equal(new Vector2(world.x, world.y), (Vector2)piece.transform.position);
		RotationSlider().value = 30f;
		// A slider value of 30 turns the piece to 330°, that is −30 wrapped into 0–360.
		Assert.Equal(330f, piece.transform.rotation.eulerAngles.z, 2);
		Host.Release(new Vector2(300f, 600f));
		Assert.Null(PersistentManager<PlayerController>.self.GetCurrentDragableObject());
		Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
		Assert.False(piece.GetComponent<Collider2D>().isTrigger);
		Assert.False(handle.gameObject.activeSelf);
		RotationSlider().value = 90f;
		Assert.Equal(330f, piece.transform.rotation.eulerAngles.z, 2);
		Host.Frames(40);
		Assert.Equal(Vector3.one, piece.transform.localScale);
		Assert.Equal(piece.myColor, CameraColorChanger.self.currentColor);
		TestGame.NoExceptions();
	}

	[Fact]
	public void PlacingAPieceMovesTheProgressBarToThePlacedShare()
	{
		// Map 01 has two pieces, so each placed piece fills half of the 520-unit filler. The width
		// moves there over several frames, which is why it is only in range right after the first
		// placement.
		TestGame.ReachMap("01");
		RectTransform filler = GameUI.self.progressBar.filler;
		ObjectUIHandle[] handles = TestGame.Handles();
		TestGame.Place(handles[0], center);
		Assert.InRange(filler.sizeDelta.x, 1f, 259f);
		Host.Frames(5);
		Assert.Equal(new Vector2(260f, 30f), filler.sizeDelta);
		TestGame.Place(handles[1], center);
		Host.Frames(5);
		Assert.Equal(520f, filler.sizeDelta.x);
		TestGame.NoExceptions();
	}

	[Fact]
	public void TimeCountsFromTheFirstPieceToTheLastAndGivesStars()
	{
		// The clock stays at 0 until the first piece is taken from the bar, and it stops when the
		// last piece is placed. Each Engine.Frame is one long frame: 25 s gives 2 stars, about 45
		// s gives 1 and about 65 s gives 0.
		TestGame.ReachMap("01");
		TimeManager time = TimeManager.self;
		Host.Frames(30);
		Assert.Equal(0f, time.timeElapsed);
		Assert.Equal(3, time.GetCurrentStarsCount());
		ObjectUIHandle[] handles = TestGame.Handles();
		Host.DragFromBar(handles[0]);
		Engine.Frame(25f);
		Assert.Equal("25", GameUI.self.timeWidget.preText.text);
		Assert.Equal(2, time.GetCurrentStarsCount());
		Host.Release(center);
		Host.DragFromBar(handles[1]);
		Engine.Frame(20f);
		Assert.Equal(1, time.GetCurrentStarsCount());
		Engine.Frame(20f);
		Assert.Equal(0, time.GetCurrentStarsCount());
		Host.Release(center);
		float total = time.timeElapsed;
		// 65 s from the three long frames, plus the few ordinary frames the Host calls add.
		Assert.InRange(total, 65f, 66f);
		Engine.Frame(10f);
		// A further 10 s after the last placement leaves the total unchanged.
		Assert.Equal(total, time.timeElapsed);
		TestGame.NoExceptions();
	}

	[Fact]
	public void BalanceCountdownRunsWhileTheStackStaysStillThenFinishes()
	{
		// Once the pieces touch the stand, the countdown appears and watches the player's
		// rigidbody group. Any movement faster than its threshold starts the count over; when it
		// ends, the pieces become Static.
		TestGame.ReachMap("01");
		DragableObject[] pieces = TestGame.Handles().Select(h => TestGame.Place(h, center)).ToArray();
		Host.Collide(pieces[1].gameObject, GameObject.FindGameObjectWithTag("Stand"));
		Host.Frames(20);
		CountdownTimer timer = GameUI.self.countdownTimer;
		Assert.True(timer.transform.parent.gameObject.activeSelf);
		Assert.Same(PersistentManager<PlayerController>.self.rigidbodyGroup, timer.rbdGroup);
		Rigidbody2D body = pieces[0].GetComponent<Rigidbody2D>();
		// Turning at 90 degrees a second is faster than groupVelocityThreshold (1): the count starts over.
		body.angularVelocity = 90f;
		// Five seconds of spinning still shows 3, because the movement keeps restarting the count.
		Engine.Run(5f, Host.frameTime);
		Assert.Equal("3", timer.counterText.text);
		body.angularVelocity = 0f;
		// With the piece still, 2.1 s takes the count from 3 down to 1, and the bodies are still
		// Dynamic.
		Engine.Run(2.1f, Host.frameTime);
		Assert.Equal("1", timer.counterText.text);
		Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
		Engine.Run(1f, Host.frameTime);
		Assert.Equal(RigidbodyType2D.Static, body.bodyType);
		TestGame.NoExceptions();
	}

	[Fact]
	public void SidewaysDragsScrollTheBarWithinItsContentAndCreateNothing()
	{
		TestGame.ReachMap("02");
		ObjectUIHandle[] handles = TestGame.Handles();
		RectTransform content = (RectTransform)GameUI.self.objectsBar.objectsRoot;
		// The bar scrolls 1.5 times the pointer's move, within 905 - 700 (its content's width past the bar's).
		Host.ScrollBar(handles[1], -100f);
		// −100 px × 1.5 = −150. The next −400 px would reach −750 and is held at −205, and +1000
		// px is held at 0.
		Host.Frames(10);
		Assert.Equal(-150f, content.anchoredPosition.x, 2);
		Host.ScrollBar(handles[1], -400f);
		Host.Frames(10);
		Assert.Equal(-205f, content.anchoredPosition.x, 2);
		Host.ScrollBar(handles[1], 1000f);
		Host.Frames(10);
		Assert.Equal(0f, content.anchoredPosition.x, 2);
		// An upward drag creates no piece either.
		Input.PressMouse(Host.barPoint);
		Host.Frames(1);
		// The pointer moves 150 px up before the drag begins, so the drag counts as upward; no
		// piece is created after the release.
		Input.mousePosition = Host.barPoint + new Vector2(0f, 150f);
		ExecuteEvents.Execute(handles[0].gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.beginDragHandler);
		Host.Release(Input.mousePosition);
		Assert.Empty(Object.FindObjectsOfType<DragableObject>());
		TestGame.NoExceptions();
	}

	[Fact]
	public void APlacedPieceCanBePickedUpAgainAndRewindUndoesTheLastLivingMove()
	{
		// The first piece is turned to 30 and placed, then picked up again, moved and turned; the
		// second piece is moved in place. Rewind skips the move of the destroyed second piece and
		// puts the first piece back where it was placed. A second rewind, with nothing left to
		// undo, does not move it.
		TestGame.ReachMap("01");
		ObjectUIHandle[] handles = TestGame.Handles();
		DragableObject first = Host.DragFromBar(handles[0]);
		RotationSlider().value = 30f;
		Host.Release(center);
		DragableObject second = TestGame.Place(handles[1], center);
		Vector3 placed = first.transform.position;
		Host.PressOn(first, center + new Vector2(0f, 60f));
		Assert.Same(first, PersistentManager<PlayerController>.self.GetCurrentDragableObject());
		// Picking the piece up sets the slider back to the piece's own 30.
		Assert.Equal(30f, RotationSlider().value, 2);
		Host.MovePointer(center + new Vector2(150f, 60f));
		// Pixels become world units as orthographicSize × 2 / Screen.height. For example, with
		// size 10 on a 1920-pixel-high screen, 150 px is about 1.5625 units.
		Vector3 moved = placed + new Vector3(150f * Camera.main.orthographicSize * 2f / Screen.height, 0f, 0f);
		Assert.True((first.transform.position - moved).magnitude < 0.001f);
		RotationSlider().value = -60f;
		Host.Release(Input.mousePosition);
		Host.PressOn(second, center);
		Host.MovePointer(center);
		Host.Release(center);
		// The last move's piece is gone: rewind undoes the move before it.
		Object.Destroy(second.gameObject);
		// The destruction takes effect before the rewind.
		Host.Frames(1);
		first.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -3f);
		GameUI.self.OnRewindButtonClicked();
		Assert.Equal(placed, first.transform.position);
		// The velocity is set before the rewind so the test can see the rewind clear it to zero.
		Assert.Equal(330f, first.transform.rotation.eulerAngles.z, 2);
		Assert.Equal(Vector2.zero, first.GetComponent<Rigidbody2D>().velocity);
		first.transform.position = Vector3.zero;
		GameUI.self.OnRewindButtonClicked();
		Assert.Equal(Vector3.zero, first.transform.position);
		TestGame.NoExceptions();
	}
}
