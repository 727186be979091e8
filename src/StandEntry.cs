/*
 * Serializable pairing of a stand GameObject with a substance type.
 */
using UnityEngine;

[System.Serializable]
public class StandEntry
{
    public GameObject stand;

    public SubstanceType substance;
}
