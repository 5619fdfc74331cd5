// Stand-in for Unity's UnityEngine.WebCamTexture and WebCamDevice: the phone's front camera is listed, and while it plays
// its frames are plain grey (no picture is taken here).
namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS;
            // Width and height stay 16 here even while playing, whatever size is requested, unlike
            // Unity, which reports the camera's real size once frames arrive.
            width = height = 16;
        }

        public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Front Camera" } };

        public string deviceName { get; set; }
        public float requestedWidth { get; set; }
        public float requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = System.Array.Exists(devices, d => d.name == deviceName);
            if (!isPlaying) Debug.LogError("Cannot start web camera '" + deviceName + "': no such device");
        }

        public void Stop() { isPlaying = false; }

        public Color[] GetPixels()
        {
            var pixels = new Color[width * height];
            if (isPlaying) for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(0.5f, 0.5f, 0.5f, 1f);
            return pixels;
        }
    }
}
