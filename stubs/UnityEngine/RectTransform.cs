// Stand-in for Unity's UnityEngine.RectTransform: a Transform placed in its parent's rectangle by anchors, pivot and size.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        Vector2 amin = new Vector2(0.5f, 0.5f), amax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), sd = new Vector2(100, 100), ap;
        float z;

        internal static RectTransform Replace(Transform t)
        {
            var r = new RectTransform { go = t.go, par = t.par, kids = t.kids, localRotation = t.localRotation, localScale = t.localScale };
            r.localPosition = t.localPosition;
            foreach (var k in r.kids) k.par = r;
            if ((object)r.par != null) r.par.kids[r.par.kids.IndexOf(t)] = r;
            t.go.comps[0] = r;
            t.go.tf = r;
            t.dead = true;
            return r;
        }

        Rect ParentRect() { var p = par as RectTransform; return (object)p == null ? new Rect(0, 0, 0, 0) : p.rect; }

        internal override Vector3 LocalPos
        {
            get { Vector2 r = AnchorRef(); return new Vector3(r.x + ap.x, r.y + ap.y, z); }
            set { Vector2 r = AnchorRef(); ap = new Vector2(value.x - r.x, value.y - r.y); z = value.z; }
        }

        Vector2 AnchorRef()
        {
            Rect p = ParentRect();
            return new Vector2(p.x + p.width * (amin.x + (amax.x - amin.x) * piv.x), p.y + p.height * (amin.y + (amax.y - amin.y) * piv.y));
        }

        public Rect rect
        {
            get
            {
                Rect p = ParentRect();
                float w = sd.x + p.width * (amax.x - amin.x), h = sd.y + p.height * (amax.y - amin.y);
                return new Rect(-piv.x * w, -piv.y * h, w, h);
            }
        }

        public Vector2 anchorMin { get { return amin; } set { amin = value; } }
        public Vector2 anchorMax { get { return amax; } set { amax = value; } }
        public Vector2 pivot { get { return piv; } set { piv = value; } }
        public Vector2 sizeDelta { get { return sd; } set { sd = value; } }
        public Vector2 anchoredPosition { get { return ap; } set { ap = value; } }
        public Vector3 anchoredPosition3D { get { return new Vector3(ap.x, ap.y, z); } set { ap = new Vector2(value.x, value.y); z = value.z; } }

        public Vector2 offsetMax
        {
            get { return new Vector2(ap.x + sd.x * (1 - piv.x), ap.y + sd.y * (1 - piv.y)); }
            set
            {
                Vector2 o = offsetMax;
                float dx = value.x - o.x, dy = value.y - o.y;
                sd = new Vector2(sd.x + dx, sd.y + dy);
                ap = new Vector2(ap.x + dx * piv.x, ap.y + dy * piv.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect p = ParentRect();
            if (axis == Axis.Horizontal) sd = new Vector2(size - p.width * (amax.x - amin.x), sd.y);
            else sd = new Vector2(sd.x, size - p.height * (amax.y - amin.y));
        }
    }
}
