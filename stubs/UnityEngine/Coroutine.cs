// Stand-in for Unity's UnityEngine.YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class AsyncOperation : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitFrame, endFrame = -1;
        internal float waitTime;
        internal Coroutine waitFor;

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (endOfFrame) return endFrame >= 0 && endFrame <= Time.frameCount;
            return endFrame < 0 && Time.frameCount >= waitFrame && Time.time >= waitTime && (waitFor == null || waitFor.done);
        }

        // Runs the routine (and any IEnumerator it yields, to completion first) up to its next wait.
        internal void Step()
        {
            endFrame = -1;
            waitFor = null;
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogException(x); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator n) { stack.Push(n); continue; }
                // Any other yielded value, including an AsyncOperation, waits just one frame here,
                // while Unity waits on an AsyncOperation until it is done.
                waitFrame = Time.frameCount + 1;
                waitTime = y is WaitForSeconds w ? Time.time + w.seconds : 0;
                if (y is WaitForEndOfFrame) endFrame = UnityPlayer.inFrame && !UnityPlayer.inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                waitFor = y as Coroutine;
                return;
            }
        }
    }
}
