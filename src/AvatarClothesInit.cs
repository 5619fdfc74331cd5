using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// Holds the boy and girl bodies that every avatar is cloned from, and puts the face shapes held by
/// SWFaceAvatarConfigMgr on them and on their clones. The body art does not ship here, so each
/// body is a blank placeholder built in code on first use: an inactive hierarchy, like a prefab,
/// with the nodes and components the avatar scripts look up and a blank mesh and material on each mesh node.
/// </summary>
public class AvatarClothesInit : MonoBehaviour
{
    private static readonly string[] sMeshNodes =
    {
        "All_Meshes/Head_Meshes", "All_Meshes/Eyes_Meshes", "All_Meshes/Teeth_Meshes", "All_Meshes/Tongue_Meshes",
        "hair", "coat", "pants", "shoes",
    };
    private static readonly string[] sNodes =
    {
        "Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Neck/Bip001_Head",
        "Bip001/Top", "Bip001/Bottom", "ParticleSystems",
    };
    // The face-tracking shapes of the mesh nodes above, named so that SWFacePlusController binds each one.
    private static readonly string[][] sMeshShapes =
    {
        new[] { "JawOpen", "MouthUp", "MouthDown", "MouthSmile_L", "MouthSmile_R", "BrowsD_L", "BrowsD_R",
            "LipsUpperUp_L", "LipsUpperUp_R", "LipsPucker_L", "LipsPucker_R", "MouthFrown_L", "MouthFrown_R",
            "BrowsU_L", "BrowsU_R", "BrowsU_C_L", "BrowsU_C_R", "LipsLowerClose", "LipsLowerOpen", "MouthLeft", "MouthRight",
            "LipsUpperClose", "LipsUpperOpen", "JawLeft", "JawRight", "EyeOpen_L", "EyeOpen_R", "EyeBlink_L", "EyeBlink_R",
            "MouthDimple_L", "MouthDimple_R", "tu_shetou" },
        new[] { "EyeIn_L", "EyeOut_L", "EyeIn_R", "EyeOut_R", "EyeUp_L", "EyeDown_L", "EyeUp_R", "EyeDown_R" },
        new[] { "JawOpen", "tu_shetou" },
        new[] { "JawOpen", "tu_shetou" },
    };
    // ProfileManBehaviour hides and shows the body parts by child index under Body_Meshes.
    private const int bodyPartCount = 15;

    private static GameObject sBoyBody;
    private static GameObject sGirlBody;

    public static GameObject getBoyBody()
    {
        if (sBoyBody == null)
        {
            sBoyBody = buildBody("boy0");
        }
        return sBoyBody;
    }

    public static GameObject getGirlBody()
    {
        if (sGirlBody == null)
        {
            sGirlBody = buildBody("girl0");
        }
        return sGirlBody;
    }

    /// <summary>
    /// Clones share their body's meshes, so the shapes added here show on every clone too.
    /// </summary>
    public static void refreshAvatarFromCurrAvatarConfig()
    {
        SWFaceAvatarConfigMgr mgr = SWFaceAvatarConfigMgr.sharedInstance();
        mgr.refreshCurrConfigToAvatar(getBoyBody());
        mgr.refreshCurrConfigToAvatar(getGirlBody());
    }

    /// <summary>
    /// Copies the body's face shapes to a clone that has meshes of its own. A clone that still
    /// shares the body's meshes has them already, and copying onto a shared mesh would lock it,
    /// because the copy ends with UploadMeshData(true).
    /// </summary>
    public static void refreshCloneAvatarConfig(GameObject avatarObj, bool isBoy)
    {
        GameObject body = isBoy ? getBoyBody() : getGirlBody();
        if (avatarObj == body || SWAvatarNodeUtil.findAvatarHeadMesh(avatarObj) == SWAvatarNodeUtil.findAvatarHeadMesh(body))
        {
            return;
        }
        SWFaceAvatarConfigMgr.sharedInstance().copyFaceAvatarBlendshapes(body, avatarObj);
    }

    private static GameObject buildBody(string name)
    {
        GameObject body = new GameObject(name);
        body.SetActive(false);
        DontDestroyOnLoad(body);
        for (int i = 0; i < sMeshNodes.Length; ++i)
        {
            string path = sMeshNodes[i];
            Mesh mesh = addMesh(body.transform, path, new Material(new Shader()));
            foreach (string shape in i < sMeshShapes.Length ? sMeshShapes[i] : new string[0])
            {
                mesh.AddBlendShapeFrame(shape, 100f, new Vector3[0], null, null);
            }
        }
        foreach (string path in sNodes)
        {
            addNode(body.transform, path);
        }
        Material skin = new Material(new Shader { name = "Unlit/PersonSkinBodyShader" });
        for (int i = 0; i < bodyPartCount; ++i)
        {
            addMesh(body.transform, "All_Meshes/Body_Meshes/part" + i, skin);
        }
        // Callers use these three on clones without a null check.
        body.AddComponent<Animator>();
        body.AddComponent<AvatarClothes>();
        body.AddComponent<TalkMember>();
        // Textures, body colour and face shape reach a figure through its ManTextureManager.
        ManTextureManager textures = body.AddComponent<ManTextureManager>();
        textures.meshHead = body.transform.FindChild("All_Meshes/Head_Meshes").gameObject;
        textures.meshBody = body.transform.FindChild("All_Meshes/Body_Meshes").gameObject;
        ScaleSettings scales = body.AddComponent<ScaleSettings>();
        scales.originScale = scales.selfOriginScale = Vector3.one;
        return body;
    }

    private static Mesh addMesh(Transform root, string path, Material material)
    {
        Mesh mesh = new Mesh();
        mesh.name = root.name + "_" + path.Substring(path.LastIndexOf('/') + 1);
        SkinnedMeshRenderer smr = addNode(root, path).gameObject.AddComponent<SkinnedMeshRenderer>();
        smr.sharedMesh = mesh;
        smr.sharedMaterial = material;
        return mesh;
    }

    private static Transform addNode(Transform root, string path)
    {
        Transform node = root;
        foreach (string nodeName in path.Split('/'))
        {
            Transform child = node.FindChild(nodeName);
            if (child == null)
            {
                child = new GameObject(nodeName).transform;
                child.SetParent(node, false);
            }
            node = child;
        }
        return node;
    }
}
