using UnityEngine;

/// <summary>
/// Keeps the current talk session: how many members it has and when it began. The session begins
/// with the first InitWithMemberCount after a clear; its member count is logged at each update and
/// its length when it is cleared.
/// </summary>
public class SWSessionManager : SWBaseMononBehaviour
{
    private int memberCount = 0;
    private float startTime = 0;

    public void InitWithMemberCount(int count)
    {
        if (memberCount == 0)
        {
            startTime = Time.realtimeSinceStartup;
        }
        memberCount = count;
        SWLogUtil.Info(string.Format("{0}session members:{1}", TAG, count));
    }

    public void ClearSession()
    {
        if (memberCount > 0)
        {
            SWLogUtil.Info(string.Format("{0}session end, members:{1}, duration:{2:F1}s", TAG, memberCount, Time.realtimeSinceStartup - startTime));
        }
        memberCount = 0;
    }
}
