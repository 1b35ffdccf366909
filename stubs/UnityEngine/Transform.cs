// Stand-in for the Unity engine's Transform: position, rotation and scale of a GameObject in the scene tree
// (local values stored, world values computed through the parents), children in order, Find by name or path.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_lp;
		Quaternion m_lr = Quaternion.identity;
		Vector3 m_ls = Vector3.one;

		public Vector3 localPosition { get => m_lp; set => m_lp = value; }
		public Quaternion localRotation { get => m_lr; set => m_lr = value; }
		public Vector3 localScale { get => m_ls; set => m_ls = value; }

		public Vector3 position
		{
			get => m_parent == null ? m_lp : m_parent.TransformPoint(m_lp);
			set => m_lp = m_parent == null ? value : m_parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get { Quaternion q = m_lr; for (var t = m_parent; t != null; t = t.m_parent) q = t.m_lr * q; return q; }
			set => m_lr = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public Vector3 lossyScale
		{
			// World scale here is the plain product of local scales up the chain, where Unity's
			// lossyScale also takes parent rotations into account, so the two differ under a
			// rotated parent with non-uniform scale.
			get { Vector3 s = m_ls; for (var t = m_parent; t != null; t = t.m_parent) s = Vector3.Scale(s, t.m_ls); return s; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			for (var t = this; t != null; t = t.m_parent) p = t.m_lp + t.m_lr * Vector3.Scale(t.m_ls, p);
			return p;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(m_lr) * (p - m_lp);
			return new Vector3(Div(p.x, m_ls.x), Div(p.y, m_ls.y), Div(p.z, m_ls.z));
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		// ---- hierarchy ----
		public Transform parent { get => m_parent; set => SetParent(value, true); }

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (!Alive(p)) p = null;
			if (ReferenceEquals(p, m_parent)) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("Can't make '" + name + "' a child of itself or of its own child."); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = m_gameObject.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_ls = new Vector3(ps.x == 0f ? ws.x : ws.x / ps.x, ps.y == 0f ? ws.y : ws.y / ps.y, ps.z == 0f ? ws.z : ws.z / ps.z);
			}
			bool now = m_gameObject.activeInHierarchy;
			if (was != now) m_gameObject.PropagateActive(now);
		}

		internal void SetParentRaw(Transform p)
		{
			DetachRaw();
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			else if (!m_gameObject.m_isAsset) PlayerLoop.s_roots.Add(m_gameObject);
		}

		internal void DetachRaw()
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			else PlayerLoop.s_roots.Remove(m_gameObject);
			m_parent = null;
		}

		public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }

		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t.m_parent) if (ReferenceEquals(t, p)) return true;
			return false;
		}

		public int childCount => m_children.Count;
		/// <summary>On a placeholder, a child past the last is made up blank (the scene data that would hold it is not written).</summary>
		public Transform GetChild(int index)
		{
			while (m_gameObject.isPlaceholder && index >= m_children.Count && index >= 0)
				GameObject.CreatePlaceholder(m_gameObject.name + "_" + m_children.Count, this, m_gameObject.m_isAsset);
			return m_children[index];
		}

		internal Transform FindChildNamed(string n)
		{
			foreach (var c in m_children) if (c.m_gameObject.name == n) return c;
			return null;
		}

		/// <summary>Child by name or "a/b/c" path (inactive ones too). Under a placeholder a missing step is created blank.</summary>
		public Transform Find(string n)
		{
			// A null name gives null here, where Unity's Find throws ArgumentNullException.
			if (n == null) return null;
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				var c = t.FindChildNamed(part);
				if (c == null)
				{
					if (!t.m_gameObject.isPlaceholder || t.m_destroyed) return null;
					c = GameObject.CreatePlaceholder(part, t, false).m_transform;
				}
				t = c;
			}
			return t;
		}

		public Transform FindChild(string n) => Find(n);

		/// <summary>
		/// Enumerates a copy of the child list, so reparenting inside a foreach doesn't skip or
		/// repeat children, where Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
	}
}
