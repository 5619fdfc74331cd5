/*
 * Declares app-wide enums for camera shots, scene switching, call results, friend lists, talk and
 * profile sub-scenes, member interactions and emotions. It also declares the callback interfaces
 * and delegates that scene, timeline and capture code implement or subscribe to. Many enums set
 * explicit integer values. Members without a value take the previous value plus one, so inserting
 * or reordering members shifts those numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ESWCameraPositionType
{
    FullShot = 0,           //全身
    CloseShot = 1,          //特写
    CloseSideShot = 2,      //近景正侧
    SideEdgeShot = 3,       //侧视图近景
    CenterShot = 4,         //中景
    HeadCapture = 5,        //摩尔瞬间头像截图
    /// <summary>
    /// Takes the value 6, one past HeadCapture.
    /// </summary>
    SideShot,               //（预留）
};

public enum SWSceneSwitchDirection: int
{
    Left = 0,
    Right,
    Top,
    Bottom,
    Center,
}

public enum SWSceneSwitchAnimationType : int
{
    None = 0,   // 无动画
    Push,       // 前进动画
    Pop,        // 后退动画
}

public enum SWAppCallRecordType2Unity : int 
{
    /// <summary>
    /// At -1, None stays clear of the three outcome values 0 to 2.
    /// </summary>
    None = -1,
    Connected = 0, // 通话成功
    MissCall = 1,  // 未接
    UnConnected = 2, // 通话失败
}

public enum ESFriendListSelectTargetType : int
{
    E_SelectForMultiNone = 0,
    E_SelectForMultiTalk,
    E_SelectForMultiTalkAdd,
}
public enum ESWFriendListType : int
{
    E_Normal,
    E_Select,
    E_AddSelect,
}

public enum ESWProfileSceneType : int
{
    FirstTimeScan,
    FirstTimeEquip,
    FirstTimeEquipFinished,
    NormalProfile,
    NormalEquip,
    NormalUpVoteList,
};
public enum CheckSelf3DTalkFromType : int
{
    Normal,
    UpVote,
    Invite,
};

public enum SWAppSceneType : int
{
    /// <summary>
    /// UnUsed at -1 sits below every real scene value, which start at 0.
    /// </summary>
    UnUsed          = -1,
    Normal          = 0,
    ProfileEdit     = 1,
    Talk            = 2,            // 视频通话界面
    MainScene       = 3,            // 主界面
    Friends         = 4,            // 通讯录界面
    Guide           = 5,            // 引导界面
    FriendProfile   = 6,            // 对方资料界面
}

public enum SWDataUpdateType : int
{
    UnUsed              = -1,
    Normal              = 0,
    RecentCalllog       = 1, // callRecord
    UnreadAvatarMsg     = 2, // avatarMsgList
    ProfileChanged      = 3, // profile
    GroupListChanged    = 4, // groupList
}

public enum SWUIEventType : int
{
    Click,
    Enter,
};

public enum ESWAnimationLayer : int
{
    Default,
    HeadAdapt,
    Mutex,
    Talk,
    Listen,
    Say,
};

/// <summary>
/// No member has the value 4, so casting 4 to this enum gives an unnamed value.
/// </summary>
public enum SWTimelineMsgType:int
{
    Avatar = 1,
    Image = 2,
    Emotion = 3,
    Text = 5,
    AvatarBroadTalk = 6,
};

 public enum SWTipViewType
{
    Warning = 0,
    Info,
    Link,

};

public enum CaptureType :int
{
    CaptureType_Gif_TmpFile = 0, // Shareview中截图+TMP文件
    CaptureType_Header = 1,     //  头像
};

/// <summary>
/// Reports one head capture by path and uuid, and a finished capture as a list of strings.
/// </summary>
public interface ICaptureScreenImageOut
{
    void CaptureScreenHeaderImageOut(string path, int uuid);
    void CaptureScreenComplete(IList<string> imageList);
}
//元素点击回调
public delegate void OnClickTipCallBack();

public interface IWXCSceneChange
{
    void WillEnterScene();
    void WillExitScene();
    void AfterEnterScene();
    void OnSceneResumed();
    /// <summary>
    /// Receives the kind of change together with its payload as a JSON string.
    /// </summary>
    void OnSceneDataUpdateDetail(SWDataUpdateType dataType, string dataJson);
}

public interface IWXCTimeManagerActionDelegate
{
    /// <summary>
    /// Both unread-message handlers take a PeerUnreadInfo and return a bool to the caller.
    /// </summary>
    bool OnPlayUnreadMsg(PeerUnreadInfo info);
    bool OnRemoveAvatarMsg(PeerUnreadInfo info);
    void UpdateUnreadCount(int count);
}

public struct MapBlendshapeNamePair
{
    public string bsName;
    public string bsNameMinus;
};

public struct MapPersonData
{
    public string   uuid;
    public float    scrX;
    public float    scrY;
    public float    scrH;
    public string   name;
    public string   modelName;
};

public enum ESWAppTalkSenceSubSence : int
{
    E_Profile,      //触摸模型展示
    E_Talking,      //实景通话中 全屏
    E_MultiMsg,     //消息对话框
};

public enum ESWTalkSceneType : int
{
    /// <summary>
    /// E_NA is -1; the rest count up from 0, so E_MultiCall is 6.
    /// </summary>
    E_NA = -1,
    E_1stPerson = 0,    //第一视角
    E_3rdPerson,        //第三视角
    E_profile,          //捏脸界面
    E_Calling,          //通话中( 包括实景通话 )
    E_Record,           //情景录制/直播
    E_MultiMember,      //多人场景,多个微信成员
    E_MultiCall,        //多人场景,打电话
}

/// <summary>
/// Face++活体录制状态
/// </summary>
public enum ESWFacePlusState : int
{
    E_Default,                      //正常状态
    E_LiveRecording,                //活体录制中(offline live record)
    E_LivePlaying,                  //活体播放中(offline live play)
    E_RealtimeRecording,            //实时录制中(realtime record)
    E_RealtimePlaying,              //实时播放中(realtime play)
}
public enum ESWGlobalStatus
{
    MainSceneNormal = 0,                // 主界面正常状态
    ExploreSceneNormal,                 // 探索界面正常状态
    ExploreSceneBackToMainScene,        // 探索界面返回到主界面
    ExploreSceneEnterVoip,              // 探索界面进入第三视角
    ExploreSceneEnterProfile,           // 探索界面进入捏脸界面
    ExploreSceneEnterSayHello,          // 探索界面进入2D打招呼界面
    /// <summary>
    /// Takes the value 6, one past ExploreSceneEnterSayHello.
    /// </summary>
    MainSceneGoToExplore,               // 主界面正准备去往探索界面
}

public enum SWGlobalSceneIndex
{
    UnknownScene        = -1,           // 未知场景
    MainScene           = 0,            // 主界面
    ExploreSceneFirst   = 1,            // 探索界面
    ExploreSceneSecord  = 2,            // 探索界面
}


public enum ESWMemberType : int
{
    E_Member_Single_Person = 0,//单人播报
    E_Member_Multi_Person = 1, //多人播报
};

public enum ESWPeerStatus : int
{
    Normal = 0,
    Playing = 1,
    Played = 2,
}

public enum ESWMemberInteractionType : int
{
    /// <summary>
    /// None is far above the 1001 to 1007 range of real interactions.
    /// default(ESWMemberInteractionType) is 0, which matches no member.
    /// </summary>
    E_None      = 1000001,     // 无交互
    E_SayHello  = 1001,        // 打招呼
    E_HighFive  = 1002,        // 击掌
    E_LittleKiss= 1003,        // 小嘴一个
    E_Embrace   = 1004,        // 抱起来
    E_Flirt     = 1005,        // 调戏
    E_PatHead   = 1006,        // 摸摸头
    E_EmbraceOther = 1007,     // 拥抱
};

[HideInInspector]
public enum ESWMemberStatus : int
{
    /// <summary>
    /// Values are spaced 1, 10, 20 rather than consecutive.
    /// </summary>
    Waiting   = 1, //等待播报
    Enter     = 10, //入场
    Exit      = 20,  //退场
};

[SerializeField]
public enum ESWMemberEmotionType
{
    /// <summary>
    /// Values are 3 and then 16 to 24, so the default value 0 matches no member.
    /// </summary>
    E_Cry                   = 3,    //哭：3
    E_Kiss                  = 16,   //亲亲：16
    E_WowAngry              = 17,   //Wow生气：17
    E_Laughing              = 18,   //大笑：18
    E_Despise               = 19,   //鄙视：19
    E_Knife                 = 20,   //刀子：20
    E_Pupu                  = 21,   //噗噗：21
    E_LoseMe                = 22,   //困了：22
    E_Joke                  = 23,   //搞笑：23
    E_Nose                  = 24,   //鼻水：24
};

public enum ESWRecommondDataType
{
    E_RECOMMOND_DATA_TYPE_FRIEND_TO_ADD = 0,        //正在搜索好友
    E_RECOMMOND_DATA_TYPE_FRIEND_TO_ACCEPT = 1,     //有对方请求添加好友
    E_RECOMMOND_DATA_TYPE_FRIEND_ADDED = 2,         //已经添加好友
    E_RECOMMOND_DATA_TYPE_FRIEND_ACCEPTED = 3,      //添加好友已经被验证或者对方已经添加自己
}

/// <summary>
/// Handlers follow the sender-plus-args pattern. The picture-click handler also gets a position and
/// a size, and the VoIP timer handlers take plain EventArgs.
/// </summary>
public delegate void OnItemChangedHandler(object sender, SWAZEventArgs args);
public delegate void OnTimelineButtonClickHandler(object sender, SWTimelineEventArgs args);
public delegate void OnTimeLinePictureClickHandler(object sender, SWTimelineEventArgs args, Vector2 position, Vector2 size);
public delegate void OnCaptureHeadFinishedHandler(object sender, SWCaptureHeadEventArgs args);
public delegate void OnStartVoipTimer(object sender, EventArgs args);
public delegate void OnStopVoipTimer(object sender, EventArgs args);
