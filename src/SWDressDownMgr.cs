/*
 * Runs dress-item downloads as a singleton queue. Each URL becomes a task keyed by the MD5 of the
 * URL; the task goes on a waiting list, then moves to a sending list that holds at most three
 * active downloads. When a task reports back, a successful download is loaded as an asset bundle
 * and recorded in the equipment service. Attached objects are then re-equipped and the UI is told
 * on the main thread. Either way the task is dropped and the next waiting one starts. One lock on
 * the instance guards the dictionary and both lists.
 */
using Frankfort.Threading;
using MITEVEX.App.UIAdapter;
using MITEVEX.Kernel;
using EldeBex;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SWDressDownMgr
{
    public delegate void OnDressDownDelegate(bool suc, string name);
    public static OnDressDownDelegate mDressDownCallback;

    /// <summary>
    /// Only TaskNullError and LoadError change how onFail reports; the values start at 1.
    /// </summary>
    public enum SWDressDownFailType
    {
        SWDressDownFailType_None = 1, // 无异常

        SWDressDownFailType_LoadError = 2, //解析Bundle错误
        SWDressDownFailType_DownloadError = 3, //下载失败
        SWDressDownFailType_TaskNullError = 4, //任务is null
    }

    /// <summary>
    /// Private, so GetInstance is the only way to build a manager. mTaskDic is an instance field,
    /// so the null check always passes and all three collections are created.
    /// </summary>
    private SWDressDownMgr()
    {
        if (mTaskDic == null)
        {
            mTaskDic = new Dictionary<string, SWDressDownTask>();
            waitingTasks = new List<SWDressDownTask>();
            sendingTasks = new List<SWDressDownTask>();
        }
    }

    private static SWDressDownMgr mgr;
    private static object mLock = new object();
    /// <summary>
    /// The largest number of tasks allowed in the sending list at once.
    /// </summary>
    private static int MAX_SENDING = 3; //最多同时3个task进行下载

    private Dictionary<string, SWDressDownTask> mTaskDic;

    /// <summary>
    /// Double-checked locking on mLock ensures concurrent first calls create only one manager.
    /// </summary>
    public static SWDressDownMgr GetInstance()
    {
        if (mgr == null)
        {
            lock (mLock)
            {
                if (mgr == null)
                {
                    mgr = new SWDressDownMgr();
                }
            }
        }
        return mgr;
    }

    /// <summary>
    /// Returns false for an empty URL, for a key that cannot be made, or for a URL already queued
    /// or downloading. True means the task was queued, and its download may already have started.
    /// </summary>
    public bool TryDownload(string url, string name)
    {
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }
        var taskKey = SWDressDownTask.GenTaskKeyByUrl(url);
        if (taskKey == null || taskKey == string.Empty)
        {
            SWLogUtil.Error("TryDownload genTaskKey failed, url = " + url);
            return false;
        }

        SWDressDownTask task = null;
        // The check and the insert happen under one lock, so two callers with the same URL cannot
        // both add a task.
        lock (this)
        {
            if (mTaskDic.ContainsKey(taskKey))
            {
                SWLogUtil.Error("TryDownload mTaskDic.ContainsKey has"+url);
                return false;
            }
            task = new SWDressDownTask(url, name);
            task.mDelegate = SWDressDownTaskFinishCallback;

            mTaskDic.Add(taskKey, task);
            waitingTasks.Add(task);
        }
        if (task != null)
        {
            checkAndDownFromWaing();
        }
        return true;
    }
    //新增一个任务的时候，尝试执行任务
    public bool TryDownloadWithGameobj(string url, string name, string type, GameObject gameObj)
    {
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }
        var taskKey = SWDressDownTask.GenTaskKeyByUrl(url);
        if (taskKey == null || taskKey == string.Empty)
        {
            SWLogUtil.Error("TryDownloadWithGameobj genTaskKey failed, url = " + url);
            return false;
        }
        SWDressDownTask task = null;
        // update
        lock (this)
        {
            if (mTaskDic.ContainsKey(taskKey))
            {
                SWLogUtil.Error("TryDownloadWithGameobj mTaskDic.ContainsKey has");
                // A duplicate request still attaches its object to the existing task, so the
                // object is equipped with the rest, yet the call returns false.
                SWDressDownTask existingTask = mTaskDic[taskKey];
                //防止任务被提前释放了
                existingTask.addGameObject(gameObj);
                return false;
            }
            task = new SWDressDownTask(url, name, type);
            task.addGameObject(gameObj);
            task.mDelegate = SWDressDownTaskFinishCallback;

            mTaskDic.Add(taskKey, task);
            waitingTasks.Add(task);
        }
        if (task != null)
        {
            checkAndDownFromWaing();
        }
        return true;
    }

    #region  task operation
    private List<SWDressDownTask> waitingTasks;
    private List<SWDressDownTask> sendingTasks;
    //如果有空位，下载新的任务，否则等待
    private void checkAndDownFromWaing()
    {
        lock (this)
        {
            //开始下载
            while (!isSendingFull())
            {
                if (waitingTasks.Count == 0)
                {
                    break;
                }
                SWDressDownTask task = waitingTasks[0];
                // The task is added to sending before DoGetDress, because a task that fails at
                // once calls back synchronously and clearTaskAndGoOnNext must find it there. The
                // lock is re-entrant, so that nested call does not deadlock.
                sendingTasks.Add(task);
                waitingTasks.RemoveAt(0);
                // start download
                task.DoGetDress();
            }
            SWLogUtil.Info("checkAndDownFromWaing waiting " + waitingTasks.Count + " sending " + sendingTasks.Count);
        }
    }
    //是否有空间下载
    private bool isSendingFull()
    {
        lock (this)
        {
            return sendingTasks.Count >= MAX_SENDING;
        }
    }
    /// <summary>
    /// Runs once per task when its download ends. A success starts an asynchronous bundle load
    /// whose callback records the result, while the task itself is removed right away below.
    /// </summary>
    private void SWDressDownTaskFinishCallback(bool finish, SWDressDownTask task)
    {
        if (task == null)
        {
            SWLogUtil.Error("SWDressDownTaskFinishCallback Error:Task is Null");
            onFail(null, SWDressDownFailType.SWDressDownFailType_TaskNullError);
            return;
        }

        SWLogUtil.Debug("SWDressDownTaskFinishCallback " + finish + " " + task.mName);
        //开始解压
        if (finish == true)
        {
            string bundlePath = SWEquipService.getBundleName(task.mName);
            SWLoadAssetBundle.GetInstance().LoadAssetBundle(bundlePath, (suc) =>
            {//加载文件完毕 suc 是否成功
                if (task == null)
                {
                    SWLogUtil.Error("LoadAssetBundle CallBack Error:Task is Null");
                    onFail(null, SWDressDownFailType.SWDressDownFailType_TaskNullError);
                    return;
                }
                if (suc == false)
                {
                    onFail(task, SWDressDownFailType.SWDressDownFailType_LoadError);
                    return;
                }

                SWServiceManager.getInstance().EquipService.SetEquipFinish(task.mName);
                // Items that are not suits go through checkAndSetSuitHasFinish; suits are marked
                // complete with setSuitEquipFinish.
                if (!SWServiceManager.getInstance().EquipService.isSuitByName(task.mName))
                {
                    SWServiceManager.getInstance().EquipService.checkAndSetSuitHasFinish(task.mName);
                }
                else
                {
                    SWServiceManager.getInstance().EquipService.setSuitEquipFinish(task.mName);
                }

                SWLogUtil.Debug("LoadAssetBundle complete " + task.mName);
                // With no attached objects, only the UI is told; otherwise each object is equipped
                // first and then the UI is told.
                if (task.objLists.Count == 0)
                {
                    SWLogUtil.Debug("LoadAssetBundle complete active" + task.mName);
                    onDressDownFinish(true, task.mName);
                }
                //换装 3d模型先隐藏,销毁了之后，不再进行此操作了
                if (finish && task.objLists.Count > 0)
                {
                    SWLogUtil.Debug("LoadAssetBundle complete deactive" + task.mName);
                    onDressDownFinishDeactive(task);
                    onDressDownFinish(true, task.mName);
                }
            });
        }
        else
        {
            onFail(task, SWDressDownFailType.SWDressDownFailType_DownloadError);
        }

        // This runs right after the load is started, not when it ends, so the download slot is
        // freed while the bundle may still be loading.
        clearTaskAndGoOnNext(task);
    }

    private void clearTaskAndGoOnNext(SWDressDownTask task)
    {
        lock (this)
        {
            // clear task from map
            string taskKey = task.taskKey();
            // The key is recomputed from the URL, which matches the key used when the task was
            // added.
            if (mTaskDic.ContainsKey(taskKey))
            {
                mTaskDic.Remove(taskKey);
            }
            // remove from sending list
            sendingTasks.Remove(task);
            SWLogUtil.Info(string.Format("SWDressDownTaskFinishCallback sendingTasksCnt:{0},taskName:{1},taskCnt:{2}", sendingTasks.Count, task.mName, mTaskDic.Count));
        }
        checkAndDownFromWaing();
    }
    private void onFail(SWDressDownTask task, SWDressDownFailType failType)
    {
        SWLogUtil.Error("SWDressDownMgr onFail " + failType.ToString());
        // A null task can only be reported, so this returns before touching the equipment service.
        if (failType == SWDressDownFailType.SWDressDownFailType_TaskNullError)
        {
            SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARCloud3DDressUp, Em_RPC_Cloud3DDress_KeyReportCode.Error_Download_TaskNull.ToString());
            return;
        }
        else if (failType == SWDressDownFailType.SWDressDownFailType_LoadError)
        {
            SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARCloud3DDressUp, Em_RPC_Cloud3DDress_KeyReportCode.Error_Download_LoadAssetFail.ToString());
        }

        // LoadError and DownloadError both reach this point; DownloadError adds no report here.
        // The item is marked not downloaded and the UI is told of the failure.
        SWServiceManager.getInstance().EquipService.SetEquipNotDownload(task.mName);
        onDressDownFinish(false, task.mName);
    }
    #endregion

    #region main thread callback 
    private void onDressDownFinish(bool suc, string name)
    {
        // UI updates are posted to the main thread. The name of the currently selected dress type
        // is decoded with Encoding.Default, and an empty type name is sent when no type matches.
        SWServiceManager.getInstance().ThreadMgr.MainThread.Post(() =>
        {
            SWLogUtil.Error("onDressDownFinish " + suc + " " + name);
            SWCloud3DDressUpType dressTypeInfo = SWServiceManager.getInstance().EquipService.getDressTypeByName(ProfileSceneController.GetInstance().nowSelectedType);
            if (dressTypeInfo != null)
            {
                string typeName = System.Text.Encoding.Default.GetString(dressTypeInfo.name);
                ProfileSceneController.GetInstance().updateDressDownState(typeName, name, suc);
            }
            else
            {
                ProfileSceneController.GetInstance().updateDressDownState(string.Empty, name, suc);
            }
        });
    }

    // 控制换装 后3d物件显示
    private void onDressDownFinishDeactive(SWDressDownTask task)
    {
        // Posted to the main thread. Every non-null attached object gets the task's type and name
        // equipped, and null entries are only logged.
        SWServiceManager.getInstance().ThreadMgr.MainThread.Post(() =>
        {
            SWLogUtil.Info("SWDressDownTaskFinishCallback task.objLists " + task.objLists.Count);
            foreach (GameObject obj in task.objLists)
            {
                SWLogUtil.Info("SWDressDownTaskFinishCallback SetEquipmentWithTypeAndDetail " + task.mType + " " + task.mName);
                if (obj != null)
                {
                    ProfileManBehaviour.SetEquipmentWithTypeAndDetailCheckType(obj, task.mType, task.mName);
                }
                else
                {
                    SWLogUtil.Error("SWDressDownTaskFinishCallback SetEquipmentWithTypeAndDetail null " + task.mType + " " + task.mName);
                }

            }
        });
    }
    #endregion
}
