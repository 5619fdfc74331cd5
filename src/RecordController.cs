/// <summary>
/// Recording (live) mode: face-detect results of recorded members.
/// </summary>
public class RecordController
{
    private static RecordController instance;

    public static RecordController GetInstance()
    {
        if (instance == null)
        {
            instance = new RecordController();
        }
        return instance;
    }

    /// <summary>
    /// The local member's result goes to the same face tip as in a live talk; other members'
    /// results need no tip.
    /// </summary>
    public void UpdateFaceDetectResult(int uuid, bool isNotDetectFace)
    {
        TalkMemberManager manager = TalkMemberManager.GetInstance();
        if (manager.SelfInfo.memberUuid == uuid)
        {
            manager.CheckRealTimeFaceDetectResult(isNotDetectFace);
        }
    }
}
