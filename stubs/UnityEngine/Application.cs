// Stand-in for the Unity engine's Application: a desktop player in English.
namespace UnityEngine {
	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isConsolePlatform { get { return false; } }
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate { get; set; }
	}
}
