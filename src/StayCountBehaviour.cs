/*
 * Clears the StayCount animator integer once the state has played that many loops.
 */
using UnityEngine;

public class StayCountBehaviour : StateMachineBehaviour
{ 
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
            int count = animator.GetInteger("StayCount");
		    // For example, StayCount 3 resets at normalizedTime 3.0; a count of 0 or below resets
		    // immediately.
		    if (stateInfo.normalizedTime >= count)
		    {
			    animator.SetInteger("StayCount", 0);
		    }
    }
}
