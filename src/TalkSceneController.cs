/*
 * Runs a Unity avatar talk scene. It turns touch input into member taps, rotation of the member
 * root, panning and pinch zoom, and it switches the camera and UI between first person, third
 * person, profile, calling, multi-member and multi-call layouts. It also drives the VoIP call
 * buttons and hang-up flow. Member data and placement go through the TalkMemberManager singleton,
 * and camera shots come from SW3DPositionManager. Layouts change only through ChangeToScene, which
 * checks IsCurrentStateAvailableForSceneType before storing sceneType and running the matching
 * Layout method. Emotion and interaction playback share isPlayingEmotionMsg,
 * isPlayingMutexAnimation and the mutex member list, and animation callbacks such as
 * OnMutexAnimationExit and OnDefaultAnimationStart clear them and rebuild positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.UI;
using MITEVEX.App.UIAdapter;
// Assets/Scripts/Scenes/Talk/TalkSceneController.cs
public class TalkSceneController : SWBaseSceneController
{
    /// <summary>
    /// Main view camera. Awake gives it a Rigidbody if it has none, EnableGyro attaches a
    /// GyroController to it, and SaveCameraTrans briefly re-parents it under the member root.
    /// </summary>
    public Camera talkCam;
    public GameObject backgroundObj;
    public Transform shadowReceivePlanTrans;
    public RectTransform voipBtnRT;
    /// <summary>
    /// These three buttons are not serialized. checkAndInitVoipCallBtns finds them under voipBtnRT
    /// the first time they are needed and wires their click listeners at that point.
    /// </summary>
    private Button voipAcceptBtn;
    private Button voipDeclineBtn;
    private Button voipHangUpBtn;
    public RectTransform bottomBar;
    public RectTransform closeBtn;
    public Button speakerBtn;
    public Button actionBtn;
    public Button muteBtn;
    public Button muteBtnInMenu;
    public Button moreBtn;
    public Button arBtn;
    public Button emotionBtn;
    /// <summary>
    /// Toggled by ShowMoreMenu. Most button handlers close it before doing their own work.
    /// </summary>
    public RectTransform profileMoreMenuRT;
    /// <summary>
    /// ShowActionPanel slides this panel by its anchored y. It also holds the DetailScrollView and
    /// PageNumbers children that the detail panel and page dots use.
    /// </summary>
    public RectTransform actionMenuRT;
    /// <summary>
    /// onBeginMultiSelect shows this bar for a confirm-style selection, and endMultiSelect hides it
    /// again.
    /// </summary>
    public RectTransform multiSelectBarRT;

    /// <summary>
    /// CheckIfMemberOut shows this button each frame in multi scenes when no member has its top or
    /// bottom point on screen.
    /// </summary>
    public RectTransform resetBtnRT;
    /// <summary>
    /// Stays visible alongside the reset button until the user has pressed reset once (see
    /// hasShowTips).
    /// </summary>
    public RectTransform resetTipRT;

    
    public RectTransform recordBottomBar;
    public RectTransform callBtn;
    public RectTransform recordBtn;
    public RectTransform emojiBtn;

    /// <summary>
    /// updateCallWatingStatus pulses this image in a looping fade while a call is waiting.
    /// </summary>
    public Image mCallBreath;
    Sequence mBreathSequence;
    public Transform mCallTipTrans;

    /// <summary>
    /// Mirrors the PlayerPrefs key "DidShowResetTips". Awake reads it and OnClickBtnPoseReset sets
    /// it to 1 for good.
    /// </summary>
    bool hasShowTips = false;

    /// <summary>
    /// Last visibility passed to ShowConvNameEdit. UpdateConvName uses it so a name refresh does
    /// not re-show the editor while it is hidden.
    /// </summary>
    bool canShowConvName = true;
    public RectTransform mConvNameEdit;
    public Text mConvText;

    public RectTransform mTextEditPanel;
    public RectTransform mTopMask;

    /// <summary>
    /// True while an interaction, or an emotion counted as mutex, plays between members. New
    /// interactions, pose reset and pinch zoom are refused while it is set. OnMutexAnimationExit
    /// and DOClear clear it.
    /// </summary>
    private bool isPlayingMutexAnimation = false;
    /// <summary>
    /// True during the short DOTween window while a member is placed in front of another. Touch
    /// rotation, two-finger gestures and profile gestures are skipped while it is set.
    /// </summary>
    private bool isMemberAppearing = false;
    /// <summary>
    /// Holds the last value applied by ShowSelfInScene. SelfWalkIntoScreenWithCallBack also sets it
    /// to true. While it is true, panning does not turn the current member toward the camera, and
    /// profile gestures are off.
    /// </summary>
    private bool isShowSelfTogether = false;
    /// <summary>
    /// Set through SetIsShowSelf, which also requires a self member to exist; InitButtons clears it
    /// directly. Multi-call layouts read it to decide whether self is shown.
    /// </summary>
    private bool isSetShowSelf = false;
    /// <summary>
    /// Lets StartAR act only when the requested state differs from the current one.
    /// </summary>
    private bool isAROpen = false;
    private bool isSelfCalling = false;
    /// <summary>
    /// Follows the last EnableGyro call. It never changes in the editor, because EnableGyro returns
    /// there before touching it.
    /// </summary>
    private bool isGyroOpen = false;

    /// <summary>
    /// Current layout. Only ChangeToScene and DOClear assign it.
    /// </summary>
    ESWTalkSceneType sceneType = ESWTalkSceneType.E_NA;

    /// <summary>
    /// Shot kind reported by SW3DPositionManager. saveCameraPosType keeps the value that belongs
    /// with the saved pose in cameraTransform.
    /// </summary>
    ESWCameraPositionType cameraPosType;
    ESWCameraPositionType saveCameraPosType;

    /// <summary>
    /// While the action menu is open, a touch that begins does not pick a member for a tap.
    /// </summary>
    bool actionMenuIsOpen = false;

    /// <summary>
    /// Euler angles of the member root, saved by SaveCameraTrans and put back by
    /// RevertCameraTransform.
    /// </summary>
    Vector3 oldPersonRot = Vector3.zero;
    public RectTransform ActionTypeToggleGroup;
    public RectTransform ActionDetailToggleGroup;
    /// <summary>
    /// Member under the finger when a touch began. Moving more than 20 pixels clears it, so only a
    /// short tap that ends on the same member counts as a hit.
    /// </summary>
    TalkMember hitTalkmember = null;
    Vector2 lastHitPosition = Vector2.zero;

    /// <summary>
    /// Local pose of the camera captured in Start. SetCameraBackToOriginal restores it.
    /// </summary>
    Vector3 camOriPos;
    Quaternion camOriRot;

    /// <summary>
    /// Type chosen for the pending emotion or interaction. Delayed callbacks compare it again
    /// before they act.
    /// </summary>
    int willSendEType;
    /// <summary>
    /// Member the camera is focused on. Its animation callbacks end emotion playback and mutex
    /// state.
    /// </summary>
    TalkMember focuseMember = null;
    /// <summary>
    /// Members taking part in the current mutex animation. AddMutexMember creates the list on first
    /// use.
    /// </summary>
    IList<TalkMember> mutexMemberList = null;
    /// <summary>
    /// Set when the camera focuses on a member. While it is true, new focus requests are ignored,
    /// the reset button is hidden, and touch rotation and zoom stop. OnDefaultAnimationStart clears
    /// it in multi-call, and so do the first-person, third-person and multi-call layouts.
    /// </summary>
    public bool isPlayingEmotionMsg = false;
    TalkMember playingEmotionOrInteractionMember = null;
    bool isPlayingEmotionOrInteraction = false;
    bool isSelfPlayingEmotionInfrontOfScreen = false;

    ESWAppTalkSenceSubSence subSceneType;
    ESWMemberInteractionType nowInteractionType;

    /// <summary>
    /// Camera pose saved relative to the member root. Null means no saved pose, and
    /// SetCameraToFullPos then computes a fresh full shot instead of reverting.
    /// </summary>
    SWTransform cameraTransform = null;
    /// <summary>
    /// Field of view captured when focusing or saving, so RevertCameraTransform can restore it.
    /// </summary>
    float cameraField;
    /// <summary>
    /// Single-member scale applied by InitCameraPositionByAccelaration; the self member copies it.
    /// </summary>
    private const float memberDefaultScale = 2.5f;

    /// <summary>
    /// Added in Awake and cleared in Awake and DOClear. UpdateWeCallVoipMemberPos feeds it the
    /// member count.
    /// </summary>
    private SWSessionManager mSessionManager = null;

    /// <summary>
    /// Scene key passed to SWUtility.FingerOnMember for hit tests.
    /// </summary>
    private const string SCENE_ID = "TalkScene";
    /// <summary>
    /// Scene id that stands for AR. It matches the -1 that OnClick360Btn sends and the sceneid &lt;
    /// 0 checks elsewhere.
    /// </summary>
    private const int ARSCENE_ID = -1;
    /// <summary>
    /// Interaction the receiver plays when the local side sends an embrace.
    /// </summary>
    private const int EMBRACE_RECEIVE_INTERACTION = (int)ESWMemberInteractionType.E_EmbraceOther;

    public Button mAddActionBtn;
    /// <summary>
    /// Result of getProfileAddBtnState, stored by the button handlers and read by
    /// OnTextInputFinished.
    /// </summary>
    private BtnState.ESBtnStateType mAddActionType;
    public Button profileMoreBtn;
    private GameObject normalBtns;
    private GameObject extendedBtns;
    private GameObject extendedBtns2;

    /// <summary>
    /// True while the more-button menu is expanded. ExtendedMenus only acts when the request
    /// differs from this flag.
    /// </summary>
    private bool isExtendedMenus = false;
    private int extendedMenusBarIndex;

    private RectTransform scrollViewParent;
    private RectTransform scrollViewRt;
    private RectTransform normalBtnsChild;
    private RectTransform extendedBtnsChild;

    public Transform mTopTipsTrans;

    #region SkyBox
    /// <summary>
    /// Current 360 scene id. 0 is the default skybox and negative values mean AR.
    /// </summary>
    int nowSkyboxIndex = 0;
    /// <summary>
    /// Raised around the remote-driven ChangeSkyBox call in ChangeCurrent360Scene. OnClick360Btn
    /// does not switch scenes while it is set.
    /// </summary>
    bool willChangedByOthers = false;
    #endregion
    public TalkSceneController()
    {
    }

    /// <summary>
    /// Z range for camTotalVec. SetCameraToFullShotTransformByGyro supplies it, or
    /// InitCameraPositionByAccelaration sets it to -8 and 5.
    /// </summary>
    Vector3 camMinVec;
    Vector3 camMaxVec;
    /// <summary>
    /// Running camera offset built up by panning and zooming. Its z is kept inside the
    /// camMinVec..camMaxVec range.
    /// </summary>
    Vector3 camTotalVec = Vector3.zero;
    /// <summary>
    /// Finger distance from the previous pinch frame. -1 means no pinch is in progress.
    /// </summary>
    float lastDistance = -1;
    /// <summary>
    /// Zoom gain per pixel of change in finger distance.
    /// </summary>
    float scaleSpeed = 0.3f;
    static TalkSceneController instance = null;

    /// <summary>
    /// Caches the controller returned by InitInstance. OnDestroy resets the cache, so the next call
    /// goes through InitInstance again.
    /// </summary>
    public static TalkSceneController GetInstance()
    {
        if (instance == null)
        {   
            instance = InitInstance<TalkSceneController>("TalkSceneController");
        }
        return instance;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Adds a fresh session manager, loads the reset-tip flag, and gives the camera a Rigidbody if
    /// it has none.
    /// </summary>
    void Awake()
    {
        mSessionManager = this.gameObject.AddComponent<SWSessionManager>();
        if (mSessionManager != null)
        {
            mSessionManager.ClearSession();
        }

        hasShowTips = PlayerPrefs.GetInt("DidShowResetTips", 0) == 1;

        // The Rigidbody has no gravity, all axes frozen and continuous dynamic collision
        // detection. An existing Rigidbody is left as it is.
        if(talkCam.GetComponent<Rigidbody>() == null)
        {
            Rigidbody rb = talkCam.gameObject.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.mass = 0.1f;
            rb.constraints = RigidbodyConstraints.FreezeAll;
            rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        }

    }

    // Use this for initialization
    void Start()
    {
        // Captures the camera's starting local pose. SetCameraBackToOriginal returns to it.
        if(talkCam != null)
        {
            camOriPos = talkCam.transform.localPosition;
            camOriRot = talkCam.transform.localRotation;
        }
    }

    /// <summary>
    /// Returns true only while the head-adapt animation plays, the gyro is on, and the member faces
    /// the camera within 45 degrees on the horizontal plane.
    /// </summary>
    private bool HeadFollowScreen(TalkMember tm)
    {
        if (tm.AnimCtroller.IsPlayingHeadAdaptAnimation() == false)
        {
            return false;
        }

        if (isGyroOpen == false)
        {
            return false;
        }

        // Both vectors are flattened to x/z, and the member's forward is negated, so a member
        // looking straight at the camera gives parallel vectors. Example: camera forward (0,0,1)
        // and member forward (0,0,-1) give dot 1 and 0 degrees, so the result is true. A member
        // turned 90 degrees away gives 90 degrees, so the result is false.
        Vector2 camVec = new Vector2(talkCam.transform.forward.x, talkCam.transform.forward.z);
        Vector2 facev = new Vector2(-tm.transform.forward.x, -tm.transform.forward.z);
        camVec.Normalize();
        facev.Normalize();
        float fAngle = Mathf.Acos(Vector2.Dot(camVec, facev)) / Mathf.PI * 180f;
        return fAngle < 45f;
    }

    /// <summary>
    /// Counts seconds while an interaction waits for a target tap. After 6 seconds it ends the
    /// selection and parks the timer at -1.
    /// </summary>
    private void CheckInteractionEmotionSelectTimeOut()
    {
        // A value of 0 or less means no selection is pending, so the timer does not run.
        if (mInteractEmotionType2Send > 0)
        {
            // A parked or negative timer restarts from zero on the first counted frame.
            if (mInteractEmotionSelectTimeOut <= 0f)
            {
                mInteractEmotionSelectTimeOut = 0f;
            }

            mInteractEmotionSelectTimeOut += Time.deltaTime;
            if (mInteractEmotionSelectTimeOut > MAX_INTERACTION_EMOTION_SELECT_TIMEOUT)
            {
                EndMemberSelectForInteractionEmotionSend();
                mInteractEmotionSelectTimeOut = USELESS_EMOTION_SELECT_TIMEOUT;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the scene check, so the selection timeout keeps counting even when another
        // camera scene is active.
        CheckInteractionEmotionSelectTimeOut();
        if (WXCCameraManager.currentType != SWAppSceneType.Talk)
        {
            return;
        }
        // While an emotion message plays, the reset button is forced hidden instead of being
        // checked against member positions.
        if (isPlayingEmotionMsg)
        {
            CheckIfMemberOut(true);
        }
        else
        {
            CheckIfMemberOut(false);
        }

        // The profile gestures run only when self is not shown beside the member, no member is
        // being placed, and the skybox debug setting is off.
        if (sceneType == ESWTalkSceneType.E_profile)
        {
            if (isShowSelfTogether == false && isMemberAppearing == false)
            {
                if (SWDebugSettings.ProfileSkyBoxDebug == false)
                {
                    HandleProfileZoomAndRotate();
                }
            }
        }

        // One-finger handling runs first. It resets lastDistance, so a pinch always starts from a
        // fresh distance.
        HandleSingleTouch();

        HandleTalkingZoomAndMove();

    }

    /// <summary>
    /// Picks taps on members and rotates the member root with one finger. In the Windows editor, a
    /// mouse release counts as a tap, and touch handling is skipped for that frame.
    /// </summary>
    void HandleSingleTouch()
    {
        // Only the Windows editor uses the mouse path. Other platforms, including the macOS
        // editor, fall through to the touch code.
        bool mEditor = (Application.platform == RuntimePlatform.WindowsEditor);

        if (mEditor && Input.GetMouseButtonUp(0))
        {
            Vector2 pos2d = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            TalkMember hitMember = SWUtility.FingerOnMember(pos2d, TalkSceneController.SCENE_ID);
            if (hitMember != null && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                OnHitTalkMember(hitMember);
            }
            return;
        }

        #region mobile Touch
        // Touches that start over a UI element are ignored here, so buttons never count as member
        // taps.
        if (Input.touchCount == 1 &&
            !(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
        {
            // Clears any pinch state, so switching from two fingers to one and back does not jump
            // the zoom.
            lastDistance = -1;

            Touch touch = Input.GetTouch(0);
            // Any new touch closes the action panel and the extended menus. The bottom bar shows
            // only in talking scene types.
            if (touch.phase == TouchPhase.Began)
            {
                if (actionMenuIsOpen == false)
                {
                    hitTalkmember = SWUtility.FingerOnMember(touch.position, TalkSceneController.SCENE_ID);
                    if (hitTalkmember != null)
                    {
                        SWLogUtil.Debug("hitTalkmember begin:" + hitTalkmember.gameObject.name);
                    }
                }
                ShowActionPanel(false);
                initExtendMenus();
                if (IsTalkingSceneType(sceneType))
                {
                    ShowBottomBar(true);
                }
                else
                {
                    ShowBottomBar(false);
                }

                lastHitPosition = touch.position;
                androidInitPosition = touch.position;
               
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                // The tap fires only when the finger is released over the same member it went down
                // on, and no move has cleared hitTalkmember.
                if (hitTalkmember != null && hitTalkmember == SWUtility.FingerOnMember(touch.position, TalkSceneController.SCENE_ID))
                {
                    if (hitTalkmember != null)
                    {
                        SWLogUtil.Debug("hitTalkmember end:" + hitTalkmember.gameObject.name);
                    }
                    OnHitTalkMember(hitTalkmember);
                    lastHitPosition = Vector2.zero;
                }
                androidInitPosition = Vector2.zero;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                // Moving more than 20 pixels from the start point turns the tap into a drag.
                if (Vector2.Distance(touch.position, lastHitPosition) > 20)
                {
                    hitTalkmember = null;
                    lastHitPosition = Vector2.zero;
                }
                
                SWLogUtil.Debug("single touch sceneType:" + sceneType + " cameraPosType:" + cameraPosType +" isShowSelf :" + isShowSelfTogether + " memberAppearing:" + isMemberAppearing);
                if (isMemberAppearing)
                {
                    return;
                }
                Transform rotCenter = TalkMemberManager.GetInstance().transform;

                Vector2 deltaPosition = touch.deltaPosition;
                // The default rotation is 10 degrees times the pixel delta times the frame time,
                // inverted so a drag to the right turns the root left.
                float mouseX = -deltaPosition.x * Time.deltaTime * 10;   
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android, the angle comes from the last recorded finger position, and a
                    // drag across the whole screen width is 360 degrees. Example: on a screen 1080
                    // wide, moving 270 pixels right gives -90 degrees.
                    mouseX = -(touch.position.x - androidInitPosition.x) * 360 / Screen.width;
                    androidInitPosition = touch.position;
                }
                // The root does not rotate while an emotion message is focused.
                if (isPlayingEmotionMsg == false)
                {
                    rotCenter.transform.RotateAround(rotCenter.transform.position, rotCenter.transform.up, mouseX);
                }
            }
        }
        else
        {
            // Any touch count other than one cancels a pending tap.
            hitTalkmember = null;
        }
        #endregion
    }

    /// <summary>
    /// Previous finger position on Android. Single-finger rotation and two-finger panning use it
    /// for per-frame deltas.
    /// </summary>
    private Vector2 androidInitPosition = Vector2.zero;

    /// <summary>
    /// Members picked during a multi-select. DOClear and endMultiSelect empty it.
    /// </summary>
    IList<TalkMember> mCurMultiSelectedList = new List<TalkMember>();
    /// <summary>
    /// Kinds of multi-select. Only the VoIP call confirm kind is handled by the cancel and confirm
    /// buttons.
    /// </summary>
    enum ESWTalkMultiSelectType : int
    {
        E_Multi_Select_None = -1,
        E_Multi_Select_Voip_Call_Confirm = 1,
    }
    ESWTalkMultiSelectType mCurMultiSelectType = ESWTalkMultiSelectType.E_Multi_Select_None;

    /// <summary>
    /// Handles two fingers while no member is being placed. If both fingers move the same way, the
    /// member root pans; otherwise the camera zooms along the ray through the point between the
    /// fingers.
    /// </summary>
    void HandleTalkingZoomAndMove()
    {
        #region zoom and move camera pos
        if ((Input.touchCount == 2) && isMemberAppearing == false)
        {
            Touch t1View = Input.GetTouch(0);
            if(t1View.phase == TouchPhase.Began)
            {
                androidInitPosition = t1View.position;
            }
            if (t1View.phase == TouchPhase.Ended)
            {
                androidInitPosition = Vector2.zero;
            }
            // Gestures are dropped while an emotion message is focused, and the pinch baseline is
            // cleared.
            if (isPlayingEmotionMsg)
            {
                lastDistance = -1;
                return;
            }
            TalkMember nowMember = TalkMemberManager.GetInstance().GetNowTalkMember();
            Transform tmParentTrans = TalkMemberManager.GetInstance().transform;
            Touch t2View = Input.GetTouch(1);

            if (t1View.phase == TouchPhase.Moved || t2View.phase == TouchPhase.Moved)
            {
                Vector2 apLastPosition = androidInitPosition;
                androidInitPosition = t1View.position;

                // A positive dot product of the two finger deltas means they move the same way,
                // which is a pan. Example: deltas (5,0) and (4,1) give 20, a pan; deltas (5,0) and
                // (-5,0) give -25, a pinch.
                if (t1View.deltaPosition.x * t2View.deltaPosition.x + t1View.deltaPosition.y * t2View.deltaPosition.y> 0)
                {
                    float offsetX = t1View.deltaPosition.x * Time.deltaTime * 0.3f;
                    float offsetY = t1View.deltaPosition.y * Time.deltaTime * 0.3f;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        offsetX = (t1View.position.x - apLastPosition.x) * Time.deltaTime * 0.3f/5;
                        offsetY = (t1View.position.y - apLastPosition.y) * Time.deltaTime * 0.3f/5;
                    }
                    Vector3 dirX = SWUtility.GetRightDirInWorld(talkCam);
                    Vector3 dirZ = SWUtility.GetForwardDirInWorld(talkCam);
                    // The root moves along the camera's world right and forward directions, so
                    // screen-space drags follow the view.
                    Vector3 newPos = tmParentTrans.transform.position + dirX.normalized * offsetX + dirZ.normalized * offsetY;
                    // Taking the Slerp midpoint between the current and target positions damps
                    // each frame's step.
                    newPos = Vector3.Slerp(tmParentTrans.transform.position, newPos, 0.5f);

                    Vector3 movedVec = newPos - tmParentTrans.transform.position;
                    // camTotalVec moves opposite to the root. A pan is undone and skipped when it
                    // would push the offset's z to or past a bound. Example with bounds -8 and 5:
                    // z -7.9 with movedVec.z 0.2 would give -8.1, so the root stays put.
                    camTotalVec -= movedVec;
                    if (movedVec.z > 0)
                    {
                        if(camTotalVec.z > camMinVec.z)
                        {

                        }
                        else
                        {
                            camTotalVec += movedVec;
                            return;
                        }
                    }
                    if (movedVec.z < 0)
                    {
                        if (camTotalVec.z < camMaxVec.z)
                        {

                        }
                        else
                        {
                            camTotalVec += movedVec;
                            return;
                        }
                    }
                    tmParentTrans.transform.position = newPos;
                    if(isShowSelfTogether == false)
                    {
                        nowMember.transform.LookAt(new Vector3(talkCam.transform.position.x, nowMember.transform.position.y, talkCam.transform.position.z));
                    }
                }
                else
                {
                    // Pinch zoom is frozen while a mutex animation plays.
                    if (isPlayingMutexAnimation == false)
                    {
                        float curDis = Vector2.Distance(t1View.position, t2View.position);
                        // The first pinch frame only records the distance, and later frames
                        // compare against the previous one.
                        if (lastDistance > 0)
                        {
                            float addvalue = 0;
                            float addDis = Mathf.Abs(curDis - lastDistance);

                            // Spreading the fingers gives a positive step, which is blocked at
                            // camMaxVec.z. Pinching in gives a negative step, which is blocked at
                            // camMinVec.z.
                            if (curDis > lastDistance)
                            {
                                if (camTotalVec.z >= camMaxVec.z)
                                {
                                    return;
                                }
                                addvalue = addDis * scaleSpeed;
                            }
                            else if (curDis < lastDistance)
                            {
                                if (camTotalVec.z <= camMinVec.z)
                                {
                                    return;
                                }
                                addvalue = -addDis * scaleSpeed;
                            }

                            if (addvalue != 0)
                            {
                                // Aiming the ray through the midpoint between the fingers makes
                                // the zoom head toward what the user is pinching.
                                Vector2 middle = (t1View.position + t2View.position) / 2;
                                Ray r = talkCam.ScreenPointToRay(new Vector3(middle.x, middle.y, 1));
                                Vector3 offsetVec = r.direction * addvalue * Time.deltaTime;

                                Vector3 retVec = this.camTotalVec + offsetVec;
                                // The step is recomputed after clamping, so the camera moves only
                                // as far as the bound allows. Example: offset z 4.9, step 0.3, max
                                // 5 gives retVec.z 5 and a step of 0.1.
                                retVec.z = Mathf.Clamp(retVec.z, camMinVec.z, camMaxVec.z);
                                offsetVec = retVec - this.camTotalVec;

                                talkCam.transform.Translate(offsetVec, Space.World);
                                camTotalVec = retVec;
                            }
                        }
                        lastDistance = curDis;

                    }

                }
            }
            else
            {
                // Frames where neither finger moved reset the baseline, so the next movement
                // starts a new pinch.
                lastDistance = -1;
            }
        }
        else
        {
            lastDistance = -1;
        }
        #endregion
    }

    /// <summary>
    /// Profile gestures on the current member. One finger spins it around its y axis; two fingers
    /// move it between local z 5 and 10.
    /// </summary>
    void HandleProfileZoomAndRotate()
    {

        TalkMember nowMember = TalkMemberManager.GetInstance().GetNowTalkMember();
        if (null == nowMember || Input.touchCount <= 0)
        {
            return;
        }

        // Only the first touch is tested against the UI, and a touch over UI blocks the whole
        // gesture.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
            return;
        }
        #region mobile Touch

        // The spin is the horizontal delta times the touch's own deltaTime times 20, inverted so a
        // drag to the right turns it left.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                nowMember.transform.Rotate(new Vector3(0, -touch.deltaPosition.x * touch.deltaTime * 20, 0));
            }
            lastDistance = -1;
        }
        else if (Input.touchCount == 2)
        {
            Touch touch1 = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);

            float value = Vector2.Distance(touch1.position, touch2.position);
            // The first two-finger frame stores the distance and returns. Later frames measure
            // against that stored distance.
            if (lastDistance == -1)
            {
                lastDistance = value;
                return;
            }
            else
            {
                // Spreading the fingers makes offsetY negative, which lowers z and brings the
                // member toward 5.
                float offsetY = -(value - lastDistance) * Time.deltaTime * 0.1f;
                // y is tied to z as z*0.1-0.9. Example: z 5 gives y -0.4, and z 10 gives y 0.1.
                float zValue = Mathf.Clamp(nowMember.transform.localPosition.z + offsetY, 5f, 10f);
                nowMember.transform.localPosition = new Vector3(
                    nowMember.transform.localPosition.x,
                    zValue * 0.1f - 0.9f,
                    zValue);
            }
        }
        else
        {
            lastDistance = -1;
        }
        #endregion
    }

    /// <summary>
    /// Decides each frame whether to show the reset button. It shows in multi scenes only when
    /// every listed member has both its top and bottom points off the screen.
    /// </summary>
    void CheckIfMemberOut(bool forceHide)
    {
        if(resetBtnRT != null && talkCam != null)
        {
            if (forceHide)
            {
                resetBtnRT.gameObject.SetActive(false);
                return;
            }

            bool isShow3D = false;
            Vector3 targetScreenPos = Vector3.zero;
            // Outside multi-member and multi-call, isShow3D stays false and the button is hidden.
            // A non-null but empty list leaves it true.
            if (sceneType == ESWTalkSceneType.E_MultiMember || sceneType == ESWTalkSceneType.E_MultiCall)
            {
                IList<TalkMember> memberList = TalkMemberManager.GetInstance().GetAllMemberList();
                if (memberList != null)
                {
                    isShow3D = true;

                    for (int i = 0; i < memberList.Count; ++i)
                    {
                        if (memberList[i] == null)
                        {
                            continue;
                        }
                        // outBorder is -50, so the screen test runs 50 pixels past each edge.
                        // Example: on a screen 1080 wide, x from -50 to 1130 counts as on screen.
                        targetScreenPos = talkCam.WorldToScreenPoint(memberList[i].GetModelTopTransform().position);
                        if ((targetScreenPos.x >= outBorder && targetScreenPos.x <= Screen.width - outBorder) && (targetScreenPos.y >= outBorder && targetScreenPos.y <= Screen.height - outBorder))
                        {
                            isShow3D = false;
                            break;
                        }
                        targetScreenPos = talkCam.WorldToScreenPoint(memberList[i].GetModelBottomTransform().position);
                        if ((targetScreenPos.x >= outBorder && targetScreenPos.x <= Screen.width - outBorder) && (targetScreenPos.y >= outBorder && targetScreenPos.y <= Screen.height - outBorder))
                        {
                            isShow3D = false;
                            break;
                        }
                    }
                }
            }

            // The tip follows hasShowTips whenever the button state is refreshed. It stays visible
            // until reset is pressed once, even when the button is hidden.
            resetBtnRT.gameObject.SetActive(isShow3D);
            if(resetTipRT != null)
            {
                resetTipRT.gameObject.SetActive(!hasShowTips);
            }
        }
    }
    /// <summary>
    /// Negative margin that widens the on-screen test in CheckIfMemberOut.
    /// </summary>
    float outBorder = -50;

    /// <summary>
    /// Handles a tap on a member. Taps on self or on nothing are ignored.
    /// </summary>
    void OnHitTalkMember(TalkMember hitTM)
    {
        if (hitTM == null || hitTM == TalkMemberManager.GetInstance().GetSelfMember())
        {
            return;
        }
        SWLogUtil.Debug("sceneType:" + sceneType + " member:" + hitTM.memberName + "InteractEmotion2Send:" + mInteractEmotionType2Send + ",mCurMultiSelectType:" + mCurMultiSelectType);

        // A pending interaction selection takes priority. The type is copied first because
        // EndMemberSelectForInteractionEmotionSend sets it back to -1.
        if (mInteractEmotionType2Send > 0)
        {
            int iType = mInteractEmotionType2Send;
            EndMemberSelectForInteractionEmotionSend();
            DoMultiMemberSceneInteraction(hitTM, iType);
            return;
        }

        // Outside selection mode, only the profile and E_NA scenes react, with a touch animation.
        // Other scene types ignore the tap.
        if(sceneType == ESWTalkSceneType.E_profile || sceneType == ESWTalkSceneType.E_NA)
        {
            hitTM.AnimCtroller.doTouchAnimation();
            return;
		}
    }

    /// <summary>
    /// Finds the more-menu scroll view and its two button groups by path under recordBottomBar. It
    /// does nothing if any of the three is missing.
    /// </summary>
    void InitMoreMenuStatus()
    {
        Transform moreBtns = null;
        Transform moreBtns2 = null;
        RectTransform scrollView = recordBottomBar.FindChild("Scroll View") as RectTransform;
        moreBtns = recordBottomBar.FindChild("Scroll View/Viewport/Content/TalkMoreBtns");
        moreBtns2 = recordBottomBar.FindChild("Scroll View/Viewport/Content/TalkMoreBtns2");
        if(moreBtns == null || moreBtns2 == null || scrollView == null)
        {
            return;
        }
        ScrollRect scrollRect = scrollView.GetComponent<ScrollRect>();
        // Only multi-member enables horizontal scrolling and shows the ExitRoom and DeletePerson
        // buttons.
        if (sceneType == ESWTalkSceneType.E_MultiMember)
        {
            if(scrollRect != null)
            {
                scrollRect.horizontal = true;
            }
            moreBtns.FindChild("ExitRoom").gameObject.SetActive(true);
            moreBtns2.FindChild("DeletePerson").gameObject.SetActive(true);
        }
        else
        {
            if (scrollRect != null)
            {
                scrollRect.horizontal = false;
            }
            moreBtns.FindChild("ExitRoom").gameObject.SetActive(false);
            moreBtns2.FindChild("DeletePerson").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// In the profile scene with a current member, the result is FriendAdd. Every other case gives
    /// GroupAdd.
    /// </summary>
    private BtnState.ESBtnStateType getProfileAddBtnState()
    {
 
            if (sceneType == ESWTalkSceneType.E_profile)
            {
                TalkMember tm = TalkMemberManager.GetInstance().GetNowTalkMember();
                if (null == tm)
                {
                    return BtnState.ESBtnStateType.ESBtnStateTypeGroupAdd;
                }
                else
                {
                    bool isFri = false;
                    return (isFri) ? BtnState.ESBtnStateType.ESBtnStateTypeFriendEdit
                                                 : BtnState.ESBtnStateType.ESBtnStateTypeFriendAdd;
                }
            }
            else if (sceneType == ESWTalkSceneType.E_MultiMember)
            {
                return BtnState.ESBtnStateType.ESBtnStateTypeGroupAdd;
            }
            else
            {
                return BtnState.ESBtnStateType.ESBtnStateTypeGroupAdd;
            }
    }

    /// <summary>
    /// Acts only in multi-call. The sender is looked up by uuid, the camera pose is saved, and the
    /// camera focuses on the sender before the emotion plays.
    /// </summary>
    public void OnRecvEmotion(int uuid, int emotionType)
    {
        SWLogUtil.Debug("OnRecvEmotion");
        TalkMember tm = TalkMemberManager.GetInstance().GetNowTalkMember();
        if (sceneType == ESWTalkSceneType.E_MultiCall)
        {
            tm = TalkMemberManager.GetInstance().GetTalkMember(uuid);
            if (tm != null)
            {
                SaveCameraTrans();
                SetCameraFocuseOnMember(tm, true);
                doTalkMemberEmotion(tm, emotionType);
            }
        }
    }

    /// <summary>
    /// Plays an interaction between two members found by uuid. It does nothing if either is missing
    /// or a mutex animation is already running.
    /// </summary>
    private void DoIntersctionWithMember(int senderUuid, int rcvUuid, int interactionType)
    {
        TalkMember sendMm = TalkMemberManager.GetInstance().GetTalkMember(senderUuid);
        TalkMember rcvMm = TalkMemberManager.GetInstance().GetTalkMember(rcvUuid);
        if (null == sendMm || null == rcvMm)
        {
            return;
        }
        if (isPlayingMutexAnimation)
        {
            return;
        }
        // Both members are registered, so the end of either one's mutex animation clears the
        // shared state in OnMutexAnimationExit.
        ClearMutexMember();
        AddMutexMember(sendMm);
        AddMutexMember(rcvMm);
        isPlayingMutexAnimation = true;

        // In multi-member sessions, the sender is placed in front of the receiver. Otherwise the
        // scene turns to third person and self walks in first. In both cases the animation runs
        // from a callback about 0.1 s later.
        if(TalkMemberManager.GetInstance().IsMultiMember())
        {
            MemberWalkIntoScreenInFrontOfMember(sendMm, rcvMm, () => {
                doTalkMemberInteractionAnim(sendMm, rcvMm, interactionType);
            });
        }
        else
        {
            ChangeToScene(ESWTalkSceneType.E_3rdPerson);

            SelfWalkIntoScreenWithCallBack(() =>
            {
                doTalkMemberInteractionAnim(sendMm, rcvMm, interactionType);
            });
        }

        
    }

    /// <summary>
    /// Only high five and embrace start playback, with self as receiver. Other types are accepted
    /// and ignored.
    /// </summary>
    public void OnRecvInteraction(int uuid, int interactionType)
    {
        if (isPlayingMutexAnimation)
        {
            return;
        }

       
        switch ((ESWMemberInteractionType)interactionType)
        {
            case ESWMemberInteractionType.E_SayHello:
                break;
            case ESWMemberInteractionType.E_HighFive:
                DoIntersctionWithMember(uuid, TalkMemberManager.GetInstance().GetSelfMember().memberUuid, interactionType);
                break;
            case ESWMemberInteractionType.E_LittleKiss:
                break;
            case ESWMemberInteractionType.E_Embrace:
                DoIntersctionWithMember(uuid, TalkMemberManager.GetInstance().GetSelfMember().memberUuid, interactionType);
                break;
            case ESWMemberInteractionType.E_Flirt:
                break;
            case ESWMemberInteractionType.E_PatHead:
             
                break;
        }
    }

    /// <summary>
    /// Records who is playing, closes the mouth, and hides the name editor. The camera moves only
    /// in the multi-member scene.
    /// </summary>
    public void playEmotionAnimation(TalkMember tm, int eType)
    {
        playingEmotionOrInteractionMember = tm;
        isPlayingEmotionOrInteraction = true;
        isSelfPlayingEmotionInfrontOfScreen = false;
        if(tm != null)
        {
            ShowConvNameEdit(false);
            // Sets the member's mouth-open value to 0 before the emotion animation starts.
            tm.SetMouseOpenValue(0);
            if (sceneType == ESWTalkSceneType.E_MultiMember)
            {
                SetCameraFocuseOnMember(tm, true);
            }
            doTalkMemberEmotion(tm, eType);
        }
    }

    /// <summary>
    /// Focuses the camera on the member making a sound and hides the conversation name editor.
    /// </summary>
    public void playAvatarSound(TalkMember tm)
    {
        ShowConvNameEdit(false);
        SetCameraFocuseOnMember(tm, false);
    }

    /// <summary>
    /// Returns to the full shot. If a pose was saved earlier, SetCameraToFullPos reverts to it.
    /// </summary>
    public void stopPlayAvatarSound()
    {
        SetCameraToFullPos();
    }

    public void playImageOrTextMsg(TalkMember tm)
    {
        SetCameraFocuseOnMember(tm, true);
    }

    /// <summary>
    /// Moves the camera onto one member. It is ignored while a focus is already active or when tm
    /// is null, and it sets isPlayingEmotionMsg so later calls wait until that flag is cleared.
    /// </summary>
    public void SetCameraFocuseOnMember(TalkMember tm, bool isEmotionMsg, bool isSelfRecord = false)
    {
        if (isPlayingEmotionMsg)
        {
            return;
        }
        if (null == tm)
        {
            return;
        }

        // Other members are shown first, because a previous focus may have hidden the one standing
        // opposite.
        ShowOtherInScene(true);

        // The gyro is paused and then restored to its earlier state around the placement.
        // RevertCameraTransform, InitCameraPositionByAccelaration and SetCameraToFullPos do the
        // same.
        bool wasGyroOpen = isGyroOpen;
        EnableGyro(false);

        isPlayingEmotionMsg = true;
        cameraField = talkCam.fieldOfView;
        focuseMember = tm;

        // In face-expression mode, the member's blend shapes are reset before the close-up.
        if(TalkMemberManager.GetInstance().GetCurrentVideoOpenModel() == EldeBex.Em_VideoOpenModel.E_OpenModel_FaceExpression)
        {
            TalkMemberManager.GetInstance().ResetTalkMemberBlendShapes(tm);
        }

        // With more than two members, the member opposite the target is hidden and a close side
        // shot is used.
        if (TalkMemberManager.GetInstance().GetMemberCount() > 2)
        {
            HideMemberInFrontMember(tm);
            cameraPosType = SW3DPositionManager.SetCameraToCloseSideShotTransform(talkCam, tm.transform);
        }
        else
        {
            TalkMemberManager.GetInstance().ClearPosAndScale();
            // With two or fewer members, a full shot sized for 2 is computed, which also refreshes
            // camMinVec and camMaxVec. The type is then recorded as CloseSideShot.
            cameraPosType = SW3DPositionManager.SetCameraToFullShotTransformByGyro(talkCam, TalkMemberManager.GetInstance().transform, 2, wasGyroOpen, out camMinVec, out camMaxVec);
            cameraPosType = ESWCameraPositionType.CloseSideShot;
            // Focusing on self turns the member root 30 degrees so self is seen at an angle.
            if (tm == TalkMemberManager.GetInstance().GetSelfMember())
            {
                TalkMemberManager.GetInstance().transform.localRotation = Quaternion.Euler(0, 30, 0);
            }
        }
        EnableGyro(wasGyroOpen);
    }

    /// <summary>
    /// Restores the pose saved by SaveCameraTrans: shot type, field of view, root rotation, and the
    /// camera placed relative to the root. Without a saved pose it does nothing.
    /// </summary>
    void RevertCameraTransform()
    {
        if (cameraTransform != null)
        {
            bool wasGyroOpen = isGyroOpen;
            EnableGyro(false);
            cameraPosType = this.saveCameraPosType;
            talkCam.fieldOfView = cameraField;
            TalkMemberManager.GetInstance().transform.localRotation =  Quaternion.Euler(oldPersonRot);
            SW3DPositionManager.SetTransformRelativeToTransform(talkCam.transform, TalkMemberManager.GetInstance().transform, cameraTransform.position, cameraTransform.rotation);
            EnableGyro(wasGyroOpen);
        }
    }

    /// <summary>
    /// Puts the camera back under the controller's parent at its starting pose with a field of view
    /// of 28, and ends AR, focus and mutex membership.
    /// </summary>
    public void SetCameraBackToOriginal()
    {
        // With the profile skybox debug setting on, only the multi-member and record scenes reset
        // the camera.
        if (SWDebugSettings.ProfileSkyBoxDebug && sceneType != ESWTalkSceneType.E_MultiMember && sceneType != ESWTalkSceneType.E_Record)
        {
            return;
        }
        StartAR(false);
        ShowConvNameEdit(true);
        // Re-parenting comes before the local pose is set, so camOriPos is applied in the parent's
        // space.
        talkCam.transform.SetParent(this.transform.parent);
        talkCam.transform.localPosition = camOriPos;
        talkCam.transform.localRotation = camOriRot;
        talkCam.fieldOfView = 28;
        focuseMember = null;
        ClearMutexMember();
        SWLogUtil.Debug("TalkCamera:" + talkCam.transform.localPosition + " " + talkCam.transform.localRotation.eulerAngles);

    }

    public bool IsInTalkingScene()
    {
        return IsTalkingSceneType(sceneType);
    }

    /// <summary>
    /// E_NA, E_3rdPerson and E_MultiCall count as talking types. E_1stPerson does not, so
    /// IsInTalkingScene is false after switching to first person.
    /// </summary>
    bool IsTalkingSceneType(ESWTalkSceneType eType)
    {
        return (eType == ESWTalkSceneType.E_NA || eType == ESWTalkSceneType.E_3rdPerson || eType == ESWTalkSceneType.E_MultiCall);
    }

    public void OnProfileSendPicClicked()
    {
        initExtendMenus();
    }

    /// <summary>
    /// Logs the text only when exploring a profile with the friend-add action. The input is always
    /// cleared and the panel hidden, even for empty text.
    /// </summary>
    public void OnTextInputFinished(InputField input)
    {
        string txt = input.text;
        if (!string.IsNullOrEmpty(txt))
        {
            if (SWGlobalManager.GetInstance().GlobalStatus == ESWGlobalStatus.ExploreSceneEnterProfile)
            {
                if (mAddActionType == BtnState.ESBtnStateType.ESBtnStateTypeFriendAdd)
                {
                    TalkMember tm = TalkMemberManager.GetInstance().GetNowTalkMember();
                    if (tm != null)
                    {
                        SWLogUtil.Debug(" profile OnTextInputFinished:" + txt + ", uuid:" + tm.memberUuid); 
                    }
                    else
                    {
                        SWLogUtil.Error("talksecen OnTextInputFinished mm is null");
                    }
                }
            }
        }
        input.text = string.Empty;
        mTextEditPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the text panel and focuses its input field.
    /// </summary>
    public void OnProfileSendTextClicked()
    {
        // The panel sits at y 0 on Mac or PC and at y -200 elsewhere.
        if (SWMacTest.IsMacOrPC())
        {
            mTextEditPanel.anchoredPosition = new Vector2(0, 0);
        }
        else
        {
            mTextEditPanel.anchoredPosition = new Vector2(0, -200);
        }
        // When exploring a profile with the friend-add action, the panel opens only if a current
        // member exists. In every other case it opens without that check and the extended menus
        // collapse.
        mAddActionType = getProfileAddBtnState();
        if (SWGlobalManager.GetInstance().GlobalStatus == ESWGlobalStatus.ExploreSceneEnterProfile && mAddActionType == BtnState.ESBtnStateType.ESBtnStateTypeFriendAdd)
        {
            TalkMember tm = TalkMemberManager.GetInstance().GetNowTalkMember();
            if (tm != null)
            {
                mTextEditPanel.gameObject.SetActive(true);
                mTextEditPanel.GetComponentInChildren<InputField>().ActivateInputField();
            }
        }
        else 
        {
            mTextEditPanel.gameObject.SetActive(true);
            mTextEditPanel.GetComponentInChildren<InputField>().ActivateInputField();
            initExtendMenus();
        }
    }

    /// <summary>
    /// For group adds, the friend picker opens unless CheckAndShow3DSettingGuideTips(true) returns
    /// true. In that case the method returns early and the more menu stays as it was.
    /// </summary>
    public void onProfileMenuAddActionBtnClicked()
    {
        mAddActionType = getProfileAddBtnState();
        if (mAddActionType == BtnState.ESBtnStateType.ESBtnStateTypeGroupAdd)
        {
            if (TalkMemberManager.GetInstance().CheckAndShow3DSettingGuideTips(true))
            {
                return;
            }
            addGroupSessionMember();
        }
        ShowMoreMenu(false);
        initExtendMenus();
    }

    /// <summary>
    /// Opens the friend picker for adding members. It is blocked by the 3D settings guide check and
    /// by the fake VR PM state.
    /// </summary>
    public void OnClickAddMemberBtn()
    {
        mAddActionType = getProfileAddBtnState();
        if (TalkMemberManager.GetInstance().CheckAndShow3DSettingGuideTips(true))
        {
            return;
        }
        if (TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
        {
            return;
        }
        addGroupSessionMember();
        initExtendMenus();
    }

    /// <summary>
    /// Clears OnSceneClosed first, so the hang-up below takes the CloseUnity path in closeVoipScene
    /// instead of the callback. Then the window is minimized and the click is reported.
    /// </summary>
    public void OnClickMinimizeBtn()
    {
        OnSceneClosed = null;
        DirectHangupVoipCall();
        SWTalkDataAdapter.Minimize3DTalkWindow();
        SWDataAdapterUtil.AddClientClickReport(EldeBex.Em_RPC_WapID.SPECIAL_PAGE, EldeBex.Em_RPC_ActionID.ARFreecallMini, 1);

    }

    /// <summary>
    /// Resets the mute and more buttons and collapses an open extended menu. In the fake VR PM
    /// state only mute is shown and the menu is left alone.
    /// </summary>
    public void initExtendMenus()
    {
        if (TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
        {
            muteBtn.gameObject.SetActive(true);
            moreBtn.gameObject.SetActive(false);
            return;
        }

        muteBtn.gameObject.SetActive(false);
        moreBtn.gameObject.SetActive(true);

        // extendedMenusBarIndex chooses which bar holds the open menu: 0 for bottomBar and 1 for
        // recordBottomBar.
        if (isExtendedMenus == false)   return;
 
        if (extendedMenusBarIndex == 0)
        {
            ExtendedMenus(false, bottomBar);
        }
        else
        {
            ExtendedMenus(false, recordBottomBar);
        }
        

    }

    /// <summary>
    /// Opens friend selection for adding members to the current conversation. While it is open,
    /// VoIP members are hidden and AR or face detection is stopped.
    /// </summary>
    private void addGroupSessionMember()
    {
        IList<TalkMember> curMmList = TalkMemberManager.GetInstance().GetAllOtherMemberList();

        string convId = TalkMemberManager.GetInstance().ConvId;
        // The callback returns the camera to the Talk scene and adds the picked members one frame
        // later, or shows the members again if nothing was picked. It then re-applies the
        // remembered scene id without sending a change.
        FriendsSceneController.StartSelectFriend(ESFriendListSelectTargetType.E_SelectForMultiTalkAdd, null, curMmList, convId, delegate (bool hasSelected, ESFriendListSelectTargetType selectType, IList<TalkMember> selectedList, string groupId)
        {
            int lastScn = TalkMemberManager.GetInstance().ScreenId;

            WXCCameraManager.ChangeCamera(SWAppSceneType.Talk, true);
            if (hasSelected && selectedList != null && selectedList.Count > 0)
            {
                StartCoroutine(asyncAddVoipMembers(selectedList));
            }
            else
            {
                TalkMemberManager.GetInstance().ShowVoipMember(true);
            }

            //恢复原AR或非AR状态
            ChangeCurrent360Scene(lastScn, false);
        });

        // These stops run right after the picker opens. The callback later restores the mode
        // through ChangeCurrent360Scene.
        TalkMemberManager.GetInstance().ShowVoipMember(false);
        if (TalkMemberManager.GetInstance().GetCurrentVideoOpenModel() == EldeBex.Em_VideoOpenModel.E_OpenModel_AR)
        {
            TalkMemberManager.GetInstance().StopARDevice(true);
        }
        else if (TalkMemberManager.GetInstance().GetCurrentVideoOpenModel() == EldeBex.Em_VideoOpenModel.E_OpenModel_FaceExpression)
        {
            TalkMemberManager.GetInstance().StopRealTimeFaceDetect(false);
        }
    }

    /// <summary>
    /// Waits for the end of the frame before adding members, so the camera switch made in the
    /// selection callback is applied first.
    /// </summary>
    private IEnumerator asyncAddVoipMembers(IList<TalkMember> addList)
    {
        yield return new WaitForEndOfFrame();
        TalkMemberManager.GetInstance().AddVoipMembers(addList);
    }


    /// <summary>
    /// Toggles the extended menu for recordBottomBar. It does nothing during recording.
    /// </summary>
    public void OnClickMoreMenuBtn()
    {
        if (sceneType == ESWTalkSceneType.E_Record)
        {
            return;
        }
        extendedMenusBarIndex = 1;
        if (isExtendedMenus == false)
        {
            ExtendedMenus(true, recordBottomBar);
        }
        else
        {
            ExtendedMenus(false, recordBottomBar);
        }
    }

    private Vector3 emotionBtnOriginalPosition = Vector3.zero;
    private Vector3 emotionBtnOriginalAnrchorPosition = Vector3.zero;

    /// <summary>
    /// Toggles between AR and the default skybox from the AR button, after the 3D settings guide
    /// check.
    /// </summary>
    public void OnClick360Btn()
    {
        if (TalkMemberManager.GetInstance().CheckAndShow3DSettingGuideTips(true))
        {
            return;
        }

        BtnState nSceneBtnState = arBtn.GetComponent<BtnState>();
        if (nSceneBtnState != null)
        {
            nSceneBtnState.Clicked();
            // Pressed means -1, the AR scene id, and released means skybox index 0.
            int sceneSwitchTo = nSceneBtnState.getIsPressed() ? -1 : 0;
            // The switch happens only when the target differs from the current index. The skybox
            // changes locally first, and ChangeCurrent360Scene then sends the new id because the
            // change was made by click.
            if (nowSkyboxIndex != sceneSwitchTo && willChangedByOthers == false)
            {
                ChangeSkyBox(sceneSwitchTo);
                ChangeCurrent360Scene(sceneSwitchTo, true);
            }
        }
    }

    /// <summary>
    /// Updates only the button's pressed look; no audio call is made here.
    /// </summary>
    public void SetSpeakerState( bool isSpeakerOn )
    {
        if ( speakerBtn != null )
        {
            BtnState sBtnState = speakerBtn.GetComponent<BtnState>();
            if ( sBtnState != null )
            {
                sBtnState.SetPressed( isSpeakerOn );
            }
        }
    }

    /// <summary>
    /// Keeps both mute buttons showing the same pressed state.
    /// </summary>
    public void SetMuteState( bool isMuteOn )
    {
        if ( muteBtn != null )
        {
            BtnState mBtnState = muteBtn.GetComponent<BtnState>();
            if ( mBtnState != null )
            {
                mBtnState.SetPressed( isMuteOn );
            }
        }
        if ( muteBtnInMenu != null )
        {
            BtnState mBtnState = muteBtnInMenu.GetComponent<BtnState>();
            if ( mBtnState != null )
            {
                mBtnState.SetPressed( isMuteOn );
            }
        } 
    }

    /// <summary>
    /// Applies a 360 scene change, either chosen locally or received from another member. It does
    /// nothing unless the VoIP call is connected.
    /// </summary>
    public void ChangeCurrent360Scene(int sceneid, bool isChangedByClick, int changerUuid = 0)
    {
        SWLogUtil.Info(string.Format("ChangeCurrent360Scene:{0},isSelfClick:{1},screenId:{2},voipState:{3},changerUuid:{4}, videoOpenModel:{5}, currentSceneType:{6}", 
            sceneid, isChangedByClick, TalkMemberManager.GetInstance().ScreenId, TalkMemberManager.GetInstance().VoipState, changerUuid, TalkMemberManager.GetInstance().GetCurrentVideoOpenModel(), WXCCameraManager.currentType));
        if(TalkMemberManager.GetInstance().VoipState != TalkMemberManager.E_Voip_State.E_Voip_State_Connected)
        {
            return;
        }
        // A local click only sends the id, because the caller has already swapped the skybox. A
        // remote change swaps the skybox here and sets the AR button to pressed for negative ids.
        if(isChangedByClick)
        {
            SWTalkDataAdapter.ChangeTalk360SceneId(sceneid);
        }
        else
        {
            willChangedByOthers = true;
            ChangeSkyBox(sceneid);
            willChangedByOthers = false;
            BtnState sw = arBtn.GetComponent<BtnState>();
            if (sw != null)
            {
                sw.SetPressed(sceneid < 0);
            }
        }
        // This must run before ScreenId is updated, because SyncCheckARAndFaceDetect compares the
        // new id with the old ScreenId to see which mode is being entered.
        SyncCheckARAndFaceDetect(sceneid, isChangedByClick);

        TalkMemberManager.GetInstance().ScreenId = sceneid;
        if (changerUuid > 0 && !isChangedByClick)
        {
            TalkMember tm = TalkMemberManager.GetInstance().GetTalkMember(changerUuid);
            int memberCount = TalkMemberManager.GetInstance().GetMemberCount();
            // For remote changes, a tip is shown when the changer is not a PM according to
            // SWUtility.CheckIfIsPM, or when there are more than two members. The changer's name
            // is used only with more than two members; otherwise a generic label is used.
            if ((tm != null && !SWUtility.CheckIfIsPM(tm)) || memberCount > 2)
            {
                System.Text.StringBuilder stb = new System.Text.StringBuilder();
                if (memberCount > 2 && tm != null)
                    stb.Append(tm.memberName);
                else
                    stb.Append("对方");

                if (sceneid < 0)
                {
                    stb.Append("已开启AR场景");
                }
                else
                {
                    stb.Append("已关闭AR场景");
                }
                SWTipsHelper.ShowTips(stb.ToString());
            }
        }
        else if (isChangedByClick && sceneid == 0)
        {
            // Switching back to the default scene by click shows a fixed camera-facing tip.
            SWTipsHelper.ShowTips("请正对摄像头，获取最佳识别效果");
        }
    }

    /// <summary>
    /// Starts the device mode that matches the new scene id, but only while the Talk camera is
    /// active.
    /// </summary>
    private void SyncCheckARAndFaceDetect(int sceneid, bool isChangedByClick)
    {
        if (WXCCameraManager.currentType == SWAppSceneType.Talk)
        {
            // Leaving AR (old id -1, new id not -1) starts face detection, and entering AR starts
            // the AR device. Example: ScreenId -1 and sceneid 0 start face detection.
            if (sceneid != ARSCENE_ID && TalkMemberManager.GetInstance().ScreenId == ARSCENE_ID)
            {
                TalkMemberManager.GetInstance().StartRealTimeFaceDetect();
            }
            else if (sceneid == ARSCENE_ID && TalkMemberManager.GetInstance().ScreenId != ARSCENE_ID)
            {
                TalkMemberManager.GetInstance().StartARDevice(isChangedByClick);
            }
            // When no video mode is running, the mode for the new id is started even if the id did
            // not change.
            if (TalkMemberManager.GetInstance().GetCurrentVideoOpenModel() == EldeBex.Em_VideoOpenModel.E_OpenModel_None)
            {
                if (sceneid == ARSCENE_ID)
                {
                    TalkMemberManager.GetInstance().StartARDevice(isChangedByClick);
                }
                else
                {
                    TalkMemberManager.GetInstance().StartRealTimeFaceDetect();
                }
            }
        }
    }

    /// <summary>
    /// Stores that the reset tip has been seen, so resetTipRT stays hidden from now on. The pose
    /// reset itself is skipped during a mutex animation.
    /// </summary>
    public void OnClickBtnPoseReset()
    {
        PlayerPrefs.SetInt("DidShowResetTips", 1);
        PlayerPrefs.Save();
        hasShowTips = true;
        if (!isPlayingMutexAnimation)
        {
            ResetPose();
        }
    }



    public void OnClickCallBtn()
    {
        ShowMoreMenu(false);
        initExtendMenus();
    }

    /// <summary>
    /// Goes through the same hang-up path as the decline and hang-up buttons.
    /// </summary>
    public void OnClickBtnBack()
    {
        onVoipHangup();
    }

    /// <summary>
    /// Toggles the speaker button and applies its new state.
    /// </summary>
    public void OnClickBtnSpeaker()
    {
        if( speakerBtn )
        {
            BtnState speakerBtnState = speakerBtn.GetComponent<BtnState>();
            if( speakerBtnState )
            {
                speakerBtnState.Clicked();
                // In the fake VR PM state the button controls local playback mute: pressed means
                // audio plays. Otherwise it routes the speaker.
                if (TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
                {
                    SWAudioManager.SetPlayAudioMute( !speakerBtnState.getIsPressed() );
                }
                else
                {
                    SWTalkDataAdapter.SetSpeaker( speakerBtnState.getIsPressed() );
                }
            }
        }
    }

    /// <summary>
    /// The mute sent to the call comes only from muteBtn's new state. The in-menu copy is toggled
    /// so it shows the same state.
    /// </summary>
    public void OnClickBtnMute()
    {
        if( muteBtn )
        {
            BtnState muteBtnState = muteBtn.GetComponent<BtnState>();
            if( muteBtnState )
            {
                muteBtnState.Clicked();
                SWTalkDataAdapter.SetMute( muteBtnState.getIsPressed() );
            }
        }
        if ( muteBtnInMenu )
        {
            BtnState muteBtnInMenuState = muteBtnInMenu.GetComponent<BtnState>();
            if ( muteBtnInMenuState )
            {
                muteBtnInMenuState.Clicked();
            }
        }
    }

    /// <summary>
    /// Plays an emotion on self from the emotion panel, after cancelling any pending target
    /// selection.
    /// </summary>
    public void OnClickEmotion(int eType)
    {
        EndMemberSelectForInteractionEmotionSend();
        ShowActionPanel(false);
        willSendEType = eType;
        nowInteractionType = ESWMemberInteractionType.E_None;
        TalkMember mm = TalkMemberManager.GetInstance().GetSelfMember();
        if(mm != null)
        {
            // The pose is saved before focusing, so a later SetCameraToFullPos reverts to this
            // view instead of computing a new one.
            SaveCameraTrans();
            SetCameraFocuseOnMember(mm, true);
            doTalkMemberEmotion(mm, eType);
            DoSendAvatarEmotion(eType);
        }
    }

    /// <summary>
    /// Sends and plays an emotion on self. While a mutex animation runs, it shows a toast and does
    /// nothing else.
    /// </summary>
    private void DoAndSendEmotion(ESWMemberEmotionType eType)
    {
        if (isPlayingMutexAnimation)
        {
            MITEVEX.App.CommonUI.SWHud.showToast("正在和对方互动，请稍候");
            return;
        }
        // Only emotions that SWUtility.IsMutexEmotion reports as mutex raise the flag. It is
        // lowered again when there is no self member to play on.
        isPlayingMutexAnimation = SWUtility.IsMutexEmotion(eType);
        SWTalkDataAdapter.SendTalkEmotion((int)eType);
        TalkMember tm = TalkMemberManager.GetInstance().GetSelfMember();
        if (tm != null)
        {
            doTalkMemberEmotion(tm, (int)eType);
        }
        else
        {
            isPlayingMutexAnimation = false;
        }
    }

    /// <summary>
    /// Sends an embrace in talking scenes and plays it with self as the actor and the current
    /// member as receiver.
    /// </summary>
    private void DoTalkingSeneEmbrace()
    {
        if (IsInTalkingScene() == false)
        {
            return;
        }

        TalkMember tm = TalkMemberManager.GetInstance().GetNowTalkMember();
        if (tm != null )
        {
            if (!isPlayingMutexAnimation)
            {
                isPlayingMutexAnimation = SWUtility.IsMutexInteraction(ESWMemberInteractionType.E_Embrace);
                SWTalkDataAdapter.SendTalkInteraction((int)ESWMemberInteractionType.E_Embrace);
                TalkMember stm = TalkMemberManager.GetInstance().GetSelfMember();
                if (stm != null)
                {
                    nowInteractionType = ESWMemberInteractionType.E_Embrace;
                    if (isSetShowSelf)
                    {
                        // If self is already shown, the animation plays at once. Otherwise the
                        // scene turns to third person and self walks in before it plays.
                        doTalkMemberInteractionAnim(stm, tm, (int)ESWMemberInteractionType.E_Embrace, EMBRACE_RECEIVE_INTERACTION);
                    }
                    else
                    {
                        ChangeToScene(ESWTalkSceneType.E_3rdPerson);
                        SelfWalkIntoScreenWithCallBack(() =>
                        {
                            doTalkMemberInteractionAnim(stm, tm, (int)ESWMemberInteractionType.E_Embrace, EMBRACE_RECEIVE_INTERACTION);
                        });
                    }
                }
                else
                {
                    isPlayingMutexAnimation = false;
                }
            }
        }
    }

    /// <summary>
    /// Interaction type waiting for the user to tap a target member. Values above 0 mean waiting,
    /// and -1 means none.
    /// </summary>
    int mInteractEmotionType2Send = -1;
    /// <summary>
    /// Seconds spent waiting for a target. -1 means the timer is parked.
    /// </summary>
    float mInteractEmotionSelectTimeOut = -1;
    const float MAX_INTERACTION_EMOTION_SELECT_TIMEOUT = 6;
    const float USELESS_EMOTION_SELECT_TIMEOUT = -1;

    /// <summary>
    /// Embrace started from the profile scene. self walks in, then both members play the embrace
    /// and the interaction is handed to DoSendAvatarInteraction.
    /// </summary>
    private void DoProfileSeneeEmbrace()
    {
        if (sceneType != ESWTalkSceneType.E_profile)
        {
            return;
        }
        TalkMember otherMember = TalkMemberManager.GetInstance().GetNowTalkMember();
        TalkMember selfMember = TalkMemberManager.GetInstance().GetSelfMember();
        if (otherMember != null && selfMember != null)
        {
            if (!isPlayingMutexAnimation)
            {
                isPlayingMutexAnimation = true;
                willSendEType = (int)ESWMemberInteractionType.E_Embrace;

                SelfWalkIntoScreenWithCallBack(() =>
                {
                    // willSendEType is checked again when the callback runs, so another action
                    // chosen during the walk-in stops the embrace.
                    if (willSendEType == (int)ESWMemberInteractionType.E_Embrace)
                    {
                        ClearMutexMember();
                        AddMutexMember(selfMember);
                        AddMutexMember(otherMember);
                        Sequence s = DOTween.Sequence();
                        s.AppendCallback(() =>
                        {
                            doTalkMemberInteractionAnim(selfMember, otherMember, (int)ESWMemberInteractionType.E_Embrace, EMBRACE_RECEIVE_INTERACTION);
                        });
                        // DoSendAvatarInteraction transmits only if the scene type is E_MultiCall
                        // when this callback runs.
                        DoSendAvatarInteraction(willSendEType, otherMember.memberUuid);
                    }
                });
            }

        }
    }

    /// <summary>
    /// Sends the emotion to other members only in multi-call.
    /// </summary>
    private void DoSendAvatarEmotion(int eqType)
    {
        if (sceneType == ESWTalkSceneType.E_MultiCall)
        {
            SWTalkDataAdapter.SendTalkEmotion(eqType);
        }
    }

    /// <summary>
    /// Sends the interaction only in multi-call.
    /// </summary>
    private void DoSendAvatarInteraction(int iType, int actorUuid)
    {
        if (sceneType == ESWTalkSceneType.E_MultiCall)
        {
            SWTalkDataAdapter.SendTalkInteraction(iType);
        }
    }

    /// <summary>
    /// Interaction in talking scenes. Self is the actor and the current member plays the matching
    /// counterpart from SWUtility.GetOtherInteraction.
    /// </summary>
    private void DoTalkingSceneInteraction(int iType)
    {
        if (IsInTalkingScene() == false)
        {
            return;
        }
        TalkMember tm = TalkMemberManager.GetInstance().GetNowTalkMember();
        if (tm != null)
        {
            if (!isPlayingMutexAnimation)
            {
                // The flag is raised before anything is sent, so a second click during the walk-in
                // is refused.
                isPlayingMutexAnimation = true;
                SWTalkDataAdapter.SendTalkInteraction(iType);
                TalkMember mm = TalkMemberManager.GetInstance().GetSelfMember();
                if (mm != null)
                {
                    nowInteractionType = (ESWMemberInteractionType)iType;
                    ClearMutexMember();
                    AddMutexMember(mm);
                    AddMutexMember(tm);
                    ChangeToScene(ESWTalkSceneType.E_3rdPerson);
                    SelfWalkIntoScreenWithCallBack(() =>
                    {
                        doTalkMemberInteractionAnim(mm, tm, iType, (int)SWUtility.GetOtherInteraction(iType));
                    });
                }
                else
                {
                    isPlayingMutexAnimation = false;
                }
            }
        }
    }

    /// <summary>
    /// Same flow as the talking-scene interaction, but for the profile scene. Mutex membership and
    /// the animation are set inside a DOTween callback after the walk-in.
    /// </summary>
    private void DoProfileSceneInteraction(int iType)
    {
        if (sceneType != ESWTalkSceneType.E_profile)
        {
            return;
        }
        TalkMember otherMember = TalkMemberManager.GetInstance().GetNowTalkMember();
        TalkMember selfMmber = TalkMemberManager.GetInstance().GetSelfMember();
        if (otherMember != null && selfMmber != null)
        {
            if (!isPlayingMutexAnimation)
            {
                isPlayingMutexAnimation = true;
                willSendEType = iType;
                nowInteractionType = (ESWMemberInteractionType)iType;
                SelfWalkIntoScreenWithCallBack(() =>
                {
                    Sequence s = DOTween.Sequence();
                    s.AppendCallback(() =>
                    {
                        ClearMutexMember();
                        AddMutexMember(selfMmber);
                        AddMutexMember(otherMember);

                        doTalkMemberInteractionAnim(selfMmber, otherMember, iType, (int)SWUtility.GetOtherInteraction(iType));
                    });
                    DoSendAvatarInteraction(willSendEType, otherMember.memberUuid);
                });
            }
        }
    }

    /// <summary>
    /// Interaction in multi-member or multi-call. Self walks in front of the given member, or in
    /// front of a random other member when mm is null.
    /// </summary>
    private void DoMultiMemberSceneInteraction(TalkMember mm, int iType)
    {
        if (sceneType != ESWTalkSceneType.E_MultiMember && sceneType != ESWTalkSceneType.E_MultiCall)
        {
            return;
        }
        IList<TalkMember> otherMemberList = TalkMemberManager.GetInstance().GetAllOtherMemberList();
        TalkMember selfMmber = TalkMemberManager.GetInstance().GetSelfMember();
		if (otherMemberList != null && selfMmber != null)
        {
            if (!isPlayingMutexAnimation)
            {
                isPlayingMutexAnimation = true;
                TalkMember otherMember = mm;
                // Random.Range with int bounds excludes the upper bound, so any index from 0 to
                // Count-1 can be picked.
                if (otherMember == null)
                {
                    otherMember = otherMemberList[UnityEngine.Random.Range(0, otherMemberList.Count)];
                }

                willSendEType = iType;
                nowInteractionType = (ESWMemberInteractionType)iType;
                SelfWalkIntoScreenInFrontOfMember(otherMember, () =>
                {
                    Sequence s = DOTween.Sequence();
                    s.AppendCallback(() =>
                    {
                        ClearMutexMember();
                        AddMutexMember(selfMmber);
                        AddMutexMember(otherMember);
                        doTalkMemberInteractionAnim(selfMmber, otherMember, iType, (int)SWUtility.GetOtherInteraction(iType));
                    });
                    DoSendAvatarInteraction(willSendEType, otherMember.memberUuid);
                });
            }

        }
    }

    /// <summary>
    /// Sends the chosen interaction according to the scene type.
    /// </summary>
    public void OnClickInteractionBtn(int iType)
    {
        if (isPlayingMutexAnimation)
        {
            MITEVEX.App.CommonUI.SWHud.showToast("正在和对方互动，请稍候");
            return;
        }
        ShowActionPanel(false);
        // Multi-call with more than two members, and multi-member, wait for the user to tap a
        // target. Two-member multi-call targets the current member, and other talking scenes use
        // DoTalkingSceneInteraction.
        if (IsInTalkingScene())
        {
            if (sceneType == ESWTalkSceneType.E_MultiCall)
            {
                if (TalkMemberManager.GetInstance().GetMemberCount() > 2)
                {
                    PrepareMemberSelectForInteractionEmotion2Send(iType);
                }
                else
                {
                    TalkMember otherMember = TalkMemberManager.GetInstance().GetNowTalkMember();
                    DoMultiMemberSceneInteraction(otherMember, iType);
                }
            }
            else
            {
                DoTalkingSceneInteraction(iType);
            }
        }
        else if( sceneType == ESWTalkSceneType.E_profile )
        {
            DoProfileSceneInteraction(iType);
        }
        else if ( sceneType == ESWTalkSceneType.E_MultiMember)
        {
            PrepareMemberSelectForInteractionEmotion2Send(iType);
        }
    }

    /// <summary>
    /// Plays an interaction received from another member. otherMember is the trigger and actor is
    /// the partner, if one was given.
    /// </summary>
    public void OnPlayAvatarInteraction(TalkMember otherMember, TalkMember actor, ESWMemberInteractionType iType)
    {
        playingEmotionOrInteractionMember = otherMember;
        isPlayingEmotionOrInteraction = true;
        string leftName = otherMember == null ? string.Empty : otherMember.memberName;
        string rightName = actor == null ? string.Empty : actor.memberName;

        SWLogUtil.Debug("interaction members, left:" + leftName + " rightName:" + rightName);

        // Marks an emotion message as playing, so new focus requests and touch gestures wait until
        // it ends.
        isPlayingEmotionMsg = true;

        ShowConvNameEdit(false);
        
        nowInteractionType = iType;
        isPlayingMutexAnimation = true;
        // Nothing is placed when the trigger or self is missing, but the playing and mutex flags
        // set above stay raised.
        TalkMember selfMember = TalkMemberManager.GetInstance().GetSelfMember();
        if (otherMember != null && selfMember != null)
        {
            if (sceneType == ESWTalkSceneType.E_profile)
            {
                SelfWalkIntoScreenWithCallBack(()=>
                {
                    focuseMember = otherMember;
                    ClearMutexMember();
                    AddMutexMember(selfMember);
                    AddMutexMember(otherMember);

                    doTalkMemberInteractionAnim(otherMember, selfMember, (int)iType, (int)SWUtility.GetOtherInteraction((int)iType));
                });
            }
            else if (sceneType == ESWTalkSceneType.E_MultiMember || sceneType == ESWTalkSceneType.E_MultiCall)
            {
                // With more than one other member, the partner is the given actor or a random
                // other member that is not the trigger. Example: others A, B, C with trigger A and
                // no actor gives B or C.
                IList<TalkMember> otherMemberList = TalkMemberManager.GetInstance().GetAllOtherMemberList();
                if (otherMemberList != null && otherMemberList.Count > 1)
                {
                    // Removes the trigger from the list returned by GetAllOtherMemberList before
                    // the random pick.
                    otherMemberList.Remove(otherMember);//去掉trigger mm
                    int rdindex = UnityEngine.Random.Range(0, otherMemberList.Count);
                    TalkMember memberAnother = actor;
                    if (null == actor)
                    {
                        memberAnother = otherMemberList[rdindex];
                    }

                    // focuseMember is the trigger and the mutex list holds the partner, so the
                    // mutex exit of either one ends the state.
                    MemberWalkIntoScreenInFrontOfMember(otherMember, memberAnother, () =>
                    {
                        otherMember.doMemberInteractionAnimation((int)iType);
                        memberAnother.doMemberInteractionAnimation((int)SWUtility.GetOtherInteraction((int)iType));
                        focuseMember = otherMember;
                        ClearMutexMember();
                        AddMutexMember(memberAnother);
                    });

                }
                else
                {
                    // With at most one other member, self takes the partner role.
                    SelfWalkIntoScreenInFrontOfMember(otherMember, () =>
                    {
                        focuseMember = otherMember;
                        ClearMutexMember();
                        AddMutexMember(otherMember);
                        doTalkMemberInteractionAnim(otherMember, selfMember, (int)iType, (int)SWUtility.GetOtherInteraction((int)iType));
                    });
                }
            }
        }


    }

    /// <summary>
    /// Toggles the extended menu for bottomBar.
    /// </summary>
    public void OnClickMoreBtn()
    {
        extendedMenusBarIndex = 0;
        if (isExtendedMenus == false)
        {
            ExtendedMenus(true, bottomBar);
        }
        else
        {
            ExtendedMenus(false, bottomBar);
        }
    }

    /// <summary>
    /// Opens or closes the more-button menu by playing its animation forward or in reverse. It does
    /// nothing if the bar is null or the menu is already in the requested state.
    /// </summary>
    private void ExtendedMenus(bool show, RectTransform bottomBar)
    {
        if (bottomBar == null || isExtendedMenus == show)
        {
            return;
        }
        isExtendedMenus = show;
        // In the fake VR PM state, the flag is updated but no animation plays, and only mute stays
        // visible.
        if (TalkMemberManager.GetInstance().IsInFakeVrPMTalkState())
        {
            muteBtn.gameObject.SetActive(true);
            moreBtn.gameObject.SetActive(false);
            return;
        }

        muteBtn.gameObject.SetActive(false);
        moreBtn.gameObject.SetActive(true);

        string clipName = "MoreBtn";

        moreBtn.GetComponent<BtnState>().SetPressed(show);
        Animation moreBtnAnim = moreBtn.GetComponent<Animation>();
        moreBtnAnim.Play(clipName, PlayMode.StopAll);
        // Closing plays the clip backward from its end. Example: speed -1 with time set to the
        // clip length runs it back to the start.
        moreBtnAnim[clipName].speed = (show) ? 1 : -1;
		moreBtnAnim[clipName].time = (show) ? 0 : moreBtnAnim[clipName].length;
    }

    public void OnClickShareBtn()
    {
    }

    /// <summary>
    /// self counts as shown only if a self member exists.
    /// </summary>
    void SetIsShowSelf(bool show)
    {
        isSetShowSelf = show && TalkMemberManager.GetInstance().GetSelfMember() != null;
    }

    public void OnClickChangeToVoipBtn()
    {
    }

    /// <summary>
    /// The click is reported before any check, so blocked clicks are counted too.
    /// </summary>
    public void OnClickActionBtn()
    {
        SWDataAdapterUtil.AddClientClickReport(EldeBex.Em_RPC_WapID.SPECIAL_PAGE, EldeBex.Em_RPC_ActionID.ARFreecallExpressionClick, 1);
        if (TalkMemberManager.GetInstance().CheckAndShow3DSettingGuideTips(true))
        {
            return;
        }
        if(sceneType == ESWTalkSceneType.E_Record)
        {
            return;
        }

        ShowActionPanel(true);
        ShowMoreMenu(false);
        initExtendMenus();
    }

    /// <summary>
    /// Slides the action panel in or out and keeps actionMenuIsOpen in step.
    /// </summary>
    private void ShowActionPanel(bool show)
    {
        actionMenuIsOpen = show;
        if(IsInTalkingScene())
        {
            // In talking scenes, the bottom bar and the panel take turns being visible.
            ShowBottomBar(!show);
        }
        UpdateActionTypePanel();
        float dTime = 0.1f;
        if (show)
        {
            actionMenuRT.gameObject.SetActive(true);
			CommonEmotionPanelScript.clickEmotionType = "talk";
		}
        // The panel stays active when hidden and only slides to -(height+30). Example: a height of
        // 400 gives -430.
        actionMenuRT.DOAnchorPosY(show ? -30 : (-actionMenuRT.sizeDelta.y - 30), dTime);
    }

    /// <summary>
    /// Turns on the first type tab and sets a listener on each toggle, in place of the one set by
    /// the previous call.
    /// </summary>
    private void UpdateActionTypePanel()
    {
        if (ActionTypeToggleGroup == null)
            return;

        // The unselected icon for child i is TypeNameList[i], so the first child shows emoji and
        // the second shows animation.
        ArrayList TypeNameList = new ArrayList();
        TypeNameList.Add("emoji");
        TypeNameList.Add("animation");

        for (int i = 0; i < ActionTypeToggleGroup.childCount; i++)
        {
            // i is copied so each listener captures its own index.
            var sub = i;
            Toggle tg = ActionTypeToggleGroup.GetChild(i).GetComponent<Toggle>();
            if (tg != null)
            {
                tg.isOn = i == 0;
                tg.group = ActionTypeToggleGroup.GetComponent<ToggleGroup>();
                tg.onValueChanged.RemoveAllListeners();
                // Runs on every change, on or off. It first applies the grey unselected look, then
                // UpdateActionTypeChanged applies the selected look if the toggle is on.
                tg.onValueChanged.AddListener((bool a) =>
                {
                    Text LabelText = tg.transform.FindChild("Label").GetComponent<Text>();
                    Color NotCheckedTextColor = new Color(153 / 255.0F, 153 / 255.0F, 153 / 255.0F, 1.0f);
                    LabelText.color = NotCheckedTextColor;
                    Image IconImg = tg.transform.FindChild("Icon").GetComponent<Image>();
                    IconImg.sprite = Resources.Load<Sprite>("Images/ActionPanel/icon_" + TypeNameList[sub]);
                    UpdateActionTypeChanged(tg);
                });
            }
        }
    }

    /// <summary>
    /// Applies the selected color and the "_on" icon to a toggle that is on, and shows the matching
    /// detail group.
    /// </summary>
    public void UpdateActionTypeChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            Image IconImg = toggle.transform.FindChild("Icon").GetComponent<Image>();
            Text LabelText = toggle.transform.FindChild("Label").GetComponent<Text>();
            Color checkedColor = new Color(85 / 255.0F, 193 / 255.0F, 88 / 255.0F, 1.0f);
            LabelText.color = checkedColor;
            // The type key comes from a TypeName text child, not from the visible Label.
            string TypeName = toggle.transform.FindChild("TypeName").GetComponent<Text>().text;
            IconImg.sprite = Resources.Load<Sprite>("Images/ActionPanel/icon_" + TypeName + "_on");
            UpdateActionDetailPanel(TypeName);
        }
    }

    /// <summary>
    /// Hides every detail group, then shows the one for typeName. An unknown name leaves them all
    /// hidden.
    /// </summary>
    void UpdateActionDetailPanel(string typeName)
    {
        if (ActionDetailToggleGroup == null || typeName == null || actionMenuRT == null)
            return;
        Transform SubTG;
        ScrollRect svr = null;
        Transform SV = actionMenuRT.FindChild("DetailScrollView");
        if (SV != null)
        {
            svr = SV.GetComponent<ScrollRect>();
        }
        for (int i = 0; i < ActionDetailToggleGroup.childCount; i++)
        {
            SubTG = ActionDetailToggleGroup.GetChild(i);
            SubTG.gameObject.SetActive(false);
        }
        // Emoji uses child 0 with no horizontal scroll, resets the scroll position and hides the
        // page dots. Animation uses child 1, scrolls horizontally, and builds a page dot for each
        // group of four items.
        switch (typeName)
        {
            case "emoji":
                SubTG = ActionDetailToggleGroup.GetChild(0);
                SubTG.gameObject.SetActive(true);
                if (svr != null)
                {
                    svr.horizontal = false;
                    ActionDetailToggleGroup.anchoredPosition3D = new Vector3(0, 0, 0);
                }
                actionMenuRT.FindChild("PageNumbers").gameObject.SetActive(false);
                break;
            case "animation":
                SubTG = ActionDetailToggleGroup.GetChild(1);
                SubTG.gameObject.SetActive(true);
                if (svr != null)
                {
                    svr.horizontal = true;
                }
                this.initPageNumber(SubTG.childCount);
                actionMenuRT.FindChild("PageNumbers").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the page dots with one dot per four items, rounded up. With a single page the dots
    /// are hidden.
    /// </summary>
    private void initPageNumber(int listCount)
    {
       float pageNumber = listCount / 4.0f;
        SWLogUtil.Debug("pageNumber=====" + pageNumber);
        var pageNumberChild = actionMenuRT.FindChild("PageNumbers");
        var pageNumberLoad = Resources.Load<GameObject>("UIPrefab/Profile/PageNumberItem");
        // This is a ceiling: 10 items give 2.5, which becomes 3 pages, while 8 items give exactly
        // 2.
        if (listCount % 4 != 0)
        {
            pageNumber =  Mathf.Floor(pageNumber) + 1;
        }
        if (pageNumber > 1.0f)
        {
            pageNumberChild.gameObject.SetActive(true);
            // Destroy takes effect at the end of the frame, so the old dots are still children
            // while the new ones are added.
            for (int j = 0; j < pageNumberChild.transform.childCount; j++)
            {
                GameObject oldPageNumbers = pageNumberChild.transform.GetChild(j).gameObject;
                Destroy(oldPageNumbers);
            }
            for (int i = 0; i < pageNumber; i++)
            {
                GameObject hierarchyItemObj = GameObject.Instantiate(pageNumberLoad);
                RectTransform HierarchyItemRT = hierarchyItemObj.GetComponent<RectTransform>();
                Image image = hierarchyItemObj.GetComponent<Image>();
                pageNumber = Mathf.Floor(pageNumber);
                HierarchyItemRT.SetParent(pageNumberChild);
                // The dot x position is pages*(i-pages/3)*30+10. Example with 3 pages: i=0 gives
                // -80, i=1 gives 10 and i=2 gives 100. The first dot is brighter.
                HierarchyItemRT.anchoredPosition3D = new Vector3((pageNumber * (i - pageNumber / 3.0f)) * 30.0f + 10.0f, 0, 0);
                HierarchyItemRT.localScale = Vector3.one;
                if (i == 0)
                {
                    image.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
                }
                else
                {
                    image.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
                }
            }
        }
        else
        {
            pageNumberChild.gameObject.SetActive(false);
            for (int j = 0; j < pageNumberChild.transform.childCount; j++)
            {
                GameObject oldPageNumbers = pageNumberChild.transform.GetChild(j).gameObject;
                Destroy(oldPageNumbers);
            }
        }
    }

    /// <summary>
    /// Highlights the page dot for the current scroll offset of the detail group.
    /// </summary>
    public void OnDetailScrollChanged()
    {
        float width = this.actionMenuRT.rect.width;
        float pos = ActionDetailToggleGroup.anchoredPosition.x;
        // A positive offset, from overscrolling to the right, counts as page 0.
        if( pos > 0 )
        {
            pos = 0;
        }
        float absPos = Mathf.Abs( pos );
        // A page is 1/3.5 of the panel width. Example: width 700 gives 200-pixel pages, so x -450
        // selects index 2. The index is clamped to the last dot.
        int index = (int)(Mathf.Floor (absPos / (width / 3.5f)));

		Transform pageNumbers = this.actionMenuRT.FindChild ("PageNumbers");
        for(int i = 0; i < pageNumbers.childCount; i++)
        {
            Image numberImage = pageNumbers.GetChild(i).GetComponent<Image>();
            numberImage.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
            if (index > pageNumbers.childCount-1)
                index = pageNumbers.childCount-1;
            if (pageNumbers.GetChild(index) != null)
            {
                Image image = pageNumbers.GetChild(index).GetComponent<Image>();
                image.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
            }
        }
    }

    private void ShowMoreMenu(bool show)
    {
        if( profileMoreMenuRT != null )
        {
            profileMoreMenuRT.gameObject.SetActive( show );
        }
    }

    /// <summary>
    /// Tapping empty space closes the action panel and shows the bottom bar.
    /// </summary>
    private void OnTapEmptyScreen()
    {
        ShowActionPanel( false );
        ShowBottomBar( true );
    }

    /// <summary>
    /// When recording stops, the scene goes back to multi-member or profile depending on the
    /// sub-scene.
    /// </summary>
    public void OnRecordStart(bool start)
    {
        if(start)
        {
            ChangeToScene(ESWTalkSceneType.E_Record);
        }
        else
        {
            if(subSceneType == ESWAppTalkSenceSubSence.E_MultiMsg)
            {
                ChangeToScene(ESWTalkSceneType.E_MultiMember);
            }
            else
            {
                ChangeToScene(ESWTalkSceneType.E_profile);
            }
        }
    }

    public bool IsSelfCalling()
    {
        return this.isSelfCalling;
    }

    /// <summary>
    /// Leaves the calling state and goes to the idle layout: multi-member for groups, profile for
    /// one-to-one.
    /// </summary>
    public void ResetSelfCalling()
    {

        isSelfCalling = false;
        bool isMultiMem = TalkMemberManager.GetInstance().IsMultiMember();

        if (isMultiMem)
        {
            ChangeToScene(ESWTalkSceneType.E_MultiMember);
        }
        else
        {
            ChangeToScene(ESWTalkSceneType.E_profile);
        }
    }

    /// <summary>
    /// Only releases the buttons' pressed look; no audio state is sent.
    /// </summary>
    public void ResetAvatarTalkState()
    {
        if ( speakerBtn )
        {
            BtnState speakerBtnState = speakerBtn.GetComponent<BtnState>();
            if ( speakerBtnState )
            {
                speakerBtnState.SetPressed( false );
            }
        }
        if ( muteBtn )
        {
            BtnState muteBtnState = muteBtn.GetComponent<BtnState>();
            if ( muteBtnState )
            {
                muteBtnState.SetPressed( false );
            }
        }

        if ( muteBtnInMenu )
        {
            BtnState muteBtnInMenuState = muteBtnInMenu.GetComponent<BtnState>();
            if ( muteBtnInMenuState )
            {
                muteBtnInMenuState.SetPressed( false );
            }
        }
    }

    /// <summary>
    /// Starts the talk view: first person for one-to-one, multi-call for groups, then AR.
    /// </summary>
    public void StartTalk()
    {
        TalkMemberManager.GetInstance().MTShowRealTimeShadowForAll();
        bool isMultiMem = TalkMemberManager.GetInstance().IsMultiMember();
        ESWTalkSceneType eType = (isMultiMem == false) ? ESWTalkSceneType.E_1stPerson : ESWTalkSceneType.E_MultiCall;
        this.ChangeToScene(eType);
        StartAR(true);
    }

    /// <summary>
    /// Does nothing if AR is already in the requested state. Starting places the camera for the
    /// session type before turning the gyro on; stopping only turns the gyro off.
    /// </summary>
    public void StartAR(bool start)
    {
        SWLogUtil.Debug("StartAR:" + start +" isAROpen:" + isAROpen);
        if (isAROpen == start)
        {
            return;
        }
        isAROpen = start;
        if (start)
        {
            bool isMultiMem = TalkMemberManager.GetInstance().IsMultiMember();
            if (isMultiMem)
            {
                this.InitCameraPositionForMultiScene( this.isSetShowSelf );
            }
            else
            {
                this.InitCameraPositionByAccelaration( true );
            }
            EnableGyro( start );
        }
        else
        {
            EnableGyro( start );
        }
    }

    /// <summary>
    /// Only the shadow plane changes; the background is not touched here.
    /// </summary>
    public void ShowBackgoundAndHideShadow(bool show)
    {
        ShowShadow(!show);
    }
    /// <summary>
    /// Places every non-null member on an ellipse around the member root, facing its center, then
    /// frames them all.
    /// </summary>
    void InitCameraPositionForMultiScene(bool showSelf)
    {
        IList<TalkMember> memberList = TalkMemberManager.GetInstance().GetAllMemberList();
        if (memberList == null)
        {
            return;
        }
        int memberCount = memberList.Count;
        // The step is 360/n degrees, with a 180-degree offset added to the angle. Example with 4
        // members: member 0 lands at (0,0,longRadus), and member 1 at (-perRadus,0,0).
        float perAngle = 360f / memberCount;
        float perRadus = SW3DPositionManager.GetRadusByMemberCount(memberCount);

        float longRadus = SW3DPositionManager.GetLongRadusByMemberCount(memberCount);
        for (int i = 0; i < memberList.Count; ++i)
        {
            TalkMember mm = memberList[i];
            if (mm == null)
            {
                continue;
            }
            mm.transform.localPosition = new Vector3(perRadus * Mathf.Sin(perAngle * i * Mathf.PI / 180 + Mathf.PI), 0, -longRadus * Mathf.Cos(perAngle * i * Mathf.PI / 180.0f + Mathf.PI));
            mm.transform.LookAt(TalkMemberManager.GetInstance().transform.position, TalkMemberManager.GetInstance().transform.up);
            mm.transform.localScale = Vector3.one;
            // The selection ring shows only while a target tap is pending, and only on members
            // with Enter status.
            mm.ShowSelIndicator(mInteractEmotionType2Send > 0 && mm.memberStatus == ESWMemberStatus.Enter);
        }
        SetCameraToFullPos(talkCam, memberList);
    }


    /// <summary>
    /// Places the one-to-one scene. The other member is at the origin at default scale, self is
    /// behind it, and the camera angle comes from the device tilt.
    /// </summary>
    void InitCameraPositionByAccelaration( bool resetScale = true )
    {
        bool wasGyroOpen = isGyroOpen;
        EnableGyro(false);

        // Camera distance is 4.5, or 6.5 in the profile scene with the skybox debug setting on.
        float dis = 4.5f;
        if(sceneType == ESWTalkSceneType.E_profile && SWDebugSettings.ProfileSkyBoxDebug)
        {
            dis = 6.5f;
        }
        ShowSelfInScene(false);
        TalkMember member = TalkMemberManager.GetInstance().GetNowTalkMember();
        TalkMember mSelf = TalkMemberManager.GetInstance().GetSelfMember();

        if (member != null)
        {
            if (resetScale)
            {
                TalkMemberManager.GetInstance().ClearPosAndScale();
            }
            member.transform.localPosition = Vector3.zero;
            // Turned 180 degrees to face the camera, with a 3-degree tilt.
            member.transform.localRotation = Quaternion.Euler(3, 180, 0);
            member.transform.localScale = Vector3.one * memberDefaultScale;
            
            // Starts from the member's up axis at distance dis. Rotating it about x by -90*(1+z)
            // brings it toward the front, then 4.2 is added along the member's forward.
            Vector3 newPos = member.transform.up * dis;
            float zvalue = wasGyroOpen ? UnityEngine.Input.acceleration.z : -0.2f;
            // z is the device's acceleration z when the gyro was on, and a fixed -0.2 otherwise.
            // Example: -0.2 gives a -72 degree rotation, and -1 gives none.
            newPos = Quaternion.Euler(-90 * (1 + zvalue), 0, 0) * newPos + member.transform.forward * 4.2f;
            // The look-at target lies between the model center and eye center, a fraction -z of
            // the way toward the eyes. Example: z -0.2 gives 20 percent.
            Vector3 vec = Vector3.LerpUnclamped(member.GetModelCenter(), member.GetModelEyeCenter(), -zvalue);
            talkCam.transform.position = vec + newPos;
            talkCam.fieldOfView = 60f;
            talkCam.transform.LookAt(vec);

            if(null != mSelf)
            {
                // self stands 10 units behind the member, at the same scale.
                mSelf.transform.localPosition = new Vector3(0, 0, -10);
                mSelf.transform.localScale = member.transform.localScale;
                mSelf.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            // Zoom and pan limits for the one-to-one scene. The accumulated offset restarts at
            // zero.
            camMinVec = new Vector3(0, 0, -8);
            camMaxVec = new Vector3(0, 0, 5);
            camTotalVec = Vector3.zero;

        }
        EnableGyro(wasGyroOpen);

    }

    void InitToProfilePosition()
    {
        SetCameraBackToOriginal();
        ShowSelfInScene(false);
        ResetMultiMemberPos(true);
    }

    /// <summary>
    /// Places self in front of otherMember; see MemberWalkIntoScreenInFrontOfMember.
    /// </summary>
    public void SelfWalkIntoScreenInFrontOfMember(TalkMember otherMember,  TweenCallback callBack)
    {
        SWLogUtil.Debug("SelfWalkIntoScreenInFrontOfMember");
        TalkMember selfMember = TalkMemberManager.GetInstance().GetSelfMember();

        MemberWalkIntoScreenInFrontOfMember(selfMember, otherMember, callBack);
    }

    /// <summary>
    /// Places walk in front of otherMember, aims the camera at walk, then runs callBack after 0.1 s
    /// and ends the appearing state 0.1 s after that. If either member is null, nothing happens and
    /// callBack is not run.
    /// </summary>
    public void MemberWalkIntoScreenInFrontOfMember(TalkMember walk, TalkMember otherMember, TweenCallback callBack)
    {
        SWLogUtil.Debug("MemberWalkIntoScreenInFrontOfMember");
        if (walk == null || otherMember == null)
        {
            return;
        }
        ShowOtherInScene(true);
        isMemberAppearing = true;
        ShowSelfInScene(true);

        ShowConvNameEdit(false);
        // The offset depends on the current nowInteractionType, so it reflects whatever type was
        // stored last.
        Vector3 vcOffset = SWUtility.GetInteractionDeltaVector3((int)nowInteractionType);

        walk.transform.localScale = Vector3.one;

        // The offset is scaled by walk's world scale after its local scale is reset to 1, so it
        // follows the root's scale.
        vcOffset *= walk.transform.lossyScale.x;
        Vector3 targetPos = otherMember.transform.position
            + otherMember.transform.right * vcOffset.x
            + otherMember.transform.up * vcOffset.y
            + otherMember.transform.forward * vcOffset.z;
        // walk is moved straight to the spot. The offset is applied along otherMember's right, up
        // and forward axes.
        walk.transform.position = targetPos;
        walk.transform.LookAt(otherMember.transform, otherMember.transform.up);

        // The gyro is left off after the side shot and is not restored here.
        EnableGyro( false );
        cameraPosType = SW3DPositionManager.SetCameraToSideShotTransform(talkCam, walk.transform);
        Sequence s = DOTween.Sequence();
        s.AppendInterval(0.1f);
        s.AppendCallback( callBack );
        s.AppendInterval(0.1f);
        s.AppendCallback(() =>
        {
            isMemberAppearing = false;
        });
    }

    /// <summary>
    /// Shows self, focuses the camera on self, then ends the appearing state after 0.1 s and runs
    /// callBack after another 0.1 s.
    /// </summary>
    public void SelfWalkIntoScreenWithCallBack(TweenCallback callBack)
    {
        SWLogUtil.Debug("SelfWalkIntoScreenWithCallBack");
        SetIsShowSelf(true);

        isMemberAppearing = true;
        isShowSelfTogether = true;
        ShowConvNameEdit(false);

        TalkMember om = TalkMemberManager.GetInstance().GetNowTalkMember();
        TalkMember sm = TalkMemberManager.GetInstance().GetSelfMember();
        // Without both a current member and self, no sequence starts and callBack is not run.
        if (om != null && sm != null)
        {
            Sequence s = DOTween.Sequence();
            SetCameraFocuseOnMember(sm, true);
            s.AppendInterval(0.1f);
            s.AppendCallback(() =>
            {
                isMemberAppearing = false;
            });
            s.AppendInterval(0.1f);
            s.AppendCallback(callBack);
        }
    }

    /// <summary>
    /// Switches a third-person scene back to first person, then hides self.
    /// </summary>
    void SelfWalkOutSceneWithCallBack(TweenCallback callBack)
    {
        if (sceneType == ESWTalkSceneType.E_3rdPerson)
        {
            ChangeToScene( ESWTalkSceneType.E_1stPerson );
        }
        ShowSelfInScene(false);
    }

    /// <summary>
    /// Casts a screen point onto the y=0 plane through the origin and returns the hit point, or
    /// zero if the ray misses.
    /// </summary>
    private Vector3 GetWorldPositionFromScreenPosition(Vector3 screenPos)
    {
        Ray r = talkCam.ScreenPointToRay(screenPos);

        Plane p = new Plane(Vector3.zero, Vector3.right, Vector3.forward);
        float enter;
        if (p.Raycast(r, out enter))
        {
            return r.GetPoint(enter);
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// z &gt; 0 rejects points behind the camera, which WorldToScreenPoint would otherwise project
    /// onto the screen.
    /// </summary>
    private bool IsWorldPointInScreen(Vector3 wPoint)
    {
        Vector3 sPos = talkCam.WorldToScreenPoint(wPoint);
        return (sPos.z > 0 && sPos.x >= 0 && sPos.x <= Screen.width && sPos.y >= 0 && sPos.y <= Screen.height);
    }

    /// <summary>
    /// Decides whether ChangeToScene may switch from the current type to _sceneType. The answer
    /// starts as true and is only turned false by the two checks below.
    /// </summary>
    private bool IsCurrentStateAvailableForSceneType(ESWTalkSceneType _sceneType)
    {
        bool ret = true;
        if (sceneType == ESWTalkSceneType.E_MultiCall && _sceneType == ESWTalkSceneType.E_MultiMember)
        {
            ret = true;
        }
        else if (sceneType == ESWTalkSceneType.E_MultiCall && _sceneType == sceneType)
        {
            ret = true;
        }

        // A talking scene may only switch to another talking type. Example: going from E_MultiCall
        // to E_MultiMember is refused, and so is going from E_NA to E_1stPerson or E_profile.
        if(IsInTalkingScene() && IsTalkingSceneType(_sceneType) == false)
        {
            ret = false;
        }
        // From E_Calling, only talking types are allowed.
        if (sceneType == ESWTalkSceneType.E_Calling && !IsTalkingSceneType(_sceneType))
        {
            ret = false;
        }

        SWLogUtil.Info(string.Format("{0} IsCurrentStateAvailableForSceneType current sceneType:{1}, to sceneType:{2} change ret:{3}", TAG, sceneType, _sceneType, ret));
        return ret;
    }

    /// <summary>
    /// One-to-one first-person view: self hidden, camera placed from the device tilt, and the
    /// emotion focus cleared.
    /// </summary>
    private void LayoutSceneFirstPerson()
    {

        closeBtn.gameObject.SetActive(false);

        ShowRecordBar(false);
        ShowDropDownBtn(true);
        ShowOtherInScene(true);
        ShowSelfInScene(false);
        ShowBottomBar(true);

        InitCameraPositionByAccelaration(true);

        isPlayingEmotionMsg = false;
    }

    /// <summary>
    /// Keeps the current camera and only adjusts the UI, closing the action panel and clearing the
    /// emotion focus.
    /// </summary>
    private void LayoutSceneThirdPerson()
    {

        closeBtn.gameObject.SetActive(false);
        ShowRecordBar(false);
        ShowDropDownBtn(true);
        ShowOtherInScene(true);

        ShowActionPanel(false);

        isPlayingEmotionMsg = false;
    }

    /// <summary>
    /// Profile layout: the close button, record bar and both members are shown, the bottom bar is
    /// hidden, and positions are rebuilt.
    /// </summary>
    private void LayoutSceneProfile()
    {
        closeBtn.gameObject.SetActive(true);

        ShowRecordBar(true);
        ShowCallBtn(true);

        ShowDropDownBtn(false);
        ShowOtherInScene(true);
        ShowSelfInScene(true);
        ShowBottomBar(false);
        ShowConvNameEdit(false);
        LayoutMultiMemberPos();
        InitMoreMenuStatus();
    }

    /// <summary>
    /// Calling layout: AR stops, self is hidden, and only the close button is left shown.
    /// </summary>
    private void LayoutSceneCalling()
    {
        closeBtn.gameObject.SetActive(true);
        
        ShowRecordBar(false);
        ShowDropDownBtn(false);
        ShowOtherInScene(true);
        ShowSelfInScene(false);
        ShowBottomBar(false);
        StartAR(false);
        ShowConvNameEdit(false);

    }

    /// <summary>
    /// Multi-call keeps its UI and only clears the emotion focus before rebuilding positions.
    /// </summary>
    private void LayoutSceneMultiCalling()
    {
        isPlayingEmotionMsg = false;
        LayoutMultiMemberPos();
    }

    /// <summary>
    /// Multi-member layout also drops the saved camera pose and rebuilds positions through
    /// ResetMultiMemberPos(true).
    /// </summary>
    private void LayoutSceneMultiMember()
    {
        closeBtn.gameObject.SetActive(true);

        ShowRecordBar(true);
        ShowDropDownBtn(false);
        ShowOtherInScene(true);
        ShowSelfInScene(true);
        ShowBottomBar(false);
        TalkMemberManager.GetInstance().ShowNameInARScene(true);
        TalkMemberManager.GetInstance().ShowProfileName(false);
        ResetMultiMemberPos(true);
        InitMoreMenuStatus();
    }

    /// <summary>
    /// The only path that applies a layout. A refused change leaves sceneType untouched, and asking
    /// for the current type again re-runs its layout.
    /// </summary>
    void ChangeToScene(ESWTalkSceneType _sceneType)
    {
        bool _isAvailable = IsCurrentStateAvailableForSceneType(_sceneType);
        if (_isAvailable == false)
        {
            return;
        }

        sceneType = _sceneType;

        switch(sceneType)
        {
            case ESWTalkSceneType.E_1stPerson:
                LayoutSceneFirstPerson();
                break;
            case ESWTalkSceneType.E_3rdPerson:
                LayoutSceneThirdPerson();
                break;
            case ESWTalkSceneType.E_profile:
                LayoutSceneProfile();
                break;
            case ESWTalkSceneType.E_Calling:
                LayoutSceneCalling();
                break;
            // Record only updates sceneType and applies no layout.
            case ESWTalkSceneType.E_Record:
                break;
            case ESWTalkSceneType.E_MultiMember:
                LayoutSceneMultiMember();
                break;
            case ESWTalkSceneType.E_MultiCall:
                LayoutSceneMultiCalling();
                break;
        }
    }

    /// <summary>
    /// Shows or hides the background object and the skybox, with the top mask shown whenever the
    /// skybox is hidden.
    /// </summary>
    public void ShowSkyBox(bool show)
    {
        backgroundObj.SetActive(show);
        mTopMask.gameObject.SetActive(!show);
        // When hidden, the camera clears only depth; when shown, it clears to the skybox with the
        // default sky color.
        if(!show)
        {
            talkCam.clearFlags = CameraClearFlags.Depth;
        }
        else
        {
            talkCam.clearFlags = CameraClearFlags.Skybox;
            talkCam.backgroundColor = SWSkyBoxManager.defaultSkyColor;
        }
    }

    /// <summary>
    /// Empties the list but keeps it, so AddMutexMember can reuse it.
    /// </summary>
    void ClearMutexMember()
    {
        if (mutexMemberList != null)
        {
            mutexMemberList.Clear();
        }
    }

    /// <summary>
    /// Duplicates and nulls are added as given.
    /// </summary>
    void AddMutexMember(TalkMember tm)
    {
        if (mutexMemberList == null)
        {
            mutexMemberList = new List<TalkMember>();
        }
        mutexMemberList.Add(tm);
    }

    /// <summary>
    /// Reference comparison against each registered member.
    /// </summary>
    bool IsInMutexMember(TalkMember tm)
    {
        if (mutexMemberList != null)
        {
            for (int i = 0; i < mutexMemberList.Count; ++i)
            {
                if (tm == mutexMemberList[i])
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void OnMutexAnimationStart(TalkMember tm)
    {
        SWLogUtil.Debug("OnMutexAnimationStart:" + tm.memberName);
        isPlayingMutexAnimation = true;
    }

    /// <summary>
    /// Ends the mutex state when the focused member or any registered member exits its animation,
    /// then rebuilds positions and camera. Exits from other members are ignored.
    /// </summary>
    public void OnMutexAnimationExit(TalkMember tm)
    {
        SWLogUtil.Debug("OnMutexAnimationExit:" + tm.memberName);

        if (focuseMember != null && tm == focuseMember)
        {
            ClearMutexMember();
            isPlayingMutexAnimation = false;
            ResetMultiMemberPos(true);
        }
        else if (IsInMutexMember(tm))
        {
            ClearMutexMember();
            isPlayingMutexAnimation = false;
            ResetMultiMemberPos(true);
        }
    }

    /// <summary>
    /// Runs when a member returns to its default animation. It restarts blinking and hides any
    /// leftover emotion props.
    /// </summary>
    public void OnDefaultAnimationStart(TalkMember tm)
    {
        if (tm != null)
        {
            tm.StartControlEyeBlink(true);
        }
        initAnimationEndThings(tm);

        // In multi-call, the focused member returning to default ends the emotion focus. false
        // keeps the saved pose, so the camera reverts to the view from before the focus.
        if (sceneType == ESWTalkSceneType.E_MultiCall)
        {
            if (focuseMember != null && tm == focuseMember)
            {
                if (isPlayingEmotionMsg)
                {
                    isPlayingEmotionMsg = false;
                    tm.ClearAdjustAngle();
                    ResetMultiMemberPos(false);
                }
            }
        }
    }



    public void OnTimelineMenuColse()
    {
        ResetMultiMemberPos(true);
    }

    public bool IsPlayingMutexAnimation()
    {
        return isPlayingMutexAnimation;
    }

    public bool IsSelfPlayingEmotionInfrontOfScreen()
    {
        return isSelfPlayingEmotionInfrontOfScreen;
    }

    /// <summary>
    /// Puts the emotion props back where they rest and hides them, so the next emotion starts
    /// clean. Repeat calls find the props in their resting places.
    /// </summary>
    private void initAnimationEndThings(TalkMember selfMember)
    {
        if (selfMember == null)
            return;

        Transform redRose = null;
        Transform emoji_cry = null;
        Transform emoji_Despise = null;
        Transform emoji_Knife = null;
        Transform emoji_Pupu = null;
        Transform emoji_LoseMe = null;
        Transform emoji_Joke = null;
        Transform emoji_WowAngry = null;
        Transform emoji_Kiss = null;
        // The particle container moves under the head the first time; later calls find it there.
        Transform particleSystems = selfMember.transform.Find("ParticleSystems");
        if (particleSystems != null)
        {
            particleSystems.SetParent( selfMember.GetHeadTransform() );
        }
        else
        {
            particleSystems = selfMember.GetHeadTransform().Find("ParticleSystems");
        }
        // The rose prop has a fixed path under the model.
        redRose = selfMember.transform.FindChild("All_Meshes/Things/rose");
        emoji_cry = particleSystems.Find("Emoji_cry");
        emoji_Despise = particleSystems.Find("Emoji_Despise");
        emoji_Knife = particleSystems.Find("Emoji_Knife");
        emoji_Pupu = particleSystems.Find("Emoji_Pupu");
        emoji_LoseMe = particleSystems.Find("Emoji_LoseMe");
        emoji_Joke = particleSystems.Find("Emoji_Joke");
        emoji_WowAngry = particleSystems.Find("Emoji_WowAngry");
        emoji_Kiss = particleSystems.Find("Emoji_Kiss");

        // Each effect other than cry is moved from the particle container to the member root. If
        // it is not in the container, it is looked up on the root, where an earlier call left it.
        if (emoji_Kiss == null)
        {
            emoji_Kiss = selfMember.transform.FindChild("Emoji_Kiss");
        }
        else
        {
            emoji_Kiss.parent = selfMember.transform;
        }

        if (emoji_Knife == null)
        {
            emoji_Knife = selfMember.transform.FindChild("Emoji_Knife");
        }
        else
        {
            emoji_Knife.parent = selfMember.transform;
        }
        if (emoji_Pupu == null)
        {
            emoji_Pupu = selfMember.transform.FindChild("Emoji_Pupu");
        }
        else
        {
            emoji_Pupu.parent = selfMember.transform;
        }
        if (emoji_LoseMe == null)
        {
            emoji_LoseMe = selfMember.transform.FindChild("Emoji_LoseMe");
        }
        else
        {
            emoji_LoseMe.parent = selfMember.transform;
        }
        if (emoji_Joke == null)
        {
            emoji_Joke = selfMember.transform.FindChild("Emoji_Joke");
        }
        else
        {
            emoji_Joke.parent = selfMember.transform;
        }
        if (emoji_Despise == null)
        {
            emoji_Despise = selfMember.transform.FindChild("Emoji_Despise");
        }
        else
        {
            emoji_Despise.parent = selfMember.transform;
        }
        if (emoji_WowAngry == null)
        {
            emoji_WowAngry = selfMember.transform.FindChild("Emoji_WowAngry");
        }
        else
        {
            emoji_WowAngry.parent = selfMember.transform;
        }


        if (redRose != null)
        {
            redRose.gameObject.SetActive(false);
        }
        if (emoji_cry != null)
        {
            emoji_cry.gameObject.SetActive(false);
        }
        if (emoji_Despise != null)
        {
            emoji_Despise.gameObject.SetActive(false);
        }
        if (emoji_Knife != null)
        {
            emoji_Knife.gameObject.SetActive(false);
        }
        if (emoji_Pupu != null)
        {
            emoji_Pupu.gameObject.SetActive(false);
        }
        // LoseMe also carries a flower hat and a gun.
        if (emoji_LoseMe != null)
        {
            emoji_LoseMe.gameObject.SetActive(false);

            Transform flowerHatTrans = emoji_LoseMe.FindChild("flower_hat");
            if(flowerHatTrans == null)
            {
                flowerHatTrans = selfMember.GetHeadTransform().FindChild("flower_hat");
            }
            else
            {
                // The hat is re-parented to the head with a fixed local pose.
                flowerHatTrans.SetParent(selfMember.GetHeadTransform());
                flowerHatTrans.localPosition = new Vector3(-0.133f, 0.163f, 0.003f);
                flowerHatTrans.localRotation = Quaternion.Euler(274.6f, 299.3f, 151.0f);
                flowerHatTrans.localScale = Vector3.one;
            }

            Transform gunTrans = emoji_LoseMe.FindChild("gun");

            if (gunTrans == null)
            {
                gunTrans = selfMember.transform.FindChild("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand/gun");
            }
            else
            {
                // The gun is re-parented to the right-hand bone with a fixed local pose.
                gunTrans.SetParent(selfMember.transform.FindChild("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand"));
                gunTrans.localPosition = new Vector3(-0.1213f, 0.0165f, 0.051f);
                gunTrans.localRotation = Quaternion.Euler(-56.0f, 37.5f, -136.2f);
                gunTrans.localScale = Vector3.one;
            }

            // The hat and gun are hidden even though their parent effect was already hidden,
            // because they no longer sit under it.
            flowerHatTrans.gameObject.SetActive(false);
            gunTrans.gameObject.SetActive(false);
        }
        if (emoji_Joke != null)
        {
            emoji_Joke.gameObject.SetActive(false);
        }
        if (emoji_WowAngry != null)
        {
            emoji_WowAngry.gameObject.SetActive(false);
        }
        if (emoji_Kiss != null)
        {
            emoji_Kiss.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns gyro control of the camera on or off through its GyroController. In the editor it does
    /// nothing and isGyroOpen keeps its value.
    /// </summary>
    void EnableGyro(bool enable)
    {
        // Enabling adds the controller if it is missing. Disabling only touches an existing
        // controller.
        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }
        isGyroOpen = enable;
        if (enable)
        {
            GyroController gc = talkCam.GetComponent<GyroController>();
            if (gc == null)
            {
                gc = talkCam.gameObject.AddComponent<GyroController>();
            }
            gc.StartAR(enable);
        }
        else
        {
            GyroController gc = talkCam.GetComponent<GyroController>();
            if (gc != null)
            {
                gc.StartAR(enable);
            }
        }
    }

    /// <summary>
    /// Resets the view after the reset button. The skybox is first turned to match the camera's
    /// current yaw.
    /// </summary>
    void ResetPose()
    {
        // In one-to-one sessions, the camera is placed again from the device tilt and self is
        // hidden.
        SWSkyBoxManager.ChangeSkyBoxRotate(talkCam.transform.rotation.eulerAngles.y);
        if (!TalkMemberManager.GetInstance().IsMultiMember())
        {
            GyroController gc = talkCam.GetComponent<GyroController>();
            if (gc == null)
            {
                gc = talkCam.gameObject.AddComponent<GyroController>();
            }
            InitCameraPositionByAccelaration(true);
            TalkMemberManager.GetInstance().ShowNameInARScene(true);
            TalkMemberManager.GetInstance().ShowProfileName(false);
            SetIsShowSelf(false);
        }
        else
        {
            // In groups, E_NA relayouts the members. Multi-member and multi-call drop the saved
            // pose first, so a fresh full shot is computed. Other types change only the skybox
            // rotation.
            if (sceneType == ESWTalkSceneType.E_NA)
            {
                ResetMultiMemberPos(true);
                TalkMemberManager.GetInstance().ShowNameInARScene(true);
                TalkMemberManager.GetInstance().ShowProfileName(false);
            }
            else if (sceneType == ESWTalkSceneType.E_MultiMember || sceneType == ESWTalkSceneType.E_MultiCall)
            {
                cameraTransform = null;
                ResetMultiMemberPos(true);
            }
        }

    }

    /// <summary>
    /// Keyboard shortcuts for camera shots. Q gives a full shot on self, W shows self in a close
    /// shot, E gives an edge shot on a random member, and R gives a close side shot on self.
    /// </summary>
    void TestCameraPos()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            SW3DPositionManager.SetCameraToFullShotTransform(talkCam, TalkMemberManager.GetInstance().GetSelfMember().transform, TalkMemberManager.GetInstance().GetMemberCount());
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            ShowSelfInScene(true);
            SW3DPositionManager.SetCameraToCloseShotTransform(talkCam, TalkMemberManager.GetInstance().GetSelfMember().transform);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            SW3DPositionManager.SetCameraToSideEdgeShotTransform(talkCam, TalkMemberManager.GetInstance().GetAllMemberList()[UnityEngine.Random.Range(0, TalkMemberManager.GetInstance().GetMemberCount())].transform, TalkMemberManager.GetInstance().GetAllMemberList());
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            SW3DPositionManager.SetCameraToCloseSideShotTransform(talkCam, TalkMemberManager.GetInstance().GetSelfMember().transform);
        }
    }

    /// <summary>
    /// Shows every member, sets the skybox from nowSkyboxIndex, then places the camera for either
    /// one-to-one or group sessions.
    /// </summary>
    void LayoutMultiMemberPos()
    {
        ShowSelfInScene(true);
        ShowOtherInScene(true);
        TalkMemberManager.GetInstance().ShowNameInARScene(true);

        // A negative index hides the skybox only in multi-call. In other scenes it leaves the
        // skybox as it is, and non-negative indexes always show it.
        if (sceneType == ESWTalkSceneType.E_MultiCall && nowSkyboxIndex < 0)
        {
            ShowSkyBox(false);
        }
        else if (nowSkyboxIndex >= 0)
        { 
            ShowSkyBox(true);
        }

        talkCam.fieldOfView = 60;
        IList<TalkMember> memberList = TalkMemberManager.GetInstance().GetAllMemberList();
        if (memberList != null)
        {
            // Scenes other than multi-call and multi-member use the one-to-one placement.
            // Multi-call passes isSetShowSelf, and multi-member always passes true.
            if (sceneType != ESWTalkSceneType.E_MultiCall && sceneType != ESWTalkSceneType.E_MultiMember )
            {
                InitCameraPositionByAccelaration(true);
            }
            else
            {
                bool isShow = true;
                if (sceneType == ESWTalkSceneType.E_MultiCall)
                {
                    isShow = isSetShowSelf;
                }
                this.InitCameraPositionForMultiScene( isShow );
            }
        }

    }

    /// <summary>
    /// For an even member count, hides the member standing directly opposite tm on the ring. Odd
    /// counts hide no one.
    /// </summary>
    void HideMemberInFrontMember(TalkMember tm)
    {

        IList<TalkMember> memberList = TalkMemberManager.GetInstance().GetAllMemberList();
        if (memberList != null && memberList.Count > 0 && memberList.Count % 2 == 0)
        {
            for (int i = 0; i < memberList.Count; ++i)
            {
                if (memberList[i] == tm)
                {
                    // The opposite index is half the count ahead, wrapped around. Example: 4
                    // members with tm at 1 hides index 3.
                    int oppositeIndex = (i + memberList.Count / 2) % memberList.Count;
                    memberList[oppositeIndex].gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    void SetCameraToFullPos()
    {
        SetCameraToFullPos(talkCam, TalkMemberManager.GetInstance().GetAllMemberList());
    }

    void SetCameraToFullPos(Camera cam, IList<TalkMember> memberList)
    {
        SetCameraToFullPos(cam, memberList, TalkMemberManager.GetInstance().GetSelfMember());
    }

    /// <summary>
    /// Frames all members. Without a saved pose it computes a full shot, resets the offset and
    /// saves the result; with a saved pose it reverts to it.
    /// </summary>
    void SetCameraToFullPos(Camera cam, IList<TalkMember> memberList, TalkMember infrontMember)
    {
        int memCount = (null == memberList) ? 0 : memberList.Count;
        int selfUuid = (null == infrontMember) ? 0 : infrontMember.memberUuid;
        SWLogUtil.Info(string.Format("{0} SetCameraToFullPos member count:{1}, frontUuid:{2}", TAG, memCount, selfUuid));
        if (cam == null || memberList == null)
        {
            return;
        }
        bool wasGyroOpen = isGyroOpen;
        EnableGyro(false);
        cam.fieldOfView = 60;

        // The first framing after the saved pose is dropped also clears member positions and
        // scale, and shows everyone.
        if (cameraTransform == null)
        {
            TalkMemberManager.GetInstance().ClearPosAndScale();
            ShowSelfInScene(true);
            ShowOtherInScene(true);

            cameraPosType = SW3DPositionManager.SetCameraToFullShotTransformByGyro(cam, TalkMemberManager.GetInstance().transform, memberList.Count, wasGyroOpen, out camMinVec, out camMaxVec);
            // With the gyro on and exactly four members, the root turns -15 degrees.
            if(wasGyroOpen && memberList.Count == 4)
            {
                TalkMemberManager.GetInstance().transform.localRotation = Quaternion.Euler(0, -15, 0);
            }
            camTotalVec = Vector3.zero;
            SaveCameraTrans();
        }
        else
        {
            RevertCameraTransform();
        }
        EnableGyro(wasGyroOpen);
    }

    /// <summary>
    /// Saves the camera pose relative to the member root, along with the root rotation, field of
    /// view and shot type.
    /// </summary>
    void SaveCameraTrans()
    {
        // Skipped in the editor, so cameraTransform stays null there and every full framing is
        // computed fresh.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        oldPersonRot = TalkMemberManager.GetInstance().transform.localRotation.eulerAngles;

        Transform parentTrans = talkCam.transform.parent;
        // The camera is briefly made a child of the root while the SWTransform is built, then its
        // first parent is restored. RevertCameraTransform applies the pose back relative to the
        // same root.
        talkCam.transform.SetParent(TalkMemberManager.GetInstance().transform);
        cameraTransform = new SWTransform(talkCam.transform, true);
        talkCam.transform.SetParent(parentTrans);
        cameraField = talkCam.fieldOfView;
        saveCameraPosType = cameraPosType;
    }

    void ResetCameraTrans()
    {
        cameraTransform = null;
    }

    /// <summary>
    /// Relayouts members and shows the conversation name editor. Passing true also drops the saved
    /// camera pose, so the camera is re-framed from scratch.
    /// </summary>
    void ResetMultiMemberPos(bool forceResetCameraPos = true)
    {
        if (forceResetCameraPos)
        {
            ResetCameraTrans();
        }
        LayoutMultiMemberPos();
        ShowConvNameEdit(true);
    }

    /// <summary>
    /// Mirrors source across the local x axis. Example: position (1,0,2) with yaw 30 becomes
    /// (-1,0,2) with yaw 330.
    /// </summary>
    void SetSymmetricTransform(Transform willSet, Transform source)
    {
        Vector3 pos = source.transform.localPosition;
        willSet.localPosition = new Vector3(-pos.x, pos.y, pos.z);

        Vector3 rot = source.localRotation.eulerAngles;
        willSet.localRotation = Quaternion.Euler(rot.x, 360 - rot.y, rot.z);
    }

    /// <summary>
    /// Shows or hides self. In talking scenes, group sessions always show self, and without a self
    /// member the result is always false.
    /// </summary>
    void ShowSelfInScene(bool show)
    {
        if(IsInTalkingScene())
        {
            // Example: in E_MultiCall with a group, a request to hide becomes show.
            show |= TalkMemberManager.GetInstance().IsMultiMember();
        }
        show &= TalkMemberManager.GetInstance().GetSelfMember() != null;

        SWLogUtil.Debug("ShowSelfInScene:" + show);

        SetIsShowSelf(show);
        TalkMemberManager.GetInstance().MTSetSelfActive(show);
        isShowSelfTogether = show;
    }

    void ShowOtherInScene(bool show)
    {
        IList<TalkMember> otherMembers = TalkMemberManager.GetInstance().GetAllOtherMemberList();
        if (otherMembers != null)
        {
            for (int i = 0; i < otherMembers.Count; ++i)
            {
                otherMembers[i].gameObject.SetActive(show);
            }
        }
    }

    /// <summary>
    /// In multi-call, the bottom bar shows only while the VoIP call is connected.
    /// </summary>
    void ShowBottomBar(bool show)
    {
        if(show && sceneType == ESWTalkSceneType.E_MultiCall)
        {
            show &= TalkMemberManager.GetInstance().VoipState == TalkMemberManager.E_Voip_State.E_Voip_State_Connected;
        }

        bottomBar.gameObject.SetActive(show);
    }

    void ShowShadow(bool show)
    {
        SWLogUtil.Debug("ShowShadow:" + show);
        shadowReceivePlanTrans.gameObject.SetActive(show);
    }

    void ShowRecordBar(bool show)
    {
        recordBottomBar.gameObject.SetActive(show);
    }

    void ShowCallBtn(bool show)
    {
    }
    /// <summary>
    /// Sizes of the left and right blocks of online members kept by UpdateOnlineOfflinePositions.
    /// </summary>
    int selfLeftCount = 0;
    int selfRightCount = 0;

    /// <summary>
    /// Records the requested visibility, but the editor itself appears only in multi-member.
    /// </summary>
    void ShowConvNameEdit(bool show)
    {
        if (mConvNameEdit != null)
        {
            canShowConvName = show;
            mConvNameEdit.gameObject.SetActive(show && this.sceneType == ESWTalkSceneType.E_MultiMember);
        }
    }

    /// <summary>
    /// Full button reset only when the scene is E_NA: speaker pressed, mute and AR released, and
    /// call buttons and bars hidden. Every call collapses the extended menus.
    /// </summary>
    void InitButtons()
    {
        if (sceneType == ESWTalkSceneType.E_NA)
        {
            speakerBtn.GetComponent<BtnState>().SetPressed(true);
            muteBtn.GetComponent<BtnState>().SetPressed(false);
            muteBtnInMenu.GetComponent<BtnState>().SetPressed(false);
            arBtn.GetComponent<BtnState>().SetPressed(false);

            isSetShowSelf = false;
            actionBtn.gameObject.SetActive(true);
            ShowDropDownBtn(false);
            ShowActionPanel( false );
            ShowBottomBar( false );
            showVoipCallBtn(false, TalkMemberManager.E_Voip_State.E_Voip_State_None);
            ShowRecordBar(false);
        }

        initExtendMenus();
    }

    void ShowDropDownBtn(bool show)
    {
    }

    public bool isShowTogether()
    {
        return isShowSelfTogether;
    }

    /// <summary>
    /// Clears the scene state and UI. With clearMembers, it also resets the skybox and the scene
    /// type before TalkMemberManager clears its members.
    /// </summary>
    void DOClear(bool clearMembers)
    {
        SWLogUtil.Debug(string.Format("{0} DOClear clear members:{1}", TAG, clearMembers));
        EndMemberSelectForInteractionEmotionSend();
        endMultiSelect();
        // sceneType is set straight to E_NA here, bypassing the checks in ChangeToScene.
        if (clearMembers)
        {
            canShowConvName = true;
            nowSkyboxIndex = 0;
            SWSkyBoxManager.RevertToDefaultSkybox();
            sceneType = ESWTalkSceneType.E_NA;
        }
        // Runs after the scene reset above, so ClearTalkScene sees E_NA.
        TalkMemberManager.GetInstance().ClearTalkScene(clearMembers);

        StartAR(false);
        EnableGyro(false);
        isSelfCalling = false;
        isPlayingMutexAnimation = false;
        isMemberAppearing = false;
        isShowSelfTogether = false;
        if (actionMenuIsOpen)
        {
            ShowActionPanel(false);
        }
        ShowMoreMenu(false);
        initExtendMenus();

        ShowConvNameEdit(true);
        ResetCameraTrans();

        cameraPosType = ESWCameraPositionType.FullShot;

        playingEmotionOrInteractionMember = null;
        isPlayingEmotionOrInteraction = false;
        if(mCurMultiSelectedList != null)
        {
            mCurMultiSelectedList.Clear();
        }
        ClearCallBtnWaitingState();
        if (mSessionManager != null)
        {
            mSessionManager.ClearSession();
        }
    }

    #region skybox
    /// <summary>
    /// 修改天空盒状态
    /// </summary>
    public void ChangeSkyBox(int id)
    {
        
        // Id 0 turns the gyro off, and a move away from a non-zero id drops the saved pose and
        // relayouts. Non-zero ids turn the gyro on and relayout when coming from 0.
        SWLogUtil.Debug(string.Format("{0} ChangeSkyBox, nowSkyBoxIndex:{1},changeId:{2} ", TAG, nowSkyboxIndex, id));
        if (id == 0)
        {
            EnableGyro(false);
            if (nowSkyboxIndex != 0)
            {
                cameraTransform = null;
                ResetMultiMemberPos(true);
            }
        }
        else
        {
            EnableGyro(true);
            if (nowSkyboxIndex == 0)
            {
                ResetMultiMemberPos(true);
            }
        }
        // The index is updated before the coroutine runs, so calls in the same frame already see
        // the new id.
        if (nowSkyboxIndex != id)
        {
            nowSkyboxIndex = id;
        }
        // The skybox swap is deferred by one frame.
        StartCoroutine(ChangeSkyBoxAsync(id));

    }

    /// <summary>
    /// Waits one frame, then shows the skybox for ids 0 and up. Negative ids hide the skybox only
    /// in talking scenes.
    /// </summary>
    IEnumerator ChangeSkyBoxAsync(int id)
    {
        yield return 0;
        if (id >= 0)
        {
            ShowSkyBox(true);
            SWSkyBoxManager.ChangeToSkyBox(id);
            SWSkyBoxManager.RevertSkyBoxRotate();
        }
        else if (IsInTalkingScene())
        {
            ShowSkyBox(false);
        }
    }
    #endregion
    /// <summary>
    /// After returning to the foreground during a connected call (outside the fake VR PM state),
    /// the call timer is reset from the native talking time when that time is above 0.
    /// </summary>
    public void OnAppEnterForgroundNotify()
    {
        if (TalkMemberManager.GetInstance().IsInFakeVrPMTalkState() == false && TalkMemberManager.GetInstance().VoipState == TalkMemberManager.E_Voip_State.E_Voip_State_Connected)
        {
            EldeBex.RPC_CurrentNative_TalkInfo talkInfo = SWTalkDataAdapter.GetCurrentNativeTalkInfo();
            if (talkInfo != null && talkInfo.talkingTime > 0)
            {
                TalkMemberManager.GetInstance().UpdateVoipTalkTimer(true, talkInfo.talkingTime);
            }
        }
    }

    #region scene Interface
    public override void WillEnterScene()
    {
        base.WillEnterScene();
        InitButtons();
        TalkMemberManager.GetInstance().UpdateSelfTalkMemberInfo();
        SWLogUtil.Info(string.Format("{0} WillEnterScene VoipState:{1}", TAG, TalkMemberManager.GetInstance().VoipState));

    }

    public override void OnSceneResumed()
    {
        base.OnSceneResumed();
        InitButtons();
        SWLogUtil.Info(string.Format("{0} OnSceneResumed VoipState:{1}", TAG, TalkMemberManager.GetInstance().VoipState));
    }

    /// <summary>
    /// CancelInvoke drops a pending delayHangupVoip. If the call is already hung up, the scene
    /// closes right away without animation.
    /// </summary>
    public override void WillExitScene()
    {
        base.WillExitScene();
        CancelInvoke();
        SWLogUtil.Info(string.Format("{0} WillExitScene VoipState:{1}", TAG, TalkMemberManager.GetInstance().VoipState));
        if (TalkMemberManager.GetInstance().VoipState == TalkMemberManager.E_Voip_State.E_Voip_State_Hangup)
        {
            DirectHangupVoipCall();
        }
    }
    /// <summary>
    /// After entering, the skybox is re-applied only when ScreenId is 0. Other ids are left to the
    /// VoIP state updates.
    /// </summary>
    public override void AfterEnterScene()
    {
        SWLogUtil.Info(string.Format("{0} AfterEnterScene VoipState:{1}, ScreenId:{2}", TAG, TalkMemberManager.GetInstance().VoipState, TalkMemberManager.GetInstance().ScreenId));
        if (TalkMemberManager.GetInstance().ScreenId == 0)
        {
            ChangeSkyBox(TalkMemberManager.GetInstance().ScreenId);
        }
    }

    public override void OnSceneDataUpdateDetail(SWDataUpdateType dataType, string dataJson)
    {
        if (WXCCameraManager.currentType != SWAppSceneType.Talk)
        {
            return;
        }
    }


    /// <summary>
    /// Reorders userList as members come online or go offline. Online members gather in a left
    /// block at indexes 1..selfLeftCount and a right block in the last selfRightCount slots.
    /// </summary>
    void UpdateOnlineOfflinePositions(IList<TalkMember> userList, int oldOnlineCount, IList<TalkMember> newOnlineList, IList<TalkMember> newOfflineList)
    {
        for (int i = 0; i < newOnlineList.Count; ++i)
        {
            int index = userList.IndexOf(newOnlineList[i]);
            // A member next to a block joins it. Otherwise it is moved by swaps to the edge of the
            // smaller block, or the left one on a tie. Example: 6 slots with empty blocks and a
            // new member at index 3 is moved to index 1, and the left block becomes 1.
            if (index - 1 == selfLeftCount)
            {
                selfLeftCount++;
            }
            else if (index + 1 == userList.Count - selfRightCount)
            {
                selfRightCount++;
            }
            else if (selfLeftCount > selfRightCount)
            {
                for (int j = index; j < userList.Count - selfRightCount - 1; ++j)
                {
                    SwapMembers(userList, j, j + 1);
                }
                selfRightCount++;
            }
            else
            {
                for (int j = index; j > selfLeftCount + 1; j--)
                {
                    SwapMembers(userList, j, j - 1);
                }
                selfLeftCount++;
            }
        }

        // An offline member inside a block is moved to that block's inner edge, and the block
        // shrinks by one.
        for (int i = 0; i < newOfflineList.Count; ++i)
        {
            int index = userList.IndexOf(newOfflineList[i]);
            if (index <= selfLeftCount)
            {
                for (int j = index; j < selfLeftCount; ++j)
                {
                    SwapMembers(userList, j, j + 1);
                }
                selfLeftCount--;
            }
            else if (index >= userList.Count - selfRightCount)
            {
                for (int j = index; j > userList.Count - selfRightCount; j--)
                {
                    SwapMembers(userList, j, j - 1);
                }
                selfRightCount--;
            }
        }
        SWLogUtil.Debug("UpdateOnlineOfflinePositions:OK");
    }


    /// <summary>
    /// Swaps two list entries and their local position and rotation, so each slot keeps its place
    /// on screen, then tells TalkMemberManager about the swap.
    /// </summary>
    void SwapMembers(IList<TalkMember> userList, int t1, int t2)
    {
        if (t1 == t2)
        {
            return;
        }
        TalkMember mTemp = userList[t1];
        userList[t1] = userList[t2];
        userList[t2] = mTemp;

        Vector3 vTemp = userList[t1].transform.localPosition;
        userList[t1].transform.localPosition = userList[t2].transform.localPosition;
        userList[t2].transform.localPosition = vTemp;

        Quaternion qTemp = userList[t1].transform.localRotation;
        userList[t1].transform.localRotation = userList[t2].transform.localRotation;
        userList[t2].transform.localRotation = qTemp;

        TalkMemberManager.GetInstance().SwapMembers(userList[t1], userList[t2]);

    }


    #endregion
    #region AvatarTalkRoom

    /// <summary>
    /// Marks each member as talking if its uuid is in the list. A null or empty list marks everyone
    /// silent.
    /// </summary>
    public void UpdateAvatarTalkRoomTalkingStatus(IList<int> talkingUuidList)
    {
        IList<TalkMember> avatarList = TalkMemberManager.GetInstance().GetAllMemberList();
        if (avatarList == null || avatarList.Count == 0)
        {
            return;
        }
        foreach (TalkMember avatar in avatarList)
        {
            if (avatar == null)
            {
                continue;
            }
            bool isAvatarTalking = false;
            if (talkingUuidList != null && talkingUuidList.Count > 0 && talkingUuidList.Contains(avatar.memberUuid))
            {
                isAvatarTalking = true;
            }
            avatar.ShowAvatarTalking(isAvatarTalking);
            if (TalkMemberManager.GetInstance().GetCurrentVideoOpenModel() == EldeBex.Em_VideoOpenModel.E_OpenModel_AR)
            {
                // In AR mode the mouth opens fully (100) for talking members and closes otherwise.
                avatar.SetMouseOpenValue(isAvatarTalking ? 100 : 0);
            }
            
        }
    }

    /// <summary>
    /// Hides the call tip and stops the waiting pulse.
    /// </summary>
    public void ClearCallBtnWaitingState()
    {
        if (null != mCallTipTrans)
        {
            mCallTipTrans.gameObject.SetActive(false);
        }
        updateCallWatingStatus(false);
    }
    #endregion

    #region VOIP_CALLBTN_STATE
    void SetCallBtnState(SWCallBtnState.ESCallBtnStateType state)
    {
        if (callBtn == null)
        {
            return;
        }
        SWCallBtnState comp = callBtn.GetComponent<SWCallBtnState>();
        if (null != comp)
        {
            comp.CallBtnState = state;
        }
    }

    /// <summary>
    /// The default state is based on whether this is a group or has a conversation id. The button
    /// component's own state wins whenever it is present.
    /// </summary>
    SWCallBtnState.ESCallBtnStateType GetCallBtnState()
    {
        SWCallBtnState.ESCallBtnStateType eType = SWCallBtnState.ESCallBtnStateType.ESCallBtnStateTypeMultiSpeakNormal;
        if (TalkMemberManager.GetInstance().IsMultiMember() || TalkMemberManager.GetInstance().ConvId != null)
        {
            eType = SWCallBtnState.ESCallBtnStateType.ESCallBtnStateTypeMultiSpeakNormal;
        }
        else
        {
            eType = SWCallBtnState.ESCallBtnStateType.ESCallBtnStateTypeSingleNormal;
        }
        if (callBtn == null)
        {
            return eType;
        }
        SWCallBtnState comp = callBtn.GetComponent<SWCallBtnState>();
        if (null != comp)
        {
            eType = comp.CallBtnState;
        }
        return eType;
    }

    /// <summary>
    /// Shows a tip bubble above the call button and sizes it to the text. Optionally it fades the
    /// text and then hides the bubble.
    /// </summary>
    void showCallBtnTips(string tips, bool isAutoFade = false)
    {
        if (callBtn == null || tips == null)
        {
            return;
        }
        if (null == mCallTipTrans)
        {
            mCallTipTrans = callBtn.gameObject.transform.FindChild("CallBtnPopTips");
        }
        if (null == mCallTipTrans)
        {
            return;
        }
        RectTransform smallOvalTrans = callBtn.gameObject.transform.FindChild("CallBtnPopTips/SmallOval") as RectTransform;
        if (smallOvalTrans == null)
        {
            SWLogUtil.Error("smallOvalTrans nil");
            return;
        }
        Text text = smallOvalTrans.GetComponentInChildren<Text>();
        if (null != text)
        {
            text.text = tips;
        }
        Vector2 vector = smallOvalTrans.offsetMax;
        int count = 0;

        // Texts of 5 characters or fewer keep the base width, up to 15 characters add width per
        // character, and longer texts are capped at 15.
        if (tips.Length > 15)
        {
            count = 15;
        }
        else if (tips.Length > 5)
        {
            count = tips.Length;
        }
        SWLogUtil.Debug("smallOvalTrans offsetMax x=" + smallOvalTrans.offsetMax.x + ",y=" + smallOvalTrans.offsetMax.y);
        // Width grows by 20 per character from -332. Example: 10 characters give -132, and 20
        // characters give -32.
        smallOvalTrans.offsetMax = new Vector2(-332f + 100f * count / 5f, vector.y);
        mCallTipTrans.gameObject.SetActive(true);
        if (isAutoFade)
        {
            // Fades the text to 0.9 alpha over 3 s, then hides the bubble.
            text.DOFade(0.9f, 3.0f).OnComplete(() =>
            {
                mCallTipTrans.gameObject.SetActive(false);
            });
        }
    }
    /// <summary>
    /// Shows a breathing fade on the call button while a call is waiting, and kills it when hidden.
    /// </summary>
    public void updateCallWatingStatus(bool showWaiting)
    {
        if (null == mCallBreath)
        {
            return;
        }
        mCallBreath.gameObject.SetActive(showWaiting);
        if (showWaiting)
        {
            // Each cycle fades to 0.1 and back to 1.0 over 0.8 s each way, about 1.6 s a cycle.
            mBreathSequence = DOTween.Sequence();
            mBreathSequence.Append(mCallBreath.DOFade(0.1f, 0.8f));
            mBreathSequence.Append(mCallBreath.DOFade(1.0f, 0.8f));
            mBreathSequence.SetLoops(10000);
        }
        else
        {
            if (mBreathSequence != null)
            {
                mBreathSequence.Kill();
                mBreathSequence = null;
            }
        }
    }
    
    #endregion

    #region ConvSessionInfo
    /// <summary>
    /// Shows the conversation name in the label and the editor, with a default label for an empty
    /// name. The editor shows only in multi-member while canShowConvName is true.
    /// </summary>
    public void UpdateConvName(string convName)
    {
        if (string.IsNullOrEmpty(convName))
        {
            convName = "群聊";
        }
        if (null != mConvText)
        {
            mConvText.text = convName;
        }
        bool show = sceneType == ESWTalkSceneType.E_MultiMember && canShowConvName;
        if (null != mConvNameEdit)
        {
            mConvNameEdit.gameObject.SetActive(show);
            InputField inputFortext = mConvNameEdit.GetComponentInChildren<InputField>();
            if (inputFortext != null)
            {
                inputFortext.text = convName;
            }
        }
    }

    /// <summary>
    /// Applies the edited name. An empty entry restores the stored name, and an unchanged trimmed
    /// name does nothing.
    /// </summary>
    public void OnConvNameUpdateEnd(InputField inputF)
    {
        SWLogUtil.Debug("OnConvNameUpdate:" + inputF.text);
        string orgName = TalkMemberManager.GetInstance().ConvName;
        if (string.IsNullOrEmpty(inputF.text))
        {
            UpdateConvName(orgName);
        }
        else
        {
            if (inputF.text.Trim() != TalkMemberManager.GetInstance().ConvName)
            {
                string newName = inputF.text.Trim();
                string convId = TalkMemberManager.GetInstance().ConvId;
                long convIdhashCode = 0;
                // The new name is shown only when the id does not parse as a long. With a numeric
                // id, nothing changes here.
                bool reportRet = long.TryParse(convId, out convIdhashCode);
                SWLogUtil.Debug("会话名称修改结果:" + reportRet);
                if (reportRet == false)
                {
                    UpdateConvName(newName);

                }

            }
        }
    }
    #endregion

    /// <summary>
    /// Enters target-selection mode for an interaction. Values of 0 or less are stored but do not
    /// enter the mode.
    /// </summary>
    void PrepareMemberSelectForInteractionEmotion2Send(int interationType)
    {
        mInteractEmotionType2Send = interationType;
        // self is hidden and the ring is re-laid so only other members can be tapped. A top tip
        // asks the user to pick one.
        if (mInteractEmotionType2Send > 0)
        {
            ShowSelfInScene(false);
            InitCameraPositionForMultiScene(false);
            ShowTopTips(true, "点击一位成员发送互动表情");
            ShowConvNameEdit(false);
        }
    }

    /// <summary>
    /// Finds the TopTips child on first use, then shows or hides it and sets its text.
    /// </summary>
    private void ShowTopTips(bool show, string tips = null)
    {
        if (null == mTopTipsTrans)
        {
            mTopTipsTrans = this.transform.Find("TopTips");
        }
        if (null != mTopTipsTrans)
        {
            mTopTipsTrans.gameObject.SetActive(show);
            Transform tipTrans = mTopTipsTrans.Find("Background/TipsText");
            if (null != tipTrans)
            {
                Text txt = tipTrans.GetComponent<Text>();
                if (null != txt)
                {
                    txt.text = tips;
                }
            }
            else
            {
                SWLogUtil.Debug("can not find tip trans");
            }
        }
        else
        {
            SWLogUtil.Debug("can not find top tipTrans");
        }
    }

    /// <summary>
    /// Leaves target-selection mode, restoring self, the member layout, the tip and the name
    /// editor. It does nothing when no selection is pending.
    /// </summary>
    private void EndMemberSelectForInteractionEmotionSend()
    {
        if (mInteractEmotionType2Send <= 0)
        {
            return;
        }
        mInteractEmotionType2Send = -1;
        ShowSelfInScene(true);
        InitCameraPositionForMultiScene(isSetShowSelf);
        ShowTopTips(false, null);
        ShowConvNameEdit(true);
    }

    /// <summary>
    /// Without the bar, the select type is not recorded either.
    /// </summary>
    private void onBeginMultiSelect(ESWTalkMultiSelectType selectType)
    {
        if (null == multiSelectBarRT)
        {
            return;
        }

        mCurMultiSelectType = selectType;
        if (mCurMultiSelectType != ESWTalkMultiSelectType.E_Multi_Select_None)
        {
            multiSelectBarRT.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Cancelling a call confirm clears the scene and closes Unity with a fade.
    /// </summary>
    public void OnClickMultiCancelBtn()
    {
        if (mCurMultiSelectType == ESWTalkMultiSelectType.E_Multi_Select_Voip_Call_Confirm)
        {
            DOClear(true);
            SWDataAdapterUtil.CloseUnity(new EldeBex.PRCMessageUiSwitchParam { animType = EldeBex.EmSwitchAnimType.E_CloseFadeOut });
        }
        endMultiSelect();
    }

    /// <summary>
    /// Confirming a call starts VoIP with the source member list, falling back to all members.
    /// Selection ends only if the start succeeds, but the click is always reported.
    /// </summary>
    public void OnClickMultiConfirmBtn()
    {
        if (mCurMultiSelectType == ESWTalkMultiSelectType.E_Multi_Select_Voip_Call_Confirm)
        {
            IList<TalkMember> srcMembers = TalkMemberManager.GetInstance().GetAllSrcMemberList();
            if (null == srcMembers)
            {
                srcMembers = TalkMemberManager.GetInstance().GetAllMemberList();
            }
            bool isStartSucc = TalkMemberManager.GetInstance().StartVoip(srcMembers, false, true);

            if (isStartSucc)
            {
                endMultiSelect();
            }
            SWDataAdapterUtil.AddClientClickReport(EldeBex.Em_RPC_WapID.CALLRECORDONE_PAGE, EldeBex.Em_RPC_ActionID.CallRecordARDefineClick, 1);
        }
    }

    /// <summary>
    /// Hides the bar and empties the selection. It does nothing when no selection is active.
    /// </summary>
    private void endMultiSelect()
    {
        if (mCurMultiSelectType == ESWTalkMultiSelectType.E_Multi_Select_None)
        {
            return;
        }
        if (null != multiSelectBarRT)
        {
            multiSelectBarRT.gameObject.SetActive(false);
        }
        if (mCurMultiSelectedList != null)
        {
            mCurMultiSelectedList.Clear();
        }
        mCurMultiSelectType = ESWTalkMultiSelectType.E_Multi_Select_None;
    }

    /// <summary>
    /// True while an emotion focus is active on the member with this uuid.
    /// </summary>
    public bool IsPlayingEmotionAnimation(int uuid)
    {
        if (isPlayingEmotionMsg && focuseMember != null && focuseMember.memberUuid == uuid)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Re-lays the VoIP members from scratch, dropping the saved pose, then sets up the session
    /// manager for the current member count.
    /// </summary>
    public void UpdateWeCallVoipMemberPos()
    {
        ShowSelfInScene(true);
        ShowOtherInScene(true);
        ResetCameraTrans();
        LayoutMultiMemberPos();
        TalkMemberManager.GetInstance().ShowNameInARScene(true);
        talkCam.fieldOfView = 60;
        bool isMultiMem = TalkMemberManager.GetInstance().IsMultiMember();
        if (isMultiMem)
        {
            InitCameraPositionForMultiScene(isSetShowSelf);
        }
        else
        {

            InitCameraPositionByAccelaration(true);
        }
        if (mSessionManager != null)
        {
            mSessionManager.InitWithMemberCount(TalkMemberManager.GetInstance().GetMemberCount());
        }
    }

    /// <summary>
    /// Updates the call UI for a VoIP state. The connected-call buttons stay enabled except on
    /// hang-up.
    /// </summary>
    public void UpdateWeCallVoipUiWithState(TalkMemberManager.E_Voip_State state)
    {
        SWLogUtil.Debug(string.Format("{0} UpdateWeCallVoipUiWithState state:{1}",  TAG, state));
        // The switch to multi-call can be refused, but the per-state layout below still runs.
        enableVoipConnectedBtns(state != TalkMemberManager.E_Voip_State.E_Voip_State_Hangup);
        ChangeToScene(ESWTalkSceneType.E_MultiCall);
        switch (state)
        {
            case TalkMemberManager.E_Voip_State.E_Voip_State_Calling_Confirm:
                layoutVoipCallConfirm();
                break;
            case TalkMemberManager.E_Voip_State.E_Voip_State_Calling:
                layoutVoipCalling();
                break;
            case TalkMemberManager.E_Voip_State.E_Voip_State_Answering:
                layoutVoipAnswering();
                break;
            case TalkMemberManager.E_Voip_State.E_Voip_State_Connectting:
                layoutVoipConnecting();
                break;
            case TalkMemberManager.E_Voip_State.E_Voip_State_Connected:
                layoutVoipConnected();
                break;
            case TalkMemberManager.E_Voip_State.E_Voip_State_Hangup:
                layoutVoipHangup();
                break;
        }
    }

    public bool GetCurrentInAddFriendSecene()
    {
        bool hasValidSecene = false;
        if (WXCCameraManager.currentType == SWAppSceneType.Friends && FriendsSceneController.GetInstance().SelectTargetType == ESFriendListSelectTargetType.E_SelectForMultiTalkAdd)
        {
            hasValidSecene = true;
        }
        return hasValidSecene;
    }

    /// <summary>
    /// The status text depends on whether the room is still active. A call-confirm multi-select
    /// opens with the call buttons hidden.
    /// </summary>
    private void layoutVoipCallConfirm()
    {
        if (TalkMemberManager.GetInstance().CheckTalkRoomStateActive())
        {
            TalkMemberManager.GetInstance().UpdateVoipStatus("AR通话进行中，确认加入？");
        }
        else
        {
            TalkMemberManager.GetInstance().UpdateVoipStatus("AR通话已结束，确认呼叫？");
        }
        onBeginMultiSelect(ESWTalkMultiSelectType.E_Multi_Select_Voip_Call_Confirm);

        showVoipCallBtn(false, TalkMemberManager.E_Voip_State.E_Voip_State_None);
    }

    private void layoutVoipCalling()
    {
        TalkMemberManager.GetInstance().UpdateVoipStatus("正在呼叫");
        endMultiSelect();
        showVoipCallBtn(true, TalkMemberManager.E_Voip_State.E_Voip_State_Calling);
    }

    private void layoutVoipAnswering()
    {
        endMultiSelect();
        showVoipCallBtn(true, TalkMemberManager.E_Voip_State.E_Voip_State_Answering);
    }

    private void layoutVoipConnecting()
    {
        TalkMemberManager.GetInstance().UpdateVoipStatus("连接中...");
        endMultiSelect();
        showVoipCallBtn(true, TalkMemberManager.E_Voip_State.E_Voip_State_Connectting);
    }

    private void layoutVoipConnected()
    {
        TalkMemberManager.GetInstance().UpdateVoipStatus(string.Empty);
        onVoipConnected();
        showVoipCallBtn(false, TalkMemberManager.E_Voip_State.E_Voip_State_Connected);

        ShowMoreMenu(false);
        ShowBottomBar(true);
    }

    /// <summary>
    /// On hang-up, buttons and the gyro are disabled and the menu collapses. The scene then closes
    /// at once if hidden or in the background, or after 0.8 s with animation.
    /// </summary>
    private void layoutVoipHangup()
    {
        EnableGyro(false);
        enableVoipBtns(false);
        ExtendedMenus(false, bottomBar);
        // Any earlier delayed hang-up is cancelled, so only one close is pending.
        CancelInvoke("delayHangupVoip");

        bool isSelfActive = true;
        if (RootTrans != null)
        {
            isSelfActive = RootTrans.gameObject.activeSelf;
        }
        bool isInBackgroud = MITEVEX.Kernel.SWServiceManager.getInstance().IsAppInBackground();
        SWLogUtil.Info(string.Format("{0} layoutVoipHangup:isSelfActive={1}, isInBackgroud={2}", TAG, isSelfActive, isInBackgroud));
        if (!isSelfActive || isInBackgroud)
        {
            DirectHangupVoipCall();
        }
        else
        {
            Invoke("delayHangupVoip", 0.8f);
        }
    }

    public void DirectHangupVoipCall()
    {
        closeVoipScene(false);
    }

    private void delayHangupVoip()
    {
        closeVoipScene(true);
    }

    /// <summary>
    /// Stops AR and face detection, clears the scene, then either runs OnSceneClosed or closes
    /// Unity.
    /// </summary>
    private void closeVoipScene(bool exitWithAnimaion = true)
    {
        enableVoipBtns(false);
        SWTipsHelper.HideTips();
        TalkMemberManager.GetInstance().StopARDevice(exitWithAnimaion);
        TalkMemberManager.GetInstance().StopRealTimeFaceDetect(true);
        // Read before DOClear, so the value is the one from before the scene was cleared.
        bool isNeedPopSceneOnExit = TalkMemberManager.GetInstance().NeedPopSceneOnExit;
        DOClear(true);
        // The callback is used only when it is set and NeedPopSceneOnExit is true.
        if (OnSceneClosed != null && isNeedPopSceneOnExit != false)
        {
            SWLogUtil.Info(string.Format("doVoipHangup OnSceneClosed:{0}", exitWithAnimaion));
            OnSceneClosed();
        }
        else
        {
            SWLogUtil.Info(string.Format("doVoipHangup OnSceneClosed null:{0}", exitWithAnimaion));
            EldeBex.PRCMessageUiSwitchParam param = null;
            if (exitWithAnimaion)
            {
                param = new EldeBex.PRCMessageUiSwitchParam
                {
                    animType = EldeBex.EmSwitchAnimType.E_CloseFadeOut,
                };
            }
            // CloseUnity runs only from the Talk camera or the add-member friend picker, which is
            // cleared first.
            bool hasValidSecene = GetCurrentInAddFriendSecene();
            if (WXCCameraManager.currentType == SWAppSceneType.Talk || hasValidSecene)
            {
                if (hasValidSecene)
                {
                    FriendsSceneController.GetInstance().doClear();
                }
                SWDataAdapterUtil.CloseUnity(param);
            }
        }
        // Cleared at the end, so the callback runs at most once for each time it is assigned.
        OnSceneClosed = null;
    }

    /// <summary>
    /// Makes sure the buttons have been looked up before enabling or disabling them.
    /// </summary>
    private void enableVoipBtns(bool enable)
    {
        SWLogUtil.Debug(string.Format("{0} enableVoipBtns state :{1}",  TAG, enable));
        checkAndInitVoipCallBtns();
        SWUiHelper.SetButtonEnable(voipAcceptBtn, enable);
        SWUiHelper.SetButtonEnable(voipDeclineBtn, enable);
        SWUiHelper.SetButtonEnable(voipHangUpBtn, enable);
    }

    private void enableVoipConnectedBtns(bool enable)
    {
        SWUiHelper.SetButtonEnable(speakerBtn, enable);
        SWUiHelper.SetButtonEnable(actionBtn, enable);
        SWUiHelper.SetButtonEnable(muteBtn, enable);
        SWUiHelper.SetButtonEnable(muteBtnInMenu, enable);
        SWUiHelper.SetButtonEnable(moreBtn, enable);
        SWUiHelper.SetButtonEnable(arBtn, enable);
        SWUiHelper.SetButtonEnable(emotionBtn, enable);
    }


    /// <summary>
    /// Calling and connecting show only hang-up, and answering shows accept and decline. Other
    /// states show the container and leave the buttons as they were.
    /// </summary>
    private void showVoipCallBtn(bool show, TalkMemberManager.E_Voip_State state)
    {
        if (null != voipBtnRT)
        {
            voipBtnRT.gameObject.SetActive(show);
            if (show)
            {
                checkAndInitVoipCallBtns();
                enableVoipBtns( true );
                if (state == TalkMemberManager.E_Voip_State.E_Voip_State_Calling || state == TalkMemberManager.E_Voip_State.E_Voip_State_Connectting)
                {
                    voipAcceptBtn.gameObject.SetActive(false);
                    voipDeclineBtn.gameObject.SetActive(false);
                    voipHangUpBtn.gameObject.SetActive(true);
                }
                else if (state == TalkMemberManager.E_Voip_State.E_Voip_State_Answering)
                {
                    voipAcceptBtn.gameObject.SetActive(true);
                    voipDeclineBtn.gameObject.SetActive(true);
                    voipHangUpBtn.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each listener is added only when its button field was still null, so repeated calls do not
    /// stack listeners. Decline and hang-up both go to onVoipHangup.
    /// </summary>
    private void checkAndInitVoipCallBtns()
    {
        if (null == voipAcceptBtn)
        {
            Transform acceptTrans = voipBtnRT.FindChild("AcceptBtn");
            if (null != acceptTrans)
            {
                voipAcceptBtn = acceptTrans.GetComponent<Button>();
            }
            if (voipAcceptBtn != null)
            {
                voipAcceptBtn.onClick.AddListener(() =>
                {
                    onVoipAccept();
                });
            }
        }
        if (null == voipDeclineBtn)
        {
            Transform declinTrans = voipBtnRT.FindChild("DeclineBtn");
            if (null != declinTrans)
            {
                voipDeclineBtn = declinTrans.GetComponent<Button>();
            }
            if (null != voipDeclineBtn)
            {
                voipDeclineBtn.onClick.AddListener(() =>
                {
                    onVoipHangup();
                });
            }
        }
        if (null == voipHangUpBtn)
        {
            Transform hangupTrans = voipBtnRT.FindChild("HangupBtn");
            if (null != hangupTrans)
            {
                voipHangUpBtn = hangupTrans.GetComponent<Button>();
            }
            if (null != voipHangUpBtn)
            {
                voipHangUpBtn.onClick.AddListener(() =>
                {
                    onVoipHangup();
                });
            }
        }
    }

    /// <summary>
    /// Sets up the scene when the call connects. If there is no current member, it uses the first
    /// other member.
    /// </summary>
    private void onVoipConnected()
    {
        TalkMemberManager.GetInstance().ShowNameInARScene(true);

        TalkMember tm = TalkMemberManager.GetInstance().GetNowTalkMember();
        if (tm == null)
        {
            IList<TalkMember> tmList = TalkMemberManager.GetInstance().GetAllOtherMemberList();
            if (tmList != null && tmList.Count > 0)
            {
                tm = tmList[0];
            }
        }
        // The timer check makes this run once per call. Later connected updates skip the setup.
        if (tm != null && TalkMemberManager.GetInstance().IsVoipTalkTimerStarted() == false)
        {
            GetInstance().ShowSkyBox(true);
            bool isFriend = !TalkMemberManager.GetInstance().IsMultiMember();

            tm.AnimCtroller.SetApplyRoot(true);
            if (isFriend)
            {
                tm.AnimCtroller.doWalkForwardAnimation();
            }
            TalkMemberManager.GetInstance().UpdateVoipTalkTimer(true);
            GetInstance().StartTalk();
            WXCCameraManager.CleanFade();
            if (isFriend)
            {
                // The one-to-one friend is placed 4.6 times its scale in front. Example: the
                // default scale 2.5 gives z 11.5.
                tm.transform.localPosition = new Vector3(0, 0, 4.6f * tm.transform.localScale.z);
                tm.AnimCtroller.doWalkWaveAnimation();
            }
        }


    }

    private void onVoipAccept()
    {
        TalkMemberManager.GetInstance().AcceptVoip();
    }

    /// <summary>
    /// Hangs up with a tip text, using a different text while the call is still ringing out.
    /// </summary>
    private void onVoipHangup()
    {
        string tips = "已挂断";
        if (TalkMemberManager.GetInstance().VoipState == TalkMemberManager.E_Voip_State.E_Voip_State_Calling)
        {
            tips = "已取消呼叫";
        }
        TalkMemberManager.GetInstance().HangupVoip( tips, false );
    }

    /// <summary>
    /// The member's angle is adjusted for the emotion before the animation starts. A null member is
    /// ignored.
    /// </summary>
    private void doTalkMemberEmotion(TalkMember mm, int emotionType)
    {
        if (mm != null)
        {
            mm.AdjustAngle(emotionType);
            mm.doMemberEmotionAnimation(emotionType);
        }
    }

    /// <summary>
    /// Plays the interaction on both members. It does nothing unless both exist.
    /// </summary>
    private void doTalkMemberInteractionAnim(TalkMember palyMm, TalkMember rcvMm, int playType, int rcvType = -1)
    {
        if (null != palyMm && null != rcvMm)
        {
            palyMm.doMemberInteractionAnimation(playType);
            // A receiver type of -1 means the receiver plays the same type as the actor.
            if(rcvType == -1)
            {
                rcvType = playType;
            }
            rcvMm.doMemberInteractionAnimation(rcvType);
        }
    }

    /// <summary>
    /// The Android back button only closes an open action panel.
    /// </summary>
    public override void OnAndroidBackClick()
    {
        if(actionMenuIsOpen)
        {
            ShowActionPanel(false);
        }
    }
}
