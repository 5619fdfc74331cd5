// Stand-in for the Loom multithreading plug-in (Frankfort): starts worker threads and runs dispatched calls on the main thread, frame by frame.
using System;
using System.Collections.Generic;
using System.Threading;
using Frankfort.Threading;
using UnityEngine;

public static class Loom
{
    static readonly Queue<Action> queue = new Queue<Action>();
    static LoomDispatcher dispatcher;
    internal static Thread mainThread;
    [ThreadStatic] static bool isWorker;

    public static Thread StartSingleThread(ThreadStart start, System.Threading.ThreadPriority priority, bool runInBackground)
    {
        EnsureDispatcher();
        Thread t = new Thread(() => { isWorker = true; start(); });
        t.Priority = priority;
        t.IsBackground = runInBackground;
        t.Start();
        return t;
    }

    public static void DispatchToMainThread(ThreadDispatchDelegate call, bool waitForExecution, bool safeMode)
    {
        Dispatch(() => call(), waitForExecution, safeMode);
    }

    public static void DispatchToMainThread(ThreadDispatchDelegateArg call, object arg, bool waitForExecution, bool safeMode)
    {
        Dispatch(() => call(arg), waitForExecution, safeMode);
    }

    // safeMode logs an exception from the call instead of letting it escape the frame; waitForExecution
    // blocks the caller until the call has run (at once when called on the main thread).
    static void Dispatch(Action call, bool waitForExecution, bool safeMode)
    {
        EnsureDispatcher();
        Action run = !safeMode ? call : () => { try { call(); } catch (Exception e) { Debug.LogError(e); } };
        if (waitForExecution && Thread.CurrentThread == mainThread) { run(); return; }
        ManualResetEvent done = waitForExecution ? new ManualResetEvent(false) : null;
        lock (queue) queue.Enqueue(done == null ? run : () => { try { run(); } finally { done.Set(); } });
        if (done != null) done.WaitOne();
    }

    // Only non-worker threads create the dispatcher object, again after it was destroyed.
    static void EnsureDispatcher()
    {
        if (isWorker || dispatcher != null) return;
        GameObject go = new GameObject("[Loom]");
        UnityEngine.Object.DontDestroyOnLoad(go);
        dispatcher = go.AddComponent<LoomDispatcher>();
    }

    // Runs what was queued before this frame; calls queued meanwhile wait for the next frame.
    internal static void RunQueued()
    {
        mainThread = Thread.CurrentThread;
        Action[] calls;
        lock (queue) { calls = queue.ToArray(); queue.Clear(); }
        foreach (Action a in calls) a();
    }
}

internal class LoomDispatcher : MonoBehaviour
{
    void Update() { Loom.RunQueued(); }
}
