// Stand-in helper shared by the SDK stand-ins (Chartboost, AppLovin, the store): the real SDKs
// answer a request on a later frame, so these stand-ins queue their callbacks here and a hidden
// helper object runs them in its Update on the next frame. Not part of any vendor API.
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
        if (runner == null)
        {
            var go = new GameObject("[StandInCallbacks]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<StandInCallbacksRunner>();
        }
        runner.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }
}

internal class StandInCallbacksRunner : MonoBehaviour
{
    internal readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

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
