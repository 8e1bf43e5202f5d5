using UnityEngine;

/// <summary>
/// Entering this animator state does nothing.
/// </summary>
public class PopUp : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
	}
}
