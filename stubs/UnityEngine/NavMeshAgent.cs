// Stand-in for Unity 5.4's UnityEngine.NavMeshAgent: keeps the destination; there is no nav mesh here to walk on.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}
