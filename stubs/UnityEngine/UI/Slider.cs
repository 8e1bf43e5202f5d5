// Stand-in for the Unity engine's UI Slider: stores its value (clamped to its range).
namespace UnityEngine.UI {
	public class Slider : Selectable {
		public float minValue = 0f;
		public float maxValue = 1f;
		private float current;

		public float value {
			get { return current; }
			set {
				float v = Mathf.Clamp(value, minValue, maxValue);
				current = v;
			}
		}
	}
}
