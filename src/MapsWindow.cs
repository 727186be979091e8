/*
 * Closing this window also runs the menus manager's home-button handler.
 */
using UnityEngine;

public class MapsWindow : ManagedWindow {

	public override void Close ()
	{
		base.Close ();
		PersistentManager<MenusManager>.findSelf.OnHomeButtonClick ();
	}

}
