// Stand-in for the Unity engine's UI Image: stores its sprite, fill amount (kept within 0..1, as Unity does) and
// settings; nothing is drawn.
namespace UnityEngine.UI {
	public class Image : Graphic {
		public Sprite sprite;
		public bool preserveAspect;
		private float fill = 1f;

		public float fillAmount {
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}
