/*
 * Runs work on named background threads or on the Unity main thread, and routes completion
 * callbacks back. An SWWorkThread keeps a queue of SWThreadTask objects plus a semaphore that
 * counts them; Post enqueues a task and releases the semaphore, and ExecuteThreadedWork waits,
 * dequeues under the same lock and runs each task outside it. SWMainThread hands tasks to
 * Loom.DispatchToMainThread instead of queueing them. SWThreadMgr builds the IO and dispatch
 * workers, and SWThreadTaskhelper picks a thread by ThreadType through SWServiceManager, falling
 * back to the main thread. Post returns an id from SWTaskIdMgr, or 0 when it refuses the task.
 */
using System.Collections.Generic;
using System.Threading;
using MITEVEX.Kernel;
namespace MITEVEX.Common
{
    /// <summary>
    /// Hands out task ids from one process-wide counter that starts at 0; the lock keeps each id
    /// distinct across threads.
    /// </summary>
    internal static class SWTaskIdMgr
    {
        private static long taskId = 0;
        private static object taskIdLock = new object();

        public static long GetTaskId()
        {
            long ret = 0;
            lock (taskIdLock)
            {
                ret = taskId++;
            }
            return ret;
        }
    }

    /// <summary>
    /// Result passed to Finish. Excute always supplies the defaults: success, error code 0 and no
    /// argument.
    /// </summary>
    public class SWThreadTaskResultArg
    {
        public bool result_ = true;
        public int errorCode_ = 0;
        public object objArg_ = null;
    }

    public class SWThreadTask
    {
        //task是否执行完成
        public bool IsFinish_ = false;
        //是否正在执行
        public bool IsExcuting_ = false;

        public Frankfort.Threading.ThreadDispatchDelegate funcClosure_;

        public SWThreadTask() { }

        /// <summary>
        /// If funcClosure_ throws, IsExcuting_ stays true and Finish is never reached, so IsFinish_
        /// stays false.
        /// </summary>
        public virtual void Excute()
        {
            IsExcuting_ = true;
            if (funcClosure_ != null)
            {
                funcClosure_();
            }
            IsExcuting_ = false;
            SWThreadTaskResultArg result = new SWThreadTaskResultArg();
            Finish(result);
        }

        public virtual void Finish(SWThreadTaskResultArg arg)
        {
            IsFinish_ = true;
        }
    }

    /// <summary>
    /// A task whose Finish delivers the default result to callBack_, either on the main thread or
    /// on a chosen worker.
    /// </summary>
    public class SWCallbackThreadTask : SWThreadTask
    {
        //回调函数
        public Frankfort.Threading.ThreadDispatchDelegateArg callBack_;
        public SWWorkThread callbackThread_ = null;//回调所在的线程,为null是在主线程里

        public SWCallbackThreadTask()
        {

        }

        public override void Excute()
        {
            IsExcuting_ = true;
            if (funcClosure_ != null)
            {
                funcClosure_();
            }
            IsExcuting_ = false;

            SWThreadTaskResultArg result = new SWThreadTaskResultArg();

            Finish(result);
        }

        /// <summary>
        /// A non-null callbackThread_ receives the callback as a new queued task, so it runs after
        /// whatever is already queued on that worker. The result argument is captured together with
        /// the callback.
        /// </summary>
        public override void Finish(SWThreadTaskResultArg arg)
        {
            IsFinish_ = true;
            if (callBack_ != null)
            {
                if (callbackThread_ == null)
                {
                    Loom.DispatchToMainThread(callBack_, arg, false, true);
                }
                else
                {
                    callbackThread_.Post(callBack_, arg);
                }
            }

        }
    }

    /// <summary>
    /// A single consumer thread fed by a queue. tasks_ is touched only under lock(this); the worker
    /// waits on semaphore_ outside that lock, so Post is not blocked while the queue is empty.
    /// </summary>
    public class SWWorkThread
    {
        private bool isAborted_ = false;

        private System.Collections.Generic.Queue<SWThreadTask> tasks_;

        private System.Threading.Semaphore semaphore_;

        private System.Threading.Thread thread_;

        private string name_ = "SWWorkThread";

        private long taskNum_ = 0;//统计发送到该线程中任务个数

        private long taskMaxCost_ = 0;//单个任务最长耗时时间

        public SWWorkThread(string name)
        {
            name_ = name;
        }

        public bool isAbort
        {
            get { return isAborted_; }
        }

        public string name
        {
            get { return name_; }
        }

        private void Log(string msg)
        {
            if (name_ == "logThread") return;

            SWLogUtil.Info(SWLogUtil.PerformanceTag, "SWWorkThread:" + name_ + " " + msg);
        }

        private void Warning(string msg)
        {
            if (name_ == "logThread") return;

            SWLogUtil.Error(SWLogUtil.PerformanceTag, "SWWorkThread:" + name_ + " " + msg);
        }

        /// <summary>
        /// Calling Init again does nothing once thread_ exists. The semaphore starts at 0, so the
        /// new thread blocks until the first Post.
        /// </summary>
        public void Init()
        {
            lock (this)
            {
                if (thread_ != null)
                    return;

                tasks_ = new Queue<SWThreadTask>();
                // The semaphore counts pending tasks with no cap below int.MaxValue, so a burst of
                // posts cannot make Release throw.
                semaphore_ = new Semaphore(0, int.MaxValue);

                thread_ = Loom.StartSingleThread(ExecuteThreadedWork, ThreadPriority.Normal, true);
                thread_.Name = name_;

                SWLogUtil.Info("thread_ : Name:" + name_ + " thread_.ManagedThreadId:" + thread_.ManagedThreadId);
            }
        }


        /// <summary>
        /// Refuses null tasks, and any post after AbortThreadedWork, by returning 0. The id is
        /// taken before locking, so when threads race, id order need not match queue order.
        /// </summary>
        public long Post(SWThreadTask task)
        {
            if (task == null) { return 0; }
            if (isAborted_) { return 0; }

            long ret = SWTaskIdMgr.GetTaskId();

            lock (this)
            {
                // Initialises lazily when Post comes before Init. lock(this) is re-entrant, so
                // Init taking the same lock does not deadlock.
                if (tasks_ == null)
                    Init();
                tasks_.Enqueue(task);
                // One release per enqueued task keeps the semaphore count equal to the queue
                // length, apart from the extra release in AbortThreadedWork.
                semaphore_.Release();
                
                // If the worker thread has ended without an abort, a fresh thread is started on
                // the same loop. Queued tasks and the semaphore count carry over to it.
                if (isAborted_==false &&
                    thread_!=null &&
                    thread_.IsAlive == false)
                {
                    thread_ = Loom.StartSingleThread(ExecuteThreadedWork, ThreadPriority.Normal, true);
                    thread_.Name = name_;                    
                }
            }

            return ret;
        }

        public long Post(Frankfort.Threading.ThreadDispatchDelegate func)
        {
            if (func == null) { return 0; }

            long ret = 0;
            lock (this)
            {
                SWThreadTask task = new SWThreadTask();
                task.funcClosure_ = func;
                ret = Post(task);
            }
            return ret;
        }

        /// <summary>
        /// arg is captured by the closure, so func receives the value passed now when the task
        /// later runs.
        /// </summary>
        public long Post(Frankfort.Threading.ThreadDispatchDelegateArg func, object arg)
        {
            if (func == null) { return 0; }

            return Post(
                delegate()
                {
                    func(arg);
                }
                );
        }

        //This function is executing on the thread to perform the work to be treaded
        public void ExecuteThreadedWork()
        {
            while (isAborted_ == false)
            {
                SWThreadTask task = null;

                // Blocks until a Post or AbortThreadedWork releases the semaphore. The abort check
                // right after it stops the wake-up from an abort being treated as a task.
                semaphore_.WaitOne();
                if (isAborted_) break;

                lock (this)
                {
                    // The dequeue is done under lock(this) because Post enqueues from other
                    // threads. The task then runs after the lock is released, so a slow task never
                    // blocks posting.
                    task = tasks_.Dequeue();
                    
                    
                    if (task == null)
                    {
                        continue;
                    }
                }
                if (task != null)
                {
                    //统计单个任务用时
                    long startTime = (long)SWTimeUtil.GetCurrentMillisecond();
                    task.Excute();
                    // Elapsed wall time in milliseconds. For example, a task started at 5000 and
                    // ended at 6200 costs 1200, which exceeds 1000 and logs a warning with the
                    // running count and the largest cost so far.
                    long taskCostTime = ((long)SWTimeUtil.GetCurrentMillisecond() - startTime);
                    ++taskNum_;
                    if (taskMaxCost_ < taskCostTime)
                    {
                        taskMaxCost_ = taskCostTime;
                    }

                    //单个任务用时超过1s
                    if (taskCostTime > 1000)
                    {
                        Warning("taskNum:" + taskNum_ + " taskCost:" + taskCostTime + " maxCost:" + taskMaxCost_);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the abort flag, then releases the semaphore once so a worker blocked in WaitOne
        /// wakes, sees isAborted_ and leaves its loop. Tasks still in the queue are not run.
        /// </summary>
        public void AbortThreadedWork()
        {
            SWLogUtil.Info("AbortThreadedWork:thread.name:" + name_);
            
            isAborted_ = true;
            if (semaphore_ != null)
            {
                semaphore_.Release();
                semaphore_.Close();
            }

            // A thread that is still running is forcibly aborted only on mobile platforms;
            // elsewhere it is left to exit through the flag.
            if (UnityEngine.Application.isMobilePlatform)
            {
                if(thread_ != null && thread_.IsAlive)
                    thread_.Abort();
            }
            // Post checks isAborted_ first, so clearing thread_ does not let a later Post restart
            // the worker.
            thread_ = null;
        }

    }

    /// <summary>
    /// The main-thread counterpart of SWWorkThread, with the same Post overloads. Tasks go to
    /// Loom.DispatchToMainThread, and there is no abort.
    /// </summary>
    public class SWMainThread
    {
        private string name_ = "SWMainThread";
        public string name
        {
            get { return name_; }
        }

        public SWMainThread() { }

        public void Init() { }

        public long Post(SWThreadTask task)
        {
            if (task == null) { return 0; }

            long ret = SWTaskIdMgr.GetTaskId();
			Loom.DispatchToMainThread (() => {
				task.Excute ();
			}, false, true);
            return ret;
        }

        public long Post(Frankfort.Threading.ThreadDispatchDelegate func)
        {
            if (func == null) { return 0; }

            long ret = 0;

            SWThreadTask task = new SWThreadTask();
            task.funcClosure_ = func;
            ret = Post(task);

            return ret;
        }

        public long Post(Frankfort.Threading.ThreadDispatchDelegateArg func, object arg)
        {
            if (func == null) { return 0; }

            return Post(
                delegate()
                {
                    func(arg);
                }
                );
        }
    }

    /// <summary>
    /// Owns the main-thread wrapper and the two named workers. threads_ lists the workers so UnInit
    /// can abort each one.
    /// </summary>
    public class SWThreadMgr
    {
        private SWMainThread mainThread_;

        private SWWorkThread ioThread_;//用来做本地IO及配置表初始化

        private SWWorkThread dispatchThread_;//用来做dispatch

        private IList<SWWorkThread> threads_;

        public SWThreadMgr() { }

        public void Init()
        {
            mainThread_ = new SWMainThread();
            threads_ = new List<SWWorkThread>();

            ioThread_ = new SWWorkThread("ioThread_");
            threads_.Add(ioThread_);
            ioThread_.Init();

            dispatchThread_ = new SWWorkThread("dispatchThread_");
            threads_.Add(dispatchThread_);
            dispatchThread_.Init();

        }

        /// <summary>
        /// Requires Init first, because threads_ is created there. Aborts the IO and dispatch
        /// workers, then the log thread.
        /// </summary>
        public void UnInit()
        {
            abortAllThreads();
        }

        public SWWorkThread IOThread
        {
            get { return ioThread_; }
        }

        public SWWorkThread DispatchThread
        {
            get { return dispatchThread_; }
        }

        public SWMainThread MainThread
        {
            get { return mainThread_; }
        }

        private void abortAllThreads()
        {
            foreach (SWWorkThread thread in threads_)
            {
                thread.AbortThreadedWork();
            }
            SWLogUtil.AbortLogThread();
        }
    }

    /// <summary>
    /// Routes a ThreadType to a thread held by SWServiceManager's ThreadMgr.
    /// </summary>
    internal class SWThreadTaskhelper
    {
        public enum ThreadType
        {
            MainThread = 0,
            IOThread = 1,
            DispatchThread = 2,
        }

        /// <summary>
        /// MainThread, an unknown enum value, or a worker that ThreadMgr has not yet created all
        /// give null from GetWorkThread, and the task then goes to the main thread.
        /// </summary>
        public static long DispatchThreadTask(ThreadType threadType, SWThreadTask task)
        {
            SWWorkThread thread = GetWorkThread(threadType);
            if (thread == null)
            {
                return DispatchThreadTask(SWServiceManager.getInstance().ThreadMgr.MainThread, task);
            }
            return DispatchThreadTask(thread, task);
        }

        public static long DispatchThreadTask(ThreadType threadType, Frankfort.Threading.ThreadDispatchDelegate func)
        {
            SWWorkThread thread = GetWorkThread(threadType);
            if (thread == null)
            {
                return DispatchThreadTask(SWServiceManager.getInstance().ThreadMgr.MainThread, func);
            }
            return DispatchThreadTask(thread, func);
        }

        public static long DispatchThreadTask(ThreadType threadType, Frankfort.Threading.ThreadDispatchDelegateArg func, object arg)
        {
            SWWorkThread thread = GetWorkThread(threadType);
            if (thread == null)
            {
                return DispatchThreadTask(SWServiceManager.getInstance().ThreadMgr.MainThread, func, arg);
            }
            return DispatchThreadTask(thread, func, arg);
        }

        private static SWWorkThread GetWorkThread(ThreadType threadType)
        {
            switch (threadType)
            {
                case ThreadType.IOThread:
                    return SWServiceManager.getInstance().ThreadMgr.IOThread;
                case ThreadType.DispatchThread:
                    return SWServiceManager.getInstance().ThreadMgr.DispatchThread;
                case ThreadType.MainThread:
                    return null;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// These overloads take the concrete thread class, so the public methods choose
        /// SWWorkThread.Post or SWMainThread.Post at compile time; the two classes share no base
        /// type.
        /// </summary>
        private static long DispatchThreadTask(SWWorkThread thread, SWThreadTask task)
        {
            return thread.Post(task);
        }

        private static long DispatchThreadTask(SWMainThread thread, SWThreadTask task)
        {
            return thread.Post(task);
        }

        private static long DispatchThreadTask(SWWorkThread thread, Frankfort.Threading.ThreadDispatchDelegate func)
        {
            return thread.Post(func);
        }

        private static long DispatchThreadTask(SWMainThread thread, Frankfort.Threading.ThreadDispatchDelegate func)
        {
            return thread.Post(func);
        }

        private static long DispatchThreadTask(SWWorkThread thread, Frankfort.Threading.ThreadDispatchDelegateArg func, object arg)
        {
            return thread.Post(func, arg);
        }

        private static long DispatchThreadTask(SWMainThread thread, Frankfort.Threading.ThreadDispatchDelegateArg func, object arg)
        {
            return thread.Post(func, arg);
        }



    }
}
