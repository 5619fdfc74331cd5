/*
 * Wraps the call-room protocol between this C# layer and the native app in static methods.
 * Requests build a protobuf message, send it with SWNativeCaller.SendMsg under an EmRpcCmd command
 * id and, for the few that need an answer, deserialize the returned bytes as RPCMessageBool or
 * RPC_CurrentNative_TalkInfo. Callbacks run the other way: messages from the native side arrive
 * already decoded and are unpacked into plain arguments for SWTalkDataAdapter. The class itself
 * keeps no state between calls.
 */
using System.Collections.Generic;
using MITEVEX.App.UIAdapter;
using EldeBex;

namespace MITEVEX.Common
{
    public class SWTalkRPCHandler
    {
        #region native request

        #region 通话管理
        /// <summary>
        /// 创建房间
        /// </summary>
        /// <param name="uuidList">房间成员UUID列表</param>
        /// <returns>创建成功</returns>
        public static bool CreateRoom(List<int> uuidList)
        {
            // Each uuid becomes a member record with only its uuid set; AddRange then puts them
            // into the message's own member collection.
            List<RPC_Talk_Member> memList = convertUuidListToMemberList(uuidList);
            RPC_Talk_MemberList memberList = new RPC_Talk_MemberList();
            memberList.memberList.AddRange(memList);

            // The reply is read from the value SendMsg returns, so the native answer is already
            // available when the call comes back.
            var buffer = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_CreateRoom, memberList);
            RPCMessageBool result = SWProtoUtil.Deserialize<RPCMessageBool>(buffer.data);
            // A reply that does not deserialize to a message counts as success: null gives true,
            // and only an explicit paraBool of false reports failure. The alert checks further
            // down use the opposite default.
            if (result == null)
            {
                return true;
            }
            return result.paraBool;
        }

        /// <summary>
        /// 添加房间成员
        /// </summary>
        /// <param name="uuidList">房间成员UUID列表</param>
        public static void AddRoomMember(List<int> uuidList)
        {
            // Same conversion as CreateRoom, but the reply is not read, so the caller gets no
            // confirmation that members were added.
            List<RPC_Talk_Member> memList = convertUuidListToMemberList(uuidList);
            RPC_Talk_MemberList memberList = new RPC_Talk_MemberList();
            memberList.memberList.AddRange(memList);
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_AddMember, memberList);
        }

        /// <summary>
        /// 退出房间
        /// </summary>
        public static void ExitRoom()
        {
            // The int payload is always 0 here and in RejectRoom and AcceptRoom; only the command
            // id tells these three requests apart.
            RPCMessageInt para = new RPCMessageInt();
            para.paraInt = 0;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_ExitRoom, para);
        }

        /// <summary>
        /// 拒绝加入房间
        /// </summary>
        public static void RejectRoom()
        {
            RPCMessageInt para = new RPCMessageInt();
            para.paraInt = 0;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_RejectRoom, para);
        }
        
        /// <summary>
        /// 接受加入房间
        /// </summary>
        public static void AcceptRoom()
        {
            RPCMessageInt para = new RPCMessageInt();
            para.paraInt = 0;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_AcceptRoom, para);
        }

        /// <summary>
        /// 发送表情
        /// </summary>
        /// <param name="emotionType"> 动效类型 </param>
        public static void SendEmotion(int emotionType)
        {
            RPCMessageInt para = new RPCMessageInt();
            // emotionType goes out unchecked as paraInt, and SendInteraction does the same with
            // its own command.
            para.paraInt = emotionType;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_EmotionSend, para);
        }

        /// <summary>
        /// 发送互动
        /// </summary>
        /// <param name="interactionType"> 动效类型 </param>
        public static void SendInteraction(int interactionType)
        {
            RPCMessageInt para = new RPCMessageInt();
            para.paraInt = interactionType;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_InteractionSend, para);
        }

        /// <summary>
        /// 360场景切换
        /// </summary>
        public static void Change360SceneId(int sceneid)
        {
            RPCMessageInt para = new RPCMessageInt();
            para.paraInt = sceneid;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_Change360Scene, para);
        }
        
        /// <summary>
        /// 发送面部表情数据
        /// </summary>
        public static void SendFaceExpressionData(byte[] data)
        {
            // data is placed in the message as given, with no length or null check here.
            RPCMessageBytes para = new RPCMessageBytes();
            para.paraData = data;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_FaceExpressionSend, para);
        }
        #endregion

        #region 音视频
        /// <summary>
        /// 设置扬声器
        /// </summary>
        /// <param name="speakerOn"> 开或关 </param>
        public static void SetSpeaker(bool speakerOn)
        {
            // One RPCMessageBool carries the flag; SetSpeaker and SetMute differ only in command
            // id, and neither reads a reply.
            RPCMessageBool para = new RPCMessageBool();
            para.paraBool = speakerOn;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_SetSpeaker, para);
        }

        /// <summary>
        /// 设置静音
        /// </summary>
        /// <param name="bMuteOn"> 静音(true)或者取消静音(false) </param>
        public static void SetMute(bool bMuteOn)
        {
            RPCMessageBool para = new RPCMessageBool();
            para.paraBool = bMuteOn;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_SetMute, para);
        }

        /// <summary>
        /// 启动视频设备
        /// </summary>
        /// <param name="openModel"> 启动模式 </param>
        /// <param name="cameraType"> 摄像头类型 </param>
        /// <returns>启动成功</returns>
        public static bool StartVideoDevice(Em_VideoOpenModel openModel, Em_VideoCameraType cameraType)
        {
            // model and type come straight from the arguments; ResumeVideoDevice builds the same
            // message and differs only in command id, with the same rule that a null reply means
            // success.
            RPC_VideoDevice_OpenParam para = new RPC_VideoDevice_OpenParam();
            para.model = openModel;
            para.type = cameraType;

            var buffer = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_VideoDeviceStart, para);
            RPCMessageBool result = SWProtoUtil.Deserialize<RPCMessageBool>(buffer.data);
            if (result == null)
            {
                return true;
            }
            return result.paraBool;
        }

        /// <summary>
        /// 关闭视频设备
        /// </summary>
        public static void StopVideoDevice()
        {
            // This overload sends only the command id with no payload; PauseVideoDevice,
            // Change3DTalkToNormal and Minimize3DTalkWindow do the same.
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_VideoDeviceStop);
        }
        
        /// <summary>
        /// 恢复视频设备
        /// </summary>
        /// <param name="openModel"> 启动模式 </param>
        /// <param name="cameraType"> 摄像头类型 </param>
        /// <returns>恢复成功</returns>
        public static bool ResumeVideoDevice(Em_VideoOpenModel openModel, Em_VideoCameraType cameraType)
        {
            RPC_VideoDevice_OpenParam para = new RPC_VideoDevice_OpenParam();
            para.model = openModel;
            para.type = cameraType;

            var buffer = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_VideoDeviceResume, para);
            RPCMessageBool result = SWProtoUtil.Deserialize<RPCMessageBool>(buffer.data);
            if (result == null)
            {
                return true;
            }
            return result.paraBool;
        }

        /// <summary>
        /// 暂停视频设备
        /// </summary>
        public static void PauseVideoDevice()
        {
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_VideoDevicePause);
        }
        #endregion

        #region 3D<->普通
        /// <summary>
        /// 3d页面切换到普通页面
        /// </summary>
        public static void Change3DTalkToNormal()
        {
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_3DToNormal);
        }
        
        /// <summary>
        /// 最小化3D通话
        /// </summary>
        public static void Minimize3DTalkWindow()
        {
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_MinimizeTalkWindow);
        }
        #endregion

        #region 原生弹窗管理
        /// <summary>
        /// 显示挂断确认弹窗
        /// </summary>
        public static bool CheckAndShowHangupAlert()
        {
            // An empty message with all fields at their defaults is the request. The result is
            // true only when a reply deserializes and its paraBool is true, so a null reply gives
            // false, the opposite of CreateRoom's default.
            RPCMessageIntAndString param = new RPCMessageIntAndString();
            var buffer = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_IsShowHangupAlert, param);
            RPCMessageBool result = SWProtoUtil.Deserialize<RPCMessageBool>(buffer.data);
            return result != null && result.paraBool;
        }

        /// <summary>
        /// 显示开启3D通话确认弹窗
        /// </summary>
        public static bool CheckAndShowIsInTalkingAlert()
        {
            RPCMessageIntAndString param = new RPCMessageIntAndString();
            var buffer = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_IsShowTalkingAlert, param);
            RPCMessageBool result = SWProtoUtil.Deserialize<RPCMessageBool>(buffer.data);
            return result != null && result.paraBool;
        }
        #endregion

        #region 查询当前通话状态
        /// <summary>
        /// 当h5重新恢复通话显示时，可以调用此方法
        /// </summary>
        public static RPC_CurrentNative_TalkInfo GetCurrentNativeTalkInfo()
        {
            // An empty RPC_CurrentNative_TalkInfo is sent as the request, and the reply of the
            // same type is returned unchanged, without the null check the bool requests make.
            RPC_CurrentNative_TalkInfo param = new RPC_CurrentNative_TalkInfo();
            var buffer = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_GetCurrentTalkInfo, param);
            RPC_CurrentNative_TalkInfo result = SWProtoUtil.Deserialize<RPC_CurrentNative_TalkInfo>(buffer.data);
            return result;
        }
        #endregion

        #endregion

        #region native callback

        #region 通话管理
        /// <summary>
        /// 原生调用：通话房间被创建，包含通话成员信息
        /// </summary>
        public static void OnRoomCreate(RPC_Talk_MemberList rpcMemList)
        {
            // The room callbacks unwrap the protobuf container and hand the bare member list to
            // SWTalkDataAdapter; rpcMemList is dereferenced directly, so these callbacks require a
            // non-null message.
            SWTalkDataAdapter.OnTalkRoomCreate(rpcMemList.memberList);
        }

        /// <summary>
        /// 原生调用：确认加入通话房间，包含通话成员信息
        /// </summary>
        public static void OnRoomConfirm(RPC_Talk_MemberList rpcMemList)
        {
            SWTalkDataAdapter.OnTalkRoomConfirm(rpcMemList.memberList);
        }

        /// <summary>
        /// 原生调用：成员进入通话房间，包含通话成员信息
        /// </summary>
        public static void OnRoomEnter(RPC_Talk_MemberList rpcMemList)
        {
            SWTalkDataAdapter.OnTalkRoomEnter(rpcMemList.memberList);
        }

        /// <summary>
        /// 原生调用：通话房间准备就绪
        /// </summary>
        /// <param name="defaultSceneId"> 3D通话默认场景 </param>
        public static void OnRoomReady(int defaultSceneId)
        {
            SWTalkDataAdapter.OnTalkRoomReady(defaultSceneId);
        }

        /// <summary>
        /// 原生调用：通话房间退出
        /// </summary>
        /// <param name="rpcMsg"> 退出原因 </param>
        public static void OnRoomExit(RPCMessageIntAndString rpcMsg)
        {
            // The exit code and text are split into two arguments; rpcMsg must not be null.
            SWTalkDataAdapter.OnTalkRoomExit(rpcMsg.paraInt, rpcMsg.paraStr);
        }

        /// <summary>
        /// 原生调用：通话房间成员改变
        /// </summary>
        public static void OnRoomMemberChange(RPC_Talk_MemberList rpcMemList)
        {
            SWTalkDataAdapter.OnTalkRoomMemberChange(rpcMemList.memberList);
        }

        /// <summary>
        /// 原生调用：通话房间成员信息改变(mute改变，3D可见性改变，说话状态改变等)
        /// </summary>
        public static void OnRoomMemberInfoChange(RPC_Talk_MemberList rpcMemList)
        {
            SWTalkDataAdapter.OnTalkRoomMemberInfoChange(rpcMemList.memberList);
        }
                
        /// <summary>
        /// 原生调用：通话房间正在说话人员信息
        /// </summary>
        public static void OnRoomTalkingMember(RPCMessageUuidList rpcUuidList)
        {
            // Unlike the other room callbacks, a null message is accepted here: it is forwarded as
            // a null uuid list instead of being dereferenced.
            if (rpcUuidList != null)
            {
                SWTalkDataAdapter.OnTalkRoomTalkingMember(rpcUuidList.uuids);
            }
            else
            {
                SWTalkDataAdapter.OnTalkRoomTalkingMember(null);
            }
        }

        /// <summary>
        /// native调用：邀请信息通知
        /// </summary>
        public static void OnRoomInviteNotify(RPC_Talk_MemberList rpcMemList)
        {
            // Besides the members, this forwards inviterUuid from the same message.
            SWTalkDataAdapter.OnTalkRoomInviteNotify(rpcMemList.memberList, rpcMemList.inviterUuid);
        }

        /// <summary>
        /// 原生调用：通话房间表情动效下发
        /// </summary>
        /// <param name="rpcMsg"> paraIntOne(用户UUID),paraIntTwo(动效类型) </param>
        public static void OnRoomEmotionRecv(RPCMessageTwoInt rpcMsg)
        {
            // OnRoomInteractionRecv and OnRoom360SceneIdChanged unpack RPCMessageTwoInt the same
            // way, first int then second, with no checks.
            SWTalkDataAdapter.OnTalkEmotionRecv(rpcMsg.paraIntOne, rpcMsg.paraIntTwo);
        }
        
        /// <summary>
        /// 原生调用：通话房间互动动效下发
        /// </summary>
        /// <param name="rpcMsg"> paraIntOne(用户UUID),paraIntTwo(动效类型) </param>
        public static void OnRoomInteractionRecv(RPCMessageTwoInt rpcMsg)
        {
            SWTalkDataAdapter.OnTalkInteractionRecv(rpcMsg.paraIntOne, rpcMsg.paraIntTwo);
        }

        /// <summary>
        /// 原生调用：360场景切换
        /// </summary>
        public static void OnRoom360SceneIdChanged(RPCMessageTwoInt rpcMsg)
        {
            SWTalkDataAdapter.OnTalk360SceneIdChanged(rpcMsg.paraIntOne, rpcMsg.paraIntTwo);
        }

        /// <summary>
        /// 原生调用：面部表情数据接受到
        /// </summary>
        public static void OnRoomFaceExpressionDataRecv(RPCMessageIntAndBytes rpcMsg)
        {
            // The int and the raw face bytes are forwarded unchanged.
            SWTalkDataAdapter.OnTalkFaceExpressionDataRecv(rpcMsg.paraInt, rpcMsg.paraData);
        }
        #endregion

        #region 3D<->普通
        /// <summary>
        /// 原生调用：通话转换到3D通话
        /// </summary>
        public static void OnRoomNormalTo3DTalk(RPC_CurrentNative_TalkInfo rpcMsg)
        {
            // The member list stays null when the message has no currentMemberList, so
            // SWTalkDataAdapter receives null in that case.
            IList<RPC_Talk_Member> memberList = null;
            if (rpcMsg.currentMemberList != null)
            {
                memberList = rpcMsg.currentMemberList.memberList;
            }
            // The native flags arrive as ints and become bools by testing > 0: a speakerOn of 1
            // gives true, while 0 or any negative value gives false; muteOn is mapped the same
            // way.
            SWTalkDataAdapter.OnTalkNormalTo3DTalk(memberList, rpcMsg.sceneid, rpcMsg.talkingTime, rpcMsg.speakerOn > 0, rpcMsg.muteOn > 0);
        }

        /// <summary>
        /// 原生调用：3D通话到普通通话
        /// </summary>
        public static void OnRoom3DTalkToNormal(RPCMessageIntAndString rpcMsg)
        {
            SWTalkDataAdapter.OnTalk3DTalkToNormal();
        }
        #endregion

        #endregion

        #region private method
        private static List<RPC_Talk_Member> convertUuidListToMemberList(List<int> uuidList)
        {
            // Order and duplicates are kept: [7, 7, 9] gives three members with uuids 7, 7, 9. A
            // null uuidList throws at the foreach, so callers must pass a list.
            List<RPC_Talk_Member> memList = new List<RPC_Talk_Member>();
            foreach (var uuid in uuidList)
            {
                RPC_Talk_Member member = new RPC_Talk_Member();
                member.uuid = uuid;
                memList.Add(member);
            }
            return memList;
        }

        private static List<int> convertMemberListToUuidList(RPC_Talk_MemberList memList)
        {
            // A null message or a null inner list gives an empty list rather than null, so the
            // result can be iterated directly.
            List<int> uuidList = new List<int>();
            if (memList != null && memList.memberList != null)
            {
                foreach (var member in memList.memberList)
                {
                    uuidList.Add(member.uuid);
                }
            }
            return uuidList;
        }
        #endregion
    }
}
