// Stand-in for the Unity engine's Component and Behaviour: something attached to a GameObject. Lookups and messages
// forward to the GameObject; the Unity 4 shortcuts (transform, animation, renderer, camera, collider, audio) are kept.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject s_attaching;
		internal GameObject m_gameObject;

		public Component() { m_gameObject = s_attaching; s_attaching = null; }

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject?.m_transform;
		public override string name { get => m_gameObject != null ? m_gameObject.name : base.name; set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }
		public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }

		public Animation animation => m_gameObject.animation;
		public Renderer renderer => m_gameObject.renderer;
		public Camera camera => m_gameObject.camera;
		public Collider collider => m_gameObject.collider;
		public AudioSource audio => m_gameObject.audio;

		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
		public Component GetComponent(string type) => m_gameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
		public Component GetComponentInChildren(Type type) => m_gameObject.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => m_gameObject.SendMessage(methodName, null, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessageUpwards(methodName, value, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.BroadcastMessage(methodName, value, options);

		/// <summary>Called on a component made by Instantiate after its fields were copied.</summary>
		internal virtual void OnCloned() { }

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
			(this as MonoBehaviour)?.LifeDestroy();
			m_gameObject?.m_components.Remove(this);
			m_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get => m_enabled;
			set { if (m_enabled != value) { m_enabled = value; (this as MonoBehaviour)?.LifeEnabledChanged(); } }
		}

		/// <summary>
		/// This is internal in this stub, while Unity's Behaviour exposes isActiveAndEnabled
		/// publicly, so game scripts outside this assembly cannot read it here.
		/// </summary>
		internal bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
