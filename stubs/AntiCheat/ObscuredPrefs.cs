// Stand-in for CodeStage Anti-Cheat ObscuredPrefs: a plain key-value store that Save() writes to a JSON file and that
// is read back on first use, so progress survives a restart. It hides nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		static string path = Path.Combine(AppContext.BaseDirectory, "prefs.json");
		static Store store;

		/// <summary>Stand-in only (host-side hook): the file Save() writes and first use reads.
		/// Setting it drops what is in memory; the next access loads from the new file.</summary>
		public static string filePath
		{
			get { return path; }
			set { path = value; store = null; }
		}

		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			WriteIndented = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
		};

		static Store Data
		{
			get
			{
				if (store == null)
				{
					store = new Store();
					if (File.Exists(path))
					{
						try { store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) ?? new Store(); }
						catch (Exception e) { UnityEngine.Debug.LogWarning("ObscuredPrefs: cannot read " + path + ": " + e.Message); }
					}
				}
				return store;
			}
		}

		// A key holds one value; setting it as one type removes it from the others.
		static void Forget(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetInt(string key, int value) { Forget(key); Data.ints[key] = value; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetFloat(string key, float value) { Forget(key); Data.floats[key] = value; }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetString(string key, string value) { Forget(key); Data.strings[key] = value ?? ""; }

		/// <summary>Removes every key and the file.</summary>
		public static void DeleteAll()
		{
			store = new Store();
			if (File.Exists(path)) File.Delete(path);
		}

		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(Data, options));
			File.Move(tmp, path, true);
		}
	}
}
