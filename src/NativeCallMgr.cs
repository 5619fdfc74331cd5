/*
 * Receives a task id from native code as a string, fetches the bytes stored for that task through
 * the platform's bridge, and passes them to SWUnityCallee.DispatchMsg. Empty or unparsable ids and
 * empty payloads are logged and dropped.
 */
using System;
using MITEVEX.Common;
using UnityEngine;

public class NativeCallMgr : SWBaseMononBehaviour {
    public unsafe void onObjc_receiveMsg(string taskId)
    {
        SWLogUtil.Debug($"{TAG} onObjc_receiveMsg, taskId:{taskId}");
        if (String.IsNullOrEmpty(taskId))
        {
            return;
        }

        long taskIdVal = -1;
        var isParseSuccess = long.TryParse(taskId, out taskIdVal);
        if (!isParseSuccess)
        {
            SWLogUtil.Debug($"{TAG} onObjc_receiveMsg parse taskId failed");
            return;
        }
        // Android returns a managed byte array directly; other platforms return a native pointer
        // whose first 4 bytes hold the payload length.
        if (Application.platform == RuntimePlatform.Android)
        {
            var retBytes = SWJavaCaller.GetTask(taskIdVal);
            if (retBytes == null || retBytes.Length <= 0)
            {
                SWLogUtil.Debug($"{TAG} onObjc_receiveMsg retBytes is zero, taskId:{taskId}");
                return;
            }
            SWUnityCallee.DispatchMsg(taskIdVal, retBytes);
        }
        else
        {
            var len = new long[1];
            var dataPtr = SWUnityCallee.GetTask(taskIdVal, len);
            var byte0 = dataPtr[0];
            var byte1 = dataPtr[1];
            var byte2 = dataPtr[2];
            var byte3 = dataPtr[3];

            // The length is little-endian: the bytes 0x10, 0x02, 0x00, 0x00 give 0x0210 = 528.
            int byteLen = (byte3 << 24) + (byte2 << 16) + (byte1 << 8) + byte0;
            if (byteLen == 0)
            {
                SWLogUtil.Debug($"{TAG} onObjc_receiveMsg data len is zero, taskId:{taskId}");
                return;
            }
            var retBytes = new byte[byteLen];
            // The copy starts after the 4-byte length prefix, so exactly byteLen payload bytes
            // reach managed memory.
            System.Runtime.InteropServices.Marshal.Copy((IntPtr)(dataPtr + 4), retBytes, 0, byteLen);
            
            SWUnityCallee.DispatchMsg(taskIdVal, retBytes);
        }
    }
}
