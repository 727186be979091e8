// Stand-in helper (no vendor API) for the SDK stand-ins: queues callbacks that a hidden helper object runs on a later
// frame, and keeps what an SDK has cached, so both go when everything is destroyed (Engine.Reset).
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class StandInCallbacks
{
	static StandInCallbacksRunner runner;

	/// <summary>Runs the action on a later frame (the next frame the helper updates in).</summary>
	public static void Later(Action action)
	{
		// The helper is created on demand and recreated after being destroyed (e.g. by
		// Engine.Reset); callbacks queued on a destroyed helper are dropped with it.
		Runner.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	// SDK state (what is cached/loaded) lives on the helper too, so it goes when the world is
	// destroyed (e.g. Engine.Reset between tests), like the queued callbacks.
	public static bool Has(string flag) { return runner != null && runner.flags.Contains(flag); }

	public static void Set(string flag, bool on)
	{
		if (on) Runner.flags.Add(flag);
		else if (runner != null) runner.flags.Remove(flag);
	}

	static StandInCallbacksRunner Runner
	{
		get
		{
			if (runner == null)
			{
				var go = new GameObject("[StandInCallbacks]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<StandInCallbacksRunner>();
			}
			return runner;
		}
	}
}

internal class StandInCallbacksRunner : MonoBehaviour
{
	internal readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
	internal readonly HashSet<string> flags = new HashSet<string>();

	public void Update()
	{
		int frame = Time.frameCount;
		// Only what was queued on an earlier frame runs; what the callbacks queue waits again.
		var due = queue.FindAll(e => e.Key < frame);
		queue.RemoveAll(e => e.Key < frame);
		foreach (var entry in due)
		{
			try { entry.Value(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
