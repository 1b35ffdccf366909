// Stand-in for the Unity engine's Camera: holds its settings and maps between world and screen points
// (orthographic or perspective, through its Transform); nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> s_cameras = new List<Camera>();

		public Camera() { lock (s_cameras) s_cameras.Add(this); }

		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		internal Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		float aspect => pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f;

		public static Camera current { get; private set; }
		public static void SetupCurrent(Camera cam) { current = cam; }

		/// <summary>All enabled cameras on active objects.</summary>
		static Camera[] allCameras
		{
			get
			{
				lock (s_cameras)
				{
					s_cameras.RemoveAll(c => c.m_destroyed);
					return s_cameras.FindAll(c => c.isActiveAndEnabled).ToArray();
				}
			}
		}

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { foreach (var c in allCameras) if (c.gameObject.tag == "MainCamera") return c; return null; }
		}

		float HalfHeight(float z) => orthographic ? orthographicSize : Math.Max(z, 1e-5f) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float hh = HalfHeight(p.z), hw = hh * aspect;
			Rect r = pixelRect;
			return new Vector3(r.x + (p.x / hw + 1f) * 0.5f * r.width, r.y + (p.y / hh + 1f) * 0.5f * r.height, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Rect r = pixelRect;
			float hh = HalfHeight(screen.z), hw = hh * aspect;
			var p = new Vector3(((screen.x - r.x) / r.width * 2f - 1f) * hw, ((screen.y - r.y) / r.height * 2f - 1f) * hh, screen.z);
			return transform.position + transform.rotation * p;
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(screen.x, screen.y, farClipPlane));
			return new Ray(near, far - near);
		}
	}

	public struct Ray
	{
		Vector3 m_dir;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_dir = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get => m_dir; set => m_dir = value.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	/// <summary>There is no physics (scenes carry no geometry): a ray hits only the collider that the device reports under the
	/// finger while it touches (deviceHit, as the device stands in for a button), else nothing.</summary>
	public static class Physics
	{
		public static Collider deviceHit;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit { collider = deviceHit }; return deviceHit != null; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo);
	}
}
