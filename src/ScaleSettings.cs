/*
 * Holds inspector-set local poses for an object and applies them. The poses are a shared origin
 * pose, a pose for the self case, and a pose used when parented under a self camera. Rotations are
 * stored as Euler angles and converted on apply. DoScale changes size in bounded steps, and the
 * object is hidden by moving it far away.
 */
using UnityEngine;

public class ScaleSettings : SWBaseMononBehaviour
{
    public Vector3 originPosition;
    public Vector3 originRotation;
    public Vector3 originScale;

    public Vector3 selfOriginPosition;
    public Vector3 selfOriginRotation;
    public Vector3 selfOriginScale;

    public Vector3 inSelfCameraPosition;
    public Vector3 inSelfCameraRotation;
    public Vector3 inSelfCameraScale;

    public float minScale;
    public float maxScale;

    //缩放引起位置移动
    public Vector3 deltaPosition;

    public void InitTransform()
    {
        transform.localPosition = originPosition;
        transform.localRotation = Quaternion.Euler(originRotation);
        transform.localScale = originScale;
    }

    public void MTInitTransform(bool isSelf)
    {
        if (isSelf)
        {
            transform.localPosition = selfOriginPosition;
            transform.localRotation = Quaternion.Euler(selfOriginRotation);
            transform.localScale = selfOriginScale;
        }
        else
        {
            transform.localPosition = originPosition;
            transform.localRotation = Quaternion.Euler(originRotation);
            transform.localScale = originScale;
        }
    }

    public void InitTransformInSelfCamera(Transform selfCamera)
    {
        // Reparenting first makes the following local values relative to the camera.
        transform.parent = selfCamera;
        transform.localPosition = inSelfCameraPosition;
        transform.localRotation = Quaternion.Euler(inSelfCameraRotation);
        transform.localScale = inSelfCameraScale;
    }

    /// <summary>
    /// Reads only the x scale. Example: scale 1, delta 0.2, range 0.5 to 2 targets 1.2; Slerp
    /// halfway gives 1.1 on each axis, and position shifts by 0.2 × deltaPosition. Steps that would
    /// leave the range are ignored entirely.
    /// </summary>
    public void DoScale(float deltaScale)
    {
        float scale = transform.localScale.x + deltaScale;

        if (scale >= minScale && scale <= maxScale)
        {
            transform.localScale = Vector3.Slerp(transform.localScale, Vector3.one * scale, 0.5f);
            transform.localPosition = transform.localPosition + deltaPosition * deltaScale;
        }
    }

    public void setSimulateHidden(bool bHiddden)
    {
        if (bHiddden)
        {
            //挪出镜头之外即可
            transform.localPosition = new Vector3(1000, 1000);
        }
        else
        {
            InitTransform();
        }
    }

}
