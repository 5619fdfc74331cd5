// Stand-in for Unity's UnityEngine.Animation, AnimationState and PlayMode: per-clip states (made on first use) with speed and time; no clips are sampled here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationState
    {
        internal Animation owner;
        internal string name;
        internal bool enabled;

        public float length { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // An instantiated copy starts with the original's states: it takes copies of them.
                if (states.Count > 0 && !ReferenceEquals(states[0].owner, this))
                    states = states.ConvertAll(s => new AnimationState { owner = this, name = s.name, enabled = s.enabled, length = s.length, speed = s.speed, time = s.time });
                AnimationState st = states.Find(s => s.name == name);
                if (st == null) states.Add(st = new AnimationState { owner = this, name = name });
                return st;
            }
        }

        // Both modes stop the other clips: there are no layers here.
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState st = this[animation];
            foreach (var s in states) s.enabled = false;
            st.enabled = true;
            st.time = 0;
            return true;
        }
    }
}
