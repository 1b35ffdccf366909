// Stand-in for the Unity engine's GameObject: a named node of the scene tree holding components, with active flags,
// component lookup, messages and Find. A placeholder (from a scene or prefab load, or cloned from one) makes up what
// the scene data would hold: lookups of a missing child or of a missing concrete component create a blank one.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>(2);
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal bool m_dontDestroyOnLoad;

		/// <summary>True for objects that stand for scene/prefab data (see the file comment). Set by loads; copied to children and clones.</summary>
		public bool isPlaceholder { get; set; }
		/// <summary>
		/// Any int is accepted as a layer in this stub. Unity logs an error and keeps the old layer
		/// when the value is outside 0..31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws for a tag that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		/// <summary>Names of objects that a plug-in makes while it runs (never scene data): Find makes none of them up.</summary>
		internal static readonly System.Collections.Generic.HashSet<string> s_runtimeNames = new System.Collections.Generic.HashSet<string> { "WebView" };

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_isAsset = asset;
			Component.s_attaching = this;
			m_transform = new Transform();
			m_components.Add(m_transform);
			if (!asset) PlayerLoop.s_roots.Add(this);
		}

		/// <summary>A blank placeholder object; a child of parent when given (and then an asset if the parent is one).</summary>
		internal static GameObject CreatePlaceholder(string name, Transform parent, bool asset)
		{
			if (parent == null) return new GameObject(name, asset) { isPlaceholder = true };
			var go = new GameObject(name, true) { isPlaceholder = true, m_isAsset = parent.m_gameObject.m_isAsset };
			go.m_transform.m_parent = parent;
			parent.m_children.Add(go.m_transform);
			return go;
		}

		public GameObject gameObject => this;
		public Transform transform => m_transform;

		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) PropagateActive(now);
		}

		internal void PropagateActive(bool now)
		{
			if (m_isAsset || m_destroyed) return;
			foreach (var c in m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed) { if (now) mb.LifeActivate(); else mb.LifeDeactivate(); }
			foreach (var ch in m_transform.m_children.ToArray())
				if (ch.m_gameObject.m_activeSelf) ch.m_gameObject.PropagateActive(now);
		}

		// ---- Unity 4 shortcuts ----
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();

		// ---- components ----
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: invalid type " + type); return null; }
			foreach (var req in PlayerLoop.RequiredComponents(type))
				if (GetComponent(req, false) == null) AddComponent(req);
			Component.s_attaching = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { Component.s_attaching = null; }
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour mb && !m_isAsset) mb.LifeAdded();
			return c;
		}

		static bool CanAutoAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
			&& t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
			&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

		Component AutoAdd(Type t) => isPlaceholder && !m_destroyed && CanAutoAdd(t) ? AddComponent(t) : null;

		public T GetComponent<T>()
		{
			foreach (var c in m_components) if (c is T t) return t;
			return isPlaceholder ? (T)(object)AutoAdd(typeof(T)) : default;
		}

		public Component GetComponent(Type type) => GetComponent(type, isPlaceholder);

		internal Component GetComponent(Type type, bool autoAdd)
		{
			foreach (var c in m_components) if (type.IsInstanceOfType(c)) return c;
			return autoAdd ? AutoAdd(type) : null;
		}

		public Component GetComponent(string type)
		{
			foreach (var c in m_components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in m_components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			var found = FindInChildren(this, typeof(T), false);
			if (found != null) return (T)(object)found;
			return isPlaceholder ? (T)(object)AutoAdd(typeof(T)) : default;
		}

		public Component GetComponentInChildren(Type type) => FindInChildren(this, type, false) ?? AutoAdd(type);

		static Component FindInChildren(GameObject go, Type type, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return null;
			foreach (var c in go.m_components) if (type.IsInstanceOfType(c)) return c;
			foreach (var ch in go.m_transform.m_children)
			{
				if (!includeInactive && !ch.m_gameObject.m_activeSelf) continue;
				var r = FindInChildren(ch.m_gameObject, type, true);
				if (r != null && (includeInactive || r.m_gameObject.activeInHierarchy)) return r;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) CollectInChildren(this, list, includeInactive);
			// a blank placeholder (nothing on it or under it) holds what GetComponent makes up for it
			if (list.Count == 0 && isPlaceholder && m_components.Count == 1 && m_transform.m_children.Count == 0 && (includeInactive || activeInHierarchy) && AutoAdd(typeof(T)) is T t) list.Add(t);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, List<T> list, bool includeInactive)
		{
			foreach (var c in go.m_components) if (c is T t) list.Add(t);
			foreach (var ch in go.m_transform.m_children)
				if (includeInactive || ch.m_gameObject.m_activeSelf) CollectInChildren(ch.m_gameObject, list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (t.m_gameObject.activeInHierarchy)
					foreach (var c in t.m_gameObject.m_components) if (c is T r) return r;
			return default;
		}

		// ---- messages ----
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = m_transform; t != null; t = t.m_parent) any |= Messages.Send(t.m_gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Broadcast(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(GameObject go, string methodName, object value)
		{
			bool any = Messages.Send(go, methodName, value);
			foreach (var ch in go.m_transform.m_children.ToArray())
				if (ch.m_gameObject.m_activeSelf) any |= Broadcast(ch.m_gameObject, methodName, value);
			return any;
		}

		// ---- scene queries ----
		/// <summary>
		/// Finds an active object by name or by path ("a/b/c"; a leading "/" means from a root). After a placeholder
		/// scene load (PlayerLoop.placeholderFind), a name that matches no object at all gets a blank placeholder root.
		/// </summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rootOnly = name[0] == '/';
			string[] parts = (rootOnly ? name.Substring(1) : name).Split('/');
			bool seen = false;
			foreach (var root in PlayerLoop.s_roots.ToArray())
			{
				var r = FindFrom(root, parts, rootOnly, ref seen);
				if (r != null) return r;
			}
			if (seen || !PlayerLoop.placeholderFind || s_runtimeNames.Contains(parts[0])) return null;
			var ph = CreatePlaceholder(parts[0], null, false);
			return parts.Length == 1 ? ph : ph.m_transform.Find(string.Join("/", parts, 1, parts.Length - 1))?.gameObject;
		}

		static GameObject FindFrom(GameObject go, string[] parts, bool rootOnly, ref bool seen)
		{
			if (go.m_destroyed) return null;
			if (go.name == parts[0])
			{
				seen = true;
				Transform t = go.m_transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.Find(parts[i]);
				if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
			}
			if (rootOnly) return null;
			foreach (var ch in go.m_transform.m_children)
			{
				var r = FindFrom(ch.m_gameObject, parts, false, ref seen);
				if (r != null) return r;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
			go.AddComponent<MeshRenderer>();
			// Unity gives a Sphere a SphereCollider, a Capsule or Cylinder a CapsuleCollider, and
			// only a Plane or Quad a MeshCollider, where this stub gives a MeshCollider to every
			// shape but the Cube. The mesh here is also a new Mesh object carrying only the
			// shape's name, not Unity's shared built-in primitive mesh.
			if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>(); else go.AddComponent<MeshCollider>();
			return go;
		}

		internal override Object CloneObject() => Cloner.Clone(this);

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			DestroyCallbacks();
			m_transform.DetachRaw();
			MarkDestroyed();
		}

		void DestroyCallbacks()
		{
			foreach (var c in m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed) mb.LifeDestroy();
			foreach (var ch in m_transform.m_children.ToArray()) ch.m_gameObject.DestroyCallbacks();
		}

		void MarkDestroyed()
		{
			m_destroyed = true;
			foreach (var c in m_components) c.m_destroyed = true;
			foreach (var ch in m_transform.m_children) ch.m_gameObject.MarkDestroyed();
		}
	}
}
