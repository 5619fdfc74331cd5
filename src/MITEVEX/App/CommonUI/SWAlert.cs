/*
 * Declares a callback delegate and a static event for alerts. It also has a show entry point that
 * takes a title, message, button titles, tag and callback, and a click-back entry point that
 * receives raw bytes from native code.
 */
using MITEVEX.Common;
using EldeBex;
using UnityEngine;
using System.Collections.Generic;

namespace MITEVEX.App.CommonUI
{
    public class SWAlert
    {
        /// <summary>
        /// tag and buttonIndx are passed as plain ints, and no range is enforced here.
        /// </summary>
        public delegate void onShowAlertCallback(int tag, int buttonIndx);
        public static event onShowAlertCallback alertHandlers;

        public static void showAlert(string title, string msg,
            List<string> buttonTitles, int tag, onShowAlertCallback callback)
        {

        }

        // 原生回调过来
        public static void OnAlertClickBack(byte[] retData)
        {
            if (alertHandlers != null)
            {
            }
        }
    }
}
