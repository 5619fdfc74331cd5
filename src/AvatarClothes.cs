using UnityEngine;

/// <summary>
/// Dresses the avatar it sits on. Each outfit part is a child named after it ("coat", "pants",
/// "shoes", "hair"), and an outfit item is a mesh, with an optional material, named after its
/// detail name, such as "boy0_coat-1" for part "coat", variant "1".
/// </summary>
public class AvatarClothes : SWBaseMononBehaviour
{
    /// <summary>
    /// Puts the item on its part and shows the part. Returns false when the part is missing or the
    /// item's mesh is not loaded yet; the caller then loads the item's asset bundle and calls again.
    /// </summary>
    public bool ChangeMesh(string detailName, string partName, string variant)
    {
        Transform part = transform.FindChild(partName);
        SkinnedMeshRenderer smr = (part == null) ? null : part.GetComponent<SkinnedMeshRenderer>();
        if (smr == null)
        {
            SWLogUtil.Warn(string.Format("{0}ChangeMesh no part {1} for {2}", TAG, partName, detailName));
            return false;
        }
        Mesh mesh = findLoaded<Mesh>(detailName);
        if (mesh == null)
        {
            return false;
        }
        smr.sharedMesh = mesh;
        Material material = findLoaded<Material>(detailName);
        if (material != null)
        {
            smr.sharedMaterial = material;
        }
        part.gameObject.SetActive(true);
        return true;
    }

    /// <summary>
    /// Looks among the assets in memory, which include those of every asset bundle loaded so far.
    /// </summary>
    private static T findLoaded<T>(string assetName) where T : Object
    {
        foreach (T asset in Resources.FindObjectsOfTypeAll<T>())
        {
            if (asset.name == assetName)
            {
                return asset;
            }
        }
        return null;
    }
}
