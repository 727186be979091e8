using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the windows that are open now, in the order they were opened; ManagedWindow reports each
/// enable and disable here.
/// </summary>
public static class WindowManager {

	public static List<ManagedWindow> openWindows = new List<ManagedWindow>();

	public static void RegisterWindowOpen(ManagedWindow window){
		// Re-enabling an open window moves it to the top instead of listing it twice.
		openWindows.Remove (window);
		openWindows.Add (window);
	}

	public static void RegisterWindowClose(ManagedWindow window){
		openWindows.Remove (window);
	}
}
