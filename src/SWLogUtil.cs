/*
 * Formats each message with an optional tag and a level from 0 (Debug) to 3 (Error), then either
 * queues it on a shared worker thread or writes it directly. That thread is created on the first
 * write. One lock guards both its creation and AbortLogThread, whose flag keeps later writes from
 * starting a new one.
 */
using MITEVEX.Common;

/// <summary>
/// The module's log. Lines are handed to a worker thread named "logThread", which writes them
/// through UnityEngine.Debug, so a caller never waits on the log; after AbortLogThread, lines are
/// written at once.
/// </summary>
public static class SWLogUtil
{
    public const string PerformanceTag = "Performance";

    private static SWWorkThread logThread_;
    private static bool aborted_ = false;
    private static readonly object lock_ = new object();

    public static void Debug(string msg) { Write(0, null, msg); }
    public static void Debug(string tag, string msg) { Write(0, tag, msg); }
    public static void Info(string msg) { Write(1, null, msg); }
    public static void Info(string tag, string msg) { Write(1, tag, msg); }
    public static void Warn(string msg) { Write(2, null, msg); }
    public static void Warn(string tag, string msg) { Write(2, tag, msg); }
    public static void Error(string msg) { Write(3, null, msg); }
    public static void Error(string tag, string msg) { Write(3, tag, msg); }

    public static void AbortLogThread()
    {
        lock (lock_)
        {
            aborted_ = true;
            if (logThread_ != null)
                logThread_.AbortThreadedWork();
            logThread_ = null;
        }
    }

    private static void Write(int level, string tag, string msg)
    {
        // Tag "Net" with message "ok" gives "[Net] ok"; a null tag leaves the message alone.
        string line = (tag == null ? "" : "[" + tag + "] ") + msg;
        SWWorkThread thread;
        lock (lock_)
        {
            if (logThread_ == null && !aborted_)
            {
                logThread_ = new SWWorkThread("logThread");
                logThread_.Init();
            }
            // The thread is taken under the lock but posted to after it, so Post runs without
            // holding the lock.
            thread = logThread_;
        }
        if (thread == null || thread.isAbort)
            Output(level, line);
        else
            thread.Post(() => Output(level, line));
    }

    private static void Output(int level, string line)
    {
        // Levels 0 and 1 both go to Debug.Log.
        if (level == 3)
            UnityEngine.Debug.LogError(line);
        else if (level == 2)
            UnityEngine.Debug.LogWarning(line);
        else
            UnityEngine.Debug.Log(line);
    }
}
