/*
 * Supplies the friend list and marks friends as read. On Mac or PC it parses test data from an
 * empty string; otherwise it returns the user data service's cached list. Marking notifies native
 * first, then updates the same cache.
 */
using System.Collections.Generic;
using MITEVEX.Kernel;
using EldeBex;
using MITEVEX.Common;

namespace MITEVEX.App.UIAdapter
{
	public static class SWFriendListDataAdapter
	{
		//!!测试用的开关，机制需要优化，暂时放在这里
		const bool K_USE_FAKE_DATA_TEST_IN_EDITOR = true;
		public static IList<TalkMember> GetFriendListData()
		{
            if (SWMacTest.IsMacOrPC())
			{
				//Mac上测试的时候，直接从字符串进行
				return SWTestData.FriendsListStringToArray(string.Empty);
			}
            
            //从缓存获取好友数据
            return SWServiceManager.getInstance().UserDataService.GetFriendList();

        }
        public static void MarkFriendsRead(RPCMessageUuidList uuidList)
        {
            // A null or empty list returns early, so neither the native message nor the cache
            // change happens.
            if (uuidList == null || uuidList.uuids.Count <= 0)
            {
                return;
            }

            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_User_Data_U2N_Mark_New_Is_Read, uuidList);

            SWServiceManager.getInstance().UserDataService.MarkCachedFriendsRead(uuidList.uuids);
        }

    }
}
