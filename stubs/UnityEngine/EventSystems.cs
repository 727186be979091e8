// Stand-in for UnityEngine.EventSystems: EventSystem, event data, input modules, EventTrigger, the drag handlers.
// No raycasting: the host fires UI events itself, e.g. ExecuteEvents.Execute(target, data, ExecuteEvents.dragHandler).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
	}

	public class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public BaseInputModule currentInputModule
		{
			get
			{
				// With no EventSystem, or one without a module, this gives a shared fallback
				// module that reads the plain Input. Unity's BaseEventData takes its EventSystem's
				// module directly.
				if (m_EventSystem != null && m_EventSystem.currentInputModule != null) return m_EventSystem.currentInputModule;
				return BaseInputModule.Fallback;
			}
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}

	public class BaseInput : UIBehaviour
	{
		public virtual Vector2 mousePosition { get { return Input.mousePosition; } }
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		BaseInput m_Input;
		public BaseInput inputOverride;

		/// <summary>The module's input (a BaseInput component added to its object on first use).</summary>
		public BaseInput input
		{
			get
			{
				if (inputOverride != null) return inputOverride;
				if (m_Input == null)
				{
					m_Input = GetComponent<BaseInput>();
					if (m_Input == null && gameObject != null) m_Input = gameObject.AddComponent<BaseInput>();
				}
				return m_Input;
			}
		}

		// Used when an event is made without an EventSystem: reads the plain Input.
		sealed class FallbackModule : BaseInputModule { }
		static FallbackModule s_Fallback;
		static BaseInput s_FallbackInput;
		internal static BaseInputModule Fallback
		{
			get
			{
				if (s_Fallback == null)
				{
					s_FallbackInput = new BaseInput();
					s_Fallback = new FallbackModule { inputOverride = s_FallbackInput };
				}
				return s_Fallback;
			}
		}
	}

	public abstract class PointerInputModule : BaseInputModule { }
	public class StandaloneInputModule : PointerInputModule
	{
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;
		/// <summary>The active EventSystem (the last enabled one).</summary>
		public static EventSystem current { get { return s_Current; } set { s_Current = value; } }

		public GameObject firstSelectedGameObject;
		GameObject m_Selected;
		public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }

		protected override void OnEnable()
		{
			s_Current = this;
			if (firstSelectedGameObject != null && m_Selected == null) m_Selected = firstSelectedGameObject;
		}
		protected override void OnDisable()
		{
			// Disabling the current system leaves none current, even if another is still enabled.
			// Unity keeps a list of enabled systems and falls back to the next one.
			if (s_Current == this) s_Current = null;
		}
	}

	public enum EventTriggerType
	{
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
		UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
		Submit = 15, Cancel = 16
	}

	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

	/// <summary>
	/// Only begin-drag and drag events reach the entries here. Unity's EventTrigger handles every
	/// EventTriggerType, so entries for click, drop and the rest never fire in this stub.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IBeginDragHandler, IDragHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField] List<Entry> m_Delegates;
		public List<Entry> triggers
		{
			get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
			set { m_Delegates = value; }
		}

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry e in triggers.ToArray())
				if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
		}

		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
	}

	/// <summary>Sends an event to every handler component of the target object that is active and enabled.</summary>
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag((PointerEventData)d); } }
		public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag((PointerEventData)d); } }

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in target.GetComponents<Component>())
			{
				if (!(c is T h)) continue;
				if (c is Behaviour b && !b.isActiveAndEnabled) continue;
				try { functor(h, eventData); }
				catch (Exception e) { Engine.ReportException(e, c.GetType().Name + " event handler"); }
				any = true;
			}
			return any;
		}
	}
}
