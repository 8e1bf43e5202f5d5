// Stand-in for the Unity engine's Camera: an orthographic camera on a fixed 1280x720 screen; Camera.main is the
// active camera tagged "MainCamera". Nothing is drawn.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public Color backgroundColor;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public static Camera main {
			get {
				foreach (GameObject go in Engine.SceneObjectsSnapshot())
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		/// <summary>The camera rendering right now: the stand-in never renders, so null, as outside rendering in Unity.</summary>
		public static Camera current { get { return null; } }

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 c = transform.position;
			float h = orthographicSize * 2f;
			float w = h * aspect;
			return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
		}
	}
}
