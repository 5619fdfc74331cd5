/*
 * Enter and exit callbacks are empty, so this behaviour has no effect.
 */
using UnityEngine;

public class TalkAnimationBehaviour : StateMachineBehaviour {

    TalkMember talkMember;

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }
}
