// Stand-in for the Unity engine's Random: Unity's ranges (int max exclusive, float max inclusive), seedable.
namespace UnityEngine {
	public static class Random {
		private static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static int Range(int min, int max) {
			if (max > min)
				return min + rng.Next(max - min);
			if (max < min)
				return max + 1 + rng.Next(min - max);
			return min;
		}

		public static float Range(float min, float max) {
			// 0..2^24 inclusive, so max itself can come out as in Unity.
			float t = rng.Next(16777217) / 16777216f;
			return min + (max - min) * t;
		}
	}
}
