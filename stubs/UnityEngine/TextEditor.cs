// Stand-in for Unity's UnityEngine.TextEditor: a text buffer that Paste fills from GUIUtility.systemCopyBuffer.
namespace UnityEngine
{
    public class TextEditor
    {
        public string text { get; set; } = "";

        public bool Paste()
        {
            string clip = GUIUtility.systemCopyBuffer;
            if (string.IsNullOrEmpty(clip)) return false;
            text += clip;
            return true;
        }
    }
}
