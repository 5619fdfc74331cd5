/*
 * On entering an animator state, passes the animator's TalkMember to the TalkSceneController
 * instance; exiting the state does nothing.
 */
using UnityEngine;

public class DefaultAnimationBehaviour : StateMachineBehaviour {

    TalkMember tm;

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (tm == null) {
            tm = animator.GetComponent<TalkMember>();
        }

        // Without a TalkMember on the animator's object, no report is sent and the lookup repeats
        // on the next enter.
        if (tm != null) {
            TalkSceneController.GetInstance().OnDefaultAnimationStart(tm);
        }
    }
}
