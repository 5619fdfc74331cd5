/*
 * Runs an IEnumerator as a Unity coroutine that can be paused, resumed and stopped, and reports
 * its end through an event. CreateTask creates the single hidden host GameObject with this
 * component if it is missing, and SWTask.Start asks that component to run CallWrapper. CallWrapper
 * waits one frame, then advances the wrapped enumerator once per loop pass and hands each yielded
 * value to Unity. Pause makes the loop yield null each frame without advancing; Stop clears the
 * running flag so the loop exits at its next check. When the loop ends, OnFinished receives true
 * if Stop was called and false if the enumerator simply ran out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SWCommon
{
    public class SWTaskManager : MonoBehaviour
    {
        #region __初始化任务管理容器__
        static SWTaskManager mInstance;
        static void CheckAndInitTaskManager()
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("SWTaskManager");
                mInstance = go.AddComponent<SWTaskManager>();
            }
        }
        #endregion

        #region __创建__
        public static SWTask CreateTask(IEnumerator coroutine)
        {
            CheckAndInitTaskManager();
            return new SWTask(coroutine);
        }
        #endregion

        #region _________轻量级任务相关方法和属性_______
        public class SWTask
        {
            public delegate void FinishedHandler(bool manual);

            IEnumerator mCoroutine;
            bool mRunning;
            bool mPaused;
            bool mStopped;

            /// <summary>
            /// 监听任务执行完毕的通知
            /// </summary>
            public event FinishedHandler OnFinished;

            public SWTask(IEnumerator c)
            {
                mCoroutine = c;
            }

            #region __开始任务__
            public void Start()
            {
                mRunning = true;
                CheckAndInitTaskManager();
                mInstance.StartCoroutine(CallWrapper());
            }
            #endregion

            #region __停止任务__
            public void Stop()
            {
                // Stop does not cut the coroutine short: the loop only sees the cleared flag after
                // Unity resumes it, so if the wrapped enumerator had yielded a two-second wait,
                // OnFinished fires after that wait ends.
                mStopped = true;
                mRunning = false;
            }
            #endregion

            #region __任务回调包装__
            IEnumerator CallWrapper()
            {
                // Code before the first yield runs inside StartCoroutine itself, so this yield
                // pushes the first step of the wrapped enumerator to the next frame; a Stop called
                // in the same frame as Start ends the task without stepping it at all.
                yield return null;
                IEnumerator e = mCoroutine;
                while (mRunning)
                {
                    if (mPaused)
                        yield return null;
                    else
                    {
                        // A null enumerator ends the loop on the first pass, so OnFinished is
                        // raised with false.
                        if (e != null && e.MoveNext())
                        {
                            yield return e.Current;
                        }
                        else
                        {
                            mRunning = false;
                        }
                    }
                }
                // Reached after a natural end or after Stop; a task stopped while paused also
                // arrives here, because the pause branch re-checks the running flag every frame.
                if (OnFinished != null)
                    OnFinished(mStopped);
            }
            #endregion

            #region __任务属性
            public bool Running
            {
                get { return mRunning; }
            }

            public bool Paused
            {
                get { return mPaused; }
            }
            #endregion

            public void Pause() { mPaused = true; }

            public void Resume() { mPaused = false; }
        }
        #endregion
    }
}
