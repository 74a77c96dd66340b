// Stand-in for UnityEngine.Random: a seedable generator (int Range max-exclusive, float Range max-inclusive).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int seedValue;

		/// <summary>
		/// Seeding drives System.Random, so a seed does not reproduce Unity's own sequence.
		/// </summary>
		public static void InitState(int seed) { seedValue = seed; rng = new System.Random(seed); }
		[Obsolete("Use InitState")]
		public static int seed { get { return seedValue; } set { InitState(value); } }

		public static float value { get { return (float)(rng.Next(0, 0x1000001) / (double)0x1000000); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
