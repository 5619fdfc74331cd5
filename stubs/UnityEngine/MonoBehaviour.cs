// Stand-in for Unity's UnityEngine.MonoBehaviour: a script component that receives messages, runs coroutines and invokes.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                UnityPlayer.Send(this, "Awake");
            }
            if (!live && enabled && !dead && !dying && go.activeInHierarchy)
            {
                live = true;
                UnityPlayer.Send(this, "OnEnable");
            }
        }

        internal void Deactivate(bool stopCoroutines)
        {
            if (stopCoroutines) UnityPlayer.StopCoroutines(this, null);
            if (!live) return;
            live = false;
            UnityPlayer.Send(this, "OnDisable");
        }

        internal override void Kill()
        {
            Deactivate(true);
            if (awoken) UnityPlayer.Send(this, "OnDestroy");
            CancelInvoke();
            base.Kill();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return UnityPlayer.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void StopCoroutine(IEnumerator routine) { UnityPlayer.StopCoroutines(this, routine); }

        public void Invoke(string methodName, float time)
        {
            if (UnityPlayer.Find(GetType(), methodName) == null)
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else
                UnityPlayer.invokes.Add(new UnityPlayer.Invocation { owner = this, method = methodName, at = Time.time + time });
        }

        public void CancelInvoke() { CancelInvoke(null); }

        public void CancelInvoke(string methodName)
        {
            foreach (var i in UnityPlayer.invokes)
                if (ReferenceEquals(i.owner, this) && (methodName == null || i.method == methodName)) i.off = true;
        }
    }
}
