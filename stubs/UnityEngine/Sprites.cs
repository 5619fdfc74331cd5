// Stand-in for Unity's UnityEngine.Sprites namespace: SWUiHelper imports it and uses nothing from it.
namespace UnityEngine.Sprites { internal static class DataUtility { } }
