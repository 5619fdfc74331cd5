using UnityEngine;

/// <summary>
/// Turns the camera it sits on with the phone while AR is on, from the rotation the camera had when
/// AR started. The phone's first reading after the start is taken as the reference.
/// </summary>
public class GyroController : MonoBehaviour
{
    private bool running = false;
    private bool needReference = false;
    private Quaternion startRotation;
    private Quaternion referenceAttitude;

    public void StartAR(bool start)
    {
        running = start;
        Input.gyro.enabled = start;
        if (start)
        {
            startRotation = transform.localRotation;
            needReference = true;
        }
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        Quaternion attitude = deviceAttitude();
        if (needReference)
        {
            referenceAttitude = attitude;
            needReference = false;
        }
        transform.localRotation = startRotation * Quaternion.Inverse(referenceAttitude) * attitude;
    }

    /// <summary>
    /// The gyroscope reports in a right-handed frame; negating z and w gives Unity's left-handed one.
    /// </summary>
    private static Quaternion deviceAttitude()
    {
        Quaternion q = Input.gyro.attitude;
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }
}
