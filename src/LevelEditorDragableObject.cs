using UnityEngine;

/// <summary>
/// Editor-only data of a placed piece or stand: whether it is mirrored, as stored in level files.
/// </summary>
public class LevelEditorDragableObject : MonoBehaviour {

	public bool flipX;
	public bool flipY;

	/// <summary>
	/// Keeps the flags and mirrors the object's scale to match them.
	/// </summary>
	public void SetFlips(bool flipX, bool flipY){
		Vector3 scale = transform.localScale;
		if (this.flipX != flipX) {
			scale.x *= -1;
		}
		if (this.flipY != flipY) {
			scale.y *= -1;
		}
		transform.localScale = scale;
		this.flipX = flipX;
		this.flipY = flipY;
	}
}
