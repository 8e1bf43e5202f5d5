using UnityEngine;

/// <summary>
/// Animator state hook with an empty enter handler, so attaching it to a state has no effect.
/// </summary>
public class SoundScript : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
