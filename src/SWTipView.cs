using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The tip banner at the top of the root canvas. Its text is the Text at "Background/TipsText", as
/// in the talk scene's own top tips; the children of "Background" named after a SWTipViewType
/// ("Warning", "Info", "Link") give each look, and a Button on the banner reports taps.
/// </summary>
public class SWTipView : MonoBehaviour
{
    private OnClickTipCallBack clickCallBack;
    private Sequence flicker;

    void Awake()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(onClickTip);
        }
    }

    /// <summary>
    /// Shows the banner with text in the look of tipViewType. A showTime above zero hides it after
    /// that many seconds; otherwise it stays until Hide. The flicker fades the text in and out for
    /// as long as the banner shows.
    /// </summary>
    public void SetTipView(string text, SWTipViewType tipViewType, float showTime, OnClickTipCallBack callBack, bool showFlickerAnimation)
    {
        CancelInvoke("Hide");
        stopFlicker();
        clickCallBack = callBack;
        gameObject.SetActive(true);
        Text tipText = getTipText();
        if (tipText != null)
        {
            tipText.text = text;
        }
        foreach (SWTipViewType type in System.Enum.GetValues(typeof(SWTipViewType)))
        {
            Transform look = transform.Find("Background/" + type);
            if (look != null)
            {
                look.gameObject.SetActive(type == tipViewType);
            }
        }
        if (showFlickerAnimation && tipText != null)
        {
            flicker = DOTween.Sequence();
            flicker.Append(tipText.DOFade(0.2f, 0.5f));
            flicker.Append(tipText.DOFade(1.0f, 0.5f));
            flicker.SetLoops(int.MaxValue);
        }
        if (showTime > 0)
        {
            Invoke("Hide", showTime);
        }
    }

    public void Hide()
    {
        CancelInvoke("Hide");
        stopFlicker();
        clickCallBack = null;
        gameObject.SetActive(false);
    }

    private void stopFlicker()
    {
        if (flicker == null)
        {
            return;
        }
        flicker.Kill(false);
        flicker = null;
        Text tipText = getTipText();
        if (tipText != null)
        {
            Color color = tipText.color;
            color.a = 1;
            tipText.color = color;
        }
    }

    private Text getTipText()
    {
        Transform tipTrans = transform.Find("Background/TipsText");
        return (tipTrans == null) ? null : tipTrans.GetComponent<Text>();
    }

    private void onClickTip()
    {
        if (clickCallBack != null)
        {
            clickCallBack();
        }
    }
}
