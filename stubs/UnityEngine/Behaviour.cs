// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                var m = this as MonoBehaviour;
                if ((object)m == null || !m.awoken || m.dead) return;
                if (value) m.Activate(); else m.Deactivate(false);
            }
        }
    }
}
