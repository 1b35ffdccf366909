// Stand-in for the Unity engine's Screen: the device screen size, set by the start (SetResolution).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;

		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}
}
