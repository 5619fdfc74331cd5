// Stand-in for Unity's UnityEngine.Time: a fixed 1/30 s step per frame run by UnityPlayer.
namespace UnityEngine
{
    public static class Time
    {
        internal static int frameCount;

        public static float deltaTime { get { return 1f / 30; } }
        public static float time { get { return (float)(frameCount / 30.0); } }
        public static float realtimeSinceStartup { get { return time; } }
    }
}
