// Stand-in for the Unity engine's Instantiate of a GameObject: the whole hierarchy is copied with its components.
// Fields of the game's scripts are copied as Unity serialises them (public fields and [SerializeField] ones); the
// stand-ins' own components (this assembly: engine, NGUI, ...) have all their fields copied (delegates excepted;
// override Component.OnCloned to fix up the copy). References to objects inside the copied hierarchy point to
// their copies; arrays and List<T> are copied, other objects shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		internal static GameObject Clone(GameObject src)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject root = CloneTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			root.m_transform.localPosition = src.m_transform.position;
			root.m_transform.localRotation = src.m_transform.rotation;
			foreach (var (s, d) in pairs) Copy(s, d, map);
			SetScene(root);
			PlayerLoop.s_roots.Add(root);
			foreach (var (s, d) in pairs)
			{
				d.OnCloned();
				if (d is MonoBehaviour mb) PlayerLoop.s_behaviours.Add(mb);
			}
			if (root.m_activeSelf) root.PropagateActive(true);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name, true) { isPlaceholder = src.isPlaceholder, layer = src.layer, tag = src.tag };
			go.m_activeSelf = src.m_activeSelf;
			Transform st = src.m_transform, dt = go.m_transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			if (parent != null) { dt.m_parent = parent; parent.m_children.Add(dt); }
			map[src] = go; map[st] = dt;
			for (int i = 1; i < src.m_components.Count; i++)
			{
				Component sc = src.m_components[i];
				if (sc.m_destroyed) continue;
				Component.s_attaching = go;
				Component dc;
				try { dc = (Component)Activator.CreateInstance(sc.GetType(), true); }
				finally { Component.s_attaching = null; }
				dc.m_gameObject = go;
				if (sc is Behaviour sb) ((Behaviour)dc).m_enabled = sb.m_enabled;
				go.m_components.Add(dc);
				map[sc] = dc;
				pairs.Add((sc, dc));
			}
			foreach (var ch in st.m_children) CloneTree(ch.m_gameObject, dt, map, pairs);
			return go;
		}

		static void SetScene(GameObject go)
		{
			go.m_isAsset = false;
			foreach (var ch in go.m_transform.m_children) SetScene(ch.m_gameObject);
		}

		static void Copy(Component s, Component d, Dictionary<object, object> map)
		{
			foreach (var f in Fields(s.GetType())) f.SetValue(d, Remap(f.GetValue(s), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var n) ? n : o;
				case Array a:
					if (a.GetType().GetElementType().IsValueType) return a.Clone();
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) nl.Add(Remap(e, map));
					return nl;
			}
			return v;
		}

		static FieldInfo[] Fields(Type type)
		{
			lock (s_fields)
			{
				if (s_fields.TryGetValue(type, out var r)) return r;
				var list = new List<FieldInfo>();
				for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				{
					bool standIn = t.Assembly == typeof(Object).Assembly;
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
						// Unlike Unity, this stub copies a public field of any type, so a
						// Dictionary field, or an object of a plain class, ends up shared between
						// the original and its clone. Unity serialises only the types it supports,
						// so such a field keeps its field-initialiser value in the clone, and a
						// [Serializable] class field gets its own copy.
						bool serialized = standIn || (f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
						if (serialized) list.Add(f);
					}
				}
				return s_fields[type] = list.ToArray();
			}
		}
	}
}
