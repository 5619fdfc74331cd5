// Stand-in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle, TextAnchor, GUIUtility.systemCopyBuffer): styles and colour are kept; labels are not drawn here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public string name { get; set; }
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }

        // Font metrics are not known here: one line is taken as 1.15 times the font size (13 when fontSize is 0, the default).
        public float lineHeight => (float)System.Math.Round((fontSize > 0 ? fontSize : 13) * 1.15f);
    }

    public class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(System.StringComparer.OrdinalIgnoreCase);

        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.TryGetValue(styleName, out GUIStyle s)) styles[styleName] = s = new GUIStyle { name = styleName };
            return s;
        }
    }

    public static class GUI
    {
        static GUISkin currentSkin;

        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get => currentSkin ?? (currentSkin = new GUISkin()); set => currentSkin = value; }

        public static void Label(Rect position, string text) { }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
