using UnityEngine;

public class StoneResetFlagOnMovementDenied : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // This is to avoid "softlocks" with the pushable stones.
        // If a stone was blocked from moving during an already-playing rejection anim, it would
        // indefinitely enqueue triggers, causing the "hopping"
        animator.SetBool("deniedMove", false);
    }
}
