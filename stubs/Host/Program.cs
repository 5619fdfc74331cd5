// Stand-in for the native phone app: starts the module as the Android app and Unity's player would,
// and plays a script of commands against it.
using System;
using System.IO;
using EldeBex;
using Newtonsoft.Json;
using ProtoBuf;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Host.exe <data folder> <script file>");
                return 2;
            }
            var java = new JavaSide(Path.GetFullPath(args[0]));
            Start(java);

            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(args[1]))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                Console.WriteLine("> " + line);
                try
                {
                    switch (parts[0])
                    {
                        case "send":
                            string id = java.Queue(Cmd(parts[1]), parts.Length > 2 ? Contract(parts[2]) : null);
                            UnityPlayer.UnitySendMessage("NativeCallProxy", "onObjc_receiveMsg", id);
                            break;
                        case "reply":
                            java.SetReply(Cmd(parts[1]), Contract(parts[2]));
                            break;
                        case "frames": UnityPlayer.RunFrames(int.Parse(parts[1])); break;
                        case "focus": UnityPlayer.Focus(bool.Parse(parts[1])); break;
                        case "quit": UnityPlayer.Quit(); break;
                        default: throw new FormatException("unknown step " + parts[0]);
                    }
                }
                catch (Exception e) when (e is FormatException || e is JsonException || e is ArgumentException || e is IndexOutOfRangeException)
                {
                    Console.Error.WriteLine(args[1] + ":" + lineNo + ": " + e.Message);
                    return 1;
                }
            }
            return 0;
        }

        // Starts the player as the Android app does: scene 0 holds SWInitScene, which loads scene 1 with SWInitEntrance.
        public static void Start(JavaSide java)
        {
            Directory.CreateDirectory(java.DataDir);
            Application.platform = RuntimePlatform.Android;
            Application.persistentDataPath = java.DataDir;
            UnityPlayer.JavaSide = java;
            UnityPlayer.RegisterScene(0, () => new GameObject("SWInitScene").AddComponent<SWInitScene>());
            UnityPlayer.RegisterScene(1, () => new GameObject("SWInitEntrance").AddComponent<SWInitEntrance>());
            UnityPlayer.Start(0);
        }

        static EmRpcCmd Cmd(string name) { return (EmRpcCmd)Enum.Parse(typeof(EmRpcCmd), name); }

        // "<contract type> <JSON>": a contract of src/EldeBex filled from JSON.
        static IExtensible Contract(string text)
        {
            string[] parts = text.Split(new[] { ' ' }, 2);
            Type type = typeof(RPCMessage).Assembly.GetType("EldeBex." + parts[0]);
            if (type == null) throw new FormatException("no contract EldeBex." + parts[0]);
            return (IExtensible)JsonConvert.DeserializeObject(parts.Length > 1 ? parts[1] : "{}", type);
        }
    }
}
