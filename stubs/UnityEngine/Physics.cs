// Stand-in for Unity's UnityEngine.Physics and RaycastHit: there are no colliders here, so raycasts hit nothing.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
