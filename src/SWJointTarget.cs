using UnityEngine;

/// <summary>
/// Drives one component of a joint's local rotation quaternion. The value is multiplied by flip,
/// so a flip of -1 turns the joint the other way where the rig's axis runs opposite to the
/// tracker's.
/// </summary>
public class SWJointTarget : SWAnimationTarget
{
    private SWTransformComponent component;
    private Transform joint;
    private float flip;
    private float amount;

    public SWJointTarget(string name, SWTransformComponent transformComponent, Transform jointTrans, float flipSign = 1.0f)
    {
        component = transformComponent;
        joint = jointTrans;
        flip = flipSign;
    }

    public override float Amount
    {
        get { return amount; }
        set
        {
            amount = value;
            if (joint == null)
            {
                return;
            }
            Quaternion rotation = joint.localRotation;
            float v = value * flip;
            switch (component)
            {
                case SWTransformComponent.LocalRotationX:
                    rotation.x = v;
                    break;
                case SWTransformComponent.LocalRotationY:
                    rotation.y = v;
                    break;
                case SWTransformComponent.LocalRotationZ:
                    rotation.z = v;
                    break;
                case SWTransformComponent.LocalRotationW:
                    rotation.w = v;
                    break;
            }
            joint.localRotation = rotation;
        }
    }
}
