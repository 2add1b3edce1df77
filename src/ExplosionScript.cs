/*
 * Resets the Animate flag on entering this state, so the animation replays only when the flag is
 * set again.
 */
using UnityEngine;

public class ExplosionScript : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("Animate", false);
    }
}
