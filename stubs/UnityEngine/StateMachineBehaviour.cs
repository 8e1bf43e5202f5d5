// Stand-in for the Unity engine's StateMachineBehaviour and AnimatorStateInfo: a state behaviour's OnStateEnter is
// raised by the Animator stand-in when the parameter it is registered on is set.
using System;

namespace UnityEngine {
	public class StateMachineBehaviour : Object {
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo { }
}
