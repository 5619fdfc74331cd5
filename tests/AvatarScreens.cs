using System.IO;
using EldeBex;
using MITEVEX.Common;
using UnityEngine;
using UnityEngine.UI;

// Test helper for the screens of issue 9 (t2): the scene objects a screen's controller looks up, and no more.
internal static class AvatarScreens
{
    // The camera manager with one camera and canvas per screen, in camList order; its Start, which shows
    // the first screen at launch, is past.
    public static WXCCameraManager Cameras()
    {
        var mgr = new GameObject("SWCameraManager").AddComponent<WXCCameraManager>();
        mgr.enabled = false;
        mgr.camList = new Camera[6];
        mgr.canvasList = new RectTransform[6];
        for (int i = 0; i < 6; i++)
        {
            mgr.camList[i] = new GameObject("Camera" + i).AddComponent<Camera>();
            mgr.canvasList[i] = new GameObject("Canvas" + i).AddComponent<RectTransform>();
        }
        return mgr;
    }

    // A bare controller object, found by its type name as the controllers find themselves.
    public static T Controller<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public static Transform Child(Transform parent, string name)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent, false);
        return t;
    }

    public static T Child<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).gameObject.AddComponent<T>();
    }

    public const int SelfUuid = 1001;

    // The own profile screen: the panels and texts ProfileSceneController shows and hides.
    public static ProfileSceneController Profile()
    {
        var p = Controller<ProfileSceneController>();
        Transform t = p.transform;
        p.uiShowNameText = Child<Text>(t, "ShowName");
        p.uiFirstTimeScan = Child(t, "FirstTimeScan");
        p.uiEquip = Child(t, "Equip");
        p.uiFirstTimeEquipFinished = Child(t, "FirstTimeEquipFinished");
        p.uiNormalProfile = Child(t, "NormalProfile");
        p.uiFirstTimeEquip = Child(t, "FirstTimeEquip");
        p.uiNameEditRoot = Child(t, "NameEdit");
        p.uiUpVoteRedPoint = Child(t, "UpVoteRedPoint");
        Child<Text>(p.uiUpVoteRedPoint, "Text");
        p.equipmentPanel = Child<RectTransform>(t, "EquipmentPanel");
        p.detailToggleGroup = Child<RectTransform>(p.equipmentPanel, "DetailToggleGroup");
        p.colorSelectRT = Child<RectTransform>(p.equipmentPanel, "ColorSelect");
        return p;
    }

    // The app's side and the screens for opening the own profile: the self user (a girl) with her outfit,
    // 12 likes of which 3 unread, and a profile picture made before; an empty dress-up list.
    public static ProfileSceneController OpenProfile(SWEquipInfo equip = null)
    {
        Module.Start();
        Cameras();
        var profile = Profile();
        Controller<TalkSceneController>();
        Controller<TalkMemberManager>();
        Module.Reply(EmRpcCmd.Cmd_Equip_U2N_GetDressUpList, new RPCMessageBytes { paraData = SWProtoUtil.Serialize(new SWCloud3DDressUpList { version = 1 }) });
        Module.Reply(EmRpcCmd.Cmd_User_Data_U2N_Get_Self_User_Data, new SWUserData { uuid = SelfUuid, modelId = "girl0", name = "Me", equipInfo = equip ?? new SWEquipInfo { hairId = "girl0_hair-1", topsId = "girl0_coat-1" } });
        Module.Reply(EmRpcCmd.Cmd_UpVote_U2N_GetSelfTotalNum, new RPCMessageTwoInt { paraIntOne = 12, paraIntTwo = 3 });
        File.WriteAllBytes(SWFilePathUtil.PathForSelfProfileImage(SelfUuid.ToString()), new byte[] { 1 });
        Module.Frames(1);
        Module.Send(EmRpcCmd.Cmd_CommonOpenUnity, new PRCMessageUiSwitchParam { switchType = EmUiSwitchType.Em_UiSwitchTypeProfile });
        Module.Frames(3);
        return profile;
    }

    // A tab or item of the dress-up panel as the panel builds it: a toggle with its icon and texts.
    public static Toggle Tab(string typeName)
    {
        var tg = new GameObject(typeName).AddComponent<Toggle>();
        Child<Image>(tg.transform, "Icon");
        Child<Text>(tg.transform, "Text");
        Child<Text>(tg.transform, "TypeName").text = typeName;
        return tg;
    }

    public static Toggle Item(string detailName)
    {
        var tg = new GameObject(detailName).AddComponent<Toggle>();
        Child<Image>(tg.transform, "CheckMark");
        Child<Text>(tg.transform, "Text").text = detailName;
        return tg;
    }

    // Runs frames until the condition holds, letting worker threads and Loom posts finish.
    public static bool FramesUntil(System.Func<bool> done, int max = 200)
    {
        for (int i = 0; i < max && !done(); i++)
        {
            Module.Frames(1);
            System.Threading.Thread.Sleep(5);
        }
        return done();
    }
}
