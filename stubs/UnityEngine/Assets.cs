// Stand-in for the Unity engine's asset types: TextAsset (its text), Sprite, AudioClip and Font (blank placeholders),
// RuntimeAnimatorController (an object that can be handed from one animator to another).
namespace UnityEngine {
	public class TextAsset : Object {
		private readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	public class Sprite : Object {
		public Vector2 pivot { get; set; }
		public float pixelsPerUnit { get; set; }
		public Sprite() { pixelsPerUnit = 100f; pivot = new Vector2(16, 16); }
	}

	public class AudioClip : Object {
	}

	public class Font : Object { }

	public class RuntimeAnimatorController : Object { }
}
