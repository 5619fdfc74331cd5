// Stand-in for Unity's UnityEngine.Canvas, CanvasGroup and RenderMode: settings only; nothing is drawn here.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }
}
