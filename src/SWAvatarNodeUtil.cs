using UnityEngine;

/// <summary>
/// Finds the face nodes of an avatar by the paths SWFacePlusController.InitFacePlus uses. The Mesh
/// finders return the node's SkinnedMeshRenderer.sharedMesh, so every clone that shares the mesh
/// sees a change made through it. Each returns null when the avatar, node or renderer is missing.
/// </summary>
public static class SWAvatarNodeUtil
{
    public static Transform findAvatarHeadTrans(GameObject avatar)
    {
        return findNode(avatar, "All_Meshes/Head_Meshes");
    }

    public static Transform findAvatarEyeTrans(GameObject avatar)
    {
        return findNode(avatar, "All_Meshes/Eyes_Meshes");
    }

    public static Transform findAvatarTongueTrans(GameObject avatar)
    {
        return findNode(avatar, "All_Meshes/Tongue_Meshes");
    }

    public static Transform findAvatarTeethTrans(GameObject avatar)
    {
        return findNode(avatar, "All_Meshes/Teeth_Meshes");
    }

    public static Mesh findAvatarHeadMesh(GameObject avatar)
    {
        return findMesh(findAvatarHeadTrans(avatar));
    }

    public static Mesh findAvatarEyeMesh(GameObject avatar)
    {
        return findMesh(findAvatarEyeTrans(avatar));
    }

    public static Mesh findAvatarTongueMesh(GameObject avatar)
    {
        return findMesh(findAvatarTongueTrans(avatar));
    }

    public static Mesh findAvatarTeethMesh(GameObject avatar)
    {
        return findMesh(findAvatarTeethTrans(avatar));
    }

    private static Transform findNode(GameObject avatar, string path)
    {
        if (avatar == null)
        {
            return null;
        }
        return avatar.transform.FindChild(path);
    }

    private static Mesh findMesh(Transform node)
    {
        if (node == null)
        {
            return null;
        }
        SkinnedMeshRenderer smr = node.GetComponent<SkinnedMeshRenderer>();
        return smr == null ? null : smr.sharedMesh;
    }
}
