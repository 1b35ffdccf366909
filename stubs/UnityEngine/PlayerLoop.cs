// Stand-in for the Unity engine's player loop: the driver the start (stubs/Player) and the tests use.
//   PlayerLoop.SetDataFolder(path)   data folder: Application.persistentDataPath = <path>/persistent, temporaryCachePath = <path>/cache
//   PlayerLoop.resourcesFolder       where Resources.Load reads TextAssets (default: env GAME_RESOURCES)
//   PlayerLoop.gameServer            base URL every http(s) request goes to (default: env GAME_SERVER); MapUrl(url) applies it
//   PlayerLoop.RunFrame(dt)          one frame: time and input advance, due scene loads finish, Start for new scripts,
//                                    Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, then Destroy
//   PlayerLoop.Reset()               clears the whole scene and engine state (no script callbacks), time back to 0
//   PlayerLoop.GetRootObjects()      the scene's root GameObjects
//   PlayerLoop.networkInFlight       HTTP transfers (WWW, CRI installs) not finished yet
//   PlayerLoop.placeholderFind       set by the first scene load: GameObject.Find then makes up missing objects
//   TouchDown/TouchMove/TouchUp, MouseDown/MouseMove/MouseUp, KeyDown/KeyUp, SetAxis: the input device (screen pixels, origin bottom-left)
//   SendApplicationPause(bool), SendApplicationQuit(): OnApplicationPause/OnApplicationQuit to every script
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> s_roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, float time)> s_destroyQueue = new List<(Object, float)>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<AsyncOperation> s_async = new List<AsyncOperation>();
		static readonly Dictionary<Type, Type[]> s_required = new Dictionary<Type, Type[]>();
		static string s_dataFolder = Path.Combine(Path.GetTempPath(), "game-data");

		sealed class Invocation { public MonoBehaviour owner; public string name; public float time, repeat; }

		public static string dataFolder => s_dataFolder;
		public static string resourcesFolder { get; set; } = Environment.GetEnvironmentVariable("GAME_RESOURCES");
		public static string gameServer { get; set; }
		public static bool placeholderFind { get; set; }

		public static void SetDataFolder(string path)
		{
			s_dataFolder = Path.GetFullPath(path);
			Application.EnsureDir(s_dataFolder);
			PlayerPrefs.Unload();
		}

		internal static string DataPath(string sub)
		{
			string p = Path.Combine(s_dataFolder, sub);
			Application.EnsureDir(p);
			return p;
		}

		/// <summary>An http(s) URL with scheme, host and port replaced by the game server (path and query kept); null when no server is set. Other URLs are returned as they are.</summary>
		public static string MapUrl(string url)
		{
			int s = url.IndexOf("://", StringComparison.Ordinal);
			if (s < 0) return url;
			string scheme = url.Substring(0, s).ToLowerInvariant();
			if (scheme != "http" && scheme != "https") return url;
			string server = gameServer ?? Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server)) return null;
			int p = url.IndexOfAny(new[] { '/', '?', '#' }, s + 3);
			string rest = p < 0 ? "/" : url.Substring(p);
			if (rest[0] != '/') rest = "/" + rest;
			return server.TrimEnd('/') + rest;
		}

		static int s_network;
		/// <summary>HTTP transfers in flight (WWW, CRI installs): the device waits for them in real time.</summary>
		public static int networkInFlight => System.Threading.Volatile.Read(ref s_network);
		internal static void NetworkBegin() => System.Threading.Interlocked.Increment(ref s_network);
		internal static void NetworkEnd() => System.Threading.Interlocked.Decrement(ref s_network);

		public static GameObject[] GetRootObjects() => s_roots.FindAll(g => !g.m_destroyed).ToArray();

		// ---- the frame ----
		public static void RunFrame(float deltaSeconds)
		{
			Time.frameCount++;
			Time.deltaTime = deltaSeconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();

			foreach (var op in s_async.ToArray())
				if (op.m_readyFrame <= Time.frameCount) { s_async.Remove(op); op.Complete(); }

			for (int i = 0; i < s_behaviours.Count; i++)
			{
				var b = s_behaviours[i];
				if (!b.m_started && !b.m_destroyed && b.m_awoken && b.m_enabled && b.m_gameObject.activeInHierarchy) b.LifeStart();
			}

			int n = s_behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				var b = s_behaviours[i];
				if (b.m_started && b.m_enabled && !b.m_destroyed && b.Info.update != null && b.m_gameObject.activeInHierarchy) b.Call(b.Info.update);
			}

			RunInvokes();
			Coroutine.Tick(false);

			n = s_behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				var b = s_behaviours[i];
				if (b.m_started && b.m_enabled && !b.m_destroyed && b.Info.lateUpdate != null && b.m_gameObject.activeInHierarchy) b.Call(b.Info.lateUpdate);
			}

			Coroutine.Tick(true);
			RunDestroyQueue();
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		internal static void QueueDestroy(Object obj, float t) => s_destroyQueue.Add((obj, Time.time + Math.Max(0f, t)));

		static void RunDestroyQueue()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				var due = s_destroyQueue.FindAll(e => e.time <= Time.time);
				if (due.Count == 0) return;
				s_destroyQueue.RemoveAll(e => e.time <= Time.time);
				foreach (var e in due) if (Object.Alive(e.obj)) e.obj.DestroyNow();
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat) =>
			s_invokes.Add(new Invocation { owner = owner, name = name, time = Time.time + time, repeat = repeat });

		internal static void CancelInvoke(MonoBehaviour owner, string name) => s_invokes.RemoveAll(v => v.owner == (object)owner && (name == null || v.name == name));
		internal static bool IsInvoking(MonoBehaviour owner, string name) => s_invokes.Exists(v => v.owner == (object)owner && (name == null || v.name == name));

		static void RunInvokes()
		{
			foreach (var v in s_invokes.ToArray())
			{
				if (v.time > Time.time || !s_invokes.Contains(v)) continue;
				if (v.repeat > 0f) v.time += v.repeat; else s_invokes.Remove(v);
				if (v.owner.m_destroyed) { s_invokes.Remove(v); continue; }
				var mi = Messages.Find(v.owner.GetType(), v.name);
				if (mi == null) Debug.LogError("Trying to Invoke method: " + v.owner.GetType().Name + "." + v.name + " couldn't be called.");
				else Messages.Call(v.owner, mi, null);
			}
		}

		internal static AsyncOperation AddAsync(Action complete)
		{
			var op = new AsyncOperation { m_complete = complete, m_readyFrame = Time.frameCount + 1 };
			s_async.Add(op);
			return op;
		}

		internal static Type[] RequiredComponents(Type t)
		{
			lock (s_required)
			{
				if (!s_required.TryGetValue(t, out var r))
					s_required[t] = r = Array.ConvertAll((RequireComponent[])t.GetCustomAttributes(typeof(RequireComponent), true), a => a.m_Type0);
				return r;
			}
		}

		// ---- application events ----
		public static void SendApplicationPause(bool paused)
		{
			foreach (var b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_awoken && b.Info.onApplicationPause != null)
				{
					try { b.Info.onApplicationPause(b, paused); }
					catch (Exception e) { Debug.LogException(e); }
				}
		}

		public static void SendApplicationQuit()
		{
			foreach (var b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_awoken) b.Call(b.Info.onApplicationQuit);
			PlayerPrefs.Save();
		}

		// ---- input device ----
		public static void TouchDown(float x, float y, int finger = 0) => Input.Post(new Input.DeviceEvent { kind = 0, id = finger, pos = new Vector2(x, y), down = true });
		public static void TouchMove(float x, float y, int finger = 0) => TouchDown(x, y, finger);
		public static void TouchUp(float x, float y, int finger = 0) => Input.Post(new Input.DeviceEvent { kind = 0, id = finger, pos = new Vector2(x, y), down = false });
		public static void MouseDown(float x, float y, int button = 0) => Input.Post(new Input.DeviceEvent { kind = 1, id = button, pos = new Vector2(x, y), down = true });
		public static void MouseMove(float x, float y, bool pressed, int button = 0) => Input.Post(new Input.DeviceEvent { kind = 1, id = button, pos = new Vector2(x, y), down = pressed });
		public static void MouseUp(float x, float y, int button = 0) => Input.Post(new Input.DeviceEvent { kind = 1, id = button, pos = new Vector2(x, y), down = false });
		public static void KeyDown(KeyCode key) => Input.Post(new Input.DeviceEvent { kind = 2, id = (int)key, down = true });
		public static void KeyUp(KeyCode key) => Input.Post(new Input.DeviceEvent { kind = 2, id = (int)key, down = false });
		public static void SetAxis(string axisName, float value) { lock (Input.s_pending) Input.s_axes[axisName] = value; }

		// ---- reset ----
		public static void Reset()
		{
			foreach (var root in s_roots.ToArray()) MarkDestroyed(root);
			foreach (var b in s_behaviours) b.m_destroyed = true;
			s_roots.Clear(); s_behaviours.Clear(); s_destroyQueue.Clear(); s_invokes.Clear(); s_async.Clear();
			Coroutine.s_running.Clear();
			Input.ResetAll();
			Time.time = 0f; Time.deltaTime = 0f; Time.frameCount = 0; Time.timeScale = 1f;
			Time.s_clock.Restart();
			placeholderFind = false;
			Application.isQuitRequested = false;
			lock (Application.openedUrls) Application.openedUrls.Clear();
			Camera.SetupCurrent(null);
			PlayerPrefs.Unload();
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (var c in go.m_components) c.m_destroyed = true;
			foreach (var ch in go.m_transform.m_children) MarkDestroyed(ch.m_gameObject);
		}
	}
}
