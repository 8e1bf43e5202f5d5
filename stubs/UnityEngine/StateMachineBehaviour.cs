// Stand-in for the Unity engine's ScriptableObject, StateMachineBehaviour and AnimatorStateInfo: a state
// behaviour's OnStateEnter is raised by the Animator stand-in when the parameter it is registered on is set.
using System;

namespace UnityEngine {
	public class ScriptableObject : Object { }

	public class StateMachineBehaviour : ScriptableObject {
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo { }
}
