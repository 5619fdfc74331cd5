/*
 * Each left click projects the mouse onto the ground plane y = 0, turns the object toward that
 * point and sends its NavMeshAgent there.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    Vector3 GetWorldPositionFromScreenPosition(Vector3 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        // These three points span the horizontal plane y = 0.
        Plane plane = new Plane(Vector3.zero, Vector3.right, Vector3.forward);
        float distance;
        if (plane.Raycast(ray, out distance))
        {
            return ray.GetPoint(distance);
        }
        // A ray that misses the plane yields the origin, which becomes the destination.
        return Vector3.zero;
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            var destination = GetWorldPositionFromScreenPosition(Input.mousePosition);
            // Keeping the object's own height limits the turn to yaw, without tilt.
            transform.LookAt(new Vector3(destination.x, transform.position.y, destination.z));
            agent.SetDestination(destination);
        }
    }
}
