/*
 * Shows another user's profile as a 3D avatar with touch controls, plus their name and a thumbs-up
 * count. Entering or resuming the scene runs doEnterScene. It makes sure an avatar exists, copies
 * ShowTalkMember into a ProfileInfo, picks the boy or girl body from the model name, applies
 * equipment and asks the native side for the vote count. One finger spins the avatar and two
 * fingers drag or zoom it. The back and exit handlers fill OnSceneClosed with callbacks that lead
 * to the friends list or close Unity, and clearGameObjects then destroys the avatar.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using EldeBex;
using MITEVEX.Common;
using MITEVEX.App.UIAdapter;
using SimpleJSON;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Singleton scene controller. GetInstance creates the instance on first use, and OnDestroy clears
/// it.
/// </summary>
public class FriendProfileSceneController : SWBaseSceneController
{
    
    /// <summary>
    /// Label for the other user's name, after SetShowName filters it.
    /// </summary>
    public Text uiShowNameText;

    /// <summary>
    /// Only one of boyObject and girlObject stays alive. initGameObjects destroys the other body
    /// whenever it activates one.
    /// </summary>
    private GameObject boyObject;
    private GameObject girlObject;

    /// <summary>
    /// Behaviour on the current avatar. UpdateEquipmentInfo dresses its gameObject, so it must
    /// point at the new body before equipment is applied.
    /// </summary>
    private ProfileManBehaviour pmb;
    /// <summary>
    /// The avatar that gestures act on. It refers to the same object as boyObject or girlObject.
    /// </summary>
    private GameObject profileObject;

	/// <summary>
	/// Member loaded on each scene entry. onCallFriendBtnClick also copies it to start a call.
	/// </summary>
	private TalkMember mShowTalkMember;
    
    //for thumbs ups
    public Text uiUpCntText;
    /// <summary>
    /// Set by UpdateProfileInfo. The vote handlers read its uuid directly, so they expect a profile
    /// to have been loaded first.
    /// </summary>
    private ProfileInfo profileInfo;
    
    /// <summary>
    /// Heart graphic that switchHeartOn moves: raised to y 15 when on, back to 0 when off.
    /// </summary>
    public RectTransform uiRedHeartRect;

    private bool canClickUp = false;
    /// <summary>
    /// Parent for the floating "+1" tips that showTips creates.
    /// </summary>
    public GameObject uiUpBtnObj;
    public Transform uiMessagePanel;

    /// <summary>
    /// Member under the finger when the touch began. A tap counts only if the touch ends over that
    /// same member.
    /// </summary>
    private TalkMember hitMember;

    /// <summary>
    /// Read once by WillExitScene and then cleared.
    /// </summary>
    public bool shouldReturnFriends;
    public bool isFromFriendsList;

    /// <summary>
    /// When set, the back button pops this scene instead of closing it.
    /// </summary>
    public bool isFromFirstProfile;

    /// <summary>
    /// Last finger position, used on Android to compute movement instead of deltaPosition. Zero
    /// means no stored touch.
    /// </summary>
    private Vector2 androidInitPosition = Vector2.zero;
    /// <summary>
    /// 默认浪态形象位置
    /// </summary>
    private Vector3 personDefaultPosition = new Vector3(0f, 0.33f, 8.66f);
    /// <summary>
    /// 默认浪态形象角度
    /// </summary>
    private Quaternion personDefaultRotation = Quaternion.Euler(new Vector3(-0.2f, 180f, 0f));
    /// <summary>
    /// 滑动速度
    /// </summary>
    private float moveSpeed = 0.05f;
    /// <summary>
    /// 缩放速度
    /// </summary>
    private float scaleSpeed = 0.1f;
    /// <summary>
    /// 距离2D界面远平面
    /// </summary>
    private float nearClip = 4f;
    /// <summary>
    /// 距离2D界面近平面
    /// </summary>
    private float farClip = 8.66f;
    /// <summary>
    /// Finger distance at the start of a pinch. -1 means no baseline yet, so the first pinch frame
    /// only records it.
    /// </summary>
    private float lastDistance = -1;

    /// <summary>
    /// Camera of this scene, fetched in Start. Used for ray and viewport checks.
    /// </summary>
    private Camera profileCam;

    /// <summary>
    /// Realtime of the last accepted thumbs-up, used to ignore clicks less than a second apart.
    /// </summary>
    private float lastUpBtnClickTime;
    /// <summary>
    /// NaN until the count first exceeds 999. It then holds the text's original x so a smaller
    /// count can put it back.
    /// </summary>
    private float upCntTextX = float.NaN;

    /// <summary>
    /// Cleared in OnDestroy so the next GetInstance builds a new controller.
    /// </summary>
    private static FriendProfileSceneController instance;
    private static string TAG = "[FriendProfileSceneController]";

    public static FriendProfileSceneController GetInstance()
    {
        if (instance == null)
        {
            instance = InitInstance<FriendProfileSceneController>();
        }
        return instance;
    }

    public TalkMember ShowTalkMember
    {
        get
        {
            return mShowTalkMember;
        }
        set
        {
            mShowTalkMember = value;
        }
    }

    /// <summary>
    /// Drops the static reference so it does not point at a destroyed controller.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        profileCam = WXCCameraManager.getCameraByType(SWAppSceneType.FriendProfile);
    }

    /// <summary>
    /// Builds the body for the wanted gender once and reuses it, then destroys the other gender's
    /// body. Unity destroyed objects compare equal to null, so a later switch back builds a fresh
    /// one.
    /// </summary>
    private void initGameObjects(bool isInitBoy)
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
                DestroyObject(girlObject);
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
                DestroyObject(boyObject);
            }
        }
    }

    /// <summary>
    /// profileObject aliases one of the bodies. The boy is skipped when it is the profile object,
    /// because the last block destroys that object. Nulling profileObject makes doEnterScene
    /// rebuild an avatar next time.
    /// </summary>
    private void clearGameObjects()
    {
        if (girlObject != null)
        {
            girlObject.SetActive(false);
            DestroyObject(girlObject);
        }
        if (boyObject != null && boyObject != profileObject)
        {
            boyObject.SetActive(false);
            DestroyObject(boyObject);
        }
        if (profileObject != null)
        {
            profileObject.SetActive(false);
            DestroyObject(profileObject);
            profileObject = null;
        }
    }

    /// <summary>
    /// A name containing "girl" clones the girl template and anything else clones the boy template.
    /// Returns null when no template body is available.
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

        if(go!=null)
        {
            GameObject profileGameObject = Instantiate(go);
            
            profileGameObject.SetActive(true);
            // Putting the clone on the ProfileScene layer lets the profile camera and the
            // FingerOnMember lookup with that layer name see it.
            SWUtility.ChangeLayer(profileGameObject, LayerMask.NameToLayer("ProfileScene"));
            profileGameObject.transform.SetParent(transform.parent);
            profileGameObject.transform.localPosition = personDefaultPosition;
            profileGameObject.transform.localRotation = personDefaultRotation;
            
            // Behaviours are added only when the template lacks them, so a clone never carries
            // duplicates.
            if (profileGameObject.GetComponent<ProfileManBehaviour>() == null)
            {
                profileGameObject.AddComponent<ProfileManBehaviour>();
            }
            if (profileGameObject.GetComponent<ProfileAnimationController>() == null)
            {
                profileGameObject.AddComponent<ProfileAnimationController>();
            }
            // Returned inactive; initGameObjects activates the chosen body.
            profileGameObject.SetActive(false);
            return profileGameObject;
        }
        return null;
    }

    /// <summary>
    /// True when any event-system raycaster hits something at the point. Update uses this to keep
    /// touches on UI from moving the avatar.
    /// </summary>
    public bool IsPointerOverUIObject(Vector2 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Turns touches into avatar gestures, only while this scene's camera is current.
    /// </summary>
    void Update()
    {
        // Runs before the scene check, so the test key works from any scene.
        TestOnMac();
        if (WXCCameraManager.currentType != SWAppSceneType.FriendProfile)
        {
            return;
        }
        // Only the first touch is tested against UI. Any frame without a usable touch falls to the
        // else branch and drops the pinch baseline.
        if (Input.touchCount > 0 && !(IsPointerOverUIObject(Input.GetTouch(0).position)))
        {
            if (profileObject != null)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Moved)
                    {
                        // Android rotation uses the change since the stored position, with a full
                        // screen-width drag giving 720 degrees. Example: on a 1080 px screen, a
                        // 540 px drag to the right rotates -360 degrees about y.
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            profileObject.transform.Rotate(0f, -(touch.position - androidInitPosition).x * 720f / Screen.width, 0f);
                            androidInitPosition = touch.position;
                        }
                        else
                        {
                            // Other platforms scale the frame's own delta by deltaTime and 20.
                            profileObject.transform.Rotate(0f, -touch.deltaPosition.x * touch.deltaTime * 20f, 0f);
                        }
                    }
                    else
                    {
                        // Records the member and position when the touch begins, so the end phase
                        // can test for a tap.
                        if (Input.GetTouch(0).phase == TouchPhase.Began)
                        {
                            hitMember = SWUtility.FingerOnMember(touch.position, "ProfileScene");
                            androidInitPosition = touch.position;
                        }
                        else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                        {
                            if (hitMember != null && (hitMember == SWUtility.FingerOnMember(touch.position, "ProfileScene")))
                            {
                                OnHitTalkMember(hitMember);
                            }
                            androidInitPosition = Vector2.zero;
                        }
                    }
                    // Any one-finger frame resets the pinch so a later two-finger gesture starts a
                    // new baseline.
                    lastDistance = -1;

                }
                else if (Input.touchCount == 2)
                {
                    // Dropping the member means lifting fingers after a two-finger gesture is
                    // never taken as a tap.
                    hitMember = null;
                    Touch touch0 = Input.GetTouch(0);
                    Touch touch1 = Input.GetTouch(1);

                    if (touch0.phase == TouchPhase.Began)
                    {
                        androidInitPosition = touch0.position;
                    }
                    if (touch0.phase == TouchPhase.Ended)
                    {
                        androidInitPosition = Vector2.zero;
                    }
                    // On the frame touch0 begins, lastPosition equals its position, so the Android
                    // drag offset is zero that frame.
                    Vector2 lastPosition = androidInitPosition;
                    androidInitPosition = touch0.position;
                    //filter the action
                    if (touch0.deltaPosition.x * touch1.deltaPosition.x + touch0.deltaPosition.y * touch1.deltaPosition.y > 0)
                    {
                        //drag

                        Vector3 lastPos = profileObject.transform.position;
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            // Offset is screen pixels times deltaTime times moveSpeed 0.05.
                            // Example: 100 px at deltaTime 0.02 moves 0.1 units.
                            float offx = (touch0.position.x - lastPosition.x) * Time.deltaTime * moveSpeed;
                            float offy = (touch0.position.y - lastPosition.y) * Time.deltaTime * moveSpeed;
                            profileObject.transform.position += new Vector3(offx, offy, 0);
                        }
                        else
                        {
                            profileObject.transform.position += new Vector3(touch0.deltaPosition.x, touch0.deltaPosition.y, 0) * moveSpeed * Time.deltaTime;
                        }

                        // If the model centre leaves the 0..1 viewport rectangle, the move is
                        // undone so the avatar stays on screen.
                        Vector3 vp = profileCam.WorldToViewportPoint(profileObject.GetComponent<TalkMember>().GetModelCenter());
                        Rect viewportRect = new Rect(0, 0, 1, 1);
                        if (!viewportRect.Contains(vp))
                        {
                            profileObject.transform.position = lastPos;
                        }

                        lastDistance = -1;
                    }
                    else
                    {
                        //scale
                        float tempDis = Vector2.Distance(touch0.position, touch1.position);
                        // lastDistance is not refreshed after the first frame. Each frame's step
                        // is therefore proportional to the total change in spread since the pinch
                        // began.
                        if (lastDistance == -1)
                        {
                            lastDistance = tempDis;
                        }
                        else
                        {
                            // Example: fingers 100 px farther apart than the baseline, deltaTime
                            // 0.02 and scaleSpeed 0.1 give a step of 0.2.
                            float distance = (tempDis - lastDistance) * Time.deltaTime * scaleSpeed;

                            Vector3 vec0 = profileObject.transform.position;
                            Vector3 vec = profileObject.transform.position;
                            // Spreading the fingers moves the avatar against the camera ray
                            // through the fingers' midpoint, back toward the camera. This happens
                            // only while z is more than 0.1 beyond nearClip.
                            if (distance > 0 && profileObject.transform.position.z > nearClip + 0.1f)
                            {
                                Ray ray = profileCam.ScreenPointToRay((touch0.position + touch1.position) * 0.5f);
                                vec = profileObject.transform.position + new Vector3(-ray.direction.x, -ray.direction.y, -ray.direction.z) * distance;
                            }
                            else if (distance < 0 && profileObject.transform.position.z < farClip - 0.1f)
                            {
                                // Pinching in moves the avatar along the line from the default
                                // position to where it is now, scaled by the negative distance, so
                                // it heads back toward the default. At the default position this
                                // direction is zero and nothing moves.
                                Vector3 moveDir = (profileObject.transform.localPosition - personDefaultPosition).normalized;
                                vec = profileObject.transform.position + moveDir * distance;
                            }
                            // Depth always ends within nearClip 4 to farClip 8.66.
                            vec.z = Mathf.Clamp(vec.z, nearClip, farClip);
                            profileObject.transform.position = vec;

                            // As with dragging, a zoom that pushes the model centre out of the
                            // viewport is reverted.
                            Vector3 vp = profileCam.WorldToViewportPoint(profileObject.GetComponent<TalkMember>().GetModelCenter());
                            Rect viewportRect = new Rect(0, 0, 1, 1);
                            if (!viewportRect.Contains(vp))
                            {
                                profileObject.transform.position = vec0;
                            }
                        }
                    }
                }
                else if (Input.touchCount != 4)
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

    /// <summary>
    /// Plays the touch animation on the tapped member and reports the body click.
    /// </summary>
    private void OnHitTalkMember(TalkMember tm)
    {
        if (tm != null)
        {
            tm.AnimCtroller.doTouchAnimation();
            SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARBodyClick);
        }
    }

    /// <summary>
    /// Pressing L loads a fixed test member and pushes this scene, without the native side.
    /// </summary>
    private void TestOnMac()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            TalkMember tmtest = new TalkMember();
            tmtest.memberUuid = 1111;
            tmtest.memberName = "test";
            tmtest.modelName = "boy0";
            UpdateProfileInfoWithTalkMember(tmtest);
            WXCCameraManager.PushScene(SWAppSceneType.FriendProfile);
        }
    }

    /// <summary>
    /// Copies the member into a ProfileInfo, and UpdateProfileInfo picks and resets the body. The
    /// member is then given to the avatar's TalkMember component, if it has one. Equipment comes
    /// last so pmb already points at the chosen body.
    /// </summary>
    public void UpdateProfileInfoWithTalkMember(TalkMember tm)
    {
        if (tm == null)
        {
            return;
        }
        ProfileInfo pInfo = new ProfileInfo();
        pInfo.uuid = tm.memberUuid;
        pInfo.userName = tm.memberName;
        pInfo.modelName = tm.modelName;
        bool texExist = true;
        if (texExist)
        {
            pInfo.setHeadTextureURL(tm.bigTextureUrl);
            pInfo.setBodyColorParamJson(tm.bodyColorParamJson);
            pInfo.faceVertexJson = tm.faceJsonString;
        }
        UpdateProfileInfo(pInfo);

        if (profileObject != null)
        {
            TalkMember profileMember = profileObject.GetComponent<TalkMember>();
            if (profileMember != null)
            {
                profileMember.setInfo(tm);
            }
        }
        UpdateEquipmentInfo(tm.equipJsonInfo);
    }

    /// <summary>
    /// "girl0" selects the girl body and any other model name, such as "boy0", selects the boy. The
    /// body, pmb and profileObject are switched together. The pose is then reset so rotation or
    /// zoom from an earlier profile does not carry over.
    /// </summary>
    public void UpdateProfileInfo(ProfileInfo profileInfo)
    {
        if (profileInfo == null)
        {
            SWLogUtil.Error(string.Format("{0} UpdateProfileInfo:null", TAG));
            return;
        }

        this.profileInfo = profileInfo;
        SWLogUtil.Debug(TAG + "profile ModelName: " + profileInfo.modelName);
        if (profileInfo.modelName == "girl0")
        {
            initGameObjects(false);
            profileObject = girlObject;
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


        // This line reads profileObject without a null check, so a body must have been built.
        Animator animator = profileObject.GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = true;
        }
    }

    /// <summary>
    /// Walks every known equipment type key and applies each non-empty model name from the JSON to
    /// the current avatar. A null node changes nothing.
    /// </summary>
    public void UpdateEquipmentInfo(JSONNode jsonInfo)
    {
        if (jsonInfo == null)
        {
            return;
        }
        string[] equipTypeKeyList = SWKeyManager.GetEquipmentTypeKeys();
        foreach (string typeKey in equipTypeKeyList)
        {
            string modelName = jsonInfo[typeKey].Value;
            if (!string.IsNullOrEmpty(modelName))
            {
                SWLogUtil.Debug(TAG + " UpdateEquipmentInfo:" + typeKey + ", model name:" + modelName);
                ProfileManBehaviour.SetEquipmentWithTypeAndDetailCheckType(this.pmb.gameObject, typeKey, modelName);
            }
        }
    }
    

    /// <summary>
    /// Counts pushed for other users are ignored.
    /// </summary>
    public void UpdateOtherUpCnt(int uuid, int cnt)
    {
        if (uuid == this.profileInfo.uuid)
        {
            p_updateUpCnt(cnt);
        }
    }

    /// <summary>
    /// A count of 0 hides the number and lowers the heart. Counts above 999 are shown as "999+" and
    /// the text is moved to x = 2; a smaller count puts it back where it was.
    /// </summary>
    private void p_updateUpCnt(int cnt)
    {
        if (cnt == 0) // set hide
        {
            this.uiUpCntText.gameObject.SetActive(false);
            switchHeartOn(false);

        }
        else
        {
            this.uiUpCntText.gameObject.SetActive(true);
            switchHeartOn(true);
        }
        
        if (cnt > 999)
        {
            this.uiUpCntText.text = "999+";
            RectTransform rect = this.uiUpCntText.gameObject.GetComponent<RectTransform>();
            Vector2 pos = rect.anchoredPosition;
            // The original x is captured only the first time, so repeated "999+" updates do not
            // replace it with 2.
            if (float.IsNaN(upCntTextX))
                upCntTextX = pos.x;
            pos.x = 2;
            rect.anchoredPosition = pos;
        }
        else
        {
            this.uiUpCntText.text = cnt.ToString();
            if (!float.IsNaN(upCntTextX))
            {
                RectTransform rect = this.uiUpCntText.gameObject.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2(upCntTextX, rect.anchoredPosition.y);
            }
        }

    }

    /// <summary>
    /// Applies the name filter for this view before showing the name. A missing label is skipped.
    /// </summary>
    void SetShowName(string nameStr)
    {
        string str = SWUtility.NameFilter(nameStr, SWUtility.NameFiltType.FriendARName);
        if(uiShowNameText!=null)
        {
            uiShowNameText.text = str;
        }
    }

    /// <summary>
    /// With isFromFirstProfile set, this pops the scene and returns at once, leaving the callback,
    /// flags and avatar as they are. Otherwise it runs the pending OnSceneClosed callback, or
    /// closes Unity with a fade-out if none is set. It then clears the callback, the friends-list
    /// flag and the avatar.
    /// </summary>
    public void OnNormalProfileClickBackBtn()
    {
        if(isFromFirstProfile)
        {
            isFromFirstProfile = false;
            WXCCameraManager.PopScene();
            return;
        }
        else if (OnSceneClosed != null)
        {
            OnSceneClosed();
        }
        else
        {
            PRCMessageUiSwitchParam Switchmessage = new PRCMessageUiSwitchParam();
            Switchmessage.animType = EmSwitchAnimType.E_CloseFadeOut;
            SWDataAdapterUtil.CloseUnity(Switchmessage);

        }
        isFromFriendsList = false;

        OnSceneClosed = null;
        clearGameObjects();
    }

    /// <summary>
    /// Stops if the local user's 3D talk profile check fails. The talk scene's close callback
    /// brings the camera back to this profile. The call gets a copy of the shown member. If the
    /// call cannot start, the callback is removed again.
    /// </summary>
    public void onCallFriendBtnClick()
    {
        bool ret = SWDataAdapterUtil.CheckAndSetupSelf3DTalkProfile(false, CheckSelf3DTalkFromType.Normal);
        if (!ret)
        {
            return;
        }
        SWLogUtil.Info(string.Format("onCallFriendBtnClick isFromFriendsList:{0}", isFromFriendsList));
        TalkSceneController.GetInstance().OnSceneClosed = delegate()
        {
            SWLogUtil.Info(string.Format("onCallFriendBtnClick OnSceneClosed:[Talk],isFromFriendsList:{0}", isFromFriendsList));
            WXCCameraManager.ChangeCamera(SWAppSceneType.FriendProfile, true);
        };

        TalkMember tm = new TalkMember();
        tm.CopyInfo(mShowTalkMember);

        TalkMemberManager tmm = TalkMemberManager.GetInstance();
        List<TalkMember> tList = new List<TalkMember>();
        tList.Add(tm);
        bool startOk = tmm.StartVoip(tList, true);
        if (!startOk)
        {
            TalkSceneController.GetInstance().OnSceneClosed = null;
        }

    }

    /// <summary>
    /// The macOS editor only animates the heart. Elsewhere, clicks less than a second apart in
    /// realtime are dropped. Example: last accepted at 10.2 s, a click at 10.9 s is ignored and one
    /// at 11.3 s is accepted.
    /// </summary>
    public void onThumbUpsBtnClick()
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            switchHeartOn(true);
            return;
        }
        
        float now = Time.realtimeSinceStartup;
        float diff = now - lastUpBtnClickTime;

        if (diff < 1.0f) { return; }
        lastUpBtnClickTime = now;
        SWLogUtil.Info("onThumbUpsBtnClick " + diff.ToString());

        SWLogUtil.Info("onThumbUpsBtnClick");
        int uuid = this.profileInfo.uuid;
        // If the native side allows it, the vote is sent and shown locally at once; otherwise the
        // native "cannot vote" message is shown. Both paths then run the self-profile check and
        // the click report.
        if (judgeCanUpUuid())
        {
            RPCMessageInt param = new RPCMessageInt();
            param.paraInt = uuid;
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_UpVote_U2N_UpVoteOther, param);
            showTips();
        }
        else 
        {
            showMessagePanel();
            SWLogUtil.Info("onThumbUpsBtnClick can not click");
        }
        
        SWDataAdapterUtil.CheckAndSetupSelf3DTalkProfile(false, CheckSelf3DTalkFromType.UpVote);
        SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARLikeClick);
    }

    /// <summary>
    /// Hides the message panel when its OK button is pressed.
    /// </summary>
    public void onMessageOkClick()
    {
        this.uiMessagePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies only to the shown user. The heart is raised when on is false and lowered when it is
    /// true.
    /// </summary>
    public void updateUpBtnState(int uuid, bool on)
    {
        if (uuid == this.profileInfo.uuid)
        {
            switchHeartOn(!on);
        }
    }

    /// <summary>
    /// Clones the tip prefab under the up button at y 40. It then floats the tip to y 75 while
    /// fading it out over 0.5 s and destroys it at the end.
    /// </summary>
    private void showTips()
    {
        float duration = 0.5f;
        Text tipsPre = Resources.Load<Text>("UIPrefab/Profile/UpTipsText");
        Text tips = Instantiate(tipsPre);
        RectTransform rect = tips.GetComponent<RectTransform>();
        rect.SetParent(this.uiUpBtnObj.transform);
        rect.sizeDelta = new Vector2(171, 73);
        rect.anchoredPosition3D = new Vector3(0, 40, 0);
        rect.localScale = Vector3.one;

        CanvasGroup canvasGroup = tips.GetComponent<CanvasGroup>();        
        rect.DOAnchorPosY(75, duration);
        canvasGroup.DOFade(0, duration).OnComplete(() => 
        {
            GameObject.Destroy(rect.gameObject);
        });

        // Adds one to the shown count without waiting for the native side. A count of 0 still
        // leaves the text "0", so it parses. Example: "999" becomes 1000, which shows as "999+".
        // After that the text is no longer incremented.
        if (this.uiUpCntText.text != "999+")
        {
            int cnt = int.Parse(uiUpCntText.text);
            p_updateUpCnt(cnt + 1);
        }
    }

    /// <summary>
    /// Does not touch uiMessagePanel; it only asks the native side to show the message.
    /// </summary>
    private void showMessagePanel()
    {
        SWLogUtil.Info("showMessagePanel");
        SWNativeCaller.SendMsg(EmRpcCmd.Cmd_UpVote_U2N_ShowCannotUp);
    }

    private void UpdateUIBySceneType()
    {
        uiShowNameText.gameObject.SetActive(true);

    }

    /// <summary>
    /// Asks the native side for the count and waits for the reply. With no profile or no result the
    /// display is unchanged. A reply that does not deserialize shows 0.
    /// </summary>
    private void updateUpCnt()
    {
        SWLogUtil.Info("updateUpCnt");
        RPCMessageInt param = new RPCMessageInt();
        if (profileInfo == null)
        {
            SWLogUtil.Info("updateUpCnt friend profile null");
            return;
        }
        param.paraInt = profileInfo.uuid;
        PRCMessageResult result = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_UpVote_U2N_GetOtherNum, param);
        if (result != null)
        {
            RPCMessageInt rst = SWProtoUtil.Deserialize<RPCMessageInt>(result.data);
            int cnt = rst == null ? 0 : rst.paraInt;
            p_updateUpCnt(cnt);
        }
    }

    /// <summary>
    /// No native result counts as allowed. A result that does not deserialize counts as not
    /// allowed.
    /// </summary>
    private bool judgeCanUpUuid()
    {
        int uuid = this.profileInfo.uuid;
        RPCMessageInt param = new RPCMessageInt();
        param.paraInt = uuid;
        PRCMessageResult result = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_UpVote_U2N_JudgeOther, param);
        bool canUp = true;
        if (result != null)
        {
            RPCMessageBool rst = SWProtoUtil.Deserialize<RPCMessageBool>(result.data);
            canUp = rst == null ? false : rst.paraBool;
        }
        return canUp;
    }

    /// <summary>
    /// Tweens the heart's anchored y to 15 for on or 0 for off over 0.2 s.
    /// </summary>
    private void switchHeartOn(bool on)
    {
        if (on)
        {
            this.uiRedHeartRect.DOAnchorPosY(15, 0.2f);
        }
        else
        {
            this.uiRedHeartRect.DOAnchorPosY(0, 0.2f);
        }
    }

    /// <summary>
    /// Makes sure a boy avatar and pmb exist before loading the member, which may switch to the
    /// girl body. If ShowTalkMember is null, the loader returns early and the default boy stays.
    /// The vote count is fetched last, for whichever profile is loaded.
    /// </summary>
    private void doEnterScene()
    {
        if (profileObject == null)
        {
            initGameObjects(true);
            profileObject = boyObject;
        }
        if (pmb == null)
        {
            initGameObjects(true);
            profileObject = boyObject;
            pmb = boyObject.GetComponent<ProfileManBehaviour>();
        }
        UpdateUIBySceneType();
        UpdateProfileInfoWithTalkMember(mShowTalkMember);
        updateUpCnt();
    }

    public override void WillEnterScene()
    {
        base.WillEnterScene();
        // Each entry rebuilds the avatar and data, because exiting destroyed them.
        doEnterScene();
    }

    /// <summary>
    /// about to leave this scene
    /// </summary>
    public override void WillExitScene()
    {
        base.WillExitScene();

        // The old callback is dropped first. It is then set from the flags, and the friends-list
        // flag wins when both are set.
        OnSceneClosed = null;

        clearGameObjects();
        if (shouldReturnFriends)
        {
            SWLogUtil.Info("FriendsSceneController shouldReturnFriends");
            // Closing then opens the friends scene and makes closing that scene leave Unity.
            OnSceneClosed = delegate()
            {
                //back to the friends scene
                FriendsSceneController.GetInstance().OnSceneClosed = delegate()
                {
                    //back to the scene of APP which called Unity
                    SWDataAdapterUtil.CloseUnity();
                };
                WXCCameraManager.ChangeCamera(SWAppSceneType.Friends, true);
            };
            shouldReturnFriends = false;
        }

        if (isFromFriendsList)
        {
            OnSceneClosed = delegate()
            {
                SWLogUtil.Info("onCallFriendBtnClick WillExitScene:[FriendProfile]");
                FriendsSceneController.GetInstance().OnSceneClosed = delegate()
                {
                    SWLogUtil.Info("onCallFriendBtnClick WillExitScene:[FriendsScene]");
                    //back to the scene of APP which called Unity
                    SWDataAdapterUtil.CloseUnity();
                };
                WXCCameraManager.ChangeCamera(SWAppSceneType.Friends, true);
            };
            isFromFriendsList = false;
        }
    }

    /// <summary>
    /// the scene has enter already
    /// </summary>
    public override void AfterEnterScene()
    {

    }

    /// <summary>
    /// This scene ignores pushed data updates.
    /// </summary>
    public override void OnSceneDataUpdateDetail(SWDataUpdateType dataType, string dataJson)
    {
    }

    /// <summary>
    /// Resuming reloads the same way as entering.
    /// </summary>
    public override void OnSceneResumed()
    {
        base.OnSceneResumed();
        doEnterScene();
    }

    /// <summary>
    /// Same as the back button. If the scene stack has then reached the main scene, Unity is closed
    /// too.
    /// </summary>
    public override void OnAndroidBackClick()
    {
        OnNormalProfileClickBackBtn();
        if (WXCCameraManager.currentType == SWAppSceneType.MainScene)
        {            
            //exit the unity
            SWDataAdapterUtil.CloseUnity();
        }
    }
}
