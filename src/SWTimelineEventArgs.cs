/*
 * Carries a peer's unread info together with the SWTimelineButton the event concerns.
 */
using System;

public class SWTimelineEventArgs : EventArgs
{
	#region EVENT
	public SWTimelineEventArgs (PeerUnreadInfo info, SWTimelineButton stb)
	{
		Info = info;
		Stb = stb;
	}
	#endregion

	public PeerUnreadInfo Info { get; set; }

	public SWTimelineButton Stb { get; set; }
}
