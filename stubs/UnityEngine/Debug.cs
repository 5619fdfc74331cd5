// Stand-in for Unity's UnityEngine.Debug, ILogger and LogType: one line per message on standard output, and the log events.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger logger { get; } = new Logger();

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        public static void LogException(Exception exception)
        {
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        /// <summary>
        /// Draws nothing here, while Unity shows the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(LogType type, object message)
        {
            Emit(type, message == null ? "Null" : message.ToString(), null);
        }

        static void Emit(LogType type, string text, string stackTrace)
        {
            if (!logger.logEnabled) return;
            Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, stackTrace, type);
        }
    }
}
