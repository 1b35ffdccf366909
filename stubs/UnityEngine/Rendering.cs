// Stand-in for the Unity engine's renderers, mesh filter, colliders, audio, particles and animator components:
// they keep what is set on them; nothing is drawn, collided, heard or emitted.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials;
		bool m_shared;   // materials still shared with the original of an Instantiate: copied on first access

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }

		public Material material
		{
			get { var m = materials; return m[0]; }
			set { m_materials = new[] { value }; m_shared = false; }
		}

		public Material[] materials
		{
			get
			{
				if (m_materials == null || m_materials.Length == 0) m_materials = new[] { new Material((Shader)null) { name = name } };
				else if (m_shared) m_materials = Array.ConvertAll(m_materials, m => m == null ? null : new Material(m));
				m_shared = false;
				return m_materials;
			}
			set { m_materials = value; m_shared = false; }
		}

		internal override void OnCloned() { m_shared = true; }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		/// <summary>As in the engine, reading the mesh of a filter that has none creates and assigns a new one.</summary>
		public Mesh mesh { get => m_mesh ??= new Mesh(); set => m_mesh = value; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class MeshCollider : Collider { }

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pan { get; set; }
		public bool loop { get; set; }
		public bool isPlaying => false;
		public void Play() { }
		public void Pause() { }
		public void Stop() { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public bool isPlaying => false;
		public bool IsAlive() => false;
		public void Play() { }
		public void Pause() { }
		public void Stop() { }
	}

	public class Animator : Behaviour
	{
		public void StartPlayback() { }
		public void StopPlayback() { }
	}
}
