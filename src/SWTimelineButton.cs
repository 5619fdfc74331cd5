using UnityEngine;

/// <summary>
/// A button of the timeline, the sender of timeline click events.
/// </summary>
public class SWTimelineButton : MonoBehaviour
{
}
