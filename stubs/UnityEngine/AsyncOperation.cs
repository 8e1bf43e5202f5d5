// Stand-in for the Unity engine's AsyncOperation: done once the scene load it stands for has happened.
namespace UnityEngine {
	public class AsyncOperation {
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}
