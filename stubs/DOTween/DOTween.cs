// Stand-in for DOTween (DG.Tweening): tweens, sequences and the hidden frame driver that advances them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, position;
        internal int loops = 1, loopsDone;
        internal bool playing = true, killed, started;
        internal TweenCallback onComplete;

        internal virtual void Startup() { }
        internal abstract void Render(float t);
        internal virtual void BeginLoop() { }

        internal virtual void GotoStart()
        {
            position = 0;
            loopsDone = 0;
            BeginLoop();
        }

        internal void Advance(float dt)
        {
            if (!started) { started = true; Startup(); }
            position += dt;
            while (position >= duration)
            {
                Render(duration);
                if (killed) return;
                if (loops >= 0 && ++loopsDone >= loops) { Finish(); return; }
                position = duration > 0 ? position - duration : 0;
                BeginLoop();
                if (duration <= 0) return;
            }
            Render(position);
        }

        /// <summary>
        /// In this stub a tween set to loop for ever still jumps to its end and finishes here,
        /// whereas DOTween's Complete has no effect on infinite loops.
        /// </summary>
        internal void Complete()
        {
            if (!started) { started = true; Startup(); }
            Render(duration);
            if (!killed) Finish();
        }

        void Finish()
        {
            playing = false;
            DOTween.Remove(this);
            if (onComplete != null) onComplete();
        }
    }

    // Moves one property from its value when the tween starts to its end value, easing out (quadratic).
    public class Tweener : Tween
    {
        internal readonly UnityEngine.Object target;
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Startup() { apply = setup(); }

        internal override void Render(float t)
        {
            if (target == null) { this.Kill(); return; }
            float f = duration > 0 ? t / duration : 1;
            apply(1 - (1 - f) * (1 - f));
        }

        internal override void GotoStart()
        {
            base.GotoStart();
            if (started && !killed) Render(0);
        }
    }

    // Plays appended tweens, intervals and callbacks one after another on a linear timeline.
    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, object>> items = new List<KeyValuePair<float, object>>();
        float last = -1;

        internal Sequence() { }

        internal void Add(object item, float length)
        {
            items.Add(new KeyValuePair<float, object>(duration, item));
            duration += length;
        }

        internal override void BeginLoop() { last = -1; }

        internal override void Render(float t)
        {
            foreach (KeyValuePair<float, object> it in items.ToArray())
            {
                if (killed) return;
                Tween tw = it.Value as Tween;
                if (tw == null)
                {
                    if (it.Key > last && it.Key <= t) (it.Value as TweenCallback)?.Invoke();
                }
                else if (!tw.killed && it.Key <= t && it.Key + tw.duration > last)
                {
                    if (!tw.started) { tw.started = true; tw.Startup(); }
                    // In this stub a nested tween is only rendered, never finished, so its
                    // OnComplete does not run, whereas DOTween still calls callbacks set on tweens
                    // inside a sequence.
                    tw.Render(Math.Min(t - it.Key, tw.duration));
                }
            }
            last = t;
        }

        internal override void GotoStart()
        {
            base.GotoStart();
            for (int i = items.Count - 1; i >= 0; i--) (items[i].Value as Tween)?.GotoStart();
        }
    }

    public static class DOTween
    {
        static DOTweenDriver driver;

        public static Sequence Sequence() { return Play(new Sequence()); }

        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            return Play(new Tweener(target, duration, setup));
        }

        internal static T Play<T>(T t) where T : Tween
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
            if (!driver.tweens.Contains(t)) driver.tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            if (driver != null) driver.tweens.Remove(t);
        }

        internal static Tween[] Active() { return driver != null ? driver.tweens.ToArray() : new Tween[0]; }

        internal static float Lerp(float a, float b, float f) { return a + (b - a) * f; }
    }

    internal class DOTweenDriver : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.playing) t.Advance(Time.deltaTime);
        }
    }
}
