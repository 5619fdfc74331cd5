using UnityEngine;

public static class CaptureTheGIF
{
    /// <summary>
    /// After a share on Android, frees what the captured images left behind: unused assets and
    /// garbage.
    /// </summary>
    public static void clearAndroidMemory()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
