/*
 * Reports the animator's TalkMember to the TalkSceneController both when this state is entered and
 * when it is exited, looking the component up only until it has been found.
 */
using UnityEngine;

public class MutexAnimationBehaviour : StateMachineBehaviour {

    TalkMember talkMember;

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (talkMember == null) {
            talkMember = animator.GetComponent<TalkMember>();
        }
        // There is no null check here, so the controller receives null if the object has no
        // TalkMember.
        TalkSceneController.GetInstance().OnMutexAnimationExit(talkMember);
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (talkMember == null) {
            talkMember = animator.GetComponent<TalkMember>();
        }
        TalkSceneController.GetInstance().OnMutexAnimationStart(talkMember);
    }
}
