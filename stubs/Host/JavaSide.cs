// Stand-in for the native app's Java side (the proxy SWJavaCaller reaches through AndroidJavaClass).
using System;
using System.Collections.Generic;
using System.IO;
using EldeBex;
using MITEVEX.Common;
using ProtoBuf;

namespace Host
{
    public class JavaSide
    {
        readonly string dataDir;
        readonly Dictionary<string, byte[]> queued = new Dictionary<string, byte[]>();
        readonly Dictionary<EmRpcCmd, byte[]> replies = new Dictionary<EmRpcCmd, byte[]>();
        long nextTaskId = 1;

        public JavaSide(string dataDir) { this.dataDir = dataDir; }

        public static JavaSide getProxy() { return (JavaSide)UnityEngine.UnityPlayer.JavaSide; }

        // The module's request: printed, and answered with the reply set for its command.
        public byte[] doCsToJavaHandleCmdSync(byte[] bytes)
        {
            RPCMessage msg = SWProtoUtil.Deserialize<RPCMessage>(bytes);
            if (msg == null) return null;
            Console.WriteLine("module -> app: " + msg.cmd + WireText.Fields(msg.param));
            byte[] data;
            replies.TryGetValue(msg.cmd, out data);
            return SWProtoUtil.Serialize(new PRCMessageResult { data = data ?? new byte[0] });
        }

        public byte[] getCsToJavaReqBuffer(string taskId)
        {
            byte[] bytes;
            if (queued.TryGetValue(taskId, out bytes)) queued.Remove(taskId);
            return bytes;
        }

        public string GetRootDir() { return Folder("root"); }
        public string GetTmpDir() { return Folder("tmp"); }
        public int DeviceInfo_CurrentClientVersion() { return 1; }
        public string DeviceInfo_CurrentOSVersion() { return "Android 10"; }
        public string DeviceInfo_CurrentSoftwareVersion() { return "1.0.0"; }
        public string GetImei() { return "000000000000000"; }

        // Queues a command from the app under a new task id and returns the id.
        public string Queue(EmRpcCmd cmd, IExtensible param)
        {
            string id = (nextTaskId++).ToString();
            queued[id] = SWProtoUtil.Serialize(new RPCMessage { cmd = cmd, param = param == null ? null : SWProtoUtil.Serialize<IExtensible>(param) });
            return id;
        }

        public void SetReply(EmRpcCmd cmd, IExtensible reply) { replies[cmd] = SWProtoUtil.Serialize<IExtensible>(reply); }

        string Folder(string name)
        {
            string path = Path.Combine(dataDir, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
