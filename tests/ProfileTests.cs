using System.Text;
using EldeBex;
using MITEVEX.Common;
using MITEVEX.Kernel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileTests
{
    // Opening the own profile shows the own avatar (her model) and the red point with the unread likes.
    [Fact]
    public void OpeningTheProfileShowsTheOwnAvatarAndTheUnreadLikes()
    {
        var profile = AvatarScreens.OpenProfile();

        GameObject avatar = GameObject.Find("girl_stand");
        Assert.Equal(SWAppSceneType.ProfileEdit, WXCCameraManager.currentType);
        Assert.NotNull(avatar.GetComponent<ProfileManBehaviour>());
        Assert.True(profile.uiUpVoteRedPoint.gameObject.activeSelf);
        Assert.Equal("3", profile.uiUpVoteRedPoint.Find("Text").GetComponent<Text>().text);
    }

    // The app's red-point push: a count above 0 shows it with the number, 0 or less or no payload hides it.
    [Theory]
    [InlineData(5, true)]
    [InlineData(-1, false)]
    [InlineData(null, false)]
    public void RedPointPushShowsOrHidesTheCount(int? count, bool shown)
    {
        var profile = AvatarScreens.OpenProfile();

        Module.Send(EmRpcCmd.Cmd_UpVote_N2U_UpdateRedPoint, count == null ? null : new RPCMessageInt { paraInt = count.Value });

        Assert.Equal(shown, profile.uiUpVoteRedPoint.gameObject.activeSelf);
        if (shown) Assert.Equal("5", profile.uiUpVoteRedPoint.Find("Text").GetComponent<Text>().text);
    }

    static void ChooseOutfit(ProfileSceneController profile, string type, string detail)
    {
        Toggle tab = AvatarScreens.Tab(type);
        tab.isOn = true;
        profile.OnEquipmentTypeChanged(tab);
        Toggle item = AvatarScreens.Item(detail);
        item.isOn = true;
        profile.OnEquipmentDetailChanged(item);
    }

    // Dress-up, choose a top and finish; the new outfit is sent to the app with the rest kept, and a new profile
    // picture, taken without the floor and background, which then come back.
    [Fact]
    public void ChoosingATopAndFinishingSendsTheOutfitToTheApp()
    {
        var profile = AvatarScreens.OpenProfile();

        profile.OnNormalProfileClickEquipBtn();
        ChooseOutfit(profile, "coats", "girl0_coat-3");
        profile.OnClickEquipFinishedBtn();
        Module.Frames(40);

        SWEquipInfo sent = Module.Last<RPCMessageUpdateProfile>(EmRpcCmd.Cmd_Profile_U2N_Update_Self_Info).equipInfo;
        Assert.Equal("girl0_coat-3", sent.topsId);
        Assert.Equal("girl0_hair-1", sent.hairId);
        Assert.NotEmpty(Module.Sent(EmRpcCmd.Cmd_Profile_U2N_Update_Self_ProfileImg));
        Assert.True(GameObject.Find("ProfileRoot/Plane").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(CameraClearFlags.Skybox, WXCCameraManager.getCurrentCamera().clearFlags);
    }

    // A suit "a_b_c" is worn as top "a_b" and bottoms "a_c", with the suit entry left empty.
    [Fact]
    public void ChoosingASuitSavesItsTopAndBottoms()
    {
        var profile = AvatarScreens.OpenProfile();

        profile.OnNormalProfileClickEquipBtn();
        ChooseOutfit(profile, "suit", "girl0_coat-2_pants-4");
        profile.OnClickEquipFinishedBtn();

        SWEquipInfo sent = Module.Last<RPCMessageUpdateProfile>(EmRpcCmd.Cmd_Profile_U2N_Update_Self_Info).equipInfo;
        Assert.Equal("girl0_coat-2", sent.topsId);
        Assert.Equal("girl0_pants-4", sent.bottomsId);
        Assert.Equal("", sent.suitId ?? "");
    }

    // Back from dress-up discards the choice: the outfit saved next is the one worn before.
    [Fact]
    public void BackFromDressUpRestoresTheOutfitBefore()
    {
        var profile = AvatarScreens.OpenProfile();

        profile.OnNormalProfileClickEquipBtn();
        ChooseOutfit(profile, "coats", "girl0_coat-3");
        profile.OnClickNormalEquipBackBtn();
        Module.Frames(40);
        profile.OnNormalProfileClickEquipBtn();
        profile.OnClickEquipFinishedBtn();

        Assert.Equal("girl0_coat-1", Module.Last<RPCMessageUpdateProfile>(EmRpcCmd.Cmd_Profile_U2N_Update_Self_Info).equipInfo.topsId);
    }

    // The outfit goes to the app only when it changed since it was last sent.
    [Fact]
    public void FinishingAgainWithoutAChangeSendsNothingMore()
    {
        var profile = AvatarScreens.OpenProfile();
        profile.OnNormalProfileClickEquipBtn();
        ChooseOutfit(profile, "coats", "girl0_coat-3");
        profile.OnClickEquipFinishedBtn();
        Module.Frames(40);

        profile.OnNormalProfileClickEquipBtn();
        profile.OnClickEquipFinishedBtn();

        Assert.Single(Module.Sent(EmRpcCmd.Cmd_Profile_U2N_Update_Self_Info));
    }

    // The app's dress-up list of this version, newer than the one fetched on opening (fetched again as entering the friends screen does):
    // a hair type, with its colours when given; and the art of a colour swatch.
    static void HairTypeIs(int version, params string[] colours)
    {
        var hairs = new SWCloud3DDressUpType { name = Encoding.Default.GetBytes("hairs"), sex = "male" };
        if (colours.Length > 0) hairs.extra_info = new Cloud3DDressUpExtraInfo();
        if (colours.Length > 0) { hairs.extra_info.haircolor.AddRange(colours); hairs.extra_info.tabcolorList.AddRange(colours); }
        var list = new SWCloud3DDressUpList { version = version };
        list.infolist.Add(hairs);
        Module.Reply(EmRpcCmd.Cmd_Equip_U2N_GetDressUpList, new RPCMessageBytes { paraData = SWProtoUtil.Serialize(list) });
        SWServiceManager.getInstance().EquipService.GetDressUpList();
        var swatch = AvatarScreens.Controller<Toggle>();
        swatch.gameObject.AddComponent<RectTransform>();
        AvatarScreens.Child<Image>(swatch.transform, "bg");
        Screens.Prefab("UIPrefab/Profile/Toggle_Color", swatch.gameObject);
    }

    // The hair tab shows the type's colour swatches, built anew each time it opens; a type without colours opens and keeps
    // the swatches there are.
    [Fact]
    public void HairTabShowsItsColoursOnceAndOpensWithoutThem()
    {
        var profile = AvatarScreens.OpenProfile();
        profile.colorsToggleGroup = AvatarScreens.Child<RectTransform>(profile.equipmentPanel, "Colors");
        HairTypeIs(2, "ff0000", "00ff00");
        profile.OnNormalProfileClickEquipBtn();
        Module.Frames(40);

        ChooseOutfit(profile, "hairs", "girl0_hair-2");
        Module.Frames(1);
        Assert.Equal(2, profile.colorsToggleGroup.childCount);

        HairTypeIs(3);
        ChooseOutfit(profile, "hairs", "girl0_hair-3");
        Module.Frames(1);
        Assert.Equal(2, profile.colorsToggleGroup.childCount);
    }
}
