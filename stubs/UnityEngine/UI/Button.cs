// Stand-in for the Unity engine's UI Button: onClick keeps the persistent calls the scene setup wires; the host's
// `click` invokes it.
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}
}
