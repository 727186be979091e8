using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the pieces and stands placed in the editor's container, moves the current piece with the
/// pointer until the button is released, and saves or loads the arrangement as a JSON level file.
/// </summary>
public class LevelEditor : PersistentManager<LevelEditor> {

	public Transform container;
	public float cameraSize = 9.6f;

	private DragableObject currentDragableObject;

	public DragableObject[] GetAllDragableObjects(){
		List<DragableObject> dragables = new List<DragableObject> ();
		foreach (DragableObject dragable in container.GetComponentsInChildren<DragableObject> ()) {
			if (dragable.GetComponent<Stand> () == null) {
				dragables.Add (dragable);
			}
		}
		return dragables.ToArray ();
	}

	public Stand[] GetAllStands(){
		return container.GetComponentsInChildren<Stand> ();
	}

	public void PutToContainer(Transform trans){
		trans.SetParent (container, true);
	}

	public void SetCurrentDragableObject(DragableObject dragable){
		currentDragableObject = dragable;
	}

	void Update(){
		if (currentDragableObject == null) {
			return;
		}
		Vector3 pointer = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		pointer.z = currentDragableObject.transform.position.z;
		currentDragableObject.transform.position = pointer;
		if (Input.GetMouseButtonUp (0)) {
			currentDragableObject = null;
		}
	}

	/// <summary>
	/// The level is named after the file, as LevelManager names the shipped levels.
	/// </summary>
	public void Save(string path){
		JSONLevel level = new JSONLevel ();
		level.name = Path.GetFileNameWithoutExtension (path);
		level.cameraSize = cameraSize;
		level.CaptureFromLevelEditor ();
		level.SaveToFile (path);
	}

	/// <summary>
	/// Replaces the container's content with the file's pieces and stands and moves the ground to
	/// the stored place.
	/// </summary>
	public void Load(string path){
		JSONLevel level = JSONLevel.LoadFromFile (path);
		cameraSize = level.cameraSize;
		currentDragableObject = null;
		for (int i = container.childCount - 1; i >= 0; i--) {
			DestroyImmediate (container.GetChild (i).gameObject);
		}

		foreach (LevelObjectEntry entry in level.dragableObjectEntries) {
			CreatePiece (entry);
		}
		foreach (LevelObjectEntry entry in level.standEntries) {
			DragableObject stand = CreatePiece (entry);
			stand.gameObject.AddComponent<Stand> ().spawnSubstance = false;
		}

		GameObject ground = GameObject.FindGameObjectWithTag ("GROUND_LEVEL");
		ground.transform.position = level.ground.position;
		ground.transform.rotation = Quaternion.Euler (level.ground.rotation);
	}

	/// <summary>
	/// Same set-up as a piece dragged from the palette (LevelEditorUIHandle), placed where the
	/// entry says. The prefab path follows the piece name: Dragables/group/group_index/name.
	/// </summary>
	private DragableObject CreatePiece(LevelObjectEntry entry){
		string[] parsedName = entry.name.Split (new char[] { '_' });
		string path = "Dragables/" + parsedName[0] + "/" + parsedName[0] + "_" + parsedName[1] + "/" + entry.name;
		DragableObject instance = Instantiate (Resources.Load<DragableObject> (path));
		instance.name = entry.name;
		instance.canDrag = false;
		instance.transform.position = entry.position;
		instance.transform.rotation = Quaternion.Euler (entry.rotation);
		// Placed at once at full size, so the flips below are not undone by the pop-in.
		instance.GetComponent<AnimationScale> ().SkipAnimation ();
		instance.gameObject.AddComponent<LevelEditorDragableObject> ().SetFlips (entry.flipX, entry.flipY);

		SubstanceType substanceType = SubstanceManager.suffixToSubstance [ObjectsNameParser.GetObjectSubstance (entry.name)];
		Substance substanceCom = instance.gameObject.AddComponent (SubstanceManager.GetSubstanceComponent (substanceType)) as Substance;
		SubstanceManager.CopyParameters (SubstanceManager.GetSubstanceTemplate (substanceType), substanceCom);
		substanceCom.Initialize ();

		PutToContainer (instance.transform);
		return instance;
	}
}
