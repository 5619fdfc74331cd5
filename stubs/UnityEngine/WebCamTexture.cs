// Stand-in for Unity's UnityEngine.WebCamTexture and WebCamDevice: there is no camera here, so no device is listed and nothing plays.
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
            width = height = 16;
        }

        public static WebCamDevice[] devices => new WebCamDevice[0];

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

        public Color[] GetPixels() => new Color[width * height];
    }
}
