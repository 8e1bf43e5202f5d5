// Stand-in for the Unity engine's MonoBehaviour: the base of game scripts; the engine calls their private
// Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy by reflection. StartCoroutine steps once a frame.
using System;
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal bool onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	// Stand-in for the Unity engine's Coroutine: a handle on a running iterator.
	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
	}
}
