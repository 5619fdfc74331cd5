using System.IO;
using EldeBex;
using MITEVEX.Common;
using UnityEngine;
using UnityEngine.UI;

// Test helper for the avatar screens: the scene objects a screen's controller looks up, and no more.
internal static class AvatarScreens
{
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

    // The app's side for the own user: her data (model and outfit) and her likes, in total and unread.
    public static void SelfIs(string modelId, int likes, int unreadLikes, SWEquipInfo equip = null)
    {
        Module.Reply(EmRpcCmd.Cmd_User_Data_U2N_Get_Self_User_Data, new SWUserData { uuid = SelfUuid, modelId = modelId, name = "Me", equipInfo = equip });
        Module.Reply(EmRpcCmd.Cmd_UpVote_U2N_GetSelfTotalNum, new RPCMessageTwoInt { paraIntOne = likes, paraIntTwo = unreadLikes });
    }

    // The own profile screen: the controller under a root (where it puts the figure) holding "Plane", which it hides while
    // capturing; the panels and texts it shows and hides, its capture camera, and a main camera for when no screen's
    // camera is current.
    public static ProfileSceneController Profile()
    {
        Transform root = new GameObject("ProfileRoot").transform;
        Child<MeshRenderer>(root, "Plane");
        new GameObject("ProfileCamera").AddComponent<Camera>().tag = "MainCamera";
        var p = Child<ProfileSceneController>(root, typeof(ProfileSceneController).Name);
        Transform t = p.transform;
        p.uiShowNameText = Child<Text>(t, "ShowName");
        p.uiShareSelectText = Child<Text>(t, "ShareSelect");
        p.uiFirstTimeScan = Child(t, "FirstTimeScan");
        p.uiEquip = Child(t, "Equip");
        p.uiFirstTimeEquipFinished = Child(t, "FirstTimeEquipFinished");
        p.uiNormalProfile = Child(t, "NormalProfile");
        p.uiFirstTimeEquip = Child(t, "FirstTimeEquip");
        p.uiNameEditRoot = Child(t, "NameEdit");
        p.uiUpVoteRedPoint = Child(t, "UpVoteRedPoint");
        Child<Text>(p.uiUpVoteRedPoint, "Text");
        p.actionMenuRT = Child<RectTransform>(t, "ActionMenu");
        p.equipmentPanel = Child<RectTransform>(t, "EquipmentPanel");
        p.detailToggleGroup = Child<RectTransform>(p.equipmentPanel, "DetailToggleGroup");
        p.colorSelectRT = Child<RectTransform>(p.equipmentPanel, "ColorSelect");
        p.captureCamera = Child<Camera>(t, "CaptureCamera");
        return p;
    }

    // The own profile screen without the app's open request; the app's side: the self user (a boy) with 4 likes, none unread.
    public static ProfileSceneController BoyProfile()
    {
        SelfIs("boy0", likes: 4, unreadLikes: 0);
        return Profile();
    }

    // BoyProfile entered with the camera manager's part when the profile is pushed, without the manager: the current
    // type, then WillEnterScene.
    public static ProfileSceneController EnterProfile()
    {
        var profile = BoyProfile();
        WXCCameraManager.currentType = SWAppSceneType.ProfileEdit;
        profile.WillEnterScene();
        Module.Frames(2);
        return profile;
    }

    // The app's side and the screens for opening the own profile: the self user (a girl) with her outfit,
    // 12 likes of which 3 unread, and a profile picture made before; an empty dress-up list.
    public static ProfileSceneController OpenProfile(SWEquipInfo equip = null)
    {
        Module.Start();
        Screens.CameraManager();
        var profile = Profile();
        Screens.Talk();
        Module.Reply(EmRpcCmd.Cmd_Equip_U2N_GetDressUpList, new RPCMessageBytes { paraData = SWProtoUtil.Serialize(new SWCloud3DDressUpList { version = 1 }) });
        SelfIs("girl0", likes: 12, unreadLikes: 3, equip: equip ?? new SWEquipInfo { hairId = "girl0_hair-1", topsId = "girl0_coat-1" });
        File.WriteAllBytes(SWFilePathUtil.PathForSelfProfileImage(SelfUuid.ToString()), new byte[] { 1 });
        Module.Frames(1);
        Screens.OpenUnity(EmUiSwitchType.Em_UiSwitchTypeProfile);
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
