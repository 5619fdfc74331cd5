// Stand-in for Unity's UnityEngine.WWW: there is no network here, so every request fails.
namespace UnityEngine
{
    public class WWW : System.IDisposable
    {
        public WWW(string url) { error = "Cannot connect to destination host: " + url; }

        public string error { get; private set; }
        public Texture2D texture { get { return null; } }
        public void Dispose() { }
    }
}
