// Stand-in helper for the native SDKs and plug-ins: the real ones answer through the engine's message loop, so the
// stand-ins deliver their callbacks on the next frame from this hidden behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SdkCallbacks : MonoBehaviour
{
	static readonly Queue<Action> s_queue = new Queue<Action>();
	static SdkCallbacks s_runner;

	public static void Post(Action action)
	{
		if (action == null) return;
		if (s_runner == null)
		{
			// A new scene world (the engine was reset): what was pending belonged to the old one.
			lock (s_queue) s_queue.Clear();
			var go = new GameObject("SdkCallbacks");
			DontDestroyOnLoad(go);
			s_runner = go.AddComponent<SdkCallbacks>();
		}
		lock (s_queue) s_queue.Enqueue(action);
	}

	void Update()
	{
		Action[] now;
		lock (s_queue) { now = s_queue.ToArray(); s_queue.Clear(); }
		foreach (var a in now) a();
	}
}
