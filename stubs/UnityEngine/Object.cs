// Stand-in for the Unity engine's Object: base of every engine object. A destroyed object compares equal to null
// (overloaded ==, implicit bool), Destroy acts at the end of the frame, Instantiate clones (a GameObject with its
// whole hierarchy and components).
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52 }

	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get => m_name; set => m_name = value; }
		public HideFlags hideFlags { get; set; }

		internal static bool Alive(Object o) => (object)o != null && !o.m_destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);

		public override bool Equals(object o) => o is Object u ? this == u : (o == null && m_destroyed);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Destroys at the end of the current frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!Alive(obj)) return;
			PlayerLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			if (Alive(obj)) obj.DestroyNow();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component c)
			{
				GameObject clone = (GameObject)c.gameObject.CloneObject();
				int i = c.gameObject.m_components.IndexOf(c);
				return i >= 0 && i < clone.m_components.Count ? clone.m_components[i] : null;
			}
			return original.CloneObject();
		}

		/// <summary>Copy for Instantiate; assets (materials, textures, clips) are copied field by field.</summary>
		internal virtual Object CloneObject()
		{
			Object o = (Object)MemberwiseClone();
			o.name = name + "(Clone)";
			return o;
		}

		internal virtual void DestroyNow() { m_destroyed = true; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
