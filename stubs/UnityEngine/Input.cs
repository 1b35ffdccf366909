// Stand-in for the Unity engine's Input: touches, mouse buttons, keys and axes as the device (the start, through
// PlayerLoop's TouchDown/TouchMove/TouchUp, MouseDown/MouseUp, KeyDown/KeyUp, SetAxis) reports them. Queued device
// events are applied at the start of each frame, at most one change per finger/button/key a frame, so a quick
// down+up still gives a Began frame and an Ended frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, Menu = 319 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public sealed class Gyroscope
	{
		public bool enabled { get; set; }
	}

	public static class Input
	{
		internal struct DeviceEvent { public int kind; public int id; public Vector2 pos; public bool down; }
		// kind: 0 touch, 1 mouse button, 2 key

		internal static readonly List<DeviceEvent> s_pending = new List<DeviceEvent>();
		static readonly List<Touch> s_touches = new List<Touch>();
		static readonly bool[] s_mouse = new bool[3], s_mouseDown = new bool[3], s_mouseUp = new bool[3];
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static Vector3 s_mousePos;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Gyroscope gyro { get; } = new Gyroscope();

		public static int touchCount => s_touches.Count;
		public static Touch GetTouch(int index) => s_touches[index];

		public static Vector3 mousePosition => s_mousePos;
		public static bool GetMouseButton(int button) => button >= 0 && button < 3 && s_mouse[button];
		public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && s_mouseDown[button];
		public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && s_mouseUp[button];

		public static bool GetKeyDown(KeyCode key) => s_keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_keysUp.Contains(key);

		/// <summary>The device's axes. "Fire1" is also held while mouse button 0 or a finger is down, as with the engine's
		/// default axes (mouse 0) and touches simulating the mouse.</summary>
		public static float GetAxis(string axisName)
		{
			lock (s_pending) if (s_axes.TryGetValue(axisName, out var v)) return v;
			return axisName == "Fire1" && (s_mouse[0] || s_touches.Exists(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)) ? 1f : 0f;
		}

		internal static void Post(DeviceEvent e) { lock (s_pending) s_pending.Add(e); }

		/// <summary>Start of a frame: ages last frame's touches and edges, then applies queued device events.</summary>
		internal static void NextFrame()
		{
			for (int i = s_touches.Count - 1; i >= 0; i--)
			{
				var t = s_touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { s_touches.RemoveAt(i); continue; }
				t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
				s_touches[i] = t;
			}
			for (int i = 0; i < 3; i++) s_mouseDown[i] = s_mouseUp[i] = false;
			s_keysDown.Clear(); s_keysUp.Clear();

			lock (s_pending)
			{
				var changed = new HashSet<(int, int)>();
				int k = 0;
				for (; k < s_pending.Count; k++)
				{
					var e = s_pending[k];
					if (!changed.Add((e.kind, e.id))) break;
					Apply(e);
				}
				s_pending.RemoveRange(0, k);
			}
		}

		static void Apply(DeviceEvent e)
		{
			switch (e.kind)
			{
				case 0:
					int idx = s_touches.FindIndex(t => t.fingerId == e.id);
					if (idx < 0)
					{
						if (e.down) s_touches.Add(new Touch { fingerId = e.id, position = e.pos, phase = TouchPhase.Began });
						break;
					}
					var touch = s_touches[idx];
					touch.deltaPosition = e.pos - touch.position;
					touch.position = e.pos;
					touch.phase = e.down ? (touch.deltaPosition.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary) : TouchPhase.Ended;
					s_touches[idx] = touch;
					break;
				case 1:
					s_mousePos = e.pos;
					if (e.down && !s_mouse[e.id]) { s_mouse[e.id] = true; s_mouseDown[e.id] = true; }
					else if (!e.down && s_mouse[e.id]) { s_mouse[e.id] = false; s_mouseUp[e.id] = true; }
					break;
				case 2:
					var key = (KeyCode)e.id;
					if (e.down && s_keys.Add(key)) s_keysDown.Add(key);
					else if (!e.down && s_keys.Remove(key)) s_keysUp.Add(key);
					break;
			}
		}

		internal static void ResetAll()
		{
			lock (s_pending) { s_pending.Clear(); s_axes.Clear(); }
			s_touches.Clear(); s_keys.Clear(); s_keysDown.Clear(); s_keysUp.Clear();
			for (int i = 0; i < 3; i++) s_mouse[i] = s_mouseDown[i] = s_mouseUp[i] = false;
			s_mousePos = Vector3.zero;
		}
	}
}
