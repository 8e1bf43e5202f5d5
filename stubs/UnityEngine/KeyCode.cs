// Stand-in for the Unity engine's KeyCode enum (the one key the game asks for by KeyCode).
namespace UnityEngine {
	public enum KeyCode {
		Escape = 27
	}
}
