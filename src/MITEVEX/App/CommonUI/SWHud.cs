/*
 * Turns toast text into an RPC parameter object and sends it to the native side with the toast
 * command through the native caller.
 */
using ProtoBuf;
using MITEVEX.Common;
using EldeBex;
using UnityEngine;

namespace MITEVEX.App.CommonUI
{
    public class SWHud
    {
        public static void showToast(string toast)
        {
            RPCMessageToastParam param = new RPCMessageToastParam();
            param.tips = toast;
            // The toast is shown by the native layer, not by Unity UI.
            MITEVEX.Common.SWNativeCaller.SendMsg(EmRpcCmd.Cmd_CommonU2NShowToast, param);
        }

        public static void showLoading(string msg)
        {
        }

        public static void hideLoading()
        {
        }

    }
}
