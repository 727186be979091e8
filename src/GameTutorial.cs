using UnityEngine;

/// <summary>
/// Marks the tutorial box of the first levels (Resources "Special/Tutorial1", "Special/Tutorial2"),
/// so the level-completed screen can find and remove it.
/// </summary>
public class GameTutorial : MonoBehaviour {
}
