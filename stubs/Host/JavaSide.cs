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
        public readonly string DataDir;
        // What the module sent, in order, and the answers set for its requests.
        public readonly List<RPCMessage> Sent = new List<RPCMessage>();
        public readonly Dictionary<EmRpcCmd, byte[]> Replies = new Dictionary<EmRpcCmd, byte[]>();
        readonly Dictionary<string, byte[]> queued = new Dictionary<string, byte[]>();
        long nextTaskId = 1;

        public JavaSide(string dataDir) { DataDir = dataDir; }

        public static JavaSide getProxy() { return (JavaSide)UnityEngine.UnityPlayer.JavaSide; }

        // The module's request: printed, and answered with the reply set for its command.
        public byte[] doCsToJavaHandleCmdSync(byte[] bytes)
        {
            RPCMessage msg = SWProtoUtil.Deserialize<RPCMessage>(bytes);
            if (msg == null) return null;
            Sent.Add(msg);
            Console.WriteLine("module -> app: " + msg.cmd + WireText.Fields(msg.param));
            byte[] data;
            Replies.TryGetValue(msg.cmd, out data);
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

        public void SetReply(EmRpcCmd cmd, IExtensible reply) { Replies[cmd] = SWProtoUtil.Serialize<IExtensible>(reply); }

        string Folder(string name)
        {
            string path = Path.Combine(DataDir, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
