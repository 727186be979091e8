using UnityEngine;

public class Manager : MonoBehaviour {

	[Header("Manager")]
	public bool initializeOnAwake = false;
	public bool doNotDestroyOnLoad = true;

	public virtual void Initialize(){
	}

	//Jezeli initializeOnAwake false trzeba pamietac aby wywolac manual
	protected virtual void Awake(){
		if (initializeOnAwake) {
			Initialize ();
		}
	}
}
