/*
 * Receives calls from native code and turns them into Unity-side handler calls. On iPhone the
 * static constructor registers onNativeCallFunc through ntv_setNativeCallback. Native code then
 * passes a protobuf-encoded RPCMessage, which DispatchMsg decodes and handle routes by cmd to the
 * talk, upvote, profile, scan-face and common handlers. The PRCMessageResult that handle returns
 * is serialized and handed back to native code as a string. GetTask forwards a task lookup to
 * native code on iPhone only.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using ProtoBuf;
using MITEVEX.Common;
using MITEVEX.Kernel;
using Assets.Common.Ultilities;
using AssemblyCSharp;

namespace MITEVEX.Common
{
    public class SWUnityCallee
    {

        public delegate void RPCCallback(long taskId, IExtensible msg);
        

        private const string TAG = "[SWUnityCallee]";
        static Frankfort.Threading.ThreadDispatchDelegate dv;

        /// <summary>
        /// The native signature takes a byte pointer with its length plus the task id, and returns
        /// the reply string.
        /// </summary>
        private unsafe delegate string OnNativeCallHandler(byte* data, int len, long taskId);

        /// <summary>
        /// __Internal binds to symbols linked into the app itself, the way Unity reaches native
        /// code in iOS builds.
        /// </summary>
        [DllImport("__Internal")]
        private static unsafe extern void* ntv_setNativeCallback(OnNativeCallHandler callback);

        [DllImport("__Internal")]
        private static unsafe extern byte* ntv_GetTask(long taskId, long[] receiveLength);


        /// <summary>
        /// Runs once, before any static member is first used, so calling the empty Init is enough
        /// to register onNativeCallFunc.
        /// </summary>
        static unsafe SWUnityCallee()
        {
            setNativeCallback(onNativeCallFunc);
        }

        public SWUnityCallee()
        {
        }
        public static void Init()
        {
        }


		/// <summary>
		/// The MonoPInvokeCallback attribute lets AOT builds call this static method from native
		/// code. The len bytes at data are copied into a managed array first, so all later work
		/// uses managed memory only.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnNativeCallHandler))]
		private static unsafe string onNativeCallFunc(byte* data, int len, long taskId)
		{
			byte[] pbData = new byte[len];
			Marshal.Copy((IntPtr)data, pbData, 0, len);
			// Decoding and handling run synchronously inside this call, so native code gets its
			// reply only after the handlers have returned.
			EldeBex.PRCMessageResult resultMsg = SWUnityCallee.DispatchMsg(taskId, pbData);
			byte[] resultPbData = SWProtoUtil.Serialize<EldeBex.PRCMessageResult>(resultMsg);
			if (resultPbData == null) {
				return string.Empty;
			} else {
				string resultString = System.Text.Encoding.UTF8.GetString(resultPbData);
				SWLogUtil.Debug (string.Format ("{0} onNativeCall taskId:{1}, retByteLen:{2}", SWUnityCallee.TAG, taskId, resultPbData.Length));
				return resultString;
			}
		}


        /// <summary>
        /// Registration happens only on IPhonePlayer; on other platforms the call is skipped.
        /// </summary>
        private static unsafe void setNativeCallback(OnNativeCallHandler callback)
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                ntv_setNativeCallback(callback);
            }
        }

        /// <summary>
        /// receiveLength is passed straight to native code. Off iPhone the result is a null pointer
        /// and receiveLength is left untouched.
        /// </summary>
        public static unsafe  byte *GetTask(long taskId, long[] receiveLength)
	    {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                return ntv_GetTask(taskId, receiveLength);
            }
            return null;
        }



		//请求命令处理
		public static EldeBex.PRCMessageResult handle(long taskId, EldeBex.EmRpcCmd cmd, byte[] paraData, RPCCallback callback)
		{
			//here we deal with different cmds
			SWLogUtil.Debug(string.Format("{0} handle unityCalle taskId:{1}, cmd:{2}", SWUnityCallee.TAG, taskId, cmd));
			// A fresh PRCMessageResult is created for each call. Only Cmd_CommonU2NLogWrite sets a
			// field on it, so every other command, including ones with no case, returns it as
			// constructed.
			EldeBex.PRCMessageResult result = new EldeBex.PRCMessageResult ();
			// Each case decodes paraData into the message type that command carries and runs its
			// handler on the thread that called handle. The avatar-config case is the exception:
			// it is posted to the main thread.
			switch (cmd) 
			{
				// Room create, confirm, enter, member-change, member-info-change and invite
				// notices all carry an RPC_Talk_MemberList.
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_RoomCreate:
		            {
						EldeBex.RPC_Talk_MemberList info = SWProtoUtil.Deserialize<EldeBex.RPC_Talk_MemberList>(paraData);
						SWTalkRPCHandler.OnRoomCreate(info);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_RoomConfirm:
		            {
						EldeBex.RPC_Talk_MemberList info = SWProtoUtil.Deserialize<EldeBex.RPC_Talk_MemberList>(paraData);
						SWTalkRPCHandler.OnRoomConfirm(info);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_RoomExit:
		            {
						EldeBex.RPCMessageIntAndString info = SWProtoUtil.Deserialize<EldeBex.RPCMessageIntAndString>(paraData);
						SWTalkRPCHandler.OnRoomExit(info);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_RoomEnter:
		            {
						EldeBex.RPC_Talk_MemberList info = SWProtoUtil.Deserialize<EldeBex.RPC_Talk_MemberList>(paraData);
						SWTalkRPCHandler.OnRoomEnter(info);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_RoomReady:
		            {
						EldeBex.RPCMessageIntAndString info = SWProtoUtil.Deserialize<EldeBex.RPCMessageIntAndString>(paraData);
						// A message that decodes to null counts as room-ready value 0.
						SWTalkRPCHandler.OnRoomReady(info == null ? 0 : info.paraInt);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_MemberChange:
		            {
						EldeBex.RPC_Talk_MemberList info = SWProtoUtil.Deserialize<EldeBex.RPC_Talk_MemberList>(paraData);
						SWTalkRPCHandler.OnRoomMemberChange(info);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_MemberInfoChange:
		            {
						EldeBex.RPC_Talk_MemberList info = SWProtoUtil.Deserialize<EldeBex.RPC_Talk_MemberList>(paraData);
						SWTalkRPCHandler.OnRoomMemberInfoChange(info);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_MemberTalking:
		            {
						EldeBex.RPCMessageUuidList memberList = SWProtoUtil.Deserialize<EldeBex.RPCMessageUuidList>(paraData);
						SWTalkRPCHandler.OnRoomTalkingMember(memberList);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_InviteNotify:
		            {
						EldeBex.RPC_Talk_MemberList info = SWProtoUtil.Deserialize<EldeBex.RPC_Talk_MemberList>(paraData);
						SWTalkRPCHandler.OnRoomInviteNotify(info);
						break;                        
		            }
				// The emotion, interaction and 360-scene commands share the two-int message
				// RPCMessageTwoInt.
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_EmotionRecv:
		            {
						EldeBex.RPCMessageTwoInt emotionInfo = SWProtoUtil.Deserialize<EldeBex.RPCMessageTwoInt>(paraData);
						SWTalkRPCHandler.OnRoomEmotionRecv(emotionInfo);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_InteractionRecv:
		            {
						EldeBex.RPCMessageTwoInt info = SWProtoUtil.Deserialize<EldeBex.RPCMessageTwoInt>(paraData);
						SWTalkRPCHandler.OnRoomInteractionRecv(info);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_360SceneChanged:
		            {
						EldeBex.RPCMessageTwoInt info = SWProtoUtil.Deserialize<EldeBex.RPCMessageTwoInt>(paraData);
						SWTalkRPCHandler.OnRoom360SceneIdChanged(info);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_FaceExpressionRecv:
		            {
						EldeBex.RPCMessageIntAndBytes info = SWProtoUtil.Deserialize<EldeBex.RPCMessageIntAndBytes>(paraData);
						SWTalkRPCHandler.OnRoomFaceExpressionDataRecv(info);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_NormalTo3D:
		            {
						EldeBex.RPC_CurrentNative_TalkInfo talkInfo = SWProtoUtil.Deserialize<EldeBex.RPC_CurrentNative_TalkInfo>(paraData);
						SWTalkRPCHandler.OnRoomNormalTo3DTalk(talkInfo);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Talk_N2U_3DToNormal:
		            {
						EldeBex.RPCMessageIntAndString info = SWProtoUtil.Deserialize<EldeBex.RPCMessageIntAndString>(paraData);
						SWTalkRPCHandler.OnRoom3DTalkToNormal(info);
						break;                        
		            }
                case EldeBex.EmRpcCmd.Cmd_UpVote_N2U_UpdateOtherNum:
		            {
						EldeBex.RPCMessageTwoInt messageTwoInt = SWProtoUtil.Deserialize<EldeBex.RPCMessageTwoInt>(paraData);
                        FriendProfileSceneController.GetInstance().UpdateOtherUpCnt(messageTwoInt.paraIntOne, messageTwoInt.paraIntTwo);
						break;                        
		            }
                // This command is accepted and does nothing; it still returns the default result.
                case EldeBex.EmRpcCmd.Cmd_UpVote_N2U_UpdateCanUp:
		            {
						break;                        
		            }
                case EldeBex.EmRpcCmd.Cmd_UpVote_N2U_UpdateRedPoint:
		            {
                        EldeBex.RPCMessageInt messageInt = SWProtoUtil.Deserialize<EldeBex.RPCMessageInt>(paraData);
                        // A null message is treated as a red-point count of 0 rather than skipping
                        // the update.
                        if (messageInt == null)
                        {
                            ProfileSceneController.GetInstance().UpdateUpRedPoint(0);
                        }
                        else
                        {
                            ProfileSceneController.GetInstance().UpdateUpRedPoint(messageInt.paraInt);
                        }
						break;                        
		            }
                case EldeBex.EmRpcCmd.Cmd_UpVote_N2U_UpdateSelfList:
		            {
                        EldeBex.RPCMessageUpvoteList messageUv = SWProtoUtil.Deserialize<EldeBex.RPCMessageUpvoteList>(paraData);
                        // A null message becomes an empty list, so the controller always receives
                        // an object.
                        if (messageUv == null)
                        {
                            messageUv = new EldeBex.RPCMessageUpvoteList();
                        }

                        WXCUpVoteListController.GetInstance().updateDataSource(messageUv);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Android_N2U_BackKeyPressed:
		            {
                        // Handled only on Android; on other platforms the back-key command is
                        // ignored.
                        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) {
                            SWBaseSceneController controller = WXCCameraManager.getCurrentSceneController(
                                );
                            controller.OnAndroidBackClick();
                        }
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_Profile_N2U_Guide_PMTALK:
		            {
                        FriendsListController.GetInstance().TalkToPm();
						break;                        
		            }
				//avatarConfig
				case EldeBex.EmRpcCmd.Cmd_AvatarConfig_N2U_AvatarConfigShouldUpdate:
		            {
						// MainThread maps to no worker in SWThreadTaskhelper, so this closure goes
						// through SWMainThread.Post to Loom's main-thread dispatch and runs later.
						// handle returns before the config check happens.
						SWThreadTaskhelper.DispatchThreadTask(
							SWThreadTaskhelper.ThreadType.MainThread,
				        	delegate() {
								SWLogUtil.Debug("recv AvatarConfigShouldUpdate msg");
								AssemblyCSharp.SWFaceAvatarConfigMgr.sharedInstance().checkAndUpdateAvatarConfig();
							});
						break;                        
		            }
                case EldeBex.EmRpcCmd.Cmd_CommonU2NLogWrite:
					{
						result.type = 123;
						break;
					}
				case EldeBex.EmRpcCmd.Cmd_ScanFace_N2U_UpdateProfile:
				{
					EldeBex.RPCMessageString updateProfileInfo = SWProtoUtil.Deserialize<EldeBex.RPCMessageString>(paraData);
					SWScanFaceRPCHandler.onScanFaceUpdateProfile(updateProfileInfo);
					break;                        
				}
				case EldeBex.EmRpcCmd.Cmd_CommonOpenUnity:
				{
					EldeBex.PRCMessageUiSwitchParam switchParam = SWProtoUtil.Deserialize<EldeBex.PRCMessageUiSwitchParam>(paraData);
					SWCommonHandler.HandleOpenUnity(switchParam);
					break;                        
				}
				case EldeBex.EmRpcCmd.Cmd_User_Data_N2U_User_Data_Changed_Notification:
				{
					EldeBex.RPCMessageUuidList uuidList = SWProtoUtil.Deserialize<EldeBex.RPCMessageUuidList>(paraData);
					SWCommonHandler.onUserDataChanged(uuidList);
					break;                        
				}
				case EldeBex.EmRpcCmd.Cmd_User_Data_N2U_User_Texutre_Update_Notification:
		            {
						EldeBex.RPCMessageString paraStr = SWProtoUtil.Deserialize<EldeBex.RPCMessageString>(paraData);
						SWCommonHandler.onUserTextureUpdate(paraStr.paraStr);
						break;                        
		            }
				case EldeBex.EmRpcCmd.Cmd_User_Data_N2U_User_Equip_PreDownload:
		            {
								EldeBex.RPCMessageString equipJson = SWProtoUtil.Deserialize<EldeBex.RPCMessageString>(paraData);
								// Pre-download runs only when initDressUpList reports success;
								// otherwise the decoded string is dropped.
								if(SWServiceManager.getInstance().EquipService.initDressUpList()){
									SWServiceManager.getInstance().EquipService.preDownloadEquip(equipJson.paraStr);
								}
								break;                        
		            }

				case EldeBex.EmRpcCmd.Cmd_Share_N2U_ShareFinish:
		            {
                                // Null or empty paraData skips decoding, but OnShareImageCompleted
                                // is still called in every case.
                                if (paraData != null && paraData.Length > 0) {
                                    EldeBex.RPCMessageBool shareFinish = SWProtoUtil.Deserialize<EldeBex.RPCMessageBool>(paraData);

                                    // CaptureTheGIF.clearAndroidMemory runs only when paraBool is
                                    // true.
                                    if (true == shareFinish.paraBool) {
                                        CaptureTheGIF.clearAndroidMemory();
                                    }
                                }
                                
						ProfileSceneController.GetInstance().OnShareImageCompleted();
						break;                        
		            }


				}//end switch

                    return result;
        }


		/// <summary>
		/// Decodes the outer RPCMessage. Both outcomes of the CallBack flag test call handle with
		/// the message's cmd and param and a null callback.
		/// </summary>
		public static EldeBex.PRCMessageResult DispatchMsg(long taskId, byte[] pbData)
		{
			EldeBex.RPCMessage rpcMsg = SWProtoUtil.Deserialize<EldeBex.RPCMessage> (pbData);
	
			if (rpcMsg.flag == (int)EldeBex.RPCMessageFlagType.CallBack) {

				return SWUnityCallee.handle (taskId, rpcMsg.cmd, rpcMsg.param, null);
			} else {
			return SWUnityCallee.handle (taskId, rpcMsg.cmd, rpcMsg.param, null);
				
			}

		}


	}
}
