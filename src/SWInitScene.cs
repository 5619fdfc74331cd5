/*
 * Startup scene script: on Awake it loads scene index 1 and, on Android only, sends a UI-switch
 * RPC asking the native side to hide its splash screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;

using ProtoBuf;

using EldeBex;


public class SWInitScene : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {

        //打开c#端的flash
        Application.LoadLevel(1);

        if (Application.platform == RuntimePlatform.Android)
        {
            PRCMessageUiSwitchParam para = new PRCMessageUiSwitchParam();
            para.switchType = EmUiSwitchType.Em_UiSwitchTypeHideAndroidSplash;
            MITEVEX.Common.SWNativeCaller.SendMsg(EmRpcCmd.Cmd_CommonCloseUnity, para);
        }
    }
}
