// Stand-in for Unity's UnityEngine.Material and Shader: a shader reference and the named colours, floats and textures set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => textures.TryGetValue("_MainTex", out Texture t) ? t : null; set => textures["_MainTex"] = value; }

        /// <summary>
        /// Colours never set read as all zeros here; Unity gives the shader's declared default.
        /// </summary>
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default(Color);
        public void SetColor(string name, Color color) => colors[name] = color;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
    }
}
