// Stand-in for Unity's UnityEngine.Resources: no assets ship, so art loads as a blank placeholder and prefabs as null.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            var t = typeof(T);
            string key = t.Name + ":" + path;
            Object o;
            if (!loaded.TryGetValue(key, out o))
            {
                if (t == typeof(Sprite)) o = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
                else if (t == typeof(Texture2D)) o = new Texture2D(1, 1);
                else if (t == typeof(AudioClip)) o = new AudioClip();
                else if (t == typeof(RuntimeAnimatorController)) o = new RuntimeAnimatorController();
                if ((object)o != null) o.name = path.Substring(path.LastIndexOf('/') + 1);
                loaded[key] = o;
            }
            return (T)o;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var l = new List<T>();
            foreach (var o in loaded.Values) if (o is T t && !t.dead) l.Add(t);
            foreach (var o in AssetBundle.inMemory) if (o is T t) l.Add(t);
            foreach (var g in GameObject.all)
            {
                if (g is T t) l.Add(t);
                foreach (var c in g.comps) if (c is T u) l.Add(u);
            }
            return l.ToArray();
        }

        /// <summary>
        /// This frees nothing, but Unity unloads assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Clear() { loaded.Clear(); AssetBundle.inMemory.Clear(); }
    }
}
