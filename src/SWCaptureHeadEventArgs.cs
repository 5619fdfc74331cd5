/*
 * Carries an integer uuid together with a path string for an event.
 */
using UnityEngine;

public class SWCaptureHeadEventArgs : System.EventArgs  {
	#region EVENT
	public SWCaptureHeadEventArgs (int _uuid, string _path)
	{
		uuid = _uuid;
		path = _path;
	}
	#endregion
	
	public int uuid { get; set; }

	public string path { get; set; }
}
