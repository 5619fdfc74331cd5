using UnityEngine;

/// <summary>
/// Drives the guide character ("PM") of the guide scene through the Animator on its model.
/// </summary>
public class PMController : SWBaseMononBehaviour
{
    public void SetAnimatorController(RuntimeAnimatorController controller)
    {
        Animator animator = GetComponent<Animator>();
        if (animator == null)
        {
            SWLogUtil.Error(TAG + "SetAnimatorController no Animator");
            return;
        }
        animator.runtimeAnimatorController = controller;
    }
}
