// Stand-in for the Unity engine's UI LayoutGroup, GridLayoutGroup and CanvasScaler: store what is set; nothing is
// laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class LayoutGroup : UIBehaviour {
		public RectOffset padding = new RectOffset();
	}

	public class GridLayoutGroup : LayoutGroup {
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;
	}

	public class CanvasScaler : UIBehaviour {
		public float matchWidthOrHeight;
	}
}
