/*
 * Persistent manager type with no members beyond those it inherits.
 */
using UnityEngine;

public class CameraEffectsManager : PersistentManager<CameraEffectsManager>
{

}
