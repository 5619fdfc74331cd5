using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AvatarAppearanceTests
{
    // An avatar of the boy's body, its head mesh with the face-shape blend shapes.
    static ManTextureManager Avatar()
    {
        GameObject avatar = UnityEngine.Object.Instantiate(AvatarClothesInit.getBoyBody());
        avatar.SetActive(true);
        var mtm = avatar.GetComponent<ManTextureManager>();
        var head = new Mesh { name = "head" };
        foreach (string shape in new[] { "chin_bones_decr", "chin_bones_decr_R", "nose_trans_out", "nose_trans_out_R", "faceblendshape_7", "faceblendshape_7_R" })
            head.AddBlendShapeFrame(shape, 100, new Vector3[0], null, null);
        mtm.meshHead.GetComponent<SkinnedMeshRenderer>().sharedMesh = head;
        return mtm;
    }

    internal static string PngFile()
    {
        string path = Path.Combine(Path.GetTempPath(), "t2-face-" + Guid.NewGuid().ToString("N") + ".png");
        File.WriteAllBytes(path, new Texture2D(4, 2).EncodeToPNG());
        return path;
    }

    static SkinnedMeshRenderer BodyPart(ManTextureManager mtm) { return mtm.meshBody.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>(); }

    static float Weight(SkinnedMeshRenderer smr, string shape) { return smr.GetBlendShapeWeight(smr.sharedMesh.GetBlendShapeIndex(shape)); }

    // A profile's head and body textures, body colour and face shape are put on the avatar.
    [Fact]
    public void ProfileDataDressesTheAvatarsTexturesColourAndFace()
    {
        Module.Start();
        ManTextureManager mtm = Avatar();
        string head = PngFile(), body = PngFile();

        mtm.refreshAvatarShowInfo("{\"head\":\"file://" + head + "\",\"body\":\"" + body + "\"}",
            "{\"srcR\":0.5,\"dstB\":0.25}",
            "{\"faceshape_blendshapes\":{\"chin_bones_decr\":0.5,\"nose_trans_out\":-0.25},\"faceshape_blendshapes_extra\":{\"7\":0.4}}",
            "boy0", false);

        var headSmr = mtm.meshHead.GetComponent<SkinnedMeshRenderer>();
        Material bodyMat = BodyPart(mtm).sharedMaterial;
        Assert.Equal(4, headSmr.material.mainTexture.width);
        Assert.NotNull(bodyMat.mainTexture);
        Assert.Equal(0.5f, bodyMat.GetFloat("_ColorTransferParamSrcR"));
        Assert.Equal(0.25f, bodyMat.GetFloat("_ColorTransferParamDstB"));
        Assert.Equal(50f, Weight(headSmr, "chin_bones_decr"));
        Assert.Equal(25f, Weight(headSmr, "nose_trans_out_R"));
        Assert.Equal(0f, Weight(headSmr, "nose_trans_out"));
        Assert.Equal(40f, Weight(headSmr, "faceblendshape_7"));
    }

    // A small head texture given as a file URL is loaded once and shared from the cache until the cache is cleared.
    [Fact]
    public void SmallFileUrlTextureIsCachedUntilCleared()
    {
        Module.Start();
        string json = "{\"head\":\"file://" + PngFile() + "\"}";
        ManTextureManager first = Avatar(), second = Avatar(), third = Avatar();

        first.refreshAvatarShowInfo(json, null, null, "boy0");
        second.refreshAvatarShowInfo(json, null, null, "boy0");
        ManTextureManager.clearTextureCacheWithURL(json);
        third.refreshAvatarShowInfo(json, null, null, "boy0");

        Texture firstTex = first.meshHead.GetComponent<SkinnedMeshRenderer>().material.mainTexture;
        Assert.Same(firstTex, second.meshHead.GetComponent<SkinnedMeshRenderer>().material.mainTexture);
        Assert.NotSame(firstTex, third.meshHead.GetComponent<SkinnedMeshRenderer>().material.mainTexture);
    }

    // New face data resets what the old set: a shape the new JSON leaves out goes back to 0.
    [Fact]
    public void NewFaceDataResetsShapesItLeavesOut()
    {
        Module.Start();
        ManTextureManager mtm = Avatar();
        mtm.refreshAvatarShowInfo(null, null, "{\"faceshape_blendshapes\":{\"chin_bones_decr\":0.5},\"faceshape_blendshapes_extra\":{\"7\":0.4}}", "boy0");

        mtm.refreshAvatarShowInfo(null, null, "{\"faceshape_blendshapes\":{\"nose_trans_out\":0.1}}", "boy0");

        var headSmr = mtm.meshHead.GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(0f, Weight(headSmr, "chin_bones_decr"));
        Assert.Equal(0f, Weight(headSmr, "faceblendshape_7"));
        Assert.Equal(10f, Weight(headSmr, "nose_trans_out"), 3);
    }

    // Clearing the body colour puts the colour shift back to none.
    [Fact]
    public void EmptyBodyColourClearsTheColourShift()
    {
        Module.Start();
        ManTextureManager mtm = Avatar();
        mtm.refreshAvatarShowInfo(null, "{\"srcR\":0.5}", null, "boy0");

        mtm.refreshAvatarShowInfo(null, "", null, "boy0");

        Assert.Equal(0f, BodyPart(mtm).sharedMaterial.GetFloat("_ColorTransferParamSrcR"));
    }

    // Only the boy and girl models get face shapes.
    [Fact]
    public void OtherModelsGetNoFaceShape()
    {
        Module.Start();
        ManTextureManager mtm = Avatar();

        mtm.refreshAvatarShowInfo(null, null, "{\"faceshape_blendshapes\":{\"chin_bones_decr\":0.5}}", "dragon0");

        Assert.Equal(0f, Weight(mtm.meshHead.GetComponent<SkinnedMeshRenderer>(), "chin_bones_decr"));
    }

    // The model prefab for a model name: the girl's for girl0, the boy's for anything else.
    [Theory]
    [InlineData("girl0", "girl_walk")]
    [InlineData("boy0", "boy_walk")]
    [InlineData("dragon0", "boy_walk")]
    public void ModelNameGivesItsPrefab(string model, string prefab)
    {
        Assert.Equal(prefab, SWUtility.ModelNameToPrefabName(model));
    }
}
