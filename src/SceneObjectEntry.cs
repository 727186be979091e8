/*
 * Serializable entry describing a prefab to place, with its position (defaulting to the origin)
 * and rotation.
 */
using UnityEngine;

[System.Serializable]
public class SceneObjectEntry
{
    public GameObject prefab;
    public Vector3 position = Vector3.zero;
    public Vector3 rotation;
}
