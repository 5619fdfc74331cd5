// Stand-in for Unity's UnityEngine.Screen: a fixed portrait phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 750; } }
        public static int height { get { return 1334; } }
        public static float dpi { get { return 0; } }
    }
}
