using UnityEngine;
using EldeBex;
using MITEVEX.App.UIAdapter;

namespace MITEVEX.Common
{
	public class SWScanFaceRPCHandler
	{
		public SWScanFaceRPCHandler() {}


		/// <summary>
		/// Passes the string payload to the scan-face adapter.
		/// </summary>
		public static void onScanFaceUpdateProfile (RPCMessageString paraMsg)
		{
			SWScanFaceAdapter.onScanFaceUpdateProfile (paraMsg.paraStr);
		}
	}
}
