/*
 * Keeps app-wide state in one component that lives across scene loads and is created on the first
 * GetInstance call, and performs one-time startup. Init, guarded by a flag, creates the persistent
 * helper objects if they are missing, starts services, subscribes to the threaded log stream for
 * error reporting, chooses the first scene type and sets the status to normal main scene. Each
 * frame Update passes the frame time to subscribers, and quitting the application shuts the
 * services down.
 */
using MITEVEX.App.UIAdapter;
using MITEVEX.Kernel;
using System;
using UnityEngine;

/// <summary>
/// 游戏全局管理器  (全局数据入口，维护所有全局数据)
/// 
/// 1.负责APP中全局数据的管理和分发 
/// 2.负责APP中全局脚本的初始化管理
/// </summary>
public class SWGlobalManager : MonoBehaviour
{
    private const string TAG = "[SWGlobalSceneData]";

    #region ***** Singleton *****
    private static SWGlobalManager instance = null;

    public static SWGlobalManager GetInstance()
    {
        // Unity's null check is also true after the object has been destroyed, so a destroyed
        // manager is replaced by a new one.
        if (instance == null)
        {
            GameObject go = new GameObject();
            go.name = "SWGlobalManager";
            DontDestroyOnLoad(go);
            instance = go.AddComponent<SWGlobalManager>();
        }
        return instance;
    }

    public delegate void TimeChanged(float interval);

    public event TimeChanged OnTimeChangedHandler;

    void Update()
    {
        // Subscribers receive the last frame's duration in seconds, for example about 0.0167 at 60
        // frames per second.
        if (OnTimeChangedHandler != null)
            OnTimeChangedHandler(Time.deltaTime);
    }

    #endregion

    #region ***** 全局状态 *****
    private ESWGlobalStatus mGlobalStatus;

    public ESWGlobalStatus GlobalStatus
    {
        get { return mGlobalStatus; }
        set { mGlobalStatus = value; }
    }
    #endregion

    #region ***** 全局场景数据 *****
    private SWAppSceneType mFirstLoadSceneType;
    public SWAppSceneType FirstLoadSceneType
    {
        get { return mFirstLoadSceneType; }
        set { mFirstLoadSceneType = value; }
    }
    #endregion

    #region 是否为打招呼类型
    private bool mIsRecommondForSayHelloType = false;
    public bool IsRecommondForSayHelloType
    {
        get
        {
            return mIsRecommondForSayHelloType;
        }
        set
        {
            mIsRecommondForSayHelloType = value;
        }
    }
    #endregion

    #region ***** 变量 *****
    private bool mInited = false;
    #endregion

    public void Init()
    {
        if (mInited)
            return;
        // The flag is set before any work, so a second call, including one made during
        // initialisation, returns at once and the log handler is subscribed only once.
        mInited = true;
        InitGlobalScripts();
        InitFirstLoadSceneTypeInMainScene();
        mGlobalStatus = ESWGlobalStatus.MainSceneNormal;
    }

    #region ***** 初始化设置全局脚本 *****
    private void InitGlobalScripts()
    {
        // Lookup is by name, so any existing object called NativeCallProxy, whatever its
        // components, prevents creation.
        if (GameObject.Find("NativeCallProxy") == null)
        {
            // 初始化全局坏境
            GameObject nativeCallProxy = new GameObject();
            nativeCallProxy.name = "NativeCallProxy";
            nativeCallProxy.AddComponent<NativeCallMgr>();
            DontDestroyOnLoad(nativeCallProxy);
        }

        if (GameObject.Find("GlobalObj") == null)
        {
            // 初始化全局坏境
            GameObject globalObj = new GameObject();
            globalObj.name = "GlobalObj";
            globalObj.AddComponent<AvatarClothesInit>();
            globalObj.AddComponent<SWGlobalSettings>();
            globalObj.AddComponent<SWCommonFunctions>();
            DontDestroyOnLoad(globalObj);
        }

        SWServiceManager serviceMgr = SWServiceManager.getInstance();
        SWServiceManager.getInstance().EquipService.initDressUpList();
        serviceMgr.DOTest();

        // This event can fire on threads other than the main thread, so logCallBack may run off
        // the main thread.
        Application.logMessageReceivedThreaded += logCallBack;
    }
    void logCallBack(string logStr, string stackTrace, LogType type)
    {
        // Only assertions and exceptions are reported; errors, warnings and plain logs are
        // ignored.
        if (type == LogType.Assert || type == LogType.Exception)
        {
            SWDataAdapterUtil.ReportException(logStr, stackTrace);
        }
    }

    // 利用该方法初始化主场景加载的类型
    private void InitFirstLoadSceneTypeInMainScene()
    {
        // The flag is always false here, so the first scene type is always MainScene.
        bool isFirstEnter = false;
        if (isFirstEnter)
            mFirstLoadSceneType = SWAppSceneType.Guide;
        else
            mFirstLoadSceneType = SWAppSceneType.MainScene;
    }

    #endregion

    #region ***** 应用生命周期钩子 *****
    void OnApplicationQuit()
    {
        // Runs once when the application quits and shuts down the services started in
        // InitGlobalScripts.
        SWServiceManager.getInstance().UnitServices();
    }
    #endregion

    #region ***** VoipService定时器
    public event OnStartVoipTimer onStartVoipTimer;
    public event OnStopVoipTimer onStopVoipTimer;
    #endregion
}
