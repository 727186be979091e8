// Stand-in for UnityEngine (engine core): MonoBehaviour, coroutines, yield instructions, and the frame loop.
// Engine (not a Unity name) is the host-side loop: Engine.Frame(dt) steps one frame (time, Start, Update, coroutines,
// pending Destroy calls, scene loads); Engine.Run(seconds, dt); Engine.Reset() clears all engine state, for tests;
// Engine.exceptions holds what messages and coroutines threw (logged and swallowed, as Unity does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException("routine");
			if (gameObject == null || !gameObject.activeInHierarchy || m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) Coroutines.Stop(routine); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal int m_Kind;            // what it waits for: 0 frame, 1 scaled time, 4 coroutine, 6 async operation
		internal int m_ResumeFrame;
		internal float m_ResumeTime;
		internal object m_WaitOn;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> s_Active = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine };
			c.m_Stack.Push(routine);
			owner.m_Coroutines.Add(c);
			s_Active.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			if (c.m_Done) return;
			c.m_Done = true;
			c.m_Stack.Clear();
			c.m_Owner.m_Coroutines.Remove(c);
		}

		internal static void StopAll(MonoBehaviour mb)
		{
			foreach (Coroutine c in mb.m_Coroutines.ToArray()) Stop(c);
		}

		static bool Ready(Coroutine c)
		{
			switch (c.m_Kind)
			{
				case 0: return Time.frameCount >= c.m_ResumeFrame;
				case 1: return Time.frameCount >= c.m_ResumeFrame && Time.time + 1e-5f >= c.m_ResumeTime;
				case 4: return ((Coroutine)c.m_WaitOn).m_Done;
				case 6: return ((AsyncOperation)c.m_WaitOn).isDone;
			}
			return true;
		}

		/// <summary>Runs the coroutine until its next yield.</summary>
		static void Step(Coroutine c)
		{
			while (!c.m_Done && c.m_Stack.Count > 0)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Engine.ReportException(e, c.m_Owner.GetType().Name + " coroutine");
					Stop(c);
					return;
				}
				if (c.m_Done) return;
				if (!moved) { c.m_Stack.Pop(); continue; }
				object y = top.Current;
				c.m_WaitOn = null;
				if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				if (y is Coroutine other)
				{
					if (other.m_Done) continue;
					c.m_Kind = 4; c.m_WaitOn = other; return;
				}
				if (y is AsyncOperation op)
				{
					if (op.isDone) continue;
					c.m_Kind = 6; c.m_WaitOn = op; return;
				}
				c.m_ResumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) { c.m_Kind = 1; c.m_ResumeTime = Time.time + w.m_Seconds; return; }
				c.m_Kind = 0;
				return;
			}
			if (!c.m_Done) Stop(c);
		}

		internal static void Tick()
		{
			if (s_Active.Count == 0) return;
			foreach (Coroutine c in s_Active.ToArray())
			{
				if (c.m_Done) continue;
				MonoBehaviour o = c.m_Owner;
				if (o.m_Destroyed || o.gameObject == null || !o.gameObject.activeInHierarchy) { Stop(c); continue; }
				if (!Ready(c)) continue;
				Step(c);
			}
			s_Active.RemoveAll(x => x.m_Done);
		}

		internal static void Clear() { s_Active.Clear(); }
	}

	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static int s_DeferLifecycle;
		internal static int s_AssetMode;
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<int, Action>> s_Scheduled = new List<KeyValuePair<int, Action>>();

		/// <summary>Exceptions thrown by game code inside messages and coroutines (Unity logs them and goes on).</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();
		/// <summary>Set to rethrow exceptions from messages and coroutines instead of logging them.</summary>
		public static bool rethrowExceptions;

		internal static void ReportException(Exception e, string where)
		{
			exceptions.Add(e);
			Console.WriteLine("Exception in " + where + ": " + e);
			if (rethrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
		}

		/// <summary>All GameObjects in the scene (not assets), in creation order.</summary>
		public static GameObject[] AllGameObjects() { return s_Objects.ToArray(); }
		internal static GameObject[] LiveObjects() { return s_Objects.ToArray(); }

		internal static void Register(GameObject go)
		{
			if (s_AssetMode > 0) { go.m_IsAsset = true; return; }
			s_Objects.Add(go);
		}

		internal static void MarkAsset(GameObject go)
		{
			go.m_IsAsset = true;
			s_Objects.Remove(go);
			foreach (Component c in go.m_Components) if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
			foreach (Transform t in go.m_Transform.m_Children) MarkAsset(t.m_GameObject);
		}

		/// <summary>Runs the action with Awake/OnEnable held back, then runs them over the whole scene (as a scene load does).</summary>
		public static void Build(Action build)
		{
			s_DeferLifecycle++;
			try { build(); }
			finally { s_DeferLifecycle--; }
			if (s_DeferLifecycle == 0)
				foreach (GameObject go in LiveObjects())
					if (go.m_Transform.m_Parent == null) RefreshTree(go);
		}

		/// <summary>Runs the action with every GameObject it creates made an asset (a prefab: not in the scene).</summary>
		public static T BuildAsset<T>(Func<T> build)
		{
			s_AssetMode++;
			s_DeferLifecycle++;
			try { return build(); }
			finally { s_AssetMode--; s_DeferLifecycle--; }
		}

		internal static void RefreshTree(GameObject go)
		{
			if (s_DeferLifecycle > 0 || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray()) c.RefreshState();
			foreach (Transform ch in go.m_Transform.m_Children.ToArray()) RefreshTree(ch.m_GameObject);
		}

		internal static IEnumerable<object> FindObjects(Type type, bool includeInactive)
		{
			bool wantGo = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject go in LiveObjects())
			{
				if (go.m_Destroyed) continue;
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (wantGo && type != typeof(object)) { yield return go; continue; }
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		/// <summary>Calls the action at the end of the frame that is 'frames' frames ahead (1 = the next frame).</summary>
		public static void Schedule(Action action, int frames)
		{
			s_Scheduled.Add(new KeyValuePair<int, Action>(Time.frameCount + Math.Max(0, frames), action));
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_EnabledState && !c.m_Destroyed) { c.m_EnabledState = false; Messages.Send(c, "OnDisable"); }
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_Awoken && !c.m_Destroyed) Messages.Send(c, "OnDestroy");
				if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components)
					{
						if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
						c.m_Destroyed = true;
					}
					g.m_Destroyed = true;
					s_Objects.Remove(g);
				}
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				if (c.m_EnabledState) { c.m_EnabledState = false; Messages.Send(c, "OnDisable"); }
				if (c.m_Awoken) Messages.Send(c, "OnDestroy");
				if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
				c.m_Destroyed = true;
				if (c.gameObject != null) c.gameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.m_Transform.m_Children) Collect(t.m_GameObject, into);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is MonoBehaviour mb && mb.m_EnabledState) r.Add(mb);
			return r;
		}

		static void Call(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour mb in list)
				if (!mb.m_Destroyed && mb.m_EnabledState && mb.m_Started) Messages.Send(mb, message);
		}

		/// <summary>Steps one frame of dt seconds of real time.</summary>
		public static void Frame(float dt)
		{
			Time.BeginFrame(dt);

			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_Started || mb.m_Destroyed || !mb.m_EnabledState) continue;
				mb.m_Started = true;
				object r = Messages.Send(mb, "Start");
				if (r is IEnumerator e && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
			}

			// Unity also sends FixedUpdate and LateUpdate every frame. This loop sends only Start
			// and Update, so code in those other messages never runs here.
			Call(Behaviours(), "Update");
			Coroutines.Tick();

			if (s_Scheduled.Count > 0)
			{
				List<KeyValuePair<int, Action>> due = s_Scheduled.FindAll(p => p.Key <= Time.frameCount);
				s_Scheduled.RemoveAll(p => p.Key <= Time.frameCount);
				foreach (KeyValuePair<int, Action> p in due)
				{
					try { p.Value(); }
					catch (Exception ex) { ReportException(ex, "scheduled callback"); }
				}
			}

			if (s_PendingDestroy.Count > 0)
			{
				List<KeyValuePair<Object, float>> due = s_PendingDestroy.FindAll(p => p.Value <= Time.time + 1e-5f);
				s_PendingDestroy.RemoveAll(p => p.Value <= Time.time + 1e-5f);
				foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
			}

			UnityEngine.SceneManagement.SceneManager.EndOfFrame();
			Input.EndFrame();
		}

		/// <summary>Steps frames of dt until 'seconds' of real time have passed (at least one frame).</summary>
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			float t = 0;
			do { Frame(dt); t += dt; } while (t + 1e-6f < seconds);
		}

		/// <summary>Destroys everything and clears every piece of engine state, for tests.</summary>
		public static void Reset()
		{
			s_DeferLifecycle = 0;
			s_AssetMode = 0;
			foreach (GameObject go in LiveObjects())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
			foreach (GameObject go in LiveObjects()) DestroyNow(go);
			s_Objects.Clear();
			s_PendingDestroy.Clear();
			s_Scheduled.Clear();
			Coroutines.Clear();
			exceptions.Clear();
			UnityEngine.SceneManagement.SceneManager.ResetState();
			Resources.ResetState();
			Time.ResetState();
			Input.ResetState();
			Application.ResetState();
			UnityEngine.Analytics.Analytics.ResetState();
			UnityEngine.Advertisements.Advertisement.ResetState();
			Social.ResetState();
			UnityEngine.EventSystems.EventSystem.current = null;
		}
	}
}
