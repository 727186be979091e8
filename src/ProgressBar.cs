/*
 * Drives a filler RectTransform to a percentage of this object's own width, at full height. The
 * change is either instant or linearly eased over valueChangeTime. Each call stops any running
 * ease first, so only the latest value wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public RectTransform filler;
    public float maxLen = 520f;
    public float valueChangeTime = .15f;

    /// <summary>
    /// Moves the filler size to the target over valueChangeTime.
    /// </summary>
    IEnumerator ChangeValue(Vector2 target)
    {
        Vector2 start = filler.sizeDelta;
        // If valueChangeTime is 0 the loop is skipped; the assignment after it snaps to the exact
        // target, since t rarely lands on valueChangeTime.
        for (float t = 0f; t < valueChangeTime; t += Time.deltaTime)
        {
            filler.sizeDelta = Vector2.Lerp(start, target, t / valueChangeTime);
            yield return null;
        }
        filler.sizeDelta = target;
    }

    public virtual void SetValue(float valuePCT, bool instant = false)
    {
        // The size is read each call, so layout changes are picked up; e.g. 50 on a 520-wide rect
        // gives a 260-wide filler.
        var maxWidth = ((RectTransform)transform).rect.width;
        var maxHeight = ((RectTransform)transform).rect.height;
        var ourWidth = maxWidth * valuePCT / 100;

        if (instant)
        {
            StopAllCoroutines();
            filler.sizeDelta = new Vector2(ourWidth, maxHeight);
            return;
        }

        StopAllCoroutines();
        StartCoroutine(ChangeValue(new Vector2(ourWidth, maxHeight)));
    }
}
