using System.Linq;
using EldeBex;
using MITEVEX.Common;
using Xunit;

// Cmd_CommonOpenUnity by switch type (SWCommonHandler.HandleOpenUnity), the branches the other screens' tests do not take.
public class OpenUnityTests
{
    static bool Reported(Em_RPC_ActionID action)
    {
        return Module.Sent(EmRpcCmd.Cmd_Common_U2N_ClientClickReport).Any(m => Module.Payload<RPC_ClientClickReport>(m).actionID == action);
    }

    // The own profile opened again is not pushed twice; an Android "not from the profile" flag starts the first-time
    // dress-up, an empty one counts as from the profile.
    [Theory]
    [InlineData(new byte[] { 0x08, 0x00 }, true)]
    [InlineData(new byte[0], false)]
    public void ProfileOpenedAgainTakesTheFromProfileFlag(byte[] flag, bool firstTime)
    {
        var profile = AvatarScreens.OpenProfile();
        profile.isFirstTimeSetProfile = !firstTime;

        Screens.OpenUnity(EmUiSwitchType.Em_UiSwitchTypeProfile, flag);

        Assert.Equal(SWAppSceneType.ProfileEdit, WXCCameraManager.currentType);
        Assert.Equal(1, WXCCameraManager.GetSceneStackCount());
        Assert.Equal(firstTime, profile.isFirstTimeSetProfile);
        Assert.Equal(firstTime, profile.uiEquip.gameObject.activeSelf);
    }

    // The friends list the app opens reports the visit; closing it closes the module with the pop animation.
    [Fact]
    public void FriendsListOpenedByTheAppClosesTheModuleWhenClosed()
    {
        FriendsTests.Open();
        Screens.OpenUnity(EmUiSwitchType.Em_UiSwitchTypeFriend);
        Module.Frames(2);

        Screens.Tap(FriendsSceneController.GetInstance().OnClickRecentBtn);

        Screens.NoFaults();
        Assert.True(Reported(Em_RPC_ActionID.ARListEnter));
        Assert.Equal(EmSwitchAnimType.E_ClosePop, Screens.Last<PRCMessageUiSwitchParam>(EmRpcCmd.Cmd_CommonCloseUnity).animType);
        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
    }

    // The picker reports its opening; cancelling it (the app is told it was the picker), or the app refusing the picked
    // call, closes the module with the pop animation.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PickerClosesTheModuleWhenCancelledOrTheCallIsRefused(bool picked)
    {
        var list = FriendsTests.Open();
        Module.Java.Replies[EmRpcCmd.Cmd_Talk_U2N_CreateRoom] = new byte[] { 0x08, 0x00 }; // the app's RPCMessageBool, paraBool set false
        Screens.OpenUnity(EmUiSwitchType.Em_UiSwitchTypeFriendSelectForMultiTalk);
        Module.Frames(2);

        if (picked)
        {
            Screens.Tap(() => Screens.Call(list, "OnHitTalkMember", FriendsTests.Model(list, 3)));
            Screens.Tap(FriendsSceneController.GetInstance().OnClickConfirmBtn);
        }
        else Screens.Tap(FriendsSceneController.GetInstance().OnClickCancleBtn);

        Screens.NoFaults();
        Assert.True(Reported(Em_RPC_ActionID.ARFreecallGroupEnter));
        var close = Screens.Last<PRCMessageUiSwitchParam>(EmRpcCmd.Cmd_CommonCloseUnity);
        Assert.Equal(EmSwitchAnimType.E_ClosePop, close.animType);
        Assert.Equal(picked ? EmUiSwitchType.Em_UiSwitchTypeNone : EmUiSwitchType.Em_UiSwitchTypeFriendSelectForMultiTalk, close.switchType);
        Assert.Equal(picked, Module.Sent(EmRpcCmd.Cmd_Talk_U2N_CreateRoom).Count == 1);
        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
    }
}
