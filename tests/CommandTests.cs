using EldeBex;
using MITEVEX.Common;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CommandTests
{
    // The profile screen's red point, the one thing its red-point handler reads.
    static Transform RedPoint(bool shown)
    {
        var point = new GameObject("RedPoint");
        new GameObject("Text").AddComponent<Text>().transform.SetParent(point.transform);
        point.SetActive(shown);
        new GameObject("ProfileSceneController").AddComponent<ProfileSceneController>().uiUpVoteRedPoint = point.transform;
        return point.transform;
    }

    // The app queues a command under a task id; NativeCallMgr fetches it and SWUnityCallee hands it on.
    [Fact]
    public void CommandFromTheAppIsFetchedByTaskIdAndHandled()
    {
        Module.Start();
        var point = RedPoint(false);

        Module.Send(EmRpcCmd.Cmd_UpVote_N2U_UpdateRedPoint, new RPCMessageInt { paraInt = 3 });

        Assert.True(point.gameObject.activeSelf);
        Assert.Equal("3", point.Find("Text").GetComponent<Text>().text);
    }

    // The result handed back for a command: type 123 for a log write, an empty result for the rest.
    [Theory]
    [InlineData(EmRpcCmd.Cmd_CommonU2NLogWrite, 123)]
    [InlineData(EmRpcCmd.Cmd_UpVote_N2U_UpdateCanUp, 0)]
    public void DispatchAnswersWithTheResultTypeOfTheCommand(EmRpcCmd cmd, int type)
    {
        Module.Start();

        var result = SWUnityCallee.DispatchMsg(1, SWProtoUtil.Serialize(new RPCMessage { cmd = cmd }));

        Assert.Equal(type, result.type);
    }

    // NativeCallMgr: an empty id, an id that is no number and an id with nothing queued are dropped quietly.
    [Theory]
    [InlineData("")]
    [InlineData("abc")]
    [InlineData("999999")]
    public void TaskIdThatFetchesNoCommandDispatchesNothing(string taskId)
    {
        Module.Start();
        Module.Java.Sent.Clear();

        UnityPlayer.UnitySendMessage("NativeCallProxy", "onObjc_receiveMsg", taskId);

        Assert.Empty(Module.Java.Sent);
    }

    // SWUnityCallee: a red-point update without payload clears the point; a share finish without payload skips the memory clear.
    [Theory]
    [InlineData(EmRpcCmd.Cmd_UpVote_N2U_UpdateRedPoint, false)]
    [InlineData(EmRpcCmd.Cmd_Share_N2U_ShareFinish, true)]
    public void CommandWithoutPayloadTakesItsEmptyBranch(EmRpcCmd cmd, bool pointShown)
    {
        Module.Start();
        var point = RedPoint(true);
        Module.Java.Sent.Clear();

        Module.Send(cmd);

        Assert.Empty(Module.Sent(EmRpcCmd.Cmd_Common_U2N_ExceptionReport));
        Assert.Equal(pointShown, point.gameObject.activeSelf);
    }

    // SWNativeCaller: in the editor and on desktop nothing reaches the app and an empty result comes back.
    [Fact]
    public void OffTheDevicesNothingIsSentAndAnEmptyResultReturns()
    {
        Module.Start();
        Module.Java.Sent.Clear();
        Application.platform = RuntimePlatform.OSXEditor;
        try
        {
            var result = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_CommonU2NShowToast, new RPCMessageToastParam { tips = "x" });

            Assert.NotNull(result);
            Assert.Null(result.data);
        }
        finally { Application.platform = RuntimePlatform.Android; }
        Assert.Empty(Module.Java.Sent);
    }

    // SWNativeCaller: a request with a callback is flagged with its task id, and the app's answer reaches the callback once.
    [Fact]
    public void RequestWithCallbackIsFlaggedAndAnsweredOnce()
    {
        Module.Start();
        int calls = 0;
        byte[] got = null;

        SWNativeCaller.SendMsg(EmRpcCmd.Cmd_CommonU2NShowToast, null, (id, data) => { calls++; got = data; });
        SWNativeCaller.SendMsg(EmRpcCmd.Cmd_CommonU2NShowToast, null);
        var sent = Module.Sent(EmRpcCmd.Cmd_CommonU2NShowToast);
        long taskId = sent[0].taskId;
        SWNativeCaller.Callback(taskId, new byte[] { 7 });
        SWNativeCaller.Callback(taskId, new byte[] { 8 });

        Assert.Equal(1, sent[0].flag);
        Assert.NotEqual(0L, taskId);
        Assert.Equal(0, sent[1].flag);
        Assert.Equal(0L, sent[1].taskId);
        Assert.Equal(1, calls);
        Assert.Equal(new byte[] { 7 }, got);
    }
}
