// Stand-in for Unity's UnityEngine.UI.RawImage: a UI element showing a texture.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
