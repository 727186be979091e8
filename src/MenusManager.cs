using System.Collections;
using UnityEngine;

/// <summary>
/// Main menu navigation: the home screen and the maps window sit side by side in one sliding
/// content; Play opens the maps window and slides to it, Home closes it and slides back.
/// </summary>
public class MenusManager : PersistentManager<MenusManager> {

	[Header("Okna")]
	public MapsWindow mapsWindow;
	/// <summary>
	/// Hidden once the ads are removed.
	/// </summary>
	public GameObject noAdsButton;

	[Header("Przesuwanie")]
	public RectTransform slidingContent;
	public Vector2 homePosition;
	public Vector2 mapPosition;
	public float slideTime = 0.5f;

	private Coroutine slide;

	public override void Initialize ()
	{
		base.Initialize ();
		noAdsButton.SetActive (!GameManager.IsNoAdsEnabled ());
	}

	public void OnPlayButtonClicked(){
		mapsWindow.gameObject.SetActive (true);
		SlideTo (mapPosition);
	}

	/// <summary>
	/// Used when coming back from a level with MainMenu.returnToMap set.
	/// </summary>
	public void SlideToMapInstant(){
		StopSlide ();
		mapsWindow.gameObject.SetActive (true);
		slidingContent.anchoredPosition = mapPosition;
	}

	/// <summary>
	/// MapsWindow.Close has already closed the window when it calls this; closing it again here
	/// covers a home button outside the window.
	/// </summary>
	public void OnHomeButtonClick(){
		mapsWindow.gameObject.SetActive (false);
		SlideTo (homePosition);
	}

	public void OpenShop(){
		PersistentManager<ShopManager>.findSelf.Open ();
	}

	void StopSlide(){
		if (slide != null) {
			StopCoroutine (slide);
			slide = null;
		}
	}

	void SlideTo(Vector2 target){
		StopSlide ();
		slide = StartCoroutine (Slide (slidingContent.anchoredPosition, target));
	}

	IEnumerator Slide(Vector2 from, Vector2 to){
		float time = 0f;
		while (time < slideTime) {
			time += Time.deltaTime;
			slidingContent.anchoredPosition = Vector2.Lerp (from, to, time / slideTime);
			yield return null;
		}
		slidingContent.anchoredPosition = to;
		slide = null;
	}
}
