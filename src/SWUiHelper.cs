/*
 * Sets a button's interactable flag. Null buttons, including destroyed ones under Unity's
 * overloaded equality, are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Sprites;

public static class SWUiHelper
{
    public static void SetButtonEnable(Button button, bool enable)
    {
        if (null == button) return;
        button.interactable = enable;
    }
}
