using UnityEngine;
using UnityEngine.UI;

public class PlatformDependantImage : MonoBehaviour
{
	public Image targetImage;
	public Sprite iOS;
	public Sprite android;
	
	void OnEnable()
	{
#if UNITY_IOS
		targetImage.sprite = iOS;
#else
		targetImage.sprite = android;
#endif
		targetImage.SetNativeSize();
	}
}
