// Stand-in for Unity's UnityEngine.SystemInfo: the machine this runs on.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return System.Environment.MachineName; } }
    }
}
