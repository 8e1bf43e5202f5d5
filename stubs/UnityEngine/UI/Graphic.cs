// Stand-in for the Unity engine's UI Graphic and MaskableGraphic: store colour and raycastTarget; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Graphic : UIBehaviour {
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class MaskableGraphic : Graphic {
		public bool maskable = true;
	}
}
