// Stand-in for Unity's UnityEngine.EventSystems.EventSystem and RaycastResult: the current event system; no UI is hit-tested here, so the pointer is never over UI and raycasts find nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public struct RaycastResult { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }

        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }
}
