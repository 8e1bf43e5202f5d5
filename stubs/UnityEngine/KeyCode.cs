// Stand-in for the Unity engine's KeyCode enum (the keys the host can press).
namespace UnityEngine {
	public enum KeyCode {
		None = 0, Escape = 27, Space = 32, Return = 13,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
	}
}
