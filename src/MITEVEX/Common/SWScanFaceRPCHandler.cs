using UnityEngine;
using EldeBex;
using MITEVEX.App.UIAdapter;

namespace MITEVEX.Common
{
	public class SWScanFaceRPCHandler
	{
		public SWScanFaceRPCHandler() {}


		/// <summary>
		/// Passes the string payload to the scan-face adapter; an empty message passes no string.
		/// </summary>
		public static void onScanFaceUpdateProfile (RPCMessageString paraMsg)
		{
			SWScanFaceAdapter.onScanFaceUpdateProfile (paraMsg == null ? null : paraMsg.paraStr);
		}
	}
}
