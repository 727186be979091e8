/*
 * Vertically scrolls its own RectTransform by setting anchoredPosition.y, limited to −maxDrag..0.
 * Scroll adds a scaled delta and eases toward it with the easing curve over targetPositionTime.
 * SetScroll and ScrollToTransform jump without easing. currentDrag holds the target every path
 * clamps and writes, so mixed calls stay consistent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scroller : MonoBehaviour
{
    public AnimationCurve easing;
    public float maxDrag = 2600f;
    public float dragDistanceMultiplier = 1.5f;
    public float targetPositionTime = .25f;
    RectTransform rt;
    float currentDrag = 0f;
    Coroutine scrollingRoutine;

    void OnEnable()
    {
        // rt is cached here and read by Scrolling, so Scroll must not run before the first
        // OnEnable.
        rt = (RectTransform)transform;
    }

    public void AlignMaxDragWithTransform(RectTransform target)
    {
        // E.g. anchoredPosition.y 1000 and height 400 give maxDrag 1000 + 260 = 1260.
        maxDrag = target.anchoredPosition.y + target.sizeDelta.y * 0.65f;
    }

    IEnumerator Scrolling(Vector2 targetPosition)
    {
        Vector2 startPos = rt.anchoredPosition;

        var time = 0f;
        while (time < targetPositionTime)
        {
            time = Mathf.MoveTowards(time, targetPositionTime, Time.deltaTime);

            // The curve maps linear progress 0..1 to eased progress, so its shape sets the
            // motion's feel.
            rt.anchoredPosition = Vector2.Lerp(startPos, targetPosition, easing.Evaluate(time / targetPositionTime));

            yield return null;
        }
    }

    public void Scroll(float distance)
    {
        distance *= dragDistanceMultiplier;
        if (scrollingRoutine != null)
            StopCoroutine(scrollingRoutine);
        // E.g. currentDrag −100 and distance −50 × 1.5 = −75 gives −175; any positive total clamps
        // to 0.
        currentDrag = Mathf.Clamp(currentDrag + distance, -maxDrag, 0f);
        scrollingRoutine = StartCoroutine(Scrolling(new Vector2(0f, currentDrag)));
    }

    public void ScrollToTransform(Transform t)
    {
        // Uses the world-space y difference, negated, and SetScroll then clamps it into range.
        var delta = t.position - transform.position;
        SetScroll(-delta.y);
    }

    /// <summary>
    /// Jumps immediately, with no easing; a running ease is stopped.
    /// </summary>
    public void SetScroll(float value)
    {
        if (scrollingRoutine != null)
            StopCoroutine(scrollingRoutine);
        currentDrag = Mathf.Clamp(value, -maxDrag, 0f);
        ((RectTransform)transform).anchoredPosition = new Vector2(0f, currentDrag);
    }
}
