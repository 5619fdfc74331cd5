/*
 * Carries one dress-item download from fetch to bundle file. The bytes come from the image cache
 * service, either later through a callback or straight from the cached file. They are checked
 * against the MD5 the equipment service expects, then written to the bundle path on the IO thread.
 * Outcomes are reported through mDelegate as true or false, which the manager uses to free the
 * slot and start the next task. Missing, empty or mismatching data also clears the URL's cache
 * entry.
 */
using Frankfort.Threading;
using MITEVEX;
using MITEVEX.App.UIAdapter;
using MITEVEX.Common;
using MITEVEX.Kernel;
using EldeBex;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SWDressDownTask
{
    public string mUrl;
    public string mName;
    public string mType;
    //流程控制 
    //需要解析dress的3D物件列表
    public List<GameObject> objLists;
    //回调函数
    public delegate void SWDressDownTaskkDelegate(bool finish, SWDressDownTask task);
    /// <summary>
    /// Set by the manager before DoGetDress; it receives whether the bundle file was written.
    /// </summary>
    public SWDressDownTaskkDelegate mDelegate;

    public SWDressDownTask(string url, string name, string type = null)
    {
        mUrl = url;
        mName = name;
        mType = type;
        objLists = new List<GameObject>();
    }

    private static int MAX_RETRY = 1;

    /// <summary>
    /// The same URL always gives the same key, which the manager uses to reject duplicates. Empty
    /// input or an empty digest gives null.
    /// </summary>
    public static string GenTaskKeyByUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return null;
        }

        var md = SWCryptUtil.Md5String(url);
        if (md.Length == 0)
        {
            return null;
        }
        return md;
    }

    //多次出发下载，需要积累所有物件，下载完成后，执行所有物件需要的行为
    public void addGameObject(GameObject obj)
    {
        // Locks the task because objects may be added while it is already downloading; null
        // objects are only logged.
        lock (this)
        {
            if (obj != null)
            {
                objLists.Add(obj);
            }
            else
            {
                SWLogUtil.Info("addGameObject null");
            }
        }
    }

    //task 的key
    public string taskKey()
    {
        return GenTaskKeyByUrl(mUrl);
    }

    public void DoGetDress()
    {
        // An empty URL fails straight away, calling back before DoGetDress returns.
        if (string.IsNullOrEmpty(mUrl))
        {
            SWLogUtil.Info("DoGetDress param wrong");
            mDelegate(false, this);
            return;
        }
        string dirPath = SWEquipService.getWriteZipPath(mName);
        Download(mUrl, dirPath);
    }

    private void Download(string url, string dir)
    {
        SWLogUtil.Info("SWDressDownTask start " + url + " " + dir);
        // GetImage is given imageCacheServiceCallback to call when the data arrives. An empty path
        // means nothing is ready yet, and this method leaves the rest to that callback.
        var cachePath = SWServiceManager.getInstance().ImageCacheService.GetImage(url, imageCacheServiceCallback);
        if (string.IsNullOrEmpty(cachePath))
        {//侦听下载文件回调
            return;
        }
        var fileName = Path.GetFileName(cachePath); 
        // Only the file name of the returned path is kept, and it is placed under the image folder
        // for "0".
        cachePath = Path.Combine(SWFilePathUtil.PathForImageFolder("0"), fileName);

        // A cached file is read whole and passed to the same callback synchronously, so cached
        // data and fresh downloads go through the same checks below.
        if (File.Exists(cachePath))
        {
            SWLogUtil.Info("SWDressDownTask cache has " + url + " " + cachePath);
            FileStream fileStream = new FileStream(cachePath, FileMode.Open);
            byte[] bytes = new byte[fileStream.Length];
            fileStream.Read(bytes, 0, bytes.Length);
            fileStream.Close();
            imageCacheServiceCallback(url, cachePath, bytes);
        }
        else
        {
            SWLogUtil.Error("SWDressDownTask cache not has " + url + " " + cachePath);
            // No file exists at the path, so the URL's cache entry is cleared, the miss is
            // reported and the task fails.
            SWServiceManager.getInstance().ImageCacheService.ClearCache(url);
            SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARCloud3DDressUp, Em_RPC_Cloud3DDress_KeyReportCode.Error_Download_CachePathNotFound.ToString());
            if (mDelegate != null)
            {
                mDelegate(false, this);
            }
        }
    }
    // 重试次数
    private int retryNum = 0;
    // 重新下载
    private void doRetry()
    {
        if (retryNum < MAX_RETRY)
        {
            retryNum += 1;
            SWLogUtil.Error("imageCacheServiceCallback retry " + mUrl + " " + retryNum);
            DoGetDress();
        }
    }
    //处理下载文件
    private void imageCacheServiceCallback(string urlFormatted, string path, byte[] data)
    {
        SWLogUtil.Error("SWDressDownTask download finish " + urlFormatted + " " + path);
        try
        {
            // Empty data counts as a failed download: it is reported, the cache entry is cleared
            // and the task fails.
            if (data == null || data.Length == 0)
            {
                SWLogUtil.Error("SWDressDownTask download but data is null " + urlFormatted);
                SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARCloud3DDressUp, Em_RPC_Cloud3DDress_KeyReportCode.Error_DownLoad_Fail.ToString());
                SWServiceManager.getInstance().ImageCacheService.ClearCache(mUrl);
                if (mDelegate != null)
                {
                    mDelegate(false, this);
                }
                return;
            }

            string hash = SWServiceManager.getInstance().EquipService.getMd5ByName(mName);
            string hashFromData = SWCryptUtil.MD5Bytes(data);
            SWLogUtil.Info("imageCacheServiceCallback md5 hash compare " + hash + " " + hashFromData);
            // The expected hash comes from the equipment service by item name. The strings are
            // compared exactly, so a case difference between the two digests also fails.
            if (hash != hashFromData)
            {
                SWLogUtil.Error("imageCacheServiceCallback md5 hash fail " + hash + " " + hashFromData);
                SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARCloud3DDressUp, Em_RPC_Cloud3DDress_KeyReportCode.Error_DownLoad_HashFail.ToString());
                SWServiceManager.getInstance().ImageCacheService.ClearCache(mUrl);
                if (mDelegate != null)
                {
                    mDelegate(false, this);
                }
                return;
            }

            var threadMgr = SWServiceManager.getInstance().ThreadMgr;
            // Paths are built on the main thread, the file is written on the IO thread and the
            // result is posted back to the main thread, so mDelegate and the manager's next step
            // run there.
            threadMgr.MainThread.Post(() =>
            {
                string file = SWEquipService.getWriteZipPath(mName);
                string decompressDir = SWEquipService.getEquipBundlePath();
                string destBundleName = SWEquipService.getBundleName(mName);
                string destDir = Path.Combine(decompressDir, destBundleName);
                SWLogUtil.Debug("decompressDir:" + decompressDir + ", destBundleName:" + destBundleName + ",destDir" + destDir);
                threadMgr.IOThread.Post(() =>
                {
                    // Writes the downloaded bytes as-is to the bundle path under the equipment
                    // bundle folder; a write that fails reports the task as failed.
                    bool written = true;
                    try
                    {
                        File.WriteAllBytes(destDir, data);
                    }
                    catch (Exception e)
                    {
                        SWLogUtil.Error("imageCacheServiceCallback write exception " + e.ToString());
                        written = false;
                    }
                    threadMgr.MainThread.Post(() =>
                     {
                         // use callback to continue next tasks
                         if (mDelegate != null)
                         {
                             mDelegate(written, this);
                         }
                     });
                });
            });
        }
        catch (Exception e)
        {
            SWLogUtil.Info("imageCacheServiceCallback exception " + e.ToString());
            if (mDelegate != null)
            {
                mDelegate(false, this);
            }
        }
    }
}
