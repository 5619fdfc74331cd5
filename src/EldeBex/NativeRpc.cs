/*
 * Declares integer codes for protobuf-net messages. EmRpcCmd holds commands in blocks of a
 * hundred, and its member names mark direction with U2N or N2U. The smaller enums cover switch
 * animations, UI switch targets, a message flag, report action ids, camera side, video open mode,
 * list and download error codes, and page ids. The ProtoContract and ProtoEnum attributes give
 * each type and member its schema name and number. Binary protobuf carries only the number, so
 * renumbering a member breaks exchange with peers that use the old value, while renaming it does
 * not. There are no methods or shared state.
 */
namespace EldeBex
{
	/// <summary>
	/// Command codes are grouped in blocks of a hundred, from 1xx up to 10xx. No member is zero, so
	/// default(EmRpcCmd), or a zero cast to this type, names no command. Every value is distinct,
	/// and a new member needs an unused number. A duplicate would become an alias that serializes
	/// identically and could not be told apart after reading. Each ProtoEnum Value repeats the
	/// member's own constant, and new members should keep the two equal.
	/// </summary>
	[ProtoBuf.ProtoContract(Name = @"EmRpcCmd")]
	public enum EmRpcCmd
	{		
				
		/// <summary>
		/// Members 100 to 103 spell the prefix CommonU2N without underscores, while 104 to 109 use
		/// Common_U2N_. Each Name string copies its identifier exactly, so renaming the C#
		/// identifier alone leaves the schema name unchanged.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_CommonU2NLogWrite", Value = 100)]
		Cmd_CommonU2NLogWrite = 100,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_CommonU2NPasteBoardWrite", Value = 101)]
		Cmd_CommonU2NPasteBoardWrite = 101,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_CommonU2NGetRootDir", Value = 102)]
		Cmd_CommonU2NGetRootDir = 102,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_CommonU2NShowToast", Value = 103)]
		Cmd_CommonU2NShowToast = 103,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Common_U2N_ShowStatusBar", Value = 104)]
		Cmd_Common_U2N_ShowStatusBar = 104,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Common_U2N_HideStatusBar", Value = 105)]
		Cmd_Common_U2N_HideStatusBar = 105,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Common_U2N_ExceptionReport", Value = 106)]
		Cmd_Common_U2N_ExceptionReport = 106,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Common_U2N_PlayAudio", Value = 107)]
		Cmd_Common_U2N_PlayAudio = 107,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Common_U2N_ClientClickReport", Value = 108)]
		Cmd_Common_U2N_ClientClickReport = 108,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Common_U2N_ClientValueReport", Value = 109)]
		Cmd_Common_U2N_ClientValueReport = 109,//会话模块
				
		/// <summary>
		/// In the 2xx block, U2N members run from 200 to 222 and N2U members start at 250. Values
		/// 223 to 249 have no member, so further U2N commands can go there without entering the N2U
		/// range.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_CreateRoom", Value = 200)]
		Cmd_Talk_U2N_CreateRoom = 200,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_ExitRoom", Value = 201)]
		Cmd_Talk_U2N_ExitRoom = 201,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_AddMember", Value = 202)]
		Cmd_Talk_U2N_AddMember = 202,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_RejectRoom", Value = 203)]
		Cmd_Talk_U2N_RejectRoom = 203,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_AcceptRoom", Value = 204)]
		Cmd_Talk_U2N_AcceptRoom = 204,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_EmotionSend", Value = 205)]
		Cmd_Talk_U2N_EmotionSend = 205,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_InteractionSend", Value = 206)]
		Cmd_Talk_U2N_InteractionSend = 206,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_Change360Scene", Value = 207)]
		Cmd_Talk_U2N_Change360Scene = 207,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_FaceExpressionSend", Value = 208)]
		Cmd_Talk_U2N_FaceExpressionSend = 208,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_SetSpeaker", Value = 209)]
		Cmd_Talk_U2N_SetSpeaker = 209,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_SetMute", Value = 210)]
		Cmd_Talk_U2N_SetMute = 210,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_VideoDeviceStart", Value = 211)]
		Cmd_Talk_U2N_VideoDeviceStart = 211,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_VideoDeviceStop", Value = 212)]
		Cmd_Talk_U2N_VideoDeviceStop = 212,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_VideoDeviceResume", Value = 213)]
		Cmd_Talk_U2N_VideoDeviceResume = 213,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_VideoDevicePause", Value = 214)]
		Cmd_Talk_U2N_VideoDevicePause = 214,
				
		/// <summary>
		/// 3DToNormal appears twice: this U2N member is 215 and Cmd_Talk_N2U_3DToNormal is 263. The
		/// two directions are separate codes, so a handler must match the one it expects.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_3DToNormal", Value = 215)]
		Cmd_Talk_U2N_3DToNormal = 215,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_MinimizeTalkWindow", Value = 216)]
		Cmd_Talk_U2N_MinimizeTalkWindow = 216,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_IsShowHangupAlert", Value = 217)]
		Cmd_Talk_U2N_IsShowHangupAlert = 217,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_VideoDeviceNoAuth", Value = 218)]
		Cmd_Talk_U2N_VideoDeviceNoAuth = 218,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_IsShowTalkingAlert", Value = 219)]
		Cmd_Talk_U2N_IsShowTalkingAlert = 219,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_GyroEnable", Value = 220)]
		Cmd_Talk_U2N_GyroEnable = 220,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_GetGyroAttitude", Value = 221)]
		Cmd_Talk_U2N_GetGyroAttitude = 221,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_U2N_GetCurrentTalkInfo", Value = 222)]
		Cmd_Talk_U2N_GetCurrentTalkInfo = 222,
				
		/// <summary>
		/// This is the first N2U member of the talk block; N2U values 250 to 264 are contiguous
		/// with no gaps.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_RoomCreate", Value = 250)]
		Cmd_Talk_N2U_RoomCreate = 250,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_RoomEnter", Value = 251)]
		Cmd_Talk_N2U_RoomEnter = 251,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_RoomConfirm", Value = 252)]
		Cmd_Talk_N2U_RoomConfirm = 252,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_RoomReady", Value = 253)]
		Cmd_Talk_N2U_RoomReady = 253,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_RoomExit", Value = 254)]
		Cmd_Talk_N2U_RoomExit = 254,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_MemberChange", Value = 255)]
		Cmd_Talk_N2U_MemberChange = 255,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_MemberTalking", Value = 256)]
		Cmd_Talk_N2U_MemberTalking = 256,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_InviteNotify", Value = 257)]
		Cmd_Talk_N2U_InviteNotify = 257,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_EmotionRecv", Value = 258)]
		Cmd_Talk_N2U_EmotionRecv = 258,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_InteractionRecv", Value = 259)]
		Cmd_Talk_N2U_InteractionRecv = 259,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_360SceneChanged", Value = 260)]
		Cmd_Talk_N2U_360SceneChanged = 260,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_FaceExpressionRecv", Value = 261)]
		Cmd_Talk_N2U_FaceExpressionRecv = 261,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_NormalTo3D", Value = 262)]
		Cmd_Talk_N2U_NormalTo3D = 262,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_3DToNormal", Value = 263)]
		Cmd_Talk_N2U_3DToNormal = 263,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Talk_N2U_MemberInfoChange", Value = 264)]
		Cmd_Talk_N2U_MemberInfoChange = 264,//Unity模块
				
		/// <summary>
		/// Unlike 302 right after them, 300 and 301 carry no U2N or N2U marker in their names.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_CommonOpenUnity", Value = 300)]
		Cmd_CommonOpenUnity = 300,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_CommonCloseUnity", Value = 301)]
		Cmd_CommonCloseUnity = 301,//行为通知指令
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_U2N_Instruction_2_Scan_Face", Value = 302)]
		Cmd_U2N_Instruction_2_Scan_Face = 302,//换装模块
				
		/// <summary>
		/// The 4xx block has only two members, 400 and 401, and both are U2N.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Equip_U2N_GetDressUpList", Value = 400)]
		Cmd_Equip_U2N_GetDressUpList = 400,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Equip_U2N_GetSelfSex", Value = 401)]
		Cmd_Equip_U2N_GetSelfSex = 401, //用户数据模块
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_User_Data_U2N_Get_Friends_List", Value = 500)]
		Cmd_User_Data_U2N_Get_Friends_List = 500,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_User_Data_U2N_Get_Self_User_Data", Value = 501)]
		Cmd_User_Data_U2N_Get_Self_User_Data = 501,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_User_Data_U2N_Get_User_Data", Value = 502)]
		Cmd_User_Data_U2N_Get_User_Data = 502,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_User_Data_U2N_Mark_New_Is_Read", Value = 503)]
		Cmd_User_Data_U2N_Mark_New_Is_Read = 503,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_User_Data_U2N_Check_User_Set3D", Value = 504)]
		Cmd_User_Data_U2N_Check_User_Set3D = 504,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_User_Data_U2N_Check_User_HasSavePhone", Value = 505)]
		Cmd_User_Data_U2N_Check_User_HasSavePhone = 505,
				
		/// <summary>
		/// In the 5xx block the N2U members step by ten (520, 530, 540), while the U2N members 500
		/// to 505 are consecutive.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_User_Data_N2U_User_Data_Changed_Notification", Value = 520)]
		Cmd_User_Data_N2U_User_Data_Changed_Notification = 520,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_User_Data_N2U_User_Texutre_Update_Notification", Value = 530)]
		Cmd_User_Data_N2U_User_Texutre_Update_Notification = 530,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_User_Data_N2U_User_Equip_PreDownload", Value = 540)]
		Cmd_User_Data_N2U_User_Equip_PreDownload = 540,//扫脸模块
				
		/// <summary>
		/// Here the N2U member comes first at 600 and the U2N member follows at 601, so the order
		/// within a block does not follow direction.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_ScanFace_N2U_UpdateProfile", Value = 600)]
		Cmd_ScanFace_N2U_UpdateProfile = 600,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_ScanFace_U2N_OpenScanFace", Value = 601)]
		Cmd_ScanFace_U2N_OpenScanFace = 601,//分享模块
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Share_U2N_SaveShareImages", Value = 700)]
		Cmd_Share_U2N_SaveShareImages = 700,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Share_U2N_ShowShareSheet", Value = 701)]
		Cmd_Share_U2N_ShowShareSheet = 701,
				
		/// <summary>
		/// 702 is the only N2U member of the 7xx block, sitting between the U2N values 701 and 703.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Share_N2U_ShareFinish", Value = 702)]
		Cmd_Share_N2U_ShareFinish = 702,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Share_U2N_ShareInvite", Value = 703)]
		Cmd_Share_U2N_ShareInvite = 703,//个人资料模块
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Profile_U2N_Update_Self_Info", Value = 800)]
		Cmd_Profile_U2N_Update_Self_Info = 800,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Profile_U2N_Update_Self_HeadImg", Value = 801)]
		Cmd_Profile_U2N_Update_Self_HeadImg = 801,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Profile_U2N_Check_Self_Set_3D", Value = 802)]
		Cmd_Profile_U2N_Check_Self_Set_3D = 802,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Profile_U2N_Guide_PM", Value = 803)]
		Cmd_Profile_U2N_Guide_PM = 803,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Profile_U2N_Update_Self_ProfileImg", Value = 804)]
		Cmd_Profile_U2N_Update_Self_ProfileImg = 804,
				
		/// <summary>
		/// 810 is the only N2U value in the 8xx block, placed after a gap above the U2N values 800
		/// to 804.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Profile_N2U_Guide_PMTALK", Value = 810)]
		Cmd_Profile_N2U_Guide_PMTALK = 810,//AR点赞功能模块
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_U2N_UpVoteOther", Value = 900)]
		Cmd_UpVote_U2N_UpVoteOther = 900,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_U2N_GetSelfTotalNum", Value = 901)]
		Cmd_UpVote_U2N_GetSelfTotalNum = 901,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_U2N_GetOtherNum", Value = 902)]
		Cmd_UpVote_U2N_GetOtherNum = 902,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_U2N_OpenSelfList", Value = 903)]
		Cmd_UpVote_U2N_OpenSelfList = 903,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_U2N_JudgeOther", Value = 904)]
		Cmd_UpVote_U2N_JudgeOther = 904,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_U2N_GetSelfList", Value = 905)]
		Cmd_UpVote_U2N_GetSelfList = 905,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_U2N_ClickOtherUuid", Value = 906)]
		Cmd_UpVote_U2N_ClickOtherUuid = 906,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_U2N_ShowCannotUp", Value = 907)]
		Cmd_UpVote_U2N_ShowCannotUp = 907,
				
		/// <summary>
		/// The N2U members of this group take 950 to 953.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_N2U_UpdateOtherNum", Value = 950)]
		Cmd_UpVote_N2U_UpdateOtherNum = 950,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_N2U_UpdateCanUp", Value = 951)]
		Cmd_UpVote_N2U_UpdateCanUp = 951,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_N2U_UpdateRedPoint", Value = 952)]
		Cmd_UpVote_N2U_UpdateRedPoint = 952,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_N2U_UpdateSelfList", Value = 953)]
		Cmd_UpVote_N2U_UpdateSelfList = 953,
				
		/// <summary>
		/// 954 is a U2N member even though it directly follows the N2U values 950 to 953, so
		/// direction cannot be read from the number alone.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_UpVote_U2N_CleanOtherRed", Value = 954)]
		Cmd_UpVote_U2N_CleanOtherRed = 954,//Android模块
				
		/// <summary>
		/// The Android members 956 and 957 share the 9xx range with the UpVote members; 955 has no
		/// member.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Android_N2U_BackKeyPressed", Value = 956)]
		Cmd_Android_N2U_BackKeyPressed = 956,
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_Android_U2N_SceneStackCount", Value = 957)]
		Cmd_Android_U2N_SceneStackCount = 957,//AvatarConfig
				
		[ProtoBuf.ProtoEnum(Name = @"Cmd_AvatarConfig_U2N_GetAvatarConfigPath", Value = 1000)]
		Cmd_AvatarConfig_U2N_GetAvatarConfigPath = 1000,
				
		/// <summary>
		/// This is the last member and is written without a trailing comma, so adding a member
		/// after it means adding one here.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"Cmd_AvatarConfig_N2U_AvatarConfigShouldUpdate", Value = 1001)]
		Cmd_AvatarConfig_N2U_AvatarConfigShouldUpdate = 1001
	}
	
	
	/// <summary>
	/// Every E_Open member has an odd value and every E_Close member an even one, paired as 1/2,
	/// 3/4 and 5/6. E_None at 0 is what default(EmSwitchAnimType) gives.
	/// </summary>
	[ProtoBuf.ProtoContract(Name = @"EmSwitchAnimType")]
	public enum EmSwitchAnimType
	{		
				
		[ProtoBuf.ProtoEnum(Name = @"E_None", Value = 0)]
		E_None = 0,
				
		[ProtoBuf.ProtoEnum(Name = @"E_OpenPush", Value = 1)]
		E_OpenPush = 1,
				
		[ProtoBuf.ProtoEnum(Name = @"E_ClosePop", Value = 2)]
		E_ClosePop = 2,
				
		[ProtoBuf.ProtoEnum(Name = @"E_OpenPresent", Value = 3)]
		E_OpenPresent = 3,
				
		[ProtoBuf.ProtoEnum(Name = @"E_CloseDissmiss", Value = 4)]
		E_CloseDissmiss = 4,
				
		[ProtoBuf.ProtoEnum(Name = @"E_OpenFadeIn", Value = 5)]
		E_OpenFadeIn = 5,
				
		[ProtoBuf.ProtoEnum(Name = @"E_CloseFadeOut", Value = 6)]
		E_CloseFadeOut = 6
	}
	
	
	/// <summary>
	/// Values 0 to 6 are consecutive, and the rest sit at 20, 30, 40 and 41; a new member must take
	/// a number not already used. Em_UiSwitchTypeNone at 0 is what default(EmUiSwitchType) gives.
	/// </summary>
	[ProtoBuf.ProtoContract(Name = @"EmUiSwitchType")]
	public enum EmUiSwitchType
	{		
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeNone", Value = 0)]
		Em_UiSwitchTypeNone = 0,
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeProfile", Value = 1)]
		Em_UiSwitchTypeProfile = 1,
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeFriend", Value = 2)]
		Em_UiSwitchTypeFriend = 2,
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeFriendSelectForMultiTalk", Value = 3)]
		Em_UiSwitchTypeFriendSelectForMultiTalk = 3,
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeCallInvite", Value = 4)]
		Em_UiSwitchTypeCallInvite = 4,
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeReCallConfirm", Value = 5)]
		Em_UiSwitchTypeReCallConfirm = 5,
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeFriendProfile", Value = 6)]
		Em_UiSwitchTypeFriendProfile = 6,//行为通知页面
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeIntruction", Value = 20)]
		Em_UiSwitchTypeIntruction = 20,//扫脸页面
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeOpenScanFace", Value = 30)]
		Em_UiSwitchTypeOpenScanFace = 30,//点赞列表页面
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeOpenUpList", Value = 40)]
		Em_UiSwitchTypeOpenUpList = 40,//android隐藏图片
				
		[ProtoBuf.ProtoEnum(Name = @"Em_UiSwitchTypeHideAndroidSplash", Value = 41)]
		Em_UiSwitchTypeHideAndroidSplash = 41
	}
	
	
	/// <summary>
	/// The only member is CallBack at 1. Zero has no name here, so default(RPCMessageFlagType) is
	/// an unnamed value rather than CallBack.
	/// </summary>
	[ProtoBuf.ProtoContract(Name = @"RPCMessageFlagType")]
	public enum RPCMessageFlagType
	{			
		[ProtoBuf.ProtoEnum(Name = @"CallBack", Value = 1)]
		CallBack = 1
	}
	
	
	/// <summary>
	/// Report ids come in three runs: 982 to 999 (18 members), 2001 to 2022 (22 members), and 3000
	/// to 3020 in steps of ten. None is zero, so default(Em_RPC_ActionID) names no action.
	/// </summary>
	[ProtoBuf.ProtoContract(Name = @"Em_RPC_ActionID")]
	public enum Em_RPC_ActionID
	{			
		[ProtoBuf.ProtoEnum(Name = @"FreecallGroupQQInvite", Value = 982)]
		FreecallGroupQQInvite = 982,
				
		[ProtoBuf.ProtoEnum(Name = @"FreecallGroupThQQInvite", Value = 983)]
		FreecallGroupThQQInvite = 983,
				
		[ProtoBuf.ProtoEnum(Name = @"ARCallerCount", Value = 984)]
		ARCallerCount = 984,
				
		[ProtoBuf.ProtoEnum(Name = @"ARReceiverCount", Value = 985)]
		ARReceiverCount = 985,
				
		[ProtoBuf.ProtoEnum(Name = @"CallRecordARClick", Value = 986)]
		CallRecordARClick = 986,
				
		[ProtoBuf.ProtoEnum(Name = @"CallRecordARDefineClick", Value = 987)]
		CallRecordARDefineClick = 987,
				
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallGroupEnter", Value = 988)]
		ARFreecallGroupEnter = 988,
				
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallGroupVoipInvite", Value = 989)]
		ARFreecallGroupVoipInvite = 989,
				
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallGroupWXInvite", Value = 990)]
		ARFreecallGroupWXInvite = 990,
				
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallGroupQQInvite", Value = 991)]
		ARFreecallGroupQQInvite = 991,
				
		[ProtoBuf.ProtoEnum(Name = @"CallDetailARClick", Value = 992)]
		CallDetailARClick = 992,
				
		[ProtoBuf.ProtoEnum(Name = @"ARListEnter", Value = 993)]
		ARListEnter = 993,
				
		[ProtoBuf.ProtoEnum(Name = @"ContactXQARClick", Value = 994)]
		ContactXQARClick = 994,
				
		[ProtoBuf.ProtoEnum(Name = @"ARListContactXQ", Value = 995)]
		ARListContactXQ = 995,
				
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallGroupThWXInvite", Value = 996)]
		ARFreecallGroupThWXInvite = 996,
				
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallGroupThQQInvite", Value = 997)]
		ARFreecallGroupThQQInvite = 997,
				
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallGroupThVoipInvite", Value = 998)]
		ARFreecallGroupThVoipInvite = 998,
				
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallMini", Value = 999)]
		ARFreecallMini = 999,
				
		/// <summary>
		/// Numbering jumps here from 999 to 2001, so 1000 to 2000 hold no member.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallExpressionClick", Value = 2001)]
		ARFreecallExpressionClick = 2001,
				
		[ProtoBuf.ProtoEnum(Name = @"ARListWXInvite", Value = 2002)]
		ARListWXInvite = 2002,
				
		[ProtoBuf.ProtoEnum(Name = @"ARListWXQInvite", Value = 2003)]
		ARListWXQInvite = 2003,
				
		[ProtoBuf.ProtoEnum(Name = @"ARListQQInvite", Value = 2004)]
		ARListQQInvite = 2004,
				
		[ProtoBuf.ProtoEnum(Name = @"ARExpressionShareWXClick", Value = 2005)]
		ARExpressionShareWXClick = 2005,
				
		[ProtoBuf.ProtoEnum(Name = @"ARExpressionShareQQClick", Value = 2006)]
		ARExpressionShareQQClick = 2006,
				
		[ProtoBuf.ProtoEnum(Name = @"ARSetEnter", Value = 2007)]
		ARSetEnter = 2007,
				
		[ProtoBuf.ProtoEnum(Name = @"ARIntropageEnter", Value = 2008)]
		ARIntropageEnter = 2008,
				
		[ProtoBuf.ProtoEnum(Name = @"ARIntropageCreateClick", Value = 2009)]
		ARIntropageCreateClick = 2009,
				
		[ProtoBuf.ProtoEnum(Name = @"ARCreatePhotoClick", Value = 2010)]
		ARCreatePhotoClick = 2010,
				
		[ProtoBuf.ProtoEnum(Name = @"ARCreateAlbumClick", Value = 2011)]
		ARCreateAlbumClick = 2011,
				
		[ProtoBuf.ProtoEnum(Name = @"ARLJTYClick", Value = 2012)]
		ARLJTYClick = 2012,
				
		[ProtoBuf.ProtoEnum(Name = @"ARDressClick", Value = 2013)]
		ARDressClick = 2013,
				
		[ProtoBuf.ProtoEnum(Name = @"ARRecreateClick", Value = 2014)]
		ARRecreateClick = 2014,
				
		[ProtoBuf.ProtoEnum(Name = @"ARExpressionShareClick", Value = 2015)]
		ARExpressionShareClick = 2015,
				
		[ProtoBuf.ProtoEnum(Name = @"ARLikeXQClick", Value = 2016)]
		ARLikeXQClick = 2016,
				
		[ProtoBuf.ProtoEnum(Name = @"ARLikeXQHeadClick", Value = 2017)]
		ARLikeXQHeadClick = 2017,
				
		[ProtoBuf.ProtoEnum(Name = @"ARLikeClick", Value = 2018)]
		ARLikeClick = 2018,
				
		[ProtoBuf.ProtoEnum(Name = @"ARBodyClick", Value = 2019)]
		ARBodyClick = 2019,
				
		[ProtoBuf.ProtoEnum(Name = @"ARCallXMSClick", Value = 2020)]
		ARCallXMSClick = 2020,
				
		[ProtoBuf.ProtoEnum(Name = @"ARFreecallListFriNum", Value = 2021)]
		ARFreecallListFriNum = 2021,
				
		[ProtoBuf.ProtoEnum(Name = @"ARAccessories", Value = 2022)]
		ARAccessories = 2022,
				
		/// <summary>
		/// From here the values step by ten: 3000, 3010, 3020.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"ARGenAvatarClient", Value = 3000)]
		ARGenAvatarClient = 3000,
				
		[ProtoBuf.ProtoEnum(Name = @"ARAvatarLike", Value = 3010)]
		ARAvatarLike = 3010,
				
		[ProtoBuf.ProtoEnum(Name = @"ARCloud3DDressUp", Value = 3020)]
		ARCloud3DDressUp = 3020
	}
	
	
	/// <summary>
	/// Front is 0, so default(Em_VideoCameraType) reads as E_Camera_Front.
	/// </summary>
	[ProtoBuf.ProtoContract(Name = @"Em_VideoCameraType")]
	public enum Em_VideoCameraType
	{	
				
		[ProtoBuf.ProtoEnum(Name = @"E_Camera_Front", Value = 0)]
		E_Camera_Front = 0,
				
		[ProtoBuf.ProtoEnum(Name = @"E_Camera_Back", Value = 1)]
		E_Camera_Back = 1
	}
	
	
	/// <summary>
	/// E_OpenModel_None is -1, not 0, so default(Em_VideoOpenModel) is E_OpenModel_Normal, and the
	/// none case has to be set explicitly. In protobuf a negative enum value is written as a
	/// ten-byte varint, while 0 to 4 each take one byte.
	/// </summary>
	[ProtoBuf.ProtoContract(Name = @"Em_VideoOpenModel")]
	public enum Em_VideoOpenModel
	{	
				
		[ProtoBuf.ProtoEnum(Name = @"E_OpenModel_None", Value = -1)]
		E_OpenModel_None = -1,
				
		[ProtoBuf.ProtoEnum(Name = @"E_OpenModel_Normal", Value = 0)]
		E_OpenModel_Normal = 0,
				
		[ProtoBuf.ProtoEnum(Name = @"E_OpenModel_Talk", Value = 1)]
		E_OpenModel_Talk = 1,
				
		[ProtoBuf.ProtoEnum(Name = @"E_OpenModel_AR", Value = 2)]
		E_OpenModel_AR = 2,
				
		[ProtoBuf.ProtoEnum(Name = @"E_OpenModel_FaceExpression", Value = 3)]
		E_OpenModel_FaceExpression = 3,
				
		[ProtoBuf.ProtoEnum(Name = @"E_OpenModel_ProfileFaceExpression", Value = 4)]
		E_OpenModel_ProfileFaceExpression = 4
	}

    /// <summary>
    /// Error codes come in two runs: 1 and 2 for the Error_List members, and 10 to 16 for the
    /// download members, leaving 3 to 9 unused. There is no zero member, so the default value names
    /// no error. The trailing comma after the last member is legal C# and lets new members be
    /// appended without editing that line.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"Em_RPC_Cloud3DDress_KeyReportCode")]
    public enum Em_RPC_Cloud3DDress_KeyReportCode
    {
        [ProtoBuf.ProtoEnum(Name = @"Error_List_Null", Value = 1)]
        Error_List_Null = 1,
        
        [ProtoBuf.ProtoEnum(Name = @"Error_List_BuildCacheFail", Value = 2)]
        Error_List_BuildCacheFail = 2,

        /// <summary>
        /// The identifiers mix DownLoad and Download, and each Name string matches its own
        /// identifier's casing. Enum.Parse is case-sensitive by default, so a lookup by name must
        /// use the exact spelling shown.
        /// </summary>
        [ProtoBuf.ProtoEnum(Name = @"Error_DownLoad_Fail", Value = 10)]
        Error_DownLoad_Fail = 10,

        [ProtoBuf.ProtoEnum(Name = @"Error_DownLoad_HashFail", Value = 11)]
        Error_DownLoad_HashFail = 11,

        [ProtoBuf.ProtoEnum(Name = @"Error_Download_CachePathNotFound", Value = 12)]
        Error_Download_CachePathNotFound = 12,

        [ProtoBuf.ProtoEnum(Name = @"Error_Download_LoadAssetFail", Value = 13)]
        Error_Download_LoadAssetFail = 13,

        [ProtoBuf.ProtoEnum(Name = @"Error_Download_TaskNull", Value = 14)]
        Error_Download_TaskNull = 14,

        [ProtoBuf.ProtoEnum(Name = @"Error_Download_BodyMaskNotFound", Value = 15)]
        Error_Download_BodyMaskNotFound = 15,

        [ProtoBuf.ProtoEnum(Name = @"Error_Download_DressNotFound", Value = 16)]
        Error_Download_DressNotFound = 16,
    }

    /// <summary>
    /// Page ids are 3 and 6 to 9, with no member for 0, 1, 2, 4 or 5. default(Em_RPC_WapID) is 0,
    /// which names no page.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"Em_RPC_WapID")]
	public enum Em_RPC_WapID
	{	
				
		[ProtoBuf.ProtoEnum(Name = @"SPECIAL_PAGE", Value = 3)]
		SPECIAL_PAGE = 3,
				
		[ProtoBuf.ProtoEnum(Name = @"CALLRECORDONE_PAGE", Value = 6)]
		CALLRECORDONE_PAGE = 6,
				
		[ProtoBuf.ProtoEnum(Name = @"CALLRECORDXQ_PAGE", Value = 7)]
		CALLRECORDXQ_PAGE = 7,
				
		[ProtoBuf.ProtoEnum(Name = @"CONTACTONE_PAGE", Value = 8)]
		CONTACTONE_PAGE = 8,
				
		[ProtoBuf.ProtoEnum(Name = @"CONTACTTWO_PAGE", Value = 9)]
		CONTACTTWO_PAGE = 9
	}
	
}
