// Stand-in for Unity's UnityEngine.GameObject: a named, tagged, layered node that holds components and can be (de)activated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static GameObject building;
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tf;
        internal bool keep;
        bool on = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Transform()) { }

        GameObject(string name, Transform t)
        {
            this.name = name;
            tf = t;
            t.go = this;
            comps.Add(t);
            all.Add(this);
        }

        public Transform transform { get { return tf; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return on; } }
        internal bool activeInHierarchy { get { return on && (tf.par == null || tf.par.go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (on != value) ChangeActivation(() => on = value);
        }

        internal void ChangeActivation(Action change)
        {
            var tree = Tree();
            var was = tree.ConvertAll(g => g.activeInHierarchy);
            change();
            for (int i = 0; i < tree.Count; i++)
                if (!tree[i].dead && was[i] != tree[i].activeInHierarchy) tree[i].Activated(!was[i]);
        }

        internal void Activated(bool active)
        {
            foreach (var c in comps.ToArray())
            {
                var m = c as MonoBehaviour;
                if ((object)m == null || m.dead) continue;
                if (active) m.Activate(); else m.Deactivate(true);
            }
        }

        internal List<GameObject> Tree()
        {
            var l = new List<GameObject> { this };
            for (int i = 0; i < l.Count; i++)
                l.InsertRange(i + 1, l[i].tf.kids.ConvertAll(k => k.go));
            return l;
        }

        internal override void Kill()
        {
            var tree = Tree();
            foreach (var g in tree) g.dying = true;
            foreach (var g in tree) g.Activated(false);
            foreach (var g in tree) foreach (var c in g.comps.ToArray()) c.Die();
            foreach (var g in tree) { UnityPlayer.RemoveRef(all, g); g.dead = true; }
            if (tf.par != null) UnityPlayer.RemoveRef(tf.par.kids, tf);
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            if (rooted) name = name.Substring(1);
            int i = name.IndexOf('/');
            string head = i < 0 ? name : name.Substring(0, i);
            foreach (var g in all)
            {
                if (g.name != head || !g.activeInHierarchy || rooted && g.tf.par != null) continue;
                if (i < 0) return g;
                var t = g.tf.Find(name.Substring(i + 1));
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return tf as RectTransform ?? RectTransform.Replace(tf);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!comps.Exists(r.m_Type0.IsInstanceOfType)) AddComponent(r.m_Type0);
            var c = Create(type);
            if (activeInHierarchy) (c as MonoBehaviour)?.Activate();
            return c;
        }

        Component Create(Type type)
        {
            var prev = building;
            building = this;
            Component c;
            try { c = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? (Component)Activator.CreateInstance(type, true) : Uninitialized(type); }
            finally { building = prev; }
            c.go = this;
            comps.Add(c);
            return c;
        }

        // Like Unity, a script with no parameterless constructor is still created; only the nearest base constructor runs.
        static Component Uninitialized(Type type)
        {
            var c = (Component)FormatterServices.GetUninitializedObject(type);
            var t = type.BaseType;
            while (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) t = t.BaseType;
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(c, null);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in comps) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            foreach (var g in Tree())
                if (g.activeInHierarchy) foreach (var c in g.comps) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            foreach (var g in Tree())
                if (includeInactive || g.activeInHierarchy) foreach (var c in g.comps) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour m && !m.dead) found |= UnityPlayer.Send(m, methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Copies a GameObject (or the GameObject of a component) with its children, as Unity's serializer would:
        // engine components field by field, scripts by their serialized fields; references into the copy are re-pointed.
        internal static Object Clone(Object original)
        {
            var src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>(new RefEq());
            var pairs = new List<Component>();
            var root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            root.tf.localPosition = src.tf.position;
            root.tf.localRotation = src.tf.rotation;
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
            foreach (var g in root.Tree()) if (g.activeInHierarchy) g.Activated(true);
            return map[original];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var t = (Transform)s.tf.Clone();
            t.kids = new List<Transform>();
            t.par = parent;
            var g = new GameObject(s.name, t) { tag = s.tag, layer = s.layer, on = s.on };
            if (parent != null) parent.kids.Add(t);
            map[s] = g;
            map[s.tf] = t;
            foreach (var c in s.comps)
                if (!(c is Transform)) { pairs.Add(c); pairs.Add(g.Create(c.GetType())); map[c] = pairs[pairs.Count - 1]; }
            foreach (var k in s.tf.kids) CloneTree(k.go, t, map, pairs);
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (engine ? !IsEvent(f.FieldType) : (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && Serialized(f.FieldType))
                        // Unity's serializer has no null string: a script's null string field comes out as "".
                        f.SetValue(dst, !engine && f.FieldType == typeof(string) ? f.GetValue(src) ?? "" : Copy(f.GetValue(src), map));
            }
        }

        static bool IsEvent(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.Namespace == "UnityEngine.Events") return true;
            return false;
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
            return t.IsSerializable || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Assembly == typeof(Object).Assembly;
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object, n;
            if ((object)o != null) return map.TryGetValue(o, out n) ? n : o;
            var a = v as Array;
            if (a != null)
            {
                a = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), map), i);
                return a;
            }
            var l = v as IList;
            // Any other value, including a serializable class instance, is returned as it is, so
            // the original and the copy share it; Unity's serializer gives the copy its own
            // instance.
            if (l == null || !v.GetType().IsGenericType) return v;
            var r = (IList)Activator.CreateInstance(v.GetType());
            foreach (var e in l) r.Add(Copy(e, map));
            return r;
        }

        sealed class RefEq : IEqualityComparer<Object>
        {
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
        }
    }
}
