/*
 * On entering its animator state, clears the isResetting bool parameter.
 */
using UnityEngine;

public class StoneClearResetOnIdle : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("isResetting", false);
    }

}
