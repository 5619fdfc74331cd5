/*
 * Wraps the calls this app makes to its native core through SWNativeCaller.SendMsg, and turns the
 * protobuf replies into user records, flags and a friend list. Each query sends an RPC command
 * synchronously, deserializes the reply with SWProtoUtil, and falls back to null, false, 0 or a
 * default when the reply or its parse is missing. The friend list is kept in mCachedFriendList,
 * which refreshFriendList rebuilds and swaps under mLock. GetFriendList, MarkCachedFriendsRead and
 * the core's change notices all use that cache. Change notices from the core go to event
 * subscribers on the main thread and, with caching on, queue a cache rebuild.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using EldeBex;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using MITEVEX.Common;
using MITEVEX.App.UIAdapter;
using Frankfort.Threading;

namespace MITEVEX.Kernel
{
    public class SWUserDataService : SWBaseService
    {
        #region member
        /// <summary>
        /// Prefix for every log line written by this service.
        /// </summary>
        private const string TAG = "[SWUserDataService]";
        /// <summary>
        /// Guards the swap of mCachedFriendList in refreshFriendList against the copy in
        /// GetFriendList, since refreshes can run on a dispatched thread.
        /// </summary>
        private object mLock = new System.Object();

        /// <summary>
        /// Holds the converted friends, followed by the entry from SWDataAdapterUtil.GetPMInfo,
        /// which is always appended last; a refresh replaces the whole list rather than editing it.
        /// </summary>
        private IList<TalkMember> mCachedFriendList;

        /// <summary>
        /// When false, GetFriendList rebuilds synchronously and hands back the cache list itself;
        /// when true, it returns a copy and refreshes in the background.
        /// </summary>
        private bool mCacheEnable = false;

        public delegate void OnUserDataChangedNotify(IList<TalkMember> memList);
        private OnUserDataChangedNotify userDataChangeHandlers;

        /// <summary>
        /// The add and remove accessors are synchronized so that concurrent subscribe and
        /// unsubscribe calls don't overwrite each other's result on the shared delegate field.
        /// </summary>
        public event OnUserDataChangedNotify UserDataChangeHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add { userDataChangeHandlers += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { userDataChangeHandlers -= value; }
        }
        #endregion


        #region service life cycle
        public override void InitService()
        {
            base.InitService();
        }

        /// <summary>
        /// Leaves the friend cache and the subscribers as they are.
        /// </summary>
        public override void ResetService()
        {

        }
        #endregion

        #region command to core
        public EldeBex.SWUserData GetSelfData()
        {

            RPCMessageInt para = new RPCMessageInt();
            para.paraInt = 0;
            PRCMessageResult res = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_User_Data_U2N_Get_Self_User_Data, para);
            int len = 0;
            // The reply length is computed only for the debug log.
            if (res != null && null != res.data)
            {
                len = res.data.Length;
            }

            SWLogUtil.Debug(string.Format("{0} GetSelfData data length:{1}", TAG, len));
            // Only a null reply returns null; a reply with null data is still passed to
            // Deserialize.
            if (null == res)
            {
                return null;
            }
            return MITEVEX.Common.SWProtoUtil.Deserialize<EldeBex.SWUserData>(res.data);
        }

        public int GetSelfUuid()
        {
            EldeBex.SWUserData data = GetSelfData();
            // 0 is returned when no self data can be obtained.
            if (null == data)
            {
                SWLogUtil.Error(string.Format("{0} GetSelfData null", TAG));
                return 0;
            }
            return data.uuid;
        }

        public int GetSelfSex()
        {

            PRCMessageResult res = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Equip_U2N_GetSelfSex, null);
            // Defaults to 1 when there is no reply or it doesn't parse.
            int sex = 1;
            if (null != res)
            {
                RPCMessageInt result = SWProtoUtil.Deserialize<RPCMessageInt>(res.data);
                sex = result == null ? 1 : result.paraInt;
            }
            // Only 1 and 2 are kept; a reply of 0 or 3, for example, becomes 1.
            if (sex != 1 && sex != 2)
            {
                sex = 1;
            }
            return sex;
        }


        /// <summary>
        /// 根据uuid检查是否设置3d名片
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public bool CheckUserHasSet3DByUuid(int uuid){

            // The uuid travels in paraInt; a missing reply or an unparsable bool both yield false.
            RPCMessageInt para = new RPCMessageInt();
            para.paraInt = uuid;

            PRCMessageResult paraResult = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_User_Data_U2N_Check_User_Set3D, para);

            if (paraResult == null)
            {
                SWLogUtil.Info(string.Format("CheckUserHasSet3DByUuid res null"));
                return false;
            }
            
            RPCMessageBool result = MITEVEX.Common.SWProtoUtil.Deserialize<RPCMessageBool>(paraResult.data);

            if (result == null)
            {
                SWLogUtil.Info(string.Format("CheckUserHasSet3DByUuid null"));
                return false;
            }

            return result.paraBool;

        }

        /// <summary>
        /// 根据uuid检查是否保存了手机号
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public bool CheckUserHasSavePhoneByUuid(int uuid)
        {
            // Same request shape as the 3D check, with a different command; every failure path
            // returns false.
            RPCMessageInt para = new RPCMessageInt();
            para.paraInt = uuid;

            PRCMessageResult paraResult = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_User_Data_U2N_Check_User_HasSavePhone, para);

            if (paraResult == null)
            {
                SWLogUtil.Info(string.Format("CheckUserHasSavePhoneByUuid res null"));
                return false;
            }
            
            RPCMessageBool result = MITEVEX.Common.SWProtoUtil.Deserialize<RPCMessageBool>(paraResult.data);

            if (result == null)
            {
                SWLogUtil.Info(string.Format("CheckUserHasSavePhoneByUuid parabool null"));
                return false;
            }

            return result.paraBool;
        }

        /// <summary>
        /// 检查某人是否可以进入名片详情界面
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public bool CheckUserCanEnter3DProfile(int uuid)
        {
            // Because && short-circuits, the set-3D RPC is sent only when the phone check returned
            // true, so any failed RPC makes the answer false.
            return CheckUserHasSavePhoneByUuid(uuid) && CheckUserHasSet3DByUuid(uuid); 

        }

        /// <summary>
        /// 获取用户数据
        /// </summary>
        /// <param name="uuids"></param>
        /// <returns></returns>
        public List<EldeBex.SWUserData> GetUserData(List<int> uuids)
        {
            // A null or empty request sends no RPC and returns null, not an empty list.
            if (null == uuids || uuids.Count <= 0)
            {
                return null;
            }
            RPCMessageUuidList para = new RPCMessageUuidList();
            para.uuids.AddRange(uuids);
            PRCMessageResult res = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_User_Data_U2N_Get_User_Data, para);

            int receiveLen = 0;
            PRCMessageUserList parsedRes = null;

            if (res != null && null != res.data)
            {
                receiveLen = res.data.Length;
                parsedRes = MITEVEX.Common.SWProtoUtil.Deserialize<PRCMessageUserList>(res.data);
            }

            int uuidCount = null == uuids ? 0 : uuids.Count;
            int receiveCount = null == parsedRes  ? 0 : parsedRes.userList.Count;

            SWLogUtil.Debug(string.Format("{0} GetUserData dataLength:{1}, req count:{2}, return count:{3}", TAG,receiveLen,uuidCount, receiveCount));

            // Returns the deserialized userList itself, whose count may differ from the request
            // count; both counts are logged above.
            if (null == parsedRes)
            {
                return null;
            }
            
            return parsedRes.userList;
        }

        // 阅读单个
        public void MarkCachedFriendsRead(IList<int> uuidList)
        {
            // A null list is ignored; each uuid flags at most one cached member.
            if (null != uuidList)
            {
                foreach (int uuid in uuidList)
                {
                    markCachedItemRead(uuid);
                }
            }
        }

        private void markCachedItemRead(int uuid)
        {
            // Before the first refresh there is nothing to mark.
            if (null == mCachedFriendList)
            {
                return;
            }
            foreach (TalkMember member in mCachedFriendList)
            {
                // Stops at the first match, so a duplicated uuid in the cache only has its first
                // entry flagged.
                if (member.memberUuid == uuid)
                {
                    member.Is3DNewRead = true;
                    break;
                }
            }
        }


        public IList<TalkMember> GetFriendList()
        {
            double start = MITEVEX.Common.SWTimeUtil.GetCurrentMillisecond();

            if (mCacheEnable)
            {
                List<TalkMember> result = new List<TalkMember>();
                bool refreshedNow = false;
                // A count of 1 means the cache holds only the GetPMInfo entry, so it is rebuilt
                // now before copying instead of serving a list with no friends.
                if (null == mCachedFriendList || mCachedFriendList.Count <= 1)
                {
                    refreshedNow = true;
                    refreshFriendList();
                }

                // Copying under the lock gives the caller a list that a later background swap
                // cannot change.
                lock (mLock)
                {
                    if (null == mCachedFriendList)
                    {
                        // Fallback that still returns the GetPMInfo entry when no cache exists.
                        result.Add(SWDataAdapterUtil.GetPMInfo());
                    }
                    else
                    {
                        result.AddRange(mCachedFriendList);
                    }
                }

                // A list served from cache may be stale, so a rebuild is queued for later calls.
                if (!refreshedNow)
                {
                    aysncRefreshFriendList();
                }

                return result;

            }
            else
            {
                refreshFriendList();
                // Here the caller receives the cache reference itself; later refreshes replace it
                // rather than changing it.
                return mCachedFriendList;
            }
        }

        private void aysncRefreshFriendList()
        {
            // On Android the rebuild is queued as a main-thread task; on other platforms it goes
            // to the dispatch thread.
            if (Application.platform == RuntimePlatform.Android)
            {
                SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.MainThread, () =>
                {
                    refreshFriendList();
                });
            }
            else
            {
                SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.DispatchThread, () =>
                {
                    refreshFriendList();
                });
            }
        }

        /// <summary>
        /// Fetches friends over RPC, converts them, appends the GetPMInfo entry and swaps the
        /// result in under mLock. After any run the cache is non-null with at least one entry, even
        /// when the fetch failed.
        /// </summary>
        private void refreshFriendList()
        {
            List<TalkMember> result = new List<TalkMember>();

            double start = MITEVEX.Common.SWTimeUtil.GetCurrentMillisecond();

            List<EldeBex.SWUserData> friends = getFriendListUserData();

            double mid = MITEVEX.Common.SWTimeUtil.GetCurrentMillisecond();

            double costTime = mid - start;
            SWLogUtil.Debug(string.Format("{0} getFriendListUserData consume time:{1}", TAG, costTime));
            if (null != friends)
            {
                // The friend list is converted with both flags true, while change notices use
                // false, false.
                List<TalkMember> convertList = SWUserDataHelper.ConvertUserListToTalkMemberList(friends, true, true);
                if (null != convertList)
                {
                    result.AddRange(convertList);
                }
                costTime = MITEVEX.Common.SWTimeUtil.GetCurrentMillisecond() - mid;
                SWLogUtil.Debug(string.Format("{0} GetFriendList ConvertUserListToTalkMemberList count:{1}, consume time:{2}", TAG, friends.Count, costTime));

            }



            // Appended after the friends; this is why GetFriendList treats Count <= 1 as having no
            // friends.
            result.Add(SWDataAdapterUtil.GetPMInfo());
            lock (mLock)
            {
                mCachedFriendList = result;
            }

        }
        private List<EldeBex.SWUserData> getFriendListUserData()
        {
            RPCMessageInt para = new RPCMessageInt();
            para.paraInt = 0;
            // The command is sent with a null argument.
            PRCMessageResult res = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_User_Data_U2N_Get_Friends_List, null);

            if (null == res)
            {
                return null;
            }

            int receiveLen = 0;
            PRCMessageUserList parsedRes = null;

            if (null != res.data)
            {
                receiveLen = res.data.Length;
                parsedRes = MITEVEX.Common.SWProtoUtil.Deserialize<PRCMessageUserList>(res.data);
            }

            int receiveCount = 0;
            if (null != parsedRes && null != parsedRes.userList)
            {
                receiveCount = parsedRes.userList.Count;
            }
            SWLogUtil.Info(string.Format("{0} GetFriendList dataLength:{1}, friend count:{2}", TAG, receiveLen, receiveCount));

            // A missing reply or an unparsable reply returns null, which refreshFriendList treats
            // as no friends.
            if (null == parsedRes)
            {
                return null;
            }

            return parsedRes.userList;
        }

        #endregion
        #region command from core
        /// <summary>
        /// uuid有变化：需要发送给界面
        /// </summary>
        /// <param name="uuidList"></param>
        public void onN2UUserDataChangedNotify(RPCMessageUuidList uuidList)
        {
            
            // Handlers run on the main thread and only when the notice carries a non-empty data
            // list; those still subscribed when the task runs get it.
            if (userDataChangeHandlers != null && null != uuidList && null != uuidList.dataList && uuidList.dataList.Count > 0)
            {
                // The delegate is read again when the task runs, so handlers removed in the
                // meantime are skipped, and a null delegate is not invoked. The conversion runs on
                // the main thread.
                SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.MainThread, () =>
                {
                    OnUserDataChangedNotify handlers = userDataChangeHandlers;
                    if (handlers != null)
                        handlers(SWUserDataHelper.ConvertUserListToTalkMemberList(uuidList.dataList, false, false));
                });
            }
            // The logged count comes from uuids, while handlers receive dataList; these are
            // separate fields of the notice.
            int uuidCount = null == uuidList || null == uuidList.uuids ? 0 : uuidList.uuids.Count;
                SWLogUtil.Debug(string.Format("{0} onN2UUserDataChangedNotify change count:{1}", TAG, uuidCount));
            // With caching on, every notice, even one with no data, queues a full rebuild on the
            // same per-platform thread choice as aysncRefreshFriendList.
            if(mCacheEnable)
            {
                if(Application.platform == RuntimePlatform.Android)
                {
                    SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.MainThread, () =>
                    {
                        refreshFriendList();
                    });
                }
                else
                {
                    SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.DispatchThread, () =>
                    {
                        refreshFriendList();
                    });
                }
            }
        }
        #endregion

        public string GetUserSnapScreenHeadImgPath(int uuid, int type)
        {
            // For uuid 42 this yields header1_42.png inside the directory from
            // PathForUserAvatarSnapImages("42"); type plays no part.
            string filePath = MITEVEX.Common.SWFilePathUtil.PathForUserAvatarSnapImages(uuid.ToString());
            string fileName = string.Format("header1_{0}.png", uuid);
            return  SWFilePathUtil.GetFilePath(filePath, fileName);
        }

    }
}
