// Stand-in for UnityEngine (engine core): Object (Unity's null), GameObject, Component, Behaviour, Transform, RectTransform.
// Instantiate clones the whole tree (Serializer.cs); Destroy acts at the end of the frame. GameObjects built as prefabs
// (Resources.AddPrefab / Resources.Add) are assets: not in the scene, no messages; Instantiate of one gives a live clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			Object o = other as Object;
			if (ReferenceEquals(o, null)) return false;
			return this == o;
		}
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- Instantiate ----
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }

		/// <summary>Copy of a non-scene asset (Material, ScriptableObject, Texture2D...); overridden where state is not in serialisable fields.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)Serializer.NewInstance(GetType());
			Serializer.CopyFields(this, copy, null, 0);
			return copy;
		}

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
			if (IsNull(go)) return;
			// A child object marks its whole root tree here; Unity applies DontDestroyOnLoad only
			// to root objects and only warns when given a child.
			go.transform.root.gameObject.m_DontDestroy = true;
		}

		// ---- Find ----
		public static T FindObjectOfType<T>()
		{
			foreach (object o in Engine.FindObjects(typeof(T), false)) return (T)o;
			return default(T);
		}
		public static T[] FindObjectsOfType<T>()
		{
			List<T> r = new List<T>();
			foreach (object o in Engine.FindObjects(typeof(T), false)) r.Add((T)o);
			return r.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal Transform m_Transform;
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroy;
		string m_Tag = "Untagged";
		/// <summary>
		/// A plain field that takes any int; Unity's layer property logs an error for values
		/// outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, (Type[])null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = false;
			if (components != null)
				foreach (Type t in components) if (t == typeof(RectTransform)) rect = true;
			Attach(rect ? new RectTransform() : new Transform());
			Engine.Register(this);
			if (components != null)
				foreach (Type t in components)
					if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}

		// Bare object for the cloner: not registered, no messages.
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			Attach(rect ? new RectTransform() : new Transform());
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			if (c is Transform t)
			{
				m_Transform = t;
				if (m_Components.Count > 0 && m_Components[0] is Transform) m_Components[0] = t;
				else m_Components.Insert(0, t);
			}
			else m_Components.Add(c);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return !m_Destroyed && !m_IsAsset && ActiveInTree; } }
		internal bool ActiveInTree
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		/// <summary>
		/// Any string is accepted as a tag, and null or empty becomes Untagged; Unity throws for a
		/// tag that is not defined in its tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
		/// <summary>
		/// A plain string compare, so an unknown tag just gives false; Unity logs an error for a
		/// tag that is not defined.
		/// </summary>
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
				throw new ArgumentException("AddComponent: not a concrete component type: " + componentType);
			if (componentType == typeof(Transform)) return m_Transform;
			if (componentType == typeof(RectTransform))
			{
				if (m_Transform is RectTransform existing) return existing;
				RectTransform rt = new RectTransform();
				m_Transform.MoveInto(rt);
				Attach(rt);
				return rt;
			}
			Component c = (Component)Serializer.NewInstance(componentType);
			Attach(c);
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			c.RefreshState();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) r.Add(t);
			return r.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (T t in Walk<T>(this, includeInactive)) return t;
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return new List<T>(Walk<T>(this, includeInactive)).ToArray(); }

		static IEnumerable<T> Walk<T>(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.ActiveInTree) yield break;
			foreach (Component c in go.m_Components.ToArray()) if (c is T t && !c.m_Destroyed) yield return t;
			foreach (Transform ch in go.m_Transform.m_Children.ToArray())
				foreach (T t in Walk<T>(ch.m_GameObject, includeInactive)) yield return t;
		}
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in m_Components.ToArray())
					if (c is MonoBehaviour && !c.m_Destroyed && Messages.SendWithValue(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- static finds ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Engine.LiveObjects())
					if (root.m_Transform.m_Parent == null && root.name == parts[0] && root.activeInHierarchy)
					{
						Transform t = root.m_Transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Engine.LiveObjects()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects()) if (go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;
		internal bool m_EnabledState;   // OnEnable called and not yet matched by OnDisable

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}

		internal virtual bool SelfEnabled { get { return true; } }

		/// <summary>Brings Awake/OnEnable/OnDisable in line with the object's state (idempotent).</summary>
		internal void RefreshState()
		{
			if (m_Destroyed || m_GameObject == null || Engine.s_DeferLifecycle > 0) return;
			bool active = m_GameObject.activeInHierarchy;
			if (active && !m_Awoken)
			{
				m_Awoken = true;
				Messages.Send(this, "Awake");
				if (m_Destroyed || m_GameObject.m_Destroyed) return;
				active = m_GameObject.activeInHierarchy;
			}
			bool en = active && SelfEnabled;
			if (en && !m_EnabledState)
			{
				m_EnabledState = true;
				Messages.Send(this, "OnEnable");
			}
			else if (!en && m_EnabledState)
			{
				m_EnabledState = false;
				Messages.Send(this, "OnDisable");
			}
			if (!m_GameObject.activeInHierarchy && this is MonoBehaviour mb) Coroutines.StopAll(mb);
		}

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName, null); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				RefreshState();
			}
		}
		public bool isActiveAndEnabled { get { return m_EnabledState; } }
		internal override bool SelfEnabled { get { return m_Enabled; } }
	}

	public class Transform : Component, IEnumerable
	{
		[SerializeField] internal Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public bool hasChanged { get; set; }

		internal void MoveInto(Transform t)
		{
			t.m_LocalPosition = m_LocalPosition; t.m_LocalRotation = m_LocalRotation; t.m_LocalScale = m_LocalScale;
			t.m_Parent = m_Parent;
			if (m_Parent != null) { int i = m_Parent.m_Children.IndexOf(this); if (i >= 0) m_Parent.m_Children[i] = t; }
			foreach (Transform c in m_Children) { c.m_Parent = t; t.m_Children.Add(c); }
			m_Children.Clear();
			m_Parent = null;
			m_Destroyed = true;
		}

		// ---- hierarchy ----
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == null) p = null;
			if (ReferenceEquals(p, m_Parent)) return;
			for (Transform t = p; t != null; t = t.m_Parent)
				if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: cannot parent a transform to itself or its child"); return; }
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				m_LocalScale = p == null ? ws : Vector3.Scale(ws, Inv(p.lossyScale));
			}
			if (p != null && p.m_GameObject.m_IsAsset && !m_GameObject.m_IsAsset) Engine.MarkAsset(m_GameObject);
			Engine.RefreshTree(m_GameObject);
		}
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}
		public void SetSiblingIndex(int index)
		{
			// A root transform is left where it is; in Unity this reorders the root objects of the
			// scene.
			if (m_Parent == null) return;
			List<Transform> l = m_Parent.m_Children;
			l.Remove(this);
			if (index < 0) index = 0;
			if (index > l.Count) index = l.Count;
			l.Insert(index, this);
		}
		public Transform Find(string n)
		{
			if (n == null) return null;
			Transform cur = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in cur.m_Children) if (c.m_GameObject.name == part) { next = c; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		// ---- space ----
		static Vector3 Inv(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		/// <summary>
		/// A per-axis product of the local scales that ignores rotation; Unity derives lossyScale
		/// from the world matrix, so under rotated, non-uniformly scaled parents the two can
		/// differ.
		/// </summary>
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 v = m_Parent == null ? w : m_Parent.InverseTransformPoint(w);
			return Vector3.Scale(Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition), Inv(m_LocalScale));
		}
	}

	/// <summary>UI transform; layout is not computed: anchoredPosition is localPosition.xy, rect comes from sizeDelta and pivot.</summary>
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Rect rect { get { return new Rect(-m_SizeDelta.x * pivot.x, -m_SizeDelta.y * pivot.y, m_SizeDelta.x, m_SizeDelta.y); } }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
