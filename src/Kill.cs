using UnityEngine;

/// <summary>
/// Spawns the death explosion next to the animated unit when this state is entered.
/// </summary>
public class Kill : StateMachineBehaviour {
    
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject result;
        result = Instantiate(Resources.Load("Spells/Explosions/deadExplosionPrefab")) as GameObject;
        result.transform.SetParent(animator.transform.parent);
        // Dead equal to 1 mirrors the explosion horizontally to match the facing.
        if (animator.GetInteger("Dead") == 1)
            result.transform.localScale = new Vector3(-1f, 1f, 1f);
        result.transform.position = animator.transform.parent.position;
    }

}
