/*
 * Tracks image downloads by formatted URL. It keeps the callbacks waiting on each URL, the web
 * client serving each URL, and a list of URLs that still need a client. GetSWExtendWebClient
 * registers a callback and hands out a client while fewer than MAX_WEB_CLIENT_REQUEST clients are
 * live; beyond that, the URL waits in the list. When a download ends, the caller runs
 * NotifyDownloadFinish and then GetSWExtendWebClientContinue, which starts the most recently
 * queued URL on a fresh client.
 */
using MITEVEX.Common;
using MITEVEX.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MITEVEX.Kernel
{
    public class SWDownloadTaskManager
    {
        public delegate void DownloadSucHandler(string urlFormatted, string path, byte[] data);
        /// <summary>
        /// Guards only mUrlFormattedList; the two dictionaries are read and written outside it.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// Caps the live clients in mRequestMap and also sets each client's per-host connection
        /// limit.
        /// </summary>
        public const int MAX_WEB_CLIENT_REQUEST = 100;
        /// <summary>
        /// URLs waiting for a client, with no duplicates; getTaskUrl takes from the end, so the
        /// newest entry starts first.
        /// </summary>
        private List<string> mUrlFormattedList = null;

        /// <summary>
        /// One multicast handler per URL: every caller's handler for the same URL is combined, and
        /// all of them run once when that URL finishes.
        /// </summary>
        private IDictionary<string, DownloadSucHandler> mWebClientNotifierMap = null;
        private IDictionary<string, SWExtendedWebClient> mRequestMap = null;

        public SWDownloadTaskManager()
        {
            mWebClientNotifierMap = new Dictionary<string, DownloadSucHandler>();
            mRequestMap = new Dictionary<string, SWExtendedWebClient>();

            mUrlFormattedList = new List<string>();

        }

        /// <summary>
        /// Returns null for an empty URL or when MAX_WEB_CLIENT_REQUEST clients are live; in the
        /// latter case the handler stays registered and the URL stays queued, so a later
        /// GetSWExtendWebClientContinue picks it up.
        /// </summary>
        public SWExtendedWebClient GetSWExtendWebClient(string urlFormatted, DownloadSucHandler handler)
        {
            if (string.IsNullOrEmpty(urlFormatted))
            {
                return null;
            }
            if (!mWebClientNotifierMap.ContainsKey(urlFormatted))
            {
                if (handler != null)
                {
                    mWebClientNotifierMap.Add(urlFormatted, handler);
                }
            }
            else
            {
                mWebClientNotifierMap[urlFormatted] += handler;

            }

            addToTaskList(urlFormatted);

            if (mRequestMap.Count < MAX_WEB_CLIENT_REQUEST)
            {
                // The caller's own URL is taken out of the queue, wherever it sits, so the returned
                // client is always for that URL.
                lock (lockObject)
                {
                    mUrlFormattedList.Remove(urlFormatted);
                }
                string finalUrl = urlFormatted;

                if (!string.IsNullOrEmpty(finalUrl))
                {
                    // When the URL already has a live client, that same client is returned
                    // and the caller attaches another completion handler to it.
                    if (!mRequestMap.ContainsKey(finalUrl))
                    {
                        SWExtendedWebClient webClient = new SWExtendedWebClient();
                        mRequestMap.Add(finalUrl, webClient);
                        return webClient;
                    }
                    else
                    {
                        return mRequestMap[finalUrl];
                    }
                }
                return null;
            }
            return null;
        }


        public KeyValuePair<string, SWExtendedWebClient> GetSWExtendWebClientContinue()
        {
            // Starts no client once MAX_WEB_CLIENT_REQUEST are live, as GetSWExtendWebClient does.
            if (mRequestMap.Count >= MAX_WEB_CLIENT_REQUEST)
            {
                return default(KeyValuePair<string, SWExtendedWebClient>);
            }
            // Nothing is started while no URL has a handler waiting, even if URLs sit in the
            // queue.
            if (mWebClientNotifierMap.Count <= 0)
            {
                return default(KeyValuePair<string, SWExtendedWebClient>);
            }

            // Example: the queue [a, b, c] yields c and leaves [a, b]; an empty queue yields an
            // empty string, and the default pair is returned.
            string taskUrl = getTaskUrl();
            SWLogUtil.Debug("GetSWExtendWebClientContinue " + taskUrl);
            if (!string.IsNullOrEmpty(taskUrl))
            {

                KeyValuePair<string, SWExtendedWebClient> pair = new KeyValuePair<string, SWExtendedWebClient>(taskUrl, new SWExtendedWebClient());
                mRequestMap.Add(pair);
                return pair;
            }
            return default(KeyValuePair<string, SWExtendedWebClient>);
        }
        /// <summary>
        /// Runs the combined handlers for the URL before removing them, then disposes and drops its
        /// client, which frees a slot for GetSWExtendWebClientContinue.
        /// </summary>
        public void NotifyDownloadFinish(string urlFormatted, string path, byte[] data)
        {
            SWLogUtil.Info("NotifyDownloadFinish " + urlFormatted);

            if (mWebClientNotifierMap.ContainsKey(urlFormatted))
            {
                DownloadSucHandler handler = mWebClientNotifierMap[urlFormatted];    //这里无enumerator问题
                handler(urlFormatted, path, data);
                mWebClientNotifierMap.Remove(urlFormatted);
            }

            if (mRequestMap.ContainsKey(urlFormatted))
            {
                SWExtendedWebClient webClient = mRequestMap[urlFormatted];
                webClient.Dispose();
                mRequestMap.Remove(urlFormatted);
            }

        }


        private void addToTaskList(string urlKey)
        {
            lock (lockObject)
            {
                if (mUrlFormattedList.Contains(urlKey))
                {
                    return;
                }
                mUrlFormattedList.Add(urlKey);
            }
        }
        private string getTaskUrl()
        {
            lock (lockObject)
            {
                if (mUrlFormattedList.Count > 0)
                {
                    string urlFormatted = mUrlFormattedList[mUrlFormattedList.Count - 1];
                    mUrlFormattedList.RemoveAt(mUrlFormattedList.Count - 1);
                    return urlFormatted;
                }
                return string.Empty;
            }
        }


    }

}
