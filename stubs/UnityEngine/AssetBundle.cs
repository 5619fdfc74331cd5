// Stand-in for Unity's UnityEngine.AssetBundle. No bundle art ships here: a placeholder bundle is a text file of its asset
// names, one a line, and each asset loads as blank placeholder art, a Mesh and a Material of that name, into memory
// (where Resources.FindObjectsOfTypeAll finds them, as Unity finds a loaded bundle's assets).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal static readonly List<Object> inMemory = new List<Object>();
        string[] names;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var names = new List<string>();
            foreach (string line in File.ReadAllLines(path)) if (line.Trim().Length > 0) names.Add(line.Trim());
            return new AssetBundle { name = Path.GetFileName(path), names = names.ToArray() };
        }

        public Object[] LoadAllAssets()
        {
            var assets = new List<Object>();
            foreach (string n in names)
            {
                assets.Add(new Mesh { name = n });
                assets.Add(new Material(new Shader()) { name = n });
            }
            inMemory.AddRange(assets);
            return assets.ToArray();
        }

        // Unloading with false, as the module does, leaves the assets loaded from the bundle in memory.
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
