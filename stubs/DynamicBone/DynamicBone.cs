// Stand-in for the Dynamic Bone plug-in's DynamicBone component (hair physics); no physics runs here.
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    // No simulation moves the bones here, so there is no simulated state to rebuild from the current pose.
    public void InitTransforms() { }
}
