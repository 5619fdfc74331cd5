using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EldeBex;
using Host;
using MITEVEX.Common;
using MITEVEX.Kernel;
using ProtoBuf;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Test helper: starts the module under the native-app stand-in as stubs/Host does, and plays the app's side.
public static class Module
{
    // One Java side for the whole run: SWJavaCaller keeps the proxy it got first.
    public static readonly JavaSide Java = new JavaSide(Path.Combine(Path.GetTempPath(), "module-tests-" + Guid.NewGuid().ToString("N")));

    // A fresh module each time, as a new app process would have: the old services are shut down and forgotten.
    public static void Start(int frames = 3)
    {
        var services = typeof(SWServiceManager).GetField("mServiceMgr", BindingFlags.NonPublic | BindingFlags.Static);
        if (services.GetValue(null) != null) SWServiceManager.getInstance().UnitServices();
        services.SetValue(null, null);
        UnityPlayer.Reset();
        Java.Sent.Clear();
        Java.Replies.Clear();
        Program.Start(Java);
        UnityPlayer.RunFrames(frames);
    }

    public static void Frames(int n) { UnityPlayer.RunFrames(n); }

    // The app sends a command the way the real app does: queued under a task id, announced by UnitySendMessage.
    public static void Send(EmRpcCmd cmd, IExtensible param = null)
    {
        UnityPlayer.UnitySendMessage("NativeCallProxy", "onObjc_receiveMsg", Java.Queue(cmd, param));
    }

    public static void Reply(EmRpcCmd cmd, IExtensible reply) { Java.SetReply(cmd, reply); }

    public static List<RPCMessage> Sent(EmRpcCmd cmd) { return Java.Sent.Where(m => m.cmd == cmd).ToList(); }

    public static T Payload<T>(RPCMessage msg) where T : class { return SWProtoUtil.Deserialize<T>(msg.param); }

    public static T Last<T>(EmRpcCmd cmd) where T : class
    {
        var sent = Sent(cmd);
        return sent.Count == 0 ? null : Payload<T>(sent[sent.Count - 1]);
    }
}
