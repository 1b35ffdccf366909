// Stand-in for the Unity engine's Time: game time advanced by PlayerLoop.RunFrame; realtimeSinceStartup is the
// real clock since the last PlayerLoop.Reset (scripts budget work by it within a frame).
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		internal static readonly Stopwatch s_clock = Stopwatch.StartNew();
		static float s_timeScale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup => (float)s_clock.Elapsed.TotalSeconds;
		public static float timeScale { get => s_timeScale; set => s_timeScale = value < 0f ? 0f : value; }
	}
}
