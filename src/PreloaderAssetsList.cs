/*
 * An asset that holds the Resources paths the preloader loads.
 */
using UnityEngine;

[CreateAssetMenuAttribute]
public class PreloaderAssetsList : ScriptableObject
{
	public string[] list;
}
