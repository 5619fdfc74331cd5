// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: a UI element's colour and RectTransform; nothing is drawn here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        // A UI element always has a RectTransform: a plain Transform is swapped for one on first use.
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic { }
}
