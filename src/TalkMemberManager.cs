/*
 * Manages the 3D participants of a voice/video talk scene: it turns lists of TalkMember records
 * from the call layer into instantiated avatar objects, keeps them in memberList (self first), and
 * drives the call UI from a small VoIP state machine. StartVoip, AddVoipMembers, UpdateVoip and
 * RefleshMemberList are the entry points for member changes; they filter members, remove departed
 * avatars, create or reorder the rest, and then change state only where
 * isCurrentStateAvaiableForState allows it. The same object also owns the call-duration timer and
 * the webcam or face-expression video modes, which exclude each other. A local "fake" PM talk
 * bypasses room creation. ClearTalkScene resets all of this shared state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Assets.Common.Ultilities;
using DynamicShadowProjector;
using ProtoBuf;
using MITEVEX.App.UIAdapter;
using MITEVEX.Common;
using EldeBex;
using UnityEngine;
using UnityEngine.UI;
public class TalkMemberManager : SWBaseMononBehaviour {
	#region private fields
	private const bool K_USE_TEST_DATA = true;
	private GameObject[] memberPrefabList;
	private IList<TalkMember> memberList;
	private IList<TalkMember> srcMemberList;
	/// <summary>
	/// Tracks which video mode is running: None, AR (webcam backdrop) or FaceExpression (real-time
	/// face tracking). Starting one mode stops the other first.
	/// </summary>
	private Em_VideoOpenModel currentVideoOpenModel = Em_VideoOpenModel.E_OpenModel_None;

	/// <summary>
	/// A frame-count threshold for CheckRealTimeFaceDetectResult: the "face the camera" tip can
	/// only appear once more than 20 frames without a face have been counted.
	/// </summary>
	private const float MAX_LOCAL_FACE_NOT_DETECTED_FRAME_CNT = 20f;
	/// <summary>
	/// Seconds that must pass after face tracking starts before face-missing tips are shown or
	/// hidden. Update adds Time.deltaTime to localFaceStartTime until it reaches this value.
	/// </summary>
	private const float MIN_LOCAL_FACE_WAIT_TIME = 3.0f;
	private const float FACE_NOT_DETECTED_TIPS_DISMISS_TIME = 3f;
	/// <summary>
	/// Display duration in seconds of the tips warning that other members have no AR avatar.
	/// </summary>
	private const float OHTER_AVATAR_NOT_SETTING_TIPS_SHOW_TIME = 5f;
	private string convId;
	private string convName;
	private int screenId;
	public Text duringText;
	public Text showName;
	public Text callStatusText;
	private bool shouldOpenSmallAvatar;
	private bool isInFakeVrPmTalking;
	private bool isNeedPopSceneOnExit;
	private RawImage mSmallAvatar;
	private static TalkMemberManager instance;
	private float duringSeconds;
	private bool timerStarted;
	private TalkMember selfInfo;
	/// <summary>
	/// Uuid of the non-self member shown as the current talk partner. A value of 0 makes
	/// GetNowTalkMember fall back to the self member.
	/// </summary>
	private int currentShowMemberUuid;
	private TalkMember memberInSelfCamera;
	private bool isLocalFaceNotDetected;
	/// <summary>
	/// Counts face-missing frames. Frames without a face add 1 and frames with a face subtract 5,
	/// so the value can go below zero.
	/// </summary>
	private int localFaceNotDetectedFrameCnt;
	private float localFaceStartTime;
	/// <summary>
	/// Set once face-expression mode has been started in the current call. StartARDevice uses it to
	/// decide whether to warn that live expressions will stop.
	/// </summary>
	private bool hasFaceExpressionUsed = false;
	private bool hasWechatShareTipsShowed = false;
	/// <summary>
	/// The requested webcam size is portrait 480x640. getWebCamRawImage uses it for the aspect
	/// ratio. asyncStartWebCamPlay passes the height as the requested width, because the image is
	/// rotated 90 degrees.
	/// </summary>
	private int camTexWidth = 480;
	private int camTexHeight = 640;
	/// <summary>
	/// Count of remaining blank-frame checks on Android. A value above 0 keeps Update launching
	/// checkCaptureTexture each frame. A negative value means a real frame was seen and checking
	/// has stopped.
	/// </summary>
	private int camCheckTime = 10;
	WebCamTexture camTex;
	Coroutine webCamPlayCoroutine;
	Coroutine faceDetectEngineCoroutine;

	private TalkMemberManager.E_Voip_State mVoipState = TalkMemberManager.E_Voip_State.E_Voip_State_None;
	#endregion

	#region Public Property
	public TalkMemberManager.E_Voip_State VoipState {
		get {
			// Changes go through updateVoipStateWithState, except for the direct reset to None in
			// ClearTalkScene.
			return this.mVoipState;
		}
		private set {
			mVoipState = value;
		}
	}

	public string ConvId {
		get {
			return convId;
		}
	}

	public string ConvName {
		get {
			return convName;
		}
	}

	public int ScreenId {
		get {
			return screenId;
		}
		set {
			screenId = value;
		}
	}

	public bool SmalAvatarShouldShow {
		get {
			return shouldOpenSmallAvatar;
		}
		set {
			shouldOpenSmallAvatar = value;
		}
	}

	public bool NeedPopSceneOnExit {
		get {
			return isNeedPopSceneOnExit;
		}
		set {
			isNeedPopSceneOnExit = value;
		}
	}

	public RawImage SmallAvatar {
		get {
			// Resolved lazily. The lookup runs only while this component is enabled, and it is
			// retried on every get until the "SmallWindow" RawImage has been found.
			if (null == mSmallAvatar && this.enabled) {
				Transform avatarWindow = WXCCameraManager.getCanvasRTByType(SWAppSceneType.Talk).FindChild("SmallWindow");
				if (null != avatarWindow) {
					mSmallAvatar = avatarWindow.GetComponent<RawImage>();
				}
				if (null == mSmallAvatar) {
					SWLogUtil.Warn(string.Format("{0} get smallAvatar null", TAG));
				}
			}
			return mSmallAvatar;
		}
	}

	private bool TimerStarted {
		get {
			return timerStarted;
		}
		set {
			// The handler is removed before it is added, so setting true repeatedly never
			// subscribes updateTimer twice.
			timerStarted = value;
			if (value) {
				SWGlobalManager.GetInstance().OnTimeChangedHandler -= updateTimer;
				SWGlobalManager.GetInstance().OnTimeChangedHandler += updateTimer;
			} else {
				SWGlobalManager.GetInstance().OnTimeChangedHandler -= updateTimer;		
			}
		}
	}

	public TalkMember SelfInfo {
		get {
			// An uuid of 0 or below counts as not yet loaded. In the editor a fixed test member
			// (uuid 1111, model "boy0") is used; on devices the data comes from the adapter.
			if (selfInfo == null || selfInfo.memberUuid <= 0) {	//fudge unsetting info from native platform
				if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
					selfInfo = new TalkMember();
					selfInfo.memberUuid = 1111;
					selfInfo.modelName = "boy0";
					selfInfo.memberName = "testuser";
				} else {
					selfInfo = GetSelfInfoFromOC();
				}
			}
			// If the adapter also returns null, an empty TalkMember is cached so that callers
			// never get null.
			if (null == selfInfo) {	//为防止忘记初始化数据，请保证该方法调用前已经在TalkSceneOperator中已经调用过了初始化方法
				selfInfo = new TalkMember();
			}

			return selfInfo;
		}

		private set {
			// Any assignment clears the cache, whatever value is given, so the next get fetches
			// the self info again.
			selfInfo = null;
		}
	}
	#endregion

	#region Public Interface
	public static TalkMemberManager GetInstance() {
		if (instance == null) {
			// Created on first use under TalkSceneController's root transform. OnDestroy clears
			// the static, so the next call after destruction creates a new instance.
			instance = InitInstance<TalkMemberManager>("TalkMemberManager", TalkSceneController.GetInstance().RootTrans);
		}
		return instance;
	}

	private void OnDestroy() {
		instance = null;
	}

	public TalkMember GetSelfInfoFromOC() {
		return SWDataAdapterUtil.GetSelfTalkMember();
	}

	public void UpdateSelfTalkMemberInfo() {
		// When data is already cached, the new info is copied into the existing object instead of
		// replacing it, so references to it (for example inside memberList) see the update. A null
		// result leaves the cache unchanged.
		TalkMember info = GetSelfInfoFromOC();
		if (selfInfo != null) {
			if (info != null) {
				selfInfo.CopyInfo(info);
			}
		} else {
			selfInfo = info;
		}
	}
	#endregion


	#region Monon Behaviours
	void Awake() {
		// Slots 0 and 1 hold the boy and girl body prefabs that MTGetPrefebWithModelName selects.
		memberPrefabList = new GameObject[3];
		memberPrefabList[0] = AvatarClothesInit.getBoyBody();
		memberPrefabList [1] = AvatarClothesInit.getGirlBody();
		memberPrefabList[2] = Resources.Load<GameObject>("Character/dragon_face");

		// StopTalkTimer and the lines below write to duringText, showName and callStatusText, so
		// these public references must already be assigned when Awake runs.
		StopTalkTimer();	//初始化计时器
		memberList = new List<TalkMember>();
		srcMemberList = new List<TalkMember>();
		duringText.text = string.Empty;
		showName.text = string.Empty;
		callStatusText.text = string.Empty;
	}

	// Update is called once per frame
	void Update() {
		// The face-missing wait time only advances while the small avatar is meant to be shown,
		// meaning face-expression mode is on.
		if (shouldOpenSmallAvatar) {
			if (localFaceStartTime < MIN_LOCAL_FACE_WAIT_TIME) {
				localFaceStartTime += Time.deltaTime;
			}
		}
		// While checks remain, a new checkCaptureTexture coroutine starts each frame. Checking
		// ends once camCheckTime drops to 0 or below.
		if (Application.platform == RuntimePlatform.Android && camCheckTime > 0) {
			StartCoroutine(checkCaptureTexture());
		}
	}
	#endregion
	#region method region
	public void ClearTalkScene(bool clearMembers) {
		// Resetting to 0 makes GetNowTalkMember return the self member again.
		currentShowMemberUuid = 0;
		if (clearMembers) {
			if (memberList != null) {
				foreach (var member in memberList) {
					// Each avatar is hidden at once and then destroyed, because Destroy only takes
					// effect later in the frame.
					if (member != null && member.gameObject != null) {
						// Destroy gameObject at beginning of next frame.
						member.gameObject.SetActive(false);		// Hide and remove it from current display
						DestroyObject(member.gameObject);
					}
				}
				memberList.Clear();
				//如果本人在穿戴设备里，那么会被缓存起来_memberInSelfCamera，释放掉
				if (memberInSelfCamera != null && memberInSelfCamera.gameObject != null) {
					memberInSelfCamera.gameObject.SetActive(false);
					DestroyObject(memberInSelfCamera.gameObject);
					memberInSelfCamera = null;
				}
			} 
			if (srcMemberList != null) {
				srcMemberList.Clear();
			}
			//从新获取该数据
			SelfInfo = null;
		}
		StopTalkTimer();
		duringText.gameObject.SetActive(false);	//隐藏计时（第一阶段挂断时应该需要）
		callStatusText.text = "";
		convId = string.Empty;
		convName = string.Empty;
		screenId = 0;
		hasFaceExpressionUsed = false;
		//避免重新拨打后弹出之前界面（PM）
		if (IsInFakeVrPMTalkState()) {
			SWDataAdapterUtil.ShowNativeStatusBar(0);
			SWAudioManager.StopPlayAudio();
		}
		isInFakeVrPmTalking = false;
		hasWechatShareTipsShowed = false;
		NeedPopSceneOnExit = false;
		// The state is set to None directly, bypassing the transition check in which Hangup may
		// only move to None.
		VoipState = E_Voip_State.E_Voip_State_None;
		ScreenId = 0;
	}

	/// 关闭人物走路的AnimationController的开关。避免挂断时动画突然静止的情况。
	void LateCloseApplyMotion() {
		// Turns off root motion on the member currently shown, so its walking animation does not
		// freeze in place during hang-up.
		TalkMember nowMember = GetNowTalkMember();
		if (nowMember != null) {
			nowMember.AnimCtroller.SetApplyRoot(false);
		}
	}

	#region operations about timer & listeners
	private void StopTalkTimer() {
		SWLogUtil.Debug(string.Format("{0} StopTalkTimer called", TAG));
		TimerStarted = false;
		duringSeconds = 0;
		duringText.text = string.Empty;
		duringText.gameObject.SetActive(false);
		callStatusText.text = string.Empty;
		// The call button's waiting state is cleared together with the timer text.
		TalkSceneController.GetInstance().ClearCallBtnWaitingState();
	}

	private void updateTimer(float interal) {
		// The callback's argument is not used. Each time the global time event fires,
		// Time.deltaTime is added, and the total is truncated to whole seconds for display; for
		// example, 65.7 s is formatted as 65.
		duringSeconds += Time.deltaTime;
		string text = SWUtility.GetDuringStringBySeconds((uint)duringSeconds);
		duringText.text = text;
	}
	#endregion

	//获取现在显示的人
	public TalkMember GetNowTalkMember() {
		if (currentShowMemberUuid == 0) {
			return GetSelfMember();
		} else {
			return GetTalkMember(currentShowMemberUuid);
		}
	}

	//根据UUID获取对话人
	public TalkMember GetSelfMember() {
		// Returns null when the self uuid is not in memberList yet, for example before
		// updateVoipMembers has created the self avatar.
		return GetTalkMember(SelfInfo.memberUuid);
	}

	//根据UUID获取对话人
	public TalkMember GetTalkMember(int uuid) {
		// A linear search; the first match wins.
		if (memberList != null) {
			foreach (var member in memberList) {
				if (member != null && uuid == member.memberUuid) {
					return member;
				}
			}
		}
		return null;
	}

	//对话列表中用户的个数
	public int GetMemberCount() {
		if (memberList != null) {
			return memberList.Count;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Returns a new list without the self member, or null only when memberList itself is null.
	/// </summary>
	public IList<TalkMember> GetAllOtherMemberList() {
		IList<TalkMember> tempList = new List<TalkMember>();
		if (memberList != null) {
			for (int i = 0; i < memberList.Count; i++) {
				if (memberList[i].memberUuid != SelfInfo.memberUuid) {
					tempList.Add(memberList[i]);
				}
			}

			return tempList;
		}

		return null;
	}

	public IList<TalkMember> GetAllMemberList() {
		IList<TalkMember> tempList = new List<TalkMember>();
		if (memberList != null) {
			for (int i = 0; i < memberList.Count; i++) {
				tempList.Add(memberList[i]);
			}
		}

		return tempList;
	}

	/// <summary>
	/// Built from srcMemberList, which also holds members that were filtered out for missing
	/// avatars. The self member is taken from memberList and put at index 0; if self has no avatar
	/// there, index 0 is null.
	/// </summary>
	public IList<TalkMember> GetAllSrcMemberList() {
		IList<TalkMember> tempList = new List<TalkMember>();
		if (srcMemberList != null) {
			for (int i = 0; i < srcMemberList.Count; i++) {
				if (srcMemberList[i].memberUuid != SelfInfo.memberUuid) {
					tempList.Add(srcMemberList[i]);
				}
			}
			TalkMember selfInfo = GetSelfMember();
			if (null != tempList)
				tempList.Insert(0, selfInfo);
			return tempList;
		}
		return null;
	}

	//交换对话人的显示位置
	public void SwapMembers(TalkMember t1, TalkMember t2) {
		// A no-op when either member is not in memberList.
		int index1 = memberList.IndexOf(t1);
		int index2 = memberList.IndexOf(t2);
		if (index1 >= 0 && index2 >= 0) {
			TalkMember tempMember = memberList[index1];
			memberList[index1] = memberList[index2];
			memberList[index2] = tempMember;
		}
	}
	
	public bool IsMultiMember() {
		if (memberList == null) {
			return false;
		} else {
			bool forceMulti = isForceMultiForWeCall();
			// More than two members always counts as multi-party. With two or fewer members it is
			// still multi-party whenever the VoIP state is not None.
			return memberList.Count > 2 ? true : forceMulti;
		}
	}

	//暂且认为：对于友聊，当返回的member count为2的时候一定是单聊场景
	private bool isForceMultiForWeCall() {
		//音视频呼叫从回应为始，即为双人页面
		return VoipState != E_Voip_State.E_Voip_State_None;
	}

	public void ShowProfileName(bool show) {
		showName.enabled = show;
	}

	public void ShowNameInARScene(bool show) {
		// Head text is refreshed only for active avatars, but head-item visibility is switched for
		// every member.
		for (int i = 0; i < memberList.Count; i++) {
			var tm = memberList[i];
			if (show && memberList[i].gameObject.activeSelf) {
				tm.SetHeadItems(string.Empty, tm.memberName, string.Empty, 0);
			}
			tm.ShowHeadItems(show);

		}
	}
	
	public void ClearPosAndScale() {
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	#region private methods
	/// <summary>
	/// Any model name other than "boy0" or "girl0", including null, falls back to the boy prefab.
	/// </summary>
	private GameObject MTGetPrefebWithModelName(string modelName) {
		if (modelName == "boy0") {
			return memberPrefabList[0];
		} else if (modelName == "girl0" || modelName == "girl0") {
			return memberPrefabList[1];
		}
		return memberPrefabList[0];
	}
	#endregion

	
	#region Public Interface
	
	public void MTSetSelfActive(bool active) {
		if (SelfInfo != null) {
			MTSetTalkMemberActive(SelfInfo.memberUuid, active);
		}
	}
	
	public void MTSetTalkMemberActive(int uuid, bool active) {
		// Every member with this uuid is changed, not only the first match.
		foreach (TalkMember member in memberList) {
			if (member != null && member.memberUuid == uuid) {
				member.gameObject.SetActive(active);
				member.ShowHeadItems(active);
			}
		}
	}
	
	public void MTUpdateMemberWithTexture(int uuid, string faceTexUrl, string bodyColorParamJson, string faceJson) {
		SWLogUtil.Debug(string.Format("{0} MTUpdateMemberWithTexture uuid:{1}, faceTexture:{2}, bodyColorParamJson:{3}, faceJason:{4}", TAG, uuid, faceTexUrl, 
		                              bodyColorParamJson, faceJson));
		// Fields are stored on the first member that matches the uuid, and its avatar is then
		// refreshed through ManTextureManager.
		if (memberList == null || memberList.Count == 0) {
			return;
		}

		foreach (var member in memberList) {
			if (member != null && member.memberUuid == uuid) {
				member.textureUrl = faceTexUrl;
				member.bodyColorParamJson = bodyColorParamJson;
				member.faceJsonString = faceJson;
				MTUpdateShowTextureAndFaceJson(member);
				break;
			}
		}
	}

	/**
	 以下RealTimeShadow指透过Projector实时投射到地面的最暗色阴影	
	**/
	public void MTShowRealTimeShadowForAll() {
		// Projectors are created at most once per member, because MTAddProjectorForMemberObject
		// skips members whose projectorObj is already set.
		if (memberList != null) {
			for (int i=0; i < memberList.Count; i++) {
				MTAddProjectorForMemberObject(memberList[i].gameObject);
			}
		}
	}
	
	//设置是否获取root的运动
	public void MTSetApplyRootMotionForAll(bool on) {
		if (memberList != null) {
			for (int i = 0; i < memberList.Count; i++) {
				memberList[i].AnimCtroller.SetApplyRoot(on);
			}
		}
	}
	
	#endregion

	#region  internal operations

	//纹理和身体动态调整参数
	private void MTUpdateShowTextureAndFaceJson(TalkMember tm) {
		if (tm != null) {
			// Without a ManTextureManager on the object the stored texture data is not applied.
			ManTextureManager mtm = tm.transform.GetComponent<ManTextureManager>();
			if (mtm != null) {
				mtm.refreshAvatarShowInfo(tm.textureUrl, tm.bodyColorParamJson, tm.faceJsonString, tm.modelName);
			}	
		}
	}

	//用Projector模拟碰撞阴影。	未用Unity动画改变对话人的情况下
	//并且设置对象静态阴影贴图为关闭
	private void MTAddProjectorForMemberObject(GameObject memberObject) {
		TalkMember tm = memberObject.GetComponent<TalkMember>();
		if (tm != null) {
			// The static shadow is switched off on every call, even when a projector already
			// exists.
			tm.SetStaticShadow(false);
			
			if (tm.projectorObj == null) {
				GameObject shadowProjectorRelatedObj = Resources.Load<GameObject>("Shadows/HardShadowProjector");
				if (shadowProjectorRelatedObj) {
					// The projector is attached to the "Bip001" child with a fixed offset and
					// tilt. If that child or the prefab is missing, no projector is made and the
					// member keeps no shadow.
					Transform bip001Trans = memberObject.transform.FindChild("Bip001");
					if (bip001Trans) {
						GameObject projectorObject = GameObject.Instantiate(shadowProjectorRelatedObj);
						projectorObject.transform.parent = bip001Trans;
						projectorObject.transform.localPosition = new Vector3(2.5F, 0, 4F);
						projectorObject.transform.localRotation = Quaternion.Euler(10, 220, 0);
						projectorObject.transform.localScale = Vector3.one;
						
						ProjectorFollow af = projectorObject.GetComponent<ProjectorFollow>();
						if (af == null) {
							af = projectorObject.AddComponent<ProjectorFollow>();
						}
						// The projector follows the bone, and its draw target is the whole member
						// object.
						af.FollowTargetFromNow(bip001Trans);

						DrawTargetObject targetObject = projectorObject.GetComponent<DrawTargetObject>();
						if (targetObject) {
							targetObject.target = memberObject.transform;
						}

						if (tm) {
							tm.projectorObj = projectorObject;
							// For an inactive member the projector starts hidden, and its command
							// buffer is marked dirty so it can rebuild later.
							if (!tm.gameObject.activeSelf) {
								projectorObject.SetActive(false);
								targetObject.SetCommandBufferDirty();
							}
						}
					}
				}
			}	// end of if (tm.projectorObj == null)
		}	// end of if (tm != null)
	}
	#endregion
	#endregion
	#region Facce Tracking
	IEnumerator asyncStartWebCamPlay() {
		// getWebCamRawImage also lays out the image, but only while camTex has not been created
		// yet.
		RawImage img = getWebCamRawImage();
		if (camTex == null && img != null) {
			img.gameObject.SetActive(false);
			// The coroutine waits for the user's camera permission answer.
			yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
			if (Application.HasUserAuthorization(UserAuthorization.WebCam)) {
				WebCamDevice[] devices = WebCamTexture.devices;
				// The first listed camera is used, so at least one device must exist. The request
				// is for 640x480 at 12 fps.
				var deviceName = devices[0].name;
				camTex = new WebCamTexture(deviceName, camTexHeight, camTexWidth, 12);
				img.texture = camTex;
				//workaround for camera face check
				this.camCheckTime = 10;
			} else if (Application.platform == RuntimePlatform.Android) {
				// On Android without permission, checks are turned off and the native side is told
				// to show the no-permission dialog.
				camCheckTime = 0;	//在android端，不能动态check
				SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.MainThread, () => {
					//通知hummer，需要弹出授权失败的话框
					SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Talk_U2N_VideoDeviceNoAuth, null);
				});
			}
		}
		if (camTex != null) {
			if (!camTex.isPlaying) {
				camTex.Play();
				FPSHelper.closeFPSControl();
			}
			// The image stays hidden until the end of the frame after Play, then it is shown. The
			// talk camera clears only depth, so the webcam image shows behind the 3D scene.
			yield return new WaitForEndOfFrame();
			img.gameObject.SetActive(true);
			TalkSceneController.GetInstance().talkCam.clearFlags = CameraClearFlags.Depth;
		}
		yield return null;
	}

	void syncStopWebCamPlay() {
		RawImage img = getWebCamRawImage();
		if (camTex != null && img != null) {
			// Undoes asyncStartWebCamPlay: the webcam stops, FPS control comes back, and the talk
			// camera clears to the default sky colour again.
			camTex.Stop();
			FPSHelper.openFPSControl();

			img.gameObject.SetActive(true);
			TalkSceneController.GetInstance().talkCam.clearFlags = CameraClearFlags.Skybox;
			TalkSceneController.GetInstance().talkCam.backgroundColor = SWSkyBoxManager.defaultSkyColor;
		}
	}

	RawImage getWebCamRawImage() {
		// The "ARCanvas" and "ARCamera" objects are looked up by name.
		GameObject canvasObj = GameObject.Find("ARCanvas");
		RawImage img = canvasObj.GetComponentInChildren<RawImage>();
		//图片障碍显示操作
		if (img != null && camTex == null) {
			CanvasScaler c = canvasObj.GetComponentInChildren<CanvasScaler>();
			c.referenceResolution = new Vector2(Screen.width, Screen.height);
			Camera cam = GameObject.Find("ARCamera").GetComponentInChildren<Camera>();
			// An orthographic size of half the screen width in units of 100 pixels maps one unit
			// to 100 pixels across the screen.
			cam.orthographicSize = Screen.width / 100f / 2f;
			img.transform.localScale = new Vector3(-1, -1, -1);
			img.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
			img.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
			img.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		
			// Sizes the image to fill the screen. For a 1080x1920 screen, imgRatio = 640/480 ≈
			// 1.333 and screenRatio ≈ 1.778, so newWidth = 1080·1.778/1.333 = 1440 and newHeight
			// stays 1920. The axes are swapped and the image is rotated 90°, so it covers
			// 1440x1920 and is cropped at the sides.
			float imgRatio = (float)(camTexHeight) / camTexWidth;
			float screenRatio = (float)Screen.height / Screen.width;
			
			float newWidth = Screen.width, newHeight = Screen.height;
			if (imgRatio <= screenRatio) {
				newWidth *= screenRatio / imgRatio;
			} else {
				newHeight *= imgRatio / screenRatio;
			}	

			img.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newHeight);
			img.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newWidth);
			img.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
		}
		return img;
	}

	IEnumerator checkCaptureTexture() {
		// The coroutine waits for the end of the frame so the texture holds the frame just
		// captured.
		yield return new WaitForEndOfFrame();
		if (camTex != null && camTex.isPlaying && camCheckTime > 0) {
			Color[] colors = camTex.GetPixels();
			if (colors != null && colors.Length > 0) {
				foreach (Color color in colors) {
					// A single non-zero channel in any pixel counts as a real frame. camCheckTime
					// becomes -1 and then -2 after the decrement, so it never reaches 0 and Update
					// stops launching checks.
					if (color.a != 0 || color.r != 0 || color.b != 0 || color.g != 0) {
						camCheckTime = -1;
						break;
					}
				}
			}
			// Each all-black frame uses up one check. Starting from 10, the tenth blank frame
			// brings the count to 0 and sends the no-permission message once.
			camCheckTime -= 1;
			if (camCheckTime == 0) {//通知客户端，需要弹出授权失败的弹框
				MITEVEX.Common.SWThreadTaskhelper.DispatchThreadTask(MITEVEX.Common.SWThreadTaskhelper.ThreadType.MainThread, () => {
					MITEVEX.Common.SWNativeCaller.SendMsg(EldeBex.EmRpcCmd.Cmd_Talk_U2N_VideoDeviceNoAuth, null);
				});
			}
		}
	}
	#endregion

	#region SmallAvatar
	public void CheckAndUpdateSmallAvatarShow(bool show) {
		// Hiding always goes through. Showing happens only when face-expression mode has asked for
		// the small avatar.
		if (!show) {
			showSmallAvatar(false);
		} else if (SmalAvatarShouldShow) {
			showSmallAvatar(true);
		}
	}

	private void addCamera2SmallAvatar(GameObject selfObj) {
		// The self avatar is moved to the TalkSceneSmallAvatar layer. A camera on its Bip001 bone
		// renders only that layer, on a transparent background, into the small window's texture,
		// which must be a RenderTexture.
		if (null == SmallAvatar) {
			return;
		}
		SWUtility.ChangeLayer(selfObj, LayerMask.NameToLayer("TalkSceneSmallAvatar"), true);
		GameObject camObj = new GameObject();
		camObj.name = "SmallAvatar";
		Transform bip = selfObj.transform.Find("Bip001");
		camObj.transform.SetParent(bip);
		camObj.transform.localPosition = new Vector3(-1.5f, 0, 1.25f);
		camObj.transform.localRotation = Quaternion.Euler(0, 90, 90);
		camObj.transform.localScale = Vector3.one;
		Camera cam = camObj.AddComponent<Camera>();
		cam.cullingMask = 1 << LayerMask.NameToLayer("TalkSceneSmallAvatar");
		cam.clearFlags = CameraClearFlags.SolidColor;
		cam.backgroundColor = Color.clear;
		cam.targetTexture = (RenderTexture)SmallAvatar.texture;
		cam.fieldOfView = 45;
		cam.nearClipPlane = 0.1f;	//小窗口如果被裁剪看不到人，可调小far/near
	}

	private void showSmallAvatar(bool show) {
		//@Note. (脸部表情)在android上目前从native获得的数据类型不能被转换为C#的(脸部表情)数据类型，所以关闭android手机上smallAvatar。
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			// On iPhone and Android this returns at once, so the small window is never switched
			// there.
			return;
		}
		// The cached field is used, not the SmallAvatar property, so nothing happens until the
		// property has resolved the window once.
		if (null != mSmallAvatar) {
			mSmallAvatar.gameObject.SetActive(show);
		}
	}
	#endregion

	#region WeChat Voip method

	#region public method

	public void ShowVoipMember(bool show) {
		if (memberList != null) {
			foreach (var member in memberList) {
				if (member != null && member.gameObject != null) {
					member.gameObject.SetActive(show);
					if (show) {
						// Head text is reset to the member's name each time members are shown.
						member.SetHeadItems(string.Empty, member.memberName, string.Empty, 0);
					}
					member.ShowHeadItems(show);
				}
			}
		}
	}

	public bool StartVoip(IList<TalkMember> members, bool shouldPopSceneOnExit, bool isFromCallLogConfirm = false) {
		bool ret =  false;
		// A null or empty list returns false before any state changes.
		if (members == null || members.Count <= 0) {
			return ret;
		}

		// Any running fake PM talk is hung up first.
		stopTalk2VrPm();

		List<int> uuidList = new List<int>();
		bool hasSelf = false;
		// Uuids are collected without duplicates and names are filtered for display. A duplicate
		// member still has its name filtered, but its uuid is added only once.
		foreach (TalkMember mb in members) {
			if (mb != null) {
				if (!uuidList.Contains(mb.memberUuid)) {
					uuidList.Add(mb.memberUuid);
					if (mb.memberUuid == SelfInfo.memberUuid) {
						hasSelf = true;
					}
				}
				mb.memberName = SWUtility.NameFilter(mb.memberName, SWUtility.NameFiltType.TalkMemberName);
			}
		}

		if (!hasSelf && SelfInfo != null) {
			// Self is appended to the caller's list when missing, but its uuid is not added to
			// uuidList, so the room is created with the other uuids only.
			members.Add(SelfInfo);
		}
		// A call with at most two members that includes a PM goes to the local fake talk and
		// returns true without creating a room.
		if (isTalk2VrPm(members)) {
			startTalk2VrPm(members);
			return true;
		}
		ret = SWTalkDataAdapter.CreateTalkRoom(uuidList);
		SWLogUtil.Info(string.Format("{0} StartVoip with member count:{1} hasSelf:{2} ret:{3}", TAG, members.Count, hasSelf, ret));
		if (ret) {
			// When the scene is not popped on exit, other scenes are unwound to the first level
			// first.
			if (!shouldPopSceneOnExit) {
				WXCCameraManager.PopOtherSceneToFirstLevel();
			}

			NeedPopSceneOnExit = shouldPopSceneOnExit;
			//能接到这个调用的情况是，通话已经开始了，但是还没有创建3d里面的对话界面
			if(isFromCallLogConfirm && CheckTalkRoomStateActive()) {
				GetInstance().UpdateVoip(members, E_Voip_State.E_Voip_State_Connectting);
			}else{
				GetInstance().UpdateVoip(members, E_Voip_State.E_Voip_State_Calling);
			}
		}
		return ret;
	}

	public void AddVoipMembers(IList<TalkMember> addList) {
		if (addList == null || addList.Count <= 0) {
			return;
		}
		
		List<int> uuidList = null;
		// Only members not already in memberList (by Contains) are kept, and each is marked
		// Waiting. The avatars are created in the current VoIP state before the adapter is asked
		// to invite their uuids.
		IList<TalkMember> validAddList = getNewTalkMemberFromList(addList, out uuidList);
		updateVoipMembers(validAddList, false, VoipState);
		if(uuidList != null && uuidList.Count > 0){
			SWTalkDataAdapter.AddTalkMember(uuidList);
		}
		int uuidCount = uuidList == null ? 0 : uuidList.Count;
		SWLogUtil.Info(string.Format("{0} AddVoipMembers new add count:{1}", TAG, uuidCount));
		SWDataAdapterUtil.AddClientClickReport(EldeBex.Em_RPC_WapID.SPECIAL_PAGE, EldeBex.Em_RPC_ActionID.ARFreecallGroupThVoipInvite, 1);
	}
	
	public void UpdateVoip(IList<TalkMember> srcMembers, E_Voip_State newVoipState) {
		if (srcMembers == null) {
			SWLogUtil.Warn(string.Format("{0} UpdateVoip invalid voipMembers with null", TAG));
			return;
		}
		// Answering an incoming call ends any fake PM talk.
		if (newVoipState == E_Voip_State.E_Voip_State_Answering) {
			stopTalk2VrPm();
		}
		SWLogUtil.Info(string.Format("{0} UpdateVoip member count:{1}, current count:{2}, curState:{3}, newState:{4}, sceneTyp:{5}",
		                             TAG, srcMembers.Count, memberList.Count, VoipState, newVoipState, WXCCameraManager.currentType));
		if (WXCCameraManager.currentType == SWAppSceneType.ProfileEdit) {
			SWLogUtil.Warn(string.Format("{0} UpdateVoip isProfileSecene", TAG));
			ProfileSceneController.GetInstance().StopFaceExpression();
		}

		// The Talk scene is entered in one of three ways: cancel the add-friend flow, switch from
		// Friends with false as the second argument, or switch with the default arguments.
		bool isInAddFriendScene = TalkSceneController.GetInstance().GetCurrentInAddFriendSecene();
		if (isInAddFriendScene) {
			SWLogUtil.Warn(string.Format("{0} UpdateVoip isInAddFriendSecene", TAG));
			FriendsSceneController.GetInstance().OnClickCancleBtn();
		} else if (WXCCameraManager.currentType == SWAppSceneType.Friends) {
			WXCCameraManager.ChangeCamera(SWAppSceneType.Talk, false);
		} else {
			WXCCameraManager.ChangeCamera(SWAppSceneType.Talk);
		}
		RefleshMemberList(srcMembers, newVoipState, false);
	}

	public void RefleshMemberList(IList<TalkMember> srcMembers, E_Voip_State newVoipState, bool isForceRefleshUI = false) {
		IList<TalkMember> voipMembers = new List<TalkMember>();
		IList<TalkMember> invalidTalkMemberList = new List<TalkMember>();
		// srcMemberList is rebuilt with every non-null member, including those left out of
		// voipMembers.
		srcMemberList.Clear();
		bool hasUnknownMember = false;
		foreach (var member in srcMembers) {
			if (member == null) {
				continue;
			}
			if (IsInFakeVrPMTalkState()) {
				voipMembers.Add(member);
			} else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				if (member.memberUuid == SelfInfo.memberUuid && isSelfHas3DSetting()) {
					voipMembers.Add(member);
				} else if (member.textureUrl != null && member.textureUrl.Length > 0) {//修复客户端编码问题
					voipMembers.Add(member);
				} else if (member.memberUuid != 90100) {
					invalidTalkMemberList.Add(member);
				} else {
					hasUnknownMember = true;
				}
			}  else {
				voipMembers.Add(member);
			}
			srcMemberList.Add(member);
		}
		// Departed avatars are destroyed before the survivors are created or reordered. The
		// returned change flag forces transform and position refreshes.
		bool bMemberFaceChanged = clearVoipExitedMembers(voipMembers);
		updateVoipMembers(voipMembers, bMemberFaceChanged || isForceRefleshUI, newVoipState);
		bool bUpdateVoipUISucc = updateVoipStateWithState(newVoipState);
		if (bUpdateVoipUISucc) {
			TalkSceneController.GetInstance().UpdateWeCallVoipUiWithState(this.mVoipState);
		}
		// The 3D-setting guide tip takes precedence. When it is not shown, the unknown-member tip
		// may appear once per call and returns early; otherwise missing-avatar tips follow.
		if (!CheckAndShow3DSettingGuideTips())
		{
			if (hasUnknownMember && !hasWechatShareTipsShowed)
			{
				if (newVoipState == E_Voip_State.E_Voip_State_Calling ||newVoipState == E_Voip_State.E_Voip_State_Connected)
				{
					hasWechatShareTipsShowed = true;
					SWTipsHelper.ShowTips("等待好友加入", SWTipViewType.Info, 3);
					return;
				}
			}

			if (invalidTalkMemberList.Count > 0)
			{
				if (newVoipState == E_Voip_State.E_Voip_State_Connected || newVoipState == E_Voip_State.E_Voip_State_Calling)
				{
					TalkMember invalidMember = invalidTalkMemberList[0];
					// In a two-person call where the other side has no avatar, a single fixed tip
					// is shown.
					if (invalidMember.memberUuid != SelfInfo.memberUuid && srcMembers.Count == 2)
					{
						SWTipsHelper.ShowTips("对方未设置AR形象，通话界面仅展示自己", SWTipViewType.Info,OHTER_AVATAR_NOT_SETTING_TIPS_SHOW_TIME);
					}
					else if (invalidMember.memberName != null)
					{
						bool shouldShowTips = false;
						StringBuilder sb = new StringBuilder();
						sb.Append(invalidMember.memberName);
						// For example, three invalid members produce the first name followed by a
						// count of 3. A single invalid member is named only when it is not self.
						if (invalidTalkMemberList.Count > 1)
						{
							sb.AppendFormat("等{0}人未设置AR形象, 通话界面无法显示", invalidTalkMemberList.Count);
							shouldShowTips = true;
						}
						else if (invalidMember.memberUuid != SelfInfo.memberUuid)
						{
							sb.AppendFormat("未设置AR形象, 通话界面无法显示");
							shouldShowTips = true;
						}

						if (shouldShowTips)
						{
							SWTipsHelper.ShowTips(sb.ToString(), SWTipViewType.Info, OHTER_AVATAR_NOT_SETTING_TIPS_SHOW_TIME);
						}
					}
				}
			}
		}
	}

	public void AcceptVoip() {
		// The room is accepted even if the UI state change is refused.
		bool ret = updateVoipStateWithState(E_Voip_State.E_Voip_State_Connectting);
		if (ret) {
			TalkSceneController.GetInstance().UpdateWeCallVoipUiWithState(this.mVoipState);
		}
		SWTalkDataAdapter.AcceptTalkRoom();
	}

	public void HangupVoip(string hangupTips, bool uiOnly = true) {
		// Tips, status text and timer are updated only when the Hangup transition is accepted. The
		// room is exited only when uiOnly is false.
		bool ret = updateVoipStateWithState(E_Voip_State.E_Voip_State_Hangup);
		if (ret) {
			SWTipsHelper.HideTips();
			UpdateVoipStatus(hangupTips);
			TimerStarted = false;
			TalkSceneController.GetInstance().UpdateWeCallVoipUiWithState(this.mVoipState);
		}
		if (!uiOnly) {
			SWTalkDataAdapter.ExitTalkRoom();
		}
	}

	public void UpdateVoipStatus(string tips) {
		callStatusText.text = tips;
		// An empty or null tip also hides the status label.
		bool show = !string.IsNullOrEmpty(tips);
		callStatusText.gameObject.SetActive(show);
	}

	public void UpdateVoipTalkTimer(bool start, float defaultTalkingTime = 0f) {
		if (null != duringText) {
			// The timer restarts from defaultTalkingTime, so a call that is already running keeps
			// its elapsed time on screen.
			duringSeconds = defaultTalkingTime;
			TimerStarted = start;
			duringText.gameObject.SetActive(start);
		}
	}

	public bool IsVoipTalkTimerStarted() {
		return TimerStarted;
	}

	#region 3D connection transfer
	//Note：未使用徽标传递数据，方便测试。；
	public void ChangeNormalTo3DTalk(IList<TalkMember> voipMembers,int sceneid,int talkingTime,bool isSpeakerOn, bool isMuteOn) {
		// Moves a running normal call into the 3D scene: the timer continues from talkingTime,
		// members are shown as Connected, and the 360 scene, speaker and mute state are carried
		// over.
		stopTalk2VrPm();
		UpdateVoipTalkTimer(true, talkingTime);
		UpdateVoip(voipMembers,E_Voip_State.E_Voip_State_Connected);
		TalkSceneController.GetInstance().ChangeCurrent360Scene(sceneid,false,0);
		TalkSceneController.GetInstance().SetSpeakerState(isSpeakerOn);
		TalkSceneController.GetInstance().SetMuteState(isMuteOn);
	}	
	
	public void Change3DTalkToNormal(bool isTriggerByClick)
	{
		// The adapter is told to switch back to the normal call only when the user triggered the
		// change.
		TalkSceneController.GetInstance().DirectHangupVoipCall();
		if (isTriggerByClick)
			SWTalkDataAdapter.Change3DTalkToNormal();		
	}
	#endregion
	#region 3D Setting Optimization Guide
	public bool CheckAndShow3DSettingGuideTips(bool bShowFlickerAnimation = false)
	{
		// Only during a Connected real call without a self face setting. The tip has no timeout
		// (-1) and links to avatar setup; if setup fails, the call returns to normal and the 3D
		// window is minimized.
		if (!isSelfHas3DSetting() && !IsInFakeVrPMTalkState() && this.VoipState == TalkMemberManager.E_Voip_State.E_Voip_State_Connected)
		{
			//语音通话状态下，如果本地未进行魔图设置，需进行提示
			SWTipsHelper.ShowTips("使用通话中功能，请先设置我的AR形象", SWTipViewType.Link, -1,
			                      () => {
				bool ret = SWDataAdapterUtil.CheckAndSetupSelf3DTalkProfile(true, CheckSelf3DTalkFromType.Normal);
				if (!ret) {
					Change3DTalkToNormal(false);
					SWTalkDataAdapter.Minimize3DTalkWindow();
				}
				SWTipsHelper.HideTips();
			}, bShowFlickerAnimation);
			return true;
		}

		return false;
	}
	#endregion

	public bool CheckTalkRoomStateActive() {
		if (srcMemberList != null) {
			foreach (var member in srcMemberList) {
				// The room counts as active once any member other than self has Enter status in
				// srcMemberList.
				if (member != null && member.memberStatus == ESWMemberStatus.Enter && member.memberUuid != SelfInfo.memberUuid) {
					return true;
				}
			}
		}
		return false;
	}

	//重置[表情时停掉实时动画时重置Blend Shape]
	public void ResetTalkMemberBlendShapes(TalkMember tm) {
		if (tm != null && tm.gameObject != null) {
			// Stops live playback, tells the face engine this uuid has left, and clears all blend
			// shapes so the face returns to neutral.
			SWFacePlusController sfpc = tm.GetComponent<SWFacePlusController>();
			if (sfpc != null) {
				sfpc.StopRealTimePlaying();
			}
			NotifyRealTimeFaceMemberExit(tm.memberUuid);
			tm.ClearAllBlendShapes();
		}
	}
	#endregion
	#region private method
	private void resetAllTalkMembersBlendShapes() {
		foreach (var member in memberList) {
			if (member != null && member.gameObject != null) {
				ResetTalkMemberBlendShapes(member);
			}
		}
	}

	private IList<TalkMember> getNewTalkMemberFromList(IList<TalkMember> list, out List<int> uuidList) {
		IList<TalkMember> newMemberList = new List<TalkMember>();
		uuidList = new List<int>();
		foreach (var member in list) {
			// Contains compares member objects, not uuids, so a new object with an existing uuid
			// is still treated as new.
			if (member != null && !memberList.Contains(member)) {
				newMemberList.Add(member);
				uuidList.Add(member.memberUuid);
				member.memberStatus = ESWMemberStatus.Waiting;
			}
		}
		return newMemberList;
	}

	private bool updateVoipStateWithState(E_Voip_State state) {
		SWLogUtil.Debug(string.Format("{0} updateVoipStateWithState curstate:{1} tobe state:{2}", TAG, this.VoipState, state));
		// Returns false for the current state, so callers skip UI updates when nothing changed.
		if (VoipState == state) {
			return false;
		} 
		
		bool ret = isCurrentStateAvaiableForState(state);
		if (ret){
			SWLogUtil.Debug(string.Format("{0} updateVoipStateWithState should update:{1} ", TAG, ret));
			VoipState = state;
		}
		return ret;
	}

	private bool isCurrentStateAvaiableForState(E_Voip_State state) {
		// The allowed transitions: Answering and Calling may go to Connectting, Connected or
		// Hangup; Calling_Confirm may also go to Answering or Calling; Connectting may go to
		// Connected or Hangup; Connected only to Hangup; Hangup only to None; None to anything but
		// Hangup. Any other current state allows everything.
		if (VoipState == state) {
			return false;
		}

		if (VoipState == E_Voip_State.E_Voip_State_Answering){
			return state == E_Voip_State.E_Voip_State_Connectting || 
				state == E_Voip_State.E_Voip_State_Connected ||
				E_Voip_State.E_Voip_State_Hangup == state;
		} else if (VoipState == E_Voip_State.E_Voip_State_Calling) {
			return state == E_Voip_State.E_Voip_State_Connectting || 
				state == E_Voip_State.E_Voip_State_Connected ||
				E_Voip_State.E_Voip_State_Hangup == state;
		} else if (VoipState == E_Voip_State.E_Voip_State_Calling_Confirm) {
			return state == E_Voip_State.E_Voip_State_Answering || 
				state == E_Voip_State.E_Voip_State_Connectting ||
				state == E_Voip_State.E_Voip_State_Connected ||
				state == E_Voip_State.E_Voip_State_Calling ||
				E_Voip_State.E_Voip_State_Hangup == state;
		} else if (VoipState == E_Voip_State.E_Voip_State_Connected) {
			return E_Voip_State.E_Voip_State_Hangup == state;
		} else if (VoipState == E_Voip_State.E_Voip_State_Connectting) {
			return state == E_Voip_State.E_Voip_State_Connected || 
				E_Voip_State.E_Voip_State_Hangup == state;
		} else if (VoipState == E_Voip_State.E_Voip_State_Hangup) {
			return E_Voip_State.E_Voip_State_None == state;
		} else if (VoipState == E_Voip_State.E_Voip_State_None) {
			return E_Voip_State.E_Voip_State_Hangup != state;
		}
		
		return true;
	}

	private bool clearVoipExitedMembers(IList<TalkMember> voipMembers) {
		// The count is taken before null is replaced, so the log reports 0 for a null list.
		int voipCount = voipMembers != null ? voipMembers.Count : 0;
		if (voipMembers == null) {
			voipMembers = new List<TalkMember>();
		}
		bool membersChanged = false;
		ArrayList removedMemberList = new ArrayList();
		foreach (var member in memberList) {
			if (member == null) {
				continue;
			}

			bool isValid = false;
			foreach(var v in voipMembers) {
				if (v == null) {
					continue;
				}

				// A member survives only if both its uuid and its model name match. A changed
				// model therefore destroys the old avatar, and updateVoipMembers creates a new
				// one.
				if (v.memberUuid == member.memberUuid && v.modelName == member.modelName) {
					isValid = true;
					break;
				}
			}
			if (isValid == false) {
				removedMemberList.Add(member);
				membersChanged = true;
			}
		}

		// A count mismatch also marks the list as changed, even when nothing was removed, for
		// example when members were added.
		if (voipMembers.Count != memberList.Count) {
			membersChanged = true;
		}

		SWLogUtil.Debug(string.Format("{0} clearVoipExitedMembers, oldCount:{1}, current count:{2}, removeCount:{3}, needRefresh:{4}", 
		                            TAG, memberList.Count, voipCount, removedMemberList.Count, membersChanged));
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < removedMemberList.Count; i++) {
			TalkMember removeMember = (TalkMember)removedMemberList[i];
			// The message starts with the first non-empty name among removed members.
			if (sb.Length == 0 && !string.IsNullOrEmpty(removeMember.memberName)) {
				sb.Append(removeMember.memberName);
			}
			memberList.Remove(removeMember);
			UnityEngine.Object.Destroy(removeMember.gameObject);
			removeMember = null;
		}

		// Several removals get a count suffix. A single removed member still in Waiting status
		// gets an unreachable suffix instead of an exit one.
		if (removedMemberList.Count > 1) {
			sb.AppendFormat("等{0}人已退出", removedMemberList.Count);
		} else if (removedMemberList.Count > 0) {
			TalkMember removeMember = (TalkMember)removedMemberList[0];
			if (removeMember != null && removeMember.memberStatus == ESWMemberStatus.Waiting) {
				sb.AppendFormat("暂时无法接通");
			} else {
				sb.AppendFormat("已退出");
			}
		}
		this.showMemberExitTips(sb.ToString());
		return membersChanged;
	}

	private void showMemberExitTips(string tips) {
		// Shown only while Connected. After 1.5 s the label is cleared, but only if no newer
		// status text has replaced it.
		if (VoipState == E_Voip_State.E_Voip_State_Connected && !string.IsNullOrEmpty(tips)) {
			UpdateVoipStatus(tips);
			DoDelayTask(() => {
				if (null != callStatusText && string.Equals(tips, callStatusText.text)) {
					callStatusText.text = string.Empty;
				}
			}, 1.5f);
		}
	}

	private void updateVoipMembers(IList<TalkMember> voipMembers, bool needRefresh, E_Voip_State triggerState) {
		if (voipMembers == null) {
			voipMembers = new List<TalkMember>();
		}
		// For each member, an existing avatar with the same uuid and model is reused; otherwise a
		// new one is instantiated from the model prefab on the TalkScene layer. Data is then
		// copied onto the avatar and it is moved in memberList, with self at index 0 and others at
		// the end in list order.
		int selfUuid = SelfInfo.memberUuid;
		foreach (var voipMember in voipMembers) {
			if (voipMember == null) {
				continue;
			}
			
			GameObject obj = null;
			bool talkMemberExist = false;

			// The self display name is always replaced with the fixed self label; uuid 16113 also
			// gets a fixed name.
			if (voipMember.memberUuid == selfUuid) {
				voipMember.memberName = "我";
			}

			if (voipMember.memberUuid == 16113) {
				voipMember.memberName = "小微";
			} 
			foreach (var member in memberList) {
				if (member != null && member.memberUuid == voipMember.memberUuid && member.modelName == voipMember.modelName) {
					obj = member.gameObject;
					talkMemberExist = true;
					break;
				}
			}

			if (obj == null) {
				//创建对象
				GameObject tmPrefab = MTGetPrefebWithModelName(voipMember.modelName);
				obj = GameObject.Instantiate(tmPrefab);
				SWUtility.ChangeLayer(obj,LayerMask.NameToLayer("TalkScene"), true);
				obj.transform.SetParent(transform);
				obj.name = voipMember.memberName;
				ScaleSettings scs = obj.GetComponent<ScaleSettings>();
				// A new avatar's ScaleSettings is set up with true for self and false for others.
				if (voipMember.memberUuid != selfUuid && scs != null) {
					scs.MTInitTransform(false);
				} else if (voipMember.memberUuid == selfUuid && scs != null) {
					scs.MTInitTransform(true);
					voipMember.memberName = "我";
				}
			}
			//显示
			obj.SetActive(true);	
			//脚本添加
			TalkMember tm = obj.GetComponent<TalkMember>();
			if (tm) {
				tm.setInfo(voipMember);
			}
			
			SWFacePlusController sfpc = obj.GetComponent<SWFacePlusController>();
			// The face controller is added and initialised only once per avatar, with the self
			// flag for the local member.
			if (sfpc == null) {
				sfpc = obj.AddComponent<SWFacePlusController>();
				if (tm.memberUuid != selfUuid) {
					sfpc.InitFacePlus(obj, tm.memberUuid);
				} else {
					sfpc.InitFacePlus(obj, tm.memberUuid, true);
					tm.memberName = "我";
				}
			} 
			ProfileManBehaviour.SetEquipmentWithJsonNode(tm.gameObject, voipMember.equipJsonInfo);
			
			// The last non-self member processed becomes the shown partner, and the profile name
			// label is cleared.
			if (voipMember.memberUuid != selfUuid) {
				currentShowMemberUuid = voipMember.memberUuid;
				showName.text = string.Empty;
			}
			bool isSelf = tm.memberUuid == selfUuid;
			//保存到member列表
			if (!talkMemberExist) {
				needRefresh = true;
				if (isSelf) {
					memberList.Insert(0, tm);
				} else {
					memberList.Add(tm);
				}
			} else {
				// An existing avatar is taken out and put back so memberList order follows the
				// incoming list, with self first.
				memberList.Remove(tm);
				if (isSelf) {
					memberList.Insert(0, tm);
				} else {
					memberList.Add(tm);
				}
			}
			this.MTUpdateMemberWithTexture(tm.memberUuid, tm.textureUrl, tm.bodyColorParamJson, tm.faceJsonString);
			
			// In the listed states, new avatars get head text and every avatar shows or hides its
			// waiting indicator from its status. Other states, such as Answering and None, skip
			// this.
			if (triggerState == E_Voip_State.E_Voip_State_Calling || 
			    triggerState == E_Voip_State.E_Voip_State_Connected || 
			    triggerState == E_Voip_State.E_Voip_State_Connectting || 
			    triggerState == E_Voip_State.E_Voip_State_Hangup) {
				//设置名字
				if (!talkMemberExist) {
					tm.SetHeadItems(string.Empty, tm.memberName, string.Empty, 0);
				}
				tm.ShowStatusWaiting(tm.memberStatus == ESWMemberStatus.Waiting);
			}
		}
		
		// When anything was added or changed, every avatar's transform is reset and the controller
		// lays out member positions again.
		if (needRefresh) {
			foreach (var member in memberList) {
				if (member == null) {
					continue;
				}
				member.GetComponent<ScaleSettings>().MTInitTransform(member.memberUuid == this.SelfInfo.memberUuid);
			}
			
			TalkSceneController.GetInstance().UpdateWeCallVoipMemberPos();
		}
	
		MTShowRealTimeShadowForAll();
	}
		
	private bool isSelfHas3DSetting() {
		//如果通话记录中存在自己的对象，切changeFace没有置空，表示用户设置过3D化设置，该启动3D化设置后
		if (SelfInfo != null && SelfInfo.faceJsonString != null && SelfInfo.faceJsonString.Length > 0) {
			return true;
		}
		return false;
	}
	#endregion
	#endregion

	#region RealTime Face && AR Device method

	public void StartARDevice(bool isChangedByClick) {
		SWLogUtil.Info(string.Format("{0} StartARDevice:{1}, curOpenModel:{2}", TAG, isChangedByClick, currentVideoOpenModel));
		// Face-expression mode is stopped first, because AR and face tracking both use the camera.
		StopRealTimeFaceDetect();
		currentVideoOpenModel = Em_VideoOpenModel.E_OpenModel_AR;
		webCamPlayCoroutine = StartCoroutine(asyncStartWebCamPlay());
		// The warning about live expressions appears only when face expressions were used in this
		// call and the switch came from a click.
		if (hasFaceExpressionUsed && isSelfHas3DSetting()) {
			if (isChangedByClick) {
				SWTipsHelper.ShowTips("已开启AR场景，将无法获取实时表情", SWTipViewType.Warning, 3.0f);
			}
		}
	}

	public void StopARDevice(bool bAsyncClose = true) {
		SWLogUtil.Info(string.Format("{0} StopARDevice:{1}, curOpenModel:{2}", TAG, bAsyncClose, currentVideoOpenModel));
		currentVideoOpenModel = Em_VideoOpenModel.E_OpenModel_None;
		// The webcam coroutine is stopped first, so a pending start cannot show the image again
		// after the stop below.
		if (webCamPlayCoroutine != null) {
			StopCoroutine(webCamPlayCoroutine);
		}
		syncStopWebCamPlay();
		if (isSelfHas3DSetting()) {
			SWTipsHelper.HideTips();
		}

		resetAllTalkMembersBlendShapes();
	}

	public void StartRealTimeFaceDetect() {
		bool has3DSetting = isSelfHas3DSetting();
		SWLogUtil.Info(string.Format("{0} StartRealTimeFaceDetect:has3DSetting={1} , curOpenModel:{2}", TAG, has3DSetting, currentVideoOpenModel));
		// AR is stopped even when there is no face setting; in that case the method returns with
		// the mode left at None.
		StopARDevice();
		if (!has3DSetting) {
			return;
		}
		currentVideoOpenModel = Em_VideoOpenModel.E_OpenModel_FaceExpression;
		faceDetectEngineCoroutine = StartCoroutine(asyncStartFaceDetectEngine());
		SWTalkDataAdapter.StartTalkVideoDevice(Em_VideoOpenModel.E_OpenModel_FaceExpression, Em_VideoCameraType.E_Camera_Front);
		showSmallAvatar(true);
		this.SmalAvatarShouldShow = true;
		// The face-missing counters restart for this session, and Update begins advancing
		// localFaceStartTime again.
		this.isLocalFaceNotDetected = false;
		this.localFaceNotDetectedFrameCnt = 0;
		this.localFaceStartTime = 0;
		hasFaceExpressionUsed = true;
	}

	IEnumerator asyncStartFaceDetectEngine() {
		// The engine is started after the end of the frame and only if the Talk scene is still
		// current.
		yield return new WaitForEndOfFrame();
		if (WXCCameraManager.currentType == SWAppSceneType.Talk) {
			SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.DispatchThread, () => {
				//会初始化相关算法，这里异步操作
				if (currentVideoOpenModel == Em_VideoOpenModel.E_OpenModel_FaceExpression) {
					SWFacePlus.Init("RealTimeTracking");
					SWFacePlus.SetRealtimeLocalExpressionDetectedCallback(onLocalRealTimeDetectResultCallback);
				} else {
					SWLogUtil.Info(string.Format("{0} asyncStartFaceDetectEngine:errModel={1}", TAG, currentVideoOpenModel));
				}
			}); 
			// The callback is registered again right away on the calling thread, apart from the
			// dispatched registration.
			SWFacePlus.SetRealtimeLocalExpressionDetectedCallback(onLocalRealTimeDetectResultCallback);
		} else {
			SWLogUtil.Error(string.Format("{0} asyncStartFaceDetectEngine:{1}", TAG, WXCCameraManager.currentType));
		}
	}

	public void StopRealTimeFaceDetect(bool isHangupTalk = false) {
		SWLogUtil.Info(string.Format("{0} StopRealTimeFaceDetect:{1}", TAG, isHangupTalk));
		// The mode is cleared before the teardown is dispatched, so the teardown runs unless face
		// tracking was restarted before the task executes.
		currentVideoOpenModel = Em_VideoOpenModel.E_OpenModel_None;
		if (faceDetectEngineCoroutine != null) {
			StopCoroutine(faceDetectEngineCoroutine);
		}
		SWTalkDataAdapter.StopTalkVideoDevice();
		if (isHangupTalk) {
			SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.DispatchThread, () => {
				//只有在AR场景下会进行此调用，避免切换2D和3D的场景问题（AR => ARTalk => 点击挂断）；
				if (currentVideoOpenModel != Em_VideoOpenModel.E_OpenModel_FaceExpression) {
					SWFacePlus.Teardown();
				} else {
					SWLogUtil.Warn(string.Format("{0} StopRealTimeFaceDetect:ErrModel,{1}", TAG, currentVideoOpenModel));
				}
			}); 
		}
		foreach (var tm in memberList) {
			if (tm != null) {
				SWFacePlusController sfpc = tm.GetComponent<SWFacePlusController>();
				if (sfpc != null) {
					sfpc.StopRealTimePlaying();
				}
			}
		}
		showSmallAvatar(false);
		this.SmalAvatarShouldShow = false;
		// The face-missing tip is hidden only if it was being shown.
		if (isLocalFaceNotDetected && isSelfHas3DSetting()) {
			SWTipsHelper.HideTips();
		}
		isLocalFaceNotDetected = false;
		localFaceNotDetectedFrameCnt = 0;
		localFaceStartTime = 0;

		resetAllTalkMembersBlendShapes();
	}

	public Em_VideoOpenModel GetCurrentVideoOpenModel() {
		return currentVideoOpenModel;
	}

	public void NotifyRealTimeFaceMemberExit(int uuid) {
		SWFacePlus.RealTimeTalkMemberExit(uuid);
	}

	//在[监听本人的表情结果回调]中检测人脸
	public void CheckRealTimeFaceDetectResult(bool isNotDetectFace) {
		// Returns early when the detection result has not changed and the small avatar is not
		// meant to show.
		if (isLocalFaceNotDetected == isNotDetectFace && !this.SmalAvatarShouldShow) {
			return;
		}

		//如果在规定时间内一直识别不到，提示用户正对摄像头
		if (isNotDetectFace) {
			// The tip appears only after more than 20 counted face-missing frames, at least 3 s
			// after start, and while self plays no emotion animation. Once the flag is set,
			// counting stops.
			if (localFaceNotDetectedFrameCnt > MAX_LOCAL_FACE_NOT_DETECTED_FRAME_CNT && localFaceStartTime >= MIN_LOCAL_FACE_WAIT_TIME
			    && !TalkSceneController.GetInstance().IsPlayingEmotionAnimation(SelfInfo.memberUuid)) {
				SWTipsHelper.ShowTips("无法获取表情，请正对摄像头", SWTipViewType.Warning, FACE_NOT_DETECTED_TIPS_DISMISS_TIME);
				this.isLocalFaceNotDetected = isNotDetectFace;
			} 
			if (!isLocalFaceNotDetected) {
				localFaceNotDetectedFrameCnt++;
			}
		} else {
			// The flag clears and the tip hides only after the count has dropped to 0 or below.
			// For example, 21 falls to 16, 11, 6, 1 and -4 over five face frames, and the next
			// face frame clears the flag. From -4 it then takes 25 face-missing frames to pass 20
			// again.
			if (localFaceNotDetectedFrameCnt <= 0) {
				if (localFaceStartTime >= MIN_LOCAL_FACE_WAIT_TIME) {
					SWTipsHelper.HideTips();
				}
				this.isLocalFaceNotDetected = isNotDetectFace;
			}
			//修改原因：主要不想让该参数处于perfect状态，何种状态下的满足操作都由外部来处理)
			if (localFaceNotDetectedFrameCnt > 0) {
				localFaceNotDetectedFrameCnt -= 5;
			}
		}
	}

	//监听通话人的
	public void OnRecvRealTimeFaceDetectData(int uuid, byte[] detectData) {
		// Remote expression data is applied only in face-expression mode and never while that
		// member plays an emotion animation.
		if (GetCurrentVideoOpenModel() != Em_VideoOpenModel.E_OpenModel_FaceExpression) {
			return;
		}
		//如果在播放情绪动画中，不接收他人的实时动态数据
		if (TalkSceneController.GetInstance().IsPlayingEmotionAnimation(uuid)) {
			return;
		}
		//应用其他通话人的实时表情
		if (uuid > 0 && detectData != null) {
			float[] data = detectData.GetFloatDatasFromByteDatas();
			if (data != null) {
				SWFacePlus.ApplyRealtimeFaceExpression(uuid, data);
			}
		}
	}

	//监听本人的表情回调
	private void onLocalRealTimeDetectResultCallback(float[] data, int errorcode) {
		// Invalid frames are dropped when data is missing, the face engine reports no channels, or
		// the self cache is empty. The field is read directly, so no fetch is started.
		int count = SWFacePlus.ChannelCount;//加入channelCount检测，是因为SDK有时候很难堪，在相机没有显示时候出现错误（data != null && count >0）
		if (data == null || count < 1 || selfInfo == null) {
			SWLogUtil.Debug("onRealTimeDetectResultCallback data invalid");
			//这里不需要再做处理，避免native隔1000帧回调
			return;
		}
		//如果在播放情绪动画中，不接收自己的实时动态数据
		if (TalkSceneController.GetInstance().IsPlayingEmotionAnimation(selfInfo.memberUuid)) {
			return;
		}
		//1赋值给自己
		SWFacePlus.ApplyRealtimeFaceExpression(selfInfo.memberUuid, data, errorcode);
		//2发送给对方
		byte[] detectData = data.GetByteDatasFromFloatDatas();
		SWTalkDataAdapter.SendTalkFaceExpressionData(detectData);
	}
	#endregion

	#region  VRPM fake talk method
	public bool IsInFakeVrPMTalkState() {
		return this.isInFakeVrPmTalking; 
	}
	
	private void startTalk2VrPm(IList<TalkMember> members) {
		// When another call is already active, the fake talk does not start, although StartVoip
		// still returns true.
		bool isInOtherTalk = SWTalkDataAdapter.CheckAndShowIsInTalkingAlert();
		SWLogUtil.Info(string.Format("{0} startTalk2VrPm:{1}", TAG, isInOtherTalk));
		if (isInOtherTalk) {
			return;
		}
		isInFakeVrPmTalking = true;
		NeedPopSceneOnExit = true;
		// The fake talk goes straight to Connected in the default 360 scene (-1).
		GetInstance().UpdateVoip(members, E_Voip_State.E_Voip_State_Connected);
		//切换到相应的场景
		TalkSceneController.GetInstance().ChangeCurrent360Scene(-1, false, 0);
		// A PlayerPrefs flag makes the first fake talk ever play the greeting clip; later ones
		// play the return clip.
		if (PlayerPrefs.GetInt("k_pm_talk", 0) == 0) {
			PlayerPrefs.SetInt("k_pm_talk", 1);
			PlayerPrefs.Save();
			SWAudioManager.PlayAudio("vr_pm_hello", 1f);
		} else {
			SWAudioManager.PlayAudio("vr_pm_seeyouagain", 1f);
		}
		// The native status bar is hidden here and shown again by ClearTalkScene.
		SWDataAdapterUtil.HideNativeStatusBar(0);
		//总请求
		SWDataAdapterUtil.AddClientClickReport(EldeBex.Em_RPC_WapID.SPECIAL_PAGE, EldeBex.Em_RPC_ActionID.ARCallXMSClick, 1);
	}
	
	private void stopTalk2VrPm() {
		if (IsInFakeVrPMTalkState()) {
			SWLogUtil.Info(string.Format("{0} stopTalk2VrPm", TAG));
			TalkSceneController.GetInstance().DirectHangupVoipCall();
		}
	}
	
	private bool isTalk2VrPm(IList<TalkMember> members) {
		// Only calls with two or fewer members can be fake talks, and any one PM member is enough.
		if (members == null || members.Count > 2) {
			return false;
		}
		foreach (var tm in members) {
			if (tm != null && SWUtility.CheckIfIsPM(tm)) {
				return true;
			}
		}
		return false;
	}
	#endregion


	/// <summary>
	/// The numeric values order the call states from None (-1) to Hangup (5). Transitions are
	/// checked in isCurrentStateAvaiableForState, not by these numbers.
	/// </summary>
	public enum E_Voip_State {
		E_Voip_State_None = -1,
		E_Voip_State_Calling_Confirm = 0,	//only for display
		E_Voip_State_Calling = 1,
		E_Voip_State_Answering = 2,
		E_Voip_State_Connectting = 3,
		E_Voip_State_Connected = 4,
		E_Voip_State_Hangup = 5,
	}
}
