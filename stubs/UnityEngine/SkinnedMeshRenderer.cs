// Stand-in for Unity's UnityEngine.SkinnedMeshRenderer: the shared mesh and the blend shape weights set on it.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        float[] weights = new float[0];

        public Mesh sharedMesh { get; set; }

        internal override Vector3[] LocalVertices => sharedMesh != null ? sharedMesh.vertices : null;

        public void SetBlendShapeWeight(int index, float value)
        {
            if (sharedMesh == null || index < 0 || index >= sharedMesh.blendShapeCount)
            {
                Debug.LogError("SetBlendShapeWeight: blend shape index " + index + " is out of range");
                return;
            }
            if (index >= weights.Length) System.Array.Resize(ref weights, sharedMesh.blendShapeCount);
            weights[index] = value;
        }

        public float GetBlendShapeWeight(int index) => index >= 0 && index < weights.Length ? weights[index] : 0f;
    }
}
