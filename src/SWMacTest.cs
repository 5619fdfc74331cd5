/*
 * This editor-only test helper destroys itself outside the macOS editor, and pressing T shows a
 * fixed tip with a random view type from 0 to 2 and a random float between 0.1 and 5.
 */
using UnityEngine;

public class SWMacTest : MonoBehaviour
{
    private static OnClickTipCallBack gt;

    void Awake()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            var text = "对方未设置AR形象，接通后仅展示自己";
            SWTipsHelper.ShowTips(text, (SWTipViewType)UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(0.1f, 5), () =>
            {
            }, false);
        }
    }

    public static bool IsMacOrPC()
    {
        // True in the macOS or Windows editor only, not in player builds.
        return (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor);
    }
}
