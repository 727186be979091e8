// Stand-in for UnityEngine.SceneManagement and AsyncOperation. Host-side: SceneManager.AddScene(name, build) registers
// scenes in build order; LoadSceneNow(name) loads at once. LoadScene acts at the end of the frame (destroys the roots not
// kept by DontDestroyOnLoad, runs the builder, raises sceneLoaded); LoadSceneAsync honours allowSceneActivation.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal int m_Scene = -1;
		internal bool m_Done;
		internal float m_Progress;
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
		public event Action<AsyncOperation> completed;
		internal void Finish()
		{
			m_Progress = 1f;
			m_Done = true;
			Action<AsyncOperation> c = completed;
			if (c != null) c(this);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal string m_Name;
		internal int m_Index;
		internal bool m_Loaded;
		public string name { get { return m_Name; } }
		public int buildIndex { get { return m_Index; } }
		public static bool operator ==(Scene a, Scene b) { return a.m_Index == b.m_Index && a.m_Name == b.m_Name; }
		public static bool operator !=(Scene a, Scene b) { return !(a == b); }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return m_Index; }
	}

	public static class SceneManager
	{
		static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		static Scene s_Active = new Scene { m_Name = "", m_Index = -1, m_Loaded = true };
		static int s_Pending = -1;
		static readonly List<AsyncOperation> s_Async = new List<AsyncOperation>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		/// <summary>Host-side: registers a scene in build order; build creates its objects.</summary>
		public static void AddScene(string name, Action build)
		{
			s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static Scene GetActiveScene() { return s_Active; }

		static int IndexOf(string name)
		{
			for (int i = 0; i < s_Scenes.Count; i++)
				if (s_Scenes[i].Key == name || s_Scenes[i].Key.EndsWith("/" + name)) return i;
			return -1;
		}

		static int Check(int index, string what)
		{
			if (index < 0 || index >= s_Scenes.Count)
			{
				Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
				return -1;
			}
			return index;
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		/// <summary>
		/// The mode is ignored here: every load replaces the current scene and sceneLoaded reports
		/// Single, unlike Unity, where Additive keeps the loaded scenes and reports Additive.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			int i = Check(IndexOf(sceneName), sceneName);
			if (i >= 0) s_Pending = i;
		}
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			int i = Check(sceneBuildIndex, sceneBuildIndex.ToString());
			if (i >= 0) s_Pending = i;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return Async(Check(IndexOf(sceneName), sceneName)); }

		static AsyncOperation Async(int index)
		{
			if (index < 0) return null;
			AsyncOperation op = new AsyncOperation { m_Scene = index };
			s_Async.Add(op);
			return op;
		}

		/// <summary>Host-side: loads the scene at once (not at the end of the frame).</summary>
		public static void LoadSceneNow(string sceneName) { int i = Check(IndexOf(sceneName), sceneName); if (i >= 0) DoLoad(i); }

		internal static void EndOfFrame()
		{
			if (s_Async.Count > 0)
			{
				foreach (AsyncOperation op in s_Async.ToArray())
				{
					if (op.m_Progress < 0.9f) op.m_Progress = 0.9f;
					if (op.allowSceneActivation)
					{
						s_Async.Remove(op);
						DoLoad(op.m_Scene);
						op.Finish();
						break; // one scene load per frame
					}
				}
			}
			if (s_Pending >= 0)
			{
				int i = s_Pending;
				s_Pending = -1;
				DoLoad(i);
			}
		}

		static void DoLoad(int index)
		{
			Scene old = s_Active;
			foreach (GameObject go in Engine.AllGameObjects())
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) Engine.DestroyNow(go);
			if (old.m_Name != null && old.m_Index >= 0)
			{
				UnityAction<Scene> u = sceneUnloaded;
				if (u != null) u(old);
			}
			s_Active = new Scene { m_Name = s_Scenes[index].Key, m_Index = index, m_Loaded = true };
			Action build = s_Scenes[index].Value;
			Engine.Build(() => { if (build != null) build(); });
			UnityAction<Scene, Scene> ch = activeSceneChanged;
			if (ch != null) ch(old, s_Active);
			UnityAction<Scene, LoadSceneMode> h = sceneLoaded;
			if (h != null)
				foreach (UnityAction<Scene, LoadSceneMode> d in h.GetInvocationList())
				{
					try { d(s_Active, LoadSceneMode.Single); }
					catch (Exception e) { Engine.ReportException(e, "sceneLoaded handler"); }
				}
		}

		internal static void ResetState()
		{
			s_Scenes.Clear();
			s_Pending = -1;
			s_Async.Clear();
			s_Active = new Scene { m_Name = "", m_Index = -1, m_Loaded = true };
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
		}
	}
}
