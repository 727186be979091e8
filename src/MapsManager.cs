using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Refreshes every world's region on the map; the regions also refresh themselves whenever the maps
/// window opens.
/// </summary>
public class MapsManager : PersistentManager<MapsManager> {

	/// <summary>
	/// Listed here because the regions sit in the maps window, which is often closed, and
	/// FindObjectsOfType sees active objects only.
	/// </summary>
	public List<MapsRegion> regions = new List<MapsRegion>();

	public override void Initialize ()
	{
		base.Initialize ();
		foreach (MapsRegion region in regions) {
			region.InitializeMaps ();
		}
	}
}
