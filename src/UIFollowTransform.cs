using UnityEngine;

/// <summary>
/// Keeps a UI element over a 3D transform as a camera sees it, every frame after the camera has
/// moved. The element belongs to the canvas at its root; on a canvas in screen-space-camera mode it
/// is placed on that canvas's plane, otherwise at the screen point itself. While the transform is
/// behind the camera, the element is moved off screen.
/// </summary>
public class UIFollowTransform : MonoBehaviour
{
    private Transform target;
    private Camera viewCamera;

    public void FollowTransform(Transform followTarget, Camera cam)
    {
        FollowTransform(followTarget, cam, false);
    }

    /// <summary>
    /// With placeNow the element is placed at once, so one that is shown right after does not
    /// appear for a frame where it was before.
    /// </summary>
    public void FollowTransform(Transform followTarget, Camera cam, bool placeNow)
    {
        target = followTarget;
        viewCamera = cam;
        if (placeNow)
        {
            follow();
        }
    }

    void LateUpdate()
    {
        follow();
    }

    private void follow()
    {
        if (target == null || viewCamera == null)
        {
            return;
        }
        Vector3 screenPos = viewCamera.WorldToScreenPoint(target.position);
        if (screenPos.z <= 0)
        {
            transform.localPosition = new Vector3(10000, 10000, 0);
            return;
        }
        Canvas canvas = transform.root.GetComponent<Canvas>();
        if (canvas != null && canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera != null)
        {
            transform.position = canvas.worldCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, canvas.planeDistance));
        }
        else
        {
            transform.position = new Vector3(screenPos.x, screenPos.y, 0);
        }
    }
}
