/*
 * Names the string keys for stored values. The first two are compile-time constants and the rest
 * are mutable static fields.
 */
namespace MITEVEX.Common
{
	public class SWUserDefaultKVStorageKey
	{
        /// <summary>
        /// Constants are copied into calling code at compile time, so changing one needs the
        /// callers rebuilt.
        /// </summary>
        public const string Key_TalkLastVrInviteNotifyTime = "Key_TalkLastVrInviteNotifyTime";
        public const string Key_TalkLastVrMisscallNotifyTime = "Key_TalkLastVrInviteNotifyTime";

		public SWUserDefaultKVStorageKey ()
		{
		}

		/// <summary>
		/// Sequence keys, one for each synced kind of data. Because they are static fields rather
		/// than const, they can be reassigned at runtime, and every later reader sees the new
		/// value.
		/// </summary>
		public static string Key_SyncClientSeqProfile = "Key_SyncClientSeqCProfile";
		public static string Key_SyncClientSeqFriendlist = "Key_SyncClientSeqFriendlist";
		public static string Key_SyncClientSeqMsg = "Key_SyncClientSeqMsg";
		public static string Key_SyncClientSeqGrpList = "Key_SyncClientSeqGrpList";
	    public static string Key_SyncClientSeqGrpMem =  "Key_SyncClientSeqGrpMem";
		
		/// <summary>
		/// Server-key counterparts of the sequence keys above, again one for each kind of data.
		/// </summary>
		public static string Key_SyncServerKeyProfile = "Key_SyncServerKeyCProfile";
		public static string Key_SyncServerKeyFriendlist = "Key_SyncServerKeyFriendlist";
		public static string Key_SyncServerKeyMsg = "Key_SyncServerKeyMsg";
		public static string Key_SyncServerKeyGrpList = "Key_SyncServerKeyGrpList";
		public static string Key_SyncServerKeyGrpMem = "Key_SyncServerKeyGrpMem";

		// Misc
		public static string Key_AppInstallIdKey = "Key_AppInstallIdKey";
		public static string Key_Imei = "Key_Imei";

		// CallLog
		public static string Key_CalllogConfigVersion = "k_calllog_config_version";

		public static string Key_AvatarLastAvatarMsgTime = "k_last_avatar_msg_time";
		public static string Key_ScreenId_Storage = "Key_ScreenId_";
	}
}
