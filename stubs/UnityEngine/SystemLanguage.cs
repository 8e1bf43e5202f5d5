// Stand-in for the Unity engine's SystemLanguage enum.
namespace UnityEngine {
	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23, Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34 }
}
