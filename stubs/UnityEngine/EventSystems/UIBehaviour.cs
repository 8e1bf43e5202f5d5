// Stand-in for the Unity engine's UIBehaviour: the base of the UI components.
namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}
