// Stand-in for UnityEngine (engine core): Unity's serialisation rules (public or [SerializeField] fields of primitives,
// strings, enums, engine structs, Object references, List/array of them, [Serializable] classes), the cloner behind
// Instantiate, and the reflection calls of messages (Awake, Start, Update, ..., SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serializer
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();
		static readonly Dictionary<Type, bool> s_PlainStruct = new Dictionary<Type, bool>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static object NewInstance(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		internal static FieldInfo[] Fields(Type type)
		{
			lock (s_Fields)
			{
				FieldInfo[] r;
				if (s_Fields.TryGetValue(type, out r)) return r;
				List<FieldInfo> l = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Declared))
					{
						if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
						// Auto-property backing fields are skipped even when marked [field:
						// SerializeField], which Unity does serialize.
						if (f.Name.Contains("k__BackingField")) continue;
						bool marked = f.IsDefined(typeof(SerializeField), true);
						if (!f.IsPublic && !marked) continue;
						if (!IsSerializableType(f.FieldType)) continue;
						l.Add(f);
					}
				r = l.ToArray();
				s_Fields[type] = r;
				return r;
			}
		}

		internal static bool IsSerializableType(Type t)
		{
			lock (s_Serializable)
			{
				bool r;
				if (s_Serializable.TryGetValue(t, out r)) return r;
				s_Serializable[t] = false; // guards recursion
				r = Compute(t);
				s_Serializable[t] = r;
				return r;
			}
		}

		static bool Compute(Type t)
		{
			if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
			if (t.IsInterface || t.IsAbstract || t.IsPointer || t.IsByRef) return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsSerializable;
		}

		static bool IsElement(Type e)
		{
			if (e.IsArray) return false;
			if (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) return false;
			return IsSerializableType(e);
		}

		static bool IsPlain(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(decimal)) return true;
			if (!t.IsValueType) return false;
			lock (s_PlainStruct)
			{
				bool r;
				if (s_PlainStruct.TryGetValue(t, out r)) return r;
				s_PlainStruct[t] = false;
				r = true;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!IsPlain(f.FieldType)) { r = false; break; }
				s_PlainStruct[t] = r;
				return r;
			}
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		internal static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null value copies as null here, whereas Unity gives a null array, List or
			// [Serializable] class field a new empty or default instance when it serializes it, so
			// an instantiated copy holds no null there.
			if (v == null) return null;
			Type t = v.GetType();
			if (t == typeof(string) || IsPlain(t)) return v;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object m;
				if (map != null && map.TryGetValue(o, out m)) return m;
				return o;
			}
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) r.Add(CopyValue(item, map, depth));
				return r;
			}
			if (!IsSerializableType(t)) return null;
			if (depth > 10) return null;
			object copy = t.IsValueType ? v : NewInstance(t);
			if (t.IsValueType)
			{
				// v is already a private boxed copy (FieldInfo.GetValue boxes); remap references inside it
				foreach (FieldInfo f in Fields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (ReferenceEquals(srcGo, null) && original is Component comp) srcGo = comp.gameObject;
			if (ReferenceEquals(srcGo, null))
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = Build(srcGo, null, map, made);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component) Serializer.CopyFields(kv.Key, kv.Value, map, 0);
			root.name = srcGo.name + "(Clone)";

			Transform rt = root.m_Transform, st = srcGo.m_Transform;
			Engine.s_DeferLifecycle++;
			try
			{
				foreach (GameObject g in made) Engine.Register(g);
				if (parent != null)
				{
					rt.SetParent(parent, false);
					if (worldStays && !position.HasValue) { rt.position = st.position; rt.rotation = st.rotation; }
				}
				else if (!ReferenceEquals(st.m_Parent, null))
				{
					rt.m_LocalPosition = st.position; rt.m_LocalRotation = st.rotation;
				}
				if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
			}
			finally { Engine.s_DeferLifecycle--; }
			Engine.RefreshTree(root);
			return map[original];
		}

		static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject g = new GameObject(src.name, src.m_Transform is RectTransform);
			g.tag = src.tag;
			g.layer = src.layer;
			g.m_ActiveSelf = src.m_ActiveSelf;
			made.Add(g);
			map[src] = g;
			map[src.m_Transform] = g.m_Transform;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component cc = (Component)Serializer.NewInstance(c.GetType());
				g.Attach(cc);
				map[c] = cc;
			}
			if (parent != null) { g.m_Transform.m_Parent = parent; parent.m_Children.Add(g.m_Transform); }
			foreach (Transform ch in src.m_Transform.m_Children)
				if (!ch.m_GameObject.m_Destroyed) Build(ch.m_GameObject, g.m_Transform, map, made);
			return g;
		}
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> s_NoArg = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Any = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			lock (s_NoArg)
			{
				if (s_NoArg.TryGetValue((type, name), out m)) return m;
				for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				{
					m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
					if (m != null) break;
				}
				s_NoArg[(type, name)] = m;
				return m;
			}
		}

		static MethodInfo[] FindAll(Type type, string name)
		{
			lock (s_Any)
			{
				MethodInfo[] r;
				if (s_Any.TryGetValue((type, name), out r)) return r;
				List<MethodInfo> l = new List<MethodInfo>();
				HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Declared))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && seen.Add(m.GetBaseDefinition()))
							l.Add(m);
				r = l.ToArray();
				s_Any[(type, name)] = r;
				return r;
			}
		}

		/// <summary>Calls a parameterless message if the object's class declares it; returns its result.</summary>
		internal static object Send(object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return null;
			return Invoke(m, target, null, name);
		}

		internal static bool SendWithValue(object target, string name, object value)
		{
			MethodInfo[] ms = FindAll(target.GetType(), name);
			MethodInfo best = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
				{ if (value != null || best == null) best = m; if (value != null) break; }
				else if (ps.Length == 0 && (value == null || best == null)) { best = m; if (value == null) break; }
			}
			if (best == null) return false;
			Invoke(best, target, best.GetParameters().Length == 1 ? new[] { value } : null, name);
			return true;
		}

		static object Invoke(MethodInfo m, object target, object[] args, string name)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Engine.ReportException(e.InnerException ?? e, target.GetType().Name + "." + name);
				return null;
			}
		}
	}
}
