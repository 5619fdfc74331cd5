/*
 * Shows the rose prop under the animator's object while this state plays. Entering activates the
 * child at All_Meshes/Things/rose, and exiting deactivates it. The update, move and IK callbacks
 * only write debug log lines.
 */
using UnityEngine;

public class RoseAnimationBehaviour : StateMachineBehaviour
{
    /// <summary>
    /// Found again on both enter and exit, so it only holds the result of the latest lookup.
    /// </summary>
    Transform personThings;
    //当进入的时候
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //animator.gameObject.transform.FindChild::从父物体开始查找对应的子物体
        personThings = animator.gameObject.transform.FindChild("All_Meshes/Things/rose");
        //判断查找的子物体是否为空 如果 不为空设置为激活
        if (personThings != null)
        {
            // A model without that child path is skipped silently.
            personThings.gameObject.SetActive(true);
        }
        
    }
    //当退出的时候
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SWLogUtil.Debug("RoseAnimationBehaviour Exit");
        //查找指定的子物体
        personThings = animator.gameObject.transform.FindChild("All_Meshes/Things/rose");
        //判断子物体是否不为空 设置为非激活
        if (personThings != null)
        {
            // Hides the rose again so it only appears during this state.
            personThings.gameObject.SetActive(false);
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Called on each frame the state is evaluated, so this logs continuously.
        SWLogUtil.Debug("RoseAnimationBehaviour OnStateUpdate");
    }

    override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SWLogUtil.Debug("RoseAnimationBehaviour OnStateMove");
    }

    override public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Unity calls OnStateIK only when IK Pass is enabled on the layer.
        SWLogUtil.Debug("RoseAnimationBehaviour OnStateIK");
    }
}
