// Stand-in for the Unity engine's RectTransform: stores its size; anchoredPosition is the local x/y.
// Every GameObject of the stand-in carries a RectTransform as its Transform, so GetComponent<RectTransform>() works on any.
using System;

namespace UnityEngine {
	public class RectTransform : Transform {
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition {
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect {
			get { Vector2 s = sizeDelta; return new Rect(-s.x * pivot.x, -s.y * pivot.y, s.x, s.y); }
		}

		public Vector2 offsetMax {
			get { Vector2 s = sizeDelta; return new Vector2(anchoredPosition.x + s.x * (1 - pivot.x), anchoredPosition.y + s.y * (1 - pivot.y)); }
		}
	}
}
