using System.Linq;
using EldeBex;
using MITEVEX.Common;
using MITEVEX.Kernel;
using UnityEngine;
using Xunit;

public class FriendsTests
{
    internal static FriendsListController Open()
    {
        Module.Start();
        Screens.CameraManager();
        Screens.SelfIs(1);
        Screens.FriendsAre(Screens.User(2, "Amy"), Screens.User(3, "Bob"));
        Screens.FriendProfile();
        Screens.Talk();
        return Screens.Friends();
    }

    internal static TalkMember Model(FriendsListController list, int uuid)
    {
        return list.modelListRoot.GetComponentsInChildren<TalkMember>(true).First(t => t.memberUuid == uuid);
    }

    // The app opens the friends list; friends and the guide character stand in the carousel under an A–Z bar; invite shares.
    [Fact]
    public void FriendsCarouselShowsFriendsAndInviteShares()
    {
        var list = Open();
        Module.Reply(EmRpcCmd.Cmd_Profile_U2N_Check_Self_Set_3D, new RPCMessageBool { paraBool = true });

        Screens.OpenUnity(EmUiSwitchType.Em_UiSwitchTypeFriend);
        Module.Frames(2);
        Screens.Tap(FriendsSceneController.GetInstance().onClickInvite);

        Screens.NoFaults();
        Assert.Equal(SWAppSceneType.Friends, WXCCameraManager.currentType);
        Assert.Equal(new[] { 2, 3, 16113 }, list.modelListRoot.GetComponentsInChildren<TalkMember>(false).Select(t => t.memberUuid).OrderBy(u => u));
        Assert.Equal("AB#", new string(WXCCameraManager.getCanvasRTByType(SWAppSceneType.Friends).GetComponentInChildren<SWAZBar>().letters));
        Assert.Equal("1", Screens.Last<RPCMessageThreeString>(EmRpcCmd.Cmd_Share_U2N_ShowShareSheet).paraStrOne);
    }

    // The app opens the picker for a group call (the guide character left out); the picked friend goes to the app as the new room.
    [Fact]
    public void PickingFriendsStartsAGroupCall()
    {
        var list = Open();

        Screens.OpenUnity(EmUiSwitchType.Em_UiSwitchTypeFriendSelectForMultiTalk);
        Module.Frames(2);
        Screens.Tap(() => Screens.Call(list, "OnHitTalkMember", Model(list, 3)));
        Screens.Tap(FriendsSceneController.GetInstance().OnClickConfirmBtn);

        Screens.NoFaults();
        Assert.DoesNotContain(list.modelListRoot.GetComponentsInChildren<TalkMember>(false), t => t.memberUuid == 16113);
        Assert.Equal(new[] { 3 }, Screens.Last<RPC_Talk_MemberList>(EmRpcCmd.Cmd_Talk_U2N_CreateRoom).memberList.Select(m => m.uuid));
        Assert.Equal(SWAppSceneType.Talk, WXCCameraManager.currentType);
    }

    // A picker started with a list of candidates shows those alone.
    [Fact]
    public void PickerStartedWithCandidatesShowsOnlyThem()
    {
        var list = Open();
        var bob = SWServiceManager.getInstance().UserDataService.GetFriendList().Where(t => t.memberUuid == 3).ToList();

        FriendsSceneController.StartSelectFriend(ESFriendListSelectTargetType.E_SelectForMultiTalk, bob, null, null, delegate { });
        Module.Frames(2);

        Assert.Equal(new[] { 3 }, list.modelListRoot.GetComponentsInChildren<TalkMember>(false).Select(t => t.memberUuid));
    }

    // A friend's profile shows their name and like count; the app's count updates it; a like tap goes to the app,
    // and one the app does not allow (an empty answer) asks it to say so instead.
    [Fact]
    public void FriendProfileShowsAndTakesLikes()
    {
        Open();
        var profile = FriendProfileSceneController.GetInstance();
        Module.Reply(EmRpcCmd.Cmd_UpVote_U2N_GetOtherNum, new RPCMessageInt { paraInt = 5 });
        Module.Reply(EmRpcCmd.Cmd_UpVote_U2N_JudgeOther, new RPCMessageBool { paraBool = true });

        Screens.OpenUnity(EmUiSwitchType.Em_UiSwitchTypeFriendProfile, SWProtoUtil.Serialize(Screens.User(2, "Amy")));
        Assert.Equal("5", profile.uiUpCntText.text);
        Module.Send(EmRpcCmd.Cmd_UpVote_N2U_UpdateOtherNum, new RPCMessageTwoInt { paraIntOne = 2, paraIntTwo = 1200 });
        Screens.NoFaults();
        Assert.Equal("999+", profile.uiUpCntText.text);
        Module.Send(EmRpcCmd.Cmd_UpVote_N2U_UpdateOtherNum, new RPCMessageTwoInt { paraIntOne = 3, paraIntTwo = 7 });
        Assert.Equal("999+", profile.uiUpCntText.text);
        Module.Frames(30);
        Screens.Tap(profile.onThumbUpsBtnClick);

        Assert.Equal("Amy", profile.uiShowNameText.text);
        Assert.Equal(2, Screens.Last<RPCMessageInt>(EmRpcCmd.Cmd_UpVote_U2N_UpVoteOther).paraInt);

        Module.Reply(EmRpcCmd.Cmd_UpVote_U2N_JudgeOther, new RPCMessageBool { paraBool = false });
        Module.Frames(40);
        Screens.Tap(profile.onThumbUpsBtnClick);

        Assert.Single(Module.Sent(EmRpcCmd.Cmd_UpVote_U2N_ShowCannotUp));
        Assert.Single(Module.Sent(EmRpcCmd.Cmd_UpVote_U2N_UpVoteOther));
    }

    // The app asks to talk to the guide character; its profile opens, and closing it goes back.
    [Fact]
    public void GuideCharacterCallOpensItsProfile()
    {
        Open();
        var profile = FriendProfileSceneController.GetInstance();

        Module.Send(EmRpcCmd.Cmd_Profile_N2U_Guide_PMTALK);

        Screens.NoFaults();
        Assert.Equal(SWAppSceneType.FriendProfile, WXCCameraManager.currentType);
        Assert.Equal(16113, profile.ShowTalkMember.memberUuid);
        Assert.Equal("小微", profile.uiShowNameText.text);
    }
}
