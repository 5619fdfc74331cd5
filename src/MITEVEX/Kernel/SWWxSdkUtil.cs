/*
 * Declares Wx app constants, an auth scope and callback delegate types. isWxAppInstalled always
 * reports false and ReqWxAuth does nothing.
 */
using UnityEngine;

namespace MITEVEX.Kernel
{
	public static class SWWxSdkUtil
	{
		public const string K_WX_APP_ID = "YOUR_WX_APP_ID";
		public const string K_CONST_WX_ACTIVE_DEBUG_TOKEN = "YOUR_WX_ACTIVE_DEBUG_TOKEN";
		// 请求授权scope
		private static string K_WX_AUTH_SCOPE = "snsapi_contact,snsapi_userinfo,snsapi_friend";
		public delegate void WxAuthCallBack (string token);
		public delegate void WxShareCallBack (bool bSucc);
		
		public static bool isWxAppInstalled()
		{
			return false;
		}

		public static void ReqWxAuth () {
		}
	}
}
