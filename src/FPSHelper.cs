using UnityEngine;

/// <summary>
/// With FPS control on, the module renders at a capped rate to save power; it is turned off,
/// for the full rate, while the camera preview or the guide splash runs.
/// </summary>
public static class FPSHelper
{
    private const int CONTROLLED_FRAME_RATE = 30;
    private const int FULL_FRAME_RATE = 60;

    public static void openFPSControl()
    {
        Application.targetFrameRate = CONTROLLED_FRAME_RATE;
    }

    public static void closeFPSControl()
    {
        Application.targetFrameRate = FULL_FRAME_RATE;
    }
}
