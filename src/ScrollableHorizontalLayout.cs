using System.Collections;
using UnityEngine;

/// <summary>
/// Horizontal counterpart of Scroller for the objects bar: lays the active children out left to
/// right and scrolls them sideways; currentDrag stays between -(content width - view width) and 0.
/// </summary>
public class ScrollableHorizontalLayout : MonoBehaviour
{
    public float spacing = 20f;
    public float padding = 20f;
    public float dragDistanceMultiplier = 1.5f;
    public float targetPositionTime = .25f;
    RectTransform rt;
    float currentDrag = 0f;
    float contentWidth = 0f;
    Coroutine scrollingRoutine;

    void OnEnable()
    {
        rt = (RectTransform)transform;
    }

    void Update()
    {
        Arrange();
    }

    /// <summary>
    /// Sibling order gives the order on the bar; hidden children leave no gap.
    /// </summary>
    void Arrange()
    {
        float x = padding;
        for (int i = 0; i < transform.childCount; i++)
        {
            RectTransform child = transform.GetChild(i) as RectTransform;
            if (!child.gameObject.activeSelf)
                continue;
            // Flipped handles have a negative x scale.
            float width = child.sizeDelta.x * Mathf.Abs(child.localScale.x);
            child.anchoredPosition = new Vector2(x + width / 2f, child.anchoredPosition.y);
            x += width + spacing;
        }
        contentWidth = x - spacing + padding;
    }

    float maxDrag
    {
        get
        {
            return Mathf.Max(contentWidth - ((RectTransform)transform.parent).rect.width, 0f);
        }
    }

    IEnumerator Scrolling(Vector2 targetPosition)
    {
        Vector2 startPos = rt.anchoredPosition;

        var time = 0f;
        while (time < targetPositionTime)
        {
            time = Mathf.MoveTowards(time, targetPositionTime, Time.deltaTime);

            rt.anchoredPosition = Vector2.Lerp(startPos, targetPosition, time / targetPositionTime);

            yield return null;
        }
    }

    /// <summary>
    /// Distance is scaled by dragDistanceMultiplier; the previous ease is stopped before a new one
    /// starts.
    /// </summary>
    public void Scroll(float distance)
    {
        distance *= dragDistanceMultiplier;
        Arrange();
        if (scrollingRoutine != null)
            StopCoroutine(scrollingRoutine);
        currentDrag = Mathf.Clamp(currentDrag + distance, -maxDrag, 0f);
        scrollingRoutine = StartCoroutine(Scrolling(new Vector2(currentDrag, rt.anchoredPosition.y)));
    }
}
