// Stand-in for the Unity engine's Screen: a fixed 1280x720 screen; sleepTimeout is only stored.
namespace UnityEngine {
	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	// Stand-in for the Unity engine's SleepTimeout constants.
	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}
}
