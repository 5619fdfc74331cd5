// Stand-in for Unity's UnityEngine.Object: base of engine objects; a destroyed object compares equal to null.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead, dying;
        string objName;

        public string name
        {
            get { var c = this as Component; return c != null && (object)c.go != null ? c.go.objName : objName; }
            set { var c = this as Component; if (c != null && (object)c.go != null) c.go.objName = value; else objName = value; }
        }

        internal static bool IsNull(Object o) { return (object)o == null || o.dead; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            var o = other as Object;
            return (other == null || (object)o != null) && this == o;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        internal void Die()
        {
            if (dead || dying) return;
            dying = true;
            Kill();
            dead = true;
        }

        internal virtual void Kill() { }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var c = original as Component;
            if (original is GameObject || (object)c != null)
                return (T)GameObject.Clone(original);
            // This is a shallow copy, so reference fields such as a Material's property tables
            // stay shared with the original, unlike Unity, whose copy is independent.
            var o = original.Clone();
            o.name = original.name + "(Clone)";
            return (T)o;
        }

        public static void Destroy(Object obj) { if (!IsNull(obj)) UnityPlayer.Destroy(obj); }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            // This marks child objects too, but Unity accepts only root GameObjects.
            if (!IsNull(g)) g.keep = true;
        }
    }
}
