/*
 * Static helpers that bridge Unity and the native host. Most methods fill an RPC parameter object
 * and pass it to SWNativeCaller.SendMsg with a command id. CheckAndSetupSelf3DTalkProfile also
 * reads a serialized boolean from the reply. GetSelfTalkMember keeps its last result in a static
 * field, so it still returns that member when user data is missing. CloseUnity notifies native
 * first, then resets local scene, texture and camera state.
 */
using ProtoBuf;
using MITEVEX.Common;
using MITEVEX.Kernel;
using EldeBex;


namespace MITEVEX.App.UIAdapter
{
    public static class SWDataAdapterUtil
    {
        /// <summary>
        /// Holds the last self member that was converted. It stays null until self data has been
        /// available at least once.
        /// </summary>
        static TalkMember mSelfMember;
        public static TalkMember GetSelfTalkMember()
        {

            MITEVEX.Kernel.SWServiceManager swServiceManager = MITEVEX.Kernel.SWServiceManager.getInstance();
            SWUserData selfData = swServiceManager.UserDataService.GetSelfData();
            // When there is no self data, the cached field is not overwritten, so the previous
            // member (or null) is returned.
            if (selfData != null)
            {
                mSelfMember = SWUserDataHelper.ConvertUserToTalkMember(selfData, false, false);
            }
            return mSelfMember;
        }

        public static TalkMember GetPMInfo()
        {
            // A new instance is built on every call, so callers can change it without affecting
            // other callers.
            TalkMember pmMember = new TalkMember();

            pmMember.memberUuid = 16113;//uuid后台写进去的，为了理解方便
            pmMember.memberName = "小微";
            pmMember.modelName = "girl0";
            pmMember.memberType = ESWMemberType.E_Member_Single_Person;
            pmMember.lastTalkTimeSince1970 = 0;
            pmMember.equipJsonInfo = null;
            pmMember.recordType = SWAppCallRecordType2Unity.None;
            pmMember.firstLetter = "#";
            pmMember.Is3DNewRead = true;
            return pmMember;
        }
        /// <summary>
        /// Order: clear the friends-list flag, send the close command with the optional param (null
        /// by default), pop scenes to the first level, drop cached textures, then switch the camera
        /// to the main scene.
        /// </summary>
        public static void CloseUnity(PRCMessageUiSwitchParam param = null)
        {
            FriendProfileSceneController.GetInstance().isFromFriendsList = false;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_CommonCloseUnity, param);
            WXCCameraManager.PopOtherSceneToFirstLevel();
            ManTextureManager.ClearAllCachedTexture();
            WXCCameraManager.ChangeCamera(SWAppSceneType.MainScene, true);
        }

        public static void ReportException(string logStr, string stackTrace)
        {
            // Returns early only when both strings are null or empty. If either has content, both
            // are sent as they are, so the other may be null.
            if (string.IsNullOrEmpty(logStr) && string.IsNullOrEmpty(stackTrace))
            {
                return;
            }
            PRCMessageException message = new PRCMessageException();
            message.message = logStr;
            message.stacktrace = stackTrace;

            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Common_U2N_ExceptionReport, message);
        }

        /**
         * @param isDirectToSettingUI 是否为直接跳转到设置界面
         */
        public static bool CheckAndSetupSelf3DTalkProfile(bool isDirectToSettingUI, CheckSelf3DTalkFromType fromType = CheckSelf3DTalkFromType.Normal)
        {
            RPCMessageIntAndBool param = new RPCMessageIntAndBool();
            param.paraBool = isDirectToSettingUI;
            param.paraInt = (int)fromType;

            // The native reply comes back synchronously in result.data.
            PRCMessageResult result = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Profile_U2N_Check_Self_Set_3D, param);
            int dataLen = 0;
            if (result != null && result.data != null)
            {
                dataLen = result.data.Length;
            }
            SWLogUtil.Info($@" CheckAndSetupSelf3DTalkProfile data length:{dataLen},isDirectToSettingUI{isDirectToSettingUI}");
            // A null result, or a deserialize call that yields null, makes the method return
            // false. Callers therefore read "no answer" as not set up.
            RPCMessageBool resultData = result != null ? SWProtoUtil.Deserialize<RPCMessageBool>(result.data) : null;
            if (resultData == null)
            {
                return false;
            }
            return resultData.paraBool;
        }
        /// <summary>
        ///  显示本地状态栏
        /// </summary>
        /// <param name="animationType">动画类型 0:无动画 1:下拉动画</param>
		public static void ShowNativeStatusBar(int animationType = 0)
        {
            // animationType is forwarded without range checks; values other than 0 or 1 reach
            // native as they are.
            RPCMessageInt param = new RPCMessageInt();
            param.paraInt = animationType;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Common_U2N_ShowStatusBar, param);
        }

        /// <summary>
        ///  隐藏本地状态栏
        /// </summary>
        /// <param name="animationType">动画类型 0:无动画 1:上拉动画</param>
		public static void HideNativeStatusBar(int animationType = 0)
        {
            RPCMessageInt param = new RPCMessageInt();
            param.paraInt = animationType;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Common_U2N_HideStatusBar, param);
        }

        /// <summary>
        /// count defaults to 1, so each call reports a single click unless a batched count is
        /// given.
        /// </summary>
        public static void AddClientClickReport(Em_RPC_WapID wapID, Em_RPC_ActionID actionID, int count = 1)
        {
            RPC_ClientClickReport param = new RPC_ClientClickReport();
            param.wapID = wapID;
            param.actionID = actionID;
            param.clickCnt = count;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Common_U2N_ClientClickReport, param);
        }

        /// <summary>
        /// strValue defaults to an empty string when no value is given.
        /// </summary>
        public static void AddClientValueReport(Em_RPC_WapID wapID, Em_RPC_ActionID actionID, string strValue = "")
        {
            RPC_ClientValueReport param = new RPC_ClientValueReport();
            param.wapID = wapID;
            param.actionID = actionID;
            param.strValue = strValue;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Common_U2N_ClientValueReport, param);
        }
    }
}
