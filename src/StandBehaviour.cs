/*
 * Resets IdleIndex to 0 once this state has passed 90% of its playback.
 */
using UnityEngine;

public class StandBehaviour : StateMachineBehaviour
{

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // normalizedTime keeps rising on looping states, so this repeats every frame after 0.9.
        if (stateInfo.normalizedTime > 0.9f && animator != null)
        {
            animator.SetInteger("IdleIndex", 0);
        }
    }
}
