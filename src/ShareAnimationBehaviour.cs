/*
 * Notifies the ProfileSceneController as the state reaches its end.
 */
using UnityEngine;

public class ShareAnimationBehaviour : StateMachineBehaviour {

	override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Only the window 0.98 to 1.0 counts, so this can fire on several frames, but only on the
        // first pass.
        if (stateInfo.normalizedTime >= 0.98f && stateInfo.normalizedTime <= 1.0f) {
            if (ProfileSceneController.GetInstance() != null) {
                ProfileSceneController.GetInstance().OnShareAnimationEnterLastFrame();
            }            
        }
    }
}
