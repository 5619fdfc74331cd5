/*
 * Each frame, resets this object to origin, no rotation, unit scale.
 */
using UnityEngine;

public class KnifeScreen : MonoBehaviour {

    void Update () {
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
