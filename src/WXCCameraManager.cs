/*
 * Shows one of six scene cameras and their canvases at a time, keeps a stack of scene data for
 * navigation, and calls scene-controller lifecycle hooks around each switch. PushScene, PopScene
 * and ChangeCamera all end in pChangeCamera. It turns on the target camera, updates the static
 * currentType and previousType, and calls WillEnterScene. It then either swaps at once through
 * DoChangeCamera, or freezes the outgoing camera into fadeRawImage and fades that out, running the
 * exit and after-enter hooks when the fade completes. All static methods share the static
 * instance, navStack and scene-type fields, so Awake must run before any of them; OnDestroy resets
 * that state. On Android, each stack change also sends the new stack depth to native code.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class WXCCameraManager : SWBaseMononBehaviour {

    /// <summary>
    /// Width and height of one canvas, used as the off-screen offsets in
    /// getAnchoredPositionByDirection.
    /// </summary>
    public const float CANVAS_WIDTH = 1135f;
    public const float CANVAS_HEIGHT = 2035f;
    /// <summary>
    /// Vertical offset used for left, right and default positions in
    /// getAnchoredPositionByDirection.
    /// </summary>
    const float TOPBAR_HEIGHT = 30f;
    private const float ANIMATION_TIME = 0.3f;

    /// <summary>
    /// Camera set on each real switch; getCurrentCamera falls back to Camera.main while this is
    /// null.
    /// </summary>
    private static Camera _currentCamera;
    /// <summary>
    /// Indexed by scene type through getCameraByType: 0 ProfileEdit, 1 Talk, 2 MainScene, 3
    /// Friends, 4 Guide, 5 FriendProfile, so it needs at least six entries.
    /// </summary>
    public Camera[] camList;
    /// <summary>
    /// Same order as camList, read through getCanvasRTByType; switches turn on only the entry for
    /// the target scene.
    /// </summary>
    public RectTransform[] canvasList;

    /// <summary>
    /// Scene last switched to; UnUsed before the first switch and after OnDestroy.
    /// SafePopToFirstLevel sets it to MainScene without switching cameras.
    /// </summary>
    public static SWAppSceneType currentType = SWAppSceneType.UnUsed;
    /// <summary>
    /// Scene that was current before the latest switch; read by the exit hook, the fade callback
    /// and UpdateSceneSwitchRule.
    /// </summary>
    static SWAppSceneType previousType = SWAppSceneType.UnUsed;
    /// <summary>
    /// Top entry is the latest pushed scene. Null until a Safe* helper or GetPeekData creates it,
    /// and null again after OnDestroy.
    /// </summary>
    private static Stack<SWChangeSceneData> navStack ;
    private static WXCCameraManager instance;
    public RectTransform switchRawImageRT;
    public Image fadeImage;
    public RawImage fadeRawImage;

    /// <summary>
    /// Fallback used by GetNameRootCanvas only when no manager instance exists.
    /// </summary>
    private static RectTransform _mapSceneNamPopRect;  // this may be null

    void Awake()
    {
        // The instance is the component found on the object named SWCameraManager, found by name
        // rather than taken as this.
        instance = GameObject.Find("SWCameraManager").GetComponent<WXCCameraManager>();
    }

    private Camera uiCamera;
    private RectTransform rootCanvas;
    private RectTransform nameRootCanvas;
    private SWSceneSwitchAnimationType animationType;
    private SWSceneSwitchDirection directionType;

    /// <summary>
    /// Puts every scene controller into the exited state and turns off all cameras before opening
    /// the first scene. Guide is shown with ChangeCamera and is not pushed on navStack; any other
    /// first scene is pushed.
    /// </summary>
    void Start()
    {
        IWXCSceneChange profileScene = ProfileSceneController.GetInstance();
        IWXCSceneChange talkScene = TalkSceneController.GetInstance();
        IWXCSceneChange mainScene = MainSceneController.GetInstance();
        IWXCSceneChange friendsScene = FriendsSceneController.GetInstance();
        IWXCSceneChange guideScene = GuideSceneController.GetInstance();
        IWXCSceneChange friendProfileScene = FriendProfileSceneController.GetInstance();
        profileScene.WillExitScene();
        talkScene.WillExitScene();
        mainScene.WillExitScene();
        friendsScene.WillExitScene();
        guideScene.WillExitScene();
        friendProfileScene.WillExitScene();
        // 先Disable Camera,因为CameraManager会Enable设置 Default 为MainCamera
        foreach (Camera cam in instance.camList)
        {
            cam.gameObject.SetActive(false);
            cam.depth = -1;

        }


        SWAppSceneType firstScene = SWGlobalManager.GetInstance().FirstLoadSceneType ;
        if (firstScene == SWAppSceneType.Guide)
        {
            ChangeCamera(SWAppSceneType.Guide);
        }
        else
        {
            PushScene(firstScene);
        }
 
    }

    /// <summary>
    /// Forwards focus changes to the service manager as foreground or background events; only the
    /// Talk scene is also told when focus returns.
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            MITEVEX.Kernel.SWServiceManager.getInstance().OnAppEnterForground();
            SWLogUtil.Debug("OnApplicationFocus enterForeground");
            if (currentType == SWAppSceneType.Talk)
            {
                TalkSceneController.GetInstance().OnAppEnterForgroundNotify();
               
            }
          
        }
        else
        {
            SWLogUtil.Debug("OnApplicationFocus enterBackground");
            MITEVEX.Kernel.SWServiceManager.getInstance().OnAppEnterBackground();
        }
    }

    /// <summary>
    /// The statics outlive this component, so they are cleared here. The next switch then sees
    /// currentType UnUsed, stores it as previousType and shows its scene without a fade.
    /// </summary>
    void  OnDestroy()
    {
        currentType = SWAppSceneType.UnUsed;
        instance = null;
        navStack = null;

        _currentCamera = null;
        _mapSceneNamPopRect = null;
    }

    /// <summary>
    /// Finds the camera by the object name UICamera on first use and caches it on the instance.
    /// </summary>
    public static Camera GetUICamera()
    {
        if (instance.uiCamera == null)
        {
            instance.uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        }
        return instance.uiCamera;
    }

    /// <summary>
    /// Like the other PushScene overloads, this pushes first and then switches. When the target
    /// already equals currentType, the data is still pushed but the scene only gets OnSceneResumed.
    /// </summary>
    public static void PushScene(SWAppSceneType sceneType)
    {
        PushScene(new SWChangeSceneData(sceneType));
    }

    public static void PushScene(SWAppSceneType sceneType,
        IDictionary<string, ArrayList> dataDic)
    {
        PushScene(new SWChangeSceneData(sceneType,
            dataDic));
    }


    public static void PushScene(SWChangeSceneData data)
    {
       
        SafePushSceneData(data);
        instance.pChangeCamera(data.sceneType);
    }

    /// <summary>
    /// Removes the top entry and switches to the one below it, or to MainScene when the stack
    /// becomes empty. Friends has its list type reset to E_Normal before its hooks run.
    /// </summary>
    public static void PopScene()
    {
        SWChangeSceneData newTop = SafePopSceneData();
        if (newTop.sceneType == SWAppSceneType.Friends)
        {
            FriendsSceneController.GetInstance().listType = ESWFriendListType.E_Normal;
        }
        instance.pChangeCamera(newTop.sceneType);
    }
    /// <summary>
    /// Creates the stack if needed and returns null when it is empty, so callers must handle null.
    /// </summary>
    public static SWChangeSceneData GetPeekData()
    {
        if (navStack == null)
        {
            navStack = new Stack<SWChangeSceneData>();
        }
        if (navStack.Count == 0)
        {
            return null;
        }
        return navStack.Peek();
    }


    /// <summary>
    /// Returns 0 for a null stack without creating it.
    /// </summary>
    public static int GetSceneStackCount()
    {
        if (navStack == null)
        {
            return 0;
        }
        return navStack.Count;
    }

    /// <summary>
    /// Changes only the stack and currentType; it does not switch cameras or call enter hooks.
    /// </summary>
    public static void PopOtherSceneToFirstLevel()
    {
        SafePopToFirstLevel();
    }

    /// <summary>
    /// Switches cameras without touching navStack, so a later PopScene returns to whatever the
    /// stack holds.
    /// </summary>
    public static void ChangeCamera(SWAppSceneType cameraType, bool animated = true)
    {
        instance.pChangeCamera(cameraType, animated);
    }

    public static SWAppSceneType GetPreSceneType()
    {
        return previousType;
    }

    /// <summary>
    /// Stack.ToArray lists the top first, so index 1 is the entry just below the top. After pushes
    /// of MainScene, Friends and Talk the array is [Talk, Friends, MainScene], and this returns
    /// Friends. It returns UnUsed with fewer than two entries, and logs the whole stack first.
    /// </summary>
    public static SWAppSceneType GetLastNotOneType()
    {
        SWChangeSceneData[] arrList = navStack.ToArray();
        string stackTypes = string.Empty;
        foreach (SWChangeSceneData st in arrList)
        {
            stackTypes = stackTypes + st.sceneType.ToString() + " ";
        }
        SWLogUtil.Debug("CloseUnity GetLastNotOneType " + stackTypes);
        if (arrList.Length > 1)
        {
            return arrList[1].sceneType;
        }
        return SWAppSceneType.UnUsed;
    }

    /// <summary>
    /// Forwards the update only to the current scene's controller; it does nothing for scene types
    /// without a controller, such as UnUsed.
    /// </summary>
    public static void UpdateSceneData(SWDataUpdateType dataType, string dataJsonStr)
    {
        IWXCSceneChange currentScene = getSceneController(currentType);
        if (currentScene != null)
        {
            currentScene.OnSceneDataUpdateDetail(dataType, dataJsonStr);
        }
    }

    /// <summary>
    /// getCameraByType maps unknown types to camList[2], so on the first switch cameraToHide is the
    /// MainScene camera. The check below uses Unity's object truth test, which is false for missing
    /// or destroyed cameras.
    /// </summary>
    void pChangeCamera(SWAppSceneType cameraType , bool animated = true)
    {
        Camera cameraToDisplay = getCameraByType(cameraType);
        Camera cameraToHide = getCameraByType(currentType);
        SWLogUtil.Debug("ChangeCamera :" + cameraType + " from:" + currentType);
        // On iPhone, leaving MainScene for another scene never fades.
        if (Application.platform == RuntimePlatform.IPhonePlayer
            && currentType == SWAppSceneType.MainScene && cameraType != SWAppSceneType.MainScene)
        {
            animated = false;
        }
        if (cameraToDisplay && cameraToHide)
        {
            // 同一个场景不负责
            if (currentType != cameraType)
            {
                // A fade still running from the previous switch is completed first, so its exit
                // and after-enter hooks run for the scenes that switch was between.
                if (fadeRawImage != null)
                    fadeRawImage.DOComplete();
                // The target camera is turned on before the hooks run, and both branches below
                // turn it on again after all cameras are reset.
                cameraToDisplay.gameObject.SetActive(true);
                instance.animationType = SWSceneSwitchAnimationType.None;
                setCurrentCamera(cameraToDisplay);
                // previousType and currentType must be updated before the hooks, because
                // DoChangeCamera and the fade callback read these statics instead of parameters.
                previousType = currentType;
                currentType = cameraType;
                SWLogUtil.Debug("setupJobWillEnterScene");
                // WillEnterScene runs before any canvas is swapped, in both the instant and the
                // faded path.
                setupJobWillEnterScene(cameraType);

                #region 新场景过度动画
                // previousType is UnUsed only on the very first switch after load or after
                // OnDestroy, so the first screen appears with no fade.
                if (previousType == SWAppSceneType.UnUsed)
                {
                    // no animation first time
                    DoChangeCamera(cameraType);
                }
                else
                {
                    // No fade when entering ProfileEdit or MainScene, or when entering Friends
                    // from MainScene or ProfileEdit. For example, Friends to Talk fades, but
                    // MainScene to Friends swaps at once.
                    if (cameraType == SWAppSceneType.ProfileEdit
                        || cameraType == SWAppSceneType.MainScene ||
                        (cameraType == SWAppSceneType.Friends
                        && (previousType == SWAppSceneType.MainScene ||
                        previousType == SWAppSceneType.ProfileEdit)))
                    {
                        animated = false;
                    }
			

                    if (animated)
                    {
                        if (fadeRawImage != null)
                        {
                            fadeRawImage.gameObject.SetActive(true);
                            // Renders the outgoing camera once into the raw image's render
                            // texture, so the old screen stays frozen as an overlay. Clearing
                            // targetTexture afterwards lets that camera draw to the screen again.
                            cameraToHide.targetTexture = (RenderTexture)fadeRawImage.texture;
                            cameraToHide.Render();
                            cameraToHide.targetTexture = null;

                            // Same canvas and camera swap as DoChangeCamera, done under the frozen
                            // overlay. The exit and after-enter hooks wait for the fade to finish.
                            RectTransform toRootCanvas = getCanvasRTByType(cameraType);
                            for (int i = 0; i < instance.canvasList.Length; i++)
                            {
                                if (instance.canvasList[i] != toRootCanvas)
                                {
                                    instance.canvasList[i].gameObject.SetActive(false);
                                }
                                else
                                {
                                    instance.canvasList[i].gameObject.SetActive(true);
                                }
                            }
                            foreach (Camera cam in instance.camList)
                            {
                                cam.gameObject.SetActive(false);
                                cam.depth = -1;
                            }
                            cameraToDisplay.gameObject.SetActive(true);
                            cameraToDisplay.depth = 0;


                            // The overlay starts at full alpha with a white tint, showing the
                            // snapshot unchanged, then fades to alpha 0 over 0.35 seconds to
                            // reveal the new scene.
                            fadeRawImage.color = new Color(1,1,1,1);
                            fadeRawImage.DOFade(0, 0.35f)
                                .OnComplete(() =>
                                {
                                    // Reads the static previousType and currentType at completion
                                    // time; a second switch completes the fade before it changes
                                    // them.
                                    clearJobBeforeExitScene(previousType);
                                    setupJobAfterEnterScene(currentType);
                                    fadeRawImage.gameObject.SetActive(false);
                                });
                        }
                    }
                    else
                    {
                        DoChangeCamera(cameraType);
                    }
                }
                SWLogUtil.Debug("setupJobEnterScene ok ");
                #endregion
            }
            else
            {
                // Switching to the scene already shown runs no enter or exit hooks, only
                // OnSceneResumed.
                IWXCSceneChange toScene = getSceneController(cameraType);
                if (toScene != null)
                {
                    toScene.OnSceneResumed();
                }
            }
        }
    }

    /// <summary>
    /// Instant swap. It exits previousType, turns on only the target canvas, sets every camera
    /// inactive at depth -1, then turns on the target camera at depth 0 and runs AfterEnterScene.
    /// The exit hook always runs before the enter hook.
    /// </summary>
    private static void DoChangeCamera(SWAppSceneType cameraType)
    {
        Camera cameraToDisplay = getCameraByType(cameraType);
        SWLogUtil.Debug("clearJobBeforeExitScene");
        clearJobBeforeExitScene(previousType);
        RectTransform toRootCanvas = getCanvasRTByType(cameraType);
        for (int i = 0; i < instance.canvasList.Length; i++)
        {
            if (instance.canvasList[i] != toRootCanvas)
            {
                instance.canvasList[i].gameObject.SetActive(false);
            }
            else
            {
                instance.canvasList[i].gameObject.SetActive(true);
            }
        }
        foreach (Camera cam in instance.camList)
        {
            cam.gameObject.SetActive(false);
            cam.depth = -1;
        }
        cameraToDisplay.gameObject.SetActive(true);
        cameraToDisplay.depth = 0;

        setupJobAfterEnterScene(currentType);
    }



    /// <summary>
    /// Falls back to Camera.main only while no camera has been set.
    /// </summary>
    public static Camera getCurrentCamera()
    {
        if (_currentCamera == null)
        {
            _currentCamera = Camera.main;
        }
        return _currentCamera;
    }

    public static void setCurrentCamera(Camera cam)
    {
        _currentCamera = cam;
    }

    /// <summary>
    /// Any type not listed, including UnUsed, maps to index 2, the MainScene camera.
    /// </summary>
    public static Camera getCameraByType(SWAppSceneType cameraType)
    {
        if (cameraType == SWAppSceneType.ProfileEdit)
        {
            return instance.camList[0];
        }
        else if (cameraType == SWAppSceneType.Talk)
        {
            return instance.camList[1];
        }
        else if (cameraType == SWAppSceneType.MainScene)
        {
            return instance.camList[2];
        }
        else if (cameraType == SWAppSceneType.Friends)
        {
            return instance.camList[3];
        }
        else if (cameraType == SWAppSceneType.Guide)
        {
            return instance.camList[4];
        }
        else if (cameraType == SWAppSceneType.FriendProfile)
        {
            return instance.camList[5];
        }
        else
        {
            return instance.camList[2];
        }
    }
    /// <summary>
    /// Same index mapping and fallback as getCameraByType, applied to canvasList.
    /// </summary>
    public static RectTransform getCanvasRTByType(SWAppSceneType type)
    {
        if (type == SWAppSceneType.ProfileEdit)
        {
            return instance.canvasList[0];
        }
        else if (type == SWAppSceneType.Talk)
        {
            return instance.canvasList[1];
        }
        else if (type == SWAppSceneType.MainScene)
        {
            return instance.canvasList[2];
        }
        else if (type == SWAppSceneType.Friends)
        {
            return instance.canvasList[3];
        }
        else if (type == SWAppSceneType.Guide)
        {
            return instance.canvasList[4];
        }
        else if (type == SWAppSceneType.FriendProfile)
        {
            return instance.canvasList[5];
        }
        else
        {
            return instance.canvasList[2];
        }
    }


    #region switch and transition
    /// <summary>
    /// Picks a push or pop animation and direction for a from/to scene pair. For example, MainScene
    /// to Friends is a push from the bottom, and Friends to MainScene is a pop from the bottom. Any
    /// transition out of Guide is a pop to the right.
    /// </summary>
    static void UpdateSceneSwitchRule(SWAppSceneType fromType, SWAppSceneType toType)
    {
        switch (fromType)
        {
            case SWAppSceneType.MainScene:
                switch (toType)
                {
                    case SWAppSceneType.Friends:
                        instance.animationType = SWSceneSwitchAnimationType.Push;
                        instance.directionType = SWSceneSwitchDirection.Bottom;
                        break;
                    case SWAppSceneType.ProfileEdit:
                        instance.animationType = SWSceneSwitchAnimationType.Push;
                        instance.directionType = SWSceneSwitchDirection.Right;
                        break;
                    case SWAppSceneType.Guide:
                        instance.animationType = SWSceneSwitchAnimationType.Push;
                        instance.directionType = SWSceneSwitchDirection.Right;
                        break;
                    default:
                        instance.animationType = SWSceneSwitchAnimationType.None;
                        break;
                }
                break;
            case SWAppSceneType.Friends:
                switch (toType)
                {
                    case SWAppSceneType.MainScene:
                        instance.animationType = SWSceneSwitchAnimationType.Pop;
                        instance.directionType = SWSceneSwitchDirection.Bottom;
                        break;
                    case SWAppSceneType.Guide:
                        instance.animationType = SWSceneSwitchAnimationType.Push;
                        instance.directionType = SWSceneSwitchDirection.Right;
                        break;
                    default:
                        instance.animationType = SWSceneSwitchAnimationType.None;
                        break;
                }
                break;
            case SWAppSceneType.ProfileEdit:
                switch (toType)
                {
                    case SWAppSceneType.MainScene:
                        instance.animationType = SWSceneSwitchAnimationType.Pop;
                        instance.directionType = SWSceneSwitchDirection.Right;
                        break;
                    default:
                        instance.animationType = SWSceneSwitchAnimationType.None;
                        break;
                }
                break;
            case SWAppSceneType.Guide:
                instance.animationType = SWSceneSwitchAnimationType.Pop;
                instance.directionType = SWSceneSwitchDirection.Right;
                break;
            default:
                instance.animationType = SWSceneSwitchAnimationType.None;
                break;
        }

        // pop animation only when going back to the previous view
        if (toType != previousType
            && instance.animationType == SWSceneSwitchAnimationType.Pop)
        {
            instance.animationType = SWSceneSwitchAnimationType.None;
            return;
        }
    }

    /// <summary>
    /// Gives a canvas position one full canvas size away in the given direction. For example, Right
    /// gives (1135, -30) and Bottom gives (0, -2035). Any other value gives (0, -30), and the
    /// Vector2 becomes a Vector3 with z 0.
    /// </summary>
    static Vector3 getAnchoredPositionByDirection(SWSceneSwitchDirection dir)
    {
        if (dir == SWSceneSwitchDirection.Bottom)
        {
            return new Vector2(0, -CANVAS_HEIGHT);
        }
        else if (dir == SWSceneSwitchDirection.Left)
        {
            return new Vector2(-CANVAS_WIDTH, -TOPBAR_HEIGHT);
        }
        else if (dir == SWSceneSwitchDirection.Right)
        {
            return new Vector2(CANVAS_WIDTH, -TOPBAR_HEIGHT);
        }
        else if (dir == SWSceneSwitchDirection.Top)
        {
            return new Vector2(0, CANVAS_HEIGHT);
        }
        else
        {
            return new Vector2(0, -TOPBAR_HEIGHT);
        }
    }
    #endregion
    
    /// <summary>
    /// Types without a controller, such as UnUsed on the first switch, are skipped.
    /// </summary>
    static void clearJobBeforeExitScene(SWAppSceneType sceneTypeToExit)
    {
        IWXCSceneChange scene = getSceneController(sceneTypeToExit);

        if (scene != null)
        {
            scene.WillExitScene();
        }
    }

    /// <summary>
    /// Types without a controller are skipped, so unknown types get no WillEnterScene.
    /// </summary>
    static void setupJobWillEnterScene(SWAppSceneType sceneTypeToEnter)
    {
        IWXCSceneChange scene = getSceneController(sceneTypeToEnter);

        if (scene != null)
        {
            scene.WillEnterScene();
        }
    }

    /// <summary>
    /// Same mapping as getSceneController, but typed as the base controller. It returns null for
    /// any scene type not listed.
    /// </summary>
    public static SWBaseSceneController getCurrentSceneController()
    {
        SWAppSceneType currentSceneType = currentType;
        SWBaseSceneController scene = null;
        if (currentSceneType == SWAppSceneType.ProfileEdit)
        {
            scene = ProfileSceneController.GetInstance();
        }
        else if (currentSceneType == SWAppSceneType.Talk)
        {
            scene = TalkSceneController.GetInstance();
        }
        else if (currentSceneType == SWAppSceneType.MainScene)
        {
            scene = MainSceneController.GetInstance();
        }
        else if (currentSceneType == SWAppSceneType.Friends)
        {
            scene = FriendsSceneController.GetInstance();
        }
        else if (currentSceneType == SWAppSceneType.Guide)
        {
            scene = GuideSceneController.GetInstance();
        }
        else if (currentSceneType == SWAppSceneType.FriendProfile)
        {
            scene = FriendProfileSceneController.GetInstance();
        }
        return scene;
    }

    static IWXCSceneChange getSceneController(SWAppSceneType sceneType)
    {
        IWXCSceneChange scene = null;
        if (sceneType == SWAppSceneType.ProfileEdit)
        {
            scene = ProfileSceneController.GetInstance();
        }
        else if (sceneType == SWAppSceneType.Talk)
        {
            scene = TalkSceneController.GetInstance();
        }
        else if (sceneType == SWAppSceneType.MainScene)
        {
            scene = MainSceneController.GetInstance();
        }
        else if (sceneType == SWAppSceneType.Friends)
        {
            scene = FriendsSceneController.GetInstance();
        }
        else if (sceneType == SWAppSceneType.Guide)
        {
            scene = GuideSceneController.GetInstance();
        }
        else if (sceneType == SWAppSceneType.FriendProfile)
        {
            scene = FriendProfileSceneController.GetInstance();
        }
        return scene;
    }

    /// <summary>
    /// Only MainScene, Friends, ProfileEdit and Talk get AfterEnterScene; Guide and FriendProfile
    /// get no after-enter hook here.
    /// </summary>
    static void setupJobAfterEnterScene(SWAppSceneType sceneTypeToEnter)
    {
        if (sceneTypeToEnter == SWAppSceneType.MainScene)
        {
            IWXCSceneChange m = MainSceneController.GetInstance();
            m.AfterEnterScene();
        }
        else if (sceneTypeToEnter == SWAppSceneType.Friends)
        {
            IWXCSceneChange f = FriendsSceneController.GetInstance();
            f.AfterEnterScene();
        }
        else if (sceneTypeToEnter == SWAppSceneType.ProfileEdit)
        {
            IWXCSceneChange p = ProfileSceneController.GetInstance();
            p.AfterEnterScene();
        }
        else if (sceneTypeToEnter == SWAppSceneType.Talk)
        {
            TalkSceneController.GetInstance().AfterEnterScene();
        }
    }


    /// <summary>
    /// Creates the stack on first use. On Android, it sends the new depth to native code after each
    /// push.
    /// </summary>
    private static void SafePushSceneData(SWChangeSceneData data)
    {
        if (navStack == null)
        {
            navStack = new Stack<SWChangeSceneData>();
        }
        navStack.Push(data);
        if (Application.platform == RuntimePlatform.Android)
        {
           int stackCount= GetSceneStackCount();
           EldeBex.RPCMessageInt rpc = new EldeBex.RPCMessageInt();
           rpc.paraInt= stackCount;
           MITEVEX.Common.SWNativeCaller.SendMsg(EldeBex.EmRpcCmd.Cmd_Android_U2N_SceneStackCount, rpc);
        }
    }

    /// <summary>
    /// Pops the top entry and returns the new top without removing it. When that leaves the stack
    /// empty, it returns a new MainScene entry that is not pushed. For example, [MainScene] pops to
    /// an empty stack, and the returned MainScene entry stays off the stack.
    /// </summary>
    private static SWChangeSceneData SafePopSceneData()
    {
        if (navStack == null)
        {
            navStack = new Stack<SWChangeSceneData>();
        }
        if (navStack.Count > 0)
        {
            navStack.Pop();
        }
        if (navStack.Count == 0)
        {
            return new SWChangeSceneData(SWAppSceneType.MainScene);
        }
        return navStack.Peek();
    }


    /// <summary>
    /// Leaves only the bottom entry on the stack. Off Android, each popped scene other than
    /// MainScene gets WillExitScene. On Android, scenes are popped without hooks and the resulting
    /// depth is sent to native code. On both platforms currentType becomes MainScene, whatever the
    /// bottom entry is.
    /// </summary>
    private static void SafePopToFirstLevel()
    {
        if (navStack == null)
        {
            navStack = new Stack<SWChangeSceneData>();
        }
        while (navStack.Count > 1)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                navStack.Pop();
            }
            else
            {
                SWChangeSceneData data = navStack.Pop();
                if (data != null && data.sceneType != SWAppSceneType.MainScene)
                    clearJobBeforeExitScene(data.sceneType);
            }
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            int stackCount = GetSceneStackCount();
            EldeBex.RPCMessageInt rpc = new EldeBex.RPCMessageInt();
            rpc.paraInt = stackCount;
            MITEVEX.Common.SWNativeCaller.SendMsg(EldeBex.EmRpcCmd.Cmd_Android_U2N_SceneStackCount, rpc);
            currentType = SWAppSceneType.MainScene;
        }
        else
        {
            currentType = SWAppSceneType.MainScene;
        }
    }

    /// <summary>
    /// MainScene and Friends count as first-level scenes.
    /// </summary>
    private static bool IsFirstLevel(SWChangeSceneData data)
    {

        SWAppSceneType sceneType = data.sceneType;
        return sceneType == SWAppSceneType.MainScene ||
            sceneType == SWAppSceneType.Friends;
    }

    #region FadeAnimation
    /// <summary>
    /// Tweens the overlay alpha to 0.6 and returns the tween so the caller can chain on it; returns
    /// null when there is no fadeImage.
    /// </summary>
    public static Tweener FadeOut(float duration)
    {
        if (instance.fadeImage != null)
        {
            return instance.fadeImage.DOFade(0.6f, duration);
        }
        return null;
    }

    /// <summary>
    /// Unlike the single-argument overload, this fades to alpha 0.25, runs the callback on
    /// completion and returns nothing.
    /// </summary>
    public static void FadeOut(float duration, TweenCallback callBack)
    {
        DoFade(false, duration, callBack);
    }

    public static void FadeIn(float duration, TweenCallback callBack)
    {
        DoFade(true, duration, callBack);
    }

    /// <summary>
    /// DOComplete jumps any running fade to its end, firing its callbacks, before the overlay is
    /// forced fully transparent.
    /// </summary>
    public static void CleanFade()
    {
        if (instance != null && instance.fadeImage != null)
        {
            instance.fadeImage.DOComplete();
            instance.fadeImage.color = Color.clear;
        }
    }

    /// <summary>
    /// Fade in goes to alpha 0 and fade out to 0.25. When fadeImage is null, nothing runs,
    /// including the callback.
    /// </summary>
    private static void DoFade(bool isFadeIn, float duration, TweenCallback callBack)
    {
        if (instance.fadeImage != null)
        {
            instance.fadeImage.DOFade(isFadeIn ? 0 : 0.25f, duration).OnComplete(callBack);
        }
    }
    #endregion

    /// <summary>
    /// Finds RootCanvas by name on first use and caches it on the instance.
    /// </summary>
    public static RectTransform GetRootCanvas()
    {
        if (instance.rootCanvas == null)
        {
            instance.rootCanvas = GameObject.Find("RootCanvas").GetComponent<RectTransform>();
        }
        return instance.rootCanvas;
    }

    /// <summary>
    /// Without a manager instance, it looks under EasyTouchControlsCanvas and caches the result in
    /// a static. Otherwise it looks under RootCanvas and caches the result on the instance.
    /// </summary>
    public static RectTransform GetNameRootCanvas()
    {
        if (instance == null)
        {
            if (_mapSceneNamPopRect == null)
                _mapSceneNamPopRect = GameObject.Find("EasyTouchControlsCanvas/NamePopRoot").GetComponent<RectTransform>();
            return _mapSceneNamPopRect;
        }
        if (instance.nameRootCanvas == null)
        {
            instance.nameRootCanvas = GameObject.Find("RootCanvas/NamePopRoot").GetComponent<RectTransform>();
        }
        return instance.nameRootCanvas;
    }
}
