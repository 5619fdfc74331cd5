using UnityEngine;

/// <summary>
/// Keeps a shadow projector at a fixed world offset from its target and at a fixed world rotation,
/// both taken when following starts, so the shadow moves with the body but the light does not turn
/// with it.
/// </summary>
public class ProjectorFollow : MonoBehaviour
{
    private Transform target;
    private Vector3 offset;
    private Quaternion rotation;

    public void FollowTargetFromNow(Transform followTarget)
    {
        target = followTarget;
        if (target != null)
        {
            offset = transform.position - target.position;
            rotation = transform.rotation;
        }
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        transform.position = target.position + offset;
        transform.rotation = rotation;
    }
}
