/*
 * Turns a UI element into a spawner for the level editor. Dragging it creates a copy of a prefab
 * at the pointer, gives the copy the substance component matching the prefab's name, and hands it
 * to the level editor as the object being dragged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelEditorUIHandle : MonoBehaviour
{
    public DragableObject objectToInstantiate;

    private void OnDragStarted (BaseEventData data)
    {
        DragableObject instance = Instantiate(objectToInstantiate);
        // Casting to Vector2 drops the camera-derived z, leaving the instance at z 0.
        instance.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(data.currentInputModule.input.mousePosition);
        instance.BeginDrag(Vector3.zero);
        instance.gameObject.AddComponent<LevelEditorDragableObject>();
        instance.canDrag = false;
        // Replaces the name Instantiate gives the copy, so the instance carries the prefab's exact
        // name.
        instance.name = objectToInstantiate.name;

        // The prefab's substance suffix is mapped to a substance and then to a component type. The
        // template's parameters are copied in before Initialize runs.
        Substance substanceCom = instance.gameObject.AddComponent(SubstanceManager.GetSubstanceComponent(SubstanceManager.suffixToSubstance[ObjectsNameParser.GetObjectSubstance(objectToInstantiate)])) as Substance;
        SubstanceManager.CopyParameters(SubstanceManager.GetSubstanceTemplate(SubstanceManager.suffixToSubstance[ObjectsNameParser.GetObjectSubstance(objectToInstantiate)]), substanceCom);
        substanceCom.Initialize();

        LevelEditor.findSelf.PutToContainer(instance.transform);
        LevelEditor.findSelf.SetCurrentDragableObject(instance);
    }

    /// <summary>
    /// Needs an EventTrigger on the same object. Clearing the list drops any entries set in the
    /// inspector, leaving only this BeginDrag entry.
    /// </summary>
    private void Awake ()
    {
        EventTrigger eventTrigger = gameObject.GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.BeginDrag;
        entry.callback.AddListener(OnDragStarted);

        eventTrigger.triggers.Clear();
        eventTrigger.triggers.Add(entry);
    }
}
