// Stand-in for the Unity engine's Time: a fixed step a frame, so every run gives the same result.
namespace UnityEngine {
	public static class Time {
		public const float Step = 0.02f;

		public static float deltaTime { get { return Step; } }
		public static float time { get; internal set; }

		internal static void Reset() { time = 0f; }
		internal static void Advance() { time += Step; }
	}
}
