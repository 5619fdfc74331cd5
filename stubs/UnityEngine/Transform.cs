// Stand-in for Unity's UnityEngine.Transform: position, rotation and scale of a GameObject through its parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal Transform() { }

        internal virtual Vector3 LocalPos { get { return lp; } set { lp = value; } }

        public Vector3 localPosition { get { return LocalPos; } set { LocalPos = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return par == null ? LocalPos : par.TransformPoint(LocalPos); }
            set { LocalPos = par == null ? value : par.ToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return par == null ? lr : par.rotation * lr; }
            set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }

        /// <summary>
        /// The local scales are multiplied up the parent chain axis by axis, and rotations are
        /// ignored. Unity's lossyScale also reflects the skew that a rotated, non-uniformly scaled
        /// parent introduces.
        /// </summary>
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value, Vector3.up); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = LocalPos + lr * Vector3.Scale(ls, position);
            return par == null ? p : par.TransformPoint(p);
        }

        Vector3 ToLocal(Vector3 p)
        {
            if (par != null) p = par.ToLocal(p);
            return Div(Quaternion.Inverse(lr) * (p - LocalPos), ls);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public Transform parent { get { return par; } set { SetParent(value); } }

        public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }

        public int childCount { get { return kids.Count; } }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return kids[index]; }

        public Transform Find(string name)
        {
            int i = name.IndexOf('/');
            string head = i < 0 ? name : name.Substring(0, i);
            foreach (var k in kids)
            {
                if (k.go.name != head) continue;
                var r = i < 0 ? k : k.Find(name.Substring(i + 1));
                if (r != null) return r;
            }
            return null;
        }

        public Transform FindChild(string name) { return Find(name); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, par)) return;
            for (var a = p; (object)a != null; a = a.par)
                if (ReferenceEquals(a, this)) { Debug.LogError("Can't set the parent of '" + name + "' to itself or to one of its children."); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            go.ChangeActivation(() =>
            {
                if ((object)par != null) UnityPlayer.RemoveRef(par.kids, this);
                par = p;
                if ((object)p != null) p.kids.Add(this);
                if (!worldPositionStays) return;
                position = wp;
                rotation = wr;
                ls = (object)p == null ? ws : Div(ws, p.lossyScale);
            });
        }

        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.x != 0 || d.y != 0 || d.z != 0) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // The old overload: a world axis through the own position, angle in radians.
        public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * 57.29578f, axis) * rotation; }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.World ? translation : rotation * translation);
        }
    }
}
