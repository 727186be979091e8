using System;
using UnityEngine;
using SVGImporter;

/// <summary>
/// A piece of the level. While dragged it follows the touch, kinematic and a trigger; on release it
/// becomes a dynamic body and reports OnReleased. A placed piece can be picked up again
/// (OnMouseDown).
/// </summary>
public class DragableObject : MonoBehaviour {

	public static Action<DragableObject> OnCollisionEnter;

	public ObjectUIHandle uiHandle;
	public Color myColor = Color.white;
	public Vector4 paletteUV;
	public SVGRenderer svgRenderer;
	public bool canDrag = true;

	public Action<DragableObject> OnReleased;

	private bool dragging = false;
	private Vector3 dragOffset;

	void Start () {
		// The bar handle sets paletteUV (and a white myColor) right after the piece is created;
		// the piece's own colour is read from the palette here, once those are set.
		myColor = PersistentManager<SubstanceManager>.findSelf.customBlocksColorPalette.GetColor (new Vector2 (paletteUV.x, paletteUV.y));
	}

	/// <summary>
	/// Holds the piece at the touch position plus offset until the touch ends.
	/// </summary>
	public void BeginDrag(Vector3 offset){
		dragOffset = offset;
		dragging = true;
		Rigidbody2D rbd = GetComponent<Rigidbody2D> ();
		rbd.bodyType = RigidbodyType2D.Kinematic;
		rbd.velocity = Vector2.zero;
		rbd.angularVelocity = 0f;
		GetComponent<Collider2D> ().isTrigger = true;
	}

	void EndDrag(){
		dragging = false;
		GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		GetComponent<Collider2D> ().isTrigger = false;
		if (OnReleased != null)
			OnReleased (this);
	}

	void Update () {
		if (!dragging || !canDrag)
			return;
		if (Inputs.touchCount == 0) {
			EndDrag ();
			return;
		}
		Touch touch = Inputs.touches [0];
		Vector3 position = Camera.main.ScreenToWorldPoint (touch.position);
		position.z = transform.position.z;
		transform.position = position + dragOffset;
		if (touch.phase == TouchPhase.Ended) {
			EndDrag ();
		}
	}

	/// <summary>
	/// Touching a placed piece picks it up again.
	/// </summary>
	void OnMouseDown(){
		if (canDrag && !dragging) {
			PersistentManager<PlayerController>.findSelf.PickUp (this);
		}
	}

	void OnCollisionEnter2D(Collision2D collision){
		if (OnCollisionEnter != null)
			OnCollisionEnter (this);
	}
}
