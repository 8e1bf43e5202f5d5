// Stand-in for the Unity engine's RuntimePlatform enum.
namespace UnityEngine {
	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
}
