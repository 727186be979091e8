using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A map's button on its MapsRegion: one of the open, unlockable and locked looks, the stars
/// record, and a marker on the furthest unlocked map.
/// </summary>
public class MapButton : MonoBehaviour {

	public Text mapNameText;
	public GameObject openState, unlockableState, lockedState;
	public GameObject currentMarker;
	/// <summary>
	/// The first starsRecord of them are shown.
	/// </summary>
	public GameObject[] stars;

	private MapsRegion region;
	private string mapID;

	public void Show(MapsRegion region, string mapID, bool open, bool unlockable, int starsRecord, bool current){
		this.region = region;
		this.mapID = mapID;
		int number = 0;
		// "08" is shown as "8", like LevelManager.parsedLevelName.
		mapNameText.text = int.TryParse (mapID, out number) ? number.ToString () : mapID;
		openState.SetActive (open);
		unlockableState.SetActive (!open && unlockable);
		lockedState.SetActive (!open && !unlockable);
		currentMarker.SetActive (current);
		for (int i = 0; i < stars.Length; i++) {
			stars [i].SetActive (i < starsRecord);
		}
	}

	public void OnClick(){
		region.OnMapClicked (mapID);
	}
}
