/*
 * Serves images from a disk cache and downloads the ones it lacks. GetImage answers at once with a
 * stored path when the key-value store has one. Otherwise it gets a client from
 * SWDownloadTaskManager, downloads asynchronously, writes the bytes to a file named by the URL's
 * hash, records that path, and lets the manager call the waiting callbacks. Each finished
 * download, successful or not, asks the manager for the next queued URL and starts it through
 * getImageContinue, so queued requests drain one per completion. GetFormattedUrl builds the URL
 * strings that the cache is keyed on.
 */
using MITEVEX.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using MITEVEX.Kernel;
using System.Net;
using System.IO;

namespace MITEVEX.Kernel
{
    public class SWImageCacheService : SWBaseService
    {
        public delegate void imageDownloaded(string url, string localPath);

        private const long MAX_PIC_LENGTH = 1024 * 1024; //1MB

        private SWDBKVStorage mImagePathDB;

        private SWDownloadTaskManager mDownloadManager;

        public SWImageCacheService()
        {
            init();
        }

        private void init()
        {
            mImagePathDB = new SWDBKVStorage("ImagePathCache", "0");
            SWFilePathUtil.PathForImageFolder("0");
            mDownloadManager = new SWDownloadTaskManager();
        }

        /// <summary>
        /// Starts one queued download, and its completion starts the next. The default pair, with a
        /// null key and a null client, means the manager had nothing to start. Each call returns
        /// once DownloadDataAsync is issued, so the next link runs from a later completion event
        /// rather than deeper on the stack.
        /// </summary>
        private void getImageContinue(KeyValuePair<string, SWExtendedWebClient> nextTask)
        {
            if (default(KeyValuePair<string, SWExtendedWebClient>).Equals(nextTask))
            {
                return;
            }
            SWExtendedWebClient webClient = nextTask.Value;
            string urlFormatted = nextTask.Key;
            SWLogUtil.Info("getImageContinue urlFormatted:" + urlFormatted);
            webClient.DownloadDataCompleted += (object sender, DownloadDataCompletedEventArgs e) =>
            {
                try
                {
                    string path = getImagePath(urlFormatted);
                    // On a failed or cancelled download, reading e.Result throws, so control
                    // reaches the catch and the callbacks get an empty path and null data.
                    if (e.Error == null && e.Result != null)
                    {
                        using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                        {
                            fileStream.Seek(0, SeekOrigin.Begin);
                            fileStream.Write(e.Result, 0, e.Result.Length);
                        }

                        mImagePathDB.SetValue(GetFormattedUrlKey(urlFormatted), path);
                    }

                    mDownloadManager.NotifyDownloadFinish(urlFormatted, path, e.Result);
                }
                catch (Exception ex)
                {
                    mDownloadManager.NotifyDownloadFinish(urlFormatted, string.Empty, null);
                    SWLogUtil.Error("getImageContinue" + ex);
                }

                // Runs after success and failure alike, so one bad download does not stop the
                // queue.
                try
                {
                    KeyValuePair<string, SWExtendedWebClient> continueTask = mDownloadManager.GetSWExtendWebClientContinue();
                    getImageContinue(continueTask);
                }
                catch (Exception ex)
                {
                    SWLogUtil.Error("getImageContinue continue" + ex);
                }
            };
            webClient.DownloadDataAsync(new Uri(urlFormatted));
        }

        /// <summary>
        /// Does nothing unless the store has a path for the URL. It then deletes the entry and the
        /// file at getImagePath's location, which is recomputed here rather than read from the
        /// store.
        /// </summary>
        public void ClearCache(string formattedUrl)
        {
            if (string.IsNullOrEmpty(formattedUrl))
            {
                return;
            }
            string formattedKey = GetFormattedUrlKey(formattedUrl);
            string cachePath = mImagePathDB.GetValue(formattedKey);
            if (string.IsNullOrEmpty(cachePath))
            {
                return;
            }
            mImagePathDB.DeleteValue(formattedKey);
            string imagePath = this.getImagePath(formattedUrl);
            SWLogUtil.Debug("ClearCache " + formattedUrl + " " + imagePath);
            if (File.Exists(imagePath))
            {
                File.Delete(imagePath);
            }
        }

        /// <summary>
        /// Returns the cached path on a hit without calling callback. Returns string.Empty for an
        /// empty URL or once a download has started, and null when the manager gave no client; in
        /// that case the request stays queued and callback runs when a later completion starts it.
        /// </summary>
        public string GetImage(string formattedUrl, SWDownloadTaskManager.DownloadSucHandler callback)
        {
            if (string.IsNullOrEmpty(formattedUrl))
            {
                return string.Empty;
            }
            string formattedUrlKey = GetFormattedUrlKey(formattedUrl);
            string cachePath = mImagePathDB.GetValue(formattedUrlKey);
            if (!string.IsNullOrEmpty(cachePath))
            {
                return cachePath;
            }
            string requestUrl = formattedUrl;
            SWExtendedWebClient webClient = mDownloadManager.GetSWExtendWebClient(requestUrl, callback);
            if (webClient == null)
            {
                return null;
            }
            webClient.DownloadDataCompleted += (object sender, DownloadDataCompletedEventArgs e) =>
            {
                try
                {
                    string path = getImagePath(formattedUrl);
                    if (e.Error == null && e.Result != null)
                    {
                        using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                        {
                            fileStream.Seek(0, SeekOrigin.Begin);
                            fileStream.Write(e.Result, 0, e.Result.Length);
                        }

                        mImagePathDB.SetValue(formattedUrlKey, path);
                    }

                    mDownloadManager.NotifyDownloadFinish(formattedUrl, path, e.Result);
                }
                catch (Exception ex)
                {
                    mDownloadManager.NotifyDownloadFinish(formattedUrl, string.Empty, null);
                    SWLogUtil.Error("GetImage" + ex);
                }

                try
                {
                    KeyValuePair<string, SWExtendedWebClient> continueTask = mDownloadManager.GetSWExtendWebClientContinue();
                    getImageContinue(continueTask);
                }
                catch (Exception ex)
                {
                    SWLogUtil.Error("GetImage continue" + ex);
                }
            };
            webClient.DownloadDataAsync(new Uri(requestUrl));
            return string.Empty;
        }


        /// <summary>
        /// The key is the decimal text of string.GetHashCode and may be negative. getImagePath uses
        /// the same hash as the file name, so two URLs with equal hashes share a store entry and a
        /// file.
        /// </summary>
        public static string GetFormattedUrlKey(string formattedUrl)
        {
            if (string.IsNullOrEmpty(formattedUrl))
            {
                return string.Empty;
            }
            return formattedUrl.GetHashCode().ToString();
        }

        /// <summary>
        /// Drops a last path segment that parses as a positive integer and keeps the slash:
        /// ".../a/100" becomes ".../a/", while ".../a/0" and ".../a/" stay as they are.
        /// </summary>
        private static string getTrimiedUrl(string url)
        {
            string[] splits = url.Split('/');
            if (splits != null && splits.Length > 0)
            {
                if (splits[splits.Length - 1] != null)
                {
                    string str = splits[splits.Length - 1];

                    int intstr;
                    if (int.TryParse(str, out intstr) && intstr > 0)
                    {
                        return url.Substring(0, url.Length - splits[splits.Length - 1].Length);
                    }
                }
            }
            return url;
        }

        /// <summary>
        /// Appends "_" and the scale to the trimmed URL: ".../a/100" with scale 2 gives ".../a/_2",
        /// and ".../a/0" with scale 0 gives ".../a/0_0".
        /// </summary>
        public static string GetFormattedUrl(string url, int scale)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            string trimUrl = getTrimiedUrl(url);
            string format = trimUrl + "_{0}";
            return string.Format(format, scale);
        }

        private string getImagePath(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            return Path.Combine(SWFilePathUtil.PathForImageFolder("0"), url.GetHashCode().ToString());
        }
    }

    //测试用
    public class SWImageCacheTest
    {
        public SWImageCacheTest()
        {

        }

        public void ImageGot(string url, string path)
        {

        }

        /// <summary>
        /// Requests one image through the shared service instance; the callback only compares the
        /// reported URL with the formatted form and takes no action.
        /// </summary>
        public void DoTest()
        {
            string url = "http://shp.qpic.cn/bizmp/PXRjpH7zqXhgptAgxJ7TFxHR7wqT2qeapJMuySiaIDzxQnzaOyTf5Rg/0";
            SWImageCacheService.imageDownloaded handler = ImageGot;
            SWServiceManager.getInstance().ImageCacheService.GetImage(url, (string urlGot, string localpath, byte[] data) => {
                string urlFormatted = SWImageCacheService.GetFormattedUrl(url, 0);
                if (string.Equals(urlGot, urlFormatted))
                {

                }
            }
            );
        }
    }
}
