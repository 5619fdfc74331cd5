using UnityEngine;

/// <summary>
/// Settings measured from the device when the global object starts.
/// </summary>
public class SWGlobalSettings : MonoBehaviour
{
    // Finger travel, in inches, that scrolls the friends list by one friend.
    private const float SCROLL_INCHES = 1f;

    private static float scrollSize = WXCCameraManager.CANVAS_WIDTH;

    void Awake()
    {
        // Screen.dpi is 0 when unknown; the size then stays a full canvas width, which caps nothing.
        if (Screen.dpi > 0 && Screen.width > 0)
        {
            scrollSize = SCROLL_INCHES * Screen.dpi * WXCCameraManager.CANVAS_WIDTH / Screen.width;
        }
    }

    /// <summary>
    /// The most canvas units the friends list scrolls per friend.
    /// </summary>
    public static float ScrollSize()
    {
        return scrollSize;
    }
}
