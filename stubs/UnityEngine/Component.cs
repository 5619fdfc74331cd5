// Stand-in for Unity's UnityEngine.Component: a part attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go = GameObject.building;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return (object)go == null ? null : go.tf; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }

        internal override void Kill()
        {
            if ((object)go != null) UnityPlayer.RemoveRef(go.comps, this);
        }
    }
}
