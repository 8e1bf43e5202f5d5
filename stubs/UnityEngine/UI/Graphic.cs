// Stand-in for the Unity engine's UI Graphic: stores colour and raycastTarget; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Graphic : UIBehaviour {
		public Color color = Color.white;
		public bool raycastTarget = true;
	}
}
