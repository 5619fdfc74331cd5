/*
 * Carries the index of a bar item and which pointer event occurred.
 */
using System;

public class SWAZEventArgs : EventArgs
{
	#region EVENT
	public SWAZEventArgs (int index, SWUIEventType type)
	{
		Index = index;
		Type = type;
	}
	#endregion

	public int Index { get; set; }

	public SWUIEventType Type { get; set; }
}
