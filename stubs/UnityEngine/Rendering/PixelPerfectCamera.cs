// Stand-in for the PixelPerfectCamera component (not part of Unity itself; PixelSnap.cs reads it), placed in the
// UnityEngine.Rendering namespace, which PixelSnap.cs imports and which needs at least one type to exist.
namespace UnityEngine.Rendering {
	public class PixelPerfectCamera : MonoBehaviour {
		public bool retroSnap;
		public int assetsPixelsPerUnit = 100;
	}
}
