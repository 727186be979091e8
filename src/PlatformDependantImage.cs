using UnityEngine;
using UnityEngine.UI;

public class PlatformDependantImage : MonoBehaviour
{
	public Image targetImage;
	public Sprite iOS;
	public Sprite android;
	
	void OnEnable()
	{
		// Always shows the android sprite; iOS is never assigned here.
		targetImage.sprite = android;
		targetImage.SetNativeSize();
	}
}
