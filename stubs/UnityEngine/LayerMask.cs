// Stand-in for Unity's UnityEngine.LayerMask: the built-in layers and the project's scene layers.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "GuideScene", "TalkScene", "TalkSceneSmallAvatar", "ProfileScene", "FriendsScene" };

        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
    }
}
