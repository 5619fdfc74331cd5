using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MITEVEX.App.UIAdapter;
using MITEVEX.Common;
using MITEVEX.Kernel;
using MITEVEX.App.CommonUI;

/// <summary>
/// 好友列表controller（包括发起AR通讯时，选择好友的功能）
/// </summary>
public class FriendsListController : SWBaseMononBehaviour
{
    public Transform modelListRoot; // 模型的挂接点
    public Transform hallRoot; // 模型挂接点的子节点，用来实现节点旋转
    public Transform canvas;
    public ScrollRect scrollRect;
    public Transform mRedTrans;
    public Button confirmBtn;
    public float circleRadius = 3.5f; // 模型所在圆周的半径

    private Text mEmptyTips;
    private Vector2 lastScrollContentAnchor = Vector2.zero;
    private float lastDelta = 0; // scrollRect滑动的进度值
    private IList<TalkMember> friendsList; // 好友列表数据
    private IList<TalkMember> fixSelectedList; // 不参与列表编辑的已选中的成员，取值映射自深圳
    private string selectGroupId;
    private IList<TalkMember> selectedList; // 选择列表用到，已经选中的成员数据列表
    private IList<TalkMember> initSelectedList; // 选择列表用到，初始默认选中的用户列表，用以在滑动过程中查询某个好友是否是初始选中的
    private int selfUuid = -1;
    private bool isFixDataSource = false; // 是否已经指定了数据源
    private IList<TalkMember> friendsModelList; // 存储好友模型数据的列表
    private IList<TalkMember> modelListPool = new List<TalkMember>(); // 模型缓存池
    private IList<GameObject> UIObjectList; // 存储用到的UI列表
    private float deltaLen = 1f; // 半径为1时，好友模型间距
    private float mScrollDelta = -1f;
    private float deltaAngle = 22f; // 好友之间的间隔角度
    private int countInScreen = 3; // 一屏的个数
    private int N = 3; // 好友数量
    private Camera cam;
    private SWAZBar azBar;
    private IList<int> azIndex;
    private bool isScrolling = false; // 是否在滚动中（OnValueChanged－>ScrollToIndex）
    private TalkMember hitTalkmember; // 本次Touch中的命中成员
    private Vector2 lastHitPosition; // 上一次Touch的位置
    private int nowShowIndex = 0;
    private bool needScrollLoop = false; // 是否需要自动平移以实现大小屏的无限滑动
    private bool didInit = false;

    ///// 
    /// 以下代码实现单例模式，保证全局只有一个对象存在
    /////

    private static FriendsListController instance;

    /// <summary>
    /// 获得好友列表控制者对象的实例对象，此处使用单例模式，保证全局只有一个对象存在
    /// </summary>
    /// <returns>好友列表控制者对象的实例对象</returns>
    public static FriendsListController GetInstance()
    {
        if (null == instance)
        {
            instance = InitInstance<FriendsListController>(null, FriendsSceneController.GetInstance().RootTrans);
        }

        return instance;
    }

    void OnDestroy()
    {
        instance = null;
    }

    ///// 
    /// 以上代码实现单例模式，保证全局只有一个对象存在
    /////

    void Awake()
    {
        GameObject go = GameObject.Find("FriendsSceneCamera");
        cam = go.GetComponent<Camera>();

        SWLogUtil.Debug(string.Format("{0} Awake timeStamp:{1}", TAG, SWTimeUtil.GetCurrentMillisecond()));
    }

    void Start()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor ||
           Application.platform == RuntimePlatform.WindowsEditor)
        {
            WXCCameraManager.PushScene(SWAppSceneType.Friends);
        }

        SWLogUtil.Debug(string.Format("{0} Start timeStamp:{1}", TAG, SWTimeUtil.GetCurrentMillisecond()));
    }


    public void updateTalkMemberEquipInfo(IList<TalkMember> infoList) {
        if (null == infoList || null == friendsList)
        {
            return;
        }

        foreach (TalkMember tmnew in infoList)
        {

            foreach (TalkMember tmorg in friendsList)
            {
                if (tmorg.memberUuid == tmnew.memberUuid)
                {
                    SWLogUtil.Info(string.Format("{0} updateTalkMemberEquipInfo name:{1}, old:{2} now:{3}",
                                        TAG, tmorg.memberName, tmorg.equipJsonString, tmnew.equipJsonString));
                    tmorg.modelName = tmnew.modelName;
                    tmorg.equipJsonInfo = tmnew.equipJsonInfo;
                    tmorg.equipJsonString = tmnew.equipJsonString;
                    break;
                }
            }
        }

    }

    /// <summary>
    /// 更新指定的Talkmember的信息，目前包括：头像，颜色参数，面部顶点json，modelname（time：2016-3-3）
    /// </summary>
    /// <param name="info">此成员最新的信息</param>
    public void updateTalkMember(ProfileInfo info)
    {
        foreach (TalkMember orgMem in friendsList)
        {
            if (orgMem.memberUuid == info.uuid)
            {
                orgMem.textureUrl = info.getHeadSmallTextureURL();
                orgMem.faceJsonString = info.faceVertexJson;
                orgMem.bodyColorParamJson = info.getBodyColorParamJson();
                orgMem.modelName = info.modelName;
                break;
            }
        }

        foreach (TalkMember tmMem in modelListPool)
        {
            if (info.uuid == tmMem.memberUuid)
            {
                if (string.Equals(info.modelName, tmMem.modelName))
                {
                    SWLogUtil.Info("friends updateTalkMember " + info.getHeadSmallTextureURL() + info.getBodyColorParamJson()
                                         + info.modelName);
                    tmMem.textureUrl = info.getHeadSmallTextureURL();
                    tmMem.faceJsonString = info.faceVertexJson;
                    tmMem.bodyColorParamJson = info.getBodyColorParamJson();

                    UpdateShowTextureAndFaceJson(tmMem);
                }
                else
                { // client not refresh talkmember model name.
                    SWLogUtil.Info(string.Format("friends updateTalkMember modelName changed, org:{0}, now:{1}",
                                                              tmMem.modelName, info.modelName));
                }
                break;
            }
        }
    }

    /// <summary>
    /// 滚动视图的拖动进度监听（使用的是Canvas里的拖动监听组件（ScrollRect）OnValueChanged方法）
    /// </summary>
    /// <param name="scrollRect">ScrollRect控件（从理论上来讲应该写成EventTrigger，但是这里需要从外部拖入一个ScrollRect，故写成参数）</param>
    public void OnScrollViewDidScroll(ScrollRect scrollRect)
    {
        if (lastScrollContentAnchor == scrollRect.content.anchoredPosition || !enabled)
        {
            return;
        }

        if (didInit && mScrollDelta > 0)
        {
            lastScrollContentAnchor = scrollRect.content.anchoredPosition;
            float delta = -scrollRect.content.anchoredPosition.x / mScrollDelta;
            lastDelta = delta;
            int pos = Mathf.FloorToInt(delta + 0.5f);

            hallRoot.localRotation = Quaternion.Euler(0, delta * deltaAngle, 0);
            if (needScrollLoop && nowShowIndex != pos)
            {
                nowShowIndex = pos;

                CalculateAZShowItem(nowShowIndex);
                ReLocateModels(pos, delta);
            }
        }
    }

    // 当创建或关注分组并跳转到好友列表场景时的，在无数据（AR通讯时列表中的第一个元素使用的是固定数据）情况下，需要显示的提示语句
    private void showEmptyTips(bool show)
    {
        if (null == mEmptyTips)
        {
            Transform tf = WXCCameraManager.getCanvasRTByType(SWAppSceneType.Friends).FindChild("EmptyTips");
            if (null != tf)
            {
                mEmptyTips = tf.GetComponent<Text>();
            }
            if (null != mEmptyTips)
            {
                // 创建或关注分组并跳转到好友列表场景时(AR通讯时列表中的第一个元素使用的是固定数据，真实数据为空)
                mEmptyTips.text = "暂无AR好友";
            }
        }

        if (null != mEmptyTips)
        {
            mEmptyTips.gameObject.SetActive(show);
        }
    }

    // 滑动过程中，手指放开时，被滑动的模型需要定位到正中
    // ScrollToIndex -> OnValueChanged -> CalculateAZShowItem 
    private void ScrollToIndex(int index)
    {
        scrollRect.content.anchoredPosition3D = new Vector3(-mScrollDelta * index, scrollRect.content.anchoredPosition3D.y, scrollRect.content.anchoredPosition3D.z);
    }

    private void InitLocateModels()
    {
        N = (null == friendsList ? 0 : friendsList.Count);
        deltaLen = WXCCameraManager.CANVAS_WIDTH / (countInScreen - 1);
        if (deltaLen > SWGlobalSettings.ScrollSize()) deltaLen = SWGlobalSettings.ScrollSize();

        if (null != hallRoot)
        {
            hallRoot.localRotation = Quaternion.identity;
        }

        if (N > countInScreen)
        {
            needScrollLoop = true;
            scrollRect.content.anchoredPosition = Vector2.zero;

            scrollRect.content.sizeDelta = new Vector2(670000, 0);

            scrollRect.content.sizeDelta = new Vector2(deltaLen * (N + 0.72f), 0);
            mScrollDelta = scrollRect.content.sizeDelta.x / (N + 1);
        }
        else
        {
            needScrollLoop = false;
            scrollRect.content.anchoredPosition = Vector2.zero;

            scrollRect.content.sizeDelta = new Vector2(0, 0);
            mScrollDelta = -1;
        }

        scrollRect.scrollSensitivity = 25;
        // 小于一屏的情况，从中间向两边排列模型；大于一屏的情况需要分两边循环排列
        if (needScrollLoop)
        {
            scrollRect.content.anchoredPosition = lastScrollContentAnchor;

            hallRoot.localRotation = Quaternion.Euler(0, lastDelta * deltaAngle, 0);
            ReLocateModels(nowShowIndex, lastDelta);

            CalculateAZShowItem(nowShowIndex);
        }
        else
        { // 不满屏

            if (N == 0) return;

            int count_in_3D = N / 2;
            if(2 == N) {
                TalkMember tm1, tm2;
                tm1 = getTalkMemberFromPool(getTalkMemberModelWithIndex(0));
                tm2 = getTalkMemberFromPool(getTalkMemberModelWithIndex(1));
                LocateModelAtAngle(tm2, 14, circleRadius);
                LocateModelAtAngle(tm1, -14, circleRadius);
            } else if (3 == N) {
                for (int count = 0; count < N; count++)
                {
                    TalkMember tm = getTalkMemberFromPool(getTalkMemberModelWithIndex(count));
                    LocateModelAtAngle(tm, deltaAngle * (count - 1), circleRadius);
                }
            } else {
                for (int count = 0; count <= count_in_3D; count++)
                {
                    TalkMember tm = getTalkMemberFromPool(getTalkMemberModelWithIndex(count));
                    LocateModelAtAngle(tm, deltaAngle * count, circleRadius);
                }

                for (int count = N - 1, inv_count = -1; count > count_in_3D; count--, inv_count--)
                {
                    TalkMember tm = getTalkMemberFromPool(getTalkMemberModelWithIndex(count));
                    LocateModelAtAngle(tm, deltaAngle * inv_count, circleRadius);
                }
            }
        }
        didInit = true;
    }

    // 安好友列表取得数据
    private TalkMember getTalkMemberModelWithIndex(int index)
    {
        if (null == friendsList)
        {
            return null;
        }

        if (index < 0 || index >= friendsList.Count)
        {
            return null;
        }

        return friendsList[index];
    }

    private TalkMember recycleTalkMember2Pool(TalkMember mmData, bool recycle)
    {
        if (null == mmData )
        {
            return null;
        }

        int index = modelListPool.IndexOf(mmData);
        TalkMember rst = null;

        if (index >= 0 && index < modelListPool.Count)
        {
            rst = modelListPool[index];

            rst.ReuseAble = recycle;
            return rst;
        }else
        {
            if(!recycle) {
                return getTalkMemberFromPool(mmData);
            }
        }
        return null;
    }


    private TalkMember getTalkMemberModel(int uuid, string modelName)
    {
        TalkMember tm = SWMemberFactory.CreateOneNewMember(uuid, modelName, string.Empty);
        if (tm)
        {
            SWUtility.ChangeLayer(tm.gameObject, LayerMask.NameToLayer("FriendsScene"), true);
            tm.transform.parent = modelListRoot;

            if (null == tm.GetComponent<ProfileAnimationController>())
            {
                tm.gameObject.AddComponent<ProfileAnimationController>();
            }
            tm.transform.localPosition = new Vector3(0, 0, -100000);
        }
        return tm;
    }

    private TalkMember getTalkMemberFromPool(TalkMember mmData)
    {
        if (null == mmData)
        {
            return null;
        }

        // 一个流程：先查找模型池中是否已经有该模型：有=>更新，无=>移除，新建
        int i = 0;
        TalkMember tm = null;
        for (; i < modelListPool.Count; i++)
        {
            TalkMember tmModel = modelListPool[i];
            if (tmModel.memberUuid == mmData.memberUuid)
            {
                tm = tmModel;
                break;
            }
        }

        if (null != tm)
        {
            if (!string.Equals(tm.modelName, mmData.modelName))
            { // model changed, so need to clear.

                modelListPool.RemoveAt(i);
                tm.transform.localPosition = new Vector3(0, 0, -100000);

                SWLogUtil.Info(string.Format("{0} getTalkMemberFromPool member:{1} modelName changed, org:{2}, now:{3}, modelPool count:{4}", TAG,
                                                          tm.memberName, tm.modelName, mmData.modelName, modelListPool.Count));

                Object.Destroy(tm.gameObject);
                tm = null;
            }
            else
            {
                bool isUpdateInfo = isMemberInfoUpdate(tm, mmData);
                if (!isUpdateInfo)
                {
                    tm.ReuseAble = false;
                    tm.transform.localPosition = new Vector3(0, 0, -100000);
                    return tm;
                }
            }
        }

        if (null == tm)
        {
            tm = getTalkMemberModel(mmData.memberUuid, mmData.modelName);

            if (null != tm)
            {
                modelListPool.Add(tm);
            }
        }

        if (null != tm)
        {
            bool isEquipInfoChanged = !string.Equals(tm.equipJsonString, mmData.equipJsonString);

            tm.setInfo(mmData, false);

            tm.ReuseAble = false;
            tm.SetStaticShadow(true);

            bool isNew = false;
            if (isNormalList() && (!tm.Is3DNewRead))
            {
                isNew = true;
            }
            string showName = SWUtility.NameFilter(tm.memberName, SWUtility.NameFiltType.FriendListName);

            tm.SetHeadItems(string.Empty, showName, string.Empty, 0, ((false == isNormalList()) ? false : isNew));
            if (isNormalList())
            {
                tm.SetSelected(-1);
            }
            else
            {
                updateMemSelectStatus(tm, false);
            }

            UpdateShowTextureAndFaceJson(tm);

            if (isEquipInfoChanged)
            { // need to change profile.

                ProfileManBehaviour.SetEquipmentWithJsonNode(tm.gameObject, tm.equipJsonInfo);
            }
            tm.transform.localPosition = new Vector3(0, 0, -100000);
        }
        else
        {
            SWLogUtil.Debug(string.Format("{0} getTalkMemberFromPool error, uuid:{1}, modelName:{2}", TAG,
                                                    mmData.memberUuid, mmData.modelName));
        }
        return tm;
    }

    private bool isMemberInfoUpdate(TalkMember left, TalkMember right)
    {
        bool isFaceChanged = !string.Equals(left.faceJsonString, right.faceJsonString);
        bool isTextureChanged = (!string.Equals(left.bodyColorParamJson, right.bodyColorParamJson) || !string.Equals(left.textureUrl, right.textureUrl));
        bool isEquipChanged = !string.Equals(left.equipJsonString, right.equipJsonString);

        return isFaceChanged || isTextureChanged || isEquipChanged;
    }

    // 在循环滑动的情况下，实现对3个二块模型的循环滑动
    private void ReLocateModels(int showIndex, float delta)
    {
        if (showIndex < 0) showIndex = 0;
        if (showIndex >= N) showIndex = N - 1;

        if (needScrollLoop)
        {
            int mid = (countInScreen - 1) / 2;
            int left = SafeIndex(showIndex - 1);
            int right = SafeIndex(showIndex + 3);

            float angle = (showIndex - mid) * deltaAngle;
            if (showIndex == 0) left = 0;
            if (showIndex + 3 >= N) right = N - 1;

            angle = left * deltaAngle;

            int i = left;
            while (true)
            {
                TalkMember tm = getTalkMemberFromPool(getTalkMemberModelWithIndex(i));
                LocateModelAtAngle(tm, angle - deltaAngle, circleRadius);

                if (i == right) break;
                i = SafeIndex(i + 1);
                angle += deltaAngle;
            }

            int j = SafeIndex(right + 1);
            while (true)
            {
                if (j == left) break;
                TalkMember tm = getTalkMemberModelWithIndex(j);

                bool recycle = true;
                if ((j > left - countInScreen + 1 && j < left) || (j > right && j < right + countInScreen - 1))
                {
                    recycle = false;
                }

                TalkMember tmr = recycleTalkMember2Pool(tm, recycle);
                HideModel(tmr);
                j = SafeIndex(j + 1);
            }
        }
    }

    // 定位某个模型在一个圆周中的位置
    private void LocateModelAtAngle(TalkMember tm, float angle, float radus)
    {
        if (null == tm)
        {
            return;
        }

        if (string.IsNullOrEmpty(tm.memberName))
        {
            SWLogUtil.Error(string.Format("{0} LocateModelAtAngle member with invalid name, uuid:{1}, name:{2}, model count:{3}, data count:{4}", TAG,
                                        tm.memberUuid, tm.memberName, friendsList.Count, modelListPool.Count));
            return;
        }

        tm.gameObject.SetActive(true);
        tm.transform.localPosition = new Vector3(radus * Mathf.Sin(angle * Mathf.PI / 180f), 0, -radus * Mathf.Cos(angle * Mathf.PI / 180f));
        tm.transform.localRotation = Quaternion.Euler(1, 180 - angle, 0);
        tm.transform.localScale = Vector3.one;
    }

    private void HideModel(TalkMember tm)
    {
        if (null != tm)
        {
            tm.transform.localPosition = new Vector3(0, 0, -100000);
            tm.gameObject.SetActive(false);
        }
    }

    //  [安全地]获得数组下标值
    private int SafeIndex(int index)
    {
        while (index < 0)
        {
            index += N;
        }
        return index % N;
    }

    /// <summary>
    /// 取得好友中的未读数量，如果当前不是通讯录的话，返回null
    /// </summary>
    /// <returns>未读数量</returns>
    public EldeBex.RPCMessageUuidList GetNewFriendUUids()
    {
        if ((!isNormalList()) || null == friendsList || friendsList.Count <= 0)
        {
            return null;
        }
        EldeBex.RPCMessageUuidList data = new EldeBex.RPCMessageUuidList();
        for (int index = 0; index < friendsList.Count; index++)
        {
            TalkMember tm = friendsList[index];
            if (!tm.Is3DNewRead)
            {
                data.uuids.Add(tm.memberUuid);
            }
        }

        return data;
    }

    private static TalkMember previousTm;
    public void TalkToPm()
    {
        TalkMember pm = SWDataAdapterUtil.GetPMInfo();
        previousTm = FriendProfileSceneController.GetInstance().ShowTalkMember;
        FriendProfileSceneController.GetInstance().shouldReturnFriends = true;
        FriendProfileSceneController.GetInstance().isFromFirstProfile = true;
        FriendProfileSceneController.GetInstance().OnSceneClosed = () => {
            FriendProfileSceneController.GetInstance().ShowTalkMember = previousTm;
            FriendProfileSceneController.GetInstance().UpdateProfileInfoWithTalkMember(previousTm);
            // 此处与ProfileView(AndroidBack没有调用popscene)
            WXCCameraManager.PopScene();
        };
        FriendProfileSceneController.GetInstance().ShowTalkMember = pm;
        FriendProfileSceneController.GetInstance().UpdateProfileInfoWithTalkMember(pm);

        WXCCameraManager.PushScene(SWAppSceneType.FriendProfile);
        MITEVEX.App.UIAdapter.SWDataAdapterUtil.AddClientClickReport(EldeBex.Em_RPC_WapID.SPECIAL_PAGE, EldeBex.Em_RPC_ActionID.ARLJTYClick, 1);
    }

    public void UpdateFriendsList()
    {
        SWLogUtil.Info(string.Format("{0} UpdateFriendsList startTime:{1}", TAG, SWTimeUtil.GetCurrentMillisecond()));
        if (!isFixDataSource || null == friendsList || friendsList.Count <= 0)
        {
            friendsList = SWFriendListDataAdapter.GetFriendListData();

            if (!isNormalList() && null != friendsList && friendsList.Count > 0)
            {
                friendsList.RemoveAt(friendsList.Count - 1);
            }
        }

        UpdateFriendsModelList();
        if (isNormalList())
        {
            int unReadCount = 0;
            SetRecommondUnReadCount(unReadCount);
        }

        int friendCount = (null == friendsList ? 0 : friendsList.Count);
        // 该页面没有数据时显示提示文字
        showEmptyTips(0 == friendCount);


        SWLogUtil.Info(string.Format("{0} UpdateFriendsList friend count:{1} listType:{2} time:{3}", TAG,
                                                friendCount, FriendsSceneController.GetInstance().listType, SWTimeUtil.GetCurrentMillisecond()));
    }

    private void UpdateFriendsModelList()
    {
        isScrolling = false;
        didInit = false;
        if (null != UIObjectList)
        {
            for (int index = 0; index < UIObjectList.Count; index++)
            {
                GameObject obj = UIObjectList[index];
                obj.SetActive(false);
            }
            UIObjectList.Clear();
        }
        else
        {
            UIObjectList = new List<GameObject>();
        }

        if (null != friendsList)
        {
            ClearAZBar();

            string letterString = CalculateAZBarLetters();
            if (!string.IsNullOrEmpty(letterString))
            {
                CreateAZBar(letterString);
            }

            InitLocateModels();
        }
    }

    // azIndex中的int是friendsList的索引
    private string CalculateAZBarLetters()
    {
        string letters = "新ABCDEFGHIJKLMNOPQRSTUVWXYZ#";
        bool[] letterFound = new bool[letters.Length];
        for (int i = 0; i < letterFound.Length; i++)
        {
            letterFound[i] = false;
        }
        string letterString = string.Empty;
        if (null != friendsList)
        {
            azIndex = new List<int>();
            for (int i = 0; i < friendsList.Count; i++)
            {
                string letter = friendsList[i].firstLetter;
                if (null == letter)
                {
                    continue;
                }

                int index = letters.IndexOf(letter);
                if (index >= 0 && index < letters.Length)
                {
                    if (!letterFound[index])
                    {
                        azIndex.Add(i);
                        letterFound[index] = true;
                    }
                }
            }

            for (int i = 0; i < letterFound.Length; i++)
            {
                if (letterFound[i])
                {
                    letterString += letters.Substring(i, 1);
                }
            }
        }

        return letterString;
    }

    // canvas上销毁首字母快速定位控件
    private void ClearAZBar()
    {
        if (null != azBar)
        {
            azBar.OnAZItemChanged -= OnAZItemChanged;
            Destroy(azBar.gameObject);
            azBar = null;
        }
    }

    // canvas上创建首字母快速定位控件
    private void CreateAZBar(string letterString)
    {
        RectTransform rtCanvas = WXCCameraManager.getCanvasRTByType(SWAppSceneType.Friends);
        azBar = SWAZBar.CreateAZBar(letterString, 1000, 50f, 6f);

        azBar.rect.SetParent(rtCanvas);
        azBar.rect.anchoredPosition3D = new Vector3(0, 340, 0);
        azBar.rect.sizeDelta = new Vector2(azBar.width, azBar.rect.sizeDelta.y);
        azBar.rect.localScale = Vector3.one;
        azBar.rect.localRotation = Quaternion.identity;

        azBar.OnAZItemChanged += OnAZItemChanged;
    }

    // 点击+滑动 两个动作调用的代码都一样，只是是否需要动态
    private void OnAZItemChanged(System.Object sender, SWAZEventArgs e)
    {
        if (null != azIndex && e.Index >= 0 && e.Index < azIndex.Count)
        {
            float x = Mathf.Max((-mScrollDelta * azIndex[e.Index]), (WXCCameraManager.CANVAS_WIDTH - scrollRect.content.sizeDelta.x));

            if (SWUIEventType.Click == e.Type)
            {
                isScrolling = false;
                scrollRect.content.anchoredPosition3D = new Vector3(x, scrollRect.content.anchoredPosition3D.y, scrollRect.content.anchoredPosition3D.z);
            }
            else
            {
                isScrolling = true;
                scrollRect.content.DOAnchorPosX(x, 0.25f).OnComplete(() =>
                {
                    isScrolling = false;
                    CalculateAZShowItem(azIndex[e.Index]);
                });
            }

        }
    }

    private void CalculateAZShowItem(int showIndex)
    {
        if (isScrolling)
        {
            return;
        }
        showIndex = SafeIndex(showIndex);

        if (null != azIndex && null != azBar)
        {
            int count = 0;
            for (; count < azIndex.Count; count++)
            {
                if (showIndex < azIndex[count])
                {
                    break;
                }
            }

            azBar.ChangeToItem(count - 1);
        }
    }

    void Update()
    {
        // 判断当前活动的相机是否是自己，拖动期间其实是不应该收到touch等消息的（此处目前只是判断到了除滑动事件）
        if (cam == WXCCameraManager.getCurrentCamera() && 1 == Input.touchCount)
        {
            Touch touch = Input.GetTouch(0);
#if UNITY_EDITOR || UNITY_STANDALONE_WIN
            checkClickMemberOnEditor();
#else
            if (TouchPhase.Moved == touch.phase)
            { // 手指移动 -- 监听手指滑动产生的模型的大范围移动(如果是上下左右移动则会将模型需要点击后的状态（点击查看这个模型的详细信息）清除为空值)
                if (Vector2.Distance(touch.position, lastHitPosition) > 50)
                {
                    hitTalkmember = null;
                    lastHitPosition = Vector2.zero;
                }
            }
            else if (TouchPhase.Began == touch.phase)
            { // 手指刚接触到屏幕
                hitTalkmember = SWUtility.FingerOnMember(touch.position, "FriendsScene");
                lastHitPosition = touch.position;
            }
            else if (TouchPhase.Ended == touch.phase && null != hitTalkmember && hitTalkmember == SWUtility.FingerOnMember(touch.position, "FriendsScene"))
            { // 手指没了且见识到的模型和点击的是一个模型
                OnHitTalkMember(hitTalkmember);
                lastHitPosition = Vector2.zero;
            }
#endif
        }

    }

    private void checkClickMemberOnEditor()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Vector2 vHit;
            Vector3 vHitRayCast = Input.mousePosition;
            vHit = new Vector2(vHitRayCast.x, Input.mousePosition.y);

            hitTalkmember = SWUtility.FingerOnMember(vHit, "FriendsScene");
            if (null != hitTalkmember)
            {
                OnHitTalkMember(hitTalkmember);
            }
            return;
        }
    }

    private void AddFollowText(string uiName, Transform follow, TalkMember tm)
    {
        if (null == follow)
        {
            return;
        }

        GameObject text = GetReuseUIObject(uiName);
        text.SetActive(false);
        text.transform.SetParent(canvas, false);
        RectTransform rect = text.GetComponent<RectTransform>();
        rect.localScale = Vector3.one;
        UIFollowTransform followTrans = text.GetComponent<UIFollowTransform>();
        if (null == followTrans)
        {
            followTrans = text.AddComponent<UIFollowTransform>();
        }

        followTrans.FollowTransform(follow, cam, true);
        Text textUi = text.GetComponent<Text>();
        textUi.text = tm.memberName;
        UIObjectList.Add(text);
        text.SetActive(true);
    }

    /// <summary>
    /// 点击模型反应一个事件
    /// </summary>
    /// <param name="hitTM">点击的模型</param>
    private void OnHitTalkMember(TalkMember hitTM)
    {
        if (isNormalList())
        {
            SWLogUtil.Info(TAG + ", OnHitTalkMember:" + hitTM.name);
            FriendProfileSceneController.GetInstance().OnSceneClosed = () =>
            {
                FriendsSceneController.GetInstance().OnSceneClosed = () =>
                {
                    // call from FriendprofileController.OnSceneClosed, 
                    // FriendsSceneController.OnSceneClosed @friendslist
                    // 因为此处用的是单指定存储变量，多次调用FriendsView后，
                    // FriendsSceneController.GetInstance().OnSceneClosed值为本身而非传入方法=>死循环，
                    // 所以临时方法：goBack的时候置为null，初始化时再赋值（2016-4-7:17:26）
                    EldeBex.PRCMessageUiSwitchParam switchParam = new EldeBex.PRCMessageUiSwitchParam();
                    switchParam.animType = EldeBex.EmSwitchAnimType.E_ClosePop;

                    // 此处addUnityCloseCounting,android:会显示已开启Unity
                    SWDataAdapterUtil.CloseUnity(switchParam);
                };

                WXCCameraManager.ChangeCamera(SWAppSceneType.Friends, true);
            };

            FriendProfileSceneController.GetInstance().isFromFriendsList = true;
            FriendProfileSceneController.GetInstance().ShowTalkMember = hitTM;
            FriendProfileSceneController.GetInstance().UpdateProfileInfoWithTalkMember(hitTM);
            WXCCameraManager.PushScene(SWAppSceneType.FriendProfile);

            FriendsSceneController.GetInstance().doClear();
            MITEVEX.App.UIAdapter.SWDataAdapterUtil.AddClientClickReport(EldeBex.Em_RPC_WapID.SPECIAL_PAGE, EldeBex.Em_RPC_ActionID.ARListContactXQ, 1);
        }
        else
        {
            updateMemSelectStatus(hitTM, true);
        }
    }

    /// <summary>
    /// 获取选中成员列表
    /// </summary>
    /// <returns>选中成员列表</returns>
    public IList<TalkMember> GetSelectedMemberAsList()
    {
        IList<TalkMember> rstSelectedList = new List<TalkMember>();
        if (null != selectedList)
        {
            foreach (TalkMember tm in selectedList)
            {
                TalkMember newTm = new TalkMember();
                newTm.CopyInfo(tm);

                rstSelectedList.Add(newTm);
            }
        }
        return rstSelectedList;
    }

    /// <summary>
    /// 获取选中成员列表，对外使用此方法（unity调native需要用arraylist类型）
    /// </summary>
    /// <returns>选中成员列表</returns>
    public System.Collections.ArrayList GetSelectedMember()
    {
        System.Collections.ArrayList rstSelectedList = new System.Collections.ArrayList();
        if (null != selectedList)
        {
            for (int i = 0; i < selectedList.Count; ++i)
            {
                TalkMember tm = selectedList[i];

                TalkMember newTm = new TalkMember();
                newTm.CopyInfo(tm);
                rstSelectedList.Add(newTm);
            }
        }
        return rstSelectedList;
    }

    public IList<TalkMember> GetInitSelectedList()
    {
        return initSelectedList;
    }

    public System.Collections.ArrayList GetInitSelectedMember()
    {
        System.Collections.ArrayList rstSelectedList = new System.Collections.ArrayList();
        if (null != initSelectedList)
        {
            for (int i = 0; i < initSelectedList.Count; ++i)
            {
                TalkMember tm = initSelectedList[i];

                rstSelectedList.Add(tm);
            }
        }
        return rstSelectedList;
    }

    /// <summary>
    /// 获取分组ID
    /// </summary>
    /// <returns>返回分组ID</returns>
    public string GetSelectedMemberGroupId()
    {
        return selectGroupId;
    }

    private void UpdateShowTextureAndFaceJson(TalkMember tm)
    {
        if (tm != null && !string.IsNullOrEmpty(tm.modelName))
        {
            ManTextureManager tmTextureManager = tm.transform.GetComponent<ManTextureManager>();
            if (null != tmTextureManager)
            {
                tmTextureManager.refreshAvatarShowInfo(tm.textureUrl, tm.bodyColorParamJson, tm.faceJsonString, tm.modelName, true, true);
            }
        }
    }

    private GameObject GetReuseUIObject(string uiName)
    {
        if (null == UIObjectList)
        {
            UIObjectList = new List<GameObject>();
        }

        for (int i = 0; i < UIObjectList.Count; ++i)
        {
            GameObject go = UIObjectList[i];
            if (!go.activeSelf && (go.name == uiName))
            {
                go.SetActive(true);
                return go;
            }
        }

        GameObject prefab = Resources.Load<GameObject>("UIPrefab/MainScene/" + uiName);
        if (null != prefab)
        {
            GameObject go = GameObject.Instantiate(prefab);
            go.name = uiName;
            return go;
        }

        return null;
    }

    // 设置并刷新未读好友值
    public void SetRecommondUnReadCount(int count)
    {
        SWLogUtil.Info("SetRecommondUnReadCount enterd1");
        if (null != mRedTrans && isNormalList())
        {
            SWLogUtil.Info("SetRecommondUnReadCount enterd2");
            Text text = mRedTrans.GetComponentInChildren<Text>();
            if (null != text)
            {
                string content = count.ToString();
                if (count >= 100)
                {
                    content = "99";
                }
                text.text = content;
                SWLogUtil.Info("SetRecommondUnReadCount enterd3:" + content);
            }
            SWLogUtil.Info("SetRecommondUnReadCount enterd4:" + count.ToString());
            mRedTrans.gameObject.SetActive(count > 0);
        }
    }

    private bool isNormalList()
    {
        return FriendsSceneController.GetInstance().listType == ESWFriendListType.E_Normal;
    }

    #region For Select
    /// <summary>
    /// 清理列表相关数据
    /// </summary>
    public void ClearSelectionParam()
    {
        selectedList = null;
        fixSelectedList = null;
        initSelectedList = null;
        isFixDataSource = false;
        selectGroupId = string.Empty;
        selfUuid = -1;
    }
    /// <summary>
    /// 初始化列表相关数据
    /// </summary>
    /// <param name="selectSource">数据源</param>
    /// <param name="initSelected">初始化EscData1数据</param>
    /// <param name="groupId">操作分组id</param>
    public void InitSelectionParam(IList<TalkMember> selectSource, IList<TalkMember> initSelected, string groupId)
    {
        UpdateSelectSource(selectSource);
        UpdateInitSelect(initSelected);
        UpdateFixSelectedList(initSelected);

        selectGroupId = groupId;
    }

    /// <summary>
    /// 更新数据源，通过InitSelectionParam
    /// </summary>
    /// <param name="source">数据源</param>
    private void UpdateSelectSource(IList<TalkMember> source)
    {
        if (null != source && source.Count > 0)
        {
            friendsList = source;
            isFixDataSource = true;
        }
        else
        {
            isFixDataSource = false;
            friendsList = SWFriendListDataAdapter.GetFriendListData();
            if (!isNormalList() && friendsList.Count > 0)
            {
                friendsList.RemoveAt(friendsList.Count - 1);
            }
        }
    }

    /// <summary>
    /// 更新初始化选中成员，通过InitSelectionParam
    /// </summary>
    /// <param name="initSelected">初始化选中成员</param>
    private void UpdateInitSelect(IList<TalkMember> initSelected)
    {
        selectedList = new List<TalkMember>();
        initSelectedList = new List<TalkMember>();
        if (null != initSelected)
        {
            for (int count = 0; count < initSelected.Count; count++)
            {
                TalkMember tm = initSelected[count];
                bool isExist = isTalkMemberInList(selectedList, tm);
                if (!isExist)
                {
                    selectedList.Add(tm);
                }

                isExist = isTalkMemberInList(initSelectedList, tm);
                if (!isExist)
                {
                    initSelectedList.Add(tm);
                }
            }
        }
    }

    /// <summary>
    /// 更新估计选择的分组id，通过InitSelectionParam
    /// </summary>
    /// <param name="fixSelected">初始化选中分组id</param>
    private void UpdateFixSelectedList(IList<TalkMember> fixSelected)
    {
        fixSelectedList = new List<TalkMember>();
        if (null != fixSelected)
        {
            for (int count = 0; count < fixSelected.Count; count++)
            {
                fixSelectedList.Add(fixSelected[count]);
            }
        }
    }


    private bool isTalkMemberInList(IList<TalkMember> list, TalkMember mm)
    {
        if (null == list || null == mm)
        {
            return false;
        }

        foreach (TalkMember tm in list)
        {
            if (tm.memberUuid == mm.memberUuid)
            {
                return true;
            }
        }
        return false;
    }

    private int getMultiTalkMaxSelect()
    {
        bool haveSelf = false;
        if (selfUuid < 0)
        {
            selfUuid = SWServiceManager.getInstance().UserDataService.GetSelfUuid();
        }

        foreach (TalkMember tm in selectedList)
        {
            if (tm.memberUuid == selfUuid)
            {
                haveSelf = true;
                break;
            }
        }
        return haveSelf ? 6 : 5;
    }

    private void updateMemSelectStatus(TalkMember mem, bool shouldFlip)
    {
        if (null == fixSelectedList)
        {
            fixSelectedList = new List<TalkMember>();
        }

        if (null == selectedList)
        {
            selectedList = new List<TalkMember>();
        }

        bool isFix = isTalkMemberInList(fixSelectedList, mem);
        if (isFix)
        {
            mem.SetSelected(2);
        }
        else
        {
            bool isSelected = isTalkMemberInList(selectedList, mem);
            bool isFlipSelected = ((!isSelected) && shouldFlip) || (isSelected && !shouldFlip);

            int selectedState = isFlipSelected ? 1 : 0;
            mem.SetSelected(selectedState);

            if (shouldFlip)
            {
                if (!isSelected)
                {
                    int maxSelection = 100;
                    if (FriendsSceneController.GetInstance().SelectTargetType == ESFriendListSelectTargetType.E_SelectForMultiTalk ||
                        FriendsSceneController.GetInstance().SelectTargetType == ESFriendListSelectTargetType.E_SelectForMultiTalkAdd)
                    { // 单次通话-6人约束
                        maxSelection = getMultiTalkMaxSelect();
                    }

                    SWLogUtil.Info(string.Format("{0} updateMemSelectStatus selected count:{1}, fixSelect count:{2}", TAG,
                                                   selectedList.Count, fixSelectedList.Count));

                    bool hasExceedLimit = (selectedList.Count >= maxSelection);
                    if (hasExceedLimit)
                    {
                        mem.SetSelected(0);

                        string message = "最多支持6人一起通话";
                        SWHud.showToast(message);
                    }
                    else
                    {
                        int index = friendsList.IndexOf(mem);
                        if (index >= 0 && index < friendsList.Count)
                        {
                            TalkMember tm = friendsList[index];
                            selectedList.Add(tm);
                        }
                    }
                }
                else
                {
                    selectedList.Remove(mem);
                }
            }
        }

        if (null != confirmBtn)
        {
            confirmBtn.GetComponent<BtnState>().SetPressed(selectedList.Count > 0);
        }
    }

    #endregion

    public void HideAllMembers()
    {
        if (null != modelListPool)
        {
            for (int i = 0; i < modelListPool.Count; i++)
            {
                TalkMember tm = modelListPool[i];
                if (tm.gameObject)
                {
                    tm.gameObject.SetActive(false);

                    SWMemberFactory.DestroyMember(tm);
                }
            }
            modelListPool.Clear();
        }

        selfUuid = -1;
        ClearAZBar();
    }
}
