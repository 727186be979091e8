// The host's part: what the Unity player's EventSystem and physics engine would do for the scenes,
// for a test to drive them: the pointer (the game's Inputs turns it into a touch), the UI drag events
// on a bar handle or the maps, and a trigger contact reported to the ground's DropDetector.
using UnityEngine;
using UnityEngine.EventSystems;

public static class Host
{
	public const float frameTime = 1f / 30f;

	/// <summary>
	/// Where a finger first touches the objects bar (the bar is at the top of the 1080x1920 screen).
	/// </summary>
	public static readonly Vector2 barPoint = new Vector2(540f, 1800f);

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(frameTime);
	}

	static PointerEventData Pointer()
	{
		return new PointerEventData(EventSystem.current) { position = Input.mousePosition };
	}

	/// <summary>
	/// Presses on the bar, moves the pointer by the given offset and sends BeginDrag to the handle, as
	/// the EventSystem does once the pointer has moved past its drag threshold.
	/// </summary>
	static void BeginDrag(ObjectUIHandle handle, Vector2 offset)
	{
		Input.PressMouse(barPoint);
		Frames(1);
		Input.mousePosition = barPoint + offset;
		ExecuteEvents.Execute(handle.gameObject, Pointer(), ExecuteEvents.beginDragHandler);
	}

	/// <summary>
	/// A downward drag on a bar handle: the handle creates its piece, which the player then holds.
	/// Returns the held piece (PlayerController.GetCurrentDragableObject).
	/// </summary>
	public static DragableObject DragFromBar(ObjectUIHandle handle)
	{
		BeginDrag(handle, new Vector2(0f, -150f));
		Frames(1);
		return PersistentManager<PlayerController>.findSelf.GetCurrentDragableObject();
	}

	/// <summary>
	/// A sideways drag on a bar handle: scrolls the bar by dx pixels of pointer movement.
	/// </summary>
	public static void ScrollBar(ObjectUIHandle handle, float dx)
	{
		BeginDrag(handle, new Vector2(30f, 0f));
		Input.mousePosition = barPoint + new Vector2(30f + dx, 0f);
		ExecuteEvents.Execute(handle.gameObject, Pointer(), ExecuteEvents.dragHandler);
		Release(Input.mousePosition);
	}

	/// <summary>
	/// A vertical drag on a UI object: a Drag event after the pointer moved dy pixels up.
	/// </summary>
	public static void DragVertically(GameObject target, float dy)
	{
		PointerEventData data = Pointer();
		data.delta = new Vector2(0f, dy);
		ExecuteEvents.Execute(target, data, ExecuteEvents.dragHandler);
	}

	/// <summary>
	/// Presses on a placed piece at a screen point: Unity sends OnMouseDown to the collider under
	/// the pointer, and the piece is picked up again.
	/// </summary>
	public static void PressOn(DragableObject piece, Vector2 screenPoint)
	{
		Input.PressMouse(screenPoint);
		piece.SendMessage("OnMouseDown");
		Frames(1);
	}

	/// <summary>
	/// Moves the held pointer to a screen point; the held piece follows it.
	/// </summary>
	public static void MovePointer(Vector2 screenPoint)
	{
		Input.mousePosition = screenPoint;
		Frames(1);
	}

	/// <summary>
	/// Lifts the finger at a screen point: the held piece is let go (two frames: the touch ends, then
	/// the piece sees it).
	/// </summary>
	public static void Release(Vector2 screenPoint)
	{
		Input.ReleaseMouse(screenPoint);
		Frames(2);
	}

	/// <summary>
	/// Reports what the physics engine would: the piece's collider entered the ground's trigger.
	/// </summary>
	public static void DropOnGround(DragableObject piece)
	{
		GameObject.FindGameObjectWithTag("GROUND_LEVEL").SendMessage("OnTriggerEnter2D", piece.GetComponent<Collider2D>());
	}

	/// <summary>
	/// Reports a collision between two objects to both, as the physics engine would.
	/// </summary>
	public static void Collide(GameObject a, GameObject b)
	{
		Collider2D ca = a.GetComponent<Collider2D>();
		Collider2D cb = b.GetComponent<Collider2D>();
		a.SendMessage("OnCollisionEnter2D", new Collision2D(cb, ca, Vector2.zero), SendMessageOptions.DontRequireReceiver);
		b.SendMessage("OnCollisionEnter2D", new Collision2D(ca, cb, Vector2.zero), SendMessageOptions.DontRequireReceiver);
	}
}
