// Stand-in for the Unity engine's asset classes (Texture, Texture2D, Material, Shader, Mesh, AudioClip, TextAsset):
// plain holders of what the scripts set and read; nothing is drawn or played.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>
		/// Stores no pixel, unlike Unity, where SetPixel writes one into the texture; Apply also
		/// does nothing here.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		public static Shader Find(string name)
		{
			lock (s_shaders)
			{
				// Any name gives a shader here, unlike Unity, whose Shader.Find gives null for a
				// shader it cannot find.
				if (!s_shaders.TryGetValue(name, out var s)) s_shaders[name] = s = new Shader { name = name };
				return s;
			}
		}
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; name = source.name;
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0];
			uv = new Vector2[0]; colors32 = new Color32[0]; triangles = new int[0];
		}

		public void MarkDynamic() { }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0, unlike Unity, which gives the clip's duration in seconds.
		/// </summary>
		public float length => 0f;
	}

	/// <summary>Text or binary data from a resources folder (see Resources).</summary>
	public class TextAsset : Object
	{
		byte[] m_bytes = new byte[0];
		string m_text;

		public TextAsset() { }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes ?? new byte[0]; }

		public byte[] bytes => m_bytes;

		public string text
		{
			get
			{
				if (m_text == null)
					using (var r = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true)) m_text = r.ReadToEnd();
				return m_text;
			}
		}

		public override string ToString() => text;
	}
}
