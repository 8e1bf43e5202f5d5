// Stand-in for the Unity engine's Color: four float channels, stored as set.
using System;

namespace UnityEngine {
	[Serializable]
	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1f; }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

		/// <summary>
		/// Formats with the current culture; Unity's Color formats with the invariant one.
		/// </summary>
		public override string ToString() { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
	}
}
