// Stand-in for the Unity engine's Random: a seedable generator shared by the scripts (same seed, same sequence).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_rand = new System.Random();
		static int s_seed;

		public static int seed { get => s_seed; set { s_seed = value; s_rand = new System.Random(value); } }

		/// <summary>0..1 inclusive.</summary>
		public static float value => (float)(s_rand.Next(0, 16777217) / 16777216.0);

		/// <summary>Integer in [min, max) (min when max &lt;= min).</summary>
		public static int Range(int min, int max) => max <= min ? min : s_rand.Next(min, max);

		/// <summary>Float in [min, max].</summary>
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
