using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SVGImporter;

/// <summary>
/// Hint overlay: a background covering the view and the solution's pieces in the container. When
/// shown, the pieces appear one after another, each with its pop-in.
/// </summary>
public class HintContent : MonoBehaviour {

	public Transform background;
	public Transform container;
	public float revealInterval = 0.15f;

	private List<Transform> pieces = new List<Transform> ();

	/// <summary>
	/// Centres the overlay on position and stretches the background (one unit square) to size.
	/// </summary>
	public void SetSize(Vector2 size, Vector3 position){
		transform.position = new Vector3 (position.x, position.y, transform.position.z);
		background.localScale = new Vector3 (size.x, size.y, 1f);
	}

	public void AddToContainer(Transform piece){
		piece.SetParent (container, false);
		pieces.Add (piece);
	}

	void OnEnable(){
		StartCoroutine (RevealPieces ());
	}

	IEnumerator RevealPieces(){
		SetRenderersEnabled (false);
		foreach (Transform piece in pieces) {
			yield return new WaitForSeconds (revealInterval);
			foreach (SVGRenderer svgRenderer in piece.GetComponentsInChildren<SVGRenderer> ()) {
				svgRenderer.enabled = true;
			}
			AnimationScale anim = piece.GetComponent<AnimationScale> ();
			anim.enabled = false;
			anim.enabled = true;
		}
	}

	/// <summary>
	/// Stops the reveal and shows every piece again, as built.
	/// </summary>
	public void RestoreRenderersState(){
		StopAllCoroutines ();
		SetRenderersEnabled (true);
	}

	void SetRenderersEnabled(bool state){
		foreach (Transform piece in pieces) {
			foreach (SVGRenderer svgRenderer in piece.GetComponentsInChildren<SVGRenderer> ()) {
				svgRenderer.enabled = state;
			}
		}
	}
}
