using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Common.Ultilities;
using EldeBex;
using UnityEngine;
using Xunit;

public class FaceTests : System.IDisposable
{
    public void Dispose() { WXCCameraManager.currentType = SWAppSceneType.UnUsed; }

    static void ScanResult(string json)
    {
        Module.Send(EmRpcCmd.Cmd_ScanFace_N2U_UpdateProfile, new RPCMessageString { paraStr = json });
        Module.Frames(1);
    }

    // The app's rescan result rebuilds the own figure with the new model and reports the outfit worn.
    [Fact]
    public void RescanResultRebuildsTheProfileFigureAndReportsTheOutfit()
    {
        Module.Start();
        AvatarScreens.EnterProfile();

        ScanResult("{\"name\":\"New\",\"uuid\":" + AvatarScreens.SelfUuid + ",\"faceTex\":\"http://x/face.png\",\"modelName\":\"girl0\",\"equipInfo\":\"{}\"}");

        Assert.NotNull(GameObject.Find("girl_stand"));
        Assert.Null(GameObject.Find("boy_stand"));
        Assert.Contains(Module.Sent(EmRpcCmd.Cmd_Common_U2N_ClientValueReport), m => Module.Payload<RPC_ClientValueReport>(m).actionID == Em_RPC_ActionID.ARAccessories);
    }

    // Error path: a result for another user, or an empty one, leaves the own figure as it is.
    [Fact]
    public void OtherUsersRescanResultLeavesTheProfile()
    {
        AvatarScreens.OpenProfile();

        ScanResult("{\"name\":\"Other\",\"uuid\":77,\"modelName\":\"boy0\",\"equipInfo\":\"{}\"}");
        Module.Send(EmRpcCmd.Cmd_ScanFace_N2U_UpdateProfile);
        Module.Frames(1);

        Screens.NoFaults();
        Assert.NotNull(GameObject.Find("girl_stand"));
        Assert.Null(GameObject.Find("boy_stand"));
    }

    // On the own profile the front camera is opened for live face expression; the face the camera sees moves the
    // figure's face, and leaving stops the camera and the face engine's listener.
    [Fact]
    public void ProfileStartsLiveFaceExpressionAndLeavingStopsIt()
    {
        var c = AvatarScreens.OpenProfile();

        var open = Module.Last<RPC_VideoDevice_OpenParam>(EmRpcCmd.Cmd_Talk_U2N_VideoDeviceStart);
        Assert.Equal(Em_VideoOpenModel.E_OpenModel_ProfileFaceExpression, open.model);
        Assert.Equal(Em_VideoCameraType.E_Camera_Front, open.type);
        var figure = GameObject.Find("girl_stand");
        Screens.CameraSees(Screens.Face(0.5f));
        Module.Frames(3);
        Assert.Equal(50f, Screens.MouthOpen(figure), 3);

        c.WillExitScene();

        Assert.NotEmpty(Module.Sent(EmRpcCmd.Cmd_Talk_U2N_VideoDeviceStop));
        Assert.True(AvatarScreens.FramesUntil(() => SWFacePlus.OnLocalFaceExpessionDetected_ == null));
        Screens.NoFaults();
    }

    // The Share tap opens the action menu and pauses the live face: the camera's faces no longer move the figure.
    [Fact]
    public void ShareTapOpensTheActionMenuAndPausesTheLiveFace()
    {
        var c = AvatarScreens.OpenProfile();
        var figure = GameObject.Find("girl_stand");
        Screens.CameraSees(Screens.Face(0.5f));
        Module.Frames(3);

        Screens.Tap(c.OnClickShareBtn);
        Screens.CameraSees(Screens.Face(0.9f));
        Module.Frames(3);

        Screens.NoFaults();
        Assert.True(c.uiShareSelectText.gameObject.activeSelf);
        Assert.Equal(50f, Screens.MouthOpen(figure), 3);
    }

    // The tracked lower lip drawn in reaches the face's lower-lip-close shape.
    [Fact]
    public void TrackedLowerLipInMovesTheLowerLipCloseShape()
    {
        AvatarScreens.OpenProfile();
        var head = GameObject.Find("girl_stand").transform.Find("All_Meshes/Head_Meshes").GetComponent<SkinnedMeshRenderer>();

        Screens.CameraSees(FaceWith(17, 0.5f));
        Module.Frames(3);

        Assert.Equal(50f, head.GetBlendShapeWeight(head.sharedMesh.GetBlendShapeIndex("LipsLowerClose")), 3);
    }

    // Gaze that crosses the middle, left to right and down to up, lets go of the shapes of the side it left.
    [Fact]
    public void GazeCrossingTheMiddleReleasesTheShapesOfTheSideItLeft()
    {
        AvatarScreens.OpenProfile();
        var eyes = GameObject.Find("girl_stand").transform.Find("All_Meshes/Eyes_Meshes").GetComponent<SkinnedMeshRenderer>();
        Screens.CameraSees(FaceWith(35, -0.4f, 36, -0.4f));
        Module.Frames(3);

        Screens.CameraSees(FaceWith(35, 0.3f, 36, 0.3f));
        Module.Frames(3);

        Assert.Equal(new[] { 30f, 0f, 0f, 30f, 30f, 0f, 30f, 0f }, Enumerable.Range(0, 8).Select(i => (float)System.Math.Round(eyes.GetBlendShapeWeight(i), 3)));
    }

    // A face as the face engine gives it, with up to two channels set.
    static byte[] FaceWith(int channel, float amount, int channel2 = 0, float amount2 = 0)
    {
        var channels = new float[SWFacePlus.ChannelCount];
        channels[channel2] = amount2;
        channels[channel] = amount;
        return channels.GetByteDatasFromFloatDatas();
    }

    // Rule: face expression starts only while the profile is the current screen.
    [Fact]
    public void FaceExpressionDoesNotStartOffTheProfileScreen()
    {
        Module.Start();
        var c = AvatarScreens.BoyProfile();
        WXCCameraManager.currentType = SWAppSceneType.MainScene;

        c.WillEnterScene();
        Module.Frames(2);

        Assert.Empty(Module.Sent(EmRpcCmd.Cmd_Talk_U2N_VideoDeviceStart));
    }

    // A tracked channel's amount reaches the weight of the blend shape SWFacePlusController bound it to (amount 0..1 → weight 0..100).
    [Fact]
    public void ChannelAmountReachesTheBoundBlendShapeWeight()
    {
        Module.Start();
        var figure = (GameObject)Object.Instantiate(AvatarClothesInit.getBoyBody());
        var face = Mesh(figure, "Head_Meshes", "Mix_MouthSmile_L", "Mix_JawOpen");
        Mesh(figure, "Teeth_Meshes", "teeth_JawOpen");
        Mesh(figure, "Tongue_Meshes", "tongue_JawOpen");
        Mesh(figure, "Eyes_Meshes");
        var fc = figure.AddComponent<SWFacePlusController>();
        fc.InitFacePlus(figure, 5);
        var channels = (Dictionary<string, SWAnimationTarget>)typeof(SWFacePlusController).GetField("channelMapping", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fc);

        channels["Mix::MouthOpen"].Amount = 0.6f;

        Assert.Equal(60f, face.GetBlendShapeWeight(1), 3);
        Assert.Equal(0f, face.GetBlendShapeWeight(0));
    }

    static SkinnedMeshRenderer Mesh(GameObject figure, string node, params string[] shapes)
    {
        var smr = figure.transform.Find("All_Meshes/" + node).GetComponent<SkinnedMeshRenderer>();
        smr.sharedMesh = new Mesh();
        foreach (var s in shapes) smr.sharedMesh.AddBlendShapeFrame(s, 100f, new Vector3[0], null, null);
        return smr;
    }
}
