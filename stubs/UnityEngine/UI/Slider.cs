// Stand-in for the Unity engine's UI Slider: stores its value (clamped to its range).
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Slider : Selectable {
		public class SliderEvent : UnityEvent<float> { }

		public float minValue = 0f;
		public float maxValue = 1f;
		private float current;
		public SliderEvent onValueChanged = new SliderEvent();

		public float value {
			get { return current; }
			set {
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == current)
					return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
