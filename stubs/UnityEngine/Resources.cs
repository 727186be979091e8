// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject. Text assets are files under Resources.folder
// (default <AppContext.BaseDirectory>/Resources). Other assets come from a table the host fills: Resources.Add(path,
// asset), or Resources.AddPrefab(path, () => go) to build a prefab as an asset; a path in neither gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string m_Text = "";
		byte[] m_Bytes;
		public TextAsset() { }
		public TextAsset(string text) { m_Text = text ?? ""; }
		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes;
			using (StreamReader r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) m_Text = r.ReadToEnd();
		}
		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Serializer.NewInstance(type);
			Messages.Send(so, "Awake");
			Messages.Send(so, "OnEnable");
			return so;
		}
	}

	public static class Resources
	{
		/// <summary>Host-settable folder of the text assets; null means &lt;AppContext.BaseDirectory&gt;/Resources.</summary>
		public static string folder;
		static readonly Dictionary<string, List<Object>> s_Table = new Dictionary<string, List<Object>>();
		static readonly Dictionary<string, TextAsset> s_Text = new Dictionary<string, TextAsset>();

		static string Folder { get { return folder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string Norm(string path)
		{
			if (path == null) return "";
			path = path.Replace('\\', '/').Trim('/');
			return path;
		}

		/// <summary>Host-side: puts an asset in the table under a Resources path (without extension).</summary>
		public static void Add(string path, Object asset)
		{
			if (asset is Component c) asset = c.gameObject;
			if (asset is GameObject go && !go.m_IsAsset) Engine.MarkAsset(go);
			string key = Norm(path);
			List<Object> l;
			if (!s_Table.TryGetValue(key, out l)) s_Table[key] = l = new List<Object>();
			l.Insert(0, asset);
		}

		/// <summary>Host-side: builds a prefab in asset mode (no messages run on it) and puts it in the table.</summary>
		public static GameObject AddPrefab(string path, Func<GameObject> build)
		{
			GameObject go = Engine.BuildAsset(build);
			Add(path, go);
			return go;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = Norm(path);
			List<Object> l;
			if (s_Table.TryGetValue(key, out l))
			{
				foreach (Object o in l) if (systemTypeInstance.IsInstanceOfType(o) && o != null) return o;
				if (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsInterface)
					foreach (Object o in l)
						if (o is GameObject go && go != null)
						{
							Component c = go.GetComponent(systemTypeInstance);
							if (c != null) return c;
						}
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return LoadText(key);
			return null;
		}

		static TextAsset LoadText(string key)
		{
			TextAsset t;
			if (s_Text.TryGetValue(key, out t)) return t;
			string dir = Path.Combine(Folder, Path.GetDirectoryName(key) ?? "");
			string file = Path.GetFileName(key);
			if (file.Length == 0 || !Directory.Exists(dir)) return null;
			List<string> hits = new List<string>();
			// Any file but a .meta one becomes a text asset here, whatever its extension; Unity
			// makes TextAssets only from its text and bytes file types.
			foreach (string f in Directory.GetFiles(dir))
				if (!f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == file) hits.Add(f);
			if (hits.Count == 0) return null;
			hits.Sort(StringComparer.Ordinal);
			t = new TextAsset(file, File.ReadAllBytes(hits[0]));
			s_Text[key] = t;
			return t;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> r = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T))) r.Add((T)o);
			return r.ToArray();
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string key = Norm(path);
			List<KeyValuePair<string, Object>> found = new List<KeyValuePair<string, Object>>();
			foreach (KeyValuePair<string, List<Object>> kv in s_Table)
			{
				bool inside = key.Length == 0 || kv.Key == key || kv.Key.StartsWith(key + "/");
				if (!inside) continue;
				foreach (Object o in kv.Value)
				{
					if (o == null) continue;
					if (systemTypeInstance.IsInstanceOfType(o)) found.Add(new KeyValuePair<string, Object>(kv.Key, o));
					else if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
					{
						Component c = go.GetComponent(systemTypeInstance);
						if (c != null) found.Add(new KeyValuePair<string, Object>(kv.Key, c));
					}
				}
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(Folder, key);
				if (Directory.Exists(dir))
				{
					List<string> files = new List<string>();
					foreach (string f in Directory.GetFiles(dir)) if (!f.EndsWith(".meta")) files.Add(f);
					files.Sort((a, b) => string.CompareOrdinal(Path.GetFileName(a), Path.GetFileName(b)));
					HashSet<string> names = new HashSet<string>();
					foreach (string f in files)
					{
						string n = Path.GetFileNameWithoutExtension(f);
						if (!names.Add(n)) continue;
						TextAsset t = LoadText(key.Length == 0 ? n : key + "/" + n);
						if (t != null) found.Add(new KeyValuePair<string, Object>(key + "/" + n, t));
					}
				}
				else
				{
					TextAsset t = LoadText(key);
					if (t != null) found.Add(new KeyValuePair<string, Object>(key, t));
				}
			}
			List<Object> r = new List<Object>();
			foreach (KeyValuePair<string, Object> kv in found) r.Add(kv.Value);
			return r.ToArray();
		}

		internal static void ResetState()
		{
			s_Table.Clear();
			s_Text.Clear();
		}
	}
}
