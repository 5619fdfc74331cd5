/// <summary>
/// The local-rotation component of a joint that a SWJointTarget drives.
/// </summary>
public enum SWTransformComponent
{
    LocalRotationX,
    LocalRotationY,
    LocalRotationZ,
    LocalRotationW,
}
