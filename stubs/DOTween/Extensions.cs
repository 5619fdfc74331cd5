// Stand-in for DOTween's extension classes (DG.Tweening): sequence building, tween control and the DO* shortcuts.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.Remove(t);
            // In this stub the tween takes only its one-loop length and plays once in the
            // sequence, whatever its SetLoops, whereas DOTween gives a nested tween its full
            // length over all its loops.
            s.Add(t, t.duration);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(callback, 0); return s; }

        public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(null, interval); return s; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        // A negative count loops for ever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) { return t.playing; }

        // complete first jumps the tween to its end and calls its OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete && !t.killed) t.Complete();
            t.killed = true;
            t.playing = false;
            DOTween.Remove(t);
        }

        public static void Restart(this Tween t)
        {
            // In this stub a finished tween is never marked killed, so it can still be restarted,
            // whereas DOTween kills a tween on completion by default, after which Restart does
            // nothing.
            if (t.killed) return;
            t.GotoStart();
            t.playing = true;
            DOTween.Play(t);
        }

        public static void Rewind(this Tween t)
        {
            t.GotoStart();
            t.playing = false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return DOTween.To(g, duration, () => { float a = g.alpha; return f => g.alpha = DOTween.Lerp(a, endValue, f); });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, duration, () => { Vector3 a = t.localPosition; return f => t.localPosition = a + (endValue - a) * f; });
        }

        // Each Euler angle turns the short way round to its end value.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, duration, () =>
            {
                Vector3 a = t.localEulerAngles;
                Vector3 d = new Vector3(Turn(a.x, endValue.x), Turn(a.y, endValue.y), Turn(a.z, endValue.z));
                return f => t.localEulerAngles = a + d * f;
            });
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            Vector3 b = new Vector3(endValue, endValue, endValue);
            return DOTween.To(t, duration, () => { Vector3 a = t.localScale; return f => t.localScale = a + (b - a) * f; });
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return DOTween.To(t, duration, () =>
            {
                float a = t.localScale.y;
                return f => { Vector3 s = t.localScale; s.y = DOTween.Lerp(a, endValue, f); t.localScale = s; };
            });
        }

        // Jumps every running tween on this component to its end and calls its OnComplete; returns how many.
        public static int DOComplete(this Component target)
        {
            int n = 0;
            foreach (Tween t in DOTween.Active())
            {
                Tweener tw = t as Tweener;
                if (tw != null && ReferenceEquals(tw.target, target)) { tw.Complete(); n++; }
            }
            return n;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPosX(this RectTransform r, float endValue, float duration)
        {
            return DOTween.To(r, duration, () =>
            {
                float a = r.anchoredPosition.x;
                return f => { Vector2 p = r.anchoredPosition; p.x = DOTween.Lerp(a, endValue, f); r.anchoredPosition = p; };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform r, float endValue, float duration)
        {
            return DOTween.To(r, duration, () =>
            {
                float a = r.anchoredPosition.y;
                return f => { Vector2 p = r.anchoredPosition; p.y = DOTween.Lerp(a, endValue, f); r.anchoredPosition = p; };
            });
        }

        // Serves Image, Text and RawImage alike.
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return DOTween.To(g, duration, () =>
            {
                float a = g.color.a;
                return f => { Color c = g.color; c.a = DOTween.Lerp(a, endValue, f); g.color = c; };
            });
        }
    }
}
