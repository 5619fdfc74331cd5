/*
 * Routes native requests to open Unity into the right scene, and forwards user data and texture
 * updates. HandleOpenUnity branches on the switch type: profile edit, friends list, friend
 * selection for a multi-person talk, the guide, or a friend's profile. The friends and selection
 * paths register callbacks that ask the native side to close Unity with the ClosePop animation
 * when the scene ends or no friend is chosen. onUserTextureUpdate parses a JSON payload into a
 * ProfileInfo and hands it to the friends or profile-edit scene, whichever is current.
 */
using SimpleJSON;
using MITEVEX.App.UIAdapter;
using MITEVEX.Common;
using MITEVEX.Kernel;
using EldeBex;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SWCommonHandler 
{
    private const string TAG = "[SWCommonHandler]";

    /// <summary>
    /// A null param is ignored, and a switch type with no case does nothing beyond the debug log.
    /// </summary>
    public static void HandleOpenUnity(PRCMessageUiSwitchParam param)
    {
		
		if (param == null) return;
		SWLogUtil.Debug(String.Format("{0} HandleOpenUnity type:{1}", TAG, param.switchType));
        switch (param.switchType)
        {
            case EmUiSwitchType.Em_UiSwitchTypeProfile:


				// If ProfileEdit is already current, only the camera is changed, so a second
				// ProfileEdit entry is not pushed.
				if (WXCCameraManager.currentType != SWAppSceneType.ProfileEdit)
				{
					WXCCameraManager.PushScene(SWAppSceneType.ProfileEdit);
				}
				else
				{
					WXCCameraManager.ChangeCamera(SWAppSceneType.ProfileEdit, true);
				}
				// When switchParam is null, isFirstTimeSetProfile is left as it was.
				if (param.switchParam != null)
				{
					// Non-Android platforms send the flag as a raw boolean in the first byte;
					// Android sends a serialized bool message. On both an empty parameter counts
					// as coming from the profile.
					if (Application.platform != RuntimePlatform.Android)
					{
						bool isFromProfile = param.switchParam.Length == 0 || BitConverter.ToBoolean(param.switchParam, 0);
						// A false flag marks first-time setup and runs the equip-button action. A
						// true flag, or an empty array, clears first-time setup.
						if (!isFromProfile)
						{
                            ProfileSceneController.GetInstance().isFirstTimeSetProfile = true;
							ProfileSceneController.GetInstance().OnNormalProfileClickEquipBtn();
						}
                        else
                        {
                            ProfileSceneController.GetInstance().isFirstTimeSetProfile = false;
                        }
					}
					else
					{
						bool isFromProfile = true;
						if (param.switchParam != null && param.switchParam.Length > 0)
						{
							// On Android the flag comes from a deserialized RPCMessageBool instead
							// of the first raw byte.
							RPCMessageBool paraMsg = SWProtoUtil.Deserialize<RPCMessageBool>(param.switchParam);
							isFromProfile = paraMsg.paraBool;
						}
						if (!isFromProfile)
						{
                            ProfileSceneController.GetInstance().isFirstTimeSetProfile = true;
							ProfileSceneController.GetInstance().OnNormalProfileClickEquipBtn();
						}
                        else
                        {
                            ProfileSceneController.GetInstance().isFirstTimeSetProfile = false;
                        }
					}
				}

                break;

            case EmUiSwitchType.Em_UiSwitchTypeFriend:

                // The close callback is set before the camera switch; when the friends scene
                // closes it asks the native side to close Unity.
                FriendsSceneController.GetInstance().OnSceneClosed = delegate()
                {
                    PRCMessageUiSwitchParam rsp = new PRCMessageUiSwitchParam();
                    rsp.animType = EmSwitchAnimType.E_ClosePop;
                    SWDataAdapterUtil.CloseUnity(rsp);
                };

				WXCCameraManager.ChangeCamera(SWAppSceneType.Friends, true);

                SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.CONTACTONE_PAGE, Em_RPC_ActionID.ARListEnter, 1);
                break;
            case EmUiSwitchType.Em_UiSwitchTypeFriendSelectForMultiTalk:

                handleSelectFriendForTalk();
                break;
            case EmUiSwitchType.Em_UiSwitchTypeIntruction:

                WXCCameraManager.PushScene(SWAppSceneType.Guide);

                GuideSceneController.GetInstance().StartSplash();

                SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARIntropageEnter, 1);
                break;
            case EmUiSwitchType.Em_UiSwitchTypeFriendProfile:
				
				// A null parameter does nothing. A failed deserialize logs an error and returns. A
				// null conversion pushes no scene. Otherwise the member is set on the controller
				// before its scene is pushed.
				if (param.switchParam != null)
                {
					SWUserData userData = SWProtoUtil.Deserialize<SWUserData>(param.switchParam);
					if (userData == null) {
						SWLogUtil.Error ("user data is null");
						return;
					}

					TalkMember talkMember = SWUserDataHelper.ConvertUserToTalkMember(userData, false, false);
					if (talkMember != null) {
						FriendProfileSceneController.GetInstance ().ShowTalkMember = talkMember;
						FriendProfileSceneController.GetInstance ().UpdateProfileInfoWithTalkMember (talkMember);
						WXCCameraManager.PushScene(SWAppSceneType.FriendProfile);
					}
                }
			    break;
        }
    }

    public static void onUserDataChanged(RPCMessageUuidList paraMsg)
    {
        SWServiceManager.getInstance().UserDataService.onN2UUserDataChangedNotify(paraMsg);
    }

	//如界面存在则会刷新界面
    public static void onUserTextureUpdate(string info)
    {
        // A null or empty payload is ignored.
        if (info == null || info.Length == 0)
        {
            return;
        }

        JSONNode infoNode = JSONNode.Parse(info);
        int uuid = infoNode["uuid"].AsInt;
        string faceTex = infoNode["faceTex"].Value;
        string faceSmallTex = infoNode["faceSmallTex"].Value;
        string bodyColorParamJson = infoNode["bodyColorParamJson"].Value;
        string modelName = infoNode["modelName"].Value;
        // The "faceJson" key is stored as the profile's face vertex JSON.
        string faceVertexInfo = infoNode["faceJson"].Value;

        SWLogUtil.Debug("onUserTextureUpdate :\n" +
                        "uuid: " + uuid + "\n" +
                        "faceTex:" + faceTex + "\n" +
                        "bodyColorParamJson:" + bodyColorParamJson + "\n" +
                        "modelName:" + modelName + "\n" +
                        "faceVertexInfo:" + faceVertexInfo);

        ProfileInfo profileInfo = new ProfileInfo();
        profileInfo.uuid = uuid;
        profileInfo.modelName = modelName;
        profileInfo.setHeadTextureURL(faceTex);
        profileInfo.setHeadSmallTextureURL(faceSmallTex);
        profileInfo.setBodyColorParamJson(bodyColorParamJson);
        profileInfo.faceVertexJson = faceVertexInfo;

        //好友列表界面
        if (WXCCameraManager.currentType == SWAppSceneType.Friends)
        {
            FriendsListController.GetInstance().updateTalkMember(profileInfo);
        }
        else if (WXCCameraManager.currentType == SWAppSceneType.ProfileEdit)
        {
            ProfileSceneController.GetInstance().UpdateProfileInfo(profileInfo);
        }
    }

    /// <summary>
    /// Opens friend selection for a multi-person talk. With no selection, Unity is closed with the
    /// selection switch type set. With a selection, a voip is started, and Unity is closed only if
    /// StartVoip returns false. The invite report is added whenever friends were selected, even if
    /// the start fails.
    /// </summary>
    private static void handleSelectFriendForTalk()
    {
        FriendsSceneController.StartSelectFriend(ESFriendListSelectTargetType.E_SelectForMultiTalk,
            null, null, null, delegate (bool hasSelected, ESFriendListSelectTargetType selectType, IList<TalkMember> selectedList, String groupId)
            {
                if (!hasSelected)
                {
                    PRCMessageUiSwitchParam rsp = new PRCMessageUiSwitchParam();
                    rsp.switchType = EmUiSwitchType.Em_UiSwitchTypeFriendSelectForMultiTalk;
                    rsp.animType = EmSwitchAnimType.E_ClosePop;
                    SWDataAdapterUtil.CloseUnity(rsp);
                }
                else
                {
                    bool bStartTalk = TalkMemberManager.GetInstance().StartVoip(selectedList, false, false);
                    if (!bStartTalk)
                    {
                        PRCMessageUiSwitchParam rsp = new PRCMessageUiSwitchParam();
                        rsp.animType = EmSwitchAnimType.E_ClosePop;
                        SWDataAdapterUtil.CloseUnity(rsp);
                    }

                    SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARFreecallGroupVoipInvite, 1);
                }
            });

        // This enter report is added when selection opens, before the user picks anyone.
        SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.CALLRECORDONE_PAGE, Em_RPC_ActionID.ARFreecallGroupEnter, 1);
    }
}
