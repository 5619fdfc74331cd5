/*
 * Runs the screen where the user views and edits their own avatar. It keeps one boy or girl body
 * alive and lets touches rotate, pan and zoom it. It also drives the dress-up panel, the emotion
 * capture and share flow, and the upvote list. UpdateProfileInfoWithTalkMember picks the body,
 * applies the equipment JSON into nowEquipmentDictionary, and rebuilds the equipment panels from a
 * local sheet or from the cloud dress-up list, depending on SWDebugSettings.EquipUseCloud.
 * nowSceneType is the shared state that UpdateUIBySceneType turns into visible UI roots and into
 * starting or pausing real-time face expression tracking. Opening the dress-up panel takes an
 * equipment snapshot; closing it compares against that snapshot to decide whether a new static
 * profile image is captured.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using SimpleJSON;
using AssemblyCSharp;
using MITEVEX.App.UIAdapter;
using EldeBex;
using MITEVEX.Common;
using MITEVEX.Kernel;

/// <summary>
/// Scene controller kept as a static singleton. GetInstance creates it lazily through the base
/// class, and OnDestroy clears the static reference so a later GetInstance call builds a new one.
/// </summary>
public class ProfileSceneController : SWBaseSceneController
{
    /// <summary>
    /// Only ever set to true, inside OnClickEquipFinishedBtn. The guide message to native is
    /// therefore sent at most once per controller instance.
    /// </summary>
    private bool hasShowGuidePM;

    /// <summary>
    /// Screen-state roots. UpdateUIBySceneType switches them on and off from nowSceneType, and
    /// OnClickEmotion and OnShareImageCompleted hide and restore uiNormalProfile around an emotion
    /// capture.
    /// </summary>
    public Transform uiFirstTimeScan;
    public Transform uiEquip;
    public Transform uiFirstTimeEquipFinished;
    public Transform uiNormalProfile;
    public Transform uiFirstTimeEquip;
    public Transform uiNameEditRoot;
    /// <summary>
    /// Name text and share hint text swap visibility in ShowActionPanel. UpdateUIBySceneType also
    /// rewrites the name text with a fixed title for the current state.
    /// </summary>
    public Text uiShowNameText;
    public Text uiShareSelectText;
    public Text uiUpTotalText;
    public GameObject uiThumbUpBtnObj;
    /// <summary>
    /// Red badge for unread upvotes. UpdateUpRedPoint writes the count into its child named "Text"
    /// and hides the badge when the count is not positive.
    /// </summary>
    public Transform uiUpVoteRedPoint;

    /// <summary>
    /// At most one of the two bodies exists after initGameObjects, because creating or showing one
    /// destroys the other.
    /// </summary>
    private GameObject boyObject;
    private GameObject girlObject;
    /// <summary>
    /// True while the action menu is open. Update closes it on a new touch, and OnAndroidBackClick
    /// closes it on back.
    /// </summary>
    private bool isShowActionPanel = false;
    /// <summary>
    /// ProfileManBehaviour of the current body. Equipment changes are applied to pmb.gameObject, so
    /// pmb must be set before UpdateEquipmentInfo, UpdateEquipmentByBackup or
    /// OnEquipmentDetailChanged run.
    /// </summary>
    private ProfileManBehaviour pmb;
    /// <summary>
    /// The body currently shown; it is always boyObject or girlObject. clearGameObjects skips
    /// whichever body this points at, so the body survives leaving the scene and is reused on
    /// re-entry.
    /// </summary>
    private GameObject profileObject;
    /// <summary>
    /// Looked up in Start. Update uses it to keep the model centre inside the viewport and to cast
    /// the pinch ray.
    /// </summary>
    private Camera profileCam;
    /// <summary>
    /// The equipment panel slides in and out through DOAnchorPosY and holds the "PageNumbers" dot
    /// row. The toggle groups below it receive the type, detail and colour toggles that are
    /// generated at runtime.
    /// </summary>
    public RectTransform equipmentPanel;
    public RectTransform equipmentTypeScrollView;
    public RectTransform equitmentDetailScrollView;
    public RectTransform colorSelectRT;
    public RectTransform typeToggleGroup;
    public RectTransform detailToggleGroup;
    public RectTransform colorsToggleGroup;
    public RectTransform profileSelfAvatar;
    /// <summary>
    /// The action menu slides to y = -30 when shown and below its own height when hidden. It is
    /// activated on show but left active after hiding.
    /// </summary>
    public RectTransform actionMenuRT;
    /// <summary>
    /// ActionDetailToggleGroup is addressed by child index: child 0 holds the emoji items and child
    /// 1 the animation items.
    /// </summary>
    public RectTransform ActionTypeToggleGroup;
    public RectTransform ActionDetailToggleGroup;
    /// <summary>
    /// Current screen state. Every UI refresh and the start or pause of face tracking are derived
    /// from it.
    /// </summary>
    private ESWProfileSceneType nowSceneType = ESWProfileSceneType.NormalProfile;
    /// <summary>
    /// Ordered equipment type keys from the sheet's "eqType" list; they decide toggle order and
    /// which types GetNowEquipment reads.
    /// </summary>
    private IList<string> equipmentTypeList;
    /// <summary>
    /// Type key to the list of detail names for that type. It is rebuilt from scratch on every
    /// FetchEquipmentSheetData call.
    /// </summary>
    private IDictionary<string, IList<string>> equipmentDetailDictionary;
    /// <summary>
    /// Type key to the equipped value, with an empty string meaning nothing equipped. It is created
    /// lazily in FetchEquipmentSheetData and then kept across refreshes; only
    /// UpdateEquipmentByBackup replaces it.
    /// </summary>
    private IDictionary<string, string> nowEquipmentDictionary;
    /// <summary>
    /// Snapshot of nowEquipmentDictionary taken by BackupEquipment(true). It is compared on panel
    /// close and restored by the dress-up back button.
    /// </summary>
    private IDictionary<string, string> equipmentBackupDictionary;
    /// <summary>
    /// Type whose detail panel is currently built. setCheckMark and OnEquipmentDetailChanged use it
    /// as the dictionary key.
    /// </summary>
    public string nowSelectedType;
    public bool isFirstTimeEnterProfile;
    public bool isFirstTimeSetProfile = false;
    /// <summary>
    /// True from opening the dress-up panel until the closing tween completes. While set,
    /// two-finger gestures are ignored, taps do not animate the avatar, and face expression frames
    /// are dropped.
    /// </summary>
    private bool isEquipting;
    private Vector3 positionBeforeEquip = Vector3.zero;
    private Quaternion rotationBeforeEquip;
    /// <summary>
    /// Tap detection: a touch that begins and ends on the same TalkMember, without moving more than
    /// 20 pixels from the start point, counts as a tap.
    /// </summary>
    private TalkMember hitMember;
    /// <summary>
    /// Finger spacing at the start of a pinch; -1 means no pinch is in progress and the next
    /// two-finger frame sets a new baseline.
    /// </summary>
    private float lastDistance = -1;
    private Vector2 lastHitPosition = Vector2.zero;
    /// <summary>
    /// Previous position of finger 0. On Android, rotation and panning use the difference from this
    /// value instead of Touch.deltaPosition.
    /// </summary>
    private Vector2 androidInitPosition = Vector2.zero;
    /// <summary>
    /// Default local pose of the body. Profile updates, closing the dress-up panel and
    /// InitProfileObject all return the body here.
    /// </summary>
    private Vector3 personDefaultPosition = new Vector3(0, 0.33f, 8.66f);
    private Quaternion personDefaultRotation = Quaternion.Euler(new Vector3(-0.2f, 180.0f, 0));
    /// <summary>
    /// Last equipment string sent to native. updateSelfProfile only sends when the new string
    /// differs, and clearGameObjects resets it so the first save after re-entering always goes out.
    /// </summary>
    private string lastEquipDataValue;
    // 外部传入的ProfileInfo，调试用
    private ProfileInfo currentProfileInfo_forTest;
    // 是否启用Animator，调试用
    private bool enableAnimator_forTest = true;
    private bool isResetEyeState_forTest = false;
    /// <summary>
    /// Capture component added to this GameObject on demand. StopCapture removes it, so the next
    /// emotion capture adds a fresh one.
    /// </summary>
    private CaptureScreen captureScreen;

    public Camera headCaptureCamera;
    private CaptureScreen headCaptureScreen;

    private bool hasChangeEquip = false;
    /// <summary>
    /// Set when the user leaves to rescan their face. The next UpdateProfileInfo captures a new
    /// static profile image and clears the flag.
    /// </summary>
    private bool hasClickScanFace = false;
    /// <summary>
    /// Face tracking flags: on and not paused means running; on and paused means the camera is
    /// paused and the callback is unregistered; off means fully torn down.
    /// </summary>
    private bool isFaceExpressionOn = false;
    private bool isFaceExpressionPaused = false;

    /// <summary>
    /// Pan factor per pixel per second, and zoom factor per pixel of finger spread per second.
    /// </summary>
    private float moveSpeed = 0.05f;
    private float scaleSpeed = 0.1f;
    /// <summary>
    /// Bounds for the body's z position while pinching. Zooming stops 0.1 short of each bound, and
    /// a final clamp keeps z inside [4, 8.66].
    /// </summary>
    private float nearClip = 4f;
    private float farClip = 8.66f;
    private static ProfileSceneController instance;
    /// <summary>
    /// Tween for the move to the dress-up viewing position. While it plays, ShowEquipmentSheetPanel
    /// ignores calls and a tap does not finish dressing.
    /// </summary>
    private Tweener tw;

    /// <summary>
    /// True while an emotion recording runs. Update stops handling gestures, and WillExitScene and
    /// the last animation frame stop the capture.
    /// </summary>
    protected bool startcapture;
    /// <summary>
    /// Local position of the body saved before an emotion pose; OnShareImageCompleted moves the
    /// body back to it.
    /// </summary>
    protected Vector3 oldPos;
    /// <summary>
    /// Second body used as a partner for interaction emotions. It is created once in OnClickEmotion
    /// and destroyed in OnShareImageCompleted.
    /// </summary>
    protected GameObject pmObj;
    public Camera captureCamera;
    /// <summary>
    /// Pose saved by SetToUpVoteShowPosition; RestoreOiginShowPosition moves the body back to the
    /// saved position.
    /// </summary>
    private Vector3 upvoteTmpPos;
    private Vector3 upvoteTmpRotation;
    protected int emotionIndex = 1;
    protected bool needCapture = true;
    /// <summary>
    /// Emotion type of the last recording, or -1 for none. Choosing the same emotion again reopens
    /// the share sheet without recording. UpdateProfileInfo and updateSelfProfile reset it, because
    /// the avatar's look may have changed.
    /// </summary>
    protected int lastEmotionType = -1;
    private float upvoteShowAnimDuration = 0.3f;
    /// <summary>
    /// Handle of the pending start coroutine, so StopFaceExpression can cancel a start that has not
    /// run yet.
    /// </summary>
    private Coroutine faceExpressionCoroutine;

    /// <summary>
    /// Lazily creates the singleton through the base class helper on first access.
    /// </summary>
    public static ProfileSceneController GetInstance()
    {
        if (instance == null)
        {
            instance = InitInstance<ProfileSceneController>();
        }

        return instance;
    }

    /// <summary>
    /// Unsubscribes the avatar config handler added in Awake, checking that the manager exists
    /// first, and drops the static instance.
    /// </summary>
    void OnDestroy()
    {
        SWFaceAvatarConfigMgr configMgr = SWFaceAvatarConfigMgr.getInstance();
        if (configMgr != null)
        {
            configMgr.mOnRefreshAvatarConfigEvent -= onAvatarConfigChanged;
        }
        instance = null;
    }

    /// <summary>
    /// Subscribes so that avatar config refreshes reach both bodies through onAvatarConfigChanged;
    /// OnDestroy removes the handler.
    /// </summary>
    void Awake()
    {
        SWFaceAvatarConfigMgr.sharedInstance().mOnRefreshAvatarConfigEvent += onAvatarConfigChanged;
    }
    
    void Start()
    {
        profileCam = WXCCameraManager.getCameraByType(SWAppSceneType.ProfileEdit);
    }

    /// <summary>
    /// Keeps exactly one body. The requested body is created if missing and shown, and the other is
    /// deactivated, destroyed and nulled. The name passed to InitProfileObject only matters for
    /// whether it contains "girl"; the object is then renamed.
    /// </summary>
    void initGameObjects(bool isInitBoy)
    {
        if (isInitBoy)
        {
            if (boyObject == null)
            {
                boyObject = InitProfileObject("boy_walk");
                boyObject.name = "boy_stand";
            }

            boyObject.SetActive(true);
            if (girlObject != null)
            {
                girlObject.SetActive(false);
                UnityEngine.Object.DestroyObject(girlObject);
                girlObject = null;
            }
        }
        else
        {
            if (girlObject == null)
            {
                girlObject = InitProfileObject("girl_walk");
                girlObject.name = "girl_stand";
            }
            girlObject.SetActive(true);
            if (boyObject != null)
            {
                boyObject.SetActive(false);
                UnityEngine.Object.DestroyObject(boyObject);
                boyObject = null;
            }
        }
    }

    /// <summary>
    /// Empties the generated type and detail toggles and destroys any body that is not the current
    /// profileObject. It also forgets the last sent equipment string.
    /// </summary>
    void clearGameObjects()
    {
        DeleteAllItemsInPanel(detailToggleGroup);
        DeleteAllItemsInPanel(typeToggleGroup);
        if (girlObject != null && girlObject != profileObject)
        {
            girlObject.SetActive(false);
            UnityEngine.Object.DestroyObject(girlObject);
            girlObject = null;
        }

        if (boyObject != null && boyObject != profileObject)
        {
            boyObject.SetActive(false);
            UnityEngine.Object.DestroyObject(boyObject);
            boyObject = null;
        }

        lastEquipDataValue = null;
    }

    /// <summary>
    /// Instantiates the girl template when the name contains "girl", and the boy template
    /// otherwise. The copy is placed under this object's parent, moved to the ProfileScene layer,
    /// put at the default pose, and given the behaviours the scene relies on. It returns inactive
    /// so the caller decides when to show it, or returns null when no template is available.
    /// </summary>
    private GameObject InitProfileObject(string name)
    {
        GameObject go = null;
        if (name.IndexOf("girl") > -1)
        {
            go = AvatarClothesInit.getGirlBody();
        }
        else
        {
            go = AvatarClothesInit.getBoyBody();
        }

        if (go != null)
        {
            GameObject newGo = UnityEngine.Object.Instantiate(go);
            newGo.SetActive(true);
            SWUtility.ChangeLayer(newGo, LayerMask.NameToLayer("ProfileScene"), true);
            newGo.transform.SetParent(this.transform.parent);
            newGo.transform.localPosition = personDefaultPosition;
            newGo.transform.localRotation = personDefaultRotation;
            if (newGo.GetComponent<ProfileManBehaviour>() == null)
            {
                newGo.AddComponent<ProfileManBehaviour>();
            }

            if (newGo.GetComponent<ProfileAnimationController>() == null)
            {
                newGo.AddComponent<ProfileAnimationController>();
            }
            newGo.SetActive(false);
            return newGo;
        }

        return null;
    }


	//判断触控位置是否存在UI物体
	public  bool IsPointerOverUIObject(Vector2 screenPosition)
	{
		//实例化点击事件
		PointerEventData eventDataCurrentPosition = 
			new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
		//将点击位置的屏幕坐标赋值给点击事件
		eventDataCurrentPosition.position = 
			new Vector2(screenPosition.x, screenPosition.y);
	
		// Any raycast result from EventSystem.RaycastAll at this point counts, so a finger over
		// any raycast target blocks the avatar gestures.
		List<RaycastResult> results = new List<RaycastResult>();
		//向点击处发射射线
		UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;    
	} 

    // Update is called once per frame
    void Update()
    {
        TestOnMac();
        // Gestures are only handled while the profile edit camera scene is current.
        if (WXCCameraManager.currentType != SWAppSceneType.ProfileEdit)
        {
            return;
        }

        // While an emotion is being recorded, the avatar must stay in its capture pose, so input
        // is ignored.
        if (startcapture)
        {
            //			IOS 用作录制GIF
            return;
        }

        // Gestures only act on the avatar when finger 0 is not over a raycast target and a body
        // exists. Every path that is not a pinch resets lastDistance so a later pinch starts from
        // a fresh baseline.
        if (Input.touchCount > 0)
        {
            //行为过滤
            if (!IsPointerOverUIObject(Input.GetTouch(0).position))
			{
                //行为分发
                if (profileObject != null)
                {
                    if (Input.touchCount == 1) //单点触碰
                    {
                        Touch touch0 = Input.GetTouch(0);
                        if (touch0.phase == TouchPhase.Moved)
                        {
                            // Android rotation uses the change since the stored position: a swipe
                            // across the full screen width turns the body 720 degrees. For
                            // example, a 100 px move on a 1080 px screen gives -100*720/1080,
                            // about -66.7 degrees around y.
                            if (Application.platform == RuntimePlatform.Android)
                            {
                                //安卓情况下记录Touch的初始位置与当前位置的分量，来判断实际运动距离
                                profileObject.transform.Rotate(0,
                                    -(touch0.position - androidInitPosition).x * 720 /
                                    Screen.width, 0);
                                androidInitPosition = touch0.position;
                            }
                            else
                            {
                                // Other platforms use deltaPosition*deltaTime*20: a 30 px move in
                                // a 0.016 s frame turns the body by about -9.6 degrees.
                                profileObject.transform.Rotate(0, -touch0.deltaPosition.x*touch0.deltaTime*20, 0);
                            }
                            // Moving more than 20 pixels away from where the touch began cancels
                            // the pending tap.
                            if (Vector2.Distance(touch0.position, lastHitPosition) > 20)
                            {
                                hitMember = null;
                                lastHitPosition = Vector2.zero;
                            }
                        }
                        else if (touch0.phase == TouchPhase.Began)
                        {
                            // Records which member is under the finger on the ProfileScene layer;
                            // the Ended phase compares against it.
                            hitMember =
                                SWUtility.FingerOnMember(touch0.position, "ProfileScene");
                            lastHitPosition = touch0.position;
                            // IOS 赋值会出现0值情况
                            androidInitPosition = touch0.position;
                            // A tap off the UI while dressing finishes the dress-up. It waits
                            // until the move-to-view tween has stopped, so a tap during that tween
                            // does nothing.
                            if (isEquipting)
                            {
                                if (tw == null || !tw.IsPlaying())
                                {
                                    OnClickEquipFinishedBtn();
                                }
                            }

                            // A new touch on the avatar area also closes the upvote list and the
                            // action menu.
                            if (nowSceneType == ESWProfileSceneType.NormalUpVoteList)
                            {
                                ShowUpVoteSheetPanel(false);
                            }

                            if (isShowActionPanel)
                            {
                                ShowActionPanel(false);
                            }
                        }
                        else if (touch0.phase == TouchPhase.Ended)
                        {
                            // A tap only counts when the touch ends on the same member it began
                            // on, with the tap not cancelled by movement and not while dressing.
                            if (hitMember != null &&
                                hitMember ==
                                SWUtility.FingerOnMember(touch0.position,
                                    "ProfileScene"))
                            {
                                if (!EventSystem.current.IsPointerOverGameObject(
                                    Input.GetTouch(0).fingerId) && !isEquipting)
                                {
                                    OnHitTalkMember(hitMember);
                                    lastHitPosition = Vector2.zero;
                                    // IOS 赋值会出现0值情况
                                    androidInitPosition = Vector2.zero;
                                }
                            }
                        }
                        lastDistance = -1;
                    }
                    else if (Input.touchCount == 2) //多点触碰，单手双指平移放大缩小
                    {
                        //判定为二指操作时候，重置上次点击对象
                        hitMember = null;
                        // Two fingers cancel any pending tap. lastPosition holds finger 0's
                        // previous position and the field is updated to its current position; the
                        // Android pan below uses this difference.
                        lastHitPosition = Vector2.zero;
                        Touch touch0 = Input.GetTouch(0);
                        if (touch0.phase == TouchPhase.Began)
                        {
                            // IOS 赋值会出现0值情况
                            androidInitPosition = touch0.position;
                        }

                        if (touch0.phase == TouchPhase.Ended)
                        {
                            // IOS 赋值会出现0值情况
                            androidInitPosition = Vector2.zero;
                        }

                        Vector2 lastPosition = androidInitPosition;
                        androidInitPosition = touch0.position;
                        //正装的时候不允许拖动
                        if (isEquipting)
                        {
                            // Panning and zooming are disabled while dressing. The stored finger
                            // position is still updated first, so the next gesture starts from the
                            // right point.
                            lastDistance = -1;
                            return;
                        }

                        Touch touch1 = Input.GetTouch(1);
                        // Dot product of the two fingers' movements: a positive value means they
                        // move the same way and the gesture pans, otherwise it zooms. For example,
                        // (5,0) and (4,1) give 20, so pan; (5,0) and (-5,0) give -25, so zoom.
                        if (touch0.deltaPosition.x*touch1.deltaPosition.x + touch0.deltaPosition.y*touch1.deltaPosition.y > 0)
                        {
                            // The pre-move position is kept so a pan that would push the model
                            // centre off screen can be undone.
                            Vector3 oldpos = profileObject.transform.position;
                            if (Application.platform == RuntimePlatform.Android)
                            {
                                // Android pan: the finger movement since the last frame is scaled
                                // by deltaTime and moveSpeed, so 50 px at 0.016 s moves the body
                                // 0.04 units.
                                float deltaX =
                                    (touch0.position.x - lastPosition.x) * Time.deltaTime * moveSpeed;
                                float deltaY =
                                    (touch0.position.y - lastPosition.y) * Time.deltaTime * moveSpeed;
                                profileObject.transform.position += new Vector3(deltaX, deltaY, 0);
                            }
                            else
                            {
                                profileObject.transform.position += new Vector3(
                                        touch0.deltaPosition.x, touch0.deltaPosition.y, 0)*
                                    moveSpeed*Time.deltaTime;
                            }

                            // The model centre is projected to viewport space; if it leaves the
                            // unit rectangle, the move is reverted, so the avatar cannot be
                            // dragged off screen.
                            Vector3 viewPoint =
                                profileCam.WorldToViewportPoint(
                                    profileObject.GetComponent<TalkMember>().GetModelCenter());
                            Rect rect = new Rect(0, 0, 1, 1);
                            if (!rect.Contains(viewPoint))
                            {
                                profileObject.transform.position = oldpos;
                            }
                            lastDistance = -1;
                        }
                        else
                        {
                            // The first pinch frame only stores the spacing. lastDistance is not
                            // updated afterwards, so each later frame moves by the total spread
                            // since the pinch began: with 200 px at the start and 300 px now,
                            // deltaTime 0.016 and scaleSpeed 0.1, every frame moves 0.16 units.
                            float distance = Vector2.Distance(touch0.position, touch1.position);
                            if (lastDistance == -1)
                            {
                                lastDistance = distance;
                            }
                            else
                            {
                                float scale = (distance - lastDistance)*Time.deltaTime*scaleSpeed;
                                Vector3 oldPos = profileObject.transform.position;
                                Vector3 pos = profileObject.transform.position;
                                // Spreading the fingers moves the body against the camera ray
                                // through the fingers' midpoint, which brings it back toward the
                                // camera. This only happens while z is above nearClip + 0.1, which
                                // is 4.1.
                                if (scale > 0)
                                {
                                    if (profileObject.transform.position.z > nearClip + 0.1f)
                                    {
                                        Ray ray = profileCam.ScreenPointToRay(
                                            (touch0.position + touch1.position)*0.5f);
                                        pos = profileObject.transform.position +
                                              new Vector3(-ray.direction.x, -ray.direction.y,
                                                  -ray.direction.z)*scale;
                                    }
                                }
                                else if (scale < 0)
                                {
                                    // Pinching moves the body along the line from the default
                                    // position to its current local position, with a negative
                                    // scale, so it goes back toward the default position. This
                                    // only happens while z is below farClip - 0.1, which is 8.56.
                                    if (profileObject.transform.position.z < farClip - 0.1f)
                                    {
                                        Vector3 dir =
                                            (profileObject.transform.localPosition -
                                             personDefaultPosition).normalized;
                                        pos = profileObject.transform.position + dir*scale;
                                    }
                                }

                                // The z value is clamped whatever the branch, so 3.9 becomes 4 and
                                // 9 becomes 8.66.
                                pos.z = Mathf.Clamp(pos.z, nearClip, farClip);
                                profileObject.transform.position = pos;
                                // As with panning, a zoom that pushes the model centre outside the
                                // viewport is undone.
                                Vector3 viewPoint =
                                    profileCam.WorldToViewportPoint(
                                        profileObject.GetComponent<TalkMember>().GetModelCenter());
                                Rect rect = new Rect(0, 0, 1, 1);
                                if (!rect.Contains(viewPoint))
                                {
                                    profileObject.transform.position = oldPos;
                                }
                            }
                        }
                    }
                    else //三指及更高指操作都清除指尖距离
                    {
                        lastDistance = -1;
                    }
                }
            }
            else
            {
                lastDistance = -1;
            }
        }
        else
        {
            lastDistance = -1;
        }
    }

    /// <summary>
    /// Plays the touch reaction animation on the tapped member and reports the click; a null member
    /// does nothing.
    /// </summary>
    void OnHitTalkMember(TalkMember tm)
    {
        if (tm != null)
        {
            tm.AnimCtroller.doTouchAnimation();
            SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE,
                Em_RPC_ActionID.ARBodyClick, 1);
        }
    }

    void TestOnMac()
    {
    }

    #region UpdateProfileInfo

    /// <summary>
    /// Copies identity, model, head texture, body colour and face data into a ProfileInfo and runs
    /// UpdateProfileInfo, which chooses and creates the body. Only after that does it copy the
    /// member onto the body's TalkMember and apply equipment, because both need the body and pmb
    /// that UpdateProfileInfo sets.
    /// </summary>
    public void UpdateProfileInfoWithTalkMember(TalkMember tm)
    {
        if (tm == null)
        {
            return;
        }

        ProfileInfo info = new ProfileInfo();
        //身体部位以及头像部位
        info.uuid = tm.memberUuid;
        info.userName = tm.memberName;
        info.modelName = tm.modelName;
        bool isGotSnapHead = true;
        if (isGotSnapHead)
        {
            info.setHeadTextureURL(tm.bigTextureUrl);
            info.setBodyColorParamJson(tm.bodyColorParamJson);
            info.faceVertexJson = tm.faceJsonString;
        }

        UpdateProfileInfo(info);
        if (profileObject != null)
        {
            TalkMember curTm = profileObject.GetComponent<TalkMember>();
            if (curTm != null)
                curTm.setInfo(tm);
        }

        // false: loading the stored look is not reported as an equipment change.
        UpdateEquipmentInfo(tm.equipJsonInfo, false);
        FetchEquipmentSheetData();

        if (profileSelfAvatar != null)
        {
            profileSelfAvatar.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rebuilds the avatar from a ProfileInfo. It ignores any info whose uuid is not the signed-in
    /// user's, switches to the girl body only for model "girl0", resets pose and name, reloads the
    /// equipment sheet, and sets up face tracking when enabled.
    /// </summary>
    public void UpdateProfileInfo(ProfileInfo profileInfo)
    {
        // Reset before any early return, so the next emotion is always recorded fresh after a
        // profile refresh.
        lastEmotionType = -1;
        if (profileInfo == null)
        {
            SWLogUtil.Error("#### PROFILE INFO IS NULL !");
            return;
        }

        //检查头像的uuid是否一致
        int curUuid = SWServiceManager.getInstance().UserDataService.GetSelfUuid();
        if (profileInfo.uuid != curUuid)
        {
            return;
        }
        SWLogUtil.Debug("profile ModelName: " + profileInfo.modelName);
        // Any model name other than "girl0", including an empty one, gets the boy body.
        if (profileInfo.modelName == "girl0")
        {
            initGameObjects(false);
            // 检查比较，全局唯一的profileobject
            profileObject = girlObject ;
            pmb = girlObject.GetComponent<ProfileManBehaviour>();
        }
        else
        {
            initGameObjects(true);
            profileObject = boyObject;
            pmb = boyObject.GetComponent<ProfileManBehaviour>();
        }

        if (pmb != null)
        {
            pmb.UpdateProfileInfo(profileInfo);
        }

        SetShowName(profileInfo.userName);

        if (profileObject != null)
        {
            profileObject.transform.localRotation = personDefaultRotation;
            profileObject.transform.localPosition = personDefaultPosition;
        }

        currentProfileInfo_forTest = profileInfo;
        // Ensures nowEquipmentDictionary exists before UpdateEquipmentInfo writes to it, and
        // rebuilds the panels for the user's sex.
        FetchEquipmentSheetData();
        // The animator's enabled state follows the last value passed to EnableAnimator.
        Animator anim = profileObject.GetComponent<Animator>();
        if (anim != null)
        {
            anim.enabled = enableAnimator_forTest;
        }

        // After a face rescan, the refreshed avatar is captured once as the new static profile
        // image.
        if (hasClickScanFace)
        {
            _captureStaticSnap();
            hasClickScanFace = false;
        }
      
        // Copies the self member onto the body's TalkMember and attaches an SWFacePlusController
        // once, initialised with that member's uuid, so tracked expressions can be applied to it.
        if (SWDebugSettings.ProfileFaceExpressionEnable && profileObject != null)
        {
            TalkMember selfTm = SWDataAdapterUtil.GetSelfTalkMember();
            TalkMember profileTm = getProfileTalkMember();
            if (profileTm != null)
            {
                profileTm.CopyInfo(selfTm);
                var fc = profileObject.GetComponent<SWFacePlusController>();
                if (fc == null)
                {
                    fc = profileObject.AddComponent<SWFacePlusController>();
                    fc.InitFacePlus(profileObject, profileTm.memberUuid, true);
                }
            }
        }
    }

    /// <summary>
    /// Applies every equipment type key from SWKeyManager: a non-empty JSON value is put on the
    /// body and stored, and an empty one is stored as an empty string. Afterwards every key exists
    /// in nowEquipmentDictionary. The hair colour is reapplied and a fresh backup is taken. Any
    /// exception inside is logged, and the remaining keys, colour and backup are skipped.
    /// </summary>
    public void UpdateEquipmentInfo(JSONNode jsonInfo, bool isFromScanface = false)
    {
        if (jsonInfo == null)
        {
            return;
        }

        SWLogUtil.Info ("UpdateEquipmentInfo " + jsonInfo.ToString());

        try
        {
            foreach (string key in SWKeyManager.GetEquipmentTypeKeys())
            {
                string val = jsonInfo[key].Value;
                if (!string.IsNullOrEmpty(val))
                {
                    ProfileManBehaviour.SetEquipmentWithTypeAndDetailCheckType(pmb.gameObject, key, val);

                    if (nowEquipmentDictionary.ContainsKey(key))
                    {
                        nowEquipmentDictionary[key] = val;
                    }
                    else
                    {
                        nowEquipmentDictionary.Add(key, val);
                    }
                }
                else
                {
                    if (nowEquipmentDictionary.ContainsKey(key))
                    {
                        nowEquipmentDictionary[key] = string.Empty;
                    }
                    else
                    {
                        nowEquipmentDictionary.Add(key, string.Empty);
                    }
                }
            }

            // Hair colour is stored as a string; it is converted and applied with alpha forced to
            // 0, the same way every hair colour change in this class does.
            if (nowEquipmentDictionary.ContainsKey(SWKeyManager.kEquipmentTypeSimpleDressColorKey))
            {
                //刷新发型颜色
                Transform t = profileObject.transform.FindChild("hair");
                if (t != null)
                {
                    SWLogUtil.Debug("[SetHairColor] SetEquipmentWithTypeAndDetailCheckType:2 " +
                                    nowEquipmentDictionary[SWKeyManager.kEquipmentTypeSimpleDressColorKey]);
                    Color origin =
                        SWColorHelper.ReturnColorFromString(
                            nowEquipmentDictionary[SWKeyManager.kEquipmentTypeSimpleDressColorKey]);
                    ProfileManBehaviour.ChangeHairColor(t.gameObject, new Color(origin.r, origin.g, origin.b, 0));
                }
            }

            //Get Info Backup All Equipments
            BackupEquipment(true);
        }
        catch (Exception e)
        {
            SWLogUtil.Error(String.Format("UpdateEquipmentInfo errf:{0}", e.ToString()));
        }

        // Only an update coming from a face scan is reported to analytics as the current
        // equipment.
        if (isFromScanface)
        {
            SWEquipInfo equipInfo = GetNowEquipment();
            string equipValue = getReportEquipValue(equipInfo);
            reportEquipInfo(equipValue);
        }
    }

    #endregion

    /// <summary>
    /// Entry point for building the type toggles from the local sheet.
    /// </summary>
    public void UpdateEquipmentSheetPanel()
    {
        UpdateEquipmentTypePanel();
    }

    private string GetNowEquitmentJsonString()
    {
        JSONClass equipmentData = new JSONClass();
        if (equipmentTypeList != null)
        {
            for (int i = 0; i < equipmentTypeList.Count; i++)
            {
                string typeName = equipmentTypeList[i];
                string currentEquipment = string.Empty;
                if (nowEquipmentDictionary.ContainsKey(typeName))
                {
                    currentEquipment = nowEquipmentDictionary[typeName];
                }

                equipmentData[typeName] = new JSONData(currentEquipment);
                SWLogUtil.Debug("Dic:" + typeName + ":" + currentEquipment);
            }
        }

        return equipmentData.ToString();
    }

    /// <summary>
    /// Maps nowEquipmentDictionary into an SWEquipInfo by type key. Only types listed in
    /// equipmentTypeList are read, so hair colour reaches the result only when the sheet lists its
    /// key. A listed type with no dictionary entry becomes an empty string.
    /// </summary>
    private SWEquipInfo GetNowEquipment()
    {
        SWEquipInfo equipInfo = new SWEquipInfo();
        if (equipmentTypeList != null)
        {
            for (int i = 0; i < equipmentTypeList.Count; i++)
            {
                string typeName = equipmentTypeList[i];

                string currentEquipment = string.Empty;
                if (nowEquipmentDictionary.ContainsKey(typeName))
                {
                    currentEquipment = nowEquipmentDictionary[typeName];
                }

                if (typeName == SWKeyManager.kEquipmentTypeHairKey)
                {
                    equipInfo.hairId = currentEquipment;
                }
                else if (typeName == SWKeyManager.kEquipmentTypeSuitKey)
                {
                    equipInfo.suitId = currentEquipment;
                }
                else if (typeName == SWKeyManager.kEquipmentTypeCoatsKey)
                {
                    equipInfo.topsId = currentEquipment;
                }
                else if (typeName == SWKeyManager.kEquipmentTypePantsKey)
                {
                    equipInfo.bottomsId = currentEquipment;
                }
                else if (typeName == SWKeyManager.kEquipmentTypeShoesKey)
                {
                    equipInfo.shoesId = currentEquipment;
                }
                else if (typeName == SWKeyManager.kEquipmentTypeSimpleDressColorKey)
                {
                    equipInfo.haircolorId = currentEquipment;
                }
                SWLogUtil.Debug("Dic:" + typeName + ":" + currentEquipment);
            }
        }

        return equipInfo;
    }

    #region EquipmentPanel

    /// <summary>
    /// Loads the equipment sheet for the user's sex and rebuilds the type panel. With no native
    /// reply the sex stays male; with a reply, male only when it decodes to 1. The sheet has an
    /// "eqType" list of type keys, and each type key maps to its list of detail names.
    /// </summary>
    private void FetchEquipmentSheetData()
    {
        bool man = true;
        PRCMessageResult r = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Equip_U2N_GetSelfSex, null);
        if (r != null)
        {
            RPCMessageInt msgRsp = SWProtoUtil.Deserialize<RPCMessageInt>(r.data);
            man = msgRsp != null && msgRsp.paraInt == 1;
        }

        Dictionary<string, object> json = SWEquipService.equipmentSheetJsonDic(man);
        // With an empty sheet the previous type list and detail dictionary stay in place, and no
        // panel is rebuilt.
        if ((json == null) || (json.Count == 0))
        {
            SWLogUtil.Error("ShowEquipmentSheet Json nil");
            return;
        }

        equipmentTypeList = (IList<string>)json["eqType"];
        
        equipmentDetailDictionary = new Dictionary<string, IList<string>>();

        if (nowEquipmentDictionary == null)
        {
            nowEquipmentDictionary = new Dictionary<string, string>();
        }
        for (int i = 0; i < equipmentTypeList.Count; i++)
        {
            string type = equipmentTypeList[i];
            // Every listed type must have its own entry in the sheet, cast to a list of detail
            // names.
            IList<string> list = (IList<string>)json[type];
            equipmentDetailDictionary.Add(type, list);
        }

        // The cloud path builds the type toggles from the dress-up list served by EquipService;
        // the local path uses equipmentTypeList.
        if (SWDebugSettings.EquipUseCloud)
        {
            UpdateEquipmentTypePanelFromCloud();
        }
        else
        {
            UpdateEquipmentSheetPanel();
        }
    }

    /// <summary>
    /// Builds one toggle per type, laid out left to right in the type scroll view. The first type
    /// starts selected and its detail panel is built at once. The hair type also builds the colour
    /// swatches.
    /// </summary>
    void UpdateEquipmentTypePanel()
    {
        SWLogUtil.Info("UpdateEquipmentTypePanel");
        GameObject iconTypeSample = Resources.Load<GameObject>("UIPrefab/Profile/Toggle_EQType");
        if (iconTypeSample != null && equipmentTypeList != null && equipmentTypeList.Count > 0)
        {
            DeleteAllItemsInPanel(typeToggleGroup);

            // Item width is the larger of view width / count and screen width / count. For
            // example, 5 types, a 900 px view and a 1080 px screen give max(180, 216) = 216, so
            // the row is 1080 wide.
            float panelHeight = equipmentTypeScrollView.sizeDelta.y;
            float typeItemWidth = equipmentTypeScrollView.rect.width/equipmentTypeList.Count;
            typeItemWidth = Mathf.Max(typeItemWidth, (Screen.width*1f)/equipmentTypeList.Count);//保证在iPhone6上，可以至少显示一屏

            for (int i = 0; i < equipmentTypeList.Count; i++)
            {
                GameObject tg = GameObject.Instantiate(iconTypeSample);
                RectTransform trl = tg.GetComponent<RectTransform>();
                trl.SetParent(typeToggleGroup);
                trl.sizeDelta = new Vector2(typeItemWidth, panelHeight);
                trl.anchoredPosition3D = new Vector3(typeItemWidth*i, 0, 0);
                trl.localScale = Vector3.one;

                string typeName = equipmentTypeList[i];
                string chineseTypeName = string.Empty;

                Text text = tg.transform.FindChild("Text").GetComponent<Text>();
                Text typeNameTxt = tg.transform.FindChild("TypeName").GetComponent<Text>();
                if (text != null)
                {
                    // Known type keys get a display label; any other key gets an empty label,
                    // while the hidden TypeName text always holds the raw key that
                    // OnEquipmentTypeChanged reads back.
                    switch (typeName)
                    {
                        case SWKeyManager.kEquipmentTypeHairKey:
                            chineseTypeName = "发型";
                            break;
                        case SWKeyManager.kEquipmentTypeSuitKey:
                            chineseTypeName = "套装";
                            break;
                        case SWKeyManager.kEquipmentTypeCoatsKey:
                            chineseTypeName = "上装";
                            break;
                        case SWKeyManager.kEquipmentTypePantsKey:
                            chineseTypeName = "下装";
                            break;
                        case SWKeyManager.kEquipmentTypeShoesKey:
                            chineseTypeName = "鞋子";
                            break;
                    }
                    typeNameTxt.text = typeName;
                    text.text = chineseTypeName;
                }

                // The local hair type uses a fixed list of eight swatch colour strings and no tab
                // colours, so UpdateEquipmentHaircolorPanel uses its default tab list.
                if (typeName == SWKeyManager.kEquipmentTypeHairKey)
                {
                    List<string> colors = new List<string>();
                    colors.Add("818181");
                    colors.Add("ffffff");
                    colors.Add("ffc7c7");
                    colors.Add("a8cbff");
                    colors.Add("d03a3a");
                    colors.Add("00eaff");
                    colors.Add("ffffad");
                    colors.Add("be74ff");
                    UpdateEquipmentHaircolorPanel(colors, null);
                }

                Transform iconTransform = tg.transform.FindChild("Icon");
                if (iconTransform != null)
                {
                    Image icon = iconTransform.GetComponent<Image>();
                    // The first toggle starts highlighted with its "_on" icon and a tinted label,
                    // matching its initial isOn.
                    Sprite sprite = Resources.Load<Sprite>("Images/Profile/icon_" + typeName);
                    if (i == 0)
                    {
                        Text text2 = tg.transform.FindChild("Text").GetComponent<Text>();
                        text2.color = new Color(0.58f, 0.74f, 1f, 1f);
                        sprite = Resources.Load<Sprite>("Images/Profile/icon_" + typeName + "_on");
                    }
                    icon.sprite = sprite;
                }

                Toggle tg1 = tg.GetComponent<Toggle>();
                if (tg1 != null)
                {
                    tg1.isOn = (i == 0);
                    tg1.group = typeToggleGroup.GetComponent<ToggleGroup>();
                    // Any value change first resets this toggle's label and icon to the plain
                    // look. OnEquipmentTypeChanged then re-highlights it only if it is now on, so
                    // the toggle turning off ends plain and the one turning on ends highlighted.
                    tg1.onValueChanged.AddListener((isOn) =>
                    {
                        Text typeText = tg1.transform.FindChild("Text").GetComponent<Text>();
                        Color color = new Color(1f, 1f, 1f, 1f);
                        typeText.color = color;

                        Image icon = iconTransform.GetComponent<Image>();
                        Sprite sprite = Resources.Load<Sprite>("Images/Profile/icon_" + typeName);
                        icon.sprite = sprite;
                        OnEquipmentTypeChanged(tg1);
                    });
                }

                if (i == 0)
                {
                    UpdateEquipmentDetailPanel(typeName);
                }
            }
            var cs =
                equipmentTypeScrollView.GetComponent<ScrollRect>();
            // Content width is item width times type count, so the row scrolls when it is wider
            // than the view.
            cs.content.sizeDelta = new Vector2(typeItemWidth*equipmentTypeList.Count, 0);
        }
        else
        {
            // Without the prefab or any types, the dress-up panel is hidden instead of being left
            // empty.
            this.ShowEquipmentSheetPanel(false);
        }
    }
    /// <summary>
    /// return only 1 or 2
    /// 1:male 2:female
    /// </summary>
    /// <returns></returns>
    private int getSelfSexFromNative()
    {
        // Starts at 1 and stays 1 when native gives no reply, the reply does not decode, or the
        // value is outside 1 and 2; for example, a reply of 0 gives 1.
        int sex = 1;
        PRCMessageResult r = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Equip_U2N_GetSelfSex, null);
        if (r != null)
        {
            RPCMessageInt msgRsp = SWProtoUtil.Deserialize<RPCMessageInt>(r.data);
            sex = msgRsp == null ? 1 : msgRsp.paraInt;
            if (sex != 1 && sex != 2)
            {
                sex = 1;
            }
        }
        return sex;
    }

    /// <summary>
    /// Builds the type toggles from the cloud dress-up list, keeping only types whose sex string is
    /// "male" for 1 or "female" for 2. Layout, highlighting and listeners match the local version.
    /// The first kept type gets its detail panel, and the hair type's extra info drives the colour
    /// swatches.
    /// </summary>
    void UpdateEquipmentTypePanelFromCloud()
    {
        int selfSex = getSelfSexFromNative();

        GameObject iconTypeSample = Resources.Load<GameObject>("UIPrefab/Profile/Toggle_EQType");
        if (iconTypeSample != null && equipmentTypeList != null && equipmentTypeList.Count > 0)
        {
            DeleteAllItemsInPanel(typeToggleGroup);

            float panelHeight = equipmentTypeScrollView.sizeDelta.y;


            float typeItemWidth = equipmentTypeScrollView.rect.width / equipmentTypeList.Count;
            typeItemWidth = Mathf.Max(typeItemWidth, (Screen.width * 1f) / equipmentTypeList.Count);//保证在iPhone6上，可以至少显示一屏

            SWCloud3DDressUpList dressUpList = SWServiceManager.getInstance().EquipService.GetDressUpList();
            // Without a dress-up list the type panel stays empty, because it was already cleared
            // above.
            if (dressUpList == null)
            {
                return;
            }
            
            List<SWCloud3DDressUpType> curList = new List<SWCloud3DDressUpType>();
            for (int j = 0; j < dressUpList.infolist.Count; j++)
            {
                SWCloud3DDressUpType dressType = dressUpList.infolist[j];
                if (dressType.sex == "male" && selfSex == 1)
                {
                    //男性
                    curList.Add(dressType);
                }
                else if (dressType.sex == "female" && selfSex == 2)
                {
                    curList.Add(dressType);
                }
            }

            // The width is recalculated from the filtered count, which replaces the minimum
            // computed above; with no filtered type it stays as it is.
            if (curList.Count > 0)
            {
                typeItemWidth = equipmentTypeScrollView.rect.width * 1f / curList.Count;
            }
            for (int i = 0; i < curList.Count; i++)
            {
                SWCloud3DDressUpType dressType = curList[i];
                GameObject tg = GameObject.Instantiate(iconTypeSample);
                RectTransform trl = tg.GetComponent<RectTransform>();
                trl.SetParent(typeToggleGroup);
                trl.sizeDelta = new Vector2(typeItemWidth, panelHeight);
                trl.anchoredPosition3D = new Vector3(typeItemWidth * i, 0, 0);
                trl.localScale = Vector3.one;

                // Type names arrive as bytes and are decoded with Encoding.Default before being
                // matched against the SWKeyManager keys.
                string typeName = System.Text.Encoding.Default.GetString(dressType.name);
                string chineseTypeName = string.Empty;

                Text text = tg.transform.FindChild("Text").GetComponent<Text>();
                Text typeNameTxt = tg.transform.FindChild("TypeName").GetComponent<Text>();
                if (text != null)
                {
                    switch (typeName)
                    {
                        case SWKeyManager.kEquipmentTypeHairKey:
                            chineseTypeName = "发型";
                            break;
                        case SWKeyManager.kEquipmentTypeSuitKey:
                            chineseTypeName = "套装";
                            break;
                        case SWKeyManager.kEquipmentTypeCoatsKey:
                            chineseTypeName = "上装";
                            break;
                        case SWKeyManager.kEquipmentTypePantsKey:
                            chineseTypeName = "下装";
                            break;
                        case SWKeyManager.kEquipmentTypeShoesKey:
                            chineseTypeName = "鞋子";
                            break;
                    }
                    typeNameTxt.text = typeName;
                    text.text = chineseTypeName;
                }

                Transform iconTransform = tg.transform.FindChild("Icon");
                if (iconTransform != null)
                {
                    Image icon = iconTransform.GetComponent<Image>();
                    Sprite sprite = Resources.Load<Sprite>("Images/Profile/icon_" + typeName);
                    if (i == 0)
                    {
                        Text text2 = tg.transform.FindChild("Text").GetComponent<Text>();
                        text2.color = new Color(0.58f, 0.74f, 1f, 1f);
                        sprite = Resources.Load<Sprite>("Images/Profile/icon_" + typeName + "_on");
                    }
                    icon.sprite = sprite;
                }

                Toggle tg1 = tg.GetComponent<Toggle>();
                if (tg1 != null)
                {
                    tg1.isOn = (i == 0);
                    tg1.group = typeToggleGroup.GetComponent<ToggleGroup>();
                    tg1.onValueChanged.AddListener((isOn) =>
                    {
                        Text typeText = tg1.transform.FindChild("Text").GetComponent<Text>();
                        Color color = new Color(1f, 1f, 1f, 1f);
                        typeText.color = color;

                        Image icon = iconTransform.GetComponent<Image>();
                        Sprite sprite = Resources.Load<Sprite>("Images/Profile/icon_" + typeName);
                        icon.sprite = sprite;
                        OnEquipmentTypeChanged(tg1);
                    });
                }

                if (i == 0)
                {
                    if (SWDebugSettings.EquipUseCloud)
                    {
                        UpdateEquipmentDetailPanelFromCloud(dressType);
                    }
                    else
                    {
                        UpdateEquipmentDetailPanel(typeName);
                    }
                }

                // Cloud hair types bring their own swatch and tab colour lists through extra_info;
                // without extra_info, the swatches are not rebuilt here.
                if (typeName == SWKeyManager.kEquipmentTypeHairKey && dressType.extra_info != null)
                {
                    UpdateEquipmentHaircolorPanel(dressType.extra_info.haircolor, dressType.extra_info.tabcolorList);
                }
            }
            var cs =
                equipmentTypeScrollView.GetComponent<ScrollRect>();
            // Content width uses the filtered count, matching the number of toggles placed.
            cs.content.sizeDelta = new Vector2(typeItemWidth * curList.Count, 0);


        }
        else
        {
            this.ShowEquipmentSheetPanel(false);
        }
    }

    /// <summary>
    /// Opens the upvote list and reports the click.
    /// </summary>
    public void OnclickUpVote()
    {
        ShowUpVoteSheetPanel(true);
        SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARLikeXQClick, 1);
    }

    /// <summary>
    /// Switches between the upvote list and the normal profile state. It refreshes the UI first
    /// (which pauses or restarts face tracking), then shows or hides the list itself.
    /// </summary>
    public void ShowUpVoteSheetPanel(bool show)
    {
        if (show)
        {
            nowSceneType = ESWProfileSceneType.NormalUpVoteList;
        }
        else
        {
            nowSceneType = ESWProfileSceneType.NormalProfile;
        }
        UpdateUIBySceneType();
        WXCUpVoteListController.GetInstance().show(show);
    }

    public void OnclickLoadAssetBundle(RectTransform label)
    {
        //读取本地资源包
        if (label == null)
        {
            SWLogUtil.Info("dress onClickDown null");
            return;
        }
       
        string btnLaName = label.GetComponent<Text>().text;

        //这里的名字是配置的，必须要测试、myvest、mygown
        string name = btnLaName;
        string url = MITEVEX.Kernel.SWServiceManager.getInstance().EquipService.getUrlByName(name);
        SWLogUtil.Debug("dressdown onClickDown " + name + " " + url);
    }

    /// <summary>
    /// Builds one swatch per index: tabColors[i] colours the swatch background and colors[i] is
    /// what gets applied to the hair and stored. Only min(colors, tabColors) swatches are made, so
    /// extra entries in the longer list are dropped. Without tab colours, a built-in list of eight
    /// is used.
    /// </summary>
    void UpdateEquipmentHaircolorPanel(List<string> colors, List<string> tabColors)
    {
        if (tabColors == null || tabColors.Count == 0)
        {
            tabColors = new List<string>();
            tabColors.Add("2b2925");
            tabColors.Add("68645c");
            tabColors.Add("61453f");
            tabColors.Add("4c5866");
            tabColors.Add("4e1513");
            tabColors.Add("006365");
            tabColors.Add("6d5d42");
            tabColors.Add("534164");
        }
        SWLogUtil.Debug("UpdateEquipmentHaircolorPanel " + colors.ToString());
        GameObject prefab = Resources.Load<GameObject>("UIPrefab/Profile/Toggle_Color");
        DeleteAllItemsInPanel(colorsToggleGroup);


        if (prefab != null)
        {
            float colorIconW = 100f;
            float colorIconH = colorIconW;
            // Each slot is 100 wide with 40 spacing, so swatch i sits at x = 140*i; eight swatches
            // give a group width of 1120.
            float spacing = colorIconW*0.4f;
            float offsetX = 0;
            int count = Mathf.Min(colors.Count, tabColors.Count);

            colorsToggleGroup.sizeDelta = new Vector2((colorIconW + spacing) * count, colorsToggleGroup.sizeDelta.y);
            
            for (int i = 0; i < count; i++)
            {
                GameObject tg = GameObject.Instantiate(prefab);
                RectTransform trl = tg.GetComponent<RectTransform>();
                trl.SetParent(colorsToggleGroup);
                trl.sizeDelta = new Vector2(colorIconW, colorIconH);
                float curX = offsetX + (i*(colorIconW + spacing));
                trl.anchoredPosition3D = new Vector3(curX, -74, 0);
                trl.localScale = Vector3.one;

                Image bg1 = tg.transform.FindChild("bg").GetComponent<Image>();
                bg1.color = SWColorHelper.ReturnColorFromString(tabColors[i]);

                string colorString = colors[i];
                Color shaderColor = SWColorHelper.ReturnColorFromString(colorString);

                Toggle tg1 = tg.GetComponent<Toggle>();
                tg1.group = colorsToggleGroup.GetComponent<ToggleGroup>();
                // The listener does not check isOn; on every value change it applies its colour to
                // the body's "hair" child and stores the colour string under the colour key.
                tg1.onValueChanged.AddListener((isOn) =>
                {
                    if (profileObject == null)
                    {
                        return;
                    }

                    Transform ht = profileObject.transform.FindChild("hair");
                    if (ht != null)
                    {
                        ProfileManBehaviour.ChangeHairColor(ht.gameObject, new Color(shaderColor.r, shaderColor.g, shaderColor.b, 0));
                    }

                    if (nowEquipmentDictionary.ContainsKey(SWKeyManager.kEquipmentTypeSimpleDressColorKey))
                    {
                        nowEquipmentDictionary[SWKeyManager.kEquipmentTypeSimpleDressColorKey] = colorString;
                    }
                    else
                    {
                        nowEquipmentDictionary.Add(SWKeyManager.kEquipmentTypeSimpleDressColorKey, colorString);
                    }
                });
                // The swatch whose string equals the stored colour exactly is turned on. With no
                // stored colour, the first swatch is turned on, and that change runs the listener
                // above, which applies and stores colors[0]. A stored colour that matches no
                // swatch leaves none selected.
                if (nowEquipmentDictionary.ContainsKey(SWKeyManager.kEquipmentTypeSimpleDressColorKey)
                    && !string.IsNullOrEmpty(nowEquipmentDictionary[SWKeyManager.kEquipmentTypeSimpleDressColorKey]))
                {
                    string curColor = nowEquipmentDictionary[SWKeyManager.kEquipmentTypeSimpleDressColorKey];
                    if (colorString == curColor)
                    {
                        tg1.isOn = true;
                    }
                }
                else
                {
                    if (i == 0)
                        tg1.isOn = true;
                }
            }
        }
    }

    /// <summary>
    /// Builds the local detail grid for a type: the colour picker is visible only for hair, and
    /// each item is a toggle whose label text is the detail name that OnEquipmentDetailChanged
    /// later applies. No item starts checked here.
    /// </summary>
    void UpdateEquipmentDetailPanel(string typeName)
    {
        colorSelectRT.gameObject.SetActive((typeName == SWKeyManager.kEquipmentTypeHairKey));

        nowSelectedType = typeName;
        if (equipmentDetailDictionary != null && equipmentDetailDictionary.ContainsKey(typeName))
        {
            IList<string> list = equipmentDetailDictionary[typeName];

            GameObject iconDetailSample = Resources.Load<GameObject>("UIPrefab/Profile/Toggle_EQDetail");

            if (iconDetailSample != null && list != null)
            {

				DeleteAllItemsInPanel(detailToggleGroup);

                float detailItemSize = 240.0f;
                float detailSpacing = 240.0f;

                float panelWidth = equipmentPanel.rect.width;

                // The four columns share the panel width with five equal gaps. A 1080 px panel
                // gives (1080 - 960)/5 = 24, so columns start at 24, 288, 552 and 816.
                float detailOffsetX = (panelWidth - detailSpacing*4)/5;
                float detailOffsetY = detailOffsetX;

                float maxX = 0;

                // One page dot per eight items; the dots only appear when there is more than one
                // page.
                initPageNumber(list.Count);

                for (int i = 0; i < list.Count; i++)
                {
				    
                    GameObject tg = GameObject.Instantiate(iconDetailSample);
                    RectTransform trl = tg.GetComponent<RectTransform>();
                    trl.SetParent(detailToggleGroup);
                    trl.sizeDelta = new Vector2(detailSpacing, detailItemSize);
                    // Eight items per page in 4 columns by 2 rows, with each further page shifted
                    // by one panel width. For i = 9 with width 1080 and gap 24: column 1 and page
                    // 1 give x = 24 + 264 + 1080 = 1368, and row 0 gives y = 24.
                    var curX = detailOffsetX + i%4*(detailOffsetX + detailSpacing) + i / 8 * panelWidth;
                    var curY = detailOffsetY + (i / 4 % 2)*(detailOffsetY + detailItemSize);
                    // maxX tracks the right edge of the furthest item plus one gap and becomes the
                    // scroll content width.
                    if (curX + detailSpacing + detailOffsetX > maxX)
                    {
                        maxX = curX + detailSpacing + detailOffsetX;
                    }
                    trl.anchoredPosition3D = new Vector3(curX, -curY, 0);
                    trl.localScale = Vector3.one;

                    string detailName = list[i];
                    Text text = tg.transform.FindChild("Text").GetComponent<Text>();
                    Image icon = tg.transform.FindChild("Image").GetComponent<Image>();
                    Image checkMark = tg.transform.FindChild("CheckMark").GetComponent<Image>();
                    if (text != null)
                    {
                        text.text = detailName;
                    }
                    if (icon != null)
                    {
                        Sprite sprite = Resources.Load<Sprite>("Images/Profile/" + detailName);
                        icon.sprite = sprite;
                    }

                    if (checkMark != null)
                    {
                        checkMark.gameObject.SetActive(false);
                    }

                    Toggle tg1 = tg.GetComponent<Toggle>();
                    if (tg1 != null)
                    {
                        tg1.isOn = false;
                        tg1.group = detailToggleGroup.GetComponent<ToggleGroup>();
                        tg1.onValueChanged.AddListener((isOn) =>
                        {
                            OnEquipmentDetailChanged(tg1);
                        });
                    }
                }

                var cs =
                    equitmentDetailScrollView.GetComponent<ScrollRect>();
                cs.content.sizeDelta = new Vector2(maxX, 0);
            }

        }
    }

    /// <summary>
    /// Builds the detail grid for a cloud dress-up type, using the same paged layout as the local
    /// grid. Each item's name comes from the zip info for the running platform, and the item
    /// GameObject is given that name so updateDressDownState can find it. Bundled items (localinfo
    /// 1) load resources by name. Other items get a download button and an icon loaded
    /// asynchronously from iconurl, and may start checked through setCheckMark.
    /// </summary>
    public void UpdateEquipmentDetailPanelFromCloud(SWCloud3DDressUpType dressUpType)
    {
        if (dressUpType == null)
        {
            SWLogUtil.Error("UpdateEquipmentDetailPanelFromCloud null");
            return;
        }

        nowSelectedType = System.Text.Encoding.Default.GetString(dressUpType.name);
        colorSelectRT.gameObject.SetActive((nowSelectedType == SWKeyManager.kEquipmentTypeHairKey));

        if (dressUpType != null)
        {
            // Only the entries that EquipService's filter keeps are laid out.
            List<SWCloud3DDressUpInfo> curInfoList =
                SWServiceManager.getInstance().EquipService.filterDressUpInfoList(dressUpType.infolist);
            GameObject iconDetailSample = Resources.Load<GameObject>("UIPrefab/Profile/Toggle_EQDetail");

            if (iconDetailSample != null && curInfoList != null)
            {

                DeleteAllItemsInPanel(detailToggleGroup);

                float detailItemSize = 240.0f;
                float detailSpacing = 240.0f;

                float panelWidth = equipmentPanel.rect.width;

                float detailOffsetX = (panelWidth - detailSpacing * 4) / 5;
                float detailOffsetY = detailOffsetX;

                float maxX = 0;

                initPageNumber(curInfoList.Count);

                for (int i = 0; i < curInfoList.Count; i++)
                {
                    GameObject tg = GameObject.Instantiate(iconDetailSample);
                    RectTransform trl = tg.GetComponent<RectTransform>();
                    trl.SetParent(detailToggleGroup);
                    trl.sizeDelta = new Vector2(detailSpacing, detailItemSize);
                    var curX = detailOffsetX + i % 4 * (detailOffsetX + detailSpacing) + i / 8 * panelWidth;
                    var curY = detailOffsetY + (i/4%2)*(detailOffsetY + detailItemSize);
                    if (curX + detailSpacing + detailOffsetX > maxX)
                    {
                        maxX = curX + detailSpacing + detailOffsetX;
                    }
                    trl.anchoredPosition3D = new Vector3(curX, -curY, 0);
                    trl.localScale = Vector3.one;


                    SWCloud3DDressUpInfo dressInfo = curInfoList[i];
                    string detailName = string.Empty;
                    foreach (SWCloud3DDressUpZipInfo zipInfo in dressInfo.zipinfo)
                    {
                        // Android takes the Android zip name and iPhone the iOS one. On any other
                        // platform no zip matches and the name stays empty.
                        if (zipInfo.ziptype == (uint)SWCloud3DDressUpType.EMMixZipType.MixZipType_Android &&
                            Application.platform == RuntimePlatform.Android)
                        {
                            detailName = System.Text.Encoding.Default.GetString(zipInfo.zipname);
                            break;
                        }
                        else if (zipInfo.ziptype == (uint)SWCloud3DDressUpType.EMMixZipType.MixZipType_IOS &&
                            Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            detailName = System.Text.Encoding.Default.GetString(zipInfo.zipname);
                            break;
                        }
                    }

                    // The item name is the lookup key used by updateDressDownState, so it must
                    // equal the name the download manager reports back.
                    tg.name = detailName;
                    if (dressInfo.localinfo == 1)
                    {//本地
                        Text text = tg.transform.FindChild("Text").GetComponent<Text>();
                        Image icon = tg.transform.FindChild("Image").GetComponent<Image>();
                        Image checkMark = tg.transform.FindChild("CheckMark").GetComponent<Image>();
                        if (text != null)
                        {
                            text.text = detailName;
                        }
                        if (icon != null)
                        {
                            Sprite sprite = Resources.Load<Sprite>("Images/Profile/" + detailName);
                            icon.sprite = sprite;
                        }

                        if (checkMark != null)
                        {
                            checkMark.gameObject.SetActive(false);
                        }

                        Toggle tgLocal = tg.GetComponent<Toggle>();
                        if (tgLocal != null)
                        {
                            tgLocal.isOn = false;
                            tgLocal.group = detailToggleGroup.GetComponent<ToggleGroup>();
                            tgLocal.onValueChanged.AddListener((isOn) =>
                            {
                                OnEquipmentDetailChanged(tgLocal);
                            });
                        }
                    }
                    else
                    {
                        Text text = tg.transform.FindChild("Text").GetComponent<Text>();
                        Image icon = tg.transform.FindChild("Image").GetComponent<Image>();
                        Image checkMark = tg.transform.FindChild("CheckMark").GetComponent<Image>();
                        Transform downloadBtn = tg.transform.FindChild("DownloadBtn");
                        Text downloadTxt = downloadBtn.GetComponentInChildren<Text>();
                        if (downloadTxt != null)
                        {
                            downloadTxt.text = detailName;
                        }

                        if (text != null)
                        {
                            text.text = detailName;
                        }

                        //download
                        Button btn = downloadBtn.GetComponent<Button>();
                        // A click is ignored while the cache says this item is already
                        // downloading. Otherwise the item is marked as downloading, the button
                        // switches to its downloading look, and the download starts;
                        // updateDressDownState later reports the outcome.
                        btn.onClick.AddListener(() =>
                        {
                            SWEquipService.SWDressDownState stateTmp =
                                SWServiceManager.getInstance().EquipService.getDressDownStateByCache(detailName);
                            if (stateTmp == SWEquipService.SWDressDownState.Downloading)
                            {
                                return;
                            }

                            string url = MITEVEX.Kernel.SWServiceManager.getInstance().EquipService.getUrlByName(detailName);
                            SWLogUtil.Info(string.Format("{0} dressdown onClickDown:detailName={1}, url={2}", TAG, detailName, url));
                            MITEVEX.Kernel.SWServiceManager.getInstance().EquipService.SetEquipDownloading(detailName); //设置下载状态
                            setDressDownloadingShow(btn.transform, true);
                            SWDressDownMgr.GetInstance().TryDownload(url, detailName);
                        });
                        SWEquipService.SWDressDownState state =
                            SWServiceManager.getInstance().EquipService.getDressDownStateByCache(detailName);
                        // The button is shown for every state except Downloaded, and a download
                        // already in progress shows its downloading look at once.
                        if (state != SWEquipService.SWDressDownState.Downloaded)
                        {
                            downloadBtn.gameObject.SetActive(true);
                        }
                        if (state == SWEquipService.SWDressDownState.Downloading)
                        {
                            setDressDownloadingShow(downloadBtn, true);
                        }

                        if (icon != null)
                        {
                            SWAsyncImageDownloader.GetInstance().SetAsyncImage(dressInfo.iconurl, icon);
                        }

                        if (checkMark != null)
                        {
                            checkMark.gameObject.SetActive(false);
                        }

                        Toggle tg1 = tg.GetComponent<Toggle>();
                        if (tg1 != null)
                        {
                            tg1.isOn = false;
                            tg1.group = detailToggleGroup.GetComponent<ToggleGroup>();
                            tg1.onValueChanged.AddListener((isOn) =>
                            {
                                OnEquipmentDetailChanged(tg1);
                            });
                        }
                        // Checks the item when it is the equipped one and already downloaded. That
                        // change runs OnEquipmentDetailChanged, which puts the item on the body
                        // again.
                        setCheckMark(detailName, tg1);
                    }


                }

                // Content width comes from the grid's right edge, not from the item count.
                var cs =
                    equitmentDetailScrollView.GetComponent<ScrollRect>();
                int totalCount = dressUpType.infolist.Count;
                cs.content.sizeDelta = new Vector2(maxX, 0);
            }
        }

        // Opening the hair type through this path also rebuilds the colour swatches, when the type
        // has extra info; otherwise the swatch panel is left as it was.
        if (nowSelectedType == SWKeyManager.kEquipmentTypeHairKey && dressUpType.extra_info != null)
        {
            UpdateEquipmentHaircolorPanel(dressUpType.extra_info.haircolor, dressUpType.extra_info.tabcolorList);
        }
        
    }

    /// <summary>
    /// Updates one cloud item after a download. The item is found by name among the current detail
    /// toggles, so a result for a type whose panel is not built is only logged. On success the
    /// download button is hidden and the item is checked if it is the equipped one; on failure the
    /// button returns to its not-downloaded look.
    /// </summary>
    public void updateDressDownState(string selectType, string name, bool suc)
    {
        SWLogUtil.Info("updateDressDownState select " + selectType + " " + nowSelectedType + " suc " + suc.ToString() + " name " + name);
        if (detailToggleGroup == null)
        {
            SWLogUtil.Error("updateDressDownState detailToggleGroup null" + name);
            return;
        }

        Transform item = detailToggleGroup.Find(name);
        if (item == null)
        {
            SWLogUtil.Error("updateDressDownState item null" + name);
            return;
        }
        item.gameObject.SetActive(false);

        Transform icon = item.transform.FindChild("bg");
        if (icon == null)
        {
            SWLogUtil.Error("updateDressDownState bg null" + name);
            return;
        }

        Toggle tg1 = item.GetComponent<Toggle>();
        icon.gameObject.SetActive(true);

        //成功后隐藏icon和下载按钮
        Transform btn = item.transform.FindChild("DownloadBtn");
        if (btn == null)
        {
            SWLogUtil.Error("updateDressDownState downloadBtn null" + name);
            return;
        }

        if (suc)
        {
            btn.gameObject.SetActive(false);
            item.gameObject.SetActive(true);
            // 可能有用户点击
            setCheckMark(name, tg1);
        } 
        else
        {
            item.gameObject.SetActive(true);
            setDressNotDownShow(btn);
        }


    }

    /// <summary>
    /// Turns a detail toggle on when that item is what the avatar wears and it is downloaded. For
    /// suits, the name is split on '_': "s1_a_b" means coat "s1_a" and pants "s1_b", and both must
    /// match the stored coat and pants. In the suit branch a mismatch turns the toggle off; in
    /// other branches the toggle is only ever turned on.
    /// </summary>
    void setCheckMark(string detailName, Toggle tg)
    {
        bool isDownloaded =
            SWServiceManager.getInstance().EquipService.hasDownloadByCache(detailName);
        if (nowSelectedType == SWKeyManager.kEquipmentTypeSuitKey)
        {
            string[] strs = detailName.Split('_');
            bool hasCoat = false;
            bool hasPants = false;
            if (strs.Length > 1)
            {
                var suitCoat = strs[0] + "_" + strs[1];
                if (nowEquipmentDictionary.ContainsKey(SWKeyManager.kEquipmentTypeCoatsKey)
                    && nowEquipmentDictionary[SWKeyManager.kEquipmentTypeCoatsKey] == suitCoat)
                {
                    hasCoat = true;
                }
            }
            if (strs.Length > 2)
            {
                var suitPants = strs[0] + "_" + strs[2];
                if (nowEquipmentDictionary.ContainsKey(SWKeyManager.kEquipmentTypePantsKey)
                    && suitPants == nowEquipmentDictionary[SWKeyManager.kEquipmentTypePantsKey])
                {
                    hasPants = true;
                }
            }
            SWLogUtil.Debug("setCheckMark " + detailName);
            if (hasPants && hasCoat)
            {//同一套才选中
                tg.isOn = isDownloaded;
            }
            else
            {
                tg.isOn = false;
            }
        }
        else
        {
            SWLogUtil.Debug("setCheckMark other" + detailName + " " + nowSelectedType);
            if (nowEquipmentDictionary == null)
            {
                SWLogUtil.Info("setCheckMark null");
                return;
            }


            if (nowEquipmentDictionary.ContainsKey(nowSelectedType)
                && !string.IsNullOrEmpty(nowEquipmentDictionary[nowSelectedType]))
            {
                string curEquipment = nowEquipmentDictionary[nowSelectedType];
                if (detailName == curEquipment)
                {
                    if (isDownloaded)
                    {
                        tg.isOn = true;
                    }
                }
            }
            else
            {
                SWLogUtil.Warn("setCheckMark other no has " + detailName + " " + nowSelectedType);
            }
        }
    }

    /// <summary>
    /// true swaps the button's icon for the downloading tips text; false hides the whole button.
    /// </summary>
    void setDressDownloadingShow(Transform btn, bool show)
    {

        if (show)
        {
            Image icon = btn.FindChild("icon").GetComponent<Image>();
            if (icon != null)
            {
                icon.gameObject.SetActive(false);
            }

            Text text = btn.FindChild("DownloadingTips").GetComponent<Text>();
            if (text != null)
            {
                text.gameObject.SetActive(show);
            }

        }
        else
        {
           
            btn.gameObject.SetActive(false);
        }

        
    }

    /// <summary>
    /// Returns the download button to its not-downloaded look: icon shown, tips hidden.
    /// </summary>
    void setDressNotDownShow(Transform btn)
    {
        Image icon = btn.FindChild("icon").GetComponent<Image>();
        if (icon != null)
        {
            icon.gameObject.SetActive(true);
        }

        Text text = btn.FindChild("DownloadingTips").GetComponent<Text>();
        if (text != null)
        {
            text.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts a download for the name in the label's text, without checking the cached download
    /// state.
    /// </summary>
    public void onClickDown(RectTransform label)
    {
        string name = label.GetComponent<Text>().text;
        string url = MITEVEX.Kernel.SWServiceManager.getInstance().EquipService.getUrlByName(name);
        SWLogUtil.Info(string.Format("{0} dressdown onClickDown:name={1}, url={2}", TAG, name, url));

        SWDressDownMgr.GetInstance().TryDownload(url, name);
    }


    /// <summary>
    /// Picks the current page from the detail scroll offset. Offsets right of zero count as 0, and
    /// a page step is panel width / 3.5. A 1080 px panel gives about 308.6, so an offset of -700
    /// gives page 2, capped at the last dot. Dots are drawn at alpha 0.2 and the current one at
    /// 0.6.
    /// </summary>
    public void OnDetailScrollChanged()
    {
        float panelWidth = equipmentPanel.rect.width;
        float offsetX = detailToggleGroup.anchoredPosition.x;
        if (offsetX > 0)
        {
            offsetX = 0;
        }
        float curX = Mathf.Abs(offsetX);
        int curPage = (int)Mathf.Floor(curX/(panelWidth/3.5f));

        Transform par = equipmentPanel.FindChild("PageNumbers");
        for (int i = 0; i < par.childCount; i++)
        {
            Image dot = par.GetChild(i).GetComponent<Image>();
            dot.color = new Color(1f, 1f, 1f, 0.2f);
            if (curPage > par.childCount - 1)
            {
                curPage = par.childCount - 1;
            }
            if (par.GetChild(curPage) != null)
            {
                Image curDot = par.GetChild(curPage).GetComponent<Image>();
                curDot.color = new Color(1f, 1f, 1f, 0.6f);
            }
        }

    }

    /// <summary>
    /// Page count is items / 8 rounded up, so 17 items give 2 + 1 = 3 pages. Old dots are destroyed
    /// in both branches, and the row is only shown for more than one page.
    /// </summary>
    void initPageNumber(int listCount)
    {
        int fullPages = listCount/8 ;
        int remainder = listCount%8;
        int partPage = remainder == 0 ? 0 : 1;

        int pageCount = fullPages + partPage;

        Transform parentTrans = equipmentPanel.FindChild("PageNumbers");
        GameObject prefab = Resources.Load<GameObject>("UIPrefab/Profile/PageNumberItem");

        if (pageCount > 1)
        {//数目大于1，才显示此物体
            parentTrans.gameObject.SetActive(true);
            for (int j = 0; j < parentTrans.transform.childCount; j++)
            {
                GameObject childs = parentTrans.transform.GetChild(j).gameObject;
                Destroy(childs);
            }

            for (int i = 0; i < pageCount; i++)
            {
                GameObject tg = GameObject.Instantiate(prefab);
                RectTransform trl = tg.GetComponent<RectTransform>();
                Image img = tg.GetComponent<Image>();
                trl.SetParent(parentTrans);
                // Dot x is pageCount*(i - pageCount/3)*30 + 10 with integer division. For 3 pages
                // this places the dots at -80, 10 and 100.
                trl.anchoredPosition3D = new Vector3((pageCount) * (i - pageCount / 3) * 30 + 10, 0, 0);
                trl.localScale = Vector3.one;
                img.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
            } 
        }
        else
        {//小于等于1，都隐藏
            parentTrans.gameObject.SetActive(false);
            for (int j = 0; j < parentTrans.transform.childCount; j++)
            {
                GameObject childs = parentTrans.transform.GetChild(j).gameObject;
                Destroy(childs);
            }
        }
    }

    /// <summary>
    /// Destroys the children in reverse index order, then asks Unity to unload assets that are no
    /// longer referenced. This runs on every panel rebuild. A null panel does nothing.
    /// </summary>
    void DeleteAllItemsInPanel(RectTransform panel)
    {
		if(panel != null)
		{
			int childCount = panel.transform.childCount;
			for (int i = childCount - 1; i >= 0; i--)
			{
				Transform t = panel.transform.GetChild(i);
				GameObject.Destroy(t.gameObject);
            }

			Resources.UnloadUnusedAssets();
		}
    }

    /// <summary>
    /// Slides the dress-up panel in or out; calls are ignored while the move-to-view tween plays.
    /// Showing builds the detail panel for the selected type (hair by default), sets isEquipting,
    /// moves the body to the type's viewing spot and snapshots the equipment. Hiding returns the
    /// body to its default pose; when that tween ends, isEquipting clears and a changed outfit
    /// triggers a new static profile capture.
    /// </summary>
    void ShowEquipmentSheetPanel(bool show)
    {
        float animDuration = 0.3f;
        if (tw != null && tw.IsPlaying())
        {
            return;
        }
        if (show)
        {
            if (string.IsNullOrEmpty(nowSelectedType))
            {
                nowSelectedType = SWKeyManager.kEquipmentTypeHairKey;
            }


            SWCloud3DDressUpType curDress = 
                SWServiceManager.getInstance().EquipService.getDressTypeByName(nowSelectedType);
            if (SWDebugSettings.EquipUseCloud)
            {
                UpdateEquipmentDetailPanelFromCloud(curDress);
            }
            else
            {
                UpdateEquipmentDetailPanel(nowSelectedType);
            }

            positionBeforeEquip = profileObject.transform.localPosition;
            isEquipting = true;

            // Hair dynamics are switched off and the animation reset only once the panel has
            // finished sliding in.
            equipmentPanel.DOAnchorPosY(-30, animDuration).OnComplete(() =>
            {
                SWUtility.EnableHairDynamic(profileObject, false);
                SWUtility.InitAnimation(profileObject);
            });

            SetToShowPosition();
            //记住换装的数据
            BackupEquipment(true);
        }
        else
        {
            // 隐藏详情页面
            equipmentPanel.DOAnchorPosY(-equipmentPanel.sizeDelta.y - 30, animDuration);
            if (profileObject != null)
            {
                profileObject.transform.DOLocalRotate(new Vector3(0, 180, 0), animDuration);
                profileObject.transform.DOLocalMove(personDefaultPosition, animDuration).OnComplete(() =>
                {
                    isEquipting = false;
                    // When the outfit changed, hair dynamics are turned back on by the capture's
                    // finish handler; otherwise they are turned back on here.
                    if (BackupEquipment(false))
                    {
                        _captureStaticSnap();
                    }
                    else
                    {
                        SWUtility.EnableHairDynamic(profileObject, true);
                    }
                });
            }
            else
            {
                isEquipting = false;
            }
        }
    }

    /// <summary>
    /// With true, copies the current equipment into the backup and returns true. With false,
    /// compares the two by every SWKeyManager equipment key. A key with equal values, or missing
    /// from both, is unchanged; anything else counts as a change. For example, backup hair "h1" and
    /// current "h2" return true.
    /// </summary>
    private bool BackupEquipment(bool backMode)
    {
        if (backMode)
        {
            if (nowEquipmentDictionary != null)
            {
                equipmentBackupDictionary = new Dictionary<string, string>(nowEquipmentDictionary);
            }
            return true;
        }
        else
        {
            //check if equipments changed
            foreach (string key in SWKeyManager.GetEquipmentTypeKeys())
            {
                if (nowEquipmentDictionary.ContainsKey(key) && equipmentBackupDictionary.ContainsKey(key))
                {
                    SWLogUtil.Debug("BackupEquipment check:" + nowEquipmentDictionary[key] + " " + equipmentBackupDictionary[key]);
                    if(nowEquipmentDictionary[key] == equipmentBackupDictionary[key])
                    {
                        continue;
                    }

                    return true;
                }
                else if (!nowEquipmentDictionary.ContainsKey(key) && !equipmentBackupDictionary.ContainsKey(key))
                {
                    continue;
                }
                return true;
            }
			return false;
        }
    }

    /// <summary>
    /// Replaces the current equipment with a copy of the backup and puts every backed-up type,
    /// including empty values, back on the body.
    /// </summary>
    private void UpdateEquipmentByBackup()
    {
        if (nowEquipmentDictionary != null)
        {
            nowEquipmentDictionary.Clear();
        }
        nowEquipmentDictionary = new Dictionary<string, string>(equipmentBackupDictionary);
        if (equipmentBackupDictionary != null)
        {
            ICollection<String> equipmentTypes = equipmentBackupDictionary.Keys;
            foreach (string type in equipmentTypes)
            {
                ProfileManBehaviour.SetEquipmentWithTypeAndDetailCheckType(pmb.gameObject, type, equipmentBackupDictionary[type]);
            }
        }
    }

    /// <summary>
    /// Moves the body to the viewing spot for the selected type over one second. The tween is kept
    /// in tw so that ShowEquipmentSheetPanel and Update wait for it.
    /// </summary>
    void SetToShowPosition()
    {
        if (!string.IsNullOrEmpty(nowSelectedType) && profileObject != null)
        {
            Vector3 showPos = GetShowPositionByTypeName(nowSelectedType);
            tw = profileObject.transform.DOLocalMove(showPos, 1);
        }
    }

    /// <summary>
    /// Hair is viewed close at z = 6; shoes and every other type share the farther spot at (0,
    /// 0.95, 12).
    /// </summary>
    Vector3 GetShowPositionByTypeName(string typeName)
    {
        if (typeName == SWKeyManager.kEquipmentTypeHairKey)
        {
            return new Vector3(0, 0f, 6f);
        }
        else if (typeName == SWKeyManager.kEquipmentTypeShoesKey)
        {
            return new Vector3(0, 0.95f, 12f);
        }

        return new Vector3(0, 0.95f, 12f);
    }

    /// <summary>
    /// Screens the shot.
    /// </summary>
    private IEnumerator CaptureScreenSnapEnum()
    {
        yield return new WaitForEndOfFrame();
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D screenShot = new Texture2D((int) rect.width, (int) rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        string filename = SWFilePathUtil.PathForTmpSnapImage();
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        byte[] bytes = screenShot.EncodeToPNG();
        File.WriteAllBytes(filename, bytes);
        SWLogUtil.Debug(string.Format("saveImage Path: {0}", filename));
        IList<string> list = new List<string>();
        list.Add(filename);
    }

    /// <summary>
    /// Captures the static profile image, except on Mac or PC. Before capturing it stops eye
    /// blinking, hides the floor plane and sets the camera to clear depth only; the finish handler
    /// undoes each of these. The handler is removed before it is added, so repeated captures attach
    /// it once.
    /// </summary>
    private void _captureStaticSnap()
    {
        if (SWMacTest.IsMacOrPC())
        {
            return;
        }


        if (captureScreen == null)
        {
            captureScreen = gameObject.AddComponent<CaptureScreen>();
        }

        profileObject.GetComponent<TalkMember>().StartControlEyeBlink(false);
        transform.parent.FindChild("Plane").GetComponent<MeshRenderer>().enabled = false;
        Camera currentCamera = WXCCameraManager.getCurrentCamera();
        currentCamera.clearFlags = CameraClearFlags.Depth;
        captureScreen.targetCamera = currentCamera;
        captureScreen.OnCaptureProfileFinished -= CaptureScreen_OnCaptureProfileFinished;
        captureScreen.OnCaptureProfileFinished += CaptureScreen_OnCaptureProfileFinished;
        captureScreen.CaptureStaticProfile();
    }

    /// <summary>
    /// Sends the saved image path to native, then turns eye blinking, hair physics, the floor plane
    /// and the skybox back on.
    /// </summary>
    private void CaptureScreen_OnCaptureProfileFinished(object sender, SWCaptureHeadEventArgs args)
    {
        // Sends the saved image path to native as the user's new profile image.
        RPCMessageString curSelfProfileHeadImgPath = new RPCMessageString();
        curSelfProfileHeadImgPath.paraStr = args.path;
        SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Profile_U2N_Update_Self_ProfileImg, curSelfProfileHeadImgPath);
        profileObject.GetComponent<TalkMember>().StartControlEyeBlink(true);
        SWUtility.EnableHairDynamic(profileObject, true);
        transform.parent.FindChild("Plane").GetComponent<MeshRenderer>().enabled = true;
        WXCCameraManager.getCurrentCamera().clearFlags = CameraClearFlags.Skybox;
    }

    private void HeadCaptureScreen_OnCaptureHeadFinished(object sender, SWCaptureHeadEventArgs args)
    {
        TalkMember selfMember = SWDataAdapterUtil.GetSelfTalkMember();
        RPCMessageString curSelfHeadImgPath = new RPCMessageString();
        curSelfHeadImgPath.paraStr =
            SWServiceManager.getInstance().UserDataService.GetUserSnapScreenHeadImgPath(selfMember.memberUuid,
                (int)EMTalkMemberPhotoSize.MemberPhotoBig);
        SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Profile_U2N_Update_Self_HeadImg, curSelfHeadImgPath);

        headCaptureCamera.transform.SetParent(profileObject.transform.parent);
        profileObject.GetComponent<TalkMember>().StartControlEyeBlink(true);
    }

    /// <summary>
    /// Stops and removes the capture component and clears startcapture. When no capture component
    /// exists, nothing changes.
    /// </summary>
    public void StopCapture()
    {
        if (captureScreen != null)
        {
            captureScreen.StopCapture();
			startcapture = false;
            UnityEngine.Object.DestroyObject(captureScreen);
            captureScreen = null;
        }
    }

    /// <summary>
    /// Passes the recorded frame files to native for saving, then opens the share sheet.
    /// </summary>
    public void GenGifFinish(List<string> fileLists)
    {
        RPCMessageStringList para = new RPCMessageStringList();
        para.paraStrList.AddRange(fileLists);
        SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Share_U2N_SaveShareImages, para, null);

        _openShareSheet();
    }

    /// <summary>
    /// Opens the native share sheet, but only while the profile edit scene is current; the menu
    /// index goes as a string with two empty extra strings.
    /// </summary>
    private void _openShareSheet()
    {
        if (WXCCameraManager.currentType != SWAppSceneType.ProfileEdit)
        {
            SWLogUtil.Warn(string.Format("{0} openShareSheet not  null", TAG));
            return;
        }
        RPCMessageThreeString para = new RPCMessageThreeString();
        int selected = (int) EMConversationDetailMenuIndex.EM_CONVERSATION_DETAIL_MENU_SHARE;
        para.paraStrOne = selected.ToString();
        para.paraStrThree = string.Empty;
        para.paraStrTwo = string.Empty;
        SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Share_U2N_ShowShareSheet, para, null);
    }

    /// <summary>
    /// Undoes the emotion capture setup. It returns the animator to Default, restores the UI, hides
    /// the capture camera and destroys its children, brings back the skybox, floor plane and a 28
    /// degree field of view, and returns the body to oldPos facing 180 degrees. It also destroys
    /// the partner body and stops audio, then refreshes the UI, which restarts face tracking in the
    /// normal profile state.
    /// </summary>
    public void OnShareImageCompleted()
    {
        if (profileObject == null)
        {
            SWLogUtil.Warn("OnShareImageCompleted profileobj null");
            return;
        }
        float animDuration = 0.15f;
        profileObject.GetComponent<Animator>().SetBool("default", true);
        profileObject.GetComponent<Animator>().CrossFadeInFixedTime("Default", animDuration);
        uiNormalProfile.gameObject.SetActive(true);
        uiShowNameText.gameObject.SetActive(true);
        Camera currentCamera = WXCCameraManager.getCurrentCamera();
        captureCamera.gameObject.SetActive(false);
        for (int i = captureCamera.transform.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.DestroyObject(captureCamera.transform.GetChild(i).gameObject);
        }
        currentCamera.clearFlags = CameraClearFlags.Skybox;
        transform.parent.FindChild("Plane").GetComponent<MeshRenderer>().enabled = true;
        currentCamera.fieldOfView = 28;
        profileObject.transform.DOLocalMove(oldPos, animDuration);
        profileObject.transform.DOLocalRotate(new Vector3(0, 180f, 0), animDuration);
        if (pmObj != null)
        {
            Destroy(pmObj);
            pmObj = null;
        }
        SWAudioManager.StopPlayAudio();
        UpdateUIBySceneType();
    }

    /// <summary>
    /// 动作动画的最后一帧第一次被触发
    /// </summary>
    public void OnShareAnimationEnterLastFrame()
    {
        // Ends the recording when the action animation reaches its last frame, but only if a
        // recording is running.
        if (startcapture)
        {
            SWLogUtil.Debug("OnShareAnimationEnterLastFrame");
            StopCapture();
        }
    }

    #endregion

    #region #ActionMenuPanel
    /// <summary>
    /// Opens the action menu and reports the share click.
    /// </summary>
    public void OnClickShareBtn()
    {  
        ShowActionPanel(true);
        SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARExpressionShareClick, 1);
    }

    /// <summary>
    /// Opens or closes the action menu. In the normal profile state with face expressions enabled,
    /// opening pauses tracking. Closing resumes tracking unless a capture is running or the close
    /// came from picking an emotion; in that case tracking restarts after the share completes. The
    /// type toggles are rebuilt each time, and the emotion panel is told the click came from the
    /// profile.
    /// </summary>
    private void ShowActionPanel(bool show, bool isHideByClickEmotion = false)
    {
        if (SWDebugSettings.ProfileFaceExpressionEnable)
        {
            SWLogUtil.Debug(string.Format("{0} ShowActionPanel:startcapture={1}, isHideByClickEmotion={2}, isFaceExpressionOn={3}, isFaceExpressionPaused={4}, nowSceneType={5}", TAG, startcapture, isHideByClickEmotion, isFaceExpressionOn, isFaceExpressionPaused, nowSceneType));
            if (nowSceneType == ESWProfileSceneType.NormalProfile)
            {
                if (show)
                {
                    //开始执行表情动画之前,暂停人脸追踪
                    pauseFaceExpression();
                }
                else
                {
                    if (!startcapture && !isHideByClickEmotion)
                    {//如果是截图则不开启，表情截图则由截图结束开启
                     //恢复人脸追踪
                        if (!isFaceExpressionOn || isFaceExpressionPaused)
                        {
                            StartFaceExpression();
                        }
                    }
                }
            }
        }
        isShowActionPanel = show;
        UpdateActionTypePanel();
        //点击来自profile，与兴趣标签
        CommonEmotionPanelScript.clickEmotionType = "profile";
        uiShowNameText.gameObject.SetActive(!show);
        uiShareSelectText.gameObject.SetActive(show);
        float animDuration = 0.1f;
        if (show)
        {
            actionMenuRT.gameObject.SetActive(true);
        }
        actionMenuRT.DOAnchorPosY(!show ? -actionMenuRT.sizeDelta.y - 30 : -30, animDuration);
    }

    /// <summary>
    /// Each call replaces the listener on the same toggles, so a toggle runs its handler once
    /// however often the panel is opened.
    /// </summary>
    void UpdateActionTypePanel()
    {
        if (ActionTypeToggleGroup == null)
        {
            return;
        }
        // Child i of the type toggle group uses TypeNameList[i] for its icon, so the children must
        // be ordered emoji then animation.
        System.Collections.ArrayList TypeNameList = new System.Collections.ArrayList();
        TypeNameList.Add("emoji");
        TypeNameList.Add("animation");

        for(var i = 0; i < ActionTypeToggleGroup.childCount; i++)
        {
            // A copy of the loop index, so each listener keeps its own index instead of sharing
            // the loop variable.
            var sub = i;
            Toggle tg = ActionTypeToggleGroup.GetChild(i).GetComponent<Toggle>();
            if (tg != null)
            {
                tg.isOn = (i == 0);
                tg.group = ActionTypeToggleGroup.GetComponent<ToggleGroup>();
                tg.onValueChanged.RemoveAllListeners();
                tg.onValueChanged.AddListener((isOn) =>
                {
                    Text typeText = tg.transform.FindChild("Label").GetComponent<Text>();
                    Color color = new Color(0.60f, 0.60f, 0.60f, 1f);
                    typeText.color = color;

                    Image icon = tg.transform.FindChild("Icon").GetComponent<Image>();
                    Sprite sprite = Resources.Load<Sprite>("Images/ActionPanel/" + "icon_" + TypeNameList[sub]);
                    icon.sprite = sprite;
                    UpdateActionTypeChanged(tg);
                });
            }
        }
    }

    /// <summary>
    /// On turn-on, highlights the toggle and shows the detail group named by its hidden TypeName
    /// text; turning off does nothing here.
    /// </summary>
    public void UpdateActionTypeChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            Image icon = toggle.transform.FindChild("Icon").GetComponent<Image>();
            Text IconLabel = toggle.transform.FindChild("Label").GetComponent<Text>();
            Color color = new UnityEngine.Color(0.333333f, 0.756882f, 0.345098f, 1f);
            IconLabel.color = color;

            string selectName = toggle.transform.FindChild("TypeName").GetComponent<Text>().text;
            icon.sprite = Resources.Load<Sprite>("Images/ActionPanel/" + "icon_" + selectName + "_on");
            UpdateActionDetailPanel(selectName);
        }
    }

    /// <summary>
    /// Hides every detail group, then shows child 0 for "emoji" or child 1 for "animation"; any
    /// other name leaves them all hidden.
    /// </summary>
    void UpdateActionDetailPanel(string typeName)
    {
        if (ActionDetailToggleGroup == null || typeName == null)
        {
            return;
        }

        //隐藏所有的ActionDetailToggleGroup子对象
        for (var i = 0; i < ActionDetailToggleGroup.childCount; i++)
        {
            Transform child = ActionDetailToggleGroup.GetChild(i);
            child.gameObject.SetActive(false);
        }

        switch (typeName)
        {
            case "emoji":
                {
                    Transform child = ActionDetailToggleGroup.GetChild(0);
                    child.gameObject.SetActive(true);
                    break;
                }
            case "animation":
                {
                    Transform child = ActionDetailToggleGroup.GetChild(1);
                    child.gameObject.SetActive(true);
                    break;
                }
        }
    }

    /// <summary>
    /// Sets up and records one emotion. It closes the menu without resuming tracking, switches
    /// capture to the capture camera, and saves the body's position for OnShareImageCompleted.
    /// Types of 1000 and above are two-person interactions with a partner body; lower values are
    /// solo emotions with per-emotion poses. Repeating the last type only reopens the share sheet.
    /// </summary>
    public void OnClickEmotion(int eType)
    {
        SWLogUtil.Debug(string.Format("OnClickEmotion:{0}", eType));
        ShowActionPanel(false, true);
        if (captureScreen == null)
        {
            captureScreen = gameObject.AddComponent<CaptureScreen>();
        }
        captureScreen.interalTime = 300;
        profileObject.GetComponent<Animator>().SetBool("default", false);
        uiNormalProfile.gameObject.SetActive(false);
        uiShowNameText.gameObject.SetActive(false);
        Camera currentCamera = WXCCameraManager.getCurrentCamera();
        var _cam = captureCamera;
        _cam.gameObject.SetActive(true);
        // Leftover children from a previous capture are hidden and destroyed before the camera is
        // reused.
        for (var i = _cam.transform.childCount - 1; i >= 0; i--)
        {
            _cam.transform.GetChild(i).gameObject.SetActive(false);
            UnityEngine.Object.DestroyObject(_cam.transform.GetChild(i).gameObject);
        }
        captureScreen.targetCamera = _cam;
        _cam.fieldOfView = 21.4f;
        _cam.clearFlags = CameraClearFlags.Depth;
        TalkMember curSelfProfileV = profileObject.GetComponent<TalkMember>();
        oldPos = curSelfProfileV.transform.localPosition;
        // The partner is created from the girl template and positioned only the first time. Later
        // interactions reuse it in place until OnShareImageCompleted destroys it.
        if (eType >= 1000)
        {
            if (pmObj == null)
            {
                GameObject girlBody = AvatarClothesInit.getGirlBody();
                if (girlBody != null)
                {
                    pmObj = GameObject.Instantiate(girlBody);
                    TalkMember pmTM = pmObj.GetComponent<TalkMember>();
                    pmTM.memberUuid = 16113;
                    pmTM.memberName = "小微";
                    pmTM.modelName = "girl0";
                    SWUtility.ChangeLayer(pmObj, LayerMask.NameToLayer("ProfileScene"), true);
                    pmObj.transform.SetParent(curSelfProfileV.transform.parent);
                    pmObj.SetActive(true);
                    pmObj.transform.localScale = Vector3.one;
                    pmObj.transform.localRotation = Quaternion.Euler(0, 45.0f, 0);
                    pmObj.transform.localPosition = new Vector3(-0.57f, 0, 10);
                    _cam.fieldOfView = 23;

                    // The self body is parented to the partner only to set its offset and rotation
                    // in the partner's frame. It is then reparented back with its world pose kept,
                    // so the pair is arranged relative to each other.
                    Vector3 delta = SWUtility.GetInteractionDeltaVector3(eType);
                    curSelfProfileV.transform.SetParent(pmObj.transform);
                    curSelfProfileV.transform.localPosition = delta;
                    curSelfProfileV.transform.localRotation = Quaternion.Euler(0, 180, 0);
                    curSelfProfileV.transform.localScale = Vector3.one;
                    curSelfProfileV.transform.SetParent(pmObj.transform.parent);
                }
            }
            if (pmObj != null)
            {
                // Both bodies play matching interaction animations; the partner's type is derived
                // from eType by SWUtility.GetOtherInteraction.
                curSelfProfileV.doMemberInteractionAnimation(eType);
                pmObj.GetComponent<TalkMember>().doMemberInteractionAnimation((int) SWUtility.GetOtherInteraction(eType));
            }
        }
        else
        {
            // Every solo emotion starts facing 180 degrees; listed emotions then get their own
            // framing. Nose turns the body to identity rotation, and kiss and wow-angry use a 250
            // capture interval instead of 300.
            curSelfProfileV.doMemberEmotionAnimation(eType);
            bool isFix = false;
            curSelfProfileV.transform.localRotation = Quaternion.Euler(0, 180, 0);
            if (eType == (int)ESWMemberEmotionType.E_Nose)
            {
                curSelfProfileV.transform.localRotation = Quaternion.identity;
                curSelfProfileV.transform.localPosition = new Vector3 (personDefaultPosition.x, 0.2f, 9);
                isFix = true;
            }
            else if (eType == (int)ESWMemberEmotionType.E_Cry)
            {
                curSelfProfileV.transform.localPosition = new Vector3(-0.2f, 0.32f, 10.5f);
                isFix = true;
            }
            else if (eType == (int)ESWMemberEmotionType.E_Kiss)
            {
                curSelfProfileV.transform.localPosition = new Vector3(profileObject.transform.localPosition.x, 0.06f, 10);
                captureScreen.interalTime = 250;
                isFix = true;
            }
            else if (eType == (int)ESWMemberEmotionType.E_WowAngry)
            {
                curSelfProfileV.transform.localPosition = new Vector3(personDefaultPosition.x, personDefaultPosition.y+0.1f, 9);
                curSelfProfileV.transform.localRotation = Quaternion.Euler(0, 210, 0);
                captureScreen.interalTime = 250;
                isFix = true;
            }
            else if (eType == (int)ESWMemberEmotionType.E_Pupu)
            {
                curSelfProfileV.transform.localPosition = new Vector3(-0.2f, 0.3f, 9f);
                isFix = true;
            }
            else if (eType == (int)ESWMemberEmotionType.E_Joke)
            {
                curSelfProfileV.transform.localPosition = new Vector3(personDefaultPosition.x, 0.66f, 9f);
                isFix = true;
            }
            else
            {
                // Any solo emotion not listed above gets the shared pose at y 0.2 and z 9.
                curSelfProfileV.transform.localPosition = new Vector3(personDefaultPosition.x, 0.2f, 9);
            }
        }
        // On Android the capture camera clears to solid black instead of depth only.
        if (Application.platform == RuntimePlatform.Android)
        {
            _cam.clearFlags = CameraClearFlags.SolidColor;
            _cam.backgroundColor = Color.black;
        }
        // The scene camera matches the capture camera's field of view, so both frame the pose the
        // same way.
        currentCamera.fieldOfView = _cam.fieldOfView;
        // A new or different emotion starts a recording. Picking the same emotion again reopens
        // the share sheet for the previous recording.
        if (lastEmotionType == -1 || lastEmotionType != eType)
        {
            startcapture = true;
            captureScreen.StartCapture();
        }
        else
        {
            _openShareSheet();
        }
        lastEmotionType = eType;
    }

    #endregion

    /// <summary>
    /// Sets a callback so that closing the friends scene also closes Unity with the pop-close
    /// animation, then pushes the friends scene.
    /// </summary>
    public void OnClickGoBtn()
    {
        FriendsSceneController.GetInstance().OnSceneClosed = () =>
        {
            PRCMessageUiSwitchParam para = new PRCMessageUiSwitchParam();
            para.animType = EmSwitchAnimType.E_ClosePop;
            SWDataAdapterUtil.CloseUnity(para);
        };
        WXCCameraManager.PushScene(SWAppSceneType.Friends);
    }

    //首页面按钮点击扫描人脸按钮
    public void OnClickScanFaceBtn()
    {
        // Tracking is stopped before leaving for the scan. The flag makes the next profile update
        // capture a fresh static image, then Unity is closed with a request to open face scanning.
        if (SWDebugSettings.ProfileFaceExpressionEnable)
        { 
            StopFaceExpression();
        }
        hasClickScanFace = true;
        PRCMessageUiSwitchParam para = new PRCMessageUiSwitchParam();
        para.switchType = EmUiSwitchType.Em_UiSwitchTypeOpenScanFace;
        SWDataAdapterUtil.CloseUnity(para);
		SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARRecreateClick, 1);
    }

    /// <summary>
    /// 点击足迹时的按钮事件
    /// </summary>
    public void onClickFootprintBtn()
    {
    }

    /// <summary>
    /// 点击首页入口跳转
    /// </summary>
    public void OnClickRecentSession()
    {
        // Returns to the previous scene on the scene stack.
        WXCCameraManager.PopScene();
    }


    /// <summary>
    /// On equipment type changed.
    /// </summary>
    /// - Parameter toggle: toggle item
    public void OnEquipmentTypeChanged(Toggle toggle)
    {
        // Only a toggle turning on acts. It records the type, shows the "_on" icon, rebuilds the
        // detail panel (cloud or local) and moves the body to that type's viewing spot.
        if (toggle.isOn)
        {
            Image icon = toggle.transform.FindChild("Icon").GetComponent<Image>();
            Text IconLabel = toggle.transform.FindChild("Text").GetComponent<Text>();
            Color color = new UnityEngine.Color(0.333333f, 0.756882f, 0.345098f, 1f);
            IconLabel.color = color;

            string selectName = toggle.transform.FindChild("TypeName").GetComponent<Text>().text;

            if (SWDebugSettings.EquipUseCloud)
            {
                SWCloud3DDressUpType dressUpType = SWServiceManager.getInstance().EquipService.getDressTypeByName(selectName);
                nowSelectedType = selectName;
                icon.sprite = Resources.Load<Sprite>("Images/Profile/icon_" + selectName + "_on");
                UpdateEquipmentDetailPanelFromCloud(dressUpType);
            }
            else
            {
                nowSelectedType = selectName;
                icon.sprite = Resources.Load<Sprite>("Images/Profile/icon_" + selectName + "_on");
                UpdateEquipmentDetailPanel(selectName);
            }

            SetToShowPosition();
        }

    }

    /// <summary>
    /// Shows the check mark when on and hides it when off. On turn-on, the label text is taken as
    /// the detail name and put on the body under the selected type; a sound plays only while
    /// dressing. Hair keeps the stored colour. A suit is stored as its coat and pants parts, with
    /// the suit entry itself set to empty. For example, "s1_a_b" stores coats "s1_a" and pants
    /// "s1_b".
    /// </summary>
    public void OnEquipmentDetailChanged(Toggle toggle)
    {//根据服务器下载到本地的资源刷新
        SWLogUtil.Debug("OnEquipmentDetailChanged toggle");
        UnityEngine.UI.Image icon = toggle.transform.FindChild("CheckMark").GetComponent<UnityEngine.UI.Image>();
        if (toggle.isOn)
        {
            icon.gameObject.SetActive(true);
            string detailType = toggle.transform.FindChild("Text").GetComponent<Text>().text;
            SWLogUtil.Debug("Change to detailName:" + detailType);
            if (isEquipting)
            {
                SWAudioManager.PlayAudio("ChangeEquipment", 1f);
            }
            ProfileManBehaviour.SetEquipmentWithTypeAndDetailCheckType(pmb.gameObject, nowSelectedType, detailType);
            // A new hairstyle gets the stored hair colour again on its "hair" child.
            if (nowSelectedType == SWKeyManager.kEquipmentTypeHairKey && nowEquipmentDictionary.ContainsKey(SWKeyManager.kEquipmentTypeSimpleDressColorKey))
            {
                Transform t = profileObject.transform.FindChild("hair");
                if (t != null)
                {
                    Color origin =
                        SWColorHelper.ReturnColorFromString(
                            nowEquipmentDictionary[SWKeyManager.kEquipmentTypeSimpleDressColorKey]);
                    ProfileManBehaviour.ChangeHairColor(t.gameObject, new Color(origin.r, origin.g, origin.b, 0));
                }
            }
            //如果是套装的情况下需要特殊处理
            if (nowSelectedType == SWKeyManager.kEquipmentTypeSuitKey)
            {
                string[] strs = detailType.Split('_');
                if (strs.Length > 1)
                {
                    nowEquipmentDictionary[SWKeyManager.kEquipmentTypeCoatsKey] = strs[0] + "_" + strs[1];

                }
                if (strs.Length > 2)
                {
                    nowEquipmentDictionary[SWKeyManager.kEquipmentTypePantsKey] = strs[0] + "_" + strs[2];
                }
                if (nowEquipmentDictionary.ContainsKey(nowSelectedType))
                {//说明穿了套装，清空掉原来的上下衣
                    nowEquipmentDictionary[nowSelectedType] = string.Empty;
                }
                else
                {
                    nowEquipmentDictionary.Add(nowSelectedType, string.Empty);
                }
            }
            else
            {
                // Indexer assignment adds the type key if it is not there yet.
                nowEquipmentDictionary[nowSelectedType] = detailType;
            }
        }
        else
        {
            icon.gameObject.SetActive(false);
        }
    }

    #region ##Actions

    /// <summary>
    /// Order matters: the state is set and the UI refreshed (pausing face tracking) before the
    /// panel opens.
    /// </summary>
    public void OnNormalProfileClickEquipBtn()
    {
        nowSceneType = ESWProfileSceneType.NormalEquip;
        UpdateUIBySceneType();
        ShowEquipmentSheetPanel(true);
        SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARDressClick, 1);
    }

    public void OnNormalProfileClickBackBtn()
    {
        // Back from the profile. When the last scene that is not of the one-off kind is unused,
        // default, main, friends, friend profile or guide, Unity is closed with the pop-close
        // animation; otherwise the scene stack is popped.
        if (SWDebugSettings.ProfileFaceExpressionEnable)
        {
            StopFaceExpression();
        }

        SWAppSceneType sceneType = WXCCameraManager.GetLastNotOneType();
        if (sceneType == SWAppSceneType.UnUsed || sceneType == default(SWAppSceneType) || sceneType == SWAppSceneType.MainScene || sceneType == SWAppSceneType.Friends ||
            sceneType == SWAppSceneType.FriendProfile || sceneType == SWAppSceneType.Guide)
        {
            //直接从sessionList或者Guide进DH新手模式，弹回dh
            PRCMessageUiSwitchParam para = new PRCMessageUiSwitchParam();
            para.animType = EmSwitchAnimType.E_ClosePop;
            SWDataAdapterUtil.CloseUnity(para);
        }
        else
        {
            WXCCameraManager.PopScene();
        }
    }

    public void OnClickEquipFinishedBtn()
    {
        // Already back in the normal profile, for example after a tap that came after the panel
        // closed: nothing to finish.
        if (nowSceneType == ESWProfileSceneType.NormalProfile)
        {//fix in tweener complete
            return;
        }
        // A normal dress-up returns to the profile; any first-time flow goes through the finished
        // state once, which shows the guide the first time only. In both cases the state then ends
        // as NormalProfile, the panel closes, and the current outfit is sent through
        // updateSelfProfile, which only sends when it changed.
        if (nowSceneType == ESWProfileSceneType.NormalEquip && !isFirstTimeSetProfile) {
            nowSceneType = ESWProfileSceneType.NormalProfile;
        } else if (nowSceneType != ESWProfileSceneType.NormalProfile) {
            nowSceneType = ESWProfileSceneType.FirstTimeEquipFinished;
        }
        UpdateUIBySceneType ();

        #region 展示引导页
        if (nowSceneType == ESWProfileSceneType.FirstTimeEquipFinished && !hasShowGuidePM)
        {
            hasShowGuidePM = true;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Profile_U2N_Guide_PM, null);
        }
        #endregion

        #region 更新装扮信息
        isFirstTimeSetProfile = false;
        nowSceneType = ESWProfileSceneType.NormalProfile;
        ShowEquipmentSheetPanel(false);
        SWEquipInfo equipInfo = GetNowEquipment();
        RPCMessageUpdateProfile info = new RPCMessageUpdateProfile();
        info.equipInfo = equipInfo;
        updateSelfProfile(info);
        #endregion
    }

    public void OnClickNormalEquipBackBtn()
    {
        // Restoring the backup before hiding means the change check on close finds no difference,
        // so no new profile image is captured.
        UpdateEquipmentByBackup();
        nowSceneType = ESWProfileSceneType.NormalProfile;
        UpdateUIBySceneType();
        ShowEquipmentSheetPanel(false);
    }

    public void OnClickFirstTimeBackBtn()
    {
    }

    /// <summary>
    /// Enters the first-time dress-up state and opens the panel.
    /// </summary>
    public void OnClickFirstTimeEquipBtn()
    {
        nowSceneType = ESWProfileSceneType.FirstTimeEquip;
        UpdateUIBySceneType();
        ShowEquipmentSheetPanel(true);
    }

    public void OnClickFirstTimeFinishedBackBtn()
    {
        nowSceneType = ESWProfileSceneType.FirstTimeEquip;
        UpdateUIBySceneType();
        ShowEquipmentSheetPanel(true);
    }

    #endregion

    #region ##UpdatePMInfo

    public void OnNameEditEnd(InputField inputF)
    {
        // An empty name field is refilled with the current user name.
        if (string.IsNullOrEmpty(inputF.text))
        {
            SetShowName(pmb.GetUserName());
        }
        else
        {
            if (inputF.text.Trim() != pmb.GetUserName())
            {
                RPCMessageUpdateProfile info = new RPCMessageUpdateProfile();
                info.name = inputF.text;
            }
        }
    }

    /// <summary>
    /// A null name shows as an empty field.
    /// </summary>
    void SetShowName(string nameStr)
    {
        InputField nameInputField = uiNameEditRoot.GetComponentInChildren<InputField>();
        nameStr = nameStr == null ? "" : nameStr;
        if (nameInputField != null)
        {
            nameInputField.text = nameStr;
        }
    }

    //如果不相等则使用新的
    void updateSelfProfile(RPCMessageUpdateProfile profileInfo)
    {
        // Sends the profile update only when the equipment string differs from the last one sent.
        // It then refreshes the self member for the session list and reports the new outfit.
        // lastEmotionType is reset even when nothing is sent.
        if (profileInfo == null)
        {
            SWLogUtil.Error("updateSelfProfile profileInfo null");
            return;
        }

        lastEmotionType = -1;
        string curEquipData = getReportEquipValue(profileInfo.equipInfo);

        //如果不相等则使用新的
        if (curEquipData != lastEquipDataValue)
        {
            lastEquipDataValue = curEquipData;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Profile_U2N_Update_Self_Info, profileInfo, null);
            //通知SessionList更新数据
            TalkMemberManager.GetInstance().UpdateSelfTalkMemberInfo();
            //装扮数据
            string equipValue = getReportEquipValue(profileInfo.equipInfo);
            reportEquipInfo(equipValue);
        }
    }

    /// <summary>
    /// Joins the six fields in a fixed order: hair colour, hair, suit, tops, bottoms, shoes. For
    /// example, "c|h1||s1_a|s1_b|sh2" has an empty suit. Null input gives an empty string.
    /// </summary>
    string getReportEquipValue(EldeBex.SWEquipInfo equipInfo)
    {
        if (equipInfo != null)
        {
            return
                String.Format("{0}|{1}|{2}|{3}|{4}|{5}", equipInfo.haircolorId, equipInfo.hairId, equipInfo.suitId,
                    equipInfo.topsId, equipInfo.bottomsId, equipInfo.shoesId);
        }

        return string.Empty;
    }

    /// <summary>
    /// Reported value is sex then the equipment string, for example "2|c|h1||s1_a|s1_b|sh2".
    /// </summary>
    void reportEquipInfo(string equipValue)
    {
        int sex = getSelfSexFromNative();
        SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARAccessories,
            String.Format("{0}|{1}", sex, equipValue));
    }

    #endregion

    public void UpdateUpRedPoint(int num)
    {
        if (num > 0)
        {
            uiUpVoteRedPoint.gameObject.SetActive(true);
            var numTxt = uiUpVoteRedPoint.Find("Text").GetComponent<Text>();
            numTxt.text = num.ToString();
        } else {
            uiUpVoteRedPoint.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Asks native for the upvote counts. The second int, the unread count, drives the red badge;
    /// no reply leaves the badge unchanged.
    /// </summary>
    private void UpdateUpTotalCnt()
    {
        PRCMessageResult res = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_UpVote_U2N_GetSelfTotalNum, null);
        if (res == null)
        {
            return;
        }

        RPCMessageTwoInt upTotalNumInfo = SWProtoUtil.Deserialize<RPCMessageTwoInt>(res.data);
        int totalNum = upTotalNumInfo.paraIntOne;
        int unreadNum = upTotalNumInfo.paraIntTwo;
        UpdateUpRedPoint(unreadNum);

    }

    #region ##UpdateUI

    /// <summary>
    /// Resets the title text and visibility first, then shows the roots for the current state. The
    /// upvote list state hides the profile roots and changes the title but does not change uiEquip.
    /// With face expressions enabled, tracking runs only in the normal profile state and is paused
    /// in every other state.
    /// </summary>
    void UpdateUIBySceneType()
    {
        uiShowNameText.gameObject.SetActive(true);
        uiShowNameText.text = "我的AR形象";
        switch (nowSceneType)
        {
            case ESWProfileSceneType.FirstTimeEquip:
            {
                uiFirstTimeEquip.gameObject.SetActive(true);
                uiEquip.gameObject.SetActive(false);
                uiFirstTimeScan.gameObject.SetActive(false);
                uiFirstTimeEquipFinished.gameObject.SetActive(false);
                uiNormalProfile.gameObject.SetActive(false);
                uiNameEditRoot.gameObject.SetActive(false);
                break;
            }
            case ESWProfileSceneType.FirstTimeEquipFinished:
            {
                uiNormalProfile.gameObject.SetActive(true);
                uiNameEditRoot.gameObject.SetActive(false);
                uiFirstTimeEquip.gameObject.SetActive(false);
                uiEquip.gameObject.SetActive(false);
                uiFirstTimeEquipFinished.gameObject.SetActive(false);
                uiFirstTimeScan.gameObject.SetActive(false);
                break;
            }
            case ESWProfileSceneType.FirstTimeScan:
            {
                uiFirstTimeScan.gameObject.SetActive(true);
                uiNameEditRoot.gameObject.SetActive(false);
                uiFirstTimeEquip.gameObject.SetActive(false);
                uiEquip.gameObject.SetActive(false);
                uiFirstTimeEquipFinished.gameObject.SetActive(false);
                uiNormalProfile.gameObject.SetActive(false);
                break;
            }
            case ESWProfileSceneType.NormalEquip:
            {
                uiEquip.gameObject.SetActive(true);
                uiShowNameText.gameObject.SetActive(false);
                uiFirstTimeEquip.gameObject.SetActive(false);
                uiFirstTimeScan.gameObject.SetActive(false);
                uiFirstTimeEquipFinished.gameObject.SetActive(false);
                uiNormalProfile.gameObject.SetActive(false);
                uiNameEditRoot.gameObject.SetActive(false);
                break;
            }
            case ESWProfileSceneType.NormalProfile:
            {
                uiNormalProfile.gameObject.SetActive(true);
                uiNameEditRoot.gameObject.SetActive(false);
                uiFirstTimeEquip.gameObject.SetActive(false);
                uiEquip.gameObject.SetActive(false);
                uiFirstTimeEquipFinished.gameObject.SetActive(false);
                uiFirstTimeScan.gameObject.SetActive(false);
                break;
            }
            case ESWProfileSceneType.NormalUpVoteList:
            {
                uiFirstTimeEquip.gameObject.SetActive(false);
                uiFirstTimeScan.gameObject.SetActive(false);
                uiFirstTimeEquipFinished.gameObject.SetActive(false);
                uiNormalProfile.gameObject.SetActive(false);
                uiNameEditRoot.gameObject.SetActive(false);
                uiShowNameText.text = "我收到的赞";

                break;
            }
        }


        if (SWDebugSettings.ProfileFaceExpressionEnable)
        {
            if (nowSceneType == ESWProfileSceneType.NormalProfile)
            {
                StartFaceExpression();
            }
            else
            {
                pauseFaceExpression();
            }
        }
    }
    #endregion
    #region ##UpVote

    /// <summary>
    /// Saves the current pose, then turns and moves the body to the upvote spot and plays "thumbup"
    /// once it arrives.
    /// </summary>
    public void SetToUpVoteShowPosition()
    {
        upvoteTmpPos = profileObject.transform.localPosition;
        upvoteTmpRotation = profileObject.transform.localEulerAngles;
        profileObject.transform.DOLocalRotate(new Vector3(0, 180, 0), upvoteShowAnimDuration);
        profileObject.transform.DOLocalMove(new Vector3(0.5f, 0.099f, 10.02f), upvoteShowAnimDuration).OnComplete(() =>
        {
            Animator curAnimator = profileObject.GetComponent<Animator>();
            curAnimator.Play("thumbup");
            curAnimator.SetBool("default", false);
        });
    }

    /// <summary>
    /// Moves the body back to the saved upvote position, then returns the animator to Default.
    /// </summary>
    public void RestoreOiginShowPosition()
    {
        profileObject.transform.DOLocalMove(upvoteTmpPos, upvoteShowAnimDuration).OnComplete(() =>
        {
            Animator curAnimator = profileObject.GetComponent<Animator>();
            curAnimator.Play("Default");
            curAnimator.SetBool("default", true);
        });
    }

    #endregion

    #region ##Utils

    /// <summary>
    /// 移动到新的位置并旋转到指定的角度
    /// </summary>
    private void p_profileObjMoveAndRot(Vector3 newPos, Vector3 newRot, float duration)
    {
        if (profileObject != null)
        {
            profileObject.transform.DOLocalMove(newPos, duration);
            profileObject.transform.DOLocalRotate(newRot, duration);
        }
    }

    #endregion

    #region UnityCallback

    /// <summary>
    /// Stores the flag so later profile updates apply it. Enabling sets the talk animation
    /// controller; disabling clears blend shapes and stops blinking. Either way, the Default state
    /// is played and evaluated with Update(0) before the animator is switched, so the body is left
    /// in its default pose.
    /// </summary>
    public void EnableAnimator(bool enableAnimator)
    {
        enableAnimator_forTest = enableAnimator;
        if (profileObject != null)
        {
            Animator anim = profileObject.GetComponent<Animator>();
            if (enableAnimator)
            {
                // 根据当前的状态播放不同的动画
                anim.runtimeAnimatorController = SWUtility.GetTalkAnimationController();
            }
            else
            {

                TalkMember tm = profileObject.GetComponent<TalkMember>();
                tm.ClearAllBlendShapes();
                tm.StartControlEyeBlink(false);
            }

            anim.Play("Default", 0);
            anim.Update(0);
            anim.enabled = enableAnimator;
        }
        
    }

    #endregion

    #region 父类回调
    public override void WillEnterScene()
    {
        // Coming back from the upvote list only refreshes the counts and the type panel and keeps
        // the current state.
        base.WillEnterScene();
        SWLogUtil.Info(String.Format("{0} WillEnterScene:{1}", TAG, nowSceneType));
        if (nowSceneType == ESWProfileSceneType.NormalUpVoteList)
        {//由我收到的赞界面回退会，没有其他事件刷新列表
            UpdateUpTotalCnt();
            if (SWDebugSettings.EquipUseCloud)
            {
                UpdateEquipmentTypePanelFromCloud();
            }
            else
            {
                UpdateEquipmentSheetPanel();
            }
            return;
        }
        // A body must exist before the self profile is loaded. The boy is the default and may be
        // swapped for the girl by the profile update.
        if (profileObject == null)
        {
            initGameObjects(true);
            profileObject = boyObject;
            positionBeforeEquip = boyObject.transform.localPosition;
            rotationBeforeEquip = boyObject.transform.localRotation;
        }
        // The first entry shows the scan screen once; every later entry shows the normal profile.
        if (isFirstTimeEnterProfile)
        {//我的AR形象首次点击进入(开局需要点击进来)
            nowSceneType = ESWProfileSceneType.FirstTimeScan;
            isFirstTimeEnterProfile = false;
        }
        else
        {//回到Profile界面会永远到这里，(到Friend也会到这)
            nowSceneType = ESWProfileSceneType.NormalProfile;
        }

        if (pmb == null)
        {
            initGameObjects(true);
            profileObject = boyObject;
            pmb = boyObject.GetComponent<ProfileManBehaviour>();
        }
        // Refresh order: counts, equipment sheet, self profile (body, name, equipment), then UI
        // for the chosen state.
        UpdateUpTotalCnt();
        FetchEquipmentSheetData();
        UpdateProfileInfoWithTalkMember(SWDataAdapterUtil.GetSelfTalkMember());
        UpdateUIBySceneType();
    }

    public override void WillExitScene()
    {
        // Stops any recording and face tracking, closes the dress-up panel if open, and clears
        // generated toggles and the unused body. The current body is kept for the next entry.
        base.WillExitScene();
        SWLogUtil.Info(string.Format("{0} WillExitScene:{1},nowSceneType:{2}", TAG, startcapture, nowSceneType));
        if (startcapture)
        {
            StopCapture();
        }
        if (SWDebugSettings.ProfileFaceExpressionEnable)
        {
            StopFaceExpression();
        }
        positionBeforeEquip = personDefaultPosition;
        rotationBeforeEquip = personDefaultRotation;
        if (isEquipting)
        {
            ShowEquipmentSheetPanel(false);
        }
        clearGameObjects();
    }

    public override void AfterEnterScene()
    {
        base.AfterEnterScene();

        SWLogUtil.Info(string.Format("{0} AfterEnterScene:{1}", TAG, nowSceneType));
        // Captures a static profile image when none is saved yet for the user's uuid.
        TalkMember curSelfProfile = SWDataAdapterUtil.GetSelfTalkMember();
        if (null == curSelfProfile)
        {
            return;
        }
        string profilePath = SWFilePathUtil.PathForSelfProfileImage(curSelfProfile.memberUuid.ToString());
        string headPath = SWServiceManager.getInstance().UserDataService.GetUserSnapScreenHeadImgPath(curSelfProfile.memberUuid,
            (int)EMTalkMemberPhotoSize.MemberPhotoBig);
        if (!File.Exists(profilePath))
        {
            _captureStaticSnap();
        }
    }

    /// <summary>
    /// Repeats the enter-time refresh without changing nowSceneType.
    /// </summary>
    public override void OnSceneResumed()
    {
        base.OnSceneResumed();
        SWLogUtil.Info(String.Format("{0} OnSceneResumed:{1}", TAG, nowSceneType));
        UpdateUpTotalCnt();
        FetchEquipmentSheetData();
        UpdateProfileInfoWithTalkMember(SWDataAdapterUtil.GetSelfTalkMember());
        UpdateUIBySceneType();
    }

    #endregion

    private void _autoGenFace()
    {
        TextEditor editor = new TextEditor();
        editor.Paste();
        string cmdText = editor.text;
        if (cmdText.Length > 2048)
        {
            return;
        }
        SWLogUtil.Debug("autoGenCmd: " + cmdText);
        if (cmdText.IndexOf("AUTO_FACE_GEN_CMD") != 0)
        {
            return;
        }

        string workDir = string.Empty;
        string cmd = string.Empty;
        string dataFolder = string.Empty;
        string featureName = string.Empty;
        try
        {
            string[] parts = cmdText.Split('#');
            foreach (string part in parts)
            {
                string item = part.Trim();
                int valueIndex = item.IndexOf("=");
                if (valueIndex < 0 || valueIndex == item.Length - 1)
                {
                    continue;
                }
                valueIndex++;
                if (item.IndexOf("cmd") == 0)
                {
                    cmd = item.Substring(valueIndex).Trim();
                }
                else if (item.IndexOf("datafolder") == 0)
                {
                    dataFolder = item.Substring(valueIndex).Trim();
                }
                else if (item.IndexOf("featurename") == 0)
                {
                    featureName = item.Substring(valueIndex).Trim();
                }
                else if (item.IndexOf("workdir") == 0)
                {
                    workDir = item.Substring(valueIndex).Trim();
                }
            }
        }
        catch (Exception e)
        {
            SWLogUtil.Debug("cmd error! excpetion=" + e.Message + ", cmd=" + cmdText);
            return;
        }

        if (workDir.Length == 0 || cmd.Length == 0 || dataFolder.Length == 0 || featureName.Length == 0)
        {
            SWLogUtil.Debug("cmd parse fail!, cmd=" + cmdText);
            return;
        }

        cmd = cmd + " -f" + featureName;
        SWLogUtil.Debug("exec cmd: " + cmd);
        _processCmd(cmd, workDir);

        string headPath = dataFolder + "/head_uv_" + featureName + ".jpg";
        string faceJsonPath = dataFolder + "/facejson_" + featureName + ".json";
        string bodyColorPath = dataFolder + "/bodycolor_" + featureName + ".json";
        if (!File.Exists(headPath) || !File.Exists(faceJsonPath) || !File.Exists(bodyColorPath))
        {
            SWLogUtil.Debug("featureName path not exist: " + featureName);
            return;
        }

        string faceJson = string.Empty;
        string bodyColor = string.Empty;
        try
        {
            faceJson = File.ReadAllText(faceJsonPath);
            bodyColor = File.ReadAllText(bodyColorPath);
        }
        catch (Exception e)
        {
            SWLogUtil.Debug(" read faceJsonPath error: feature:" + featureName + ", error:" + e.Message);
            return;
        }

        SWLogUtil.Debug("_switchUIToAvatar: " + featureName + ", faceJson:" + faceJson + ", bodyColor:" + bodyColor);
        TalkMember tm = new TalkMember();
        tm.memberUuid = 0;
        tm.memberName = "capture_test_data";
        if (cmd.IndexOf("female") >= 0)
        {
            tm.modelName = "girl0";
        }
        else
        {
            tm.modelName = "boy0";
        }
        tm.textureUrl = "{\"head\":\"" + headPath + "\"}";
        tm.bigTextureUrl = tm.textureUrl;
        tm.faceJsonString = faceJson;
        tm.bodyColorParamJson = bodyColor;
        UpdateProfileInfoWithTalkMember(tm);
    }

    private bool _processCmd(string cmd, string workingDirectory)
    {
        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo("/bin/bash");
        if (workingDirectory.Length > 0)
        {
            startInfo.WorkingDirectory = workingDirectory;
        }
        startInfo.Arguments = cmd;
        startInfo.UseShellExecute = false;
        startInfo.CreateNoWindow = true;
        startInfo.RedirectStandardInput = true;
        startInfo.RedirectStandardOutput = true;
        startInfo.RedirectStandardError = true;
        startInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
        startInfo.StandardErrorEncoding = System.Text.Encoding.UTF8;

        System.Diagnostics.Process process = new System.Diagnostics.Process();
        process.StartInfo = startInfo;
        process.Start();
        SWLogUtil.Debug("begin execute: " + startInfo.Arguments);
        string output = process.StandardOutput.ReadLine();
        SWLogUtil.Debug("end excute");
        process.WaitForExit();
        process.Close();
        return true;
    }

    public override void OnAndroidBackClick()
    {
        // Back on Android closes the innermost layer first: finish dressing, then the upvote list,
        // then the action menu, and only then leaves the profile. Unity is also closed if leaving
        // lands on the main scene.
        SWLogUtil.Debug("------------KT isEquipting-------------==" + isEquipting.ToString());
        if (isEquipting)
        {
            OnClickEquipFinishedBtn();
        }
        else if (nowSceneType == ESWProfileSceneType.NormalUpVoteList)
        {
            ShowUpVoteSheetPanel(false);
        }
        else if (isShowActionPanel)
        {
            ShowActionPanel(false);
        }
        else
        {
            OnNormalProfileClickBackBtn();
            if (WXCCameraManager.currentType == SWAppSceneType.MainScene)
            {
                SWDataAdapterUtil.CloseUnity(null);
            }
        }
    }

    /// <summary>
    /// Running already: nothing. On but paused: resume. Otherwise start the engine after the
    /// current frame through a coroutine that StopFaceExpression can cancel.
    /// </summary>
    public void StartFaceExpression()
    {
        SWLogUtil.Info(String.Format("{0} StartFaceExpression:{1},isFaceExpressionPaused:{2}", TAG, isFaceExpressionOn, isFaceExpressionPaused));
        if (isFaceExpressionOn && !isFaceExpressionPaused)
        {
            return;
        }
        if (isFaceExpressionOn && isFaceExpressionPaused)
        {
            resumeFaceExpression();
            return;
        }

        faceExpressionCoroutine = StartCoroutine(asyncStartFaceExpressionEngine());
    }

    /// <summary>
    /// Waits one frame, then starts tracking only in the normal profile state of the profile edit
    /// scene; otherwise it only logs. Init runs on the dispatch thread and re-checks
    /// isFaceExpressionOn, so a stop that lands before the task runs skips the init. The front
    /// camera starts in face expression mode.
    /// </summary>
    IEnumerator asyncStartFaceExpressionEngine()
    {
        yield return new WaitForEndOfFrame();
        if (nowSceneType == ESWProfileSceneType.NormalProfile && WXCCameraManager.currentType == SWAppSceneType.ProfileEdit)//只有当中间进入profile界面才开启
        {
            if (!isFaceExpressionOn)
            {
                isFaceExpressionOn = true;
                SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.DispatchThread,
                    delegate { 
                        if (isFaceExpressionOn)
                        {
                            SWFacePlus.Init("RealTimeTracking");
                            SWFacePlus.SetRealtimeLocalExpressionDetectedCallback(onLocalFaceExpressionDetectResultCallback);
                        } });
                SWTalkDataAdapter.StartTalkVideoDevice(Em_VideoOpenModel.E_OpenModel_ProfileFaceExpression, Em_VideoCameraType.E_Camera_Front);
            }
            else if (isFaceExpressionPaused)
            {
                isFaceExpressionOn = true;
                if (isLowerGenerationDevices())
                {
                    SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.DispatchThread,
                        delegate {
                            if (isFaceExpressionOn)
                            {
                                SWFacePlus.Init("RealTimeTracking");
                                SWFacePlus.SetRealtimeLocalExpressionDetectedCallback(onLocalFaceExpressionDetectResultCallback);
                            } });
                }
                SWTalkDataAdapter.ResumeTalkVideoDevice(Em_VideoOpenModel.E_OpenModel_ProfileFaceExpression, Em_VideoCameraType.E_Camera_Front);
            }
            // The callback is registered and the flags marked running and not paused whichever
            // branch ran above.
            SWFacePlus.SetRealtimeLocalExpressionDetectedCallback(onLocalFaceExpressionDetectResultCallback);
            isFaceExpressionOn = true;
            isFaceExpressionPaused = false;
        } 
        else
        {
            SWLogUtil.Error(String.Format("{0} StartFaceExpression:nowSceneType={1},currentScene={2}", TAG, nowSceneType, WXCCameraManager.currentType));
        }
    }

    /// <summary>
    /// Only acts while tracking is on. It cancels a pending start, stops the camera, resets the
    /// face and marks tracking off. Teardown is queued on the dispatch thread and runs only if
    /// tracking is still off by then, so a quick restart skips it.
    /// </summary>
    public void StopFaceExpression()
    {
        SWLogUtil.Info(String.Format("{0} StopFaceExpression:{1}", TAG, isFaceExpressionOn));
        if (!isFaceExpressionOn)
        {
            return;
        }
        if (faceExpressionCoroutine != null)
        {
            StopCoroutine(faceExpressionCoroutine);
            faceExpressionCoroutine = null;
        }
        SWTalkDataAdapter.StopTalkVideoDevice();
        retsetSelfProfileBlendShapes();
        isFaceExpressionOn = false;
        isFaceExpressionPaused = false;
        SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.DispatchThread,
            delegate {
                if (!isFaceExpressionOn)
                {
                    SWFacePlus.Teardown();
                }
            });
    }

    /// <summary>
    /// Only resumes in the normal profile state. The camera is resumed if paused, the callback
    /// registered again, and the paused flag cleared.
    /// </summary>
    private void resumeFaceExpression()
    {
        SWLogUtil.Info(String.Format("{0} resumeFaceExpression:{1}, isFaceExpressionPaused={2}", TAG, isFaceExpressionOn, isFaceExpressionPaused));
        if (nowSceneType == ESWProfileSceneType.NormalProfile)
        {//只有当中间进入profile界面才开启
            if (isFaceExpressionOn && isFaceExpressionPaused)
            {
                SWTalkDataAdapter.ResumeTalkVideoDevice(Em_VideoOpenModel.E_OpenModel_ProfileFaceExpression, Em_VideoCameraType.E_Camera_Front);
            }
            SWFacePlus.SetRealtimeLocalExpressionDetectedCallback(onLocalFaceExpressionDetectResultCallback);
            isFaceExpressionPaused = false;
            if (isLowerGenerationDevices())
            {
                SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.DispatchThread,
                    delegate {
                        if (isFaceExpressionOn)
                        {
                            SWFacePlus.Init("RealTimeTracking");
                            SWFacePlus.SetRealtimeLocalExpressionDetectedCallback(onLocalFaceExpressionDetectResultCallback);
                        } 
                    });
            }
        }
        else
        {
            SWLogUtil.Error(String.Format("{0} resumeFaceExpression:nowSceneType={1}", TAG, nowSceneType));
        }
    }

    /// <summary>
    /// Only pauses while running and not already paused. The callback is removed before the camera
    /// pauses so no further frames reach the avatar, and the face is reset to neutral.
    /// </summary>
    private void pauseFaceExpression()
    {
        SWLogUtil.Info(String.Format("{0} PauseFaceExpression:{1},isFaceExpressionPaused:{2}", TAG, isFaceExpressionOn, isFaceExpressionPaused));
        if (!isFaceExpressionOn)
        {
            return;
        }
        if (isFaceExpressionPaused)
        {
            return;
        }
        SWFacePlus.SetRealtimeLocalExpressionDetectedCallback(null);
        SWTalkDataAdapter.PauseTalkVideoDevice();
        retsetSelfProfileBlendShapes();
        isFaceExpressionPaused = true;

        if (isLowerGenerationDevices())
        {
            SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.DispatchThread,
                delegate {
                    if (isFaceExpressionPaused)
                    {
                        SWFacePlus.Teardown();
                    }
                });
        }
    }

    private bool isLowerGenerationDevices()
    {
        return false;
    }

    /// <summary>
    /// Stops real-time expression playback on the body and clears its blend shapes, leaving a
    /// neutral face.
    /// </summary>
    private void retsetSelfProfileBlendShapes()
    {
        TalkMember tm = getProfileTalkMember();
        if (tm != null)
        {
            SWFacePlusController fc = tm.GetComponent<SWFacePlusController>();
            if (fc != null)
            {
                fc.StopRealTimePlaying();
            }
            if (profileObject != null)
            {
                tm.ClearAllBlendShapes();
            }
        }
    }

    #region FaceExpress Callback

    /// <summary>
    /// Frames are dropped when there is no data, no channels, no body, or while dressing; otherwise
    /// they are applied to the body by its member uuid.
    /// </summary>
    private void onLocalFaceExpressionDetectResultCallback(float[] data, int errorcode)
    {
        int ChannelCount = SWFacePlus.ChannelCount;
        TalkMember profileTm = getProfileTalkMember();
        if (data == null || ChannelCount < 1 || profileTm == null || isEquipting)
        {
            return;
        }
        SWFacePlus.ApplyRealtimeFaceExpression(profileTm.memberUuid, data, errorcode);
    }
    #endregion
    #region ScanFaceResult Callback
    /// <summary>
    /// Passes both body slots to the config manager, one of which is normally null after
    /// initGameObjects. It then reapplies the facial contour extra node from the current member's
    /// face JSON.
    /// </summary>
    public void onAvatarConfigChanged()
    {
        SWLogUtil.Info(String.Format("profileController onAvatarConfigChanged: boyObject:{0},  girlObject:{1}", (boyObject!=null).ToString(), (girlObject!=null).ToString()));
        SWFaceAvatarConfigMgr.sharedInstance().refreshCurrConfigToAvataForDelegate(boyObject, true);
        SWFaceAvatarConfigMgr.sharedInstance().refreshCurrConfigToAvataForDelegate(girlObject, false);
        retsetProfileFaceJsonExtraNode();
    }
    private void retsetProfileFaceJsonExtraNode()
    {
        TalkMember tm = getProfileTalkMember();
        if (tm != null && profileObject != null)
        {
            PersonManage.GetInstance().setPersonFacialContourExtraNode(profileObject, tm.modelName, tm.faceJsonString);
        }
    }

    /// <summary>
    /// Returns the TalkMember on the current body, or null when no body exists.
    /// </summary>
    private TalkMember getProfileTalkMember()
    {
        TalkMember tm = null;
        if (profileObject != null)
        {
            tm = profileObject.GetComponent<TalkMember>();
        }

        return tm;
    }
    #endregion
}
