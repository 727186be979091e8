/*
 * Serializable record pairing a UI handle with a substance type; the constructor sets both, and
 * scale starts at 1 and is returned unchanged by GetRealScale.
 */
using UnityEngine;

[System.Serializable]
public class DragableObjectEntry
{
	public const float SCALE_MULTIPLIER = 0.5f;

    public ObjectUIHandle uiHandle;
    public SubstanceType substance;

    public float scale = 1;

    public DragableObjectEntry(ObjectUIHandle handle, SubstanceType subType)
    {
        uiHandle = handle;
        substance = subType;
    }

	public float GetRealScale(){
		return scale;
	}
}
