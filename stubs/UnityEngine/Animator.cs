// Stand-in for Unity's UnityEngine.Animator: keeps its parameters and the state last played on each layer; no clips are sampled here, and Update(dt) advances the state time (1 s per loop).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int shortNameHash, float normalizedTime) { this.shortNameHash = shortNameHash; this.normalizedTime = normalizedTime; }

        public int shortNameHash { get; }
        public float normalizedTime { get; }

        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash;
    }

    public class RuntimeAnimatorController : Object { }

    public class Avatar : Object { }

    public class Animator : Behaviour
    {
        // Lists and arrays (not dictionaries), so that an instantiated copy gets its own.
        List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
        AnimatorStateInfo[] layers = new AnimatorStateInfo[0];
        RuntimeAnimatorController controller;

        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { if (!ReferenceEquals(controller, value)) layers = new AnimatorStateInfo[0]; controller = value; }
        }

        public static int StringToHash(string name) => (int)Crc32.Compute(Encoding.UTF8.GetBytes(name ?? ""));

        object Get(string name) => parameters.Find(p => p.Key == name).Value;

        /// <summary>
        /// Setting a name that is not yet known adds it here, while Unity's Animator only sets
        /// parameters that its controller defines and warns about any other name.
        /// </summary>
        void Set(string name, object value)
        {
            int i = parameters.FindIndex(p => p.Key == name);
            if (i < 0) parameters.Add(new KeyValuePair<string, object>(name, value));
            else parameters[i] = new KeyValuePair<string, object>(name, value);
        }

        public bool GetBool(string name) => Get(name) is bool b && b;
        public void SetBool(string name, bool value) => Set(name, value);
        public int GetInteger(string name) => Get(name) is int i ? i : 0;
        public void SetInteger(string name, int value) => Set(name, value);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => layerIndex >= 0 && layerIndex < layers.Length ? layers[layerIndex] : default(AnimatorStateInfo);

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        // A normalizedTime of -Infinity keeps the time when the state is already playing, else starts at 0.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            // Layer -1 maps to layer 0 here, while Unity plays the first state of that name on any
            // layer.
            if (layer < 0) layer = 0;
            if (layer >= layers.Length) System.Array.Resize(ref layers, layer + 1);
            int hash = StringToHash(stateName);
            if (float.IsNegativeInfinity(normalizedTime))
                normalizedTime = layers[layer].shortNameHash == hash ? layers[layer].normalizedTime : 0f;
            layers[layer] = new AnimatorStateInfo(hash, normalizedTime);
        }

        // The transition completes at once: nothing is blended here.
        public void CrossFade(string stateName, float transitionDuration) => CrossFade(stateName, transitionDuration, -1);
        public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName, layer, 0f);
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) => Play(stateName, -1, 0f);

        public void Update(float deltaTime)
        {
            for (int i = 0; i < layers.Length; i++)
                layers[i] = new AnimatorStateInfo(layers[i].shortNameHash, layers[i].normalizedTime + deltaTime);
        }
    }
}
