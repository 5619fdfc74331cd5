/*
 * Drives the friends list scene in two modes: normal browsing and a selection mode started by
 * StartSelectFriend. StartSelectFriend stores a select target type and a result callback on the
 * singleton, primes FriendsListController, then pushes or switches to the Friends scene. The
 * cancel and confirm buttons later hand members back through that callback, or pop the scene if no
 * callback was set. doClear resets mode, callback, close handler and list selection, so each
 * selection session starts from normal mode. The scene lifecycle overrides refresh the list and
 * add or remove its equipment-info handler on user data changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using EldeBex;
using MITEVEX.App.UIAdapter;
using MITEVEX.App.CommonUI;
using MITEVEX.Common;
using MITEVEX.Kernel;

public class FriendsSceneController : SWBaseSceneController
{
    /// <summary>
    /// Receives the outcome of a selection session; on cancel hasSelected is false and the list is
    /// the initial selection read back from the list controller.
    /// </summary>
    public delegate void SelectedResultHandler(bool hasSelected, ESFriendListSelectTargetType selectType, IList<TalkMember> selectedList, string groupId);
    private SelectedResultHandler onSelectedResult;

    // 普通模式的顶部bar
	public RectTransform normalTopBar;
	// 选择模式的顶部bar
    public RectTransform selectTopBar;
    public RectTransform normalFriendsRoot;
    public RectTransform inviteButton;

    /// <summary>
    /// Normal or select mode; read by UpdateUI and OnAndroidBackClick, and reset to E_Normal by
    /// doClear.
    /// </summary>
    private ESWFriendListType mListType;
    private ESFriendListSelectTargetType mSelectTargetType;
    /// <summary>
    /// Singleton created lazily by GetInstance and dropped in OnDestroy, so the next call builds a
    /// fresh one.
    /// </summary>
    private static FriendsSceneController instance;

    private SelectedResultHandler SelectResult
    {
        get
        {
            return onSelectedResult;
        }
        set
        {
            onSelectedResult = value;
        }
    }

    public ESWFriendListType listType
    {
        get
        {
            return mListType;
        }
        set
        {
            mListType = value;
        }
    }

    public ESFriendListSelectTargetType SelectTargetType
    {
        get
        {
            return mSelectTargetType;
        }
        set
        {
            mSelectTargetType = value;
        }
    }

    public static FriendsSceneController GetInstance()
    {
        if (instance == null)
        {
            instance = SWBaseMononBehaviour.InitInstance<FriendsSceneController>(null, null);
        }
        return instance;
    }

    void OnDestroy()
    {
        instance = null;
    }
    /// <summary>
    /// While this component updates, any frame in which the camera manager reports another scene
    /// clears the mode, callback and list selection.
    /// </summary>
    void Update()
    {
        if (WXCCameraManager.currentType != SWAppSceneType.Friends)
            doClear();
    }
	
	  /// <summary>
	  /// Waits one frame before refreshing the list, and skips the refresh if the object was
	  /// deactivated meanwhile.
	  /// </summary>
	  IEnumerator InitFriendsList()
    {
        yield return 0;
        if (this.gameObject.activeSelf)
        {
            FriendsListController.GetInstance().UpdateFriendsList();
        }
    }
	
    // ---------------------------
    // click-event
    // ---------------------------
    public void OnClickBackToProfile()
    {

    }

    /// <summary>
    /// 点击 发现按钮
    /// </summary>
    public void OnClickDiscoverBtn()
    {
    }

    /// <summary>
    /// 点击推荐按钮
    /// </summary>
    public void OnClickRecommondBtn()
    {
		// Sets the global IsRecommondForSayHelloType flag to false; this click does nothing else.
		SWGlobalManager.GetInstance().IsRecommondForSayHelloType = false;
    }

    /// <summary>
    /// 点击近期按钮
    /// </summary>
    public void OnClickRecentBtn()
    {
        // A caller-supplied OnSceneClosed handler replaces the default pop; in both cases new
        // friends are then marked read and the state is cleared.
        if (OnSceneClosed != null)
        {
            OnSceneClosed();
        }
        else
        {
            WXCCameraManager.PopScene();
        }
        markNewFriendRead();
        doClear();
    }

    public void onClickInvite()
    {
        // Both branches build the same share request and differ only in the first parameter, 2 in
        // select mode and 1 otherwise; the second parameter is the path of the user's own profile
        // image, the third is null.
        if(this.listType == ESWFriendListType.E_Select)
        {
            // 不能用分享页面
            if(!SWDataAdapterUtil.CheckAndSetupSelf3DTalkProfile(false, CheckSelf3DTalkFromType.Invite))
                return;
            RPCMessageThreeString msg = new RPCMessageThreeString();
            msg.paraStrOne = 2.ToString();
            msg.paraStrThree = null;
            {
                int uuid = SWServiceManager.getInstance().UserDataService.GetSelfUuid();
				msg.paraStrTwo = SWFilePathUtil.PathForSelfProfileImage(uuid.ToString());
            }
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Share_U2N_ShowShareSheet, msg);
        }
        else
        {
            // 不能用分享页面
            if(!SWDataAdapterUtil.CheckAndSetupSelf3DTalkProfile(false, CheckSelf3DTalkFromType.Invite))
                return;
            RPCMessageThreeString msg = new RPCMessageThreeString();
            msg.paraStrOne = 1.ToString();
            msg.paraStrThree = null;
            {
                int uuid = SWServiceManager.getInstance().UserDataService.GetSelfUuid();
				msg.paraStrTwo = SWFilePathUtil.PathForSelfProfileImage(uuid.ToString());
            }
            SWNativeCaller.SendMsg(EmRpcCmd.Cmd_Share_U2N_ShowShareSheet, msg);
        }
    }

    public void OnClickCancleBtn()
    {
		FriendProfileSceneController.GetInstance().isFromFriendsList = false;
        // The initial selection and group id are read before doClear, because doClear clears the
        // list's selection parameters.
        IList<TalkMember> initSelected = FriendsListController.GetInstance().GetInitSelectedList();
        string selectedGroupId = FriendsListController.GetInstance().GetSelectedMemberGroupId();

        if (onSelectedResult != null)
        {
            // Cancel reports hasSelected false together with the initial selection, so the caller
            // can restore what it passed in.
            onSelectedResult(false, mSelectTargetType, initSelected, selectedGroupId);
        }
        else
        {
            WXCCameraManager.PopScene();
        }
        doClear();
    }

    public void OnClickConfirmBtn()
    {
        IList<TalkMember> selectedMembers = FriendsListController.GetInstance().GetSelectedMemberAsList();
        string selectedGroupId = FriendsListController.GetInstance().GetSelectedMemberGroupId();
        SWLogUtil.Debug("selectedGroupId:" + selectedGroupId);
        // A null or empty selection only shows a toast; the scene stays open and no state is
        // cleared.
        if (selectedMembers == null || selectedMembers.Count == 0)
        {
            SWHud.showToast("请选择好友");
        }
        else
        {
            if (onSelectedResult != null)
            {
                onSelectedResult(true, mSelectTargetType, selectedMembers, selectedGroupId);
            }
            else
            {
                WXCCameraManager.PopScene();
            }
            doClear();
        }
    }
    /// <summary>
    /// Collects the new friends' uuids from the list controller and sends them to be marked read.
    /// </summary>
    private void markNewFriendRead()
    {
        if (FriendsListController.GetInstance() != null)
        {
            RPCMessageUuidList msg = FriendsListController.GetInstance().GetNewFriendUUids();
            SWFriendListDataAdapter.MarkFriendsRead(msg);
        }
    }
    /// <summary>
    /// Select mode shows only the select bar; normal mode shows the normal bar, the list root and
    /// the invite button. The select bar and list root are updated only when both references are
    /// set.
    /// </summary>
    private void UpdateUI()
    {
        if (normalTopBar != null)
        {
            normalTopBar.gameObject.SetActive(listType == ESWFriendListType.E_Normal);
        }
        if (selectTopBar != null && normalFriendsRoot != null)
        {
            selectTopBar.gameObject.SetActive(listType == ESWFriendListType.E_Select);
            normalFriendsRoot.gameObject.SetActive(listType == ESWFriendListType.E_Select ? false : true);
        }
        if (inviteButton != null)
        {
            inviteButton.gameObject.SetActive(listType == ESWFriendListType.E_Normal);
        }
    }

    /// <summary>
    /// Returns the controller to normal mode with no callback, no close handler and target type
    /// E_SelectForMultiNone, and hides list members; runs after cancel, after a non-empty confirm,
    /// on exit, and from Update.
    /// </summary>
    public void doClear()
    {
        if (FriendsListController.GetInstance() != null)
        {
            FriendsListController.GetInstance().HideAllMembers();
            FriendsListController.GetInstance().ClearSelectionParam();
        }

        mListType = ESWFriendListType.E_Normal;
        SelectResult = null;
        OnSceneClosed = null;
        mSelectTargetType = ESFriendListSelectTargetType.E_SelectForMultiNone;
    }

    // ---------------------------
    // SWAppSceneController
    // ---------------------------
    public override void WillEnterScene()
    {
        base.WillEnterScene();
        UpdateUI();
        SWServiceManager.getInstance().EquipService.GetDressUpList();
        FriendsListController.GetInstance().UpdateFriendsList();
        // Paired with the unsubscription in WillExitScene.
        SWServiceManager.getInstance().UserDataService.UserDataChangeHandler += FriendsListController.GetInstance().updateTalkMemberEquipInfo;
        
    }
    public override void OnSceneResumed()
    {
        base.OnSceneResumed();
        UpdateUI();
        FriendsListController.GetInstance().UpdateFriendsList();
        SWServiceManager.getInstance().UserDataService.UserDataChangeHandler += FriendsListController.GetInstance().updateTalkMemberEquipInfo;
    }
    public override void WillExitScene()
    {
        base.WillExitScene();
        // The state is cleared before new friends are marked read.
        doClear();
        markNewFriendRead();
        SWServiceManager.getInstance().UserDataService.UserDataChangeHandler -= FriendsListController.GetInstance().updateTalkMemberEquipInfo;
    }
    public override void AfterEnterScene()
    {

    }
    /// <summary>
    /// Only profile changes trigger a list refresh; other update types are ignored.
    /// </summary>
    public override void OnSceneDataUpdateDetail(SWDataUpdateType dataType, string dataJson)
    {
        if (dataType == SWDataUpdateType.ProfileChanged)
        {
			FriendsListController.GetInstance().UpdateFriendsList();
        }
    }
    /// <summary>
    /// 开启选择好友的逻辑.
    /// </summary>
    /// <param name="selectTargetType">Target type.</param>
    /// <param name="selectSource">Select source.</param>
    /// <param name="initSelected">Init selected.</param>
    /// <param name="groupId">Initialize with member's group id</param>
    /// <param name="handler">Handler.</param>
    public static void StartSelectFriend(ESFriendListSelectTargetType selectTargetType, IList<TalkMember> selectSource, IList<TalkMember> initSelected, string groupId, SelectedResultHandler handler)
    {
        // GetInstance creates the singleton if needed before any state is set on it.
        string tag = GetInstance().TAG;
        SWLogUtil.Info(string.Format("{0} start select friend targetType:{1}", tag, selectTargetType));

        GetInstance().listType = ESWFriendListType.E_Select;
        GetInstance().SelectTargetType = selectTargetType;
        GetInstance().SelectResult = handler;
        // Selection parameters and listType must be set before the scene is shown, since
        // WillEnterScene calls UpdateUI and refreshes the list.
        FriendsListController.GetInstance().InitSelectionParam(selectSource, initSelected,groupId);
        // With an initial selection the Friends scene is pushed on top; with null the camera is
        // changed to it instead.
        if (initSelected != null)
            WXCCameraManager.PushScene(SWAppSceneType.Friends);
        else
            WXCCameraManager.ChangeCamera(SWAppSceneType.Friends, true);
    }
    /// <summary>
    /// Back acts as cancel in select mode; in normal mode it leaves the scene and closes Unity if
    /// that lands on the main scene.
    /// </summary>
    public override void OnAndroidBackClick()
    {       
        if (listType == ESWFriendListType.E_Select)
        {
            OnClickCancleBtn();
        }
        else
        {
            OnClickRecentBtn();
            if (WXCCameraManager.currentType == SWAppSceneType.MainScene)
            {
                SWDataAdapterUtil.CloseUnity(null);
            }
        }
    }
}
