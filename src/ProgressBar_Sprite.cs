/*
 * Variant that shows progress by swapping the image to one of the states sprites, ignoring instant
 * and the filler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar_Sprite : ProgressBar {

    public Image img;
    public Sprite[] states;

    public override void SetValue(float valuePCT, bool instant)
    {
        // Rounds up, e.g. 5 states at 30% gives ceil(4 × 0.3 = 1.2) = 2; 0% picks index 0 and 100%
        // picks the last.
        var stateIndex = Mathf.CeilToInt((states.Length - 1) * (valuePCT / 100f));
        img.sprite = states[stateIndex];
    }
}
