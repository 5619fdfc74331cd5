/*
 * Connects the talk-room UI to the native talk layer in both directions. Outgoing actions pass
 * straight to SWTalkRPCHandler, but several return without sending while TalkMemberManager reports
 * the fake VR PM talk state. Incoming On* callbacks turn RPC member lists into TalkMember lists
 * through getTalkMemberArrFromList. They then push a voip state into TalkMemberManager or a scene
 * change into TalkSceneController, and some also add a click report. The member-change and
 * info-change callbacks compare the incoming list with the manager's current list, either to
 * notify exits or to decide whether the member list must be rebuilt.
 */
using System.Collections.Generic;
using SimpleJSON;
using EldeBex;
using MITEVEX.Common;
using MITEVEX.Kernel;
using System;

namespace MITEVEX.App.UIAdapter
{
	public static class SWTalkDataAdapter
	{
		/// <summary>
		/// Prefix for the log line written by getTalkMemberArrFromList.
		/// </summary>
		private const string TAG="[SWTalkDataAdapter]";
		
		public static bool CreateTalkRoom(List<int> uuidList)
		{
			return SWTalkRPCHandler.CreateRoom(uuidList);
		}
		
		public static void ExitTalkRoom()
		{
			SWTalkRPCHandler.ExitRoom();
		}
		
		public static void RejectTalkRoom()
		{
			SWTalkRPCHandler.RejectRoom();
		}
		
		public static void AcceptTalkRoom()
		{
			SWTalkRPCHandler.AcceptRoom();
		}
		
		public static void AddTalkMember(List<int> uuidList)
		{
			// While the fake VR PM talk state is active, this action is dropped without reaching
			// the RPC layer. The same early return guards emotions, interactions, 360 scene
			// changes, face data, 3D-to-normal and minimize, but not create, exit, accept, reject,
			// speaker, mute or the video device calls.
			if(TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
			{
				return;
			}

			SWTalkRPCHandler.AddRoomMember(uuidList);
		}
		
		public static void SendTalkEmotion(int emotionType)
		{
			if(TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
			{
				return;
			}

			SWTalkRPCHandler.SendEmotion(emotionType);
		}
		
		public static void SendTalkInteraction(int interactionType)
		{
			if(TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
			{
				return;
			}

			SWTalkRPCHandler.SendInteraction(interactionType);
		}
		
		public static void ChangeTalk360SceneId(int sceneid)
		{
			if(TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
			{
				return;
			}

			SWTalkRPCHandler.Change360SceneId(sceneid);
		}
		
		public static void SendTalkFaceExpressionData(byte[] data)
		{
			if(TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
			{
				return;
			}

			SWTalkRPCHandler.SendFaceExpressionData(data);
		}
		
		public static void SetSpeaker(bool speakerOn)
		{
		    SWTalkRPCHandler.SetSpeaker(speakerOn);
		}
		public static void SetMute(bool bMuteOn)
        {
            SWTalkRPCHandler.SetMute(bMuteOn);
        }
		public  static bool StartTalkVideoDevice(Em_VideoOpenModel openModel, Em_VideoCameraType cameraType)
		{
			return SWTalkRPCHandler.StartVideoDevice(openModel, cameraType);
		}
		public  static void StopTalkVideoDevice()
		{
			SWTalkRPCHandler.StopVideoDevice();
		}
		public  static bool ResumeTalkVideoDevice(Em_VideoOpenModel openModel, Em_VideoCameraType cameraType)
		{
			return SWTalkRPCHandler.ResumeVideoDevice(openModel, cameraType);
		}		
		public static void PauseTalkVideoDevice()
		{
		    SWTalkRPCHandler.PauseVideoDevice();
		}
		
		public static void Change3DTalkToNormal()
		{
			if(TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
			{
				return;
			}

			SWTalkRPCHandler.Change3DTalkToNormal();
		}
		public static void Minimize3DTalkWindow()
		{
			if(TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
			{
				return;
			}

			SWTalkRPCHandler.Minimize3DTalkWindow();
		}
		
		public static bool CheckAndShow3DTalkHangupAlert()
		{
			return SWTalkRPCHandler.CheckAndShowHangupAlert();
		}
		
		public static bool CheckAndShowIsInTalkingAlert()
		{
			return SWTalkRPCHandler.CheckAndShowIsInTalkingAlert();
		}
		
		public static RPC_CurrentNative_TalkInfo GetCurrentNativeTalkInfo()
		{
			return SWTalkRPCHandler.GetCurrentNativeTalkInfo();
		}
		
		/// <summary>
		/// Sets every parsed member to Calling and counts one caller report.
		/// </summary>
		public static void OnTalkRoomCreate(IList<RPC_Talk_Member> memberList)
		{
			List<TalkMember> members = getTalkMemberArrFromList(memberList);
			TalkMemberManager.GetInstance().UpdateVoip(members, TalkMemberManager.E_Voip_State.E_Voip_State_Calling);
			SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARCallerCount, 1);
		}
		
		/// <summary>
		/// Same as OnTalkRoomCreate, but the state becomes Calling_Confirm and the report goes to
		/// the call-record page.
		/// </summary>
		public static void OnTalkRoomConfirm(IList<RPC_Talk_Member> memberList)
		{
			List<TalkMember> members = getTalkMemberArrFromList(memberList);
			TalkMemberManager.GetInstance().UpdateVoip(members, TalkMemberManager.E_Voip_State.E_Voip_State_Calling_Confirm);
			SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.CALLRECORDONE_PAGE, Em_RPC_ActionID.CallRecordARClick, 1);
		}
		
		public static void OnTalkRoomEnter(IList<RPC_Talk_Member> memberList)
		{
			List<TalkMember> members = getTalkMemberArrFromList(memberList);
			TalkMemberManager.GetInstance().UpdateVoip(members, TalkMemberManager.E_Voip_State.E_Voip_State_Connectting);
		}
		
		/// <summary>
		/// No member list arrives here, so the manager's own current list is moved to Connected.
		/// The room then switches to the default 360 scene, passing 0 as the changer uuid, whereas
		/// OnTalk360SceneIdChanged passes the real changer.
		/// </summary>
		public static void OnTalkRoomReady(int defaultSceneId)
		{
			IList<TalkMember> members = TalkMemberManager.GetInstance().GetAllMemberList();
			TalkMemberManager.GetInstance().UpdateVoip(members, TalkMemberManager.E_Voip_State.E_Voip_State_Connected);
			TalkSceneController.GetInstance().ChangeCurrent360Scene(defaultSceneId, false, 0);
		}
		
		/// <summary>
		/// Hangs up with the tips text; exitReason is not read.
		/// </summary>
		public static void OnTalkRoomExit(int exitReason, String hangupTips)
		{
			TalkMemberManager.GetInstance().HangupVoip(hangupTips, true);
		}
		
		public static void OnTalkRoomMemberChange(IList<RPC_Talk_Member> memberList)
		{
			// The current state is kept, so only the membership is replaced.
			TalkMemberManager.E_Voip_State oldVoipState = TalkMemberManager.GetInstance().VoipState;
			
			List<TalkMember> newMemberList = getTalkMemberArrFromList(memberList);
			// The old list is fetched before UpdateVoip runs, and the loop below treats it as the
			// previous membership.
			IList<TalkMember> oldMemberList = TalkMemberManager.GetInstance().GetAllMemberList();
			
			TalkMemberManager.GetInstance().UpdateVoip(newMemberList, oldVoipState);
			
			// Any old uuid that has no match in the new list counts as an exit. For example, old
			// {1,2,3} and new {1,3} gives exits [2]. Exits are notified only after UpdateVoip has
			// run, and nothing is notified if either list is null.
			if(oldMemberList!=null && newMemberList!=null)
			{
				IList<int> exitUuidList = new List<int>();
				foreach(TalkMember oldmember in oldMemberList)
				{
					if(oldmember==null) 
					{
						continue;
					}
					bool isExist=false;
					foreach(TalkMember newMember in newMemberList)
					{
						if(newMember==null)
						{
							continue;
						}
						if(newMember==null || oldmember==null)
						{
							continue;
						}
						if(newMember.memberUuid==oldmember.memberUuid)
						{
							isExist=true;
							break;
						}
					}
					if(!isExist)
					{
						exitUuidList.Add(oldmember.memberUuid);
					}
				}
				foreach(int exitUuid in exitUuidList)
				{
					TalkMemberManager.GetInstance().NotifyRealTimeFaceMemberExit(exitUuid);
				}
			}
		}
		
		/// <summary>
		/// The whole check is skipped unless the state is Connected, the current source list is
		/// non-empty and the incoming list has at least as many members. For example, 3 current and
		/// 2 incoming is ignored and only logged.
		/// </summary>
		public static void OnTalkRoomMemberInfoChange(IList<RPC_Talk_Member> memberList)
		{
			TalkMemberManager.E_Voip_State voipState = TalkMemberManager.GetInstance().VoipState;
			if(voipState != TalkMemberManager.E_Voip_State.E_Voip_State_Connected)
			{
				SWLogUtil.Debug(String.Format("OnTalkRoomMemberInfoChange:{0}",voipState));
				return;
			}
			
			IList<TalkMember> curSrcMemberList = TalkMemberManager.GetInstance().GetAllSrcMemberList();
			if(curSrcMemberList == null || curSrcMemberList.Count <= 0)
			{
				SWLogUtil.Debug("OnTalkRoomMemberInfoChange:curSrcMemberList nil");
				return;
			}
			
			List<TalkMember> memberArr = getTalkMemberArrFromList(memberList);
			if(memberArr == null || memberArr.Count <= 0)
			{
				SWLogUtil.Debug("OnTalkRoomMemberInfoChange:memberArr nil");
				return;
			}
			if(memberArr.Count < curSrcMemberList.Count)
			{
				SWLogUtil.Debug(String.Format("OnTalkRoomMemberInfoChange:not equal, newCnt={0}, curCnt={1}", memberArr.Count, curSrcMemberList.Count));
				return;
			}
			
			bool bChg = false;
			// Each current member with a positive uuid is matched by uuid against the incoming
			// list. A changed model counts only when the incoming texture URL is non-empty. For
			// the same model, changed face JSON counts when the incoming JSON is empty or the
			// texture URL is non-empty, and changed equipment counts on its own. For example,
			// model A to B with an empty texture URL stays "same".
			foreach(TalkMember tm in curSrcMemberList)
			{
				if(tm == null || tm.memberUuid <= 0)
				{
					SWLogUtil.Debug("OnTalkRoomMemberInfoChange:tm nil");
					continue;
				}
				foreach(TalkMember inputTM in memberArr)
				{
					if(inputTM == null || inputTM.memberUuid <= 0)
					{
						SWLogUtil.Debug("OnTalkRoomMemberInfoChange:inputTM nil");
						continue;
					}
					if(tm.memberUuid == inputTM.memberUuid)
					{
						//判断tm和inputTM是否相同
						bool isSame = true;
						if(tm.modelName != inputTM.modelName)
						{
							if(inputTM.textureUrl != null && inputTM.textureUrl.Length > 0)
							{
								isSame = false;
								SWLogUtil.Info(String.Format("OnTalkRoomMemberInfoChange:uuid={0},oldModelName={1},newModelName={2}", tm.memberUuid, tm.modelName, inputTM.modelName));
							}
						}
						else
						{
							if(tm.faceJsonString != inputTM.faceJsonString)
							{
								//没有faceJason数据，Viewer无法渲染，直接判定重新构建即可
								if(inputTM.faceJsonString == null || inputTM.faceJsonString.Length <= 0)
								{
									isSame = false;
									SWLogUtil.Info(String.Format("OnTalkRoomMemberInfoChange:uuid={0},faceJason null", tm.memberUuid));
								}
								else if(inputTM.textureUrl != null && inputTM.textureUrl.Length > 0)
								{
									isSame = false;
									SWLogUtil.Info(String.Format("OnTalkRoomMemberInfoChange:uuid={0},oldTextureUrl={1},newTextureUrl={2}", tm.memberUuid, tm.textureUrl, inputTM.textureUrl));
								}
							}
						}
						//装备比较
						if(isSame && tm.modelName == inputTM.modelName && tm.equipJsonString != inputTM.equipJsonString)
						{
							isSame = false;
							SWLogUtil.Info(String.Format("OnTalkRoomMemberInfoChange:uuid={0},oldEquipInfo={1},newEquipInfo={2}", tm.memberUuid, tm.equipJsonString, inputTM.equipJsonString));
						}
						// An unchanged pair goes through inputTM.CopyInfo(tm); a changed pair only
						// raises the flag.
						if(isSame)
						{
							inputTM.CopyInfo(tm);
						}
						else
						{
							bChg = true;
						}
						break;
					}
				}
			}
			
			// One changed member is enough to refresh with the whole incoming list. Incoming
			// members with no current match never set the flag by themselves.
			if(bChg)
			{
				SWLogUtil.Debug("OnTalkRoomMemberInfoChange:Reflesh");
				TalkMemberManager.GetInstance().RefleshMemberList(memberArr, voipState, true);
			}
		}

		public static void OnTalkRoomTalkingMember(List<int> talkingUuidList)
		{
			TalkSceneController.GetInstance().UpdateAvatarTalkRoomTalkingStatus(talkingUuidList);
		}
		
		public static void OnTalkRoomInviteNotify(IList<RPC_Talk_Member> memberList, int inviterUuid)
		{
			List<TalkMember> members = getTalkMemberArrFromList(memberList);
			TalkMemberManager.GetInstance().UpdateVoip(members, TalkMemberManager.E_Voip_State.E_Voip_State_Answering);
			// The status text is the inviter's name, looked up in the just-parsed list, followed
			// by a fixed suffix.
			TalkMemberManager.GetInstance().UpdateVoipStatus(getVoipInviterName(inviterUuid, members) + "邀请你加入AR通话");
			SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARReceiverCount, 1);
		}
		
		public static void OnTalkEmotionRecv(int uuid, int emotionType)
		{
			TalkSceneController.GetInstance().OnRecvEmotion(uuid, emotionType);
		}
		
		public static void OnTalkInteractionRecv(int uuid, int interactionType)
		{
			TalkSceneController.GetInstance().OnRecvInteraction(uuid, interactionType);
		}
		
		public static void OnTalk360SceneIdChanged(int changerUuid, int sceneId)
		{
			// Unlike OnTalkRoomReady, this passes the uuid of whoever changed the scene.
			TalkSceneController.GetInstance().ChangeCurrent360Scene(sceneId, false, changerUuid);
		}
		
		public static void OnTalkFaceExpressionDataRecv(int uuid, byte[] data)
		{
			TalkMemberManager.GetInstance().OnRecvRealTimeFaceDetectData(uuid, data);
		}

		public static void OnTalkNormalTo3DTalk(IList<RPC_Talk_Member> memberList, int sceneid, int talkingTime, bool isSpeakerOn, bool isMuteOn)
		{
			List<TalkMember> members = getTalkMemberArrFromList(memberList);
			TalkMemberManager.GetInstance().ChangeNormalTo3DTalk(members, sceneid, talkingTime, isSpeakerOn, isMuteOn);
		}
		public static void OnTalk3DTalkToNormal()
		{
			TalkMemberManager.GetInstance().Change3DTalkToNormal(false);
		}
		
		/// <summary>
		/// Builds the list in two passes. Entries whose userData has a positive uuid are converted
		/// directly. The rest are queued by their RPC uuid and fetched in one batch from the local
		/// user data service. Directly converted members come first and locally fetched ones last,
		/// so [A with data, B without, C with] yields [A, C, B]. Entries whose conversion returns
		/// null are dropped.
		/// </summary>
		private static List<TalkMember> getTalkMemberArrFromList(IList<RPC_Talk_Member> rpcMemberList)
		{
		    List<TalkMember> talkMemberList = new List<TalkMember>();
			List<int> uuidListToGetFromLocal = new List<int>();
			foreach (RPC_Talk_Member rpcTalkMember in rpcMemberList)
		    {
		        if(rpcTalkMember.userData == null || rpcTalkMember.userData.uuid <= 0)
		        {
					//uuid没数据，缓存中取一下
					uuidListToGetFromLocal.Add(rpcTalkMember.uuid);
		        }
				else
				{
					TalkMember tm = SWUserDataHelper.ConvertUserToTalkMember(rpcTalkMember.userData, false, false);
					if(tm != null)
					{
						// The RPC status integer is cast into the member status enum, and the name
						// is filtered for talk display.
						tm.memberStatus = (ESWMemberStatus)rpcTalkMember.status;
						tm.memberName = SWUtility.NameFilter(tm.memberName, SWUtility.NameFiltType.TalkMemberName);
						talkMemberList.Add(tm);
					}
				}
		    }
			if(uuidListToGetFromLocal.Count > 0)
			{
				List<SWUserData> memberFromLocal = SWServiceManager.getInstance().UserDataService.GetUserData(uuidListToGetFromLocal);
				List<TalkMember> localTalkList = SWUserDataHelper.ConvertUserListToTalkMemberList(memberFromLocal, false, false);
				if(localTalkList != null)
				{
					foreach(TalkMember tm in localTalkList)
					{
						foreach(RPC_Talk_Member rpcTalkMember in rpcMemberList)
						{
							// Locally fetched members are matched back to their RPC entry by uuid
							// to take its status; the first match wins.
							if(tm.memberUuid == rpcTalkMember.uuid)
							{
								tm.memberStatus = (ESWMemberStatus)rpcTalkMember.status;
								tm.memberName = SWUtility.NameFilter(tm.memberName, SWUtility.NameFiltType.TalkMemberName);
								break;
							}
						}
					}
					talkMemberList.AddRange(localTalkList);
				}
			}
			// Logs RPC count, queried count and result count; a result smaller than the RPC count
			// shows members that were dropped.
			SWLogUtil.Debug(String.Format("{0} getTalkMemberArrFromList rpc count:{1} query count:{2}, member count:{3}", TAG,
					rpcMemberList == null? 0 : rpcMemberList.Count, uuidListToGetFromLocal.Count, talkMemberList.Count));
		    return talkMemberList;
		}
		
		/// <summary>
		/// Returns the name of the first non-null member whose uuid equals the inviter's. A null
		/// list or no match returns the fixed fallback name.
		/// </summary>
		private static String getVoipInviterName(int inviterUuid, List<TalkMember> tmList)
		{
			if(tmList != null)
			{
				foreach(TalkMember tm in tmList)
				{
					if(tm != null && tm.memberUuid == inviterUuid)
					{
						return tm.memberName;
					}
				}
			}
			return "陌生人";
		}
	}
}
