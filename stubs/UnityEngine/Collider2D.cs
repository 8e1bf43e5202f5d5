// Stand-in for the Unity engine's Collider2D and BoxCollider2D: a box at the object's position of the
// given size; the engine calls OnTriggerEnter2D on both objects when two boxes begin to overlap.
namespace UnityEngine {
	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;

		public Bounds bounds {
			get { return new Bounds(transform.position, new Vector3(size.x, size.y, 0)); }
		}

		internal bool Overlaps(BoxCollider2D other) {
			Bounds a = bounds, b = other.bounds;
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}
	}
}
