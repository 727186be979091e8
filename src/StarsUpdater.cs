/*
 * Shows the total star count, with zeros written as the letter O, set on enable and refreshed
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsUpdater : MonoBehaviour {

    public Text text;
    void OnEnable()
    {
        text.text = GameManager.GetTotalStarsCount().ToString().Replace('0', 'O');
    }

    void Update()
    {
        text.text = GameManager.GetTotalStarsCount().ToString().Replace('0', 'O');
    }
}
