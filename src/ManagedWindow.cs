/*
 * Reports window visibility to WindowManager: enabling registers the window as open, disabling
 * registers it as closed, and Close only deactivates it.
 */
using UnityEngine;

public class ManagedWindow : MonoBehaviour{

	protected virtual void OnEnable(){
		WindowManager.RegisterWindowOpen (this);
	}

	protected virtual void OnDisable(){
		WindowManager.RegisterWindowClose (this);
	}

	public bool IsOpen(){
		return gameObject.activeSelf;
	}

	public virtual void Close(){
		gameObject.SetActive (false);
	}

}
