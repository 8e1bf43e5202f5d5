// Stand-in for the Unity engine's Canvas and CanvasGroup: store what is set; nothing is drawn.
namespace UnityEngine {
	public class Canvas : Behaviour {
		public float scaleFactor = 1f;
		public string sortingLayerName = "Default";
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
