// Stand-in for the Unity engine's UI Button: onClick keeps the persistent calls the scene setup wires and runtime
// listeners; the host's `click` invokes it.
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
