using UnityEngine;

/// <summary>
/// The first instance to initialize becomes self; later duplicates are destroyed during their own
/// Initialize.
/// </summary>
public class PersistentManager<T> : Manager where T : Manager {

	public static T self;

	public static T findSelf{
		get{ 
			// Falls back to a scene search, which works before Initialize has run.
			if (self != null) {
				return self;				
			} else {
				self = FindObjectOfType<T> ();
				return self;
			}
		}
	}

	public override void Initialize ()
	{
		// findSelf may already have set self to this manager before its Initialize.
		if (self == null || self == this) {
			self = (this as T);
			// Only root objects can be kept across scenes, so a parented manager is reloaded with
			// its scene.
			if (transform.parent == null && doNotDestroyOnLoad == true) {
				DontDestroyOnLoad (gameObject);	
			}
		} else if (self != this) {
			DestroyImmediate (gameObject);
		}
	}
}
