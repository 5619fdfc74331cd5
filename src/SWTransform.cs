using UnityEngine;

/// <summary>
/// A snapshot of a transform's position and rotation: local ones (relative to its parent) when
/// local is true, world ones otherwise.
/// </summary>
public class SWTransform
{
    public Vector3 position;
    public Quaternion rotation;

    public SWTransform(Transform trans, bool local)
    {
        position = local ? trans.localPosition : trans.position;
        rotation = local ? trans.localRotation : trans.rotation;
    }
}
