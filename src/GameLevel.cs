using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level in the older asset format: the bar entries, the scene prefabs and the stands, each with
/// its substance.
/// </summary>
[CreateAssetMenuAttribute]
public class GameLevel : ScriptableObject
{
	public List<DragableObjectEntry> dragableObjects = new List<DragableObjectEntry>();
	public List<SceneObjectEntry> sceneObjects = new List<SceneObjectEntry>();
	public List<StandEntry> stands = new List<StandEntry>();

	public List<DragableObjectEntry> GetDragableObjects()
	{
		return dragableObjects;
	}

	/// <summary>
	/// Scene prefabs are placed at their entry's position and rotation; stands keep the prefab's
	/// own placement and get their substance from the entry when they start.
	/// </summary>
	public void CreateSceneObjects(Transform container)
	{
		foreach (SceneObjectEntry entry in sceneObjects)
		{
			GameObject sceneObject = Instantiate(entry.prefab);
			sceneObject.transform.SetParent(container, true);
			sceneObject.transform.position = entry.position;
			sceneObject.transform.rotation = Quaternion.Euler(entry.rotation);
		}

		foreach (StandEntry entry in stands)
		{
			GameObject standObject = Instantiate(entry.stand);
			standObject.transform.SetParent(container, true);
			Stand stand = standObject.AddComponent<Stand>();
			stand.substance = entry.substance;
			stand.spawnSubstance = true;
		}
	}
}
