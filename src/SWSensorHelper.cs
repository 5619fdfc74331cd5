using EldeBex;
using MITEVEX.Common;

public static class SWSensorHelper
{
    /// <summary>
    /// The gyroscope belongs to the native app, so the switch is sent there.
    /// </summary>
    public static void EnableGyroscope(bool enable)
    {
        RPCMessageBool msg = new RPCMessageBool();
        msg.paraBool = enable;
        SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_GyroEnable, msg);
    }
}
