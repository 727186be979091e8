using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the piece the player holds: a new one from the bar or a placed one picked up again. It
/// follows the touch, turns with the RotationSlider, and on release joins the rigidbody group and
/// is confirmed. The moves of placed pieces can be rewound.
/// </summary>
public class PlayerController : PersistentManager<PlayerController> {

	public Action<DragableObject> OnNewObjectConfirmed;

	public RigidbodyGroup rigidbodyGroup = new RigidbodyGroup ();

	private DragableObject currentDragable;

	struct Move {
		public DragableObject dragable;
		public Vector3 position;
		public Quaternion rotation;
	}

	private Stack<Move> moves = new Stack<Move> ();

	public override void Initialize ()
	{
		base.Initialize ();
		currentDragable = null;
		rigidbodyGroup.Clear ();
		moves.Clear ();
		UIOnDragInstantiate<DragableObject>.OnObjectCreated -= OnNewObjectCreated;
		UIOnDragInstantiate<DragableObject>.OnObjectCreated += OnNewObjectCreated;
	}

	public DragableObject GetCurrentDragableObject(){
		return currentDragable;
	}

	Vector3 GetPointerWorldPosition(){
		Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		position.z = 0f;
		return position;
	}

	void OnNewObjectCreated(DragableObject dragable, UIOnDragInstantiate<DragableObject> creator){
		dragable.transform.position = GetPointerWorldPosition ();
		Take (dragable, Vector3.zero);
	}

	/// <summary>
	/// A placed piece is picked up where it was touched; its place is kept for RewindLastMove.
	/// </summary>
	public void PickUp(DragableObject dragable){
		Move move = new Move ();
		move.dragable = dragable;
		move.position = dragable.transform.position;
		move.rotation = dragable.transform.rotation;
		moves.Push (move);
		Vector3 offset = dragable.transform.position - GetPointerWorldPosition ();
		offset.z = 0f;
		Take (dragable, offset);
	}

	void Take(DragableObject dragable, Vector3 offset){
		currentDragable = dragable;
		dragable.OnReleased -= OnObjectReleased;
		dragable.OnReleased += OnObjectReleased;
		dragable.BeginDrag (offset);
		// The slider starts at the piece's angle, then turns this piece.
		RotationSlider slider = GameUI.findSelf.rotationSlider;
		slider.objectToRotate = null;
		slider.Reset ();
		slider.objectToRotate = dragable.transform;
		slider.AddAngle (-dragable.transform.rotation.eulerAngles.z);
	}

	void OnObjectReleased(DragableObject dragable){
		dragable.OnReleased -= OnObjectReleased;
		if (currentDragable == dragable) {
			currentDragable = null;
			GameUI.findSelf.rotationSlider.objectToRotate = null;
		}
		rigidbodyGroup.Add (dragable.GetComponent<Rigidbody2D> ());
		if (OnNewObjectConfirmed != null)
			OnNewObjectConfirmed (dragable);
	}

	/// <summary>
	/// Puts the last moved piece back where it was picked up; pieces destroyed since are skipped.
	/// </summary>
	public void RewindLastMove(){
		while (moves.Count > 0) {
			Move move = moves.Pop ();
			if (move.dragable == null)
				continue;
			move.dragable.transform.position = move.position;
			move.dragable.transform.rotation = move.rotation;
			Rigidbody2D rbd = move.dragable.GetComponent<Rigidbody2D> ();
			rbd.velocity = Vector2.zero;
			rbd.angularVelocity = 0f;
			return;
		}
	}
}
