/// <summary>
/// A peer's unread avatar messages, as the timeline delegate receives them.
/// </summary>
public class PeerUnreadInfo
{
}
