using UnityEngine;

/// <summary>
/// On the main camera: sets the view size a level asks for.
/// </summary>
public class CameraRescaler : MonoBehaviour {

	public void SetCameraScale(float size){
		GetComponent<Camera> ().orthographicSize = size;
	}
}
