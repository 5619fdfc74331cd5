// Stand-in for Unity's UnityEngine.UI.ScrollRect: scroll view settings; no dragging happens here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public float scrollSensitivity { get; set; } = 1f;
    }
}
