// Stand-in for the Unity engine's pointer event interfaces, EventSystem and PointerEventData; the host calls them on a
// button's components for press/release.
namespace UnityEngine.EventSystems {
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

	public class EventSystem : UIBehaviour { }

	public class PointerEventData {
		public PointerEventData(EventSystem eventSystem) { }
	}
}
