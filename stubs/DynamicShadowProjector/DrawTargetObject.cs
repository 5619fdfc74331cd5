// Stand-in for the Dynamic Shadow Projector plug-in's DrawTargetObject component; no shadow is drawn here.
using UnityEngine;

namespace DynamicShadowProjector
{
    public class DrawTargetObject : MonoBehaviour
    {
        public Transform target;

        // No command buffer is built here, so there is nothing to mark for rebuilding.
        public void SetCommandBufferDirty() { }
    }
}
