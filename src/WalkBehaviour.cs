using UnityEngine;

public class WalkBehaviour : StateMachineBehaviour
{

	/// <summary>
	/// isWalking follows this state. Between two walk states, the old state's exit runs after the
	/// new state's enter and clears the flag.
	/// </summary>
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
       animator.SetBool("isWalking", true);
    }

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        animator.SetBool("isWalking", false);
    }

	override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
    }
}
