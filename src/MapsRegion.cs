using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One world on the map: a MapButton per map of the world, in the world's order. A map is open when
/// unlocked; it is unlockable when its previous map is open (in an open world) or when the previous
/// world is open (in a locked world); otherwise it is locked.
/// </summary>
public class MapsRegion : MonoBehaviour {

	public string worldID;
	public List<MapButton> mapButtons = new List<MapButton>();

	void OnEnable(){
		InitializeMaps ();
	}

	public void InitializeMaps(){
		GameWorld world = LevelManager.GetGameWorld (worldID);
		string lastUnlockedMap = LevelManager.GetLastUnlockedMap ();
		for (int i = 0; i < world.maps.Count; i++) {
			string map = world.maps [i];
			mapButtons [i].Show (this, map, GameManager.IsLevelUnlocked (map), IsMapUnlockable (world, map), GameManager.GetLevelStarsRecord (map), map == lastUnlockedMap);
		}
	}

	bool IsMapUnlockable(GameWorld world, string map){
		if (GameManager.IsWorldUnlocked (world.id)) {
			return LevelManager.IsPreviousLevelUnlocked (map);
		}
		return LevelManager.findSelf.IsPreviousWorldUnlocked (world);
	}

	/// <summary>
	/// An open map loads; an unlockable one offers to buy the map, or, in a locked world, unlocks the
	/// world when the stars reach its requiredStars and else offers to buy it; a locked one does nothing.
	/// </summary>
	public void OnMapClicked(string map){
		GameWorld world = LevelManager.GetGameWorld (worldID);
		if (GameManager.IsLevelUnlocked (map)) {
			PersistentManager<GameManager>.findSelf.ResetLevelTries ();
			MainMenuLoadingScreen.LoadMap (map, 2);
		} else if (IsMapUnlockable (world, map)) {
			if (GameManager.IsWorldUnlocked (world.id)) {
				ShopManager.ShowPopup_UnlockLevel (map, false);
			} else if (GameManager.GetTotalStarsCount () >= world.requiredStars) {
				// Earned by winning, as LevelManager.UnlockMapIfPossible does; UnlockWorld refreshes the maps.
				GameManager.UnlockWorld (world.id, true);
			} else {
				ShopManager.ShowPopup_NotEnoughStars (world, GameManager.GetTotalStarsCount (), false);
			}
		}
	}
}
