using EldeBex;
using UnityEngine;
using Xunit;

public class CallTests
{
    static TalkSceneController Open()
    {
        Module.Start();
        Screens.CameraManager();
        Screens.SelfIs(1);
        return Screens.Talk();
    }

    // Job 19: the app drives a call from invite to exit; the state and status follow, and the screen closes.
    [Fact]
    public void AppDrivesCallFromInviteToExit()
    {
        Open();
        var mgr = TalkMemberManager.GetInstance();

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_InviteNotify, Screens.Members(1, 2).With(l => l.inviterUuid = 2));
        Module.Frames(1);
        Screens.NoFaults();
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Answering, mgr.VoipState);
        Assert.Equal("U2邀请你加入AR通话", mgr.callStatusText.text);
        Assert.Equal(SWAppSceneType.Talk, WXCCameraManager.currentType);

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomEnter, Screens.Members(1, 2));
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Connectting, mgr.VoipState);
        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomReady, new RPCMessageIntAndString { paraInt = 0 });
        Screens.NoFaults();
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Connected, mgr.VoipState);
        Assert.Equal(2, mgr.GetMemberCount());

        Module.Send(EmRpcCmd.Cmd_Talk_N2U_RoomExit, new RPCMessageIntAndString { paraInt = 1, paraStr = "bye" });
        Assert.Equal(TalkMemberManager.E_Voip_State.E_Voip_State_Hangup, mgr.VoipState);
        Assert.Equal("bye", mgr.callStatusText.text);
        Module.Frames(60);
        Screens.NoFaults();
        Assert.NotEmpty(Module.Sent(EmRpcCmd.Cmd_CommonCloseUnity));
    }
}

static class TestExt
{
    public static T With<T>(this T o, System.Action<T> f) { f(o); return o; }
}
