// Stand-in for Unity's UnityEngine.UI.Text: a UI label's text and font size.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }
}
