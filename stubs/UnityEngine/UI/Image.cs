// Stand-in for Unity's UnityEngine.UI.Image: a UI element showing a sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
