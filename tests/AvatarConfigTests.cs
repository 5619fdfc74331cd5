using System;
using System.IO;
using AssemblyCSharp;
using EldeBex;
using UnityEngine;
using Xunit;

public class AvatarConfigTests
{
    // SWFaceAvatarConfigMgr keeps the last version it loaded for the whole process, so each test offers a newer one.
    static int version = (int)(DateTime.UtcNow - new DateTime(2024, 1, 1)).TotalSeconds;

    static readonly Vector3 delta = new Vector3(0.1f, 0.2f, 0.3f);

    // A face config exported by the tool from a 3-vertex head whose shape `type` moves vertex 1.
    static string Export(uint type, bool compress = false)
    {
        var head = new Mesh { vertices = new Vector3[3] };
        head.AddBlendShapeFrame(SWFaceAvatarConfigMgr.getFaceBlendshapeNameByType(type), 100, new[] { Vector3.zero, delta, Vector3.zero }, null, null);
        head.AddBlendShapeFrame(SWFaceAvatarConfigMgr.getFaceBlendshapeMinusNameByType(type), 100, new[] { Vector3.zero, -delta, Vector3.zero }, null, null);
        head.AddBlendShapeFrame("eyeBlink_L", 100, new Vector3[3], null, null);
        string path = Path.Combine(Path.GetTempPath(), "faceconfig-" + Guid.NewGuid().ToString("N"));
        SWFaceAvatarConfigTool.genPackedFaceAvatarConfigFromMesh(head, null, null, null, path, compress);
        return path;
    }

    static Mesh BoyHead()
    {
        Mesh head = SWAvatarNodeUtil.findAvatarHeadMesh(AvatarClothesInit.getBoyBody());
        if (head.vertexCount == 0) head.vertices = new Vector3[3];
        return head;
    }

    static void OfferConfig(string path, int ver)
    {
        Module.Reply(EmRpcCmd.Cmd_AvatarConfig_U2N_GetAvatarConfigPath, new RPCMessageAvatarConfig { configVer = ver, configPath = path });
        Module.Send(EmRpcCmd.Cmd_AvatarConfig_N2U_AvatarConfigShouldUpdate);
    }

    static Vector3 DeltaAt(Mesh mesh, string shape, int vertex)
    {
        var d = new Vector3[mesh.vertexCount];
        mesh.GetBlendShapeFrameVertices(mesh.GetBlendShapeIndex(shape), 0, d, null, null);
        return d[vertex];
    }

    // The app says the face config changed; the exported file is loaded and its shapes, with their
    // opposites, are put on the avatar bodies.
    [Fact]
    public void ConfigUpdateLoadsTheExportedShapesOntoTheBodies()
    {
        Module.Start();
        Screens.CameraManager();
        AvatarScreens.Profile();
        Mesh head = BoyHead();
        int shapes = head.blendShapeCount;

        OfferConfig(Export(7), ++version);

        Assert.True(AvatarScreens.FramesUntil(() => head.GetBlendShapeIndex("faceblendshape_7") >= 0));
        Assert.Equal(delta, DeltaAt(head, "faceblendshape_7", 1));
        Assert.Equal(-delta, DeltaAt(head, "faceblendshape_7_R", 1));
        Assert.Equal(shapes + 2, head.blendShapeCount);
    }

    // A newer config that arrives while no screen listens for it is loaded without a fault.
    [Fact]
    public void ConfigUpdateWithNoScreenListeningLoadsWithoutFault()
    {
        Module.Start();
        Mesh head = BoyHead();
        string errors = "";
        Application.logMessageReceived += (message, trace, type) => errors += type == LogType.Error ? message : "";

        OfferConfig(Export(7), ++version);

        Assert.True(AvatarScreens.FramesUntil(() => head.GetBlendShapeIndex("faceblendshape_7") >= 0));
        Module.Frames(3);
        Assert.DoesNotContain("NullReferenceException", errors);
    }

    // A config whose version is not newer than the one loaded is not loaded.
    [Fact]
    public void ConfigOfTheSameVersionIsNotLoadedAgain()
    {
        Module.Start();
        Screens.CameraManager();
        AvatarScreens.Profile();
        Mesh head = BoyHead();
        int ver = ++version;
        OfferConfig(Export(7), ver);
        Assert.True(AvatarScreens.FramesUntil(() => head.GetBlendShapeIndex("faceblendshape_7") >= 0));

        OfferConfig(Export(8), ver);
        Module.Frames(20);

        Assert.True(head.GetBlendShapeIndex("faceblendshape_8") < 0);
    }

    // The custom model text writes its numbers with a decimal point on a machine whose locale uses a comma.
    [Fact]
    public void CustomModelTextKeepsTheDecimalPointUnderACommaLocale()
    {
        var model = new WXCCustomModel { _mVertex = new[] { new Vector3(0.5f, 1.5f, 2.5f) }, _mUVs = new[] { new Vector2(0.25f, 0.75f) } };
        model._mFaceBlendshapes["s"] = new[] { new WXCCustomModel.BlendshapeUnit(0, new Vector3(0.1f, 0, 0)) };
        string path = Path.GetTempFileName();
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { Assert.True(model.OutputCustomModelFile(path)); }
        finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

        Assert.Equal("v 0.5 2.5 -1.5\nvt 0.25 0.75\nshape_bs_begin s\n0 0.1 0 0\nshape_bs_end\n", File.ReadAllText(path));
    }

    // The export keeps only the positive face shapes, packed; the loader unpacks them, compressed or not.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ExportedConfigReadsBackWithItsUnits(bool compressed)
    {
        SWFaceAvatarConfig config = SWFaceAvatarConfigTool.loadFaceAvatarConfigFromPath(Export(9, compressed), compressed);

        SWBlendshape shape = Assert.Single(config.headBlendshapes);
        Assert.Equal(9u, shape.type);
        SWBlendshapeUnit unit = Assert.Single(shape.units);
        Assert.Equal(1u, unit.vertexIndex);
        Assert.Equal(0.2f, unit.deltaVertics.y);
    }
}
