using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places the talk camera for each kind of shot and returns that kind. Members stand on an
/// ellipse around the member root, each facing its centre, so a member's forward points into the
/// circle. Heights and distances are scaled by the member's own scale, for an avatar about 3.4
/// units tall at scale 1.
/// </summary>
public static class SW3DPositionManager
{
    private const float headHeight = 2.8f;
    private const float bodyHeight = 1.7f;

    /// <summary>
    /// Half-width of the ellipse: neighbours stand about 2.2 apart, and never nearer than 1.5 to
    /// the centre. For example 4 members give 1.5 and 8 give 2.8.
    /// </summary>
    public static float GetRadusByMemberCount(int count)
    {
        return Mathf.Max(1.5f, count * 2.2f / (2 * Mathf.PI));
    }

    /// <summary>
    /// Half-depth of the ellipse, along the camera's view.
    /// </summary>
    public static float GetLongRadusByMemberCount(int count)
    {
        return GetRadusByMemberCount(count) * 1.4f;
    }

    /// <summary>
    /// Face close-up, straight in front of the member.
    /// </summary>
    public static ESWCameraPositionType SetCameraToCloseShotTransform(Camera cam, Transform member)
    {
        Vector3 head = pointAbove(member, headHeight);
        place(cam, head + member.forward * (2.5f * member.lossyScale.y), head);
        return ESWCameraPositionType.CloseShot;
    }

    /// <summary>
    /// Head and shoulders from 35 degrees to the member's right.
    /// </summary>
    public static ESWCameraPositionType SetCameraToCloseSideShotTransform(Camera cam, Transform member)
    {
        Vector3 head = pointAbove(member, headHeight);
        Vector3 dir = member.forward * Mathf.Cos(35 * Mathf.PI / 180) + member.right * Mathf.Sin(35 * Mathf.PI / 180);
        place(cam, head + dir * (3.5f * member.lossyScale.y), head);
        return ESWCameraPositionType.CloseSideShot;
    }

    /// <summary>
    /// The member faces a partner; the camera looks at the pair from the member's right side.
    /// </summary>
    public static ESWCameraPositionType SetCameraToSideShotTransform(Camera cam, Transform member)
    {
        float scale = member.lossyScale.y;
        Vector3 middle = pointAbove(member, bodyHeight) + member.forward * (1.1f * scale);
        place(cam, middle + member.right * (6f * scale), middle);
        return ESWCameraPositionType.SideShot;
    }

    /// <summary>
    /// Over the member's shoulder towards the middle of the group.
    /// </summary>
    public static ESWCameraPositionType SetCameraToSideEdgeShotTransform(Camera cam, Transform member, IList<TalkMember> members)
    {
        float scale = member.lossyScale.y;
        Vector3 centre = member.position + member.forward * (2f * scale);
        if (members != null && members.Count > 1)
        {
            Vector3 sum = Vector3.zero;
            foreach (TalkMember tm in members)
            {
                sum += tm.transform.position;
            }
            centre = sum / members.Count;
        }
        Vector3 back = (member.position - centre).normalized;
        Vector3 eye = pointAbove(member, headHeight + 0.5f) + back * (2.5f * scale) + member.right * (1.2f * scale);
        place(cam, eye, centre + member.up * (bodyHeight * scale));
        return ESWCameraPositionType.SideEdgeShot;
    }

    /// <summary>
    /// From behind and above the member, across the whole circle.
    /// </summary>
    public static ESWCameraPositionType SetCameraToFullShotTransform(Camera cam, Transform member, int memberCount)
    {
        float scale = member.lossyScale.y;
        Vector3 centre = member.position + member.forward * (GetLongRadusByMemberCount(memberCount) * scale);
        place(cam, pointAbove(member, headHeight + 1.5f) - member.forward * (3f * scale), centre + member.up * (bodyHeight * scale));
        return ESWCameraPositionType.FullShot;
    }

    /// <summary>
    /// The whole circle from outside it, on the root's -z side, far enough back for its width to fit a
    /// 60 degree view. With the gyro on, the camera stands at head height and looks level, as the
    /// phone is held; with it off, it looks down on the group. minVec and maxVec are the limits of
    /// the camera's pan and zoom along z: back by the same distance again, forward to one unit
    /// before the nearest member.
    /// </summary>
    public static ESWCameraPositionType SetCameraToFullShotTransformByGyro(Camera cam, Transform root, int memberCount, bool gyroOpen, out Vector3 minVec, out Vector3 maxVec)
    {
        float longRadus = GetLongRadusByMemberCount(memberCount);
        float distance = Mathf.Max(GetRadusByMemberCount(memberCount) * 3f + 2f, longRadus + 3f);
        float height = gyroOpen ? headHeight : headHeight + distance * 0.4f;
        Vector3 eye = root.TransformPoint(new Vector3(0, height, -distance));
        Vector3 look = root.TransformPoint(new Vector3(0, gyroOpen ? headHeight : bodyHeight, 0));
        place(cam, eye, look);
        minVec = new Vector3(0, 0, -distance);
        maxVec = new Vector3(0, 0, distance - longRadus - 1f);
        return ESWCameraPositionType.FullShot;
    }

    /// <summary>
    /// Puts trans at a position and rotation given relative to another transform, as a child of it
    /// would have them locally.
    /// </summary>
    public static void SetTransformRelativeToTransform(Transform trans, Transform relative, Vector3 localPosition, Quaternion localRotation)
    {
        trans.position = relative.TransformPoint(localPosition);
        trans.rotation = relative.rotation * localRotation;
    }

    private static Vector3 pointAbove(Transform member, float height)
    {
        return member.position + member.up * (height * member.lossyScale.y);
    }

    private static void place(Camera cam, Vector3 eye, Vector3 target)
    {
        cam.transform.position = eye;
        cam.transform.LookAt(target);
    }
}
