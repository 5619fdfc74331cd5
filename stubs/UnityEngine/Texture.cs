// Stand-in for Unity's UnityEngine.Texture, RenderTexture and TextureFormat: textures known by their size.
namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }

        public int depth { get; set; }

        // The render target ReadPixels reads from.
        public static RenderTexture active { get; set; }
    }
}
