// Stand-in for Unity's UnityEngine.Application (with RuntimePlatform, SystemLanguage and UserAuthorization): settings the host sets, log events, level loading.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        internal static void ClearLogHandlers() { logMessageReceived = null; logMessageReceivedThreaded = null; }

        [ThreadStatic] static bool raising;
        static string dataPath;

        /// <summary>
        /// This property is settable here so that the host can choose Android, while Unity's
        /// platform is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.OSXEditor;

        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "UnityPersistentData")).FullName;
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string c = CultureInfo.CurrentUICulture.Name;
                if (!c.StartsWith("zh")) return c.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
                return c.Contains("Hant") || c.EndsWith("TW") || c.EndsWith("HK") || c.EndsWith("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation(); }

        /// <summary>
        /// Every authorization reads as granted here, with no request made, while Unity's answer
        /// depends on what the user allowed.
        /// </summary>
        public static bool HasUserAuthorization(UserAuthorization mode) { return true; }

        public static void LoadLevel(int index) { UnityPlayer.pendingLevel = index; }

        // logMessageReceived hears only the main thread; logMessageReceivedThreaded hears every thread.
        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            var threaded = logMessageReceivedThreaded;
            var main = UnityPlayer.OnMainThread ? logMessageReceived : null;
            if (raising || threaded == null && main == null) return;
            raising = true;
            try
            {
                if (stackTrace == null) stackTrace = new StackTrace(3, true).ToString();
                threaded?.Invoke(condition, stackTrace, type);
                main?.Invoke(condition, stackTrace, type);
            }
            // A thread aborted while it logs (the module's own threads at quit) is not a fault; Unity prints nothing for it.
            catch (Exception e) when (!(e is System.Threading.ThreadAbortException)) { Console.Error.WriteLine(e); }
            finally { raising = false; }
        }
    }
}
