/*
 * Holds the bar of level objects as children of objectsRoot. It adds, counts, clears and
 * seed-shuffles them, and turns horizontal mouse drags into calls on the scroller. StartDrag must
 * run before PerformDrag so the first delta is measured from the press point.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class ObjectsBar : MonoBehaviour
{
    public Transform objectsRoot;
    public RectTransform barRect;
    public ScrollableHorizontalLayout scroller;

    public int GetObjectsCount()
    {
        return objectsRoot.childCount;
    }

	public static float GetBarMinX(){
		return 0;
	}

    public void Clear()
    {
        // Destroy takes effect at the end of the frame, so GetObjectsCount still includes these
        // children until then.
        for (int i = objectsRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(objectsRoot.GetChild(i).gameObject);
        }
    }

    public void RandomizeObjectsPositions()
    {
        // Seeded from the level's seed, so the same seed gives the same order. Each pass moves
        // child i to a random index, which shifts the others, so a child can be moved more than
        // once.
        System.Random random = new System.Random (LevelManager.currentRandomSeed);
        for (int i = 0; i < objectsRoot.childCount; i++){
            objectsRoot.GetChild(i).SetSiblingIndex(random.Next(0, objectsRoot.childCount));
        }
    }

    public void Add(GameObject go)
    {
        // Passing false keeps the object's local layout values rather than its world position.
        go.transform.SetParent(objectsRoot, false);
    }


    float mouseDragOffset
    {
        get
        {
            return Input.mousePosition.x - dragMousePos.x;
        }
    }

    Vector2 dragMousePos = Vector2.zero;

    public void StartDrag(BaseEventData data)
    {
        dragMousePos = Input.mousePosition;
    }

    /// <summary>
    /// Scrolls by the x change since the previous event, then resets the reference, e.g. press at
    /// 100 and move to 130 scrolls 30, then moving to 120 scrolls −10.
    /// </summary>
    public void PerformDrag(BaseEventData data)
    {
        scroller.Scroll(mouseDragOffset);
        dragMousePos = Input.mousePosition;
    }
}
