// Stand-in for Unity's UnityEngine.UI.CanvasScaler: the reference resolution the UI is laid out for.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
