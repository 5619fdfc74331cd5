using System.Collections.Generic;
using UnityEngine;

public class WalkBehaviour : StateMachineBehaviour
{

	// The walk states entered so far, by name hash.
	static readonly HashSet<int> walkStates = new HashSet<int>();

	/// <summary>
	/// isWalking follows this state. Between two walk states, the old state's exit runs after the
	/// new state's enter, so an exit into a walk state (the animator's current state by then) keeps
	/// the flag.
	/// </summary>
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
       walkStates.Add(stateInfo.shortNameHash);
       animator.SetBool("isWalking", true);
    }

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        if (!walkStates.Contains(animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash))
            animator.SetBool("isWalking", false);
    }

	override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
    }
}
