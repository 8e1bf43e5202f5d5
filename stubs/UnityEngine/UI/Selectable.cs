// Stand-in for the Unity engine's UI Selectable: interactable, also switched off by a parent CanvasGroup that is not interactable.
namespace UnityEngine.UI {
	public class Selectable : UnityEngine.EventSystems.UIBehaviour {
		public bool interactable = true;

		public bool IsInteractable() {
			if (!interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent) {
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable)
					return false;
			}
			return true;
		}
	}
}
