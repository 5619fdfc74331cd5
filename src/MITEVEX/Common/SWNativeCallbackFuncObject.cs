/*
 * Defines a native callback signature and a MonoPInvokeCallback-marked static handler that copies
 * len bytes from the native pointer into a managed array and formats them as hex.
 */
using AOT;
using System;
using System.Runtime.InteropServices;

namespace MITEVEX.Common
{
	public class SWNativeCallbackFuncObject
	{
		public SWNativeCallbackFuncObject()
		{
		}

		// 定义函更数指针
		unsafe delegate void SWNativeCallbackFunc(byte* param, int len);

		// 声明默认客户端的回调函数并提供MonoPInvokeCallback特性
		[MonoPInvokeCallback(typeof(SWNativeCallbackFunc))]
		unsafe static void SWNativeCallbackDefultFunc(byte* param, int len) {
			// 此处复制内存到Unity托管内存的byte[]
			var buf = new byte[len];
			Marshal.Copy((IntPtr)param,buf,0,len);

			var hexStr = BitConverter.ToString(buf);
		}
	}
}
