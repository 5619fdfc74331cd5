/*
 * Shows and hides top-of-screen tips through one SWTipView on a child named "TopTipView" under
 * "RootCanvas". The view is looked up on first use and kept in a static field, so ShowTips and
 * HideTips pass their calls to it only when the lookup succeeds. A second component resets its own
 * transform every frame.
 */
using UnityEngine;

public class SWTipsHelper : MonoBehaviour
{
    #region TopTipView
    static SWTipView topTipView;

    static bool AttachTopTipView()
    {
        // Unity's overloaded null check is also true once the cached component is destroyed, so a
        // later call looks it up again.
        if (topTipView == null)
        {
            GameObject root = GameObject.Find("RootCanvas");

            Transform transform = root.transform.FindChild("TopTipView");
            if (transform != null)
            {
                topTipView = transform.GetComponent<SWTipView>();
                if (topTipView == null)
                {
                    // If the child exists without the component, one is added, so later calls
                    // reuse it rather than failing.
                    topTipView = transform.gameObject.AddComponent<SWTipView>();
                }
            }
        }
        // Returns false when no "TopTipView" child exists, and the public methods then do nothing.
        return (topTipView != null);
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="text">显示文字</param>
    /// <param name="tipViewType">外观类型</param>
    /// <param name="showTime">显示时间</param>
    /// <param name="callBack">点击响应回调</param>
    /// <param name="showFlickerAnimation">顶部提示文字是否表现跑马灯</param>
    public static void ShowTips(string text, SWTipViewType tipViewType = SWTipViewType.Info, float showTime = -1f, OnClickTipCallBack callBack = null, bool showFlickerAnimation = false)
    {
        if (AttachTopTipView())
        {
            topTipView.SetTipView(text, tipViewType, showTime, callBack, showFlickerAnimation);
        }
    }
    public static void HideTips()
    {
        if (AttachTopTipView())
        {
            topTipView.Hide();
        }
    }
    #endregion
}

/// <summary>
/// UI界面预制体始终与中心对齐（避免由于uiview摆放时没有对齐中心导致ui界面组件位置不对齐）
/// 切记：这是个测试功能不参与屏幕适配
/// </summary>
public class SWUIStayZero : MonoBehaviour
{
    void Update()
    {

        // This runs every frame, so any position, rotation or scale set elsewhere is undone by the
        // next Update.
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
