using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Assets.Common.Ultilities;
using EldeBex;
using UnityEngine;
using UnityEngine.UI;

// Builds the few GameObjects the friends, friend-profile and call screens read, by the names their code looks up.
internal static class Screens
{
    static readonly string[] cameraNames = { "ProfileCamera", "TalkCamera", "MainCamera", "FriendsSceneCamera", "GuideCamera", "FriendProfileCamera" };

    // A component on a new GameObject, filled before its Awake runs (as a scene's serialized fields are).
    public static T Add<T>(string name, Transform parent = null, Action<T> fill = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        var c = go.AddComponent<T>();
        fill?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    public static RectTransform Rect(string name, Transform parent = null)
    {
        return Add<RectTransform>(name, parent);
    }

    public static Button Button(string name, Transform parent = null)
    {
        var b = Add<Button>(name, parent);
        b.gameObject.AddComponent<BtnState>();
        return b;
    }

    // The camera manager with one camera and one canvas per screen; its Start (entering the first screen) is left out.
    public static void CameraManager()
    {
        Add<WXCCameraManager>("SWCameraManager", null, m =>
        {
            m.camList = cameraNames.Select(n => Add<Camera>(n)).ToArray();
            m.canvasList = cameraNames.Select(n => Rect(n + "Canvas")).ToArray();
        }).enabled = false;
    }

    public static void SelfIs(int uuid, bool avatar = true)
    {
        Module.Reply(EmRpcCmd.Cmd_User_Data_U2N_Get_Self_User_Data, User(uuid, "Me", avatar));
    }

    // A user as the app sends one; with avatar, the 3D setting (face data and texture) the call shows.
    public static SWUserData User(int uuid, string name, bool avatar = true)
    {
        return new SWUserData
        {
            uuid = uuid, name = name, modelId = "boy0",
            attrInfo = new SWUserAttrInfo { uuid = uuid, is3DRead = 1 },
            avatarParam = avatar ? new SWFaceAvatarParam { uuid = uuid, textureUrl = "http://t/" + uuid, faceJasonStr = "{}" } : null,
        };
    }

    public static RPC_Talk_MemberList Members(params int[] uuids) { return Members(true, uuids); }

    public static RPC_Talk_MemberList Members(bool avatar, params int[] uuids)
    {
        var list = new RPC_Talk_MemberList();
        foreach (int u in uuids) list.memberList.Add(new RPC_Talk_Member { uuid = u, userData = User(u, "U" + u, avatar) });
        return list;
    }

    // A tap runs as Unity's event system runs a handler: what it throws is logged, not passed on.
    public static void Tap(Action handler)
    {
        try { handler(); }
        catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
    }

    // The payload of the last such message, an empty one read as the default values.
    public static T Last<T>(EmRpcCmd cmd) where T : class, new()
    {
        var sent = Module.Sent(cmd);
        Xunit.Assert.NotEmpty(sent);
        return Module.Payload<T>(sent[sent.Count - 1]) ?? new T();
    }

    // The call screen: TalkSceneController and TalkMemberManager with the buttons, bars and texts they read, and the AR
    // canvas with the camera's image.
    public static TalkSceneController Talk()
    {
        var ar = new GameObject("ARCanvas");
        ar.AddComponent<CanvasScaler>();
        Add<RawImage>("CameraImage", ar.transform);
        Add<Camera>("ARCamera");
        Rect("RootCanvas");
        var root = Rect("TalkScene");
        var talk = Add<TalkSceneController>("TalkSceneController", root, t =>
        {
            t.talkCam = Add<Camera>("TalkCam", root);
            t.backgroundObj = new GameObject("Background");
            t.shadowReceivePlanTrans = new GameObject("Shadow").transform;
            t.voipBtnRT = Rect("VoipBtns", root);
            foreach (string b in new[] { "AcceptBtn", "DeclineBtn", "HangupBtn" }) Button(b, t.voipBtnRT);
            t.bottomBar = Rect("BottomBar", root);
            t.recordBottomBar = Rect("RecordBottomBar", root);
            t.mTopMask = Rect("TopMask", root);
            t.speakerBtn = Button("Speaker", root);
            t.muteBtn = Button("Mute", root);
            t.muteBtnInMenu = Button("MuteInMenu", root);
            t.arBtn = Button("AR", root);
            t.actionBtn = Button("Action", root);
            t.moreBtn = Button("More", root);
            t.emotionBtn = Button("Emotion", root);
            t.moreBtn.gameObject.AddComponent<Animation>();
            t.actionMenuRT = Rect("ActionMenu", root);
            t.closeBtn = Rect("Close", root);
            t.multiSelectBarRT = Rect("MultiSelectBar", root);
        });
        if (GameObject.Find("FriendProfileSceneController") == null) FriendProfile();
        Add<TalkMemberManager>("TalkMemberManager", root, m =>
        {
            m.duringText = Add<Text>("During", root);
            m.showName = Add<Text>("Name", root);
            m.callStatusText = Add<Text>("Status", root);
        });
        return talk;
    }

    // A prefab as Resources.Load<GameObject> finds it at the path.
    public static void Prefab(string path, GameObject prefab)
    {
        var loaded = (Dictionary<string, UnityEngine.Object>)typeof(Resources).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        loaded["GameObject:" + path] = prefab;
    }

    // The friends screen (carousel and list controller) and the A–Z bar art it loads from Resources.
    public static FriendsListController Friends()
    {
        var bar = Add<SWAZBar>("AZBar", null, b => { b.gameObject.AddComponent<RectTransform>(); b.gameObject.AddComponent<ToggleGroup>(); });
        var item = Add<SWAZBarItem>("AZBarItem", null, i => { i.gameObject.AddComponent<RectTransform>(); i.toggle = i.gameObject.AddComponent<Toggle>(); });
        Prefab("UIPrefab/AZBar/AZBar", bar.gameObject);
        Prefab("UIPrefab/AZBar/AZBarItem", item.gameObject);

        var root = Rect("FriendsScene");
        Add<FriendsSceneController>("FriendsSceneController", root);
        return Add<FriendsListController>("FriendsListController", root, f =>
        {
            f.modelListRoot = f.hallRoot = Rect("Hall", root);
            f.canvas = Rect("Canvas", root);
            f.scrollRect = Add<ScrollRect>("Scroll", root);
            f.scrollRect.content = Rect("Content", f.scrollRect.transform);
        });
    }

    public static FriendProfileSceneController FriendProfile()
    {
        return Add<FriendProfileSceneController>("FriendProfileSceneController", null, p =>
        {
            p.uiShowNameText = Add<Text>("Name");
            p.uiUpCntText = Add<Text>("UpCount");
            p.uiRedHeartRect = Rect("Heart");
            p.uiUpBtnObj = new GameObject("UpBtn");
        });
    }

    public static void FriendsAre(params SWUserData[] users)
    {
        var list = new PRCMessageUserList();
        list.userList.AddRange(users);
        Module.Reply(EmRpcCmd.Cmd_User_Data_U2N_Get_Friends_List, list);
    }

    public static void OpenUnity(EmUiSwitchType type, byte[] param = null)
    {
        Module.Send(EmRpcCmd.Cmd_CommonOpenUnity, new PRCMessageUiSwitchParam { switchType = type, switchParam = param });
    }

    [DllImport("wxcfaceengine")]
    static extern void wxcface_stub_camera_frame(byte[] data, int len);

    // A face as the face engine gives it: every channel 0 but the mouth opening (channel 0), as bytes of floats.
    public static byte[] Face(float mouthOpen)
    {
        var channels = new float[SWFacePlus.ChannelCount];
        channels[0] = mouthOpen;
        return channels.GetByteDatasFromFloatDatas();
    }

    // The front camera sees the user's own face: the face engine's stand-in hands it to the module's face callback.
    public static void CameraSees(byte[] face) { wxcface_stub_camera_frame(face, face.Length); }

    // A figure's face-mesh weight for the mouth opening (the placeholder head's first shape, JawOpen).
    public static float MouthOpen(GameObject figure)
    {
        return figure.transform.Find("All_Meshes/Head_Meshes").GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0);
    }

    // The exceptions the module reported to the app.
    public static string Faults()
    {
        return string.Join("\n", Module.Sent(EmRpcCmd.Cmd_Common_U2N_ExceptionReport)
            .Select(m => Module.Payload<PRCMessageException>(m))
            .Select(e => e.message + "\n" + e.stacktrace));
    }

    public static void NoFaults()
    {
        string f = Faults();
        if (f.Length > 0) throw new Xunit.Sdk.XunitException("module faults:\n" + f);
    }

    public static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
    }
}
