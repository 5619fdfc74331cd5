// Stand-in for Unity's UnityEngine.RenderSettings: the scene's skybox material (nothing is rendered).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}
