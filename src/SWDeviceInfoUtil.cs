using UnityEngine;

public static class SWDeviceInfoUtil
{
    /// <summary>
    /// The device model, such as "iPhone7,2".
    /// </summary>
    public static string DeviceType()
    {
        return SystemInfo.deviceModel;
    }
}
