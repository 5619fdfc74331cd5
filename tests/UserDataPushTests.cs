using System.Collections.Generic;
using System.Linq;
using EldeBex;
using MITEVEX.Kernel;
using UnityEngine;
using Xunit;

public class UserDataPushTests : System.IDisposable
{
    public void Dispose() { WXCCameraManager.currentType = SWAppSceneType.UnUsed; }

    static IList<TalkMember> Changed(RPCMessageUuidList notice)
    {
        Module.Start();
        IList<TalkMember> got = null;
        SWServiceManager.getInstance().UserDataService.UserDataChangeHandler += list => got = list;
        Module.Send(EmRpcCmd.Cmd_User_Data_N2U_User_Data_Changed_Notification, notice);
        AvatarScreens.FramesUntil(() => got != null, 20);
        return got;
    }

    // The app's user-data change reaches the service's subscribers as members.
    [Fact]
    public void UserDataChangeReachesSubscribersAsMembers()
    {
        var notice = new RPCMessageUuidList();
        notice.uuids.Add(7);
        notice.dataList.Add(new SWUserData { uuid = 7, name = "Bob", modelId = "girl0" });

        var got = Changed(notice);

        var bob = Assert.Single(got);
        Assert.Equal(7, bob.memberUuid);
        Assert.Equal("Bob", bob.memberName);
        Assert.Equal("girl0", bob.modelName);
    }

    // Error path: a notice with uuids but no user data does not reach the subscribers.
    [Fact]
    public void ChangeNoticeWithoutUserDataIsNotPassedOn()
    {
        var notice = new RPCMessageUuidList();
        notice.uuids.Add(7);

        Assert.Null(Changed(notice));
    }

    // A notice queued before the last subscriber leaves is dropped on the main thread without an error.
    [Fact]
    public void NoticeQueuedBeforeTheLastSubscriberLeavesIsDropped()
    {
        Module.Start();
        var service = SWServiceManager.getInstance().UserDataService;
        SWUserDataService.OnUserDataChangedNotify handler = list => { };
        service.UserDataChangeHandler += handler;
        var notice = new RPCMessageUuidList();
        notice.dataList.Add(new SWUserData { uuid = 7, name = "Bob" });
        var errors = new List<string>();
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += log;

        Module.Send(EmRpcCmd.Cmd_User_Data_N2U_User_Data_Changed_Notification, notice);
        service.UserDataChangeHandler -= handler;
        Module.Frames(2);
        Application.logMessageReceived -= log;

        Assert.DoesNotContain(errors, e => e.Contains("NullReferenceException"));
    }

    // The app's new texture (a head picture on disk) and model for the own user.
    static void TexturePush(SWAppSceneType screen)
    {
        Module.Start();
        AvatarScreens.EnterProfile();
        WXCCameraManager.currentType = screen;
        string faceTex = "{\\\"head\\\":\\\"" + AvatarAppearanceTests.PngFile() + "\\\"}";
        Module.Send(EmRpcCmd.Cmd_User_Data_N2U_User_Texutre_Update_Notification, new RPCMessageString
        {
            paraStr = "{\"uuid\":" + AvatarScreens.SelfUuid + ",\"faceTex\":\"" + faceTex + "\",\"faceSmallTex\":\"http://x/s.png\",\"modelName\":\"girl0\",\"faceJson\":\"{}\"}"
        });
        Module.Frames(1);
    }

    // The app's new texture and model for the own user refresh the profile figure: her model with the new head texture.
    [Fact]
    public void OwnTextureUpdateRefreshesTheProfileFigure()
    {
        TexturePush(SWAppSceneType.ProfileEdit);

        Assert.Null(GameObject.Find("boy_stand"));
        var head = GameObject.Find("girl_stand").transform.Find("All_Meshes/Head_Meshes").GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(4, head.sharedMaterial.mainTexture.width);
    }

    // Rule: a texture update refreshes only the screen showing; elsewhere the profile figure is left.
    [Fact]
    public void TextureUpdateOffTheProfileScreenLeavesTheFigure()
    {
        TexturePush(SWAppSceneType.MainScene);

        Assert.NotNull(GameObject.Find("boy_stand"));
    }

    // Friends are grouped by the first letter of the name's pinyin or Latin spelling, '#' for the rest, which sort last.
    [Fact]
    public void NamesAreGroupedByPinyinOrLatinInitialWithHashLast()
    {
        var users = new[] { "123", "张三", "bob", "阿明", "😀" }
            .Select((n, i) => new SWUserData { uuid = i + 1, name = n, modelId = "boy0" }).ToList();

        var members = SWUserDataHelper.ConvertUserListToTalkMemberList(users, true);

        Assert.Equal(new[] { "阿明", "bob", "张三" }, members.Take(3).Select(m => m.memberName));
        Assert.Equal(new[] { "A", "B", "Z", "#", "#" }, members.Select(m => m.firstLetter));
        Assert.Equal("ZS", members[2].fullLetter);
    }
}
