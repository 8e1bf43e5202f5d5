// Stand-in for the Unity engine's UI Image: stores its sprite, fill amount and settings; nothing is drawn.
namespace UnityEngine.UI {
	public class Image : MaskableGraphic {
		public Sprite sprite;
		public float fillAmount = 1f;
		public bool preserveAspect;
	}
}
