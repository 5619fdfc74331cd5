/*
 * Device helpers: a fixed OS-version string, and two writers that wrap a value in an RPC message
 * and send it to native code through SWNativeCaller.
 */
using System;
using MITEVEX.Kernel;
using MITEVEX.Common;
using ProtoBuf;
using EldeBex;

namespace MITEVEX.Kernel
{
	public static class SWDeviceUtil
	{
		public static string DeviceInfo_CurrentOSVersion ()
		{
			// Returns the same literal on every device.
			return "iphone 6";
		}

		public static void WriteClipboard(String value){
			// Null or empty input sends nothing.
			if (String.IsNullOrEmpty(value))
				return;
			
			var messageString = new RPCMessageString ();
			messageString.paraStr = value;
			SWNativeCaller.SendMsg (EmRpcCmd.Cmd_CommonU2NPasteBoardWrite, messageString);
		}

		public static void WriteNativeLog(int level, String str){
			if (String.IsNullOrEmpty(str))
				return;

			var msgValue = new RPCMessageLogWrite();
			msgValue.logLevel = level;
			msgValue.logValue = str;
			SWNativeCaller.SendMsg (EmRpcCmd.Cmd_CommonU2NLogWrite, msgValue);
		}
	}
}
