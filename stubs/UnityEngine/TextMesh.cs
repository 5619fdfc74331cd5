// Stand-in for Unity's UnityEngine.TextMesh: the text shown by a 3D text object.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
