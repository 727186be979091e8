/*
 * Bar item that, on a drag, either spawns a T or scrolls the parent horizontal layout, chosen by
 * the drag direction. Update records where the mouse was pressed. OnBeginDrag compares that point
 * with the drag start: a mostly downward move instantiates T and raises the static OnObjectCreated
 * event. Any other move switches on layout dragging, which Drag turns into x-delta scrolls until
 * the mouse is released. Enabled instances are tracked in a static set per T.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIOnDragInstantiate<T> : MonoBehaviour where T:MonoBehaviour
{
    public T objectToSpawn;

    protected Selectable selectable;

    /// <summary>
    /// Static in a generic class, so each T has its own set shared by all its instances.
    /// </summary>
    static HashSet<UIOnDragInstantiate<T>> active = new HashSet<UIOnDragInstantiate<T>>();

    /// <summary>
    /// Shared by every creator of the same T, so handlers must check the creator argument to react
    /// only to their own spawns.
    /// </summary>
    public static System.Action<T, UIOnDragInstantiate<T>> OnObjectCreated;

    public static UIOnDragInstantiate<T>[] GetAllActiveInstances()
    {
        // Returns a copy, so callers can iterate while instances enable or disable.
        var mas = new UIOnDragInstantiate<T>[active.Count];
        active.CopyTo(mas);

        return mas;
    }

    EventTrigger.Entry dragEntry;
    EventTrigger.Entry beginDragEntry;

    protected virtual void OnEnable()
    {
        selectable = GetComponent<Selectable>();
        active.Add(this);

        // Entries are built once and reused, so re-enabling does not stack duplicate listeners.
        if (dragEntry == null)
        {
            dragEntry = new EventTrigger.Entry();
            dragEntry.eventID = EventTriggerType.Drag;
            dragEntry.callback.AddListener(Drag);
        }

        if (beginDragEntry == null)
        {
            beginDragEntry = new EventTrigger.Entry();
            beginDragEntry.eventID = EventTriggerType.BeginDrag;
            beginDragEntry.callback.AddListener(OnBeginDrag);
        }

        var trigger = GetComponent<EventTrigger>();
        // Needs an EventTrigger on the same object; any triggers set on it elsewhere are removed
        // before the two entries are added.
        trigger.triggers.Clear();

            trigger.triggers.Add(dragEntry);
            trigger.triggers.Add(beginDragEntry);

    }

    protected virtual void OnDisable()
    {
        active.Remove(this);
    }


    protected Vector2 mouseStartPos = Vector2.zero;

    /// <summary>
    /// E.g. (0, −10) is 90° from both axes with y &lt; 0, so true; (10, −2) is about 11° from +x,
    /// so false; any upward move is false.
    /// </summary>
    bool IsMoveVertical(Vector2 dir)
    {
        Vector2 d1 = dir.normalized;

        float angle = Vector2.Angle(new Vector2(1f, 0f), d1);
        float angle2 = Vector2.Angle(new Vector2(-1f, 0f), d1);
        return (dir.y < 0f && angle > 15f && angle2 > 15f);
    }

    protected Vector2 dragStartPos = Vector2.zero;

    protected virtual void Update()
    {
        // Only recorded while the component is enabled, because Update does not run otherwise.
        if (Input.GetMouseButtonDown(0))
        {
            mouseStartPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Release ends layout dragging, so the next drag must choose again in OnBeginDrag.
            shouldDragLayout = false;
        }
    }

    float mouseDragOffset
    {
        get
        {
            return Input.mousePosition.x - dragStartPos.x;
        }
    }

    bool shouldDragLayout = false;

    public void Drag(BaseEventData eventData)
    {
        // Drags that spawned an object, or started with touchCount other than 1, never scroll.
        if (!shouldDragLayout)
            return;

        // The parent must carry a ScrollableHorizontalLayout.
        var scroller = transform.parent.GetComponent<ScrollableHorizontalLayout>();
        scroller.Scroll(mouseDragOffset);

        dragStartPos = Input.mousePosition;
    }

    public void OnBeginDrag(BaseEventData eventData)
    {
        if (!this.enabled)
            return;

        dragStartPos = Input.mousePosition;

        // With a count other than 1 nothing is spawned and shouldDragLayout keeps its old value.
        if (Inputs.touchCount == 1)
        {
            if (IsMoveVertical(dragStartPos - mouseStartPos))
            {
                shouldDragLayout = false;
                CreateObject();
            }
            else
            {
                shouldDragLayout = true;
                dragStartPos = Input.mousePosition;
            }
        }
    }

    public void CreateObject()
    {
        // Setup of the new object is left to OnObjectCreated handlers, which run right after
        // instantiation.
        var obj = Instantiate(objectToSpawn);
        if (OnObjectCreated != null)
            OnObjectCreated(obj, this);
    }

    public virtual void EnableInteraction()
    {
        // Toggling enabled also runs OnEnable or OnDisable, updating the active set and rebinding
        // the triggers.
        this.enabled = true;
    }

    public virtual void DisableInteraction()
    {
        this.enabled = false;
    }
}
