/*
 * Spawns objectToSpawn under the mouse, in world space; the Vector2 cast drops depth, so z becomes
 * 0, and a null prefab spawns nothing.
 */
using UnityEngine;

public class UIButtonSpawner : MonoBehaviour {

    public GameObject objectToSpawn;

    public void StartDragging()
    {
        if (objectToSpawn)
        {
            var go = Instantiate(objectToSpawn);
            go.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
}
