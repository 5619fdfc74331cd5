// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer and SpriteRenderer: materials, visibility flag and world bounds; nothing is drawn here.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[1];
        bool[] own = new bool[1];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { if (mats.Length == 0) { mats = new Material[1]; own = new bool[1]; } mats[0] = value; own[0] = false; }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])mats.Clone();
            set { mats = (Material[])value.Clone(); own = new bool[mats.Length]; }
        }

        // Like Unity, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get { if (mats.Length == 0) return null; Own(0); return mats[0]; }
            set { sharedMaterial = value; if (own.Length > 0) own[0] = true; }
        }

        public Material[] materials
        {
            get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
            set { sharedMaterials = value; for (int i = 0; i < own.Length; i++) own[i] = true; }
        }

        void Own(int i)
        {
            if (own[i] || mats[i] == null) return;
            mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
            own[i] = true;
        }

        /// <summary>
        /// MeshRenderer and SpriteRenderer don't override this here, so their bounds is always a
        /// zero-size box at the transform's position, but Unity's bounds spans the drawn mesh or
        /// sprite.
        /// </summary>
        internal virtual Vector3[] LocalVertices => null;

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3[] verts = LocalVertices;
                if (verts == null || verts.Length == 0) return new Bounds(t.position, Vector3.zero);
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                foreach (Vector3 v in verts)
                {
                    Vector3 w = t.TransformPoint(v);
                    min = new Vector3(System.Math.Min(min.x, w.x), System.Math.Min(min.y, w.y), System.Math.Min(min.z, w.z));
                    max = new Vector3(System.Math.Max(max.x, w.x), System.Math.Max(max.y, w.y), System.Math.Max(max.z, w.z));
                }
                Bounds b = new Bounds();
                b.SetMinMax(min, max);
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
