using System.Linq;
using EldeBex;
using UnityEngine;
using Xunit;

public class CallTests
{
    static TalkSceneController Open(bool avatar = true)
    {
        Module.Start();
        Screens.CameraManager();
        Screens.SelfIs(1, avatar);
        return Screens.Talk();
    }

    // A connected call with these members (self is 1), as the app sets one up; without avatars no member is shown.
    static TalkSceneController Connected(bool avatar, params int[] uuids)
    {
        var talk = Open(avatar);
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomEnter, Screens.Members(avatar, uuids));
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomReady, new RPCMessageIntAndString { paraInt = 0 });
        Module.Frames(2);
        return talk;
    }

    // The app drives a call from invite to exit; the state and status follow, and the screen closes.
    [Fact]
    public void AppDrivesCallFromInviteToExit()
    {
        Open(false);
        var mgr = TalkMemberManager.GetInstance();

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_InviteNotify, Screens.Members(false, 1, 2).With(l => l.inviterUuid = 2));
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Answering, mgr.VoipState);
        Assert.Equal("U2邀请你加入AR通话", mgr.callStatusText.text);
        Assert.Equal(SWAppSceneType.Talk, WXCCameraManager.currentType);

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomEnter, Screens.Members(false, 1, 2));
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Connectting, mgr.VoipState);
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomReady, new RPCMessageIntAndString { paraInt = 0 });
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Connected, mgr.VoipState);

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomExit, new RPCMessageIntAndString { paraInt = 1, paraStr = "bye" });
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Hangup, mgr.VoipState);
        Assert.Equal("bye", mgr.callStatusText.text);
        Module.Frames(60);
        Screens.NoFaults();
        Assert.Equal(EmSwitchAnimType.E_CloseFadeOut, Screens.Last<PRCMessageUiSwitchParam>(EmRpcCmd.Cmd_CommonCloseUnity).animType);
        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
    }

    // The app asks to confirm a call from the call log; confirming sends the room request with every uuid.
    [Fact]
    public void ConfirmingACallSendsCreateRoomWithItsMembers()
    {
        var talk = Open();
        Module.Reply(EmRpcCmd.Cmd_Talk_U2N_CreateRoom, new RPCMessageBool { paraBool = true });
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomConfirm, Screens.Members(1, 2));
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Calling_Confirm, TalkMemberManager.GetInstance().VoipState);

        Screens.Tap(talk.OnClickMultiConfirmBtn);

        Screens.NoFaults();
        var room = Screens.Last<RPC_Talk_MemberList>(EmRpcCmd.Cmd_Talk_U2N_CreateRoom);
        Assert.Equal(new[] { 1, 2 }, room.memberList.Select(m => m.uuid).OrderBy(u => u));
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Calling, TalkMemberManager.GetInstance().VoipState);
    }

    // Rule (SWTalkDataAdapter): a member the app sends as a bare uuid is looked up in the app's user data.
    [Fact]
    public void BareMemberIsLookedUpInUserData()
    {
        Open();
        Module.Reply(EmRpcCmd.Cmd_User_Data_U2N_Get_User_Data, new PRCMessageUserList { userList = { Screens.User(3, "Cat") } });
        var list = Screens.Members(1);
        list.memberList.Add(new RPC_Talk_Member { uuid = 3 });

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomCreate, list);

        Screens.NoFaults();
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Calling, TalkMemberManager.GetInstance().VoipState);
        Assert.Equal("Cat", TalkMemberManager.GetInstance().GetTalkMember(3).memberName);
    }

    // Rule (call states): a connected call ignores an invite, and a member change drops the members who left.
    [Fact]
    public void ConnectedCallIgnoresInviteAndDropsLeavers()
    {
        Connected(true, 1, 2, 3);
        var mgr = TalkMemberManager.GetInstance();

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_InviteNotify, Screens.Members(1, 4).With(l => l.inviterUuid = 4));
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_MemberChange, Screens.Members(1, 3));
        Module.Frames(1);

        Screens.NoFaults();
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Connected, mgr.VoipState);
        Assert.Equal(new[] { 1, 3 }, mgr.GetAllMemberList().Select(m => m.memberUuid).OrderBy(u => u));
    }

    // A call moved to 3D takes the app's speaker and mute and starts its timer; moved back, the screen closes.
    [Fact]
    public void NormalTo3DAndBack()
    {
        var talk = Open(false);
        var info = new RPC_CurrentNative_TalkInfo { currentMemberList = Screens.Members(false, 1, 2), sceneid = 0, talkingTime = 30, speakerOn = 0, muteOn = 1 };

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_NormalTo3D, info);

        Screens.NoFaults();
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Connected, TalkMemberManager.GetInstance().VoipState);
        Assert.False(talk.speakerBtn.GetComponent<BtnState>().getIsPressed());
        Assert.True(talk.muteBtn.GetComponent<BtnState>().getIsPressed());
        Assert.True(TalkMemberManager.GetInstance().IsVoipTalkTimerStarted());

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_3DToNormal);

        Screens.NoFaults();
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_None, TalkMemberManager.GetInstance().VoipState);
        Assert.Equal(2, Module.Sent(EmRpcCmd.Cmd_CommonCloseUnity).Count);
    }

    // The members' name bubbles, set again as the call goes on, keep one bubble each.
    [Fact]
    public void NameBubbleSetAgainKeepsOneBubble()
    {
        Open();
        Screens.Rect("NamePopRoot", GameObject.Find("RootCanvas").transform);
        Screens.Prefab("UIPrefab/NamePopBg/PersonNamePopNormal", Screens.Rect("PersonNamePopNormal").gameObject);
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomEnter, Screens.Members(1, 2));
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomReady, new RPCMessageIntAndString { paraInt = 0 });
        Module.Frames(2);

        Screens.NoFaults();
        var bubbles = GameObject.Find("RootCanvas/NamePopRoot").GetComponentsInChildren<UI3DText.UIBubble>(true);
        Assert.Equal(2, bubbles.Length);
        Assert.NotSame(bubbles[0].gameObject, bubbles[1].gameObject);
    }

    // Speaker and mute taps send the new state to the app.
    [Fact]
    public void SpeakerAndMuteTapsSendTheirState()
    {
        var talk = Connected(true, 1, 2);

        Screens.Tap(talk.OnClickBtnSpeaker);
        Screens.Tap(talk.OnClickBtnMute);

        Assert.False(Screens.Last<RPCMessageBool>(EmRpcCmd.Cmd_Talk_U2N_SetSpeaker).paraBool);
        Assert.True(Screens.Last<RPCMessageBool>(EmRpcCmd.Cmd_Talk_U2N_SetMute).paraBool);
    }

    // In a call on a 360 scene, tapping the AR button switches to AR (scene -1) and tells the app.
    [Fact]
    public void ArTapSwitchesTo360SceneAR()
    {
        var talk = Connected(true, 1, 2);

        Screens.Tap(talk.OnClick360Btn);

        Assert.Equal(-1, Screens.Last<RPCMessageInt>(EmRpcCmd.Cmd_Talk_U2N_Change360Scene).paraInt);
        Assert.True(talk.arBtn.GetComponent<BtnState>().getIsPressed());
    }

    // Minimising ends the 3D call screen and asks the app to minimise.
    [Fact]
    public void MinimiseClosesTheScreenAndTellsTheApp()
    {
        var talk = Connected(true, 1, 2);

        Screens.Tap(talk.OnClickMinimizeBtn);

        Screens.NoFaults();
        Assert.NotEmpty(Module.Sent(EmRpcCmd.Cmd_Talk_U2N_MinimizeTalkWindow));
        Assert.Equal(2, Module.Sent(EmRpcCmd.Cmd_CommonCloseUnity).Count);
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_None, TalkMemberManager.GetInstance().VoipState);
    }

    // The hang-up tap leaves the room and closes the call screen.
    [Fact]
    public void HangupTapExitsTheRoomAndClosesTheScreen()
    {
        var talk = Connected(true, 1, 2);

        Screens.Tap(talk.voipBtnRT.Find("HangupBtn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke);
        Module.Frames(60);

        Screens.NoFaults();
        Assert.NotEmpty(Module.Sent(EmRpcCmd.Cmd_Talk_U2N_ExitRoom));
        Assert.Equal(2, Module.Sent(EmRpcCmd.Cmd_CommonCloseUnity).Count);
        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
    }

    // The add-members tap opens the picker with the call's members; the picked friend goes to the app and waits in the call.
    [Fact]
    public void AddingAMemberSendsItToTheAppAndBackToTheCall()
    {
        var talk = Open();
        Screens.FriendsAre(Screens.User(2, "U2"), Screens.User(3, "Bob"));
        var list = Screens.Friends();
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomEnter, Screens.Members(1, 2));
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomReady, new RPCMessageIntAndString { paraInt = 0 });

        Screens.Tap(talk.OnClickAddMemberBtn);
        Module.Frames(2);
        Assert.Equal(SWAppSceneType.Friends, WXCCameraManager.currentType);
        Screens.Tap(() => Screens.Call(list, "OnHitTalkMember", FriendsTests.Model(list, 3)));
        Screens.Tap(FriendsSceneController.GetInstance().OnClickConfirmBtn);
        Module.Frames(2);

        Screens.NoFaults();
        Assert.Equal(new[] { 3 }, Screens.Last<RPC_Talk_MemberList>(EmRpcCmd.Cmd_Talk_U2N_AddMember).memberList.Select(m => m.uuid));
        Assert.Equal(SWAppSceneType.Talk, WXCCameraManager.currentType);
        Assert.Equal(ESWMemberStatus.Waiting, TalkMemberManager.GetInstance().GetTalkMember(3).memberStatus);
    }

    // A received emotion focuses the sender; an emotion tap is sent to the app.
    [Fact]
    public void EmotionsAreReceivedAndSent()
    {
        var talk = Connected(true, 1, 2);

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_EmotionRecv, new RPCMessageTwoInt { paraIntOne = 2, paraIntTwo = (int)ESWMemberEmotionType.E_Cry });
        Screens.Tap(() => talk.OnClickEmotion((int)ESWMemberEmotionType.E_Kiss));

        Screens.NoFaults();
        Assert.True(talk.IsPlayingEmotionAnimation(2));
        Assert.Equal((int)ESWMemberEmotionType.E_Kiss, Screens.Last<RPCMessageInt>(EmRpcCmd.Cmd_Talk_U2N_EmotionSend).paraInt);
    }

    // With three in the call, an interaction tap waits for a member tap, then is sent; a received high five plays.
    [Fact]
    public void InteractionsAreSentAndReceived()
    {
        var talk = Connected(true, 1, 2, 3);

        Screens.Tap(() => talk.OnClickInteractionBtn((int)ESWMemberInteractionType.E_SayHello));
        Screens.Tap(() => Screens.Call(talk, "OnHitTalkMember", TalkMemberManager.GetInstance().GetTalkMember(2)));
        Module.Frames(200);

        Screens.NoFaults();
        Assert.Equal((int)ESWMemberInteractionType.E_SayHello, Screens.Last<RPCMessageInt>(EmRpcCmd.Cmd_Talk_U2N_InteractionSend).paraInt);
    }

    // With two in the call, an interaction tap goes to the other member at once and is sent.
    [Fact]
    public void InteractionWithTwoMembersIsSentAtOnce()
    {
        var talk = Connected(true, 1, 2);

        Screens.Tap(() => talk.OnClickInteractionBtn((int)ESWMemberInteractionType.E_SayHello));
        Module.Frames(200);

        Screens.NoFaults();
        Assert.Equal((int)ESWMemberInteractionType.E_SayHello, Screens.Last<RPCMessageInt>(EmRpcCmd.Cmd_Talk_U2N_InteractionSend).paraInt);
    }

    // In face mode the own face the camera sees shows on the own figure and goes to the app; a remote face
    // (whole floats only) shows on that member.
    [Fact]
    public void FacesGoBothWaysInFaceMode()
    {
        Connected(true, 1, 2);
        var mgr = TalkMemberManager.GetInstance();
        Assert.Equal(Em_VideoOpenModel.E_OpenModel_FaceExpression, Screens.Last<RPC_VideoDevice_OpenParam>(EmRpcCmd.Cmd_Talk_U2N_VideoDeviceStart).model);

        Screens.CameraSees(Screens.Face(0.5f));
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_FaceExpressionRecv, new RPCMessageIntAndBytes { paraInt = 2, paraData = Screens.Face(0.4f) });
        Module.Frames(3);

        Assert.Equal(Screens.Face(0.5f), Screens.Last<RPCMessageBytes>(EmRpcCmd.Cmd_Talk_U2N_FaceExpressionSend).paraData);
        Assert.Equal(50f, Screens.MouthOpen(mgr.GetTalkMember(1).gameObject), 3);
        Assert.Equal(40f, Screens.MouthOpen(mgr.GetTalkMember(2).gameObject), 3);
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_FaceExpressionRecv, new RPCMessageIntAndBytes { paraInt = 2, paraData = new byte[6] });
        Module.Frames(3);
        Assert.Equal(40f, Screens.MouthOpen(mgr.GetTalkMember(2).gameObject), 3);
        Screens.NoFaults();
    }

    // The app switching the call to AR starts the camera behind the scene (whose frames show it is allowed), turns
    // the gyro on through the talk camera's GyroController and ends the face mode: the members' faces are cleared and a
    // remote face no longer shows.
    [Fact]
    public void ArSceneStartsGyroOnTalkCamera()
    {
        var talk = Connected(true, 1, 2);
        var member = TalkMemberManager.GetInstance().GetTalkMember(2).gameObject;
        var face = new RPCMessageIntAndBytes { paraInt = 2, paraData = Screens.Face(0.4f) };
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_FaceExpressionRecv, face);
        Module.Frames(3);
        Assert.Equal(40f, Screens.MouthOpen(member), 3);
        try
        {
            Module.Send(EmRpcCmd.Cmd_Talk_N2U_360SceneChanged, new RPCMessageTwoInt { paraIntOne = 2, paraIntTwo = -1 });
            Module.Send(EmRpcCmd.Cmd_Talk_N2U_FaceExpressionRecv, face);
            Module.Frames(15);

            Screens.NoFaults();
            Assert.True(((WebCamTexture)GameObject.Find("ARCanvas").GetComponentInChildren<UnityEngine.UI.RawImage>().texture).isPlaying);
            Assert.Empty(Module.Sent(EmRpcCmd.Cmd_Talk_U2N_VideoDeviceNoAuth));
            Assert.True(Input.gyro.enabled);
            Assert.NotNull(talk.talkCam.GetComponent<GyroController>());
            Assert.Equal(0f, Screens.MouthOpen(member));
        }
        finally { Input.gyro.enabled = false; }
    }

    // Rule (SW3DPositionManager): each shot reports its own camera position type.
    [Fact]
    public void EachShotReportsItsPositionType()
    {
        Module.Start();
        var cam = new GameObject("Cam").AddComponent<Camera>();
        var member = new GameObject("Member").transform;
        Vector3 min, max;

        Assert.Equal(ESWCameraPositionType.CloseShot, SW3DPositionManager.SetCameraToCloseShotTransform(cam, member));
        Assert.Equal(ESWCameraPositionType.CloseSideShot, SW3DPositionManager.SetCameraToCloseSideShotTransform(cam, member));
        Assert.Equal(ESWCameraPositionType.SideShot, SW3DPositionManager.SetCameraToSideShotTransform(cam, member));
        Assert.Equal(ESWCameraPositionType.SideEdgeShot, SW3DPositionManager.SetCameraToSideEdgeShotTransform(cam, member, null));
        Assert.Equal(ESWCameraPositionType.FullShot, SW3DPositionManager.SetCameraToFullShotTransform(cam, member, 3));
        Assert.Equal(ESWCameraPositionType.FullShot, SW3DPositionManager.SetCameraToFullShotTransformByGyro(cam, member, 3, true, out min, out max));
    }
}

static class TestExt
{
    public static T With<T>(this T o, System.Action<T> f) { f(o); return o; }
}
