using UnityEngine;

/// <summary>
/// Takes the level photo: renders its camera centred on a point with the given orthographic size
/// into a square texture, then puts the camera back.
/// </summary>
public class ScreenshotCapturer : MonoBehaviour {

	public Camera captureCamera;
	public int photoSize = 512;

	public Texture2D TakeSnapshot(Vector3 position, float size){
		Vector3 cameraPosition = captureCamera.transform.position;
		float cameraSize = captureCamera.orthographicSize;
		captureCamera.transform.position = new Vector3 (position.x, position.y, cameraPosition.z);
		captureCamera.orthographicSize = size;

		RenderTexture renderTexture = new RenderTexture (photoSize, photoSize, 24);
		captureCamera.targetTexture = renderTexture;
		captureCamera.Render ();

		RenderTexture.active = renderTexture;
		Texture2D photo = new Texture2D (photoSize, photoSize, TextureFormat.RGB24, false);
		photo.ReadPixels (new Rect (0, 0, photoSize, photoSize), 0, 0);
		photo.Apply ();

		captureCamera.targetTexture = null;
		RenderTexture.active = null;
		Destroy (renderTexture);

		captureCamera.transform.position = cameraPosition;
		captureCamera.orthographicSize = cameraSize;
		return photo;
	}
}
