/*
 * Holds a level layout as plain serializable data and converts it to and from JSON with
 * JsonUtility. LevelObjectEntry stores one object's name, position, Euler rotation and flip flags.
 * CaptureFromLevelEditor fills the entries from the live level editor. The file and string loaders
 * rebuild a JSONLevel from text in the format SaveToFile writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

[Serializable]
public class LevelObjectEntry
{
	public string name = string.Empty;
	public Vector3 position;
	public Vector3 rotation;
    public bool flipX;
    public bool flipY;
}

[Serializable]
public class JSONLevel
{
	public string name = "JSONLevel";
	public float cameraSize = 9.6f;

	public List<LevelObjectEntry> dragableObjectEntries = new List<LevelObjectEntry>();
	public List<LevelObjectEntry> standEntries = new List<LevelObjectEntry>();

	public LevelObjectEntry ground = new LevelObjectEntry();
	
	public void FillData(string name, float cameraSize, List<LevelObjectEntry> dragableObjects, List<LevelObjectEntry> stands)
	{
		this.name = name;
		this.cameraSize = cameraSize;

		// The caller's lists are stored by reference, not copied, so later changes to them show up
		// in this level.
		this.dragableObjectEntries = dragableObjects;
		this.standEntries = stands;
	}
	
	/// <summary>
	/// Needs an object tagged GROUND_LEVEL and a LevelEditorDragableObject on every dragable object
	/// and stand. It leaves name and cameraSize unchanged, and the ground entry keeps its previous
	/// flip flags.
	/// </summary>
	public void CaptureFromLevelEditor()
	{
		DragableObject[] objects = PersistentManager<LevelEditor>.findSelf.GetAllDragableObjects();
		Stand[] stands = PersistentManager<LevelEditor>.findSelf.GetAllStands();
		GameObject ground = GameObject.FindGameObjectWithTag("GROUND_LEVEL");
		this.ground.position = ground.transform.position;
		this.ground.rotation = ground.transform.rotation.eulerAngles;
		this.ground.name = ground.name;

		dragableObjectEntries.Clear();
		standEntries.Clear();

		foreach(var dragableObject in objects)
		{
			LevelObjectEntry entry = new LevelObjectEntry();
			entry.position = dragableObject.transform.position;
			entry.rotation = dragableObject.transform.rotation.eulerAngles;
			entry.name = dragableObject.name;
            entry.flipX = dragableObject.GetComponent<LevelEditorDragableObject>().flipX;
            entry.flipY = dragableObject.GetComponent<LevelEditorDragableObject>().flipY;
			dragableObjectEntries.Add ( entry );
		}

		foreach(var stand in stands)
		{
			LevelObjectEntry entry = new LevelObjectEntry();
			entry.position = stand.transform.position;
			entry.rotation = stand.transform.rotation.eulerAngles;
			entry.name = stand.name;
            entry.flipX = stand.GetComponent<LevelEditorDragableObject>().flipX;
            entry.flipY = stand.GetComponent<LevelEditorDragableObject>().flipY;
			standEntries.Add ( entry );
		}
	}
	
	public void SaveToFile(string path)
	{
		// Output is pretty-printed, and WriteAllText replaces any existing file at the path.
		var json = JsonUtility.ToJson(this, true);
		File.WriteAllText(path, json);
	}
	
	public static JSONLevel LoadFromFile(string path)
	{
		var json = File.ReadAllText(path);
		return JsonUtility.FromJson<JSONLevel>(json);
	}

	public static JSONLevel LoadFromString(string json)
	{
		return JsonUtility.FromJson<JSONLevel>(json);
	}
}
