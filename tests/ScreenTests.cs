using System.Linq;
using System.Reflection;
using EldeBex;
using MITEVEX.App.UIAdapter;
using MITEVEX.Common;
using MITEVEX.Kernel;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    static Camera[] cameras;
    static RectTransform[] canvases;

    // The screens' manager as the main scene holds it: an object "SWCameraManager" with the six cameras and
    // canvases in the order getCameraByType reads them, and the main screen pushed first as its Start does.
    // A manager loaded and unloaded first clears what earlier tests left in its statics (its OnDestroy).
    static WXCCameraManager Screens()
    {
        Object.Destroy(new GameObject("SWCameraManager").AddComponent<WXCCameraManager>().gameObject);
        var manager = new GameObject("SWCameraManager").AddComponent<WXCCameraManager>();
        manager.camList = cameras = Enumerable.Range(0, 6).Select(i => new GameObject("Camera" + i).AddComponent<Camera>()).ToArray();
        manager.canvasList = canvases = Enumerable.Range(0, 6).Select(i => new GameObject("Canvas" + i).AddComponent<RectTransform>()).ToArray();
        new GameObject("MainSceneController").AddComponent<MainSceneController>();
        new GameObject("GuideSceneController").AddComponent<GuideSceneController>();
        new GameObject("FriendProfileSceneController").AddComponent<FriendProfileSceneController>();
        WXCCameraManager.PushScene(SWGlobalManager.GetInstance().FirstLoadSceneType);
        return manager;
    }

    static PRCMessageUiSwitchParam Open(EmUiSwitchType type, byte[] param = null)
    {
        return new PRCMessageUiSwitchParam { switchType = type, switchParam = param };
    }

    // Opening the module on the introduction pushes the guide screen, tells the app the stack depth and reports the visit.
    [Fact]
    public void OpeningOnTheIntroductionPushesTheGuideScreen()
    {
        Module.Start();
        Screens();

        Module.Send(EmRpcCmd.Cmd_CommonOpenUnity, Open(EmUiSwitchType.Em_UiSwitchTypeIntruction));

        Assert.Equal(SWAppSceneType.Guide, WXCCameraManager.currentType);
        Assert.Equal(2, Module.Last<RPCMessageInt>(EmRpcCmd.Cmd_Android_U2N_SceneStackCount).paraInt);
        Assert.Equal(Em_RPC_ActionID.ARIntropageEnter, Module.Last<RPC_ClientClickReport>(EmRpcCmd.Cmd_Common_U2N_ClientClickReport).actionID);
    }

    // SWCommonHandler.HandleOpenUnity: an open request without payload, or with friend data that cannot be read, changes nothing.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OpenRequestThatCannotBeReadChangesNothing(bool withBrokenFriend)
    {
        Module.Start();
        Screens();
        Module.Java.Sent.Clear();

        Module.Send(EmRpcCmd.Cmd_CommonOpenUnity, withBrokenFriend ? Open(EmUiSwitchType.Em_UiSwitchTypeFriendProfile, new byte[] { 0x0a, 0x05, 0x01 }) : null);

        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
        Assert.Equal(1, WXCCameraManager.GetSceneStackCount());
        Assert.Empty(Module.Java.Sent);
    }

    // Closing the module asks the app to close, keeps only the first screen and forgets where the friend profile came from.
    [Fact]
    public void ClosingAsksTheAppToCloseAndKeepsOnlyTheFirstScreen()
    {
        Module.Start();
        Screens();
        WXCCameraManager.PushScene(SWAppSceneType.Guide);
        FriendProfileSceneController.GetInstance().isFromFriendsList = true;

        SWDataAdapterUtil.CloseUnity(new PRCMessageUiSwitchParam { animType = EmSwitchAnimType.E_ClosePop });

        Assert.Equal(EmSwitchAnimType.E_ClosePop, Module.Last<PRCMessageUiSwitchParam>(EmRpcCmd.Cmd_CommonCloseUnity).animType);
        Assert.Equal(1, Module.Last<RPCMessageInt>(EmRpcCmd.Cmd_Android_U2N_SceneStackCount).paraInt);
        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
        Assert.False(FriendProfileSceneController.GetInstance().isFromFriendsList);
    }

    // Popping goes back to the screen below at once: its camera and canvas alone are shown, the left screen is exited.
    [Fact]
    public void PoppingShowsTheScreenBelowAndExitsTheTopOne()
    {
        Module.Start();
        Screens();
        WXCCameraManager.PushScene(SWAppSceneType.Guide);

        WXCCameraManager.PopScene();

        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
        Assert.Equal(1, WXCCameraManager.GetSceneStackCount());
        Assert.Equal(new[] { false, false, true, false, false, false }, cameras.Select(c => c.gameObject.activeSelf));
        Assert.Equal(0f, cameras[2].depth);
        Assert.Equal(new[] { false, false, true, false, false, false }, canvases.Select(c => c.gameObject.activeSelf));
        Assert.False(GuideSceneController.GetInstance().gameObject.activeSelf);
    }

    // A switch during the previous switch's fade first ends that fade, so the screen it left is exited.
    [Fact]
    public void SwitchDuringTheFadeExitsTheScreenLeftBefore()
    {
        Module.Start();
        Screens().fadeRawImage = new GameObject("Fade").AddComponent<UnityEngine.UI.RawImage>();
        FriendProfileSceneController.GetInstance().uiShowNameText = new GameObject("Name").AddComponent<UnityEngine.UI.Text>();

        WXCCameraManager.PushScene(SWAppSceneType.Guide);
        WXCCameraManager.PushScene(SWAppSceneType.FriendProfile);
        Module.Frames(15);

        Assert.False(MainSceneController.GetInstance().gameObject.activeSelf);
        Assert.False(GuideSceneController.GetInstance().gameObject.activeSelf);
        Assert.True(FriendProfileSceneController.GetInstance().gameObject.activeSelf);
    }

    // WXCCameraManager.PopScene: popping the last screen leaves the main screen current and the stack empty.
    [Fact]
    public void PoppingTheLastScreenFallsBackToTheMainScreen()
    {
        Module.Start();
        Screens();

        WXCCameraManager.PopScene();

        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
        Assert.Equal(0, WXCCameraManager.GetSceneStackCount());
    }

    // The Android back key goes to the current screen's controller (the guide's back closes the module).
    [Fact]
    public void BackKeyGoesToTheCurrentScreen()
    {
        Module.Start();
        Screens();
        WXCCameraManager.PushScene(SWAppSceneType.Guide);

        Module.Send(EmRpcCmd.Cmd_Android_N2U_BackKeyPressed);

        Assert.NotEmpty(Module.Sent(EmRpcCmd.Cmd_CommonCloseUnity));
        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
    }

    // SWUnityCallee: the back key is handled on Android only (elsewhere commands come through the native hook to DispatchMsg).
    [Fact]
    public void BackKeyOffAndroidIsIgnored()
    {
        Module.Start();
        Screens();
        WXCCameraManager.PushScene(SWAppSceneType.Guide);
        Application.platform = RuntimePlatform.OSXEditor;
        try { SWUnityCallee.DispatchMsg(1, SWProtoUtil.Serialize(new RPCMessage { cmd = EmRpcCmd.Cmd_Android_N2U_BackKeyPressed })); }
        finally { Application.platform = RuntimePlatform.Android; }

        Assert.Equal(SWAppSceneType.Guide, WXCCameraManager.currentType);
    }

    // Losing focus moves the services to the background, regaining it brings them back.
    [Fact]
    public void FocusMovesTheServicesBetweenBackgroundAndForeground()
    {
        Module.Start();
        Screens();

        UnityPlayer.Focus(false);
        bool background = SWServiceManager.getInstance().IsAppInBackground();
        UnityPlayer.Focus(true);

        Assert.True(background);
        Assert.False(SWServiceManager.getInstance().IsAppInBackground());
    }

    // Quitting shuts the services down (their worker threads stop).
    [Fact]
    public void QuittingShutsTheServicesDown()
    {
        Module.Start();

        var threads = SWServiceManager.getInstance().ThreadMgr;

        UnityPlayer.Quit();

        // The quit process ends here: its shut-down services are forgotten, not shut down again by the next start.
        typeof(SWServiceManager).GetField("mServiceMgr", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Assert.True(threads.IOThread.isAbort);
        Assert.True(threads.DispatchThread.isAbort);
    }
}
