using UnityEngine;

public static class SWColorHelper
{
    /// <summary>
    /// Reads a hex colour such as "2b2925" (a leading '#' is allowed); an empty or unreadable
    /// string gives white, which leaves a tinted material untinted.
    /// </summary>
    public static Color ReturnColorFromString(string colorString)
    {
        Color color;
        if (!string.IsNullOrEmpty(colorString)
            && ColorUtility.TryParseHtmlString(colorString.StartsWith("#") ? colorString : "#" + colorString, out color))
        {
            return color;
        }
        return Color.white;
    }
}
