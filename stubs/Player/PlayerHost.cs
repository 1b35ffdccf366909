// Stand-in for the Unity player: builds the boot scene the engine would load (a `RootMain` object with the RootMain
// component, and `/MobageCallback` with NetworkManager and NetBaseObject), runs frames, and is the device
// (taps on button objects and on the common dialog's buttons, text typed into inputs, flicks, held fingers, slider drags and touches
// on 3D objects, reading back what the screens show).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Player
{
	public sealed class PlayerHost
	{
		public const float FrameSeconds = 1f / 30f;

		GameObject held;	// the object a held finger rests on (Hold), and the frames before it lifts
		int heldFrames;

		/// <summary>Clears the engine, sets the data folder and builds the boot scene.</summary>
		public static PlayerHost Boot(string dataFolder)
		{
			PlayerLoop.Reset();
			PlayerLoop.SetDataFolder(dataFolder);
			// The game's own data (message tables, masters, Lua scripts): data/Resources, copied beside the Player; GAME_RESOURCES overrides it.
			if (string.IsNullOrEmpty(PlayerLoop.resourcesFolder)) PlayerLoop.resourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "data", "Resources");
			GameObject callback = new GameObject("MobageCallback");
			callback.AddComponent<NetworkManager>();
			callback.AddComponent<NetBaseObject>();
			GameObject root = new GameObject("RootMain");
			root.AddComponent<RootMain>();
			return new PlayerHost();
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		/// <summary>One frame. Game time runs ahead of real time, but not while the network is busy: then a frame takes
		/// up to its real length, as on a device, so that replies come within the game's own waits. A held finger lifts
		/// when its frames are run.</summary>
		void Frame()
		{
			PlayerLoop.RunFrame(FrameSeconds);
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			while (PlayerLoop.networkInFlight > 0 && clock.Elapsed.TotalSeconds < FrameSeconds) System.Threading.Thread.Sleep(1);
			if (held != null && --heldFrames <= 0) { Lift(held, 100); held = null; }
		}

		/// <summary>Runs frames until the condition holds; false when it still doesn't after maxFrames.</summary>
		public bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		/// <summary>Every active object of the scene, depth first.</summary>
		public static IEnumerable<GameObject> ActiveObjects()
		{
			Stack<Transform> stack = new Stack<Transform>();
			GameObject[] roots = PlayerLoop.GetRootObjects();
			for (int i = roots.Length - 1; i >= 0; i--) stack.Push(roots[i].transform);
			while (stack.Count > 0) {
				Transform t = stack.Pop();
				if (!t.gameObject.activeSelf) continue;
				yield return t.gameObject;
				for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
			}
		}

		/// <summary>An object a touch can reach: one with a UIButtonMessage or an enabled collider (enemy models, list rows).</summary>
		static bool Tappable(GameObject go) => go.GetComponents<UIButtonMessage>().Length > 0 || Array.Exists(go.GetComponents<Collider>(), c => c.enabled);

		/// <summary>The active button object of that name, or of that path's end (PARENT/NAME), the Nth (from 1) of several:
		/// among the tappable ones if any is, else among any objects so named.</summary>
		public static GameObject FindButton(string name, int n = 1)
		{
			List<GameObject> buttons = new List<GameObject>(), any = new List<GameObject>();
			foreach (GameObject go in ActiveObjects())
				if (PathOf(go).EndsWith("/" + name)) (Tappable(go) ? buttons : any).Add(go);
			List<GameObject> found = buttons.Count > 0 ? buttons : any;
			return n >= 1 && n <= found.Count ? found[n - 1] : null;
		}

		/// <summary>A click on the button object of that name (the Nth of several), delivered as NGUI delivers it, then one frame.</summary>
		public bool Tap(string name, int n = 1)
		{
			GameObject go = FindButton(name, n);
			if (go == null) return false;
			UICamera.Click(go);
			Frames(1);
			return true;
		}

		/// <summary>A click on the scene's button that carries these ids. Scenes are engine data and not written, so the
		/// device stands in for the button: a UIButtonMessage with the ids, clicked as NGUI delivers it, then one frame.</summary>
		public void Click(int uniqueId, int localId, int value = 0)
		{
			GameObject go = new GameObject("__DeviceButton");
			UIButtonMessage button = go.AddComponent<UIButtonMessage>();
			button.uniqueId = uniqueId;
			button.localId = localId;
			button.SetValue(value);
			UICamera.Click(go);
			UnityEngine.Object.Destroy(go);
			Frames(1);
		}

		/// <summary>A click on button INDEX of the open (the newest) common dialog. Its UIButtonMessage carries the dialog's value
		/// (dialog id << 16 | index); the prefab's ids, eButtonUniqueId.Common and local 1, are the device's. False when there is none.</summary>
		public bool ClickDialogButton(int index)
		{
			UIButtonMessage button = null;
			foreach (GameObject go in ActiveObjects())
				if (go.name.StartsWith("button_" + index + "_"))
					foreach (UIButtonMessage b in go.GetComponents<UIButtonMessage>()) if (button == null || (uint)b.GetValue() > (uint)button.GetValue()) button = b;
			if (button == null) return false;
			Click((int)eButtonUniqueId.Common, 1, button.GetValue());
			return true;
		}

		/// <summary>TEXT typed into the enabled input on the active object of that name (or path's end), as the keyboard
		/// would: the input's text becomes TEXT, each character through its onValidate (dropped when that answers '\0'),
		/// cut to its characterLimit; then one frame. The game reads the value itself.</summary>
		public bool Type(string name, string text)
		{
			foreach (GameObject go in ActiveObjects())
				foreach (UIInput input in go.GetComponents<UIInput>()) {
					if (!input.enabled || !PathOf(go).EndsWith("/" + name)) continue;
					string typed = "";
					foreach (char c in text) {
						char ch = input.onValidate != null ? input.onValidate(typed, typed.Length, c) : c;
						if (ch != '\0') typed += ch;
					}
					input.value = typed;
					Frames(1);
					return true;
				}
			return false;
		}

		/// <summary>The open web page's own close button: the page sends "/close" to the game, then one frame; a page the
		/// game left open closes itself (its "WebView" object goes, as the screens that only wait for it expect), then one frame.</summary>
		public void CloseWebView()
		{
			WebView.Navigate("/close");
			Frames(1);
			if (!WebView.isVisible()) return;
			WebView.release();
			Frames(1);
		}

		/// <summary>A flick up on the active object of that name (a battle's party card, chara_N): the finger lands on it, moves
		/// up the screen and lifts, as NGUI and the engine's input deliver it.</summary>
		public bool Flick(string name)
		{
			GameObject go = Land(name);
			if (go == null) return false;
			Frames(2);
			PlayerLoop.TouchMove(0, 400); Frames(1);
			Lift(go, 400); Frames(2);
			return true;
		}

		/// <summary>A finger lands on the active object of that name (a battle's party card, chara_N) and rests there while
		/// the next FRAMES frames run (by `frames`, or the Player's own clock), then lifts where it landed.</summary>
		public bool Hold(string name, int frames)
		{
			held = Land(name);
			heldFrames = frames;
			return held != null;
		}

		/// <summary>A finger lands on the active object of that name, as NGUI and the engine's input deliver it; null when there is none.</summary>
		static GameObject Land(string name)
		{
			GameObject go = FindButton(name);
			if (go == null) return null;
			UICamera.Press(go, true);
			PlayerLoop.TouchDown(0, 100);
			return go;
		}

		/// <summary>The finger lifts off the object at height Y.</summary>
		static void Lift(GameObject go, float y)
		{
			PlayerLoop.TouchUp(0, y);
			UICamera.Press(go, false);
		}

		/// <summary>A drag on the active slider of that name to VALUE (0 to 1), as NGUI delivers it: the finger lands on the
		/// slider, its value follows the finger, and the finger lifts (onDragFinished). Scenes carry no geometry, so the device
		/// gives the value the finger reaches.</summary>
		public bool Drag(string name, float value)
		{
			GameObject go = FindButton(name);
			UISlider[] sliders = go != null ? go.GetComponents<UISlider>() : new UISlider[0];
			if (sliders.Length == 0) return false;
			UICamera.Press(go, true);
			sliders[0].value = value;
			Frames(1);
			UICamera.Press(go, false);
			Frames(1);
			return true;
		}

		/// <summary>A finger down and up on the collider of the active 3D object of that name. Scenes carry no geometry, so the
		/// device reports the collider under the finger to the engine's ray test, as it stands in for a clicked button.</summary>
		public bool Touch(string name)
		{
			GameObject go = FindButton(name);
			if (go == null) return false;
			Physics.deviceHit = go.GetComponent<Collider>();
			PlayerLoop.TouchDown(0, 0); Frames(2);
			PlayerLoop.TouchUp(0, 0); Frames(2);
			Physics.deviceHit = null;
			return true;
		}

		/// <summary>The active labels, sprites, inputs and tappable objects, one a line: path, then text, sprite name or typed
		/// text; a tappable object's path is followed by its number when several share its name (tap NAME N).</summary>
		public static string Dump()
		{
			StringBuilder sb = new StringBuilder();
			Dictionary<string, int> names = new Dictionary<string, int>(), seen = new Dictionary<string, int>();
			foreach (GameObject go in ActiveObjects())
				if (Tappable(go)) names[go.name] = names.GetValueOrDefault(go.name) + 1;
			foreach (GameObject go in ActiveObjects()) {
				if (Tappable(go)) {
					seen[go.name] = seen.GetValueOrDefault(go.name) + 1;
					sb.Append("button ").Append(PathOf(go)).AppendLine(names[go.name] > 1 ? " " + seen[go.name] : "");
				}
				foreach (UIInput input in go.GetComponents<UIInput>())
					if (input.enabled) sb.Append("input ").Append(PathOf(go)).Append(" = ").AppendLine(input.value);
				// GetComponents: a lookup that adds nothing to a placeholder
				foreach (UILabel label in go.GetComponents<UILabel>())
					if (label.enabled) sb.Append("label ").Append(PathOf(go)).Append(" = ").AppendLine(label.text);
				foreach (UISprite sprite in go.GetComponents<UISprite>())
					if (sprite.enabled) sb.Append("sprite ").Append(PathOf(go)).Append(" = ").AppendLine(sprite.spriteName);
			}
			return sb.ToString();
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			return "/" + path;
		}
	}
}
