// Stand-in for the Unity engine's Renderer and SpriteRenderer: store sprite, colour, sorting; nothing is drawn.
namespace UnityEngine {
	public class Renderer : Component {
		private bool isEnabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
}
