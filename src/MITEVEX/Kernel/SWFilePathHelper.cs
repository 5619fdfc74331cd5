/*
 * Resolves the root and temp directories once and caches them in static fields. On Android each
 * one comes from SWJavaCaller; on other platforms a single native RPC returns both.
 */
using System;
using UnityEngine;
using MITEVEX.Common;
using ProtoBuf;

namespace MITEVEX.Kernel
{
	public class SWFilePathHelper
	{
		private static string mRootDir;
		private static string mTempDir;

		public SWFilePathHelper()
		{
		}

		public static string GetRootDir() {
			// A null or empty cached value counts as unset, so a lookup that failed is tried again
			// on the next call.
			if (!String.IsNullOrEmpty (mRootDir))
				return mRootDir;
			if (Application.platform == RuntimePlatform.Android) 
				mRootDir = SWJavaCaller.GetRootDir ();
			else
				initPathWithNativeCall ();

			return mRootDir;
		}

		public static string GetTmpDir() {
			if (!String.IsNullOrEmpty (mTempDir))
				return mTempDir;
			if (Application.platform == RuntimePlatform.Android) 
				mTempDir = SWJavaCaller.GetTmpDir ();
			else
				initPathWithNativeCall ();

			return mTempDir;
		}

		private static void initPathWithNativeCall(){
			var result = SWNativeCaller.SendMsg (EldeBex.EmRpcCmd.Cmd_CommonU2NGetRootDir, null);
			// A null reply or an undecodable payload leaves both fields unchanged, so the getters
			// return their previous values, which are null at first.
			if (null != result) {
				var msg = SWProtoUtil.Deserialize<EldeBex.RPCMessageStoragePath> (result.data);
				if (null != msg) {
					mRootDir = msg.rootDir;
					mTempDir = msg.tempDir;
				}
			}
		}
	}
}
