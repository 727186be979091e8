using UnityEngine;

/// <summary>
/// A fixed object the pieces are stacked on. With spawnSubstance it adds its substance component
/// itself when it starts; LevelManager turns that off because it adds the substance on its own.
/// </summary>
public class Stand : MonoBehaviour {

	public bool spawnSubstance = true;
	public SubstanceType substance;

	void Start(){
		if (spawnSubstance) {
			Substance substanceCom = (Substance)gameObject.AddComponent (SubstanceManager.GetSubstanceComponent (substance));
			SubstanceManager.CopyParameters (SubstanceManager.GetSubstanceTemplate (substance), substanceCom);
			substanceCom.Initialize ();
		}
	}
}
