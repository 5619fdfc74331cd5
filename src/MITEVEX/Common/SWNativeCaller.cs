/*
 * Sends protobuf RPC commands from C# to the native side and routes later replies back to C#
 * callbacks. Each send wraps the serialized parameter in an RPCMessage and hands the serialized
 * message to SWJavaCaller on Android, or to an imported native function on iOS. The returned bytes
 * are then deserialized into a PRCMessageResult. When a callback is supplied, it is stored in
 * kvCallback under a fresh taskId that travels in the message, and a later Callback call with that
 * id invokes the callback and removes the entry. Other platforms send nothing and get an empty
 * result.
 */
using MITEVEX.Common;
using EldeBex;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace MITEVEX.Common
{
    public class SWNativeCaller
    {
        private const string TAG = "[SWNativeCaller]";
        #region ios库
        [DllImport("__Internal")]
        private static extern void ntv_SetLibGCFreeSpaceDivisor(int divisor);

        [DllImport("__Internal")]
        private unsafe static extern byte* ntv_SendMsg(byte[] msg, long sendLength, long[] receiveLength);
        #endregion

        /// <summary>
        /// The next id to hand out. It starts at 1 and only grows, while sends without a callback
        /// use 0, so a registered id never equals the no-callback id.
        /// </summary>
        public static long taskId = 1L;

        private static Dictionary<long, RPCCallback> kvCallback = new Dictionary<long, RPCCallback>();

        public static void Init()
        {
            // Only has an effect on iOS; on other platforms SetLibGCFreeSpaceDivisor does nothing.
            SetLibGCFreeSpaceDivisor(16);
        }

        private static void SetLibGCFreeSpaceDivisor(int divisor)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                ntv_SetLibGCFreeSpaceDivisor(divisor);
            }
        }

        public static void Callback(long taskId, byte[] data)
        {
            SWLogUtil.Debug(string.Format("{0}, callback for taskId:{1}", TAG, taskId));
            // Unknown ids are ignored. Once a callback has run, its entry is removed, so a later
            // reply with the same id finds nothing.
            if (kvCallback.ContainsKey(taskId)) {
                kvCallback[taskId].Invoke(taskId, data);
                kvCallback.Remove(taskId);
            }
        }

        private static unsafe byte* SendMsg(byte[] msg, long sendLength, long[] receiveLength)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                return ntv_SendMsg(msg, sendLength, receiveLength);
            }
            return null;
        }

        public static PRCMessageResult SendMsg(EmRpcCmd cmd, IExtensible param, RPCCallback callback)
        { 
            if (callback != null) {
                // The callback is registered before the send, so it is already in kvCallback when
                // the reply arrives. For example, with taskId at 5 this registers 5, advances the
                // counter to 6 and sends with id 5.
                long taskId = SWNativeCaller.taskId;
                kvCallback.Add(taskId, callback);
                SWNativeCaller.taskId++;
                return _sendMsg(cmd, param, taskId, true);
            } else {
                return _sendMsg(cmd, param, 0, false);
            }
        }

        public static PRCMessageResult SendMsg(EmRpcCmd cmd, IExtensible param = null)
        {
            return _sendMsg(cmd, param, 0, false);
        }

        private static unsafe byte* SendMsg(RPCMessage msg, long[] receiveLength)
        {
            byte[] target = SWProtoUtil.Serialize<RPCMessage>(msg);
            return SendMsg(target, target.GetLength(0), receiveLength);
        }

        private unsafe static PRCMessageResult _sendMsg(EmRpcCmd cmd, IExtensible param, long taskId, bool hasCallback)
        {
            // Editor and desktop get an empty result and nothing is sent, so no callback is ever
            // invoked there; the one registered for this task is dropped.
            if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
                kvCallback.Remove(taskId);
                return SendMsgOnMac(cmd, param);
            }
            // The parameter is serialized separately and carried as bytes in msg.param, so the
            // RPCMessage envelope has the same shape for every command.
            byte[] buffer = SWProtoUtil.Serialize<IExtensible>(param);
            RPCMessage msg = new RPCMessage();
            msg.cmd = cmd;
            msg.param = buffer;
            // Without a callback, flag and taskId keep their RPCMessage defaults.
            if (hasCallback) {
                msg.flag = (int)RPCMessageFlagType.CallBack;
                msg.taskId = taskId;
            }
            if (Application.platform == RuntimePlatform.Android) {
                byte[] target = SWProtoUtil.Serialize<RPCMessage>(msg);
                byte[] bytes = SWJavaCaller.SendMsg(target);
                return SWProtoUtil.Deserialize<PRCMessageResult>(bytes);
            } else {
                // The native call returns a pointer whose first 4 bytes hold the payload length,
                // low byte first, followed by the payload; receiveLength is passed along but not
                // read here. For example, bytes 0x10 0x02 0x00 0x00 give 16 + (2 << 8) = 528, and
                // 528 bytes from sPtr+4 are copied into a managed array before deserializing.
                long[] receiveLength = new long[1];
                byte* sPtr = SendMsg(msg, receiveLength);
                byte b0 = *sPtr;
                byte b1 = *(sPtr+1);
                byte b2 = *(sPtr+2);
                byte b3 = *(sPtr+3);
                int payloadLength = (b3 << 24)
                                  + (b2 << 16)
                                  + (b1 << 8)
                                  + b0;
                byte[] bytearr = new byte[payloadLength];
                Marshal.Copy((IntPtr)(sPtr + 4), bytearr, 0, payloadLength);
                return SWProtoUtil.Deserialize<PRCMessageResult>(bytearr);
            }
        }

        /// <summary>
        /// Returns a new, empty PRCMessageResult; cmd and param are not used.
        /// </summary>
        private static PRCMessageResult SendMsgOnMac(EmRpcCmd cmd, IExtensible param)
        {
            return new PRCMessageResult();
        }

        /// <summary>
        /// Receives the task id it was registered under and the raw reply bytes, passed on
        /// unchanged by Callback.
        /// </summary>
        public delegate void RPCCallback(long taskId, byte[] data);

        public delegate void RPCEventHandler();
    }
}
